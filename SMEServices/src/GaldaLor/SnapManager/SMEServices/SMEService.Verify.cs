/*
 * Handles verification, its settings, and backup deletion, with the work itself done by smeSrvr.
 * Every verify entry point funnels into VerifyStorageGroup, which first asks smeSrvr to verify. It
 * then turns each verified backup into an ESE result entry carrying disks and databases from the
 * current Exchange layout, and writes one report line per backup. Settings change only through
 * smeSrvr.UpdateSettings delegates and are read back from smeSrvr.Settings. Deletion either trims
 * groups to a kept count through smeSrvr.DeleteExcess or removes named backups, while
 * GetAllSnapshotsForDeletion builds the candidate listing grouped by retention level.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace GaldaLor.SnapManager.SMEServices
{
/// <summary>
/// Verification and deletion operations.
/// </summary>
public partial class SMEService
{
	public virtual void VerifyEsefileSnapShot(string strRemotePC, string strSGName, string strSnapshot)
	{
		string strfunction = FunctionName("VerifyEsefileSnapShot");
		TraceStart(strfunction);
		BeginReport("Verification", null);
		try
		{
			// Verifies the one named snapshot with count 1, every retention level and logs
			// included; unlike VerifyStorageGroup, nothing is written to the report and no result
			// comes back.
			smeSrvr.Verify(strSGName, strSnapshot, 1, EnumRetentionType.RetentAll, true);
		}
		catch (Exception ex)
		{
			ThrowFault(strfunction, ex);
		}
		TraceEnd(strfunction, 0);
	}

	/// <summary>
	/// Verifies the newest deferVerifyIn.ulCount unverified backups of each storage group named in
	/// deferVerifyIn.strSGNames (none: every storage group of the server).
	/// </summary>
	public virtual void VerifyEsefileLastNSnapShot2(SmeExchangeInfo pExchInfo, SmeDeferVerifyIn deferVerifyIn,
	                                                out SmeEseFileStorageGroupInfo[] eseFileSGInfoArray, ref SmeSrcDestVolumeList srcDestVolumeList)
	{
		string strfunction = FunctionName("VerifyEsefileLastNSnapShot2");
		TraceStart(strfunction);
		BeginReport("Verification", null != deferVerifyIn ? deferVerifyIn.strRptTimeStamp : null);
		eseFileSGInfoArray = null;
		try
		{
			// RunDeferredVerify rejects a null request by throwing, which reaches the client as a
			// fault.
			eseFileSGInfoArray = RunDeferredVerify(deferVerifyIn);
		}
		catch (Exception ex)
		{
			ThrowFault(strfunction, ex);
		}
		TraceEnd(strfunction, 0);
	}

	/// <summary>
	/// Same as VerifyEsefileLastNSnapShot2, but returns the ErrorCodeOf code instead of raising a
	/// fault; the array stays null on failure, so groups verified before the failure are not
	/// returned.
	/// </summary>
	public virtual uint VerifyLastNWithOneServer(SmeDeferVerifyIn deferVerifyIn, out SmeEseFileStorageGroupInfo[] eseFileSGInfoArray,
	                                             ref SmeSrcDestVolumeList srcDestVolumeList)
	{
		string strfunction = FunctionName("VerifyLastNWithOneServer");
		TraceStart(strfunction);
		BeginReport("Verification", null != deferVerifyIn ? deferVerifyIn.strRptTimeStamp : null);
		eseFileSGInfoArray = null;
		try
		{
			eseFileSGInfoArray = RunDeferredVerify(deferVerifyIn);
		}
		catch (Exception ex)
		{
			string errMessage;
			uint hrFail = ErrorCodeOf(strfunction, ex, out errMessage);
			TraceEnd(strfunction, hrFail);
			return hrFail;
		}
		TraceEnd(strfunction, 0);
		return 0;
	}

	private SmeEseFileStorageGroupInfo[] RunDeferredVerify(SmeDeferVerifyIn deferVerifyIn)
	{
		if (null == deferVerifyIn)
		{
			throw new SMEEngineException(CElsatraSnapMgr.E_INVALIDARG, "No verification information.");
		}
		// A null or empty name list falls back to every storage group smeSrvr lists.
		string[] names = (null != deferVerifyIn.strSGNames && deferVerifyIn.strSGNames.Length > 0) ? deferVerifyIn.strSGNames : smeSrvr.GetStorageGroupNames().ToArray();
		List<SmeEseFileStorageGroupInfo> results = new List<SmeEseFileStorageGroupInfo>();
		// Groups are verified one after another in the given order; the first failure aborts the
		// rest and nothing is returned.
		foreach (string name in names)
		{
			// A null snapshot name leaves the choice of backups to smeSrvr.Verify by count and
			// retention level.
			results.Add(VerifyStorageGroup(deferVerifyIn.strServer, name, null, deferVerifyIn.ulCount, deferVerifyIn.nRetentLevel, deferVerifyIn.bVerifyLog,
			                               deferVerifyIn.strMountPointDir, deferVerifyIn.bUseDrvLetterIfAvail, deferVerifyIn.dwIOPause, deferVerifyIn.bRunVerifOnDest));
		}
		return results.ToArray();
	}

	public virtual void VerifyEsefileLastNSnapShot(string strServer, string strRemotePC, string strSGName, uint count, string strRptTimeStamp,
	                                               out SmeEseFileStorageGroupInfo eseFileSGInfo, bool bEseutil, EnumRetentionType nRetentLevel,
	                                               bool UpdateMirror, bool bVerifyLog, bool bRunCmd, string strMountPointDir, bool bUseDrvLetterIfAvail,
	                                               int IOPause, bool bRunVerifiOnDest, bool bVerifyOnSrcVolWhenNoDestVol,
	                                               ref SmeSrcDestVolumeList srcDestVolumeList)
	{
		string strfunction = FunctionName("VerifyEsefileLastNSnapShot");
		TraceStart(strfunction);
		BeginReport("Verification", strRptTimeStamp);
		eseFileSGInfo = null;
		try
		{
			// A negative IOPause is clamped to 0 before the uint cast, so -5 becomes 0 rather than
			// wrapping to a huge value.
			eseFileSGInfo = VerifyStorageGroup(strServer, strSGName, null, count, nRetentLevel, bVerifyLog, strMountPointDir, bUseDrvLetterIfAvail, (uint)Math.Max(IOPause, 0), bRunVerifiOnDest);
		}
		catch (Exception ex)
		{
			ThrowFault(strfunction, ex);
		}
		TraceEnd(strfunction, 0);
	}

	/// <summary>
	/// Verifies each snapshot named in pEseInfo and fills in its results.
	/// </summary>
	public virtual void VerifyRemoteEsefileSnapShot(ref SmeEseFileStorageGroupInfo pEseInfo, bool bEseutil, out bool bAllTested,
	                                                ref string bstrNewInfoDisk, bool bAlwaysMountLog, bool bUseELogInfoShot,
	                                                SmeVerifyOnDestVolumeSettings smVerifyOnDestVolumeSettings)
	{
		string strfunction = FunctionName("VerifyRemoteEsefileSnapShot");
		TraceStart(strfunction);
		BeginReport("Verification", null);
		bAllTested = false;
		try
		{
			if (null == pEseInfo)
			{
				throw new SMEEngineException(CElsatraSnapMgr.E_INVALIDARG, "No verification information.");
			}
			List<SmeEseFileSnapshotInfo> snapshots = new List<SmeEseFileSnapshotInfo>();
			// A null snapshot list verifies nothing yet still succeeds, leaving an empty list and
			// bAllTested true.
			foreach (SmeEseFileSnapshotInfo requested in pEseInfo.rgSnapshot ?? new SmeEseFileSnapshotInfo[0])
			{
				// Each requested snapshot is verified on its own with count 1 on the source
				// volume, since bOnDestination keeps its default.
				SmeEseFileStorageGroupInfo one = VerifyStorageGroup(pEseInfo.strExchServer, pEseInfo.strStorageGroup, requested.strSnapShotName, 1,
				                                                     EnumRetentionType.RetentAll, pEseInfo.bRunLog, pEseInfo.strMountPointDir,
				                                                     pEseInfo.bUseDrvLetterIfAvail, pEseInfo.dwIOPause);
				snapshots.AddRange(one.rgSnapshot);
			}
			// The caller's list is replaced by whatever Verify returned for each request, in
			// request order, so fields set on the requested entries are not kept.
			pEseInfo.rgSnapshot = snapshots.ToArray();
			pEseInfo.cSnapshots = (uint)snapshots.Count;
			// Reached only when every requested snapshot verified without an exception; any
			// failure leaves this false.
			bAllTested = true;
		}
		catch (Exception ex)
		{
			ThrowFault(strfunction, ex);
		}
		TraceEnd(strfunction, 0);
	}

	private SmeEseFileStorageGroupInfo VerifyStorageGroup(string strServer, string strSG, string strSnapshot, uint count, EnumRetentionType retention,
	                                                      bool bVerifyLog, string strMountPointDir, bool bUseDrvLetterIfAvail, uint dwIOPause, bool bOnDestination = false)
	{
		SmeLunList lunList;
		SmeExchangeInfo exInfo = smeSrvr.GetExchangeInfo(strServer, out lunList);
		// sg is null when the name is not found; the result then falls back to strSG and lists no
		// disks or databases.
		SmeStorageGroupInfo sg = FindStorageGroup(exInfo, strSG);
		// Verification runs before the result is built, and the backups it returns decide which
		// entries appear.
		List<SMEEngineBackup> verified = smeSrvr.Verify(strSG, strSnapshot, count, retention, bVerifyLog, bOnDestination);
		SmeEseFileStorageGroupInfo result = new SmeEseFileStorageGroupInfo();
		result.bRunDb = true;
		result.bRunLog = bVerifyLog;
		result.bUseDrvLetterIfAvail = bUseDrvLetterIfAvail;
		result.dwIOPause = dwIOPause;
		result.strExchServer = exInfo.strServer;
		result.strVLDComputer = exInfo.strServer;
		result.strMountPointDir = strMountPointDir;
		result.strStorageGroup = null != sg ? sg.strSGName : strSG;
		List<SmeEseFileSnapshotInfo> snapshots = new List<SmeEseFileSnapshotInfo>();
		foreach (SMEEngineBackup backup in verified)
		{
			SmeEseFileSnapshotInfo snap = new SmeEseFileSnapshotInfo();
			// Only Esefiled 1 counts as a database pass; any other value, 0 included, gives the
			// failure code.
			snap.hrEseResult = 1 == backup.Esefiled ? 0u : 0x80004005u;
			// The log check passes for LogEse 0 or 1, so 2 gives the failure code.
			snap.hrEseLogResult = (0 == backup.LogEse || 1 == backup.LogEse) ? 0u : 0x80004005u;
			snap.strSnapShotName = backup.SnapshotName;
			snap.strSnapInfoPath = backup.SnapInfoPath;
			snap.strSnapInfoDisk = null != sg ? sg.strSGSnapInfoDisk : null;
			snap.strLogDisk = null != sg ? sg.strLOGDisk : null;
			snap.strLogPath = null != sg ? sg.strLOG : null;
			List<SmeEseFileDatabaseInfo> dbs = new List<SmeEseFileDatabaseInfo>();
			if (null != sg && null != sg.rgDatabase)
			{
				foreach (SmeDatabaseInfo db in sg.rgDatabase)
				{
					// A database is listed only when it is both in the current layout and named in
					// the backup, matched case-insensitively by display name; a backup with no
					// database names lists none.
					if (null == backup.Databases || !Array.Exists(backup.Databases, delegate(string name) { return string.Equals(name, db.strDatabaseDisplayName, StringComparison.OrdinalIgnoreCase); }))
					{
						continue;
					}
					SmeEseFileDatabaseInfo dbInfo = new SmeEseFileDatabaseInfo();
					dbInfo.strEDB = db.strEDB;
					dbInfo.strSTM = db.strSTM;
					dbInfo.bIncluded = true;
					// Every database receives the backup's single Esefiled value, since there is
					// no result per database.
					dbInfo.nEseFiled = backup.Esefiled;
					dbs.Add(dbInfo);
				}
			}
			snap.rgDatabase = dbs.ToArray();
			snap.cDatabase = (uint)dbs.Count;
			snap.preFRPSnapInfoList = new SmeSnapInfoList();
			snap.preFRPSnapInfoList.ppwszSnapInfo = new string[0];
			snapshots.Add(snap);
			// One report line is written for each verified backup as its entry is built.
			ReportVerification(backup);
		}
		result.rgSnapshot = snapshots.ToArray();
		result.cSnapshots = (uint)snapshots.Count;
		return result;
	}

	private void ReportVerification(SMEEngineBackup backup)
	{
		// "succeeded" follows the same Esefiled == 1 rule as hrEseResult, and verifies run on the
		// destination are marked as such.
		WriteToReport(string.Format("Verification of backup {0} of storage group [{1}]{2}: {3}", backup.SnapshotName, backup.StorageGroup,
			backup.VerifiedOnDestination ? " on its SnapMirror destination" : "", 1 == backup.Esefiled ? "succeeded" : "failed"));
	}

	public virtual void SetVerifyEsefilePath(string strServer, string strEsefile, bool bEseutil, uint uSpecVersion, string strMountPointDir, bool bUseDrvLetterIfAvail)
	{
		string strfunction = FunctionName("SetVerifyEsefilePath");
		TraceStart(strfunction);
		try
		{
			smeSrvr.UpdateSettings(delegate(SMEEngineSettings settings)
			{
				// Null inputs are stored as empty strings; GetVerifyEsefilePath then reports this
				// server's name for an empty VerifyServer.
				settings.VerifyServer = strServer ?? string.Empty;
				settings.EsefilePath = strEsefile ?? string.Empty;
				settings.MountPointDir = strMountPointDir ?? string.Empty;
				settings.UseDrvLetterIfAvail = bUseDrvLetterIfAvail;
			});
		}
		catch (Exception ex)
		{
			ThrowFault(strfunction, ex);
		}
		TraceEnd(strfunction, 0);
	}

	public virtual void GetVerifyEsefilePath(out string bstrExchHost, out string bstrEsefilePath, bool bEseutil, uint uSpecVersion, out string bstrMountPointDir,
	                                         out bool pbUseDrvLetterIfAvail, out long pEseutilVersion, out bool pbThrottlingEnabled, out int pnThrottlingValue)
	{
		string strfunction = FunctionName("GetVerifyEsefilePath");
		TraceStart(strfunction);
		SMEEngineSettings settings = smeSrvr.Settings;
		// An unset verify server falls back to this server's name.
		bstrExchHost = string.IsNullOrEmpty(settings.VerifyServer) ? smeSrvr.ServerName : settings.VerifyServer;
		bstrEsefilePath = settings.EsefilePath;
		bstrMountPointDir = settings.MountPointDir;
		pbUseDrvLetterIfAvail = settings.UseDrvLetterIfAvail;
		pEseutilVersion = settings.EseutilVersion;
		pbThrottlingEnabled = settings.ThrottlingEnabled;
		pnThrottlingValue = settings.ThrottlingValue;
		TraceEnd(strfunction, 0);
	}

	public virtual void SetVerifyEsefileThrottling(bool bThrottlingEnabled, int nThrottlingValue)
	{
		string strfunction = FunctionName("SetVerifyEsefileThrottling");
		TraceStart(strfunction);
		try
		{
			smeSrvr.UpdateSettings(delegate(SMEEngineSettings settings)
			{
				// Both values are written in one UpdateSettings call and are not range-checked
				// here.
				settings.ThrottlingEnabled = bThrottlingEnabled;
				settings.ThrottlingValue = nThrottlingValue;
			});
		}
		catch (Exception ex)
		{
			ThrowFault(strfunction, ex);
		}
		TraceEnd(strfunction, 0);
	}

	public virtual void GetVerifyEsefileThrottling(out bool bThrottlingEnabled, out int pnThrottlingValue)
	{
		string strfunction = FunctionName("GetVerifyEsefileThrottling");
		TraceStart(strfunction);
		SMEEngineSettings settings = smeSrvr.Settings;
		bThrottlingEnabled = settings.ThrottlingEnabled;
		pnThrottlingValue = settings.ThrottlingValue;
		TraceEnd(strfunction, 0);
	}

	/// <summary>
	/// The server's volumes are not mirrored: no destination volume is offered.
	/// </summary>
	public virtual void GetFlexCloneDestVolumes(ref SmeSnapMirrorVolumeList ppSnapMirrorVolumes, bool bRefreshExchangeInfo)
	{
		string strfunction = FunctionName("GetFlexCloneDestVolumes");
		TraceStart(strfunction);
		// The caller's list is replaced by an empty one, never left null.
		ppSnapMirrorVolumes = new SmeSnapMirrorVolumeList();
		ppSnapMirrorVolumes.pListSnapMirrorVolume = new SmeSnapMirrorVolume[0];
		TraceEnd(strfunction, 0);
	}

	public virtual void SetSelectedVerifiFlexCloneDestVolumes(SmeSrcDestVolumeList listSrcDestVol)
	{
		string strfunction = FunctionName("SetSelectedVerifiFlexCloneDestVolumes");
		TraceStart(strfunction);
		try
		{
			smeSrvr.UpdateSettings(delegate(SMEEngineSettings settings)
			{
				// A null list is stored as an empty list.
				settings.SelectedDestVolumes = listSrcDestVol ?? new SmeSrcDestVolumeList();
			});
		}
		catch (Exception ex)
		{
			ThrowFault(strfunction, ex);
		}
		TraceEnd(strfunction, 0);
	}

	/// <summary>
	/// The databases on each LUN of a storage system volume.
	/// </summary>
	public virtual void GetExchangeVolumeInfo(string strFiler, string strVolume, out SmeLunDatabaseList ppListLunDb)
	{
		string strfunction = FunctionName("GetExchangeVolumeInfo");
		TraceStart(strfunction);
		ppListLunDb = new SmeLunDatabaseList();
		try
		{
			SmeLunList lunList;
			// Fetches the layout for no particular server; the filer and volume arguments select
			// LUNs.
			SmeExchangeInfo exInfo = smeSrvr.GetExchangeInfo(null, out lunList);
			List<SmeLunDatabase> luns = new List<SmeLunDatabase>();
			foreach (SmeLunInfo lun in lunList.rgVLDInfo)
			{
				// Keeps a LUN whose volume name matches without regard to case and, when strFiler
				// is given and the LUN has a filer path, whose path starts with strFiler and a
				// colon. Strict prefix matching means F keeps "F:..." but not "FF:...". A LUN
				// without a filer path passes the filer test.
				if (!string.Equals(lun.strVolName, strVolume, StringComparison.OrdinalIgnoreCase) ||
					(!string.IsNullOrEmpty(strFiler) && null != lun.strFilerPath && !lun.strFilerPath.StartsWith(strFiler + ":", StringComparison.OrdinalIgnoreCase)))
				{
					continue;
				}
				List<SmeDatabase> dbs = new List<SmeDatabase>();
				foreach (SmeStorageGroupInfo sg in exInfo.rgSG)
				{
					foreach (SmeDatabaseInfo db in sg.rgDatabase ?? new SmeDatabaseInfo[0])
					{
						// A database belongs to the LUN when its EDB disk equals the LUN's disk
						// name; a LUN with no databases still gets an entry with an empty list.
						if (string.Equals(db.strEDBDisk, lun.strVLD, StringComparison.OrdinalIgnoreCase))
						{
							SmeDatabase item = new SmeDatabase();
							item.strSGName = sg.strSGName;
							item.strDBName = db.strDatabaseDisplayName;
							dbs.Add(item);
						}
					}
				}
				SmeLunDatabase lunDb = new SmeLunDatabase();
				lunDb.strMPName = lun.strVLD;
				lunDb.pListDB = dbs.ToArray();
				lunDb.cDBCount = dbs.Count;
				luns.Add(lunDb);
			}
			ppListLunDb.pListLunDB = luns.ToArray();
			ppListLunDb.cLunCount = luns.Count;
		}
		catch (Exception ex)
		{
			ThrowFault(strfunction, ex);
		}
		TraceEnd(strfunction, 0);
	}

	// ---------------------------------------------------------------------------------------------
	// Deletion

	/// <summary>
	/// For each group: deletes (bPreview: lists) the backups of each named storage group beyond the
	/// newest fKeep of its management group.
	/// </summary>
	public virtual void DeleteBackup(SmeDeleteInfo delInfo, EnumDeleteType eDelType, string strRptTimeStamp, bool bPreview,
	                                 out SmeDeleteSnapshotsPreviewList delPreviewSnapshotList)
	{
		string strfunction = FunctionName("DeleteBackup");
		TraceStart(strfunction);
		BeginReport("Delete Backup", strRptTimeStamp);
		delPreviewSnapshotList = new SmeDeleteSnapshotsPreviewList();
		// The preview list is non-null before any check, so even a rejected call leaves a usable
		// out value.
		delPreviewSnapshotList.delSnapShotPreview = new SmeDeleteSnapshotsPreview[0];
		try
		{
			if (null == delInfo)
			{
				throw new SMEEngineException(CElsatraSnapMgr.E_INVALIDARG, "No deletion information.");
			}
			SmeLunList lunList;
			SmeExchangeInfo exInfo = smeSrvr.GetExchangeInfo(null, out lunList);
			List<SmeDeleteSnapshotsPreview> previews = new List<SmeDeleteSnapshotsPreview>();
			// Only backups are kept (no separate log or restore snapshots): those types delete nothing.
			if (EnumDeleteType.DeleteNormal == eDelType)
			{
				// A null group array and a group without backup info both delete nothing.
				foreach (SmeDeleteBackupGroupInfo group in delInfo.pDelGroup ?? new SmeDeleteBackupGroupInfo[0])
				{
					SmeBackupInfo bkInfo = group.pBkInfo;
					if (null == bkInfo)
					{
						continue;
					}
					// An empty name list means every storage group smeSrvr lists.
					string[] names = (null != bkInfo.rgSgName && bkInfo.rgSgName.Length > 0) ? bkInfo.rgSgName : smeSrvr.GetStorageGroupNames().ToArray();
					foreach (string name in names)
					{
						List<SMEEngineBackup> deleted = new List<SMEEngineBackup>();
						// fKeep is rounded up, so 2.1 keeps 3 and 0 keeps none; bPreview is passed
						// on so the same call yields the deletions without making them.
						smeSrvr.DeleteExcess(name, bkInfo.retentType, (int)Math.Ceiling(bkInfo.fKeep), bPreview, deleted);
						foreach (SMEEngineBackup backup in deleted)
						{
							SmeDeleteSnapshotsPreview preview = new SmeDeleteSnapshotsPreview();
							preview.strSnapShotName = backup.SnapshotName;
							// The disks come from the backup's storage group in the current
							// layout, not from the backup itself.
							List<string> disks = BackupDisks(exInfo, backup.StorageGroup);
							preview.strVLD = disks.ToArray();
							preview.cwNumVLDs = (uint)disks.Count;
							// Volume and filer come from the LUN holding the first disk; the last
							// match wins, and both stay null when nothing matches. The filer name
							// is the part of the filer path before the first colon.
							foreach (SmeLunInfo lun in lunList.rgVLDInfo)
							{
								if (disks.Count > 0 && string.Equals(lun.strVLD, disks[0], StringComparison.OrdinalIgnoreCase))
								{
									preview.strVolName = lun.strVolName;
									preview.strFilerName = null == lun.strFilerPath ? null : lun.strFilerPath.Split(':')[0];
								}
							}
							previews.Add(preview);
							// Only real deletions are reported; previews are not.
							if (!bPreview)
							{
								WriteToReport(string.Format("Deleted backup {0} of storage group [{1}]", backup.SnapshotName, backup.StorageGroup));
							}
						}
					}
				}
			}
			delPreviewSnapshotList.delSnapShotPreview = previews.ToArray();
			delPreviewSnapshotList.cwDelSnapShotPreviewCount = (uint)previews.Count;
		}
		catch (Exception ex)
		{
			ThrowFault(strfunction, ex);
		}
		TraceEnd(strfunction, 0);
	}

	/// <summary>
	/// Deletes one backup of a storage group together with its co-backups (the other storage groups
	/// of the same snapshot, named in dataInfo.pCoBackInfo).
	/// </summary>
	public virtual void DeleteSingleBackup(SmeBackupDataInfo dataInfo, string strServer, bool bRemoteBackup)
	{
		string strfunction = FunctionName("DeleteSingleBackup");
		TraceStart(strfunction);
		BeginReport("Delete Backup", null);
		try
		{
			if (null == dataInfo || string.IsNullOrEmpty(dataInfo.strSnapshot))
			{
				throw new SMEEngineException(CElsatraSnapMgr.E_INVALIDARG, "No backup to delete.");
			}
			// Archived backups are not kept, so a remote backup always fails as not found.
			if (bRemoteBackup)
			{
				throw new SMEEngineException(CElsatraSnapMgr.SMEERR_SNAPINFO_SGDIR_NOSNAPSHOT, "No archived backup [" + dataInfo.strSnapshot + "] is kept.");
			}
			// The main backup is deleted first, and a failure here skips every co-backup.
			smeSrvr.DeleteBackup(dataInfo.strSGName, dataInfo.strSnapshot);
			WriteToReport(string.Format("Deleted backup {0} of storage group [{1}]", dataInfo.strSnapshot, dataInfo.strSGName));
			foreach (SmeCoBackupInfo co in dataInfo.pCoBackInfo ?? new SmeCoBackupInfo[0])
			{
				// A co-backup is deleted only if its group still has a backup with the same
				// snapshot name, so missing ones are skipped rather than failing.
				if (null != co && null != smeSrvr.GetBackup(co.strSG, dataInfo.strSnapshot))
				{
					smeSrvr.DeleteBackup(co.strSG, dataInfo.strSnapshot);
					WriteToReport(string.Format("Deleted backup {0} of storage group [{1}]", dataInfo.strSnapshot, co.strSG));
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
	/// The backups of every storage group, per management group, as deletion candidates.
	/// </summary>
	public virtual void GetAllSnapshotsForDeletion(SmeExchangeInfo exInfo, out SmeDeleteBackupSnapshots snapshotInfo, ref SmeLunList lunList)
	{
		string strfunction = FunctionName("GetAllSnapshotsForDeletion");
		TraceStart(strfunction);
		snapshotInfo = null;
		try
		{
			SmeLunList luns;
			// A null exInfo fetches the layout for no particular server.
			SmeExchangeInfo layout = smeSrvr.GetExchangeInfo(null == exInfo ? null : exInfo.strServer, out luns);
			snapshotInfo = new SmeDeleteBackupSnapshots();
			snapshotInfo.strServer = layout.strServer;
			snapshotInfo.strInfoDisk = layout.strSnapInfoDisk;
			snapshotInfo.rgInfoSet = new SmeDeleteSnapshots[0];
			snapshotInfo.rgRsInfoSnapShot = new string[0];
			List<SmeDeleteStorageGroupSnapshots> groups = new List<SmeDeleteStorageGroupSnapshots>();
			foreach (SmeStorageGroupInfo sg in layout.rgSG)
			{
				SmeDeleteStorageGroupSnapshots sgSnaps = new SmeDeleteStorageGroupSnapshots();
				sgSnaps.strSG = sg.strSGName;
				sgSnaps.strLogDisk = sg.strLOGDisk;
				sgSnaps.strSIFDisk = sg.strSGSnapInfoDisk;
				List<SMEEngineBackup> backups = smeSrvr.GetBackups(sg.strSGName);
				// Four slots indexed by the retention value; a backup whose Retention casts
				// outside 0 to 3 lands in no slot.
				SmeDeleteSnapshots[] byRetention = new SmeDeleteSnapshots[4];
				for (int r = 0; r < byRetention.Length; r++)
				{
					List<string> names = new List<string>();
					foreach (SMEEngineBackup backup in backups)
					{
						if ((int)backup.Retention == r)
						{
							names.Add(backup.SnapshotName);
						}
					}
					byRetention[r] = new SmeDeleteSnapshots();
					byRetention[r].rgSnapShot = names.ToArray();
					byRetention[r].cwSnapShots = (uint)names.Count;
				}
				List<SmeDeleteDatabaseSnapshots> dbSnaps = new List<SmeDeleteDatabaseSnapshots>();
				// Every disk entry of the group shares the same byRetention array, so they all
				// list the group's backups and a change to one shows in all.
				foreach (string disk in BackupDisks(layout, sg.strSGName))
				{
					SmeDeleteDatabaseSnapshots dbSnap = new SmeDeleteDatabaseSnapshots();
					dbSnap.strDbDisk = disk;
					dbSnap.rgDbSet = byRetention;
					dbSnap.cwRetents = (uint)byRetention.Length;
					dbSnaps.Add(dbSnap);
				}
				sgSnaps.rgDatabase = dbSnaps.ToArray();
				sgSnaps.cwDatabase = (uint)dbSnaps.Count;
				sgSnaps.rgLogSet = new SmeDeleteSnapshots[0];
				sgSnaps.rgRsLogSnapShot = new string[0];
				sgSnaps.rgSIFSet = new SmeDeleteSnapshots[0];
				sgSnaps.rgRsSIFSnapShot = new string[0];
				groups.Add(sgSnaps);
			}
			SmeDeleteStorageGroupSetSnapshots set = new SmeDeleteStorageGroupSetSnapshots();
			set.rgSG = groups.ToArray();
			set.cwSGs = (uint)groups.Count;
			// All groups form a single management-group set, so cwGroups is always 1.
			snapshotInfo.rgSGGroup = new SmeDeleteStorageGroupSetSnapshots[] { set };
			snapshotInfo.cwGroups = 1;
			// The caller's LUN list is replaced only when the listing succeeds.
			lunList = luns;
		}
		catch (Exception ex)
		{
			ThrowFault(strfunction, ex);
		}
		TraceEnd(strfunction, 0);
	}

	/// <summary>
	/// Deletes the backup at (ulSG, ulSnapshot) of pSnapDirInfo; bAllEarly: also every older one of
	/// that storage group.
	/// </summary>
	public virtual void DeleteSnapShot(uint ulSG, uint ulSnapshot, SmeBackupSnapshotDirInfo pSnapDirInfo, bool bAllEarly, bool bDelLogs, string strRptTimeStamp)
	{
		string strfunction = FunctionName("DeleteSnapShot");
		TraceStart(strfunction);
		BeginReport("Delete Backup", strRptTimeStamp);
		try
		{
			// Both indexes are checked against the passed listing; an entry that smeSrvr no longer
			// has fails below instead.
			if (null == pSnapDirInfo || null == pSnapDirInfo.rgSGDir || ulSG >= pSnapDirInfo.rgSGDir.Length ||
				null == pSnapDirInfo.rgSGDir[ulSG].rgSnapShot || ulSnapshot >= pSnapDirInfo.rgSGDir[ulSG].rgSnapShot.Length)
			{
				throw new SMEEngineException(CElsatraSnapMgr.E_INVALIDARG, "No backup at the given index.");
			}
			SmeStorageGroupSnapshotDirInfo sgDir = pSnapDirInfo.rgSGDir[ulSG];
			// The name comes from the client's listing, so the backup is looked up again by
			// storage group and name.
			SMEEngineBackup target = smeSrvr.GetBackup(sgDir.strSG, sgDir.rgSnapShot[ulSnapshot].strSnapShotName);
			if (null == target)
			{
				throw new SMEEngineException(CElsatraSnapMgr.SMEERR_SNAPINFO_SGDIR_NOSNAPSHOT, "Backup [" + sgDir.rgSnapShot[ulSnapshot].strSnapShotName + "] is not found.");
			}
			// With bAllEarly, every backup strictly older than the target also goes, while one
			// with exactly the target's time stays unless it is the target.
			foreach (SMEEngineBackup backup in smeSrvr.GetBackups(sgDir.strSG))
			{
				if (string.Equals(backup.SnapshotName, target.SnapshotName, StringComparison.OrdinalIgnoreCase) ||
					(bAllEarly && backup.BackupTime < target.BackupTime))
				{
					smeSrvr.DeleteBackup(sgDir.strSG, backup.SnapshotName);
					WriteToReport(string.Format("Deleted backup {0} of storage group [{1}]", backup.SnapshotName, sgDir.strSG));
				}
			}
		}
		catch (Exception ex)
		{
			ThrowFault(strfunction, ex);
		}
		TraceEnd(strfunction, 0);
	}

	public virtual void DeleteOldestSnapShot(string strServer, string strSG, uint ShotKeep)
	{
		string strfunction = FunctionName("DeleteOldestSnapShot");
		TraceStart(strfunction);
		BeginReport("Delete Backup", null);
		try
		{
			// Trims the group to ShotKeep backups across all retention levels; no list is passed
			// because nothing needs collecting.
			smeSrvr.DeleteExcess(strSG, EnumRetentionType.RetentAll, (int)ShotKeep, false, null);
		}
		catch (Exception ex)
		{
			ThrowFault(strfunction, ex);
		}
		TraceEnd(strfunction, 0);
	}

	/// <summary>
	/// Recovery storage group LUNs are mounted by MountSnapshot; nothing else stays connected.
	/// </summary>
	public virtual void DisconnectRSGMountedLuns(string bstrServer)
	{
		string strfunction = FunctionName("DisconnectRSGMountedLuns");
		TraceStart(strfunction);
		// Only traces, since no other connections are held.
		TraceEnd(strfunction, 0);
	}

	/// <summary>
	/// Deletes every backup of a storage group.
	/// </summary>
	public virtual void DeleteSGInSnapshot(string bstrServer, string bstrSGName)
	{
		string strfunction = FunctionName("DeleteSGInSnapshot");
		TraceStart(strfunction);
		BeginReport("Delete Backup", null);
		try
		{
			// A keep count of 0 with every retention level leaves the group without backups.
			smeSrvr.DeleteExcess(bstrSGName, EnumRetentionType.RetentAll, 0, false, null);
		}
		catch (Exception ex)
		{
			ThrowFault(strfunction, ex);
		}
		TraceEnd(strfunction, 0);
	}

	public virtual void DeleteSGInSnapshotWithServer(string bstrServer, string bstrSGName, string strTargetServer)
	{
		// Clears the same group as DeleteSGInSnapshot, whatever strTargetServer names.
		DeleteSGInSnapshot(bstrServer, bstrSGName);
	}
}
}
