/*
 * Drives a workflow's activities in list order against this engine. Initialize must come first: it
 * binds the workflow, makes sure every activity has an instance and initializes each one with the
 * engine as its context. Preview and Execute both go through Run. For the length of a run, Run
 * replaces m_EventSink with an SMCompletionTracker wrapping the registered sink, so each
 * activity's completion reaches the client once. Cancel sets a flag that RunActivities checks
 * before each activity, and forwards the request to any activity whose state is eExecutionOn.
 */
using System;
using System.Collections.Generic;
using SMBCInterfaces;

namespace SMBCCommonLib
{
    /// <summary>
    /// The run loop of the engine: each activity of the workflow, in order, is told to start,
    /// runs, and its result goes to the event sink; a failing activity that aborts on error, or a
    /// sink that asks for an abort, stops the workflow.
    /// </summary>
    public partial class SMWorkflowEngine
    {
        /// <summary>
        /// Set by Cancel and cleared only by Initialize. Run does not reset it, so after a cancel
        /// every later run stops before its first activity until the engine is initialized again.
        /// </summary>
        bool bCancel;

        public virtual void Initialize(SMWorkflow smWorkflow)
        {
            using (SmLog log = new SmLog("SMBCCommonLib::SMWorkflowEngine::Initialize"))
            {
                if (smWorkflow == null)
                {
                    m_State = SMBCOperationStatus.eNotInitialized;
                    SMException se = new SMException("The workflow is null. Initialize Failed.");
                    SMLogMgr.ReportandLog(se);
                    throw se;
                }
                m_smWflow = smWorkflow;
                bExecErrors = false;
                bCancel = false;
                foreach (SMActivity act in m_smWflow.smActivityList.listActivities)
                {
                    // An activity listed without an instance gets one made from a workflow
                    // activity carrying its name, id and abort flag. Only the instance is copied
                    // back, plus the description when the activity's own is empty.
                    if (act.iActivity == null)
                    {
                        SMActivity created = new SMWorkflowActivity { strActivityName = act.strActivityName, nId = act.nId, bAbortOnError = act.bAbortOnError }.CreateInstance();
                        act.iActivity = created.iActivity;
                        if (string.IsNullOrEmpty(act.strDesc))
                        {
                            act.strDesc = created.strDesc;
                        }
                    }
                    // Creation can still yield no instance. The engine is then left
                    // eNotInitialized and throws, while the activities before this one in the list
                    // have already been initialized.
                    if (act.iActivity == null)
                    {
                        m_State = SMBCOperationStatus.eNotInitialized;
                        SMException se = new SMException("The activity " + act.strActivityName + " could not be created.");
                        SMLogMgr.ReportandLog(se);
                        throw se;
                    }
                    act.iActivity.Initialize(this);
                    act.eState = SMBCOperationStatus.eInitialized;
                }
                m_State = SMBCOperationStatus.eInitialized;
            }
        }

        public virtual void Preview()
        {
            using (SmLog log = new SmLog("SMBCCommonLib::SMWorkflowEngine::Preview"))
            {
                Run(true);
            }
        }

        public virtual void Execute()
        {
            using (SmLog log = new SmLog("SMBCCommonLib::SMWorkflowEngine::Execute"))
            {
                Run(false);
            }
        }

        /// <summary>
        /// Asks the running activity to cancel; the loop stops before the next activity.
        /// </summary>
        public virtual void Cancel()
        {
            using (SmLog log = new SmLog("SMBCCommonLib::SMWorkflowEngine::Cancel"))
            {
                bCancel = true;
                m_State = SMBCOperationStatus.eCancelOn;
                // With no workflow bound, nothing can be running, so the cancel completes at once.
                // Otherwise the state stays eCancelOn until the run loop sees the flag.
                if (m_smWflow == null)
                {
                    m_State = SMBCOperationStatus.eCancelled;
                    return;
                }
                foreach (SMActivity act in m_smWflow.smActivityList.listActivities)
                {
                    // Only the activity that RunActivities has marked as running is told to
                    // cancel; finished and waiting activities are left alone.
                    if (act.iActivity != null && act.eState == SMBCOperationStatus.eExecutionOn)
                    {
                        act.iActivity.Cancel(this);
                    }
                }
            }
        }

        void Run(bool bPreview)
        {
            // A call before Initialize, or after an Initialize that failed, throws here instead of
            // running.
            if (m_smWflow == null || m_State == SMBCOperationStatus.eNotInitialized)
            {
                SMException se = new SMException("The workflow engine is not initialized.");
                SMLogMgr.ReportandLog(se);
                throw se;
            }
            m_State = SMBCOperationStatus.eExecutionOn;
            bExecErrors = false;
            ISMWFEngineEvents sink = m_EventSink;
            // When no sink is registered there is no tracker, and the run sends no events at all.
            SMCompletionTracker tracker = sink == null ? null : new SMCompletionTracker(sink);
            m_EventSink = tracker;
            try
            {
                RunActivities(bPreview, tracker);
            }
            finally
            {
                // Restoring in finally puts the client's sink back even when a sink call or the
                // loop throws.
                m_EventSink = sink;
            }
        }

        void RunActivities(bool bPreview, SMCompletionTracker tracker)
        {
            // A run starts every activity afresh, so states left by an earlier preview do not show.
            foreach (SMActivity act in m_smWflow.smActivityList.listActivities)
            {
                act.eState = SMBCOperationStatus.eInitialized;
            }
            foreach (SMActivity act in m_smWflow.smActivityList.listActivities)
            {
                // The flag is checked only between activities, so an activity already running
                // finishes, or cancels itself, before the workflow stops as eCancelled.
                if (bCancel)
                {
                    m_State = SMBCOperationStatus.eCancelled;
                    return;
                }
                ISMActivity iAct = act.iActivity;
                if (m_EventSink != null)
                {
                    m_EventSink.ActivityStartEvent(act.strActivityName);
                }
                // Both state fields show eExecutionOn while the activity runs, which is the state
                // Cancel looks for.
                act.eState = SMBCOperationStatus.eExecutionOn;
                iAct.State = SMBCOperationStatus.eExecutionOn;
                try
                {
                    if (bPreview)
                    {
                        iAct.Preview(this);
                    }
                    else
                    {
                        iAct.Execute(this);
                    }
                    act.eState = iAct.State;
                    // States that only say the activity ran, without a verdict, count as success.
                    // For example, an activity that leaves its state at eIdle ends as eSuccess,
                    // while eWarning or an error state is kept.
                    if (act.eState == SMBCOperationStatus.eExecutionOn || act.eState == SMBCOperationStatus.eIdle
                        || act.eState == SMBCOperationStatus.eInitialized || act.eState == SMBCOperationStatus.eExecutionDone)
                    {
                        act.eState = SMBCOperationStatus.eSuccess;
                    }
                }
                catch (Exception ex)
                {
                    SMLogMgr.Log("Activity " + act.strActivityName + " failed: " + ex.Message);
                    act.eState = SMBCOperationStatus.eError;
                    // The exception message becomes the activity's output only when the activity
                    // has stored no output of its own.
                    if (SMWkFlowDataHelper.GetOutPut(this, act.strActivityName) == null)
                    {
                        SMWkFlowDataHelper.SetOutPut(this, act.strActivityName, ex.Message);
                    }
                }
                // The activity's own State is set to the final outcome as well, so both fields
                // agree.
                iAct.State = act.eState;

                bool bFailed = act.eState == SMBCOperationStatus.eError || act.eState == SMBCOperationStatus.eExecutionError
                    || act.eState == SMBCOperationStatus.eExecutionDoneWithErr || act.eState == SMBCOperationStatus.eCancelErr;
                if (bFailed)
                {
                    bExecErrors = true;
                }

                // An activity that delivered its own completion event is not reported twice.
                bool bAbort = false;
                if (tracker != null)
                {
                    // If the activity sent its completion through the engine after its start
                    // event, the tracker already holds it and it is not sent again. Otherwise the
                    // engine sends it here with the activity's stored output.
                    if (tracker.Completed(act.strActivityName, out bAbort) == false)
                    {
                        object output = SMWkFlowDataHelper.GetOutPut(this, act.strActivityName);
                        tracker.ActivityCompletionEvent(act.strActivityName, act.eState, output, out bAbort);
                    }
                }
                // What the client answers to a completion does not stop the run (the activities
                // read it as bSuccess; the console answers true from break_mirrors on); Cancel does.
                if (bFailed && (act.bAbortOnError || iAct.AbortOnError))
                {
                    // Either the flag in the workflow definition or the activity's own flag stops
                    // the run on failure. The later activities stay eInitialized and get no
                    // events.
                    m_State = SMBCOperationStatus.eExecutionError;
                    return;
                }
            }
            // A run that reaches the end reports whether any activity failed, including those that
            // did not stop the run.
            m_State = bExecErrors ? SMBCOperationStatus.eExecutionDoneWithErr : SMBCOperationStatus.eExecutionDone;
        }
    }

    /// <summary>
    /// Passes every event on to the registered sink and remembers which activities have had their
    /// completion delivered.
    /// </summary>
    class SMCompletionTracker : ISMWFEngineEvents
    {
        readonly ISMWFEngineEvents sink;
        /// <summary>
        /// Keys are activity names, compared ignoring case; each value is the abort answer the sink
        /// gave for that activity's completion.
        /// </summary>
        readonly Dictionary<string, bool> completed = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);

        public SMCompletionTracker(ISMWFEngineEvents eventSink)
        {
            sink = eventSink;
        }

        public bool Completed(string strActivity, out bool bAbort)
        {
            // Returns false, with bAbort false, when no completion was delivered since the
            // activity's last start event.
            return completed.TryGetValue(strActivity, out bAbort);
        }

        public void ActivityStartEvent(string strActivity)
        {
            // Forgetting the entry at start keeps a completion from an earlier run, or from an
            // activity with the same name, from counting for this one.
            completed.Remove(strActivity);
            sink.ActivityStartEvent(strActivity);
        }

        public void ActivityProgress(string strInfo)
        {
            sink.ActivityProgress(strInfo);
        }

        public object EventListenerInfo(object context)
        {
            return sink.EventListenerInfo(context);
        }

        public void ActivityCompletionEvent(string strActivity, SMBCOperationStatus state, object smActivityOut, out bool bAbortWkFlow)
        {
            sink.ActivityCompletionEvent(strActivity, state, smActivityOut, out bAbortWkFlow);
            // The entry is recorded only after the sink returns, so a completion whose sink call
            // throws is not marked as delivered.
            completed[strActivity] = bAbortWkFlow;
        }
    }

    public partial class SMActivityMetadataStore
    {
        /// <summary>
        /// The definition of the activity of the given name, compared ignoring case; loads the
        /// metadata on first use.
        /// </summary>
        public static SMActivityMetadata GetActivityDef(string strActivityName)
        {
            // Metadata is loaded when it is absent or empty, so a load that found no definitions
            // is tried again on the next call.
            if (actMetadata == null || actMetadata.listActivittDef.Count == 0)
            {
                InitializeMetadata();
            }
            // The first name match wins; a name with no match is reported and logged, then thrown.
            foreach (SMActivityMetadata act in actMetadata.listActivittDef)
            {
                if (string.Compare(act.strActivityName, strActivityName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return act;
                }
            }
            SMException se = new SMException("The activity " + strActivityName + " is not defined in the Activity metadata.");
            SMLogMgr.ReportandLog(se);
            throw se;
        }
    }
}
