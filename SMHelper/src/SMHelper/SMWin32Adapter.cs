namespace SMHelper
{
	/// <summary>
	/// Win32 path helpers (SMWin32Adapter.Paths.cs).
	/// </summary>
	public partial class SMWin32Adapter
	{}
}
