namespace GaldaLor.SnapManager.SMEServices
{
/// <summary>
/// The server's error texts, from the shared error table (SMHelper.SMErrorHandler).
/// </summary>
public class SmeErrors
{
	public static string GetErrorDescription(int hr)
	{
		return SMHelper.SMErrorHandler.GetErrorDescription(hr);
	}
}
}
