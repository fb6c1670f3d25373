/*
 * Declares two workflow activities, site validation and LUN connection, each an ISMActivity with a
 * status, a results object and a task description. Both constructors set the status to eUnknown,
 * create a results object whose strSource is the activity's description, and leave the plan null.
 * The validation constructor also clears its operations manager, and the LUN constructor clears
 * its two SMLunConnectResults fields. In both classes Preview hands the work to PreviewTask,
 * Cancel and CleanUp are empty, and AbortOnError is true.
 */
using System.ServiceModel;
using SMBCInterfaces;
using SMBCCommonLib;
using System.Diagnostics.CodeAnalysis;

namespace SMBCExchangeLib
{
    public partial class SMBCValidateHost : ISMActivity
    {
        #region methods

        /// <summary>
        /// The body runs inside a using block over an SmLog named for this constructor, and that
        /// SmLog is disposed when the block ends, even if a statement inside throws.
        /// </summary>
        public SMBCValidateHost()
        {
            using (SmLog log = new SmLog("SMBCExchangeLib::SMBCValidateHost::SMBCValidateHost"))
            {
                status = SMBCOperationStatus.eUnknown;
                this.resValidation = new SMBCSiteValidationResults();
                this.resValidation.strSource = SMBCHelper.GetTaskDescription(SMEBcActivities._val_site);
              
                // strTask reuses the text already stored in strSource, so the results and the task
                // name always match.
                this.strTask = this.resValidation.strSource;
                this.plan = null;
                this.drMgr = null;
            }
        }

        /// <summary>
        /// Preview runs the check as a preview (PreviewTask); Cancel and CleanUp do nothing, so cancelling this activity has no effect.
        /// </summary>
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
        /// SMWkFlowSink compares this key to the completed activity's name, ignoring case, and
        /// passes the output as SMBCSiteValidationResults to BCSiteValidationCompleted.
        /// </summary>
        public virtual string Name
        {
            get
            {
                return SMEBcActivities._val_site;                
            }          
        }
        public virtual string Description
        {
            get
            {
                return SMBCHelper.GetTaskDescription(SMEBcActivities._val_site);                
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
        /// This is a constant true, not a value read from the plan.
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
        SMBCSiteValidationResults resValidation;
        ISMWorkFlowEngine wkContext;
        string strTask;
        SmeDROperationsMgr drMgr;
        SMBCPlan plan;
        /// <summary>
        /// These three conflict messages are public static fields, not constants, so any code can
        /// reassign them.
        /// </summary>
        static public string _err_drive_conflict = "Drive letter in use";
        static public string _err_mp_conflict = "Mount Point in use";
        static public string _err_mp_not_available = "Mount point not available";
        #endregion
    }
    

    public partial class SMBCConnectLuns : ISMActivity
    {
        #region methods
        /// <summary>
        /// Unlike the validation constructor, this one does not run inside an SmLog scope.
        /// </summary>
        public SMBCConnectLuns()
        {
	      	
			resultsSifLogExDataLuns = null;
			resultsExLuns = null;
            status = SMBCOperationStatus.eUnknown;
            this.resLuns = new SMBCLunConnectionResults();
            this.resLuns.strSource = SMBCHelper.GetTaskDescription(SMEBcActivities._connect_luns);
            // strTask calls GetTaskDescription a second time with the same key instead of reading
            // resLuns.strSource, so the two hold equal text.
            this.strTask = SMBCHelper.GetTaskDescription(SMEBcActivities._connect_luns);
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
        /// SMWkFlowSink matches this key, ignoring case, and sends the completion to
        /// LunConnectionsCompleted with the output cast to SMBCLunConnectionResults.
        /// </summary>
        public virtual string Name
        {
            get
            {
                return SMEBcActivities._connect_luns;              
            }          
        }
        public virtual string Description
        {
            get
            {
                return SMBCHelper.GetTaskDescription(SMEBcActivities._connect_luns);                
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
        /// This is a constant true, the same as in the validation activity.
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
        SMBCLunConnectionResults resLuns;
        SMBCPlan plan;
        ISMWorkFlowEngine wkContext;
        string strTask;
		/// <summary>
		/// These two are kept apart from resLuns, and the constructor sets both to null.
		/// </summary>
		SMLunConnectResults resultsSifLogExDataLuns;
		SMLunConnectResults resultsExLuns;

        #endregion
    }
}
