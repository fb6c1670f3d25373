using System;
using System.Runtime.InteropServices;

namespace SMFW
{
    /// <summary>
    /// Disables and re-enables scheduled tasks using the job manager configuration. The base
    /// methods do nothing and are meant to be overridden. The private constructor forces callers to
    /// supply a configuration.
    /// </summary>
    public class SMScheduledTasksMgr : IDisposable
    {
        private SMConcurrentJobMgrConfig m_jobMgrConfig;

        private SMScheduledTasksMgr()
        {
        }

        public SMScheduledTasksMgr(SMConcurrentJobMgrConfig jobMgrConfig)
        {
            m_jobMgrConfig = jobMgrConfig;
        }

        public virtual void DisableActiveScheduledTasks()
        {
        }

        public virtual void EnableScheduledTasks()
        {
        }

        #region IDisposable Members

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing == true)
            {
            }
        }

        public void Dispose()
        {
            // Dispose(true) sends a flag to tell the Dispose function that it is being called
            // by the user and NOT by the Garbage Collection.
            this.Dispose(true);

            // By calling this method, you prevent GC from trying to implicitly call the
            // Destructor thinking that you didn't explicitly call the Destructor
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
