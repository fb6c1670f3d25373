namespace SMBCCommonLib {
    using System;
    using SMBCInterfaces;

    ///<summary>
    ///	<para>
    ///	The class which implements the ISMActivity for Connect Exchange Luns
    ///	activity.
    ///	</para>
    /// 
    ///	<par>Important:<para>
    ///	I haven't included the function arguments in the documentation for the sake of simplicity. 
    ///	</para>
    ///	</par></summary>
    internal class SMBCConnectLuns : ISMActivity {
        /// <summary>
        /// Execute moves this to STATUS_INPROGRESS and nothing in this class sets it further; any
        /// later state comes through the State setter.
        /// </summary>
        private SMBCOperationStatus status; //It indicates the current state of the activity


        /// <summary>
        /// Constructor responsible for initializing internal variables.
        /// </summary>
        public SMBCConnectLuns() {
            status = SMBCOperationStatus.eIdle;
        }


        /// <summary>
        /// Resets the state so the same instance can run again.
        /// </summary>
        public virtual void Initialize(ISMWorkFlowEngine context) {
            status = SMBCOperationStatus.eIdle;
        }
        public virtual void Preview(ISMWorkFlowEngine context) {
        }


        /// <summary>
        /// This function implements the ISMActivity interface function. The function
        /// reads the exchange Plan from the DataContext and logs its details.
        /// </summary>
        /// <param name="context">This object contains the Data Context which stores the input and output 
        /// data for the activity.    
        /// </param>
        public virtual void Execute(ISMWorkFlowEngine context) {
            SMException logreportex = null;
            SMException lastEx = null;
            try {
                SMLogMgr.Log("SMBCConnectLuns::Execute-Begin");
                status = SMBCOperationStatus.eExecutionOn;
                SMBCPlan plan = null;
                String exchangeName = null;
                string from;
                string to;
                from = null;
                to = null;


                // An entry of another type becomes null through the as cast and is reported by the
                // check below.
                plan = context.Data.workflowData.workflowData["bcplan"] as SMBCPlan;

                if (null == plan) {
                    logreportex = new SMException(String.Format("The Business Continuance Plan: {0} is not initialized.", String.Empty));
                    logreportex.Source = SMEBcActivities._connect_luns + ": Execute";
                    SMLogMgr.ReportandLog(logreportex);
                    throw logreportex;
                }

                exchangeName = plan.strAppName;
                // from and to may be null; they are only logged, and concatenating null adds no
                // text.
                from = context.Data.workflowData.workflowData["from"] as string;
                to = context.Data.workflowData.workflowData["to"] as string;


                //Putting the data to logs:
                SMLogMgr.ReportandLog("Exchange Name: " + exchangeName);
                SMLogMgr.ReportandLog("Business Continuance Plan: " + plan.strPlan);
                SMLogMgr.ReportandLog("Business Continuance Plan Path: " + plan.strPlanPath);
                SMLogMgr.ReportandLog("From: " + from + ",To: " + to);




            } catch (Exception e) {
                // An SMException has already been reported where it was raised, so it is passed on
                // as is; any other error is wrapped, reported and logged once here.
                if (e is SMException) {
                    throw e;
                } else {
                    lastEx = new SMException(e);
                    lastEx.Message = "An Unexpected Error occurred while recreating Exchange cluster resources.";
                    SMLogMgr.ReportandLog(lastEx);
                    throw lastEx;
                }
            } finally {

                SMLogMgr.Log("SMBCReInstateExchange::Execute-End");
            }
        }


        public virtual void Cancel(ISMWorkFlowEngine context) {
        }
        public virtual void CleanUp(ISMWorkFlowEngine context) {
        }


        /*********************************************************
         * Properties Implementation
         *********************************************************/

        public virtual string Name {
            get {
                string name;
                // Name and Description are both keyed on _connect_luns, so the two stay in step.
                name = SMEBcActivities._connect_luns;
                return name;
            }
        }


        public virtual string Description {
            get {
                string strDescription = SMBCHelper.GetTaskDescription(SMEBcActivities._connect_luns);
                return strDescription;
            }
        }


        public virtual SMBCOperationStatus State {
            get {
                SMBCOperationStatus state;

                state = status;

                return state;
            }


            set {
                status = value;
            }
        }


        public virtual bool AbortOnError {
            get {
                // Fixed at true; nothing in this class changes it.
                bool abortOnError = true;
                return abortOnError;
            }
        }
    }   //Class SMBConnectLuns
}
