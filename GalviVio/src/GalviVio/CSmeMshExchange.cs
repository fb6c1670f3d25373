/*
 * Wraps server administration cmdlets for storage groups, mailbox and public folder databases,
 * database copies and availability groups behind a stateful cursor API. Each command is built as a
 * double-quoted PowerShell string and run through the inherited m_pInvoker.InvokeMonadCmdlet.
 * GetCurrentExchangeServer must run first: it caches the server object, the configured domain
 * controller and the list in m_pSGs. GetCurrentSG or GetNextSG then narrow that list to one entry
 * in m_pSG and its databases in m_pDbs, and GetCurrentDb or GetNextDb narrow further to m_pDb.
 * Most other methods read those selections and the cached distinguished names, so out of order
 * they mostly return false or null. The inherited m_ulExchVersion value decides which cmdlet
 * family each method emits.
 */
using System;
using System.Management.Automation; // For PowerShell
using System.Management.Automation.Runspaces; // For PowerShell
using System.Text; // For StringBuilder
using System.Collections; // For ArrayList, IList
using System.Collections.ObjectModel; // For Collection<T>
using System.Collections.Generic; // For Dictionary<TKey, TValue>
using System.Diagnostics; // For Debug
using System.IO; // Stream Classes
using System.Net; // For Dns

namespace GalviVio
{
    /// <summary>
    /// Derives from CSmePshBase2, from which it uses m_pInvoker, m_ulExchVersion and
    /// InitCMonadInvoker; values spliced into command strings pass through EscapePs, and
    /// invocations receive m_strErr by reference so GetLastMshError can return it.
    /// </summary>
    public class CSmeMshExchange : CSmePshBase2
    {
        // Data Members.

        const uint EXCHANGEVERSION_2007 = 800;
        const uint EXCHANGEVERSION_2010 = 1400;

        /// <summary>
        /// Cached at most once per instance by GetCurrentExchangeServer; later calls skip the
        /// lookup while it is non-null, and cleanup sets it back to null.
        /// </summary>
        PSObject m_pServer; // The "Get-ExchangeServer" object.
        /// <summary>
        /// For EXCHANGEVERSION_2007 this holds storage groups; for higher version values
        /// GetCurrentExchangeServer fills it with mailbox and public folder database objects
        /// instead, so the "SG" methods then operate on databases.
        /// </summary>
        Collection<PSObject> m_pSGs; // The Collection of Storage Group objects.
        /// <summary>
        /// Set by GetCurrentSG or GetNextSG and cleared at the start of each; most storage-group
        /// and copy methods return false or null while it is null.
        /// </summary>
        PSObject m_pSG; // The current Storage Group object.
        /// <summary>
        /// For EXCHANGEVERSION_2007 the databases queried for m_pSG; otherwise a one-element
        /// collection holding m_pSG itself.
        /// </summary>
        Collection<PSObject> m_pDbs; // The Collection of Database objects.
        PSObject m_pDb; // The current Database object.
        /// <summary>
        /// Passed by reference to every InvokeMonadCmdlet call in this class except the
        /// per-database loop in MountAllDatabases, which copies its local message in only on
        /// failure; returned by GetLastMshError.
        /// </summary>
        string m_strErr;
        /// <summary>
        /// Distinguished names of the current selection, used as -Identity for commands acting on
        /// it. GetCurrentSG and GetNextSG set the first, GetCurrentDb and GetNextDb the second, and
        /// neither is cleared when the selection is.
        /// </summary>
        string m_strSGDistinguishedName;
        string m_strDbDistinguishedName;
        /// <summary>
        /// Appended as -DomainController to most commands whenever non-empty. Set from the server
        /// object in GetCurrentExchangeServer and overwritten by SetDbOverrideByRestore;
        /// GetCurrentDomainControllerOrGlobalCatalog only yields a controller while this is
        /// non-empty.
        /// </summary>
        string m_strCurrentConfigDomainController;
        /// <summary>
        /// Name of the selected entry, used to build copy identities of the form "name\server" and
        /// the later-version copy-status identity.
        /// </summary>
        string m_strDbName;
        /// <summary>
        /// Server part of those copy identities: the name passed to GetCurrentExchangeServer, or
        /// the local host name once its availability-group fallback runs.
        /// </summary>
        string m_strServer;
        /// <summary>
        /// True after GetCurrentExchangeServer fell back to the local host name; it switches the
        /// list loading and GetClusterMailServer to availability-group cmdlets. Each
        /// GetCurrentExchangeServer call first resets it to false, and the fallback only runs while
        /// m_pServer is null.
        /// </summary>
        public bool m_bDAG;

        /// <summary>
        /// Starts with nothing selected and every string empty, so the checks against "" elsewhere
        /// omit optional parameters until values are loaded.
        /// </summary>
        public CSmeMshExchange()
        {
            // Set only after every field is assigned; if an assignment threw first, the finally
            // block would release base resources before the exception leaves the constructor.
            bool bInitialized = false;
            try
            {

                m_pServer = null;
                m_pSGs = null;
                m_pSG = null;
                m_pDbs = null;
                m_pDb = null;
                m_strErr = "";
                m_strDbName = "";
                m_strServer = "";
                m_bDAG = false;
                m_strSGDistinguishedName = "";
                m_strDbDistinguishedName = "";
                m_strCurrentConfigDomainController = "";
                bInitialized = true;
            }
            finally
            {
                if (!bInitialized)
                    base.Dispose(true);
            }

        }



        // Methods.
        void cleanup_Client_Managed()
        {
            // Managed cleanup delegates to the unmanaged cleanup, so both Dispose branches release
            // the same cached objects.
            cleanup_Client_Unmanaged();
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool A_0)
        {
            // Both branches run the local cleanup and then, in a finally block, pass the same flag
            // to base.Dispose, so the base class is released even when the cleanup throws.
            if (A_0)
            {
                try
                {
                    cleanup_Client_Managed();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    cleanup_Client_Unmanaged();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }

        // Escapes a value for use inside a double-quoted shell string.
        static string EscapePs(string strValue)
        {
            // Null and empty values are returned as they are; concatenating null into a command
            // leaves nothing between the quotes.
            if (string.IsNullOrEmpty(strValue))
                return strValue;

            // Backtick is PowerShell's escape character, so it is doubled first; doing it later
            // would double the backticks just added and turn `" into ``", which ends the string.
            // PowerShell also treats the typographic quotes U+201C to U+201E as double quotes, so
            // they are escaped too, and $ is escaped to stop variable expansion. Example: a"b$c
            // becomes a`"b`$c.
            return strValue.Replace("`", "``")
                .Replace("\"", "`\"")
                .Replace("\u201C", "`\u201C")
                .Replace("\u201D", "`\u201D")
                .Replace("\u201E", "`\u201E")
                .Replace("$", "`$");
        }


        /// <summary>
        /// Loads, at most once each, the server object and the list in m_pSGs that later selection
        /// methods walk. Returns the result of the list query when it runs, or true when the list
        /// was already loaded. Failing to find the server does not stop the list query, which then
        /// runs with whatever domain controller is known.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool GetCurrentExchangeServer(string strServer)
        {
            Collection<PSObject> exchangeserver = null;
            Collection<PSObject> exchangeserverhub = null;
            Collection<PSObject> exchangeserverdag = null;
            Collection<PSObject> psobj = null;

            // Called before any invocation here; MountRSGDatabase and DeleteRSG call this method
            // when m_pInvoker or m_pSGs is null.
            InitCMonadInvoker();

            // Reset on every call, including calls that skip the cached server lookup below, so a
            // second call leaves m_bDAG false even when the first set it true.
            m_bDAG = false;
            m_strServer = strServer;

            // Only do it once for better performance.
            if (null == m_pServer)
            {

                // Only the first result is kept; its CurrentConfigDomainController, when present,
                // becomes the -DomainController value for later commands.
                string psCommand = "get-exchangeserver -status -identity \"" + EscapePs(strServer) + "\"";
                if (m_pInvoker.InvokeMonadCmdlet(psCommand, ref exchangeserver, ref m_strErr))
                {
                    if (exchangeserver != null && exchangeserver.Count > 0)
                    {
                        m_pServer = exchangeserver[0];
                        PSPropertyInfo propInfo = exchangeserver[0].Properties["CurrentConfigDomainController"];
                        if (propInfo != null)
                        {
                            m_strCurrentConfigDomainController = propInfo.Value.ToString();
                        }
                    }
                    else if (m_ulExchVersion > EXCHANGEVERSION_2007)
                    {
                        //Exchange Server 2010 Support.

                        m_bDAG = true;

                        // When the named server returns no object and the version value is above
                        // EXCHANGEVERSION_2007, the lookup is retried with this machine's own host
                        // name and availability-group mode is set. m_strServer follows the host
                        // name, so copy identities built later use it.
                        string hostName = Dns.GetHostName();
                        m_strServer = hostName;
                        // This code gets executed on the local machine which could be Web or Application server. Not the actual Exchange Server.
                        string sCurrentCommand = "get-exchangeserver -status -identity \"" + EscapePs(hostName) + "\"";

                        // The nested if has no braces: the result check only runs when the cmdlet
                        // reports success; otherwise m_pServer stays null and the next call
                        // repeats the whole lookup.
                        if (m_pInvoker.InvokeMonadCmdlet(sCurrentCommand, ref exchangeserverdag, ref m_strErr))
                        if (exchangeserverdag != null && exchangeserverdag.Count > 0)
                        {
                            PSObject objtmp = exchangeserverdag[0];
                            m_pServer = objtmp;
                            PSPropertyInfo propInfo = objtmp.Properties["CurrentConfigDomainController"];
                            if (propInfo != null)
                            {
                                m_strCurrentConfigDomainController = propInfo.Value.ToString();
                            }
                        }
                    }
                }
                else
                {
                    //Exchange Server 2010 Support.
                    if (m_ulExchVersion > EXCHANGEVERSION_2007)
                    {

                        // Same fallback as above, taken when the lookup by the given name fails
                        // outright rather than returning nothing; for EXCHANGEVERSION_2007 neither
                        // fallback runs and m_pServer stays null.
                        m_bDAG = true;
                        string hostName = Dns.GetHostName();
                        m_strServer = hostName;
                        // This code gets executed on the local machine which could be Web or Application server. Not the actual Exchange Server.
                        string sCurrentCommand = "get-exchangeserver -status -identity \"" + EscapePs(hostName) + "\"";

                        if (m_pInvoker.InvokeMonadCmdlet(sCurrentCommand, ref exchangeserverhub, ref m_strErr))
                        if (exchangeserverhub != null && exchangeserverhub.Count > 0)
                        {
                            PSObject objtmp = exchangeserverhub[0];
                            m_pServer = objtmp;
                            PSPropertyInfo propInfo = objtmp.Properties["CurrentConfigDomainController"];
                            if (propInfo != null)
                            {
                                m_strCurrentConfigDomainController = propInfo.Value.ToString();
                            }
                        }
                        
                    }
                    
                }
            }

            // Runs only while m_pSGs is null. The availability-group branch assigns an empty
            // collection before querying, so after that branch the list is not retried even if its
            // queries fail.
            if (null == m_pSGs) // Get "Get-StorageGroup" object.
            {
                string psCommand;
                psCommand = "Get-StorageGroup -Server \"" + EscapePs(strServer) + "\"";

                // The default Get-StorageGroup command is kept only for EXCHANGEVERSION_2007 and
                // below; higher version values replace it.
                if (m_ulExchVersion > EXCHANGEVERSION_2007)
                {
                
                    // Without an availability group, both database kinds for the named server come
                    // from one command line whose two cmdlets are separated by " ; ", so their
                    // outputs land together in m_pSGs, e.g. get-mailboxdatabase -Server "S"
                    // -DomainController "D" ; get-publicfolderdatabase -Server "S"
                    // -DomainController "D".
                    if (false == m_bDAG)
                    {
                        // Exchange 2010, no DAG.
                        psCommand = "get-mailboxdatabase -Server \"" + EscapePs(strServer) + "\"";
                        if (m_strCurrentConfigDomainController != "")
                        {
                            psCommand += " -DomainController \"" + EscapePs(m_strCurrentConfigDomainController) + "\"";
                        }

                        psCommand += " ; " + "get-publicfolderdatabase -Server \"" + EscapePs(strServer) + "\"";
                        if (m_strCurrentConfigDomainController != "")
                        {
                            psCommand += " -DomainController \"" + EscapePs(m_strCurrentConfigDomainController) + "\"";
                        }
                        return m_pInvoker.InvokeMonadCmdlet(psCommand, ref m_pSGs, ref m_strErr);
                        
                    }
                    else
                    {

                        // Created up front so the filtered matches can be added one at a time.
                        m_pSGs = new Collection<PSObject>();

                        //Do not use server name. Get the DAG name from server and search for the DAG-> SG -> DBs + PublicDBs
                        string psCommand2 = "Get-DatabaseAvailabilityGroup -Identity \"" + EscapePs(strServer) + "\"";

                        // The availability group is looked up by the name passed in, not the host
                        // name stored in m_strServer. A null result returns false while m_pSGs
                        // stays the empty collection; only the first group's Name is used.
                        if (m_pInvoker.InvokeMonadCmdlet(psCommand2, ref psobj, ref m_strErr))
                        {
                            if (psobj == null)
                                return false;

                            //It should be only one DAG associated to a server.
                            string strExchDAG = psobj[0].Properties["Name"].Value.ToString();

                            // All mailbox and public folder databases are fetched without a server
                            // filter and kept when MasterServerOrAvailabilityGroup matches the
                            // group name ignoring case, e.g. "dag1" matches "DAG1"; each kept name
                            // is reported through NotifyClientEvent.
                            if (m_pInvoker.InvokeMonadCmdlet("Get-MailboxDatabase;get-publicfolderdatabase", ref psobj, ref m_strErr))
                            {
                                for (int i = 0; i < psobj.Count; i++)
                                {
                                    PSObject obj = psobj[i];


                                    if (obj.Properties["MasterServerOrAvailabilityGroup"].Value != null)
                                    {
                                        if (obj.Properties["MasterServerOrAvailabilityGroup"].Value.ToString().ToUpper() == strExchDAG.ToUpper())
                                        {
                                            m_pSGs.Add(obj);
                                            m_pInvoker.m_pPshBase.NotifyClientEvent(obj.Properties["Name"].Value.ToString(), true);
                                        }
                                    }
                                }

                            }
                        }

                        // Returns true whether or not the two queries succeeded, as long as the
                        // group query did not come back null.
                        return true;
                    }
                }
                else
                {
                
                    // For EXCHANGEVERSION_2007 and below the Get-StorageGroup command gets the
                    // known domain controller, if any.
                    if (m_strCurrentConfigDomainController != "")
                    {
                        psCommand += " -DomainController \"" + EscapePs(m_strCurrentConfigDomainController) + "\"";
                    }

                   
                    return m_pInvoker.InvokeMonadCmdlet(psCommand, ref m_pSGs, ref m_strErr);

                }
            }
            // Reached only when m_pSGs was already loaded; no query runs.
            return true;
        }


        /// <summary>
        /// Selects the entry of m_pSGs whose Name equals strSG exactly, with case, and loads its
        /// databases. The selection is cleared first, so a miss returns false with m_pSG and m_pDbs
        /// null.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool GetCurrentSG(string strSG)
        {
            PSObject obj;

            if (null == m_pSGs)
                return false;

            m_pSG = null;
            m_pDbs = null;

            foreach (PSObject copyobj in m_pSGs)
            {
                obj = copyobj;
                if (obj.Members["Name"].Value.ToString() == strSG)
                {
                    m_pSG = copyobj;
                    // Both the distinguished name and strSG are kept for later commands: the first
                    // as -Identity of storage-group cmdlets, the second as the name part of copy
                    // identities.
                    string strDistName = obj.Properties["DistinguishedName"].Value.ToString();
                    m_strSGDistinguishedName = strDistName;

                    m_strDbName = strSG;

                    //Do not get SG for 2010....
                    if (m_ulExchVersion == EXCHANGEVERSION_2007)
                    {

                        // Only EXCHANGEVERSION_2007 queries databases per storage group, again as
                        // a mailbox and a public folder cmdlet joined by " ; ". A failed query
                        // leaves m_pDbs null and returns false even though m_pSG stays set.
                        string strStorageGrpOption = " -Storagegroup \"" + EscapePs(strDistName) + "\"";
                        string psCommand = "get-mailboxdatabase" + strStorageGrpOption;
                        if (m_strCurrentConfigDomainController != "")
                        {
                            psCommand += " -DomainController \"" + EscapePs(m_strCurrentConfigDomainController) + "\"";
                        }
                        psCommand += " ; " + "get-publicfolderdatabase" + strStorageGrpOption;
                        if (m_strCurrentConfigDomainController != "")
                        {
                            psCommand += " -DomainController \"" + EscapePs(m_strCurrentConfigDomainController) + "\"";
                        }

                        if (m_pInvoker.InvokeMonadCmdlet(psCommand, ref m_pDbs, ref m_strErr))
                        {
                            return true;
                        }
                        else
                        {
                            m_pDbs = null;
                            return false;
                        }
                    }
                    else
                    {
                        // For other version values the entry already is a database, so m_pDbs
                        // becomes a one-element collection holding it; m_pDbs was set to null
                        // above, so this always takes the new-collection branch.
                        if (m_pDbs != null)
                        {
                            m_pDbs.Clear();
                        }
                        else
                        {
                            m_pDbs = new Collection<PSObject>();
                        }
                        m_pDbs.Add(obj);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Writes through a raw pointer, so the caller must pass valid memory; the cast requires
        /// CircularLoggingEnabled to hold a boxed bool and throws otherwise.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        unsafe public bool GetSgCircularLogging(bool* bEnable)
        {
            if (null == m_pSG)
                return false;

            *bEnable = (bool)m_pSG.Properties["CircularLoggingEnabled"].Value;

            return true;
        }

        /// <summary>
        /// Builds e.g. set-storagegroup -Identity "&lt;DN&gt;" -CircularLoggingEnabled:$true,
        /// binding the switch value with the colon form. For EXCHANGEVERSION_2010 and above the
        /// entry is a database, so Set-MailboxDatabase is sent with the same distinguished name.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool PutSgCircularLogging([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bEnable)
        {
            Collection<PSObject> psobj = null;
            string strValue;
            string strCommand;
            string strCommandOption;
            strCommand = "set-storagegroup";
            
            if (null == m_pSG)
                return false;
            
            // Exchange Server 2010 
            if (m_ulExchVersion >= EXCHANGEVERSION_2010)
            {
                strCommand = "Set-MailboxDatabase";
            }

            strCommandOption = " -Identity " + "\"" + EscapePs(m_strSGDistinguishedName) + "\"" + " -CircularLoggingEnabled";
            // $false and $true are meant as PowerShell variables, so they are appended raw rather
            // than through EscapePs.
            strValue = ":$false";

            if (bEnable)
            {
                strValue = ":$true";
            }

            return m_pInvoker.InvokeMonadCmdlet(strCommand + strCommandOption + strValue, ref psobj, ref m_strErr);
        }

        /// <summary>
        /// Searches m_pDbs of the current selection by exact Name and records the match and its
        /// distinguished name for the mount, move and status commands. m_pDb is cleared only when
        /// m_pDbs exists, so with no database list an earlier m_pDb survives a failed call.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool GetCurrentDb(string strDb)
        {
            PSObject obj;
            if (null != m_pSG)
            {
                if (m_pDbs != null)
                {
                    m_pDb = null;
                    foreach (PSObject copyobj in m_pDbs)
                    {
                        obj = copyobj;
                        if (obj.Members["Name"].Value.ToString() == strDb)
                        {
                            m_pDb = copyobj;
                            // Just in case we cannot resolve the distinguished name from the Identity property in the callable cmdlet
                            
                            string strDistName = obj.Properties["DistinguishedName"].Value.ToString();
                            m_strDbDistinguishedName = strDistName;
                            
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Requires a selected database with a known distinguished name. Sends e.g. Mount-Database
        /// -Identity "&lt;DN&gt;" -confirm:$false -DomainController "&lt;GC&gt;" -Force; -Force is
        /// added only when mounting, and Dismount-Database gets the same identity and controller
        /// options.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool MountDismountDb([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bMount, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bForce)
        {
            string strCommand;
            string strCommandOption;
            string strDC;
            Collection<PSObject> psobj = null;
            if (null != m_pDb && null != m_pInvoker && m_strDbDistinguishedName != "")
            {
                {
                    strCommand = "Mount-Database";
                    strCommandOption = " -Identity \"" + EscapePs(m_strDbDistinguishedName) + "\" -confirm:$false";

                    // The controller comes from the forest global catalog lookup rather than
                    // m_strCurrentConfigDomainController directly; it is empty, and the option
                    // omitted, while no configured controller is known.
                    strDC = GetCurrentDomainControllerOrGlobalCatalog();
                    if (strDC != "")
                    {
                        strCommandOption += " -DomainController \"" + EscapePs(strDC) + "\"";
                    }
                }
                if (bMount == false)
                {
                    strCommand = "Dismount-Database";
                }
                else
                {
                    if (bForce)
                        strCommandOption += " -Force";
                }
                return m_pInvoker.InvokeMonadCmdlet(strCommand + strCommandOption, ref psobj, ref m_strErr, 1);
            }
            return false;
        }

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool MigrateDbFile(string strNewPath, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bConfigOnly, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bLCR)
        {
            string strCommandOption;
            Collection<PSObject> psobj = null;
            if (null != m_pDb && null != m_pInvoker && m_strDbDistinguishedName != "")
            {
                // strCopyOption supplies the closing quote of the identity and the opening quote
                // of the path, so the result reads e.g. Move-DatabasePath -Identity "<DN>"
                // -EDBFilePath "<path>" -force:$true -confirm:$false; with bLCR the path goes to
                // -CopyEDBFilePath instead.
                string strCopyOption = "\" -EDBFilePath \"";
              
                if (bLCR)
                    strCopyOption = "\" -CopyEDBFilePath \"";

                strCommandOption = "Move-DatabasePath -Identity \"" + EscapePs(m_strDbDistinguishedName) + strCopyOption + EscapePs(strNewPath) + "\" -force:$true -confirm:$false";
                // bConfigOnly appends -ConfigurationOnly:$true after the fixed switches; the
                // domain controller here is m_strCurrentConfigDomainController itself, unlike the
                // mount commands.
                if (bConfigOnly)
                {
                    strCommandOption += " -ConfigurationOnly:$true";
                }


                if (m_strCurrentConfigDomainController != "")
                {
                    strCommandOption += " -DomainController \"" + EscapePs(m_strCurrentConfigDomainController) + "\"";
                }
                return m_pInvoker.InvokeMonadCmdlet(strCommandOption, ref psobj, ref m_strErr, 1);
            }
            return false;
        }
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool MigrateLogFile(string strNewLog, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bConfigOnly, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bLCR)
        {
            string strCommandOption;
            Collection<PSObject> psobj = null;
            // Works on the selected storage-group entry rather than a database, using
            // m_strSGDistinguishedName as identity; bLCR switches -LogFolderPath to
            // -CopyLogFolderPath.
            if (null != m_pSG && null != m_pInvoker && m_strSGDistinguishedName != "")
            {
                string strCopyOption = "\" -LogFolderPath \"";

                if (bLCR)
                    strCopyOption = "\" -CopyLogFolderPath \"";

                strCommandOption = "Move-StorageGroupPath -Identity \"" + EscapePs(m_strSGDistinguishedName) + strCopyOption + EscapePs(strNewLog) + "\" -force:$true -confirm:$false";

                // Exchange 2010

                if (m_ulExchVersion >= EXCHANGEVERSION_2010)
                {
                    // For EXCHANGEVERSION_2010 and above the same identity and path option go to
                    // Move-DatabasePath, since m_pSG is then a database object; bLCR still picks
                    // -CopyLogFolderPath.
                    strCommandOption = "Move-DatabasePath -Identity \"" + EscapePs(m_strSGDistinguishedName) + strCopyOption + EscapePs(strNewLog) + "\" -force:$true -confirm:$false";
                }
                

                if (bConfigOnly)
                {
                    strCommandOption += " -ConfigurationOnly:$true";
                }

                if (m_strCurrentConfigDomainController != "")
                {
                    strCommandOption += " -DomainController \"" + EscapePs(m_strCurrentConfigDomainController) + "\"";
                }

                return m_pInvoker.InvokeMonadCmdlet(strCommandOption, ref psobj, ref m_strErr, 1);
            }
            return false;
        }

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool MigrateSystemFile(string strNewSystem, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bConfigOnly, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bLCR)
        {
            string strCommandOption;
            Collection<PSObject> psobj = null;
            // Same shape as MigrateLogFile with the system folder options, but it has no version
            // switch and always emits Move-StorageGroupPath.
            if (null != m_pSG && null != m_pInvoker && m_strSGDistinguishedName != "")
            {
                string strCopyOption = "\" -SystemFolderPath \"";

                if (bLCR)
                    strCopyOption = "\" -CopySystemFolderPath \"";

                strCommandOption = "Move-StorageGroupPath -Identity \"" + EscapePs(m_strSGDistinguishedName) + strCopyOption + EscapePs(strNewSystem) + "\" -force:$true -confirm:$false";
               
                if (bConfigOnly)
                {
                    strCommandOption += " -ConfigurationOnly:$true";
                }
               
                if (m_strCurrentConfigDomainController != "")
                {
                    strCommandOption += " -DomainController \"" + EscapePs(m_strCurrentConfigDomainController) + "\"";
                }
               
                return m_pInvoker.InvokeMonadCmdlet(strCommandOption, ref psobj, ref m_strErr, 1);
            }
            return false;
        }

        /// <summary>
        /// Mounts every entry of m_pDbs by its own distinguished name and keeps going after a
        /// failure. Returns false if nothing is selected, true for an empty list, and otherwise
        /// false if any mount failed.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool MountAllDatabases()
        {
            if (null != m_pSG)
            {
                if (m_pDbs != null)
                {
                    bool rtnval = true;
                    Collection<PSObject> out1 = null;
                    // Each mount writes to this local message instead of m_strErr, so m_strErr
                    // ends up holding the text of the last failed mount and is untouched when all
                    // succeed.
                    string msg = null;
                    foreach (PSObject copyobj in m_pDbs)
                    {

                        String strCommandOption2;
                        String strCommandOption;
                        String strDomainContName = "";

                        string strCommand = "Mount-Database";
                        strCommandOption2 = " -Identity \"" + EscapePs(copyobj.Properties["DistinguishedName"].Value.ToString()) + "\" -confirm:$false";

                        //Domain Controller Support
                        strDomainContName = GetCurrentDomainControllerOrGlobalCatalog();
                        // GetCurrentDomainControllerOrGlobalCatalog is called once per database,
                        // and each call queries the forest again.
                        if (strDomainContName != "")
                        {
                            strCommandOption2 += " -DomainController \"" + EscapePs(strDomainContName) + "\"";
                        }

                        strCommandOption = strCommand + strCommandOption2;
                        if (!m_pInvoker.InvokeMonadCmdlet(strCommandOption, ref out1, ref msg, 1))
                        {
                            rtnval = false;
                            // Two events are reported per failure: a fixed text and then the
                            // invoker's message.
                            m_pInvoker.m_pPshBase.NotifyClientEvent("Failed to mount the database.", false);
                            m_pInvoker.m_pPshBase.NotifyClientEvent(msg, false);
                            m_strErr = msg;
                        }
                    }
                    return rtnval;
                }
            }
            return false;
        }

        

        /// <summary>
        /// Reports the size of m_pDbs: for EXCHANGEVERSION_2007 the databases in the group,
        /// otherwise 1 for the selected database itself. Returns false, leaving nCount as passed
        /// in, when nothing is selected.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool GetDbCount(ref int nCount)
        {
            if (null != m_pSG)
            {
                if (m_pDbs != null)
                {
                    nCount = m_pDbs.Count;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Together with GetNextSG this forms an index loop: read the count, then select entries 0
        /// to count-1. Returns false, with nCount unchanged, until the list is loaded.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool GetSGCount(ref int nCount)
        {
            if (null == m_pSGs)
                return false;

            nCount = m_pSGs.Count;

            return true;
        }

        /// <summary>
        /// Index-based counterpart of GetCurrentSG: selects m_pSGs[nIndex], records its name and
        /// distinguished name, and fills m_pDbs the same way. Returns the entry's name, or null
        /// when the list is null or nIndex is at or past the end, in which case the selection stays
        /// cleared.
        /// </summary>
        public string GetNextSG(int nIndex)
        {
            Collection<PSObject> Dblist = null;
            string psCommand;
            string strStorageGrpOption;
            if (m_pSGs == null)
                return null;
            m_pSG = null;
            m_pDbs = null;
            if (nIndex < m_pSGs.Count)
            {
                PSObject obj = m_pSGs[nIndex];
                m_pSG = obj;
                string strDistName = obj.Properties["DistinguishedName"].Value.ToString();
                m_strSGDistinguishedName = strDistName;

                m_strDbName = m_pSG.Properties["Name"].Value.ToString();
                
                if(m_ulExchVersion == EXCHANGEVERSION_2007)
                {
                    strStorageGrpOption = " -Storagegroup \"" + EscapePs(strDistName) + "\"";
                
                    psCommand = "get-mailboxdatabase" + strStorageGrpOption;
                    if (m_strCurrentConfigDomainController != "")
                    {
                        psCommand += " -DomainController \"" + EscapePs(m_strCurrentConfigDomainController) + "\"";
                    }
                    psCommand += " ; " + "get-publicfolderdatabase" + strStorageGrpOption;
                    if (m_strCurrentConfigDomainController != "")
                    {
                        psCommand += " -DomainController \"" + EscapePs(m_strCurrentConfigDomainController) + "\"";
                    }
                    // Unlike GetCurrentSG, a failed database query still returns the name; m_pDbs
                    // then stays null, so GetDbCount and GetNextDb report nothing for this group.
                    if (m_pInvoker.InvokeMonadCmdlet(psCommand, ref Dblist, ref m_strErr))
                    {
                        m_pDbs = Dblist;
                    }
                    return m_pSG.Properties["Name"].Value.ToString();
                
                }
                else
                {
                    // m_pDbs was nulled above, so this branch always builds a new one-element
                    // collection holding the selected entry.
                    if (m_pDbs != null)
                    {
                        m_pDbs.Clear();
                    }
                    else
                    {
                        m_pDbs = new Collection<PSObject>();
                    }
                    m_pDbs.Add(this.m_pSG);
                    return m_pSG.Properties["Name"].Value.ToString();
                }

                
            }
            return null;
        }


        /// <summary>
        /// Index-based counterpart of GetCurrentDb over m_pDbs and needs a selected group. Returns
        /// the database name or null, and clears m_pDb whenever the list exists, so an out-of-range
        /// index leaves no database selected.
        /// </summary>
        public string GetNextDb(int nIndex)
        {
            if (null != m_pSG)
            {
                if (m_pDbs != null)
                {
                    m_pDb = null;
                    if (nIndex < m_pDbs.Count)
                    {
                        PSObject obj = m_pDbs[nIndex];
                        m_pDb = obj;
                        // There is no Identity for Database. Using dist
                        // name.
                        string strDistName = obj.Properties["DistinguishedName"].Value.ToString();
                        m_strDbDistinguishedName = strDistName;
                        
                        return m_pDb.Properties["Name"].Value.ToString();
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// For EXCHANGEVERSION_2010 and above LogFolderPath of the selected entry is returned in
        /// place of SystemFolderPath; e.g. with m_ulExchVersion 1400 this reads LogFolderPath, with
        /// 800 SystemFolderPath.
        /// </summary>
        public string GetSystemFilePath()
        {
            if (null == m_pSG)
                return null;

                // 2010 support, Log path should be used for system file.
            if (m_ulExchVersion >= EXCHANGEVERSION_2010)
            {


                return m_pSG.Properties["LogFolderPath"].Value.ToString();
            }

			return m_pSG.Properties["SystemFolderPath"].Value.ToString();

            
        }

        public string GetLogFolderPath()
        {
            if (null == m_pSG)
                return null;
            return m_pSG.Properties["LogFolderPath"].Value.ToString();
        }

        /// <summary>
        /// Copy paths are read straight from the selected entry for every version value; there is
        /// no switch as in GetSystemFilePath.
        /// </summary>
        public string GetCopySystemFilePath()
        {
            if (null == m_pSG)
                return null;
            return m_pSG.Properties["CopySystemFolderPath"].Value.ToString();
        }

        public string GetCopyLogFolderPath()
        {
            if (null == m_pSG)
                return null;
            return m_pSG.Properties["CopyLogFolderPath"].Value.ToString();
        }

        /// <summary>
        /// Returns false both when nothing is selected and when the entry has no HasLocalCopy
        /// property; bHasLocalCopy is written only on success.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool IsSGHasLocalCopy(ref bool bHasLocalCopy)
        {
            if (null == m_pSG)
                return false;
            PSPropertyInfo psSGExt = m_pSG.Properties["HasLocalCopy"];
            if (null != psSGExt)
            {
                bHasLocalCopy = (bool)psSGExt.Value;
                return true;
            }
            return false;
        }

        /// <summary>
        /// EXCHANGEVERSION_2007 queries get-storagegroupcopystatus by distinguished name and reads
        /// SummaryCopyStatus; higher values query Get-MailboxDatabaseCopyStatus -Identity
        /// "&lt;name&gt;" -local by the stored name and read Status. Only the first result object
        /// is examined.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool GetSGCopyStatus(ref string strSGCopyStatus)
        {
            PSPropertyInfo psSGExt;
            Collection<PSObject> psobj = null;

            if (null == m_pSG)
                return false;

            string strCommandOption; 
            string strCommand = "get-storagegroupcopystatus";
            strCommandOption = " -Identity \"" + EscapePs(m_strSGDistinguishedName) + "\"";


            // Exchange2010 support.
            if (m_ulExchVersion >= EXCHANGEVERSION_2010)
            {
                strCommand = "Get-MailboxDatabaseCopyStatus";
                strCommandOption = " -Identity \"" + EscapePs(m_strDbName) + "\" -local";

            }

            // psobj[0] is read directly, so this relies on a successful call returning at least
            // one object.
            if (m_pInvoker.InvokeMonadCmdlet(strCommand + strCommandOption, ref psobj, ref m_strErr))
            {
                if (m_ulExchVersion >= EXCHANGEVERSION_2010)
                {
                    psSGExt = psobj[0].Properties["Status"];

                }
                else
                {
                    psSGExt = psobj[0].Properties["SummaryCopyStatus"];
                }
                if (null != psSGExt)
                {
                    strSGCopyStatus = psSGExt.Value.ToString();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Takes the database and server explicitly rather than from the selection and needs no
        /// prior GetCurrentSG; the identity is "db\server", e.g. strDB "DB1" and strSvr "S2" give
        /// -Identity "DB1\S2". Reads Status of the first result.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool GetDBCopyStatus(ref string strSGCopyStatus, String strDB,String strSvr)
        {
            PSPropertyInfo psSGExt;
            Collection<PSObject> psobj = null;

            string strCommandOption; 
            string strCommand = "Get-MailboxDatabaseCopyStatus";
            strCommandOption = " -Identity \"" + EscapePs(strDB) + "\\" + EscapePs(strSvr) + "\"";

            //Exchange 2010
            if (m_pInvoker.InvokeMonadCmdlet(strCommand + strCommandOption, ref psobj, ref m_strErr))
            {
                psSGExt = psobj[0].Properties["Status"];

                if (null != psSGExt)
                {
                    strSGCopyStatus = psSGExt.Value.ToString();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The storage-group form suspends by distinguished name; for EXCHANGEVERSION_2010 and
        /// above it suspends the copy of m_strDbName on m_strServer, which after the
        /// availability-group fallback is the local host's copy.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool SuspendSGCopy()
        {
            String strCommandOption;
            Collection<PSObject> psobj = null;

            if (null == m_pSG)
                return false;

            String strCommand = "Suspend-StorageGroupCopy";

            strCommandOption = " -Identity \"" + EscapePs(m_strSGDistinguishedName) + "\" -confirm:$false";

            // 2010 support.
            if (m_ulExchVersion >= EXCHANGEVERSION_2010)
            {
                strCommand = "Suspend-MailboxDatabaseCopy";
                strCommandOption = " -Identity \"" + EscapePs(m_strDbName) + "\\" + EscapePs(m_strServer) + "\" -confirm:$false";
            }

            if (m_strCurrentConfigDomainController != "")
            {
                strCommandOption += " -DomainController \"" + EscapePs(m_strCurrentConfigDomainController) + "\"";
            }

            return m_pInvoker.InvokeMonadCmdlet(strCommand + strCommandOption, ref psobj, ref m_strErr, 1);
        }

        /// <summary>
        /// Has only the storage-group cmdlet, with no version switch, and still requires a selected
        /// entry.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool UpdateSGCopy()
        {
            String strCommandOption;
            Collection<PSObject> psobj = null;
            if (null == m_pSG)
                return false;

            String strCommand = "Update-StorageGroupCopy";

            strCommandOption = " -Identity \"" + EscapePs(m_strSGDistinguishedName) + "\" -confirm:$false";

            if (m_strCurrentConfigDomainController != "")
            {
                strCommandOption += " -DomainController \"" + EscapePs(m_strCurrentConfigDomainController) + "\"";
            }

            return m_pInvoker.InvokeMonadCmdlet(strCommand + strCommandOption, ref psobj, ref m_strErr,1);
        }

        /// <summary>
        /// Mirrors SuspendSGCopy: storage-group resume by distinguished name, or
        /// Resume-MailboxDatabaseCopy on "m_strDbName\m_strServer" for EXCHANGEVERSION_2010 and
        /// above.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool ResumeSGCopy()
        {
            String strCommandOption;
            Collection<PSObject> psobj = null;
            if (null == m_pSG)
                return false;

           //Exchange2010

		   String strCommand = "Resume-StorageGroupCopy";

            strCommandOption = " -Identity \"" + EscapePs(m_strSGDistinguishedName) + "\" -confirm:$false";
		   
		   if (m_ulExchVersion >= EXCHANGEVERSION_2010)
            {
                
                strCommand = "Resume-MailboxDatabaseCopy";
                strCommandOption = " -Identity \"" + EscapePs(m_strDbName) + "\\" + EscapePs(m_strServer) + "\" -confirm:$false";
            }

            if (m_strCurrentConfigDomainController != "")
            {
                strCommandOption += " -DomainController \"" + EscapePs(m_strCurrentConfigDomainController) + "\"";
            }

            return m_pInvoker.InvokeMonadCmdlet(strCommand + strCommandOption,ref psobj, ref m_strErr, 1);
        }


        /// <summary>
        /// Always uses the database-copy cmdlet regardless of version value, while still requiring
        /// a selected entry.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool ResumeDBCopy()
        {
            String strCommandOption;
            Collection<PSObject> psobj = null;
            if (null == m_pSG)
                return false;

           //Exchange2010

		   String strCommand = "Resume-MailboxDatabaseCopy";

            strCommandOption = " -Identity \"" + EscapePs(m_strDbName) + "\\" + EscapePs(m_strServer) + "\" -confirm:$false";
		   
		   // -ReplicationOnly is part of the same appended string, so it is sent only when a
		   // configured domain controller is known.
		   if (m_strCurrentConfigDomainController != "")
            {
                strCommandOption += " -DomainController \"" + EscapePs(m_strCurrentConfigDomainController) + "\" -ReplicationOnly";
            }

            return m_pInvoker.InvokeMonadCmdlet(strCommand + strCommandOption,ref psobj, ref m_strErr, 1);
        }


        
        /// <summary>
        /// With bCCR true the command carries no -ReplaceLocations; otherwise bReplaceLocation
        /// picks -ReplaceLocations:$true or :$false. Example, bCCR false and bReplaceLocation true:
        /// Restore-StorageGroupCopy -Identity "&lt;DN&gt;" -ReplaceLocations:$true -confirm:$false
        /// -force:$true, then the domain controller if known.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool RestoreSGCopy([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bCCR, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bReplaceLocation)
        {
            String strCommandOption;
            String strCommandOption1;
            Collection<PSObject> psobj = null;
            if (null == m_pSG)
                return false;
            strCommandOption1 = "Restore-StorageGroupCopy  -Identity \"";
            strCommandOption = EscapePs(m_strSGDistinguishedName) + "\" -confirm:$false -force:$true";
            if (bCCR == false)
            {
                if (bReplaceLocation == true)
                {
                    strCommandOption = EscapePs(m_strSGDistinguishedName) + "\" -ReplaceLocations:$true -confirm:$false -force:$true";
                }
                else 
                {
                    strCommandOption = EscapePs(m_strSGDistinguishedName) + "\" -ReplaceLocations:$false -confirm:$false -force:$true";
                }
                
            }
            
            if (m_strCurrentConfigDomainController != "")
            {
                strCommandOption += " -DomainController \"" + EscapePs(m_strCurrentConfigDomainController) + "\"";
            }
            
            return m_pInvoker.InvokeMonadCmdlet(strCommandOption1 + strCommandOption , ref psobj, ref m_strErr, 1);
        }


        /// <summary>
        /// Removes the copy of the selected name on strServer, using m_strServer instead when
        /// strServer is null or empty.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool RemoveDatabaseCopy(string strServer)
        {
            String strCommandOption;
            String strCommandOption1;
            Collection<PSObject> psobj = null;
            if (null == m_pSG)
                return false;

            //Exchange2010
            strCommandOption1 = "Remove-MailboxDatabaseCopy -Identity \"" + EscapePs(m_strDbName) + "\\";
            strCommandOption = EscapePs(m_strServer) + "\" -confirm:$false";
            if (!string.IsNullOrEmpty(strServer))
            {
                strCommandOption = EscapePs(strServer) + "\" -confirm:$false";
            }

            if (m_strCurrentConfigDomainController != "")
            {
                strCommandOption += " -DomainController \"" + EscapePs(m_strCurrentConfigDomainController) + "\"";
            }

            return m_pInvoker.InvokeMonadCmdlet(strCommandOption1 + strCommandOption, ref psobj, ref m_strErr, 1);
        }


        /// <summary>
        /// Reads the per-server copy settings of database strDb into three dictionaries keyed by
        /// server name, ignoring case. Returns true without touching them for EXCHANGEVERSION_2007
        /// and below, false when nothing is selected or the lookup fails, and true otherwise,
        /// including after an exception, which is only written to debug output.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool GetDatabaseCopyProperties(string strDb, ref Dictionary<string, int> vActivePrefs, ref Dictionary<string, string> vReplayLags, ref Dictionary<string, string> vTruncateLags, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bOnlyActviePrefs)
        {
            m_pInvoker.m_pPshBase.NotifyClientEvent("GetDatabaseCopyProperties start", true);


            if (EXCHANGEVERSION_2007 >= m_ulExchVersion)
            {
                return true;
            }

            if (null == m_pSG)
                return false;

            try
            {
                
                Collection<PSObject> dblist = null;
                string psCommand;
                string psCommandOption;

                psCommand = "Get-MailboxDatabase";
                psCommandOption = " -id \"" + EscapePs(strDb) + "\"";


                if (m_pInvoker.InvokeMonadCmdlet(psCommand + psCommandOption, ref dblist, ref m_strErr))
                {
                    
                   
                    m_pInvoker.m_pPshBase.NotifyClientEvent("GetDatabaseCopyProperties invoke successful start", true);
                    
                    
                    // Each returned object is scanned member by member; a later object or member
                    // with the same name replaces the dictionary built earlier rather than merging
                    // into it.
                    foreach (PSObject dbobj in dblist)
                    {
                        
                        
                        foreach (PSMemberInfo dbobjmem in dbobj.Members)
                        {
                            if (dbobjmem.MemberType.ToString() == "Property")
                            {
                                if (dbobjmem.Name == "ActivationPreference")
                                {
                                    
                                   
                                        m_pInvoker.m_pPshBase.NotifyClientEvent("GetDatabaseCopyProperties ActivationPreference", true);
                                   

                                    // bOnlyActviePrefs returns right after this dictionary is
                                    // filled, so the other two keep their incoming values unless
                                    // their members came earlier in the member order.
                                    vActivePrefs = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
                                    
                                   

                                    // The value is a PSObject wrapping an ArrayList of strings;
                                    // each string loses its first and last character and is split
                                    // at commas. Example: "[A, 2]" becomes "A, 2", then "A" and "
                                    // 2", and Convert.ToInt32 accepts the leading space, storing A
                                    // -> 2.
                                    foreach (string sLoop in (System.Collections.ArrayList)((PSObject)dbobjmem.Value).BaseObject)
                                    {
                                      
                                        String s1 = sLoop.Substring(1, (sLoop.Length) - 2);


                                        
                                        m_pInvoker.m_pPshBase.NotifyClientEvent(s1, true);
                                        
                                        System.Diagnostics.Debug.WriteLine(s1);

                                        String[] sSP1 = s1.Split(new Char[] { ',' });

                                        m_pInvoker.m_pPshBase.NotifyClientEvent(sSP1[0], true);
                                        m_pInvoker.m_pPshBase.NotifyClientEvent(sSP1[1], true);

                                        // A server name appearing twice, in any case, makes Add
                                        // throw; the catch below then ends the method with true
                                        // and whatever was filled so far.
                                        vActivePrefs.Add(sSP1[0], System.Convert.ToInt32(sSP1[1]));
                                    }

                                    if (true == bOnlyActviePrefs)
                                        return true;
                                }
                                else if (dbobjmem.Name == "ReplayLagTimes")
                                {
                                    // Same parsing as above, but the value part is kept as text
                                    // with its leading space, e.g. "[A, 1.00:00:00]" stores "
                                    // 1.00:00:00" under A.
                                    vReplayLags = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                                    

                                    foreach (string sLoop in (System.Collections.ArrayList)((PSObject)dbobjmem.Value).BaseObject)
                                    {
                                        m_pInvoker.m_pPshBase.NotifyClientEvent("GetDatabaseCopyProperties ActivationPreference", true);

                                        String s1 = sLoop.Substring(1, (sLoop.Length) - 2);

                                        m_pInvoker.m_pPshBase.NotifyClientEvent(s1, true);


                                        System.Diagnostics.Debug.WriteLine(s1);

                                        String[] sSP1 = s1.Split(new Char[] { ',' });

                                        m_pInvoker.m_pPshBase.NotifyClientEvent(sSP1[0], true);
                                        m_pInvoker.m_pPshBase.NotifyClientEvent(sSP1[1], true);

                                        vReplayLags.Add(sSP1[0], sSP1[1]);
                                    }
                                }
                                else if (dbobjmem.Name == "TruncationLagTimes")
                                {

                                    // Filled the same way as the replay lags, from the
                                    // TruncationLagTimes member.
                                    vTruncateLags = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                                    

                                    foreach (string sLoop in (System.Collections.ArrayList)((PSObject)dbobjmem.Value).BaseObject)
                                    {
                                        m_pInvoker.m_pPshBase.NotifyClientEvent("GetDatabaseCopyProperties TruncationLagTimes", true);



                                        String s1 = sLoop.Substring(1, (sLoop.Length) - 2);

                                        m_pInvoker.m_pPshBase.NotifyClientEvent(s1, true);

                                        System.Diagnostics.Debug.WriteLine(s1);

                                        String[] sSP1 = s1.Split(new Char[] { ',' });

                                        m_pInvoker.m_pPshBase.NotifyClientEvent(sSP1[0], true);
                                        m_pInvoker.m_pPshBase.NotifyClientEvent(sSP1[1], true);

                                        vTruncateLags.Add(sSP1[0], sSP1[1]);
                                    }
                                }

                            }
                        }
                    }



                }
                else
                {
                    
                    return false;
                }



            }
            catch (Exception ex)
            {
                // Every exception in the scan, including a cast of an unexpected value type or a
                // string too short for Substring, ends here and the method still returns true.
                System.Diagnostics.Debug.WriteLine(ex.Message.ToString());
            }

            return true;
        }

        /// <summary>
        /// Adds a copy of the selected name on strServer; replay lag, truncation lag and activation
        /// preference are each appended only when non-empty, e.g. strPref "2" adds
        /// -ActivationPreference "2". No selection check is made, so m_strDbName from the last
        /// GetCurrentSG or GetNextSG is used.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool AddDbCopyToDAG(string strServer, string strReplayLag, string strTruncateLag, string strPref)
        {
            String strCommandOption;
            String strCommandOption1;
            Collection<PSObject> psobj = null;


            strCommandOption1 = "Add-MailboxDatabaseCopy";

            strCommandOption = " -Identity \"" + EscapePs(m_strDbName) + "\" -MailboxServer \"" + EscapePs(strServer) +
                "\" -confirm:$false";

            if (!string.IsNullOrEmpty(strReplayLag))
            {
                strCommandOption += " -ReplayLagTime \"" + EscapePs(strReplayLag) + "\"";
            }

            if (!string.IsNullOrEmpty(strTruncateLag))
            {
                strCommandOption += " -TruncationLagTime \"" + EscapePs(strTruncateLag) + "\"";
            }

            if (!string.IsNullOrEmpty(strPref))
            {
                strCommandOption += " -ActivationPreference \"" + EscapePs(strPref) + "\"";
            }


            if (m_strCurrentConfigDomainController != "")
            {
                strCommandOption += " -DomainController \"" + EscapePs(m_strCurrentConfigDomainController) + "\"";
            }

            return m_pInvoker.InvokeMonadCmdlet(strCommandOption1 + strCommandOption, ref psobj, ref m_strErr, 1);
        }


        /// <summary>
        /// Same command without the optional settings, with -SeedingPostponed appended after the
        /// domain controller.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool AddDbCopyToDAGSeedingPostponed(string strServer)
        {
            String strCommandOption;
            String strCommandOption1;
            Collection<PSObject> psobj = null;


            strCommandOption1 = "Add-MailboxDatabaseCopy";

            strCommandOption = " -Identity \"" + EscapePs(m_strDbName) + "\" -MailboxServer \"" + EscapePs(strServer) +
                "\" -confirm:$false";
            

            if (m_strCurrentConfigDomainController != "")
            {
                strCommandOption += " -DomainController \"" + EscapePs(m_strCurrentConfigDomainController) + "\"";
            }

            strCommandOption += " -SeedingPostponed";

            return m_pInvoker.InvokeMonadCmdlet(strCommandOption1 + strCommandOption, ref psobj, ref m_strErr, 1);
        }


        /// <summary>
        /// Takes database and server explicitly, like GetDBCopyStatus; with strPref empty the
        /// command only names the copy and sets no preference.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool SetDbActivationPreference(string strDb, string strServer, string strPref)
        {
            String strCommandOption;
            String strCommandOption1;

            Collection<PSObject> psobj = null;

            // Exchange 2010

            strCommandOption1 = "Set-MailboxDatabaseCopy";
            strCommandOption = " -Identity \"" + EscapePs(strDb) + "\\" + EscapePs(strServer) + "\" -confirm:$false";
            if (!string.IsNullOrEmpty(strPref))
            {
                strCommandOption += " -ActivationPreference \"" + EscapePs(strPref) + "\"";
            }


            if (m_strCurrentConfigDomainController != "")
            {
                strCommandOption += " -DomainController \"" + EscapePs(m_strCurrentConfigDomainController) + "\"";
            }

            return m_pInvoker.InvokeMonadCmdlet(strCommandOption1 + strCommandOption, ref psobj, ref m_strErr, 1);
        }





        /// <summary>
        /// Both path getters read the database object as it was loaded, not a fresh query, so they
        /// do not reflect a move made after selection.
        /// </summary>
        public string GetEdbPath()
        {
            if (null == m_pDb)
                return null;
            return m_pDb.Properties["EdbFilePath"].Value.ToString();
        }

        public string GetCopyEdbPath()
        {
            if (null == m_pDb)
                return null;
            return m_pDb.Properties["CopyEdbFilePath"].Value.ToString();
        }


        /// <summary>
        /// Runs e.g. (get-mailboxdatabase -Identity "&lt;DN&gt;" -status).Mounted, a parenthesized
        /// pipeline followed by member access, so the result is the Mounted value alone rather than
        /// a database object; bMounted is written only when that first result exists.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool GetDbMounted(ref bool bMounted)
        {

            Collection<PSObject> psMonted = null;

            if (null == m_pDb)
                return false;

            string strCommand;
            
            PSObject dbstatus;


            string strCommandOption;

            strCommandOption = " -Identity \"" + EscapePs(m_strDbDistinguishedName) + "\" -status).Mounted";
            strCommand = "(get-mailboxdatabase";

            // Public folder databases are recognized by ObjectCategory containing
            // "ms-exch-public-mdb" in any case and get the public folder cmdlet instead.
            if (m_pDb.Properties["ObjectCategory"].Value.ToString().ToLower().IndexOf("ms-exch-public-mdb") != -1)
            {
                strCommand = "(get-publicfolderdatabase";
            }


            if (m_pInvoker.InvokeMonadCmdlet(strCommand + strCommandOption, ref psMonted, ref m_strErr))
            {
                if (psMonted == null)
                {
                    return false;
                }
                if (psMonted.Count > 0)
                {
                dbstatus = psMonted[0];
                if (null != dbstatus)
                {
                    // The cast requires the unwrapped value to be a bool.
                    bMounted = (bool)dbstatus.BaseObject;
                    return true;
                }
                }
            }
            return false;
        }

        /// <summary>
        /// Refreshes m_strCurrentConfigDomainController from strServer before setting
        /// -allowfilerestore:$true on the selected database. The refresh takes only the first
        /// result and persists for every later command; if it fails the earlier controller is kept.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool SetDbOverrideByRestore(string strServer, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bTrue)
        {
            Collection<PSObject> psobj = null;
            Collection<PSObject> psobj2 = null;

            if (null == m_pDb)
                return false;

            string strCommandOption1;
            string strCommand;

            // get_CurrentConfigDomainController() is the property getter called as a method on the
            // parenthesized result.
            string getcc = "(get-exchangeserver -status -identity \"" + EscapePs(strServer) + "\").get_CurrentConfigDomainController()";

            if (m_pInvoker.InvokeMonadCmdlet(getcc, ref psobj2, ref m_strErr))
            {
                foreach (PSObject valobj in psobj2)
                {
                    m_strCurrentConfigDomainController = valobj.ToString();
                    break;
                }
            }



            strCommand = "set-mailboxdatabase";
            strCommandOption1 = " -Identity \"" + EscapePs(m_strDbDistinguishedName) + "\" -allowfilerestore:$true";

            if (m_strCurrentConfigDomainController != "")
            {
                strCommandOption1 += " -DomainController \"" + EscapePs(m_strCurrentConfigDomainController) + "\"";
            }

            // The cmdlet choice is made after the options are built; it only swaps
            // set-mailboxdatabase for set-publicfolderdatabase.
            if (m_pDb.Properties["ObjectCategory"].Value.ToString().ToLower().IndexOf("ms-exch-public-mdb") != -1)
            {
                strCommand = "set-publicfolderdatabase";
            }

            return m_pInvoker.InvokeMonadCmdlet(strCommand + strCommandOption1, ref psobj, ref m_strErr, 1);
        }


        /// <summary>
        /// Returns the Server property of the selected entry for version values above
        /// EXCHANGEVERSION_2007, where that entry is a database; null otherwise or with no
        /// selection.
        /// </summary>
        public string GetDbActiveServer()
        {
            if (m_ulExchVersion <= EXCHANGEVERSION_2007)
                return null;
            
            if (null == m_pSG)
                return null;

            return m_pSG.Properties["Server"].Value.ToString();
        }



        /// <summary>
        /// For EXCHANGEVERSION_2007 and below returns true and leaves ServerList as passed in.
        /// Otherwise copies each element of the selected entry's Servers list via ToString, and
        /// returns false when that property holds no wrapped value.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool GetServerHosts(ref string[] ServerList)
        {
            if (m_ulExchVersion <= EXCHANGEVERSION_2007)
                return true;
            
            if (null == m_pSG)
                return false;
            
            int nLoop;

            ArrayList arr;

            PSObject objTemp = (PSObject)m_pSG.Properties["Servers"].Value;
            
            if (objTemp != null && null != objTemp.BaseObject)
            {
                arr = (ArrayList)objTemp.BaseObject;

                if (arr != null)
                {
                    ServerList = new string[arr.Count];
                    for (nLoop = 0; nLoop < arr.Count; nLoop++)
                    {
                        ServerList[nLoop] = arr[nLoop].ToString();
                    }
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// For version values above EXCHANGEVERSION_2007 reports false without reading the server
        /// object. Otherwise prefers IsHubTransportServer and falls back to IsBridgeheadServer;
        /// false when neither property exists or no server is loaded.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool IsBridgeheadServer(ref bool bBridgeHead)
        {
            if (null == m_pServer)
                return false;

            if (m_ulExchVersion > EXCHANGEVERSION_2007 )
            {
                bBridgeHead=false;
                return true;
            }
            
            PSPropertyInfo psSGExt = m_pServer.Properties["IsHubTransportServer"];
            if (null != psSGExt)
            {
                bBridgeHead = (bool)psSGExt.Value;
                return true;
            }

            psSGExt = m_pServer.Properties["IsBridgeheadServer"];
            if (null != psSGExt)
            {
                bBridgeHead = (bool)psSGExt.Value;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Reads DataPath from the server object cached by GetCurrentExchangeServer; null before it
        /// is loaded.
        /// </summary>
        public string GetExchangeDataPath()
        {
            if (null == m_pServer)
                return null;

            return m_pServer.Properties["DataPath"].Value.ToString();
        }

        /// <summary>
        /// Describes strServer's clustering. In availability-group mode it queries
        /// Get-DatabaseAvailabilityGroup and returns its Servers as NodeList; otherwise
        /// Get-Mailboxserver's ClusteredStorageType sets the flags and, when bCCR is true,
        /// RedundantMachines becomes NodeList. Returns true on any successful query it can read,
        /// even when NodeList stays as passed in.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool GetClusterMailServer(string strServer, ref bool bCCR, ref string[] NodeList, ref bool bStandalone)
        {
            Collection<PSObject> psobj = null;

            InitCMonadInvoker();

            string psCommand;
            if (m_ulExchVersion > EXCHANGEVERSION_2007 && m_bDAG == true)
            {
                psCommand = "Get-DatabaseAvailabilityGroup";
            }
            else
            {
                psCommand = "Get-Mailboxserver";
            }
            
            string psCommandOption = " -Identity \"" + EscapePs(strServer) + "\"";
            if (m_pInvoker.InvokeMonadCmdlet(psCommand + psCommandOption, ref psobj, ref m_strErr))
            {
               if (m_ulExchVersion <= EXCHANGEVERSION_2007 || m_bDAG == false)
                {
                PSPropertyInfo psExtTmpInfo = psobj[0].Properties["ClusteredStorageType"];
                if (null == psExtTmpInfo)
                    return false;

                bStandalone = false;
                // Case-insensitive match: "NonShared" sets bCCR, "Disabled" sets bStandalone, and
                // any other value leaves bStandalone false. bCCR is only ever set to true here, so
                // a caller's incoming true survives and also selects RedundantMachines below.
                if (0 == String.Compare(psExtTmpInfo.Value.ToString(), "NonShared", true))
                {
                    bCCR = true;
                }
                else
                    if (0 == String.Compare(psExtTmpInfo.Value.ToString(), "Disabled", true))
                    {
                        bStandalone = true;
                    }
                }


                PSObject objTemp = null;
                // Both Servers and RedundantMachines are expected to be a PSObject wrapping an
                // ArrayList; each element is copied into NodeList via ToString.
                if (m_ulExchVersion > EXCHANGEVERSION_2007 && m_bDAG==true)
                {
                    objTemp = (PSObject)psobj[0].Properties["Servers"].Value;
                }
                else if (bCCR == true )
                {
                    objTemp = (PSObject)psobj[0].Properties["RedundantMachines"].Value;
                }
                
                if (objTemp != null && null != objTemp.BaseObject)
                {
                    ArrayList arr = (ArrayList)objTemp.BaseObject;

                    if (arr != null)
                    {
                        NodeList = new string[arr.Count];
                        for (int nLoop = 0; nLoop < arr.Count; nLoop++)
                        {
                            NodeList[nLoop] = arr[nLoop].ToString();
                        }
                    }

                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reads the state property of the first clustered mailbox server status result; unlike
        /// GetClusterMailServer it does not call InitCMonadInvoker and returns false if m_pInvoker
        /// is null.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool GetClusterMailServerStatus(string strServer, ref string strServerStatus)
        {
            Collection<PSObject> psobj = null;

            if (null == m_pInvoker)
                return false;

            string strCommand;
            string strCommandOption;
            strCommand = "Get-clusteredmailboxserverstatus";
            strCommandOption = " -Identity \"" + EscapePs(strServer) + "\"";
            if (m_pInvoker.InvokeMonadCmdlet(strCommand + strCommandOption, ref psobj, ref m_strErr))
            {
                PSPropertyInfo psTmpInfo = psobj[0].Properties["state"];
                if (null != psTmpInfo)
                {
                    strServerStatus = psTmpInfo.Value.ToString();
                    return true;
                }
            }
            return false;
        }

        // Method to mount the storage group which have recovery database
        // restore

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool MountRSGDatabase(string strServer)
        {
            // rtnval is only the constant true that each entry's Recovery flag is compared with.
            // The method loads the list through GetCurrentExchangeServer when needed, handles only
            // the first entry flagged as recovery and returns; it returns true when none is
            // flagged.
            Boolean rtnval = true;
            
            if (strServer == null)
                return false;

            if (m_pInvoker == null || m_pSGs == null)
                GetCurrentExchangeServer(strServer);
            if (m_pInvoker == null || m_pSGs == null)
                return false;

            bool bRecoveryFound = false;
            Collection<PSObject> SGList = null;
            Collection<PSObject> DBs = null;
            Collection<PSObject> psobj = null;

            string sCurrentStorageGroup;

            // Each entry's Recovery member is unboxed as bool, so every entry visited before a
            // match must carry one with a bool value.
            foreach (PSObject SGcopyobj in m_pSGs)
            {
                PSObject SGobj = SGcopyobj;
                //Recovery storage group is marked with property 'Recovery'
                if (((bool)SGobj.Members["Recovery"].Value) == rtnval)
                {
                    bRecoveryFound = true;

                    sCurrentStorageGroup = SGobj.Properties["Identity"].Value.ToString();

                    //2010 support.
                    if (m_ulExchVersion > EXCHANGEVERSION_2007)
                    {
                        // For version values above EXCHANGEVERSION_2007 the recovery entry is
                        // itself a database, so it is mounted directly by its Identity.
                        string strCommand = "Mount-Database -id \"" + EscapePs(sCurrentStorageGroup) + "\" -confirm:$false";

                        string sDomainName = GetCurrentDomainControllerOrGlobalCatalog();
                        if (sDomainName != "")
                        {
                            strCommand += " -DomainController \"" + EscapePs(sDomainName) + "\"";
                        }

                        if (!m_pInvoker.InvokeMonadCmdlet(strCommand, ref psobj, ref m_strErr, 1))
                        {
                            return false;
                        }

                        return true;
                    }

                    string strStorageGrpOption = " -Storagegroup \"" + EscapePs(sCurrentStorageGroup) + "\"";



                    //A recovery storage group is expected to hold a single store.
                    string psCommand = "Get-MailboxDatabase" + strStorageGrpOption;
                    if (m_strCurrentConfigDomainController != "")
                    {
                        psCommand += " -DomainController \"" + EscapePs(m_strCurrentConfigDomainController) + "\"";
                    }

                    if (!m_pInvoker.InvokeMonadCmdlet(psCommand, ref DBs, ref m_strErr))
                    {
                        return false;
                    }
                        // Each database in the recovery group is mounted in turn; the first
                        // failure stops the loop and returns false, leaving later databases
                        // unmounted.
                        foreach (PSObject copyobj in DBs)
                        {
                            PSObject dbobj = copyobj;

                            String strDbName = dbobj.Properties["Identity"].Value.ToString();

                            strStorageGrpOption = " -Identity \"" + EscapePs(strDbName) + "\"";

                            string psCommand2 = "Mount-Database" + strStorageGrpOption + " -confirm:$false";

                            //Get the DC name from the domain itself and pass it in the command line.
                            string sDomainName2 = GetCurrentDomainControllerOrGlobalCatalog();

                            if (sDomainName2 != "")
                            {
                                psCommand2 += " -DomainController \"" + EscapePs(sDomainName2) + "\"";
                            }


                            if (!m_pInvoker.InvokeMonadCmdlet(psCommand2, ref SGList, ref m_strErr, 1))
                            {
                                return false;
                            }

                        }
                        
                        return true;
                }
            }

            // Return true when no storage group with recovery database.
            return !bRecoveryFound;
        }

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool DeleteRSG(string strServer)
        {
            // Same discovery as MountRSGDatabase, but removes instead of mounting and returns true
            // when no recovery entry exists.
            Boolean rtnval = true;
            
            if (strServer == null)
                return false;

            if (m_pInvoker == null || m_pSGs == null)
                GetCurrentExchangeServer(strServer);

            if (m_pInvoker == null || m_pSGs == null)
                return false;

            Collection<PSObject> DBs = null;
            Collection<PSObject> psobj = null;
            Collection<PSObject> psobj1 = null;

            string sCurrentStorageGroup;

                foreach (PSObject SGcopyobj in m_pSGs)
                {
                    PSObject SGobj = SGcopyobj;
                    //Recovery storage group is marked with property 'Recovery'
                   if (((bool)SGobj.Members["Recovery"].Value) == rtnval)
                    {
                       sCurrentStorageGroup = SGobj.Properties["Identity"].Value.ToString();
                    
                       //2010 support.
                       if (m_ulExchVersion > EXCHANGEVERSION_2007)
                       {
                           // For higher version values the recovery database is removed directly;
                           // the controller here is m_strCurrentConfigDomainController, not the
                           // global catalog lookup used for mounting.
                           string strCommand = "Remove-MailboxDatabase -id \"" + EscapePs(sCurrentStorageGroup) + "\" -confirm:$false";

                           if (m_strCurrentConfigDomainController != "")
                           {
                               strCommand += " -DomainController \"" + EscapePs(m_strCurrentConfigDomainController) + "\"";
                           }
                           
                           if (!m_pInvoker.InvokeMonadCmdlet(strCommand, ref psobj, ref m_strErr))
                           {
                               return false;
                           }

                           return true;
                       }

                      string strStorageGrpOption = " -Storagegroup \"" + EscapePs(sCurrentStorageGroup) + "\"";



                       //A recovery storage group is expected to hold a single store.
                        string psCommand = "Get-MailboxDatabase" + strStorageGrpOption;
                        if (m_strCurrentConfigDomainController != "")
                        {
                            psCommand += " -DomainController \"" + EscapePs(m_strCurrentConfigDomainController) + "\"";
                        }

                       if (!m_pInvoker.InvokeMonadCmdlet(psCommand, ref DBs, ref m_strErr))
                        {
                            return false;
                        }
                        else
                        {
                            // The databases are removed before the storage group itself, which
                            // goes last by its Identity; any failure returns false at that point
                            // with earlier removals already done.
                            foreach (PSObject copyobj in DBs)
                            {
                                PSObject dbobj = copyobj;

                                String strDbName = dbobj.Properties["Identity"].Value.ToString();

                                strStorageGrpOption = " -Identity \"" + EscapePs(strDbName) + "\"";

                                string psCommand2 = "Remove-MailboxDatabase" + strStorageGrpOption + " -confirm:$false";
                                if (m_strCurrentConfigDomainController != "")
                                {
                                    psCommand2 += " -DomainController \"" + EscapePs(m_strCurrentConfigDomainController) + "\"";
                                }

                                if (!m_pInvoker.InvokeMonadCmdlet(psCommand2, ref psobj1, ref m_strErr))
                                {
                                    return false;
                                }

                            }
                            
                            strStorageGrpOption = " -Identity \"" + EscapePs(sCurrentStorageGroup) + "\"";
                            string psCommand1 = "Remove-StorageGroup" + strStorageGrpOption + " -confirm:$false";
                            if (m_strCurrentConfigDomainController != "")
                            {
                                psCommand1 += " -DomainController \"" + EscapePs(m_strCurrentConfigDomainController) + "\"";
                            }
                            
                            if (!m_pInvoker.InvokeMonadCmdlet(psCommand1, ref psobj1, ref m_strErr))
                            {
                                return false;
                            }
                            
                            return true;
                        }
                    }
                }
            return true;
        }

        /// <summary>
        /// Expects a database selected by GetCurrentDb or GetNextDb; uses the same ObjectCategory
        /// test as GetDbMounted and SetDbOverrideByRestore.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool IsPublicDatabase()
        {
            if (m_pDb.Properties["ObjectCategory"].Value.ToString().ToLower().IndexOf("ms-exch-public-mdb") != -1)
                return true;

            return false;
        }


        /// <summary>
        /// Runs the copy status query for a whole server and reports only whether it succeeded; the
        /// returned objects are discarded.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool GetStorageGroupCopyStatusOutput(string strServer)
        {
            Collection<PSObject> psobj = null;

            InitCMonadInvoker();

            string psCommand;
            psCommand = "Get-StorageGroupCopyStatus -server \"" + EscapePs(strServer) + "\"";

            // Exchange 2010 support.
            if (m_ulExchVersion >= EXCHANGEVERSION_2010)
            {
                psCommand = "Get-MailboxDatabaseCopyStatus -server \"" + EscapePs(strServer) + "\"";
            }


            if (m_strCurrentConfigDomainController != "")
            {
                psCommand += " -DomainController \"" + EscapePs(m_strCurrentConfigDomainController) + "\"";
            }
 
            return m_pInvoker.InvokeMonadCmdlet(psCommand, ref psobj, ref m_strErr, 1);
        }


        /// <summary>
        /// Database-scoped variant with no version switch; its results are likewise discarded.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool GetDatabaseCopyStatusOutput(string strDb)
        {
            Collection<PSObject> psobj = null;

            InitCMonadInvoker();

            string psCommand;
            psCommand = "Get-MailboxDatabaseCopyStatus -id \"" + EscapePs(strDb) + "\"";
          

            if (m_strCurrentConfigDomainController != "")
            {
                psCommand += " -DomainController \"" + EscapePs(m_strCurrentConfigDomainController) + "\"";
            }

            return m_pInvoker.InvokeMonadCmdlet(psCommand, ref psobj, ref m_strErr, 1);
        }

        /// <summary>
        /// Returns the Guid of the selected database as text, or null with no selection.
        /// </summary>
        public string GetDatabaseGUID()
        {
            if (m_pDb == null)
                return null;

            return m_pDb.Properties["Guid"].Value.ToString();

        }




        /// <summary>
        /// This class never resets the message between calls.
        /// </summary>
        public string GetLastMshError()
        {
            return m_strErr;
        }



        /// <summary>
        /// Empty until GetCurrentExchangeServer or SetDbOverrideByRestore finds a controller.
        /// </summary>
        public string GetCurrentConfigDomainController()
        {
            return m_strCurrentConfigDomainController;
        }

        /// <summary>
        /// Reports whether strExchange appears in the Servers list of any availability group. Only
        /// EXCHANGEVERSION_2010 and above query; lower version values and a null name return false.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool GetDatabaseAvailabilityGroupSelect(string strExchange) 
        {

            Collection<PSObject> psobj = null;

            if (strExchange ==null)
                return false;

            //Exchange 2010 support.
            if (m_ulExchVersion >= EXCHANGEVERSION_2010)
            {
                string strCommand = "Get-DatabaseAvailabilityGroup";
             
                if (!m_pInvoker.InvokeMonadCmdlet(strCommand, ref psobj, ref m_strErr, 1))
                {
                   return false;
                }
                else
                {
                    
                    foreach (PSObject copyobj in psobj)
                    {
                        PSObject SGobj = copyobj;

                        PSPropertyInfo psTmpInfo = null;

                        psTmpInfo = SGobj.Properties["Servers"]; 

                        if(null == psTmpInfo)
                        {
                            continue;
                        }
                        
                        IList List1;

                        // The property value may wrap a list of plain strings in a PSObject.
                         List1 = (IList)((psTmpInfo.Value is PSObject) ? ((PSObject)psTmpInfo.Value).BaseObject : psTmpInfo.Value); 


                         
                        // The cast to IList throws for a value that is neither a list nor a
                        // PSObject wrapping one; a null value skips the group.
                        if (null == List1)
                        {
                            continue;
                        }

                        int iTracker =0;

                        for(iTracker=0; iTracker < List1.Count; iTracker++)
                        {
                            // CompareTo is culture-sensitive and case-sensitive, so "s1" does not
                            // match "S1"; the first match returns true.
                            if (strExchange.CompareTo(List1[iTracker].ToString()) == 0)
                                return true;
                        }
                    }

                
                }
                
            }
            return false;
        }


        /// <summary>
        /// Looks up the current forest's global catalogs on every call. With no configured
        /// controller it returns empty, which callers treat as "omit -DomainController". Otherwise
        /// it returns the configured name if it equals a catalog's Name exactly, else the first
        /// catalog: configured "A" with catalogs "B", "A" returns "A"; configured "a" returns "B".
        /// </summary>
        public string GetCurrentDomainControllerOrGlobalCatalog()
        {
                System.DirectoryServices.ActiveDirectory.Forest forest  = System.DirectoryServices.ActiveDirectory.Forest.GetCurrentForest();

                System.DirectoryServices.ActiveDirectory.GlobalCatalogCollection gcs = forest.FindAllGlobalCatalogs();

                string strDC="";
                     
                //Use the configured domain controller if it is a global catalog of this forest,
                //otherwise the first global catalog of the forest.
                 
                    if (m_strCurrentConfigDomainController != "")
                    {
                        // The loop has no break, so a match simply keeps the configured name;
                        // gcs[0] below requires the forest to report at least one catalog.
                        for (int i = 0; i < gcs.Count; i++)
                        {
                        
                           if(gcs[i].Name.Equals(m_strCurrentConfigDomainController)){
                              strDC = m_strCurrentConfigDomainController;
                           }
                        }
                        
                        if (strDC == "")
                        {
                            strDC = gcs[0].Name;
                        }

                    }

                  return strDC;
        }


        // Dispose of object memory.


        void cleanup_Client_Unmanaged()
        {
            // Each cached result is disposed only if its runtime object implements IDisposable,
            // then nulled, with collections cleared first. Afterwards every selection method
            // reports nothing selected and GetCurrentExchangeServer would reload the server and
            // list; string fields and m_bDAG are left as they are.
            if (null != m_pServer)
            {
                var d = m_pServer as IDisposable;
                if (null != d)
                {
                    d.Dispose();
                }
                m_pServer = null;
            }

            if (null != m_pSGs)
            {
                m_pSGs.Clear();
                var d = m_pSGs as IDisposable;
                if (null != d)
                {
                    d.Dispose();
                }
                m_pSGs = null;
            }

            if (null != m_pSG)
            {
                var d = m_pSG as IDisposable;
                if (null != d)
                {
                    d.Dispose();
                }
                m_pSG = null;
            }

            if (null != m_pDbs)
            {
                // For version values other than EXCHANGEVERSION_2007 m_pDbs shares its single
                // object with m_pSG; clearing the collection does not touch that object.
                m_pDbs.Clear();
                var d = m_pDbs as IDisposable;
                if (null != d)
                {
                    d.Dispose();
                }
                m_pDbs = null;
            }

            if (null != m_pDb)
            {
                var d = m_pDb as IDisposable;
                if (null != d)
                {
                    d.Dispose();
                }
                m_pDb = null;
            }

        }

    }
}
