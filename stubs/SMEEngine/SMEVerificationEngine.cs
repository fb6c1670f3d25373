// Stand-in for the native server engine's parts used by the verification job queue (024 SME):
// the integrity verification of a storage group's backup (the native engine mounts the snapshot
// and runs the database checker), the user cancel of a running snap manager instance
// (CNtapSnapMgr::SmeUserCancel), the handle a snap manager instance is passed around by, and the
// archive report object held by CSmeStatusCheckerEx. Written by helper H10.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Threading;
using System.Xml.Serialization;

/// <summary>
/// One recorded verification of a storage group's backup.
/// </summary>
public class SMEVerificationRecord
{
    public string Server;
    public string StorageGroup;
    public string SnapshotName;
    public int JobID;
    public uint HResult;
    public DateTime VerificationTime;
}

[XmlRoot("VerificationResults")]
public class SMEVerificationResults
{
    public List<SMEVerificationRecord> Records = new List<SMEVerificationRecord>();
}

/// <summary>
/// Verifies backups and keeps the results (VerificationResults.xml in the engine's state folder).
/// A verification takes the time of app setting "SMEEngineVerificationSeconds" (default 2) per
/// storage group, during which it can be cancelled.
/// </summary>
public class SMEVerificationEngine
{
    public const uint S_OK = 0;
    public const uint E_ABORT = 0x80004004;
    public const uint E_INVALIDARG = 0x80070057;

    static readonly object instanceLock = new object();
    static SMEVerificationEngine instance;

    readonly object stateLock = new object();

    public static SMEVerificationEngine GetInstance()
    {
        lock (instanceLock)
        {
            if (instance == null)
                instance = new SMEVerificationEngine();
            return instance;
        }
    }

    public static string ResultsFilePath
    {
        get { return Path.Combine(SMEEngineData.StateDirectory, "VerificationResults.xml"); }
    }

    public static int VerificationSeconds
    {
        get
        {
            string value = null;
            try
            {
                value = ConfigurationManager.AppSettings["SMEEngineVerificationSeconds"];
            }
            catch (ConfigurationErrorsException)
            {
            }
            double seconds;
            if (String.IsNullOrEmpty(value) || !Double.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds) || seconds < 0)
                return 2000;
            return (int)(seconds * 1000);
        }
    }

    /// <summary>
    /// Verifies the backup (snapshotName; null or empty: the most recent one) of a storage group.
    /// Returns S_OK and records the result, E_ABORT when cancelEvent was set first (nothing is
    /// recorded), E_INVALIDARG without a storage group, or SMEERR_SNAPINFO_SGDIR_NOSNAPSHOT
    /// (nothing is recorded) for a group without a backup.
    /// </summary>
    public uint VerifyStorageGroup(string server, string storageGroup, string snapshotName, int jobID,
                                   WaitHandle cancelEvent, out SMEVerificationRecord record)
    {
        record = null;
        if (String.IsNullOrEmpty(storageGroup))
            return E_INVALIDARG;
        if (cancelEvent != null)
        {
            if (cancelEvent.WaitOne(VerificationSeconds, false))
                return E_ABORT;
        }
        else
        {
            Thread.Sleep(VerificationSeconds);
        }
        if (String.IsNullOrEmpty(snapshotName))
        {
            // The group's most recent backup (newest first); a group without one has nothing to verify.
            List<SMEEngineBackup> backups = CElsatraSnapMgr.GetInstance().GetBackups(storageGroup);
            if (backups.Count == 0)
                return CElsatraSnapMgr.SMEERR_SNAPINFO_SGDIR_NOSNAPSHOT;
            snapshotName = backups[0].SnapshotName;
        }
        record = new SMEVerificationRecord();
        record.Server = server ?? String.Empty;
        record.StorageGroup = storageGroup;
        record.SnapshotName = snapshotName;
        record.JobID = jobID;
        record.HResult = S_OK;
        record.VerificationTime = DateTime.Now;
        lock (stateLock)
        {
            SMEVerificationResults results = LoadResults();
            results.Records.Add(record);
            SMEEngineData.SaveXml(ResultsFilePath, results);
        }
        return S_OK;
    }

    SMEVerificationResults LoadResults()
    {
        string path = ResultsFilePath;
        if (!File.Exists(path))
            return new SMEVerificationResults();
        return SMEEngineData.LoadXml<SMEVerificationResults>(path);
    }
}

/// <summary>
/// The native code passes a snap manager instance around as a raw pointer (IntPtr); here an
/// instance is registered for a handle, and the handle gives the instance back (null if unknown).
/// </summary>
public static class SnapMgrInstances
{
    static readonly object tableLock = new object();
    static readonly Dictionary<IntPtr, CNtapSnapMgr> table = new Dictionary<IntPtr, CNtapSnapMgr>();
    static long lastHandle = 0;

    public static IntPtr Register(CNtapSnapMgr snapMgr)
    {
        lock (tableLock)
        {
            foreach (KeyValuePair<IntPtr, CNtapSnapMgr> entry in table)
            {
                if (Object.ReferenceEquals(entry.Value, snapMgr))
                    return entry.Key;
            }
            IntPtr handle = new IntPtr(++lastHandle);
            table[handle] = snapMgr;
            return handle;
        }
    }

    public static void Unregister(IntPtr handle)
    {
        lock (tableLock)
        {
            table.Remove(handle);
        }
    }

    public static CNtapSnapMgr FromIntPtr(IntPtr handle)
    {
        lock (tableLock)
        {
            CNtapSnapMgr snapMgr;
            return table.TryGetValue(handle, out snapMgr) ? snapMgr : null;
        }
    }
}

/// <summary>
/// CNtapSnapMgr::SmeUserCancel: cancels the instance's running operation.
/// </summary>
public static class SnapMgrUserCancel
{
    public static void SmeUserCancel(this CNtapSnapMgr snapMgr)
    {
        CElsatraSnapMgr engine = snapMgr as CElsatraSnapMgr;
        if (engine != null)
            engine.CancelOperation();
    }
}

/// <summary>
/// Stand-in for the native archive report object held by CSmeStatusCheckerEx; holds nothing.
/// </summary>
public class CSmeArchiveReports
{
}
