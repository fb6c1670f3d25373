/*
 * Holds the shared constants the rest of the namespace matches against: activity and workflow
 * names, value-type tags, and numeric event identifiers. SMBCHelper lowercases its input before
 * comparing it with the activity and workflow names, so those values must stay lowercase to be
 * matched.
 */
namespace SMBCInterfaces
{
	public class SmBCConstants
	{
		public static string _ccr = "ccr";
		public static string _ccr_owner = "ccr_owner";
		public static string _scc = "scc";
		public static string _scc_owner = "scc_owner";
	}

	public static class Types
	{
		public static string _str = "str";
		public static string _int = "int";
		public static string _datetime = "datetime";
		public static string _bool = "bool";
	}

	public class SMEBcActivities
	{
		/// <summary>
		/// Activity names compared case-insensitively by SMBCHelper.GetTaskDescription. A value
		/// here has a description only if that method has a matching branch, so _shutdown_ex yields
		/// an empty string there.
		/// </summary>
		public static string _val_site = @"validate_site";
		public static string _val_connectparams = @"validate_lunconnectparams";
		public static string _val_mirror = @"validate_mirror";
		public static string _shutdown_ex = @"shutdown_ex";
		public static string _cleanup_site = @"cleanup_site";
		public static string _offline_exchange = @"offline_exchange";
		public static string _break_mirrors = @"break_mirrors";
		public static string _connect_luns = @"connect_luns";
		public static string _reinst_ex = @"recreate_ex";
		public static string _restore_bkup = @"restore_bkup";
	}

	public class SMBCEvents
	{
		/// <summary>
		/// Identifiers fall into blocks: 1000 to 1003 for the service, 1010 to 1016 for plan
		/// creation, deletion and validation, and 1020 to 1022 for plan execution. 1030 to 1038 are
		/// start, success and error triples for break, resync and release.
		/// </summary>
		public static int _service_start = 1000;
		public static int _service_stop = 1001;
		public static int _service_start_error = 1002;
		public static int _service_stop_error = 1003;
		public static int _drplan_creation_success = 1010;
		public static int _drplan_deletion_success = 1011;
		public static int _drplan_creation_error = 1012;
		public static int _drplan_deletion_error = 1013;
		public static int _drplan_validation_started = 1014;
		public static int _drplan_validation_sucess = 1015;
		public static int _drplan_validation_Failed = 1016;
		public static int _drplan_execution_started = 1020;
		public static int _drplan_execution_success = 1021;
		public static int _drplan_execution_error = 1022;
		public static int _break_start = 1030;
		public static int _break_successful = 1031;
		public static int _break_err = 1032;
		public static int _resync_start = 1033;
		public static int _resync_successful = 1034;
		public static int _resync_err = 1035;
		public static int _rel_start = 1036;
		public static int _rel_successful = 1037;
		public static int _rel_err = 1038;
	}

	public class SMEBcWorkFlows
	{
		public static string _validate = @"validate";
		public static string _failover = @"failover";
	}
}
