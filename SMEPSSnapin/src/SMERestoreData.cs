/*
 * Holds, as public fields with defaults, the options a SnapManager cmdlet fills in before passing
 * them on. Nothing here checks the fields or ties them to each other, and each cmdlet reads only
 * the ones it needs. Fields that name a server start as the local host name, and string options
 * start empty rather than null. Throttle and the retention limits start at -1, below any real
 * count or pause.
 */
using System.Net;

using GaldaLor.SnapManager.SMEServices;
using System.Management.Automation;
using SMUIBaseLib;


namespace SMEPSSnapin
{
    /// <summary>
    /// Parameter bag shared by the cmdlets. SMEGetBackup reads only Server, Backup, RecoveryPoint
    /// and Details from it.
    /// </summary>
    public class SMERestoreData
    {
        /// <summary>
        /// The bool false converts implicitly to an unset SwitchParameter.
        /// </summary>
        public System.Management.Automation.SwitchParameter ClusterAware = false;
        public string[] m_strRemoteVolumes;
        public bool bRestoreRemoteBackup;
        public bool bNoAccessToRemoteBackup;
        public bool RehomeMailBox;
        public int RestoreLastBackup;
        public string[] VerifyOnDestVolumes;
        public bool OverrideVer;
        public bool KeepTemporary;
        public string StorageGroup = string.Empty;
        public string TargetStorageGroup = string.Empty;
        public string Backup = string.Empty;
        public bool Verify;
        public bool VerifyMetadata;
        /// <summary>
        /// Starts true, unlike the other verification flags, which start false.
        /// </summary>
        public bool VerOnSrcVolWhenNoDestVol = true;
        public string TempDirectory = string.Empty;
        /// <summary>
        /// The host name defaults call Dns.GetHostName each time an instance is created.
        /// </summary>
        public string DestinationServer = Dns.GetHostName();
        public string BkUpServer = Dns.GetHostName();
        public string SnapInfoDirectory = string.Empty;
        public string strTemp = string.Empty;
        public bool AutoMount = true;
        public string[] Database;
        /// <summary>
        /// Starts equal to the tosamesg value below.
        /// </summary>
        public string Destination = "tosamesg";
        public bool SMBR;
        public bool RestoreFromArchive;
        public bool RestorefromServer;
        public bool TestRestore;
        public bool CheckLog;
        public bool ExhaustiveVerification;
        public bool PointInTime;
        public bool UpdateMirror;
        public bool VerDestVolume;
        public bool NoUTMRestore;
        public bool NoTruncateLogs;
        public bool UseMountPoint;
        public bool bInquireParameterValidation;
        public bool RecoveryPoint;
        public bool Details;
        public bool CancelBackup;
        public bool WaitForBackupComplete;
        /// <summary>
        /// These are the four values Destination may take. Because they are static, changing one
        /// changes it for every instance.
        /// </summary>
        public static string tosamesg = "tosamesg";
        public static string torsg = "torsg";
        public static string filerestore = "filerestore";
        public static string todiffsg = "todiffsg";
        public string Server = Dns.GetHostName();
        /// <summary>
        /// SMEGetBackup keeps its own ManagementGroup field, so this Standard default does not
        /// apply there.
        /// </summary>
        public string ManagementGroup = SMEStrings.StringTable.GetString("SMEPSSNAPIN_STANDARD_819");
        public bool CCRActiveNode = true;
        /// <summary>
        /// Starts at -1, as do the four retention limits below.
        /// </summary>
        public int Throttle = -1;
        public string VerificationServer = string.Empty;
        public string MountPointDir = string.Empty;
        public int RetainBackups = -1;
        public int RetainDays = -1;
        public int RetainUtmBackups = -1;
        public int RetainUtmDays = -1;
        public string RunCommand = string.Empty;
        public string CommandServer = string.Empty;
        public string CmdArguments = string.Empty;
        /// <summary>
        /// Starts at 1, so one backup is the default count.
        /// </summary>
        public int VerifyBackups = 1;
        public string RecoveryPointTime = string.Empty;
    }
}
