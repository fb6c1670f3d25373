/*
 * Keeps one process-wide provider that hands out a remote PowerShell runspace pool connected to a
 * WSMan endpoint on the local machine. GetRunspaceObject creates that single instance under a
 * static lock. GetExchangeRunspace opens the pool on first use under a per-instance lock and
 * rebuilds it whenever its state is anything other than Opened. The connection info is built once
 * and cached in a static field, so every pool, rebuilt ones included, targets the same URI.
 */
using System;
using System.Net.NetworkInformation;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Security;
using System.Threading;

internal class SMERunspaceProvider : IDisposable
{
    private RunspacePool runspace = null;
    private PowerShell remoteps = null;
    private object LockRunspace = new object();
    private static SMERunspaceProvider ObjRunspaceprovider = null;
    private static object LockCreateObj = new object();
    private static WSManConnectionInfo connInfo = null;

    /// <summary>
    /// Closes the pool before disposing it, then clears the field so that the next
    /// GetExchangeRunspace builds a new pool.
    /// </summary>
    private void DisposeRunSpace()
    {
        RunspacePool run = this.runspace;
        if (run != null)
        {
            run.Close();
            IDisposable dr = this.runspace as IDisposable;
            if (dr != null)
            {
                dr.Dispose();
            }

            this.runspace = null;
        }
    }

    /// <summary>
    /// Builds the host name from the machine's host and domain names. With hostname srv1 and domain
    /// corp.example, the result is srv1.corp.example. A hostname that already contains the domain
    /// string is used unchanged.
    /// </summary>
    private static WSManConnectionInfo GetWSManConnectionInfo()
    {
        if (connInfo == null)
        {
            string domainName = null, hostname, domain;
            string uriString;


            IPGlobalProperties properties = IPGlobalProperties.GetIPGlobalProperties();
            domain = properties.DomainName;
            hostname = properties.HostName;

            if (!hostname.Contains(domain))
            {
                domainName = hostname + "." + domain;
            }
            else
            {
                domainName = hostname;
            }


            uriString = "http://" + domainName + "/powershell" + "?serializationLevel=Full";

            PSCredential cred = null;
            
            connInfo = new WSManConnectionInfo(new Uri(uriString), 
                                               "http://schemas.microsoft.com/powershell/Microsoft.Exchange",
                                               cred);
        }

        return connInfo;
    }

    /// <summary>
    /// Every caller receives the same instance, and the lock keeps two threads from each creating
    /// one on first use.
    /// </summary>
    public static SMERunspaceProvider GetRunspaceObject()
    {
        Monitor.Enter(LockCreateObj);

	    if (ObjRunspaceprovider == null)
	    {
		    ObjRunspaceprovider = new SMERunspaceProvider();
	    }

	    Monitor.Exit(LockCreateObj);
	    return ObjRunspaceprovider;
    }



    public RunspacePool GetExchangeRunspace(ref string StrMsg)
    {
        lock (LockRunspace)
        {
        if (null == runspace)
        {
            // A minimum and maximum of one give the pool a single runspace, so commands run on it
            // one at a time.
            runspace = RunspaceFactory.CreateRunspacePool(1,1, GetWSManConnectionInfo());

            runspace.Open();
            // StrMsg is written only when a pool is created, so a caller that gets an existing
            // pool keeps its earlier value.
            if (null != connInfo)
                StrMsg = "Connection created:" + connInfo.ConnectionUri;
        }
        
        
        // A pool that has broken or closed since it was opened is closed, disposed and replaced,
        // so a pool in that state is not handed back.
        if (runspace.RunspacePoolStateInfo.State != RunspacePoolState.Opened)
        {
            runspace.Close();

            IDisposable dr = this.runspace as IDisposable;
            if (dr != null)
            {
                dr.Dispose();
            }

            runspace = null;
            runspace = RunspaceFactory.CreateRunspacePool(1, 1, GetWSManConnectionInfo());

            runspace.Open();
            if (null != connInfo)
                StrMsg = "Connection created:" + connInfo.ConnectionUri;
        }

        return runspace;
        }
    }

    /// <summary>
    /// The pool is closed and disposed only on the true path, which is the path Dispose takes.
    /// </summary>
    protected virtual void Dispose(bool bDisposing)
    {
        if (bDisposing)
            DisposeRunSpace();
    }
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}
