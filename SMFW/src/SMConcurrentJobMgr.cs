using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace SMFW
{
    /// <summary>
    /// This class defines the interface for concurrent ProntoSM job managers. Subclasses
    /// of this class are recommended the managers for the following SM job types:
    ///   - SM_FULLBACKUP_JOB 
    ///   - SM_RESTORE_JOB 
    ///   - SM_VERIFICATION_JOB(it is not required)
    /// </summary>
    public abstract partial class SMConcurrentJobMgr : IDisposable
    {
        /// <summary>
        /// Public and not readonly, so any caller can replace this label for every manager
        /// instance.
        /// </summary>
        public static string FrequentRecoveryPointName = "Frequent Recovery Point Backup";

        #region Protected data members
        /// <summary>
        /// Holds the "end of time" value from the constructor until Initialize succeeds, so a
        /// compare against it can tell an uninitialized manager apart.
        /// </summary>
        protected DateTime m_startTime;
        protected bool m_isInitialized = false;
        protected bool m_isPrepareToRunRestore = false;

        /// <summary>
        /// Set if there is no full backup running
        /// </summary>
        protected ManualResetEvent m_fullBackupIdleEvent = null;

        /// <summary>
        /// Set if there is no restore job running
        /// </summary>
        protected ManualResetEvent m_restoreIdleEvent = null;

        /// <summary>
        /// Set if there is no frequent recovery point job running
        /// </summary>
        protected ManualResetEvent m_frequentRecoveryPointIdleEvent = null;

        /// <summary>
        /// Set if there is no verification job running
        /// </summary>
        protected ManualResetEvent m_verificationIdleEvent = null;
        /// <summary>
        /// Created unsignaled; Shutdown sets it and never resets it, so it stays signaled once
        /// shutdown has begun.
        /// </summary>
        protected ManualResetEvent m_shutDownEvent = null;
        protected ServerStorageInfo m_serverStorageInfo;

        /// <summary>
        /// Zero means no snapshot manager is recorded for the running full backup.
        /// </summary>
        protected IntPtr m_pRunningFullBackupSnapManager = IntPtr.Zero;
        protected IntPtr m_pRunningRestoreSnapManager = IntPtr.Zero;
        protected IntPtr m_pRunningFrequentRecoveryPointSnapManager = IntPtr.Zero;

        protected object m_backupSetting = null;
        protected object m_restoreSetting = null;
        protected object m_frequentRecoveryPointSetting = null;

        /// <summary>
        /// Static, so every manager instance in the process writes to the same trace.
        /// </summary>
        protected static JobMgrTrace s_trace = new JobMgrTrace();

        /// <summary>
        /// Static and null until SetEventLog is called; Initialize dereferences it on failure, so
        /// it must be set first.
        /// </summary>
        protected static IJobMgrEvents s_events = null;
        /// <summary>
        /// Shared by all instances, unlike the per-instance locks below.
        /// </summary>
        protected static object s_objectLock = new object();
        protected object m_lockObject = new object();
        protected object m_restoreLock = new object();
        protected object m_backupLock = new object();
        protected object m_frequentRecoveryPointLock = new object();
        protected SMConcurrentJobMgrConfig m_concurrentJobMgrConfiguration = null;

        /// <summary>
        /// Pointer to a running full backup SMJobEx object.
        /// </summary>
        protected SMJobEx m_fullBackupJob = null;

        /// <summary>
        /// Pointer to a running restore SMJobEx object.
        /// </summary>
        protected SMJobEx m_restoreJob = null;

        /// <summary>
        /// Pointer to a running frequent recovery point SMJobEx object.
        /// </summary>
        protected SMJobEx m_frequentRecoveryPointJob = null;

        #endregion

        /// <summary>
        /// Write job parameters to the log file
        /// </summary>
        /// <param name="jobID">Job ID</param>
        public abstract void LogJobParameter(int jobID);

        /// <summary>
        /// Write detailed job status to log file
        /// </summary>
        /// <param name="jobID">Job ID</param>
        public abstract void LogDetailedJobStatus(int jobID);
        /// <summary>
        /// Add a finished job to the finished job list
        /// </summary>
        /// <param name="job">Pointer to a ProntoSM job object</param>
        public abstract void AddFinishedJob(SMJobEx job);

        /// <summary>
        /// Constructor
        /// </summary>
        public SMConcurrentJobMgr()
        {
            // Initialize m_startTime to "end of time"
            m_startTime = new DateTime(9999, 12, 31);
        }

        #region IDisposable Members

        /// <summary>
        /// Implement the disposable protocol.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Implement the disposable protocol.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
        }

        #endregion

        /// <summary>
        /// Initialize the instance of SMConcurrentJobMgr
        /// </summary>
        public virtual void Initialize()
        {
            // Must run before any Wait, IsRunning or Shutdown member, since those dereference
            // events that are null until this method creates them.
            string methodName = "SMFW::SMConcurrentJobMgr::Initialize";
            s_trace.WriteInfo(methodName, "Enter");

            // Check if already initialized
            if (m_isInitialized == true)
            {
                // A second call leaves the existing events in place, so a waiter holding them
                // keeps its handles.
                s_trace.WriteError(methodName, "Already initialized");
                return;
            }

            try
            {
                // Create the ManualResetEvent objects.
                m_fullBackupIdleEvent = new ManualResetEvent(true);
                m_restoreIdleEvent = new ManualResetEvent(true);
                m_frequentRecoveryPointIdleEvent = new ManualResetEvent(true);
                m_verificationIdleEvent = new ManualResetEvent(true);
                m_shutDownEvent = new ManualResetEvent(false);

                m_concurrentJobMgrConfiguration = new SMConcurrentJobMgrConfig();
                // Set only after every event and the configuration exist, so a failure part way
                // through leaves the flag false and a later call retries.
                m_isInitialized = true;
                // Replaces the "end of time" sentinel set in the constructor.
                m_startTime = DateTime.Now;
            }
            catch (Exception e)
            {
                s_trace.WriteException(methodName, e);
                // Throws NullReferenceException here if SetEventLog was never called, which would
                // hide the original exception.
                s_events.OnInitializationFailed(methodName, e.Message);
            }
            s_trace.WriteInfo(methodName, "Exit");

        }

        /// <summary>
        /// Start the instance of SMConcurrentJobMgr
        /// </summary>
        public virtual void Start()
        {
            string methodName = "SMFW::SMConcurrentJobMgr::Start";
            s_trace.WriteInfo(methodName, "Enter");
        }

        /// <summary>
        /// Terminate all pending/running jobs.
        /// </summary>
        public virtual void Shutdown()
        {
            string methodName = "SMFW::SMConcurrentJobMgr::Shutdown";
            s_trace.WriteInfo(methodName, "Enter");
            // Signals shutdown only; running jobs are not stopped or waited on here.
            m_shutDownEvent.Set();
            s_trace.WriteInfo(methodName, "Exit");
        }

        /// <summary>
        /// Check if this job manager is running RESTORE jobs
        /// </summary>
        public bool IsRunningRestore
        {
            get
            {
                // The Restore Queue would never have more than 1 Job
                // if Job is running in Restore Queue then Restore is running
                // if Job is not running in Restore Queue then Restore is not running
                if (m_restoreIdleEvent.WaitOne(0, false))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Check if this job manager is running FULL_BACKUP jobs.
        /// </summary>
        public bool IsRunningFullBackup
        {
            get
            {
                // The FullBackup Queue would never have more than 1 Job
                // if Job is running in FullBackup Queue then FullBackup is running
                // if Job is not running in FullBackup Queue then FullBackup is not running
                if (m_fullBackupIdleEvent.WaitOne(0, false))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Checks if the full backup job completed in the given timeout.
        /// </summary>
        public bool WaitForFullBackupToComplete(int timeout)
        {
            string methodName = "SMFW::SMConcurrentJobMgr::WaitForFullBackupToComplete";
            s_trace.WriteInfo(methodName, "Enter timeout=" + timeout);
            // Timeout is in milliseconds; -1 waits forever and 0 only polls. Returns false if the
            // backup is still running when the timeout expires.
            bool retVal = m_fullBackupIdleEvent.WaitOne(timeout, false);
            s_trace.WriteInfo(methodName, String.Format("EXIT with return value = {0}", retVal));
            return retVal;
        }

        /// <summary>
        /// Checks if the full backup job completed
        /// </summary>
        public void WaitForFullBackupToComplete()
        {
            string methodName = "SMFW::SMConcurrentJobMgr::WaitForFullBackupToComplete";
            s_trace.WriteInfo(methodName, "Enter");
            s_trace.WriteInfo(methodName, string.Format("timeout={0}", -1));
            // -1 means wait forever, so this overload returns only once the full backup is idle;
            // the bool result is dropped.
            WaitForFullBackupToComplete(-1);
            s_trace.WriteInfo(methodName, "EXIT");
        }

        /// <summary>
        /// Checks if the all backup jobs completed in the given timeout.
        /// </summary>
        public bool WaitForAllBackupsToComplete(int timeout)
        {
            string methodName = "SMFW::SMConcurrentJobMgr::WaitForAllBackupsToComplete";
            s_trace.WriteInfo(methodName, "Enter timeout=" + timeout);
            // Full backups and frequent recovery points are both counted as backups here; restore
            // and verification are not waited on.
            WaitHandle[] idleEvents = new WaitHandle[2] { m_fullBackupIdleEvent,
                                                          m_frequentRecoveryPointIdleEvent };
            // WaitAll returns true only when both events are signaled together, not one after the
            // other.
            bool retVal = WaitHandle.WaitAll(idleEvents, timeout, false);
            s_trace.WriteInfo(methodName, String.Format("EXIT with return value = {0}", retVal));
            return retVal;
        }

        /// <summary>
        /// Checks if all integrity verification jobs (including local and deferred) 
        /// on the parent CS have finished.
        /// </summary>
        public bool WaitForAllIntegrityVerificationJobsToComplete(int timeout)
        {
            string methodName = "SMFW::SMConcurrentJobMgr::WaitForAllIntegrityVerificationJobsToComplete";
            s_trace.WriteInfo(methodName, string.Format("Enter timeout={0}", timeout));
            // The timeout is in milliseconds and -1 waits forever; the result is false when
            // verification is still running at timeout.
            bool retVal = m_verificationIdleEvent.WaitOne(timeout, false);
            s_trace.WriteInfo(methodName, "EXIT");
            return retVal;
        }

        /// <summary>
        /// Check if this job manager is running frequent recovery point jobs.
        /// </summary>
        public bool IsRunningFrequentRecoveryPoint
        {
            get
            {
                // The Frequent recovery Queue would never have more than 1 Job
                // if Job is running in Frequent recovery then Frequent recovery is running
                // if Job is not running in Frequent recovery Queue then Frequent recovery is not running
                if (m_frequentRecoveryPointIdleEvent.WaitOne(0, false))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Check if a snapshot manager is running a frequent recovery point job.
        /// </summary>
        public bool IsSnapManagerRunningFrequentRecoveryPoint(IntPtr pSnapMgr)
        {
            string methodName = "SMFW::SMConcurrentJobMgr::IsSnapManagerRunningFrequentRecoveryPoint";

            // A zero pointer never matches, so asking with IntPtr.Zero returns false even when no
            // job is recorded.
            if (m_pRunningFrequentRecoveryPointSnapManager != IntPtr.Zero &&
                 m_pRunningFrequentRecoveryPointSnapManager == pSnapMgr)
            {
                return true;
            }
            else
            {
                return false;
            }

        }

        /// <summary>
        /// Wait for frequent recovery point job manager to complete the running job.
        /// </summary>
        /// <param name="timeout">Timeout value in ms.</param>
        public bool WaitForFrequentRecoveryPointToComplete(int timeout)
        {
            string methodName = "SMFW::SMConcurrentJobMgr::WaitForFrequentRecoveryPointToComplete";
            s_trace.WriteInfo(methodName, "Enter");
            bool retVal = m_frequentRecoveryPointIdleEvent.WaitOne(timeout, false);
            s_trace.WriteInfo(methodName, "Exit");
            return retVal;
        }

        /// <summary>
        /// Retrieve the backup job objects which is running.
        /// </summary>
        public SMJobEx GetFullBackupJob()
        {
            // May be null when no full backup is running; this is a plain read of the field with
            // no lock taken.
            return m_fullBackupJob;
        }

        /// <summary>
        /// Retrieve the frequent recovery point job objects which is currently running.
        /// </summary>
        public SMJobEx GetFrequentRecoveryPointJob()
        {
            return m_frequentRecoveryPointJob;
        }


        /// <summary>
        /// Check if there are any verification jobs running
        /// for this product
        /// </summary>
        public virtual bool IsRunningVerification
        {
            get
            {
                if (m_verificationIdleEvent.WaitOne(0, false) == true)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Expose trace object
        /// </summary>
        public JobMgrTrace Trace
        {
            get
            {
                return s_trace;
            }
        }

        /// <summary>
        /// Expose log object
        /// </summary>
        public IJobMgrEvents EventLog
        {
            get
            {
                return s_events;
            }
        }

        /// <summary>
        /// Set the event log.
        /// </summary>
        protected static void SetEventLog(IJobMgrEvents jobMgrEvents)
        {
            string methodName = "SMFW::SMConcurrentJobMgr::SetEventLog";
            s_trace.WriteInfo(methodName, "Enter");
            s_events = jobMgrEvents;
            s_trace.WriteInfo(methodName, "Exit");
        }

        /// <summary>
        /// Null until Initialize succeeds.
        /// </summary>
        public SMConcurrentJobMgrConfig Configuration
        {
            get
            {
                return m_concurrentJobMgrConfiguration;
            }
        }

        /// <summary>
        /// Subclasses must override this; the base version always throws NotImplementedException.
        /// </summary>
        public virtual bool CanJobCauseBusySnapshot(SMJobEx job)
        {
            string methodName = "SMFW::SMConcurrentJobMgr::CanJobCauseBusySnapshot";
            s_trace.WriteInfo(methodName, "Enter");
            throw new System.NotImplementedException("Component SMConcurrentJobMgr::CanJobCauseBusySnapshot is not implemented.");
        }

        protected virtual string[] ScheduledJobCommands
        {
            get
            {
                // Default is an empty array rather than null, so callers can iterate it without a
                // null check.
                string[] scheduledJobCommand = new string[0];
                return scheduledJobCommand;
            }
        }

        /// <summary>
        /// The base version always reports true; subclasses override it to check their actual
        /// state.
        /// </summary>
        protected virtual bool IsVerificationJobRunningOnProductionVolumes()
        {
            string methodName = "SMFW::SMConcurrentJobMgr::IsVerificationJobRunningOnProductionVolumes";
            //default NAS behaviour
            s_trace.WriteInfo(methodName, "Enter");
            bool isVerificationRunning = true;
            return isVerificationRunning;
        }

        protected virtual bool IsVerificationJobRunningOnSnapMirrorDestinationVolumes()
        {
            string methodName = "SMFW::SMConcurrentJobMgr::IsVerificationJobRunningOnSnapMirrorDestinationVolumes";
            //default NAS behaviour
            s_trace.WriteInfo(methodName, "Enter");
            bool isVerificationRunning = true;
            return isVerificationRunning;
        }

        /// <summary>
        /// The base version always reports false.
        /// </summary>
        protected virtual bool AreProductionVolumesFlexCloneEnabled()
        {
            string methodName = "SMFW::SMConcurrentJobMgr::AreProductionVolumesFlexCloneEnabled";
            s_trace.WriteInfo(methodName, "Enter");
            bool areProductionVolumesFlexCloneEnabled = false;
            return areProductionVolumesFlexCloneEnabled;
        }
       
        protected virtual void CancelAllRunningVerificationJobsExceptRestoreVerifications()
        {

        }

        /// <summary>
        /// Each event is set to null after disposing it, so running this a second time does not
        /// dispose an event twice.
        /// </summary>
        private void DisposeConcurrentJobMgr()
        {
            if (null != m_fullBackupIdleEvent)
            {

                m_fullBackupIdleEvent.Dispose();
            }
            m_fullBackupIdleEvent = null;

            if (null != m_restoreIdleEvent)
            {

                m_restoreIdleEvent.Dispose();
            }
            m_restoreIdleEvent = null;

            if (null != m_frequentRecoveryPointIdleEvent)
            {

                m_frequentRecoveryPointIdleEvent.Dispose();
            }
            m_frequentRecoveryPointIdleEvent = null;

            if (null != m_verificationIdleEvent)
            {

                m_verificationIdleEvent.Dispose();
            }
            m_verificationIdleEvent = null;

            if (null != m_shutDownEvent)
            {

                m_shutDownEvent.Dispose();
            }
            m_shutDownEvent = null;

        }
    }

} // namespace SMFW
