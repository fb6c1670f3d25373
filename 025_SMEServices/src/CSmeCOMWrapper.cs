internal class CSmeCOMWrapper
{
	public unsafe CSnapMgrServerBase2* m_pImpl;

	public CSmeCOMWrapper()
	{
	}
}
