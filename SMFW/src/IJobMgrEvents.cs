/*
 * Reports job manager events: IJobMgrEvents is the set of callbacks a job manager calls, and
 * JobMgrEvents turns each call into one formatted line. Every line goes to the trace.
 * Initialization failures are also logged as errors in the event log, and invalid operations and
 * failed cancels as warnings, while queue, finish and move events stay in the trace only.
 */
using System;
using System.Diagnostics;

namespace SMFW
{
    /// <summary>
    /// Receives the events of a job manager (failures, queued, finished, moved jobs).
    /// </summary>
    public interface IJobMgrEvents
    {
        void OnInitializationFailed(string functionName, string message);
        void OnInvalidOperation(string functionName, string message);
        void OnCancelFullBackupFailed(string functionName, string message);
        void OnJobQueued(SMJobType jobType, int jobID);
        void OnJobFinished(SMJobType jobType, int jobID, SMJobStatus jobStatus);
        void OnJobPriorityChanged(SMJobType jobType, int jobID, int newPosition);
    }

    /// <summary>
    /// Writes the job manager events to the trace; failures also go to the application event log
    /// where one can be written.
    /// </summary>
    public class JobMgrEvents : IJobMgrEvents
    {
        /// <summary>
        /// The event log source under which warnings and errors are written.
        /// </summary>
        public const string EventSource = "SnapManager Job Management";

        private static void Write(string text, EventLogEntryType type)
        {
            Trace.WriteLine(text);
            if (type == EventLogEntryType.Information)
            {
                return;
            }
            try
            {
                // Any failure to write is swallowed, so reporting an event never throws back into
                // its caller.
                EventLog.WriteEntry(EventSource, text, type);
            }
            catch (Exception)
            {
                // no event log on this host: the trace line is kept
            }
        }

        /// <summary>
        /// Each handler is virtual, so a subclass can replace how one event is reported and keep
        /// the others.
        /// </summary>
        public virtual void OnInitializationFailed(string functionName, string message)
        {
            Write(string.Format("{0}: initialization failed: {1}", functionName, message), EventLogEntryType.Error);
        }

        public virtual void OnInvalidOperation(string functionName, string message)
        {
            Write(string.Format("{0}: invalid operation: {1}", functionName, message), EventLogEntryType.Warning);
        }

        public virtual void OnCancelFullBackupFailed(string functionName, string message)
        {
            Write(string.Format("{0}: cancel failed: {1}", functionName, message), EventLogEntryType.Warning);
        }

        public virtual void OnJobQueued(SMJobType jobType, int jobID)
        {
            // The G format writes the job type by its enum name, or by its number when the value
            // has no name.
            Write(string.Format("{0:G} job {1} queued", jobType, jobID), EventLogEntryType.Information);
        }

        public virtual void OnJobFinished(SMJobType jobType, int jobID, SMJobStatus jobStatus)
        {
            Write(string.Format("{0:G} job {1} finished with status {2}", jobType, jobID, SMJobDetailedStatus.StatusName(jobStatus)), EventLogEntryType.Information);
        }

        public virtual void OnJobPriorityChanged(SMJobType jobType, int jobID, int newPosition)
        {
            Write(string.Format("{0:G} job {1} moved to queue position {2}", jobType, jobID, newPosition), EventLogEntryType.Information);
        }
    }
}
