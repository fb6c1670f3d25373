/*
 * Logging helpers. Tag builds a message prefix from the local time and the managed thread id, and
 * the separator strings supply ready-made divider lines. SmLog follows the IDisposable pattern.
 * The ReportandLog overloads have empty bodies here, so calling them has no effect.
 */
namespace SMBCCommonLib
{
    using System;
    using System.ServiceModel;
    using System.Threading;
    using SMBCInterfaces;
    using SMEStrings;
    using SMHelpers;
    
    /// <summary>
    /// Helper functions for centralized managed logging.
    /// </summary>
    public partial class SMLogMgr
	{
        public SMLogMgr()
        {
        }

        public static void ReportandLog(int hr, int bStatus)
        {
        }

		/*
		 * Type definition.
		 */
        public delegate void LogInfo(string strLog);
        public delegate void ReportInfo(string strLog, string strPath);
		/*
		 * Dummy.
		 */
        unsafe public static void ReportandLog(std.NativeWideString* line)
        {
        }

        /// <summary>
        /// Formats the prefix as "[time, (thread id)] " with a trailing space. The time comes from
        /// DateTime.Now.ToString(), so its layout follows the current culture; for example, thread
        /// 7 gives "[&lt;local time&gt;, (7)] ".
        /// </summary>
        public static string Tag()
	    {
		    string strMsg = null;
		    string strTag = null;
            string islocal = null;
		    
		    strTag = null;
		    strMsg = null;
	    	
		    DateTime dt = DateTime.Now;
		    islocal = dt.ToString();
		    uint tid = (uint)Thread.CurrentThread.ManagedThreadId;
		    strTag = tid.ToString() ;
		    strMsg = string.Format("[{0}, ({1})] ", islocal, strTag);
		    return strMsg;
	    }

        public static string _lnfeed = "-------------------------------------------------------------------------" + Environment.NewLine;
        public static string _segment = "=========================================================================" + Environment.NewLine;
        public static string _segment_sep = "***********************************************" + Environment.NewLine;
    }

	/// <summary>
	/// Helpers for logging managed calls to plugins.
	/// </summary>
    public partial class SmLog : IDisposable
	{
		public string _msg = null;
		public string _begin = null;
		public string _end = null;
		void Init()
		{
		}

		/// <summary>
		/// A true argument runs Cleanup. A false argument runs Init, which is empty.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if(disposing == true)
			{
				Cleanup();
			}
			else
			{
				Init();
			}
		}
		/// <summary>
		/// Disposes with true and then suppresses finalization, so the object's resources are not
		/// released a second time by a finalizer.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}

	/// <summary>
	/// Wmi connection helper.
	/// </summary>
    public partial class SmWmiConnection
    {
        public SmWmiConnection()
        {
        }
    }
}
