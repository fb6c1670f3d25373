/*
 * Builds Exchange Management Shell command strings for cluster moves, storage groups, databases
 * and mailbox moves, and runs each through the inherited m_pInvoker after InitCMonadInvoker has
 * been called. Text arguments pass through EscapePsArg before they are placed inside double
 * quotes. The domain controller reported by get-exchangeserver is kept in
 * m_strCurrentConfigDomainController and shared across calls. Some methods always refresh it, some
 * look it up only while it is empty, and some only append whatever an earlier call cached, so the
 * order of calls decides which domain controller a command targets. Every invocation writes its
 * error text into m_strErr, which GetLastMshError returns.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Management.Automation;
using System.Management.Automation.Runspaces;

namespace GalviVio
{
    public class CSmePshInvoker : CSmePshBase2
    {
        /// <summary>
        /// Error text from the most recent invocation; every call passes it by ref, so each call
        /// can replace what an earlier call left.
        /// </summary>
        private string m_strErr;
        /// <summary>
        /// Cached domain controller name; the empty string means none is known, and every method
        /// tests it against "" before appending -DomainController.
        /// </summary>
        private string m_strCurrentConfigDomainController;

        /// <summary>
        /// Starts the domain controller cache empty; if anything in the try block throws before
        /// bConstructed is set, the finally block releases the base resources so a half-built
        /// object is not left undisposed.
        /// </summary>
        public CSmePshInvoker()  
        {
            bool bConstructed = false;
            try
            {
                m_strCurrentConfigDomainController = "";
                bConstructed = true;
            }
            finally
            {
                if (!bConstructed)
                    base.Dispose(true);
            }

        }

        // escapes a value for use inside a double-quoted PowerShell string
        private static string EscapePsArg(string strValue)
        {
            if (strValue == null)
                return null;

            // Backticks are doubled first, because every later replacement inserts a backtick that
            // must not be doubled again; for example a"b$c becomes a`"b`$c. Straight and
            // typographic double quotes and $ are all prefixed so they cannot end the string or
            // start a variable expansion.
            return strValue.Replace("`", "``").Replace("\"", "`\"").Replace("\u201C", "`\u201C")
                .Replace("\u201D", "`\u201D").Replace("\u201E", "`\u201E").Replace("$", "`$");
        }

        #region public routines
        #region cluster routines
        /// <summary>
        /// Builds a Move-ClusteredMailboxServer command with a fixed move comment, dismounted
        /// databases ignored and confirmation off, and returns the invoker's success flag
        /// unchanged.
        /// </summary>
        public bool MoveClusterServer(string strServer, string strTarget)
        {
            string strCmd;
            Collection<PSObject> psObjects = null;

            InitCMonadInvoker();

            strCmd = "Move-ClusteredMailboxServer -identity:\"" + EscapePsArg(strServer) + "\" -targetmachine:\"" + EscapePsArg(strTarget)
                    + "\" -movecomment:\"SnapManager for Exchange Restore Operation\" -IgnoreDismounted:$true -confirm:$false";
  
            return m_pInvoker.InvokeMonadCmdlet(strCmd, ref psObjects, ref m_strErr);

        }
        #endregion

        #region storage group and database management routines
        /// <summary>
        /// Restores the copy named server\storage group, with both parts escaped separately and
        /// joined by one backslash; it runs with confirmation off and force on.
        /// </summary>
        public bool RestoreStorageGroupCCRCopy(string strServer, string strSG)
        {
            string strCmd;
            Collection<PSObject> psObjects = null;

            InitCMonadInvoker();

            strCmd = "Restore-StorageGroupCopy  -Identity:\"" + EscapePsArg(strServer) + "\\" + EscapePsArg(strSG) + "\" -confirm:$false -force:$true";

            return m_pInvoker.InvokeMonadCmdlet(strCmd, ref psObjects, ref m_strErr, 1);
        }
        /// <summary>
        /// Returns false without running anything when any of the four strings is null; bRSG adds
        /// -Recovery to create a recovery storage group.
        /// </summary>
        public bool NewSG(string strServerName, string strSGName, string strLogPath, string strSysPath, bool bRSG)
        {
            string strCmd;
            string strParams;
            Collection<PSObject> psObjects = null;
            Collection<PSObject> retObjects = null;

            if ((strServerName != null)
                && (strSGName != null)
                && (strLogPath != null)
                && (strSysPath != null))
            {
                InitCMonadInvoker();

                // read current DomainController
                strCmd =  "(get-exchangeserver -status -identity \"" + EscapePsArg(strServerName) + "\").get_CurrentConfigDomainController()" ;


                // Only the first returned object is used; if the lookup fails or returns nothing,
                // the previously cached value stays in place and is still appended below.
                if(m_pInvoker.InvokeMonadCmdlet(strCmd, ref psObjects, ref m_strErr))
                {
                    foreach (PSObject t in psObjects)
                    {
                        m_strCurrentConfigDomainController = t.ToString();
                        break;
                    }    
                }

                strParams = " -Server \"" + EscapePsArg(strServerName) + "\" -Name \"" + EscapePsArg(strSGName) + "\"";
                if (bRSG)
                    strParams = strParams + " -Recovery";

                strParams = strParams + " -LogFolderPath \"" + EscapePsArg(strLogPath) + "\" -SystemFolderPath \"" + EscapePsArg(strSysPath) + "\"";

                strCmd = "New-StorageGroup" + strParams;
                // The domain controller value is added as-is, without going through EscapePsArg.
                if (m_strCurrentConfigDomainController != "")
                    strCmd = strCmd + " -DomainController \"" + m_strCurrentConfigDomainController + "\"";

                return m_pInvoker.InvokeMonadCmdlet(strCmd, ref retObjects, ref m_strErr, 1);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Uses only the cached domain controller and never looks it up, so it targets a specific
        /// one only after a call such as NewSG has filled the cache.
        /// </summary>
        public bool NewDatabase(string strSG, string strDbName, string strDBPath, bool bPrivateDb, bool bRSG)
        {
            string strCmd;
            Collection<PSObject> retObjects = null;

            if ((strSG != null)
                && (strDbName != null)
                && (strDBPath != null))
            {
                InitCMonadInvoker();

                strCmd = "New-MailboxDatabase -StorageGroup \"";
                // A false bPrivateDb switches the command to New-PublicFolderDatabase; true keeps
                // New-MailboxDatabase.
                if(bPrivateDb == false)
                    strCmd = "New-PublicFolderDatabase -StorageGroup \"";


                // In the recovery case strDbName names the database to recover through
                // -MailboxDatabaseToRecover instead of naming the new database with -Name.
                if (bRSG == false)
                {
                    strCmd = strCmd + EscapePsArg(strSG)
                    + "\" -Name \"" + EscapePsArg(strDbName)
                    + "\" -EDBFilePath \"" + EscapePsArg(strDBPath) + "\"";
                }
                else
                {
                    strCmd = strCmd + EscapePsArg(strSG)
                    + "\" -MailboxDatabaseToRecover \"" + EscapePsArg(strDbName)
                    + "\" -EDBFilePath \"" + EscapePsArg(strDBPath) + "\"";
                }

                if (m_strCurrentConfigDomainController != "")
                    strCmd = strCmd + " -DomainController \"" + m_strCurrentConfigDomainController + "\"";

                return m_pInvoker.InvokeMonadCmdlet(strCmd, ref retObjects, ref m_strErr, 1);
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Creates a mailbox database bound directly to a server with its own log folder, with no
        /// storage group involved; bRDB adds -Recovery.
        /// </summary>
        public bool NewE14MailboxDatabase(string strServer, string strDbName, string strDBPath, string strLogPath, bool bRDB, bool bSetPerferredSvr)
        {
            string strCmd;
            string strCmd2;
            string strParams;
            Collection<PSObject> psObjects = null;
            Collection<PSObject> retObjects = null;
            Collection<PSObject> prefObjects = null;
            retObjects = null;

            if ((strServer != null)
                && (strDbName != null)
                && (strDBPath != null)
                && (strLogPath != null))
            {
                InitCMonadInvoker();

                strCmd = "New-MailboxDatabase -Server \"" + EscapePsArg(strServer) + "\" -Name \"" + EscapePsArg(strDbName) +
                        "\" -EDBFilePath \"" + EscapePsArg(strDBPath) + "\" -LogFolderPath \"" + EscapePsArg(strLogPath) + "\" -confirm:$false";

                if (bRDB)
                    strCmd = strCmd + " -Recovery";

                // Looks up the domain controller only when none is cached yet, so a value found by
                // an earlier call is reused as-is.
                if (m_strCurrentConfigDomainController == "")
                {
                    // read current DomainController
                    strParams = "(get-exchangeserver -status -identity \"" + EscapePsArg(strServer) + "\").get_CurrentConfigDomainController()";

                    if (m_pInvoker.InvokeMonadCmdlet(strParams, ref psObjects, ref m_strErr))
                    {
                        foreach (PSObject t in psObjects)
                        {
                            m_strCurrentConfigDomainController = t.ToString();
                            break;
                        }
                    }
                }
                if (m_strCurrentConfigDomainController != "")
                {
                    strCmd = strCmd + " -DomainController \"" + m_strCurrentConfigDomainController + "\"";

                    // Sets the preferred server only when a domain controller is known. Its result
                    // is not checked, although it may overwrite m_strErr, and a five-second pause
                    // follows before the database is created.
                    if (bSetPerferredSvr)
                    {
                        strCmd2 = "Set-ADServerSettings –PreferredServer \"" + m_strCurrentConfigDomainController + "\"" ;
                        m_pInvoker.InvokeMonadCmdlet(strCmd2, ref prefObjects, ref m_strErr, 1);

                        System.Threading.Thread.Sleep(5000);
                    }

                }

                return m_pInvoker.InvokeMonadCmdlet(strCmd, ref retObjects, ref m_strErr, 1);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Uses only the cached domain controller; with an empty cache the command runs without
        /// -DomainController.
        /// </summary>
        public bool RemoveSG(string strSGName, bool bRSG)
        {
            string strCmd;
            Collection<PSObject> retObjects = null;

            if (strSGName == null)
                return false;

            InitCMonadInvoker();

            strCmd = "Remove-StorageGroup -Identity \"" + EscapePsArg(strSGName) + "\" -confirm:$false";

            if (m_strCurrentConfigDomainController != "")
                strCmd = strCmd + " -DomainController \"" + m_strCurrentConfigDomainController + "\"";

            return m_pInvoker.InvokeMonadCmdlet(strCmd, ref retObjects, ref m_strErr, 1);
        }

        /// <summary>
        /// strServer is used only for the domain controller lookup, which runs only while the cache
        /// is empty; a false bPrivateDb selects Remove-PublicFolderDatabase.
        /// </summary>
        public bool RemoveDatabase(string strServer, string strDbName, bool bPrivateDb)
        {
            string strCmd;
            string strParams;

            Collection<PSObject> psObjects = null;
            Collection<PSObject> retObjects = null;

            if (strDbName == null)
                return false;

            InitCMonadInvoker();

            if (m_strCurrentConfigDomainController == "")
            {
                // read current DomainController
                strParams = "(get-exchangeserver -status -identity \"" + EscapePsArg(strServer) + "\").get_CurrentConfigDomainController()";

                if (m_pInvoker.InvokeMonadCmdlet(strParams, ref psObjects, ref m_strErr))
                {
                    foreach (PSObject t in psObjects)
                    {
                        m_strCurrentConfigDomainController = t.ToString();
                        break;
                    }
                }
            }

            strCmd = "Remove-MailboxDatabase -Identity \"" ;
            if(bPrivateDb == false)
                strCmd = "Remove-PublicFolderDatabase -Identity \"";

            strCmd = strCmd + EscapePsArg(strDbName) + "\" -confirm:$false";

            if (m_strCurrentConfigDomainController != "")
                strCmd = strCmd + " -DomainController \"" + m_strCurrentConfigDomainController + "\"";

            return m_pInvoker.InvokeMonadCmdlet(strCmd, ref retObjects, ref m_strErr, 1);
        }


        /// <summary>
        /// Sets -allowfilerestore:$true on the mailbox database, or on the public folder database
        /// when bPrivateDb is false, so the database allows file restore; the domain controller
        /// lookup follows the same cached-only-when-empty rule as RemoveDatabase.
        /// </summary>
        public bool SetDbOverrideByRestore(string strServer, string strDbName, bool bPrivateDb)
        {
            string strCmd;
            string strParams;

            Collection<PSObject> psObjects = null;
            Collection<PSObject> retObjects = null;

            if (strDbName == null)
                return false;

            InitCMonadInvoker();

            if (m_strCurrentConfigDomainController == "")
            {
                // read current DomainController
                strParams = "(get-exchangeserver -status -identity \"" + EscapePsArg(strServer) + "\").get_CurrentConfigDomainController()";

                if (m_pInvoker.InvokeMonadCmdlet(strParams, ref psObjects, ref m_strErr))
                {
                    foreach (PSObject t in psObjects)
                    {
                        m_strCurrentConfigDomainController = t.ToString();
                        break;
                    }
                }
            }

            strCmd = "set-MailboxDatabase -Identity \"";
            if (bPrivateDb == false)
                strCmd = "set-PublicFolderDatabase -Identity \"";

            strCmd = strCmd + EscapePsArg(strDbName) + "\" -allowfilerestore:$true";

            if (m_strCurrentConfigDomainController != "")
                strCmd = strCmd + " -DomainController \"" + m_strCurrentConfigDomainController + "\"";

            return m_pInvoker.InvokeMonadCmdlet(strCmd, ref retObjects, ref m_strErr, 1);
        }
        /// <summary>
        /// Always refreshes the cached domain controller before querying, like NewSG.
        /// </summary>
        public bool GetStorageGroupGuid(string strServer, string strIdentity, ref string strGuid)
        {
            string strCmd;
            string strParams;

            Collection<PSObject> psObjects = null;
            Collection<PSObject> oGets = null;

            if (strIdentity == null)
                return false;

            InitCMonadInvoker();

            // read current DomainController
            strParams = "(get-exchangeserver -status -identity \"" + EscapePsArg(strServer) + "\").get_CurrentConfigDomainController()";

            if (m_pInvoker.InvokeMonadCmdlet(strParams, ref psObjects, ref m_strErr))
            {
                foreach (PSObject t in psObjects)
                {
                    m_strCurrentConfigDomainController = t.ToString();
                    break;
                }
            }

            strCmd = "Get-StorageGroup -identity \"" + EscapePsArg(strIdentity) + "\"";

            if (m_strCurrentConfigDomainController != "")
                strCmd = strCmd + " -DomainController \"" + m_strCurrentConfigDomainController + "\"";

            if (m_pInvoker.InvokeMonadCmdlet(strCmd, ref oGets, ref m_strErr))
            {
                // Reads Guid from the first returned object, so a successful call must return at
                // least one object; strGuid is left unchanged when the query fails.
                strGuid = oGets[0].Properties["Guid"].Value.ToString();
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// The query text is chosen before the domain controller lookup so that -DomainController
        /// can be appended afterwards; a false bPrivateDb queries public folder databases.
        /// </summary>
        public bool GetDatabaseGuid(string strIdentity, string strServer, ref string strGuid, bool bPrivateDb)
        {
            string strCmd;
            String strParams;
            Collection<PSObject> psObjects = null;
            Collection<PSObject> oGets = null;

            if (strIdentity == null)
                return false;

            InitCMonadInvoker();

            strCmd = "Get-MailboxDatabase -identity \"" + EscapePsArg(strIdentity) + "\"";
            if (bPrivateDb == false)
                strCmd = "Get-PublicFolderDatabase -identity \"" + EscapePsArg(strIdentity) + "\"";


            if (m_strCurrentConfigDomainController == "")
            {
                // read current DomainController
                strParams = "(get-exchangeserver -status -identity \"" + EscapePsArg(strServer) + "\").get_CurrentConfigDomainController()";

                if (m_pInvoker.InvokeMonadCmdlet(strParams, ref psObjects, ref m_strErr))
                {
                    foreach (PSObject t in psObjects)
                    {
                        m_strCurrentConfigDomainController = t.ToString();
                        break;
                    }
                }
            }


            if (m_strCurrentConfigDomainController != "")
                strCmd = strCmd + " -DomainController \"" + m_strCurrentConfigDomainController + "\"";

            if (m_pInvoker.InvokeMonadCmdlet(strCmd, ref oGets, ref m_strErr))
            {
                strGuid = oGets[0].Properties["Guid"].Value.ToString();
                return true;
            }
            else
            {
                return false;
            }
        }
        
        /// <summary>
        /// Existence here is simply whether Get-StorageGroup succeeds; no domain controller is
        /// appended, even when one is cached.
        /// </summary>
        public bool IsStorageGroupExisting(string strIdentity)
        {
            string strCmd;
            Collection<PSObject> oGets = null;

            if (strIdentity == null)
                return false;

            InitCMonadInvoker();

            strCmd = "Get-StorageGroup -identity \"" + EscapePsArg(strIdentity) + "\"";

            return m_pInvoker.InvokeMonadCmdlet(strCmd, ref oGets, ref m_strErr);
        }

        /// <summary>
        /// Like IsStorageGroupExisting, but it appends the cached domain controller when there is
        /// one.
        /// </summary>
        public bool IsMailboxDatabaseExisting(string strIdentity)
        {
            string strCmd;
            Collection<PSObject> psGets = null;

            if (strIdentity == null)
                return false;

            InitCMonadInvoker();

            strCmd = "Get-MailboxDatabase -identity \"" + EscapePsArg(strIdentity) + "\"";

            if (m_strCurrentConfigDomainController != "")
                strCmd = strCmd + " -DomainController \"" + m_strCurrentConfigDomainController + "\"";

            return m_pInvoker.InvokeMonadCmdlet(strCmd, ref psGets, ref m_strErr);
        }

        /// <summary>
        /// Fills strVersion and bCCR from a first query and nVer from a second one; the return
        /// value depends only on the second query, so a failed first query can still return true
        /// with strVersion and bCCR untouched.
        /// </summary>
        public bool GetE12Version(string strServer, ref int nVer, ref string strVersion, ref bool bCCR, bool bVerOnly)
        {
            string strMajor;
            string strResult = null;
            Collection<PSObject> oGets = null;
            PSPropertyInfo oProp;

            InitCMonadInvoker();

            string strCmd;
            strCmd = "get-exchangeserver -identity \"" + EscapePsArg(strServer) + "\"" ;
            if( m_pInvoker.InvokeMonadCmdlet(strCmd, ref oGets, ref m_strErr))
            {
                // bCCR is reset only when the first query succeeds, and it becomes true only
                // through the cluster check below.
                bCCR = false;
                strVersion = oGets[0].Properties["AdminDisplayVersion"].Value.ToString();

                // bVerOnly skips the cluster check entirely; otherwise the check runs only when
                // IsMemberOfCluster reads "Yes" in any letter case.
                if (!bVerOnly && (String.Compare(oGets[0].Properties["IsMemberOfCluster"].Value.ToString(), "Yes", true) == 0))
                {
                    string strCmd2 = "Get-Mailboxserver";
                    string strParams = " -Identity \"" + EscapePsArg(strServer) + "\"";

                    // if this is a CCR Node we can also get version from careful selected parameters
                    if (m_pInvoker.InvokeMonadCmdlet(strCmd2 + strParams, ref oGets, ref m_strErr))
                    {
                        // oGets is reused for the mailbox server result, so the exchange server
                        // object is no longer available past this point.
                        oProp = oGets[0].Properties["ClusteredStorageType"];
                        if ((oProp != null) && (String.Compare(oProp.Value.ToString(), "NonShared", true) == 0))
                        {
                            bCCR = true;
                        }
                    }
                }
            }

            strMajor = "(get-exchangeserver -identity \"" + EscapePsArg(strServer) + "\").";

            // The major version is scaled by 100, so a Major of 8 gives nVer = 800;
            // Convert.ToInt32 throws if the returned text is not a number.
            if ( m_pInvoker.GetMonadCmdletResult0(strMajor + "Get_AdminDisplayVersion()", "Major", ref strResult, ref m_strErr) )
            {
                nVer = Convert.ToInt32(strResult) * 100;
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Writes the CircularLoggingEnabled value through the caller's pointer, and writes nothing
        /// when the query fails.
        /// </summary>
        public unsafe bool GetE12CircularLogging(string strServer, string strSG, bool * bCircular)
        {
            string strCmd;
            PSObject oSG;
            Collection<PSObject> oGets = null;

            InitCMonadInvoker();
            strCmd = "get-mailboxdatabase -identity \"" + EscapePsArg(strSG) + "\"";

            if (m_pInvoker.InvokeMonadCmdlet(strCmd, ref oGets, ref m_strErr))
            {
                oSG = oGets[0];
                *bCircular = (bool)(oSG.Properties["CircularLoggingEnabled"].Value);
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Always refreshes the domain controller, then moves every mailbox on strOldDb to strNewDb
        /// with one pipeline; returns false without running anything when any argument is null.
        /// </summary>
        public bool MoveMailboxes(string strServer, string strOldDb, string strNewDb, bool bE14)
        {
            string strCmd;
            string strParams;
            Collection<PSObject> psObjects = null;
            Collection<PSObject> retObjects = null;

            if ((strServer != null) && (strOldDb != null) && (strNewDb != null))
            {
                InitCMonadInvoker();

                // read current DomainController
                strParams = "(get-exchangeserver -status -identity \"" + EscapePsArg(strServer) + "\").get_CurrentConfigDomainController()";

                if (m_pInvoker.InvokeMonadCmdlet(strParams, ref psObjects, ref m_strErr))
                {
                    foreach (PSObject t in psObjects)
                    {
                        m_strCurrentConfigDomainController = t.ToString();
                        break;
                    }
                }

                // The where clause drops system attendant and system mailboxes by ObjectClass.
                // When bE14 is false the mailboxes go through move-mailbox -configurationonly;
                // when it is true they go through set-mailbox -force with -database.
                if (bE14==false)
                {
                    strCmd = "get-mailboxstatistics -database \"" + EscapePsArg(strOldDb) + "\" | where {$_.ObjectClass -notmatch '(SystemAttendantMailbox|ExOleDbSystemMailbox)'} | move-mailbox -configurationonly:$true -targetdatabase \"";
                }
                else
                {
                    strCmd = "get-mailboxstatistics -database \"" + EscapePsArg(strOldDb) + "\" | where {$_.ObjectClass -notmatch '(SystemAttendantMailbox|ExOleDbSystemMailbox)'} | set-mailbox -force:$true -database \"";
                }

                // -confirm and -DomainController are appended after the target database, so they
                // attach to the last cmdlet in the pipeline.
                strCmd = strCmd + EscapePsArg(strNewDb) + "\" -confirm:$false";
                if (m_strCurrentConfigDomainController != "")
                    strCmd = strCmd + " -DomainController \"" + m_strCurrentConfigDomainController + "\"";

                return m_pInvoker.InvokeMonadCmdlet(strCmd, ref retObjects, ref m_strErr, 1);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the Server property of the first returned database as text, or null when the
        /// query fails or the property is absent.
        /// </summary>
        public string GetDbActiveServer(string strDb)
        {
            PSPropertyInfo oProp;
            string strCmd;

            Collection<PSObject> psObjects = null;

            InitCMonadInvoker();

            strCmd = "Get-MailboxDatabase -Identity \"" + EscapePsArg(strDb) + "\"";
            if (m_pInvoker.InvokeMonadCmdlet(strCmd, ref psObjects, ref m_strErr))
            {
                oProp = psObjects[0].Properties["Server"];
                if (oProp != null)
                {
                    return oProp.Value.ToString();
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }

        }
        /// <summary>
        /// Activates the database copy on strServer, using only a domain controller that an earlier
        /// call has cached.
        /// </summary>
        public bool MoveActiveDatabaseCopy(string strServer, string strDb, int nMountDialOverride,bool bSkipValidate)
        {
            string strParams;
            Collection<PSObject> retObjects = null;

            InitCMonadInvoker();

            strParams = "move-ActiveMailboxDatabase -Identity \"" + EscapePsArg(strDb) + "\" -ActivateOnServer \"" + EscapePsArg(strServer) + "\" -confirm:$false";

 
            if (m_strCurrentConfigDomainController != "")
                strParams = strParams + " -DomainController \"" + m_strCurrentConfigDomainController + "\"";

            // 0 maps to 'None' and 1 to 'BestEffort'; any other value adds no -MountDialOverride,
            // so the cmdlet's default applies.
            if (nMountDialOverride == 0)
		        strParams = strParams + " -MountDialOverride 'None'";
	        else if (nMountDialOverride == 1)
			    strParams = strParams + " -MountDialOverride 'BestEffort'";

            // Skipping validation turns off the lag, health and client-experience checks together.
            if(bSkipValidate)
            {
                strParams = strParams + " -SkipLagChecks:$true -SkipHealthChecks:$true -SkipClientExperienceChecks:$true";
            }
		
            return m_pInvoker.InvokeMonadCmdlet(strParams, ref retObjects, ref m_strErr, 1);
        }
        /// <summary>
        /// Returns whatever the last invocation left in m_strErr, whichever method made it.
        /// </summary>
        public string GetLastMshError()
        {
            return m_strErr;
        }

        /// <summary>
        /// Returns the cached value, which is the empty string until a lookup has succeeded.
        /// </summary>
        public string GetCurrentConfigDomainController()
        {
            return m_strCurrentConfigDomainController;
        }
        #endregion


        #endregion


        /// <summary>
        /// This class holds no resources of its own; both branches only forward the same disposing
        /// flag to the base class, inside finally so the base call runs even if something above it
        /// throws.
        /// </summary>
        protected override void Dispose(bool A_0)
        {
            if (A_0)
            {
                try
                {
                    // no need to do anything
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

                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }
}
