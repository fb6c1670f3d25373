/*
 * Holds an optional NotifyEventDelegate that passes messages to a client, each with a flag marking
 * whether it is meant only for debugging. Callers set the delegate through theNotifyDelegate and
 * send messages through NotifyClientEvent, and disposal clears it.
 */
using System;
using System.Management.Automation.Runspaces;
using System.Runtime.ExceptionServices;


namespace GalviVio
{
    public class CSmePshBase : IDisposable
    {
        // set to false for production
        public bool m_bDebugEnable = false;

        public CSmePshBase()
        {
        }


        private NotifyEventDelegate myDelegate2;


        private void ConfigureServicesError()
        {


            if (myDelegate2 != null)
            {
                myDelegate2 = null;
            }
        }

        /// <summary>
        /// Does nothing when no delegate is set, so messages sent before any client subscribes are
        /// dropped silently.
        /// </summary>
        public void NotifyClientEvent(string str, bool bDebugOnly)
        {
            if (myDelegate2 != null)
                this.myDelegate2(str, bDebugOnly);
        }

        public NotifyEventDelegate theNotifyDelegate
        {
            set
            {
                this.myDelegate2 = value;
            }
            get
            {
                return this.myDelegate2;
            }
        }

        private void DisposeConfigureServicesError()
        {
            if (myDelegate2 != null)
            {
                myDelegate2 = null;
            }
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool bDisposing)
        {
            // Both branches only drop the delegate reference.
            if (bDisposing)
            {

                if (myDelegate2 != null)
                {
                    myDelegate2 = null;
                }
            }
            else
            {
                if (myDelegate2 != null)
                {
                    myDelegate2 = null;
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
