/*
 * Holds the job manager's settings: the name under which each setting is stored, a default for
 * most of them, and fields for the values in use. The constructor sets the numeric settings to
 * UndefinedValue and marks the object as not initialized, so the -999 sentinel shows that a
 * setting has no real value yet. Disposing releases the held resources through ReleaseResources,
 * and clearing the disabled scheduled jobs goes through SetDisabledScheduledJobs.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;


namespace SMFW
{
    public partial class SMConcurrentJobMgrConfig : IDisposable
    {
        /// <summary>
        /// Every name except DisabledScheduledJobsRegValueName has a matching Default constant
        /// below. The names are used exactly as written, with spaces and case.
        /// </summary>
        public const string MaxConcurrentVerificationsRegValueName = "Maximum Concurrent Verifications";
        public const string MaxQueueLengthRegValueName = "Maximum Queue Length";
        public const string SnapDriveCacheDurationRegValueName = "SnapDrive cache duration";
        public const string DisabledScheduledJobsRegValueName = "Disabled Scheduled Jobs";
        public const string LastJobIDRegValueName = "Last Job ID";
        public const string LogDetailedJobStatusIntervalRegValueName = "Log Detailed Job Status Interval";
        public const string EnableJobManagementRegValueName = "Enable Job Management";
        public const string MaxFinishedJobsRetentionRegValueName = "Maximum Finished Jobs Retention";
        public const string MaxFRPWaitTimeRegValueName = "MaxFRPBackupWaitTime";
        public const string MaxFullBackupWaitTimeRegValueName = "MaxFullBackupWaitTime";
        public const string PingRemoteJobIntervalRegValueName ="PingRemoteJobInterval";
        public const string JobThreadMonitoringIntervalRegValueName = "JobThreadMonitoringInterval";
        public const string JobManagementLogSizeRegValueName = "JobManagementLogSize";
        public const string JobManagementLogSizeMonitoringIntervalRegValueName = "JobManagementLogSizeMonitoringInterval";
        public const string JobManagementLogRetentionRegValueName = "JobManagementLogRetention";

        public const int DefaultMaxConcurrentVerifications = 4;
        public const int DefaultMaxQueueLength = 10;
        public const int DefaultSnapDriveCacheDuration = 60;
        public const int DefaultLastJobID = 1000;
        public const int DefaultLogDetailedJobStatusInterval = 10;
        /// <summary>
        /// This is an int rather than a bool, to match m_isJobManagementEnabled, which is also
        /// stored as an int.
        /// </summary>
        public const int DefaultEnableJobManagement = 1;
        public const int DefaultMaxFinishedJobsRetention = 100;
        public const int DefaultMaxFRPWaitTime = 7200;
        public const int DefaultMaxFullBackupWaitTime = 1800;
        public const int DefaultPingRemoteJobInterval = 10800;
        public const int DefaultJobThreadMonitoringInterval = 300;
        public const int DefaultJobManagementLogSize = 20;
        /// <summary>
        /// The two Min constants give lower bounds for the log size and its monitoring interval. No
        /// other setting here has a stated minimum.
        /// </summary>
        public const int MinJobManagementLogSize = 1;
        public const int DefaultJobManagementLogSizeMonitoringInterval = 300;
        public const int MinJobManagementLogSizeMonitoringInterval = 30;
        public const int DefaultJobManagementLogRetention = 5;


        /// <summary>
        /// The sentinel is negative, so it can never equal any of the defaults above, which are all
        /// positive.
        /// </summary>
        public const int UndefinedValue = -999;

        #region Constructor
        /// <summary>
        /// Only the five numeric fields below are set to the sentinel. The other members keep their
        /// null, false or IntPtr.Zero defaults.
        /// </summary>
        public SMConcurrentJobMgrConfig()
        {
            string message = null;

            message = "SMFW::SMConcurrentJobMgrConfig::SMConcurrentJobMgrConfig";

            this.m_isInitialized = false;

            m_maxConcurrentVerifications = UndefinedValue;
            m_maxQueueLength = UndefinedValue;

            m_isJobManagementEnabled = UndefinedValue;

            m_maxFRPWaitTime = UndefinedValue;
            m_maxFullBackupWaitTime = UndefinedValue;
        }
        #endregion

        public void AddDisabledScheduledJobs(string disabledScheduledJobName)
        {
            string method = null;
            method = "SMFW::SMConcurrentJobMgrConfig::AddDisabledScheduledJobs";
        }

        /// <summary>
        /// Clearing is done by passing null to SetDisabledScheduledJobs.
        /// </summary>
        public void ClearDisabledScheduledJobs()
        {
            string method = null;
            method = "SMFW::SMConcurrentJobMgrConfig::ClearDisabledScheduledJobs";
            SetDisabledScheduledJobs(null);
        }

        #region members
        private string m_concurrentVerifnRegKeyPath;
        private string m_server;
        /// <summary>
        /// These native handles are kept as IntPtr and start as IntPtr.Zero.
        /// </summary>
        private IntPtr m_hCluster;
        private IntPtr m_pConcurrentJobRegKey;
        private JobMgrTrace m_trace;
        private IJobMgrEvents m_events;
        /// <summary>
        /// Starts false in the constructor.
        /// </summary>
        private bool m_isInitialized;
        private int m_maxConcurrentVerifications;
        private int m_maxQueueLength;
        private int m_isJobManagementEnabled;

        private int m_maxFRPWaitTime;
        private int m_maxFullBackupWaitTime;

        #endregion
        #region IDisposable Members

        /// <summary>
        /// Only the disposing path does any work; when disposing is false, nothing is released
        /// here.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing == true)
            {
                ReleaseResources();
            }
        }

        public void Dispose()
        {
            // Dispose(true) sends a flag to tell the Dispose function that it is being called
            // by the user and NOT by the Garbage Collection.
            this.Dispose(true);

            // By calling this method, you prevent GC from trying to implicitly call the
            // Destructor thinking that you didn't explicitly call the Destructor
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
