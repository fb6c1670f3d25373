/*
 * Wraps one storage-group node and one of its backup nodes from the backup tree as the objects the
 * get-backup cmdlet writes to the pipeline. SMEBackupInfo gives a short view and
 * SMEBackupInfoDetail a detailed one. Each constructor reads the storage-group record from the
 * group node's data under SG_DATA and the snapshot record from the backup node's data under
 * SS_DATA, and caches the retention type string from the backup node's list. The remaining
 * properties read those records, or look up localized keys in the backup node's string list, each
 * time they are read. Both classes format remote backups into the same multi-line text.
 */
using System;
using System.Collections.Generic;
using System.Text;

using GaldaLor.SnapManager.SMEServices;


namespace SMEPSSnapin
{
    /// <summary>
    /// Short view used when the Details switch is off: backup name, server, storage group, recovery
    /// points, local and remote existence, and remote volume details.
    /// </summary>
    public class SMEBackupInfo
    {
        private SMUIBaseLib.SMNode sg;
        private SMUIBaseLib.SMNode bk;
        /// <summary>
        /// Both records are cast with as, so a stored object of another type leaves the field null.
        /// Any getter that reads through it then throws.
        /// </summary>
        private SmeSnapshotDirInfo bkInfo;
        private SmeStorageGroupSnapshotDirInfo sgInfo;
        private string strRetentionType;

        /// <summary>
        /// The cmdlet reads bSnapshotExisted and bRemoteBackup from this record to decide whether
        /// the object is output at all.
        /// </summary>
        public SmeSnapshotDirInfo getBkInfo()
        {
            return bkInfo;
        }

        public SMUIBaseLib.SMNode GetBkUp()
        {
            return bk;
        }

        public SMUIBaseLib.SMNode GetSG()
        {
            return sg;
        }

        public string GetRetentionType()
        {
            return strRetentionType;
        }

        /// <summary>
        /// All three values are read here, once, so both nodes must be non-null when the object is
        /// built. The retention lookup uses the indexer rather than TryGetValue, unlike
        /// ExchangeServer.
        /// </summary>
        public SMEBackupInfo(SMUIBaseLib.SMNode nodeSG, SMUIBaseLib.SMNode nodeBk)
        {
            sg = nodeSG;
            bk = nodeBk;
            sgInfo = nodeSG.m_Data["SG_DATA"] as SmeStorageGroupSnapshotDirInfo;
            bkInfo = nodeBk.m_Data["SS_DATA"]
                as SmeSnapshotDirInfo;
            // The cached retention type is what the cmdlet compares with its ManagementGroup
            // filter.
            strRetentionType = bk.m_lstList[SMEStrings.StringTable.GetString("SMEPSSNAPIN_BACKUPMANAGEME_284")];
        }

        public string Backup
        {
            get { return bkInfo.strSnapShotName; }
        }

        public string ExchangeServer
        {
            get
            {
                string strES;
                // TryGetValue lets a backup node with no Exchange server entry report null instead
                // of failing.
                bool bES = bk.m_lstList.TryGetValue(SMEStrings.StringTable.GetString("SMEPSSNAPIN_EXCHANGESERVER_941"), out strES);
                if (bES == true)
                    return strES;
                else
                    return null;
            }
        }

        public string StorageGroup
        {
            get { return sgInfo.strSG; }
        }

        public List<string> RecoveryPoints
        {
            get 
            {
                object objRP;
                // An absent FRP_DATA entry, or one that is not a List of strings, gives null.
                bool bRP = bk.m_Data.TryGetValue("FRP_DATA", out objRP);
                if (bRP == true)
                    return objRP as List<string>;
                return null;
            }
        }
        /// <summary>
        /// The flag is returned as the text True or False rather than as a bool, as is
        /// LocalBackupExists below.
        /// </summary>
        public string RemoteBackupExists
        {
            get
            {
                if (bkInfo.bRemoteBackup)
                {
                    return "True";
                }
                else
                {
                    return "False";
                }
            }
        }

        public string LocalBackupExists
        {
            get
            {
                if (bkInfo.bSnapshotExisted)
                {
                    return "True";
                }
                else
                {
                    return "False";
                }
            }
        }      

        /// <summary>
        /// Builds one line per remote backup. For example, two backups, the first on volumes vol1
        /// on sysA and vol2 on sysB and the second on vol3 on sysC, give "Remote Backup-1
        /// RemoteVolumes: vol1(sysA) ;vol2(sysB) ", a newline, then "Remote Backup-2 RemoteVolumes:
        /// vol3(sysC) ".
        /// </summary>
        public string Remote_Backup_Details
        {
            get
            {
                if (bkInfo.bRemoteBackup)
                {
                    string strBuffer = "";
                    // nRemoteBackup bounds this loop and nVolumes bounds the inner one, so
                    // pRemoteBackups and each pRemoteVolList must hold at least that many entries.
                    for (int i = 0; i < bkInfo.nRemoteBackup; i++)
                    {
                        strBuffer = strBuffer + "Remote Backup-" + (i + 1).ToString() + " RemoteVolumes: ";
                        int nNoOfVol;
                        for (nNoOfVol = 0; nNoOfVol < bkInfo.pRemoteBackups[i].nVolumes; nNoOfVol++)
                        {
                            strBuffer = strBuffer +
                                bkInfo.pRemoteBackups[i].pRemoteVolList[nNoOfVol].wszStorageVolumeName +
                                "(" +
                                bkInfo.pRemoteBackups[i].pRemoteVolList[nNoOfVol].wszStorageSystemName +
                                ") ";
                            // The semicolon goes only between volumes and the newline only between
                            // backups, so neither trails the last item.
                            if ((nNoOfVol + 1) != bkInfo.pRemoteBackups[i].nVolumes)
                                strBuffer += ";";
                        }
                        if ((i + 1) != bkInfo.nRemoteBackup)
                            strBuffer += Environment.NewLine;
                    }
                    return strBuffer;
                }
                // When there is no remote backup, the result is an empty string, not null.
                return string.Empty;
            }
        }

    }

    /// <summary>
    /// Detailed view used when Details is set. Besides the short view's data, it adds backup time,
    /// local and archived status, management group, SnapInfo path, verification results and
    /// recovery point backups, each read by localized key from the backup node's string list when
    /// the property is read.
    /// </summary>
    public class SMEBackupInfoDetail
    {
        private SMUIBaseLib.SMNode sg;
        private SMUIBaseLib.SMNode bk;
        private SmeSnapshotDirInfo bkInfo;
        private SmeStorageGroupSnapshotDirInfo sgInfo;
        private string strRetentionType;

        public SmeSnapshotDirInfo getBkInfo()
        {
            return bkInfo;
        }

        public SMEBackupInfoDetail(SMUIBaseLib.SMNode nodeSG, SMUIBaseLib.SMNode nodeBk)
        {
            sg = nodeSG;
            bk = nodeBk;
            sgInfo = nodeSG.m_Data["SG_DATA"] as SmeStorageGroupSnapshotDirInfo;
            // Same eager reads as SMEBackupInfo: both nodes must be non-null, and a wrongly typed
            // SG_DATA or SS_DATA value leaves the matching record null.
            bkInfo = nodeBk.m_Data["SS_DATA"] as SmeSnapshotDirInfo;
            strRetentionType = bk.m_lstList[SMEStrings.StringTable.GetString("SMEPSSNAPIN_BACKUPMANAGEME_284")];
        }

        public string GetRetentionType()
        {
            return strRetentionType;
        }

        public string Backup
        {
            get { return bkInfo.strSnapShotName; }
        }

        public string ExchangeServer
        {
            get 
            {
                string strES;
                bool bES = bk.m_lstList.TryGetValue(SMEStrings.StringTable.GetString("SMEPSSNAPIN_EXCHANGESERVER_941"), out strES);
                if (bES == true)
                    return strES;
                else
                    return null;

            }
        }

        public string BackupTime
        {
            get
            {
                // This getter and the plain lookups below use the indexer directly, with no
                // fallback, unlike ExchangeServer and ArchivedBackupRetentionType.
                string strBT = bk.m_lstList[SMEStrings.StringTable.GetString("SMEPSSNAPIN_BACKUPDATEANDT_940")];
                return strBT;
            }
        }

        public string StorageGroup
        {
            get { return sgInfo.strSG; }
        }

        public string LocalBackup
        {
            get
            {
                string strBT = bk.m_lstList[SMEStrings.StringTable.GetString("SMEPSSNAPIN_LOCALBACKUP_604")];
                return strBT;
            }
        }

        public string ArchivedBackup
        {
            get
            {
                string strBT = bk.m_lstList[SMEStrings.StringTable.GetString("SMEPSSNAPIN_ARCHIVEDBACKUP_277")];
                return strBT;
            }
        }

        public string BackupManagementGroup
        {
            get
            {
                string strBT = bk.m_lstList[SMEStrings.StringTable.GetString("SMEPSSNAPIN_BACKUPMANAGEME_284")];
                return strBT;
            }
        }

        public string ArchivedBackupRetentionType
        {
            get
            {
                // Any exception thrown by this lookup is swallowed and reported as null.
                try
                {
                    string strBT = bk.m_lstList[SMEStrings.StringTable.GetString("SMEPSSNAPIN_REMOTERETENTION_985")];
                    return strBT;
                }
                catch (Exception) { return null; }
            }
        }
        public string SnapInfoPath
        {
            get
            {
                string strBT = bk.m_lstList[SMEStrings.StringTable.GetString("SMEPSSNAPIN_SNAPINFOPATH_942")];
                return strBT;
            }
        }

        public string DatabaseVerification
        {
            get
            {
                string strBT = bk.m_lstList[SMEStrings.StringTable.GetString("SMEPSSNAPIN_DATABASEVERIFI_943")];
                return strBT;
            }
        }

        public string LogVerification
        {
            get 
            {
                string strBT = bk.m_lstList[SMEStrings.StringTable.GetString("SMEPSSNAPIN_LOGVERIFICATIO_944")];
                return strBT;
            }
        }

        public string ArchivedBackupDatabaseVerification
        {
            get
            {
                // The archived verification text is looked up only when a remote backup exists;
                // otherwise the result is an empty string.
                if(bkInfo.bRemoteBackup==true)
                {
                    return bk.m_lstList[SMEStrings.StringTable.GetString("SMEPSSNAPIN_ARCHIVEDBACKUP_278")];
                }
                return string.Empty;
            }
        }
        public List<string> RecoveryPointBackups
        {
            get
            {
                object objRPB;
                // Reads the FRP_BACKUP entry, not the FRP_DATA entry that RecoveryPoints reads. A
                // missing or wrongly typed value gives null.
                bool bRPB = bk.m_Data.TryGetValue("FRP_BACKUP", out objRPB);
                if (bRPB == true)
                    return objRPB as List<string>;
                return null;
            }
        }
        public List<string> RecoveryPoints
        {
            get 
            {
                object objRP;
                bool bRP = bk.m_Data.TryGetValue("FRP_DATA", out objRP);
                if (bRP == true)
                    return objRP as List<string>;
                return null;
            }
        }

        /// <summary>
        /// Builds the same text as SMEBackupInfo.Remote_Backup_Details, with the same separator
        /// rules and the same empty-string result when there is no remote backup.
        /// </summary>
        public string Remote_Backup_Details
        {
            get
            {
                if (bkInfo.bRemoteBackup)
                {
                    string strBuffer = "";
                    for (int i = 0; i < bkInfo.nRemoteBackup; i++)
                    {
                        strBuffer = strBuffer + "Remote Backup-" + (i + 1).ToString() + " RemoteVolumes: ";
                        int nNoOfVol;
                        for (nNoOfVol = 0; nNoOfVol < bkInfo.pRemoteBackups[i].nVolumes; nNoOfVol++)
                        {
                            strBuffer = strBuffer +
                                bkInfo.pRemoteBackups[i].pRemoteVolList[nNoOfVol].wszStorageVolumeName +
                                "(" +
                                bkInfo.pRemoteBackups[i].pRemoteVolList[nNoOfVol].wszStorageSystemName +
                            ") ";
                            if ((nNoOfVol + 1) != bkInfo.pRemoteBackups[i].nVolumes)
                                strBuffer += ";";
                        }
                        if ((i + 1) != bkInfo.nRemoteBackup)
                            strBuffer += Environment.NewLine;
                    }
                    return strBuffer;
                }

                return string.Empty;
            }
        }

    }
}
