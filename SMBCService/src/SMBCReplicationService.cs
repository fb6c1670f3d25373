/*
 * The disposal part of a per-session, reentrant WCF replication service. Dispose() calls
 * Dispose(true), which calls ReleaseReferences. It then tells the garbage collector not to
 * finalize the instance.
 */
using System;
using System.ServiceModel;

namespace SMBCService
{
    using SMBCCommonLib;
    using SMBCInterfaces;

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession,
        ConcurrencyMode = ConcurrencyMode.Reentrant)]
    public partial class SMBCReplicationService : ISMBCReplicationService, IDisposable
    {
        #region IDisposable Members

        /// <summary>
        /// References are released only when disposing is true, which is the path taken from
        /// Dispose().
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
