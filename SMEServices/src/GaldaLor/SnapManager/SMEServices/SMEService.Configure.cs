/*
 * Serves the service's configuration calls. Each public method brackets its work with TraceStart
 * and TraceEnd. It reads values from smeSrvr.Settings and changes them only through
 * smeSrvr.UpdateSettings with a delegate. Exceptions go either to ThrowFault or to ErrorCodeOf,
 * which turns them into a returned code. New paths flow from the client's SmeExchangeInfo through
 * CheckNewDisks, which maps each path to a disk and checks it with IsValidLUN, before
 * smeSrvr.ApplyNewPaths takes them into the layout. The control file is an SmwCommonConfigure:
 * BuildControlFile fills the sections whose bits are set in eSection and serializes it with
 * XmlSerializer, and ValidateConfigure deserializes the same type back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using System.Xml.Serialization;
using TaskScheduler;
using TaskSchedulerInterop;

namespace GaldaLor.SnapManager.SMEServices
{
/// <summary>
/// Configuration operations: settings kept by the engine, the layout, the control file. The server
/// is a single (not clustered, no database copies) mail server, so the cluster and copy operations
/// find nothing to do.
/// </summary>
public partial class SMEService
{
	/// <summary>The server's version as GetSmeServerVersion reports it: the clients (SMEAgent in the
	/// snap-ins) compare it with SMEKeyStrings.SME_VERSION_CURRENT (6) and refuse any other value.</summary>
	public const int SmeServerVersion = 6;

	/// <summary>
	/// The key stored by SetServerSideLicense; no key is taken as valid here.
	/// </summary>
	public virtual void GetServerSideLicense(ref string strLicenseKey, ref bool bValid, ref uint lMailbox)
	{
		// strfunction names the call for TraceStart and TraceEnd. The same pair brackets every
		// public method here, and TraceEnd gets the result code, which is 0 on success.
		string strfunction = FunctionName("GetServerSideLicense");
		TraceStart(strfunction);
		// The stored key is returned as kept, but bValid is always false and lMailbox always 0, so
		// this method never reports the key as accepted.
		strLicenseKey = smeSrvr.Settings.LicenseKey;
		bValid = false;
		lMailbox = 0;
		TraceEnd(strfunction, 0);
	}

	public virtual void SetServerSideLicense(string strLicenseKey, ref uint plMailbox)
	{
		string strfunction = FunctionName("SetServerSideLicense");
		TraceStart(strfunction);
		try
		{
			// A null key is stored as an empty string, so GetServerSideLicense later returns an
			// empty string rather than null for it.
			smeSrvr.UpdateSettings(delegate(SMEEngineSettings settings) { settings.LicenseKey = strLicenseKey ?? string.Empty; });
			// plMailbox is set only after UpdateSettings returns. If the update throws, the
			// exception goes to ThrowFault and the ref value stays as the caller passed it.
			plMailbox = 0;
		}
		catch (Exception ex)
		{
			ThrowFault(strfunction, ex);
		}
		TraceEnd(strfunction, 0);
	}

	public virtual void GetAsupRegistrySettings(string strServer, ref bool bEnableEMS, ref bool bEnableAsup, ref bool bEnableAsupOnFail)
	{
		string strfunction = FunctionName("GetAsupRegistrySettings");
		TraceStart(strfunction);
		// The three flags come from one read of Settings. They are the same fields that
		// SetAsupRegistrySettings and SetSmeNotificationSettings write, so whichever setter ran
		// last decides them.
		SMEEngineSettings settings = smeSrvr.Settings;
		bEnableEMS = settings.EnableEMS;
		bEnableAsup = settings.EnableAsup;
		bEnableAsupOnFail = settings.EnableAsupOnFail;
		TraceEnd(strfunction, 0);
	}

	public virtual void SetAsupRegistrySettings(string strServer, bool bEnableEMS, bool bEnableAsup, bool bEnableAsupOnFail)
	{
		string strfunction = FunctionName("SetAsupRegistrySettings");
		TraceStart(strfunction);
		try
		{
			// All three flags are set in the same delegate call rather than in three separate
			// updates.
			smeSrvr.UpdateSettings(delegate(SMEEngineSettings settings)
			{
				settings.EnableEMS = bEnableEMS;
				settings.EnableAsup = bEnableAsup;
				settings.EnableAsupOnFail = bEnableAsupOnFail;
			});
		}
		catch (Exception ex)
		{
			ThrowFault(strfunction, ex);
		}
		TraceEnd(strfunction, 0);
	}

	public virtual void GetSmeNotificationSettings(out SmeNotifyInfo notifyInfo)
	{
		string strfunction = FunctionName("GetSmeNotificationSettings");
		TraceStart(strfunction);
		// When no notification settings were ever stored, a fresh SmeNotifyInfo is returned. In
		// either case an empty strServer is filled with this server's name.
		notifyInfo = smeSrvr.Settings.Notify ?? new SmeNotifyInfo();
		if (string.IsNullOrEmpty(notifyInfo.strServer))
		{
			notifyInfo.strServer = smeSrvr.ServerName;
		}
		TraceEnd(strfunction, 0);
	}

	public virtual void SetSmeNotificationSettings(SmeNotifyInfo notifyInfo)
	{
		string strfunction = FunctionName("SetSmeNotificationSettings");
		TraceStart(strfunction);
		try
		{
			smeSrvr.UpdateSettings(delegate(SMEEngineSettings settings)
			{
				// A null notifyInfo stores a default SmeNotifyInfo. The three flags are then
				// copied from the stored object into the top-level settings, which keeps them in
				// step with what GetAsupRegistrySettings returns.
				settings.Notify = notifyInfo ?? new SmeNotifyInfo();
				settings.EnableEMS = settings.Notify.bEnableEMS;
				settings.EnableAsup = settings.Notify.bEnableAsup;
				settings.EnableAsupOnFail = settings.Notify.bEnableAsupOnFail;
			});
		}
		catch (Exception ex)
		{
			ThrowFault(strfunction, ex);
		}
		TraceEnd(strfunction, 0);
	}

	public virtual void GetReportFolderPath(out string strReportPath, out string strHostName)
	{
		string strfunction = FunctionName("GetReportFolderPath");
		TraceStart(strfunction);
		strReportPath = smeSrvr.Settings.ReportFolder;
		strHostName = smeSrvr.ServerName;
		TraceEnd(strfunction, 0);
	}

	public virtual void SetReportFolderPath(string strReportPath)
	{
		string strfunction = FunctionName("SetReportFolderPath");
		TraceStart(strfunction);
		try
		{
			// Null and empty folders are rejected before any setting changes, so the stored folder
			// stays as it was; a folder of only spaces passes this test.
			if (string.IsNullOrEmpty(strReportPath))
			{
				throw new SMEEngineException(CElsatraSnapMgr.E_INVALIDARG, "The report folder is empty.");
			}
			smeSrvr.UpdateSettings(delegate(SMEEngineSettings settings) { settings.ReportFolder = strReportPath; });
		}
		catch (Exception ex)
		{
			ThrowFault(strfunction, ex);
		}
		TraceEnd(strfunction, 0);
	}

	public virtual void GetLunList(string strServer, out SmeLunList lunList, bool bAllInfo)
	{
		string strfunction = FunctionName("GetLunList");
		TraceStart(strfunction);
		// lunList is set to null first so the out parameter has a value even when GetExchangeInfo
		// throws and the call ends in ThrowFault.
		lunList = null;
		try
		{
			smeSrvr.GetExchangeInfo(strServer, out lunList);
		}
		catch (Exception ex)
		{
			ThrowFault(strfunction, ex);
		}
		TraceEnd(strfunction, 0);
	}

	/// <summary>
	/// Takes the new paths of the configuration (strNew* of exInfo) into the layout and keeps its
	/// notification settings.
	/// </summary>
	public virtual void MoveExchangeDBToVLD(SmeExchangeInfo exInfo, SmeNotifyInfo notifyInfo, string strRptTimeStamp, bool bInternalCallFromPassive)
	{
		string strfunction = FunctionName("MoveExchangeDBToVLD");
		TraceStart(strfunction);
		// The Config report is opened before any step, so the reasons IsValidLUN writes and the
		// completion line below all go to this report.
		BeginReport("Config", strRptTimeStamp);
		try
		{
			// Notification settings are saved first, on their own. If a later step fails, they
			// stay saved.
			if (null != notifyInfo)
			{
				SetSmeNotificationSettings(notifyInfo);
			}
			// All new paths are checked before any is applied. One path that is not on a valid LUN
			// throws, and ApplyNewPaths is then never reached.
			CheckNewDisks(exInfo);
			smeSrvr.ApplyNewPaths(exInfo);
			// Clients are told through Fire, and the report gets the same line; both happen only
			// after ApplyNewPaths has returned.
			smeSrvr.Fire("Configuration of server " + smeSrvr.ServerName + " completed.");
			WriteToReport("Configuration of server " + smeSrvr.ServerName + " completed.");
		}
		catch (Exception ex)
		{
			ThrowFault(strfunction, ex);
		}
		TraceEnd(strfunction, 0);
	}

	/// <summary>
	/// Every new path must lie on a valid LUN of the server (IsValidLUN writes the reason to the report).
	/// </summary>
	private void CheckNewDisks(SmeExchangeInfo exInfo)
	{
		// There is nothing to check without info or storage groups. In that case the method
		// returns before fetching the LUN list.
		if (null == exInfo || null == exInfo.rgSG)
		{
			return;
		}
		// The LUN list is fetched once and reused for every path.
		SmeLunList lunList = smeSrvr.GetLunList();
		// Each storage group gives its log, SnapInfo and system paths, and each database its EDB
		// and STM paths. For example, one group with two databases gives 3 + 2 × 2 = 7 entries,
		// some of them possibly empty.
		List<string> paths = new List<string>();
		foreach (SmeStorageGroupInfo sg in exInfo.rgSG)
		{
			paths.Add(sg.strNewLOG);
			paths.Add(sg.strSGNewSnapInfo);
			paths.Add(sg.strSGNewSysPath);
			// A null rgDatabase counts as no databases.
			foreach (SmeDatabaseInfo db in sg.rgDatabase ?? new SmeDatabaseInfo[0])
			{
				paths.Add(db.strNewEDB);
				paths.Add(db.strNewSTM);
			}
		}
		foreach (string path in paths)
		{
			// Empty or null paths are skipped, so a group with only some new paths set is checked
			// on just those.
			if (string.IsNullOrEmpty(path))
			{
				continue;
			}
			string strDisk;
			bool bLocal = false;
			// The check fails if the path maps to no disk of the list or if the disk is not a
			// valid LUN. The || short-circuits, so IsValidLUN runs only on a disk name that was
			// found.
			if (!GetDiskNameFromFilePath(path, lunList, out strDisk) || !IsValidLUN(lunList, strDisk, ref bLocal))
			{
				// The first bad path throws, and the paths after it are not checked.
				throw new SMEEngineException(0xC004135A, "The path [" + path + "] is not on a valid LUN of server " + smeSrvr.ServerName + ".");
			}
		}
	}

	/// <summary>
	/// Moves a backup to another management group (its name takes the new group's suffix).
	/// </summary>
	public virtual void ChangeBackupRetentionLevel(SmeBackupDataInfo dataInfo, EnumRetentionType newRetent, EnumRetentionType eOldRetent, string strServer)
	{
		string strfunction = FunctionName("ChangeBackupRetentionLevel");
		TraceStart(strfunction);
		try
		{
			// Only a null dataInfo is rejected here. The group name and snapshot name are passed
			// to ChangeRetention as they are.
			if (null == dataInfo)
			{
				throw new SMEEngineException(CElsatraSnapMgr.E_INVALIDARG, "No backup.");
			}
			// ChangeRetention returns the backup's new name, and the Fire message reports it next
			// to the old one.
			string newName = smeSrvr.ChangeRetention(dataInfo.strSGName, dataInfo.strSnapshot, newRetent);
			smeSrvr.Fire("Backup " + dataInfo.strSnapshot + " renamed to " + newName + ".");
		}
		catch (Exception ex)
		{
			ThrowFault(strfunction, ex);
		}
		TraceEnd(strfunction, 0);
	}

	/// <summary>
	/// SnapInfo folders are named by the engine itself; nothing to correct.
	/// </summary>
	public virtual void CorrectSnapInfoDirName(string strServer, string strVLD, string strRestoredDir)
	{
		string strfunction = FunctionName("CorrectSnapInfoDirName");
		TraceStart(strfunction);
		TraceEnd(strfunction, 0);
	}

	/// <summary>
	/// Every disk a new path names must be a LUN of the server.
	/// </summary>
	public virtual void ConfigCheckFreeSpace(SmeExchangeInfo exInfo, SmeLunList lunList)
	{
		string strfunction = FunctionName("ConfigCheckFreeSpace");
		TraceStart(strfunction);
		try
		{
			// CheckNewDisks fetches the server's LUN list itself and checks each new path against
			// it. A failure goes to ThrowFault like every other error here.
			CheckNewDisks(exInfo);
		}
		catch (Exception ex)
		{
			ThrowFault(strfunction, ex);
		}
		TraceEnd(strfunction, 0);
	}

	/// <summary>
	/// A client's text goes to the report and to every subscribed client.
	/// </summary>
	public virtual void SendTextToServer(string strServer, string strText, string strRptTimeStamp, uint type, bool bAllOK, bool bEmail)
	{
		string strfunction = FunctionName("SendTextToServer");
		TraceStart(strfunction);
		// The text belongs to the report of the operation with that time stamp.
		string file = smeSrvr.FindReport(strRptTimeStamp);
		// When no report matches the time stamp, the text goes to the current report through
		// WriteToReport instead. file then stays null, so no attachment can be sent below.
		if (null != file)
		{
			smeSrvr.WriteToReport(file, strText);
		}
		else
		{
			WriteToReport(strText);
		}
		if (bEmail)
		{
			// The mail uses the stored notification settings, not the caller's. SendSmeEmail
			// decides for itself whether anything is sent.
			SendSmeEmail(smeSrvr.Settings.Notify, file, strText, bAllOK);
		}
		TraceEnd(strfunction, 0);
	}

	/// <summary>
	/// Sends the message by mail through the settings' SMTP server (port 25 unless the server's
	/// .config sets system.net/mailSettings/smtp/network's port), with the report attached when the
	/// settings ask for it.
	/// </summary>
	public virtual void SendSmeEmail(SmeNotifyInfo notifyInfo, string strRptFile, string strMsg, bool bAllOK)
	{
		string strfunction = FunctionName("SendSmeEmail");
		TraceStart(strfunction);
		try
		{
			// Mail goes only when settings exist, automatic notification is on, there is recipient
			// text, and either the operation failed or bFailedReport is off. For example, bAllOK
			// true with bFailedReport true sends nothing, while bAllOK false always passes the
			// last test.
			if (null != notifyInfo && notifyInfo.bNotifyAuto && !string.IsNullOrEmpty(notifyInfo.strTo) && (bAllOK == false || notifyInfo.bFailedReport == false))
			{
				// The message and the client are both disposed at the end of the block, and
				// disposing the message also releases the attached report file.
				using (System.Net.Mail.MailMessage message = new System.Net.Mail.MailMessage())
				using (System.Net.Mail.SmtpClient client = new System.Net.Mail.SmtpClient(notifyInfo.strSmtpServer))
				{
					message.From = new System.Net.Mail.MailAddress(notifyInfo.strFrom);
					// strTo is a semicolon-separated list. Empty entries are dropped and each
					// entry is trimmed, so " one ; two;" gives the entries "one" and "two".
					foreach (string to in notifyInfo.strTo.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
					{
						message.To.Add(to.Trim());
					}
					message.Subject = notifyInfo.strSubject;
					message.Body = strMsg;
					// The report is attached only when the settings ask for it and a report file
					// was found.
					if (notifyInfo.bAttachment && !string.IsNullOrEmpty(strRptFile))
					{
						message.Attachments.Add(new System.Net.Mail.Attachment(strRptFile));
					}
					// A send failure, such as an unreachable SMTP server or a refused recipient,
					// is caught and handed to ThrowFault.
					client.Send(message);
				}
			}
		}
		catch (Exception ex)
		{
			ThrowFault(strfunction, ex);
		}
		TraceEnd(strfunction, 0);
	}

	public virtual void GetRunCmd(out string bstrExchHost, out string bstrCmdPath, out string strCmdAgrs)
	{
		string strfunction = FunctionName("GetRunCmd");
		TraceStart(strfunction);
		SMEEngineSettings settings = smeSrvr.Settings;
		// The host returned is always this server's name. The path and arguments are the stored
		// ones, which SetRunCmd never leaves null.
		bstrExchHost = smeSrvr.ServerName;
		bstrCmdPath = settings.RunCmdPath;
		strCmdAgrs = settings.RunCmdArgs;
		TraceEnd(strfunction, 0);
	}

	public virtual void SetRunCmd(string strCmdPath, string strCmdArgs)
	{
		string strfunction = FunctionName("SetRunCmd");
		TraceStart(strfunction);
		try
		{
			smeSrvr.UpdateSettings(delegate(SMEEngineSettings settings)
			{
				// Null path or arguments are stored as empty strings, so GetRunCmd returns empty
				// strings rather than null.
				settings.RunCmdPath = strCmdPath ?? string.Empty;
				settings.RunCmdArgs = strCmdArgs ?? string.Empty;
			});
		}
		catch (Exception ex)
		{
			ThrowFault(strfunction, ex);
		}
		TraceEnd(strfunction, 0);
	}

	/// <summary>
	/// Runs the command (if one is set) and reports its exit code.
	/// </summary>
	public virtual void RunCmdAfterBackup(string strServer, string strTime, string strCmdPath, string strCmdArgs)
	{
		string strfunction = FunctionName("RunCmdAfterBackup");
		TraceStart(strfunction);
		try
		{
			// With no path, nothing runs and nothing is reported. The command comes from the
			// caller's arguments, not from the stored settings.
			if (!string.IsNullOrEmpty(strCmdPath))
			{
				System.Diagnostics.ProcessStartInfo info = new System.Diagnostics.ProcessStartInfo(strCmdPath, strCmdArgs ?? string.Empty);
				// With UseShellExecute false, the file is started directly as a process rather
				// than through the shell, so strCmdPath must name an executable.
				info.UseShellExecute = false;
				using (System.Diagnostics.Process process = System.Diagnostics.Process.Start(info))
				{
					// The call blocks until the command exits, with no time limit, and only then
					// writes the exit code. For example, a command ending with code 1 adds "ended
					// with exit code 1" to the report.
					process.WaitForExit();
					WriteToReport(string.Format("Command [{0} {1}] ended with exit code {2}", strCmdPath, strCmdArgs, process.ExitCode));
				}
			}
		}
		catch (Exception ex)
		{
			ThrowFault(strfunction, ex);
		}
		TraceEnd(strfunction, 0);
	}

	/// <summary>
	/// The older launch check: E_NOTIMPL, which tells the clients to go on with VerifySmeLaunch2.
	/// </summary>
	public virtual uint VerifySmeLaunch(string strExchange)
	{
		string strfunction = FunctionName("VerifySmeLaunch");
		TraceStart(strfunction);
		uint hr = 0x80004001u;
		TraceEnd(strfunction, hr);
		return hr;
	}

	public virtual uint VerifySmeLaunch2(string strExchange, out ulong lUpgradeVersion, out string strExchHost, bool bRetryCDO, out bool bMSCS,
	                                     out string strMSCSNode, out ulong lSpecVersion)
	{
		string strfunction = FunctionName("VerifySmeLaunch2");
		TraceStart(strfunction);
		// Every out value gets a default first, so all are set even when strExchange names another
		// server. lUpgradeVersion and strMSCSNode keep these defaults in every case.
		lUpgradeVersion = 0;
		strExchHost = smeSrvr.ServerName;
		bMSCS = false;
		strMSCSNode = string.Empty;
		SmeLunList lunList;
		lSpecVersion = 0;
		// For another server the code is returned without reading the layout. Only for this server
		// are the version number and the cluster flag filled from GetExchangeInfo.
		uint hr = smeSrvr.IsThisServer(strExchange) ? 0u : 0x000006BAu;
		if (0 == hr)
		{
			// lunList only satisfies GetExchangeInfo's out parameter; just the version number and
			// bMSCS are taken from the result.
			SmeExchangeInfo exInfo = smeSrvr.GetExchangeInfo(strExchange, out lunList);
			lSpecVersion = exInfo.ulExchangeVersionNum;
			bMSCS = exInfo.bMSCS;
		}
		TraceEnd(strfunction, hr);
		return hr;
	}

	public virtual void GetSmeServerVersion(out int smeVersion)
	{
		string strfunction = FunctionName("GetSmeServerVersion");
		TraceStart(strfunction);
		smeVersion = SmeServerVersion;
		TraceEnd(strfunction, 0);
	}

	public virtual void GetCCRPassiveNode(string strExchange, out string strCCRPassiveNode, out bool bCCR)
	{
		string strfunction = FunctionName("GetCCRPassiveNode");
		TraceStart(strfunction);
		// Defaults are set before the try, so a layout that is not a CCR cluster returns an empty
		// node name and false.
		strCCRPassiveNode = string.Empty;
		bCCR = false;
		try
		{
			// Of a CCR cluster, the passive node is the node that is not this server.
			SmeLunList lunList;
			SmeExchangeInfo exInfo = smeSrvr.GetExchangeInfo(strExchange, out lunList);
			bCCR = exInfo.bCCR;
			if (bCCR)
			{
				// Array.Find returns the first node for which IsThisServer is false, or null when
				// every node is this server, and null becomes an empty string. For example, nodes
				// {this, other} give "other". A null ppstrCNodeNames makes Array.Find throw, and
				// that exception reaches ThrowFault.
				strCCRPassiveNode = Array.Find(exInfo.ppstrCNodeNames, delegate(string node) { return !smeSrvr.IsThisServer(node); }) ?? string.Empty;
			}
		}
		catch (Exception ex)
		{
			ThrowFault(strfunction, ex);
		}
		TraceEnd(strfunction, 0);
	}

	/// <summary>
	/// The passive node is not served by this server: the new paths are taken into this server's layout as on the active server.
	/// </summary>
	public virtual uint MoveExchangeDbOnCCRPassiveNode(ref SmeExchangeInfo exInfo)
	{
		string strfunction = FunctionName("MoveExchangeDbOnCCRPassiveNode");
		TraceStart(strfunction);
		try
		{
			// Unlike MoveExchangeDBToVLD, no LUN check comes first and no report is opened; the
			// paths go straight to ApplyNewPaths.
			smeSrvr.ApplyNewPaths(exInfo);
		}
		catch (Exception ex)
		{
			string errMessage;
			// Errors come back as a code from ErrorCodeOf instead of as a fault.
			return ErrorCodeOf(strfunction, ex, out errMessage);
		}
		TraceEnd(strfunction, 0);
		return 0;
	}

	public virtual uint MigrateOneDbOnPassiveCopy(ref SmeExchangeInfo exInfo, ulong lDbIndex, int nServerIndex)
	{
		string strfunction = FunctionName("MigrateOneDbOnPassiveCopy");
		TraceStart(strfunction);
		TraceEnd(strfunction, 0);
		return 0;
	}

	/// <summary>
	/// Moves one database (index lDbIndex over all storage groups' databases) to its new path.
	/// </summary>
	public virtual uint MigrateOneDbOnActiveCopy(ref SmeExchangeInfo exInfo, ulong lDbIndex, int nServerIndex, out bool bDisabledCirLog, out int hrFatal)
	{
		string strfunction = FunctionName("MigrateOneDbOnActiveCopy");
		TraceStart(strfunction);
		// The Config report is opened before any check, so the reasons IsValidLUN writes for this
		// database go to it.
		BeginReport("Config", null);
		bDisabledCirLog = false;
		hrFatal = 0;
		try
		{
			// Only the chosen database is extracted, so CheckNewDisks and ApplyNewPaths see its
			// EDB and STM paths. The group-level log, SnapInfo and system paths are left unset by
			// SelectDatabase and are therefore skipped.
			SmeExchangeInfo one = SelectDatabase(exInfo, lDbIndex);
			CheckNewDisks(one);
			smeSrvr.ApplyNewPaths(one);
		}
		catch (Exception ex)
		{
			string errMessage;
			// The failure code is returned and also given as hrFatal. unchecked reinterprets it as
			// int, so a code with the top bit set becomes negative instead of overflowing.
			// bDisabledCirLog stays false.
			uint hrFail = ErrorCodeOf(strfunction, ex, out errMessage);
			hrFatal = unchecked((int)hrFail);
			TraceEnd(strfunction, hrFail);
			return hrFail;
		}
		TraceEnd(strfunction, 0);
		return 0;
	}

	/// <summary>
	/// A copy of exInfo holding only the database at lDbIndex (counted over all storage groups).
	/// </summary>
	private static SmeExchangeInfo SelectDatabase(SmeExchangeInfo exInfo, ulong lDbIndex)
	{
		// index counts databases across groups in order. For example, with groups of 2 and 3
		// databases, lDbIndex 3 picks the second database of the second group.
		ulong index = 0;
		if (null != exInfo && null != exInfo.rgSG)
		{
			foreach (SmeStorageGroupInfo sg in exInfo.rgSG)
			{
				foreach (SmeDatabaseInfo db in sg.rgDatabase ?? new SmeDatabaseInfo[0])
				{
					// The post-increment compares the count before advancing it, so the first
					// database is index 0.
					if (index++ == lDbIndex)
					{
						// Only the group name and the one database go into the new group; every
						// other group field keeps its default.
						SmeStorageGroupInfo oneSG = new SmeStorageGroupInfo();
						oneSG.strSGName = sg.strSGName;
						oneSG.rgDatabase = new SmeDatabaseInfo[] { db };
						oneSG.cDatabase = 1;
						SmeExchangeInfo one = new SmeExchangeInfo();
						one.strServer = exInfo.strServer;
						one.rgSG = new SmeStorageGroupInfo[] { oneSG };
						one.cSG = 1;
						return one;
					}
				}
			}
		}
		// This is reached when exInfo or rgSG is null, or when lDbIndex is at or past the total
		// number of databases.
		throw new SMEEngineException(CElsatraSnapMgr.E_INVALIDARG, "No database at index " + lDbIndex + ".");
	}

	public virtual void CleanOneDbAfterMigrationOnPassiveCopy(SmeExchangeInfo exInfo, ulong lDbIndex, int nServerIndex)
	{
		string strfunction = FunctionName("CleanOneDbAfterMigrationOnPassiveCopy");
		TraceStart(strfunction);
		TraceEnd(strfunction, 0);
	}

	public virtual void ResumeOneDbCopy(SmeExchangeInfo exInfo, ulong lDbIndex, int nServerIndex)
	{
		string strfunction = FunctionName("ResumeOneDbCopy");
		TraceStart(strfunction);
		TraceEnd(strfunction, 0);
	}

	public virtual void FreeAfterAllMigration()
	{
		string strfunction = FunctionName("FreeAfterAllMigration");
		TraceStart(strfunction);
		TraceEnd(strfunction, 0);
	}

	/// <summary>
	/// The server is not in a database availability group: its own layout and LUNs are returned.
	/// </summary>
	public virtual uint GetLUNListAndSIFFromDAG(string bstrServer, ref SmeExchangeInfo pExInfo, out SmeLunList lunList, int nIndex, bool bConfig)
	{
		string strfunction = FunctionName("GetLUNListAndSIFFromDAG");
		TraceStart(strfunction);
		// lunList is null before the call, so it is set on the error path too. On success, pExInfo
		// is replaced by this server's layout whatever the caller passed.
		lunList = null;
		try
		{
			pExInfo = smeSrvr.GetExchangeInfo(bstrServer, out lunList);
		}
		catch (Exception ex)
		{
			string errMessage;
			return ErrorCodeOf(strfunction, ex, out errMessage);
		}
		TraceEnd(strfunction, 0);
		return 0;
	}

	public virtual uint GetLUNListFromDAG(out SmeLunList lunList, int nIndex)
	{
		string strfunction = FunctionName("GetLUNListFromDAG");
		TraceStart(strfunction);
		// The list is always this server's LUN list, whatever nIndex is.
		lunList = smeSrvr.GetLunList();
		TraceEnd(strfunction, 0);
		return 0;
	}

	public virtual uint GetSIFFromDAG(string bstrServer, ref SmeExchangeInfo pExInfo, SmeLunList lunList, bool bConfig)
	{
		string strfunction = FunctionName("GetSIFFromDAG");
		TraceStart(strfunction);
		try
		{
			SmeLunList luns;
			SmeExchangeInfo layout = smeSrvr.GetExchangeInfo(bstrServer, out luns);
			// Without a caller layout, the server's whole layout is returned. Otherwise only the
			// SnapInfo folder and disk are copied into the caller's object, and its other fields
			// stay as sent.
			if (null == pExInfo)
			{
				pExInfo = layout;
			}
			else
			{
				pExInfo.strSnapInfoFolder = layout.strSnapInfoFolder;
				pExInfo.strSnapInfoDisk = layout.strSnapInfoDisk;
			}
		}
		catch (Exception ex)
		{
			string errMessage;
			return ErrorCodeOf(strfunction, ex, out errMessage);
		}
		TraceEnd(strfunction, 0);
		return 0;
	}

	public virtual uint PostMigrationOnServerLevelForDAG(ref SmeExchangeInfo exInfo, bool bRestartIndexSvr, SmeNotifyInfo notifyInfo)
	{
		string strfunction = FunctionName("PostMigrationOnServerLevelForDAG");
		TraceStart(strfunction);
		TraceEnd(strfunction, 0);
		return 0;
	}

	/// <summary>
	/// No cluster copy exists: there is no remote backup to rename.
	/// </summary>
	public virtual uint CCRRemoteRenameBackup(SmeExchangeInfo exInfo, SmeBackupInfo backupInfo, out SmeBackupResult backupResult)
	{
		string strfunction = FunctionName("CCRRemoteRenameBackup");
		TraceStart(strfunction);
		// The result is empty but not null and carries this server's name, so a caller can read
		// strServer and loop over rgSgResult without null checks.
		backupResult = new SmeBackupResult();
		backupResult.strServer = smeSrvr.ServerName;
		backupResult.rgSgResult = new SmeBackupStorageGroupResult[0];
		TraceEnd(strfunction, 0);
		return 0;
	}

	public virtual void CCRCleanUpAndDataSetAfterMigrationOnPassiveNode(SmeExchangeInfo exInfo, int nActiveMoveResult)
	{
		string strfunction = FunctionName("CCRCleanUpAndDataSetAfterMigrationOnPassiveNode");
		TraceStart(strfunction);
		TraceEnd(strfunction, 0);
	}

	public virtual void CCRRemoteBackupExtraLogOnSecondary(SmeBackupResult backupResult, SmeCCRPrimeNodeLogGen logGen)
	{
		string strfunction = FunctionName("CCRRemoteBackupExtraLogOnSecondary");
		TraceStart(strfunction);
		TraceEnd(strfunction, 0);
	}

	public virtual void CCRRemoteEndDataSetBackup(SmeExchangeInfo exInfo, string strServer)
	{
		string strfunction = FunctionName("CCRRemoteEndDataSetBackup");
		TraceStart(strfunction);
		TraceEnd(strfunction, 0);
	}

	public virtual void SetJobInProgress(bool busy)
	{
		string strfunction = FunctionName("SetJobInProgress");
		TraceStart(strfunction);
		try
		{
			// The busy flag is kept in the engine settings, and each call overwrites it.
			smeSrvr.UpdateSettings(delegate(SMEEngineSettings settings) { settings.JobInProgress = busy; });
		}
		catch (Exception ex)
		{
			ThrowFault(strfunction, ex);
		}
		TraceEnd(strfunction, 0);
	}

	/// <summary>
	/// Asks the running backup or verification to stop: a verification at once, a backup at its next storage group.
	/// </summary>
	public virtual void CancelOperation()
	{
		string strfunction = FunctionName("CancelOperation");
		TraceStart(strfunction);
		// The request goes to the engine first, and then clients are told through Fire. This
		// method does not wait for the operation to stop.
		smeSrvr.CancelOperation();
		smeSrvr.Fire("Cancel of the running operation requested.");
		TraceEnd(strfunction, 0);
	}

	public virtual void GetSmeMonitorSettings(out SmeMonitorOption monitorOption)
	{
		string strfunction = FunctionName("GetSmeMonitorSettings");
		TraceStart(strfunction);
		monitorOption = smeSrvr.Settings.Monitor ?? new SmeMonitorOption();
		TraceEnd(strfunction, 0);
	}

	public virtual void SetSmeMonitorSettings(SmeMonitorOption monitorOption)
	{
		string strfunction = FunctionName("SetSmeMonitorSettings");
		TraceStart(strfunction);
		try
		{
			// A null option stores a default SmeMonitorOption, so GetSmeMonitorSettings returns a
			// non-null value after any set.
			smeSrvr.UpdateSettings(delegate(SMEEngineSettings settings) { settings.Monitor = monitorOption ?? new SmeMonitorOption(); });
		}
		catch (Exception ex)
		{
			ThrowFault(strfunction, ex);
		}
		TraceEnd(strfunction, 0);
	}

	/// <summary>
	/// Writes the control file (the sections of eSection) to each path of listXMLFilePath.
	/// </summary>
	public virtual void ExportConfigure(string strServer, string strHost, List<string> listXMLFilePath, uint eSection,
	                                    SmwVerifyInfoOnClient verifyInfoClient, SmwBackupSettingsOnClient bkupSettingsClient)
	{
		string strfunction = FunctionName("ExportConfigure");
		TraceStart(strfunction);
		try
		{
			// The XML is built once, and the same text is written to every path. File.WriteAllText
			// replaces an existing file. A write failure stops the loop: the earlier paths are
			// already written and the later ones are not.
			string xml = BuildControlFile(eSection, verifyInfoClient, bkupSettingsClient);
			// A null list writes no file, but the XML is still built first, so a build failure is
			// still reported.
			foreach (string path in listXMLFilePath ?? new List<string>())
			{
				File.WriteAllText(path, xml);
			}
		}
		catch (Exception ex)
		{
			ThrowFault(strfunction, ex);
		}
		TraceEnd(strfunction, 0);
	}

	public virtual void ExportConfigureToString(string strServer, string strHost, uint eSection, SmwVerifyInfoOnClient verifyInfoClient,
	                                            SmwBackupSettingsOnClient bkupSettingsClient, out string strXmlConfig)
	{
		string strfunction = FunctionName("ExportConfigureToString");
		TraceStart(strfunction);
		// strXmlConfig starts as null so the out value is set if building fails.
		strXmlConfig = null;
		try
		{
			strXmlConfig = BuildControlFile(eSection, verifyInfoClient, bkupSettingsClient);
		}
		catch (Exception ex)
		{
			ThrowFault(strfunction, ex);
		}
		TraceEnd(strfunction, 0);
	}

	private string BuildControlFile(uint eSection, SmwVerifyInfoOnClient verifyInfoClient, SmwBackupSettingsOnClient bkupSettingsClient)
	{
		SMEEngineSettings settings = smeSrvr.Settings;
		SmwCommonConfigure config = new SmwCommonConfigure();
		// Each section is filled only when its bit is set in eSection. For example, eSection
		// holding only the report bit gives a config with just reportFolder, and every other
		// section stays null.
		if (0 != (eSection & (uint)CONTROL_FILE_SECTION.CONTROL_FILE_NOTIFY))
		{
			// The email fields come from the stored notification object, but the three flags come
			// from the top-level settings. Those may have been changed by SetAsupRegistrySettings
			// after the last SetSmeNotificationSettings.
			SmeNotifyInfo notify = settings.Notify ?? new SmeNotifyInfo();
			config.notifyInfo = new SmwNotifyInfo();
			config.notifyInfo.strServer = smeSrvr.ServerName;
			config.notifyInfo.bEnableEMS = settings.EnableEMS;
			config.notifyInfo.bEnableAsup = settings.EnableAsup;
			config.notifyInfo.bEnableAsupOnFail = settings.EnableAsupOnFail;
			config.notifyInfo.emailNotifyInfo = new SmwEmailNotifyInfo();
			config.notifyInfo.emailNotifyInfo.strSmtpServer = notify.strSmtpServer;
			config.notifyInfo.emailNotifyInfo.strFrom = notify.strFrom;
			config.notifyInfo.emailNotifyInfo.strTo = notify.strTo;
			config.notifyInfo.emailNotifyInfo.strSubject = notify.strSubject;
			config.notifyInfo.emailNotifyInfo.bNotifyAuto = notify.bNotifyAuto;
			config.notifyInfo.emailNotifyInfo.bLongMsg = notify.bLongMsg;
			config.notifyInfo.emailNotifyInfo.bAttachment = notify.bAttachment;
			config.notifyInfo.emailNotifyInfo.bFailedReport = notify.bFailedReport;
		}
		if (0 != (eSection & (uint)CONTROL_FILE_SECTION.CONTROL_FILE_VERIFY))
		{
			config.verifyInfo = new SmwVerifyInfo();
			// The caller's verifyInfoClient object is placed here as is. The next step sets its
			// strVerServer, so the caller's object changes too.
			config.verifyInfo.verifyInfoClient = verifyInfoClient;
			// The importers read VERIFICATION_SERVER whether or not one is set: none is written empty.
			if (null != verifyInfoClient && null == verifyInfoClient.strVerServer)
			{
				verifyInfoClient.strVerServer = string.Empty;
			}
			config.verifyInfo.verifyInfoSrvr = new SmwVerifyInfoOnSrvr();
			config.verifyInfo.verifyInfoSrvr.bUseDrvLetterIfAvail = settings.UseDrvLetterIfAvail;
			config.verifyInfo.verifyInfoSrvr.strMountPointDir = settings.MountPointDir;
			config.verifyInfo.verifyInfoSrvr.strEseUtilPath = settings.EsefilePath;
			config.verifyInfo.verifyInfoSrvr.bEseUtilThrottlingEnabled = settings.ThrottlingEnabled;
			// A negative ThrottlingValue is raised to 0 before the cast, because casting a
			// negative value to ulong would wrap to a huge number. For example, -5 gives 0 and 200
			// gives 200.
			config.verifyInfo.verifyInfoSrvr.uEseUtilThrottlingValue = (ulong)Math.Max(settings.ThrottlingValue, 0);
		}
		if (0 != (eSection & (uint)CONTROL_FILE_SECTION.CONTROL_FILE_REPORT))
		{
			config.reportFolder = settings.ReportFolder;
		}
		if (0 != (eSection & (uint)CONTROL_FILE_SECTION.CONTROL_FILE_MONITOR))
		{
			SmeMonitorOption monitor = settings.Monitor ?? new SmeMonitorOption();
			config.monitorSettings = new SmwMonitorOption();
			config.monitorSettings.bRptBackup = monitor.bRptBackup;
			config.monitorSettings.bRptVerify = monitor.bRptVerify;
			config.monitorSettings.nIntervalHours = monitor.nIntervalHours;
			config.monitorSettings.strRptOClock = monitor.strRptOClock;
		}
		if (0 != (eSection & (uint)CONTROL_FILE_SECTION.CONTROL_FILE_BACKUP))
		{
			config.backupSettings = new SmwBackupSettings();
			config.backupSettings.bkupSettingsClient = bkupSettingsClient;
			config.backupSettings.bkupSettingsSrvr = new SmwBackupSettingsOnSrvr();
			config.backupSettings.bkupSettingsSrvr.strRunCmdPath = settings.RunCmdPath;
			config.backupSettings.bkupSettingsSrvr.strRunCmdArgs = settings.RunCmdArgs;
		}
		if (0 != (eSection & (uint)CONTROL_FILE_SECTION.CONTROL_FILE_DEST_VOL))
		{
			// The destination volumes chosen for verification; the server's volumes are not mirrored, so no other is available.
			config.snapMirrorList = new SmwVerificationOnDestination();
			// The available list always stays empty. Only the stored selected pairs are copied,
			// each as a new SmwSrcDestVolume item.
			config.snapMirrorList.pSelectedSrcDestVols = new ArrayList();
			config.snapMirrorList.pAvailSrcDestVols = new ArrayList();
			foreach (SmeSrcDestVolume vol in settings.SelectedDestVolumes.pListSrcDestVolumes ?? new SmeSrcDestVolume[0])
			{
				SmwSrcDestVolume item = new SmwSrcDestVolume();
				item.strSrcFiler = vol.strSrcFiler;
				item.strSrcVolume = vol.strSrcVolume;
				item.strDestFiler = vol.strDestFiler;
				item.strDestVolume = vol.strDestVolume;
				config.snapMirrorList.pSelectedSrcDestVols.Add(item);
			}
		}
		if (0 != (eSection & (uint)CONTROL_FILE_SECTION.CONTROL_FILE_SCHE_JOBS))
		{
			// The scheduled jobs of this server: its Task Scheduler's tasks that run the job launcher (none: no section,
			// so that an import asks for no account to create them with).
			SmwScheduledJobList jobs = new SmwScheduledJobList();
			jobs.scheduledJobList = new List<SmwScheduledJob>();
			// The Task Scheduler of this server is opened by its name, and every task is opened in
			// turn. Only tasks whose application ends with SMEJobLauncher.exe, in any letter case,
			// are kept.
			ScheduledTasks tasks = new ScheduledTasks(smeSrvr.ServerName);
			foreach (string name in tasks.GetTaskNames())
			{
				Task task = tasks.OpenTask(name);
				// A task that cannot be opened gives null and is skipped, just like a task of
				// another program.
				if (null == task || !task.ApplicationName.EndsWith("SMEJobLauncher.exe", StringComparison.OrdinalIgnoreCase))
				{
					continue;
				}
				SmwScheduledJob job = new SmwScheduledJob();
				job.jobName = task.Name;
				job.hostName = smeSrvr.ServerName;
				job.startDir = task.WorkingDirectory;
				job.applicationName = task.ApplicationName;
				job.parameters = task.Parameters;
				job.smTriggerList = new SmwTriggerList();
				// Each trigger goes to the list of its type through AddTrigger. A job with no
				// triggers gets an empty SmwTriggerList.
				foreach (Trigger trigger in task.Triggers)
				{
					AddTrigger(job.smTriggerList, trigger);
				}
				jobs.scheduledJobList.Add(job);
			}
			config.smScheduledJobList = jobs.scheduledJobList.Count > 0 ? jobs : null;
		}
		// The serializer writes to a string, so ExportConfigure and ExportConfigureToString
		// produce the same text. Because StringWriter is UTF-16, the XML declaration names utf-16
		// even when the text is later written to a file.
		XmlSerializer serializer = new XmlSerializer(typeof(SmwCommonConfigure));
		using (StringWriter writer = new StringWriter())
		{
			serializer.Serialize(writer, config);
			return writer.ToString();
		}
	}

	/// <summary>
	/// Adds a task's trigger to the list of its kind, as the importers read them back.
	/// </summary>
	private static void AddTrigger(SmwTriggerList list, Trigger trigger)
	{
		// SMTrigger is built from the whole trigger; the trigger's type only picks which list it
		// joins.
		SMTrigger smTrigger = new SMTrigger(trigger);
		// Each case creates its list on first use with ??, stores it back and adds the trigger, so
		// a job with only daily triggers gets only dailyTriggers set. A trigger type without a
		// case is dropped without error.
		switch (trigger.TaskTrigger.Type)
		{
			case TaskTriggerType.TIME_TRIGGER_ONCE:
				(list.runOnceTriggers = list.runOnceTriggers ?? new SmwRunOnceTriggers { runOnceList = new List<SMTrigger>() }).runOnceList.Add(smTrigger); break;
			case TaskTriggerType.TIME_TRIGGER_DAILY:
				(list.dailyTriggers = list.dailyTriggers ?? new SmwDailyTriggers { dailyList = new List<SMTrigger>() }).dailyList.Add(smTrigger); break;
			case TaskTriggerType.TIME_TRIGGER_WEEKLY:
				(list.weeklyTriggers = list.weeklyTriggers ?? new SmwWeeklyTriggers { weeklyList = new List<SMTrigger>() }).weeklyList.Add(smTrigger); break;
			case TaskTriggerType.TIME_TRIGGER_MONTHLYDATE:
				(list.monthlyTriggers = list.monthlyTriggers ?? new SmwMonthlyTriggers { monthlyList = new List<SMTrigger>() }).monthlyList.Add(smTrigger); break;
			case TaskTriggerType.TIME_TRIGGER_MONTHLYDOW:
				(list.monthlyDOWTriggers = list.monthlyDOWTriggers ?? new SmwMonthlyDOWTriggers { monthlyDOWList = new List<SMTrigger>() }).monthlyDOWList.Add(smTrigger); break;
			case TaskTriggerType.EVENT_TRIGGER_ON_IDLE:
				(list.onIdleTriggers = list.onIdleTriggers ?? new SmwOnIdleTriggers { onIdleList = new List<SMTrigger>() }).onIdleList.Add(smTrigger); break;
			case TaskTriggerType.EVENT_TRIGGER_AT_SYSTEMSTART:
				(list.onSysStartTriggers = list.onSysStartTriggers ?? new SmwOnSystemStartTriggers { onSystemStartList = new List<SMTrigger>() }).onSystemStartList.Add(smTrigger); break;
			case TaskTriggerType.EVENT_TRIGGER_AT_LOGON:
				(list.onLogonTriggers = list.onLogonTriggers ?? new SmwOnLogonTriggers { onLogonList = new List<SMTrigger>() }).onLogonList.Add(smTrigger); break;
		}
	}

	/// <summary>
	/// Reads a control file and returns its settings with the server's layout; it changes nothing
	/// (the importers apply the sections themselves).
	/// </summary>
	public virtual void ValidateConfigure(string strServer, string strHost, uint eSection, string strXmlConfig, SmwVerifyInfoOnClient verifyInfoClient,
	                                      SmwBackupSettingsOnClient bkupSettingsClient, bool bAllowLocal, out SmwCommonConfigure commConfig,
	                                      out SmeExchangeInfo exchInfo, out SmeLunList vldList, out SmeSnapMirrorVolumeList snapMirrorVolumeList, out uint hr)
	{
		string strfunction = FunctionName("ValidateConfigure");
		TraceStart(strfunction);
		commConfig = null;
		exchInfo = null;
		vldList = null;
		// The mirror volume list is always empty and never null. The other outs start as null, so
		// they are set even when parsing fails.
		snapMirrorVolumeList = new SmeSnapMirrorVolumeList();
		snapMirrorVolumeList.pListSnapMirrorVolume = new SmeSnapMirrorVolume[0];
		hr = 0;
		try
		{
			XmlSerializer serializer = new XmlSerializer(typeof(SmwCommonConfigure));
			// A null string is parsed as empty text, which makes Deserialize throw
			// InvalidOperationException; the call then ends as an invalid control file.
			using (StringReader reader = new StringReader(strXmlConfig ?? string.Empty))
			{
				commConfig = (SmwCommonConfigure)serializer.Deserialize(reader);
			}
			// The layout is read only after the file has parsed, so a bad file returns with
			// exchInfo and vldList still null.
			exchInfo = smeSrvr.GetExchangeInfo(strServer, out vldList);
		}
		catch (InvalidOperationException ex)
		{
			// A control file that does not parse is a validation result, not a failure of the call.
			hr = CElsatraSnapMgr.E_INVALIDARG;
			// hr carries E_INVALIDARG to the caller, and the reason goes only to the trace. An
			// InvalidOperationException thrown by GetExchangeInfo is caught here as well and
			// reported the same way.
			SmTrace.Trace(string.Format("{0}: control file not valid: {1}", strfunction, ex.Message));
		}
		catch (Exception ex)
		{
			ThrowFault(strfunction, ex);
		}
		TraceEnd(strfunction, hr);
	}

	/// <summary>
	/// The policies of the protection-policy manager, as the engine's layout names them.
	/// </summary>
	public virtual void ListDataSetPolicies(out SmeDataSetPolicyList policyList)
	{
		string strfunction = FunctionName("ListDataSetPolicies");
		TraceStart(strfunction);
		policyList = smeSrvr.GetDataSetPolicies();
		TraceEnd(strfunction, 0);
	}

	public virtual void GetSmeAutoarchiveSettings(out SmeArchiveReport archReport)
	{
		string strfunction = FunctionName("GetSmeAutoarchiveSettings");
		TraceStart(strfunction);
		archReport = smeSrvr.Settings.ArchiveReport ?? new SmeArchiveReport();
		TraceEnd(strfunction, 0);
	}

	public virtual void SetSmeAutoarchiveSettings(SmeArchiveReport archReport)
	{
		string strfunction = FunctionName("SetSmeAutoarchiveSettings");
		TraceStart(strfunction);
		try
		{
			// A null report setting stores a default SmeArchiveReport, so
			// GetSmeAutoarchiveSettings returns a non-null value afterwards.
			smeSrvr.UpdateSettings(delegate(SMEEngineSettings settings) { settings.ArchiveReport = archReport ?? new SmeArchiveReport(); });
		}
		catch (Exception ex)
		{
			ThrowFault(strfunction, ex);
		}
		TraceEnd(strfunction, 0);
	}
}
}
