namespace SMHelper
{
	/// <summary>
	/// This class declares no members.
	/// </summary>
	public class SMWin32Adapter
	{}
}
