/*
 * Holds the state of the restore-backup activity for the workflow engine. The constructor gives
 * the restore results' source and the task text the same task description. State reads and writes
 * one status field directly, and AbortOnError answers true in every case. Preview hands the engine
 * straight to PreviewTask, while Cancel and CleanUp do nothing.
 */
using SMBCInterfaces;
using SMBCCommonLib;
using System.Diagnostics.CodeAnalysis;

namespace SMBCExchangeLib
{
    /// <summary>
    /// Workflow activity that restores backups. It aborts the workflow on error.
    /// </summary>
    public partial class SMBCRestore : ISMActivity
    {
        #region methods
        public SMBCRestore()
        {
            // The status starts as eUnknown and changes only when something assigns State.
            status = SMBCOperationStatus.eUnknown;
            this.resRestore = new SMBCRestoreResults();
            // The results' source and strTask both hold the text that Description returns, so all
            // three name the activity the same way.
            this.resRestore.strSource = SMBCHelper.GetTaskDescription(SMEBcActivities._restore_bkup);
            this.strTask = this.resRestore.strSource;
            // No plan is attached at construction, so any code that reads plan must handle null.
            this.plan = null;
        }
        public virtual void Preview(ISMWorkFlowEngine context)
        {
            // The engine passed here is given to PreviewTask unchanged. The return value is
            // whatever PreviewTask leaves behind, since Preview itself returns nothing.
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
        public virtual string Name
        {
            get
            {
                // SMWkFlowSink routes completions by Name, so this value decides which client
                // callback gets the restore results.
                return SMEBcActivities._restore_bkup;               
            }          
        }
        public virtual string Description
        {
            get
            {
                return SMBCHelper.GetTaskDescription(SMEBcActivities._restore_bkup);               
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
                // Any value is accepted, and no transition between states is checked.
                this.status = value;                
            }
        }
        public virtual bool AbortOnError
        {
            get
            {

                // The answer is constant and depends neither on status nor on plan.
                return true;
            }
        }
        #endregion
        #region Members
        SMBCOperationStatus status;
        SMBCRestoreResults resRestore;
        ISMWorkFlowEngine wkContext;
        string strTask;
        SMBCPlan plan;
        #endregion

        /// <summary>
        /// Has no body, so calling it has no effect.
        /// </summary>
        static public void ReportRestoreResults(ISMWFEngineEvents events, SMBCRestoreResults res)
        {
        }
    }
}
