using System;
using System.Diagnostics;
using System.IO;
using System.Management;

namespace SMHelper
{
	public partial class SMHelper
	{
		/// <summary>
		/// Splits a value into its whole and fractional parts (as modf does):
		/// Mod(1.5, out whole) gives whole = 1 and returns 0.5.
		/// </summary>
		public static float Mod(float value, out float wholePart)
		{
			wholePart = (float)Math.Truncate(value);
			return value - wholePart;
		}

		/// <summary>
		/// Shares folderPath on host under shareName. Returns nonzero when the share exists
		/// afterwards, 0 on failure. With bReplace an existing share of that name is removed first.
		/// </summary>
		public static int SetReportFolderShare(string host, string folderPath, bool bReplace, string shareName, string remark, string appName)
		{
			try
			{
				ManagementScope scope = new ManagementScope(@"\\" + host + @"\root\cimv2");
				scope.Connect();

				ManagementObject existing = FindShare(scope, shareName);
				if (existing != null)
				{
					if (!bReplace)
						return 1;
					existing.InvokeMethod("Delete", null);
				}

				ManagementClass shareClass = new ManagementClass(scope, new ManagementPath("Win32_Share"), null);
				ManagementBaseObject inParams = shareClass.GetMethodParameters("Create");
				inParams["Path"] = folderPath;
				inParams["Name"] = shareName;
				inParams["Type"] = 0;               // disk drive
				inParams["Description"] = remark;
				ManagementBaseObject outParams = shareClass.InvokeMethod("Create", inParams, null);
				uint ret = Convert.ToUInt32(outParams["ReturnValue"]);
				// 0 = created, 22 = a share of that name already exists
				return (ret == 0 || ret == 22) ? 1 : 0;
			}
			catch (Exception)
			{
				// Without WMI (as under Mono, where MONO_IOMAP reads \\host\shareName as /host/shareName) the share
				// is made as a link /host/shareName to the folder.
				try
				{
					if (bReplace || !Directory.Exists(@"\\" + host + @"\" + shareName))
					{
						Directory.CreateDirectory("/" + host);
						Process.Start("ln", "-sfn \"" + folderPath + "\" \"/" + host + "/" + shareName + "\"").WaitForExit();
					}
				}
				catch (Exception)
				{
				}
				return Directory.Exists(@"\\" + host + @"\" + shareName) ? 1 : 0;
			}
		}

		/// <summary>
		/// Makes sure the drive (0 = A:, 1 = B:, ...) of server can be reached through its
		/// administrative share before a restore copies logs there.
		/// </summary>
		public static bool CreateShareforRestore(int driveNumber, string server)
		{
			if (driveNumber < 0 || driveNumber > 25)
				return false;

			char driveLetter = (char)('A' + driveNumber);
			if (String.IsNullOrEmpty(server)
				|| String.Equals(server, Environment.MachineName, StringComparison.OrdinalIgnoreCase)
				|| String.Equals(server, "localhost", StringComparison.OrdinalIgnoreCase))
			{
				// The local drive is used directly.
				return true;
			}

			try
			{
				return Directory.Exists(@"\\" + server + @"\" + driveLetter + @"$\");
			}
			catch (Exception)
			{
				return false;
			}
		}

		private static ManagementObject FindShare(ManagementScope scope, string shareName)
		{
			ObjectQuery query = new ObjectQuery("SELECT * FROM Win32_Share");
			using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, query))
			{
				foreach (ManagementObject share in searcher.Get())
				{
					if (String.Equals((string)share["Name"], shareName, StringComparison.OrdinalIgnoreCase))
						return share;
				}
			}
			return null;
		}
	}
}
