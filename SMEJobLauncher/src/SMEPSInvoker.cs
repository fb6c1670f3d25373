/*
 * Runs one PowerShell command line inside a runspace loaded with a single snap-in, and reports
 * success by whether any errors came back. InitializeMonadRunSpace must run first: it creates the
 * configuration, adds the snap-in, opens the runspace and wraps it in the invoker that
 * InvokeMonadCmdlet uses. The runspace and invoker stay in fields until Dispose closes and
 * releases them.
 */
using System;
using System.IO;
using System.Management;
using System.Collections;
using System.Collections.ObjectModel;
using System.Management.Automation;
using System.Management.Automation.Runspaces;


namespace SMEJobLauncher
{
    class SMEPSInvoker
    {

        #region Private members

        private Boolean disposed = false;
        RunspaceConfiguration m_RunSpaceConfig;
        Runspace m_RunSpace;
        RunspaceInvoke m_RSInvoker;
        #endregion

        #region Constructor/Destructor

        public SMEPSInvoker()
        {
        }

        ~SMEPSInvoker()
        {
            Dispose();
        }

        #endregion

        public void Dispose()
        {
            Dispose(true);
        }

        #region Helper Methods

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated calls do nothing, and the runspace is closed before it is
            // disposed.
            if (!disposed)
            {
                if (disposing)
                {
                    if (m_RunSpace != null)
                    {
                        m_RunSpace.Close();
                        m_RunSpace.Dispose();
                        m_RunSpace = null;
                    }
                    if (m_RSInvoker != null)
                    {
                        m_RSInvoker.Dispose();
                        m_RSInvoker = null;
                    }
                }
                disposed = true;
            }
        }

        public bool InitializeMonadRunSpace(string strSnapIn)
        {
            try
            {
                // A second call keeps the existing runspace and returns true without adding the
                // new snap-in.
                if (m_RSInvoker == null)
                {
                    m_RunSpaceConfig = RunspaceConfiguration.Create();
                    PSSnapInException pssErrors;
                    m_RunSpaceConfig.AddPSSnapIn(strSnapIn, out pssErrors);
                    m_RunSpace = RunspaceFactory.CreateRunspace(m_RunSpaceConfig);
                    m_RunSpace.Open();
                    m_RSInvoker = new RunspaceInvoke(m_RunSpace);
                }
                return true;
            }
            catch (Exception)
            {
                // Any exception while creating the configuration, adding the snap-in or opening
                // the runspace returns false.
                return false;
            }
        }

        public bool InvokeMonadCmdlet(string strCmdlet, ref Collection<PSObject> results, ref string strErr)
        {
            IList invokeErrors;
            // Passing null means the command gets no pipeline input.
            results = m_RSInvoker.Invoke(strCmdlet, null, out invokeErrors);
            // Only the first error's text is handed back, and results keep whatever Invoke
            // returned.
            if ((invokeErrors != null) && (invokeErrors.Count != 0))
            {
                strErr = invokeErrors[0].ToString();
                return false;
            }
            return true;
        }

        #endregion

    }

}
