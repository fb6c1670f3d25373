/*
 * Holds process-wide settings as public static fields with built-in defaults. There are no
 * methods, so any code in the process can read or overwrite a value at any time, and every reader
 * sees the same shared copy.
 */
using System;
using System.Xml.Serialization;
using SMBCInterfaces;


namespace SMBCCommonLib
{
	public class SMConfigValues
	{

	 public static bool _disconnect_if_mp_conflict =  false;
	 public static bool _prerequisite_check_selective_tasks = false;
	 public static bool _recreate_resource = false;

	 public static bool _TryVbsr = true;
	 public static bool _SeparateMonitor = false;

	 public static bool _NoTimeOut = false;
	 /// <summary>
	 /// The product is 3,600,000.
	 /// </summary>
	 public static uint _TimeOut = 60 * 60 * 1000; 

	 public static bool _AbortOnErrorConnect = false ; 
	 public static bool _AbortOnErrorDisConnect = false ; 
	 public static bool _AbortOnErrorBreak = false ; 
	 public static bool _AbortOnErrorRestore = false;

	 public static bool _ForceVbsr = true;

	 
	 public static int _Concurreny_Connect = 1;

	 public static int _Concurreny_DisConnect = 1;

	 public static int _Concurreny_Break = 1;

	 public static int _Throttle = 5;

	 /// <summary>
	 /// The product is 60,000.
	 /// </summary>
	 public static int _CallbackFrequency = 1 * 60 * 1000;

	 /// <summary>
	 /// The "\\\\" literal yields two backslashes, so the value is a UNC path of the form
	 /// \\&lt;local machine name&gt;\SMEBCFolder\Reports\BusinessContinuance, fixed when the class
	 /// is first initialized.
	 /// </summary>
	 public static String _dr_reports = "\\\\" + Environment.MachineName +"\\SMEBCFolder\\Reports\\BusinessContinuance";

	 public static bool _debug = false; 
	
	 public static int  _ndebug = 2;


	 public static bool _bClusterSmbc  = false;
	 public static int _val_clusterSmbc = 0;

	 public static String _debug_folder = "\\\\" + Environment.MachineName +"\\SMEBCFolder\\Reports\\Debug"; 
	 /// <summary>
	 /// Static initializers run in textual order, so this depends on _debug_folder being declared
	 /// above it. If it were moved earlier, _debug_folder would still be null and the result would
	 /// be just "\debuglog.txt".
	 /// </summary>
	 public static String _debug_logs_default = _debug_folder + "\\debuglog.txt";
	 


	 public static String _debug_logs = "debuglog.txt"; 

	 public static uint _PendingTimeOut = 40000000;

	 public static uint  _OffOnLine_Wait = 25;

	 public static bool _check_pending_reboot = true; 

	 public static bool _try_update_mirrors = true;

	 public static int _ex07_sleep = 180;

	 public static int _ex07_retry = 3;

	 /// <summary>
	 /// Holds two message texts joined by a semicolon.
	 /// </summary>
	 public static String _err_key = "Please wait for the account to replicate;Cluster Common Failure Exception: The group or resource is not in the correct state to perform the requested operation";

	  public static String _err_key_offline = "did not succeed after 3 attempts of up";

	 public static bool _clear_stale_volume_guids = true;

     public static bool _overwrite_track_duplicates = false;
     public static bool _overwrite_bkground_cleanup = false;

     public static bool _utm_restore = true;
	 public static bool _sd_vbsr_workaround = true;
	 public static String _sdver_workaround = "6.0.0.2333";

	 public static bool _dismount_source = true;

	 public static int _retry_connect_luns = 1;
	 public static int _use_exsetup_exe = 1;
	 public static bool _create_netname_res = false;
	}
}
