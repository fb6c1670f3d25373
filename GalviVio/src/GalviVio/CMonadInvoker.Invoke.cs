using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Management.Automation;
using System.Management.Automation.Runspaces;

namespace GalviVio
{
    public partial class CMonadInvoker
    {
        /// <summary>
        /// Runs the command line in the local runspace (built on first use with the mail server's
        /// snap-in). Returns true when no error came back; otherwise strErr holds the first error's
        /// text and m_errorStatements every error. results is never left null. A non-zero nNotify
        /// also reports the command line and its failure to the client as debug notes.
        /// </summary>
        public bool InvokeMonadCmdlet(string strCmdlets, ref Collection<PSObject> results, ref string strErr, int nNotify)
        {
            this.m_errorStatements = new Collection<ErrorRecord>();
            if (nNotify != 0)
                NotifyDebug("Invoking: " + strCmdlets);
            try
            {
                InitializeMonadRunSpace();

                IList invokeErrors;
                results = this.m_invoker.Invoke(strCmdlets, null, out invokeErrors);
                if ((invokeErrors == null) || (invokeErrors.Count == 0))
                    return true;

                foreach (object error in invokeErrors)
                {
                    PSObject psError = error as PSObject;
                    ErrorRecord record = (psError != null ? psError.BaseObject : error) as ErrorRecord;
                    if (record != null)
                        this.m_errorStatements.Add(record);
                }
                strErr = invokeErrors[0].ToString();
            }
            catch (Exception ex)
            {
                strErr = ex.Message;
            }

            if (results == null)
                results = new Collection<PSObject>();
            if (nNotify != 0)
                NotifyDebug("Failed: " + strErr);
            return false;
        }

        private void NotifyDebug(string strMsg)
        {
            if (m_pPshBase != null)
                m_pPshBase.NotifyClientEvent(strMsg, true);
        }
    }
}
