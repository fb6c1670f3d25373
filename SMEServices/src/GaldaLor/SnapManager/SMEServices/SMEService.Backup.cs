/*
 * Implements the backup side of the SnapManager service on top of the smeSrvr engine: server and
 * cluster information, running a backup with optional verification and a follow-up command, and
 * describing existing backups for restore. Each public operation starts with FunctionName and
 * TraceStart and does its work inside a try. On failure it either returns the code ErrorCodeOf
 * derives from the exception or raises the exception through ThrowFault, and it ends with
 * TraceEnd. Backup operations open a report with BeginReport, add lines through ReportBackup and
 * ReportVerification, and mail it from a finally block through MailBackupReport, so a report goes
 * out even when the backup fails. The private helpers at the end look up storage groups, disks and
 * backups by name, ignoring case.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace GaldaLor.SnapManager.SMEServices
{
/// <summary>
/// Backup and server-information operations.
/// </summary>
public partial class SMEService
{
	/// <summary>
	/// Returns 0 on success. Otherwise it returns the code ErrorCodeOf derives from the exception,
	/// puts the message in errMessage, and leaves pExInfo and lunList null.
	/// </summary>
	public virtual uint GetExchangeInfo(string bstrServer, out SmeExchangeInfo pExInfo, bool bConfig, out SmeLunList lunList,
	                                    bool bGetDetailedVerifyOnDestVolumeStatus, out string errMessage)
	{
		string strfunction = FunctionName("GetExchangeInfo");
		TraceStart(strfunction);
		pExInfo = null;
		lunList = null;
		errMessage = string.Empty;
		try
		{
			pExInfo = smeSrvr.GetExchangeInfo(bstrServer, out lunList);
		}
		catch (Exception ex)
		{
			uint hrFail = ErrorCodeOf(strfunction, ex, out errMessage);
			TraceEnd(strfunction, hrFail);
			return hrFail;
		}
		TraceEnd(strfunction, 0);
		return 0;
	}

	/// <summary>
	/// The dashboard view is the Exchange information without the LUN list. The error code is
	/// returned, but its message is dropped.
	/// </summary>
	public virtual uint GetSmeDashBoardInfo(string bstrServer, out SmeExchangeInfo pExInfo)
	{
		SmeLunList lunList;
		string errMessage;
		return GetExchangeInfo(bstrServer, out pExInfo, false, out lunList, false, out errMessage);
	}

	/// <summary>
	/// The services this server runs: the SnapManager service itself.
	/// </summary>
	public virtual void DoesThisServiceExist(string strServiceName, ref bool bExists)
	{
		string strfunction = FunctionName("DoesThisServiceExist");
		TraceStart(strfunction);
		// Case-insensitive, and accepts the name with or without the space; null or empty always
		// gives false.
		bExists = !string.IsNullOrEmpty(strServiceName) &&
			(string.Equals(strServiceName, "SnapManagerService", StringComparison.OrdinalIgnoreCase) ||
			 string.Equals(strServiceName, "SnapManager Service", StringComparison.OrdinalIgnoreCase));
		TraceEnd(strfunction, 0);
	}

	/// <summary>
	/// The server is not clustered: the current node is the server itself.
	/// </summary>
	public virtual void IsMSCSFailoverConfiguration(string strServer, string strLastNode, out string bstrCurrNode)
	{
		string strfunction = FunctionName("IsMSCSFailoverConfiguration");
		TraceStart(strfunction);
		bstrCurrNode = smeSrvr.ServerName;
		TraceEnd(strfunction, 0);
	}

	/// <summary>
	/// The CCR flag, the DAG flag and the node list all come from the same GetExchangeInfo call.
	/// </summary>
	public virtual void GetExchangeClusterNodes(string strExchange, out SmeClusterNodes clusterNodes, out bool isCCR, out bool isDAG)
	{
		string strfunction = FunctionName("GetExchangeClusterNodes");
		TraceStart(strfunction);
		clusterNodes = new SmeClusterNodes();
		isCCR = false;
		isDAG = false;
		try
		{
			SmeLunList lunList;
			SmeExchangeInfo exInfo = smeSrvr.GetExchangeInfo(strExchange, out lunList);
			isCCR = exInfo.bCCR;
			isDAG = exInfo.bDAG;
			FillClusterNodes(clusterNodes, exInfo);
		}
		catch (Exception ex)
		{
			ThrowFault(strfunction, ex);
		}
		TraceEnd(strfunction, 0);
	}

	/// <summary>
	/// The whole backup: one group of storage groups (bkInfo.rgSgName) in one snapshot.
	/// </summary>
	public virtual void BackupWithGroups(SmeBackupInfo bkInfo, SmeExchangeInfo exInfo, out SmeBackupAllResults bkAllResults)
	{
		string strfunction = FunctionName("BackupWithGroups");
		TraceStart(strfunction);
		// The report is opened before the backup runs. A null bkInfo passes a null timestamp.
		BeginReport("Backup", null != bkInfo ? bkInfo.strTimeStamp : null);
		bkAllResults = null;
		try
		{
			bkAllResults = RunBackup(bkInfo);
		}
		catch (Exception ex)
		{
			ThrowFault(strfunction, ex);
		}
		finally
		{
			// RunBackup builds only rgBkResult[0]. If bkAllResults is null after a failure, a
			// report is still sent, marked as not all OK.
			MailBackupReport(null != bkAllResults ? bkAllResults.rgBkResult[0] : null);
		}
		TraceEnd(strfunction, 0);
	}

	/// <summary>
	/// Works like BackupWithGroups, but a failure comes back as an error code from ErrorCodeOf
	/// instead of a fault.
	/// </summary>
	public virtual uint BackupWithOneServer(SmeBackupInfo bkInfo, SmeExchangeInfo exInfo, out SmeBackupAllResults bkAllResults)
	{
		string strfunction = FunctionName("BackupWithOneServer");
		TraceStart(strfunction);
		BeginReport("Backup", null != bkInfo ? bkInfo.strTimeStamp : null);
		bkAllResults = null;
		try
		{
			bkAllResults = RunBackup(bkInfo);
		}
		catch (Exception ex)
		{
			string errMessage;
			uint hrFail = ErrorCodeOf(strfunction, ex, out errMessage);
			TraceEnd(strfunction, hrFail);
			return hrFail;
		}
		finally
		{
			MailBackupReport(null != bkAllResults ? bkAllResults.rgBkResult[0] : null);
		}
		TraceEnd(strfunction, 0);
		return 0;
	}

	/// <summary>
	/// Runs one engine backup without RunBackup, so there is no job ID, no verification and no
	/// follow-up command.
	/// </summary>
	public virtual void Backup(SmeBackupInfo bkInfo, out SmeBackupResult bkResult, SmeBackupInfo bkInfo2, SmeExchangeInfo exInfo)
	{
		string strfunction = FunctionName("Backup");
		TraceStart(strfunction);
		BeginReport("Backup", null != bkInfo ? bkInfo.strTimeStamp : null);
		bkResult = null;
		try
		{
			bkResult = smeSrvr.Backup(bkInfo);
			ReportBackup(bkResult);
		}
		catch (Exception ex)
		{
			ThrowFault(strfunction, ex);
		}
		finally
		{
			MailBackupReport(bkResult);
		}
		TraceEnd(strfunction, 0);
	}

	/// <summary>
	/// Takes a new job ID from the engine before the backup, then runs and reports the backup. If
	/// database or log verification was asked for, it verifies each storage group whose backup
	/// returned hr 0. The results are always packed as a single group.
	/// </summary>
	private SmeBackupAllResults RunBackup(SmeBackupInfo bkInfo)
	{
		SmeBackupAllResults all = new SmeBackupAllResults();
		all.nJob_ID = smeSrvr.NextJobID();
		SmeBackupResult result = smeSrvr.Backup(bkInfo);
		ReportBackup(result);
		all.nGroups = 1;
		all.rgBkResult = new SmeBackupResult[] { result };
		// Verification is skipped entirely when neither bRunEse nor bRunLogEse is set, and failed
		// storage groups are never verified.
		if (null != bkInfo && (bkInfo.bRunEse || bkInfo.bRunLogEse))
		{
			foreach (SmeBackupStorageGroupResult sgResult in result.rgSgResult)
			{
				if (0 == sgResult.hr)
				{
					// A verification the user cancels is told in its storage group's result, as a cancelled backup is.
					try
					{
						// Verifies one backup, this snapshot, across all retention types, passing
						// the log and destination-volume choices through. Each verification result
						// goes to the report.
						smeSrvr.Verify(sgResult.strSGName, result.strSnapshotName, 1, EnumRetentionType.RetentAll, bkInfo.bRunLogEse, bkInfo.bRunVerifOnDest).ForEach(ReportVerification);
					}
					catch (SMEEngineException ex) when (unchecked((uint)ex.ErrorCode) == CElsatraSnapMgr.SMEERR_OP_USERCANCEL)
					{
						// Only a user cancel is absorbed here, by setting the storage group's hr.
						// Any other verification exception leaves RunBackup and fails the whole
						// call.
						sgResult.hr = CElsatraSnapMgr.SMEERR_OP_USERCANCEL;
					}
				}
			}
		}
		// The command path and arguments come from the engine's saved settings, not from bkInfo;
		// only the choice to run it comes from the request.
		if (null != bkInfo && bkInfo.bRunCmd)
		{
			SMEEngineSettings settings = smeSrvr.Settings;
			RunCmdAfterBackup(bkInfo.strServer, bkInfo.strTimeStamp, settings.RunCmdPath, settings.RunCmdArgs);
		}
		return all;
	}

	/// <summary>
	/// A line for each storage group, with the reason of a failed one and the SnapMirror update of one whose backup updated it.
	/// </summary>
	private void ReportBackup(SmeBackupResult result)
	{
		foreach (SmeBackupStorageGroupResult sgResult in result.rgSgResult)
		{
			// Gives null when the engine no longer finds the backup; the mirror note is then left
			// out.
			SMEEngineBackup backup = smeSrvr.GetBackup(sgResult.strSGName, result.strSnapshotName);
			// hr is printed as eight hex digits, so an hr of 5 prints as 0x00000005. The error
			// text and the mirror note are added only when present.
			WriteToReport(string.Format("Backup of storage group [{0}] on {1}: snapshot {2}, hr=0x{3:X8}{4}{5}", sgResult.strSGName, result.strServer, result.strSnapshotName, sgResult.hr,
				string.IsNullOrEmpty(sgResult.strErrorString) ? "" : ": " + sgResult.strErrorString, null != backup && backup.MirrorUpdated ? ", SnapMirror destination updated" : ""));
		}
	}

	/// <summary>
	/// At the end of a backup, mails its report by the notification settings, all OK when each storage group
	/// succeeded; a mail that cannot be sent leaves the backup's result alone, as the PowerShell snap-in's
	/// SendTextToServer leaves its operation's.
	/// </summary>
	private void MailBackupReport(SmeBackupResult result)
	{
		try
		{
			// OK means a result exists and every storage group in it has hr 0, so a null result is
			// reported as not OK. The whole report file is read back as the mail body.
			SendSmeEmail(smeSrvr.Settings.Notify, t_reportFile, System.IO.File.ReadAllText(t_reportFile),
				null != result && Array.TrueForAll(result.rgSgResult, delegate(SmeBackupStorageGroupResult sgResult) { return 0 == sgResult.hr; }));
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Archived (remote) backups are not kept by this server: nothing is archived.
	/// </summary>
	public virtual void GetArchiveBackupInfo(SmeBackupInfo bkInfo, SmeExchangeInfo exInfo, int nJobID)
	{
		string strfunction = FunctionName("GetArchiveBackupInfo");
		TraceStart(strfunction);
		TraceEnd(strfunction, 0);
	}

	/// <summary>
	/// Free space of the SnapInfo disk (from the LUN list) and the number of log files to back up.
	/// </summary>
	public virtual void CheckBackupInfoFreeSpace(string strServer, string strStorageGroup, string strLogPath, out ulong ulLogNumber,
	                                             out ulong ulInfoFree, bool bGetLog)
	{
		string strfunction = FunctionName("CheckBackupInfoFreeSpace");
		TraceStart(strfunction);
		ulLogNumber = 0;
		ulInfoFree = 0;
		try
		{
			SmeLunList lunList;
			SmeExchangeInfo exInfo = smeSrvr.GetExchangeInfo(strServer, out lunList);
			// Free space is the size the LUN list gives for the SnapInfo disk, or 0 when that disk
			// is not in the list.
			ulInfoFree = DiskSize(lunList, exInfo.strSnapInfoDisk);
			if (bGetLog)
			{
				// The storage group's existing backups plus one, so 3 existing backups give 4.
				ulLogNumber = (ulong)smeSrvr.GetBackups(strStorageGroup).Count + 1;
			}
		}
		catch (Exception ex)
		{
			ThrowFault(strfunction, ex);
		}
		TraceEnd(strfunction, 0);
	}

	/// <summary>
	/// The backup whose SnapInfo path is strInfoFilePath (or whose snapshot is strSnapShotName).
	/// </summary>
	public virtual uint GetBackupInfo(string strInfoFilePath, string strSnapShotName, out string strServerName, out SmeStorageGroupInfo sgInfo,
	                                  out SmeBackupLogInfo rgLogInfo, out SmeTruncatedLogInfoSet rgTruncateLogInfo, string strSvrConnected,
	                                  string strBackupLocationSvr, out string errMessage)
	{
		string strfunction = FunctionName("GetBackupInfo");
		TraceStart(strfunction);
		strServerName = null;
		sgInfo = null;
		// The log outputs are empty arrays, never null, even when the call fails.
		rgLogInfo = new SmeBackupLogInfo();
		rgLogInfo.rgLogPath = new SmeLogInfo[0];
		rgTruncateLogInfo = new SmeTruncatedLogInfoSet();
		rgTruncateLogInfo.rgTruncateLog = new SmeTruncatedLogInfo[0];
		errMessage = string.Empty;
		try
		{
			// Throws when no backup matches, so backup is never null below; that failure comes
			// back as an error code.
			SMEEngineBackup backup = FindBackupByInfoPath(strInfoFilePath, strSnapShotName, null);
			SmeLunList lunList;
			SmeExchangeInfo exInfo = smeSrvr.GetExchangeInfo(null, out lunList);
			strServerName = backup.Server;
			// Storage groups are matched to the backup's by name, ignoring case. With no match,
			// sgInfo stays null and the call still returns 0.
			foreach (SmeStorageGroupInfo sg in exInfo.rgSG)
			{
				if (string.Equals(sg.strSGName, backup.StorageGroup, StringComparison.OrdinalIgnoreCase))
				{
					sgInfo = sg;
				}
			}
			if (null != sgInfo)
			{
				// Only the databases held by the backup are reported.
				List<SmeDatabaseInfo> dbs = new List<SmeDatabaseInfo>();
				foreach (SmeDatabaseInfo db in sgInfo.rgDatabase)
				{
					// A database is kept when its display name appears in the backup's database
					// list, ignoring case.
					if (Array.Exists(backup.Databases, delegate(string name) { return string.Equals(name, db.strDatabaseDisplayName, StringComparison.OrdinalIgnoreCase); }))
					{
						// Each database is a choice of its own in the restore (rows sharing an index go together).
						db.nSelectIndex = dbs.Count;
						// The index is the count before this Add, so the kept databases get 0, 1,
						// 2 and so on in order.
						dbs.Add(db);
					}
				}
				// sgInfo is the object from exInfo and is changed in place; cDatabase is kept
				// equal to the array length.
				sgInfo.rgDatabase = dbs.ToArray();
				sgInfo.cDatabase = dbs.Count;
				sgInfo.strSGSnapInfo = backup.SnapInfoFolder;
			}
		}
		catch (Exception ex)
		{
			uint hrFail = ErrorCodeOf(strfunction, ex, out errMessage);
			TraceEnd(strfunction, hrFail);
			return hrFail;
		}
		TraceEnd(strfunction, 0);
		return 0;
	}

	/// <summary>
	/// The backup at index ulSnapshot of the storage group's list, with the other storage groups
	/// held by the same snapshot (co-backups, deleted together with it).
	/// </summary>
	public virtual void GetConcurrentBackupsInfo(SmeStorageGroupSnapshotDirInfo sgSnapDirInfo, uint ulSnapshot, out SmeBackupDataInfo bkDataInfo)
	{
		string strfunction = FunctionName("GetConcurrentBackupsInfo");
		TraceStart(strfunction);
		bkDataInfo = null;
		try
		{
			// ulSnapshot must index rgSnapShot. A null argument, a null list or an index past the
			// end fails with E_INVALIDARG.
			if (null == sgSnapDirInfo || null == sgSnapDirInfo.rgSnapShot || ulSnapshot >= sgSnapDirInfo.rgSnapShot.Length)
			{
				throw new SMEEngineException(CElsatraSnapMgr.E_INVALIDARG, "No backup at index " + ulSnapshot + ".");
			}
			string strSnapshot = sgSnapDirInfo.rgSnapShot[ulSnapshot].strSnapShotName;
			SMEEngineBackup backup = smeSrvr.GetBackup(sgSnapDirInfo.strSG, strSnapshot);
			if (null == backup)
			{
				throw new SMEEngineException(CElsatraSnapMgr.SMEERR_SNAPINFO_SGDIR_NOSNAPSHOT, "Backup [" + strSnapshot + "] of storage group [" + sgSnapDirInfo.strSG + "] is not found.");
			}
			SmeLunList lunList;
			SmeExchangeInfo exInfo = smeSrvr.GetExchangeInfo(null, out lunList);
			bkDataInfo = new SmeBackupDataInfo();
			bkDataInfo.strSGName = backup.StorageGroup;
			bkDataInfo.strSnapshot = backup.SnapshotName;
			// The database disks, each listed once, both as a comma-joined string and as an array
			// with its count.
			List<string> disks = BackupDisks(exInfo, backup.StorageGroup);
			bkDataInfo.strVDisks = string.Join(",", disks.ToArray());
			bkDataInfo.pstrAllBkDisk = disks.ToArray();
			bkDataInfo.nAllBkDiskCount = disks.Count;
			SmeStorageGroupInfo sg = FindStorageGroup(exInfo, backup.StorageGroup);
			// With no matching storage group, the log disk is null and the disk array is empty,
			// with a count of 0.
			bkDataInfo.strLogSIFDisk = null != sg ? sg.strLOGDisk : null;
			bkDataInfo.pstrAllLogSIFDisk = null != sg ? new string[] { sg.strLOGDisk } : new string[0];
			bkDataInfo.nLogSIFDiskCount = bkDataInfo.pstrAllLogSIFDisk.Length;
			// Drops as many leading characters as SIF_PREFIX_SNAPSHOT has and puts
			// SIF_PREFIX_LOGSHOT in front. For example, a name made of SIF_PREFIX_SNAPSHOT
			// followed by X becomes SIF_PREFIX_LOGSHOT followed by X.
			bkDataInfo.strLogSIFSnapShot = CElsatraSnapMgr.SIF_PREFIX_LOGSHOT + backup.SnapshotName.Substring(CElsatraSnapMgr.SIF_PREFIX_SNAPSHOT.Length);
			bkDataInfo.strSIFDir = backup.SnapInfoFolder;
			List<SmeCoBackupInfo> coBackups = new List<SmeCoBackupInfo>();
			foreach (SMEEngineBackup other in smeSrvr.GetBackups(null))
			{
				// A co-backup is another storage group's backup with the same snapshot name,
				// ignoring case; the requested group itself is left out.
				if (string.Equals(other.SnapshotName, backup.SnapshotName, StringComparison.OrdinalIgnoreCase) &&
					!string.Equals(other.StorageGroup, backup.StorageGroup, StringComparison.OrdinalIgnoreCase))
				{
					SmeCoBackupInfo co = new SmeCoBackupInfo();
					co.strSG = other.StorageGroup;
					co.strVDisks = string.Join(",", BackupDisks(exInfo, other.StorageGroup).ToArray());
					co.strSIFPath = other.SnapInfoPath;
					co.strSIFDir = other.SnapInfoFolder;
					SmeStorageGroupInfo coSG = FindStorageGroup(exInfo, other.StorageGroup);
					co.strLogDisk = null != coSG ? coSG.strLOGDisk : null;
					// Every co-backup found is marked as having its SnapInfo, because each comes
					// from the engine's own backup list.
					co.bSIFExist = true;
					coBackups.Add(co);
				}
			}
			bkDataInfo.pCoBackInfo = coBackups.ToArray();
			bkDataInfo.cCoBackups = (uint)coBackups.Count;
			bkDataInfo.ppwszFilerVolumePair = new string[0];
		}
		catch (Exception ex)
		{
			ThrowFault(strfunction, ex);
		}
		TraceEnd(strfunction, 0);
	}

	/// <summary>
	/// Backups run to completion inside the call, so the progress of a finished backup is its
	/// result: the newest backup of each named storage group.
	/// </summary>
	public virtual void GetBackupProgress(SmeBackupInfo bkInfo, SmeExchangeInfo exInfo, out SmeBackupAllResults bkAllResults)
	{
		string strfunction = FunctionName("GetBackupProgress");
		TraceStart(strfunction);
		bkAllResults = new SmeBackupAllResults();
		try
		{
			List<SmeBackupStorageGroupResult> results = new List<SmeBackupStorageGroupResult>();
			SmeBackupResult result = new SmeBackupResult();
			result.strServer = smeSrvr.ServerName;
			// No named storage groups, or a null bkInfo, means every storage group the engine
			// knows.
			string[] names = (null != bkInfo && null != bkInfo.rgSgName && bkInfo.rgSgName.Length > 0) ? bkInfo.rgSgName : smeSrvr.GetStorageGroupNames().ToArray();
			foreach (string name in names)
			{
				List<SMEEngineBackup> backups = smeSrvr.GetBackups(name);
				SmeBackupStorageGroupResult sgResult = new SmeBackupStorageGroupResult();
				sgResult.strSGName = name;
				if (backups.Count > 0)
				{
					sgResult.nResultType = (int)EnumResultType.RESULT_OK;
					// backups[0] is taken as the newest backup. Its snapshot name overwrites
					// result.strSnapshotName, so the last group with backups sets the shared name.
					sgResult.strSnapInfoPath = backups[0].SnapInfoPath;
					result.strSnapshotName = backups[0].SnapshotName;
				}
				else
				{
					// A storage group with no backup yet is reported with RESULT_UNKOWN rather
					// than left out.
					sgResult.nResultType = (int)EnumResultType.RESULT_UNKOWN;
				}
				results.Add(sgResult);
			}
			result.rgSgResult = results.ToArray();
			result.cSGs = (uint)results.Count;
			bkAllResults.nGroups = 1;
			bkAllResults.rgBkResult = new SmeBackupResult[] { result };
		}
		catch (Exception ex)
		{
			ThrowFault(strfunction, ex);
		}
		TraceEnd(strfunction, 0);
	}

	// ---------------------------------------------------------------------------------------------
	// Helpers shared by the operations

	private static SmeStorageGroupInfo FindStorageGroup(SmeExchangeInfo exInfo, string strSG)
	{
		if (null == exInfo || null == exInfo.rgSG || null == strSG)
		{
			return null;
		}
		string name = strSG;
		int slash = name.IndexOf('\\');
		if (slash > 0)
		{
			name = name.Substring(0, slash);
		}
		foreach (SmeStorageGroupInfo sg in exInfo.rgSG)
		{
			if (string.Equals(sg.strSGName, name, StringComparison.OrdinalIgnoreCase))
			{
				return sg;
			}
		}
		return null;
	}

	/// <summary>
	/// The database disks of a storage group.
	/// </summary>
	private static List<string> BackupDisks(SmeExchangeInfo exInfo, string strSG)
	{
		List<string> disks = new List<string>();
		SmeStorageGroupInfo sg = FindStorageGroup(exInfo, strSG);
		if (null != sg && null != sg.rgDatabase)
		{
			foreach (SmeDatabaseInfo db in sg.rgDatabase)
			{
				// Empty disk names are skipped, and a repeated name is kept once, using
				// List.Contains, which compares with case.
				if (!string.IsNullOrEmpty(db.strEDBDisk) && !disks.Contains(db.strEDBDisk))
				{
					disks.Add(db.strEDBDisk);
				}
			}
		}
		return disks;
	}

	/// <summary>
	/// The size of the LUN whose name equals strDisk, ignoring case. It is 0 when any input is null
	/// or nothing matches.
	/// </summary>
	private static ulong DiskSize(SmeLunList lunList, string strDisk)
	{
		if (null == lunList || null == lunList.rgVLDInfo || null == strDisk)
		{
			return 0;
		}
		foreach (SmeLunInfo lun in lunList.rgVLDInfo)
		{
			if (string.Equals(lun.strVLD, strDisk, StringComparison.OrdinalIgnoreCase))
			{
				return lun.lSize;
			}
		}
		return 0;
	}

	/// <summary>
	/// The Exchange server is reported as the active node. A null node list becomes an empty one,
	/// so cNodeCount is 0.
	/// </summary>
	private void FillClusterNodes(SmeClusterNodes clusterNodes, SmeExchangeInfo exInfo)
	{
		clusterNodes.strActiveNode = exInfo.strServer;
		clusterNodes.NodeName = exInfo.ppstrCNodeNames ?? new string[0];
		clusterNodes.cNodeCount = clusterNodes.NodeName.Length;
	}

	/// <summary>
	/// The backup a SnapInfo path names (the backup's own folder, its SnapInfo file or another file
	/// in that folder, or the storage group's SnapInfo folder together with the snapshot name).
	/// </summary>
	private SMEEngineBackup FindBackupByInfoPath(string strInfoFilePath, string strSnapshot, string strSG)
	{
		List<SMEEngineBackup> backups = smeSrvr.GetBackups(null);
		// Trailing backslashes are trimmed, so X\SG1\S1\ and X\SG1\S1 name the same folder. A null
		// path becomes empty, which skips the first pass.
		string path = null == strInfoFilePath ? string.Empty : strInfoFilePath.TrimEnd('\\');
		foreach (SMEEngineBackup backup in backups)
		{
			string folder = backup.SnapInfoFolder;
			// First pass: the path is the backup's folder or anything under it. The added
			// backslash keeps X\S1 from matching X\S10.
			if (path.Length > 0 && (string.Equals(path, folder, StringComparison.OrdinalIgnoreCase) || path.StartsWith(folder + "\\", StringComparison.OrdinalIgnoreCase)))
			{
				return backup;
			}
		}
		// Second pass, used only with a snapshot name: match by snapshot name first, then by
		// storage group when strSG is given, otherwise by the storage group's folder.
		foreach (SMEEngineBackup backup in backups)
		{
			if (string.IsNullOrEmpty(strSnapshot) || !string.Equals(backup.SnapshotName, strSnapshot, StringComparison.OrdinalIgnoreCase))
			{
				continue;
			}
			if (!string.IsNullOrEmpty(strSG) && string.Equals(backup.StorageGroup, strSG, StringComparison.OrdinalIgnoreCase))
			{
				return backup;
			}
			// The storage group folder is the backup folder minus the snapshot name at its end, so
			// X\SG1\S1 with snapshot S1 gives X\SG1.
			string sgFolder = backup.SnapInfoFolder.Substring(0, backup.SnapInfoFolder.Length - backup.SnapshotName.Length).TrimEnd('\\');
			// With no path, the first backup carrying the snapshot name is returned, whichever
			// storage group holds it.
			if (path.Length == 0 || string.Equals(sgFolder, path, StringComparison.OrdinalIgnoreCase))
			{
				return backup;
			}
		}
		throw new SMEEngineException(CElsatraSnapMgr.SMEERR_SNAPINFO_SGDIR_NOSNAPSHOT,
			"No backup is found for SnapInfo path [" + strInfoFilePath + "]" + (string.IsNullOrEmpty(strSnapshot) ? "" : " and snapshot [" + strSnapshot + "]") + ".");
	}
}
}
