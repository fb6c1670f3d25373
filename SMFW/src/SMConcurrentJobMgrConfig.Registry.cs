using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace SMFW
{
    /// <summary>
    /// Reading and writing of the job manager settings. They are values under the feature's
    /// registry key (HKEY_LOCAL_MACHINE\featureRegKey); an absent or unreadable value gives its
    /// default.
    /// </summary>
    public partial class SMConcurrentJobMgrConfig
    {
        private readonly object m_registryLock = new object();

        public void Initialize(string featureRegKey, IJobMgrEvents jobMgrEvents, JobMgrTrace trace)
        {
            string method = "SMFW::SMConcurrentJobMgrConfig::Initialize";

            if (null == featureRegKey || featureRegKey.Length == 0)
            {
                throw new ArgumentException("No registry key given", "featureRegKey");
            }
            m_concurrentVerifnRegKeyPath = featureRegKey;
            m_server = Environment.MachineName;
            m_events = jobMgrEvents;
            m_trace = trace;
            m_isInitialized = true;

            if (null != m_trace)
            {
                m_trace.WriteInfo(method, string.Format("Registry key={0}, MaxConcurrentRunningJobs={1}, MaxQueueLength={2}, IsJobManagementEnabled={3}",
                    m_concurrentVerifnRegKeyPath, MaxConcurrentRunningJobs, MaxQueueLength, IsJobManagementEnabled));
            }
        }

        public bool IsInitialized
        {
            get { return m_isInitialized; }
        }

        #region registry access

        private object ReadValue(string valueName)
        {
            if (null == m_concurrentVerifnRegKeyPath)
            {
                return null;
            }
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(m_concurrentVerifnRegKeyPath, false))
                {
                    return (null == key) ? null : key.GetValue(valueName);
                }
            }
            catch (Exception e)
            {
                if (null != m_trace)
                {
                    m_trace.WriteException("SMFW::SMConcurrentJobMgrConfig::ReadValue", e);
                }
                return null;
            }
        }

        private int ReadInt(string valueName, int defaultValue)
        {
            object value = ReadValue(valueName);
            if (null == value)
            {
                return defaultValue;
            }
            try
            {
                return Convert.ToInt32(value);
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        private void WriteValue(string valueName, object value, RegistryValueKind kind)
        {
            if (null == m_concurrentVerifnRegKeyPath)
            {
                throw new InvalidOperationException("SMConcurrentJobMgrConfig object is not initialized");
            }
            lock (m_registryLock)
            {
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(m_concurrentVerifnRegKeyPath))
                {
                    key.SetValue(valueName, value, kind);
                }
            }
        }

        #endregion

        #region settings

        /// <summary>
        /// Number of verification jobs that may run at the same time. Read once.
        /// </summary>
        public int MaxConcurrentRunningJobs
        {
            get
            {
                if (UndefinedValue == m_maxConcurrentVerifications)
                {
                    m_maxConcurrentVerifications = ReadInt(MaxConcurrentVerificationsRegValueName, DefaultMaxConcurrentVerifications);
                }
                return m_maxConcurrentVerifications;
            }
        }

        /// <summary>
        /// Number of jobs the queue may hold (0: no limit). Read once.
        /// </summary>
        public int MaxQueueLength
        {
            get
            {
                if (UndefinedValue == m_maxQueueLength)
                {
                    m_maxQueueLength = ReadInt(MaxQueueLengthRegValueName, DefaultMaxQueueLength);
                }
                return m_maxQueueLength;
            }
        }

        public bool IsJobManagementEnabled
        {
            get
            {
                if (UndefinedValue == m_isJobManagementEnabled)
                {
                    m_isJobManagementEnabled = ReadInt(EnableJobManagementRegValueName, DefaultEnableJobManagement);
                }
                return 0 != m_isJobManagementEnabled;
            }
        }

        /// <summary>
        /// Seconds to wait for a full backup.
        /// </summary>
        public int MaxFullBackupWaitTime
        {
            get
            {
                if (UndefinedValue == m_maxFullBackupWaitTime)
                {
                    m_maxFullBackupWaitTime = ReadInt(MaxFullBackupWaitTimeRegValueName, DefaultMaxFullBackupWaitTime);
                }
                return m_maxFullBackupWaitTime;
            }
        }

        /// <summary>
        /// Minutes between two detailed job status log entries.
        /// </summary>
        public int LogDetailedJobStatusInterval
        {
            get { return ReadInt(LogDetailedJobStatusIntervalRegValueName, DefaultLogDetailedJobStatusInterval); }
        }

        public int MaximumFinishedJobsRetention
        {
            get { return ReadInt(MaxFinishedJobsRetentionRegValueName, DefaultMaxFinishedJobsRetention); }
        }

        /// <summary>
        /// Seconds between two pings of a job running on a remote server.
        /// </summary>
        public int PingRemoteJobInterval
        {
            get { return ReadInt(PingRemoteJobIntervalRegValueName, DefaultPingRemoteJobInterval); }
        }

        /// <summary>
        /// Seconds between two checks of the running job threads.
        /// </summary>
        public int JobThreadMonitoringInterval
        {
            get { return ReadInt(JobThreadMonitoringIntervalRegValueName, DefaultJobThreadMonitoringInterval); }
        }

        /// <summary>
        /// Size of the job management log in megabytes, at least MinJobManagementLogSize.
        /// </summary>
        public int JobManagementLogSize
        {
            get
            {
                int value = ReadInt(JobManagementLogSizeRegValueName, DefaultJobManagementLogSize);
                return (value < MinJobManagementLogSize) ? DefaultJobManagementLogSize : value;
            }
        }

        /// <summary>
        /// Seconds between two checks of the log size, at least MinJobManagementLogSizeMonitoringInterval.
        /// </summary>
        public int JobManagementLogSizeMonitoringInterval
        {
            get
            {
                int value = ReadInt(JobManagementLogSizeMonitoringIntervalRegValueName, DefaultJobManagementLogSizeMonitoringInterval);
                return (value < MinJobManagementLogSizeMonitoringInterval) ? DefaultJobManagementLogSizeMonitoringInterval : value;
            }
        }

        /// <summary>
        /// Number of old job management log files kept.
        /// </summary>
        public int JobManagementLogRetention
        {
            get { return ReadInt(JobManagementLogRetentionRegValueName, DefaultJobManagementLogRetention); }
        }

        /// <summary>
        /// Returns the next job ID and stores it as the last one given.
        /// </summary>
        public int GetNextJobID()
        {
            lock (m_registryLock)
            {
                int jobID = ReadInt(LastJobIDRegValueName, DefaultLastJobID) + 1;
                try
                {
                    WriteValue(LastJobIDRegValueName, jobID, RegistryValueKind.DWord);
                }
                catch (Exception e)
                {
                    if (null != m_trace)
                    {
                        m_trace.WriteException("SMFW::SMConcurrentJobMgrConfig::GetNextJobID", e);
                    }
                }
                return jobID;
            }
        }

        /// <summary>
        /// Stores the names of the disabled scheduled jobs; null stores an empty set.
        /// </summary>
        public void SetDisabledScheduledJobs(string[] disabledScheduledJobs)
        {
            WriteValue(DisabledScheduledJobsRegValueName, (null == disabledScheduledJobs) ? new string[0] : disabledScheduledJobs, RegistryValueKind.MultiString);
        }

        #endregion

        private void ReleaseResources()
        {
            m_pConcurrentJobRegKey = IntPtr.Zero;
            m_hCluster = IntPtr.Zero;
            m_events = null;
            m_trace = null;
            m_isInitialized = false;
        }
    }
}
