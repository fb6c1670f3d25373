using System;
using System.Collections.Generic;
using System.Management.Automation;
using System.Threading;
using System.Net;
using System.IO;
using SMEUICommon;

namespace SMEPSSnapin
{
    /// <summary>
    /// Backing store for the export cmdlet's parameters. Server defaults to the local host name at
    /// construction and the other strings default to empty.
    /// </summary>
    public class SMWConfigureData
    {
        public string Server;
        public string ControlFilePath;
        public string UserName;
        public string Password;
        public SwitchParameter ClusterAware;
        public String[] SectionList;
        public Boolean ValidateAndApply;
        public Boolean bAllowLocal;

        public SMWConfigureData()
        {
            Server = System.Net.Dns.GetHostName();
            ControlFilePath = string.Empty;
            UserName = string.Empty;
            Password = string.Empty;
            ClusterAware = false;
        }
    }

    [Cmdlet("export", "config", SupportsShouldProcess = true)]
    public class SMEConfigExport : Cmdlet, IDisposable
    {
        public SMEAgent m_Agent;
        private GaldaLor.SnapManager.SMEServices.CONTROL_FILE_SECTION m_eSection;
        protected bool bDisposed = false;

        /// <summary>
        /// Runs Dispose on the finalizer thread; the bDisposed flag turns any repeat call into a
        /// no-op.
        /// </summary>
        ~SMEConfigExport()
        {
            this.Dispose();
        }

        SMWConfigureData data = new SMWConfigureData();

        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
        [Alias("svr")]
        public string Server
        {
            get { return this.data.Server; }
            set { this.data.Server = value; }
        }

        [Parameter(Mandatory = false)]
        [Alias("config")]
        public String ControlFilePath
        {
            get { return this.data.ControlFilePath; }
            set { this.data.ControlFilePath = value; }
        }

        [Parameter(Mandatory = false)]
        [Alias("sect")]
        public String[] Section
        {
            get { return this.data.SectionList; }
            set { this.data.SectionList = value; }
        }

        protected override void BeginProcessing()
        {
            this.WriteVerbose(SMEStrings.StringTable.GetString("SMEPSSNAPIN_STARTINGEXPORT_694")); //Starting export of SnapManager for Exchange configuration...
        }

        protected override void ProcessRecord()
        {
            // Terminating errors raised inside this try, including the ones below, are caught by
            // the general handler. They are then raised again with the unexpected-error text and
            // the stack trace.
            try
            {
                this.WriteVerbose(SMEStrings.StringTable.GetString("SMEPSSNAPIN_PROCESSINGEXPO_646")); //Processing exportConfiguration...
                // 1. Validate input parameters
                // No need to validate control file location as the export will dump the file into the current working directory by default
                // In case the user provides us with a valid value, use that
                List<string> strError;
                bool bValid = ValidateInput(out strError);
                // The log is written even when validation failed, so branding, host-name
                // defaulting and section messages reach the user before the error.
                this.WriteObject(strError);

                if (bValid == false)
                {
                    this.ThrowTerminatingError(new ErrorRecord(new Exception(SMEStrings.StringTable.GetString("SMEPSSNAPIN_INPUTNOTVALID_437")), SMEPSErrors.INPUT_INVALID, ErrorCategory.InvalidArgument, this));
                }
                this.WriteObject(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THEINPUTPARAME_723")); //The input parameters have been validated...

                // 2. Confirm with the user on confirm setting
                if (this.ShouldProcess(Server, "export-config") == false)
                {
                    this.ThrowTerminatingError(new ErrorRecord(new Exception(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THECMDLETWASCA_615")), SMEStrings.StringTable.GetString("SMEPSSNAPIN_OPERATIONCANCE_616"), ErrorCategory.OperationStopped, this)); //operation cancelled...
                }
                this.WriteDebug(SMEStrings.StringTable.GetString("SMEPSSNAPIN_PROCEEDINGWITH_644")); //Proceeding with the export operation..."

                // 3. Proceed with the export operation
                this.WriteObject(SMEStrings.StringTable.GetString("SMEPSSNAPIN_PROCEEDINGWITH_645")); //Proceeding with the export operation..."
                if (InvokeExport() == false)
                {
                    this.ThrowTerminatingError(new ErrorRecord(new Exception(SMEStrings.StringTable.GetString("SMEPSSNAPIN_FAILEDTOINVOKE_395")), SMEPSErrors.INVOKE_FAILED, ErrorCategory.OpenError, this)); //Failed to invoke export operation. Please diagnose the error and try invoking the command again
                }
            }
            catch (Exception e1)
            {
                this.ThrowTerminatingError(new ErrorRecord(new Exception(string.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_ANUNEXPECTEDER_249"), e1.Message, e1.StackTrace)), SMEPSErrors.INVOKE_FAILED, ErrorCategory.OpenError, this)); //Failed to invoke export operation. Please diagnose the error and try invoking the command again
            }
            return;
        }

        /// <summary>
        /// Runs on a different thread from ProcessRecord and releases the agent while the export
        /// may still be using it.
        /// </summary>
        protected override void StopProcessing()
        {
            this.Dispose();
        }

        public void Dispose()
        {
            try
            {
                // Marked disposed in finally, so a failed cleanup is never retried by the
                // finalizer or a second call; exceptions here are swallowed.
                if (!bDisposed)
                {
                    if (m_Agent != null)
                    {
                        m_Agent.Dispose();
                        m_Agent = null;
                    }
                    // Flush out the provider cache
                    GaldaLor.SnapManager.SMEServices.SMEServiceFactory.FlushProviderCache();
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                bDisposed = true;
            }
        }

        // Local Functions                                     //
        public bool IsValid(int nRet)
        {
            try
            {
                // Verify the numeric ID...
                string strValid = "0123456789.";
                string strLocal = nRet.ToString();
                if (strLocal.Valid())
                {
                    foreach (char c in strLocal)
                    {
                        if (strValid.IndexOf(c) == -1)
                        {
                            return false;
                        }
                    }
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Sets Server, m_Agent, ControlFilePath and m_eSection for InvokeExport. Returns false on
        /// an unknown section. A failed connection, a refused overwrite and any exception end the
        /// pipeline through ThrowTerminatingError instead.
        /// </summary>
        public bool ValidateInput(out List<string> strLog)
        {
            strLog = new List<string>();

            // 1. Append the branding
            try
            {
                string SME_APP_NAME = SMEUICommon.SMEKeyStrings.SetBranding(false);
                strLog.Add(SME_APP_NAME);
            }
            catch (Exception)
            {
            }

            try
            {
                // 1. Test the input parameters
                this.WriteObject(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THEINPUTPARAME_521")); //The input parameters:
                this.WriteVerbose(SMEStrings.StringTable.GetString("SMEPSSNAPIN_VALIDATINGTHEI_522")); //Validating the input parameters
                //1a. The server name is an optional parameter. In case the server name is not passed
                //in then we will use the local machine's name. Great convenience and probably the
                //most common operation
                if (Server.Valid() == false)
                {
                    Server = System.Net.Dns.GetHostName();
                    strLog.Add(string.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_DEFAULTINGTOLO_216"), Server)); //Defaulting to localhost..."
                }
                // 1b. Is the server configured as SnapManager for Exchange - client machines etc cannot be configured for installation
                m_Agent = new SMEAgent(Server);
                this.WriteVerbose(string.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_CONNECTINGTOEX_577"), Server)); //Connecting to exchange server at
                // Two attempts one second apart; only the second failure is reported.
                if (m_Agent.ConnecttoExchangeServer(true, false, true) == false)
                {
                    //Retry the connection again in case the service was busy
                    System.Threading.Thread.Sleep(1000);
                    if (m_Agent.ConnecttoExchangeServer(true, false, true) == false)
                    {
                        this.WriteObject(string.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_CONNECTIONTOTH_370"), Server)); //Connection to the specified server is down
                        this.ThrowTerminatingError(
                            new ErrorRecord(
                                new Exception(SMEStrings.StringTable.GetString("SMEPSSNAPIN_CONNECTIONTOTH_338")), //Connection to the SnapManager for Exchange server you specified failed. Verify that this computer is a SnapManager for Exchange server you specified is up and running and that you have access to it.
                                SMEStrings.StringTable.GetString("SMEPSSNAPIN_CONNECTIONERRO_853"), //Connection Error,
                                ErrorCategory.ReadError,
                                this));
                        return false;
                    }
                }
                this.WriteVerbose(string.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_CONNECTIONTOEX_580"), Server)); //Connection to exchange server succeeded
                //1c. Initialize the control file path in case it was not passed in
                // It is required to use SMEPath as the pwd is different when running
                // via the powershell command prompt
                if (ControlFilePath.Valid())
                {
                    this.WriteVerbose(SMEStrings.StringTable.GetString("SMEPSSNAPIN_VALIDATINGTHEC_769")); //Validating the control file path..."
                    // An existing file needs explicit consent through ShouldContinue; declining
                    // ends the command as invalid input.
                    if (File.Exists(ControlFilePath))
                    {
                        this.WriteObject(string.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_0ALREADYEXISTS_266"), ControlFilePath)); //'{0}' already exists
                        if (this.ShouldContinue(SMEStrings.StringTable.GetString("SMEPSSNAPIN_DOYOUWANTTOREP_861"), SMEStrings.StringTable.GetString("SMEPSSNAPIN_SNAPMANAGERFOR_827")) == false) //Do you want to replace the existing file with the same name?  SnapManager for Exchange
                        {
                            this.ThrowTerminatingError(
                                new ErrorRecord(
                                    new Exception(SMEStrings.StringTable.GetString("SMEPSSNAPIN_FILENAMENOTVAL_414")), //File name not valid
                                    SMEPSErrors.INPUT_INVALID,
                                    ErrorCategory.InvalidArgument,
                                    this));
                            return false;
                        }
                        // The old file is removed only once the export has produced the new
                        // contents, so cancelling later or a failed export leaves it in place.
                    }
                }
                else
                { //Export the file to the current working directory
                    // Directory.GetCurrentDirectory is the process directory, which Set-Location
                    // in PowerShell does not change. The file may not land in the prompt's current
                    // location.
                    string strPath = Directory.GetCurrentDirectory();
                    //Create a temportary file name and assign it this value
                    string strDate = DateTime.Now.Month.ToString();
                    string strFileName = strDate.Length < 2 ? strFileName = "0" + strDate : strDate;
                    strFileName += "_";
                    strDate = DateTime.Now.Day.ToString();
                    // The left side of += is read before the inner assignment runs, so each step
                    // still appends only the padded part.
                    strFileName += strDate.Length < 2 ? strFileName = "0" + strDate : strDate;
                    strFileName += "_";
                    strDate = DateTime.Now.Year.ToString();
                    strFileName += strDate.Length < 2 ? strFileName = "0" + strDate : strDate;
                    strFileName += "_";
                    strDate = DateTime.Now.Hour.ToString();
                    strFileName += strDate.Length < 2 ? strFileName = "0" + strDate : strDate;
                    strFileName += ".";
                    strDate = DateTime.Now.Minute.ToString();
                    strFileName += strDate.Length < 2 ? strFileName = "0" + strDate : strDate;
                    strFileName += ".";
                    strDate = DateTime.Now.Second.ToString();
                    strFileName += strDate.Length < 2 ? strFileName = "0" + strDate : strDate;
                    ControlFilePath = strPath + "\\";
                    ControlFilePath += "SMEConfig_" + strFileName + ".xml";
                }
                // 1c. Validate the sections - setup, storage, backup, verification, exchange, diag, jobs, sme_defaults etc
                if (Section == null)
                {
                    this.WriteVerbose(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THEREISNOSECTI_568")); //There is no section to import !
                    // With no -Section the mask is 0xFF instead of 0, so the zero check in
                    // InvokeExport lets it through.
                    m_eSection = (GaldaLor.SnapManager.SMEServices.CONTROL_FILE_SECTION)0xFF;
                }
                else
                {
                    string strSection = string.Empty;
                    string strSectionList = SMEStrings.StringTable.GetString("SMEPSSNAPIN_THEFOLLOWINGSE_719");
                    bool bErrorSection = false;
                    // Matching is case-insensitive and each known name ORs in its flag, so repeats
                    // are harmless. For example, "Storage","BACKUP","storage" gives STORAGE|BACKUP
                    // and lists "Storage BACKUP storage ". An empty array leaves the mask at 0,
                    // which InvokeExport rejects. A null entry makes ToLower throw, which ends in
                    // the catch below.
                    m_eSection = (GaldaLor.SnapManager.SMEServices.CONTROL_FILE_SECTION)0;
                    for (int i = 0; i < Section.Length; i++)
                    {
                        if (Section[i].ToLower() == "storage")
                        {
                            m_eSection |= GaldaLor.SnapManager.SMEServices.CONTROL_FILE_SECTION.CONTROL_FILE_STORAGE;
                        }
                        else if (Section[i].ToLower() == "notification")
                        {
                            m_eSection |= GaldaLor.SnapManager.SMEServices.CONTROL_FILE_SECTION.CONTROL_FILE_NOTIFY;
                        }
                        else if (Section[i].ToLower() == "verification")
                        {
                            m_eSection |= GaldaLor.SnapManager.SMEServices.CONTROL_FILE_SECTION.CONTROL_FILE_VERIFY;
                        }
                        else if (Section[i].ToLower() == "report")
                        {
                            m_eSection |= GaldaLor.SnapManager.SMEServices.CONTROL_FILE_SECTION.CONTROL_FILE_REPORT;
                        }
                        else if (Section[i].ToLower() == "backup")
                        {
                            m_eSection |= GaldaLor.SnapManager.SMEServices.CONTROL_FILE_SECTION.CONTROL_FILE_BACKUP;
                        }
                        else if (Section[i].ToLower() == "scheduledjob")
                        {
                            m_eSection |= GaldaLor.SnapManager.SMEServices.CONTROL_FILE_SECTION.CONTROL_FILE_SCHE_JOBS;
                        }
                        else if (Section[i].ToLower() == "snapmirrorvolume")
                        {
                            m_eSection |= GaldaLor.SnapManager.SMEServices.CONTROL_FILE_SECTION.CONTROL_FILE_DEST_VOL;
                        }
                        else if (Section[i].ToLower() == "monitor")
                        {
                            m_eSection |= GaldaLor.SnapManager.SMEServices.CONTROL_FILE_SECTION.CONTROL_FILE_MONITOR;
                        }
                        else
                        {
                            // One unknown name fails the whole list even when the others match.
                            // Every unknown name is collected for the message and is not added to
                            // strSection.
                            bErrorSection = true;
                            strSectionList += Section[i] + " ";
                            continue;
                        }
                        strSection += Section[i] + " ";
                    }
                    if (bErrorSection == true)
                    {
                        strSectionList += SMEStrings.StringTable.GetString("SMEPSSNAPIN_NPLEASESPECIFY_172"); //\nPlease specify one of the following
                        strSectionList += SMEStrings.StringTable.GetString("SMEPSSNAPIN_STORAGENOTIFIC_936"); //Storage, Notification, Verification, Report, Backup and ScheduledJob
                        this.WriteObject(strSectionList);
                        // Returns false without a terminating error; ProcessRecord then raises the
                        // invalid-input error.
                        return false;
                    }
                    strLog.Add(string.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THESECTIONS0WI_735"), strSection, Server)); //The section(s) '{0}' will be exported from '{1}'"
                }
                this.WriteVerbose(SMEStrings.StringTable.GetString("SMEPSSNAPIN_ALLTHEINPUTPAR_263")); //All the input parameters have been validated
                return true;
            }
            catch (Exception exception)
            {
                this.WriteDebug(SMEStrings.StringTable.GetString("SMEPSSNAPIN_ANEXCEPTIONOCC_276") + exception.Message);
                this.ThrowTerminatingError(new ErrorRecord(exception,
                                                        SMEPSErrors.INPUT_INVALID,
                                                        ErrorCategory.InvalidArgument,
                                                        SMEStrings.StringTable.GetString("SMEPSSNAPIN_EXPORTCONFIG_935"))); //Export-Configuration
                return false;
            }
        }

        /// <summary>
        /// Reads client-side backup and verification settings for Server and asks the service for
        /// the selected sections as text. It then writes that text to ControlFilePath. Returns
        /// false on an empty mask, on a server that fails ValidateISnapMgr, on a service failure or
        /// on any exception. Exceptions are reported as output, not rethrown.
        /// </summary>
        private bool InvokeExport()
        {
            try
            {
                this.WriteDebug(SMEStrings.StringTable.GetString("SMEPSSNAPIN_INVOKINGEXPORT_453")); //Invoking Export ...
                //1.Export the sections that were asked for
                if (m_eSection == (GaldaLor.SnapManager.SMEServices.CONTROL_FILE_SECTION)0)
                {
                    this.WriteObject(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THEREISNOSECTI_566")); //There is no section to export!
                    return false;
                }
                if (m_Agent.ValidateISnapMgr() == true)
                {
                    string strServer = Server;
                    //Create the config data to be passed on
                    // a) Verification section
                    GaldaLor.SnapManager.SMEServices.SmwVerifyInfoOnClient VerifySetting = new GaldaLor.SnapManager.SMEServices.SmwVerifyInfoOnClient();
                    VerifySetting.strVerServer = SMConfig.GetCfgSetting(strServer, SMEKeyStrings.CLIENT_ESEFILE_COMPUTER_KEY);
                    // b) Backup section
                    GaldaLor.SnapManager.SMEServices.SmwBackupSettingsOnClient BackupSetting = new GaldaLor.SnapManager.SMEServices.SmwBackupSettingsOnClient();
                    BackupSetting.strRunCmdComputer = SMConfig.GetCfgSetting(strServer, SMEKeyStrings.CLIENT_RUNCMD_COMPUTER_KEY);
                    BackupSetting.uUseRecent = SMConfig.GetDWORDCfgSetting(strServer, SMEKeyStrings.CLIENT_USERECENT_KEY);
                    BackupSetting.uKeepLastNSnapshot = SMConfig.GetDWORDCfgSetting(strServer, SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_KEY);
                    string szfKeepLastNSnapshotOldrKeepNum = SMConfig.GetCfgSetting(strServer, SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_KEY1_1);
                    if (szfKeepLastNSnapshotOldrKeepNum == null)
                    {
                        BackupSetting.fKeepLastNSnapshotOlder = SMConfig.GetDWORDCfgSetting(strServer, SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_KEY1);
                    }
                    else
                    {
                        BackupSetting.fKeepLastNSnapshotOlder = (float)(System.Convert.ToDouble(szfKeepLastNSnapshotOldrKeepNum));
                    }
                    BackupSetting.uKeepLastNSnapshotOpt = SMConfig.GetDWORDCfgSetting(strServer, SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_KEY2);
                    BackupSetting.uKeepLastNSnapshotUtm = SMConfig.GetDWORDCfgSetting(strServer, SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_KEY);
                    BackupSetting.fKeepLastNSnapshotOlderDayUtm = SMConfig.GetDWORDCfgSetting(strServer, SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_DAY_KEY);
                    BackupSetting.uKeepLastNSnapshotOptUtm = SMConfig.GetDWORDCfgSetting(strServer, SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_OPT_KEY);
                    UInt32 u32KeepLastNSnapshot_KEEPNUM_EXCS_DEFAULT = Convert.ToUInt32(SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_EXCS_DEFAULT);
                    Convert.ToUInt32(SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_DAY_DEFAULT);
                    BackupSetting.uKeepLastNSnapshot_RemCopyBackup = SMConfig.GetDwordCfgSettingEx(strServer, SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_CPBK_EXCS_KEY, u32KeepLastNSnapshot_KEEPNUM_EXCS_DEFAULT);
                    // Also parsed with the current culture; a value that is not numeric throws and
                    // ends in the outer catch.
                    BackupSetting.fKeepLastNSnapshotOlder_RemCopyBackup = (float)Convert.ToDouble(SMConfig.GetStrCfgSettingEx(strServer, SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_CPBK_DAY_KEY, SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_DAY_DEFAULT));
                    BackupSetting.uKeepLastNSnapshotOpt_RemCopyBackup = SMConfig.GetDwordCfgSettingEx(strServer, SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_CPBK_OTYP_KEY, 0);
                    BackupSetting.strHosts_RemCopyBackup = SMConfig.GetStrCfgSettingEx(strServer, SMEKeyStrings.CLIENT_CPBK_HOSTS_KEY, null);
                    BackupSetting.uRequest_RemCopyBackup = SMConfig.GetDwordCfgSettingEx(strServer, SMEKeyStrings.CLIENT_CPBK_REQUEST_KEY, 0);
                    BackupSetting.uVerifyLastNSnapshot = SMConfig.GetDWORDCfgSetting(strServer, SMEKeyStrings.CLIENT_ESEONLY_NUM_KEY);
                    // Config info to write
                    string strInfo = "";
                    // Zero means success. Each catch below turns its exception into an HRESULT for
                    // the error text; an SmException fault supplies its own ErrorCode.
                    UInt32 hResult = 0;
                    try
                    {
                        m_Agent.ServiceProvider.configure.ExportConfigureToString(m_Agent.m_strServer, m_Agent.m_Data.strExchHost, (uint)m_eSection, VerifySetting, BackupSetting, out strInfo);
                    }
                    catch (System.ServiceModel.ProtocolException pe)
                    {
                        hResult = (UInt32)System.Runtime.InteropServices.Marshal.GetHRForException(pe);
                    }
                    catch (System.ServiceModel.FaultException<GaldaLor.SnapManager.SMEServices.SmException> fe)
                    {
                        hResult = (UInt32)fe.Detail.ErrorCode;
                    }
                    catch (System.ServiceModel.FaultException e2)
                    {
                        hResult = (UInt32)System.Runtime.InteropServices.Marshal.GetHRForException(e2);
                    }
                    catch (Exception e1)
                    {
                        hResult = (UInt32)System.Runtime.InteropServices.Marshal.GetHRForException(e1);
                    }
                    if (hResult != 0)
                    {
                        string strTmp = string.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_FAILTOGETCONFI_233"), Server, SmeErrors.GetErrorDescription((int)hResult)); //Failed to get configuration information from '{0}', status: {1}
                        this.WriteObject(strTmp);
                        return false;
                    }
                    //Contents now contain the information, we are ready to write it to an xml file
                    if (File.Exists(ControlFilePath))
                    {
                        File.Delete(ControlFilePath);
                    }
                    File.WriteAllText(ControlFilePath, strInfo);
                    string strConfig = string.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THECONFIGURATI_712"), ControlFilePath); //The configuration has been exported to: {0}
                    this.WriteObject(strConfig);
                }
                else
                {
                    this.WriteDebug(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THESERVERISNOT_736")); //The server is not a SnapManager for Exchange server, can not import the configuration.
                    this.WriteObject(SMEStrings.StringTable.GetString("SMEPSSNAPIN_ERRORTHESERVER_356")); //ERROR: The server is not a SnapManager for Exchange server, can not import the configuration.
                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                this.WriteObject(String.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_ERRORANEXCEPTI_329"), e.Message)); //ERROR: An exception occured{0}
                return false;
            }
        }
    }

}
