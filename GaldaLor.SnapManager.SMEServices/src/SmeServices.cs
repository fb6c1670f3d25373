/*
 * Holds the serializable data shapes the service passes around: notification settings, mirrored
 * and cloned volume layouts, Exchange storage layout under the SMECONFIG XML root, recovery
 * points, datasets and policies, deferred verification options, and exclusive backup records. Two
 * static helpers turn mirror and clone state enums into localized text through StringTable.
 * SmTrace is a process-wide logger whose single instance is created by GetInstance. Until that
 * call, static Trace calls write nothing. Each traced line reopens the log file, appends a
 * timestamped entry and closes it again under a lock.
 */
namespace GaldaLor.SnapManager.SMEServices
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    using SMFW;
    using System.Reflection;
    using System.Configuration;
    using SMEStrings;
    using System.Xml.Serialization;
    using System.Runtime.Serialization;

    using System.ServiceModel;

    /// <summary>
    /// structure for notification message
    /// </summary> 
    [ Serializable ]
    public class SmeNotifyMessage
    {
        // Member variables
        public string   strText = null;
        /// <summary>
        /// Unsigned result code carried with the message text. It defaults to 0 and the text
        /// defaults to null.
        /// </summary>
        public uint     hrResult = 0;
    }  // SmeNotifyMessage

    /// <summary>
    /// structure for notification information 
    /// </summary> 
    [ Serializable ]
    public class SmeNotifyInfo
    {
        /// <summary>
        /// Flat notification record. It repeats the field names of SmwEmailNotifyInfo and
        /// SmwNotifyInfo in one object and adds the verify server name and a DAG flag.
        /// </summary>
        public string   strSmtpServer   = null;
        public string   strFrom = null;
        public string   strTo   = null;
        public string   strSubject  = null;
        public bool     bNotifyAuto;
        public bool     bLongMsg;
        public bool     bAttachment;
        public bool     bFailedReport;
        public string   strServer   = null;
        public bool     bEnableEMS;
        public bool     bEnableAsup;
        public bool     bEnableAsupOnFail;
        public string   strVerifyServer = null;

        /// <summary>
        /// Explicitly false unless a caller sets it. The other bools here default to false as well.
        /// </summary>
        public bool bDAG = false;
    } // SmeNotifyInfo


    /// <summary>
    /// structure for source and destination volume
    /// </summary> 
    [Serializable]
    public class SmeSrcDestVolume
    {
        public string strMountPoint;
        public string strSrcFiler;
        public string strSrcVolume;
        public string strDestFiler;
        public string strDestVolume;
        /// <summary>
        /// Mirror and clone states are stored as enums. EnumSnapMirrorStateHelperIfc and
        /// EnumFlexCloneStateHelperIfc below turn them into display text.
        /// </summary>
        public EnumSnapMirrorState eSnapMirrorState;
        public EnumFlexCloneState eFlexCloneState;
        public int cFlexCloneDestVolumeCount;
    } //SmeSrcDestVolume

    /// <summary>
    /// structure for source and destination volume list
    /// </summary> 
    [Serializable]
    public class SmeSrcDestVolumeList
    {
        /// <summary>
        /// The count is a separate field and is not derived from the array length, so producers set
        /// both.
        /// </summary>
        public int cCount;
        public SmeSrcDestVolume[] pListSrcDestVolumes;
    } //SmeSrcDestVolumeList
    
    [Serializable]
    public class SmeFilerVolumeName
    {
        public string strFilerName;
        public string strVolName;
        public EnumSnapMirrorState eSnapMirrorState;
        public EnumFlexCloneState eFlexCloneState;
    }
    
    
    [Serializable]
    public class SmeDatabase
    {
        public string strSGName;
        public string strDBName;
    }
    
    [Serializable]
    public class SmeLunDatabase
    { 
        public string strMPName;
        public int cDBCount;
        public SmeDatabase[] pListDB;
    } // SmeLunDatabase
    
    [Serializable]
    public class SmeLunDatabaseList
    {
        public int cLunCount;
        public SmeLunDatabase[] pListLunDB;
    }
    
    [Serializable]
    public class SmeSnapMirrorVolume
    {
        public SmeFilerVolumeName pSrcVolume;
        public int cLunDBCount;
        public SmeLunDatabase[] pListLunDB;
        /// <summary>
        /// Unsigned index kept beside cDestFilerVolCount and pListDestVolumes. Nothing in this type
        /// checks it against the array.
        /// </summary>
        public uint  nSelectedDestVolIndex; 
        public int cDestFilerVolCount;
        public SmeFilerVolumeName[] pListDestVolumes;
    }
    
    [Serializable]
    public class SmeSnapMirrorVolumeList
    {
        public int cSnapMirrorVolumeCount;
        public SmeSnapMirrorVolume[] pListSnapMirrorVolume;
    }
    
    
    [Serializable]
    public class SmeClusterNodes
    {
        public string strActiveNode;
        public int cNodeCount;
        /// <summary>
        /// Node names sit beside a separate count and the active node's name. Nothing here requires
        /// the active node to appear in the array.
        /// </summary>
        public string[] NodeName;
    }

    
    /// <summary>
    /// Structure for CCR Prime node highest log generation
    /// </summary> 
    [ Serializable ]
    public class SmeCCRPrimeNodeLogGen
    {
        /// <summary>
        /// A count and two arrays that are declared independently. Nothing in this type keeps their
        /// lengths equal.
        /// </summary>
        public int cSGCount;
        public UInt64[] ulHighestLogGen;
        public string[] strSGName;
    } // SmeCCRPrimeNodeLogGen


    /// <summary>
    /// Top-level configuration document written as the SMECONFIG element. It holds the server and
    /// host names, the Exchange storage layout and the shared SmwCommonConfigure settings.
    /// </summary>
    [Serializable()]
    [XmlRoot("SMECONFIG")]
    [DataContractFormat()]
    public class SmeConfigure
    {
        [XmlElement(ElementName = "SERVER_NAME")]
        [DataMemberAttribute()]
        public string serverName = null;
        [XmlElement(ElementName = "HOST_NAME")]
        [DataMemberAttribute()]
        public string hostName = null;
        [DataMemberAttribute()]
        [XmlElement(ElementName = "STORAGE_LAYOUT")]
        public SmeStorageLayout exchInfo = null;
        [XmlElement(ElementName = "COMMON_SETTINGS")]
        [DataMemberAttribute()]
        public SmwCommonConfigure commonConfig = null;
    }
    
    /// <summary>
    /// The two ArrayLists are untyped. XmlArrayItem tells XmlSerializer which element types to
    /// expect, and KnownType does the same for data-contract serialization, so these lists are
    /// meant to hold only SmeSmtpService and SmeStorageGroup items.
    /// </summary>
    [Serializable()]
    [KnownType(typeof(SmeSmtpService))]
    [KnownType(typeof(SmeStorageGroup))]
    [DataContractAttribute()]
    public class SmeStorageLayout
    {
        [DataMemberAttribute()]
        [XmlElement(ElementName = "MTA_SYSTEM_FILES")]
        public SmeMTASystemFiles mtaSysFiles;
        /// <summary>
        /// Serialized as an SMTP_SYSTEM_FILES_VS wrapper containing one SMTP_SVC_PATH element per
        /// SmeSmtpService.
        /// </summary>
        [DataMemberAttribute()]
        [XmlArrayItem(Type = typeof(SmeSmtpService), ElementName = "SMTP_SVC_PATH")]
        [XmlArray("SMTP_SYSTEM_FILES_VS")]
        public ArrayList smtpSysFileVS;
        [XmlElement(ElementName = "ADD_MSISIC_DEPENDENCY")]
        [DataMemberAttribute()]
        public bool bAddiSCSI;
        /// <summary>
        /// Serialized as STORAGE_GROUPS with one STORAGE_GROUP child per entry. Each entry carries
        /// its own DATABASES list.
        /// </summary>
        [XmlArrayItem(Type = typeof(SmeStorageGroup), ElementName = "STORAGE_GROUP")]
        [DataMemberAttribute()]
        [XmlArray("STORAGE_GROUPS")]
        public ArrayList rgSG;
    } //SmeStorageLayout
    
    
    #region MailBox Role specific
    [Serializable()]
    [DataContractAttribute()]
    public class SmeMTASystemFiles
    {
        [XmlElement(ElementName = "MTA_DB_DIR")]
        [DataMemberAttribute()]
        public string strNewMtaDbDir = null;
        [DataMemberAttribute()]
        [XmlElement(ElementName = "MTA_RUN_DIR")]
        public string strNewMtaRunDir = null;
        
    } //SmeMTASystemFiles
    
    [Serializable()]
    [DataContractAttribute()]
    public class SmeSmtpService
    {          
        [XmlElement(ElementName = "SMTP_DISK")]
        [DataMemberAttribute()]
        public string strNewSmtpDisk = null;
    } // SmeSmtpService
    #endregion
    
    #region Common Exchange Server
    /// <summary>
    /// One storage group's new paths and policy names. Its databases are nested in an untyped
    /// ArrayList mapped to DATABASE elements.
    /// </summary>
    [Serializable()]
    [KnownType(typeof(SmeExchDatabase))]
    [DataContractAttribute()]
    public class SmeStorageGroup
    {
        [XmlElement(ElementName = "SG_NAME")]
        [DataMemberAttribute()]
        public string strSGName = null;
        [XmlElement(ElementName = "SG_SYS_PATH")]
        [DataMemberAttribute()]
        public string strSGNewSysPath = null;
        [DataMemberAttribute()]
        [XmlElement(ElementName = "SG_LOG_PATH")]
        public string strNewLOG = null;
        [XmlElement(ElementName = "SG_SNAPINFO_PATH")]
        [DataMemberAttribute()]
        public string strSGNewSnapInfo = null;
        [DataMemberAttribute()]
        [XmlElement(ElementName = "SG_DATASET_POLICY")]
        public string strDataSetPolicy = null;
        [XmlElement(ElementName = "SG_FRP_DATASET_POLICY")]
        [DataMemberAttribute()]
        public string strFRPDataSetPolicy = null;
        /// <summary>
        /// Holds SmeExchDatabase items. KnownType on the class and XmlArrayItem here both name that
        /// type for the two serializers.
        /// </summary>
        [XmlArrayItem(Type = typeof(SmeExchDatabase), ElementName = "DATABASE")]
        [XmlArray("DATABASES")]
        [DataMemberAttribute()]
        public ArrayList rgDatabase;
    }
    
    [Serializable()]
    [DataContractAttribute()]
    public class SmeExchDatabase
    {
        [XmlElement(ElementName = "DB_NAME")]
        [DataMemberAttribute()]
        public string strDatabaseDisplayName = null;
        [XmlElement(ElementName = "EDB_PATH")]
        [DataMemberAttribute()]
        public string strNewEDB = null;
        [DataMemberAttribute()]
        [XmlElement(ElementName = "STM_PATH")]
        public string strNewSTM = null;
    }
    #endregion

    /// <summary>
    /// structure for log recovery points information
    /// </summary>
    [Serializable]
    public class SmeLogRecoveryPointInfo
    {        
        /// <summary>
        /// Times and the log file name are kept as strings, so any parsing or formatting happens
        /// wherever they are produced or read.
        /// </summary>
        [DataMemberAttribute()]
        public string   strBackupTime   = null;
        [DataMemberAttribute()]
        public string   strLogFile      = null;
        [DataMemberAttribute()]
        public string   strCreateTime   = null;
        [DataMemberAttribute()]
        public string   strModifiedTime = null;
    }
    
    /// <summary>
    /// structure for the information of FRP logs
    /// </summary>
    [Serializable]
    public class SmeFRPLogInfo
    {        
        /// <summary>
        /// Log count kept apart from the array; it is not computed from rgLogInfo.
        /// </summary>
        [DataMemberAttribute()]
        public int                      cLogs;
        [DataMemberAttribute()]
        public SmeLogRecoveryPointInfo[] rgLogInfo;
    } // SmeFRPLogInfo
    
    /// <summary>
    /// structure for StorageGroup Recovery Points
    /// </summary>
    [ Serializable ]
    public class SmeSGRecoveryPoint
    {
        public string                       strSGName       = null;
        public string                       strBeginTime    = null;
        public string                       strEndTime      = null;
        /// <summary>
        /// No initializer, so the dictionary is null until a caller assigns it.
        /// </summary>
        public Dictionary<string, string>   dictRPLogInfo;
    } // SmeSGRecoveryPoint
    
    
    #region SME Dataset
    /// <summary>
    /// Root of the dataset XML. The nesting runs SME_DataSet, then DataSetCollection, then a
    /// DataSets element per server, then a DataSets list of DataSet entries.
    /// </summary>
    [Serializable]
    [XmlRoot("SME_DataSet")]
    public class SmeDataSetCollection
    {
        [XmlArrayItem(Type = typeof(SmeDataSets), ElementName = "DataSets")]
        [XmlArray("DataSetCollection")]
        public ArrayList rgDataSets = null;
    }
       
    [Serializable]
    public class SmeDataSets
    {
        [XmlElement(ElementName = "Exchange_Name")]
        public string ServerName = null;
        
        [XmlArray("DataSets")]
        [XmlArrayItem(Type = typeof(SmeDataSet), ElementName = "DataSet")]
        public ArrayList rgDataSet = null;
    }
    
    [Serializable]
    public class SmeDataSet
    {        
        [XmlElement(ElementName = "DataSet_Name")]
        public string DataSetName = null;
        /// <summary>
        /// Has no XmlElement attribute, so XmlSerializer uses the field name bFRPOnly as its tag.
        /// </summary>
        public bool   bFRPOnly;

        /// <summary>
        /// The storage group names are plain strings written as StorageGroup_Name items inside an
        /// array element that is also called DataSet, one level below the DataSet entry element.
        /// </summary>
        [XmlArray("DataSet")]
        [XmlArrayItem(Type = typeof(string), ElementName = "StorageGroup_Name")]
        public ArrayList rgSGs;        
    } // SmeDataSet
    #endregion
    
    #region SME DataSet Policy
    /// <summary>
    /// structure for policy manager
    /// </summary>
    [Serializable]
    public class SmeDataSetPolicy
    {
        public string strPolicyName;
        public string strPolicyDescription;
        /// <summary>
        /// Retention durations are unsigned and default to 0. They are declared in the order
        /// hourly, daily, monthly, weekly.
        /// </summary>
        public uint   iHourlyRetentionDuration;
        public uint   iDailyRetentionDuration;
        public uint   iMonthlyRetentionDuration;
        public uint   iWeeklyRetentionDuration;        
    } // SmeDataSetPolicy
    
    
    [Serializable]
    public class SmeDataSetPolicyList
    {
        public uint   nPolicyCount;        
        public SmeDataSetPolicy[] rgPolicy;
    } // SmeDataSetPolicyList
    #endregion
    
    /// <summary>
    /// Structure for Verify Options
    /// </summary>    
    [Serializable]
    public class SmeDeferVerifyIn
    {
        public string       strServer = null;
        public string       strRemotePC;           // When backup on client machine
        public string[]     strSGNames = null;
        public string[]     strDataSets = null;
        public uint         ulCount;        
        public string       strRptTimeStamp;        
        public bool         bEseutil;        
        /// <summary>
        /// Retention level for this run. Remote backups have their own level in nRemoteRetentLevel.
        /// </summary>
        public EnumRetentionType nRetentLevel;
        public bool         bUpdateMirror;
        public bool         bRunVerifOnDest;        
        public bool         bVerifyOnSrcVolWhenNoDestVol;
        public bool         bVerifyLog;
        public bool         bRunCmd;
        public string       strMountPointDir = null;
        public bool         bUseDrvLetterIfAvail;
        /// <summary>
        /// IO pause as a 32-bit unsigned value, while the stored setting IO_PAUSE is 64-bit.
        /// </summary>
        public uint         dwIOPause;
        public bool         bVerifyOnRemoteBackup;        
        public bool         bRemoteBackupFirst;
        public EnumRemoteRetentionType nRemoteRetentLevel;

        /// <summary>
        /// The DAG-related options are initialized so that a new request defaults to no DAG and no
        /// active-only or passive-only filter. nBackOnActivationPreference starts at -1 and
        /// strBackupTargetServer starts as null.
        /// </summary>
        public bool bDAG = false;
        public bool bActiveDBOnly = false;
        public bool bPassiveDBOnly = false;
        public int nBackOnActivationPreference = -1;
        public string strBackupTargetServer = null;
    } // SmeDeferVerifyIn
    
    
    #region Monitoring Service
    [ Serializable ]
    public class SmeMonitorOption
    {
        public string   strRptOClock;
        /// <summary>
        /// Reporting schedule. The time of day is kept as a string and the interval as a whole
        /// number of hours.
        /// </summary>
        public int      nIntervalHours;
        public bool		bRptBackup;
        public bool		bRptVerify;
    } // SmeMonitorOption
    #endregion


    #region Exclusive Backup
    [Serializable()]
    public class SmeExclusiveBackupListOfOneBackup
    {
        /// <summary>
        /// One storage group's exclusive-backup record, with the last point-in-time restored backup
        /// stored as a string.
        /// </summary>
        [XmlElement(ElementName = "STORAGE_GROUP")]
        public string strSGName;
        [XmlElement(ElementName = "LAST_PIT_RESTORED_BACKUP")]
        public string strPITRestoredBackup;
        /// <summary>
        /// XmlElement on a List makes each item a repeated EXCLUSIVE_BACKUP element directly under
        /// the parent, with no wrapper element.
        /// </summary>
        [XmlElement(ElementName = "EXCLUSIVE_BACKUP")]
        public List<SmeBackupList> backupList;
    }

    [Serializable()]
    public class SmeBackupList
    {
        [XmlElement(ElementName = "BACKUP_NAME")]
        public string strBackup;
        [XmlElement(ElementName = "BACKUP_TYPE")]
        public string strBackupType;
        [XmlElement(ElementName = "STARTING_EXCLUSIVE_LOG")]
        public string strLogFile;
    }

    /// <summary>
    /// Carries only the LAST_PIT_RESTORED_BACKUP value, using the same tag as the field in
    /// SmeExclusiveBackupListOfOneBackup.
    /// </summary>
    [Serializable()]
    public class SmeLastPITRestoredBackup
    {
        [XmlElement(ElementName = "LAST_PIT_RESTORED_BACKUP")]
        public string strLastPITRestoredBackup;
    }
    #endregion

    public static class EnumSnapMirrorStateHelperIfc
    {
        /// <summary>
        /// Looks up a localized description for a mirror state. UNKNOWN and any value not listed
        /// share the unknown-status key, so an unexpected enum value yields the same text as
        /// UNKNOWN instead of throwing.
        /// </summary>
        public static string GetDescription(EnumSnapMirrorState snapMirrorState)
        {
            switch (snapMirrorState)
            {
                case EnumSnapMirrorState.SNAPMIRRORSTATE_BROKEN_OFF:
                    return StringTable.GetString("SMEUISNAPIN_BROKENOFF_4093");
                case EnumSnapMirrorState.SNAPMIRRORSTATE_QUIESCED:
                    return StringTable.GetString("SMEUISNAPIN_QUIESCED_4080");
                case EnumSnapMirrorState.SNAPMIRRORSTATE_SNAPMIRRORED:
                    return StringTable.GetString("SMEUISNAPIN_SNAPMIRRORED_4091");
                case EnumSnapMirrorState.SNAPMIRRORSTATE_SOURCE:
                    return StringTable.GetString("SMEUISNAPIN_SOURCE_4092");
                case EnumSnapMirrorState.SNAPMIRRORSTATE_UNINITIALIZED:
                    return StringTable.GetString("SMEUISNAPIN_UNINITIALIZED_4086");
                case EnumSnapMirrorState.SNAPMIRRORSTATE_UNKNOWN:
                    return StringTable.GetString("SMEUISNAPIN_UNKNOWNSTATUS_4087");
                default:
                    return StringTable.GetString("SMEUISNAPIN_UNKNOWNSTATUS_4087");
            }
        }
    }
  
    public static class EnumFlexCloneStateHelperIfc
    {
           /// <summary>
           /// Looks up a localized description for a clone state. Any value other than the five
           /// listed, including values added to the enum later, falls to the FLEXCLONEUNKNOWN
           /// string.
           /// </summary>
           public static string GetDescription(EnumFlexCloneState flexCloneState)
           {
               switch (flexCloneState)
               {
                   case EnumFlexCloneState.FLEXCLONESTATE_SUCCESS:
                       return StringTable.GetString("SMEUISNAPIN_FLEXCLONESUCCESS_4094");
                   case EnumFlexCloneState.FLEXCLONESTATE_NO_LICENSE:
                       return StringTable.GetString("SMEUISNAPIN_FLEXCLONENOLIC_4095");
                   case EnumFlexCloneState.FLEXCLONESTATE_INVALID_ROOT_VOL:
                       return StringTable.GetString("SMEUISNAPIN_FLEXCLONEINVALID_4096");
                   case EnumFlexCloneState.FLEXCLONESTATE_FILER_VERSION:
                       return StringTable.GetString("SMEUISNAPIN_FLEXCLONEFILERVE_4097");
                   case EnumFlexCloneState.FLEXCLONESTATE_AGGR_NO_SPACE:
                       return StringTable.GetString("SMEUISNAPIN_FLEXCLONEAGGRNOS_4098");
                   default:
                       return StringTable.GetString("SMEUISNAPIN_FLEXCLONEUNKNOWN_4099");
               }
           }
    }
    
    #region  Archive File Setting Service
    [ Serializable ]
    public class SmeArchiveReport
    {
        public string strReportPath;
        public long   freqInterval;
        public enumArchiveReportType RptType;
        public Int32  cwRptDaysRetents;
        public Int32  cwRptNumRetents;

    } // SmeArchiveReport
    #endregion


    #region Trace
    /// <summary>
    /// Process-wide trace writer. The level and path are static and filled when the single instance
    /// is built. The instance owns the file name and a lock that serializes writes.
    /// </summary>
    public class SmTrace
    {
        public const string _defaultLevel = "Off";
        public const string _defaultPath = "";

        private System.IO.StreamWriter Writer;
        private string fileName;
        private object writeLock = new object();

        /// <summary>
        /// Stays null until GetInstance runs. Until then Trace returns without writing.
        /// </summary>
        private static SmTrace uniqueInstance;

        public static string level;
        public static string path;

        /// <summary>
        /// Reads the level and path from application settings, then forms the file name by joining
        /// the path and the given name with plain string concatenation. No writer is opened here;
        /// WriteLine opens one for each message.
        /// </summary>
        private SmTrace(string sFileName)
        {
            level = GetLevel();
            path = GetPath();
            fileName = path + sFileName;
            this.Writer = null;
        }

        /// <summary>
        /// Only the first call creates the instance, so its sFileName wins. Later calls return the
        /// same object and ignore their argument.
        /// </summary>
        public static SmTrace GetInstance(string sFileName)
        {
            if (uniqueInstance == null)
            {
                uniqueInstance = new SmTrace(sFileName);
            }
            return uniqueInstance;
        }

        /// <summary>
        /// Reads SmTraceLevel. A missing or empty setting, or any exception while reading the
        /// configuration, gives "Off". The bare catch also handles exceptions that do not derive
        /// from Exception.
        /// </summary>
        public static string GetLevel()
        {
            try
            {
                string sLevel = ConfigurationManager.AppSettings["SmTraceLevel"];
                if (string.IsNullOrEmpty(sLevel))
                {
                    return _defaultLevel;
                }
                else
                {
                    return sLevel;
                }
            }
            catch (Exception)
            {
                return _defaultLevel;
            }
            catch
            {
                return _defaultLevel;
            }
        }

        /// <summary>
        /// Same pattern as GetLevel for SmTracePath. Missing, empty or failing reads give
        /// _defaultPath.
        /// </summary>
        public static string GetPath()
        {
            try
            {
                string sPath = ConfigurationManager.AppSettings["SmTracePath"];
                if (string.IsNullOrEmpty(sPath))
                {
                    return _defaultPath;
                }
                else
                {
                    return sPath;
                }
            }
            catch (Exception)
            {
                return _defaultPath;
            }
            catch
            {
                return _defaultPath;
            }
        }

        public static void Trace(string sMessage)
        {
            // The check compares strings ordinally and is case-sensitive. Only exactly "Off"
            // disables output, so "off" or any other value enables it.
            if (uniqueInstance != null && level != _defaultLevel)
            {
                uniqueInstance.WriteLine(sMessage);
            }
        }

        public static void TraceError(string func, int hr)
        {
            try
            {
                // Formats the code as hexadecimal without padding. For example, hr 255 gives
                // "0xFF" and hr -1 gives "0xFFFFFFFF". The trailing newline adds a blank line
                // after WriteLine's own line break.
                string sHRMsg = string.Format("0x{0:X}\n", hr);
                SmTrace.Trace(func + " Error: Return Code : " + sHRMsg);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Builds the message from a localized format string using the function name, the exception
        /// message and the stack trace. It returns -1 whatever the exception was.
        /// </summary>
        public static int TraceException(string func, Exception ex )
        {
            string sMessage = string.Format(StringTable.GetString("SMESERVICECONTRACTS_0EXCEPTION1STA_2"), 
                                            func, ex.Message, ex.StackTrace );
            SmTrace.Trace(sMessage);
            return -1;
        }


        private string FormatMessage(string szLogMessage)
        {
            string        szMessage;

            DateTime dt = DateTime.Now;
            // Timestamp comes from a localized format string, and then milliseconds are appended
            // padded to three digits. For example, 7 ms gives "<time>:007 : <message>".
            string szTime = dt.ToString( StringTable.GetString( "SMETIME_STYLE_1" ) );
            int nMilliseconds = dt.Millisecond;
            szMessage = szTime + ":" + nMilliseconds.ToString("000");

            szMessage += " : " + szLogMessage;
            return szMessage;
        }

        /// <summary>
        /// Flushes and closes the writer, then nulls it. A second call finds Writer null and does
        /// nothing.
        /// </summary>
        private void Close()
        {
            if (Writer != null)
            {
                Writer.Flush();
                Writer.Close();
                Writer = null;
            }
        }

        /// <summary>
        /// Stores the name and opens it for append, creating the file if it does not exist. The
        /// file is placed in the executing assembly's directory, joined with a backslash to
        /// szFileName.
        /// </summary>
        private void CreateStreamWriter( string szFileName )
        {
            fileName = szFileName;

            string szModule = Assembly.GetExecutingAssembly().Location;

            string szDir = System.IO.Path.GetDirectoryName(szModule);
            Writer = System.IO.File.AppendText(szDir + "\\" + szFileName );
        }

        /// <summary>
        /// Setting this changes the file used by the next WriteLine, because each write reopens the
        /// file from fileName.
        /// </summary>
        public string FileName
        {
            set
            {
                fileName = value;
            }
            get
            {
                return fileName;
            }
        }
        /// <summary>
        /// Under the lock, each message closes any open writer, reopens the file, writes one
        /// timestamped line and closes again, so the file is not held open between messages.
        /// Exceptions are swallowed after closing, so a tracing failure never reaches the caller.
        /// The finally block's Close then does nothing.
        /// </summary>
        private void WriteLine(string sMessage)
        {
            string szMessage;

            lock (writeLock)
            {
                try
                {
                    Close();
                    CreateStreamWriter(fileName);
                    szMessage = FormatMessage(sMessage);

                    Writer.WriteLine(szMessage);
                }
                catch (Exception)
                {
                    Close();
                }
                finally
                {
                    Close();
                }
            }
        }

    } //SMTrace

    #endregion
}//GaldaLor.SnapManager.SMEServices
