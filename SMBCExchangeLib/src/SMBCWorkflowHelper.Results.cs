/*
 * Turns a workflow engine's state into result objects for the client. ProcessResults looks up each
 * activity's output by activity name and stores it in a typed field. ProcessPreviewResults builds
 * one entry per activity in the engine's activity list. Both set the overall status and message
 * the same way: a passed exception takes precedence and gives eExecutionError with its formatted
 * text; otherwise they use the engine's State and a per-activity summary from GetStatusMessage.
 * When engine.Data is null, the source name and that summary both become empty strings.
 */
using SMBCCommonLib;
using SMBCInterfaces;
using System;

namespace SMBCExchangeLib
{
    public partial class SMBCWorkflowHelper
    {
        /// <summary>
        /// Collects each activity's results from the engine's output into one result; the overall
        /// status is the engine's, or an error when an exception ended the workflow.
        /// </summary>
        public static void ProcessResults(ISMWorkFlowEngine engine, SMException ex, out SMBCWorkflowResults bcResults)
        {
            using (SmLog log = new SmLog("SMBCExchangeLib::SMBCWorkflowHelper::ProcessResults"))
            {
                bcResults = new SMBCWorkflowResults();
                // Data may be null here; the workflow name is read only when it is present.
                bcResults.strSource = engine.Data == null ? string.Empty : engine.Data.strWorkflowName;
                // The 'as' cast with ?? keeps the field's default value from the new
                // SMBCWorkflowResults when an activity produced no output or output of another
                // type, so a missing activity never clears a field. The same pattern repeats for
                // each of the seven activities below.
                bcResults.resSiteValidation = GetActivityOutput(engine, SMEBcActivities._val_site) as SMBCSiteValidationResults ?? bcResults.resSiteValidation;
                bcResults.resCleanupResults = GetActivityOutput(engine, SMEBcActivities._cleanup_site) as SMBCCleanupResults ?? bcResults.resCleanupResults;
                bcResults.resExOfflineResults = GetActivityOutput(engine, SMEBcActivities._offline_exchange) as SMBCExOfflineResults ?? bcResults.resExOfflineResults;
                bcResults.resBreakMirrors = GetActivityOutput(engine, SMEBcActivities._break_mirrors) as SMBCBreakMirrorResults ?? bcResults.resBreakMirrors;
                bcResults.resLunConnection = GetActivityOutput(engine, SMEBcActivities._connect_luns) as SMBCLunConnectionResults ?? bcResults.resLunConnection;
                bcResults.resExReInstate = GetActivityOutput(engine, SMEBcActivities._reinst_ex) as SMBCExReInstationResults ?? bcResults.resExReInstate;
                bcResults.resRestoreResults = GetActivityOutput(engine, SMEBcActivities._restore_bkup) as SMBCRestoreResults ?? bcResults.resRestoreResults;
                // The exception takes precedence over the engine's state: even if every activity
                // reports success, passing ex makes the overall status eExecutionError.
                if (ex != null)
                {
                    bcResults.eStatus = SMBCOperationStatus.eExecutionError;
                    bcResults.strMessage = SMBCMsgHandler.FormatEx(ex);
                }
                else
                {
                    bcResults.eStatus = engine.State;
                    bcResults.strMessage = GetStatusMessage(engine);
                }
            }
        }

        /// <summary>
        /// One preview entry per activity of the workflow, with the activity's state and message.
        /// </summary>
        public static void ProcessPreviewResults(ISMWorkFlowEngine engine, SMException ex, out SMBCPreviewResults bcResults)
        {
            using (SmLog log = new SmLog("SMBCExchangeLib::SMBCWorkflowHelper::ProcessPreviewResults"))
            {
                bcResults = new SMBCPreviewResults();
                bcResults.strSource = engine.Data == null ? string.Empty : engine.Data.strWorkflowName;
                if (engine.Data != null)
                {
                    // Entries follow the order of the engine's activity list, and smActivityList
                    // must be non-null whenever Data is.
                    foreach (SMActivity act in engine.Data.smActivityList.listActivities)
                    {
                        SMBCPreviewResult res = new SMBCPreviewResult();
                        res.strActivity = act.strActivityName;
                        // Only the two error states count as failure, so an activity still in
                        // eUnknown, or in any other state, gets bOk true.
                        res.bOk = act.eState != SMBCOperationStatus.eError && act.eState != SMBCOperationStatus.eExecutionError;
                        // The first info line is the activity's own description, or the task
                        // description for its name when strDesc is null or empty.
                        res.lstInfo.Add(string.IsNullOrEmpty(act.strDesc) ? SMBCHelper.GetTaskDescription(act.strActivityName) : act.strDesc);
                        // A second info line is added only when the preview output is an
                        // SMBCOpResult with a non-empty message; any other output adds nothing.
                        SMBCOpResult output = GetActivityPreviewOutput(engine, act.strActivityName) as SMBCOpResult;
                        if (output != null && !string.IsNullOrEmpty(output.strMessage))
                        {
                            res.lstInfo.Add(output.strMessage);
                        }
                        bcResults.lstInfo.Add(res);
                    }
                }
                if (ex != null)
                {
                    bcResults.eStatus = SMBCOperationStatus.eExecutionError;
                    bcResults.strMessage = SMBCMsgHandler.FormatEx(ex);
                }
                else
                {
                    bcResults.eStatus = engine.State;
                    bcResults.strMessage = GetStatusMessage(engine);
                }
            }
        }

        /// <summary>
        /// Builds one 'name: state' line per activity, each ending in Environment.NewLine. For
        /// example, activities X in eSuccess and Y in eError give 'X: eSuccess' and 'Y: eError' on
        /// two lines. The result is an empty string when Data is null.
        /// </summary>
        static string GetStatusMessage(ISMWorkFlowEngine engine)
        {
            string msg = string.Empty;
            if (engine.Data == null)
                return msg;
            foreach (SMActivity act in engine.Data.smActivityList.listActivities)
            {
                msg += act.strActivityName + ": " + act.eState.ToString() + Environment.NewLine;
            }
            return msg;
        }
    }
}
