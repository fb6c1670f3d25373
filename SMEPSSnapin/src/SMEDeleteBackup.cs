/*
 * Deletes one SnapManager backup from an Exchange server as a PowerShell cmdlet. ProcessRecord
 * first runs ValidateInput, which connects an SMEAgent to the server and builds the backup tree
 * into nodeRoot. It then finds the requested backup with ValidateBkup, checks its snapshot tag and
 * the SnapVault secondary list, and fetches the backup's data record from the service into
 * m_pDataInfo. After a confirmation step, InvokeRestore passes that record, the server name and
 * the remote-backup switch to the service's DeleteSingleBackup call. Most problems end in
 * terminating errors, and Dispose, reached from StopProcessing or the finalizer, releases the
 * agent and flushes the service provider cache.
 */
using System;

namespace SMEPSSnapin
{
    /// <summary>
    /// The verb "delete" and noun "backup" make the command name delete-backup.
    /// SupportsShouldProcess lets the ShouldProcess call in ProcessRecord honour -WhatIf and
    /// -Confirm.
    /// </summary>
    [System.Management.Automation.Cmdlet("delete", "backup", SupportsShouldProcess = true)]
    public class SMEDeleteBackup : System.Management.Automation.Cmdlet, System.IDisposable
    {
        /// <summary>
        /// The finalizer runs the same Dispose as StopProcessing. The bDisposed flag turns any
        /// second call into an early return, so the agent is released at most once.
        /// </summary>
        ~SMEDeleteBackup()
        {
            this.Dispose();
        }
        /// <summary>
        /// Runs once before any records. It only emits a verbose message from the string table; no
        /// connection exists yet.
        /// </summary>
        protected override void BeginProcessing()
        {
            WriteVerbose(SMEStrings.StringTable.GetString("SMEPSSNAPIN_STARTINGDELETE_690"));
        }
        /// <summary>
        /// Validation must finish before deletion because ValidateInput fills m_pDataInfo, which
        /// InvokeRestore sends to the service. A false result from validation leads to a
        /// ShouldContinue prompt, a true result to a ShouldProcess check, and either may stop the
        /// pipeline before the delete call.
        /// </summary>
        protected override void ProcessRecord()
        {
            try
            {
                System.Collections.Generic.List<string> strLog = null;

                WriteVerbose(SMEStrings.StringTable.GetString("SMEPSSNAPIN_PROCESSINGDELE_643"));
                System.Boolean bRet = false;
                bRet = ValidateInput(out strLog);
                // WriteObject without the enumerate flag writes the whole list as a single
                // pipeline object. The list holds the branding text and any note about a defaulted
                // server, not one line per object.
                WriteObject(strLog);

                if (bRet == false)
                {
                    // ShouldContinue asks the user directly. Declining raises an InvalidArgument
                    // terminating error tagged with SMEPSErrors.INPUT_INVALID.
                    bool ok = ShouldContinue(SMEStrings.StringTable.GetString("SMEPSSNAPIN_PLEASECHECKTHE_863"), SMEStrings.StringTable.GetString("SMEPSSNAPIN_SNAPMANAGERFOR_827"));
                    if (ok == false)
                    {
                        ThrowTerminatingError(new System.Management.Automation.ErrorRecord(new System.Exception(SMEStrings.StringTable.GetString("SMEPSSNAPIN_INPUTNOTVALID_437")), SMEPSErrors.INPUT_INVALID, System.Management.Automation.ErrorCategory.InvalidArgument, this));
                        return;
                    }

                    WriteDebug(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THEVALIDATIONO_903"));
                    WriteVerbose(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THEDELETEBACKU_714"));
                }
                else
                {
                    WriteObject(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THEINPUTPARAME_724"));
                    // ShouldProcess returns false under -WhatIf or when the user refuses a
                    // -Confirm prompt. Either case ends in an OperationStopped terminating error
                    // before anything is deleted.
                    if (ShouldProcess(this.Server, "delete-backup") == false)
                    {
                        ThrowTerminatingError(new System.Management.Automation.ErrorRecord(new System.Exception(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THECMDLETWASCA_615")), SMEStrings.StringTable.GetString("SMEPSSNAPIN_OPERATIONCANCE_616"), System.Management.Automation.ErrorCategory.OperationStopped, this));
                        return;
                    }

                    WriteDebug(SMEStrings.StringTable.GetString("SMEPSSNAPIN_PROCEEDINGWITH_631"));
                    WriteObject(SMEStrings.StringTable.GetString("SMEPSSNAPIN_PROCEEDINGWITH_632"));
                }

                // InvokeRestore reports service failures through its boolean result rather than by
                // throwing. A false result is turned here into an OpenError terminating error with
                // SMEPSErrors.INVOKE_FAILED.
                bool bResult = InvokeRestore();
                if (bResult == false)
                {
                    ThrowTerminatingError(
                        new System.Management.Automation.ErrorRecord(new System.Exception(SMEStrings.StringTable.GetString("SMEPSSNAPIN_FAILEDTOINVOKE_392")),
                                                      SMEPSErrors.INVOKE_FAILED,
                                                      System.Management.Automation.ErrorCategory.OpenError,
                                                      this
                            ));
                    return;
                }
            }
            catch (System.Exception e)
            {
                // Any exception from the try block is rewrapped with its message and stack trace
                // inserted into a string-table format, under the same INVOKE_FAILED id as a failed
                // delete call.
                ThrowTerminatingError(
                   new System.Management.Automation.ErrorRecord(new System.Exception(string.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_ANUNEXPECTEDER_251"), e.Message, e.StackTrace)),
                                                 SMEPSErrors.INVOKE_FAILED,
                                                 System.Management.Automation.ErrorCategory.OpenError,
                                                 this
                       ));
            }
        }

        /// <summary>
        /// Searches the two-level tree built by BuildTreeList: the root's children are storage
        /// groups, and their children are backups. Each pair is wrapped in an SMEBackupInfo, and
        /// the first whose Backup name matches (ignoring case) is stored in bkInfo. When Database
        /// is set, the StorageGroup must match too. Example: Backup "Daily1" with no Database picks
        /// the first "daily1" in any group; adding Database "SG2" skips matches in other groups.
        /// Returns false when nothing matches, leaving bkInfo untouched.
        /// </summary>
        private bool ValidateBkup()
        {
            string strBkup = this.Backup;
            int nSGCount = this.nodeRoot.m_lstChildren.Count;
            for (int i = 0; i < nSGCount; i++)
            {
                int nBkupCount = this.nodeRoot.m_lstChildren[i].m_lstChildren.Count;
                SMUIBaseLib.SMNode nodeSGItem = this.nodeRoot.m_lstChildren[i];
                for (int j = 0; j < nBkupCount; j++)
                {
                    SMUIBaseLib.SMNode nodeBkupItem = nodeSGItem.m_lstChildren[j];
                    SMEBackupInfo info = new SMEBackupInfo(nodeSGItem, nodeBkupItem);
                    if (SMEUICommon.SMSTR.Valid(this.Database))
                    {
                        if (info.Backup.ToLower() == strBkup.ToLower() && info.StorageGroup.ToLower() == this.Database.ToLower())
                        {
                            this.bkInfo = info;
                            return true;
                        }
                    }
                    else if (info.Backup.ToLower() == strBkup.ToLower())
                    {
                        this.bkInfo = info;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Performs the actual deletion despite its name: it calls the service's DeleteSingleBackup
        /// with m_pDataInfo, which must already have been filled by ValidateInput. Each exception
        /// type is converted to a numeric code and a message, and the method returns false. The
        /// generic FaultException&lt;SmException&gt; catch must precede the plain FaultException
        /// catch because it derives from it.
        /// </summary>
        public bool InvokeRestore()
        {
            System.UInt32 nRet = 0;
            try
            {
                // The NoUTMRestore switch converts implicitly to bool and becomes the record's
                // bDelLogFiles flag sent with the delete request.
                m_pDataInfo.bDelLogFiles = NoUTMRestore;
                if (m_Agent.ValidateISnapMgr() == true)
                {
                    // Copies the SnapVault secondary pairs into m_pDataInfo just before the call.
                    // This may raise a terminating error if the pairs cannot be parsed.
                    PopulateSnapvaultSecondariesInput();
                    m_Agent.ServiceProvider.deletion.DeleteSingleBackup(m_pDataInfo, this.Server, RemoteBackup);
                }
            }
            catch (System.ServiceModel.ProtocolException rpe)
            {
                nRet = (System.UInt32)System.Runtime.InteropServices.Marshal.GetHRForException(rpe);
                WriteObject(string.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_ANERROROCCURRE_223"), rpe.Message));
                return false;
            }
            catch (System.ServiceModel.FaultException<GaldaLor.SnapManager.SMEServices.SmException> rfe)
            {
                // A service-side SmException carries its own error code, so that code is used
                // directly. The other handlers derive an HRESULT from the exception with
                // Marshal.GetHRForException.
                nRet = (System.UInt32)rfe.Detail.ErrorCode;
                WriteObject(string.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_ANERROROCCURRE_223"), rfe.Message));
                return false;
            }
            catch (System.ServiceModel.FaultException fe)
            {
                nRet = (System.UInt32)System.Runtime.InteropServices.Marshal.GetHRForException(fe);
                WriteObject(string.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_ANERROROCCURRE_223"), fe.Message));
                return false;
            }
            catch (System.Exception e)
            {
                nRet = (System.UInt32)System.Runtime.InteropServices.Marshal.GetHRForException(e);
                WriteObject(string.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_ANERROROCCURRE_223"), e.Message));
                return false;
            }

            if (SMEUICommon.SMEHResults.FAILED(nRet))
            {
                string strErr = string.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_FAILEDTODELETE_378"), SMEUICommon.SmeErrors.GetErrorDescription((Int32)nRet));
                WriteObject(strErr);
                return false;
            }

            WriteObject(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THESPECIFIEDSN_744"));
            return true;
        }

        /// <summary>
        /// Reads and writes through to data.Server rather than a plain field.
        /// ValueFromPipelineByPropertyName lets a piped object's Server property bind here. When
        /// empty, ValidateInput replaces it with the local host name.
        /// </summary>
        [System.Management.Automation.Alias("svr")]
        [System.Management.Automation.Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
        public string Server
        {
            get
            {
                return this.data.Server;
            }
            set
            {
                this.data.Server = value;
            }
        }

        /// <summary>
        /// Stored in strSG and compared by ValidateBkup with each backup's StorageGroup, ignoring
        /// case. When left empty, a backup name match in any group is accepted.
        /// </summary>
        [System.Management.Automation.Alias("dbs")]
        [System.Management.Automation.Parameter(Mandatory = false)]
        public string Database
        {
            get
            {
                return this.strSG;
            }
            set
            {
                this.strSG = value;
            }
        }

        /// <summary>
        /// Mandatory; matched against backup names in the tree ignoring case. ValidateInput also
        /// checks its end and contents against SIF_TAILFIX_RECENTSHOT.
        /// </summary>
        [System.Management.Automation.Alias("bkup")]
        [System.Management.Automation.Parameter(Mandatory = true)]
        public string Backup
        {
            get
            {
                return this.strBackup;
            }
            set
            {
                this.strBackup = value;
            }
        }

        /// <summary>
        /// Becomes m_pDataInfo.bDelLogFiles in InvokeRestore. ValidateInput writes an extra warning
        /// to the pipeline when it is set.
        /// </summary>
        [System.Management.Automation.Parameter(Mandatory = false)]
        [System.Management.Automation.Alias("noutm")]
        public System.Management.Automation.SwitchParameter NoUTMRestore
        {
            get
            {
                return this.bNoUTMRestore;
            }
            set
            {
                this.bNoUTMRestore = value;
            }
        }

        /// <summary>
        /// When set, ValidateInput rejects a snapshot whose bRemoteBackup flag is false.
        /// InvokeRestore passes the switch on to DeleteSingleBackup.
        /// </summary>
        [System.Management.Automation.Alias("rmbk")]
        [System.Management.Automation.Parameter(Mandatory = false)]
        public System.Management.Automation.SwitchParameter RemoteBackup
        {
            get
            {
                return this.bRemoteBackup;
            }
            set
            {
                this.bRemoteBackup = value;
            }
        }
        
        /// <summary>
        /// Expected layout: element 0 is the pair count as an integer, and every later element is
        /// "system:volume". Example: {"2", "f1:v1", "f2:v2"}. A null value skips all SnapVault
        /// handling.
        /// </summary>
        [System.Management.Automation.Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
        [System.Management.Automation.Alias("vaultsec")]
        public string[] SnapVaultSecondary
        {
            get
            {
                return this.m_SnapVaultSecondary;
            }
            set
            {
                this.m_SnapVaultSecondary = value;
            }
        }

        /// <summary>
        /// Called when the pipeline is stopped, such as by Ctrl+C. It releases the agent
        /// immediately instead of waiting for the finalizer.
        /// </summary>
        protected override void StopProcessing()
        {
            this.Dispose();
        }

        /// <summary>
        /// Disposes and clears m_Agent if present, then flushes the provider cache even when there
        /// was no agent. Exceptions are swallowed, and the finally block sets bDisposed even after
        /// a failure, so later calls do nothing.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (bDisposed == true)
                {
                    return;
                }

                if (this.m_Agent != null)
                {
                    this.m_Agent.Dispose();

                    this.m_Agent = null;
                }
                GaldaLor.SnapManager.SMEServices.SMEServiceFactory.FlushProviderCache();
            }
            catch (System.Exception)
            {
            }
            finally
            {
                this.bDisposed = true;
            }
        }
        /// <summary>
        /// Reads the DAG flag on the agent's connection data, so it needs m_Agent to be connected.
        /// When the flag is set, it writes an explanation and raises an InvalidArgument terminating
        /// error instead of returning. The method only returns normally with false.
        /// </summary>
        public bool IsInvalidDAGDeleteAttempt()
        {
            bool bRet = false;
            if (m_Agent.m_Data.m_bDAG)
            {
                string strMsg = "\n" + SMEStrings.StringTable.GetString("SMEUISNAPIN_YOUARECONNECTED_4068") + " " + SMEStrings.StringTable.GetString("SMEUISNAPIN_HOWEDELETIONCA_4102") + "\n\n" + SMEStrings.StringTable.GetString("SMEUISNAPIN_PLEASECONNECTTO_4103");
                WriteObject(strMsg);

                strMsg = SMEStrings.StringTable.GetString("SMEUISNAPIN_HOWEDELETIONCA_4102");
                ThrowTerminatingError(new System.Management.Automation.ErrorRecord(new System.Exception(strMsg), strMsg, System.Management.Automation.ErrorCategory.InvalidArgument, this));
                bRet = true;
            }
            return bRet;

        }
        /// <summary>
        /// Formats the integer with ToString and accepts it only if every character is a digit or
        /// '.'. Example: 42 gives "42" and true; -5 gives "-5", and '-' is not in the allowed set,
        /// so false. Any exception also yields false.
        /// </summary>
        public bool IsValid(int nRet)
        {
            bool bRet;
            try
            {
                string strLegalNum = "0123456789.";
                string strNum = nRet.ToString();

                if (SMEUICommon.SMSTR.Valid(strNum) == false)
                {
                    bRet = false;
                    return bRet;
                }

                foreach (char chr in strNum)
                {
                    if (strLegalNum.IndexOf(chr) == -1)
                    {
                        bRet = false;
                        return bRet;
                    }
                }
                bRet = true;
            }
            catch (System.Exception)
            {
                bRet = false;
            }
            return bRet;
        }
        /// <summary>
        /// Uses the same character test as the integer overload, but float.ToString uses the
        /// current culture and may use exponent notation. Example: 1.5 gives "1.5" and true under a
        /// '.' separator; 1E+20 contains 'E' and '+' and gives false; a comma decimal separator
        /// also gives false.
        /// </summary>
        public bool IsValid(float fRet)
        {
            bool bRet;
            try
            {
                string strLegalNum = "0123456789.";
                string strNum = fRet.ToString();

                if (SMEUICommon.SMSTR.Valid(strNum) == false)
                {
                    bRet = false;
                    return bRet;
                }

                foreach (char chr in strNum)
                {
                    if (strLegalNum.IndexOf(chr) == -1)
                    {
                        bRet = false;
                        return bRet;
                    }
                }
                bRet = true;

            }
            catch (System.Exception)
            {
                bRet = false;
            }
            return bRet;

        }
        public bool ValidateInput(out System.Collections.Generic.List<string> strLog) // validate all the input params
        {
            // The list is created before any other step, so the caller always receives a non-null
            // log even when a later step throws.
            strLog = new System.Collections.Generic.List<string>();
            try
            {
                // A failure to obtain the branding text is ignored, so the log may start without
                // it.
                string strBranding = SMEUICommon.SMEKeyStrings.SetBranding(false);
                strLog.Add(strBranding);
            }
            catch (System.Exception)
            {
                // do nothing
            }
            try
            {
                WriteVerbose(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THEINPUTPARAME_521"));
                if (SMEUICommon.SMSTR.Valid(this.Server) == false)
                {
                    // Assigning Server writes to data.Server, and the later agent construction,
                    // messages and ShouldProcess call all use this host name.
                    this.Server = System.Net.Dns.GetHostName();
                    strLog.Add(string.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_DEFAULTINGTOLO_216"), this.Server));
                }

                /* vaidate snap vault secondary param*/
                if (!ValidateRemoteVolumesParam())
                {
                    WriteObject("\nInvalid Input: Please provide snapvault secondary volume and storage system details.");
                    ThrowTerminatingError(new System.Management.Automation.ErrorRecord(new System.Exception("Please specify the correct snapVault secondary volume required for the delete using <storage system:volume name> format"),"[Invalid Input]",System.Management.Automation.ErrorCategory.OpenError,this));
                }

                // The agent needs the final Server value, so it is built only after the default
                // has been applied. The provider wraps the agent and this cmdlet and is used for
                // the tree query and snapshot lookups.
                this.m_Agent = new SMEAgent(Server);
                this.m_Agent.bConActive = true;
                this.m_Provider = new SMERstProvider(this.m_Agent, this);

                WriteVerbose(String.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_CONNECTINGTOEX_535"), this.Server));
                bool bRet = this.m_Agent.ConnecttoExchangeServer(true, false, true);  // attempt a second time
                if (bRet == false)
                {
                    // Connection is tried at most twice, with a one-second pause between attempts.
                    // A second failure ends with a ReadError terminating error.
                    System.Threading.Thread.Sleep(1000);
                    bRet = this.m_Agent.ConnecttoExchangeServer(true, false, true);
                    if (bRet == false)
                    {
                        WriteObject(string.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_CONNECTIONTOTH_370"), this.Server));
                        ThrowTerminatingError(new System.Management.Automation.ErrorRecord(new System.Exception(SMEStrings.StringTable.GetString("SMEPSSNAPIN_CONNECTIONTOTH_338")), SMEStrings.StringTable.GetString("SMEPSSNAPIN_CONNECTIONERRO_853"), System.Management.Automation.ErrorCategory.ReadError, this));
                        return (false);
                    }
                }
                WriteVerbose(String.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_CONNECTIONTOEX_580"), this.Server));

                // Fills nodeRoot with the storage group and backup tree that ValidateBkup
                // searches. A false result stops here, so ValidateBkup never sees a null root from
                // a failed query.
                bRet = this.m_Provider.BuildTreeList(null, null, false, false, out this.nodeRoot);
                if (bRet == false)
                {
                    WriteDebug(String.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_QUERYOFBACKUPI_368"), this.Server));
                    WriteVerbose(String.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_QUERYINGINFORM_176"), this.Server, this.m_Agent.m_Data.strExchHost));
                    WriteObject(string.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_ERRORQUERYOFBA_326"), this.Server));
                    ThrowTerminatingError(new System.Management.Automation.ErrorRecord(new System.Exception(SMEStrings.StringTable.GetString("SMEPSSNAPIN_QUERYINGINFORM_639")), SMEStrings.StringTable.GetString("SMEPSSNAPIN_READERROR_550"), System.Management.Automation.ErrorCategory.ReadError, this));
                    return (false);
                }



                WriteVerbose(String.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_QUERYINGINFORM_178"), this.Server, this.m_Agent.m_Data.strExchHost));

                WriteObject(String.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_BACKUPTOBEDELE_293"), this.Backup));
                if (SMEUICommon.SMSTR.Valid(this.Database))
                {
                    WriteObject(String.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_SPECIFIEDSTORA_686"), this.Database));
                }
                else
                {
                    WriteObject(SMEStrings.StringTable.GetString("SMEPSSNAPIN_NOSTORAGEGROUP_614"));
                }

                // On success, ValidateBkup leaves the chosen backup in bkInfo, which every later
                // step here relies on. Both failure branches end in an InvalidArgument terminating
                // error whose message includes the Database only when one was given.
                bool bres = ValidateBkup();
                if (bres == false)
                {
                    if (SMEUICommon.SMSTR.Valid(this.Database))
                    {
                        WriteDebug(string.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THESPECIFIEDBA_231"), this.Backup, this.Database, this.Server));
                        WriteDebug(string.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THESPECIFIEDBA_232"), this.Backup, this.Database, this.Server));
                        ThrowTerminatingError(new System.Management.Automation.ErrorRecord(new System.Exception(String.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THESPECIFIEDBA_27"), this.Backup, this.Database, this.Server)), SMEStrings.StringTable.GetString("SMEPSSNAPIN_INVALIDBACKUPS_28"), System.Management.Automation.ErrorCategory.InvalidArgument, this));
                    }
                    else
                    {
                        WriteDebug(String.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THESPECIFIEDBA_30"), this.Backup, this.Server));
                        WriteObject(String.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THESPECIFIEDBA_30"), this.Backup, this.Server));
                        ThrowTerminatingError(new System.Management.Automation.ErrorRecord(new System.Exception(String.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THESPECIFIEDBA_30"), this.Backup, this.Server)), SMEStrings.StringTable.GetString("SMEPSSNAPIN_INVALIDBACKUP_29"), System.Management.Automation.ErrorCategory.InvalidArgument, this));
                    }

                    return false;
                }

                {
                    SMUIBaseLib.SMNode spBackup = this.bkInfo.GetBkUp();
                    object oSnapTag = null;
                    // The backup node's "DATA" entry holds the snapshot tag. Without it, the
                    // backup cannot be tied to a snapshot, so the method stops with a terminating
                    // error.
                    if (spBackup.m_Data.TryGetValue("DATA", out oSnapTag) == false)
                    {
                        ThrowTerminatingError(new System.Management.Automation.ErrorRecord(new System.Exception(String.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THESPECIFIEDBA_30"), this.Backup, this.Server)), SMEStrings.StringTable.GetString("SMEPSSNAPIN_FAILEDTOGETBAC_24"), System.Management.Automation.ErrorCategory.InvalidArgument, this));
                        return false;
                    }

                    // An "as" cast yields null rather than throwing when the stored object is not
                    // a SnapTag. SnapTag.IsValid then decides whether the block below runs.
                    SMEUICommon.SnapTag oTag = (oSnapTag as SMEUICommon.SnapTag);

                    if (SMEUICommon.SnapTag.IsValid(oTag) == true)
                    {
                        // sgIdx and snapIdx locate this backup inside the provider's rgSGDir array
                        // and that entry's snapshot list. They are used for the service lookup and
                        // the remote-backup check below.
                        System.UInt32 nSnapIdx = oTag.snapIdx;
                        System.UInt32 nSGIdx = oTag.sgIdx;
                        bool bSnapExist = oTag.bDidSnapshotExist;
                        bool bIsEseFile = oTag.bIsEseFiled;

                        if (bSnapExist == true)
                        {
                            m_Provider.m_strInfoPath = System.String.Empty;
                            m_Provider.m_strParameter = System.String.Empty;
                            m_Provider.m_rgLogInfo = null;
                            m_Provider.m_rgTruncateLogInfo = null;
                            m_Provider.m_rgSGInfo = null;

                            int nLen = SMEUICommon.SMEKeyStrings.SIF_TAILFIX_RECENTSHOT.Length;
                            string strName = bkInfo.Backup;
                            // The last nLen characters of the backup name are compared with
                            // SIF_TAILFIX_RECENTSHOT, ignoring case. Example: a name of the form
                            // "A" + suffix ends with it and is refused outright with an
                            // InvalidOperation terminating error.
                            if (strName.Substring((strName.Length - nLen), nLen).ToLower() == SMEUICommon.SMEKeyStrings.SIF_TAILFIX_RECENTSHOT.ToLower())
                            {
                                {
                                    WriteObject(SMEStrings.StringTable.GetString("SMEPSSNAPIN_YOUCANNOTDELET_12"));
                                    ThrowTerminatingError(new System.Management.Automation.ErrorRecord(new System.Exception(SMEStrings.StringTable.GetString("SMEPSSNAPIN_YOUCANNOTDELET_12")), SMEStrings.StringTable.GetString("SMEPSSNAPIN_CANNOTDELETETH_13"), System.Management.Automation.ErrorCategory.InvalidOperation, this));
                                    return false;
                                }
                            }

                            // Reached only when the name does not end with the suffix. IndexOf is
                            // case-sensitive and finds the suffix anywhere, so a name of the form
                            // suffix + "A" gets a ShouldContinue prompt, and declining raises the
                            // same error as the outright refusal.
                            if (strName.IndexOf(SMEUICommon.SMEKeyStrings.SIF_TAILFIX_RECENTSHOT) != -1)
                            {
                                bool rck = ShouldContinue(SMEStrings.StringTable.GetString("SMEPSSNAPIN_ITISNOTRECOMME_864"),
                                                        SMEStrings.StringTable.GetString("SMEPSSNAPIN_DELETEBACKUP_865"));
                                if (rck == false)
                                {
                                    ThrowTerminatingError(new System.Management.Automation.ErrorRecord(new System.Exception(SMEStrings.StringTable.GetString("SMEPSSNAPIN_YOUCANNOTDELET_12")), SMEStrings.StringTable.GetString("SMEPSSNAPIN_CANNOTDELETETH_13"), System.Management.Automation.ErrorCategory.InvalidOperation, this));
                                    return false;
                                }
                            }

                            if (m_Provider.m_svrSME.ValidateISnapMgr() == true)
                            {
                                // DAG - check whether the deletion is done on the DAG server or not
                                if (IsInvalidDAGDeleteAttempt() == true)
                                    return false;

                                // Both arrays must be present before the tag's indexes are used.
                                // If either is null, the else branch raises an InvalidArgument
                                // terminating error.
                                if ((m_Provider.m_pSnapInfo.rgSGDir != null) && (m_Provider.m_pSnapInfo.rgSGDir[nSGIdx].rgSnapShot != null))
                                {
                                    System.UInt32 nRet = 0;
                                    try
                                    {
                                        // Fills m_pDataInfo with the backup's data record, which
                                        // is printed below and later sent by InvokeRestore.
                                        // Failures are caught and turned into a numeric code
                                        // instead of propagating.
                                        m_Provider.m_svrSME.ServiceProvider.backup.GetConcurrentBackupsInfo(m_Provider.m_pSnapInfo.rgSGDir[nSGIdx], nSnapIdx, out m_pDataInfo);
                                    }
                                    catch (System.ServiceModel.ProtocolException rpe)
                                    {
                                        nRet = (System.UInt32)System.Runtime.InteropServices.Marshal.GetHRForException(rpe);
                                    }
                                    catch (System.ServiceModel.FaultException<GaldaLor.SnapManager.SMEServices.SmException> rfe)
                                    {
                                        nRet = (System.UInt32)rfe.Detail.ErrorCode;

                                    }
                                    catch (System.ServiceModel.FaultException fe)
                                    {
                                        nRet = (System.UInt32)System.Runtime.InteropServices.Marshal.GetHRForException(fe);
                                    }
                                    catch (System.Exception e)
                                    {
                                        nRet = (System.UInt32)System.Runtime.InteropServices.Marshal.GetHRForException(e);
                                    }

                                    // nRet stays 0 when the service call returns normally, so only
                                    // a caught exception with a failing code reaches this error
                                    // branch.
                                    if (SMEUICommon.SMEHResults.FAILED(nRet))
                                    {
                                        string strErr = String.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_FAILEDTOGETSPE_387"), SMEUICommon.SmeErrors.GetErrorDescription((Int32)nRet));
                                        WriteObject(strErr);
                                        ThrowTerminatingError(new System.Management.Automation.ErrorRecord(new System.Exception(strErr),
                                                                     SMEStrings.StringTable.GetString("SMEPSSNAPIN_FAILEDTOGETBAC_24"),
                                                                     System.Management.Automation.ErrorCategory.InvalidArgument,
                                                                     this
                                            ));
                                        return false;
                                    }

                                    // With -RemoteBackup, the snapshot found through the tag
                                    // indexes must itself be flagged as a remote backup. Otherwise
                                    // validation stops before any deletion.
                                    if (RemoteBackup == true && m_Provider.m_pSnapInfo.rgSGDir[nSGIdx].rgSnapShot[nSnapIdx].bRemoteBackup == false)
                                    {
                                        ThrowTerminatingError(new System.Management.Automation.ErrorRecord(new System.Exception(SMEStrings.StringTable.GetString("SMEPSSNAPIN_YOUARESELECTIN_50")),
                                                                     SMEStrings.StringTable.GetString("SMEPSSNAPIN_THEARCHIVEDBAC_51"),
                                                                     System.Management.Automation.ErrorCategory.InvalidArgument,
                                                                     this
                                            ));
                                        return false;
                                    }
                                }
                                else
                                {
                                    ThrowTerminatingError(new System.Management.Automation.ErrorRecord(new System.Exception(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THEREFERENCETO_37")),
                                                                 SMEStrings.StringTable.GetString("SMEPSSNAPIN_INVALIDREFEREN_38"),
                                                                 System.Management.Automation.ErrorCategory.InvalidArgument,
                                                                 this
                                        ));
                                    return false;
                                }
                            }
                            else
                            {
                                ThrowTerminatingError(new System.Management.Automation.ErrorRecord(new System.Exception(SMEStrings.StringTable.GetString("SMEPSSNAPIN_SNAPMANAGERSER_44")),
                                                              SMEStrings.StringTable.GetString("SMEPSSNAPIN_SNAPMANAGERSER_45"),
                                                              System.Management.Automation.ErrorCategory.InvalidArgument,
                                                              this
                                     ));
                                return false;
                            }

                            // The service may return without filling the out record. Continuing
                            // would leave InvokeRestore nothing to send, so this raises an
                            // InvalidData terminating error.
                            if (m_pDataInfo == null)
                            {
                                ThrowTerminatingError(new System.Management.Automation.ErrorRecord(new System.Exception(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THESNAPSHOTINF_46")),
                                                             SMEStrings.StringTable.GetString("SMEPSSNAPIN_SNAPSHOTINFORM_47"),
                                                             System.Management.Automation.ErrorCategory.InvalidData,
                                                             this
                                    ));
                                return false;
                            }
							// Summarises the snapshot about to be deleted as one pipeline object
							// built from fields of m_pDataInfo.
							SMESnapShot Snap = new SMESnapShot();
                            Snap.SnapShotName = m_pDataInfo.strSnapshot;
                            Snap.StorageGroup = m_pDataInfo.strSGName;
                            Snap.Log_or_SnapInfo_LUN = m_pDataInfo.strLogSIFDisk;
                            Snap.LUNs = m_pDataInfo.strVDisks;
                            Snap.Log_or_SnapInfo_SnapShot = m_pDataInfo.strLogSIFSnapShot;

                            WriteObject(Snap);

                            // Lists other backups that share this snapshot, one SMESharedBackup
                            // object each. The loop runs cCoBackups times and skips null entries
                            // in pCoBackInfo.
                            if (m_pDataInfo.pCoBackInfo != null)
                            {
                                if (m_pDataInfo.cCoBackups > 0)
                                {
                                    WriteObject(SMEStrings.StringTable.GetString("SMEPSSNAPIN_BACKUPSSHARING_292"));
                                }

                                for (System.UInt32 j = 0; j < m_pDataInfo.cCoBackups; j++)
                                {
                                    if (m_pDataInfo.pCoBackInfo[j] != null)
                                    {
										SMESharedBackup obk = new SMESharedBackup();
                                        obk.StorageGroup = m_pDataInfo.pCoBackInfo[j].strSG;
                                        obk.LUN = m_pDataInfo.pCoBackInfo[j].strVDisks;
                                        obk.SnapInfoPath = m_pDataInfo.pCoBackInfo[j].strSIFPath;
                                        obk.LogDisk = m_pDataInfo.pCoBackInfo[j].strLogDisk;
                                        WriteObject(obk);
                                    }
                                }
                            }

                            if (NoUTMRestore == true)
                            {
                                WriteObject(SMEStrings.StringTable.GetString("SMEPSSNAPIN_UPTOTHEMINUTER_784"));
                                WriteWarning(SMEStrings.StringTable.GetString("SMEPSSNAPIN_WARNINGBACKUPS_791"));
                            }
                            else
                            {
                                WriteObject(SMEStrings.StringTable.GetString("SMEPSSNAPIN_UPTOTHEMINUTER_783"));
                            }

                            if (RemoteBackup == true)
                                WriteObject(SMEStrings.StringTable.GetString("SMEPSSNAPIN_WILLDELETEREMO_793"));
                            else
                                WriteObject(SMEStrings.StringTable.GetString("SMEPSSNAPIN_WILLDELETELOCA_792"));
                        }
                        else
                        {
                            ThrowTerminatingError(new System.Management.Automation.ErrorRecord(new System.Exception(SMEStrings.StringTable.GetString("SMEPSSNAPIN_YOUCANNOTDELET_179")), SMEStrings.StringTable.GetString("SMEPSSNAPIN_YOUCANNOTDELET_179"), System.Management.Automation.ErrorCategory.InvalidArgument, this));
                            return false;
                        }
                    }
                }
                // Reached with true after every check passes. It is also reached when the snapshot
                // tag fails SnapTag.IsValid, because that block has no else branch.
                WriteVerbose(SMEStrings.StringTable.GetString("SMEPSSNAPIN_ALLTHEINPUTPAR_263"));
                return true;
            }
            catch (System.Exception e)
            {
                // Catches exceptions raised anywhere above and reraises the original exception as
                // an InvalidArgument terminating error tagged INPUT_INVALID. A string-table
                // message is used as the target object.
                WriteDebug(SMEStrings.StringTable.GetString("SMEPSSNAPIN_ANEXCEPTIONOCC_276") + e.Message);

                ThrowTerminatingError(
                    new System.Management.Automation.ErrorRecord(
                        e,
                        SMEPSErrors.INPUT_INVALID,
                        System.Management.Automation.ErrorCategory.InvalidArgument,
                        SMEStrings.StringTable.GetString("SMEPSSNAPIN_DELETEBACKUP_865")
                    )
                );
                return false;
            }
        }

        /// <summary>
        /// Parses SnapVaultSecondary into parallel lists: the text before ':' goes to pFilerList
        /// and the text after it to pVolList. Element 0 is parsed as an integer, but its value is
        /// not compared here. Example: {"2", "f1:v1", "f2:v2"} yields filers f1, f2 and volumes v1,
        /// v2.
        /// </summary>
        private bool GetRemoteVolumeFilerList(ref System.Collections.Generic.List<string> pVolList, ref System.Collections.Generic.List<string> pFilerList)
        {
            try
            {
                if (this.SnapVaultSecondary != null && this.SnapVaultSecondary.Length > 0)
                {
                    string count = this.SnapVaultSecondary[0];
                    int pairCount = int.Parse(count);
                    for (int index = 1; index < this.SnapVaultSecondary.Length; index++)
                    {
                        string filerVolPair = this.SnapVaultSecondary[index];
                        string[] fList_vList = filerVolPair.Split(':');
                        if (fList_vList.Length == 2)
                        {
                            pFilerList.Add(fList_vList[0]);
                            pVolList.Add(fList_vList[1]);
                        }
                        else
                        {
                            // "f1:v1:x" splits into three parts and "f1" into one, and both reach
                            // this throw. The catch then clears both lists so the caller sees no
                            // partial result.
                            throw new System.Exception("Please specify the snapVault secondary volume in the format <storage system name>:<volume name>.");
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                WriteObject(ex.Message);
                pVolList.Clear();
                pFilerList.Clear();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs early in ValidateInput, before any connection, to reject malformed SnapVault input.
        /// A null or empty array passes. Otherwise element 0 must parse as an integer equal to the
        /// number of remaining elements, and each of those must split on ':' into exactly two
        /// parts.
        /// </summary>
        private bool ValidateRemoteVolumesParam()
        {
            try
            {
                if (this.SnapVaultSecondary != null && this.SnapVaultSecondary.Length > 0)
                {
                    string count = this.SnapVaultSecondary[0];
                    int pairCount = int.Parse(count);

                    // Example: {"2", "f1:v1"} has one pair after the count, so 2 != 1 and
                    // validation fails. A non-numeric count fails earlier because int.Parse
                    // throws.
                    if (pairCount != (this.SnapVaultSecondary.Length - 1))
                    {
                        throw new System.Exception("Incorrect user input for snapvault secondary volumes");
                    }

                    for (int index = 1; index < this.SnapVaultSecondary.Length; index++)
                    {
                        string filerVolPair = this.SnapVaultSecondary[index];
                        string[] fList_vList = filerVolPair.Split(':');
                        if (fList_vList.Length != 2)
                        {
                            throw new System.Exception("Please specify the snapVault secondary volume in the format <storage system name>:<volume name>.");
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                WriteObject("Validation failed for snapvault secondary volumes user input.");
                WriteObject(ex.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Called from InvokeRestore just before DeleteSingleBackup, when m_pDataInfo already
        /// exists. A non-null but empty array gives empty lists and ends in a terminating error
        /// here, even though ValidateRemoteVolumesParam accepted it.
        /// </summary>
        private void PopulateSnapvaultSecondariesInput()
        {
            if (this.SnapVaultSecondary != null)
            {
                System.Collections.Generic.List<string> volumeList = new System.Collections.Generic.List<string>();
                System.Collections.Generic.List<string> filerList = new System.Collections.Generic.List<string>();
                GetRemoteVolumeFilerList(ref volumeList, ref filerList);
                if (volumeList.Count == 0 || filerList.Count == 0 || filerList.Count != volumeList.Count)
                {
                    string error = "Please verify your input for snapvault secondary volume and storage system. You may run Get-Backup cmdlet to get detail list of remote backups.";
                    error += "Please specify the snapVault secondary in the format <storage system name>:<volume name>.";
                    ThrowTerminatingError(new System.Management.Automation.ErrorRecord(new System.Exception(error), "Invalid Input", System.Management.Automation.ErrorCategory.InvalidOperation, this));
                }
                else
                {
                    // The pair count comes from the parsed lists, but the array stored in the
                    // record is the raw parameter, including its leading count element.
                    this.m_pDataInfo.nSecFilerVolumePair = volumeList.Count;
                    this.m_pDataInfo.ppwszFilerVolumePair = this.SnapVaultSecondary;
                }
            }            
        }
        public GaldaLor.SnapManager.SMEServices.SmeSrcDestVolumeList lstMirror = new GaldaLor.SnapManager.SMEServices.SmeSrcDestVolumeList();
        /// <summary>
        /// Backing store for the Server parameter.
        /// </summary>
        private global::SMEPSSnapin.SMERestoreData data = new global::SMEPSSnapin.SMERestoreData();
        public System.Collections.Generic.List<string> m_lstSelSGs = new System.Collections.Generic.List<string>();
        private System.Collections.Generic.Dictionary<int, int> hash = new System.Collections.Generic.Dictionary<int, int>();
        public uint nTarVer;
        public string[] listSelDatabases;
        public GaldaLor.SnapManager.SMEServices.SmeDatabaseInfo[] listSelDBs;
        /// <summary>
        /// Root of the storage group and backup tree filled by BuildTreeList in ValidateInput and
        /// searched by ValidateBkup.
        /// </summary>
        public SMUIBaseLib.SMNode nodeRoot;
        public SMUIBaseLib.SMNode nodeSG;
        public SMUIBaseLib.SMNode nodeBackup;
        /// <summary>
        /// Created in ValidateInput around m_Agent and used for the tree query, the snapshot
        /// directory and the service backup lookup.
        /// </summary>
        public SMERstProvider m_Provider;
        public global::SMEPSSnapin.SMEAysnchInvoker smeInv;
        public uint m_nType;
        /// <summary>
        /// Created in ValidateInput, connected to Server, used by InvokeRestore and
        /// IsInvalidDAGDeleteAttempt, and disposed and set to null by Dispose.
        /// </summary>
        public SMEAgent m_Agent;
        public GaldaLor.SnapManager.SMEServices.SmeExchangeInfo m_exInfo;
        public GaldaLor.SnapManager.SMEServices.SmeLunList m_listLUN;
        public bool[] m_pCheck;
        private string strSG = string.Empty;
        private string strBackup = string.Empty;
        /// <summary>
        /// Filled by GetConcurrentBackupsInfo during validation, then updated with the log-file
        /// flag and SnapVault pairs and sent to DeleteSingleBackup in InvokeRestore.
        /// </summary>
        private GaldaLor.SnapManager.SMEServices.SmeBackupDataInfo m_pDataInfo;
        private bool bNoUTMRestore = false;
        private bool bRemoteBackup = false;

        private string[] m_SnapVaultSecondary = null;
        /// <summary>
        /// The backup chosen by ValidateBkup. Only set on a successful match.
        /// </summary>
        public SMEBackupInfo bkInfo;
        /// <summary>
        /// Set in Dispose's finally block, so later Dispose calls from StopProcessing or the
        /// finalizer return at once.
        /// </summary>
        protected bool bDisposed = false;
    }
}
