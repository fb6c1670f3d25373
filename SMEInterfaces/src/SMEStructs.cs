/*
 * Declares the enums and data classes passed through the SME backup, configure, delete and
 * fractional-reserve interfaces. The data classes form trees: server info holds storage groups
 * that hold databases, and backup results, ESE-file verification settings, deletion snapshot sets
 * and fractional-reserve policies nest the same way. Each array sits beside its own count field,
 * and nothing in these types keeps the two in step. Most classes carry Serializable and sequential
 * Unicode layout packed to 8 bytes for serializing and marshaling. The source/destination volume,
 * LUN database, SnapMirror volume and cluster node classes carry neither attribute.
 */
using System;
using System.Runtime.InteropServices;

namespace SMEInterfaces
{
    /// <summary>
    /// None of the enums in this file assign explicit values, so members number from 0 in
    /// declaration order; here ElsatraDiskUnknown is 0 and is what an unset eLunType, eVDType or
    /// eInfoVDType holds.
    /// </summary>
    public enum EnumLunType
    {
        ElsatraDiskUnknown,
        ElsatraVldNfs,
        ElsatraVdiskFCP,
        ElsatraVdiskISCSI
    }

    public enum EnumObjStatus
    {
        Offline,
        Online,
        Deleted
    }

    public enum EnumExch2007Roles
    {
        HubTransport,
        ClientAccess,
        EdgeTransport,
        Mailbox,
        UnifiedMessaging
    }

    /// <summary>
    /// Values run from RetentNormal at 0 to RetentAll at 4. ChangeBackupRetentionLevel takes both
    /// the new and the old level, and SmeBackupInfo.retentType and SmeSnapshotDirInfo.nRetentLevel
    /// hold one.
    /// </summary>
    public enum EnumRetentionType
    {
        RetentNormal,
        RetentDaily,
        RetentWeekly,
        RetentMonthly,
        RetentAll //use for deletion only
    }

    /// <summary>
    /// Passed as eDelType to DeleteBackup together with the SmeDeleteInfo that lists what to
    /// delete.
    /// </summary>
    public enum EnumDeleteType
    {
        DeleteNormal,
        DeleteRestore,
        DeleteLogsIfOnly
    }

    /// <summary>
    /// Stored in SmeExchangeInfo.eClusterStatus; an unset field reads as CLUSTER_ONLINE because
    /// that member is 0.
    /// </summary>
    public enum EnumE12ServerClusterStatus
    {
        CLUSTER_ONLINE,
        CLUSTER_PARTIALLY_ONLINE,
        CLUSTER_ONLINE_PENDING,
        CLUSTER_OFFLINE,
        CLUSTER_OFFLINE_PENDING,
        CLUSTER_FAILED
    }

    //This is used to get the E12 SG replica status
    //SME uses it to control the CCR backup.
    //We are interested in COPYSTATUS_MOUNTABLE status only.
    public enum EnumE12SgReplicaStatus
    {
        /// <summary>
        /// COPYSTATUS_BROKEN is 0, so a storage group whose eReplicaStatus was never filled in
        /// reads as broken, not mountable.
        /// </summary>
        COPYSTATUS_BROKEN,
        COPYSTATUS_SEEDING,
        COPYSTATUS_STOPPED,
        COPYSTATUS_COPYING,
        COPYSTATUS_HEALTHY,
        COPYSTATUS_MOUNTABLE
    }

    /// <summary>
    /// This three-value status is stored on storage groups and on the server (eSnapMirror,
    /// eSnapMirror_Info). It is separate from EnumSnapMirrorState, which is stored per volume and
    /// per database.
    /// </summary>
    public enum EnumSnapMirrorStatus
    {
        SnapMirrorOff,
        SnapMirrorOn,
        SnapMirrorPartial
    }

    /// <summary>
    /// Stored as eVerifDestStatus on both SmeStorageGroupInfo and SmeExchangeInfo.
    /// </summary>
    public enum EnumFlexCloneDestVolumeStatus
    {
        FLEXCLONE_DEST_VOL_OFF,
        FLEXCLONE_DEST_ON,
        FLEXCLONE_DEST_PARTIAL
    }

    /// <summary>
    /// Held in SmeRestoreStorageGroupInfo.eRestoreType; SME_RESTORE_TYPE_NORMAL is 0 and is the
    /// value when none is set.
    /// </summary>
    public enum EnumSMERestoreType
    {
        SME_RESTORE_TYPE_NORMAL,
        SME_RESTORE_TYPE_RSG,
        SME_RESTORE_TYPE_ALTERNATE_LOCATION,
        SME_RESTORE_TYPE_RECOVERY_SERVER,
        SME_RESTORE_TYPE_NON_EXCHANGE_LOCATION
    }

    #region Public Structures

    /// <summary>
    /// Sequential layout marshals fields in declaration order, with strings as UTF-16 and alignment
    /// up to 8 bytes, so adding, removing or reordering fields in any class marked this way changes
    /// the native layout. Instances are the entries of SmeStorageGroupInfo.volumeInfos, counted by
    /// cVolume.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
    public class SmeVolumeInfo
    {
        public string strFiler;
        public string strVolName;
        public int nVolumeID;
        public int nVolDisk;
        public bool bSnapMirrored;
        public EnumLunType eLunType;
    }

    /// <summary>
    /// Entries of SmeLunList.rgVLDInfo. lSize is unsigned 64-bit, and nSerialNumber is a uint,
    /// while LunPolicy keeps its serial number as a string.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
    public class SmeLunInfo
    {
        public string strVLD;
        public UInt64 lSize;
        public uint nSerialNumber;
        public bool bGaldaLorDisk;
        public bool bUsed;
        public int dwDbFlag;
        public bool bSTMPed;
        public bool bSysFiled;
        public bool bHasNTFS;
        public UInt32 lVolumeID;
        public bool bSnapshot;
        public bool bReadOnly;
        public UInt32 dwOnTapLicense;
        public EnumLunType eVDType;
        public string strVolName;
        public string strServer;
        public bool bIsSnapmirrorSource;
        public int nUniqueDiskID;
        public int nDriveNumber;
        public bool bMountPointRoot;
        public bool bSystemDisk;
    }

    /// <summary>
    /// Returned by GetLunList and passed to ConfigCheckFreeSpace. cwVLDs and rgVLDInfo.Length are
    /// set independently, and nothing here checks that they agree.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
    public class SmeLunList
    {
        public UInt32 cwVLDs;
        public SmeLunInfo[] rgVLDInfo;
    }

    /// <summary>
    /// Entries of SmeExchangeInfo.rgSmtpVS, counted by cSmtpVs. Each directory path has a matching
    /// int disk field, and the two are kept only by convention.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
    public class SmeSmtpServiceInfo
    {
        public int nSmtpVsi;
        public string strStmpQueueDir;
        public string strStmpBadMailDir;
        public string strStmpPickupDir;
        public string strStmpDropDir;
        public int nSmtpQueueDisk;
        public int nSmtpBadMailDisk;
        public int nSmtpPickupDisk;
        public int nSmtpDropDisk;
        public string strNewSmtpDisk;
    }

    /// <summary>
    /// Entries of SmeStorageGroupInfo.rgDatabase, counted by cDatabase. guidDatabase is a value
    /// type and reads as Guid.Empty until it is assigned.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
    public class SmeDatabaseInfo
    {
        public string strDBString;
        public string strDatabaseDisplayName;
        public string strEDB;
        public string strSTM;
        public string strDestFiler;
        public string strDestVolume;
        public Guid guidDatabase;
        //following are input members set by restore dialog
        public string strNewEDB;
        public string strNewSTM;
        public string strEDBDisk;
        public string strSTMDisk;
        public bool bPathChanged;
        public bool bPrivateDB;
        public Int64 lMailBoxes;
        public bool bCanSelfRestore;
        public int nSelectIndex;
        public int nEseFiled;
        public string strEdbHeaderName;
        public int nLUN;
        public int nVolume;
        public int nVolumeIndex;
        public bool bValidForRestore;
    }     
   
    /// <summary>
    /// Nested in SmeExchangeInfo.rgSG and also returned alone by GetBackupSetInfo. Current and
    /// replacement paths sit in pairs, such as strLOG and strNewLOG or strSGSysPath and
    /// strSGNewSysPath. The database count is a signed int, but cVolume is unsigned.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
    public class SmeStorageGroupInfo
    {
        //input members set by different dialogs
        public string strSGString;
        public string strSGName;
        public int cDatabase;
        public SmeDatabaseInfo[] rgDatabase;
        public string strSGSysPath;
        public string strLOG;
        public string strSGSysDisk;
        public string strLOGDisk;
        public string strSGNewSysPath;
        public string strNewLOG;
        public string strSGSnapInfo;
        public string strSGSnapInfoDisk;
        public string strSGNewSnapInfo;
        public bool bIsLocalCopy;
        public bool bLocalCopyEnabled;
        public EnumE12SgReplicaStatus eReplicaStatus;

        //status members set by different dialogs
        public bool bBad_DBs;
        public bool bLocal_DBs;
        public bool bVLDed_SIF;
        public bool bVLDed_LOG;
        public bool bVLDed_Sys;
        public EnumSnapMirrorStatus eSnapMirror_Info;
        public int nSIFLUN;
        public int nLogLUN;
        public int nSysLUN;
        public int nLogVolume;
        public int nSysVolume;
        public bool bBad_SIF;
        public bool bBad_LOG;
        public bool bBad_Sys;
        public string strEDBHeaderPath;
        public bool bTempFlag;
        public bool bMSCS;
        public EnumLunType eSIFVDType;
        public EnumLunType eLogVDType;
        public EnumLunType eSysVDType;
        //end of input/status members
        public uint cVolume;
        public SmeVolumeInfo[] volumeInfos;
        public EnumSnapMirrorStatus eSnapMirror;
        public EnumFlexCloneDestVolumeStatus eVerifDestStatus;
        public bool bSGOnNFSVLD;
        public bool bSnapSG;
    }

    /// <summary>
    /// Root of the server description handed to Backup2, MoveExchangeDBToVLD,
    /// GetAllSnapshotsForDeletion, ConfigCheckFreeSpace and MoveExchangeDbOnCCRPassiveNode. Storage
    /// groups hang under rgSG, counted by cSG, and databases hang under each group.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
    public class SmeExchangeInfo
    {
        //input member set by main dialog
        public string strServer;
        public string strSnapInfoFolder;
        public string strSnapInfoDisk;
        public string strMtaDbDir;
        public string strMtaRunDir;
        public string strNewMtaDbDir;
        public string strNewMtaRunDir;
        public string strMtaDbDirDisk;
        public string strMtaRunDirDisk;

        //status member set by D/D dilaog
        public bool bBridgeHead;
        public bool bCCR;
        public bool bHasLCR;
        public EnumE12ServerClusterStatus eClusterStatus;
        /// <summary>
        /// Counts ppstrCNodeNames; the array's own Length is not checked against it.
        /// </summary>
        public uint cClusterNodes;
        public string[] ppstrCNodeNames; //active node is the first one
        public uint cSmtpVs;
        public SmeSmtpServiceInfo[] rgSmtpVS;
        public string strDirectoryServer;
        public string strDistinguishName;

        //status members set by different dialogs
        public bool bVLDed_Info;
        public bool bBad_Info;
        public bool bHasAnySnapMirrorVolume;
        public EnumSnapMirrorStatus eSnapMirror_Info;
        public EnumFlexCloneDestVolumeStatus eVerifDestStatus;
        public bool bDependiSCSI;
        public bool bAddiSCSI;
        public bool bRunningIS;
        public bool bMSCS;
        public bool bRunCmd;
        public EnumLunType eInfoVDType;
        //end of input/status members

        public uint cSG;
        public SmeStorageGroupInfo[] rgSG;
        public UInt64 ulExchangeVersionNum;
        /// <summary>
        /// Unlike the other arrays here, this one has no count field, so its Length is the only
        /// count.
        /// </summary>
        public EnumExch2007Roles[] eExch2007Roles;
    }

    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
    public class SmeExchangeData
    {
        public string strServerName;
        public string strDistinguishedName;
        public string strVersion;
    }

    /// <summary>
    /// Entries of SmeStorageGroupSnapshotDirInfo.rgSnapShot, counted by cwSnapShots. nRetentLevel
    /// is typed as EnumRetentionType despite its prefix.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
    public class SmeSnapshotDirInfo
    {
        public bool bSnapshotExisted;
        public bool bPITOnly;
        public int nEsefiled;
        public int nLogEse;
        public EnumRetentionType nRetentLevel;
        public string strSnapShotName;
        public string strSnapInfoPath;
        public string strEDBHeaderPath;
    }

    /// <summary>
    /// Nested in SmeBackupSnapshotDirInfo.rgSGDir, counted by cwSGs. GetOtherConcurrentBackups
    /// takes one of these with a ulSnapshot number, and DeleteSnapShot takes the whole server-level
    /// set with ulSG and ulSnapshot.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
    public class SmeStorageGroupSnapshotDirInfo
    {
        public string strSG;
        public uint cwSnapShots;
        public SmeSnapshotDirInfo[] rgSnapShot;
    }

    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
    public class SmeBackupSnapshotDirInfo
    {
        public string strServer;
        public uint cwSGs;
        public SmeStorageGroupSnapshotDirInfo[] rgSGDir;
    }

    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
    public class SmeLogInfo
    {
        public string strLogPath;
    }

    /// <summary>
    /// Returned with SmeTruncatedLogInfoSet by GetBackupSetInfo; cwLogs counts rgLogPath.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
    public class SmeBackupLogInfo
    {
        public uint cwLogs;
        public SmeLogInfo[] rgLogPath;
    }

    /// <summary>
    /// Entries of SmeTruncatedLogInfoSet.rgTruncateLog. lFirstGen and lLastGen are unsigned, and
    /// rgLogName is counted by cwBackLogs.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
    public class SmeTruncatedLogInfo
    {
        public string strPrefixLog;
        public uint lFirstGen;
        public uint lLastGen;
        public string strLogFolder;
        public uint cwBackLogs;
        public SmeLogInfo[] rgLogName;
        public string strLogSnapshot;
        public string strLogDisk;
    }

    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
    public class SmeTruncatedLogInfoSet
    {
        public uint cwTruncateLogs;
        public SmeTruncatedLogInfo[] rgTruncateLog;
    }
   
    /// <summary>
    /// Leaf of the ESE-file tree: SmeEseFileStorageGroupInfo.rgSnapshot holds snapshots
    /// (cSnapshots), and each snapshot's rgDatabase holds these (cDatabase). The destination filer,
    /// volume, validity flag, SnapMirror state, FlexClone state and override flag form one set per
    /// database.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
    public class SmeEseFileDatabaseInfo
    {
        public string strEDB;
        public string strSTM;
        public string strEDBMountPoint;
        public bool bIncluded;
        public bool bUseVSS;
        public int nEseFiled;
        public string strVolumeDeviceObject;
        public string strDestFiler;
        public string strDestVolume;
        public bool bInvalidDestFilerVolume;
        public EnumSnapMirrorState eSnapMirrorState;
        public EnumFlexCloneState eFlexCloneState;
        public bool bIsOverrideDestVolume;
    }
    
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
    public class SmeEseFileSnapshotInfo
    {
        /// <summary>
        /// Held as uint, so a result with the high bit set reads as a large positive number, not a
        /// negative int.
        /// </summary>
        public uint hrEseResult;
        public uint hrEseLogResult;
        public string strSnapShotName;
        public string strSnapInfoPath;
        public string strSnapInfoDisk;
        public string strSnapInfoName;
        public string strInfoShotName;
        public string strE00;
        public string strLogDisk;
        public string strLogPath;
        /// <summary>
        /// The SnapInfo volume and, below, the log volume each repeat the per-database destination
        /// set of filer, volume, invalid flag, two states and override flag.
        /// </summary>
        public string strSnapInfoDestFiler;
        public string strSnapInfoDestVolume;
        public bool bIsInvalidSnapInfoDestFilerVolume;
        public EnumSnapMirrorState eSnapInfoDestVolumeSnapMirrorState;
        public EnumFlexCloneState eSnapInfoDestVolumeFlexCloneState;
        public bool bIsSnapInfoVolumeOverrideDestVolume;
        public string strLogDestFiler;
        public string strLogDestVolume;
        public bool bIsInvalidLogDestFilerVolume;
        public EnumSnapMirrorState eLogDestVolumeSnapMirrorState;
        public EnumFlexCloneState eLogDestVolumeFlexCloneState;
        public bool bIsLogVolumeOverrideDestVolume;
        public uint cDatabase;
        public SmeEseFileDatabaseInfo[] rgDatabase;
    }

    /// <summary>
    /// Root of the ESE-file verification tree, carrying run switches, the I/O pause, mount settings
    /// and the snapshots counted by cSnapshots.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
    public class SmeEseFileStorageGroupInfo
    {
        public bool bRunDb;
        public bool bRunLog;
        public bool bUseDrvLetterIfAvail;
        public bool bRunVerifOnDest;
        public bool bMountOnlyWhenDestSnapShotReady;
        public uint dwIOPause;
        public string strExchServer;
        public string strVLDComputer;
        public string strMountPointDir;
        public uint cSnapshots;
        public SmeEseFileSnapshotInfo[] rgSnapshot;
    }
    
    /// <summary>
    /// Entries of SmeBackupResult.rgSgResult, counted by cSGs.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
    public class SmeBackupStorageGroupResult
    {
        public string strSGName;
        public string strErrorString;
        public int nResultType;
        public string strErrorDetail;
        public uint hr;
        public bool bCircularLoggingEnabled;
        public string strSnapInfoPath;
        public string strSnapInfoName;
        //For CCR, per SG, if CCR Copy has secondary failure, this returns error.
        public uint hrCCRCopy;
    }

    /// <summary>
    /// Filled through Backup2's out parameter; per-group outcomes sit in rgSgResult, next to
    /// hrBkInfo and the snapshot names.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
    public class SmeBackupResult
    {
        public uint cSGs;
        public SmeBackupStorageGroupResult[] rgSgResult;
        public uint hrBkInfo;
        public string strSnapshotName;
        public string strInfoShotName;
    }

    /// <summary>
    /// Backup2 takes two of these (bkInfo and bkInfo2), and SmeDeleteBackupGroupInfo embeds one as
    /// pBkInfo.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
    public class SmeBackupInfo
    {
        public string strServer;
        public string strEseComputer;
        public string strTimeStamp;
        public float fKeep;
        public bool bDelExcess;
        public bool bRunEse;
        public bool bNoBackTruncateLog;
        public bool bRunLogEse;
        public bool bDel;
        public bool bUseRecent;
        public bool bDelLogFiles;
        public bool bUpdateMirror;
        public bool bRunCmd;
        public bool bRunVerifOnDest;
        public bool bVerifyOnSrcVolWhenNoDestVol;
        public bool bUseDrvLetterIfAvail;
        public string strMountPointDir;
        public UInt32 IOPause;
        public EnumRetentionType retentType;
        public uint cSGs;
        /// <summary>
        /// When marshaled, this is exactly four inline string pointers, so cSGs can describe at
        /// most 4 names in the native copy.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.LPWStr, SizeConst = 4)]
        public string[] rgSgName;
        public SmeSrcDestVolumeList SrcDestVolumeList;
        /// <summary>
        /// The only field in this file with an initializer: a new SmeBackupInfo starts with this
        /// true, while every other bool starts false.
        /// </summary>
        public Boolean bDoCCRSecondary = true;
    }

    /// <summary>
    /// Entries of SmeBackupDataInfo.pCoBackInfo, counted by cCoBackups.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
    public class SmeCoBackupInfo
    {
        public string strSG;
        public string strVDisks;
        public string strSIFPath;
        public string strLogDisk;
        public bool bSIFExist;
        public string strSIFDir;
    }

    /// <summary>
    /// Passed to DeleteSingleBackup and ChangeBackupRetentionLevel and returned by
    /// GetOtherConcurrentBackups. Its two disk lists use int counts, and the co-backup list uses a
    /// uint count.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
    public class SmeBackupDataInfo
    {
        public string strSGName;
        public string strSnapshot;
        public string strVDisks;
        public int nAllBkDiskCount;
        public string[] pstrAllBkDisk;
        public int nLogSIFDiskCount;
        public string[] pstrAllLogSIFDisk;
        public string strSIFDir;
        public string strLogSIFDisk;
        public string strLogSIFSnapShot;
        public bool bDelLogFiles;
        public uint cCoBackups;
        public SmeCoBackupInfo[] pCoBackInfo;
    }

    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
    public class SmeRestoreStorageGroupInfo
    {
        public string bstrServer;
        public string bstrInfoFilePath;
        public string bstrTempPath;
        public bool bPointToTime;
        public bool bVerify;
        public bool bCheckCurrLog;
        public string bstrEsePC;
        public bool bRunEse;
        public bool bOverrideEse;
        public bool bKeepLog;
        public bool bMount;
        public string bstrTimeStamp;
        public bool bUpdateHeader;
        public bool bSingleMailbox;
        public bool bArcMode;
        public bool bRunVerifOnDest;
        public bool bVerifyOnSrcVolWhenNoDestVol;
        public bool bFastCheck;
        public bool bCheckBackup;
        /// <summary>
        /// Marshaled as an inline buffer of 260 UTF-16 characters including the terminating null,
        /// so at most 259 characters of the name survive.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string strRstrSnapshotName;
        public uint cDBs;
        /// <summary>
        /// Four inline slots paired with cDBs, so the native copy names at most 4 databases.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.LPWStr, SizeConst = 4)]
        public string[] strDatabaseNameList;
        public string strTargetExchangeName;     // Exchange Server name of the RestoreType destination.
        /// <summary>
        /// Unsigned 32-bit, while SmeExchangeInfo.ulExchangeVersionNum is 64-bit, so copying
        /// between them narrows the value.
        /// </summary>
        public UInt32 TargetExchangeVersionNum;  // Exchange Server version of the RestoreType destination.
        public EnumSMERestoreType eRestoreType;  // eRestoreType specifies the type of restore.
        public string strTargetSGName;
        public SmeSrcDestVolumeList SrcDestVolumeList;
        public bool bReHomeMailBox;
    }

    /// <summary>
    /// Building block of the deletion tree: up to 16 snapshot names with cwSnapShots. Parents embed
    /// it in fixed arrays of 3 or 10.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
    public class SmeDeleteSnapshots
    {
        public uint cwSnapShots;
        [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.LPWStr, SizeConst = 16)]
        public string[] rgSnapShot;
    }

    /// <summary>
    /// rgDbSet always marshals 3 inline sets, and cwRetents says how many are in use.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
    public class SmeDeleteDatabaseSnapshots
    {
        public string strDbDisk;
        public uint cwRetents;
        [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.Struct, SizeConst = 3)]
        public SmeDeleteSnapshots[] rgDbSet;
    }

    /// <summary>
    /// One storage group's deletable snapshots: per-database sets (cwDatabase), log sets (10 slots)
    /// and SIF sets (10 slots), each with its own count. The rgRs lists hold up to 4 names each.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
    public class SmeDeleteStorageGroupSnapshots
    {
        public string strSG;
        public uint cwDatabase;
        public SmeDeleteDatabaseSnapshots[] rgDatabase;
        public string strLogDisk;
        public uint cwLogRetents;
        [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.Struct, SizeConst = 10)]
        public SmeDeleteSnapshots[] rgLogSet;
        public uint cwRsLogSnapShots;
        [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.LPWStr, SizeConst = 4)]
        public string[] rgRsLogSnapShot;
        public string strSIFDisk;
        public uint cwSIFRetents;
        [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.Struct, SizeConst = 10)]
        public SmeDeleteSnapshots[] rgSIFSet;
        public uint cwRsSIFSnapShots;
        [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.LPWStr, SizeConst = 4)]
        public string[] rgRsSIFSnapShot;
    }

    /// <summary>
    /// Holds up to 4 storage groups per group entry.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
    public class SmeDeleteStorageGroupSetSnapshots
    {
        public uint cwSGs;
        [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.Struct, SizeConst = 4)]
        public SmeDeleteStorageGroupSnapshots[] rgSG;
    }

    /// <summary>
    /// Root returned by GetAllSnapshotsForDeletion. rgSGGroup has 16 slots of up to 4 storage
    /// groups each, so at most 16 × 4 = 64 storage group entries fit in the marshaled form.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
    public class SmeDeleteBackupSnapshots
    {
        public string strServer;
        public string strInfoDisk;
        public uint cwInfoRetents;
        [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.Struct, SizeConst = 10)]
        public SmeDeleteSnapshots[] rgInfoSet;
        public uint cwRsInfoSnapShots;
        [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.LPWStr, SizeConst = 4)]
        public string[] rgRsInfoSnapShot;
        public uint cwGroups;
        [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.Struct, SizeConst = 16)]
        public SmeDeleteStorageGroupSetSnapshots[] rgSGGroup;
    }

    /// <summary>
    /// One previewed snapshot with up to 16 VLD names, counted by cwNumVLDs.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
    public class SmeDeleteSnapshotsPreview
    {
        public bool bSnapInfo;
        public string strSnapShotName;
        public string strFilerName;
        public string strVolName;
        public uint hr;
        public uint cwNumVLDs;
        [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.LPWStr, SizeConst = 16)]
        public string[] strVLD;
    }

    /// <summary>
    /// Returned through DeleteBackup's out parameter, which the method fills alongside its bPreview
    /// flag. The list holds at most 10 previews.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
    public class SmeDeleteSnapshotsPreviewList
    {
        public uint cwDelSnapShotPreviewCount;
        [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.Struct, SizeConst = 10)]
        public SmeDeleteSnapshotsPreview[] delSnapShotPreview;
    }

    /// <summary>
    /// Entries of SmeDeleteInfo.pDelGroup. Database and log disk lists have 4 slots each, with
    /// cDbDiskCount and cLogDiskCount.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
    public class SmeDeleteBackupGroupInfo
    {
        public SmeBackupInfo pBkInfo;
        public uint cDbDiskCount;
        [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.LPWStr, SizeConst = 4)]
        public string[] pstrDbDiskArray;
        public uint cLogDiskCount;
        [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.LPWStr, SizeConst = 4)]
        public string[] pstrLogDiskArray;
    }

    /// <summary>
    /// Input to DeleteBackup: a SnapInfo folder plus up to 50 backup groups, counted by cGroups.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
    public class SmeDeleteInfo
    {
        public string strSnapInfoFolder;
        public uint cGroups;
        [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.Struct, SizeConst = 50)]
        public SmeDeleteBackupGroupInfo[] pDelGroup;
    }

    /// <summary>
    /// Per storage group snapshot names: database snapshots up to 16, log snapshots up to 10 and
    /// the rgRs log list up to 4, each with its own count.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
    public class SmeSnapshotStorageGroupInfo
    {
        public string strSG;
        public int nDbDisk;
        public uint cwDbSnapShots;
        [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.LPWStr, SizeConst = 16)]
        public string[] rgDbSnapShot;
        public int nLogDisk;
        public string strLogDisk;
        public uint cwLogSnapShots;
        [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.LPWStr, SizeConst = 10)]
        public string[] rgLogSnapShot;
        public uint cwRsLogSnapShots;
        [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.LPWStr, SizeConst = 4)]
        public string[] rgRsLogSnapShot;
    }

    /// <summary>
    /// Server-level counterpart: 10 info snapshot slots, 4 rgRs info slots and 4 storage groups,
    /// each slot array with its own count.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
    public class SmeSnapshotInfo
    {
        public string strServer;
        public int nInfoDisk;
        public uint cwInfoSnapShots;
        [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.LPWStr, SizeConst = 10)]
        public string[] rgInfoSnapShot;
        public uint cwRsInfoSnapShots;
        [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.LPWStr, SizeConst = 4)]
        public string[] rgRsInfoSnapShot;
        public uint cwSGs;
        [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.Struct, SizeConst = 4)]
        public SmeSnapshotStorageGroupInfo[] rgSG;
    }

    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
    public class SmeNotifyMessage
    {
        public string strText;
        public uint hrResult;
    }

    /// <summary>
    /// Read and written by Get/SetSmeNotificationSettings and passed to SendSmeEmail and
    /// MoveExchangeDBToVLD. The last three flags match the parameters of
    /// Get/SetAsupRegistrySettings.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
    public class SmeNotifyInfo
    {
        public string strSmtpServer;
        public string strFrom;
        public string strTo;
        public string strSubject;
        public bool bNotifyAuto;
        public bool bLongMsg;
        public bool bAttachment;
        public bool bFailedReport;
        public string strServer;
        public bool bEnableEMS;
        public bool bEnableAsup;
        public bool bEnableAsupOnFail;
    }
    #endregion

    /// <summary>
    /// These plain classes have no layout or Serializable attributes. Entries of
    /// SmeSrcDestVolumeList.pListSrcDestVolumes, counted by cCount.
    /// </summary>
    public class SmeSrcDestVolume
    {
        public string strMountPoint;
        public string strSrcFiler;
        public string strSrcVolume;
        public string strDestFiler;
        public string strDestVolume;
        public EnumSnapMirrorState eSnapMirrorState;
        public EnumFlexCloneState eFlexCloneState;
        //  cFlexCloneDestVolumeCount gets populated by SME not app.
        public int cFlexCloneDestVolumeCount;
    }

    /// <summary>
    /// Embedded in both SmeBackupInfo and SmeRestoreStorageGroupInfo as SrcDestVolumeList.
    /// </summary>
    public class SmeSrcDestVolumeList
    {
        public int cCount;
        public SmeSrcDestVolume[] pListSrcDestVolumes;
    }
    /// <summary>
    /// Serves as both the source and the destination entries of SmeSnapMirrorVolume.
    /// </summary>
    public class SmeFilerVolumeName
    {
        public string strFilerName;
        public string strVolName;
        public EnumSnapMirrorState eSnapMirrorState;
        public EnumFlexCloneState eFlexCloneState;
    }

    public class SmeDatabase
    {
        public string strSGName;
        public string strDBName;
    }

    /// <summary>
    /// Entries of SmeLunDatabaseList.pListLunDB and SmeSnapMirrorVolume.pListLunDB; cDBCount counts
    /// pListDB.
    /// </summary>
    public class SmeLunDatabase
    {
        public string strMPName;
        public int cDBCount;
        public SmeDatabase[] pListDB;
    }

    public class SmeLunDatabaseList
    {
        public int cLunCount;
        public SmeLunDatabase[] pListLunDB;
    }

    public class SmeSnapMirrorVolume
    {
        public SmeFilerVolumeName pSrcVolume;
        public int cLunDBCount;
        public SmeLunDatabase[] pListLunDB;
        /// <summary>
        /// Unsigned, while cDestFilerVolCount is a signed int, so comparing the two needs a cast.
        /// </summary>
        public uint nSelectedDestVolIndex;
        public int cDestFilerVolCount;
        public SmeFilerVolumeName[] pListDestVolumes;
    }

    public class SmeSnapMirrorVolumeList
    {
        public int cSnapMirrorVolumeCount;
        public SmeSnapMirrorVolume[] pListSnapMirrorVolume;
    }

    /// <summary>
    /// Keeps the active node in its own field, separate from the NodeName array counted by
    /// cNodeCount.
    /// </summary>
    public class SmeClusterNodes
    {
        public string strActiveNode;
        public int cNodeCount;
        public string[] NodeName;
    }  

    #region fractional reserve policy settings interface

    /// <summary>
    /// TriggerAtPercentOfReserveFull is a plain int, and no range is enforced in this type.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
    public class PolicyDeleteBackups
    {
        public bool Enabled;
        public int TriggerAtPercentOfReserveFull;
        public int NumOfRecentBackupsToRetain;
    }

    /// <summary>
    /// Action is an untyped int; this file defines no enum for it.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
    public class PolicyDisableDatabases
    {
        public bool Enabled;
        public int TriggerAtPercentOfReserveFull;
        public int Action;
    }

    /// <summary>
    /// This file states no unit for IncrementSize or MaximumSize.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
    public class PolicyVolumeAutoGrow
    {
        public bool Enabled;
        public int IncrementSize;
        public int MaximumSize;
    }

    /// <summary>
    /// One bundle of the three policies, used both as FractSpacePolicySettings.DefaultPolicies and
    /// per volume as VolumePolicy.Policies.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
    public class FractSpacePolicies
    {
        /// <summary>
        /// Each field shares its type's name; C# resolves which is meant by context, so renaming
        /// only one side changes which uses compile.
        /// </summary>
        public PolicyDeleteBackups PolicyDeleteBackups;
        public PolicyDisableDatabases PolicyDisableDatabases;
        public PolicyVolumeAutoGrow PolicyVolumeAutoGrow;
    }

    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
    public class MpPolicy
    {
        public string MpName;
        public int Status;
    }

    /// <summary>
    /// Entries of VolumePolicy.Luns, counted by cLuns. Each holds its mount points in MountPoints,
    /// counted by cMountPoints.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
    public class LunPolicy
    {
        public string LunName;
        public string LunSerialNumber;
        public int Status;
        public int cMountPoints;
        public MpPolicy[] MountPoints;
    }

    /// <summary>
    /// Entries of FilerPolicy.Volumes, counted by cVolumes. The byte counts and
    /// ReserveAvailablePercent are stored side by side, and nothing here derives one from the
    /// others.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
    public class VolumePolicy
    {
        public string VolumeName;
        public int Status;
        public bool FractionalReserveEnabled;
        public int FractionalReservePercent;
        public bool SnapShotAutoDeleteOn;
        public UInt64 ReserveUsedBytes;
        public UInt64 ReserveAvailableBytes;
        public int ReserveAvailablePercent;
        public FractSpacePolicies Policies;
        public int cLuns;
        public LunPolicy[] Luns;
    }

    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
    public class FilerPolicy
    {
        public string FilerName;
        public int Status;
        public int cVolumes;
        public VolumePolicy[] Volumes;
    }

    #endregion //fractional reserve policy settings interface

    /// <summary>
    /// Root read and written by Get/SetFractSpacePolicies: default policies plus per-filer
    /// overrides, counted by cFilers.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
    public class FractSpacePolicySettings
    {
        public FractSpacePolicies DefaultPolicies;
        public int cFilers;
        public FilerPolicy[] Filers;
    }
} //end of SMEInterfaces namespace
