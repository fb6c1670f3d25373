/*
 * Serves the restore side of the service by checking, tracing and reporting each client call, then
 * handing the work to smeSrvr, which holds the backups and the Exchange layout. Backup listings
 * are built by BuildSnapDirInfo and ToSnapshotDirInfo from smeSrvr's backups per storage group.
 * Those entries carry the SnapInfo path and snapshot name that Restore later resolves through
 * FindBackupByInfoPath. Reseed chains the index-aligned lists from GetDBsforReseed into
 * GetLatestSnapshot and then into Restore with bReseed set. Mount calls return the mount point
 * that the matching dismount call takes, and failures go through ThrowFault, or ErrorCodeOf for
 * the uint-returning variants.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace GaldaLor.SnapManager.SMEServices
{
/// <summary>
/// Restore, backup listing, mount and reseed operations.
/// </summary>
public partial class SMEService
{
	/// <summary>
	/// Restores the databases of restoreIn.strDatabaseNameList (none: all of the backup) from the
	/// backup named by the SnapInfo path / snapshot name; each database is reported to the clients.
	/// A reseed (bReseed) restores this server's failed database copy, which is healthy afterwards.
	/// </summary>
	public virtual void Restore(SmeRestoreStorageGroupInfo restoreIn)
	{
		string strfunction = FunctionName("Restore");
		TraceStart(strfunction);
		// Runs before the null check, so even a rejected call opens its report; the timestamp
		// falls back to null when restoreIn is missing.
		BeginReport("Restore", null != restoreIn ? restoreIn.bstrTimeStamp : null);
		try
		{
			if (null == restoreIn)
			{
				throw new SMEEngineException(CElsatraSnapMgr.E_INVALIDARG, "No restore information.");
			}
			// Restores run only for a server this instance serves; bstrServer is passed to
			// IsThisServer exactly as the client sent it.
			if (!smeSrvr.IsThisServer(restoreIn.bstrServer))
			{
				throw new SMEEngineException(0x000006BA, "The server " + restoreIn.bstrServer + " is not served here; this server is " + smeSrvr.ServerName + ".");
			}
			// The storage group and snapshot name used from here on come from the resolved backup,
			// not from restoreIn, so a SnapInfo path and a snapshot name that disagree are settled
			// by FindBackupByInfoPath.
			SMEEngineBackup backup = FindBackupByInfoPath(restoreIn.bstrInfoFilePath, restoreIn.strRstrSnapshotName, restoreIn.strTargetSGName);
			// The database list is handed on unchanged, including null or empty; only the names
			// returned here are reported below.
			List<string> restored = smeSrvr.Restore(backup.StorageGroup, backup.SnapshotName, restoreIn.strDatabaseNameList, restoreIn.bMount, restoreIn.bReseed);
			// One report line per restored database, so two restored databases give two
			// "succeeded" lines; a failure inside smeSrvr.Restore reaches the catch before
			// anything is reported.
			foreach (string db in restored)
			{
				WriteToReport(string.Format("Restore of database [{0}] of storage group [{1}] from backup {2}: succeeded", db, backup.StorageGroup, backup.SnapshotName));
			}
		}
		catch (Exception ex)
		{
			// Every failure, the argument and server checks included, leaves through ThrowFault.
			ThrowFault(strfunction, ex);
		}
		TraceEnd(strfunction, 0);
	}

	/// <summary>
	/// Fills in the snapshot name from wszSnapShot and then runs Restore, which opens its own trace
	/// and report under its own name.
	/// </summary>
	public virtual void RemoteMountRestore(SmeRestoreStorageGroupInfo restoreIn, string wszLUNHost, string wszOldDisk, string wszBkServer,
	                                       string wszSnapShot, SmeLunList lunList)
	{
		string strfunction = FunctionName("RemoteMountRestore");
		TraceStart(strfunction);
		BeginReport("Restore", null != restoreIn ? restoreIn.bstrTimeStamp : null);
		try
		{
			// An explicit strRstrSnapshotName wins; a null restoreIn skips the fill and is then
			// rejected by Restore with E_INVALIDARG.
			if (null != restoreIn && string.IsNullOrEmpty(restoreIn.strRstrSnapshotName))
			{
				restoreIn.strRstrSnapshotName = wszSnapShot;
			}
			// A fault raised inside Restore is caught below and passed through ThrowFault a second
			// time.
			Restore(restoreIn);
		}
		catch (Exception ex)
		{
			ThrowFault(strfunction, ex);
		}
		TraceEnd(strfunction, 0);
	}

	/// <summary>
	/// Free space of the disks of the temporary and log paths, from the LUN list.
	/// </summary>
	public virtual void CheckRestoreFreeSpace(string strTemp, string strLogPath, string strSIFPath, out ulong lTempFree, out ulong ulLogFree, out bool bSameLog)
	{
		string strfunction = FunctionName("CheckRestoreFreeSpace");
		TraceStart(strfunction);
		SmeLunList lunList = smeSrvr.GetLunList();
		// A null or empty path gives a null disk, which DiskSize receives as is.
		string tempDisk = string.IsNullOrEmpty(strTemp) ? null : CElsatraSnapMgr.GetDiskOfPath(strTemp);
		string logDisk = string.IsNullOrEmpty(strLogPath) ? null : CElsatraSnapMgr.GetDiskOfPath(strLogPath);
		lTempFree = DiskSize(lunList, tempDisk);
		ulLogFree = DiskSize(lunList, logDisk);
		// Two null disks never count as the same, because a temp disk is required; the comparison
		// ignores case, so disk names that differ only in case match.
		bSameLog = null != tempDisk && string.Equals(tempDisk, logDisk, StringComparison.OrdinalIgnoreCase);
		// This method has no try/catch, so an exception from the LUN list or disk lookup leaves
		// without ThrowFault and without TraceEnd.
		TraceEnd(strfunction, 0);
	}

	/// <summary>
	/// The backups of the server, per storage group (strSgName: only that one), newest first. A
	/// list passed in with strSgName gets only that group's entry replaced (the client keeps
	/// indexes into the whole list).
	/// </summary>
	public virtual void GetSnapInfoPathsForRestore(string strServer, ref SmeBackupSnapshotDirInfo snapDirInfo, string strSIFDir, bool bArcMode,
	                                               bool bDetailedLoad, string strSgName)
	{
		string strfunction = FunctionName("GetSnapInfoPathsForRestore");
		TraceStart(strfunction);
		try
		{
			// The listing is always rebuilt from smeSrvr; when strSgName is set, built holds only
			// the matching group.
			SmeBackupSnapshotDirInfo built = BuildSnapDirInfo(strServer, strSgName, bArcMode);
			// The whole list is replaced when there is nothing to merge into or when no single
			// group was asked for.
			if (null == snapDirInfo || null == snapDirInfo.rgSGDir || string.IsNullOrEmpty(strSgName))
			{
				snapDirInfo = built;
			}
			else
			{
				// Each rebuilt group overwrites the same-named entry (case-insensitive) at its old
				// index, so the client's indexes stay valid. For example, [SG1, SG2, SG3] with
				// strSgName SG2 gets only index 1 replaced. A group absent from the passed list is
				// not appended.
				foreach (SmeStorageGroupSnapshotDirInfo sgDir in built.rgSGDir)
				{
					int i = Array.FindIndex(snapDirInfo.rgSGDir, delegate(SmeStorageGroupSnapshotDirInfo d) { return string.Equals(d.strSG, sgDir.strSG, StringComparison.OrdinalIgnoreCase); });
					if (i >= 0)
					{
						snapDirInfo.rgSGDir[i] = sgDir;
					}
				}
			}
		}
		catch (Exception ex)
		{
			ThrowFault(strfunction, ex);
		}
		TraceEnd(strfunction, 0);
	}

	public virtual void GetSnapInfoPathsForRestoreFromArchive(string strServer, string strSnapInfoFolder, out SmeBackupSnapshotDirInfo snapDirInfo,
	                                                         bool bCheckServerName)
	{
		string strfunction = FunctionName("GetSnapInfoPathsForRestoreFromArchive");
		TraceStart(strfunction);
		// Set before the try so the out value is defined even when the build fails.
		snapDirInfo = null;
		try
		{
			// Archive mode is forced, so every storage group of strServer comes back with an empty
			// snapshot list.
			snapDirInfo = BuildSnapDirInfo(strServer, null, true);
		}
		catch (Exception ex)
		{
			ThrowFault(strfunction, ex);
		}
		TraceEnd(strfunction, 0);
	}

	/// <summary>
	/// Gives the same listing as GetSnapInfoPathsForRestore without the merge, but returns the
	/// ErrorCodeOf code instead of raising a fault; 0 means success, and snapDirInfo stays null on
	/// failure.
	/// </summary>
	public virtual uint GetRestoreDataWithOneServer(string strServer, out SmeBackupSnapshotDirInfo snapDirInfo, string strSIFDir, bool bArcMode,
	                                                bool bDetailedLoad, string strSgName)
	{
		string strfunction = FunctionName("GetRestoreDataWithOneServer");
		TraceStart(strfunction);
		snapDirInfo = null;
		try
		{
			snapDirInfo = BuildSnapDirInfo(strServer, strSgName, bArcMode);
		}
		catch (Exception ex)
		{
			string errMessage;
			uint hrFail = ErrorCodeOf(strfunction, ex, out errMessage);
			// Closes the trace with the failure code before returning it.
			TraceEnd(strfunction, hrFail);
			return hrFail;
		}
		TraceEnd(strfunction, 0);
		return 0;
	}

	/// <summary>
	/// Archived backups are not kept: in archive mode every storage group lists no backup.
	/// </summary>
	private SmeBackupSnapshotDirInfo BuildSnapDirInfo(string strServer, string strSgName, bool bArcMode)
	{
		SmeLunList lunList;
		// The result names the server as smeSrvr reports it, not as strServer was passed.
		SmeExchangeInfo exInfo = smeSrvr.GetExchangeInfo(strServer, out lunList);
		SmeBackupSnapshotDirInfo info = new SmeBackupSnapshotDirInfo();
		info.strServer = exInfo.strServer;
		List<SmeStorageGroupSnapshotDirInfo> groups = new List<SmeStorageGroupSnapshotDirInfo>();
		foreach (SmeStorageGroupInfo sg in exInfo.rgSG)
		{
			// Wraps the single group in a one-element SmeExchangeInfo so that FindStorageGroup's
			// name matching decides the filter, matching names the same way the lookups elsewhere
			// do.
			if (!string.IsNullOrEmpty(strSgName) && null == FindStorageGroup(new SmeExchangeInfo { rgSG = new SmeStorageGroupInfo[] { sg } }, strSgName))
			{
				continue;
			}
			SmeStorageGroupSnapshotDirInfo sgDir = new SmeStorageGroupSnapshotDirInfo();
			sgDir.strSG = sg.strSGName;
			List<SmeSnapshotDirInfo> snapshots = new List<SmeSnapshotDirInfo>();
			// Archive mode leaves the snapshot list empty but still emits the group, so the group
			// count is the same in both modes.
			if (!bArcMode)
			{
				foreach (SMEEngineBackup backup in smeSrvr.GetBackups(sg.strSGName))
				{
					snapshots.Add(ToSnapshotDirInfo(backup));
				}
			}
			sgDir.rgSnapShot = snapshots.ToArray();
			// Each count is kept beside its array and must equal its length.
			sgDir.cwSnapShots = (uint)snapshots.Count;
			groups.Add(sgDir);
		}
		info.rgSGDir = groups.ToArray();
		info.cwSGs = (uint)groups.Count;
		return info;
	}

	/// <summary>
	/// Maps a kept backup to a listing entry: both existence flags are set because the entry comes
	/// from a backup smeSrvr still holds, and the remote-backup fields (-1, 0, empty array) offer
	/// no remote copy.
	/// </summary>
	private static SmeSnapshotDirInfo ToSnapshotDirInfo(SMEEngineBackup backup)
	{
		SmeSnapshotDirInfo snap = new SmeSnapshotDirInfo();
		snap.bSnapshotExisted = true;
		snap.bLogSnapshotExisted = true;
		snap.nEsefiled = backup.Esefiled;
		snap.nLogEse = backup.LogEse;
		snap.nRetentLevel = backup.Retention;
		snap.strSnapShotName = backup.SnapshotName;
		snap.strSnapInfoPath = backup.SnapInfoPath;
		// The EDB header path lies under the SnapInfo folder; a folder X gives X\EDBHeader.
		snap.strEDBHeaderPath = backup.SnapInfoFolder + "\\EDBHeader";
		snap.strBackupTimeStamp = backup.TimeStamp;
		snap.strBackupServer = backup.Server;
		snap.nSelRemoteBackup = -1;
		snap.nRemoteBackup = 0;
		snap.pRemoteBackups = new SmSqlNativeRemoteVolumeInfo[0];
		return snap;
	}

	public virtual void MountSnapshot(string strHostName, string strLun, string strSnapshotName, bool bDataSetEnabled, string strDataSet,
	                                  int nBackupVersion, string strSnapInfoPath, out string strMount)
	{
		string strfunction = FunctionName("MountSnapshot");
		TraceStart(strfunction);
		strMount = null;
		try
		{
			// Mounts by snapshot name alone under the configured MountPointDir; the returned mount
			// point is what DismountSnapshot needs.
			strMount = smeSrvr.Mount(strSnapshotName, smeSrvr.Settings.MountPointDir);
		}
		catch (Exception ex)
		{
			ThrowFault(strfunction, ex);
		}
		TraceEnd(strfunction, 0);
	}

	public virtual void DismountSnapshot(string strMount, string strSnapshotName)
	{
		string strfunction = FunctionName("DismountSnapshot");
		TraceStart(strfunction);
		// There is no try/catch, so a dismount failure reaches the caller as raised, without
		// ThrowFault.
		smeSrvr.Dismount(strMount);
		TraceEnd(strfunction, 0);
	}

	public virtual void RemoteMountProxyDrive(string strDataSet, uint nBackupVersion, string strVLDComputer, string strVLD, string strSnapshot,
	                                          string strMountPointDir, out string strMounted, bool bUseDrvLetterIfAvail, string strProxyServer)
	{
		string strfunction = FunctionName("RemoteMountProxyDrive");
		TraceStart(strfunction);
		strMounted = null;
		try
		{
			// Works like MountSnapshot, except that the caller chooses the mount point directory.
			strMounted = smeSrvr.Mount(strSnapshot, strMountPointDir);
		}
		catch (Exception ex)
		{
			ThrowFault(strfunction, ex);
		}
		TraceEnd(strfunction, 0);
	}

	public virtual void RemoteDismountProxyDrive(string strShare, string strMountedLUN, string strProxyServer)
	{
		string strfunction = FunctionName("RemoteDismountProxyDrive");
		TraceStart(strfunction);
		// Dismounts by strMountedLUN, the value returned by RemoteMountProxyDrive.
		smeSrvr.Dismount(strMountedLUN);
		TraceEnd(strfunction, 0);
	}

	/// <summary>
	/// The recovery storage group's name: "Recovery Storage Group" (from version 2010 on, databases
	/// replace storage groups and the name is that of the recovery database).
	/// </summary>
	public virtual void GetRSGName(string strServer, uint nExchVersionNum, out string bstrRSGName)
	{
		string strfunction = FunctionName("GetRSGName");
		TraceStart(strfunction);
		// 1400 and above give "Recovery Database", while 1399 gives "Recovery Storage Group".
		bstrRSGName = nExchVersionNum >= 1400 ? "Recovery Database" : "Recovery Storage Group";
		TraceEnd(strfunction, 0);
	}

	/// <summary>
	/// Recovery points: one per backup of the SnapInfo file's storage group whose time lies in the range.
	/// </summary>
	public virtual void GetRecoveryPoints(string strSnapInfoFile, string strStartRPTimestamp, string strEndRPTimestamp, out SmeFRPLogInfo frpLogInfo)
	{
		// A null server leaves the SnapInfo file alone to decide the storage group.
		GetRecoveryPointsWithServer(null, strSnapInfoFile, strStartRPTimestamp, strEndRPTimestamp, out frpLogInfo);
	}

	public virtual void GetRecoveryPointsWithServer(string strServer, string strSnapInfoFile, string strStartRPTimestamp, string strEndRPTimestamp,
	                                                out SmeFRPLogInfo frpLogInfo)
	{
		string strfunction = FunctionName("GetRecoveryPointsWithServer");
		TraceStart(strfunction);
		frpLogInfo = new SmeFRPLogInfo();
		// The empty array is set first so the out value holds a non-null list even if the lookup
		// fails.
		frpLogInfo.rgLogInfo = new SmeLogRecoveryPointInfo[0];
		try
		{
			// Only the storage group of the found backup is used, and the recovery points span all
			// of that group's backups.
			SMEEngineBackup found = FindBackupByInfoPath(strSnapInfoFile, null, null);
			DateTime start;
			DateTime end;
			// An unparsable or empty bound is dropped rather than rejected; with neither bound
			// parsable, every backup of the group becomes a point.
			bool bStart = DateTime.TryParse(strStartRPTimestamp, out start);
			bool bEnd = DateTime.TryParse(strEndRPTimestamp, out end);
			List<SmeLogRecoveryPointInfo> points = new List<SmeLogRecoveryPointInfo>();
			foreach (SMEEngineBackup backup in smeSrvr.GetBackups(found.StorageGroup))
			{
				// Bounds are inclusive, so a backup taken exactly at start or end is kept.
				if ((bStart && backup.BackupTime < start) || (bEnd && backup.BackupTime > end))
				{
					continue;
				}
				SmeLogRecoveryPointInfo point = new SmeLogRecoveryPointInfo();
				point.strBackupTime = backup.TimeStamp;
				point.strLogFile = backup.SnapInfoFolder + "\\Logs";
				// Uses the sortable "s" format; create and modified times are both the backup
				// time.
				point.strCreateTime = backup.BackupTime.ToString("s");
				point.strModifiedTime = point.strCreateTime;
				points.Add(point);
			}
			frpLogInfo.rgLogInfo = points.ToArray();
			frpLogInfo.cLogs = points.Count;
		}
		catch (Exception ex)
		{
			ThrowFault(strfunction, ex);
		}
		TraceEnd(strfunction, 0);
	}

	// ---------------------------------------------------------------------------------------------
	// Reseed (database copies): this server's failed passive copies are restored from their newest backup.

	public virtual void Reseed(SmeReseedDatabaseInfo pRsdInfo)
	{
		string strfunction = FunctionName("Reseed");
		TraceStart(strfunction);
		try
		{
			// Reads the three arrays at the same index up to nDBs, as GetDBsforReseed fills them;
			// a null pRsdInfo does nothing.
			for (int i = 0; null != pRsdInfo && i < pRsdInfo.nDBs; i++)
			{
				SmeSnapshotDirInfo snapshot;
				// Throws when no backup holds the database, which ends the loop, so later
				// databases are not reseeded.
				GetLatestSnapshot(pRsdInfo.strDBName[i], pRsdInfo.strServer[i], pRsdInfo.strSIFDir[i], out snapshot);
				// Restores only this database with bReseed set, on the server taken from the list;
				// the storage group comes from the snapshot's SnapInfo path.
				Restore(new SmeRestoreStorageGroupInfo { bstrServer = pRsdInfo.strServer[i], bstrInfoFilePath = snapshot.strSnapInfoPath, strRstrSnapshotName = snapshot.strSnapShotName, strDatabaseNameList = new string[] { pRsdInfo.strDBName[i] }, bReseed = true });
			}
		}
		catch (Exception ex)
		{
			ThrowFault(strfunction, ex);
		}
		TraceEnd(strfunction, 0);
	}

	/// <summary>
	/// The newest backup holding the database.
	/// </summary>
	public virtual void GetLatestSnapshot(string strDBName, string strServer, string strSIF, out SmeSnapshotDirInfo pLastSnapshot)
	{
		string strfunction = FunctionName("GetLatestSnapshot");
		TraceStart(strfunction);
		pLastSnapshot = null;
		try
		{
			// A null group asks for backups across all storage groups; the first match is taken,
			// so it is the newest only when GetBackups returns newest first.
			foreach (SMEEngineBackup backup in smeSrvr.GetBackups(null))
			{
				// Backups without a database list are skipped, and names are compared without
				// regard to case.
				if (null != backup.Databases && Array.Exists(backup.Databases, delegate(string db) { return string.Equals(db, strDBName, StringComparison.OrdinalIgnoreCase); }))
				{
					pLastSnapshot = ToSnapshotDirInfo(backup);
					break;
				}
			}
			if (null == pLastSnapshot)
			{
				throw new SMEEngineException(CElsatraSnapMgr.SMEERR_SNAPINFO_SGDIR_NOSNAPSHOT, "No backup holds database [" + strDBName + "].");
			}
		}
		catch (Exception ex)
		{
			ThrowFault(strfunction, ex);
		}
		TraceEnd(strfunction, 0);
	}

	public virtual void GetDBsforReseed(string strServer, out SmeReseedDatabaseInfo pRsdInfo, bool bDAG)
	{
		string strfunction = FunctionName("GetDBsforReseed");
		TraceStart(strfunction);
		pRsdInfo = new SmeReseedDatabaseInfo();
		List<string> names = new List<string>();
		List<string> servers = new List<string>();
		List<string> sifDirs = new List<string>();
		try
		{
			// The failed copies: a passive copy on this server (on a DAG: of the group's servers
			// served here) whose replica status is broken.
			SmeLunList lunList;
			// On a DAG the layout is fetched for no particular server, so the hosts of every group
			// are examined.
			SmeExchangeInfo exInfo = smeSrvr.GetExchangeInfo(bDAG ? null : strServer, out lunList);
			foreach (SmeStorageGroupInfo sg in exInfo.rgSG)
			{
				foreach (SmeExchHost host in sg.rgHost)
				{
					if (host.bActive || !smeSrvr.IsThisServer(host.wszServer) || sg.eReplicaStatus != EnumE12SgReplicaStatus.COPYSTATUS_BROKEN || null == sg.rgDatabase)
					{
						continue;
					}
					foreach (SmeDatabaseInfo db in sg.rgDatabase)
					{
						names.Add(db.strDatabaseDisplayName);
						servers.Add(host.wszServer);
						// Adds one SnapInfo path per database so that the name, server and path
						// lists stay index-aligned.
						sifDirs.Add(smeSrvr.GetSnapInfoPath(sg));
					}
				}
			}
		}
		catch (Exception ex)
		{
			ThrowFault(strfunction, ex);
		}
		// nDBs is the common length of the three parallel arrays, and Reseed relies on it.
		pRsdInfo.nDBs = names.Count;
		pRsdInfo.strDBName = names.ToArray();
		pRsdInfo.strServer = servers.ToArray();
		pRsdInfo.strSIFDir = sifDirs.ToArray();
		TraceEnd(strfunction, 0);
	}
}
}
