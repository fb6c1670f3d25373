/*
 * Implements ISMActivity for a site-validation step that keeps only a status value, set to eIdle
 * on construction and again by Initialize. Execute, Preview, Cancel and CleanUp do nothing here.
 * Name and Description both come from the _val_site activity key, and AbortOnError always returns
 * true.
 */
using SMBCInterfaces;
using SMHelpers;
using SMStrings;
using SmCommonData;

namespace SMBCCommonLib
{
    class SMBCValidateHost : ISMActivity
    {
        /// <summary>
        /// status is the only state, and the State property reads and writes it directly.
        /// </summary>
        SMBCOperationStatus status;

        public SMBCValidateHost()
        {
          status = SMBCOperationStatus.eIdle;  
        }

        #region ISMActivity Members

        public virtual void Initialize(ISMWorkFlowEngine context)
        {
            status = SMBCOperationStatus.eIdle;
        }

        public virtual void Execute(ISMWorkFlowEngine context)
        {
        }

        public virtual void Preview(ISMWorkFlowEngine context)
        {
        }

        public virtual void Cancel(ISMWorkFlowEngine context)
        {
        }

        public virtual void CleanUp(ISMWorkFlowEngine context)
        {
        }

        public virtual string Name
        {
            get { return(SMEBcActivities._val_site);}
        }

        public virtual string Description
        {
            get { return SMBCHelper.GetTaskDescription(SMEBcActivities._val_site); }
        }

        public virtual SMBCOperationStatus State
        {
            get { return status; }
            set { status = value; }
        }

        public virtual bool AbortOnError
        {
            get { return true; }
        }

        #endregion
    }
}
