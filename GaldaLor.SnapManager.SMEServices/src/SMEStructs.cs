/*
 * Defines serializable data records for snapshot backup, verification, restore and snapshot
 * deletion work: disk and volume descriptions, server, storage group and database layouts, backup
 * and restore arguments, backup results, log truncation sets and deletion trees. Records nest
 * through typed arrays; for example SmeExchangeInfo holds SmeStorageGroupInfo entries, which hold
 * SmeDatabaseInfo, SmeVolumeInfo and SmeExchHost entries. Many arrays sit beside a separate
 * numeric field that nothing here computes from the array. Apart from public fields, the only code
 * is SmeLunInfo.Clone and the data set flag helpers on SmeExchangeInfo.
 */
using System;

namespace GaldaLor.SnapManager.SMEServices
{
   /// <summary>
   /// Per-volume record, held in arrays as SmeStorageGroupInfo.volumeInfos.
   /// </summary>
   [Serializable]
   public class SmeVolumeInfo
   {
      public string     strFiler;
      public string     strVolName;
      public Int32      nVolumeID;
      public Int32      nVolDisk;
      public bool       bSnapMirrored;
      /// <summary>
      /// eLunType and eFilerType share enum types with SmeLunInfo.eVDType and
      /// SmeLunInfo.eFilerType, so values can be copied between the two records without conversion.
      /// </summary>
      public EnumLunType eLunType;
      public EnumFilerType eFilerType;
      public bool       bSnapVaultPrimary;
   }

   /// <summary>
   /// Describes one disk and is the element type of SmeLunList.rgVLDInfo. Implements ICloneable so
   /// callers get a separate record whose ppstrServers array can be changed without touching the
   /// source.
   /// </summary>
   [Serializable]
   public class SmeLunInfo : ICloneable
   {
      public string     strVLD;
      /// <summary>
      /// lSize is unsigned 64-bit, so it cannot hold a negative size.
      /// </summary>
      public UInt64     lSize;
      public UInt32     nSerialNumber;
      public bool       bGaldaLorDisk;
      public bool       bUsed;
      public Int32      dwDbFlag;
      public bool       bSTMPed;
      public bool       bSysFiled;
      public bool       bHasNTFS;
      public UInt32     lVolumeID;
      public bool       bSnapshot;
      public bool       bReadOnly;
      public UInt32     dwOnTapLicense;
      public EnumLunType eVDType;
      public string     strVolName;
      public string     strServer;
      public bool       bIsSnapmirrorSource;
      public Int32      nUniqueDiskID;
      public Int32      nDriveNumber;
      public bool       bMountPointRoot;
      public bool       bSystemDisk;
      public Int32      nSnapDriveDiskID;
      public string     strFilerPath;
      public bool       bFlexCloneEnabled;
      public bool       bShared;
      public Int32      nDiskSignature;
      public bool       bDoesVolumeHaveRWSFiles;
      public Int32      nQTreeID;

      /// <summary>
      /// Clone treats cServer as the length of ppstrServers and copies exactly that many entries,
      /// so the array must hold at least cServer items when Clone runs.
      /// </summary>
      public UInt32     cServer;
      public string []  ppstrServers;

      public EnumFilerType eFilerType;
      public bool       bSnapVaultPrimary;
      /// <summary>
      /// Returns object, as ICloneable requires, so callers cast the result back to SmeLunInfo.
      /// Value fields and strings are assigned directly. Strings are immutable, so sharing them
      /// cannot let one record change the other.
      /// </summary>
      public Object Clone()
      {
         SmeLunInfo lunInfo = new SmeLunInfo();

         lunInfo.bDoesVolumeHaveRWSFiles  = this.bDoesVolumeHaveRWSFiles;
         lunInfo.bFlexCloneEnabled        = this.bFlexCloneEnabled;
         lunInfo.bHasNTFS                 = this.bHasNTFS;
         lunInfo.bIsSnapmirrorSource      = this.bIsSnapmirrorSource;
         lunInfo.bMountPointRoot          = this.bMountPointRoot;
         lunInfo.bGaldaLorDisk              = this.bGaldaLorDisk;
         lunInfo.bReadOnly                = this.bReadOnly;
         lunInfo.bShared                  = this.bShared;
         lunInfo.bSnapshot                = this.bSnapshot;
         lunInfo.bSTMPed                  = this.bSTMPed;
         lunInfo.bSysFiled                = this.bSysFiled;
         lunInfo.bSystemDisk              = this.bSystemDisk;
         lunInfo.bUsed                    = this.bUsed;
         lunInfo.dwDbFlag                 = this.dwDbFlag;
         lunInfo.dwOnTapLicense           = this.dwOnTapLicense;

         lunInfo.eVDType                  = this.eVDType; 
         lunInfo.lSize                    = this.lSize;
         lunInfo.lVolumeID                = this.lVolumeID;
         lunInfo.nDiskSignature           = this.nDiskSignature;
         lunInfo.nDriveNumber             = this.nDriveNumber;
         lunInfo.nSerialNumber            = this.nSerialNumber;
         lunInfo.nSnapDriveDiskID         = this.nSnapDriveDiskID;
         lunInfo.nUniqueDiskID            = this.nUniqueDiskID;
         lunInfo.strFilerPath             = this.strFilerPath;
         lunInfo.strServer                = this.strServer;
         lunInfo.strVLD                   = this.strVLD;
         lunInfo.strVolName               = this.strVolName;
         lunInfo.nQTreeID                 = this.nQTreeID;
         lunInfo.cServer                  = this.cServer;

         // The new array's length comes from cServer, not from the source array. Example: cServer
         // = 2 with a three-entry source gives a two-entry copy holding entries 0 and 1. cServer =
         // 0 gives an empty array even when the source array is null. cServer = 3 with a two-entry
         // source throws IndexOutOfRangeException at i = 2.
         lunInfo.ppstrServers             = new string[lunInfo.cServer];
         for (int i = 0; i < lunInfo.cServer; i++)
         {
            lunInfo.ppstrServers[i] = this.ppstrServers[i];
         }

         lunInfo.eFilerType               = this.eFilerType;
         lunInfo.bSnapVaultPrimary        = this.bSnapVaultPrimary;

         return lunInfo;
      }
   }

   /// <summary>
   /// Uses signed 32-bit intervals, while SMEEseVerificationInput holds similarly named settings as
   /// uint.
   /// </summary>
   [Serializable]
   public class SmeVerifyOnDestVolumeSettings
   {
      public string wszServerName;
      public Int32 dwSnapDriveCallbackInterval;
      public Int32 dwSnapMirrorProgressTimeout;
      public Int32 dwSnapMirrorProgressEventLogInterval;
      public Int32 dwSnapMirrorProgressReportLogInterval;
   };

   /// <summary>
   /// Pairs an array of SmeLunInfo with a separate cwVLDs field and a host string; nothing here
   /// sets cwVLDs from the array length.
   /// </summary>
   [Serializable]
   public class SmeLunList
   {
      public UInt32      cwVLDs;
      public SmeLunInfo[]  rgVLDInfo;
      public string      strHost;
   }

   /// <summary>
   /// Element type of SmeExchangeInfo.rgSmtpVS.
   /// </summary>
   [Serializable]
   public class SmeSmtpServiceInfo
   {
      public Int32      nSmtpVsi;
      public string     strStmpQueueDir;
      public string     strStmpBadMailDir;
      public string     strStmpPickupDir;
      public string     strStmpDropDir;
      public Int32      nSmtpQueueDisk;
      public Int32      nSmtpBadMailDisk;
      public Int32      nSmtpPickupDisk;
      public Int32      nSmtpDropDisk;
      public string     strNewSmtpDisk;
   }

   /// <summary>
   /// Element type of SmeStorageGroupInfo.rgDatabase. On a new instance guidDatabase is Guid.Empty
   /// and the index fields are 0, so a zero index cannot be told apart from one that was never set.
   /// </summary>
   [Serializable]
   public class SmeDatabaseInfo
   {
      public string     strDBString;
      public string     strDatabaseDisplayName;
      public string     strEDB;
      public string     strSTM;
      public string     strDestFiler;
      public string     strDestVolume;
      public Guid       guidDatabase;
      public string     strNewEDB;
      public string     strNewSTM;
      public string     strEDBDisk;
      public string     strSTMDisk;
      public bool       bPathChanged;
      public bool       bPrivateDB;
      public Int64      lMailBoxes;
      public bool       bCanSelfRestore;
      public Int32      nSelectIndex;
      public Int32      nEseFiled;
      public string     strEdbHeaderName;
      public Int32      nLUN;
      public Int32      nVolume;
      public Int32      nVolumeIndex;
      public bool       bValidForRestore;
      public Int32      nQTree;
      public string     strPrimaryFiler;
      public string     strPrimaryLUNPath;
      public string     strSecondaryFiler;
      public string     strSecondaryLUNPath;
      public string     strSecondarySnapshot;
   };

   /// <summary>
   /// Element type of SmeStorageGroupInfo.rgHost.
   /// </summary>
   [Serializable]
   public class SmeExchHost
   {
      public bool       bActive;
      public string     wszServer;
      public Int32      nExchPreferenceNum;
      public bool       bLogCopied;
      public bool       bDbCopied;
      public bool       bCatalogCopied;
   };

   /// <summary>
   /// Element type of SmeExchangeInfo.rgSG. It carries its own database, volume and host arrays,
   /// with the numeric fields cDatabase, cVolume and cServer beside them. This class never computes
   /// those fields from the arrays.
   /// </summary>
   [Serializable]
   public class SmeStorageGroupInfo
   {
      public string     strSGString;
      public string     strSGName;
      public Int32      cDatabase;
      public SmeDatabaseInfo[] rgDatabase;
      public string     strSGSysPath;
      public string     strLOG;
      public string     strSGSysDisk;
      public string     strLOGDisk;
      public string     strSGNewSysPath;
      public string     strNewLOG;
      public string     strSGSnapInfo;
      public string     strSGSnapInfoDisk;
      public string     strSGNewSnapInfo;
      public bool       bIsLocalCopy;
      public bool       bLocalCopyEnabled;
      public EnumE12SgReplicaStatus eReplicaStatus;
      public bool       bBad_DBs;
      public string     strBad_DBReason;
      public bool       bLocal_DBs;
      public bool       bVLDed_SIF;
      public bool       bVLDed_LOG;
      public bool       bVLDed_Sys;
      public EnumSnapMirrorStatus    eSnapMirror_Info;
      public Int32      nSIFLUN;
      public Int32      nLogLUN;
      public Int32      nSysLUN;
      public Int32      nLogVolume;
      public Int32      nSysVolume;
      public bool       bBad_SIF;
      public bool       bBad_LOG;
      public bool       bBad_Sys;
      public string     strEDBHeaderPath;
      public bool       bTempFlag;
      public bool       bMSCS;
      public EnumLunType  eSIFVDType;
      public EnumLunType  eLogVDType;
      public EnumLunType  eSysVDType;
      public UInt32     cVolume;
      public SmeVolumeInfo[] volumeInfos;
      public EnumSnapMirrorStatus eSnapMirror;
      public EnumFlexCloneDestVolumeStatus eVerifDestStatus;
      public bool       bSGOnNFSVLD;
      public bool       bSnapSG;
      public string     strDataSet;
      public string     strDataSetPolicy;
      public bool       bDataSetEnabled;
      public Int32      nBackupVersion;
      public Int32      nBackupID;
      public Int32      nLogQTree;
      public Int32      nSIFQTree;
      public bool       bInvalidForSnapVault;
      public string     strFRPDataSet;
      public string     strFRPDataSetPolicy;
      public UInt32     cServer;
      public SmeExchHost[] rgHost;
      public string     strExchHost;
   }

   /// <summary>
   /// Top-level server record. It nests SmeSmtpServiceInfo entries in rgSmtpVS and
   /// SmeStorageGroupInfo entries in rgSG, each beside a separate numeric field (cSmtpVs, cSG) that
   /// this class does not keep in step.
   /// </summary>
   [Serializable]
   public class SmeExchangeInfo
   {
      public string     strServer;
      public string     strSnapInfoFolder;
      public string     strSnapInfoDisk;
      public string     strMtaDbDir;
      public string     strMtaRunDir;
      public string     strNewMtaDbDir;
      public string     strNewMtaRunDir;
      public string     strMtaDbDirDisk;
      public string     strMtaRunDirDisk;
      public bool       bBridgeHead;
      public bool       bCCR;
      public bool       bHasLCR;
      public EnumE12ServerClusterStatus eClusterStatus;
      public UInt32     cClusterNodes;
      public string []  ppstrCNodeNames;

      public UInt32     cSmtpVs;
      public SmeSmtpServiceInfo [] rgSmtpVS;
      public string     strDirectoryServer;
      public string     strDistinguishName;
      public bool       bVLDed_Info;
      public bool       bBad_Info;
      public bool       bHasAnySnapMirrorVolume;
      public EnumSnapMirrorStatus eSnapMirror_Info;
      public EnumFlexCloneDestVolumeStatus eVerifDestStatus;
      public bool       bDependiSCSI;
      public bool       bAddiSCSI;
      public bool       bRunningIS;
      public bool       bMSCS;
      public bool       bRunCmd;
      public EnumLunType  eInfoVDType;

      public UInt32     cSG;
      public SmeStorageGroupInfo[] rgSG;
      public UInt64     ulExchangeVersionNum;
      /// <summary>
      /// An array, so one server record can carry several role values at once.
      /// </summary>
      public EnumExch2007Roles [] eExch2007Roles;
      /// <summary>
      /// Used as a bit set by IsDataSetPossible and SetDataSetPossible. Set it through
      /// SetDataSetPossible so that passing eENABLED replaces the whole value.
      /// </summary>
      public EnumDataSetEnabled eDataSetPossible;
      public bool       bSupportedProtectionPolicy;

      public string     strDataSetDescription;
      public string     strSrvrDataSet;
      public string     strProtectionStatus;
      public bool       bConformanceStatus;
      public bool       bIsProtected;
      public string     strPolicyName;
      public string     strPolicyDescription;
      public UInt64     ulHourlyRetentionDuration;
      public UInt64     ulDailyRetentionDuration;
      public UInt64     ulMonthlyRetentionDuration;
      public UInt64     ulWeeklyRetentionDuration;
      public DataSetCfgCCRNode eConfigCCRNode;
      public bool       bDAG;

      /// <summary>
      /// Returns true when eDataSetPossible shares any bit with eENABLED, whatever other bits are
      /// set. The masked value is cast to UInt32 only so it can be compared with zero.
      /// </summary>
      public bool IsDataSetPossible()
      {
         if (0 == (UInt32)(eDataSetPossible & EnumDataSetEnabled.eENABLED))
         {
            return false;
         }
         else
         {
            return true;
         }
      }

      /// <summary>
      /// The parameter shadows the field of the same name, so the field is reached through this.
      /// Passing exactly eENABLED overwrites the field. Any other value keeps only the field bits
      /// that are also in eDISABLED_ALL and then ORs in the argument, so repeated calls accumulate
      /// bits.
      /// </summary>
      public void SetDataSetPossible(EnumDataSetEnabled eDataSetPossible)
      {
         if ((EnumDataSetEnabled.eENABLED) == eDataSetPossible)
         {
            this.eDataSetPossible = EnumDataSetEnabled.eENABLED;
         }
         else // Set it if it's really new
         {
            // Clears every bit outside eDISABLED_ALL before the new bits are added, so an earlier
            // eENABLED bit survives only if that mask includes it.
            this.eDataSetPossible &= EnumDataSetEnabled.eDISABLED_ALL;
            this.eDataSetPossible |= eDataSetPossible;
         }
      }
   };

   /// <summary>
   /// clusterNodes has no count field beside it, so its Length is the only count.
   /// </summary>
   [Serializable]
   public class SmeExchangeData
   {
      public string strServerName;
      public string strDistinguishedName;
      public string strVersion;
      public bool bIsIPLessDAG;
      public string[] clusterNodes;
   };

   [Serializable]
   public class SmeDAG
   {
      public string strName;
   };

   /// <summary>
   /// Element type of SmeStorageGroupSnapshotDirInfo.rgSnapShot. nRetentLevel and
   /// nRemoteRetentLevel use different enum types, and pRemoteBackups holds
   /// SmSqlNativeRemoteVolumeInfo groups.
   /// </summary>
   [Serializable]
   public class SmeSnapshotDirInfo
   {
      public bool       bSnapshotExisted;
      public bool       bLogSnapshotExisted;
      public bool       bPITOnly;
      public Int32      nEsefiled;
      public Int32      nLogEse;
      public EnumRetentionType  nRetentLevel;
      public string     strSnapShotName;
      public string     strSnapInfoPath;
      public string     strEDBHeaderPath;
      public bool       bRemoteBackup;
      public EnumRemoteRetentionType nRemoteRetentLevel;
      public Int32      nRemoteEsefiled;
      public string     strBackupTimeStamp;
      public string     strBackupServer;
      public Int32      nSelRemoteBackup;
      public Int32      nRemoteBackup;
      public SmSqlNativeRemoteVolumeInfo[] pRemoteBackups;
   }

   /// <summary>
   /// Leaf of the remote backup tree and the element type of
   /// SmSqlNativeRemoteVolumeInfo.pRemoteVolList.
   /// </summary>
   [Serializable]
   public class SmSqlRemoteBackupVolume
   {
      public string wszStorageSystemName;          // The DataOntap system name.
      public string wszStorageVolumeName;          // The Volume name.
      public string SnapshotUUID;                  // Snapshot Name.
   };

   /// <summary>
   /// Used by both SmeSnapshotDirInfo and SmeRestoreStorageGroupInfo as pRemoteBackups, so a list
   /// read from a snapshot listing can be assigned to a restore request unchanged.
   /// </summary>
   [Serializable]
   public class SmSqlNativeRemoteVolumeInfo
   {
      public string wszRetentionLevel;
      public Int32 nVolumes;
      public SmSqlRemoteBackupVolume[] pRemoteVolList;
   }

   /// <summary>
   /// Middle level of the snapshot listing. SmeBackupSnapshotDirInfo.rgSGDir holds these records,
   /// and each one holds SmeSnapshotDirInfo entries in rgSnapShot.
   /// </summary>
   [Serializable]
   public class SmeStorageGroupSnapshotDirInfo
   {
      public string     strSG;
      public UInt32     cwSnapShots;
      public SmeSnapshotDirInfo[]  rgSnapShot;
   }

   [Serializable]
   public class SmeBackupSnapshotDirInfo
   {
      public string     strServer;
      public UInt32     cwSGs;
      public SmeStorageGroupSnapshotDirInfo[]  rgSGDir;
   }

   /// <summary>
   /// Wraps a single path so that log lists can be arrays of records. SmeBackupLogInfo and
   /// SmeTruncatedLogInfo both build their lists from it.
   /// </summary>
   [Serializable]
   public class SmeLogInfo
   {
      public string     strLogPath;
   }

   [Serializable]
   public class SmeBackupLogInfo
   {
      public UInt32     cwLogs;
      public SmeLogInfo[]            rgLogPath;
   }


   /// <summary>
   /// One log truncation set, held in SmeTruncatedLogInfoSet.rgTruncateLog. frpLogInfo nests a
   /// SmeBackupLogInfo whose rgLogPath uses the same SmeLogInfo element type as rgLogName here.
   /// </summary>
   [Serializable]
   public class SmeTruncatedLogInfo
   {
      public string     strPrefixLog;
      /// <summary>
      /// lFirstGen and lLastGen are unsigned 32-bit values, so they range from 0 to 4294967295.
      /// </summary>
      public UInt32     lFirstGen;
      public UInt32     lLastGen;
      public string     strLogFolder;

      public UInt32     cwBackLogs;
      public SmeLogInfo[]            rgLogName;

      public string     strLogSnapshot;

      public string     strLogDisk;
      public SmeBackupLogInfo frpLogInfo;
   }

   [Serializable]
   public class SmeTruncatedLogInfoSet
   {
      public UInt32     cwTruncateLogs;
      public SmeTruncatedLogInfo[] rgTruncateLog;
   }

   /// <summary>
   /// Element type of SmeEseFileSnapshotInfo.rgDatabase. Its mirror and clone states use the SMFW
   /// enum types.
   /// </summary>
   [Serializable]
   public class SmeEseFileDatabaseInfo
   {
      public string     strEDB;
      public string     strSTM;
      public string     strEDBMountPoint;
      public bool       bIncluded;
      public bool       bUseVSS;
      public Int32      nEseFiled;
      public string     strVolumeDeviceObject;
      public string     strDestFiler;
      public string     strDestVolume;
      public bool       bInvalidDestFilerVolume;
      public SMFW.EnumSnapMirrorState  eSnapMirrorState;
      public SMFW.EnumFlexCloneState   eFlexCloneState;
      public bool       bIsOverrideDestVolume;
   }

   /// <summary>
   /// Element type of SmeEseFileStorageGroupInfo.rgSnapshot. hrEseResult and hrEseLogResult are
   /// UInt32, so a negative signed result needs an unchecked cast when assigned. The SnapInfo and
   /// log destination groups repeat the filer, volume, validity, state and override pattern of
   /// SmeEseFileDatabaseInfo.
   /// </summary>
   [Serializable]
   public class SmeEseFileSnapshotInfo
   {
      public UInt32     hrEseResult;
      public UInt32     hrEseLogResult;
      public string     strSnapShotName;
      public string     strSnapInfoPath;
      public string     strSnapInfoDisk;
      public string     strSnapInfoName;
      public string     strInfoShotName;
      public string     strE00;
      public string     strLogDisk;
      public string     strLogPath;

      public string     strSnapInfoDestFiler;
      public string     strSnapInfoDestVolume;
      public bool       bIsInvalidSnapInfoDestFilerVolume;
      public SMFW.EnumSnapMirrorState eSnapInfoDestVolumeSnapMirrorState;
      public SMFW.EnumFlexCloneState  eSnapInfoDestVolumeFlexCloneState;
      public bool       bIsSnapInfoVolumeOverrideDestVolume;

      public string     strLogDestFiler;
      public string     strLogDestVolume;
      public bool       bIsInvalidLogDestFilerVolume;
      public SMFW.EnumSnapMirrorState eLogDestVolumeSnapMirrorState;
      public SMFW.EnumFlexCloneState  eLogDestVolumeFlexCloneState;
      public bool       bIsLogVolumeOverrideDestVolume;

      public string     strDataSet;
      public UInt32     nBackupVersion;

      public UInt32     cDatabase;
      public SmeEseFileDatabaseInfo [] rgDatabase;

      public SmeSnapInfoList preFRPSnapInfoList;
   }

   /// <summary>
   /// Held by SmeEseFileSnapshotInfo.preFRPSnapInfoList. ppwszSnapInfo sits beside a separate
   /// cBackups field.
   /// </summary>
   [Serializable]
   public class SmeSnapInfoList
   {
      public UInt32 cBackups;
      public string [] ppwszSnapInfo;
   }

   /// <summary>
   /// Root of the ESE verification data. SMEEseVerificationInput.pEseInfo holds one of these,
   /// SMEDeferredVerificationInput.eseFileSGInfo holds an array of them, and each holds its
   /// snapshot records in rgSnapshot.
   /// </summary>
   [Serializable]
   public class SmeEseFileStorageGroupInfo
   {
      public bool       bRunDb;
      public bool       bRunLog;
      public bool       bUseDrvLetterIfAvail;
      public bool       bRunVerifOnDest;
      public bool       bMountOnlyWhenDestSnapShotReady;
      public bool       bRunOnRemoteBackup;
      public UInt32     dwIOPause;

      public string     strExchServer;
      public string     strVLDComputer;
      public string     strMountPointDir;
      public string     strStorageGroup;
      
      public UInt32     cSnapshots;
      public SmeEseFileSnapshotInfo [] rgSnapshot;
   };

   /// <summary>
   /// Per storage group outcome, held in SmeBackupResult.rgSgResult. hr and hrCCRCopy are unsigned,
   /// and ulHighestLogBacked is unsigned 64-bit.
   /// </summary>
   [Serializable]
   public class SmeBackupStorageGroupResult
   {
      public string strSGName;
      public string strErrorString;
      public Int32  nResultType;
      public string strErrorDetail;
      public uint hr;
      public bool bCircularLoggingEnabled;
      public string strSnapInfoPath;
      public string strSnapInfoName;
      public ulong ulHighestLogBacked;
      public uint hrCCRCopy;
      public bool bDataSetEnabled;
      public Int32 nCCRCopyBackupVersion;
   }

   [Serializable]
   public class SmeBackupResult
   {
      public UInt32 cSGs;
      public SmeBackupStorageGroupResult[] rgSgResult;
      public uint   hrBkInfo;
      public string strSnapshotName;
      public string strInfoShotName;
      public string strServer;
   }

   /// <summary>
   /// Top of the backup result tree. rgBkResult holds SmeBackupResult entries, and each of those
   /// holds SmeBackupStorageGroupResult entries.
   /// </summary>
   [Serializable]
   public class SmeBackupAllResults
   {
      public UInt32 nGroups;
      public Int32  nJob_ID;
      public SmeBackupResult[] rgBkResult;
   }

   /// <summary>
   /// Backup arguments, carried both in SMEJob.BackupInput and in SmeDeleteBackupGroupInfo.pBkInfo.
   /// </summary>
   [Serializable]
   public class SmeBackupInfo
   {
      public string strServer;
      public string strEseComputer;
      public string strTimeStamp;
      public float  fKeep;
      public bool   bDelExcess;
      /// <summary>
      /// The only field in this file with an initializer, so a new SmeBackupInfo starts with this
      /// true while every other bool starts false. Binary deserialization does not run initializers
      /// but restores the stored value.
      /// </summary>
      public bool   bDoCCRSecondary = true;
      public bool   bRunEse;
      public bool   bNoBackTruncateLog;
      public bool   bRunLogEse;
      public bool   bDel;
      public bool   bUseRecent;
      public bool   bDelLogFiles;
      public bool   bUpdateMirror;
      public bool   bUpdateVault;
      public bool   bRunCmd;
      public bool   bRunVerifOnDest;
      public bool   bVerifyOnSrcVolWhenNoDestVol;
      public bool   bUseDrvLetterIfAvail;
      public string strMountPointDir;
      public UInt32 IOPause;
      public EnumRetentionType retentType;
      public UInt32 cSGs;
      /// <summary>
      /// rgSgName sits next to a separate cSGs field, and nothing in this class sets one from the
      /// other.
      /// </summary>
      public String [] rgSgName;
      public SmeSrcDestVolumeList SrcDestVolumeList;
      public bool bFRPBackup;

      public bool bRemoteBackup;
      public EnumRemoteRetentionType remoteRetentType;
      public bool bVerifyOnRemoteBackup;
      public bool bDoRemoteBkOnCCRSecondary;
      public bool bRemoteDatasetEndBackup;
      public bool bActiveDBOnly;
      public bool bPassiveDBOnly;
      public Int32 nBackOnActivationPreference;
      public string strBackupTargetServer;
      public UInt32 cDAGSecondary;
      public string[] rgDAGSecondaryNode;
      public float fDAGSecondaryKeep;
      public bool bDAGSecondaryDelExcess;
      public float fUtmKeep;
      public bool bUtmDays;
      public bool bNewUtm;

      public EnumBackupType eBackupType;
      public string strPshellCmdlet;
   }

   /// <summary>
   /// Element type of SmeBackupDataInfo.pCoBackInfo.
   /// </summary>
   [Serializable]
   public class SmeCoBackupInfo
   {
      public string     strSG;
      public string     strVDisks;
      public string     strSIFPath;
      public string     strLogDisk;
      public bool       bSIFExist;
      public string     strSIFDir;
   }

   /// <summary>
   /// Nests SmeCoBackupInfo entries in pCoBackInfo and also keeps its disk lists as string arrays,
   /// each beside an Int32 field that is stored separately.
   /// </summary>
   [Serializable]
   public class SmeBackupDataInfo
   {
      public string     strSGName;
      public string     strSnapshot;
      public string     strVDisks;
      public Int32      nAllBkDiskCount;
      public string []  pstrAllBkDisk;
      public Int32      nLogSIFDiskCount;
      public string []  pstrAllLogSIFDisk;
      public string     strSIFDir;
      public string     strLogSIFDisk;
      public string     strLogSIFSnapShot;
      public bool       bDelLogFiles;
      public UInt32     cCoBackups;
      public SmeCoBackupInfo [] pCoBackInfo;
      public Int32      nSecFilerVolumePair;
      public string [] ppwszFilerVolumePair;
   }

   /// <summary>
   /// Restore arguments, carried in SMEJob.RestoreInput. Fields with bstr and str prefixes are all
   /// ordinary .NET strings.
   /// </summary>
   [Serializable]
   public class SmeRestoreStorageGroupInfo
   {
      public string     bstrServer;
      public string     bstrInfoFilePath;
      public string     bstrTempPath;
      public bool       bPointToTime;
      public bool       bVerify;
      public bool       bCheckCurrLog;
      public string     bstrEsePC;
      public bool       bRunEse;
      public bool       bOverrideEse;                 
      public bool       bKeepLog;
      public bool       bMount;
      public string     bstrTimeStamp;
      public bool       bUpdateHeader;
      public bool       bSingleMailbox;
      public bool       bArcMode;
      public bool       bRunVerifOnDest;
      public bool       bVerifyOnSrcVolWhenNoDestVol;
      public bool       bPassiveDatabaseCopy;
      public bool       bFastCheck;
      public bool       bCheckBackup;
      public bool       bReseed;

      public string     strRstrSnapshotName;
      public UInt32     cDBs;
      /// <summary>
      /// strDatabaseNameList and strEDBPathList are separate arrays beside cDBs. Any code that
      /// pairs them by index needs both to have matching lengths.
      /// </summary>
      public string []  strDatabaseNameList;
      public string []  strEDBPathList;
      public string     strNewLogPath;

      public string     strTargetExchangeName;                 // ClonedServer
      public UInt32     TargetExchangeVersionNum;              // ClonedServer Exchange Version Number
      public EnumSMERestoreType eRestoreType;
      public string     strTargetSGName;
      public SmeSrcDestVolumeList SrcDestVolumeList;
      public bool       bReHomeMailBox;
      public string     strRPLogName;
      public string     strRPLogCreateTime;
      public bool       bCancelBackup;
      public bool       bWaitForBackup;
      public bool       bUseRemoteBackup;
      public bool       bNoLocalAccessToRemoteBackup;
      public string     strBackupLocationSvr;
      public bool       bDAGInternalCall;
      public string     strDAG;
      public string     strDataSet;
      public UInt32     nBackupVersion;

      public bool bNativeSnapVaultRestore;
      public Int32      nSelRemoteBackup;
      public Int32      nRemoteBackup;
      public SmSqlNativeRemoteVolumeInfo[] pRemoteBackups;
   }

   /// <summary>
   /// Holds three string arrays beside nDBs, and nothing here ties their lengths together.
   /// </summary>
   [Serializable]
   public class SmeReseedDatabaseInfo
   {
      public Int32      nDBs;
      public string []  strDBName;   //!< Array of DBNames
      public string []  strServer;   //!< Array of Servers
      public string []  strSIFDir;   //!< Array of SystemPath Folders
   }

   /// <summary>
   /// Leaf of the deletion tree: snapshot names with a separate cwSnapShots field.
   /// SmeDeleteBackupSnapshots, SmeDeleteStorageGroupSnapshots and SmeDeleteDatabaseSnapshots all
   /// hold arrays of it.
   /// </summary>
   [Serializable]
   public class SmeDeleteSnapshots
   {
      public UInt32     cwSnapShots;
      public string []             rgSnapShot;
   }

   [Serializable]
   public class SmeDeleteDatabaseSnapshots
   {
      public string     strDbDisk;
      public UInt32     cwRetents;
      public SmeDeleteSnapshots [] rgDbSet;
   }

   /// <summary>
   /// Per storage group deletion data. Database sets are held in rgDatabase. Log and SIF snapshots
   /// are held both as SmeDeleteSnapshots arrays and as flat string arrays.
   /// </summary>
   [Serializable]
   public class SmeDeleteStorageGroupSnapshots
   {
      public string     strSG;
      public UInt32     cwDatabase;
      public SmeDeleteDatabaseSnapshots []  rgDatabase;
      public string     strLogDisk;
      public UInt32     cwLogRetents;
      public SmeDeleteSnapshots [] rgLogSet;
      public UInt32     cwRsLogSnapShots;
      public string []             rgRsLogSnapShot;
      public string     strSIFDisk;
      public UInt32     cwSIFRetents;
      public SmeDeleteSnapshots [] rgSIFSet;
      public UInt32     cwRsSIFSnapShots;
      public string []             rgRsSIFSnapShot;
   }

   [Serializable]
   public class SmeDeleteStorageGroupSetSnapshots
   {
      public UInt32     cwSGs;
      public SmeDeleteStorageGroupSnapshots []  rgSG;
   }

   /// <summary>
   /// Root of the deletion tree. It holds info-disk snapshot sets plus rgSGGroup, whose
   /// SmeDeleteStorageGroupSetSnapshots entries hold SmeDeleteStorageGroupSnapshots entries.
   /// </summary>
   [Serializable]
   public class SmeDeleteBackupSnapshots
   {
      public string     strServer;
      public string     strInfoDisk;
      public UInt32     cwInfoRetents;
      public SmeDeleteSnapshots [] rgInfoSet;
      public UInt32     cwRsInfoSnapShots;
      public string []             rgRsInfoSnapShot;

      public UInt32     cwGroups;
      public SmeDeleteStorageGroupSetSnapshots [] rgSGGroup;
   }

   /// <summary>
   /// hr is unsigned, like the other result codes in this file, and strVLD sits beside a separate
   /// cwNumVLDs field.
   /// </summary>
   [Serializable]
   public class SmeDeleteSnapshotsPreview
   {
      public bool       bSnapInfo;
      public string     strSnapShotName;
      public string     strFilerName;
      public string     strVolName;
      public UInt32     hr;
      public UInt32     cwNumVLDs;
      public string []  strVLD;
   }

   [Serializable]
   public class SmeDeleteSnapshotsPreviewList
   {
      public UInt32     cwDelSnapShotPreviewCount;
      public SmeDeleteSnapshotsPreview [] delSnapShotPreview;
   }

   /// <summary>
   /// Ties a SmeBackupInfo to database and log disk lists and is the element type of
   /// SmeDeleteInfo.pDelGroup.
   /// </summary>
   [Serializable]
   public class SmeDeleteBackupGroupInfo
   {
      public SmeBackupInfo     pBkInfo;
      public UInt32     cDbDiskCount;
      public string []  pstrDbDiskArray;
      public UInt32     cLogDiskCount;
      public string []  pstrLogDiskArray;
   }

   [Serializable]
   public class SmeDeleteInfo
   {
      public string     strSnapInfoFolder;
      public UInt32     cGroups;
      public SmeDeleteBackupGroupInfo [] pDelGroup;
   }

   /// <summary>
   /// Element type of SmeSnapshotInfo.rgSG. Database and log snapshot names are kept as string
   /// arrays, each beside its own separately stored numeric field.
   /// </summary>
   [Serializable]
   public class SmeSnapshotStorageGroupInfo
   {
      public string     strSG;
      public Int32      nDbDisk;
      public UInt32     cwDbSnapShots;
      public string []  rgDbSnapShot;

      public Int32      nLogDisk;
      public string     strLogDisk;
      public UInt32     cwLogSnapShots;
      public string []  rgLogSnapShot;
      public UInt32     cwRsLogSnapShots;
      public string []  rgRsLogSnapShot;
   }

   [Serializable]
   public class SmeSnapshotInfo
   {
      public string     strServer;
      public Int32      nInfoDisk;
      public UInt32     cwInfoSnapShots;
      public string []             rgInfoSnapShot;
      public UInt32     cwRsInfoSnapShots;
      public string []             rgRsInfoSnapShot;

      public UInt32     cwSGs;
      public SmeSnapshotStorageGroupInfo [] rgSG;
   }
}
