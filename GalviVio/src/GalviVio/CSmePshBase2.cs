/*
 * Builds a CMonadInvoker together with a CSmePshBase and owns both through m_pInvoker.
 * InitCMonadInvoker copies m_ulExchVersion into the invoker, so that field must be set before the
 * call. Disposing this object disposes the invoker, which in turn disposes the CSmePshBase.
 */
using System;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Runtime.ExceptionServices;

namespace GalviVio
{
    public class CSmePshBase2 : IDisposable
    {
        public CMonadInvoker m_pInvoker;
        public uint m_ulExchVersion;

        public CSmePshBase2()
        {
            // The parameterless constructor also obtains the shared SMERunspaceProvider.
            m_pInvoker = new CMonadInvoker();
        
            // The CSmePshBase is handed to the invoker, whose disposal releases it.
            m_pInvoker.m_pPshBase = new CSmePshBase();
        }

        private void ReleaseInvoker()
        {
            DisposeCSmePshBase();
        }

        /// <summary>
        /// Copies the current value only, so a later change to m_ulExchVersion needs another call.
        /// </summary>
        public void InitCMonadInvoker()
        {

            if (this.m_pInvoker != null)
            {
                this.m_pInvoker.m_ulExchVersion = m_ulExchVersion;
            }
        }

        private void DisposeCSmePshBase()
        {

            if (this.m_pInvoker != null)
            {
                this.m_pInvoker.Dispose();
                this.m_pInvoker = null;
            }
        }
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool bDisposing)
        {

            // Both branches dispose the invoker once and null the field, so repeated Dispose calls
            // do nothing.
            if (bDisposing)
            {

                if (this.m_pInvoker != null)
                {
                    this.m_pInvoker.Dispose();
                    this.m_pInvoker = null;
                }
            }
            else
            {
                if (this.m_pInvoker != null)
                {
                    this.m_pInvoker.Dispose();
                    this.m_pInvoker = null;
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
