/*
 * A per-session, reentrant WCF business-continuance service. Each session keeps its own workflow
 * engine, event sink, workflow definition, workflow instance, plan, plan context and operation
 * status. The constructor clears the references and sets the status to idle. InitializeEx receives
 * the workflow XML.
 */
using System.ServiceModel;

namespace SMBCService
{
    using SMBCCommonLib;
    using SMBCInterfaces;

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession,
        ConcurrencyMode = ConcurrencyMode.Reentrant)]
    public partial class SMBCWkflowService : ISMBusinessContinuanceService
    {
        private ISMWFEngineEvents eventSink;
        private ISMWorkFlowEngine wfEngine;
        private SMWorkflowDefinition bcWflowDef;
        private SMWorkflow bcWkFlow;

        /// <summary>
        /// A new session starts with this status set to eIdle.
        /// </summary>
        private SMBCOperationStatus state;

        private SMBCPlan bcPlan;
        /// <summary>
        /// The constructor does not set this field, so it keeps the default null.
        /// </summary>
        private SMBCPlanContextInfo context;

        public SMBCWkflowService()
        {
            this.eventSink = null;
            this.wfEngine = null;
            this.bcWflowDef = null;
            this.bcWkFlow = null;

            this.state = SMBCOperationStatus.eIdle;
            this.bcPlan = null;
        }

        #region ISMBusinessContinuanceService Members

        #region InitializeEx
        public virtual void InitializeEx(string strWkFlowXml)
        {
        }
        #endregion
        
        #endregion

    }
}
