namespace SMHelper
{
	/// <summary>
	/// This class declares no members.
	/// </summary>
	public partial class SMWin32Adapter
	{}
}
