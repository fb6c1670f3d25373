/*
 * Runs as a process-wide singleton that cancels and coordinates backup, restore, frequent recovery
 * point and integrity verification jobs held in fields of SMConcurrentVerificationJobMgr.
 * GetConcurrentVerificationMgr lazily creates the one instance under the shared static lock and
 * initializes it with a registry key and an SmeJobQueue. Each cancel path takes the lock guarding
 * the job it touches (m_backupLock, m_restoreLock or the m_jobQueue monitor) and asks the native
 * snap manager instance, resolved from a stored handle, to stop. Status changes of top-level jobs
 * are forwarded to a remote verification server over a short-lived SmeJobClient connection. The
 * cancel, forwarding and initialization methods catch exceptions and trace them instead of
 * throwing.
 */
namespace SME
{
    using System;
    using System.Net;
    using System.Threading;
    using System.Collections.Generic;

    using GaldaLor.SnapManager.SMEServices;
    using SMFW;

    public partial class SmeConcurrentVerificationMgr : SMConcurrentVerificationJobMgr
    {
        public static int TotalCreatedSnapManagerInstances = 0;

        public static int TotalDeletedSnapManagerInstances = 0;

        /// <summary>
        /// The cached manager; null until GetConcurrentVerificationMgr first succeeds, and set back
        /// to null when creation throws.
        /// </summary>
        private static SmeConcurrentVerificationMgr s_concurrentVerificationMgr;

        /// <summary>
        /// A static constructor runs before any static member of this class is used, so the shared
        /// lock exists before GetConcurrentVerificationMgr enters it; it assigns a new object to
        /// the base class's lock field.
        /// </summary>
        static SmeConcurrentVerificationMgr()
        {
            SMConcurrentJobMgr.s_objectLock = new object();
        }

        /// <summary>
        /// Creates the instance on the first call while holding s_objectLock, so concurrent first
        /// callers all get the same object. If construction or tracing throws, the failure is
        /// reported, the cache is cleared and null is returned, which lets a later call try again.
        /// Failures inside Initialize are caught there, so they leave the created instance cached.
        /// </summary>
        public static SmeConcurrentVerificationMgr GetConcurrentVerificationMgr()
        {
            string apiName = "SME::SmeConcurrentVerificationMgr::GetConcurrentVerificationMgr";
            Exception ex = null;
            try
            {
                Monitor.Enter(SMConcurrentJobMgr.s_objectLock);
                if (s_concurrentVerificationMgr == null)
                {
                    SMConcurrentJobMgr.s_trace.WriteInfo(apiName, "Creating and initializing new instance of SmeConcurrentVerificationMgr");

                    s_concurrentVerificationMgr = new SmeConcurrentVerificationMgr();

                    s_concurrentVerificationMgr.Initialize(@"SOFTWARE\Network Appliance\SnapManager for Exchange\Server", new JobMgrEvents());
                }
                return s_concurrentVerificationMgr;
            }
            catch (Exception e)
            {
                ex = e;
                SMConcurrentJobMgr.s_trace.WriteException(apiName, ex);
                SMConcurrentJobMgr.s_events.OnInitializationFailed(apiName, ex.Message);
                s_concurrentVerificationMgr = null;
            }
            finally
            {
                Monitor.Exit(SMConcurrentJobMgr.s_objectLock);
            }
            // Reached only through the catch path, where the field has just been set to null.
            return s_concurrentVerificationMgr;
        }

        /// <summary>
        /// Holds m_backupLock while it checks for a running full backup and asks that backup's
        /// native engine instance to stop. It returns the job without waiting for it to end, or
        /// null when no full backup is running.
        /// </summary>
        unsafe public override SMJobEx CancelFullBackupJob()
        {
            string apiName = "SME::SmeConcurrentVerificationMgr::CancelFullBackupJob";

            CNtapSnapMgr pSnapMgr = null;
            Exception ex = null;
            SMJobEx cancelJob = null;

            try
            {
                SMConcurrentJobMgr.s_trace.WriteInfo(apiName, "");
                Monitor.Enter(m_backupLock);

                if (this.IsRunningFullBackup == true
                    && m_fullBackupJob != null)
                {
                    pSnapMgr = SnapMgrInstances.FromIntPtr(m_pRunningFullBackupSnapManager);

                    SMConcurrentJobMgr.s_trace.WriteInfo(apiName, String.Format("Calls pSnapMgr=0x{0:X} pSnapMgr->SmeUserCancel() to cancel backup job with JobID={1}", m_pRunningFullBackupSnapManager.ToInt64(), m_fullBackupJob.JobData.JobID));

                    pSnapMgr.SmeUserCancel();

                    // Assigned only after SmeUserCancel returns, so a failed cancel request leaves
                    // cancelJob null and the method returns null.
                    cancelJob = m_fullBackupJob;
                }
                else
                {
                    SMConcurrentJobMgr.s_trace.WriteInfo(apiName, String.Format("There is no backup job running for cancelation."));
                }
            }
            catch (Exception e)
            {
                ex = e;
                SMConcurrentJobMgr.s_trace.WriteException(apiName, ex);
                SMConcurrentJobMgr.s_events.OnCancelFullBackupFailed(apiName, ex.Message);
            }
            finally
            {
                Monitor.Exit(m_backupLock);
            }
            return cancelJob;
        }

        /// <summary>
        /// Follows the same pattern as CancelFullBackupJob but under m_restoreLock; the early
        /// return inside try still passes through the finally, which releases the lock.
        /// </summary>
        unsafe public override SMJobEx CancelRestoreJob()
        {
            string apiName = "SME::SmeConcurrentVerificationMgr::CancelRestoreJob";

            CNtapSnapMgr pSnapMgr = null;
            Exception ex = null;
            SMConcurrentJobMgr.s_trace.WriteInfo(apiName, "");

            try
            {
                Monitor.Enter(m_restoreLock);

                if (this.IsRunningRestore == true
                    && m_restoreJob != null)
                {
                    pSnapMgr = SnapMgrInstances.FromIntPtr(m_pRunningRestoreSnapManager);

                    SMConcurrentJobMgr.s_trace.WriteInfo(apiName, String.Format("Calls pSnapMgr=0x{0:X} pSnapMgr->SmeUserCancel() to cancel restore job with JobID={1}.", m_pRunningRestoreSnapManager.ToInt64(), m_restoreJob.JobData.JobID));

                    pSnapMgr.SmeUserCancel();

                    return m_restoreJob;
                }
                else
                {
                    SMConcurrentJobMgr.s_trace.WriteInfo(apiName, String.Format("There is no restore job running for cancelation."));
                }
            }
            catch (Exception e)
            {
                ex = e;
                SMConcurrentJobMgr.s_trace.WriteException(apiName, ex);
                SMConcurrentJobMgr.s_events.OnCancelFullBackupFailed(apiName, ex.Message);
            }
            finally
            {
                Monitor.Exit(m_restoreLock);
            }
            return null;
        }

        /// <summary>
        /// Accepts every request whatever its arguments; message is a plain string parameter, so no
        /// text can flow back to the caller.
        /// </summary>
        public bool CanBackupStorageGroups(string backupName, string[] storageGroups, string message)
        {
            return true;
        }

        /// <summary>
        /// This method and the register, unregister and update methods below have empty bodies, so
        /// calls to them succeed without recording anything.
        /// </summary>
        public void RegisterFullbackupStorageGroups(string backupName, string[] storageGroups)
        {
        }

        public void UnregisterFullBackupStorageGroups(string backupName)
        {
        }

        /// <summary>
        /// Like CanBackupStorageGroups, returns true for any input.
        /// </summary>
        public bool CanBackupStorageGroupLogs(string storageGroup, string message)
        {
            return true;
        }

        public void RegisterFrequentRecoveryPointStorageGroup(string storageGroup)
        {
        }

        public void UnregisterFrequentRecoveryPointStorageGroup(string storageGroup)
        {
        }

        public void UpdateServerMountPointInfo()
        {
        }

        /// <summary>
        /// Returns false at the first running job of type IntegrityVerification whose deferred
        /// input does not ask for verification on the destination; jobs of other types are skipped,
        /// and an empty list yields true. Example: jobs [IntegrityVerification with bRunVerifOnDest
        /// true, IntegrityVerification with false] return false at index 1.
        /// </summary>
        public bool DoAllDeferredIntegrityVerificationJobsUseSnapmirrorDestinationVolumes()
        {
            SMJob jobData;
            // The loop works on a fixed array copied from the running list.
            SMVerificationJobEx[] runningVerificationJobs = m_runningVerificationJobs.ToArray();
            int i;

            for (i = 0; i != runningVerificationJobs.Length; ++i)
            {
                jobData = runningVerificationJobs[i].JobData;

                if (jobData.JobType == SMJobType.IntegrityVerification 
                    && !((SMEJob)jobData).DeferredVerificationInput.deferVerifyIn.bRunVerifOnDest)
                {
                    return false;
                }
            }

            return true;
        }


        /// <summary>
        /// The base class handles top-level jobs first. Then, when this host is the job's
        /// production server and the job asks for remote verification on a named server, a copy of
        /// the job goes to that server's queue service. Jobs with a non-null ParentJobData are
        /// ignored. A null argument throws before any tracing, and other errors are traced and
        /// reported.
        /// </summary>
        public override void OnParentJobStatusChanged(SMJob parentJob)
        {
            string apiName = "SME::SmeConcurrentVerificationMgr::OnParentJobStatusChanged";
            if (parentJob == null)
            {
                throw new ArgumentNullException("parentJob");
            }
            Exception ex = null;
            SmeJobClient jobClient = null;
            SMEJob parentJobEx = null;
            SMEJob newJob = null;

            try
            {
                SMConcurrentJobMgr.s_trace.WriteInfo(apiName, parentJob);
                parentJobEx = (SMEJob)parentJob;
                if (parentJobEx.ParentJobData == null)
                {
                    base.OnParentJobStatusChanged(parentJob);
                    // Host names are compared case-insensitively through ToLower, and
                    // VerificationServer must be non-null and non-empty before any connection is
                    // attempted.
                    if (parentJob.ProductionServerHost.ToLower() == Dns.GetHostName().ToLower()
                        && parentJob.RemoteVerification == true
                        && parentJob.VerificationServer != null
                        && parentJob.VerificationServer.Length > 0)
                    {
                        SMConcurrentJobMgr.s_trace.WriteInfo(apiName, parentJob, String.Format("Connected to remote verification server {0}", parentJob.VerificationServer));
                        // The remote call receives the object returned by Copy, and the connection
                        // target is read from that copy.
                        newJob = parentJobEx.Copy();
                        jobClient = new SmeJobClient();
                        jobClient.Connect(newJob.VerificationServer);
                        jobClient.QueueService.OnParentJobStatusChanged(newJob);
                    }
                }
            }
            catch (Exception e)
            {
                ex = e;
                SMConcurrentJobMgr.s_trace.WriteException(apiName, parentJob, ex);
                SMConcurrentJobMgr.s_events.OnInvalidOperation(apiName, ex.Message);
            }
            finally
            {
                // Close runs whether or not Connect and the remote call succeeded, so each
                // forwarding opens and closes its own connection.
                if (jobClient != null)
                {
                    jobClient.Close();
                }
            }
        }

        /// <summary>
        /// Cancels active jobs group by group in a fixed order: parent jobs on remote servers,
        /// verification jobs, queued jobs, then the restore, full backup and frequent recovery
        /// point jobs. Running and Queued count as active. Each group has its own try, so a failure
        /// is traced and the next group still runs. Returns the JobData of each job whose cancel
        /// call returned; nothing removes duplicates if a job appears in more than one group.
        /// </summary>
        public SMEJob[] CancelAllJobs()
        {
            string apiName = "SME::SmeConcurrentVerificationMgr::CancelAllJobs";
            SMJobEx job = null;
            SMJobEx[] jobs = null;
            List<SMEJob> cancelJobList;

            cancelJobList = new List<SMEJob>();
            try
            {
                try
                {
                    foreach (SMJobEx jobEx in m_runningParentJobList)
                    {
                        if (jobEx.JobData.JobStatus == SMJobStatus.Running
                            || jobEx.JobData.JobStatus == SMJobStatus.Queued)
                        {
                            this.CancelRemoteJob((SMEJob)(jobEx.JobData));
                            cancelJobList.Add((SMEJob)(jobEx.JobData));
                        }
                    }
                }
                catch (Exception ex)
                {
                    SMConcurrentJobMgr.s_trace.WriteException(apiName, ex);
                    SMConcurrentJobMgr.s_events.OnInvalidOperation(apiName, ex.Message);
                }

                #region cancel pending/running integrity verification jobs
                // Snapshot taken before the loop, so changes to m_runningVerificationJobs during
                // cancellation do not affect the enumeration.
                SMVerificationJobEx[] ieJobs = m_runningVerificationJobs.ToArray();
                try
                {
                    foreach (SMVerificationJobEx ieJob in ieJobs)
                    {
                        if ((ieJob.JobData.JobStatus == SMJobStatus.Running
                            || ieJob.JobData.JobStatus == SMJobStatus.Queued))
                        {
                            SMConcurrentJobMgr.s_trace.WriteInfo(apiName, ieJob.JobData, "Cancel job");
                            ieJob.CancelJob();
                            cancelJobList.Add((SMEJob)(ieJob.JobData));
                        }
                    }
                }
                catch (Exception ex)
                {
                    SMConcurrentJobMgr.s_trace.WriteException(apiName, ex);
                    SMConcurrentJobMgr.s_events.OnInvalidOperation(apiName, ex.Message);
                }
                #endregion

                #region lock the job queue to remove the queued jobs
                try
                {
                    SMConcurrentJobMgr.s_trace.WriteInfo(apiName, "Lock jobQueue");
                    // m_jobQueue itself is the monitor, so other code locking the queue waits
                    // while queued jobs are cancelled; the finally releases it even when a
                    // CancelJob throws.
                    Monitor.Enter(m_jobQueue);
                    SMConcurrentJobMgr.s_trace.WriteInfo(apiName, "Locked jobQueue");
                    jobs = m_jobQueue.ToArray();
                    foreach (SMJobEx ijob in jobs)
                    {
                        if (ijob.JobData.JobStatus == SMJobStatus.Running 
                            || ijob.JobData.JobStatus == SMJobStatus.Queued)
                        {
                            SMConcurrentJobMgr.s_trace.WriteInfo(apiName, ijob.JobData, "cancel job");

                            // the queued jobs will be cancelled
                            ijob.CancelJob();
                            cancelJobList.Add((SMEJob)(ijob.JobData));
                        }
                    }
                }
                catch (Exception ex)
                {
                    SMConcurrentJobMgr.s_trace.WriteException(apiName, ex);
                    SMConcurrentJobMgr.s_events.OnInvalidOperation(apiName, ex.Message);
                }
                finally
                {
                    Monitor.Exit(m_jobQueue);
                    SMConcurrentJobMgr.s_trace.WriteInfo(apiName, "Unlocked jobQueue");
                }
                #endregion

                // restore job
                job = null;
                try
                {
                    // The field is read once into job, so the status check and the cancel act on
                    // the same object.
                    job = m_restoreJob;
                    if (job != null)
                    {
                        if (job.JobData.JobStatus == SMJobStatus.Running
                            || job.JobData.JobStatus == SMJobStatus.Queued)
                        {
                            SMConcurrentJobMgr.s_trace.WriteInfo(apiName, "cancel running restore job");

                            job.CancelJob();
                            cancelJobList.Add((SMEJob)(job.JobData));
                        }
                    }
                }
                catch (Exception ex)
                {
                    SMConcurrentJobMgr.s_trace.WriteException(apiName, job.JobData, ex);
                    SMConcurrentJobMgr.s_events.OnInvalidOperation(apiName, ex.Message);
                }

                // full backup job
                job = null;
                try
                {
                    job = m_fullBackupJob;
                    if (job != null)
                    {
                        if (job.JobData.JobStatus == SMJobStatus.Running 
                            || job.JobData.JobStatus == SMJobStatus.Queued)
                        {
                            SMConcurrentJobMgr.s_trace.WriteInfo(apiName, "cancel running backup job");

                            job.CancelJob();
                            cancelJobList.Add((SMEJob)(job.JobData));
                        }
                    }
                }
                catch (Exception ex)
                {
                    SMConcurrentJobMgr.s_trace.WriteException(apiName, job.JobData, ex);
                    SMConcurrentJobMgr.s_events.OnInvalidOperation(apiName, ex.Message);
                }

                #region cancel FRP job
                job = null;
                try
                {
                    job = m_frequentRecoveryPointJob;
                    if (job != null)
                    {
                        if (job.JobData.JobStatus == SMJobStatus.Running
                            || job.JobData.JobStatus == SMJobStatus.Queued)
                        {
                            SMConcurrentJobMgr.s_trace.WriteInfo(apiName, "cancel running frequent recovery point job");

                            job.CancelJob();
                            cancelJobList.Add((SMEJob)(job.JobData));
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Unlike the other groups, a failure here is traced but not reported through
                    // s_events.
                    SMConcurrentJobMgr.s_trace.WriteException(apiName, job.JobData, ex);
                }
                #endregion
            }
            catch (Exception ex)
            {
                SMConcurrentJobMgr.s_trace.WriteException(apiName, ex);
                SMConcurrentJobMgr.s_events.OnInvalidOperation(apiName, ex.Message);
            }

            // Returns an empty array, not null, when nothing was cancelled.
            return cancelJobList.ToArray();
        }

        /// <summary>
        /// Connects to the job's production server, asks its queue service to cancel the job by
        /// JobID and closes the connection in every case; failures are traced only.
        /// </summary>
        public void CancelRemoteJob(SMEJob jobData)
        {
            string apiName = "SME::SmeConcurrentVerificationMgr::CancelRemoteJob";
            Exception ex = null;
            SmeJobClient jobClient = null;
            try
            {
                SMConcurrentJobMgr.s_trace.WriteInfo(apiName, jobData);

                if (jobData.ProductionSnapManagerServer.ToLower() != Dns.GetHostName().ToLower()
                    && jobData.JobStatus == SMJobStatus.Running
                    || jobData.JobStatus == SMJobStatus.Queued)
                {
                    SMConcurrentJobMgr.s_trace.WriteInfo(apiName, jobData, String.Format("Canceling {0} remote job , JobID={1}, running in server {2}.", jobData.JobType, jobData.JobID, jobData.VerificationServer));

                    jobClient = new SmeJobClient();
                    jobClient.Connect(jobData.ProductionSnapManagerServer);
                    jobClient.QueueService.CancelJob(jobData.ProductionSnapManagerServer, jobData.JobID);
               }
            }
            catch (Exception e)
            {
                ex = e;
                SMConcurrentJobMgr.s_trace.WriteException(apiName, jobData, ex);
            }
            finally
            {
                if (jobClient != null)
                {
                    jobClient.Close();
                }
            }
        }

        /// <summary>
        /// A new array is built on each read, so a caller that changes it does not change later
        /// results.
        /// </summary>
        protected override string[] ScheduledJobCommands
        {
            get
            {
                return new string[] { "new-backup", "verify-backup", "restore-backup" };
            }
        }

        /// <summary>
        /// Private, so instances come only from GetConcurrentVerificationMgr.
        /// </summary>
        private SmeConcurrentVerificationMgr() : base()
        {
        }

        /// <summary>
        /// Creates the SmeJobQueue and passes it, with the registry key and event sink, to the base
        /// initializer. Failures are traced and reported through s_events but not rethrown, so
        /// GetConcurrentVerificationMgr still caches the instance.
        /// </summary>
        private void Initialize(string featureRegKey, JobMgrEvents jobMgrEventLog)
        {
            string apiName = "SME::SmeConcurrentVerificationMgr::Initialize";
            SmeJobQueue jobQueue = null;

            try
            {
                jobQueue = new SmeJobQueue();

                base.Initialize(featureRegKey, jobQueue, jobMgrEventLog);
            }
            catch (Exception e)
            {
                SMConcurrentJobMgr.s_trace.WriteException(apiName, e);
                SMConcurrentJobMgr.s_events.OnInitializationFailed(apiName, e.Message);
            }
        }
    }
}
