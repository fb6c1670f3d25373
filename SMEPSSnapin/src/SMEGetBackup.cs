/*
 * Implements a PowerShell get-backup cmdlet that connects to an Exchange server through SMEAgent
 * and has SMERstProvider build a tree of storage groups and their backups. It then writes one
 * object for each backup that matches the filters. ProcessRecord first runs ValidateInput, which
 * checks parameters, opens the connection and fills nodeRoot. Only after that does InvokeRestore
 * walk the tree, so the order of these two calls matters. Backups are filtered by whether they
 * exist, by the Database list and by ManagementGroup, then wrapped in SMEBackupInfo or
 * SMEBackupInfoDetail depending on Details. The agent opened during validation is released by
 * Dispose, reached from StopProcessing or the finalizer.
 */
using System.Management.Automation;
using System;
using System.Management.Automation.Runspaces;
using System.Collections.Generic;

using GaldaLor.SnapManager.SMEServices;
using System.Threading;
using SMUIBaseLib;

using System.Net;

namespace SMEPSSnapin
{
    /// <summary>
    /// SupportsShouldProcess makes the ShouldProcess call in ProcessRecord take effect. -WhatIf or
    /// a declined -Confirm therefore ends the cmdlet with a terminating error before any backup is
    /// listed.
    /// </summary>
    [Cmdlet("get", "backup", SupportsShouldProcess = true)]
    public class SMEGetBackup : Cmdlet, IDisposable
    {
        /// <summary>
        /// remote exchange server
        /// </summary>
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
        [Alias("svr")]
        public string Server
        {
            // Server, Backup, RecoveryPoint and Details are stored in the data object rather than
            // in fields of their own; ValidateInput reads them back when connecting and building
            // the tree.
            get { return data.Server; }
            set { data.Server = value; }
        }

        /// <summary>
        /// Backup management group
        /// </summary>
        
        [Alias("Mgmt")]
        [Parameter(Mandatory = false)]
        public string ManagementGroup
        {
            get { return strManagementGroup; }
            set { strManagementGroup = value; }
        }

        /// <summary>
        /// Storage group
        /// </summary>
        [Parameter(ValueFromPipelineByPropertyName = true)]
        [Alias("dbs")]
        public string[] Database
        {
            // Storage-group names to filter on, compared case-insensitively. A null or empty array
            // means every storage group, both in IsValidSG and in ShouldOutputBkup.
            get { return lstSG; }
            set { lstSG = value; }
        }

        /// <summary>
        /// Backup name
        /// </summary>
        [Alias("bkup")]
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
        public string Backup
        {
            get { return data.Backup; }
            set { data.Backup = value; }
        }

        /// <summary>
        /// output recovery point
        /// </summary>
        [Parameter(Mandatory = false)]
        [Alias("rp")]
        public SwitchParameter RecoveryPoint
        {
            get { return data.RecoveryPoint; }
            set { data.RecoveryPoint = value; }
        }

        /// <summary>
        /// Details
        /// </summary>
        [Alias("detail")]
        [Parameter(Mandatory = false)]
        public SwitchParameter Details
        {
            get { return data.Details; }
            set { data.Details = value; }
        }


        /// <summary>
        /// Tar version
        /// </summary>
        public uint nTarVer = 0;
        
        public string[] listSelDatabases; 

        public SmeSrcDestVolumeList lstMirror = new SmeSrcDestVolumeList();

        /// <summary>
        /// m_lstSelSGs
        /// </summary>
        public List<string> m_lstSelSGs = new List<string>();

        /// <summary>
        /// Total List of database information from remote ExchangeServer
        /// </summary>
        public SmeDatabaseInfo[] listSelDBs;

        /// <summary>
        /// Root of the tree filled by BuildTreeList in ValidateInput. Its children are
        /// storage-group nodes, and their children are backup nodes; InvokeRestore and IsValidSG
        /// read it in that shape.
        /// </summary>
        public SMUIBaseLib.SMNode nodeRoot;
        public SMUIBaseLib.SMNode nodeSG;
        public SMUIBaseLib.SMNode nodeBackup;
        public SMERstProvider m_Provider;
        
        public SMEAysnchInvoker smeInv;
        
        public uint m_nType;
      
        Dictionary<int, int> hash = new Dictionary<int, int>();

        /// <summary>
        /// Created in ValidateInput for the chosen server and released, then set to null, by
        /// Dispose.
        /// </summary>
        public SMEAgent m_Agent;
        public SmeExchangeInfo m_exInfo;
        public SmeLunList m_listLUN = null;
        public bool[] m_pCheck;

        /// <summary>
        /// Created with the cmdlet so the parameter setters above always have an object to write
        /// into.
        /// </summary>
        private SMERestoreData data = new SMERestoreData();
        private string[] lstSG;

        private string strManagementGroup = string.Empty;

        EnumRetentionType[] m_retentionTypes = new EnumRetentionType[] {
            EnumRetentionType.RetentNormal, 
            EnumRetentionType.RetentDaily, 
            EnumRetentionType.RetentWeekly, 
            EnumRetentionType.RetentMonthly, 
        };

        string[] m_lstMgmtGroups = new string[] {
            SMEStrings.StringTable.GetString("SMEPSSNAPIN_STANDARD_819"), 
            SMEStrings.StringTable.GetString("SMEPSSNAPIN_DAILY_820"), 
            SMEStrings.StringTable.GetString("SMEPSSNAPIN_WEEKLY_821"), 
            SMEStrings.StringTable.GetString("SMEPSSNAPIN_MONTHLY_822") 
        };

        /// <summary>
        /// Set by Dispose so that the finalizer and StopProcessing can both call it without
        /// releasing anything twice.
        /// </summary>
        protected bool bDisposed = false;
        
        /// <summary>
        /// Finalizer call into Dispose; the bDisposed check there makes a later or earlier explicit
        /// call harmless.
        /// </summary>
        ~SMEGetBackup()
        {
            Dispose();
        }

        /// <summary>
        /// Handle to start processing for this cmdlet
        /// </summary>
        protected override void BeginProcessing()
        {
            WriteVerbose(SMEStrings.StringTable.GetString("SMEPSSNAPIN_STARTINGGETBAC_692"));
        }

        /// <summary>
        /// Validation, including connecting and building the tree, runs before any decision to go
        /// on. An invalid result asks the user through ShouldContinue; a valid one goes through
        /// ShouldProcess. Either refusal ends the cmdlet with a terminating error.
        /// </summary>
        protected override void ProcessRecord()
        {
            try
            {
                WriteVerbose(SMEStrings.StringTable.GetString("SMEPSSNAPIN_PROCESSINGGETB_638"));
                List<string> strLog = null;
                bool bValid = ValidateInput(out strLog);
                // The whole log list, including the branding line and any defaulting messages from
                // ValidateInput, is written as a single pipeline object.
                WriteObject(strLog);
                if (!bValid)
                {
                    if (ShouldContinue(SMEStrings.StringTable.GetString("SMEPSSNAPIN_PLEASECHECKTHE_866"),
                            SMEStrings.StringTable.GetString("SMEPSSNAPIN_SNAPMANAGERFOR_827")) == false)
                    {
                        ThrowTerminatingError(new ErrorRecord(
                            new Exception(SMEStrings.StringTable.GetString("SMEPSSNAPIN_INPUTNOTVALID_437")),
                            SMEPSErrors.INPUT_INVALID,
                            ErrorCategory.InvalidArgument,
                            this));
                        return;
                    }

                    WriteDebug(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THEVALIDATIONO_904"));
                    WriteVerbose(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THEGETBACKUPWI_716"));
                }
                else
                {
                    WriteObject(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THEINPUTPARAME_723"));
                    if (ShouldProcess(Server, "get-backup") == false)
                    {
                        ThrowTerminatingError(new ErrorRecord(
                            new Exception(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THECMDLETWASCA_615")),
                            SMEStrings.StringTable.GetString("SMEPSSNAPIN_OPERATIONCANCE_616"),
                            ErrorCategory.OperationStopped,
                            this));
                        return;
                    }

                    WriteDebug(SMEStrings.StringTable.GetString("SMEPSSNAPIN_PROCEEDINGWITH_636"));
                    WriteObject(SMEStrings.StringTable.GetString("SMEPSSNAPIN_PROCEEDINGWITH_637"));
                }

                //
                // Invoke Restore
                //
                if (!InvokeRestore())
                {
                    // InvokeRestore returns false only when an exception escaped while walking the
                    // tree; that case is reported as a terminating error.
                    ThrowTerminatingError(new ErrorRecord(
                        new Exception(SMEStrings.StringTable.GetString("SMEPSSNAPIN_FAILEDTORETRIE_401")),
                        SMEPSErrors.INVOKE_FAILED,
                        ErrorCategory.OpenError,
                        this));
                    return;
                }
            }
            catch (Exception exe)
            {
                // Any other exception is rewrapped with its message and stack trace through a
                // localized format string.
                ThrowTerminatingError(new ErrorRecord(
                    new Exception(string.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_ANUNEXPECTEDER_252"), exe.Message, exe.StackTrace)),
                    SMEPSErrors.INVOKE_FAILED,
                    ErrorCategory.OpenError,
                    this));
            }
        }

        #region Output backup based on filter

        /// <summary>
        /// Applies the storage-group filter first, then the management-group filter. For example,
        /// with Database set to SG1 and ManagementGroup set to daily, a backup of storage group sg1
        /// with retention type Daily passes both checks. The same backup in storage group SG2 is
        /// rejected at the first check.
        /// </summary>
        bool ShouldOutputBkup(string strSG, string strRetent)
        {
            bool bIsSGMatched = false;
            if (Database == null || Database.Length <= 0)
            {
                bIsSGMatched = true;
            }
            else
            {
                // The loop keeps scanning after a match; only whether any entry matches affects
                // the result.
                for (int i = 0; i < Database.Length; i++)
                {
                    if (Database[i].ToLower() == strSG.ToLower())
                    {
                        bIsSGMatched = true;
                    }
                }
            }

            if (!bIsSGMatched)
                return false;

            // With no management group given, every backup in a matching storage group is output.
            if (SMEUICommon.SMSTR.Valid(ManagementGroup) == false)
                return true;

            // The localized All value also turns the retention filter off.
            if (ManagementGroup.ToLower() == SMEStrings.StringTable.GetString("SMEPSSNAPIN_ALL_825").ToLower())
                return true;

            if (ManagementGroup.ToLower() == strRetent.ToLower())
                return true;

            return false;
        }
        #endregion

        #region Search and Restore Backup
        /// <returns>Success/Failure</returns>
        public bool InvokeRestore()
        {
            try
            {
                int nSG, j, nNoOfBackup, nSGs;
                bool bno = true;

                // nodeRoot must already be filled by ValidateInput. The outer loop covers storage
                // groups and the inner loop covers each group's backups.
                nSGs = nodeRoot.m_lstChildren.Count;
                for (nSG = 0; nSG < nSGs; nSG++)
                {
                    nNoOfBackup = nodeRoot.m_lstChildren[nSG].m_lstChildren.Count;
                    SMUIBaseLib.SMNode nodeSG = nodeRoot.m_lstChildren[nSG];

                    for (j = 0; j < nNoOfBackup; j++)
                    {
                        SMUIBaseLib.SMNode nodeBk = nodeSG.m_lstChildren[j];

                        // Details picks the wrapper type. Both wrappers read their records in the
                        // constructor, so a node whose stored data has the wrong type yields a
                        // null record. Reading it then throws, and InvokeRestore returns false.
                        if (Details == true)
                        {
                            SMEBackupInfoDetail newinfo = new SMEBackupInfoDetail(nodeSG, nodeBk);
                            // A backup is output only if it exists locally or remotely and passes
                            // ShouldOutputBkup.
                            if ((newinfo.getBkInfo().bSnapshotExisted || newinfo.getBkInfo().bRemoteBackup) &&
                                ShouldOutputBkup(newinfo.StorageGroup,newinfo.GetRetentionType()))
                            {
                                WriteObject(newinfo);
                                bno = false;
                            }
                        }
                        else
                        {
                            SMEBackupInfo newinfo = new SMEBackupInfo(nodeSG, nodeBk);
                            if (newinfo.getBkInfo().bSnapshotExisted || newinfo.getBkInfo().bRemoteBackup)
                            {
                                if (ShouldOutputBkup(newinfo.StorageGroup, newinfo.GetRetentionType()))
                                {
                                    WriteObject(newinfo);
                                    bno = false;
                                }
                            }
                        }
                    }
                }

                // bno stays true when no backup passed the filters; in that case a single message
                // string is written instead.
                if (bno)
                {
                    WriteObject(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THEREARENOBACK_729"));
                }

                return true;
            }
            catch (Exception)
            {
                // Any exception during the walk is reported to ProcessRecord as a false return.
                return false;
            }
        }
        #endregion
        #region IDisposable Members

        /// <summary>
        /// Safe dispose of the objects hold
        /// </summary>
        public void Dispose()
        {
            // The first call releases the agent and flushes the provider cache; later calls return
            // at once.
            try
            {
                //
                // already disposed?
                //
                if (bDisposed)
                    return;

                if (m_Agent != null)
                {
                    m_Agent.Dispose();
                    m_Agent = null;
                }
                // The cache is flushed even when no agent was ever created.
                SMEServiceFactory.FlushProviderCache();
            }
            catch (Exception)
            {
            }
            finally
            {
                // The object is marked disposed even if a release step threw, so cleanup is
                // attempted only once.
                bDisposed = true;
            }
        }

        /// <summary>
        /// Handle to cleanup this cmdlet
        /// </summary>
        protected override void StopProcessing()
        {
            // Stopping the pipeline releases the connection the same way the finalizer does.
            Dispose();
        }

        #endregion

        #region IsValidInput
        /// <summary>
        /// Converts the number to its decimal text and accepts it only if every character is a
        /// digit or a dot. For example, 42 gives "42" and passes, while -5 gives "-5" and fails on
        /// the minus sign.
        /// </summary>
        public bool IsValid(int nRet)
        {
            try
            {
                string validCharString = "0123456789.";
                string strBuffer = nRet.ToString();

                if (!SMEUICommon.SMSTR.Valid(strBuffer))
                    return false;
                foreach (char ch in strBuffer)
                {
                    if (validCharString.IndexOf(ch) == -1)
                    {
                        return false;
                    }
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private DateTime GetDateTime(string strBackUp)
        {
            if (strBackUp.IndexOf("__Daily") != -1)
            {
                strBackUp = strBackUp.TrimEnd("__Daily".ToCharArray());
            }
            else if (strBackUp.IndexOf("__Weekly") != -1)
            {
                strBackUp = strBackUp.TrimEnd("__Weekly".ToCharArray());
            }
            string strBkTime = strBackUp.Substring(strBackUp.Length - 19);

            string strSecond = strBkTime.Substring(strBkTime.Length - 2);
            string strMinute = strBkTime.Substring(strBkTime.Length - 5, 2);
            string strHour = strBkTime.Substring(strBkTime.Length - 8, 2);
            string strYear = strBkTime.Substring(strBkTime.Length - 13, 4);
            string strMonth = strBkTime.Substring(strBkTime.Length - 19, 2);
            string strDay = strBkTime.Substring(strBkTime.Length - 16, 2);

            int nSecond = Convert.ToInt32(strSecond);
            int nMinute = Convert.ToInt32(strMinute);
            int nHour = Convert.ToInt32(strHour);
            int nYear = Convert.ToInt32(strYear);
            int nMonth = Convert.ToInt32(strMonth);
            int nDay = Convert.ToInt32(strDay);

            DateTime d = new DateTime(nYear, nMonth, nDay, nHour, nMinute, nSecond);
            return d;
        }

        /// <summary>
        /// Returns true when no Database filter is set. Otherwise it checks that the name matches,
        /// case-insensitively, a storage-group node under nodeRoot, so it needs the tree built
        /// first.
        /// </summary>
        public bool IsValidSG(string strSG)
        {
            if (Database == null || Database.Length <= 0)
            {
                return true;
            }

            int nCount = nodeRoot.m_lstChildren.Count;
            for (int i = 0; i < nCount; i++)
            {
                string strSGName = nodeRoot.m_lstChildren[i].m_strNodeName;
                if (strSGName.ToLower() == strSG.ToLower())
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Valid Input Parameters
        /// </summary>
        public bool ValidateInput(out List<string> strLog)
        {
            // The list is created before anything else, so the out parameter is set even if
            // branding or validation fails.
            strLog = new List<string>();
            try
            {
                // A failure while getting the branding text is ignored and simply leaves the line
                // out of the log.
                string strBranding = SMEUICommon.SMEKeyStrings.SetBranding(false);
                strLog.Add(strBranding);
            }
            catch (Exception)
            {
            }

            try
            {
                WriteVerbose(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THEINPUTPARAME_521"));
                if (!SMEUICommon.SMSTR.Valid(Server))
                {
                    // With no usable Server value, the local host name becomes the target, and the
                    // default is logged.
                    Server = Dns.GetHostName();
                    strLog.Add(string.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_DEFAULTINGTOLO_216"), Server));
                }
                //
                // see what we're asked to do
                //
                if (SMEUICommon.SMSTR.Valid(ManagementGroup))
                {
                    // A given management group must match the localized Standard, Daily or Weekly
                    // value, ignoring case. Anything else is logged and ends the cmdlet with a
                    // terminating error.
                    if (ManagementGroup.ToLower() != SMEStrings.StringTable.GetString("SMEPSSNAPIN_STANDARD_819").ToLower() &&
                          ManagementGroup.ToLower() != SMEStrings.StringTable.GetString("SMEPSSNAPIN_DAILY_820").ToLower() &&
                          ManagementGroup.ToLower() != SMEStrings.StringTable.GetString("SMEPSSNAPIN_WEEKLY_821").ToLower())
                    {
                        strLog.Add(SMEStrings.StringTable.GetString("SMEPSSNAPIN_PLEASESPECIFYO_531"));
                        strLog.Add(SMEStrings.StringTable.GetString("SMEPSSNAPIN_ERRORINVALIDIN_336"));
                        ThrowTerminatingError(new ErrorRecord(
                            new Exception(SMEStrings.StringTable.GetString("SMEPSSNAPIN_ERRORINVALIDIN_336")),
                            SMEStrings.StringTable.GetString("SMEPSSNAPIN_PLEASESPECIFYO_531"),
                            ErrorCategory.InvalidArgument,
                            this));
                        return false;
                    }
                }
                //
                // check the connection to remote exchange server
                //

                m_Agent = new SMEAgent(Server);
                m_Agent.bConActive = true;
                // The provider is built around the new agent and this cmdlet; BuildTreeList is
                // later called on it.
                m_Provider = new SMERstProvider(m_Agent, this);
                WriteVerbose(string.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_CONNECTINGTOEX_535"), Server));
                // If the first connection attempt fails, the code waits one second and tries once
                // more. A second failure ends the cmdlet with a terminating error.
                bool bRet = m_Agent.ConnecttoExchangeServer(true, false, true);
                if (!bRet)
                {
                    Thread.Sleep(1000);
                    bRet = m_Agent.ConnecttoExchangeServer(true, false, true);
                    if (!bRet)
                    {
                        WriteObject(string.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_CONNECTIONTOTH_370"), Server));
                        ThrowTerminatingError(new ErrorRecord(new Exception(SMEStrings.StringTable.GetString("SMEPSSNAPIN_CONNECTIONTOTH_338")),
                                                            SMEStrings.StringTable.GetString("SMEPSSNAPIN_CONNECTIONERRO_853"),
                                                            ErrorCategory.ReadError,
                                                            this));
                        return false;
                    }
                }

                WriteVerbose(string.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_CONNECTIONTOEX_580"), Server));


                // The tree is built with the Backup, RecoveryPoint and Details filters and stored
                // in nodeRoot, which IsValidSG and InvokeRestore depend on.
                bRet = m_Provider.BuildTreeList(null, Backup, RecoveryPoint, Details, out nodeRoot);
                if (!bRet)
                {
                    WriteDebug(string.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_QUERYOFBACKUPI_368"), Server));
                    WriteVerbose(string.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_QUERYINGINFORM_174"), Server, m_Agent.m_Data.strExchHost));
                    WriteObject(string.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_ERRORQUERYOFBA_326"), Server));
                    ThrowTerminatingError(new ErrorRecord(new Exception(SMEStrings.StringTable.GetString("SMEPSSNAPIN_QUERYINGINFORM_639")),
                                                        SMEStrings.StringTable.GetString("SMEPSSNAPIN_READERROR_550"),
                                                        ErrorCategory.ReadError, this));

                    return false;
                }

                WriteVerbose(string.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_QUERYINGINFORM_178"), Server, m_Agent.m_Data.strExchHost));

                // Names not found in the tree are only reported, and validation still succeeds;
                // ShouldOutputBkup then finds no backups for them.
                if (Database != null && Database.Length > 0)
                {
                    for (int j = 0; j < Database.Length; j++)
                    {
                        if (IsValidSG(Database[j]) == false)
                        {
                            WriteDebug(string.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THESPECIFIEDSG_581"), Database));
                            WriteObject(string.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THESPECIFIEDSG_582"), Database[j]));
                        }
                    }
                }

                WriteVerbose(SMEStrings.StringTable.GetString("SMEPSSNAPIN_ALLTHEINPUTPAR_263"));

                return true;
            }
            catch (Exception exe)
            {
                WriteDebug(SMEStrings.StringTable.GetString("SMEPSSNAPIN_ANEXCEPTIONOCC_276") + exe.Message);
                // Any exception here, including ones from connecting or building the tree, is
                // passed on as the record's exception itself, with the INPUT_INVALID id.
                ThrowTerminatingError(new ErrorRecord(exe,
                                                    SMEPSErrors.INPUT_INVALID,
                                                    ErrorCategory.InvalidArgument,
                                                    SMEStrings.StringTable.GetString("SMEPSSNAPIN_GETBACKUP_905")));

                return false;
            }
        }

        #endregion
    }
}
