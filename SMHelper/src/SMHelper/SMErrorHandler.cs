/*
 * Turns integer error codes into user-facing text. A static constructor fills a dictionary with
 * fixed messages for a handful of codes. GetErrorDescription returns the mapped text and falls
 * back to GetComErrorDescription for any other code; that method wraps the
 * GetComErrorDescriptionInternal output in newlines, while the Inline variant returns it bare.
 * Both variants turn an exception from that lookup into a message string instead of throwing it.
 */
using System;
using System.Collections.Generic;

namespace SMHelper
{
	public partial class SMErrorHandler
	{
		private static IDictionary<int, string> errorMap;

		static SMErrorHandler()
		{
			errorMap = new Dictionary<int, string>();
			// Runs once per type. Because Add throws on a duplicate key, repeating a code in
			// Initialize makes every use of SMErrorHandler fail with TypeInitializationException.
			Initialize();
		}

		private static void Initialize()
		{
			errorMap.Add(-2147221164,
				"SnapManager initialization failed. SnapManager or SnapDrive is not installed on the specified server or some " +
				"of the cluster nodes.");
			errorMap.Add(1722, "SnapManager initialization failed. The specified server is not running, or the server name is incorrect.");
			errorMap.Add(-2146959355,
				"Please set the Local SnapManager Server Identity on the following screen if you are trying to connect to " +
				"a local server, then re-launch SnapManager after you complete.");
			errorMap.Add(-2147467238,
				"Please set the Local SnapManager Server Identity on the following screen if you are trying to connect to " +
				"a local server, then re-launch SnapManager after you complete.");
			errorMap.Add(-2147016654,
				"\n\nPlease make sure the user account running SnapManager server has the proper user rights enabled to read " +
				"the configuration objects in active directory. You can change this user account from \"Options | Run SnapManager " +
				"As\" menu.");
			errorMap.Add(-2147220479,
				"Failed to connect to SMTP server. Bad or unresolvable SMTP server name.");
			errorMap.Add(-1073474354, "Restore operation is aborted because there is a running conflicted operation.");
		}

		// Looks up the specified error code, and returns the corresponding error string
		public static string GetErrorDescription(int hr)
		{
			string buffer;
			// For example, hr = 1722 returns the mapped server-not-running text unchanged, with no
			// added newlines. An unmapped code instead gets two leading newlines and one trailing
			// newline from GetComErrorDescription.
			if (!errorMap.TryGetValue(hr, out buffer))
				buffer = GetComErrorDescription(hr);

			return buffer;
		}

		public static string GetComErrorDescription(int hr)
		{
			string buffer = String.Empty;
			try
			{
				string comError = GetComErrorDescriptionInternal(hr);
				buffer = String.Format("\n\n{0}\n", comError);
			}
			catch (Exception e)
			{
				buffer = String.Format("\nGetComErrorDescription: Internal Exception {0}", e.Message);
			}
			return buffer;
		}

		public static string GetComErrorDescriptionInline(int hr)
		{
			string buffer = String.Empty;
			try
			{
				buffer = GetComErrorDescriptionInternal(hr);
			}
			catch (Exception e)
			{
				buffer = String.Format("GetComErrorDescription: Internal Exception {0}", e.Message);
			}
			return buffer;
		}
	}

    public partial class SMHelper
    {
        public static string IBM = "IBM Corporation";

        public static void ReportComError(String str, Int32 hr)
		{
		}
	}
}
