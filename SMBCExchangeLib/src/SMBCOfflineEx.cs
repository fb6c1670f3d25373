/*
 * Sets up the Exchange offline activity as one ISMActivity in the workflow. The constructor sets
 * the status to eUnknown and creates an offline results object whose strSource is the activity's
 * description. strTask gets the same description, the resource group starts empty and the plan
 * starts null. Preview hands the work to PreviewTask, while Cancel and CleanUp do nothing.
 * AbortOnError is always true.
 */
using SMBCCommonLib;
using SMBCInterfaces;
using System.Diagnostics.CodeAnalysis;

namespace SMBCExchangeLib
{
    public partial class SMBCOfflineEx: ISMActivity
    {
        #region methods
        /// <summary>
        /// strSource and strTask come from the same GetTaskDescription call on _offline_exchange,
        /// so the results and any messages name the task the same way.
        /// </summary>
        public SMBCOfflineEx()
        {
            status = SMBCOperationStatus.eUnknown;
            this.resultsOfflineEx = new SMBCExOfflineResults();
            this.resultsOfflineEx.strSource = SMBCHelper.GetTaskDescription(SMEBcActivities._offline_exchange);
            this.strTask = SMBCHelper.GetTaskDescription(SMEBcActivities._offline_exchange);
            this.strBcResGroup = string.Empty;
            this.plan = null;
        }
        public virtual void Preview(ISMWorkFlowEngine context)
        {
            PreviewTask(context);
        }
        public virtual void Cancel(ISMWorkFlowEngine context)
        {          
        }
        public virtual void CleanUp(ISMWorkFlowEngine context)
        {            
        }
        #endregion
        #region Properties
        /// <summary>
        /// SMWkFlowSink compares this key to the completed activity's name, ignoring case, then
        /// passes the output as SMBCExOfflineResults to BCExOfflineCompleted.
        /// </summary>
        public virtual string Name
        {
            get
            {
                return SMEBcActivities._offline_exchange;              
            }          
        }
        public virtual string Description
        {
            get
            {
                return SMBCHelper.GetTaskDescription(SMEBcActivities._offline_exchange);
               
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
        /// This property is a constant true, not a setting that can be changed per plan.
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
        ISMWorkFlowEngine wkContext;
        string strTask;
        SMBCExOfflineResults resultsOfflineEx;
        string strBcResGroup;
        SMBCPlan plan;
        SMBCExShutdownResults resultsExShutDown;
        #endregion
    }

}
