using System;

namespace SMHelper
{
	public partial class SMErrorHandler
	{
		// Text of a COM/Win32 error code: the system message for the code, or
		// "Unknown error 0x..." when the system has none.
		private static string GetComErrorDescriptionInternal(int hr)
		{
			int code = hr;
			// HRESULT_FROM_WIN32 values carry the Win32 code in their low word.
			if ((hr & unchecked((int)0xFFFF0000)) == unchecked((int)0x80070000))
				code = hr & 0xFFFF;

			string message = new System.ComponentModel.Win32Exception(code).Message;
			if (String.IsNullOrEmpty(message))
				message = String.Format("Unknown error 0x{0:X}", hr);
			return message;
		}
	}
}
