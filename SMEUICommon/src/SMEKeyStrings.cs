/*
 * Gathers the numeric and string values shared by client UI, server UI and service code: registry
 * key paths and value names, report folder names, task type and step IDs, localized progress
 * messages, tree node names, and snapshot file name parts. Almost every member is a public static
 * field set once during type initialization, and the localized ones read the string table at that
 * moment. SetBranding is the only logic. It reads this assembly's company attribute and, on a
 * match, calls the brand switch method below and the matching setters on SMConfig and SMRegHelper.
 * The switch rewrites SERVER_KEY and CLIENT_KEY, so code should read those fields only after
 * SetBranding has run.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Reflection;

using SMEStrings;

namespace SMEUICommon
{
/// <summary>
/// To Maintain a COMMON SET OF STRING SERVICE FUNCTIONS,
/// WHICH USE DIGGERENT REGISTRY DATA AND DIFFERENT PRESET SET OF STRING
/// </summary>
	public static class SMEKeyStrings
	{
		//PROGRESS
		public const uint PROGRESS_STEP_1 = 1;
		/// <summary>
		/// These are const, so their values are compiled into every assembly that references them,
		/// and a change here takes effect only after those assemblies are rebuilt. Values 100 and
		/// 150 sit well above the numbered steps 1 to 3.
		/// </summary>
		public const uint PROGRESS_STEP_1_MOUNT = 2;
		public const uint PROGRESS_STEP_1_ESEFILE = 3;
		public const uint PROGRESS_STEP_SPECIAL_TEXT = 100;
		public const uint PROGRESS_TYPE_TASK_STEP = 150;

		//ESEFILE STATUS
		public const int STATUS_ESEFILE_NONE = 0;
		/// <summary>
		/// Zero is the none state, so an int field left at its default reads as none rather than as
		/// OK or failed.
		/// </summary>
		public const int STATUS_ESEFILE_OK = 1;
		public const int STATUS_ESEFILE_FAIL = 2;

        //BRANDING STRING
		
		public static string GALDALOR = "ObdaLin, Inc.";

		/// <summary>
		/// SetBranding compares this text with the assembly company attribute after lowering both
		/// sides, so a company string that differs only in case still counts as a match.
		/// </summary>
		public static string IBM = "IBM Corporation";

		/// <summary>
		/// Starts true and is cleared only by the brand switch method below. Nothing in this class
		/// sets it back to true, so once cleared it stays false for the rest of the process unless
		/// outside code assigns it.
		/// </summary>
		public static bool GaldaLorBrand = true;

		/// <summary>
		/// Switches to the alternate branding when the company of this assembly matches it.
		/// </summary>
		/// <returns>Returns an empty string, or the error message if an error occurred and no message box was shown.
		/// </returns>
		public static string SetBranding(bool bMsg)
		{
			// Any exception in this block goes to the catch below. That includes an assembly
			// without a company attribute, where indexing element 0 of the empty array throws
			// IndexOutOfRangeException, and any failure inside the three setters.
			try
			{
				// GetExecutingAssembly returns the assembly that holds this class, not the calling
				// program's, so the brand follows this library's own company attribute. The object
				// array element is cast to AssemblyCompanyAttribute before Company is read.
				string company = ((System.Reflection.AssemblyCompanyAttribute)
				    System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(System.Reflection.AssemblyCompanyAttribute), false)[0]).Company;

				// ToLower uses the current culture on both sides, so a company text in all
				// capitals still matches. When there is no match, the fields keep their initial
				// values and GaldaLorBrand stays true.
				if (company.ToLower() == IBM.ToLower())
				{
					// The local switch runs first, so SERVER_KEY and CLIENT_KEY already hold the
					// new paths before the SMConfig and SMRegHelper setters are called.
					SetIBMBrand();
					SMConfig.SetIBMBrand();
					SMRegHelper.SetIBMBrand();
				}

				// The result is empty both after a switch and when nothing matched. Callers must
				// read GaldaLorBrand to learn which brand is active; the return value does not
				// tell them.
				return string.Empty;
			}
			catch(Exception e)
			{
				// The text is built in this order: two string table entries, the exception
				// message, a third table entry, then the stack trace.
				string errorMessageBody = SMEStrings.StringTable.GetString("SMEUICOMMON_ANERROROCCURRE_45")
									 + SMEStrings.StringTable.GetString("SMEUICOMMON_DETAILS_1")
									 + e.Message
									 + SMEStrings.StringTable.GetString("SMEUICOMMON_NSTACKTRACE_52")
									 + e.StackTrace;
				// With bMsg set, the user sees the text and the method returns empty, the same
				// value as on success. Without it, the caller receives the full text and decides
				// how to report it.
				if (bMsg)
				{
					string errorMessage = errorMessageBody;
                                            // MessageBox.Show blocks until the user closes the
                                            // box, so SetBranding does not return until then. The
                                            // box shows a warning icon and a single OK button, and
                                            // its caption is a string table entry.
                                            MessageBox.Show(errorMessage, SMEStrings.StringTable.GetString("SMEUICOMMON_SNAPMANAGERFOR_38"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return string.Empty;
				}
				else
					return errorMessageBody;
			}
		}

		/// <summary>
		/// Only SERVER_KEY, CLIENT_KEY and GaldaLorBrand change. COMPANY_KEY, GALDALOR and
		/// SMSERVICE_KEY keep their initial values after the switch.
		/// </summary>
		public static void SetIBMBrand()
		{
			// Same shape as the initial paths, a SOFTWARE subkey ending in Server or Client; only
			// the segment after SOFTWARE differs.
			SERVER_KEY = "SOFTWARE\\IBM\\SnapManager for Exchange\\Server";
			CLIENT_KEY = "SOFTWARE\\IBM\\SnapManager for Exchange\\Client";
			GaldaLorBrand = false;
		}

//CLIENT: Report Folder name
        public static string CLIENT_REPORT_FOLDER_FRP_BACKUP = "\\FRP Backup";
        /// <summary>
        /// These folder names start with a backslash, so appending one to a base path with no
        /// trailing separator gives a valid path: for example, C:\R plus \Backup gives C:\R\Backup.
        /// </summary>
        public static string CLIENT_REPORT_FOLDER_BACKUP = "\\Backup";
        public static string CLIENT_REPORT_FOLDER_RESTORE = "\\Restore";
        public static string CLIENT_REPORT_FOLDER_CONFIG = "\\Config";
        /// <summary>
        /// This entry and the next have no leading backslash, so joining them to a base path needs
        /// a separator added, for example through Path.Combine.
        /// </summary>
        public static string CLIENT_REPORT_FOLDER_DELSHOT = "Delete Snapshot";
        public static string CLIENT_REPORT_FOLDER_DELBKUP = "Delete Backup";
        public static string CLIENT_REPORT_FOLDER_RUNCMD = "\\Run Command";
        public static string CLIENT_REPORT_FOLDER_MISC = "\\Miscellaneous";
        public static string CLIENT_REPORT_FOLDER_DEBUG = "\\Debug";
        public static string CLIENT_REPORT_FOLDER_MONITOR = "\\Monitor";

//CLIENT: Misc
        public static string CLIENT_REPORT_EXT = ".txt";
        /// <summary>
        /// The tailer is a path-style suffix that starts with a backslash, while the display form
        /// is a space and parentheses for showing to users. The two are not interchangeable.
        /// </summary>
        public static string SGNAME_LCR_TAILER = "\\LCR";
        public static string SGNAME_LCR_DISPLAY = " (LCR)";

        public static int MAXVOLUME_HOST = 500;
        public static int MAXDISK_HOST = 500;

        /// <summary>
        /// 260 is the Win32 MAX_PATH limit, which counts the terminating null character.
        /// </summary>
        public static uint MAX_PATH = 260;

//TASK_CLASS
        public static uint TASK_TYPE_BACKUP = 1;
        /// <summary>
        /// Types 5 to 8 are ulong and the rest are uint. Comparing a uint value with one of the
        /// ulong fields widens it implicitly, while assigning a ulong field to a uint needs an
        /// explicit cast.
        /// </summary>
        public static uint TASK_TYPE_RESTORE = 2;
        public static uint TASK_TYPE_CONFIG = 3;
        public static uint TASK_TYPE_DELSHOT = 4;
        public static uint TASK_TYPE_DRFAILOVER = 11;
        public static uint TASK_TYPE_RESEED = 12;
        public static ulong TASK_TYPE_RUNCMD = 5;
        public static ulong TASK_TYPE_MISC = 6;
        public static ulong TASK_TYPE_VERIFY = 7;
        public static ulong TASK_TYPE_DEBUG = 8;
        /// <summary>
        /// Value 10 is not assigned to any task type field here.
        /// </summary>
        public static uint TASK_TYPE_BACKUP_FRP = 9;
        public static uint TASK_TYPE_MONITOR = 11;
        
/// <summary>       
/// NUMERIC CONSTANT:
/// (a) THESE CONSTANTS ARE USED FOR BOTH CLIENT AND SERVER UI 
/// (b) THESE CONSTANTS MUST BE THE SAME WITH SERVICE SIDE IF ANY COUNTERPART
/// </summary>        
        
		//DIR creation
		public static int SME_MAX_PATH =	360;	// Because we're going to encode the path, use a large value!

		//SMEVAR_LOGFILE_SIZE
		public static  ulong EXCH_LOGFILE_SIZE =			0x1400;
		/// <summary>
		/// 0x1400 is 5120 and 0x0400 is 1024, so the first value is five times the E12 value. The
		/// unit is not given in this class.
		/// </summary>
		public static  ulong EXCH_LOGFILE_SIZE_E12 =		0x0400;

		//SMEVAR_FREESPACE_INFO
		public static ulong FREESPACE_INFO_EXTRA = (256 << 2);

		// threshold of warn SIS backup
		public static int THRESHOLD_BACKUPWARN_LOGS	= 200;

/// <summary>       
/// COMMON STRING CONSTDANT: Both CLient and Server UI 
/// ( in I18nFactory, instead SMEStrings26 )
/// </summary>
		//For Eseutil performance: re-direct eseutil.exe result to a local file
		public static string SMECLI_ERR_TEMP_REPORT = "SMECli_ErrReport.txt";

		//Share name
		public static string SERVER_REPORT_FOLDER_SHARE		= "SMEReportFolder";
		/// <summary>
		/// These text fields are filled from the string table during type initialization. If that
		/// call throws, the first access to any static field or method of the class raises
		/// TypeInitializationException; const members are not affected.
		/// </summary>
		public static string SME311_SHARE_REMARK = SMEStrings.StringTable.GetString("SMEUICOMMON_CREATEDBYSNAP_117");
		public static string SME_SHARE_REMARK				= SMEStrings.StringTable.GetString("SMEUICOMMON_CREATEDBYSNAP_118");

		//Keep const as original, because we ever change it from server to device
		public static string SME_APP_NAME                   = SMEStrings.StringTable.GetString("SMEUICOMMON_SNAPMANAGERFOR_38");

        //REGISTRY KEY
		//Exchange MTARun directory
		public static string REG_MTADATA_KEY			= "SYSTEM\\CurrentControlSet\\Services\\MSExchangeMTA\\Parameters";
		/// <summary>
		/// Each *_KEY constant holds a subkey path, and the constants that follow it hold value
		/// names read under that subkey.
		/// </summary>
		public static string REG_MTADATA_PATH			= "MTA database path";
		public static string REG_MTARUN_DIR				= "MTA Run Directory";
		//SDC special registry for admin
		public static string REG_MSSEARCH_DB_PREFIX_KEY	= "SOFTWARE\\Microsoft\\Search\\1.0\\Databases\\ExchangeServer_";
		/// <summary>
		/// The prefix key ends with an underscore, so a full key name is the prefix with more text
		/// appended directly, with no separator added.
		/// </summary>
		public static string REG_MSSEARCH_DB_FILENAME_VALUE	= "FileName";
		public static string REG_MSSEARCH_DB_LOGPATH_VALUE	= "LogPath";
		public static string REG_MSSEARCH_KEY			= "SOFTWARE\\Microsoft\\Search\\1.0";
		/// <summary>
		/// Each *_VALUE constant here is a value name under the *_KEY constant just above it.
		/// </summary>
		public static string REG_MSSEARCH_INSTALLDIR_VALUE	= "InstallDirectory";
		public static string REG_MSSEARCH_INDEXER_KEY			= "SOFTWARE\\Microsoft\\Search\\1.0\\Indexer";
		public static string REG_MSSEARCH_IDXPROJPATH_VALUE	= "ProjectPath";	
		public static string REG_MSSEARCH_GATHER_KEY			= "SOFTWARE\\Microsoft\\Search\\1.0\\Gather";
		public static string REG_MSSEARCH_GATHERLOG_VALUE	= "StreamLogsDirectory";
        //CONFIGURABLE for Service only
		public static string SERVER_CONFIGURABLE_BACKUP_TIMEOUT = "BackupTimeout";
		public static string SERVER_CONFIGURABLE_VSS_OVERRIDE	= "OverrideVSS";
		public static string SERVER_CONFIGURABLE_RUNCMD_METHOD	= "UseSpawnMethod";
		public static string SERVER_CONFIGURABLE_RESTORE_IGNOREGEN	= "RestoreIgnoreGenCheck";
		public static string SERVER_CONFIGURABLE_VSS_IGNOREWRITERERR = "VSSIgnoreWriterStatus";
		public static string SERVER_CONFIGURABLE_VSS_RETRYBACKUP = "VSSBackupRetries";
		public static string SERVER_CONFIGURABLE_VSS_RETRYINTERVAL = "VSSRetryIntervalMinute";
		public static string SERVER_CONFIGURABLE_ENABLE_OSMIUM	= "EnableOsmium";
		public static string SERVER_CONFIGURABLE_CDOEXM_RETRY			= "GetExchInfoRetries";
		public static string SERVER_CONFIGURABLE_CDOEXM_TRYINTERVAL		 = "GetExchInfoRetryInterval";
		public static string SERVER_CONFIGURABLE_SNAPMIRROR_SNAPSHOT	= "InitSnapMirrorOnSnapshot";
		public static string SERVER_CONFIGURABLE_VSSASYN_LONGTIMEOUT	= "AsynVSSLongTimeout";
		public static string SERVER_CONFIGURABLE_VSSASYN_SHORTTIMEOUT	= "AsynVSSShortTimeout";
		public static string SERVER_CONFIGURABLE_RESTORE_NOTEST = "RestoreOverrideTest";
		public static string SERVER_CONFIGURABLE_SDSNAPSHOT_TIMEOUT 	= "SDSnapshotTimeout";
		public static string SERVER_CONFIGURABLE_BACKHEADER_TIMEOUT	= "MetadataBackupTimeout";
		public static string SERVER_CONFIGURABLE_THREADREADY_TIMEOUT	= "BackupThreadReadyTimeout";
		public static string SERVER_CONFIGURABLE_SEPCOUNT_DELONBACKUP	= "NoVerifyDeleteOnBackup";
		public static string SERVER_CONFIGURABLE_RESOTRE_OVERRIDEERR		   = "OverrideRestoreChecking";
		public static string SERVER_CONFIGURABLE_FOOTER_USEDB2				   = "FooterUseDbSignature2";
        public static string SERVER_CONFIGURABLE_FORCEDISMOUNT_WAIT = "WaitAfterForceDismount";
		public static string SERVER_CONFIGURABLE_TRANSPORTVSS_OVERRIDE	= "OverrideTransportVSS";
		public static string SERVER_CONFIGURABLE_VSS_RESTORE_PITALL	= "VSSPITRestoreAll";
		public static string SERVER_CONFIGURABLE_EXCHVER_OVERRIDDEN	= "OverriddenExchVersion";
		public static string  SERVER_CONFIGURABLE_EXCHVER_NOMINIMUM	= "NoMinimumExchVersion";
		public static string SERVER_CONFIGURABLE_ESE98_LOGBACKUP_COPY	= "UseCopyBackupLog";	// for OPSMGR0002540
		public static string SERVER_CONFIGURABLE_BYPASS_SPACE_CHECK	= "ByPassFreeSpaceCheck";
		public static string SERVER_CONFIGURABLE_USE_NTFS_HARDLINK	= "UseNtfsHardLinks";	// for OPSMGR0002384
        public static string SERVER_CONFIGURABLE_RESTORE55_MSCS_WAIT	= "Restore55MSCSWaitBeforeConn"; // ++ OPSMGR0004100
        public static string SERVER_CONFIGURABLE_ENABLE_DEBUG			= "EnableDebug"; // for OPSMGR0004036
        public static string SERVER_CONFIGURABLE_BYPASS_2DCCHECK		= "Bypass2DCsCheckResult";
        public static string SERVER_CONFIGURABLE_ENABLE_ENUMSNAP_CACHE	= "EnableEnumSnapshotCache";

//TASK_COMMON_VARIABLE
		public static string SMEVAR_EXCH_SNAPSHOT	= "$ExchSnapshot";
		public static string SMEVAR_INFO_SNAPSHOT	= "$InfoSnapshot";
		public static string SMEVAR_SNAPINFO_NAME	= "$SnapInfoName";
		public static string SMEVAR_SNAPINFO_PATH	= "$SnapInfoPath";

		/// <summary>
		/// Snapshot upgrade states are 0 and 4 for no upgrade needed, and 2 and 3 for upgrade
		/// needed. SME_VERSION_EXCHANGE55 takes 5 in the same range. Value 1 is not used, and all
		/// five values are distinct.
		/// </summary>
		public static ulong SME_VERSION_SNAPSHOT_UPGRADE_NO_NEEDED		=	0;
		public static ulong SME_VERSION_SNAPSHOT_UPGRADE_NEEDED			=	2;
		public static ulong SME_VERSION_SNAPSHOT_UPGRADE_NEEDED_VSS		=	3;
		public static ulong SME_VERSION_SNAPSHOT_UPGRADE_NO_NEEDED_VSS	=	4;
		public static ulong SME_VERSION_EXCHANGE55						=	5;
		
		
	
//************************************
//public static only for SME CLI+UI + Service
//************************************

//Exchange Version Number
		public static ulong EXCHANGE_VERSION_2000 = 500;
		/// <summary>
		/// The version numbers rise in release order, so a minimum-level test is a &gt;=
		/// comparison: for example, 651 &gt;= EXCHANGE_VERSION_2003 (650) is true.
		/// </summary>
		public static ulong EXCHANGE_VERSION_2003 = 650;
		public static ulong EXCHANGE_VERSION_2003_SP1 = 651;
		public static ulong EXCHANGE_VERSION_2003_SP2 = 652;
		public static ulong EXCHANGE_VERSION_2003_SP3 = 653;
		public static ulong EXCHANGE_VERSION_2003_SP4 = 654;
		public static ulong EXCHANGE_VERSION_2007 = 800;
		public static ulong EXCHANGE_VERSION_2010 = 1400;

//SME Version: 
//  It is better to adhere legacy number, but introduced new numbering scheme since SME3.3
		public static int SME_VERSION_CURRENT				=	6;

//REG key
		public static string SNAPINFO_KEY				= "SnapInfoDir";
		/// <summary>
		/// These are registry value names only. The caller chooses the key they are read under.
		/// </summary>
		public static string SNAPINFO_COUNT_KEY			= "SnapInfoCount";
		public static string ESEFILE_LOCATION_KEY		= "EsefilePath";
		public static string ESEUTIL_LOCATION_KEY		= "EseUtilPath";	// This is for SMEShell, it's new for SME3.3
		public static string ESEUTIL_THROTTLING_VALUE	= "EseUtilThrottlingValue";
		public static string ESEUTIL_THROTTLING_ENABLED	= "EseUtilThrottlingEnabled";
		public static string SERVER_MOUNTPOINT_DIR_KEY	= "MountPointDir";
		public static string SERVER_USEDRV_IFAVAIL_KEY	= "UseDrvLetterIfAvail";

		/// <summary>
		/// Starts with a backslash, so it appends to a drive directly: for example, C: plus this
		/// value gives C:\SnapMgrMountPoint.
		/// </summary>
		public static string SME_MOUNTPOINT_DEFAULT_ROOTDIR = "\\SnapMgrMountPoint";
		
		
		public static string  SERVER_SME_VERSION_KEY               = "SmeVersion";
		public static string  SERVER_SME_CMDPATH_KEY               = "RunCmdPath";
		public static string  SERVER_SME_CMDARG_KEY                = "RunCmdArgument";
		public static string  SERVER_SME_LICENSE_KEY               = "LicenseKey";
		public static string  SERVER_NOTIFY_ASUP_KEY               = "EnableAutoSupport";
		public static string  CONNECT_SERVER_KEY		= "ConnectedExchServer";
		public static string  SERVER_REPORT_FOLDER_KEY		= "ReportFolder";
		public static string  CLIENT_ESEFILE_COMPUTER_KEY	= "EsefileComputer";
		public static string  CLIENT_SCHEDEXE_PATH_KEY		= "SchedExePath";
		public static string  CLIENT_RUNCMD_COMPUTER_KEY	= "RunCmdComputer";
		public static string  CLIENT_USERECENT_KEY			= "UseRecent";
		public static string  CLIENT_ESEONLY_NUM_KEY				= "VerifyLastNSnapshot";

		/// <summary>
		/// Retention value names come in three groups, plain, Utm and RemCopyBackup. Each group has
		/// a count, an older-than-days and an option name; the plain group also has the extra KEY1
		/// Older name.
		/// </summary>
		public static string CLIENT_DELSNAP_KEEPNUM_KEY			=  "KeepLastNSnapshot";
		public static string CLIENT_DELSNAP_KEEPNUM_KEY1        =   "KeepLastNSnapshotOlder";
		public static string CLIENT_DELSNAP_KEEPNUM_UTM_KEY		=  "KeepLastNSnapshotUtm";
		public static string CLIENT_DELSNAP_KEEPNUM_UTM_DAY_KEY	=  "KeepLastNSnapshotOlderDayUtm";
		public static string CLIENT_DELSNAP_KEEPNUM_UTM_OPT_KEY	=  "KeepLastNSnapshotOptUtm";
		public static string CLIENT_DELSNAP_KEEPNUM_KEY1_1		=  "KeepLastNSnapshotOlderDay";
		public static string CLIENT_DELSNAP_KEEPNUM_KEY2        =  "KeepLastNSnapshotOpt";

        //for cpbk
		public static string CLIENT_DELSNAP_KEEPNUM_CPBK_EXCS_KEY  =  "KeepLastNSnapshotRemCopyBackup";
		public static string CLIENT_DELSNAP_KEEPNUM_CPBK_DAY_KEY   =  "KeepLastNSnapshotOlderDayRemCopyBackup";
		public static string CLIENT_DELSNAP_KEEPNUM_CPBK_OTYP_KEY  =  "KeepLastNSnapshotOptTypeRemCopyBackup";
		public static string CLIENT_CPBK_HOSTS_KEY                 =  "MemberServersRemCopyBackup";
		public static string CLIENT_CPBK_REQUEST_KEY               =  "RequestRemCopyBackup";

		public static string CLIENT_NOWARN_PARTIAL_MIRROR	= "NoWarnOnPartialSnapMirror";
		public static string CLIENT_ONDEMAND_RESTORETREE	= "EnableOnDemandRestoreTree";

		//This is set to not support SIS default anymore. It's better to use global const in SMChgDiste.cs
        public static string CLIENT_DELSNAP_KEEPNUM_EXCS_DEFAULT    =  "8";
		/// <summary>
		/// These defaults are strings, so they can be stored as text values as they are, but must
		/// be parsed before any numeric comparison: int.Parse gives 8 and 7.
		/// </summary>
		public static string CLIENT_DELSNAP_KEEPNUM_DAY_DEFAULT     =  "7";

		//Notify: share to TASK UI class
		public static string CLIENT_KEY_NOTIFY_AUTO			= "NotifyAuto";
		public static string CLIENT_KEY_NOTIFY_SMTPSERVER	= "NotifySmtpServer";
		public static string CLIENT_KEY_NOTIFY_FROM			= "NotifyFrom";
		public static string CLIENT_KEY_NOTIFY_TO			= "NotifyTo";
		public static string CLIENT_KEY_NOTIFY_CC			= "NotifyCc";
		public static string CLIENT_KEY_NOTIFY_BCC			= "NotifyBcc";
		public static string CLIENT_KEY_NOTIFY_SUBJECT		= "NotifySubject";
		public static string CLIENT_KEY_NOTIFY_LONG			= "NotifyLong";
		public static string CLIENT_KEY_NOTIFY_FAILED		= "NotifyFailed";
		public static string CLIENT_KEY_NOTIFY_ATTACH		= "NotifyAttach";

		//Client internal registry to trace warning time dialog cares.
		// unsigned in Second
		public static string CLIENT_WARN_SNAPSHOT_AUTODELETE_LAST_TIME = "WarnSnapshotAutoDeleteLastTime";
		/// <summary>
		/// The last-time value is in seconds, while the other name counts hours, so comparing them
		/// needs a conversion: for example, 24 hours is 86400 seconds.
		/// </summary>
		public static string CLIENT_WARN_SNAPSHOT_AUTODELETE_IN_HOURS = "WarnSnapshotAutoDeleteInHours";

		public static string CLIENT_KEY_ENABLE_RECONFIG		= "EnableReconfig";
		public static string CLIENT_CONFIGWZ_ENABLE_DAG_DRIVE_REUSE	= "EnableDAGDriveLetterReuse";
		//Agent
		public static string SMSERVICE_ENABLE_FSR_MONITORING	= "EnableFsrMonitoring";

		//Others
		//+++ ***BRANDING
		public static string COMPANY_KEY			= "ObdaLin";
		/// <summary>
		/// SERVER_KEY and CLIENT_KEY are the only values here that SetBranding can replace. A copy
		/// taken before SetBranding runs keeps the initial path.
		/// </summary>
		public static string SERVER_KEY				= "SOFTWARE\\ObdaLin\\SnapManager for Exchange\\Server";
		public static string CLIENT_KEY				= "SOFTWARE\\ObdaLin\\SnapManager for Exchange\\Client";
		/// <summary>
		/// This key lies under the service control set rather than SOFTWARE, and the brand switch
		/// leaves it unchanged.
		/// </summary>
		public static string SMSERVICE_KEY				= "SYSTEM\\CurrentControlSet\\Services\\SnapManagerService\\Settings";

		//Misc
		public static int FILER_MAX_SNAPSHOT		= 255;

//File and Folder to be created under SME install folder
		public static string URI_FORMAT					= "file:\\";
		public static string REG_FILE					= "SME_Servers.xml";

//***************************************************
// snapshot enum fail safe formula	
//***************************************************
		//node name in SME_Servers.xml
		public static string RESTORE_DEST	= "RESTORE_DEST";// container for all SIS backup.It acts as restore destination device tree's root. 
		/// <summary>
		/// DB and DBSTORE hold the same text, as do LUN and LUN_FSR, so comparing a node name alone
		/// gives the same result for either field of a pair.
		/// </summary>
		public static string DB				= "dbstore";	// container for all SG of a selected Exch server
		public static string LOGS			= "logs";		// node name to represent SME SG not LCR
		public static string SNAPINFO		= "snapinfo";	// container for LCR_snapinfo.sme
		public static string SMTP			= "smtp";	// node name to represent SMTP service
		public static string MTA			= "mta";	//node name to represent MTA service
		public static string LUN			= "lun";		// node name for LUN in all device tree
		public static string HOST			= "host";		// node name to represent a host ,physical or virtual.
		public static string FILER			= "filer";	// node name to represent physical filer in a host setup
		public static string DEFAULTPOLICY	= "defaultpolicy";	// for 7.0
		public static string VOLUME			= "volume";	// node name to represent physical volumne in a host setup
		public static string LUN_FSR		= "lun";		// node name to represent LUN (in FSR hierarchy)

		public static string SG				= "storagegroup";	//node name to repesent dduplicated SNAPINFO,VSSDOC a LCR storage group.
		public static string BADSG 			= "badstoragegroup";	//7.0 : temporary node
		public static string MULSG			= "mulstoragegroup";//node name in tree	to repesent unknown SNAPINFO N:1 mapping to GOODSG
		public static string LOCALSG		= "localstoragegroup";	//node name in tree	to repesent non-GOODS LCR storage group.
		public static string DBSTORE		= "dbstore";	// device name to repesent file full name of a dup'ed SNAPINFO
		public static string ROOT			= "root";	// node name in tree	to represent SIS backup selection root
		public static string SNAPSG			= "snapshotstoragegroup";	//node name to repesent non-dup SNAPINFO groupded under EXCHANGE-SNAPSHOT 
											// it's replace by LCR storage group before any dup'ed SNAPINFO comes up
											//this node is hidden to user
		public static string OnDemandLoadPlaceHolderNode = "unloadedbkupcontainer";
		/// <summary>
		/// Like the task messages below, this is read from the string table once, during type
		/// initialization.
		/// </summary>
		public static string SME_ONLINEHELP_URL				= SMEStrings.StringTable.GetString("SMEUICOMMON_ONLINEHELP_URL_138");


//***************************************************
//Task Message												
//***************************************************
		//ESEFILE TEST
		public static string TASK_ESEFILE_QUERY_INFO					= SMEStrings.StringTable.GetString("SMEUICOMMON_QUERYINGSTORAG_77");
		/// <summary>
		/// The ESE file messages pair by suffix with TASKID_ESEFILE_QUERY_INFO through
		/// TASKID_ESEFILE_DONE (401 to 405). TASKID_ESEFILE_FAIL (406) has no message field here.
		/// </summary>
		public static string TASK_ESEFILE_MOUNT							= SMEStrings.StringTable.GetString("SMEUICOMMON_CONNECTINGLUNI_78");
		public static string TASK_ESEFILE_RUN							= SMEStrings.StringTable.GetString("SMEUICOMMON_VERIFYINGPHYSI_79");
		public static string TASK_ESEFILE_DISMOUNT						= SMEStrings.StringTable.GetString("SMEUICOMMON_DISCONNECTINGL_80");
		public static string TASK_ESEFILE_DONE							= SMEStrings.StringTable.GetString("SMEUICOMMON_COMPLETINGDATA_81");

		//Backup

		public static string TASK_BACKUP_CHECK_LICENSE					= SMEStrings.StringTable.GetString("SMEUICOMMON_CHECKINGSNAPMA_53");
		/// <summary>
		/// The backup messages pair with the TASKID_BACKUP_* fields by suffix. The ESE98 and ESE97
		/// variants of start and of log truncation share one ID each, 105 and 108.
		/// </summary>
		public static string TASK_BACKUP_RENAME_OLDFOLDER				= SMEStrings.StringTable.GetString("SMEUICOMMON_RENAMINGMOSTRE_54");
		public static string TASK_BACKUP_RENAME_OLDSNAPSHOT				= SMEStrings.StringTable.GetString("SMEUICOMMON_RENAMINGPREVIO_55");
		public static string TASK_BACKUP_CREATE_SNAPINFO				= SMEStrings.StringTable.GetString("SMEUICOMMON_CREATINGNEWMOS_56");
		public static string TASK_BACKUP_START_ESE98					= SMEStrings.StringTable.GetString("SMEUICOMMON_STARTINGESE98O_57");
		public static string TASK_BACKUP_START_ESE97					= SMEStrings.StringTable.GetString("SMEUICOMMON_STARTINGESE97O_58");
		public static string TASK_BACKUP_DATABASE_HEADER				= SMEStrings.StringTable.GetString("SMEUICOMMON_BACKINGUPDATAB_59");
		public static string TASK_BACKUP_SNAPSHOT_DB					= SMEStrings.StringTable.GetString("SMEUICOMMON_SNAPSHOTDATABA_60");
		public static string TASK_BACKUP_BKTRUNCATE_LOGS_98				= SMEStrings.StringTable.GetString("SMEUICOMMON_ESE98BACKUPAND_61");
		public static string TASK_BACKUP_BKTRUNCATE_LOGS_97				= SMEStrings.StringTable.GetString("SMEUICOMMON_ESE97BACKUPAND_62");
		public static string TASK_BACKUP_BK_LOGSNAPINFO					= SMEStrings.StringTable.GetString("SMEUICOMMON_CREATINGASNAPS_67");
		public static string TASK_BACKUP_ESEFILE						= SMEStrings.StringTable.GetString("SMEUICOMMON_VERIFYINGPHYSI_69");
		public static string TASK_BACKUP_DELETE_OLDBACKUP				= SMEStrings.StringTable.GetString("SMEUICOMMON_DELETINGTHEOLD_68");
		public static string TASK_BACKUP_DELETE_LOGSNAPINFO			= SMEStrings.StringTable.GetString("SMEUICOMMON_DELETINGTHEOLD_70");
		public static string TASK_BACKUP_DONE							= SMEStrings.StringTable.GetString("SMEUICOMMON_COMPLETINGSNAP_71");
		public static string TASK_BACKUP_VSS_START						= SMEStrings.StringTable.GetString("SMEUICOMMON_STARTINGVSSONL_72");
		public static string TASK_BACKUP_VSS_GATHER						= SMEStrings.StringTable.GetString("SMEUICOMMON_GATHERINGEXCHA_73");
		public static string TASK_BACKUP_VSS_ADDVOLUME					= SMEStrings.StringTable.GetString("SMEUICOMMON_ADDINGVOLUMEST_74");
		public static string TASK_BACKUP_VSS_SNAPSHOT					= SMEStrings.StringTable.GetString("SMEUICOMMON_CREATINGVOLUME_75");
		public static string TASK_BACKUP_FRP_START						= SMEStrings.StringTable.GetString("SMEUICOMMON_STARTINGFREQUE_76");

		//RESTORE
		public static string TASK_RESTORE_PREPARE						= SMEStrings.StringTable.GetString("SMEUICOMMON_PREPARINGFORSN_82");
                
                /// <summary>
                /// The test-restore preparation message has no task ID of its own in the restore ID
                /// block.
                /// </summary>
                public static string TASK_TEST_RESTORE_PREPARE                  = SMEStrings.StringTable.GetString("SMEUICOMMON_PREPARINGTOTES_83");
		public static string TASK_RESTORE_GET_SNAPINFO					= SMEStrings.StringTable.GetString("SMEUICOMMON_RETRIEVINGSNAP_84");

		public static string TASK_RESTORE_DISMOUNT_STORE				= SMEStrings.StringTable.GetString("SMEUICOMMON_VERIFYINGANDOR_85");
		public static string TASK_RESTORE_TEST_BKLOGS					= SMEStrings.StringTable.GetString("SMEUICOMMON_VERIFYINGBACKE_86");
		public static string TASK_RESTORE_TEST_AFTERWARD_NONPIT			= SMEStrings.StringTable.GetString("SMEUICOMMON_VERIFYINGAFTER_87");
		public static string TASK_RESTORE_TEST_LIVELOGS_NONPIT			= SMEStrings.StringTable.GetString("SMEUICOMMON_VERIFYINGTRANS_88");
		public static string TASK_RESTORE_VERIFY_DB						= SMEStrings.StringTable.GetString("SMEUICOMMON_VERIFYINGDATAB_94");
		/// <summary>
		/// Reads the same table entry as TASK_ESEFILE_RUN, so both show identical text.
		/// </summary>
		public static string TASK_RESTORE_ESEFILE						= SMEStrings.StringTable.GetString("SMEUICOMMON_VERIFYINGPHYSI_79");
		public static string TASK_RESTORE_SNAPSHOT_LOGS					= SMEStrings.StringTable.GetString("SMEUICOMMON_CREATINGASNAPS_89");
		public static string TASK_RESTORE_OFFLINE_DISK_MSCS				= SMEStrings.StringTable.GetString("SMEUICOMMON_TAKINGOFFLINET_96");
		/// <summary>
		/// The cluster and plain snap-restore messages read the same table entry, so they show
		/// identical text while their IDs (219 and 211) differ.
		/// </summary>
		public static string TASK_RESTORE_SNAPRESTORE_MSCS				= SMEStrings.StringTable.GetString("SMEUICOMMON_RESTORINGLUNTH_95");
		public static string TASK_RESTORE_ONLINE_DISK_MSCS				= SMEStrings.StringTable.GetString("SMEUICOMMON_BRINGINGONLINE_97");
		public static string TASK_RESTORE_PREPARE_DB_98					= SMEStrings.StringTable.GetString("SMEUICOMMON_PREPARINGESE98_98");
		public static string TASK_RESTORE_PREPARE_DB_97					= SMEStrings.StringTable.GetString("SMEUICOMMON_PREPARINGESE97_99");
		public static string TASK_RESTORE_SNAPSHOT_ARCH					= SMEStrings.StringTable.GetString("SMEUICOMMON_CREATINGASNAPS_100");
		public static string TASK_RESTORE_SNAPRESTORE					= SMEStrings.StringTable.GetString("SMEUICOMMON_RESTORINGLUNTH_95");
		public static string TASK_RESTORE_COPY_LOG						= SMEStrings.StringTable.GetString("SMEUICOMMON_RESTORINGTRANS_101");
		public static string TASK_RESTORE_COPY_LOG_VSS						= SMEStrings.StringTable.GetString("SMEUICOMMON_RESTORINGTRANS_102");
		public static string TASK_RESTORE_UPDATE_DB						= SMEStrings.StringTable.GetString("SMEUICOMMON_UPDATINGDATABA_103");
		public static string TASK_RESTORE_DELFILE_PIT					= SMEStrings.StringTable.GetString("SMEUICOMMON_DELETINGTRANSA_104");
		public static string TASK_RESTORE_COPY_TRUNCATED_NONPIT			= SMEStrings.StringTable.GetString("SMEUICOMMON_RESTORINGPREVI_105");
		public static string TASK_RESTORE_START_ESE98					= SMEStrings.StringTable.GetString("SMEUICOMMON_BEGINNINGESE98_106");
		public static string TASK_RESTORE_START_ESE97					= SMEStrings.StringTable.GetString("SMEUICOMMON_BEGINNINGESE97_107");
		public static string TASK_RESTORE_DONE							= SMEStrings.StringTable.GetString("SMEUICOMMON_COMPLETINGSNAP_108");
		public static string TASK_RESTORE_TEST_DONE						= SMEStrings.StringTable.GetString("SMEUICOMMON_COMPLETINGSNAP_109");
		public static string TASK_RESTORE_VSS_START						= SMEStrings.StringTable.GetString("SMEUICOMMON_STARTINGVSSFOR_90");
		public static string TASK_RESTORE_VSS_GATHER					= SMEStrings.StringTable.GetString("SMEUICOMMON_GATHERINGEXCHA_91");
		public static string TASK_RESTORE_VSS_PRE_RESTORE				= SMEStrings.StringTable.GetString("SMEUICOMMON_VSSPRERESTOREI_92");
		public static string TASK_RESTORE_VSS_POST_RESTORE				= SMEStrings.StringTable.GetString("SMEUICOMMON_VSSPOSTRESTORE_111");
		public static string TASK_RESTORE_VSS_MOUNT						= SMEStrings.StringTable.GetString("SMEUICOMMON_STARTINGDATABA_110");

		//RESEED
		public static string TASK_RESEED_PREPARE						= SMEStrings.StringTable.GetString("SMEUICOMMON_RESEEDPREP_4174");
		/// <summary>
		/// The reseed messages reuse the restore table entries for every step they share with
		/// restore. Only prepare, remove-add copy, extra-log copy and done read entries of their
		/// own.
		/// </summary>
		public static string TASK_RESEED_GET_SNAPINFO					= SMEStrings.StringTable.GetString("SMEUICOMMON_RETRIEVINGSNAP_84");
		public static string TASK_RESEED_TEST_BKLOGS					= SMEStrings.StringTable.GetString("SMEUICOMMON_VERIFYINGBACKE_86");
		public static string TASK_RESEED_TEST_AFTERWARD_NONPIT			= SMEStrings.StringTable.GetString("SMEUICOMMON_VERIFYINGAFTER_87");
		public static string TASK_RESEED_TEST_LIVELOGS_NONPIT			= SMEStrings.StringTable.GetString("SMEUICOMMON_VERIFYINGTRANS_88");
		public static string TASK_RESEED_SNAPSHOT_LOGS					= SMEStrings.StringTable.GetString("SMEUICOMMON_CREATINGASNAPS_89");
		public static string TASK_RESEED_RMV_ADD_DBCOPY			= SMEStrings.StringTable.GetString("SMEUICOMMON_RMVADDCOPY_4175");
		public static string TASK_RESEED_VSS_START						= SMEStrings.StringTable.GetString("SMEUICOMMON_STARTINGVSSFOR_90");
		public static string TASK_RESEED_VSS_GATHER					= SMEStrings.StringTable.GetString("SMEUICOMMON_GATHERINGEXCHA_91");
		public static string TASK_RESEED_VSS_PRE				= SMEStrings.StringTable.GetString("SMEUICOMMON_VSSPRERESTOREI_92");
		public static string TASK_RESEED_SNAPRESTORE					= SMEStrings.StringTable.GetString("SMEUICOMMON_RESTORINGLUNTH_95");
		public static string TASK_RESEED_COPY_LOG_VSS				= SMEStrings.StringTable.GetString("SMEUICOMMON_RESTORINGTRANS_102");
		public static string TASK_RESEED_COPY_XTRALOGS_REMOTE		= SMEStrings.StringTable.GetString("SMEUICOMMON_COPY_XTRALOGS_4176");
		public static string TASK_RESEED_VSS_POST						= SMEStrings.StringTable.GetString("SMEUICOMMON_VSSPOSTRESTORE_111");
		public static string TASK_RESEED_DONE							= SMEStrings.StringTable.GetString("SMEUICOMMON_RESEEDDONE_4177");

		//CONFIG-WIZARD
		public static string TASK_CONFIG_SETUP_SNAPINFO				= SMEStrings.StringTable.GetString("SMEUICOMMON_SETUPSNAPINFOD_112");
		public static string TASK_CONFIG_MIGRATE_DB					= SMEStrings.StringTable.GetString("SMEUICOMMON_MIGRATEEXCHANG_113");
		public static string TASK_CONFIG_MIGRATE_LOG				= SMEStrings.StringTable.GetString("SMEUICOMMON_MIGRATEEXCHANG_114");
		public static string TASK_CONFIG_DONE						= SMEStrings.StringTable.GetString("SMEUICOMMON_COMPLETINGSNAP_116");


//***************************************************
//Task ID												
//***************************************************
		//Backup
		public static int TASKID_BACKUP_CHECK_LICENSE				= 101;
		/// <summary>
		/// Task IDs are grouped by hundreds: 1xx backup, 2xx restore, 3xx config, 4xx ESE file and
		/// 5xx reseed. Integer division by 100 gives the group: for example, 217 / 100 = 2,
		/// restore.
		/// </summary>
		public static int TASKID_BACKUP_RENAME_OLDFOLDER			= 102;
		public static int TASKID_BACKUP_RENAME_OLDSNAPSHOT			= 103;
		public static int TASKID_BACKUP_CREATE_SNAPINFO				= 104;
		public static int TASKID_BACKUP_START_ESE					= 105;
		public static int TASKID_BACKUP_DATABASE_HEADER				= 106;
		public static int TASKID_BACKUP_SNAPSHOT_DB					= 107;
		public static int TASKID_BACKUP_BKTRUNCATE_LOGS				= 108;
		public static int TASKID_BACKUP_BK_LOGSNAPINFO				= 109;
		public static int TASKID_BACKUP_ESEFILE						= 110;
		public static int TASKID_BACKUP_DELETE_OLDBACKUP			= 111;
		public static int TASKID_BACKUP_DELETE_LOGSNAPINFO			= 112;
		public static int TASKID_BACKUP_DONE						= 113;
		/// <summary>
		/// TASKID_BACKUP_DONE_FAILSNAPINFO (114) has no matching message field in the backup
		/// message block.
		/// </summary>
		public static int TASKID_BACKUP_DONE_FAILSNAPINFO			= 114;
		public static int TASKID_BACKUP_VSS_START					= 115;
		public static int TASKID_BACKUP_VSS_GATHER					= 116;
		public static int TASKID_BACKUP_VSS_ADDVOLUME				= 117;
		public static int TASKID_BACKUP_VSS_SNAPSHOT				= 118;
		public static int TASKID_BACKUP_FRP_START					= 119;


		//RESTORE
		public static int TASKID_RESTORE_PREPARE					= 201;
		/// <summary>
		/// Restore IDs run from 201 to 226 with no gaps. The cluster disk, archive snapshot and VSS
		/// steps take the numbers after DONE (217).
		/// </summary>
		public static int TASKID_RESTORE_GET_SNAPINFO				= 202;
		public static int TASKID_RESTORE_DISMOUNT_STORE				= 203;
		public static int TASKID_RESTORE_TEST_BKLOGS				= 204;
		public static int TASKID_RESTORE_TEST_AFTERWARD_NONPIT		= 205;
		public static int TASKID_RESTORE_TEST_LIVELOGS_NONPIT		= 206;
		public static int TASKID_RESTORE_VERIFY_DB					= 207;
		public static int TASKID_RESTORE_ESEFILE					= 208;
		public static int TASKID_RESTORE_SNAPSHOT_LOGS				= 209;
		/// <summary>
		/// Matched by suffix, one ID covers both PREPARE_DB_98 and _97, 216 covers both START_ESE98
		/// and _97, and 212 covers both COPY_LOG and COPY_LOG_VSS.
		/// </summary>
		public static int TASKID_RESTORE_PREPARE_DB					= 210;
		public static int TASKID_RESTORE_SNAPRESTORE				= 211;
		public static int TASKID_RESTORE_COPY_LOG					= 212;
		public static int TASKID_RESTORE_UPDATE_DB				= 213;
		public static int TASKID_RESTORE_DELFILE_PIT				= 214;
		public static int TASKID_RESTORE_COPY_TRUNCATED_NONPIT		= 215;
		public static int TASKID_RESTORE_START_ESE				= 216;
		public static int TASKID_RESTORE_DONE						= 217;
		public static int TASKID_RESTORE_OFFLINE_DISK_MSCS			= 218;
		public static int TASKID_RESTORE_SNAPRESTORE_MSCS			= 219;
		public static int TASKID_RESTORE_ONLINE_DISK_MSCS			= 220;
		public static int TASKID_RESTORE_SNAPSHOT_ARCH				= 221;
		public static int TASKID_RESTORE_VSS_START					= 222;
		public static int TASKID_RESTORE_VSS_GATHER					= 223;
		public static int TASKID_RESTORE_VSS_PRE_RESTORE			= 224;
		public static int TASKID_RESTORE_VSS_POST_RESTORE			= 225;
		public static int TASKID_RESTORE_VSS_MOUNT					= 226;

		//CONFIG-WIZARD
		public static int TASKID_CONFIG_SETUP_SNAPINFO				= 301;
		public static int TASKID_CONFIG_MIGRATE_DB					= 302;
		public static int TASKID_CONFIG_MIGRATE_LOG					= 303;
		public static int TASKID_CONFIG_DONE						= 304;

		//ESEFILE
		public static int TASKID_ESEFILE_QUERY_INFO	= 401;
		/// <summary>
		/// IDs 401 to 405 follow the order of the five ESE file messages above.
		/// </summary>
		public static int TASKID_ESEFILE_MOUNT		= 402;
		public static int TASKID_ESEFILE_RUN		= 403;
		public static int TASKID_ESEFILE_DISMOUNT	= 404;
		public static int TASKID_ESEFILE_DONE		= 405;
		public static int TASKID_ESEFILE_FAIL		= 406;

                //RESEED
		public static int TASKID_RESEED_PREPARE					= 501;
		/// <summary>
		/// Reseed IDs 501 to 515 follow the order of the reseed messages one for one, unlike
		/// restore, where several messages share an ID.
		/// </summary>
		public static int TASKID_RESEED_GET_SNAPINFO				= 502;
		public static int TASKID_RESEED_TEST_BKLOGS				= 503;
		public static int TASKID_RESEED_TEST_AFTERWARD_NONPIT		= 504;
		public static int TASKID_RESEED_TEST_LIVELOGS_NONPIT		= 505;
		public static int TASKID_RESEED_SNAPSHOT_LOGS				= 506;
		public static int TASKID_RESEED_RMV_ADD_DBCOPY			= 507;		
		public static int TASKID_RESEED_VSS_START					= 508;
		public static int TASKID_RESEED_VSS_GATHER					= 509;
		public static int TASKID_RESEED_VSS_PRE				= 510;
		public static int TASKID_RESEED_SNAPRESTORE				= 511;
		public static int TASKID_RESEED_COPY_LOG_VSS				= 512;
		public static int TASKID_RESEED_COPY_XTRALOGS_REMOTE		= 513;
		public static int TASKID_RESEED_VSS_POST						= 514;
		public static int TASKID_RESEED_DONE							= 515;



//***************************************************
//For some hooking info												
//***************************************************
        //ESEUTIL TEMP FILE
        public static string ESEUTIL_TEMP_FILENAME  = "SmeEseResult";
        /// <summary>
        /// A temp file name is the base name plus this extension: SmeEseResult plus .tmp gives
        /// SmeEseResult.tmp. The ESEFILE and SMESPAWN pairs below work the same way.
        /// </summary>
        public static string ESEUTIL_TEMP_EXT  = ".tmp";
        public static int ESEUTIL_LINE_MAX		 = 256;
        public static int ESEUTIL_SIZE_SIGNATURE	 = 100;
        public static int ESEUTIL_SIZE_TIME		 = 25;
        public static int PIPE_SIZE_READBUF		 = 256;

		public static string  ESEFILE_TEMP_FILENAME    = "SmeEseUtilResult";
        public static int ESEFILE_LINE_MAX     = 256;
        public static string ESEFILE_TEMP_EXT    = ".tmp";

		public static string SMESPAWN_TEMP_FILENAME    = "SmeSpawnResult";
        public static string SMESPAWN_TEMP_EXT    = ".tmp";

        /// <summary>
        /// Has a backslash at both ends, so it joins a drive and a following name directly: for
        /// example, D: plus this value plus x gives D:\SME_SnapInfo\x.
        /// </summary>
        public static string SNAPINFO_FOLDER_DEFAULT = "\\SME_SnapInfo\\";
        public static int SNAPINFO_MAX_PATH			= 100;

		//Note: Backup-hsts only support "snapbackup.exe", to support legacy 3.3 backup
		public static string SNAPBACKUP_EXE_NAME	= "SnapBackup.exe";
		
		//Note: Restore 99 MSCS dll registry, when eseutil.exe can not handle good session
		public static string REG_ESEBCLI2_DLLPATH    = "SYSTEM\\CurrentControlSet\\Control\\BackupRestore\\DLLPaths";
		/// <summary>
		/// A value name read under the DLLPaths key above.
		/// </summary>
		public static string REG_ESEBCLI2_KEYNAME    = "esebcli2";

		//Note: for unable delete NTFS base volume move-mount point directory
		public static string REG_EXCHDS_KEY          = "SYSTEM\\CurrentControlSet\\Services\\MSExchangeDS";
		public static string REG_EXCHIS_KEY          = "SYSTEM\\CurrentControlSet\\Services\\MSExchangeIS";
		/// <summary>
		/// ImagePath is the standard service control value that holds a service's executable path.
		/// </summary>
		public static string REG_EXCH_IMAGENAME  	 = "ImagePath";
		public static string REG_EXCHIS_SYS_KEY      = "SYSTEM\\CurrentControlSet\\Services\\MSExchangeIS\\ParametersSystem";
		public static string REG_EXCH_RSG_OVERRIDE   = "Recovery SG Override";


		public static string SMESVRV_APP_GUID	  = "{626F5A52-BB62-4EC0-A1D0-4A9C1F2CEE03}";

		public static int EXCH_MAX_DBSIZE_SG = 5; // 5 DB files per SG
		/// <summary>
		/// Together with the per-group limit above, this bounds the database file count at 5 × 1600
		/// = 8000.
		/// </summary>
		public static int EXCH_MAX_SGNUM = 1600; // Max total SGs for Exch 08

		//SNAPINFO.SME
		public static string  SIF_PREFIX_SNAPSHOT	 = "exchsnap__";
		/// <summary>
		/// Each of these four prefixes is exactly ten characters, so Substring(0, 10) takes the
		/// prefix of any such name, provided the name is at least ten characters long.
		/// </summary>
		public static string  SIF_PREFIX_INVALIDSHOT   = "incomplet_";
		public static string  SIF_PREFIX_LOGSHOT	 = "eloginfo__";
		public static string  SIF_PREFIX_RESTORESHOT   = "rstrsnap__";
		/// <summary>
		/// The three tail markers are each eight characters, so the last eight characters of a name
		/// can be checked against all three.
		/// </summary>
		public static string  SIF_TAILFIX_UNKNOWNSHOT = "_unknown";
		public static string  SIF_TAILFIX_RECENTSHOT  = "__recent";
		public static string  SIF_TAILFIX_INVALIDDIR  = "_invalid";
		/// <summary>
		/// The retention suffixes differ in length (7, 8 and 9 characters), so they need an
		/// EndsWith test rather than a fixed-length cut. TOT_RETENT counts these three.
		/// </summary>
		public static string  TEXT_RETENT_SS_DAILY	 = "__Daily";
		public static string  TEXT_RETENT_SS_WEEKLY	 = "__Weekly";
		public static string  TEXT_RETENT_SS_MONTHLY	 = "__Monthly";
		public static int  TOT_RETENT					 = 3; // daily, weekly, monthly

		//Log Backup File Name
		public static string   DISPLAY_PREFIX_BACKLOGNAME = "backlogs__";
		/// <summary>
		/// This prefix is also ten characters, the same length as the snapshot prefixes above.
		/// </summary>
		public static string  SIF_PREFIX_SNAPFILE         = "SnapInfo__";
		public static string  SIF_TAILFIX_LOG_SNAPFILE    = "__LogInfo";

		/// <summary>
		/// This prefix is five characters, so the ten-character prefix cut used for the snapshot
		/// names does not fit VSS document names.
		/// </summary>
		public static string  SIF_PREFIX_VSSDOC       = "Vss__";

		public static string  SIF_EXT_VSSDOC     = ".xml";
        /// <summary>
        /// The temp and final extensions are both four characters with the dot, so switching a name
        /// between them replaces the last four characters: x.tmp becomes x.sme.
        /// </summary>
        public static string  SIF_EXT_TEMPSNAPFILE       = ".tmp";
        public static string  SIF_EXT_SNAPFILE           =  ".sme";

        /// <summary>
        /// Both start with a backslash, so they append directly to a folder path that has no
        /// trailing separator.
        /// </summary>
        public static string  SIF_NAME_EDBDIR         = "\\EDBHeader";
        public static string  SIF_NAME_LOGDIR         = "\\Logs";

        /// <summary>
        /// These extensions include the leading dot, as Path.GetExtension results do. .PAT is in
        /// upper case while the others are lower case, so a check against file names needs a
        /// case-insensitive comparison.
        /// </summary>
        public static string  ELOG_EXTENSION       = ".log";
        public static string  PATCH_EXTENSION      = ".PAT";
        public static string  ENV_EXTENSION        = ".env";
        public static string  ECHK_EXTENSION       = ".chk";
        public static string  DB_HEADER_EXTENSION     = ".hdr";
	
	}
}
