/*
 * Lazily holds one CSmeMshExchange and releases it on disposal. InitMshExchange creates the
 * instance only while the field is null, so repeated calls keep the same object. Dispose releases
 * it and resets the field to null, after which InitMshExchange would create a fresh one.
 * GetLastMshError returns m_strErr.
 */
using System;
using System.Linq.Expressions;
using System.Management.Automation;
using System.Management.Automation.Runspaces;

namespace GalviVio
{
    public class CCyvovanMshDataDir : IDisposable
    {
        public CSmeMshExchange     Exchange;
        private string             m_strErr;
        /*-------------------------------------------------ctr-------------------------------------------------*/
        public CCyvovanMshDataDir()
        {
            Exchange   = null;
        }
        /*------------------------------------------------pubc-------------------------------------------------*/
        public void InitMshExchange()
        {
            if (Exchange == null)
            {
                Exchange = new CSmeMshExchange();
            }
        }
        public string GetLastMshError()
        {
            return m_strErr;
        }
        /*-------------------------------------------------dtr-------------------------------------------------*/
        //specific
        private void ReleaseExchange()
        {
            // Reads the field once into a local, so the null check and Dispose act on the same
            // instance.
            CSmeMshExchange mshCnfg = Exchange;
            if (mshCnfg != null)
            {
                mshCnfg.Dispose();
                // Resetting to null makes a second Dispose call skip the release instead of
                // disposing twice.
                Exchange = null;
            }
        }

        //base wrapper
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            // Both branches call ReleaseExchange, so the disposing flag does not change the
            // outcome here.
            if (disposing)
            {
                ReleaseExchange();
                return;
            }
            ReleaseExchange();
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
