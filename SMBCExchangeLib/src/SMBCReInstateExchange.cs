/*
 * Sets up the Exchange reinstatement activity as an ISMActivity named by the _reinst_ex key. The
 * constructor sets the status to eUnknown and builds an SMBCExReInstationResults whose strSource
 * is the task description. It copies that text into strTask and leaves the plan null. Preview
 * hands the work to PreviewTask and CleanUp does nothing. Cancel only reports that the task cannot
 * be cancelled, so the operation keeps running.
 */
using SMBCCommonLib;
using SMBCInterfaces;
using System.Diagnostics.CodeAnalysis;

namespace SMBCExchangeLib
{
    partial class SMBCReInstateExchange : ISMActivity
    {
        #region methods
        /// <summary>
        /// strTask takes the string already stored in resEx.strSource rather than calling
        /// GetTaskDescription again, so both refer to the same text.
        /// </summary>
        public SMBCReInstateExchange()
        {
            status = SMBCOperationStatus.eUnknown;
            this.resEx = new SMBCExReInstationResults();
            this.resEx.strSource = SMBCHelper.GetTaskDescription(SMEBcActivities._reinst_ex);
            this.strTask = this.resEx.strSource;
            this.plan = null;
        }

        public virtual void Preview(ISMWorkFlowEngine context)
        {
            PreviewTask(context);
        }


        /// <summary>
        /// The message names the task through its {0} placeholder, which is filled from strTask.
        /// </summary>
        public virtual void Cancel(ISMWorkFlowEngine context)
        {            
            SMLogMgr.ReportandLog(string.Format("Task:{0} does not support" +
                " Cancellation.Please wait for the operation to complete.",
                this.strTask,context.Events));                
        }

        public virtual void CleanUp(ISMWorkFlowEngine context)
        {            
        }

        #endregion

        #region Properties
        /// <summary>
        /// SMWkFlowSink matches this key, ignoring case, and sends the completion to
        /// SMBCExReInstationCompleted with the output cast to SMBCExReInstationResults.
        /// </summary>
        public virtual string Name
        {
            get
            {
                return SMEBcActivities._reinst_ex;
                
            }          
        }
        public virtual string Description
        {
            get
            {
                return SMBCHelper.GetTaskDescription(SMEBcActivities._reinst_ex);                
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
        /// <summary>
        /// This property is a constant true, the same as for the other activities declared
        /// alongside it.
        /// </summary>
        public virtual bool AbortOnError
        {
            get
            {

                return true;
            }
        }

        #endregion

        #region Members
       
        SMBCOperationStatus status;
        SMBCExReInstationResults resEx;
        ISMWorkFlowEngine wkContext;
        SMBCPlan plan;        
        string strTask;
        #endregion
    }
}
