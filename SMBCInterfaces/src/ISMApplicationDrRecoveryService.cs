/*
 * Defines a duplex WCF contract for a business-continuance run. The client prepares the service
 * with Initialize or InitializeEx, then calls Preview, Execute or Cancel, each of which returns
 * its results through an out parameter. While the run is under way, the service calls back into
 * ISMBusinessContinuanceCallback on the client with stage results and progress. Every operation on
 * both sides declares SMErrorDetails as its fault type.
 */
using System.ServiceModel;

namespace SMBCInterfaces
{
    #region service/callback interfaces

    /// <summary>
    /// The CallbackContract setting makes this a duplex contract, so clients need a binding that
    /// supports callbacks and must provide an implementation of ISMBusinessContinuanceCallback.
    /// </summary>
    [ServiceContract(CallbackContract = typeof(ISMBusinessContinuanceCallback))]
    public interface ISMBusinessContinuanceService
    {
        [OperationContract]
        [FaultContract(typeof(SMErrorDetails))]
        void Initialize(SMBCPlanContextInfo contextInfo);

        /// <summary>
        /// Takes the workflow as an XML string instead of the structured SMBCPlanContextInfo that
        /// Initialize takes.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(SMErrorDetails))]
        void InitializeEx(string strWkFlowXml);

        [OperationContract]
        [FaultContract(typeof(SMErrorDetails))]
        void Preview(out SMBCPreviewResults bcPreviewResults);

        [OperationContract]
        [FaultContract(typeof(SMErrorDetails))]
        void Execute(out SMBCWorkflowResults bcResults);

        [OperationContract]
        [FaultContract(typeof(SMErrorDetails))]
        void Cancel(out SMBCCancelResults bcCancelResults);
    }

    [ServiceContract]
    public interface ISMBusinessContinuanceCallback
    {
        /// <summary>
        /// The stage-completion callbacks return a bAbort flag. The out parameter rules out one-way
        /// calls, so the service waits for the client's answer.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(SMErrorDetails))]
        void BCSiteValidationCompleted(SMBCOperationStatus status,
                                        SMBCSiteValidationResults resSiteValidation,
                                        out bool bAbort);

        [OperationContract]
        [FaultContract(typeof(SMErrorDetails))]
        void BCSiteCleanupCompleted(SMBCOperationStatus status,
                                        SMBCCleanupResults resSiteValidation,
                                        out bool bAbort);

        [OperationContract]
        [FaultContract(typeof(SMErrorDetails))]
        void BCExOfflineCompleted(SMBCOperationStatus status, SMBCExOfflineResults resExOffline, out bool bAbort);

        [OperationContract]
        [FaultContract(typeof(SMErrorDetails))]
        void BreakMirrorsCompleted(SMBCOperationStatus status, SMBCBreakMirrorResults resMirrorValidation, out bool bAbort);

        [OperationContract]
        [FaultContract(typeof(SMErrorDetails))]
        void LunConnectionsCompleted(SMBCOperationStatus status, SMBCLunConnectionResults resLunConnections, out bool bAbort);

        [OperationContract]
        [FaultContract(typeof(SMErrorDetails))]
        void SMBCExReInstationCompleted(SMBCOperationStatus status,
                                SMBCExReInstationResults resExReInstatation, out bool bAbort);
        [OperationContract]
        [FaultContract(typeof(SMErrorDetails))]
        void RestoreCompleted(SMBCOperationStatus status,
                                SMBCRestoreResults resExShutdownResults, out bool bAbort);

        /// <summary>
        /// These progress callbacks have no out parameters, but they are not marked IsOneWay, so
        /// they are still request-reply calls that wait for the client handler to return.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(SMErrorDetails))]
        void BCActivityStarted(string strActivityName);

        [OperationContract]
        [FaultContract(typeof(SMErrorDetails))]
        void BCProgressNotificationEx(SMBCProgressInfo infoBCProgress);

        [OperationContract]
        [FaultContract(typeof(SMErrorDetails))]
        void BCProgressNotification(string strProgressInfo);

        [OperationContract]
        [FaultContract(typeof(SMErrorDetails))]
        void BCLunConnectProgressNotification(SMBCLunConnectProgressInfo infoBCProgress);
    }
    #endregion
}
