/*
 * Defines the queue's integrity-verification job and the arguments of its progress events.
 * SmeVerificationJobEx builds its SMEJob data from either a deferred-verification input or an ESE
 * input with an optional parent. Execute picks one of the two paths by whether the deferred input
 * is set; both call the engine's VerifyStorageGroup with the job's cancel event and then end in
 * FinishExecution, which turns the result into a status. Every status change raises
 * OnJobNotifyEvent with EventArgs.Empty, and every progress message raises it with
 * SmeJobNotifyEventArgs; these are the two shapes subscribers tell apart. Two ManualResetEvents
 * carry cancellation into the engine and completion out to WaitToComplete. SmeRemoteParentJobEx
 * only carries another server's job data and does no work.
 */
namespace SME
{
    using System;
    using System.Collections.Generic;
    using System.Net;
    using System.Threading;

    using GaldaLor.SnapManager.SMEServices;
    using SMFW;

    /// <summary>
    /// The notification a job sends to its clients (NotifyClientEvent).
    /// </summary>
    public class SmeJobNotifyEventArgs : EventArgs
    {
        public string Message;
        /// <summary>
        /// Unsigned, so result codes with the high bit set keep their value; the int overload of
        /// NotifyClientEvent casts into it.
        /// </summary>
        public uint HResult;
        public int Type;

        public SmeJobNotifyEventArgs(string message, uint hResult, int type)
        {
            Message = message;
            HResult = hResult;
            Type = type;
        }
    }

    /// <summary>
    /// An integrity verification job of the queue: a deferred verification of the most recent
    /// backups of storage groups, or the verification of one storage group's backup asked for by a
    /// (remote) parent job. The engine verifies; every status change is sent to the job's
    /// subscribers through OnJobNotifyEvent.
    /// </summary>
    public class SmeVerificationJobEx : SMVerificationJobEx
    {
        /// <summary>
        /// Set by CancelJob for a running job and passed to every VerifyStorageGroup call. It is
        /// never reset, so once set, every later verification in the job sees it too.
        /// </summary>
        private ManualResetEvent m_cancelEvent = new ManualResetEvent(false);
        /// <summary>
        /// Set in OnStatusChanged when the job reaches Completed, Failed or Cancelled; never reset.
        /// </summary>
        private ManualResetEvent m_completeEvent = new ManualResetEvent(false);

        /// <summary>
        /// A deferred verification submitted on this server.
        /// </summary>
        public SmeVerificationJobEx(int jobID, SMEDeferredVerificationInput deferredVerificationInput)
            : base()
        {
            // All host fields name this machine. The production server comes from the input's
            // strServer when that is non-empty.
            SMEJob job = new SMEJob();
            string hostName = Dns.GetHostName();

            job.JobID = jobID;
            job.JobType = SMJobType.IntegrityVerification;
            job.ProductionSnapManagerServer = hostName;
            job.ProductionServerHost = hostName;
            job.VerificationServer = hostName;
            job.VerificationServerHost = hostName;
            // deferredVerificationInput itself must not be null; RunDeferredVerification checks it
            // and its deferVerifyIn before constructing the job.
            if (deferredVerificationInput.deferVerifyIn != null
                && !String.IsNullOrEmpty(deferredVerificationInput.deferVerifyIn.strServer))
            {
                job.ProductionServer = deferredVerificationInput.deferVerifyIn.strServer;
            }
            else
            {
                job.ProductionServer = hostName;
            }
            job.DeferredVerificationInput = deferredVerificationInput;
            JobData = job;
        }

        /// <summary>
        /// A verification asked for by the parent job parentJob of productionServer.
        /// </summary>
        public SmeVerificationJobEx(int jobID, SMJobType jobType, string productionServer, string verificationServer,
                                    SMJobEx parentJob, SMEEseVerificationInput verificationInput)
            : base()
        {
            SMEJob job = new SMEJob();

            job.JobID = jobID;
            job.JobType = jobType;
            // Null server names become empty strings rather than staying null.
            job.ProductionSnapManagerServer = productionServer ?? String.Empty;
            job.ProductionServer = productionServer ?? String.Empty;
            // With a parent, the production host is taken from the parent's data; otherwise the
            // production server name is used.
            job.ProductionServerHost = (parentJob != null) ? parentJob.JobData.ProductionServerHost : (productionServer ?? String.Empty);
            job.VerificationServer = verificationServer ?? String.Empty;
            job.VerificationServerHost = Dns.GetHostName();
            if (parentJob != null)
            {
                job.BackupName = parentJob.JobData.BackupName;
                // Null when the parent's data is not an SMEJob; ParentJob is still set.
                job.ParentJobData = parentJob.JobData as SMEJob;
                ParentJob = parentJob;
            }
            job.EseVerificationInput = verificationInput;
            JobData = job;
        }

        /// <summary>
        /// True once the job has ended (completed, failed or cancelled) within timeout ms.
        /// </summary>
        public bool WaitToComplete(int timeout)
        {
            // False if the timeout passes first. Because the event is never reset, every call
            // after the job ends returns true at once.
            return m_completeEvent.WaitOne(timeout, false);
        }

        public override void Execute()
        {
            // The constructors always store an SMEJob, so this cast holds for jobs built here.
            if (((SMEJob)JobData).DeferredVerificationInput != null)
            {
                ExecuteDeferredVerification();
            }
            else
            {
                ExecuteLocalVerification();
            }
        }

        /// <summary>
        /// Verifies the newest ulCount unverified backups of the input's management group
        /// (nRetentLevel) of each storage group named in the input (a group with none: its most
        /// recent backup), records each result on its backup and gives the results back in the
        /// input's eseFileSGInfo.
        /// </summary>
        public override void ExecuteDeferredVerification()
        {
            SMEDeferredVerificationInput input = ((SMEJob)JobData).DeferredVerificationInput;
            SmeDeferVerifyIn deferVerifyIn = input.deferVerifyIn;
            List<SmeEseFileStorageGroupInfo> results = new List<SmeEseFileStorageGroupInfo>();
            SMEVerificationEngine engine = SMEVerificationEngine.GetInstance();
            SMEVerificationRecord record;
            SmeEseFileStorageGroupInfo sgInfo;
            uint hr = SMEVerificationEngine.S_OK;

            // Fails at once with E_INVALIDARG without calling FinishExecution, and leaves the
            // input's eseFileSGInfo unset.
            if (deferVerifyIn == null || deferVerifyIn.strSGNames == null || deferVerifyIn.strSGNames.Length == 0)
            {
                SetJobStatus(SMJobStatus.Failed, SMEVerificationEngine.E_INVALIDARG, "No storage group to verify.");
                return;
            }
            foreach (string storageGroup in deferVerifyIn.strSGNames)
            {
                NotifyClientEvent(String.Format("Verifying the backup of storage group {0}.", storageGroup), 0, 0);
                List<string> snapshotNames = CElsatraSnapMgr.GetInstance().BackupsToVerify(storageGroup, null, deferVerifyIn.ulCount, deferVerifyIn.nRetentLevel).ConvertAll(b => b.SnapshotName);
                // When the backup list gives no names, one null name is verified in their place,
                // so each group is tried at least once.
                if (snapshotNames.Count == 0)
                {
                    snapshotNames.Add(null);
                }
                List<SmeEseFileSnapshotInfo> snapshots = new List<SmeEseFileSnapshotInfo>();
                foreach (string snapshotName in snapshotNames)
                {
                    hr = engine.VerifyStorageGroup(JobData.ProductionServer, storageGroup, snapshotName, JobData.JobID, m_cancelEvent, out record);
                    if (hr == SMEVerificationEngine.E_ABORT)
                    {
                        // An abort stops this group's snapshots; the outer check then stops all
                        // groups without adding a result for this group.
                        break;
                    }
                    if (record != null)
                    {
                        CElsatraSnapMgr.GetInstance().RecordVerification(storageGroup, record.SnapshotName, hr, deferVerifyIn.bVerifyLog, deferVerifyIn.bRunVerifOnDest);
                    }
                    SmeEseFileSnapshotInfo snapshot = new SmeEseFileSnapshotInfo();
                    snapshot.hrEseResult = hr;
                    // The same hr is stored as both the database result and the log result.
                    snapshot.hrEseLogResult = hr;
                    snapshot.strSnapShotName = (record != null) ? record.SnapshotName : String.Empty;
                    snapshots.Add(snapshot);
                    // The first failure stops this group's remaining snapshots. The group is still
                    // recorded, with entries up to and including the failure, and the outer loop
                    // then stops. E.g. for groups A and B, if A's second snapshot fails, the
                    // results hold A with 2 entries and B is never verified.
                    if (hr != SMEVerificationEngine.S_OK)
                    {
                        break;
                    }
                }
                if (hr == SMEVerificationEngine.E_ABORT)
                {
                    break;
                }
                sgInfo = new SmeEseFileStorageGroupInfo();
                sgInfo.strExchServer = JobData.ProductionServer;
                sgInfo.strStorageGroup = storageGroup;
                sgInfo.strVLDComputer = JobData.VerificationServer;
                sgInfo.strMountPointDir = deferVerifyIn.strMountPointDir;
                sgInfo.bRunDb = true;
                sgInfo.bRunLog = deferVerifyIn.bVerifyLog;
                sgInfo.bRunVerifOnDest = deferVerifyIn.bRunVerifOnDest;
                sgInfo.dwIOPause = deferVerifyIn.dwIOPause;
                // Counts only the snapshots actually tried, not the number BackupsToVerify
                // returned.
                sgInfo.cSnapshots = (uint)snapshots.Count;
                sgInfo.rgSnapshot = snapshots.ToArray();
                results.Add(sgInfo);
                NotifyClientEvent(String.Format("Verification of storage group {0} finished with 0x{1:X8}.", storageGroup, hr), hr, 0);
                if (hr != SMEVerificationEngine.S_OK)
                {
                    break;
                }
            }
            // Written even after an abort or failure, so clients get the partial results gathered
            // so far.
            input.eseFileSGInfo = results.ToArray();
            // hr is the last engine result, so it is S_OK only when every snapshot that was tried
            // passed.
            FinishExecution(hr);
        }

        /// <summary>
        /// Verifies the storage group's backup named in the ESE verification input and writes the
        /// result into its snapshot entries.
        /// </summary>
        public override void ExecuteLocalVerification()
        {
            SMEEseVerificationInput input = ((SMEJob)JobData).EseVerificationInput;
            SMEVerificationRecord record;
            string snapshotName = null;
            uint hr;

            if (input == null || input.pEseInfo == null)
            {
                SetJobStatus(SMJobStatus.Failed, SMEVerificationEngine.E_INVALIDARG, "No storage group to verify.");
                return;
            }
            // Only the first entry's name is used; with no usable entry the name stays null.
            if (input.pEseInfo.rgSnapshot != null && input.pEseInfo.rgSnapshot.Length > 0 && input.pEseInfo.rgSnapshot[0] != null)
            {
                snapshotName = input.pEseInfo.rgSnapshot[0].strSnapShotName;
            }
            NotifyClientEvent(String.Format("Verifying the backup of storage group {0}.", input.pEseInfo.strStorageGroup), 0, 0);
            hr = SMEVerificationEngine.GetInstance().VerifyStorageGroup(JobData.ProductionServer, input.pEseInfo.strStorageGroup,
                                                                         snapshotName, JobData.JobID, m_cancelEvent, out record);
            // Every non-null entry gets the single result, even entries whose names were not
            // passed to the engine.
            if (input.pEseInfo.rgSnapshot != null)
            {
                foreach (SmeEseFileSnapshotInfo snapshot in input.pEseInfo.rgSnapshot)
                {
                    if (snapshot != null)
                    {
                        snapshot.hrEseResult = hr;
                        snapshot.hrEseLogResult = hr;
                    }
                }
            }
            FinishExecution(hr);
        }

        private void FinishExecution(uint hr)
        {
            // Three cases. An abort, or a status already Canceling, sets HRResult to E_ABORT and
            // leaves the status at Canceling; Cancelled is not set here. Any other failure sets
            // Failed with the code in hex, e.g. hr 1 gives "Verification failed with 0x00000001.".
            // Success only stores the result and leaves the status as it was.
            if (hr == SMEVerificationEngine.E_ABORT || JobData.JobStatus == SMJobStatus.Canceling)
            {
                JobData.HRResult = SMEVerificationEngine.E_ABORT;
                if (JobData.JobStatus != SMJobStatus.Canceling)
                {
                    SetJobStatus(SMJobStatus.Canceling);
                }
            }
            else if (hr != SMEVerificationEngine.S_OK)
            {
                SetJobStatus(SMJobStatus.Failed, hr, String.Format("Verification failed with 0x{0:X8}.", hr));
            }
            else
            {
                JobData.HRResult = hr;
            }
        }

        /// <summary>
        /// A queued job is taken out of the queue as cancelled; a running job is asked to stop and
        /// ends as cancelled.
        /// </summary>
        public override void CancelJob()
        {
            SMJobStatus jobStatus = JobData.JobStatus;

            // A waiting job goes straight to Cancelled; a running job goes to Canceling and its
            // cancel event is signalled, so the engine stops and FinishExecution sees E_ABORT or
            // Canceling. Any other status is left unchanged.
            if (jobStatus == SMJobStatus.Queued || jobStatus == SMJobStatus.NotStarted)
            {
                JobData.HRResult = SMEVerificationEngine.E_ABORT;
                SetJobStatus(SMJobStatus.Cancelled);
                // Raised after SetJobStatus, which has already notified subscribers and set the
                // complete event.
                raise_OnJobFinishEvent(this, SMJobStatus.Cancelled);
            }
            else if (jobStatus == SMJobStatus.Running)
            {
                SetJobStatus(SMJobStatus.Canceling);
                m_cancelEvent.Set();
            }
        }

        public override void SetJobStatus(SMJobStatus jobStatus)
        {
            // The base call runs first, so JobData.JobStatus already holds the new status when
            // OnStatusChanged reads it.
            base.SetJobStatus(jobStatus);
            OnStatusChanged();
        }

        public override void SetJobStatus(SMJobStatus jobStatus, uint hrResult, string errorDescription)
        {
            base.SetJobStatus(jobStatus, hrResult, errorDescription);
            OnStatusChanged();
        }

        private void OnStatusChanged()
        {
            SMJobStatus jobStatus = JobData.JobStatus;

            if (jobStatus == SMJobStatus.Completed
                || jobStatus == SMJobStatus.Failed
                || jobStatus == SMJobStatus.Cancelled)
            {
                // Set before the event is raised, so the snapshot a subscriber takes includes the
                // complete time; the complete event is set only after the notification is raised.
                JobData.CompleteTime = DateTime.Now;
                raise_OnJobNotifyEvent(this, EventArgs.Empty);
                m_completeEvent.Set();
            }
            else
            {
                raise_OnJobNotifyEvent(this, EventArgs.Empty);
            }
        }

        public override void NotifyClientEvent(string message, int hResult, int type)
        {
            // In an unchecked context the cast keeps the bits, e.g. -1 becomes 0xFFFFFFFF. Calls
            // with int literals, as in the "Verifying" messages, resolve to this overload.
            raise_OnJobNotifyEvent(this, new SmeJobNotifyEventArgs(message, (uint)hResult, type));
        }

        public void NotifyClientEvent(string message, uint hResult, int type)
        {
            // Chosen when the argument is already a uint, as with the engine's hr in the per-group
            // message.
            raise_OnJobNotifyEvent(this, new SmeJobNotifyEventArgs(message, hResult, type));
        }

        public override void LogJobParameter()
        {
            // Logs the common fields first, then the deferred input and the ESE input, each only
            // when present.
            SMEJob job = (SMEJob)JobData;
            JobMgrTrace trace = SmeConcurrentVerificationMgr.GetConcurrentVerificationMgr().Trace;
            string apiName = "SME::SmeVerificationJobEx::LogJobParameter";

            trace.WriteInfo(apiName, job, String.Format("JobType={0:G}, ProductionServer={1}, VerificationServer={2}, RemoteVerification={3}",
                job.JobType, job.ProductionServer, job.VerificationServer, job.RemoteVerification));
            if (job.DeferredVerificationInput != null && job.DeferredVerificationInput.deferVerifyIn != null)
            {
                SmeDeferVerifyIn deferVerifyIn = job.DeferredVerificationInput.deferVerifyIn;
                trace.WriteInfo(apiName, job, String.Format("Server={0}, StorageGroups={1}, Count={2}, VerifyOnDestination={3}",
                    deferVerifyIn.strServer,
                    (deferVerifyIn.strSGNames == null) ? String.Empty : String.Join(",", deferVerifyIn.strSGNames),
                    deferVerifyIn.ulCount, deferVerifyIn.bRunVerifOnDest));
            }
            if (job.EseVerificationInput != null && job.EseVerificationInput.pEseInfo != null)
            {
                trace.WriteInfo(apiName, job, String.Format("StorageGroup={0}", job.EseVerificationInput.pEseInfo.strStorageGroup));
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Each event is closed and set to null only once, and the base class is disposed even
            // if a Close throws.
            if (disposing)
            {
                try
                {
                    if (m_cancelEvent != null)
                    {
                        m_cancelEvent.Close();
                        m_cancelEvent = null;
                    }
                    if (m_completeEvent != null)
                    {
                        m_completeEvent.Close();
                        m_completeEvent = null;
                    }
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
    }

    /// <summary>
    /// The job of another server (a backup asking this server for verifications) that the
    /// verification jobs queued here belong to.
    /// </summary>
    public class SmeRemoteParentJobEx : SMJobEx
    {
        public SmeRemoteParentJobEx(SMEJob parentJob)
            : base()
        {
            JobData = parentJob;
        }

        /// <summary>
        /// Empty, so running this job does no work here.
        /// </summary>
        public override void Execute()
        {
        }

        public override void LogJobParameter()
        {
        }

        public override void CancelJob()
        {
            // Sets the status field directly instead of calling SetJobStatus.
            JobData.JobStatus = SMJobStatus.Cancelled;
        }
    }
}
