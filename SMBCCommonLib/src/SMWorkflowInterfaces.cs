using System;
using SMBCInterfaces;

namespace SMBCCommonLib
{
    /// <summary>
    /// The workflow engine as the activities and the BC service see it: the workflow with its data,
    /// the event sink, the state, and the run operations over the workflow's activities.
    /// </summary>
    public interface ISMWorkFlowEngine
    {
        SMWorkflow Data { get; set; }
        ISMWFEngineEvents Events { get; set; }
        SMBCOperationStatus State { get; set; }
        string WorkflowType { get; set; }
        string WorkflowInstance { get; set; }

        void RegisterEventSink(ISMWFEngineEvents eventSink);
        void Initialize(SMWorkflow smWorkflow);
        void Preview();
        void Execute();
        void Cancel();
        void CleanUp();
    }

    /// <summary>
    /// Events the engine and the activities send while a workflow runs.
    /// </summary>
    public interface ISMWFEngineEvents
    {
        void ActivityStartEvent(string strActivity);
        void ActivityProgress(string strInfo);
        object EventListenerInfo(object context);
        void ActivityCompletionEvent(string strActivity, SMBCOperationStatus state, object smActivityOut, out bool bAbortWkFlow);
    }

    /// <summary>
    /// One step of a workflow.
    /// </summary>
    public interface ISMActivity
    {
        void Initialize(ISMWorkFlowEngine context);
        void Preview(ISMWorkFlowEngine context);
        void Execute(ISMWorkFlowEngine context);
        void Cancel(ISMWorkFlowEngine context);
        void CleanUp(ISMWorkFlowEngine context);

        string Name { get; }
        string Description { get; }
        SMBCOperationStatus State { get; set; }
        bool AbortOnError { get; }
    }

    /// <summary>
    /// Marker for a recreation strategy; the caller picks what to do from the strategy's type.
    /// </summary>
    public interface ISMStrategy
    {
    }
}
