/*
 * Runs the work threads of the verification job manager. DispatchQueuedJobs waits for a shutdown
 * or new-job signal, takes one slot of the verification pool semaphore for each job it dequeues,
 * and passes the job to StartJob, which starts RunJob on its own background thread. RunJob settles
 * the final status and raises the finish event. MonitorUnresponsiveJobThreadProc periodically
 * calls MonitorAndCleanupUnresponsiveJobs, which fails jobs whose thread died without reporting
 * and cancels the child jobs of remote parents that no longer answer a ping.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;

namespace SMFW
{
    /// <summary>
    /// The dispatching of queued verification jobs onto their threads, the watch over job threads
    /// and remote parent jobs, and the detailed status log.
    /// </summary>
    public partial class SMConcurrentVerificationJobMgr
    {
        /// <summary>
        /// Writes the status of a job, its place in the queue and its child jobs to the trace.
        /// </summary>
        public override void LogDetailedJobStatus(int jobID)
        {
            const string FUNC_NAME = CLASS_NAME + "::LogDetailedJobStatus";
            SMJobEx job = null;

            s_trace.WriteInfo(FUNC_NAME, string.Format("Enter JobID={0}", jobID));
            try
            {
                // An unknown job ID gives only a warning, and the method returns before writing
                // the Exit trace line.
                job = FindJob(jobID);
                if (null == job)
                {
                    s_trace.WriteWarning(FUNC_NAME, string.Format("Job not found. jobID={0}", jobID));
                    return;
                }
                s_trace.WriteInfo(FUNC_NAME, job.JobData, string.Format(
                    "QueuePosition={0}, ProductionServer={1}, VerificationServer={2}, SubmissionTime={3}, StartTime={4}, CompleteTime={5}, Error={6}",
                    m_jobQueue.GetJobPos(jobID),
                    job.JobData.ProductionSnapManagerServer,
                    job.JobData.VerificationServer,
                    job.JobData.SubmissionTime,
                    job.JobData.StartTime,
                    job.JobData.CompleteTime,
                    job.JobData.ErrorDescription));
                // Parent, thread and child details are each written only when present, so a job
                // with none of them gives only the first line.
                if (null != job.ParentJob)
                {
                    s_trace.WriteInfo(FUNC_NAME, job.ParentJob.JobData, "parent job");
                }
                if (null != job.RunningThread)
                {
                    s_trace.WriteInfo(FUNC_NAME, job.JobData, string.Format("ThreadID={0}, ThreadState={1}, IsAlive={2}",
                        job.RunningThread.ManagedThreadId, job.RunningThread.ThreadState, job.RunningThread.IsAlive));
                }
                if (null != job.ChildJobStatusDictionary)
                {
                    foreach (KeyValuePair<string, SMJobStatus> childJobStatus in job.ChildJobStatusDictionary)
                    {
                        s_trace.WriteInfo(FUNC_NAME, job.JobData, string.Format("child job {0} status={1}", childJobStatus.Key, SMJobDetailedStatus.StatusName(childJobStatus.Value)));
                    }
                }
            }
            catch (Exception exc)
            {
                s_trace.WriteException(FUNC_NAME, exc);
                s_events.OnInvalidOperation(FUNC_NAME, exc.Message);
            }
            s_trace.WriteInfo(FUNC_NAME, "Exit");
        }

        /// <summary>
        /// Thread procedure: each time a job is queued or finishes, starts as many queued jobs as
        /// there are free verification slots; ends on shutdown.
        /// </summary>
        protected void DispatchQueuedJobs()
        {
            const string FUNC_NAME = CLASS_NAME + "::DispatchQueuedJobs";
            // Shutdown is first in the array, and WaitAny returns the lowest signaled index, so
            // shutdown wins when both events are set and a result of 0 ends the loop.
            WaitHandle[] waitHandles = new WaitHandle[] { m_shutDownEvent, m_newVerificationJobEvent };
            SMJobEx job;

            s_trace.WriteInfo(FUNC_NAME, "Enter");
            try
            {
                while (0 != WaitHandle.WaitAny(waitHandles))
                {
                    // Each pass starts as many jobs as there are free slots and queued jobs; with
                    // two free slots and three queued jobs, for example, two start and the third
                    // waits for the next signal.
                    while (false == m_shutDownEvent.WaitOne(0, false) && 0 < m_jobQueue.Count)
                    {
                        // No free slot: a finishing job releases one and sets the new job event.
                        if (false == m_currentVerificationPoolSemaphore.WaitOne(0, false))
                        {
                            break;
                        }
                        job = null;
                        try
                        {
                            // The job is dequeued only while the queue's lock is held, so
                            // DequeueJob never runs at the same time as other code that locks
                            // m_jobQueue.
                            Monitor.Enter(m_jobQueue);
                            job = m_jobQueue.DequeueJob();
                        }
                        finally
                        {
                            Monitor.Exit(m_jobQueue);
                        }
                        // A null job means the queue emptied after the count check, so the slot
                        // taken for it is given back instead of being lost.
                        if (null == job)
                        {
                            m_currentVerificationPoolSemaphore.Release();
                            break;
                        }
                        // The slot taken above now belongs to the job; StartJob gives it back only
                        // for a job that is not a verification job.
                        StartJob(job);
                    }
                }
            }
            catch (Exception exc)
            {
                // Any exception ends the dispatch thread after it is traced and reported, because
                // the catch lies outside both loops.
                s_trace.WriteException(FUNC_NAME, exc);
                s_events.OnInvalidOperation(FUNC_NAME, exc.Message);
            }
            s_trace.WriteInfo(FUNC_NAME, "Exit");
        }

        /// <summary>
        /// Moves a dequeued job (holding a verification slot) to the running list and starts its
        /// thread. A job that is not a verification job fails and gives its slot back.
        /// </summary>
        private void StartJob(SMJobEx job)
        {
            const string FUNC_NAME = CLASS_NAME + "::StartJob";
            SMVerificationJobEx verificationJob = job as SMVerificationJobEx;

            if (null == verificationJob)
            {
                s_trace.WriteError(FUNC_NAME, job.JobData, "not a verification job");
                job.SetJobStatus(SMJobStatus.Failed, 0x80004005u, "The job is not a verification job.");
                m_currentVerificationPoolSemaphore.Release();
                // AddFinishedJob comes after the release, so this job is recorded as finished
                // without ever getting a thread or entering the running list.
                AddFinishedJob(job);
                return;
            }
            try
            {
                Monitor.Enter(m_runningVerificationJobs);
                m_runningVerificationJobs.Add(verificationJob);
                // Resetting the idle event marks the manager as busy while this job is on the
                // running list.
                m_verificationIdleEvent.Reset();
            }
            finally
            {
                Monitor.Exit(m_runningVerificationJobs);
            }
            verificationJob.RunningThread = new Thread(RunJob);
            verificationJob.RunningThread.IsBackground = true;
            s_trace.WriteInfo(FUNC_NAME, verificationJob.JobData, "start job thread");
            verificationJob.RunningThread.Start(verificationJob);
        }

        /// <summary>
        /// Job thread: runs the job and reports its end with a final status.
        /// </summary>
        private void RunJob(object state)
        {
            const string FUNC_NAME = CLASS_NAME + "::RunJob";
            SMVerificationJobEx job = (SMVerificationJobEx)state;
            SMJobStatus jobStatus;

            try
            {
                job.JobData.StartTime = DateTime.Now;
                job.SetJobStatus(SMJobStatus.In_Progress);
                job.LastPingTime = DateTime.Now;
                job.Execute();
            }
            catch (Exception exc)
            {
                s_trace.WriteException(FUNC_NAME, job.JobData, exc);
                job.SetJobStatus(SMJobStatus.Failed, 0x80004005u, exc.Message);
            }

            // The status is read back after Execute because Execute, or a cancel, may have changed
            // it while the job ran.
            jobStatus = job.JobData.JobStatus;
            // A job left in Canceling becomes Cancelled; any other unfinished status, such as
            // In_Progress, becomes Completed; Cancelled, Completed and Failed are kept. A job
            // whose Execute returns normally while still In_Progress therefore ends as Completed.
            if (SMJobStatus.Canceling == jobStatus)
            {
                job.SetJobStatus(SMJobStatus.Cancelled);
            }
            else if (SMJobStatus.Cancelled != jobStatus
                && SMJobStatus.Completed != jobStatus
                && SMJobStatus.Failed != jobStatus)
            {
                job.SetJobStatus(SMJobStatus.Completed);
            }
            job.JobData.CompleteTime = DateTime.Now;
            s_trace.WriteInfo(FUNC_NAME, job.JobData, "job thread finished");
            // CompleteTime is set before the finish event is raised, so handlers see both the
            // final status and the completion time.
            job.raise_OnJobFinishEvent(job, job.JobData.JobStatus);
        }

        /// <summary>
        /// Thread procedure: at each JobThreadMonitoringInterval cleans up unresponsive jobs until
        /// shutdown.
        /// </summary>
        protected void MonitorUnresponsiveJobThreadProc()
        {
            const string FUNC_NAME = CLASS_NAME + "::MonitorUnresponsiveJobThreadProc";
            int interval;

            s_trace.WriteInfo(FUNC_NAME, "Enter");
            try
            {
                // The interval is in seconds and is read only once, so a later configuration
                // change does not affect a running monitor; zero or a negative value falls back to
                // the default.
                interval = m_concurrentJobMgrConfiguration.JobThreadMonitoringInterval;
                if (interval <= 0)
                {
                    interval = SMConcurrentJobMgrConfig.DefaultJobThreadMonitoringInterval;
                }
                // WaitOne returns false on timeout, which triggers a cleanup pass, and returns
                // true once shutdown is set, which ends the loop. With an interval of 30, each
                // pass runs 30 seconds after the previous one ends.
                while (false == m_shutDownEvent.WaitOne(interval * 1000, false))
                {
                    MonitorAndCleanupUnresponsiveJobs();
                }
            }
            catch (Exception exc)
            {
                // Here exceptions are only traced, not reported through s_events, and they end the
                // monitor thread.
                s_trace.WriteException(FUNC_NAME, exc);
            }
            s_trace.WriteInfo(FUNC_NAME, "Exit");
        }

        /// <summary>
        /// Fails running jobs whose thread has ended without reporting it, and cancels the child
        /// jobs of remote parent jobs whose server no longer knows them. Returns one line per
        /// job cleaned up.
        /// </summary>
        public virtual string[] MonitorAndCleanupUnresponsiveJobs()
        {
            const string FUNC_NAME = CLASS_NAME + "::MonitorAndCleanupUnresponsiveJobs";
            List<string> messages = new List<string>();
            string message;
            int pingInterval;

            s_trace.WriteInfo(FUNC_NAME, "Enter");
            try
            {
                // The loop runs over a copy, so changes to the running list during the pass do not
                // break the enumeration.
                foreach (SMVerificationJobEx job in m_runningVerificationJobs.ToArray())
                {
                    // A job whose thread is not yet assigned is skipped; only a thread that exists
                    // and is no longer alive counts as dead.
                    if (null != job.RunningThread && false == job.RunningThread.IsAlive)
                    {
                        message = string.Format("JobID={0} JobType={1:G} on {2}: the job thread ended without reporting the end of the job.",
                            job.JobData.JobID, job.JobData.JobType, job.JobData.ProductionSnapManagerServer);
                        s_trace.WriteWarning(FUNC_NAME, message);
                        messages.Add(message);
                        job.SetJobStatus(SMJobStatus.Failed, 0x80004005u, message);
                        SetRunningJobFinished(job.JobData.JobID, SMJobStatus.Failed);
                        OnParentJobStatusChanged(job.JobData);
                    }
                }

                pingInterval = m_concurrentJobMgrConfiguration.PingRemoteJobInterval;
                List<SMJobEx> parentJobs = new List<SMJobEx>(m_runningParentJobList.ToArray());
                parentJobs.AddRange(m_queuedParentJobList.ToArray());
                foreach (SMJobEx parentJob in parentJobs)
                {
                    // Parent jobs on this host are skipped, and the host names are compared
                    // without regard to case.
                    if (parentJob.JobData.ProductionServerHost.ToLower() == Dns.GetHostName().ToLower())
                    {
                        continue;
                    }
                    // A parent is pinged at most once per PingRemoteJobInterval seconds: with an
                    // interval of 60 and a last ping 45 seconds ago, it is skipped.
                    if ((DateTime.Now - parentJob.LastPingTime).TotalSeconds < pingInterval)
                    {
                        continue;
                    }
                    // The ping time is stamped before the call, so a failed or slow ping also
                    // waits a full interval before the next try.
                    parentJob.LastPingTime = DateTime.Now;
                    if (false == PingRemoteJob(parentJob.JobData.ProductionSnapManagerServer, parentJob.JobData.JobID))
                    {
                        message = string.Format("JobID={0} on {1}: the remote parent job is not alive, its jobs are canceled.",
                            parentJob.JobData.JobID, parentJob.JobData.ProductionSnapManagerServer);
                        s_trace.WriteWarning(FUNC_NAME, message);
                        messages.Add(message);
                        CancelParentChildJobs(parentJob.JobData.ProductionSnapManagerServer, parentJob.JobData.JobID);
                    }
                }
            }
            catch (Exception exc)
            {
                s_trace.WriteException(FUNC_NAME, exc);
                s_events.OnInvalidOperation(FUNC_NAME, exc.Message);
            }
            s_trace.WriteInfo(FUNC_NAME, "Exit");
            // An exception stops the pass, but the messages gathered before it are still returned.
            return messages.ToArray();
        }
    }
}
