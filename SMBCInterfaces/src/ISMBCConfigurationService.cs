/*
 * Declares the WCF operations a client can call on the configuration service for hosts, Exchange
 * layouts, business-continuity plans, cluster resources, network names and scripts. Every
 * operation returns void and passes results back through out or ref parameters, which WCF puts
 * into the reply message, so one call can return several values. Each operation also declares
 * SMErrorDetails as a fault contract, so service failures reach the client as typed faults rather
 * than generic ones.
 */
namespace SMBCInterfaces
{
    using System.Collections.Generic;
    using System.ServiceModel;

    [ServiceContract]
    public interface ISMBCConfigurationService
    {
        [FaultContractAttribute(typeof(SMErrorDetails))]
        [OperationContractAttribute]
        void GetHostInfo(out SMHost hostInfo);

        [OperationContractAttribute]
        [FaultContractAttribute(typeof(SMErrorDetails))]
        void GetAppHostInfo(string strAppName, out SMHost hostInfo);

        /// <summary>
        /// The two bool flags go with the request; the layout, feasibility and rule-check results
        /// all come back together in one reply.
        /// </summary>
        [OperationContractAttribute]
        [FaultContractAttribute(typeof(SMErrorDetails))]
        void GetExchangeStorageLayOut(string strServer, bool bCheckVBSR,
            bool bCheckBCRules,
            out SMExchangeStorageLayOut infoExchangeLayOut,
            out SMVBSRFeasibilityResults resVbsr,
            out SMBCRuleChekResults resBCRulesValidation);

        /// <summary>
        /// strResGroup is ref, so its value is sent with the request and whatever the service
        /// leaves in it comes back in the reply.
        /// </summary>
        [OperationContractAttribute]
        [FaultContractAttribute(typeof(SMErrorDetails))]
        void GetExchange03Resources(string strExch, ref string strResGroup, out SMExchange03Data smExData);

        [FaultContractAttribute(typeof(SMErrorDetails))]
        [OperationContractAttribute]
        void GetInitiators(out List<SMHostInitiator> listHostInitiators);

        [OperationContractAttribute]
        [FaultContractAttribute(typeof(SMErrorDetails))]
        void GetBCPlans(out List<SMBCPlan> listBCPlans);

        [OperationContractAttribute]
        [FaultContractAttribute(typeof(SMErrorDetails))]
        void GetBCPlan(string strBCPlan, out SMBCPlan infoBCPlan);

        [FaultContractAttribute(typeof(SMErrorDetails))]
        [OperationContractAttribute]
        void GetBCPlanNames(out List<string> listBCPlanNames);

        [FaultContractAttribute(typeof(SMErrorDetails))]
        [OperationContractAttribute]
        void CreateBCPlan(SMBCPlan infoBCPlan, bool bUpdate);

        [OperationContractAttribute]
        [FaultContractAttribute(typeof(SMErrorDetails))]
        void DeleteBCPlan(string strPlanPath, bool bDeleteAllCopies);

        [OperationContractAttribute]
        [FaultContractAttribute(typeof(SMErrorDetails))]
        void CreateResourceGroup(string strResGroup);

        [FaultContractAttribute(typeof(SMErrorDetails))]
        [OperationContractAttribute]
        void CreateNetworkNameResource(SMNetNameResource netRes);

        [OperationContractAttribute]
        [FaultContractAttribute(typeof(SMErrorDetails))]
        void GetNetworkInterfaces(bool bFilter, out List<SMNetworkInterface> lstNetworkInterfaces);

        [OperationContractAttribute]
        [FaultContractAttribute(typeof(SMErrorDetails))]
        void OfflineExchange(string strExName, SMAppType smAppType, out SMBCExShutdownResults results);

        [FaultContractAttribute(typeof(SMErrorDetails))]
        [OperationContractAttribute]
        void CheckNetworkNameStatus(SMNetNameValidationInput checkNetNameInput, out SMNetNameValidationResults results);

        /// <summary>
        /// The whole script description travels both ways; the returned copy carries what the
        /// service filled in, and SMBCRunScriptInfo.Succedded can then be evaluated on it.
        /// </summary>
        [OperationContractAttribute]
        [FaultContractAttribute(typeof(SMErrorDetails))]
        void RunScript(ref SMBCRunScriptInfo scriptInfo);

        /// <summary>
        /// Takes and returns nothing, so the only sign of failure the caller gets is an
        /// SMErrorDetails fault.
        /// </summary>
        [FaultContractAttribute(typeof(SMErrorDetails))]
        [OperationContractAttribute]
        void FlushLocalDNSCache();

        /// <summary>
        /// Existence, cluster state, owner and status text all return in the same reply.
        /// </summary>
        [OperationContractAttribute]
        [FaultContractAttribute(typeof(SMErrorDetails))]
        void GetResourceGroupStatus(string strResGroup,
            out bool bExists,
            out SMClusterResourceState state,
            out string strOwner,
            out string strStatus);
    }
}
