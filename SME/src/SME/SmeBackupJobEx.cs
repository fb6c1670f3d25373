/*
 * Represents one backup job. The constructor wraps the given SmeBackupInfo in a new SMEJob marked
 * NotStarted. The other members act on the job's child jobs, which are either in-process
 * SmeVerificationJobEx objects or SmeJobClient connections. CancelJob resolves the native engine
 * instance from the handle in JobData, marks the job Canceling and cancels each child that is an
 * SMJobEx or a SmeJobClient. WaitIntegrityVerificationToComplete and
 * IsRunningIntegrityVerification scan ChildJobs for the first verification child that is still
 * active, and they match types exactly.
 */
namespace SME
{
    using System;
    using GaldaLor.SnapManager.SMEServices;
    using SMFW;

    public class SmeBackupJobEx : SmeJobEx
    {
        bool m_bDeleteSnapMgrInstance;

        public SmeBackupJobEx(SmeBackupInfo backupInfo)
            : base()
        {
            // success stays false if any step throws, so the finally releases base-class resources
            // before the exception leaves the constructor; the caller never receives the object
            // and could not dispose it.
            bool success = false;
            try
            {
                // JobData is assigned before its fields are set, so JobStatus is written through
                // JobData and the other fields through the local job; both refer to the same
                // SMEJob.
                SMEJob job = new SMEJob();
                JobData = job;
                job.JobType = SMJobType.Backup;
                JobData.JobStatus = SMJobStatus.NotStarted;
                job.BackupInput = backupInfo;
                m_bDeleteSnapMgrInstance = false;
                success = true;
            }
            finally
            {
                if (!success)
                {
                    base.Dispose(true);
                }
            }
        }

        public override void Execute()
        {
        }

        public override void LogJobParameter()
        {
        }

        /// <summary>
        /// Asks the engine instance running the backup to stop, and cancels the backup's local and
        /// remote verification jobs.
        /// </summary>
        public override void CancelJob()
        {
            // Resolves the native handle stored in JobData; the null check below covers the case
            // where no instance is returned.
            CNtapSnapMgr snapMgr = SnapMgrInstances.FromIntPtr(JobData.SnapManagerInstance);

            // Status moves to Canceling before the engine is told to stop; through
            // SmeJobEx.SetJobStatus this also passes the job to the concurrent verification
            // manager.
            SetJobStatus(SMJobStatus.Canceling);
            if (snapMgr != null)
            {
                snapMgr.SmeUserCancel();
            }
            // ToArray takes a snapshot, so children that change ChildJobs while they are cancelled
            // do not break the enumeration.
            foreach (object o in ChildJobs.ToArray())
            {
                if (o is SMJobEx)
                {
                    ((SMJobEx)o).CancelJob();
                }
                else if (o is SmeJobClient)
                {
                    ((SmeJobClient)o).CancelJob();
                }
            }
        }

        /// <summary>
        /// Blocks on the first child verification job, local or remote, whose status is Running,
        /// and returns that wait's result; when none is running, or the scan throws, it returns
        /// true at once. Example: children [local Completed, remote Running] skip the first and
        /// wait on the remote one for up to timeout.
        /// </summary>
        public bool WaitIntegrityVerificationToComplete(Int32 timeout)
        {
            const bool shouldCast = true;
            SmeJobClient remoteJob;

            try
            {
                foreach (object o in ChildJobs)
                {
                    // GetType().Equals is an exact type test, so a subclass of
                    // SmeVerificationJobEx or SmeJobClient matches neither branch and is never
                    // waited on.
                    if (o.GetType().Equals(typeof(SmeVerificationJobEx)) == shouldCast)
                    {
                        SmeVerificationJobEx iJob = (SmeVerificationJobEx)o;
                        if (iJob.JobData.JobStatus != SMJobStatus.Running)
                        {
                            continue;
                        }
                        return iJob.WaitToComplete(timeout);
                    }
                    else if (o.GetType().Equals(typeof(SmeJobClient)) == shouldCast)
                    {
                        remoteJob = (SmeJobClient)o;
                        if (remoteJob.Job.JobStatus == SMJobStatus.Running)
                        {
                            return remoteJob.WaitToComplete(timeout);
                        }
                    }
                }
            }
            catch (Exception)
            {
                return true;
            }
            return true;
        }

        /// <summary>
        /// Returns true as soon as a verification child of exact type is Running or Canceling; any
        /// other status moves on to the next child. An exception during the scan is swallowed and
        /// yields false.
        /// </summary>
        public override bool IsRunningIntegrityVerification
        {
            get
            {
                const bool shouldCast = true;
                SmeVerificationJobEx ie;
                SmeJobClient remoteJob = null;
                ie = null;
                bool active = false;

                try
                {
                    foreach (object verificationJob in ChildJobs)
                    {
                        if (verificationJob.GetType().Equals(typeof(SmeVerificationJobEx)) == shouldCast)
                        {
                            ie = (SmeVerificationJobEx)verificationJob;
                            if (ie.JobData.JobStatus == SMJobStatus.Running
                                || ie.JobData.JobStatus == SMJobStatus.Canceling)
                            {
                                // Setting active before returning tells the finally block not to
                                // dispose the child that is being reported as running.
                                active = true;
                                return true;
                            }
                        }
                        else if (verificationJob.GetType().Equals(typeof(SmeJobClient)) == shouldCast)
                        {
                            remoteJob = (SmeJobClient)verificationJob;
                            if (remoteJob.Job.JobStatus == SMJobStatus.Running
                                || remoteJob.Job.JobStatus == SMJobStatus.Canceling)
                            {
                                active = true;
                                return true;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    // Only the last child that was inspected is disposed, and only when no
                    // active child was found; reading this property therefore disposes child jobs.
                    if (remoteJob != null && !active)
                    {
                        ((IDisposable)remoteJob).Dispose();
                    }
                    if (ie != null && !active)
                    {
                        ((IDisposable)ie).Dispose();
                    }
                }
                return false;
            }
        }
    }
}
