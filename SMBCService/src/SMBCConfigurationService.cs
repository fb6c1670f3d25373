/*
 * A per-session WCF service, marked reentrant, that answers plan lookups. Each lookup logs a Begin
 * line and an End line, and it always returns null through its out parameter. Disposal uses the
 * standard pattern: Dispose() calls Dispose(true), which calls ReleaseReferences and then
 * suppresses finalization.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace SMBCService
{
    using SMBCCommonLib;
    using SMBCInterfaces;

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession,
        ConcurrencyMode = ConcurrencyMode.Reentrant)]
    public partial class SMBCConfigurationService : ISMBCConfigurationService, IDisposable
    {
        public SMBCConfigurationService()
        {
        }

        #region SMBCConfigurationService Members

        #region GetDrPlan
        /// <summary>
        /// The strDRPlan argument is not read, so every caller receives a null plan.
        /// </summary>
        public virtual void GetBCPlan(string strDRPlan, out SMBCPlan infoDRPlan)
        {
            SMLogMgr.Log("SMBCService::SMBCConfigurationService::GetBCPlan" + " - Begin");
            infoDRPlan = null;
           

            SMLogMgr.Log("SMBCService::SMBCConfigurationService::GetBCPlan" + " - End");
        }
        #endregion

        #region GetDRPlanNames
        /// <summary>
        /// Callers get a null list, not an empty one, so they must check for null before iterating.
        /// </summary>
        public virtual void GetBCPlanNames(out List<string> listDRPlanNames)
        {
            SMLogMgr.Log("SMBCService::SMBCConfigurationService::GetBCPlanNames" + " - Begin");
            listDRPlanNames = null;
            
            SMLogMgr.Log("SMBCService::SMBCConfigurationService::GetBCPlanNames" + " - End");
        }
        #endregion

        #endregion

        #region IDisposable Members

        /// <summary>
        /// disposing is true when the call comes from Dispose(), and only then is ReleaseReferences
        /// called.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
                ReleaseReferences();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        private void ReleaseReferences()
        {
        }
    }
}
