using System;
using System.Runtime.Serialization;

namespace SMFW
{
    /// <summary>
    /// Status of a job. Several names are used for the same state by the different parts; each
    /// extra name is an alias of the same value.
    /// </summary>
    public enum SMJobStatus
    {
        SMJOB_INVALID = -1,
        NotStarted = 0,
        Queued = 1,
        In_Queue = Queued,
        SM_JOBSTATUS_QUEUED = Queued,
        Running = 2,
        In_Progress = Running,
        SMJOB_IN_PROGRESS = Running,
        Started = Running,
        Scheduled = Running,
        Canceling = 3,
        Completed = 4,
        SMJOB_COMPLETE = Completed,
        Failed = 5,
        SMJOB_FAILED = Failed,
        Canceled = 6,
        Cancelled = Canceled,
        SMJOB_CANCELLED = Canceled,
        StatusCanceled = Canceled
    }

    /// <summary>
    /// Type of a job. A deferred consistency check is the deferred integrity verification, so
    /// both names share one value; other extra names are aliases as well.
    /// </summary>
    public enum SMJobType
    {
        E_NONE = 0,
        Backup = 1,
        JobTypeBackup = Backup,
        E_Restore = 2,
        JobTypeRestore = E_Restore,
        IntegrityVerification = 3,
        E_DeferredConsistencyCheck = IntegrityVerification,
        JobTypeVerification = IntegrityVerification,
        JobTypeLogPrune = 4,
        JobTypeReseed = 5,
        JobTypeTruncate = 6,
        JobTypeVss = 7,
        JobTypeVds = 8
    }

    public delegate void JobNotificationEventDelegate(object sender, EventArgs eventArgs);

    public delegate void JobFinishEventDelegate(object sender, SMJobStatus jobStatus);

    public delegate void QueueJobEventDelegate(object sender, SMJobMgrEventArg eventArgs);

    /// <summary>
    /// The data of one job, as kept by the job manager and sent to clients. Two job records are
    /// the same job when their JobID and production SnapManager server match.
    /// </summary>
    [Serializable]
    public class SMJob
    {
        public int JobID;
        public SMJobType JobType;
        public SMJobStatus JobStatus;
        public string BackupName;
        public string ProductionSnapManagerServer;
        public string ProductionServer;
        public string ProductionServerHost;
        public string VerificationServer;
        public string VerificationServerHost;
        public string ReportFilePath;
        public DateTime SubmissionTime;
        public DateTime StartTime;
        public DateTime CompleteTime;
        public DateTime LastChildJobSubmissionTime;
        public IntPtr SnapManagerInstance;
        public string ErrorDescription;
        public uint HRResult;
        public bool RemoteVerification;
        public bool IsTestRestore;
        public bool bReseed;

        public SMJob()
        {
            JobStatus = SMJobStatus.NotStarted;
            JobType = SMJobType.E_NONE;
            BackupName = string.Empty;
            ProductionSnapManagerServer = string.Empty;
            ProductionServer = string.Empty;
            ProductionServerHost = string.Empty;
            VerificationServer = string.Empty;
            VerificationServerHost = string.Empty;
            ReportFilePath = string.Empty;
            ErrorDescription = string.Empty;
            SubmissionTime = DateTime.Now;
        }

        public override bool Equals(object obj)
        {
            SMJob other = obj as SMJob;
            if (other == null)
            {
                return false;
            }
            return JobID == other.JobID
                && string.Equals(ProductionSnapManagerServer ?? string.Empty,
                                 other.ProductionSnapManagerServer ?? string.Empty,
                                 StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode()
        {
            return JobID;
        }
    }

    /// <summary>
    /// One row of the detailed job status: the job, its queue position (-1 when not queued) and
    /// the parent job it belongs to (empty server, 0 and E_NONE for a parent job).
    /// </summary>
    [DataContract]
    public class SMJobDetailedStatusData
    {
        [DataMember] public int Priority { get; set; }
        [DataMember] public int JobID { get; set; }
        [DataMember] public SMJobType JobType { get; set; }
        [DataMember] public SMJobStatus JobStatus { get; set; }
        [DataMember] public string Server { get; set; }
        [DataMember] public string ProductionServerHost { get; set; }
        [DataMember] public string ParentServer { get; set; }
        [DataMember] public int ParentJobID { get; set; }
        [DataMember] public SMJobType ParentJobType { get; set; }
        [DataMember] public DateTime SubmissionTime { get; set; }
        [DataMember] public DateTime StartTime { get; set; }
        [DataMember] public DateTime CompleteTime { get; set; }
        [DataMember] public string ReportFilePath { get; set; }

        public SMJobDetailedStatusData()
        {
        }

        public SMJobDetailedStatusData(int priority, int jobID, SMJobType jobType, SMJobStatus jobStatus,
                                       string server, string productionServerHost,
                                       string parentServer, int parentJobID, SMJobType parentJobType,
                                       DateTime submissionTime, DateTime startTime, DateTime completeTime,
                                       string reportFilePath)
        {
            Priority = priority;
            JobID = jobID;
            JobType = jobType;
            JobStatus = jobStatus;
            Server = server;
            ProductionServerHost = productionServerHost;
            ParentServer = parentServer;
            ParentJobID = parentJobID;
            ParentJobType = parentJobType;
            SubmissionTime = submissionTime;
            StartTime = startTime;
            CompleteTime = completeTime;
            ReportFilePath = reportFilePath;
        }
    }

    /// <summary>
    /// Fault detail of the queue service operations.
    /// </summary>
    [DataContract]
    public class SMQueueServiceException
    {
        [DataMember] public string Message { get; set; }

        public SMQueueServiceException()
        {
        }

        public SMQueueServiceException(string message)
        {
            Message = message;
        }
    }
}

namespace SMFW
{
    /// <summary>
    /// Display form of one detailed job status row (what Get-JobStatus writes out).
    /// </summary>
    public class SMJobDetailedStatus
    {
        private readonly SMJobDetailedStatusData m_data;

        public SMJobDetailedStatus(SMJobDetailedStatusData data)
        {
            if (null == data)
            {
                throw new ArgumentNullException("data");
            }
            m_data = data;
        }

        public int JobID { get { return m_data.JobID; } }
        public SMJobType JobType { get { return m_data.JobType; } }
        /// <summary>The job's state by its own name: SMJobStatus gives several names one value, and the
        /// runtime prints any one of them.</summary>
        public string JobStatus { get { return StatusName(m_data.JobStatus); } }
        /// <summary>The state's own name, for every place that prints a job's state.</summary>
        public static string StatusName(SMJobStatus status) { return s_statusNames[(int)status + 1]; }
        private static readonly string[] s_statusNames = { "SMJOB_INVALID", "NotStarted", "Queued", "Running", "Canceling", "Completed", "Failed", "Canceled" };
        public int QueuePosition { get { return m_data.Priority; } }
        public string Server { get { return m_data.Server; } }
        public string ParentServer { get { return m_data.ParentServer; } }
        public int ParentJobID { get { return m_data.ParentJobID; } }
        public DateTime SubmissionTime { get { return m_data.SubmissionTime; } }
        public DateTime StartTime { get { return m_data.StartTime; } }
        public DateTime CompleteTime { get { return m_data.CompleteTime; } }
        public string ReportFilePath { get { return m_data.ReportFilePath; } }
    }
}
