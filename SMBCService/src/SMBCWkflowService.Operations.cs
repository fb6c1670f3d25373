/*
 * Holds the operations a client calls on the workflow service. Initialize must come first; Preview
 * or Execute follow, and Cancel may come at any time. Initialize loads the plan, picks the
 * validation or failover definition, creates an instance with the chosen activities, fills its
 * shared data dictionary and passes it to a new engine with a callback sink. The context,
 * workflow, sink and engine it stores in fields are read by the other operations. Preview and
 * Execute point the sink at their own call before running the engine and report errors in their
 * result rather than as faults. After each call, state copies the engine's state.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace SMBCService
{
    using SMBCCommonLib;
    using SMBCExchangeLib;
    using SMBCInterfaces;

    public partial class SMBCWkflowService
    {
        /// <summary>
        /// Reads the plan, builds the validation or failover workflow with the activities the
        /// client chose (all when it chose none), fills its data and initializes the engine with
        /// a sink that calls the client back.
        /// </summary>
        public virtual void Initialize(SMBCPlanContextInfo contextInfo)
        {
            using (SmLog log = new SmLog("SMBCService::SMBCWkflowService::Initialize"))
            {
                try
                {
                    // A null context is thrown inside the try, so it ends like any other failure:
                    // state is reset and the client gets a fault.
                    if (contextInfo == null)
                    {
                        throw new SMException("The Business Continuance Plan context is empty/null.");
                    }
                    this.context = contextInfo;
                    // The plan is read from strPlanPath into bcPlan; a failure here is also turned
                    // into a fault by the catch below.
                    SMBCPlanManager.GetPlanInfo(contextInfo.strPlanPath, out this.bcPlan);

                    // validate_rehoming also counts as validation; every other workflow type gets
                    // the failover definition.
                    bool bValidate = contextInfo.eWkflowType == SMWkFlowType.validate || contextInfo.eWkflowType == SMWkFlowType.validate_rehoming;
                    this.bcWflowDef = bValidate ? SMWkFlowMetadataStore.ValidationWorkFlow() : SMWkFlowMetadataStore.FailOverWorkFlow();
                    // An empty activity list means the metadata store has not been loaded yet, so
                    // it is loaded once and the definition is fetched again.
                    if (this.bcWflowDef.listWfActivityDefs.listActDefinitions.Count <= 0)
                    {
                        SMWkFlowMetadataStore.InitializeMetadata();
                        this.bcWflowDef = bValidate ? SMWkFlowMetadataStore.ValidationWorkFlow() : SMWkFlowMetadataStore.FailOverWorkFlow();
                    }

                    // CreateInstance takes the activities to run (all for an empty list).
                    this.bcWflowDef.CreateInstance(contextInfo.lstActivities, out this.bcWkFlow);

                    // The sink starts out bound to the Initialize caller's context; Preview and
                    // Execute bind it again to their own.
                    SMWkFlowSink sink = new SMWkFlowSink(OperationContext.Current);
                    this.eventSink = sink;
                    // These entries overwrite any earlier values under the same keys in the
                    // instance's shared data dictionary.
                    Dictionary<string, object> data = this.bcWkFlow.workflowData.workflowData;
                    data["bcplan"] = this.bcPlan;
                    data["from"] = contextInfo.strFrom;
                    data["to"] = contextInfo.strTo;
                    data["source"] = contextInfo.strSource;
                    data["destination"] = contextInfo.strDestination;
                    data["context"] = contextInfo;
                    // The replication manager gets the same sink, so its events reach the same
                    // client as the engine's.
                    data["replmgr"] = new SMReplicationMgr(this.eventSink);

                    SMWorkflowEngine engine = new SMWorkflowEngine();
                    engine.RegisterEventSink(this.eventSink);
                    this.wfEngine = engine;
                    this.wfEngine.Initialize(this.bcWkFlow);
                    this.state = this.wfEngine.State;
                }
                catch (Exception ex)
                {
                    // Any failure marks the service as not initialized, and SMBCService.Fault
                    // converts the exception for the client.
                    this.state = SMBCOperationStatus.eNotInitialized;
                    throw SMBCService.Fault(ex);
                }
            }
        }

        public virtual void Preview(out SMBCPreviewResults bcPreviewResults)
        {
            using (SmLog log = new SmLog("SMBCService::SMBCWkflowService::Preview"))
            {
                // Without an engine and a workflow instance this throws a fault instead of
                // returning a result.
                CheckInitialized();
                SMException err = null;
                // The cast assumes eventSink is the SMWkFlowSink made in Initialize; rebinding it
                // to this call's context sends progress events to this caller.
                try
                {
                    ((SMWkFlowSink)this.eventSink).Initialize(OperationContext.Current);
                    this.wfEngine.Preview();
                }
                catch (Exception ex)
                {
                    // A non-SMException is wrapped, logged and passed to the result builder, so a
                    // failed preview still returns results instead of faulting.
                    err = ex as SMException ?? new SMException(ex);
                    SMLogMgr.Log(err);
                }
                // The state is read even after a failure, so it reflects how far the engine got.
                this.state = this.wfEngine.State;
                SMBCWorkflowHelper.ProcessPreviewResults(this.wfEngine, err, out bcPreviewResults);
            }
        }

        public virtual void Execute(out SMBCWorkflowResults bcResults)
        {
            using (SmLog log = new SmLog("SMBCService::SMBCWkflowService::Execute"))
            {
                CheckInitialized();
                SMException err = null;
                try
                {
                    ((SMWkFlowSink)this.eventSink).Initialize(OperationContext.Current);
                    this.wfEngine.Execute();
                }
                catch (Exception ex)
                {
                    // Errors are wrapped and logged as in Preview, and ProcessResults reports them
                    // in bcResults.
                    err = ex as SMException ?? new SMException(ex);
                    SMLogMgr.Log(err);
                }
                this.state = this.wfEngine.State;
                SMBCWorkflowHelper.ProcessResults(this.wfEngine, err, out bcResults);
            }
        }

        public virtual void Cancel(out SMBCCancelResults bcCancelResults)
        {
            using (SmLog log = new SmLog("SMBCService::SMBCWkflowService::Cancel"))
            {
                // Cancel skips CheckInitialized: with no engine it returns an unsuccessful result
                // instead of a fault.
                bcCancelResults = new SMBCCancelResults();
                if (this.wfEngine == null)
                {
                    bcCancelResults.bIsSuccessful = false;
                    bcCancelResults.strDescription = "There is no Business Continuance workflow to cancel.";
                    return;
                }
                try
                {
                    this.wfEngine.Cancel();
                    this.state = this.wfEngine.State;
                    bcCancelResults.bIsSuccessful = true;
                    bcCancelResults.strDescription = "The Business Continuance workflow is cancelled; it stops before its next task.";
                }
                catch (Exception ex)
                {
                    // A failed cancel is reported in the result with the formatted exception text,
                    // and state is left unchanged.
                    bcCancelResults.bIsSuccessful = false;
                    bcCancelResults.strDescription = SMBCMsgHandler.FormatEx(ex);
                }
            }
        }

        /// <summary>
        /// Both the engine and the workflow instance must exist; Initialize sets the instance
        /// before the engine.
        /// </summary>
        void CheckInitialized()
        {
            if (this.wfEngine == null || this.bcWkFlow == null)
            {
                throw SMBCService.Fault(new SMException("The Business Continuance workflow is not initialized. Call Initialize first."));
            }
        }
    }
}
