/*
 * Defines the numeric status codes that the UI compares results against, plus two tests for the
 * sign bit and one helper that takes the low 16 bits. Every value is a 32-bit unsigned number held
 * in one static class, so callers read them as SMEHResults.Name and never create an instance.
 * Values declared const are compile-time constants and can serve as switch case labels. Values
 * declared as static fields are read at run time and must be compared with == or if chains. The
 * class keeps no other state and needs no setup or call order.
 */
namespace SMEUICommon
{
    /// <summary>
    /// Holds only members and no instance data. The const fields are copied into calling code when
    /// it is built, so changing a const value here only reaches an assembly once that assembly is
    /// rebuilt. Static fields are read from this class each time they are used.
    /// </summary>
    public static class SMEHResults
    {
        /// <summary>
        /// Zero is the one value that both SUCCEEDED and HRESULT_CODE map to zero. It is const so
        /// it can head a switch; SMEERR_OK below takes its value.
        /// </summary>
        public const uint S_OK = 0x00000000;

        /// <summary>
        /// 0xC004139E fills the slot between SMEERR_BK_READYBK_TIMEOUT (0x139D) and
        /// SMEERR_BK_FAILED_SNAPSHOT (0x139F) in the static list, so no static field repeats it. It
        /// is const so it can be a case label. HRESULT_CODE returns 0x139E, which is 5022.
        /// </summary>
        public const uint SMEERR_BK_FAILED_INIT = 0xC004139E;
        /// <summary>
        /// 0xC0041482 fills the gap between SMEERR_ESEBACK_MPROOT (0x1481) and
        /// SMEERR_EMAIL_NOTIFY_FAILED (0x1483). Its high bit is set, so FAILED returns true even
        /// though the backup itself worked. A caller that needs to tell this case apart from other
        /// failures has to compare for it explicitly before or instead of calling FAILED.
        /// </summary>
        public const uint SMEERR_BK_OK_VERIFYFAILED = 0xC0041482;
        /// <summary>
        /// These two values lie past the end of the static list, so no other field here shares
        /// them. HRESULT_CODE(0xC00414CB) masks the low word to 0x14CB, which is 5323. The next
        /// value gives 0x14CC, which is 5324.
        /// </summary>
        public const uint SMEERR_FRP_BACKUP_NO_FULL_BACKUP = 0xC00414CB;
        public const uint SMEERR_FRP_BACKUP_COPYNOLOG = 0xC00414CC;

        /// <summary>
        /// Per storage group backup results, used as case labels by the UI. A backup that worked
        /// but whose verification failed is SMEERR_BK_OK_VERIFYFAILED; the two codes after it
        /// follow the end of the static list below (0x148B).
        /// </summary>
        public const uint SMEERR_OK = S_OK;
        /// <summary>
        /// This is an alias with the same value as SMEERR_BK_OK_VERIFYFAILED, not a new code. A
        /// single switch cannot list both as case labels, because C# rejects duplicate case values
        /// at compile time.
        /// </summary>
        public const uint SMEERR_BKUP_SUCCEEDED_INTEGRITY_CHECK_FAILED = SMEERR_BK_OK_VERIFYFAILED;
        /// <summary>
        /// Like the alias above, its high bit is set. (int)0xC004148C is negative, so FAILED
        /// reports it as a failure despite the name. HRESULT_CODE gives 0x148C, which is 5260.
        /// </summary>
        public const uint SMEERR_BKUP_SUCCEEDED_INTEGRITY_NOT_CHECKED = 0xC004148C;
        /// <summary>
        /// This is the last const in the run started by the summary, at 0x148D (5261 after
        /// HRESULT_CODE). It sits one past SMEERR_BKUP_SUCCEEDED_INTEGRITY_NOT_CHECKED.
        /// </summary>
        public const uint SMEERR_ESEUTIL_FOO = 0xC004148D;

        /// <summary>
        /// The test reinterprets the 32 bits as a signed int and checks the sign, so only bit 31
        /// matters. For example, 0xC004139E becomes a negative int and gives false. S_FALSE (1) and
        /// S_OK (0) give true. In C#'s default unchecked context the cast wraps instead of
        /// throwing. Under a project-wide checked setting, any value with bit 31 set would throw
        /// OverflowException here.
        /// </summary>
        public static bool SUCCEEDED(uint hr) { return (int)(hr) >= 0; }
        /// <summary>
        /// This is the exact complement of SUCCEEDED for every input. Bit 31 set gives true, so
        /// 0x80004005 gives true, while 0x000006BA and every MSG_ value give false.
        /// </summary>
        public static bool FAILED(uint hr) { return (int)(hr) < 0; }

        /// <summary>
        /// The mask keeps bits 0 to 15 and drops the high word, and the result is widened to long.
        /// It always lies in 0 to 65535. For example, 0xC0041301 gives 0x1301, which is 4865, and
        /// E_NOTIMPL gives 0x4001, which is 16385. Two codes with different high words but the same
        /// low word give the same result. Values below 0x10000, such as the MSG_ numbers, come back
        /// unchanged: 100 gives 100.
        /// </summary>
        public static long HRESULT_CODE(uint hr) { return ((hr) & 0xFFFF); }

        /// <summary>
        /// From here on the fields are static, not const. They cannot appear as case labels and are
        /// compared with == at run time. Because they are not readonly, an assignment anywhere
        /// changes the value for every reader in the process. 0xC00414F1 gives 0x14F1, which is
        /// 5361, from HRESULT_CODE.
        /// </summary>
        public static uint SMEERR_UNSUPPORTED_FOR_CLUSTER = 0xC00414F1;
        /// <summary>
        /// This field and the two below carry the standard Windows values of the same names. Each
        /// has bit 31 set, so FAILED returns true for all three.
        /// </summary>
        public static uint E_NOTIMPL = 0x80004001;
        /// <summary>
        /// HRESULT_CODE of 0x80040154 is 0x0154, which is 340. Only the full 32-bit value sets it
        /// apart from any other code that shares that low word.
        /// </summary>
        public static uint REGDB_E_CLASSNOTREG = 0x80040154;
        /// <summary>
        /// Bit 31 of 0x000006BA is clear, so SUCCEEDED returns true and FAILED returns false for
        /// it. The sign tests cannot flag it, and a caller recognises it only by comparing for
        /// equality.
        /// </summary>
        public static uint RPC_S_SERVER_UNAVAILABLE = 0x000006BA;
        /// <summary>
        /// Its value is 1, so SUCCEEDED is true, but it is not equal to S_OK. Code that checks hr
        /// == S_OK treats it differently from code that checks SUCCEEDED(hr).
        /// </summary>
        public static uint S_FALSE = 0x00000001;
        /// <summary>
        /// This value is 0x80004005. The next field holds the same number.
        /// </summary>
        public static uint E_FAIL = 0x80004005;
        /// <summary>
        /// This field and E_FAIL are equal, so a comparison against either name matches both. Once
        /// a value is stored, nothing can tell which of the two produced it.
        /// </summary>
        public static uint RPC_SERVER_NOTAVAILABLE = 0x80004005;

        /// <summary>
        /// The event category values are 1, 2 and 3. These are small positive numbers with bit 31
        /// clear, so SUCCEEDED returns true for each, and they overlap the low range where S_FALSE
        /// is also 1. They should not be mixed with result codes in one comparison.
        /// </summary>
        public static uint EVENTCAT_SME_BACKUP = 1;
        public static uint EVENTCAT_SME_RESTORE = 2;
        public static uint EVENTCAT_SME_GENERAL = 3;
        /// <summary>
        /// The MSG_ identifiers run from 100 up to 273, rising by one per line with no gaps, so
        /// inserting a name in the middle would shift nothing only if the new one takes the next
        /// free number after 273. All of them are below 0x10000, so HRESULT_CODE returns them
        /// unchanged and SUCCEEDED returns true.
        /// </summary>
        public static uint MSG_SME_SRVRSTART = 100;
        public static uint MSG_SME_SRVRSTOP = 101;
        public static uint MSG_SME_HANDLENOTINSTAL = 102;
        public static uint MSG_SME_BADREQU = 103;
        public static uint MSG_SME_LAUNCH = 104;
        public static uint MSG_SME_GETEXCHINFO = 105;
        public static uint MSG_SME_CONFIG = 106;
        public static uint MSG_SME_GETRESTOREINFO = 107;
        public static uint MSG_SME_GETSNAPSHOTINFO = 108;
        public static uint MSG_SME_GETVLD = 109;
        public static uint MSG_SME_DELOLDSNAPSHOT = 110;
        /// <summary>
        /// MSG_SME_BACKUPFAIL (111) and MSG_SME_BACKUPFAIL2 (137) are separate numbers. Code that
        /// matches one does not match the other.
        /// </summary>
        public static uint MSG_SME_BACKUPFAIL = 111;
        public static uint MSG_SME_RESTOREFAIL = 112;
        public static uint MSG_SME_ERR_ADDDEPENDENCY = 113;
        public static uint MSG_SME_BACKERR_SNAPSHOTLOG = 114;
        public static uint MSG_SME_RESTOREERR_SNAPSHOTLOG = 115;
        public static uint MSG_SME_BACK_PREPARE = 116;
        public static uint MSG_SME_BACK_SETUP = 117;
        public static uint MSG_SME_BACK_SNAPSHOT = 118;
        public static uint MSG_SME_BACK_BACKSG = 119;
        public static uint MSG_SME_BACK_GETLOGPATCH = 120;
        public static uint MSG_SME_BACK_TRUNCATELOG = 121;
        public static uint MSG_SME_BACK_INSTANCEEND = 122;
        public static uint MSG_SME_RESTORE_START = 123;
        public static uint MSG_SME_RESTORE_VERIFY = 124;
        public static uint MSG_SME_RESTORE_SNAPSHOT = 125;
        public static uint MSG_SME_RESTORE_UPDATEHEADER = 126;
        public static uint MSG_SME_RESTORE_COMPLETE = 127;
        public static uint MSG_SME_ADD_DEPENDENCY = 128;
        public static uint MSG_SME_ESEFILE_OK = 129;
        public static uint MSG_SME_ESEFILE_FAIL = 130;
        public static uint MSG_SME_DOUBLE_JOB = 131;
        public static uint MSG_SME_DISABLE_CIRLOGGING = 132;
        public static uint MSG_SME_ERRGET_CIRLOGGING = 133;
        public static uint MSG_SME_WARN_CIRLOGGING = 134;
        /// <summary>
        /// The value is 135. It is separate from SMEERR_OP_USERCANCEL (0xC0041373), so a message
        /// identifier and a result code for the same case never compare equal.
        /// </summary>
        public static uint MSG_SME_USERCANCEL = 135;
        public static uint MSG_SME_VS_NOTONLINE = 136;
        public static uint MSG_SME_BACKUPFAIL2 = 137;
        public static uint MSG_SME_UPGRADE_1TO2 = 138;
        public static uint MSG_SME_NONE_UPGRADE_1TO2 = 139;
        public static uint MSG_SME_LICENSE_VIOLATION = 140;
        public static uint MSG_SME_SNAPRESTORE_LICENSE_VIOLATION = 141;
        public static uint MSG_SME_BACKUP_COMPLETE = 142;
        public static uint MSG_SME_CONFIG_COMPLETE = 143;
        public static uint MSG_SME_BACK_2_SNAPSHOT = 144;
        public static uint MSG_SME_BACK_SNAPSHOT_FAIL = 145;
        public static uint MSG_SME_BACK_SNAPSHOT_NODRV = 146;
        public static uint MSG_SME_SERVERLICENSE_VIOLATION = 147;
        public static uint MSG_SME_SERVERLICENSE_NOLIC = 148;
        public static uint MSG_SME_SERVERLICENSE_OK = 149;
        public static uint MSG_SME_SERVERLICENSE_OK2 = 150;
        public static uint MSG_SME_SERVERLICENSE_GETFAIL = 151;
        public static uint MSG_SME_GETREG_MOREDATA = 152;
        public static uint MSG_SME_DEL_SGSINGLE_FAIL = 153;
        public static uint MSG_SME_DEL_SGSINGLE_OK = 154;
        public static uint MSG_SME_RETENT_CHANGE_FAIL = 155;
        public static uint MSG_SME_RETENT_CHANGE_OK = 156;
        public static uint MSG_SME_SERVERLICENSE_EXPIRED = 157;
        public static uint MSG_SME_SERVERLICENSE_SETOK = 158;
        public static uint MSG_SME_SERVERLICENSE_SETOK2 = 159;
        public static uint MSG_SME_SERVERLICENSE_SETFAILED = 160;
        public static uint MSG_SME_CDOEXM_EXCHINFO = 161;
        public static uint MSG_SME_CDOEXM_WAIT_RETRY = 162;
        public static uint MSG_SME_BACKWARN_DBOFFLINE = 163;
        /// <summary>
        /// The value is 164. It lies in the middle of the run, so renumbering any earlier entry
        /// would break the one-per-line sequence that reaches 273.
        /// </summary>
        public static uint MSG_SME_JOB_TIME = 164;
        public static uint MSG_SME_INIT_E2K = 165;
        public static uint MSG_SME_INIT_E55 = 166;
        public static uint MSG_SME_E2K3_W2K = 167;
        public static uint MSG_SME_E2K3_W2K3 = 168;
        public static uint MSG_SME_VSS_OVERRIDE = 169;
        public static uint MSG_SME_EXCHVER_INITFAIL = 170;
        public static uint MSG_SME_E2K3_NONW2K3 = 171;
        public static uint MSG_SME_VSS_HWPROV_VERSION = 172;
        /// <summary>
        /// Entries 173 to 178 are six consecutive timeout identifiers. Each has its own number, and
        /// none equals SMEERR_BACK_SKYSNAP_TIMEOUT or any other SMEERR_ value.
        /// </summary>
        public static uint MSG_SME_BACKUP_SKYSNAP_TIMEOUT = 173;
        public static uint MSG_SME_BACKUP_THREADREADY_TIMEOUT = 174;
        public static uint MSG_SME_BACKUP_PREPARE_TIMEOUT = 175;
        public static uint MSG_SME_BACKUP_HEADERBK_TIMEOUT = 176;
        public static uint MSG_SME_BACKUP_THREADSNAPSHOT_TIMEOUT = 177;
        public static uint MSG_SME_BACKUP_ALLSGBK_TIMEOUT = 178;
        public static uint MSG_SME_BACKUP_FINISH_SNAPSHOT = 179;
        public static uint MSG_SME_BACKUP_COMPLETE_SNAPSHOT = 180;
        public static uint MSG_SME_RESTORE_ENABLE_MOUNTATSTARUP = 181;
        public static uint MSG_SME_RESTORE_MOUNTSTORE = 182;
        public static uint MSG_SME_RESTORE_DISMOUNTSTORE = 183;
        public static uint MSG_SME_GETEXCHINFO_START = 184;
        public static uint MSG_SME_BACK_SGNAME = 185;
        public static uint MSG_SME_VSSBACK_WAIT_RETRY = 186;
        public static uint MSG_SME_VSSBACK_START = 187;
        public static uint MSG_SME_VSSBACK_INITCOMPLETED = 188;
        public static uint MSG_SME_VSSBACK_GATHERWRITERDATA = 189;
        public static uint MSG_SME_VSSBACK_STARTSNAPSHOT = 190;
        public static uint MSG_SME_VSSBACK_IDWRITER = 191;
        public static uint MSG_SME_VSSBACK_ADDVOLUME = 192;
        public static uint MSG_SME_VSSBACK_COPYLOG_START = 193;
        public static uint MSG_SME_VSSBACK_COPYLOG = 194;
        public static uint MSG_SME_VSSBACK_SAVEDOC_OK = 195;
        public static uint MSG_SME_VSSBACK_SAVEDOC_FAIL = 196;
        public static uint MSG_SME_VSS_LOOPWAIT_START = 197;
        public static uint MSG_SME_VSS_LOOPWAIT_TIMEOUT = 198;
        public static uint MSG_SME_VSS_CHECKWRITER_STATUS = 199;
        public static uint MSG_SME_VSS_WRITER_ERROR = 200;
        public static uint MSG_SME_VSSBACK_SGNOTFOUND = 201;
        /// <summary>
        /// The value is 202. Like every MSG_ entry, it is a plain positive integer and not a
        /// failure code by the sign test.
        /// </summary>
        public static uint MSG_SME_VSSBACK_FAILED = 202;
        public static uint MSG_SME_BACKUP_POSTBACKUP = 203;
        public static uint MSG_SME_BACKUP_ESEFILE_SGSTART = 204;
        public static uint MSG_SME_BACKUP_ESEFILE_SGEND = 205;
        public static uint MSG_SME_BACKUP_ESEFILE_END = 206;
        public static uint MSG_SME_ESEFILE_START = 207;
        public static uint MSG_SME_ESEFILE_REMOTE = 208;
        public static uint MSG_SME_ESEFILE_REMOTE_FAIL = 209;
        public static uint MSG_SME_DELETION_START = 210;
        public static uint MSG_SME_BACKUP_UPDATEMIRROR = 211;
        public static uint MSG_SME_BACKUP_UPDATEMIRROR_FAIL = 212;
        public static uint MSG_SME_RESTORE_LOCATESTM_RETRY = 213;
        public static uint MSG_SME_RESTORE_LOCATEEDB_RETRY = 214;
        public static uint MSG_SME_RUNCMD_OK = 215;
        public static uint MSG_SME_RUNCMD_FAIL = 216;
        public static uint MSG_SME_GETRESTOREINFO_START = 217;
        public static uint MSG_SME_GETSNAPSHOTINFO_START = 218;
        public static uint MSG_SME_RESTORE_VERIFYBACKUP = 219;
        public static uint MSG_SME_VSSRESTORE_START = 220;
        public static uint MSG_SME_VSSRESTORE_INIT = 221;
        public static uint MSG_SME_VSSRESTORE_IDENTIFYWRITER = 222;
        public static uint MSG_SME_VSSRESTORE_SELECT = 223;
        public static uint MSG_SME_VSSRESTORE_SUBSELECT = 224;
        public static uint MSG_SME_VSSRESTORE_DONE = 225;
        /// <summary>
        /// The value is 226. It sits inside the VSS restore sub-run that begins at 220 with
        /// MSG_SME_VSSRESTORE_START.
        /// </summary>
        public static uint MSG_SME_VSSRESTORE_POSTRESTORE_ERROR = 226;
        public static uint MSG_SME_RESTORE_NOTALLRESTORE = 227;
        public static uint MSG_SME_RESTORE_OVERRIDE_ESE = 228;
        public static uint MSG_SME_BACK_BACKTRUNCATELOG = 229;
        public static uint MSG_SME_BACK_BACKLOG = 230;
        public static uint MSG_SME_BACK_TRUNCATELOG_MANUAL = 231;
        public static uint MSG_SME_LAUNCH_VERIFY_CDOEXM = 232;
        public static uint MSG_SME_VERIFY_CDOEXM_VERSION = 233;
        public static uint MSG_SME_VERIFYCDOEXM_WAIT_RETRY = 234;
        public static uint MSG_SME_E2K3_W2K3_SE = 235;
        public static uint MSG_SME_VSSTRANSPORT_OVERRIDE = 236;
        public static uint MSG_SME_E55_NOINFO = 237;
        public static uint MSG_SME_E55_SPVERINFO = 238;
        public static uint MSG_SME_E55_EXT_INFO = 239;
        public static uint MSG_SME_E2K3_WINXP = 240;
        public static uint MSG_SME_E2K3_WINNT = 241;
        public static uint MSG_SME_E2K3_BADPLATFORM = 242;
        public static uint MSG_SME_BACKUP_ESEFILE_SG_FAIL = 243;
        public static uint MSG_SME_BACKUP_ESEFILE_FAIL = 244;
        /// <summary>
        /// MSG_SME_DISABLE_CIRLOGGING_1 (245) differs from MSG_SME_DISABLE_CIRLOGGING (132). The
        /// suffix marks a separate identifier, not an alias.
        /// </summary>
        public static uint MSG_SME_DISABLE_CIRLOGGING_1 = 245;
        public static uint MSG_SME_ESELOG_LOCAL_OK = 246;
        public static uint MSG_SME_ESELOG_REMOTE_OK = 247;
        public static uint MSG_SME_ESELOG_LOCAL_FAILED = 248;
        public static uint MSG_SME_ESELOG_REMOTE_FAILED = 249;
        public static uint MSG_SME_ESELOG_FAILED = 250;
        /// <summary>
        /// Entries 251 to 255 mirror the five MSG_SME_BACKUP_ESEFILE_ entries at 204 to 206 and 243
        /// to 244. They keep their own numbers.
        /// </summary>
        public static uint MSG_SME_BACKUP_ESELOG_SGSTART = 251;
        public static uint MSG_SME_BACKUP_ESELOG_SGEND = 252;
        public static uint MSG_SME_BACKUP_ESELOG_END = 253;
        public static uint MSG_SME_BACKUP_ESELOG_SG_FAIL = 254;
        public static uint MSG_SME_BACKUP_ESELOG_FAIL = 255;
        public static uint MSG_SME_E55_CFG_QUERYDB = 256;
        public static uint MSG_SME_E55RESTORE_START = 257;
        public static uint MSG_SME_E55RESTORE_REGISTER = 258;
        public static uint MSG_SME_E55RESTORE_REGISTER_2 = 259;
        public static uint MSG_SME_E55RESTORE_ENDFAIL = 260;
        public static uint MSG_SME_E55RESTORE_PREPAREFAIL = 261;
        public static uint MSG_SME_E55RESTORE_GETDBFAIL = 262;
        public static uint MSG_SME_VSSBACK_DBOFFLINE = 263;
        public static uint MSG_SME_BACK_SUMMARY = 264;
        public static uint MSG_SME_VSSRESTORE_NOHIGHLOG = 265;
        public static uint MSG_SME_VSSBACK_RETRIEVE_LOGGEN = 266;
        public static uint MSG_SME_ENUMBACKUP_GETLUN_FAIL = 267;
        public static uint MSG_SME_MOUNTPOINT_SETTINGSAVE = 268;
        public static uint MSG_SME_OS_VERSION_SP_LOW = 269;
        public static uint MSG_SME_GETVLD_CLUSTERFLAG = 270;
        public static uint MSG_SME_GETVLD_QUORUMFLAG = 271;
        public static uint MSG_SME_VSSBACK_ESEFAIL_NOTRUNCATE = 272;
        /// <summary>
        /// This is the last message identifier, at 273. A new entry would take 274 to keep the run
        /// gap-free.
        /// </summary>
        public static uint MSG_SME_VSSBACK_BKFAIL_NOTRUNCATE = 273;

        /// <summary>
        /// The SMEERR_ run starts at 0xC0041301 (low word 4865) and rises by one per line. It skips
        /// 0x139E and 0x1482, which the consts at the top hold. All values share the high word
        /// 0xC004, so bit 31 is set and FAILED is true for each, and HRESULT_CODE alone tells them
        /// apart.
        /// </summary>
        public static uint SMEERR_CREATESERVER_KEY = 0xC0041301;
        public static uint SMEERR_SNAPINFO_SERVER = 0xC0041302;
        public static uint SMEERR_BADSNAPINFO_KEY = 0xC0041303;
        public static uint SMEERR_BADSERVANDINFO_KEY = 0xC0041304;
        public static uint SMEERR_NOINSTALL_KEY = 0xC0041305;
        public static uint SMEERR_FAILOPEN_INFOFILE = 0xC0041306;
        public static uint SMEERR_BACK_SSTIMEOUT = 0xC0041307;
        public static uint SMEERR_BACK_NOSG = 0xC0041308;
        public static uint SMEERR_BACK_INVALIDELOG = 0xC0041309;
        public static uint SMEERR_BACK_FAILCOPYLOG = 0xC004130A;
        public static uint SMEERR_BACK_NODATABASE = 0xC004130B;
        public static uint SMEERR_BACK_RENAMEUNKNOWNSHOT = 0xC004130C;
        public static uint SMEERR_BACK_COPYLOG = 0xC004130D;
        public static uint SMEERR_BACK_DIFFEDBSTM = 0xC004130E;
        public static uint SMEERR_BACK_DIFFSG_DBLOCATION = 0xC004130F;
        public static uint SMEERR_DEL_NOTONVLD = 0xC0041310;
        public static uint SMEERR_DEL_SGNOFOUND = 0xC0041311;
        public static uint SMEERR_BACK_INVALID_LOGGEN = 0xC0041312;
        public static uint SMEERR_BADWR_INFOFILE = 0xC0041313;
        public static uint SMEERR_OPEN_BKINFO = 0xC0041314;
        public static uint SMEERR_GET_BKINFO = 0xC0041315;
        public static uint SMEERR_TOTALDB_BKINFO = 0xC0041316;
        public static uint SMEERR_TOTALLOG_BKINFO = 0xC0041317;
        public static uint SMEERR_VLD_BKINFO = 0xC0041318;
        public static uint SMEERR_UPDATERECENT_DOUBLE_SNAPINFOFILE = 0xC0041319;
        public static uint SMEERR_UPDATERECENT_NOSNAPINFO = 0xC004131A;
        public static uint SMEERR_UPDATERECENT_NOSNAPINFOFOLDER = 0xC004131B;
        public static uint SMEERR_UPDATERECENT_BACKUP = 0xC004131C;
        public static uint SMEERR_SNAPINFO_DIR_NOSG = 0xC004131D;
        public static uint SMEERR_SNAPINFO_SGDIR_NOSNAPSHOT = 0xC004131E;
        public static uint SMEERR_RESTORE_DIFFSERVER_FROMBACKUP = 0xC004131F;
        /// <summary>
        /// The run passes 0x1320 here. HRESULT_CODE(0xC0041320) = 0x1320 = 4896, which equals 4865
        /// + 31 and matches its distance from the first entry.
        /// </summary>
        public static uint SMEERR_RESTORE_DISMOUNT_SG = 0xC0041320;
        public static uint SMEERR_RESTORE_FAILCOPY_LOG = 0xC0041321;
        public static uint SMEERR_RESTORE_UPDATEHEADER_FAILOPENDB = 0xC0041322;
        public static uint SMEERR_RESTORE_UPDATEHEADER_FAILOPENHEADER = 0xC0041323;
        public static uint SMEERR_RESTORE_UPDATEHEADER_WRITE = 0xC0041324;
        public static uint SMEERR_RESTORE_CREATETEMPDIR = 0xC0041325;
        public static uint SMEERR_RESTORE_NULLDATA = 0xC0041326;
        public static uint SMEERR_RESTORE_NEWDB_NOFOUND = 0xC0041327;
        public static uint SMEERR_RESTORE_NEWDB_PATHCHANGED = 0xC0041328;
        public static uint SMEERR_RESTORE_SNAPINFODIR = 0xC0041329;
        public static uint SMEERR_ESEUTIL_ERRSPAWN = 0xC004132A;
        public static uint SMEERR_ESEFILE_ERRSPAWN = 0xC004132B;
        public static uint SMEERR_ESEUTIL_OPENRESULT = 0xC004132C;
        public static uint SMEERR_ESEUTIL_FINDITEM = 0xC004132D;
        public static uint SMEERR_ESEUTIL_TIME_MISMATCH = 0xC004132E;
        public static uint SMEERR_ESEUTIL_GEN_MISMATCH = 0xC004132F;
        public static uint SMEERR_ESEUTIL_SIGN_MISMATCH = 0xC0041330;
        public static uint SMEERR_ESEUTIL_GEN_MISMATCH_SAMEFILE = 0xC0041331;
        public static uint SMEERR_ESEUTIL_CREATETIME_SAMEFILE = 0xC0041332;
        public static uint SMEERR_ESEUTIL_GENTIME_SAMEFILE = 0xC0041333;
        public static uint SMEERR_ESEUTIL_SIGN_SAMEFILE = 0xC0041334;
        public static uint SMEERR_ESEUTIL_SIGN_DBLOG = 0xC0041335;
        public static uint SMEERR_ESEUTIL_SIGN_DBS = 0xC0041336;
        public static uint SMEERR_SIGN_DBS_NOFOUND = 0xC0041337;
        public static uint SMEERR_ESEUTIL_NOLOG_BACKUPSET = 0xC0041338;
        public static uint SMEERR_ESEUTIL_INVALIDLOGNAME = 0xC0041339;
        public static uint SMEERR_ESEUTIL_EDBNOFOUND = 0xC004133A;
        public static uint SMEERR_ESEUTIL_STMNOFOUND = 0xC004133B;
        public static uint SMEERR_ESEUTIL_EDBHEADERNOFOUND = 0xC004133C;
        public static uint SMEERR_PATH_OPASSERT = 0xC004133D;
        /// <summary>
        /// From here through SMEERR_DELSHOT_NOVLDINFOFILE the low words run from 0x133E to 0x1342.
        /// </summary>
        public static uint SMEERR_SKY_INVALIDDRIVE = 0xC004133E;
        public static uint SMEERR_DELSHOT_NULLPOINTER = 0xC004133F;
        public static uint SMEERR_DELSHOT_INDEX = 0xC0041340;
        public static uint SMEERR_DELSHOT_NOINFOFILE = 0xC0041341;
        public static uint SMEERR_DELSHOT_NOVLDINFOFILE = 0xC0041342;
        public static uint SMEERR_CONFIG_DIFEDBSTM = 0xC0041343;
        public static uint SMEERR_LOADLIB_ESE = 0xC0041344;
        public static uint SMEERR_ESEFILE_NOFOUND = 0xC0041345;
        public static uint SMEERR_ESEFILE_FAIL = 0xC0041346;
        public static uint SMEERR_ESEFILE_INIT = 0xC0041347;
        public static uint SMEERR_BADESEFILE_KEY = 0xC0041348;
        public static uint SMEERR_ESEFILE_NULLSTRUCT = 0xC0041349;
        public static uint SMEERR_ESEFILE_EDBNOFOUND = 0xC004134A;
        public static uint SMEERR_ESEFILE_SGINFOPATH_NOFOUND = 0xC004134B;
        public static uint SMEERR_ESEFILE_OPENRESULT = 0xC004134C;
        public static uint SMEERR_GETEXCH_DIFFNAME = 0xC004134D;
        public static uint SMEERR_ACCESS_OPENTOKEN = 0xC004134E;
        public static uint SMEERR_ACCESS_SETBACKUP = 0xC004134F;
        public static uint SMEERR_ACCESS_SETRESTORE = 0xC0041350;
        public static uint SMEERR_ACCESS_ADJTOKEN = 0xC0041351;
        public static uint SMEERR_ACCESS_ADJTOKENBK = 0xC0041352;
        public static uint SMEERR_ACCESS_ADJTOKENRES = 0xC0041353;
        public static uint SMEERR_BACKLOG_INVALIDLOG = 0xC0041354;
        public static uint SMEERR_BACKLOG_INVALIDSNAPINFO = 0xC0041355;
        public static uint SMEERR_BACKLOG_SAMEDRIVE = 0xC0041356;
        public static uint SMEERR_GETIIS_BADTYPE = 0xC0041357;
        public static uint SMEERR_BACKSG_CREATE_EDBHEADER = 0xC0041358;
        public static uint SMEERR_BACKSG_WRITE_EDBHEADER = 0xC0041359;
        public static uint SMEERR_CONFIG_MOVESNAPINFO = 0xC004135A;
        public static uint SMEERR_RESTORE_FREESPACE = 0xC004135B;
        public static uint SMEERR_REG_QUERYDATA = 0xC004135C;
        public static uint SMEERR_BACK_GETFREEINFO = 0xC004135D;
        public static uint SMEERR_BACK_NOFREESPACE = 0xC004135E;
        public static uint SMEERR_CONFIG_DEPENDENCY = 0xC004135F;
        public static uint SMEERR_SERVER_BKINFO = 0xC0041360;
        public static uint SMEERR_ARCH_SERVERMISMATCH = 0xC0041361;
        public static uint SMEERR_ARCH_NOEDBDIR = 0xC0041362;
        public static uint SMEERR_ARCH_NOLOGDIR = 0xC0041363;
        public static uint SMEERR_SNAPINFO_NOFOUND = 0xC0041364;
        public static uint SMEERR_ESE_TERMINATED = 0xC0041365;
        public static uint SMEERR_PREVBK_MISMATCH = 0xC0041366;
        public static uint SMEERR_PREVBK_TIMEMISMATCH = 0xC0041367;
        public static uint SMEERR_PREVBK_NOMATCH = 0xC0041368;
        public static uint SMEERR_PREVBK_COUNTMISMATCH = 0xC0041369;
        public static uint SMEERR_PREVBK_DBCOUNT = 0xC004136A;
        public static uint SMEERR_PREVBK_NOTALLMATCH = 0xC004136B;
        public static uint SMEERR_JOB_RUNNING = 0xC004136C;
        public static uint SMEERR_TEMPDIR_INVALID = 0xC004136D;
        public static uint SMEERR_CLUSTER_GROUP_VLDNOFOUND = 0xC004136E;
        public static uint SMEERR_CLUSTER_GETGROUP_BYVLD = 0xC004136F;
        public static uint SMEERR_INVALIDTYPE_CIRLOGGING = 0xC0041370;
        public static uint SMEERR_FAILDISABLE_CIRLOGGING = 0xC0041371;
        /// <summary>
        /// The name suggests an outcome that went through, but 0xC0041372 has bit 31 set, so FAILED
        /// returns true for it. A caller must compare for equality to handle it apart from real
        /// failures.
        /// </summary>
        public static uint SMEERR_OKDISABLE_CIRLOGGING = 0xC0041372;
        /// <summary>
        /// The value is 0xC0041373, with low word 0x1373 = 4979. This is the result-code
        /// counterpart to MSG_SME_USERCANCEL and never equal to it.
        /// </summary>
        public static uint SMEERR_OP_USERCANCEL = 0xC0041373;
        public static uint SMEERR_BK_EXTENSION_INVALID = 0xC0041374;
        public static uint SMEERR_DIFFSG_LOCALVLD = 0xC0041375;
        public static uint SMEERR_RESTORE_ALLDB_ONLOCAL = 0xC0041376;
        public static uint SMEERR_RESTORE_RESOFFLINE_TIMEOUT = 0xC0041377;
        public static uint SMEERR_RESTORE_GROUPONLINE_TIMEOUT = 0xC0041378;
        public static uint SMEERR_CLUSTER_GROUP_VSNOFOUND = 0xC0041379;
        public static uint SMEERR_CLUSTER_RES_SANOFOUND = 0xC004137A;
        public static uint SMEERR_DEPEND_RESOFFLINE_TIMEOUT = 0xC004137B;
        public static uint SMEERR_DEPEND_GROUPONLINE_TIMEOUT = 0xC004137C;
        public static uint SMEERR_SETPOINTER_INFOFILE = 0xC004137D;
        public static uint SMEERR_RESTORE_RENAMEFOLDER = 0xC004137E;
        public static uint SMEERR_FLAG_RENAMEDIR = 0xC004137F;
        public static uint SMEERR_FLAG_CLUSTERFAILOVER = 0xC0041380;
        public static uint SMEERR_RESTORE_UNKNOWNFAIL = 0xC0041381;
        public static uint SMEERR_BACKSG_WRITE_EDBFOOTER = 0xC0041382;
        public static uint SMEERR_RESTORE_UPDATEHEADER_READDATA = 0xC0041383;
        public static uint SMEERR_RESTORE_UPDATEHEADER_READSIZE = 0xC0041384;
        public static uint SMEERR_RESTORE_UPDATEHEADER_MOVEHEADER2 = 0xC0041385;
        public static uint SMEERR_RESTORE_UPDATEHEADER_MOVEHEADER = 0xC0041386;
        public static uint SMEERR_CLUSTER_VS_OFFLINE = 0xC0041387;
        public static uint SMEERR_CLUSTER_VS_PENDING = 0xC0041388;
        public static uint SMEERR_SNAPSHOT_NOTEXIST = 0xC0041389;
        public static uint SMEERR_ESEUTIL_LOGFAIL = 0xC004138A;
        public static uint SMEERR_ESEUTIL_DBFAIL = 0xC004138B;
        public static uint SMEERR_RESTORE_SIFDBSAME = 0xC004138C;
        public static uint SMEERR_SETAD_INVALIDTYPE = 0xC004138D;
        public static uint SMEERR_HASSELBLAD1_NOSP2 = 0xC004138E;
        public static uint SMEERR_ESEUTIL_TIMEOUT = 0xC004138F;
        public static uint SMEERR_EDBFOOTER_CHECKSUM = 0xC0041390;
        public static uint SMEERR_EDBFOOTER_TIMEOUT = 0xC0041391;
        public static uint SMEERR_EDBFOOTER_TEMPFILE = 0xC0041392;
        public static uint SMEERR_EDBFOOTER_SPAWNESEFILE = 0xC0041393;
        public static uint SMEERR_EDBFOOTER_OPENRESULT = 0xC0041394;
        public static uint SMEERR_EDBFOOTER_MOVEPOINTER = 0xC0041395;
        public static uint SMEERR_EDBFOOTER_INVALIDPOINTER = 0xC0041396;
        public static uint SMEERR_EDBFOOTER_OPENHEAD = 0xC0041397;
        public static uint SMEERR_EDBFOOTER_GETSIZE = 0xC0041398;
        public static uint SMEERR_BKSET_TIMESTAMP = 0xC0041399;
        public static uint SMEERR_BK_READYSNASPHOT_TIMEOUT = 0xC004139A;
        public static uint SMEERR_BK_FINISH_TIMEOUT = 0xC004139B;
        /// <summary>
        /// Between this line and the next, the run jumps from 0x139D to 0x139F. The missing 0x139E
        /// is SMEERR_BK_FAILED_INIT, which is a const so it can be a case label.
        /// </summary>
        public static uint SMEERR_BK_ALLBAD = 0xC004139C;
        public static uint SMEERR_BK_READYBK_TIMEOUT = 0xC004139D;
        public static uint SMEERR_BK_FAILED_SNAPSHOT = 0xC004139F;
        public static uint SMEERR_UPGRADE_SERVER_MISMATCH = 0xC00413A0;
        public static uint SMEERR_SNAPDRIVE_VERSION1 = 0xC00413A1;
        public static uint SMEERR_SNAPDRIVE_VERSION_TOONEW = 0xC00413A2;
        public static uint SMEERR_ASUP_SET_REGISTRY = 0xC00413A3;
        public static uint SMEERR_ASUP_OPEN_REGISTRY = 0xC00413A4;
        public static uint SMEERR_LICENSE_SME_VIOLATION = 0xC00413A5;
        public static uint SMEERR_LICENSE_SNAPRESTORE_VIOLATION = 0xC00413A6;
        public static uint SMEERR_BACKUP_NOINSTANT = 0xC00413A7;
        public static uint SMEERR_CONNECT_VERSION_OLD_1R1 = 0xC00413A8;
        public static uint SMEERR_CONNECT_VERSION_NEWER = 0xC00413A9;
        public static uint SMEERR_ESEFILE_EXCH_NOFOUND = 0xC00413AA;
        public static uint SMEERR_SET_REPORTFOLDER_PATHINVALID = 0xC00413AB;
        /// <summary>
        /// The low word is 0x13AC, which is 5036.
        /// </summary>
        public static uint SMEERR_BK_SGZERO = 0xC00413AC;
        public static uint SMEERR_NOTIFYSETTING_FAIL = 0xC00413AD;
        public static uint SMEERR_BK_RENAMESHOT_NODRV = 0xC00413AE;
        public static uint SMEERR_SNAPDRIVE_NOTINSTALL = 0xC00413AF;
        public static uint SMEERR_BK_THREAD_PREP_TIMEOUT = 0xC00413B0;
        public static uint SMEERR_BK_SNAPSHOT_SNAPINFO = 0xC00413B1;
        public static uint SMEERR_RESTORE_FAIL_SNAPSHOTLOG = 0xC00413B2;
        public static uint SMEERR_BK_SNAPSHOT_FAILRETURN = 0xC00413B3;
        public static uint SMEERR_ESEUTIL_PATH_NOFOUND = 0xC00413B4;
        public static uint SMEERR_RUNCMD_PATH_NOFOUND = 0xC00413B5;
        public static uint SMEERR_RUNCMD_PATH_NOINIT = 0xC00413B6;
        public static uint SMEERR_RUNCMD_SETPATH_NOFOUND = 0xC00413B7;
        public static uint SMEERR_SERVERLICENSE_INVALID = 0xC00413B8;
        public static uint SMEERR_CONNECT_VERSION_OLD_2 = 0xC00413B9;
        public static uint SMEERR_VSSBACK_NOFREESPACE = 0xC00413BA;
        public static uint SMEERR_VSSBACK_FREESPACEOK = 0xC00413BB;
        public static uint SMEERR_VSSBACK_NONSELECTED = 0xC00413BC;
        public static uint SMEERR_RESTORE_INVALIDELOG = 0xC00413BD;
        public static uint SMEERR_VSS_ASYN_TIMEOUT = 0xC00413BE;
        public static uint SMEERR_ESEUTIL_NOFOUND = 0xC00413BF;
        public static uint SMEERR_ESEFILE_INVALID = 0xC00413C0;
        public static uint SMEERR_ESEUTIL_INVALID = 0xC00413C1;
        public static uint SMEERR_VERIFYFILE_NOFOUND = 0xC00413C2;
        public static uint SMEERR_RESTORE_ISDOWN = 0xC00413C3;
        public static uint SMEERR_SVRDEPEND_ADDED = 0xC00413C4;
        public static uint SMEERR_RESTORE_LOGNOENOUGH = 0xC00413C5;
        public static uint SMEERR_VSSBACK_WRITERNOFOUND = 0xC00413C6;
        /// <summary>
        /// Six writer-error codes follow in order, from 0x13C7 to 0x13CC. Each has the SMEERR_
        /// prefix and the shared 0xC004 high word, so none of them equals a raw value defined
        /// outside this class.
        /// </summary>
        public static uint SMEERR_VSS_E_WRITERERROR_INCONSISTENTSNAPSHOT = 0xC00413C7;
        public static uint SMEERR_VSS_E_WRITERERROR_OUTOFRESOURCES = 0xC00413C8;
        public static uint SMEERR_VSS_E_WRITERERROR_TIMEOUT = 0xC00413C9;
        public static uint SMEERR_VSS_E_WRITERERROR_RETRYABLE = 0xC00413CA;
        public static uint SMEERR_VSS_E_WRITERERROR_NONRETRYABLE = 0xC00413CB;
        public static uint SMEERR_VSS_E_WRITERERROR_RECOVERY_FAILED = 0xC00413CC;
        public static uint SMEERR_VSSBACK_SGOFFLINE = 0xC00413CD;
        public static uint SMEERR_CONFIG_SGNOFOUND = 0xC00413CE;
        public static uint SMEERR_CONFIG_NOSG_USEACCOUNT = 0xC00413CF;
        public static uint SMEERR_SERVERLICENSE_EXPIRE = 0xC00413D0;
        public static uint SMEERR_SERVERLICENSE_MAILBOXLIMITS = 0xC00413D1;
        public static uint SMEERR_EXCH55_FEATUREDISABLE = 0xC00413D2;
        public static uint SMEERR_EX55CFG_COPYDB = 0xC00413D3;
        public static uint SMEERR_EX55CFG_COPYTEMP = 0xC00413D4;
        public static uint SMEERR_EX55CFG_COPYCHK = 0xC00413D5;
        public static uint SMEERR_EX55CFG_COPYLOG = 0xC00413D6;
        public static uint SMEERR_SNAPDRIVE_NOTINTERFACE4 = 0xC00413D7;
        public static uint SMEERR_BASE_CREATESIF = 0xC00413D8;
        public static uint SMEERR_BASE_NEWSIF_EXIST = 0xC00413D9;
        public static uint SMEERR_CONFIG_NOTIFYSETTING_FAIL = 0xC00413DA;
        public static uint SMEERR_DELETE_ONESNAPSHOT = 0xC00413DB;
        public static uint SMEERR_RESTORE_RSGINSTALLED = 0xC00413DC;
        public static uint SMEERR_VSS_TRANSPORTABLE_W2KSE = 0xC00413DD;
        public static uint SMEERR_RESTORE_LUNINUSE = 0xC00413DE;
        public static uint SMEERR_BACK_SKYSNAP_TIMEOUT = 0xC00413DF;
        public static uint SMEERR_ESEUTIL_NOTHINGTEST = 0xC00413E0;
        /// <summary>
        /// The low word is 0x13E1, which is 5089.
        /// </summary>
        public static uint SMEERR_VSSHWPROV_GALDALOR_NOFOUND = 0xC00413E1;
        public static uint SMEERR_VSSHWPROV_VERSIONTOONEW = 0xC00413E2;
        public static uint SMEERR_CDOEXM_CATASTROPHIC = 0xC00413E3;
        public static uint SMEERR_RESTORE_ESEFILE_NOTNEED = 0xC00413E4;
        public static uint SMEERR_RESTORE_VSS_LOADDOC = 0xC00413E5;
        public static uint SMEERR_SERVCTRL_WAIT_HINT = 0xC00413E6;
        public static uint SMEERR_SERVCTRL_LOCK_DB = 0xC00413E7;
        public static uint SMEERR_SIFITEM_NOFOUND = 0xC00413E8;
        public static uint SMEERR_BACKUP_PREPARE_SGNOFOUND = 0xC00413E9;
        public static uint SMEERR_BACKUP_INIT = 0xC00413EA;
        public static uint SMEERR_BACKUP_DELETE_LOG = 0xC00413EB;
        public static uint SMEERR_CDOEXM_INIT = 0xC00413EC;
        public static uint SMEERR_RESTORE_DB_NOFOUND = 0xC00413ED;
        public static uint SMEERR_RESTORE_DB_MISMATCH = 0xC00413EE;
        public static uint SMEERR_RESTORE_GETLOGFOLDER = 0xC00413EF;
        public static uint SMEERR_RESTORE_GETLOGFOLDER_INVALID = 0xC00413F0;
        public static uint SMEERR_RESTORE_INVLAID_LOGNUM = 0xC00413F1;
        public static uint SMEERR_GETSNAP_RETURNLIST_SIF = 0xC00413F2;
        public static uint SMEERR_GETSNAP_RETURNLIST_RESTORE = 0xC00413F3;
        public static uint SMEERR_GETSNAP_RETURNLIST_DB = 0xC00413F4;
        public static uint SMEERR_GETSNAP_RETURNLIST_LOG = 0xC00413F5;
        public static uint SMEERR_GETSNAP_RETURNLIST_LOGRESTORE = 0xC00413F6;
        public static uint SMEERR_GETSNAP_EXINFO_POINTER = 0xC00413F7;
        public static uint SMEERR_GETSNAP_SGGROUP = 0xC00413F8;
        public static uint SMEERR_CDOEXM_SGNOFOUND = 0xC00413F9;
        public static uint SMEERR_MISC_GETDISKLIST = 0xC00413FA;
        public static uint SMEERR_MISC_GETDISKS = 0xC00413FB;
        public static uint SMEERR_MISC_GETDISKS_ALL = 0xC00413FC;
        public static uint SMEERR_MISC_ONESNAPSHOT = 0xC00413FD;
        public static uint SMEERR_CHANGERETENT_OLDNAME = 0xC00413FE;
        public static uint SMEERR_MISC_CHECKPOINT_NOFOUND = 0xC00413FF;
        public static uint SMEERR_MISC_CHECKPOINT_EXITCODE = 0xC0041400;
        public static uint SMEERR_MISC_COPYFILE = 0xC0041401;
        public static uint SMEERR_RESTORE_ALLOCMEM = 0xC0041402;
        public static uint SMEERR_GETRESTORE_CREATEDIR = 0xC0041403;
        public static uint SMEERR_GETRESTORE_DIRNOFOUND = 0xC0041404;
        public static uint SMEERR_MISC_COPYLOG = 0xC0041405;
        public static uint SMEERR_DELETE_INDEXNOFOUND = 0xC0041406;
        public static uint SMEERR_DELETE_SIFNOFOUND = 0xC0041407;
        public static uint SMEERR_VSSBACKUP_INSTANCEID = 0xC0041408;
        public static uint SMEERR_VSSBACKUP_WRITERMETADATA = 0xC0041409;
        public static uint SMEERR_VSSBACKUP_NOCOMPONENT = 0xC004140A;
        public static uint SMEERR_VSSBACKUP_INVALID_CHECKPOINT = 0xC004140B;
        public static uint SMEERR_VSSBACKUP_CHECKPOINT_NULL = 0xC004140C;
        public static uint SMEERR_VSSBACKUP_SIFUPDATE_NONDBINDEX = 0xC004140D;
        public static uint SMEERR_VSSBACKUP_SIFUPDATE_DBINDEX = 0xC004140E;
        public static uint SMEERR_VSSBACKUP_COPYXML = 0xC004140F;
        public static uint SMEERR_VSSRESTORE_SIFCOMPONMENT = 0xC0041410;
        public static uint SMEERR_VSSRESTORE_SIFLOGICAL = 0xC0041411;
        public static uint SMEERR_VSSRESTORE_METADATA_NOFOUND = 0xC0041412;
        public static uint SMEERR_RESTORE_PIT_SINGLEDB = 0xC0041413;
        public static uint SMEERR_RESTORE_SYSPATH_CHANGED = 0xC0041414;
        public static uint SMEERR_ARCHIVE_XMLFILE_NOFOUND = 0xC0041415;
        public static uint SMEERR_ESEUTIL_NOTSET = 0xC0041416;
        public static uint SMEERR_ESEFILE_NOTSET = 0xC0041417;
        public static uint SMEERR_BACK55_BADATTACH = 0xC0041418;
        public static uint SMEERR_BACK55_NOTONLUN = 0xC0041419;
        public static uint SMEERR_BACK55_WRONGPATH = 0xC004141A;
        public static uint SMEERR_BACK55_CREATELOG = 0xC004141B;
        public static uint SMEERR_BACK55_WRITELOG = 0xC004141C;
        public static uint SMEERR_CFG55_LOGPATH = 0xC004141D;
        public static uint SMEERR_CFG55_SYSPATH = 0xC004141E;
        public static uint SMEERR_CFG55_EDBEXTENSION = 0xC004141F;
        public static uint SMEERR_CFG55_SERVERATTACH = 0xC0041420;
        public static uint SMEERR_CFG55_COPYDSAHIER = 0xC0041421;
        public static uint SMEERR_CFG55_REGDBPATH = 0xC0041422;
        public static uint SMEERR_CFG55_DBPATHMISMATCH = 0xC0041423;
        public static uint SMEERR_CFG55_SAVETEMPREG = 0xC0041424;
        public static uint SMEERR_CFG55_SAVEDBREG = 0xC0041425;
        public static uint SMEERR_HASSELBLAD4_E2K_NOSP3 = 0xC0041426;
        public static uint SMEERR_HASSELBLAD4_E55_NOSP4 = 0xC0041427;
        public static uint SMEERR_CFG_E2K_FILEEXIST = 0xC0041428;
        public static uint SMEERR_EX55_NOSPACE = 0xC0041429;
        /// <summary>
        /// The four resource-state codes from 0x142A to 0x142D each have bit 31 set, so FAILED is
        /// true even for the _ONLINE state. Telling states apart needs equality tests, and the
        /// fifth state, _PENDING, is defined further down at 0x1478.
        /// </summary>
        public static uint SMEERR_MSCS_RESSTATE_UNKNOWN = 0xC004142A;
        public static uint SMEERR_MSCS_RESSTATE_ONLINE = 0xC004142B;
        public static uint SMEERR_MSCS_RESSTATE_OFFLINE = 0xC004142C;
        public static uint SMEERR_MSCS_RESSTATE_OTHER = 0xC004142D;
        public static uint SMEERR_ESEUTIL_GETPATH = 0xC004142E;
        public static uint SMEERR_ESEFILE_GETPATH = 0xC004142F;
        public static uint SMEERR_ESEUTIL_VERSION = 0xC0041430;
        public static uint SMEERR_ESEUTIL_E2K3SP1_VERSION = 0xC0041431;
        public static uint SMEERR_ESEFILE_VERSION = 0xC0041432;
        public static uint SMEERR_ESEUTIL_GETVER = 0xC0041433;
        public static uint SMEERR_ESEFILE_GETVER = 0xC0041434;
        public static uint SMEERR_ESEUTIL_SPAWN_BADIMAGE = 0xC0041435;
        public static uint SMEERR_EX55CFG_ISCHKEXIST = 0xC0041436;
        public static uint SMEERR_EX55CFG_DSCHKEXIST = 0xC0041437;
        public static uint SMEERR_SMCFG_NULLMTAPATH = 0xC0041438;
        public static uint SMEERR_MTACFG_QUERYREG = 0xC0041439;
        public static uint SMEERR_MTACFG_PATHMISMATCH = 0xC004143A;
        public static uint SMEERR_MTACFG_SAVETEMPREG = 0xC004143B;
        public static uint SMEERR_MTACFG_SAVEREG = 0xC004143C;
        public static uint SMEERR_SMTPCFG_INVALIDQUEUE = 0xC004143D;
        public static uint SMEERR_SMTPCFG_CREATEBADMAIL = 0xC004143E;
        public static uint SMEERR_SMTPCFG_MOVEBADMAIL = 0xC004143F;
        public static uint SMEERR_SMTPCFG_CREATEPICKUP = 0xC0041440;
        public static uint SMEERR_SMTPCFG_MOVEPICKUP = 0xC0041441;
        public static uint SMEERR_SMTPCFG_CREATEQUEUE = 0xC0041442;
        public static uint SMEERR_SMTPCFG_MOVEQUEUE = 0xC0041443;
        public static uint SMEERR_SMTPCFG_CREATEDROP = 0xC0041444;
        public static uint SMEERR_SMTPCFG_MOVEDROP = 0xC0041445;
        public static uint SMEERR_SMTPCFG_NULLNAME = 0xC0041446;
        public static uint SMEERR_MTACFG_SPAWNTEMP = 0xC0041447;
        public static uint SMEERR_MTACFG_SPAWNTIMEOUT = 0xC0041448;
        public static uint SMEERR_MTACFG_OPENTEMP = 0xC0041449;
        public static uint SMEERR_MTACFG_EXITCODE = 0xC004144A;
        public static uint SMEERR_MTACFG_STRINGFOUND = 0xC004144B;
        public static uint SMEERR_SMTPCFG_NOSERVER = 0xC004144C;
        public static uint SMEERR_CFG55_LOGPATHMISMATCH = 0xC004144D;
        public static uint SMEERR_CFG55_SAVETEMPREG_LOG = 0xC004144E;
        public static uint SMEERR_CFG55_SAVEREG_LOG = 0xC004144F;
        public static uint SMEERR_CFG55_GETSYSPATH = 0xC0041450;
        public static uint SMEERR_CFG55_SYSPATHMISMATCH = 0xC0041451;
        public static uint SMEERR_CFG55_SAVETEMPREG_SYS = 0xC0041452;
        public static uint SMEERR_CFG55_SAVEREG_SYS = 0xC0041453;
        public static uint SMEERR_CFG55_SAVEREG_RESET = 0xC0041454;
        public static uint SMEERR_RESTORE55_GETOTHERDB = 0xC0041455;
        public static uint SMEERR_RESTORE55_NOBACKUP = 0xC0041456;
        public static uint SMEERR_RESTORE55_NOLOGPATH = 0xC0041457;
        public static uint SMEERR_RESTORE55_INVALIDLOGPATH = 0xC0041458;
        public static uint SMEERR_RESTORE55_DBNAME_MISMATCH = 0xC0041459;
        public static uint SMEERR_RESTORE55_NOTLUN = 0xC004145A;
        public static uint SMEERR_RESTORE55_SHARELOG = 0xC004145B;
        public static uint SMEERR_RESTORE55_SHARESIF = 0xC004145C;
        public static uint SMEERR_RESTORE55_DBNOFOUND = 0xC004145D;
        public static uint SMEERR_INIT_VERFAIL = 0xC004145E;
        public static uint SMEERR_CLUSTER_RES55_NOFOUND = 0xC004145F;
        public static uint SMEERR_CLUSTER_RES55_OFFLINETIMEOUT = 0xC0041460;
        public static uint SMEERR_CLUSTER_GROUP55_ONLINETIMEOUT = 0xC0041461;
        public static uint SMEERR_CLUSTER_RES55_ONLINETIMEOUT = 0xC0041462;
        /// <summary>
        /// The group-state codes from 0x1463 to 0x1465 form a separate set from the resource states
        /// above. An online group never compares equal to SMEERR_MSCS_RESSTATE_ONLINE.
        /// </summary>
        public static uint SMEERR_MSCS_GROUPSTATE_OFFLINE = 0xC0041463;
        public static uint SMEERR_MSCS_GROUPSTATE_ONLINE = 0xC0041464;
        public static uint SMEERR_MSCS_GROUPSTATE_OTHER = 0xC0041465;
        public static uint SMEERR_CLUSTER_RES2000_NOFOUND = 0xC0041466;
        public static uint SMEERR_CLUSTER_RES2000_OFFLINETIMEOUT = 0xC0041467;
        public static uint SMEERR_CLUSTER_GROUP2000_ONLINETIMEOUT = 0xC0041468;
        public static uint SMEERR_RESTORE55_DOWNSA = 0xC0041469;
        public static uint SMEERR_MSCS_FAILOVER = 0xC004146A;
        public static uint SMEERR_NFS_LUN = 0xC004146B;
        public static uint SMEERR_BACKUP_CREATELOG = 0xC004146C;
        public static uint SMEERR_BACKUP_WRITELOG = 0xC004146D;
        public static uint SMEERR_ESEUTIL_INFONOFOUND = 0xC004146E;
        public static uint SMEERR_ESELOG_FAIL = 0xC004146F;
        public static uint SMEERR_ESELOG_INIT = 0xC0041470;
        public static uint SMEERR_SNAPDRIVE_NO = 0xC0041471;
        public static uint SMEERR_RESTORE_LOGNOFOUND = 0xC0041472;
        public static uint SMEERR_RESONLINE_TIMEOUT = 0xC0041473;
        public static uint SMEERR_NO_ENOUGH_SPACE = 0xC0041474;
        public static uint SMEERR_VSSBACKUP_COPYLOG_NOCHECKPOINT = 0xC0041475;
        public static uint SMEERR_VSSBACK_OFFLINEDB_SHARELUN = 0xC0041476;
        public static uint SMEERR_VSSBACK_OFFLINEDB_NOSHARE = 0xC0041477;
        /// <summary>
        /// This completes the resource-state set begun at SMEERR_MSCS_RESSTATE_UNKNOWN, but it is
        /// not next to it: its low word is 0x1478 (5240), far after 0x142D.
        /// </summary>
        public static uint SMEERR_MSCS_RESSTATE_PENDING = 0xC0041478;
        public static uint SMEERR_RESTORE_CREATE_LOGDIR = 0xC0041479;
        public static uint SMEERR_RESTORE_LOGNOHIGH = 0xC004147A;
        public static uint SMEERR_MOUNTPOINT_INVALIDDIR = 0xC004147B;
        public static uint SMEERR_MOUNTPOINT_FAILSETUP = 0xC004147C;
        public static uint SMEERR_MOUNTPOINT_RETRIEVEFAIL = 0xC004147D;
        public static uint SMEERR_SME_NOTSUPPORT_E55 = 0xC004147E;
        public static uint SMEERR_VSSBACK_INVALIDCFG = 0xC004147F;
        public static uint SMEERR_VSSBACK_NONSEL_INVALID = 0xC0041480;
        /// <summary>
        /// The run goes from 0x1481 here to 0x1483 on the next line. The missing 0x1482 is the
        /// const SMEERR_BK_OK_VERIFYFAILED at the top.
        /// </summary>
        public static uint SMEERR_ESEBACK_MPROOT = 0xC0041481;
        public static uint SMEERR_EMAIL_NOTIFY_FAILED = 0xC0041483;
        public static uint SMEERR_CONFIG_DBPATH_STUCK = 0xC0041484;
        public static uint SMEERR_CONFIG_OLDDBFILE_STUCK = 0xC0041485;
        public static uint SMEERR_CONFIG_LOGPATH_STUCK = 0xC0041486;
        public static uint SMEERR_CONFIG_OLDLOGFILE_STUCK = 0xC0041487;
        public static uint SMEERR_CONFIG_SYSPATH_STUCK = 0xC0041488;
        public static uint SMEERR_CONFIG_OLDSYSFILE_STUCK = 0xC0041489;
        public static uint SMEERR_ENUMSNAPSHOT_FAILED = 0xC004148A;
        /// <summary>
        /// This is the end of the static run at 0xC004148B, which HRESULT_CODE turns into 5259. The
        /// consts SMEERR_BKUP_SUCCEEDED_INTEGRITY_NOT_CHECKED (0x148C) and SMEERR_ESEUTIL_FOO
        /// (0x148D) continue from here. Any new static code must avoid those two values as well as
        /// 0x14CB, 0x14CC and 0x14F1, which are already taken.
        /// </summary>
        public static uint SMEERR_ESEUTIL_LOGNOTFOUND = 0xC004148B;

        /// <summary>
        /// This carries the standard Windows value of the same name. Bit 31 is set, so FAILED is
        /// true, and HRESULT_CODE returns 0x030C, which is 780. Its high word 0x8009 differs from
        /// the SMEERR_ prefix, so it cannot collide with any SMEERR_ value in full, though the low
        /// words alone could match.
        /// </summary>
        public static uint SEC_E_LOGON_DENIED = 0x8009030C;
    }
}
