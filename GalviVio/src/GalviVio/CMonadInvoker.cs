/*
 * Runs PowerShell cmdlet text through an in-process runspace and returns the resulting objects or
 * a single string taken from them. InitializeMonadRunSpace builds the runspace and its
 * RunspaceInvoke once. The Get helpers call the four-argument InvokeMonadCmdlet overload with 0 as
 * its last argument and read a string from the first output object. The parameterless constructor
 * also fetches the process-wide SMERunspaceProvider. Disposal releases the invoker together with
 * the CSmePshBase attached through m_pPshBase.
 */
using System;
using System.Collections.ObjectModel;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Security.Principal;

namespace GalviVio
{
    public partial class CMonadInvoker : IDisposable
    {

        /// <summary>
        /// This object becomes owned once it is assigned: DisposeCMonadInvoker disposes it and sets
        /// the field to null, so a caller that keeps its own reference ends up holding a disposed
        /// object.
        /// </summary>
        public CSmePshBase m_pPshBase;
        public uint m_ulExchVersion;
        public String m_ServerName;
        private SMERunspaceProvider ObjRunspace;

        private RunspaceConfiguration m_rc;
        private Runspace m_rs;
        private Runspace _outputRunspace;
        private RunspaceInvoke m_invoker;
        private WSManConnectionInfo m_conInfo;
        private Collection<ErrorRecord> m_errorStatements;

        /// <summary>
        /// Only the version is recorded here. Unlike the parameterless constructor, this one
        /// fetches no SMERunspaceProvider.
        /// </summary>
        public CMonadInvoker(uint ulExchVersion)
        {
            this.m_ulExchVersion = ulExchVersion;
            this.m_rc = null;
            this.m_rs = null;
            this.m_invoker = null;
            this.m_conInfo = null;
            this.m_ServerName = null;
        }

        public CMonadInvoker()
        {
            this.m_rc = null;
            this.m_rs = null;
            this.m_invoker = null;
            this.m_conInfo = null;
            this.m_ServerName = null;
            ObjRunspace = SMERunspaceProvider.GetRunspaceObject();
        }

        private void DisposeRunspace()
        {
            DisposeCMonadInvoker();
        }

        public bool InitializeMonadRunSpace()
        {
            // Once m_invoker exists, the existing runspace is reused and true is returned without
            // touching it.
            if (this.m_invoker == null)
            {
                this.m_rc = System.Management.Automation.Runspaces.RunspaceConfiguration.Create();

                PSSnapInException warning = null;

                // The snap-in is added to the configuration before the runspace is created,
                // because the runspace takes its command set from m_rc at creation time.
                this.m_rc.AddPSSnapIn("Microsoft.Exchange.Management.PowerShell.E2010", out warning);


                this.m_rs = RunspaceFactory.CreateRunspace(this.m_rc);
                this.m_rs.Open();
                // The RunspaceInvoke wraps the opened runspace, and it is the object the null
                // check above tests for.
                this.m_invoker = new RunspaceInvoke(this.m_rs);
            }

            return true;
        }

        public bool InvokeMonadCmdlet(string strCmdlets, ref Collection<PSObject> results, ref string strErr)
        {
            // invoke command
            return (InvokeMonadCmdlet(strCmdlets, ref results, ref strErr, 0));
        }

        /// <summary>
        /// Returns true with strResult set to the named member of the first output object, stopping
        /// after that object. Returns false and leaves strResult unchanged when the command
        /// produces no objects.
        /// </summary>
        public bool GetMonadCmdletResult0(string strCmdlets, string strMember, ref string strResult, ref string strErr)
        {
            Collection<PSObject> results = null;

            InvokeMonadCmdlet(strCmdlets, ref results, ref strErr, 0);

            foreach (PSObject result in results)
            {
                strResult = (result.Members[strMember].Value).ToString();
                return true;
            }

            return false;
        }

        public bool GetMonadCmdletSysStringResult(string strCmdlets, ref string  strResult)
        {
            string strErr = null;
            Collection<PSObject> results = null;
           

            // The error text placed in strErr is not passed back to the caller. The method returns
            // true whether or not any output arrived, and strResult keeps its earlier value when
            // the results are null or empty.
            InvokeMonadCmdlet(strCmdlets, ref results, ref strErr, 0);


            if (results != null && results.Count > 0)
            {
                strResult = results[0].ToString();
            }

            return true;
        }

      

        /// <summary>
        /// Releases the RunspaceInvoke first and then the attached CSmePshBase, nulling each so
        /// that a second call does nothing. The connection info reference is only cleared.
        /// </summary>
        private void DisposeCMonadInvoker()
        {

            if (this.m_invoker != null)
            {
                this.m_invoker.Dispose();
                this.m_invoker = null;
            }

            if (m_pPshBase != null)
            {
                m_pPshBase.Dispose();
                m_pPshBase = null;
            }

            if (this.m_conInfo != null)
            {
                this.m_conInfo = null;
            }
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool bDisposing)
        {

            // Both values of bDisposing run the same release steps.
            if (bDisposing)
            {
                DisposeCMonadInvoker();
            }
            else
            {
                DisposeCMonadInvoker();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
