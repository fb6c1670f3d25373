/*
 * Implements a workflow activity that breaks the SnapMirror relationships listed in a business
 * continuance plan and reports the state they end up in. Initialize pulls the plan from the
 * workflow data under "bcplan" and registers the shared result object as this activity's output,
 * so it must run before Execute, which dereferences the plan. Execute reads the source and
 * destination names from workflow data, asks the plan for the matching mirror ids, and hands them
 * to the replication manager stored under "replmgr". It then sorts the returned mirrors into
 * acceptable and invalid ones and sets a status and message. Failures in Execute become a warning
 * rather than being rethrown, and a completion event is attempted in every case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SMBCInterfaces;

namespace SMBCCommonLib
{
    /// <summary>
    /// State moves from eIdle to eInitialized or eError in Initialize, then to eExecutionOn during
    /// Execute, and finally takes the result's status.
    /// </summary>
    public class SMBreakMirrors : ISMActivity
    {
        #region Private Members

        private SMBCOperationStatus status;
        /// <summary>
        /// The same instance is stored as the workflow output during Initialize and filled in later
        /// by Execute, so readers of that output see the final mirrors, status and message.
        /// </summary>
        private SMBCBreakMirrorResults resMirrors;
        private SMBCPlan plan;

        private ISMWorkFlowEngine wkContext;
        /// <summary>
        /// Cached task description, used as the result's source and in the success and failure
        /// messages.
        /// </summary>
        private string strTask =null;

        #endregion

        public SMBreakMirrors()
        {
            this.status = SMBCOperationStatus.eIdle;
            this.resMirrors = new SMBCBreakMirrorResults();
            resMirrors.strSource = SMBCHelper.GetTaskDescription(SMEBcActivities._break_mirrors);
            strTask = SMBCHelper.GetTaskDescription(SMEBcActivities._break_mirrors);
            resMirrors.strSource = strTask;
            this.plan = null;

        }

        #region ISMActivity Members

        /// <summary>
        /// Callers only ever see an SMException: one raised inside passes through unchanged, while
        /// any other exception is logged and replaced with a generic SMException.
        /// </summary>
        public virtual void Initialize(ISMWorkFlowEngine context)
        {
            SMException inputXsdException = null;
            SMException bcSMEx = null;
            SMException autoSMEx=null;
            bcSMEx = null;
            Exception sysEx = null;
            try
            {
                SMLogMgr.Log("SMBreakMirrors::Initialize-Begin");

                this.status = SMBCOperationStatus.eIdle;
                this.wkContext = context;
                // If the stored value is not a plan, the cast throws and ends up in the general
                // handler below.
                plan = (SMBCPlan)SMWkFlowDataHelper.GetData(context, "bcplan");
                                
                if (plan == null)
                {
                    inputXsdException = new SMException(string.Format("The Business Continuance Plan: {0} is not initialized.", string.Empty));
                    inputXsdException.Source = SMBCHelper.GetTaskDescription(SMEBcActivities._connect_luns) + ": Initialization Error";
                    SMLogMgr.ReportandLog(inputXsdException, context.Events);
                    // Thrown inside the try, so the first catch reports and logs it a second time
                    // before rethrowing.
                    throw inputXsdException;
                }

                // Registers the result object before Execute runs, keyed by the activity name; if
                // the workflow has no output dictionary, SetOutPut silently does nothing.
                SMWkFlowDataHelper.SetOutPut(context, SMEBcActivities._break_mirrors, resMirrors);
                this.status = SMBCOperationStatus.eInitialized;
            }
            catch (SMException smex)
            {
                autoSMEx = smex;
                this.status = SMBCOperationStatus.eError;
                SMLogMgr.ReportandLog(autoSMEx, context.Events);
                throw autoSMEx;
            }
            catch (System.Exception sex)
            {
                sysEx = sex;
                this.status = SMBCOperationStatus.eError;
                bcSMEx = new SMException("An Error occurred during the initialization of [Break Mirrors] task.");
                bcSMEx.Source = SMEBcActivities._break_mirrors + ": Initialization Error";
                SMLogMgr.ReportandLog(sysEx, context.Events);
                throw bcSMEx;
            }
            finally
            {
                SMLogMgr.Log("SMBreakMirrors::Initialize-End");
            }

        }

        public virtual void Preview(ISMWorkFlowEngine context)
        {
            //Do Nothing
        }

        /// <summary>
        /// No exception leaves this method from its main work; everything, including the
        /// null-results check, is caught and reported as a warning with the formatted exception as
        /// the message.
        /// </summary>
        public virtual void Execute(ISMWorkFlowEngine context )
        {
            #region Local Vars

            string strAppName = null;
            string strFrom = null;
            string strTo = null;
            string strSource = null;
            string strDestination = null;
            SMException GenSMEx = null;
            List<SMMirrorId> lstMirroIds = null;
            SMReplicationMgr oReplMgr = null;
            List<SMSnapMirror> drMirrorsBuilt = null;
            SMBreakMirrorsData breakMirrorsData = null;
            SMException autoEx = null;
            List<SMSnapMirror> invalidMirrors = new List<SMSnapMirror>();
            String msg=null;
            Boolean bSuccess = false;
            Exception exSys=null,exCleanupEx=null;
        #endregion
            try
            {
                SMLogMgr.Log("SMBreakMirrors::Execute-Begin");

                status = SMBCOperationStatus.eExecutionOn;

                // Relies on Initialize having set the plan; with a null plan this line throws and
                // the outcome becomes a warning through the catch.
                strAppName = plan.strAppName;

                strFrom = (string)SMWkFlowDataHelper.GetData(context, "from");
                strTo = (string)SMWkFlowDataHelper.GetData(context, "to");
                
                strSource = (string)SMWkFlowDataHelper.GetData(context, "source");
                strDestination = (string)SMWkFlowDataHelper.GetData(context, "destination");

                if (plan.mirrors == null)
                {
                    GenSMEx = new SMException(string.Format("The Business Continuance Plan: {0} is corrupt.\n" +
"Details: The Mirror information is null/empty.", plan.strPlan));
                    SMLogMgr.ReportandLog(GenSMEx, context.Events);
                    throw GenSMEx;
                }

                #region Retrieve the Mirrors
                SMLogMgr.ReportandLog("Retrieving the mirrors to be broken from the Business Continuance Plan.", context.Events);

                // Mirrors are selected by the source and destination names from workflow data;
                // either name is null if that key is absent.
                lstMirroIds = plan.mirrors.GetMirrorIds(strSource,strDestination);

                SMLogMgr.ReportandLog("Retrieved mirrors to be broken from the Business Continuance Plan.", context.Events);
                #endregion

                #region BreakMirrors

                oReplMgr = (SMReplicationMgr)SMWkFlowDataHelper.GetData(context, "replmgr");
                drMirrorsBuilt = null;

                SMLogMgr.ReportandLog("Breaking SnapMirror Relationships.", context.Events);

                breakMirrorsData = new SMBreakMirrorsData();
                breakMirrorsData.lstMirrors = lstMirroIds;
                // The abort and concurrency settings for this step come from the global
                // configuration for breaking, not from the plan.
                breakMirrorsData.bAbortOnError = SMBCConfigData.bAbortOnErrorBreak;
                breakMirrorsData.nConcurrencyLevel = SMBCConfigData.nConcurrencyLevelBreak;

                // The broken mirrors come back through the out parameter. A null list is treated
                // as a failure below, but an empty list passes every check and ends as success.
                oReplMgr.BreakMirrorsEx(breakMirrorsData, out drMirrorsBuilt);

                if (drMirrorsBuilt == null)
                {
                    autoEx = new SMException();
                    autoEx.Message = "Error: BreakMirrors returned null/empty results.";
                    SMLogMgr.ReportandLog(autoEx, context.Events);
                    throw autoEx;
                }

                SMLogMgr.ReportandLog("Completed breaking SnapMirror Relationships.", context.Events);

                resMirrors.drMirrors = drMirrorsBuilt;

                #endregion

               
                invalidMirrors = new List<SMSnapMirror>();

                SMLogMgr.ReportandLog("Checking the status of DR SnapMirror Relationships.", context.Events);

                // A mirror still in the snapmirrored state was not broken off, so it is collected
                // as invalid; any other state counts as acceptable and is only logged. For
                // example, three mirrors with one still snapmirrored give a warning that lists
                // that one mirror.
                foreach (SMSnapMirror dr in drMirrorsBuilt)
                {
                    if (dr.eSnapMirrorState == SMMirrorState.SNAPMIRROR_STATESNAPMIRRORED)
                    {
                        SMLogMgr.ReportandLog(string.Format("{0} is in an invalid state for Disaster Recovery operations", dr.GetDescription()), context.Events);
                        invalidMirrors.Add(dr);
                    }
                    else {
                        SMLogMgr.ReportandLog(dr.GetDescription(), context.Events);
                    }
                    
                }

                msg = string.Empty;

                if (invalidMirrors.Count > 0)
                {
                    msg = "Warning: Some of the mirrors configured for Business Continuance could not be brought to the required state for Recovery operations.\n";
                    msg += string.Format("All the DR Mirrors from {0} to {1} should be brought to the required state for Recovery operations.\n", strSource, strDestination);
                    msg += "[Please note that you can choose to ignore this error and try again with out selecting the Task:'Break Mirrors'.\n]";
                    msg += "[The Task: 'Connect LUNs' will try to break the mirrors if they are not broken as part of connecting the LUNs.]";

                    msg += "DR Mirrors in Invalid state:\n";

                    foreach(SMSnapMirror invalidSm in invalidMirrors){
                        msg += invalidSm.GetDescription() + "\n";
                    }


                    // Reported as a warning rather than an error, because the message tells the
                    // user that Connect LUNs can still break the remaining mirrors.
                    this.resMirrors.eStatus = SMBCOperationStatus.eWarning;
                    this.resMirrors.invalidMirrors = invalidMirrors;

                }
                else
                {
                    this.resMirrors.eStatus = SMBCOperationStatus.eSuccess;
                    msg = "The Task: [" + strTask + "] completed successfully. All the DR Mirrors are in broken-off state.";
                }

                this.resMirrors.strMessage = msg;
                                    
            }
            catch (System.Exception ex)
            {
                // The exception is swallowed: the status becomes eWarning and the message is set,
                // so the finally block below always has a message to log and report.
                exSys = ex;
                resMirrors.eStatus = SMBCOperationStatus.eWarning;
                resMirrors.strMessage = SMBCMsgHandler.FormatEx(exSys);
                SMLogMgr.ReportandLog("Task Result Details:\n",context.Events);
                SMLogMgr.ReportandLog(exSys, context.Events);

            }
            finally
            {

                SMLogMgr.ReportandLog(this.resMirrors.strMessage, context.Events);
                // The completion event gets its own try so that a failure in delivering it is only
                // logged and cannot replace the task's outcome; it is sent through the context
                // saved by Initialize, not through the parameter.
                try
                {
                    bSuccess = false;
                    SMBCEventsHelper.ActivityCompletionEvent(wkContext.Events, SMEBcActivities._break_mirrors,this.resMirrors.eStatus,this.resMirrors, out bSuccess);
                }
                catch (System.Exception exRaise)
                {
                    exCleanupEx = exRaise;
                    SMLogMgr.ReportandLog("Delivering" + " ActivityCompletionEvent" + " for Task: [" +
                        strTask + "] failed.\n" + SMBCMsgHandler.FormatEx(exCleanupEx));
                }

                // Both the success path and the catch set the result's status first, so State ends
                // as eSuccess or eWarning here.
                status = resMirrors.eStatus;

                SMLogMgr.Log("SMBreakMirrors::Execute-End");
            }
        }

        public virtual void Cancel(ISMWorkFlowEngine context)
        {
        }

        public virtual void CleanUp(ISMWorkFlowEngine context)
        {
        }

        /// <summary>
        /// The same key is used for the workflow output and for the completion event.
        /// </summary>
        public virtual string Name
        {
            get
            {
                return SMEBcActivities._break_mirrors;            
            }
        }

        public virtual string Description
        {
            get
            {
                return SMBCHelper.GetTaskDescription(SMEBcActivities._break_mirrors);
            }
        }

        public virtual SMBCOperationStatus State
        {
            get
            {
                return this.status;
            }

            set
            {
                this.status = value;
            }
        }

        public virtual bool AbortOnError
        {
            get
            {
                // Fixed at true, whatever the configuration says.
                return true;
            }
        }
        #endregion
    }
}
