/*
 * Declares the sessionful duplex WCF contract for the job queue. Clients start deferred and remote
 * verification jobs and mark full backup and frequent recovery point runs as in progress or
 * completed. They can also reorder, cancel, close, abort and inspect jobs, and read queue settings
 * and system info. Job events reach the client through ISMEQueueServiceCallback on the same
 * session. Every operation declares SMQueueServiceException faults rather than the SmException
 * used by the other contracts.
 */
using System;
using System.ServiceModel;
using SMFW;

namespace GaldaLor.SnapManager.SMEServices
{
    /// <summary>
    /// SessionMode.Required makes WCF reject any binding without sessions, and the callback
    /// contract needs a duplex binding; the namespace and Name differ from the other contracts, and
    /// clients must match them exactly.
    /// </summary>
    [ServiceContract(Namespace = "http://www.galdalor.com", Name = "SMEQueueService", SessionMode = SessionMode.Required, CallbackContract = typeof(ISMEQueueServiceCallback))]
    public interface ISMEQueueService
    {
        /**
         * Subscribe callback for a single job.
         * 
         * @param jobID - functional job ID
         */
        [FaultContract(typeof(SMQueueServiceException))]
        [OperationContract]
        void SubscribeJobNotificationCallback(int jobID);

        [OperationContract]
        [FaultContract(typeof(SMQueueServiceException))]
        SMEJob RunDeferredVerification(SMEDeferredVerificationInput deferredVerificationSettings);

        [OperationContract]
        [FaultContract(typeof(SMQueueServiceException))]
        SMEJob RunRemoteVerification(SMJobType jobType, string productionServer, string verificationServer, SMEJob parentJob, SMEEseVerificationInput verificationSettings);

        [OperationContract]
        [FaultContract(typeof(SMQueueServiceException))]
        void SetFullBackupInProgress(SmeBackupInfo backupSetting, System.IntPtr pSnapManager);

        [OperationContract]
        [FaultContract(typeof(SMQueueServiceException))]
        void SetFullBackupCompleted(System.IntPtr pSnapManager);

        [OperationContract]
        [FaultContract(typeof(SMQueueServiceException))]
        void SetFrequentRecoveryPointInProgress(object frequentRecoveryPointSettings, System.IntPtr pSnapManager);

        [OperationContract]
        [FaultContract(typeof(SMQueueServiceException))]
        void SetFrequentRecoveryPointCompleted(System.IntPtr pSnapManager);

        /// <summary>
        /// Action replaces the default SOAP action header and Name fixes the wire name of the
        /// operation, so both must stay unchanged for existing clients even if the C# method is
        /// renamed.
        /// </summary>
        [OperationContract(Action = "Move job to different position in queue", Name = "MoveJob")]
        [FaultContract(typeof(SMQueueServiceException))]
        int MoveJob(int jobID, int newPos);

        [OperationContract(Action = "Move job ahead of another job", Name = "MoveJobAhead")]
        [FaultContract(typeof(SMQueueServiceException))]
        void MoveJobAhead(int movingJobID, int beforeJobID);

        [OperationContract(Action = "Move job after another job", Name = "MoveJobBehind")]
        [FaultContract(typeof(SMQueueServiceException))]
        void MoveJobBehind(int movingJobID, int afterJobID);

        [OperationContract(Action = "Move job toward beginning of queue by number of position", Name = "MoveJobUp")]
        [FaultContract(typeof(SMQueueServiceException))]
        int MoveJobUp(int jobID, int numPos);

        [OperationContract(Action = "Move job toward end of queue by number of position", Name = "MoveJobDown")]
        [FaultContract(typeof(SMQueueServiceException))]
        int MoveJobDown(int movingJobID, int numPos);

        /// <summary>
        /// The wire name is LogDetialedJobStatus rather than the C# method name, so generated
        /// clients call it by that name.
        /// </summary>
        [OperationContract(Action = "Log Detialed Job Status", Name="LogDetialedJobStatus")]
        [FaultContract(typeof(SMQueueServiceException))]
        string[] GetDetailedQueuedJobStatus(string exchangeServer, int jobID);

        [OperationContract(Action = "Log Job Parameter", Name="LogJobParameter")]
        [FaultContract(typeof(SMQueueServiceException))]
        void LogJobParameter(int jobID);

        /// <summary>
        /// On the wire this operation is CancelVerificationJob, while its C# name is CancelJob.
        /// </summary>
        [OperationContract(Action = "Cancel verification job", Name = "CancelVerificationJob")]
        [FaultContract(typeof(SMQueueServiceException))]
        SMEJob CancelJob(string server, int jobID);

        [OperationContract(Action = "Cancel all verification jobs", Name = "CancelAllVerificationJobs")]
        [FaultContract(typeof(SMQueueServiceException))]
        SMEJob[] CancelAllVerificationJobs();

        [OperationContract(Action = "Cancel full backup job", Name = "CancelFullBackupJob")]
        [FaultContract(typeof(SMQueueServiceException))]
        void CancelFullBackupJob();

        [OperationContract]
        [FaultContract(typeof(SMQueueServiceException))]
        SMEJob[] GetAllJobs(bool bIncludeAllChildJobs);

        [OperationContract]
        [FaultContract(typeof(SMQueueServiceException))]
        bool IsJobManagementEnabled();

        [OperationContract]
        [FaultContract(typeof(SMQueueServiceException))]
        void CloseJob(string server, int jobID);

        [OperationContract]
        [FaultContract(typeof(SMQueueServiceException))]
        int GetDetailedJobStatusLogInterval();

        [OperationContract]
        [FaultContract(typeof(SMQueueServiceException))]
        int MoveQueuedParentJob(string productionServer, int jobID, int newPos);

        [OperationContract]
        [FaultContract(typeof(SMQueueServiceException))]
        string[] GetSystemInfo();

        /// <summary>
        /// This is an inbound operation that a caller invokes on the service, not one of the
        /// callbacks below.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(SMQueueServiceException))]
        void OnParentJobStatusChanged(SMEJob job);

        [OperationContract]
        [FaultContract(typeof(SMQueueServiceException))]
        SMJobDetailedStatusData[] GetAllJobsDetailedStatus(bool bIncludeAllChildJobs);

        [OperationContract]
        [FaultContract(typeof(SMQueueServiceException))]
        SMJobStatus GetJobStatus(string server, int jobID);

        [OperationContract]
        [FaultContract(typeof(SMQueueServiceException))]
        bool AbortRunningJob(string server, int jobID);

        [OperationContract]
        [FaultContract(typeof(SMQueueServiceException))]
        string[] MonitorAndCleanupUnresponsiveJobs();
    }

    /// <summary>
    /// A callback interface needs no ServiceContract attribute. Every callback here is
    /// request-reply, so the service's call blocks until the client returns or the call times out.
    /// </summary>
    public interface ISMEQueueServiceCallback 
    {
        [OperationContract(IsOneWay = false)]
        void NotifyClientEvent(string message, uint hr, int type);

        /// <summary>
        /// OnNewJob and OnUpdatedJob carry a whole SMEJob, while OnJobStatusChanged carries only
        /// the new status.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        void OnNewJob(SMEJob job);

        [OperationContract(IsOneWay = false)]
        void OnJobStatusChanged(SMJobStatus newJobStatus);

        [OperationContract(IsOneWay = false)]
        void OnUpdatedJob(SMEJob job);
    }
}
