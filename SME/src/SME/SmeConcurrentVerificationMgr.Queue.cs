namespace SME
{
    using System;
    using System.Collections.Generic;
    using System.Threading;

    using GaldaLor.SnapManager.SMEServices;
    using SMFW;

    /// <summary>
    /// What the queue service asks of the job manager beyond the framework's operations: queueing,
    /// the running full backup and frequent recovery point, job look-ups and keeping the order of
    /// the queued parent jobs and of the job queue the same.
    /// </summary>
    public partial class SmeConcurrentVerificationMgr
    {
        /// <summary>
        /// Queues a job; it runs when a verification slot is free.
        /// </summary>
        public void QueueJob(SMJobEx job)
        {
            m_jobQueue.QueueJob(job);
        }

        /// <summary>
        /// The parent job of productionServer with jobID that this manager keeps, or null.
        /// </summary>
        public SMJobEx FindParentJob(string productionServer, int jobID)
        {
            List<SMJobEx> parentJobs = new List<SMJobEx>();

            lock (m_runningParentJobList)
            {
                lock (m_queuedParentJobList)
                {
                    parentJobs.AddRange(m_runningParentJobList);
                    parentJobs.AddRange(m_queuedParentJobList);
                }
            }
            foreach (SMJobEx parentJob in parentJobs)
            {
                if (parentJob.JobData.JobID == jobID
                    && String.Equals(parentJob.JobData.ProductionSnapManagerServer, productionServer, StringComparison.OrdinalIgnoreCase))
                {
                    return parentJob;
                }
            }
            return null;
        }

        /// <summary>
        /// Status of a job of server (queued, running, finished, a parent or the running backup);
        /// SMJOB_INVALID when it is not known.
        /// </summary>
        public SMJobStatus GetJobStatus(string server, int jobID)
        {
            SMJobEx job = FindJob(server, jobID);

            if (job == null)
            {
                job = FindParentJob(server, jobID);
            }
            if (job == null)
            {
                foreach (SMJobEx runningJob in new SMJobEx[] { m_fullBackupJob, m_restoreJob, m_frequentRecoveryPointJob })
                {
                    if (runningJob != null && runningJob.JobData.JobID == jobID)
                    {
                        job = runningJob;
                        break;
                    }
                }
            }
            return (job == null) ? SMJobStatus.SMJOB_INVALID : job.JobData.JobStatus;
        }

        /// <summary>
        /// Moves a job to newPos in the job queue; returns its new position, -1 when not queued.
        /// </summary>
        public int MoveJob(int jobID, int newPos)
        {
            int position;

            lock (m_jobQueue)
            {
                position = m_jobQueue.MoveJob(jobID, newPos);
            }
            if (0 <= position)
            {
                ReorderQueuedParentJobs();
                SMConcurrentJobMgr.s_events.OnJobPriorityChanged(SMJobType.IntegrityVerification, jobID, position);
            }
            return position;
        }

        /// <summary>
        /// Puts the jobs of the job queue in the order of their parent jobs in the queued parent
        /// job list (after MoveQueuedParentJob), so that the jobs run in that order.
        /// </summary>
        public void ReorderJobQueue()
        {
            List<SMJobEx> parentJobs;
            List<SMJobEx> jobs;
            int index;

            lock (m_queuedParentJobList)
            {
                parentJobs = new List<SMJobEx>(m_queuedParentJobList);
            }
            lock (m_jobQueue)
            {
                jobs = new List<SMJobEx>(m_jobQueue.ToArray());
                List<KeyValuePair<int, SMJobEx>> keyedJobs = new List<KeyValuePair<int, SMJobEx>>();
                for (index = 0; index < jobs.Count; index++)
                {
                    int parentPos = parentJobs.IndexOf(jobs[index].ParentJob ?? jobs[index]);
                    keyedJobs.Add(new KeyValuePair<int, SMJobEx>((parentPos < 0) ? int.MaxValue : parentPos, jobs[index]));
                }
                // a stable sort: the jobs of one parent keep their order
                SMJobEx[] ordered = new SMJobEx[keyedJobs.Count];
                int[] keys = new int[keyedJobs.Count];
                for (index = 0; index < keyedJobs.Count; index++)
                {
                    keys[index] = keyedJobs[index].Key;
                    ordered[index] = keyedJobs[index].Value;
                }
                for (int i = 1; i < ordered.Length; i++)
                {
                    int key = keys[i];
                    SMJobEx job = ordered[i];
                    int j = i - 1;
                    while (j >= 0 && keys[j] > key)
                    {
                        keys[j + 1] = keys[j];
                        ordered[j + 1] = ordered[j];
                        j--;
                    }
                    keys[j + 1] = key;
                    ordered[j + 1] = job;
                }
                for (index = 0; index < ordered.Length; index++)
                {
                    m_jobQueue.MoveJob(ordered[index].JobData.JobID, index);
                }
            }
        }

        /// <summary>
        /// Puts the queued parent jobs in the order of their first job in the job queue (after a
        /// job was moved in the queue); parents without a queued job stay ahead, in their order.
        /// </summary>
        public void ReorderQueuedParentJobs()
        {
            SMJobEx[] jobs;

            lock (m_jobQueue)
            {
                jobs = m_jobQueue.ToArray();
            }
            lock (m_queuedParentJobList)
            {
                List<SMJobEx> notQueued = new List<SMJobEx>();
                List<SMJobEx> queued = new List<SMJobEx>();
                foreach (SMJobEx job in jobs)
                {
                    SMJobEx parentJob = job.ParentJob ?? job;
                    if (m_queuedParentJobList.Contains(parentJob) && !queued.Contains(parentJob))
                    {
                        queued.Add(parentJob);
                    }
                }
                foreach (SMJobEx parentJob in m_queuedParentJobList)
                {
                    if (!queued.Contains(parentJob))
                    {
                        notQueued.Add(parentJob);
                    }
                }
                m_queuedParentJobList.Clear();
                m_queuedParentJobList.AddRange(notQueued);
                m_queuedParentJobList.AddRange(queued);
            }
        }

        /// <summary>
        /// Lines telling where a queued job waits and what runs before it; null when the job does
        /// not wait in the queue.
        /// </summary>
        public string[] GetDetailedQueuedJobStatus(string server, int jobID)
        {
            List<string> lines = new List<string>();
            SMJobEx job = FindJob(server, jobID);
            int position;
            int count;

            if (job == null)
            {
                return null;
            }
            lock (m_jobQueue)
            {
                position = m_jobQueue.GetJobPos(jobID);
                count = m_jobQueue.Count;
            }
            if (position < 0)
            {
                return null;
            }
            lines.Add(String.Format("Job {0} is waiting in the verification job queue at position {1} of {2}.", jobID, position + 1, count));
            foreach (SMVerificationJobEx runningJob in m_runningVerificationJobs.ToArray())
            {
                lines.Add(String.Format("Running: job {0} ({1:G}) of server {2}, started {3}.",
                    runningJob.JobData.JobID, runningJob.JobData.JobType, runningJob.JobData.ProductionSnapManagerServer, runningJob.JobData.StartTime));
            }
            lines.Add(String.Format("{0} of at most {1} verification jobs are running.",
                m_runningVerificationJobs.Count, m_concurrentJobMgrConfiguration.MaxConcurrentRunningJobs));
            return lines.ToArray();
        }

        /// <summary>
        /// Records the full backup that the engine instance pSnapManager runs, until
        /// SetFullBackupCompleted.
        /// </summary>
        public void SetFullBackupInProgress(SmeBackupInfo backupSetting, IntPtr pSnapManager)
        {
            SmeBackupJobEx job = new SmeBackupJobEx(backupSetting);

            job.JobData.JobID = m_concurrentJobMgrConfiguration.GetNextJobID();
            job.JobData.ProductionSnapManagerServer = System.Net.Dns.GetHostName();
            job.JobData.ProductionServerHost = job.JobData.ProductionSnapManagerServer;
            job.JobData.SnapManagerInstance = pSnapManager;
            job.JobData.StartTime = DateTime.Now;
            job.JobData.JobStatus = SMJobStatus.Running;
            lock (m_backupLock)
            {
                m_backupSetting = backupSetting;
                m_fullBackupJob = job;
                m_pRunningFullBackupSnapManager = pSnapManager;
                m_fullBackupIdleEvent.Reset();
            }
        }

        public void SetFullBackupCompleted(IntPtr pSnapManager)
        {
            lock (m_backupLock)
            {
                if (m_fullBackupJob != null && m_pRunningFullBackupSnapManager == pSnapManager)
                {
                    m_fullBackupJob.JobData.CompleteTime = DateTime.Now;
                    if (m_fullBackupJob.JobData.JobStatus == SMJobStatus.Canceling)
                    {
                        m_fullBackupJob.JobData.JobStatus = SMJobStatus.Cancelled;
                    }
                    else if (m_fullBackupJob.JobData.JobStatus == SMJobStatus.Running)
                    {
                        m_fullBackupJob.JobData.JobStatus = SMJobStatus.Completed;
                    }
                    m_fullBackupJob = null;
                    m_backupSetting = null;
                    m_pRunningFullBackupSnapManager = IntPtr.Zero;
                    m_fullBackupIdleEvent.Set();
                }
            }
        }

        /// <summary>
        /// Records the frequent recovery point backup that the engine instance pSnapManager runs,
        /// until SetFrequentRecoveryPointCompleted.
        /// </summary>
        public void SetFrequentRecoveryPointInProgress(object frequentRecoveryPointSettings, IntPtr pSnapManager)
        {
            SmeBackupJobEx job = new SmeBackupJobEx(frequentRecoveryPointSettings as SmeBackupInfo);

            job.JobData.JobID = m_concurrentJobMgrConfiguration.GetNextJobID();
            job.JobData.BackupName = FrequentRecoveryPointName;
            job.JobData.ProductionSnapManagerServer = System.Net.Dns.GetHostName();
            job.JobData.ProductionServerHost = job.JobData.ProductionSnapManagerServer;
            job.JobData.SnapManagerInstance = pSnapManager;
            job.JobData.StartTime = DateTime.Now;
            job.JobData.JobStatus = SMJobStatus.Running;
            lock (m_frequentRecoveryPointLock)
            {
                m_frequentRecoveryPointSetting = frequentRecoveryPointSettings;
                m_frequentRecoveryPointJob = job;
                m_pRunningFrequentRecoveryPointSnapManager = pSnapManager;
                m_frequentRecoveryPointIdleEvent.Reset();
            }
        }

        public void SetFrequentRecoveryPointCompleted(IntPtr pSnapManager)
        {
            lock (m_frequentRecoveryPointLock)
            {
                if (m_frequentRecoveryPointJob != null && m_pRunningFrequentRecoveryPointSnapManager == pSnapManager)
                {
                    m_frequentRecoveryPointJob.JobData.CompleteTime = DateTime.Now;
                    if (m_frequentRecoveryPointJob.JobData.JobStatus == SMJobStatus.Running)
                    {
                        m_frequentRecoveryPointJob.JobData.JobStatus = SMJobStatus.Completed;
                    }
                    m_frequentRecoveryPointJob = null;
                    m_frequentRecoveryPointSetting = null;
                    m_pRunningFrequentRecoveryPointSnapManager = IntPtr.Zero;
                    m_frequentRecoveryPointIdleEvent.Set();
                }
            }
        }
    }
}
