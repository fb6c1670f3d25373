/*
 * Part of the concurrent job manager that reports its state and cancels the running full backup or
 * restore job. GetSystemInfo builds aligned "name : value" lines from the initialization flag, the
 * configuration and the running flags, and subclasses can extend the list. Each cancel method
 * takes the lock that guards its job field and cancels the job found there while holding that
 * lock. Any failure is reported through s_events when s_events is set.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace SMFW
{
    public abstract partial class SMConcurrentJobMgr
    {
        /// <summary>
        /// Lines describing the state of the job manager, "name : value"; subclasses add their own.
        /// </summary>
        public virtual List<string> GetSystemInfo()
        {
            string methodName = "SMFW::SMConcurrentJobMgr::GetSystemInfo";
            List<string> infoList = new List<string>();

            s_trace.WriteInfo(methodName, "Enter");
            // The label is left-aligned in 50 characters, so the colons of all lines fall in one
            // column: Server is followed by 44 spaces, then " : " and the machine name.
            infoList.Add(string.Format("{0,-50} : {1}", "Server", Environment.MachineName));
            infoList.Add(string.Format("{0,-50} : {1}", "Job manager is initialized", m_isInitialized));
            if (m_isInitialized)
            {
                infoList.Add(string.Format("{0,-50} : {1}", "Job manager start time", m_startTime));
            }
            // Configuration lines appear only when a configuration object exists and is
            // initialized; otherwise they are left out with no placeholder.
            if (null != m_concurrentJobMgrConfiguration && m_concurrentJobMgrConfiguration.IsInitialized)
            {
                infoList.Add(string.Format("{0,-50} : {1}", "Job management is enabled", m_concurrentJobMgrConfiguration.IsJobManagementEnabled));
                infoList.Add(string.Format("{0,-50} : {1}", "Maximum concurrent verifications", m_concurrentJobMgrConfiguration.MaxConcurrentRunningJobs));
                infoList.Add(string.Format("{0,-50} : {1}", "Maximum queue length", m_concurrentJobMgrConfiguration.MaxQueueLength));
                infoList.Add(string.Format("{0,-50} : {1}", "Maximum finished jobs retention", m_concurrentJobMgrConfiguration.MaximumFinishedJobsRetention));
            }
            if (m_isInitialized)
            {
                infoList.Add(string.Format("{0,-50} : {1}", "Verification is running", IsRunningVerification));
                // The label of this line is built from FrequentRecoveryPointName, so a name X
                // gives the label "X is running".
                infoList.Add(string.Format("{0,-50} : {1}", string.Format("{0} is running", FrequentRecoveryPointName), IsRunningFrequentRecoveryPoint));
            }
            s_trace.WriteInfo(methodName, "Exit");
            return infoList;
        }

        /// <summary>
        /// Cancels the running full backup job and returns it; null when none is running.
        /// </summary>
        public virtual SMJobEx CancelFullBackupJob()
        {
            string methodName = "SMFW::SMConcurrentJobMgr::CancelFullBackupJob";
            SMJobEx cancelJob = null;

            s_trace.WriteInfo(methodName, "Enter");
            try
            {
                Monitor.Enter(m_backupLock);
                // The field is read and the job is canceled while the lock is held, so other code
                // that takes m_backupLock cannot replace the job in between.
                cancelJob = m_fullBackupJob;
                if (null != cancelJob)
                {
                    cancelJob.CancelJob();
                }
            }
            catch (Exception e)
            {
                s_trace.WriteException(methodName, e);
                if (null != s_events)
                {
                    s_events.OnCancelFullBackupFailed(methodName, e.Message);
                }
                // On failure the method returns null, the same value it returns when no job is
                // running; only the trace and the event tell the two cases apart.
                cancelJob = null;
            }
            finally
            {
                Monitor.Exit(m_backupLock);
            }
            s_trace.WriteInfo(methodName, "Exit");
            return cancelJob;
        }

        /// <summary>
        /// Cancels the running restore job and returns it; null when none is running.
        /// </summary>
        public virtual SMJobEx CancelRestoreJob()
        {
            string methodName = "SMFW::SMConcurrentJobMgr::CancelRestoreJob";
            SMJobEx cancelJob = null;

            s_trace.WriteInfo(methodName, "Enter");
            try
            {
                Monitor.Enter(m_restoreLock);
                cancelJob = m_restoreJob;
                if (null != cancelJob)
                {
                    cancelJob.CancelJob();
                }
            }
            catch (Exception e)
            {
                s_trace.WriteException(methodName, e);
                if (null != s_events)
                {
                    // Unlike the full backup path, a failed restore cancel is reported as an
                    // invalid operation.
                    s_events.OnInvalidOperation(methodName, e.Message);
                }
                cancelJob = null;
            }
            finally
            {
                Monitor.Exit(m_restoreLock);
            }
            s_trace.WriteInfo(methodName, "Exit");
            return cancelJob;
        }
    }
}
