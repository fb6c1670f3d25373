/// <summary>
/// Holds one CSnapMgrServerBase2 reference, left null until a caller assigns it.
/// </summary>
internal class CSmeCOMWrapper
{
	public CSnapMgrServerBase2 m_pImpl;

	public CSmeCOMWrapper()
	{
	}
}
