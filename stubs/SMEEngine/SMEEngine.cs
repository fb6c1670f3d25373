// Stand-in for the native server engine (CElsatraSnapMgr, CSnapMgrServerBase2/CNtapSnapMgr, SMEEventForwarder):
// a plain engine that keeps the server's state and does what each called operation says on it.
// The storage layout (storage groups, databases, paths, LUNs) comes from the data file (SMEEngineData);
// backups, settings and reseeded database copies are kept in SMEEngineState.xml in the engine's state folder.
// Written by helper H9 (025 SMEServices).
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using GaldaLor.SnapManager.SMEServices;

/// <summary>
/// An error of the engine, carrying the HRESULT the native engine would have returned.
/// </summary>
public class SMEEngineException : Exception
{
    public SMEEngineException(uint hr, string message) : base(message)
    {
        HResult = unchecked((int)hr);
    }

    public int ErrorCode
    {
        get { return HResult; }
    }
}

/// <summary>
/// One backup of one storage group (a backup of several storage groups shares the snapshot name).
/// </summary>
public class SMEEngineBackup
{
    public string Server;
    public string StorageGroup;
    public string SnapshotName;
    public string TimeStamp;
    public DateTime BackupTime;
    /// <summary>Management group (Standard, Daily, Weekly, Monthly).</summary>
    public EnumRetentionType Retention;
    public string[] Databases;
    /// <summary>The backup's SnapInfo file: &lt;SnapInfo folder&gt;\&lt;snapshot name&gt;\SnapInfo__&lt;time stamp&gt;.sme
    /// (the clients read the backup's date from the file name).</summary>
    public string SnapInfoPath;
    /// <summary>Database verification: 0 not verified, 1 succeeded, 2 failed.</summary>
    public int Esefiled;
    /// <summary>Log verification: 0 not verified, 1 succeeded, 2 failed.</summary>
    public int LogEse;
    public DateTime VerificationTime;
    /// <summary>The backup updated the SnapMirror destination of its storage group's volumes (bUpdateMirror).</summary>
    public bool MirrorUpdated;
    /// <summary>The last verification ran on that SnapMirror destination (bRunVerifOnDest).</summary>
    public bool VerifiedOnDestination;
    public bool FRPBackup;
    public EnumBackupType BackupType;

    /// <summary>The backup's own folder (named after the snapshot) that holds the SnapInfo file.</summary>
    [XmlIgnore]
    public string SnapInfoFolder
    {
        get
        {
            if (SnapInfoPath == null || !SnapInfoPath.EndsWith(CElsatraSnapMgr.SIF_SNAPFILE_EXT, StringComparison.OrdinalIgnoreCase))
                return SnapInfoPath;
            return SnapInfoPath.Substring(0, Math.Max(SnapInfoPath.LastIndexOf('\\'), 0));
        }
    }
}

/// <summary>
/// The server's settings kept by the engine.
/// </summary>
public class SMEEngineSettings
{
    public string ReportFolder;
    public SmeNotifyInfo Notify = new SmeNotifyInfo();
    public SmeMonitorOption Monitor = new SmeMonitorOption();
    public SmeArchiveReport ArchiveReport = new SmeArchiveReport();
    public string RunCmdPath = String.Empty;
    public string RunCmdArgs = String.Empty;
    public string VerifyServer = String.Empty;
    public string EsefilePath = String.Empty;
    public string MountPointDir = String.Empty;
    public bool UseDrvLetterIfAvail;
    public long EseutilVersion;
    public bool ThrottlingEnabled;
    public int ThrottlingValue;
    public string LicenseKey = String.Empty;
    public bool EnableEMS;
    public bool EnableAsup;
    public bool EnableAsupOnFail;
    public bool JobInProgress;
    public SmeSrcDestVolumeList SelectedDestVolumes = new SmeSrcDestVolumeList();
}

[XmlRoot("SMEEngineState")]
public class SMEEngineState
{
    public List<SMEEngineBackup> Backups = new List<SMEEngineBackup>();
    public SMEEngineSettings Settings = new SMEEngineSettings();
    public int LastJobID;
    /// <summary>Storage groups (databases) whose copy on this server was reseeded: healthy since.</summary>
    public List<string> ReseededCopies = new List<string>();
}

/// <summary>
/// Stand-in for the native event forwarder: the engine hands each progress message (text, hr,
/// type) to every forwarder advised to it; a forwarder passes it on to its handler (one per
/// service session).
/// </summary>
public class SMEEventForwarder
{
    public delegate void ForwardHandler(string strText, int hr, int type);

    readonly ForwardHandler _handler;

    public SMEEventForwarder(ForwardHandler handler)
    {
        _handler = handler;
    }

    public void Forward(string strText, int hr, int type)
    {
        if (_handler != null)
            _handler(strText, hr, type);
    }
}

/// <summary>
/// Stand-in for the native CSnapMgrServerBase2: the shared part of a snap manager instance (events).
/// </summary>
public class CSnapMgrServerBase2
{
    /// <summary>Message type of a plain progress text.</summary>
    public const int NOTIFY_TEXT = 0;

    readonly List<SMEEventForwarder> _forwarders = new List<SMEEventForwarder>();

    public void Advise(SMEEventForwarder forwarder)
    {
        lock (_forwarders)
        {
            if (!_forwarders.Contains(forwarder))
                _forwarders.Add(forwarder);
        }
    }

    public void Unadvise(SMEEventForwarder forwarder)
    {
        lock (_forwarders)
        {
            _forwarders.Remove(forwarder);
        }
    }

    /// <summary>
    /// Sends a message to every advised forwarder; a forwarder that fails does not stop the others.
    /// </summary>
    public void Fire(string strText, int hr, int type)
    {
        SMEEventForwarder[] list;
        lock (_forwarders)
        {
            list = _forwarders.ToArray();
        }
        foreach (SMEEventForwarder forwarder in list)
        {
            try
            {
                forwarder.Forward(strText, hr, type);
            }
            catch (Exception)
            {
            }
        }
    }

    public void Fire(string strText)
    {
        Fire(strText, 0, NOTIFY_TEXT);
    }
}

/// <summary>
/// Stand-in for the native CNtapSnapMgr: a snap manager instance on storage.
/// </summary>
public class CNtapSnapMgr : CSnapMgrServerBase2
{
}

/// <summary>
/// Stand-in for the native CElsatraSnapMgr: the mail server's snap manager. One instance per process
/// keeps the state; every operation locks it.
/// </summary>
public partial class CElsatraSnapMgr : CNtapSnapMgr
{
    public const uint S_OK = 0;
    public const uint SMEERR_BACK_NOSG = 0xC0041308;
    public const uint SMEERR_DEL_SGNOFOUND = 0xC0041311;
    public const uint SMEERR_SNAPINFO_SGDIR_NOSNAPSHOT = 0xC004131E;
    public const uint SMEERR_RESTORE_NEWDB_NOFOUND = 0xC0041327;
    public const uint SMEERR_OP_USERCANCEL = 0xC0041373;
    public const uint E_INVALIDARG = 0x80070057;

    public const string SIF_PREFIX_SNAPSHOT = "exchsnap__";
    public const string SIF_PREFIX_LOGSHOT = "eloginfo__";
    public const string SIF_PREFIX_SNAPFILE = "SnapInfo__";
    public const string SIF_SNAPFILE_EXT = ".sme";

    static readonly object s_instanceLock = new object();
    static CElsatraSnapMgr s_instance;

    readonly object _lock = new object();
    SMEEngineData _data;
    SMEEngineState _state;
    readonly System.Threading.ManualResetEvent _cancelRequested = new System.Threading.ManualResetEvent(false);
    readonly List<string> _mounted = new List<string>();

    public static CElsatraSnapMgr GetInstance()
    {
        lock (s_instanceLock)
        {
            if (s_instance == null)
                s_instance = new CElsatraSnapMgr();
            return s_instance;
        }
    }

    CElsatraSnapMgr()
    {
        _data = SMEEngineData.Load();
        if (_data.Exchange == null)
            _data.Exchange = new SmeExchangeInfo();
        if (String.IsNullOrEmpty(_data.Exchange.strServer))
            _data.Exchange.strServer = System.Net.Dns.GetHostName();
        if (_data.Exchange.rgSG == null)
            _data.Exchange.rgSG = new SmeStorageGroupInfo[0];
        _data.Exchange.cSG = (uint)_data.Exchange.rgSG.Length;
        // The mail server's information store runs.
        _data.Exchange.bRunningIS = true;
        // A storage group the data file gives no hosts is held by this server alone, as its active copy;
        // a host with no server name is this server.
        foreach (SmeStorageGroupInfo sg in _data.Exchange.rgSG)
        {
            if (sg.rgHost == null || sg.rgHost.Length == 0)
                sg.rgHost = new SmeExchHost[] { new SmeExchHost { bActive = true, wszServer = _data.Exchange.strServer, nExchPreferenceNum = 1 } };
            foreach (SmeExchHost host in sg.rgHost)
            {
                if (String.IsNullOrEmpty(host.wszServer))
                    host.wszServer = _data.Exchange.strServer;
            }
            sg.cServer = (uint)sg.rgHost.Length;
            // A database of a database availability group is listed as its copy on this server.
            if (_data.Exchange.bDAG && String.IsNullOrEmpty(sg.strExchHost))
                sg.strExchHost = _data.Exchange.strServer;
        }
        // The cluster's nodes (of a CCR cluster or a DAG); a node with no name is this server.
        if (_data.Exchange.ppstrCNodeNames == null)
            _data.Exchange.ppstrCNodeNames = new string[0];
        for (int i = 0; i < _data.Exchange.ppstrCNodeNames.Length; i++)
        {
            if (String.IsNullOrEmpty(_data.Exchange.ppstrCNodeNames[i]))
                _data.Exchange.ppstrCNodeNames[i] = _data.Exchange.strServer;
        }
        _data.Exchange.cClusterNodes = (uint)_data.Exchange.ppstrCNodeNames.Length;
        if (_data.Luns == null)
            _data.Luns = new SmeLunList();
        if (_data.Luns.rgVLDInfo == null)
            _data.Luns.rgVLDInfo = new SmeLunInfo[0];
        _data.Luns.cwVLDs = (uint)_data.Luns.rgVLDInfo.Length;
        _data.Luns.strHost = _data.Exchange.strServer;
        foreach (SmeLunInfo lun in _data.Luns.rgVLDInfo)
        {
            // The storage licence bits stay unset: no licence is reported by the stand-in.
            lun.dwOnTapLicense = 0;
            // A LUN's server is the storage system holding it ("filer1" of "filer1:/vol/exchdata/lun1").
            if (String.IsNullOrEmpty(lun.strServer))
                lun.strServer = (lun.strFilerPath ?? _data.Exchange.strServer).Split(':')[0];
        }
        _state = File.Exists(StateFilePath) ? SMEEngineData.LoadXml<SMEEngineState>(StateFilePath) : new SMEEngineState();
        if (_state.Settings == null)
            _state.Settings = new SMEEngineSettings();
        foreach (string reseeded in _state.ReseededCopies)
        {
            SmeStorageGroupInfo sg = FindSG(reseeded);
            if (sg != null)
                sg.eReplicaStatus = EnumE12SgReplicaStatus.COPYSTATUS_HEALTHY;
        }
        // Backups kept before the SnapInfo path named the SnapInfo file get the file name added.
        foreach (SMEEngineBackup backup in _state.Backups)
        {
            if (backup.SnapInfoPath != null && !backup.SnapInfoPath.EndsWith(SIF_SNAPFILE_EXT, StringComparison.OrdinalIgnoreCase))
                backup.SnapInfoPath = backup.SnapInfoPath + "\\" + SIF_PREFIX_SNAPFILE + backup.TimeStamp + SIF_SNAPFILE_EXT;
        }
        if (String.IsNullOrEmpty(_state.Settings.ReportFolder))
            _state.Settings.ReportFolder = Path.Combine(SMEEngineData.StateDirectory, "Report");
        // The mail server's eseutil and the folder backups are mounted under, as the engine finds them
        // before the verification settings name others.
        if (String.IsNullOrEmpty(_state.Settings.EsefilePath))
            _state.Settings.EsefilePath = "C:\\Program Files\\Microsoft\\Exchange Server\\Bin\\eseutil.exe";
        if (String.IsNullOrEmpty(_state.Settings.MountPointDir))
            _state.Settings.MountPointDir = DefaultMountPointDir;
    }

    public static string StateFilePath
    {
        get { return Path.Combine(SMEEngineData.StateDirectory, "SMEEngineState.xml"); }
    }

    public string ServerName
    {
        get { return _data.Exchange.strServer; }
    }

    /// <summary>
    /// A copy of the settings; change them through UpdateSettings.
    /// </summary>
    public SMEEngineSettings Settings
    {
        get { lock (_lock) { return SMEEngineData.Copy(_state.Settings); } }
    }

    public delegate void SettingsChange(SMEEngineSettings settings);

    public void UpdateSettings(SettingsChange change)
    {
        lock (_lock)
        {
            change(_state.Settings);
            Save();
        }
    }

    void Save()
    {
        SMEEngineData.SaveXml(StateFilePath, _state);
    }

    /// <summary>
    /// True when the name is empty or names this server (host name or its first label).
    /// </summary>
    public bool IsThisServer(string strServer)
    {
        if (String.IsNullOrEmpty(strServer))
            return true;
        string name = strServer.Trim().TrimStart('\\');
        string mine = ServerName;
        if (String.Equals(name, mine, StringComparison.OrdinalIgnoreCase))
            return true;
        if (String.Equals(name, "localhost", StringComparison.OrdinalIgnoreCase) || name == "127.0.0.1" || name == ".")
            return true;
        if (String.Equals(name, Environment.MachineName, StringComparison.OrdinalIgnoreCase))
            return true;
        string nameShort = name.Split('.')[0];
        string mineShort = mine.Split('.')[0];
        return String.Equals(nameShort, mineShort, StringComparison.OrdinalIgnoreCase);
    }

    // ---------------------------------------------------------------------------------------------
    // Layout

    /// <summary>
    /// The server's layout (a copy): storage groups, databases, paths.
    /// </summary>
    public SmeExchangeInfo GetExchangeInfo(string strServer, out SmeLunList lunList)
    {
        lock (_lock)
        {
            if (!IsThisServer(strServer))
                throw new SMEEngineException(0x000006BA, "The server " + strServer + " is not served here; this server is " + ServerName + ".");
            lunList = SMEEngineData.Copy(_data.Luns);
            SmeExchangeInfo exInfo = SMEEngineData.Copy(_data.Exchange);
            // The disks of the layout as the LUNs give them: each database's LUN, and the LUN (and its
            // type) of the SnapInfo folder and of each storage group's SnapInfo, log and system folders;
            // -1 where no LUN holds it.
            SmeLunInfo lun = FindLun(exInfo.strSnapInfoDisk);
            exInfo.bVLDed_Info = lun != null;
            exInfo.eInfoVDType = lun != null ? lun.eVDType : exInfo.eInfoVDType;
            foreach (SmeStorageGroupInfo sg in exInfo.rgSG)
            {
                lun = FindLun(sg.strSGSnapInfoDisk);
                sg.bVLDed_SIF = lun != null;
                sg.nSIFLUN = lun != null ? lun.nUniqueDiskID : -1;
                sg.eSIFVDType = lun != null ? lun.eVDType : sg.eSIFVDType;
                lun = FindLun(sg.strLOGDisk);
                sg.bVLDed_LOG = lun != null;
                sg.nLogLUN = lun != null ? lun.nUniqueDiskID : -1;
                sg.eLogVDType = lun != null ? lun.eVDType : sg.eLogVDType;
                lun = FindLun(sg.strSGSysDisk);
                sg.bVLDed_Sys = lun != null;
                sg.nSysLUN = lun != null ? lun.nUniqueDiskID : -1;
                sg.eSysVDType = lun != null ? lun.eVDType : sg.eSysVDType;
                foreach (SmeDatabaseInfo db in sg.rgDatabase ?? new SmeDatabaseInfo[0])
                {
                    lun = FindLun(db.strEDBDisk);
                    db.nLUN = lun != null ? lun.nUniqueDiskID : -1;
                }
            }
            return exInfo;
        }
    }

    /// <summary>
    /// The LUN mounted at a disk ("E:\\"), or null.
    /// </summary>
    SmeLunInfo FindLun(string strDisk)
    {
        return Array.Find(_data.Luns.rgVLDInfo, delegate(SmeLunInfo lun) { return String.Equals(lun.strVLD, strDisk, StringComparison.OrdinalIgnoreCase); });
    }

    /// <summary>
    /// The protection policies the layout names (a copy; none named: an empty list).
    /// </summary>
    public SmeDataSetPolicyList GetDataSetPolicies()
    {
        lock (_lock)
        {
            SmeDataSetPolicyList list = SMEEngineData.Copy(_data.DataSetPolicies) ?? new SmeDataSetPolicyList();
            list.rgPolicy = list.rgPolicy ?? new SmeDataSetPolicy[0];
            list.nPolicyCount = (uint)list.rgPolicy.Length;
            return list;
        }
    }

    public SmeLunList GetLunList()
    {
        lock (_lock)
        {
            return SMEEngineData.Copy(_data.Luns);
        }
    }

    /// <summary>
    /// Finds a storage group by name; "name\host" (DAG form) is matched by its name part.
    /// </summary>
    SmeStorageGroupInfo FindSG(string strSG)
    {
        if (strSG == null)
            return null;
        string name = strSG;
        int slash = name.IndexOf('\\');
        if (slash > 0)
            name = name.Substring(0, slash);
        foreach (SmeStorageGroupInfo sg in _data.Exchange.rgSG)
        {
            if (String.Equals(sg.strSGName, name, StringComparison.OrdinalIgnoreCase))
                return sg;
        }
        return null;
    }

    /// <summary>
    /// The disk (root, "E:\\") of a path as Path.GetPathRoot gives it on Windows; off Windows,
    /// where GetPathRoot finds no root in "E:\\...", the drive letter is read off the path.
    /// </summary>
    public static string GetDiskOfPath(string path)
    {
        string root = Path.GetPathRoot(path);
        if (String.IsNullOrEmpty(root) && path != null && path.Length >= 2 && path[1] == ':' && Char.IsLetter(path[0]))
            root = path.Substring(0, 2) + "\\";
        return root;
    }

    public string GetSnapInfoPath(SmeStorageGroupInfo sg)
    {
        if (!String.IsNullOrEmpty(sg.strSGSnapInfo))
            return sg.strSGSnapInfo;
        string folder = _data.Exchange.strSnapInfoFolder ?? String.Empty;
        return folder.TrimEnd('\\') + "\\SG__" + sg.strSGName;
    }

    /// <summary>
    /// Applies the new paths a configuration sets (strNewEDB, strNewLOG, strSGNewSnapInfo,
    /// strSGNewSysPath, strNewMtaDbDir/RunDir) to the layout of the named storage groups, and, where
    /// datasets are possible, each one's dataset and protection policy and the CCR node datasets are for.
    /// </summary>
    public void ApplyNewPaths(SmeExchangeInfo exInfo)
    {
        if (exInfo == null)
            return;
        lock (_lock)
        {
            if (exInfo.rgSG != null)
            {
                foreach (SmeStorageGroupInfo newSG in exInfo.rgSG)
                {
                    SmeStorageGroupInfo sg = FindSG(newSG.strSGName);
                    if (sg == null)
                        continue;
                    if (!String.IsNullOrEmpty(newSG.strNewLOG))
                    {
                        sg.strLOG = newSG.strNewLOG;
                        sg.strLOGDisk = GetDiskOfPath(newSG.strNewLOG);
                    }
                    if (!String.IsNullOrEmpty(newSG.strSGNewSysPath))
                    {
                        sg.strSGSysPath = newSG.strSGNewSysPath;
                        sg.strSGSysDisk = GetDiskOfPath(newSG.strSGNewSysPath);
                    }
                    if (!String.IsNullOrEmpty(newSG.strSGNewSnapInfo))
                    {
                        sg.strSGSnapInfo = newSG.strSGNewSnapInfo;
                        sg.strSGSnapInfoDisk = GetDiskOfPath(newSG.strSGNewSnapInfo);
                    }
                    if (exInfo.IsDataSetPossible())
                    {
                        sg.strDataSet = newSG.strDataSet;
                        sg.strDataSetPolicy = newSG.strDataSetPolicy;
                        sg.bDataSetEnabled = !String.IsNullOrEmpty(newSG.strDataSet);
                    }
                    if (newSG.rgDatabase == null || sg.rgDatabase == null)
                        continue;
                    foreach (SmeDatabaseInfo newDb in newSG.rgDatabase)
                    {
                        foreach (SmeDatabaseInfo db in sg.rgDatabase)
                        {
                            if (!String.Equals(db.strDatabaseDisplayName, newDb.strDatabaseDisplayName, StringComparison.OrdinalIgnoreCase))
                                continue;
                            if (!String.IsNullOrEmpty(newDb.strNewEDB))
                            {
                                db.strEDB = newDb.strNewEDB;
                                db.strEDBDisk = GetDiskOfPath(newDb.strNewEDB);
                            }
                            if (!String.IsNullOrEmpty(newDb.strNewSTM))
                            {
                                db.strSTM = newDb.strNewSTM;
                                db.strSTMDisk = GetDiskOfPath(newDb.strNewSTM);
                            }
                        }
                    }
                }
            }
            if (!String.IsNullOrEmpty(exInfo.strSnapInfoFolder))
            {
                _data.Exchange.strSnapInfoFolder = exInfo.strSnapInfoFolder;
                _data.Exchange.strSnapInfoDisk = GetDiskOfPath(exInfo.strSnapInfoFolder);
            }
            if (!String.IsNullOrEmpty(exInfo.strNewMtaDbDir))
                _data.Exchange.strMtaDbDir = exInfo.strNewMtaDbDir;
            if (!String.IsNullOrEmpty(exInfo.strNewMtaRunDir))
                _data.Exchange.strMtaRunDir = exInfo.strNewMtaRunDir;
            if (exInfo.IsDataSetPossible())
                _data.Exchange.eConfigCCRNode = exInfo.eConfigCCRNode;
            SMEEngineData data = SMEEngineData.Copy(_data);
            data.FractSpace = null;
            SMEEngineData.SaveXml(Path.Combine(SMEEngineData.StateDirectory, "SMEEngineLayout.xml"), data);
        }
    }

    // ---------------------------------------------------------------------------------------------
    // Backups

    public static string RetentionSuffix(EnumRetentionType retention)
    {
        switch (retention)
        {
            case EnumRetentionType.RetentDaily: return "__Daily";
            case EnumRetentionType.RetentWeekly: return "__Weekly";
            case EnumRetentionType.RetentMonthly: return "__Monthly";
            default: return String.Empty;
        }
    }

    /// <summary>
    /// An operation starts: a cancel asked for an earlier one lapses.
    /// </summary>
    public void BeginOperation()
    {
        _cancelRequested.Reset();
    }

    public void CancelOperation()
    {
        _cancelRequested.Set();
    }

    public int NextJobID()
    {
        lock (_lock)
        {
            _state.LastJobID++;
            Save();
            return _state.LastJobID;
        }
    }

    /// <summary>
    /// Backs up the named storage groups (bkInfo.rgSgName; none named: all) in one snapshot named
    /// exchsnap__&lt;server&gt;_&lt;time stamp&gt;[__&lt;management group&gt;], with bkInfo.bUpdateMirror updates the
    /// SnapMirror destination of each storage group whose SnapMirror is on, then, when bkInfo.bDel is
    /// set, deletes the backups of that management group beyond bkInfo.fKeep (bDelExcess) or older than fKeep days.
    /// </summary>
    public SmeBackupResult Backup(SmeBackupInfo bkInfo)
    {
        if (bkInfo == null)
            throw new SMEEngineException(E_INVALIDARG, "No backup information.");
        List<SmeStorageGroupInfo> groups = new List<SmeStorageGroupInfo>();
        lock (_lock)
        {
            if (bkInfo.rgSgName == null || bkInfo.rgSgName.Length == 0)
            {
                groups.AddRange(_data.Exchange.rgSG);
            }
            else
            {
                foreach (string name in bkInfo.rgSgName)
                {
                    SmeStorageGroupInfo sg = FindSG(name);
                    if (sg == null)
                        throw new SMEEngineException(SMEERR_BACK_NOSG, "Storage group [" + name + "] is not found on server " + ServerName + ".");
                    groups.Add(sg);
                }
            }
        }
        // The copies backed up are those on the target server asked for, else those on this server. A target
        // server must hold a copy of a database (a member of the database availability group): another is
        // refused, each storage group asked for failing with the reason.
        string host = ServerName;
        if (!String.IsNullOrEmpty(bkInfo.strBackupTargetServer))
        {
            host = FindCopyServer(bkInfo.strBackupTargetServer);
            if (host == null)
            {
                string refusal = "The server " + bkInfo.strBackupTargetServer + " is not a member of the database availability group: it holds no copy of a database.";
                Fire(refusal, unchecked((int)E_INVALIDARG), NOTIFY_TEXT);
                SmeBackupResult refused = new SmeBackupResult();
                refused.strServer = ServerName;
                refused.rgSgResult = groups.ConvertAll(delegate(SmeStorageGroupInfo sg) { return new SmeBackupStorageGroupResult { strSGName = sg.strSGName, hr = E_INVALIDARG, nResultType = (int)EnumResultType.RESULT_ERROR, strErrorString = refusal }; }).ToArray();
                refused.cSGs = (uint)refused.rgSgResult.Length;
                return refused;
            }
        }
        // Of those copies: active ones only, passive ones only (both flags, or neither, ask for all), those of
        // an activation preference; a storage group with no copy on that server is skipped.
        bool bActiveOnly = bkInfo.bActiveDBOnly && !bkInfo.bPassiveDBOnly;
        bool bPassiveOnly = bkInfo.bPassiveDBOnly && !bkInfo.bActiveDBOnly;
        groups.RemoveAll(delegate(SmeStorageGroupInfo sg)
        {
            SmeExchHost copy = CopyOn(sg, host);
            return copy == null || (bActiveOnly && !copy.bActive) || (bPassiveOnly && copy.bActive)
                || (bkInfo.nBackOnActivationPreference > 0 && copy.nExchPreferenceNum != bkInfo.nBackOnActivationPreference);
        });
        if (groups.Count == 0)
            throw new SMEEngineException(SMEERR_BACK_NOSG, "No storage group to back up on server " + host + ".");

        DateTime now = DateTime.Now;
        string timeStamp = String.IsNullOrEmpty(bkInfo.strTimeStamp) ? now.ToString("MM-dd-yyyy_HH.mm.ss") : bkInfo.strTimeStamp;
        string snapshotName = SIF_PREFIX_SNAPSHOT + host + "_" + timeStamp + RetentionSuffix(bkInfo.retentType);

        SmeBackupResult result = new SmeBackupResult();
        result.strServer = host;
        result.strSnapshotName = snapshotName;
        result.strInfoShotName = SIF_PREFIX_LOGSHOT + host + "_" + timeStamp + RetentionSuffix(bkInfo.retentType);
        result.cSGs = (uint)groups.Count;
        result.rgSgResult = new SmeBackupStorageGroupResult[groups.Count];
        Fire("Backup of server " + host + " started (" + groups.Count + " storage group(s)).");
        for (int i = 0; i < groups.Count; i++)
        {
            SmeStorageGroupInfo sg = groups[i];
            SmeBackupStorageGroupResult sgResult = new SmeBackupStorageGroupResult();
            sgResult.strSGName = sg.strSGName;
            result.rgSgResult[i] = sgResult;
            if (_cancelRequested.WaitOne(0))
            {
                sgResult.hr = SMEERR_OP_USERCANCEL;
                sgResult.nResultType = (int)EnumResultType.RESULT_ERROR;
                sgResult.strErrorString = "The operation was cancelled by the user.";
                Fire("Backup of storage group [" + sg.strSGName + "] cancelled.", unchecked((int)SMEERR_OP_USERCANCEL), NOTIFY_TEXT);
                continue;
            }
            SMEEngineBackup backup = new SMEEngineBackup();
            backup.Server = host;
            backup.StorageGroup = sg.strSGName;
            backup.SnapshotName = snapshotName;
            backup.TimeStamp = timeStamp;
            backup.BackupTime = now;
            backup.Retention = bkInfo.retentType;
            backup.FRPBackup = bkInfo.bFRPBackup;
            backup.BackupType = bkInfo.eBackupType;
            List<string> dbs = new List<string>();
            if (sg.rgDatabase != null)
            {
                foreach (SmeDatabaseInfo db in sg.rgDatabase)
                {
                    dbs.Add(db.strDatabaseDisplayName);
                    Fire("Backing up database [" + db.strDatabaseDisplayName + "] of storage group [" + sg.strSGName + "]: " + db.strEDB);
                }
            }
            backup.Databases = dbs.ToArray();
            backup.SnapInfoPath = GetSnapInfoPath(sg) + "\\" + snapshotName + "\\" + SIF_PREFIX_SNAPFILE + timeStamp + SIF_SNAPFILE_EXT;
            // With the copy backup asked for, the other copies are backed up too: of a CCR cluster, the passive
            // node's; of a database availability group, those on the members chosen.
            List<SMEEngineBackup> copies = new List<SMEEngineBackup>();
            foreach (string node in CopyBackupNodes(bkInfo, sg, host))
            {
                SMEEngineBackup copy = SMEEngineData.Copy(backup);
                copy.Server = node;
                copy.SnapshotName = SIF_PREFIX_SNAPSHOT + node + "_" + timeStamp + RetentionSuffix(bkInfo.retentType);
                copy.SnapInfoPath = GetSnapInfoPath(sg) + "\\" + copy.SnapshotName + "\\" + SIF_PREFIX_SNAPFILE + timeStamp + SIF_SNAPFILE_EXT;
                copy.BackupType = EnumBackupType.CopyBackup;
                copies.Add(copy);
            }
            backup.MirrorUpdated = bkInfo.bUpdateMirror && sg.eSnapMirror == EnumSnapMirrorStatus.SnapMirrorOn;
            lock (_lock)
            {
                _state.Backups.Add(backup);
                _state.Backups.AddRange(copies);
                Save();
            }
            sgResult.hr = S_OK;
            sgResult.nResultType = (int)EnumResultType.RESULT_OK;
            sgResult.strSnapInfoPath = backup.SnapInfoPath;
            sgResult.strSnapInfoName = SIF_PREFIX_SNAPFILE + timeStamp + SIF_SNAPFILE_EXT;
            Fire("Backup of storage group [" + sg.strSGName + "] completed: snapshot " + snapshotName + ".");
            if (bkInfo.bUpdateMirror)
                Fire(backup.MirrorUpdated ? "SnapMirror of storage group [" + sg.strSGName + "] updated: its destination holds snapshot " + snapshotName + "."
                    : "Storage group [" + sg.strSGName + "] is not on SnapMirror source volumes: no SnapMirror update.");
            foreach (SMEEngineBackup copy in copies)
                Fire("Copy backup of storage group [" + sg.strSGName + "] on " + copy.Server + " completed: snapshot " + copy.SnapshotName + ".");

            // bDel turns deletion on: bDelExcess keeps the newest fKeep backups of the management group,
            // else those of the last fKeep days are kept; each member's copy backups are kept so by
            // fDAGSecondaryKeep and bDAGSecondaryDelExcess.
            if (bkInfo.bDel && bkInfo.fKeep > 0)
                KeepNewest(sg.strSGName, host, bkInfo.retentType, bkInfo.fKeep, bkInfo.bDelExcess, now);
            foreach (SMEEngineBackup copy in copies)
            {
                if (bkInfo.fDAGSecondaryKeep > 0)
                    KeepNewest(sg.strSGName, copy.Server, bkInfo.retentType, bkInfo.fDAGSecondaryKeep, bkInfo.bDAGSecondaryDelExcess, now);
            }
        }
        Fire("Backup of server " + host + " completed.");
        return result;
    }

    /// <summary>
    /// Deletes a server's backups of a storage group in a management group beyond the newest fKeep
    /// (bDelExcess) or older than fKeep days.
    /// </summary>
    void KeepNewest(string strSG, string strServer, EnumRetentionType retention, float fKeep, bool bDelExcess, DateTime now)
    {
        int keep = bDelExcess ? (int)Math.Ceiling(fKeep) : GetBackups(strSG).FindAll(delegate(SMEEngineBackup b)
            { return SameServer(b.Server, strServer) && (retention == EnumRetentionType.RetentAll || b.Retention == retention) && b.BackupTime > now.AddDays(-fKeep); }).Count;
        DeleteExcess(strSG, retention, keep, false, null, strServer);
    }

    /// <summary>
    /// True when both names are one server (this server under any of its names, or the same name).
    /// </summary>
    bool SameServer(string strServer1, string strServer2)
    {
        return String.Equals(strServer1, strServer2, StringComparison.OrdinalIgnoreCase) || (IsThisServer(strServer1) && IsThisServer(strServer2));
    }

    /// <summary>
    /// The storage group's copy on a server, or null.
    /// </summary>
    SmeExchHost CopyOn(SmeStorageGroupInfo sg, string strServer)
    {
        return Array.Find(sg.rgHost, delegate(SmeExchHost h) { return SameServer(h.wszServer, strServer); });
    }

    /// <summary>
    /// The name of a server holding a copy of a storage group, as the layout gives it, or null.
    /// </summary>
    string FindCopyServer(string strServer)
    {
        foreach (SmeStorageGroupInfo sg in _data.Exchange.rgSG)
        {
            SmeExchHost copy = CopyOn(sg, strServer);
            if (copy != null)
                return copy.wszServer;
        }
        return null;
    }

    /// <summary>
    /// The servers a copy backup of a storage group goes to (bDoCCRSecondary): the cluster's nodes chosen
    /// (rgDAGSecondaryNode; none named: every node) other than the one backed up; a CCR node holds a copy of
    /// every storage group, a DAG member of those the layout gives it.
    /// </summary>
    List<string> CopyBackupNodes(SmeBackupInfo bkInfo, SmeStorageGroupInfo sg, string host)
    {
        List<string> nodes = new List<string>();
        if (!bkInfo.bDoCCRSecondary || !(_data.Exchange.bCCR || _data.Exchange.bDAG))
            return nodes;
        foreach (string node in bkInfo.rgDAGSecondaryNode ?? _data.Exchange.ppstrCNodeNames)
        {
            if (SameServer(node, host))
                continue;
            SmeExchHost copy = CopyOn(sg, node);
            if (_data.Exchange.bCCR)
                nodes.Add(node);
            else if (copy != null)
                nodes.Add(copy.wszServer);
        }
        return nodes;
    }

    /// <summary>
    /// Backups of the storage groups (filter: a storage group name, or null for all), newest first.
    /// </summary>
    public List<SMEEngineBackup> GetBackups(string strSGFilter)
    {
        lock (_lock)
        {
            List<SMEEngineBackup> list = new List<SMEEngineBackup>();
            foreach (SMEEngineBackup backup in _state.Backups)
            {
                if (String.IsNullOrEmpty(strSGFilter) || String.Equals(backup.StorageGroup, strSGFilter, StringComparison.OrdinalIgnoreCase))
                    list.Add(SMEEngineData.Copy(backup));
            }
            list.Sort(delegate(SMEEngineBackup a, SMEEngineBackup b) { return b.BackupTime.CompareTo(a.BackupTime); });
            return list;
        }
    }

    public List<string> GetStorageGroupNames()
    {
        lock (_lock)
        {
            List<string> names = new List<string>();
            foreach (SmeStorageGroupInfo sg in _data.Exchange.rgSG)
                names.Add(sg.strSGName);
            return names;
        }
    }

    SMEEngineBackup FindBackup(string strSG, string strSnapshot)
    {
        foreach (SMEEngineBackup backup in _state.Backups)
        {
            if ((String.IsNullOrEmpty(strSG) || String.Equals(backup.StorageGroup, FindSGName(strSG), StringComparison.OrdinalIgnoreCase))
                && String.Equals(backup.SnapshotName, strSnapshot, StringComparison.OrdinalIgnoreCase))
                return backup;
        }
        return null;
    }

    string FindSGName(string strSG)
    {
        SmeStorageGroupInfo sg = FindSG(strSG);
        return sg != null ? sg.strSGName : strSG;
    }

    /// <summary>
    /// The backup of a storage group by snapshot name (a copy), or null.
    /// </summary>
    public SMEEngineBackup GetBackup(string strSG, string strSnapshot)
    {
        lock (_lock)
        {
            return SMEEngineData.Copy(FindBackup(strSG, strSnapshot));
        }
    }

    /// <summary>
    /// Deletes the backup of a storage group (strSG null: of every storage group) by snapshot name.
    /// </summary>
    public void DeleteBackup(string strSG, string strSnapshot)
    {
        lock (_lock)
        {
            int removed = _state.Backups.RemoveAll(delegate(SMEEngineBackup b)
            {
                return (String.IsNullOrEmpty(strSG) || String.Equals(b.StorageGroup, FindSGName(strSG), StringComparison.OrdinalIgnoreCase))
                    && String.Equals(b.SnapshotName, strSnapshot, StringComparison.OrdinalIgnoreCase);
            });
            if (removed == 0)
                throw new SMEEngineException(SMEERR_SNAPINFO_SGDIR_NOSNAPSHOT, "Backup [" + strSnapshot + "] of storage group [" + strSG + "] is not found.");
            Save();
        }
        Fire("Deleted backup [" + strSnapshot + "] of storage group [" + strSG + "].");
    }

    /// <summary>
    /// Deletes (or with bPreview only lists) the backups of a storage group in a management group
    /// (RetentAll: every group) beyond the newest nKeep; with strServer, only that server's backups. Returns the names deleted.
    /// </summary>
    public List<string> DeleteExcess(string strSG, EnumRetentionType retention, int nKeep, bool bPreview, List<SMEEngineBackup> deleted, string strServer = null)
    {
        List<string> names = new List<string>();
        lock (_lock)
        {
            if (FindSG(strSG) == null && !bPreview)
                throw new SMEEngineException(SMEERR_DEL_SGNOFOUND, "Storage group [" + strSG + "] is not found.");
            List<SMEEngineBackup> list = new List<SMEEngineBackup>();
            foreach (SMEEngineBackup backup in _state.Backups)
            {
                if (String.Equals(backup.StorageGroup, FindSGName(strSG), StringComparison.OrdinalIgnoreCase)
                    && (retention == EnumRetentionType.RetentAll || backup.Retention == retention)
                    && (strServer == null || SameServer(backup.Server, strServer)))
                    list.Add(backup);
            }
            list.Sort(delegate(SMEEngineBackup a, SMEEngineBackup b) { return b.BackupTime.CompareTo(a.BackupTime); });
            for (int i = Math.Max(nKeep, 0); i < list.Count; i++)
            {
                names.Add(list[i].SnapshotName);
                if (deleted != null)
                    deleted.Add(SMEEngineData.Copy(list[i]));
                if (!bPreview)
                    _state.Backups.Remove(list[i]);
            }
            if (!bPreview)
                Save();
        }
        if (!bPreview)
        {
            foreach (string name in names)
                Fire("Deleted backup [" + name + "] of storage group [" + strSG + "].");
        }
        return names;
    }

    /// <summary>
    /// Changes the management group of a backup; its snapshot name takes the new group's suffix.
    /// </summary>
    public string ChangeRetention(string strSG, string strSnapshot, EnumRetentionType newRetention)
    {
        lock (_lock)
        {
            SMEEngineBackup backup = FindBackup(strSG, strSnapshot);
            if (backup == null)
                throw new SMEEngineException(SMEERR_SNAPINFO_SGDIR_NOSNAPSHOT, "Backup [" + strSnapshot + "] is not found.");
            string oldName = backup.SnapshotName;
            string baseName = oldName.Substring(0, oldName.Length - RetentionSuffix(backup.Retention).Length);
            string newName = baseName + RetentionSuffix(newRetention);
            foreach (SMEEngineBackup b in _state.Backups)
            {
                if (String.Equals(b.SnapshotName, oldName, StringComparison.OrdinalIgnoreCase))
                {
                    b.Retention = newRetention;
                    b.SnapshotName = newName;
                    string folder = b.SnapInfoFolder;
                    b.SnapInfoPath = folder.Substring(0, folder.Length - oldName.Length) + newName + b.SnapInfoPath.Substring(folder.Length);
                }
            }
            Save();
            return newName;
        }
    }

    // ---------------------------------------------------------------------------------------------
    // Verification

    /// <summary>
    /// Marks a backup verified (or failed) by a verification's result, on the SnapMirror destination it
    /// updated or not; returns a copy of it, or null when the backup is gone.
    /// </summary>
    public SMEEngineBackup RecordVerification(string strSG, string strSnapshot, uint hr, bool bVerifyLog, bool bOnDestination = false)
    {
        lock (_lock)
        {
            SMEEngineBackup kept = FindBackup(strSG, strSnapshot);
            if (kept == null)
                return null;
            kept.Esefiled = (hr == S_OK) ? 1 : 2;
            if (bVerifyLog)
                kept.LogEse = (hr == S_OK) ? 1 : 2;
            kept.VerificationTime = DateTime.Now;
            kept.VerifiedOnDestination = bOnDestination && kept.MirrorUpdated;
            Save();
            return SMEEngineData.Copy(kept);
        }
    }

    /// <summary>
    /// The backups a verification of a storage group takes: the named one (strSnapshot), or else
    /// the newest nCount (0: one) not yet verified of the management group (RetentAll: of any).
    /// </summary>
    public List<SMEEngineBackup> BackupsToVerify(string strSG, string strSnapshot, uint nCount, EnumRetentionType retention)
    {
        List<SMEEngineBackup> todo = new List<SMEEngineBackup>();
        foreach (SMEEngineBackup backup in GetBackups(FindSGName(strSG)))
        {
            if (!String.IsNullOrEmpty(strSnapshot))
            {
                if (String.Equals(backup.SnapshotName, strSnapshot, StringComparison.OrdinalIgnoreCase))
                    todo.Add(backup);
                continue;
            }
            if (retention != EnumRetentionType.RetentAll && backup.Retention != retention)
                continue;
            if (backup.Esefiled == 1)
                continue;
            todo.Add(backup);
            if (todo.Count >= Math.Max(nCount, 1u))
                break;
        }
        return todo;
    }

    /// <summary>
    /// Verifies the backups BackupsToVerify gives through the verification engine and records the
    /// result on each backup; bOnDestination verifies a backup on the SnapMirror destination it updated
    /// (one that updated none, on its own volumes).
    /// </summary>
    public List<SMEEngineBackup> Verify(string strSG, string strSnapshot, uint nCount, EnumRetentionType retention, bool bVerifyLog, bool bOnDestination = false)
    {
        lock (_lock)
        {
            if (FindSG(strSG) == null)
                throw new SMEEngineException(SMEERR_BACK_NOSG, "Storage group [" + strSG + "] is not found.");
        }
        List<SMEEngineBackup> todo = BackupsToVerify(strSG, strSnapshot, nCount, retention);
        if (!String.IsNullOrEmpty(strSnapshot) && todo.Count == 0)
            throw new SMEEngineException(SMEERR_SNAPINFO_SGDIR_NOSNAPSHOT, "Backup [" + strSnapshot + "] of storage group [" + strSG + "] is not found.");
        if (todo.Count == 0 && GetBackups(FindSGName(strSG)).Count == 0)
            throw new SMEEngineException(SMEERR_SNAPINFO_SGDIR_NOSNAPSHOT, "Storage group [" + strSG + "] has no backup.");
        if (todo.Count == 0)
            Fire("Storage group [" + strSG + "] has no unverified backup.");
        List<SMEEngineBackup> done = new List<SMEEngineBackup>();
        foreach (SMEEngineBackup backup in todo)
        {
            bool bOnDest = bOnDestination && backup.MirrorUpdated;
            Fire("Verifying backup [" + backup.SnapshotName + "] of storage group [" + backup.StorageGroup + "]"
                + (bOnDest ? " on its SnapMirror destination." : bOnDestination ? " on its own volumes: it has no SnapMirror destination." : "."));
            SMEVerificationRecord record;
            uint hr = SMEVerificationEngine.GetInstance().VerifyStorageGroup(backup.Server, backup.StorageGroup, backup.SnapshotName, 0, _cancelRequested, out record);
            if (hr == SMEVerificationEngine.E_ABORT)
                throw new SMEEngineException(SMEERR_OP_USERCANCEL, "The verification was cancelled by the user.");
            SMEEngineBackup kept = RecordVerification(backup.StorageGroup, backup.SnapshotName, hr, bVerifyLog, bOnDest);
            if (kept != null)
                done.Add(kept);
            if (backup.Databases != null)
            {
                foreach (string db in backup.Databases)
                    Fire("Database [" + db + "] in backup [" + backup.SnapshotName + "]: verification " + (hr == S_OK ? "succeeded." : "failed."), unchecked((int)hr), NOTIFY_TEXT);
            }
        }
        return done;
    }

    // ---------------------------------------------------------------------------------------------
    // Restore

    /// <summary>
    /// Restores the named databases (none named: all of the backup) of a storage group from a
    /// backup; reports each database. A reseed (bReseed) restores this server's passive copy of the
    /// storage group, which is healthy afterwards. Returns the names of the restored databases.
    /// </summary>
    public List<string> Restore(string strSG, string strSnapshot, string[] databases, bool bMount, bool bReseed)
    {
        SMEEngineBackup backup;
        lock (_lock)
        {
            backup = SMEEngineData.Copy(FindBackup(strSG, strSnapshot));
        }
        if (backup == null)
            throw new SMEEngineException(SMEERR_SNAPINFO_SGDIR_NOSNAPSHOT, "Backup [" + strSnapshot + "] " + (String.IsNullOrEmpty(strSG) ? "" : "of storage group [" + strSG + "] ") + "is not found.");
        if (bReseed && !Array.Exists(FindSG(backup.StorageGroup).rgHost, delegate(SmeExchHost h) { return !h.bActive && IsThisServer(h.wszServer); }))
            throw new SMEEngineException(E_INVALIDARG, "Server " + ServerName + " holds no passive copy of [" + backup.StorageGroup + "] to reseed.");
        List<string> restored = new List<string>();
        string[] wanted = (databases == null || databases.Length == 0) ? backup.Databases : databases;
        Fire("Restore of storage group [" + backup.StorageGroup + "] from backup [" + backup.SnapshotName + "] started.");
        foreach (string db in wanted ?? new string[0])
        {
            string found = null;
            foreach (string name in backup.Databases ?? new string[0])
            {
                if (String.Equals(name, db, StringComparison.OrdinalIgnoreCase))
                    found = name;
            }
            if (found == null)
                throw new SMEEngineException(SMEERR_RESTORE_NEWDB_NOFOUND, "Database [" + db + "] is not in backup [" + backup.SnapshotName + "].");
            Fire("Database [" + found + "] restored from backup [" + backup.SnapshotName + "]" + (bMount ? " and mounted." : "."));
            restored.Add(found);
        }
        if (bReseed)
        {
            lock (_lock)
            {
                FindSG(backup.StorageGroup).eReplicaStatus = EnumE12SgReplicaStatus.COPYSTATUS_HEALTHY;
                if (!_state.ReseededCopies.Contains(backup.StorageGroup))
                    _state.ReseededCopies.Add(backup.StorageGroup);
                Save();
            }
            Fire("Copy of [" + backup.StorageGroup + "] on server " + ServerName + " reseeded: healthy.");
        }
        Fire("Restore of storage group [" + backup.StorageGroup + "] completed.");
        return restored;
    }

    public const string DefaultMountPointDir = "C:\\SnapMgrMountPoint";

    public string Mount(string strSnapshot, string strMountPointDir)
    {
        string mount;
        lock (_lock)
        {
            if (FindBackup(null, strSnapshot) == null)
                throw new SMEEngineException(SMEERR_SNAPINFO_SGDIR_NOSNAPSHOT, "Backup [" + strSnapshot + "] is not found.");
            mount = (String.IsNullOrEmpty(strMountPointDir) ? DefaultMountPointDir : strMountPointDir.TrimEnd('\\')) + "\\" + strSnapshot;
            _mounted.Add(mount);
        }
        Fire("Backup [" + strSnapshot + "] mounted at " + mount + ".");
        return mount;
    }

    public void Dismount(string strMount)
    {
        lock (_lock)
        {
            _mounted.Remove(strMount);
        }
        Fire("Dismounted " + strMount + ".");
    }

    // ---------------------------------------------------------------------------------------------
    // Reports

    public const string ReportTimeFormat = "MM-dd-yyyy_HH.mm.ss";

    /// <summary>
    /// The report of an operation: &lt;report folder&gt;/&lt;category&gt;/&lt;time stamp&gt;.txt, the time stamp
    /// in the form MM-dd-yyyy_HH.mm.ss (one that is not, or none: now).
    /// </summary>
    public string ReportFile(string category, string timeStamp)
    {
        DateTime time;
        if (String.IsNullOrEmpty(timeStamp) || !DateTime.TryParseExact(timeStamp, ReportTimeFormat, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out time))
            timeStamp = DateTime.Now.ToString(ReportTimeFormat, System.Globalization.CultureInfo.InvariantCulture);
        return Path.Combine(Path.Combine(Settings.ReportFolder, category), timeStamp + ".txt");
    }

    /// <summary>
    /// The existing report of the time stamp in any category, or null.
    /// </summary>
    public string FindReport(string timeStamp)
    {
        string folder = Settings.ReportFolder;
        if (String.IsNullOrEmpty(timeStamp) || !Directory.Exists(folder))
            return null;
        foreach (string dir in Directory.GetDirectories(folder))
        {
            string file = Path.Combine(dir, timeStamp + ".txt");
            if (File.Exists(file))
                return file;
        }
        return null;
    }

    /// <summary>
    /// Appends a line to a report.
    /// </summary>
    public void WriteToReport(string file, string strText)
    {
        try
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            lock (_lock)
            {
                File.AppendAllText(file, "[" + DateTime.Now.ToString("HH:mm:ss") + "] " + strText + Environment.NewLine);
            }
        }
        catch (IOException)
        {
        }
        catch (UnauthorizedAccessException)
        {
        }
    }
}
