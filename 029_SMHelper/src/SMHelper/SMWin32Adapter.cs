namespace SMHelper
{
	/// <summary>
	/// Win32 path helpers (SMWin32Adapter.2.cs).
	/// </summary>
	public partial class SMWin32Adapter
	{}
}
