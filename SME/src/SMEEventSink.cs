/// <summary>
/// Holds a public CSnapMgrServerBase2 reference that starts null.
/// </summary>
internal class SMEEventSink
{
    public CSnapMgrServerBase2 m_pEventForwarder = null;

    public unsafe SMEEventSink() : base()
    {
    }
}
