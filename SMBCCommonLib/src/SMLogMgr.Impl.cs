namespace SMBCCommonLib
{
    using System;
    using System.IO;
    using System.Management;
    using SMBCInterfaces;

    /// <summary>
    /// The log itself: each line goes, tagged with time and thread, to the debug trace and, once
    /// InitDebugContext has run, to the log file. "Report" also sends the text to the workflow's
    /// event sink as progress, so the client sees it.
    /// </summary>
    public partial class SMLogMgr
    {
        static readonly object _lock = new object();
        static string _logFile = null;

        /// <summary>
        /// Opens the debug log of the business continuance service (SMBCService.log in the temp
        /// folder, or the file named by the SMBC_LOG environment variable).
        /// </summary>
        public static void InitDebugContext()
        {
            lock (_lock)
            {
                if (_logFile != null)
                    return;
                string strFile = Environment.GetEnvironmentVariable("SMBC_LOG");
                if (string.IsNullOrEmpty(strFile))
                {
                    strFile = Path.Combine(Path.GetTempPath(), "SMBCService.log");
                }
                _logFile = strFile;
            }
            Log(_segment + "Business Continuance debug log started." + Environment.NewLine + _segment);
        }

        public static void Log(string strLog)
        {
            string line = Tag() + strLog;
            System.Diagnostics.Debug.WriteLine(line);
            if (_logFile == null)
                return;
            lock (_lock)
            {
                try
                {
                    File.AppendAllText(_logFile, line + Environment.NewLine);
                }
                catch (Exception)
                {
                }
            }
        }

        public static void Log(Exception ex)
        {
            if (ex == null)
                return;
            SMException smEx = ex as SMException;
            Log(smEx != null ? SMBCMsgHandler.FormatEx(smEx) : ex.ToString());
        }

        public static void ReportandLog(string strLog)
        {
            Log(strLog);
        }

        public static void ReportandLog(string strLog, ISMWFEngineEvents events)
        {
            Log(strLog);
            if (events != null && strLog != null)
            {
                events.ActivityProgress(strLog);
            }
        }

        public static void ReportandLog(Exception ex)
        {
            Log(ex);
        }

        public static void ReportandLog(Exception ex, ISMWFEngineEvents events)
        {
            Log(ex);
            if (events != null && ex != null)
            {
                SMException smEx = ex as SMException;
                events.ActivityProgress(smEx != null ? SMBCMsgHandler.FormatEx(smEx) : ex.Message);
            }
        }
    }

    public partial class SmLog
    {
        /// <summary>
        /// Logs the begin of the named call; Dispose logs its end.
        /// </summary>
        public SmLog(string strMsg)
        {
            _msg = strMsg;
            _begin = strMsg + " - Begin";
            _end = strMsg + " - End";
            SMLogMgr.Log(_begin);
        }

        void Cleanup()
        {
            if (_end != null)
            {
                SMLogMgr.Log(_end);
                _end = null;
            }
        }
    }

    public partial class SmWmiConnection
    {
        /// <summary>
        /// A searcher for the WQL query in the given scope (e.g. \\machine\root\MSCluster).
        /// </summary>
        public static ManagementObjectSearcher GetSearcher(string strScope, string strQuery)
        {
            ManagementScope scope = new ManagementScope(strScope);
            return new ManagementObjectSearcher(scope, new ObjectQuery(strQuery));
        }
    }

    public partial class SMBCEventsHelper
    {
        /// <summary>
        /// Delivers an activity's completion to the sink; with no sink nothing is sent and the
        /// workflow is not aborted.
        /// </summary>
        public static void ActivityCompletionEvent(ISMWFEngineEvents events, string strActivity, SMBCOperationStatus state, object smActivityOut, out bool bAbortWkFlow)
        {
            bAbortWkFlow = false;
            if (events != null)
            {
                events.ActivityCompletionEvent(strActivity, state, smActivityOut, out bAbortWkFlow);
            }
        }
    }
}
