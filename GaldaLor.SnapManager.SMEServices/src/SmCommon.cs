/*
 * Defines the shared settings tree that the service saves as XML and sends through data-contract
 * serialization. SmwCommonConfigure is the root, and SmeConfigure places it under COMMON_SETTINGS.
 * Notification, verification and backup each split into a nested object, and verification and
 * backup each split again into client-side and server-side parts. The types hold only public
 * fields and no logic. Each field's XmlElement name is the tag used in the XML, and its DataMember
 * attribute adds it to the data contract.
 */
namespace GaldaLor.SnapManager.SMEServices
{
    using System;

    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    #region Configuration Settings
    /// <summary>
    /// Root of the common settings. No field has an initializer, so a new instance has every
    /// section null. A section also stays null when its element is missing from the XML being read,
    /// so readers must check each section before using it.
    /// </summary>
    [Serializable()]
    [DataContractAttribute()]
    public class SmwCommonConfigure
    {
        [DataMemberAttribute()]
        [XmlElement(ElementName = "NOTIFICATION")]
        public SmwNotifyInfo notifyInfo;
        [DataMemberAttribute()]
        [XmlElement(ElementName = "VERIFICATION")]
        public SmwVerifyInfo verifyInfo;
        [DataMemberAttribute()]
        [XmlElement(ElementName = "REPORT_DIRECTORY")]
        public string reportFolder;
        [DataMemberAttribute()]
        [XmlElement(ElementName = "MONITORING")]
        public SmwMonitorOption monitorSettings;
        [DataMemberAttribute()]
        [XmlElement(ElementName = "BACKUP")]
        public SmwBackupSettings backupSettings;
        /// <summary>
        /// The XML tag VERIFICATION_ON_DESTINATION is what gets stored, not the field name
        /// snapMirrorList. Renaming the field keeps existing files readable, but changing
        /// ElementName does not.
        /// </summary>
        [XmlElement(ElementName = "VERIFICATION_ON_DESTINATION")]
        [DataMemberAttribute()]
        public SmwVerificationOnDestination snapMirrorList;
        [DataMemberAttribute()]
        [XmlElement(ElementName = "SCHEDULE_JOBS")]
        public SmwScheduledJobList smScheduledJobList;
    }//SmwCommonConfigure

    #region Notification
    [Serializable()]
    [DataContractAttribute()]
    public class SmwNotifyInfo
    {
        [XmlElement(ElementName = "SEND_EMAIL_NOTIFICATION")]
        [DataMemberAttribute()]
        public SmwEmailNotifyInfo emailNotifyInfo;
        /// <summary>
        /// XmlIgnore keeps the server name out of the XML file in both directions, while DataMember
        /// still includes it in the data contract. After an XML load it is null until code sets it.
        /// </summary>
        [DataMemberAttribute()]
        [XmlIgnore]
        public string strServer;
        /// <summary>
        /// These Boolean flags are value types, so a missing element reads as false rather than
        /// null.
        /// </summary>
        [DataMemberAttribute()]
        [XmlElement(ElementName = "EMS_ENABLED")]
        public Boolean bEnableEMS;
        [XmlElement(ElementName = "ASUP_ENABLED")]
        [DataMemberAttribute()]
        public Boolean bEnableAsup;
        [DataMemberAttribute()]
        [XmlElement(ElementName = "ASUP_ON_FAIL")]
        public Boolean bEnableAsupOnFail;
    }//SmwNotifyInfo

    [Serializable()]
    [DataContractAttribute()]
    public class SmwEmailNotifyInfo
    {
        /// <summary>
        /// Email delivery settings. The strings default to null, and the four flags default to
        /// false when their elements are absent.
        /// </summary>
        [DataMemberAttribute()]
        [XmlElement(ElementName = "SMTP_SERVER")]
        public string strSmtpServer;
        [XmlElement(ElementName = "FROM")]
        [DataMemberAttribute()]
        public string strFrom;
        [DataMemberAttribute()]
        [XmlElement(ElementName = "TO")]
        public string strTo;
        [XmlElement(ElementName = "SUBJECT")]
        [DataMemberAttribute()]
        public string strSubject;
        [XmlElement(ElementName = "NOTIFY_AUTO")]
        [DataMemberAttribute()]
        public Boolean bNotifyAuto;
        [XmlElement(ElementName = "LONG_MSG")]
        [DataMemberAttribute()]
        public Boolean bLongMsg;
        [DataMemberAttribute()]
        [XmlElement(ElementName = "AS_ATTACHMENT")]
        public Boolean bAttachment;
        [XmlElement(ElementName = "SEND_ON_FAILURE")]
        [DataMemberAttribute()]
        public Boolean bFailedReport;

    }// SmwEmailNotifyInfo

    #endregion

    #region Verify
    [Serializable()]
    [DataContractAttribute()]
    public class SmwVerifyInfo
    {
        [DataMemberAttribute()]
        [XmlElement(ElementName = "VERIFICATION_CLIENT_SETTING")]
        public SmwVerifyInfoOnClient verifyInfoClient;
        [DataMemberAttribute()]
        [XmlElement(ElementName = "VERIFICATION_SERVER_SETTING")]
        public SmwVerifyInfoOnSrvr verifyInfoSrvr;
    }// SmwVerifyInfo

    [Serializable()]
    [DataContractAttribute()]
    public class SmwVerifyInfoOnClient
    {
        [XmlElement(ElementName = "VERIFICATION_SERVER")]
        [DataMemberAttribute()]
        public string strVerServer;
        /// <summary>
        /// Client-side view of the verification server. The login string sits beside the
        /// NT-authentication flag rather than replacing it.
        /// </summary>
        [XmlElement(ElementName = "VER_SERVER_NTAUTH")]
        [DataMemberAttribute()]
        public Boolean bNTAuth;
        [XmlElement(ElementName = "VERIFICATION_SERVER_LOGIN")]
        [DataMemberAttribute()]
        public string strMountServerLogin;
    }// SmwVerifyInfoOnClient

    [Serializable()]
    [DataContractAttribute()]
    public class SmwVerifyInfoOnSrvr
    {
        [DataMemberAttribute()]
        [XmlElement(ElementName = "AUTO_DRIVELETTER")]
        public Boolean bUseDrvLetterIfAvail;
        /// <summary>
        /// The double spacing in the declaration is harmless. The mount point directory is read
        /// from MP_DIR and is independent of the AUTO_DRIVELETTER flag above.
        /// </summary>
        [DataMemberAttribute()]
        [XmlElement(ElementName = "MP_DIR")]
        public string  strMountPointDir;


        [DataMemberAttribute()]
        [XmlElement(ElementName = "ESEUTIL_PATH")]
        public string strEseUtilPath;
        [XmlElement(ElementName = "THROTTLE")]
        [DataMemberAttribute()]
        public Boolean bEseUtilThrottlingEnabled;
        /// <summary>
        /// Stored as an unsigned 64-bit value under IO_PAUSE, beside the THROTTLE flag. Nothing in
        /// this type ties the value to the flag, so it is kept even when throttling is off.
        /// </summary>
        [XmlElement(ElementName = "IO_PAUSE")]
        [DataMemberAttribute()]
        public UInt64 uEseUtilThrottlingValue;


    }//SmwVerifyInfoOnSrvr
    #endregion

    #region Backup
    [Serializable()]
    [DataContractAttribute()]
    public class SmwBackupSettings
    {
        [DataMemberAttribute()]
        [XmlElement(ElementName = "BACKUP_CLIENT_SETTING")]
        public SmwBackupSettingsOnClient bkupSettingsClient;
        [DataMemberAttribute()]
        [XmlElement(ElementName = "BACKUP_SERVER_SETTING")]
        public SmwBackupSettingsOnSrvr bkupSettingsSrvr;
    }// SmwBackupSettings

    [Serializable()]
    [DataContractAttribute()]
    public class SmwBackupSettingsOnClient
    {
        [XmlElement(ElementName = "RUN_CMD_COMPUTER")]
        [DataMemberAttribute()]
        public string strRunCmdComputer;
        /// <summary>
        /// The field name and the XML tag NAMING_CONVENTION differ, and only the tag matters for
        /// compatibility with saved files.
        /// </summary>
        [XmlElement(ElementName = "NAMING_CONVENTION")]
        [DataMemberAttribute()]
        public UInt64 uUseRecent;
        /// <summary>
        /// First of three retention groups in this class. Each group has a count (UInt64), an age
        /// in days (float) and an option selector (UInt64). The _Utm and _RemCopyBackup groups
        /// repeat the same pattern under their own tags.
        /// </summary>
        [XmlElement(ElementName = "BACKUP_SET_TO_KEEP")]
        [DataMemberAttribute()]
        public UInt64 uKeepLastNSnapshot;
        /// <summary>
        /// Because the type is float, fractional day counts such as 0.5 round-trip through XML.
        /// </summary>
        [DataMemberAttribute()]
        [XmlElement(ElementName = "BACKUP_SET_TO_KEEP_IN_DAYS")]
        public float fKeepLastNSnapshotOlder;
        [XmlElement(ElementName = "DELETE_BACKUPS_OPTION")]
        [DataMemberAttribute()]
        public UInt64 uKeepLastNSnapshotOpt;


        /// <summary>
        /// _Utm retention group. It mirrors the three fields above but is stored under separate
        /// tags, so changing one group never affects the other.
        /// </summary>
        [XmlElement(ElementName = "BACKUP_SET_TO_KEEP_UTM")]
        [DataMemberAttribute()]
        public UInt64 uKeepLastNSnapshotUtm;
        [XmlElement(ElementName = "BACKUP_SET_TO_KEEP_IN_DAYS_UTM")]
        [DataMemberAttribute()]
        public float fKeepLastNSnapshotOlderDayUtm;
        [DataMemberAttribute()]
        [XmlElement(ElementName = "DELETE_BACKUPS_OPTION_UTM")]
        public UInt64 uKeepLastNSnapshotOptUtm;



        /// <summary>
        /// Count of backup sets to verify. As an unsigned value it cannot be negative, and a
        /// missing element reads as 0.
        /// </summary>
        [XmlElement(ElementName = "BACKUP_SET_TO_VERIFY")]
        [DataMemberAttribute()]
        public UInt64 uVerifyLastNSnapshot;

        //For remote copy back up
        [DataMemberAttribute()]
        [XmlElement(ElementName = "DELETE_BACKUPS_OPTION_REMCOPYBACKUP")]
        public UInt64 uKeepLastNSnapshotOpt_RemCopyBackup;
        /// <summary>
        /// Count for the remote copy group. The option field for this group is declared just above,
        /// before the count, unlike the other two groups.
        /// </summary>
        [DataMemberAttribute()]
        [XmlElement(ElementName = "BACKUP_SET_TO_KEEP_REMCOPYBACKUP")]
        public UInt64 uKeepLastNSnapshot_RemCopyBackup;
        [DataMemberAttribute()]
        [XmlElement(ElementName = "BACKUP_SET_TO_KEEP_IN_DAYS_REMCOPYBACKUP")]
        public float fKeepLastNSnapshotOlder_RemCopyBackup;
        /// <summary>
        /// All remote-copy hosts are held in one string. Any splitting into separate hosts happens
        /// outside this type.
        /// </summary>
        [XmlElement(ElementName = "HOSTS_REMCOPYBACKUP")]
        [DataMemberAttribute()]
        public string strHosts_RemCopyBackup;
        [XmlElement(ElementName = "REQUEST_REMCOPYBACKUP")]
        [DataMemberAttribute()]
        public UInt64 uRequest_RemCopyBackup;
    }// SmwBackupSettingsOnClient

    [Serializable()]
    [DataContractAttribute()]
    public class SmwBackupSettingsOnSrvr
    {
        /// <summary>
        /// The command path and its arguments are stored under separate tags, so the arguments
        /// string can change without touching the path.
        /// </summary>
        [DataMemberAttribute()]
        [XmlElement(ElementName = "RUN_CMD_PATH")]
        public string strRunCmdPath;
        [DataMemberAttribute()]
        [XmlElement(ElementName = "RUN_CMD_ARGUMENT")]
        public string strRunCmdArgs;
    }// SmwBackupSettingsOnSrvr
    #endregion

    #endregion
    
    
}//GaldaLor.SnapManager.SMEServices
