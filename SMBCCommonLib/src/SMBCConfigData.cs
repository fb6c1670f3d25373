/*
 * Supplies configuration values: the registry key path for the BC settings, chosen by whether the
 * machine is a cluster member, and a set of static properties. Most of the properties look up one
 * named setting through ReadConfig, convert the boxed result to bool, int, uint or string, and
 * fall back to a matching SMConfigValues default. Initialize queries cluster membership once and
 * caches the answer in bCluster and bInitialized, and DRRegistryKey calls it before reading the
 * flag. The setting-backed properties re-read their value on every get with no caching, so a
 * changed setting takes effect on the next access. A null result, a value of the wrong boxed type
 * or an exception from the read makes a getter return its default instead of throwing.
 */
namespace SMBCCommonLib
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Security;
    using System.Security.Principal;
    using System.ServiceModel;
    using System.Threading;
    using Microsoft.Win32;
    using SMBCInterfaces;
    using SMEStrings;
    using SMStrings;

    /// <summary>
	/// Configuration settings class.
	/// </summary>
    public partial class SMBCConfigData
    {
        /// <summary>
        /// Calls Initialize before reading bCluster, so the first call triggers the native
        /// membership query. On a cluster member the same path is returned with a "Cluster\"
        /// prefix; otherwise the plain SOFTWARE path is returned.
        /// </summary>
        public static string DRRegistryKey()
        {
            string key = null;
            Initialize();
            key = @"SOFTWARE\Network Appliance\SnapManager for Exchange\BC";
            if (bCluster == true)
            {
                key = @"Cluster\SOFTWARE\Network Appliance\SnapManager for Exchange\BC";
            }
            return key;
        }
        /// <summary>
        /// Returns the non-cluster path whatever the cluster state. It still runs Initialize, so
        /// after any call to it bCluster is cached for later callers of DRRegistryKey.
        /// </summary>
        public static string DRRegistryKeyEx()
        {
            string key = null;
            Initialize();
            key = @"SOFTWARE\Network Appliance\SnapManager for Exchange\BC";
            return key;
        }
        /// <summary>
        /// Once bInitialized is true, later calls return without querying again. Both flags are
        /// public and writable, so code that sets bInitialized to true before the first call
        /// prevents the query and leaves bCluster at whatever value it holds.
        /// </summary>
        public static void Initialize()
        {
            if (bInitialized == false)
            {
                int ret = SMBCNative.IsClusterMember(false);
                // Only a return of exactly 1 marks the machine as a cluster member; 0, a negative
                // value or any other number leaves bCluster false.
                if (ret == 1)
                {
                    bCluster = true;
                }
                // Set even when the query reports no membership, so a non-member machine is not
                // queried again on later calls.
                bInitialized = true;
            }
        }
        /// <summary>
        /// Setting names handed to ReadConfig by the properties below. The fields are public and
        /// writable, and a getter reads whatever name its field holds at the time of the get, so
        /// changing a field redirects that property to another setting.
        /// </summary>
        public static string _SeparateMonitor = "separate_monitor";
        public static string _NoTimeOut = "no_timeout";
        public static string _TimeOut = "time_out";
        public static string _tryvbsr = "try_vbsr";
        public static string _AbortOnError = "connect_abortonerror";
        public static string _AbortOnErrorDisconnect = "disconnect_abortonerror";
        public static string _AbortOnErrorRestore = "restore_abortonerror";
        public static string _AbortOnErrorBreak = "break_abortonerror";
        public static string _ConcurrencyLevel = "connect_concurrency";
        public static string _ConcurrencyLevelDisconnect = "disconnect_concurrency";
        public static string _ConcurrencyLevelBreak = "break_concurrency";
        public static string _Throttle = "throttle";
        public static string _CallBackFrequency = "callback_frequency";
        public static string _ForceVbsr = "force_vbsr";
		public static string _Disconnect_if_mp_conflict = "disconnect_if_mp_conflict";
        public static string _Prerequisite_check = "prerequisite_check_select_tasks";
        public static string _Recreate_Resource = "recreate_resource";
        public static string _Dr_Reports = "dr_reports";
        public static string _Debug = "enabledebug";
        public static string _ClusterSmbc = "enableClusapiSmbc";
        public static string _PendingTimeOut = "pending_timeout";
        public static string _OfflineOnlineWait = "offline_online_wait";
        public static string _check_pending_reboot = "check_pending_reboot";
        public static string _try_update_mirrors = "try_update_mirrors";
        public static string _ex07_sleep = "ex07_sleep";
        public static string _ex07_retry = "ex07_retry";
        public static string _err_key = "err_key";
        public static string _err_key_offline = "err_key_offline";
        public static string _clear_stale_volume_guids = "clear_stale_volume_guids";
        public static string _overwrite_track_duplicates = "overwrite_track_duplicates";
        public static string _overwrite_bkground_cleanup = "overwrite_bkground_cleanup";
        /// <summary>
        /// _Session_key and _Pending_State name the Windows Session Manager key and its
        /// PendingFileRenameOperations value, which lists file renames queued for the next reboot;
        /// _Pending_State_Backup is a second value name.
        /// </summary>
        public static string _Session_key = @"SYSTEM\CurrentControlSet\Control\Session Manager";
        public static string _Pending_State = "PendingFileRenameOperations";
        public static string _Pending_State_Backup = "PendingFileRenameOperations_backup";
        public static string _utm_restore = "utm_restore";
        public static string _sd_vbsr_workaround = "sd_vbsr_workaround";
        public static string _sdver_workaround = "sdver_workaround";
        public static string _dismount_source_databases = "dismount_source_databases";
        public static string _retry_connect_luns = "retry_connect_luns";
        public static string _use_exsetup_exe = "use_exsetup_exe";
        public static string _create_netname_res = "create_netname_res";
        public static string SNAPDRIVE_KEY = @"SOFTWARE\Network Appliance\SnapDrive";
        public static string SNAPDRIVE_KEY_IBM = @"SOFTWARE\IBM\SnapDrive";
        /// <summary>
        /// Holds the literal value name "ProductVersion", not a version number.
        /// </summary>
        public static string ProductVersion = "ProductVersion";

        // Is server member of a cluster.
        public static bool bCluster = false;
        /// <summary>
        /// Guards Initialize. Once true, the cluster query is skipped and bCluster keeps whatever
        /// value it has at that moment.
        /// </summary>
        public static bool bInitialized = false;

        /// <summary>
        /// Keys to disable volume restore for VBSR.
        /// </summary>
        public static string _Sd_DisableVolumeRestore = "DisableVolumeRestore";
        /// <summary>
        /// Registry path of a service Parameters key, paired with the DisableVolumeRestore value
        /// name declared just above.
        /// </summary>
        public static string _Sd_Parameters = @"SYSTEM\CurrentControlSet\Services\SWSvc\Parameters";		

        /// <summary>
		/// Should use vbsr while doing volume break restore.
		/// </summary>
        public static bool bTryVbsr
        {
            // Unlike most getters here there is no null check. A null result makes the unboxing
            // cast throw, and the catch returns SMConfigValues._TryVbsr, the same default the
            // other getters return for null.
            get
            {
                object objval = null;
                try
                {
                    object obj = ReadConfig(_tryvbsr);
                    // Unboxing needs a boxed int exactly; a boxed long, uint, string or any other
                    // type throws InvalidCastException, and the catch supplies the default. The
                    // same holds for every (int)obj cast in this class.
                    int val = (int)obj;
                    // Any positive value turns the option on; 0 or a negative value such as -1
                    // turns it off.
                    if (val > 0)
                        return true;
                    else
                        return false;
                }
                catch (Exception e)
                {
                    return SMConfigValues._TryVbsr;
                }
                finally
                {
                    objval = null;
                }
            }
        }

		/// <summary>
		/// Disconnect if any mount point conflict.
		/// </summary>
		public static bool disconnect_if_mp_conflict
		{
			// Follows the usual pattern: null gives the SMConfigValues default, a positive int
			// gives true, zero or a negative int gives false, and any exception gives the default.
			get
			{
				object objval = null;
				try
				{
					object obj = ReadConfig(_Disconnect_if_mp_conflict);
					if(obj == null)
					{
						return SMConfigValues._disconnect_if_mp_conflict;
					}
					int val = (int)obj;
					if(val > 0)
						return true;
					else
						return false;
				}
				catch(Exception e)
				{
					return SMConfigValues._disconnect_if_mp_conflict;
				}
				finally
				{
					objval = null;
				}
			}
		}

		/// <summary>
		/// Should use a separate thread to peek the current status.
		/// </summary>
		public static bool bSeparateMonitor
		{
			// Same parse as the other bool getters, with SMConfigValues._SeparateMonitor used both
			// for a null value and for a failed read or cast.
			get
			{
				object objval = null;
				try
				{
					object obj = ReadConfig(_SeparateMonitor);
					if(obj == null)
					{
						return SMConfigValues._SeparateMonitor;
					}
					int val = (int)obj;
					if(val > 0)
						return true;
					else
						return false;
				}
				catch(Exception e)
				{
					return SMConfigValues._SeparateMonitor;
				}
				finally
				{
					objval = null;
				}
			}
		}

		/// <summary>
		/// Should timeout if got no response in stipulated time.
		/// </summary>
        public static bool bNoTimeOut
        {
            // Only reports the stored flag; a stored 5 reads as true and a stored 0 as false, with
            // SMConfigValues._NoTimeOut as the fallback for null and for exceptions.
            get
            {
                object objval = null;
                try
                {
                    object obj = ReadConfig(_NoTimeOut);
                    if (obj == null)
                    {
                        return SMConfigValues._NoTimeOut;
                    }
                    int val = (int)obj;
                    if (val > 0)
                        return true;
                    else
                        return false;
                }
                catch (Exception e)
                {
                    return SMConfigValues._NoTimeOut;
                }
                finally
                {
                    objval = null;
                }
            }
        }

		/// <summary>
		/// Timeout duration.
		/// </summary>
        public static uint nTimeOut
        {
            get
            {
                object objval = null;
                try
                {
                    object obj = ReadConfig(_TimeOut);
                    if (obj == null)
                    {
                        return SMConfigValues._TimeOut;
                    }
                    // The value is unboxed as int and then converted to uint. In C#'s default
                    // unchecked context a negative number wraps, so -1 becomes 4294967295, while
                    // 30 stays 30. A value boxed directly as uint fails the int unboxing and
                    // yields the default.
                    uint val = (uint)((int)obj);
                    return val;
                }
                catch (Exception e)
                {
                    return SMConfigValues._TimeOut;
                }
                finally
                {
                    objval = null;
                }
            }
        }

		/// <summary>
		/// Abort script on any error during connection.
		/// </summary>
        public static bool bAbortOnError
        {
            // Reads the connect setting through _AbortOnError but falls back to
            // SMConfigValues._AbortOnErrorConnect. The disconnect, restore and break getters below
            // repeat this with their own setting names and defaults.
            get
            {
                object objval = null;
                try
                {
                    object obj = ReadConfig(_AbortOnError);
                    if (obj == null)
                    {
                        return SMConfigValues._AbortOnErrorConnect;
                    }
                    int val = (int)obj;
                    if (val > 0)
                        return true;
                    else
                        return false;
                }
                catch (Exception e)
                {
                    return SMConfigValues._AbortOnErrorConnect;
                }
                finally
                {
                    objval = null;
                }
            }
        }

		/// <summary>
		/// Abort script on any error during disconnect.
		/// </summary>
        public static bool bAbortOnErrorDisconnect
        {
            // Disconnect variant: the setting name comes from _AbortOnErrorDisconnect and the
            // default from SMConfigValues._AbortOnErrorDisConnect.
            get
            {
                object objval = null;
                try
                {
                    object obj = ReadConfig(_AbortOnErrorDisconnect);
                    if (obj == null)
                    {
                        return SMConfigValues._AbortOnErrorDisConnect;
                    }
                    int val = (int)obj;
                    if (val > 0)
                        return true;
                    else
                        return false;
                }
                catch (Exception e)
                {
                    return SMConfigValues._AbortOnErrorDisConnect;
                }
                finally
                {
                    objval = null;
                }
            }
        }

		/// <summary>
		/// Abort script on any error during restore.
		/// </summary>
        public static bool bAbortOnErrorRestore
        {
            // Restore variant; a stored 1 aborts on error, a stored 0 continues, and a missing or
            // mistyped value uses SMConfigValues._AbortOnErrorRestore.
            get
            {
                object objval = null;
                try
                {
                    object obj = ReadConfig(_AbortOnErrorRestore);
                    if (obj == null)
                    {
                        return SMConfigValues._AbortOnErrorRestore;
                    }
                    int val = (int)obj;
                    if (val > 0)
                        return true;
                    else
                        return false;
                }
                catch (Exception e)
                {
                    return SMConfigValues._AbortOnErrorRestore;
                }
                finally
                {
                    objval = null;
                }
            }
        }

		/// <summary>
		/// Abort script on error during breakoff.
		/// </summary>
        public static bool bAbortOnErrorBreak
        {
            // Break variant, with the same null, cast and positive-value rules as the connect
            // getter.
            get
            {
                object objval = null;
                try
                {
                    object obj = ReadConfig(_AbortOnErrorBreak);
                    if (obj == null)
                    {
                        return SMConfigValues._AbortOnErrorBreak;
                    }
                    int val = (int)obj;
                    if (val > 0)
                        return true;
                    else
                        return false;
                }
                catch (Exception e)
                {
                    return SMConfigValues._AbortOnErrorBreak;
                }
                finally
                {
                    objval = null;
                }
            }
        }

		/// <summary>
		/// Should use vbsr in break restore/reserve scripts irrespective of per db
		/// settings.
		/// </summary>
        public static bool bForceVbsr
        {
            // Has no SMConfigValues default. A null value, a non-int value or any ReadConfig
            // failure falls through the empty catch to the final return false, so the option is
            // off unless an int greater than 0 is stored.
            get
            {
                object objval = null;
                try
                {
                    object obj = ReadConfig(_ForceVbsr);
                    int val = (int)obj;
                    if (val > 0)
                        return true;
                    else
                        return false;
                }
                catch (Exception e)
                {
                }
                finally
                {
                    objval = null;
                }
                return false;
            }
        }

		/// <summary>
		/// Number of mounts at background.
		/// </summary>
        public static int nConcurrencyLevel
        {
            // The stored int is returned without any range check, so 0 or a negative count passes
            // through to callers unchanged. Only null or a failed read or cast gives
            // SMConfigValues._Concurreny_Connect.
            get
            {
                object objval = null;
                try
                {
                    object obj = ReadConfig(_ConcurrencyLevel);
                    if (obj == null)
                    {
                        return SMConfigValues._Concurreny_Connect;
                    }
                    int val = (int)obj;
                    return val;
                }
                catch (Exception e)
                {
                    return SMConfigValues._Concurreny_Connect;
                }
                finally
                {
                    objval = null;
                }
            }
        }

		/// <summary>
		/// Number of background dismount jobs.
		/// </summary>
        public static int nConcurrencyLevelDisconnect
        {
            // Same int pattern as nConcurrencyLevel, falling back to
            // SMConfigValues._Concurreny_DisConnect.
            get
            {
                object objval = null;
                try
                {
                    object obj = ReadConfig(_ConcurrencyLevelDisconnect);
                    if (obj == null)
                    {
                        return SMConfigValues._Concurreny_DisConnect;
                    }
                    int val = (int)obj;
                    return val;
                }
                catch (Exception e)
                {
                    return SMConfigValues._Concurreny_DisConnect;
                }
                finally
                {
                    objval = null;
                }
            }
        }

		/// <summary>
		/// Number of background jobs during breakoff.
		/// </summary>
        public static int nConcurrencyLevelBreak
        {
            get
            {
                object objval = null;
                try
                {
                    object obj = ReadConfig(_ConcurrencyLevelBreak);
                    if (obj == null)
                    {
                        // The default concurrency is taken from the break concurrency default.
                        return SMConfigValues._Concurreny_Break;
                    }
                    int val = (int)obj;
                    return val;
                }
                catch (Exception e)
                {
                    // Uses the same break concurrency default as the missing-value case.
                    return SMConfigValues._Concurreny_Break;
                }
                finally
                {
                    objval = null;
                }
            }
        }

		/// <summary>
		/// Throttle in mounts.
		/// </summary>
        public static int nThrottle
        {
            // Same int pattern as the concurrency levels; a stored 0 is returned as 0, not
            // replaced by SMConfigValues._Throttle.
            get
            {
                object objval = null;
                try
                {
                    object obj = ReadConfig(_Throttle);
                    if (obj == null)
                    {
                        return SMConfigValues._Throttle;
                    }
                    int val = (int)obj;
                    return val;
                }
                catch (Exception e)
                {
                    return SMConfigValues._Throttle;
                }
                finally
                {
                    objval = null;
                }
            }
        }

		/// <summary>
		/// Frequency of callback.
		/// </summary>
        public static int nCallBackFrequency
        {
            // The number is returned as stored and no unit is applied here, so callers decide how
            // to interpret it.
            get
            {
                object objval = null;
                try
                {
                    object obj = ReadConfig(_CallBackFrequency);
                    if (obj == null)
                    {
                        return SMConfigValues._CallbackFrequency;
                    }
                    int val = (int)obj;
                    return val;
                }
                catch (Exception e)
                {
                    return SMConfigValues._CallbackFrequency;
                }
                finally
                {
                    objval = null;
                }
            }
        }

		/// <summary>
		/// go through selective prerequisite checks.
		/// </summary>
        public static bool bPreRequisiteCheck
		{
			// Positive means the selective checks run. Null or an exception falls back to
			// SMConfigValues._prerequisite_check_selective_tasks.
			get
			{
				object objval = null;
				try
				{
					object obj = ReadConfig(_Prerequisite_check);
                    if (obj == null)
                    {
					    return SMConfigValues._prerequisite_check_selective_tasks;
                    }
					int val = (int)obj;
					if(val > 0)
						return true;
					else
						return false;
				}
				catch(Exception e)
				{
					return SMConfigValues._prerequisite_check_selective_tasks;
                }
				finally
				{
					objval = null;
				}
			}
		}

		/// <summary>
		/// Recreate the resource during additional replica/datastore.
		/// </summary>
        public static bool bRecreateResource
        {
            // Same bool parse as the other flags, with SMConfigValues._recreate_resource as the
            // fallback.
            get
            {
                object objval = null;
                try
                {
                    object obj = ReadConfig(_Recreate_Resource);
                    if (obj == null)
                    {
                        return SMConfigValues._recreate_resource;
                    }
                    int val = (int)obj;
                    if (val > 0)
                        return true;
                    else
                        return false;
                }
                catch (Exception e)
                {
                    return SMConfigValues._recreate_resource;
                }
                finally
                {
                    objval = null;
                }
            }
        }

		/// <summary>
		/// dr_reports directory path.
		/// </summary>
        public static string DrReportsDir
        {
            // Does not go through ReadConfig: the path is always SMConfigValues._dr_reports. Each
            // get checks that the folder exists and tries to create it if it does not, swallowing
            // any creation failure. Callers therefore get the path even when the folder could not
            // be made, and must cope with a missing directory.
            get
            {
                string path = null;
                try
                {
                    path = SMConfigValues._dr_reports;
                    if (Directory.Exists(path) == false)
                    {
                        try
                        {
                            Directory.CreateDirectory(path);
                        }
                        catch (Exception e)
                        {
                        }
                    }
                    return path;
                }
                catch (Exception e)
                {
                    // Returns the same constant as the normal path, so the result does not depend
                    // on which branch ran.
                    return SMConfigValues._dr_reports;
                }
            }
        }

		/// <summary>
		/// Debug file path.
		/// </summary>
        public static string DebugFilePath
        {
            // Joins SMConfigValues._debug_folder, a backslash and SMConfigValues._debug_logs; for
            // example a folder "C:\dbg" and a file "x.log" give "C:\dbg\x.log". As with
            // DrReportsDir, the folder is created if absent and a creation failure is ignored.
            get
            {
                string path = null;
                try
                {
                    path = SMConfigValues._debug_folder;
                    if (Directory.Exists(path) == false)
                    {
                        try
                        {
                            Directory.CreateDirectory(path);
                        }
                        catch (Exception e)
                        {
                        }
                    }
                    string fpath = path + "\\" + SMConfigValues._debug_logs;
                    return fpath;
                }
                catch (Exception e)
                {
                    // A separate default full path, used only if the outer block throws, in place
                    // of the composed folder and file name.
                    return SMConfigValues._debug_logs_default;
                }
            }
        }

		/// <summary>
		/// Pending timeout duration.
		/// </summary>
        public static int nPendingTimeOut
        {
            // The default is cast to int before it is returned. A stored value is returned as the
            // raw int, so a negative timeout is not rejected.
            get
            {
                object objval = null;
                try
                {
                    object obj = ReadConfig(_PendingTimeOut);
                    if (obj == null)
                    {
                        return (int)SMConfigValues._PendingTimeOut;
                    }
                    int val = (int)obj;
                    return val;
                }
                catch (Exception e)
                {
                    return (int)SMConfigValues._PendingTimeOut;
                }
                finally
                {
                    objval = null;
                }
            }
        }

		/// <summary>
		/// How long to wait for ex2k3 offline to online.
		/// </summary>
        public static int nOffLineOnLineWait
        {
            // Same int pattern as nPendingTimeOut, with SMConfigValues._OffOnLine_Wait cast to int
            // as the fallback.
            get
            {
                object objval = null;
                try
                {
                    object obj = ReadConfig(_OfflineOnlineWait);
                    if (obj == null)
                    {
                        return (int)SMConfigValues._OffOnLine_Wait;
                    }
                    int val = (int)obj;
                    return val;
                }
                catch (Exception e)
                {
                    return (int)SMConfigValues._OffOnLine_Wait;
                }
                finally
                {
                    objval = null;
                }
            }
        }

		/// <summary>
		/// Ex07 retry count.
		/// </summary>
        public static int ex07_retry
        {
            // Returned as stored with no lower bound, so a retry count of 0 or a negative count
            // reaches callers unchanged.
            get
            {
                object objval = null;
                try
                {
                    object obj = ReadConfig(_ex07_retry);
                    if(obj == null)
                    {
                        return SMConfigValues._ex07_retry;
                    }
                    int val = (int)obj;
                    return val;
                }
                catch (Exception e)
                {
                    return SMConfigValues._ex07_retry;
                }
                finally
                {
                    objval = null;
                }
            }
        }


		/// <summary>
		/// Ex07 sleep duration
		/// </summary>
        public static int ex07_sleep
        {
            // Same pattern as ex07_retry, with SMConfigValues._ex07_sleep as the fallback for null
            // and for exceptions.
            get
            {
                object objval = null;
                try
                {
                    object obj = ReadConfig(_ex07_sleep);
                    if(obj == null)
                    {
                        return SMConfigValues._ex07_sleep;
                    }
                    int val = (int)obj;
                    return val;
                }
                catch (Exception e)
                {
                    return SMConfigValues._ex07_sleep;
                }
                finally
                {
                    objval = null;
                }
            }
        }

		/// <summary>
		/// Failure key.
		/// </summary>
        public static string err_key
		{
			// A string setting. The value is cast to string, so a non-string such as a boxed int
			// throws and the default is returned. Null and empty both fall back as well, but a
			// whitespace-only string such as "  " passes IsNullOrEmpty and is returned as it is.
			get
			{
				object objval = null;
                string val = null;
				try
				{
					object obj = ReadConfig(_err_key);
                    if (obj == null)
                    {
					    return SMConfigValues._err_key;
                    }
					val = (string)obj;
                    if (string.IsNullOrEmpty(val) == true)
                    {
					    return SMConfigValues._err_key;
                    }
                    return val;
				}
				catch (Exception e)
				{
					return SMConfigValues._err_key;
				}
				finally
				{
					objval = null;
				}
			}
		}

		/// <summary>
		/// How many times to retry to bring exchange db online during break restore.
		/// </summary>
        public static int retry_connect_luns
		{
			// Returned as the raw stored int; null, a non-int value or a failed read gives
			// SMConfigValues._retry_connect_luns.
			get
			{
				object objval = null;
				try
				{
					object obj = ReadConfig(_retry_connect_luns);
                    if (obj == null)
                    {
					    return SMConfigValues._retry_connect_luns;
                    }
					int val = (int)obj;
					return val;
				}
				catch(Exception e)
				{
					return SMConfigValues._retry_connect_luns;
				}
				finally
				{
					objval = null;
				}
			}
		}

		/// <summary>
		/// Should we set the queue length to 0 using exsetup /recoverserver cmdline.
		/// </summary>
        public static int use_exsetup_exe
		{
			// Exposed as int rather than bool, so callers get the raw stored number (a stored 2
			// stays 2) instead of the greater-than-zero test the flag getters apply.
			get
			{
				object objval = null;
				try
				{
					object obj = ReadConfig(_use_exsetup_exe);
                    if (obj == null)
                    {
					    return SMConfigValues._use_exsetup_exe;
                    }
					int val = (int)obj;
					return val;
				}
				catch(Exception e)
				{
					return SMConfigValues._use_exsetup_exe;
				}
				finally
				{
					objval = null;
				}
			}
		}
	}

	/// <summary>
	/// Dr report/logs listener helper.
	/// </summary>
    public class SMBCListenerInfo
	{
		public string Report = null;
		/// <summary>
		/// Builds the report file path from the SMConfigValues._dr_reports constant directly, not
		/// from DrReportsDir, so creating this object does not create the reports folder.
		/// </summary>
		public SMBCListenerInfo()
		{
			Report = SMConfigValues._dr_reports + @"\snapmanager_dr_report.txt";
        }
    }
}
