/*
 * Base for SME jobs that ties status changes to the concurrent verification manager and releases
 * job inputs on close. SetJobStatus updates the status through the base class and then passes the
 * job data to SmeConcurrentVerificationMgr.OnParentJobStatusChanged, which may forward it to a
 * remote verification server. Close disposes and clears the four input objects held in JobData
 * before the base close runs.
 */
namespace SME
{
    using System;
    using System.Runtime.ExceptionServices;

    using SMFW;
    using GaldaLor.SnapManager.SMEServices;

    public abstract class SmeJobEx : SMJobEx
    {
        public SmeJobEx()
            : base()
        {
        }

        private void DisposeMembers()
        {
        }

        public override void Execute()
        {
        }

        public override void LogJobParameter()
        {
        }

        public override void SetJobStatus(SMJobStatus jobStatus)
        {
            JobMgrTrace trace = null;
            string apiName = "SME::SmeJobEx::SetJobStatus";
            try
            {
                SmeConcurrentVerificationMgr jobMgr = SmeConcurrentVerificationMgr.GetConcurrentVerificationMgr();
                trace = SmeConcurrentVerificationMgr.GetConcurrentVerificationMgr().Trace;

                trace.WriteInfo(apiName, this.JobData);
                // The base update runs first, so the manager receives job data that has already
                // gone through the base status change. Exceptions, including a failed manager
                // lookup, are swallowed, and they are traced only if trace was obtained.
                base.SetJobStatus(jobStatus);
                jobMgr.OnParentJobStatusChanged(this.JobData);
            }
            catch (Exception ex)
            {
                if (trace != null)
                {
                    trace.WriteException(apiName, JobData, ex);
                }
            }
        }

        public override void Close()
        {
            IDisposable disposable;
            // Each input is disposed only if it implements IDisposable and is set to null either
            // way, so a second Close finds nothing left to dispose.
            SMEJob job = (SMEJob)JobData;

            if (job != null)
            {
                disposable = job.DeferredVerificationInput as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
                job.DeferredVerificationInput = null;

                // release the memory
                disposable = job.EseVerificationInput as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
                job.EseVerificationInput = null;

                // release the memory
                disposable = job.BackupInput as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
                job.BackupInput = null;

                // release the memory
                disposable = job.RestoreInput as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
                job.RestoreInput = null;
            }

            base.Close();
        }

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool bDisposing)
        {
            // The finally makes sure base.Dispose(true) still runs if DisposeMembers throws.
            if (bDisposing)
            {
                try
                {
                    DisposeMembers();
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
}
