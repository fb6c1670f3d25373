/*
 * Implements a PowerShell cmdlet that reads a control file, has the remote configure service
 * validate it for a chosen server, and, when asked, applies the selected sections. ProcessRecord
 * drives each run. ValidateInput resolves and connects an SMEAgent and turns the Section strings
 * into the m_eSection flag set. InvokeImport then sends the file text and the current client-side
 * settings to ValidateConfigure, which fills m_commConfig, m_exchInfo and m_snapMirrorVolumeList.
 * ApplyNotificationSettings, ApplyCommonConfigureSettings and IsConfigureChanged read those fields
 * afterwards, so ValidateInput must run before InvokeImport. Most outcomes are reported as
 * pipeline text through WriteObject, and Dispose releases the agent and the service provider
 * cache.
 */
using System;
using System.Net;
using System.Management.Automation;
using System.ServiceModel;
using System.Collections.Generic;
using System.Resources;
using System.IO;
using System.Text;
using System.Diagnostics;
using System.Runtime.InteropServices;
using SMEUICommon;
using GaldaLor.SnapManager.SMEServices;
using SMEStrings;
using System.Security.Cryptography.X509Certificates;
using System.Security;
using TaskScheduler;
using System.Xml.Serialization;
namespace SMEPSSnapin
{
    /// <summary>
    /// Exposed as Import-config. SupportsShouldProcess enables -WhatIf and -Confirm, which
    /// ProcessRecord honours through its ShouldProcess call.
    /// </summary>
    [Cmdlet(VerbsData.Import, "config", SupportsShouldProcess = true)]
    public class SMEConfigImport : Cmdlet, IDisposable
    {
        //Inputs for the command 
        public SMEAgent m_Agent = null;
        /// <summary>
        /// Every parameter property reads and writes this object, so parameter binding fills it
        /// before ProcessRecord runs. InvokeImport also reads data.bAllowLocal and
        /// data.ValidateAndApply directly.
        /// </summary>
        SMWConfigureData data = new SMWConfigureData();
        /// <summary>
        /// Flag set built by ValidateInput from Section: CONTROL_FILE_ALL when Section is omitted,
        /// otherwise CONTROL_FILE_NONE with the recognized bits OR-ed in. Later methods test bits
        /// with (m_eSection &amp; X) == X, and InvokeImport casts it to uint for ValidateConfigure.
        /// </summary>
        CONTROL_FILE_SECTION m_eSection;
        /// <summary>
        /// Filled by the ValidateConfigure out parameter in InvokeImport and null until then. It
        /// holds the settings parsed from the control file, which ApplyNotificationSettings and
        /// ApplyCommonConfigureSettings push to the service and to the client configuration.
        /// </summary>
        SmwCommonConfigure m_commConfig = null;
        /// <summary>
        /// Also an output of ValidateConfigure. IsConfigureChanged compares its current and new
        /// path pairs, and a non-null value makes ApplyCommonConfigureSettings skip the
        /// destination-volume section.
        /// </summary>
        SmeExchangeInfo m_exchInfo = null;
        /// <summary>
        /// Volume list returned by ValidateConfigure. ApplyCommonConfigureSettings walks it to
        /// build the destination-volume selections, using each entry's nSelectedDestVolIndex as the
        /// fallback choice.
        /// </summary>
        SmeSnapMirrorVolumeList m_snapMirrorVolumeList = null;

        ///<summary>
        /// This command parameter will allow the user to specify the server name to get information about
        ///</summary>
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
        [Alias("svr")]
        public string Server
        {
            get { return data.Server; }
            set { data.Server = value; }
        }

        /// <summary>
        /// This command parameter will allow the user to specify the control file path
        /// </summary>
        [Parameter(Mandatory = true)]
        [Alias("config")]
        public string ControlFilePath
        {
            get { return data.ControlFilePath; }
            set { data.ControlFilePath = value; }
        }
        /// <summary>
        /// Names of the control-file sections to import. ValidateInput matches them
        /// case-insensitively against storage, notification, verification, report, backup,
        /// scheduledjob, snapmirrorvolume and monitor. Leaving the parameter out selects
        /// CONTROL_FILE_ALL, and any unknown name fails validation.
        /// </summary>
        [Parameter(Mandatory = false)]
        [Alias("sect")]
        public string[] Section
        {
            get { return data.SectionList; }
            set { data.SectionList = value; }
        }
        /// <summary>
        /// Without this switch, InvokeImport stops after the service has validated the file and
        /// reports success. With it, the validated settings are also written.
        /// </summary>
        [Parameter(Mandatory = false)]
        [Alias("apply")]
        public SwitchParameter ValidateAndApply
        {
            get { return data.ValidateAndApply; }
            set { data.ValidateAndApply = value; }
        }

        /// <summary>
        /// Passed to ValidateConfigure. When set, it also makes InvokeImport ask for confirmation
        /// through ShouldContinue before anything is applied.
        /// </summary>
        [Parameter(Mandatory = false)]
        [Alias("tolocal")]
        public SwitchParameter AllowLocal
        {
            get { return data.bAllowLocal; }
            set { data.bAllowLocal = value; }
        }

        /// <summary>
        /// Account the imported scheduled tasks run under. ValidateInput rejects a null value when
        /// the scheduled-job bit is selected, and ApplyCommonConfigureSettings skips job creation
        /// when the value is an empty string.
        /// </summary>
        [Parameter(Mandatory = false)]
        [Alias("usr")]
        public string UserName
        {
            get { return data.UserName; }
            set { data.UserName = value; }
        }

        /// <summary>
        /// Paired with UserName and handed to SetAccountInformation for every created task. The
        /// same null and empty-string rules apply.
        /// </summary>
        [Parameter(Mandatory = false)]
        [Alias("pwd")]
        public string Password
        {
            get { return data.Password; }
            set { data.Password = value; }
        }
        /// <summary>
        /// Honoured only when the agent reports m_bIsCCR or bMSCS. Then scheduled jobs are created
        /// on every node in m_Agent.m_ClusterData.m_lstNodes instead of only on strExchHost.
        /// </summary>
        [Parameter(Mandatory = false)]
        [Alias("cl")]
        public SwitchParameter ClusterAware
        {
            get { return data.ClusterAware; }
            set { data.ClusterAware = value; }
        }

        /// <summary>
        /// Runs once before any pipeline input and only writes a verbose start message. Connecting
        /// and validating happen per record in ProcessRecord.
        /// </summary>
        protected override void BeginProcessing()
        {
            WriteVerbose(StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_STARTINGIMPORT_695));
        }

        /// <summary>
        /// Runs validation, then the ShouldProcess check, then the import, and turns each failure
        /// into a terminating error. ThrowTerminatingError raises an exception, so the statements
        /// after each call do not run. The outer catch converts any other exception into an
        /// INVOKE_FAILED error carrying the message and stack trace.
        /// </summary>
        protected override void ProcessRecord()
        {
            try
            {
                WriteVerbose(StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_PROCESSINGIMPO_649));
                List<string> strLog = null;
                // ValidateInput sets m_Agent and m_eSection, both of which InvokeImport relies on,
                // so this order must be kept.
                bool bValue = ValidateInput(out strLog);

                // The collected log list goes out as a single pipeline object even when validation
                // failed. The user therefore sees the defaulting and section messages before the
                // error.
                WriteObject(strLog);
                if(!bValue)
                {
                    ThrowTerminatingError(new ErrorRecord(new Exception(StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_INPUTNOTVALID_437)), SMEPSErrors.INPUT_INVALID, ErrorCategory.InvalidArgument, this));
                    return;
                }
                WriteObject(StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_THEINPUTPARAME_723));

                // With -WhatIf this returns false, and the cmdlet ends with an OperationStopped
                // error instead of importing. -Confirm also lets the user decline at this point.
                if (!ShouldProcess(Server, "import-config"))
                {
                    ThrowTerminatingError(new ErrorRecord(new Exception(StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_THECMDLETWASCA_615)), StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_OPERATIONCANCE_616), ErrorCategory.OperationStopped, this));
                    return;
                }

                WriteDebug(StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_PROCEEDINGWITH_647));
                WriteObject(StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_PROCEEDINGWITH_648));

                // InvokeImport writes its own detailed messages, so a false result here only adds
                // the generic terminating error.
                if(!InvokeImport())
                {
                    ThrowTerminatingError(new ErrorRecord(new Exception(StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_FAILEDTOINVOKE_396)), SMEPSErrors.INVOKE_FAILED, ErrorCategory.OpenError, this));
                    return;
                }
            }
            catch (Exception exp)
            {
                ThrowTerminatingError(new ErrorRecord(new Exception(String.Format(StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_ANUNEXPECTEDER_250),exp.Message, exp.StackTrace)), SMEPSErrors.INVOKE_FAILED, ErrorCategory.OpenError, this));
            }
        }
        /// <summary>
        /// Called when the pipeline is stopped, for example by Ctrl+C. It releases the agent at
        /// once instead of waiting for the finalizer.
        /// </summary>
        protected override void StopProcessing()
        {
            Dispose();
        }
        /// <summary>
        /// Guards Dispose so that calls from StopProcessing, the finalizer and user code release
        /// resources only once.
        /// </summary>
        protected bool bDisposed;
        /// <summary>
        /// Falls back to Dispose when no explicit call was made. Dispose swallows exceptions, so
        /// nothing escapes from the finalizer.
        /// </summary>
        ~SMEConfigImport()
        {
            Dispose();
        }
        /// <summary>
        /// Dispose()
        /// It should cleanup all the resources associated 
        /// with this instance
        /// </summary>
        public void Dispose()
        {
            try
            {
                // A second call returns here, before touching m_Agent or the provider cache again.
                if (bDisposed == true)
                {
                    return;
                }
                if (m_Agent != null)
                {
                    m_Agent.Dispose();
                    m_Agent = null;
                }

                // Clears the SMEServiceFactory provider cache as part of cleanup. An exception
                // from this call or from m_Agent.Dispose is swallowed by the empty catch below.
                SMEServiceFactory.FlushProviderCache();
            }
            catch (Exception) { }
            finally
            {
                // Set in finally so the instance counts as disposed even when cleanup threw, which
                // keeps later calls from repeating it.
                bDisposed = true;
            }
        }

        /// <summary>
        /// Returns true only when SMSTR.Valid accepts the decimal text of nRet and that text
        /// contains nothing but digits and dots. For 42 the text "42" passes. For -5 the text "-5"
        /// contains '-', so the result is false. Any exception also yields false.
        /// </summary>
        public bool IsValid(int nRet)
        {
            try
            {
                string strDigit = "0123456789.";
                string strRet = nRet.ToString();

                if (!SMSTR.Valid(strRet))
                    return false;

                foreach (char ch in strRet)
                    if (strDigit.IndexOf(ch) == -1)
                        return false;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Resolves and connects the target server, checks the control file, and converts Section
        /// into m_eSection, collecting informational lines in strLog for ProcessRecord to print. It
        /// returns false for a missing file, an unknown section name or missing job credentials. A
        /// failed connection and unexpected exceptions raise terminating errors instead.
        /// </summary>
        public bool ValidateInput(out List<string> strLog)
        {
            strLog = new List<string>();
            try
            {
                // The branding call has its own try, so a failure there does not stop validation.
                // When it succeeds, its returned text becomes the first log entry.
                string strReplaceText = SMEKeyStrings.SetBranding(false);
                strLog.Add(strReplaceText);
            }
            catch (Exception) { }
            try
            {
                WriteObject(StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_NTHEINPUTPARAM_255));
                WriteVerbose(StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_VALIDATINGTHEI_522));

                // Assigning Server writes through to data.Server, so later code and the log see
                // the host name chosen here.
                if (!SMSTR.Valid(Server))//default it to local machine
                {
                    Server = Dns.GetHostName();
                    strLog.Add(String.Format(StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_DEFAULTINGTOLO_216),Server));
                }
                // Replaces the m_Agent reference. Dispose later releases the agent created here.
                m_Agent = new SMEAgent(Server);
                WriteVerbose(string.Format(StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_CONNECTINGTOEX_578), Server));
                uint nHRINVALIDARG;
                // The out code is read even when the call succeeds, at the check after the
                // connection message. It therefore drives both the failure path and the warning
                // path.
                if (!m_Agent.ConnecttoExchangeServerInternal(true, false, true, out nHRINVALIDARG))
                {
                    // The bad-snapinfo-key result is tolerated. The empty branch lets control fall
                    // through to the warning written after the connection message, while every
                    // other code ends the cmdlet.
                    if (nHRINVALIDARG == SMEHResults.SMEERR_BADSNAPINFO_KEY)
                    {
                    }
                    else
                    {
                        WriteObject(string.Format(StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_CONNECTIONTOTH_370), Server));
                        ThrowTerminatingError(new ErrorRecord(new Exception(StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_CONNECTIONTOTH_338)), StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_CONNECTIONERRO_853), ErrorCategory.ReadError, this));
                        return false;
                    }
                }

                WriteVerbose(string.Format(StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_CONNECTIONTOEX_580), Server));
                // Reached both after a successful connection and after the tolerated failure. Only
                // the latter writes the extra warning.
                if (nHRINVALIDARG == SMEHResults.SMEERR_BADSNAPINFO_KEY)//do not stop if nHRINVALIDARG is returned. 
                {
                    WriteObject(StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_SNAPMANAGERFOR_679));
                }
                //Validate control filepath
                if (SMSTR.Valid(ControlFilePath))
                {
                    WriteVerbose(StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_VALIDATINGTHEC_769));
                    // The existence check runs only when SMSTR.Valid accepts the path. The file
                    // itself is read later in InvokeImport with File.ReadAllText.
                    if(!System.IO.File.Exists(ControlFilePath))
                    {
                        WriteObject(
                            string.Format(StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_0DOESNOTEXIST_224),
                            ControlFilePath));
                        //File does not exist. Return
                        return false;
                    }
                }

                #region Section to string enum
               
                // A missing Section selects every section. An explicit empty array instead leaves
                // m_eSection at CONTROL_FILE_NONE, which passes validation but makes InvokeImport
                // stop with a no-section message.
                if (Section == null)
                {
                    WriteVerbose(StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_THEREISNOSECTI_569));
                    m_eSection = CONTROL_FILE_SECTION.CONTROL_FILE_ALL;
                }
                else
                {
                    string strSectionInput = string.Empty;
                    string strSection = StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_THEFOLLOWINGSE_719);
                    bool bInvalidSection = false;
                    // Starting from NONE lets each recognized name OR its bit in, so duplicates
                    // are harmless. For example, {"Storage","report","storage"} yields STORAGE |
                    // REPORT and strSectionInput "Storage report storage ".
                    m_eSection = CONTROL_FILE_SECTION.CONTROL_FILE_NONE;
                    for (int i = 0; i < Section.Length; i++)
                    {
                        // ToLower makes the match case-insensitive, so "Backup" and "BACKUP" map
                        // to the same flag.
                        if (Section[i].ToLower().CompareTo( "storage") == 0)
                            m_eSection = m_eSection | CONTROL_FILE_SECTION.CONTROL_FILE_STORAGE;
                        else
                            if (Section[i].ToLower().CompareTo("notification") == 0)
                                m_eSection = m_eSection | CONTROL_FILE_SECTION.CONTROL_FILE_NOTIFY; 
                            else
                                if (Section[i].ToLower().CompareTo("verification") == 0)
                                    m_eSection = m_eSection | CONTROL_FILE_SECTION.CONTROL_FILE_VERIFY;
                                else
                                    if (Section[i].ToLower().CompareTo("report") == 0)
                                        m_eSection = m_eSection | CONTROL_FILE_SECTION.CONTROL_FILE_REPORT;
                                    else
                                        if (Section[i].ToLower().CompareTo("backup") == 0)
                                            m_eSection = m_eSection | CONTROL_FILE_SECTION.CONTROL_FILE_BACKUP;
                                        else
                                            if (Section[i].ToLower().CompareTo("scheduledjob") == 0)
                                                m_eSection = m_eSection | CONTROL_FILE_SECTION.CONTROL_FILE_SCHE_JOBS;
                                            else
                                                if (Section[i].ToLower().CompareTo("snapmirrorvolume") == 0)
                                                    m_eSection = m_eSection | CONTROL_FILE_SECTION.CONTROL_FILE_DEST_VOL;
                                                else
                                                    if (Section[i].ToLower().CompareTo("monitor") == 0)
                                                        m_eSection = m_eSection | CONTROL_FILE_SECTION.CONTROL_FILE_MONITOR;
                                                    else
                                                    {
                                                        // Unknown names are collected in strSection and
                                                        // skipped by continue, so they never reach
                                                        // strSectionInput. The loop keeps scanning so that
                                                        // all bad names are listed in one message.
                                                        bInvalidSection = true;
                                                        strSection = strSection + Section[i] + " ";
                                                        continue;
                                                    }
                        strSectionInput = strSectionInput + Section[i] + " ";
                    }
                    // Any unknown name fails the whole validation, even when the other names were
                    // recognized.
                    if (bInvalidSection)
                    {
                        strSection += StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_NPLEASESPECIFY_172);
                        strSection += StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_STORAGENOTIFIC_936);
                        WriteObject(strSection);
                        return false;
                    }
                    // The log line lists only the recognized names, in input order, together with
                    // the server name.
                    strLog.Add(string.Format(StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_THEFOLLOWINGSE_720), strSectionInput, Server));
                }
                // Runs after both branches, so it applies whenever the resulting flags contain the
                // scheduled-job bit. Both credentials must then be non-null.
                if ((m_eSection & CONTROL_FILE_SECTION.CONTROL_FILE_SCHE_JOBS) == CONTROL_FILE_SECTION.CONTROL_FILE_SCHE_JOBS)
                {
                    if (UserName == null || Password == null)
                    {
                        WriteObject(StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_TOIMPORTSCHEDU_778));
                        return false;
                    }
                }
                #endregion
       
                WriteVerbose(StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_ALLTHEINPUTPAR_263));
                return true;
            }
            catch (Exception exp)
            {
                // The exception is reported as a terminating INPUT_INVALID error, so the false
                // return after it is not reached.
                WriteDebug(StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_ANEXCEPTIONOCC_276) + exp.Message + " ." );
                ThrowTerminatingError(new ErrorRecord(exp, SMEPSErrors.INPUT_INVALID, ErrorCategory.InvalidArgument, StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_RESTOREBACKUP_902)));
                return false;
            }
        }

        /// <summary>
        /// Sends the control file to the service for validation and, when ValidateAndApply is set,
        /// applies the result. Notification settings go first, then the common sections, then
        /// storage changes through an asynchronous invoker. False means validation or setup failed.
        /// Failures inside individual sections are only reported as messages, and the method still
        /// returns true.
        /// </summary>
        bool InvokeImport()
        {
            try
            {
                WriteDebug(StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_INVOKINGIMPORT_454));
                // ValidateISnapMgr on the connected agent gates everything. When it fails, the
                // else branch at the end returns false without reading the file.
                if (m_Agent.ValidateISnapMgr())
                {
                    // The whole file is read into memory and sent as text. The structured results
                    // come back from ValidateConfigure.
                    string strControlFileContents = System.IO.File.ReadAllText(ControlFilePath);

                    // An explicit empty Section array leads here, because the null case already
                    // became CONTROL_FILE_ALL.
                    if (m_eSection == CONTROL_FILE_SECTION.CONTROL_FILE_NONE)
                    {
                        WriteObject(StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_THEREISNOSECTI_567));
                        return false;
                    }
                    string strServer = this.Server;

                    // verifyInfo and backupSettingsClient carry the client-side settings already
                    // stored for this server. ValidateConfigure therefore receives both the file
                    // and what is currently configured locally.
                    SmwVerifyInfoOnClient verifyInfo = new SmwVerifyInfoOnClient();
                    verifyInfo.strVerServer = SMConfig.GetCfgSetting(strServer, SMEKeyStrings.CLIENT_ESEFILE_COMPUTER_KEY);

                    SmwBackupSettingsOnClient backupSettingsClient = new SmwBackupSettingsOnClient();
                    backupSettingsClient.strRunCmdComputer = SMConfig.GetCfgSetting(strServer, SMEKeyStrings.CLIENT_RUNCMD_COMPUTER_KEY); 
                    backupSettingsClient.uUseRecent = SMConfig.GetDWORDCfgSetting(strServer, SMEKeyStrings.CLIENT_USERECENT_KEY); 
                    backupSettingsClient.uKeepLastNSnapshot = SMConfig.GetDWORDCfgSetting(strServer, SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_KEY); 
                    string strFloatValue = SMConfig.GetCfgSetting(strServer, SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_KEY1_1); 
                    if (strFloatValue == null)
                        backupSettingsClient.fKeepLastNSnapshotOlder = (float)SMConfig.GetDWORDCfgSetting(strServer, SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_KEY1);
                    else
                        backupSettingsClient.fKeepLastNSnapshotOlder = (float) Convert.ToDouble(strFloatValue);
                    backupSettingsClient.uKeepLastNSnapshotOpt = SMConfig.GetDWORDCfgSetting(strServer, SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_KEY2); 
                    backupSettingsClient.uKeepLastNSnapshotUtm = SMConfig.GetDWORDCfgSetting(strServer, SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_KEY); 
                    backupSettingsClient.fKeepLastNSnapshotOlderDayUtm = (float)SMConfig.GetDWORDCfgSetting(strServer, SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_DAY_KEY); 
                    backupSettingsClient.uKeepLastNSnapshotOptUtm = SMConfig.GetDWORDCfgSetting(strServer, SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_OPT_KEY);
                    
                    // Convert.ToUInt32 parses the default constants as text. A non-numeric value
                    // would throw and end in the outer catch, which returns false.
                    uint uKeepNumDefault = Convert.ToUInt32(SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_EXCS_DEFAULT);
                    uint uKeepDayDefault = Convert.ToUInt32(SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_DAY_DEFAULT);
                    // The remote-copy-backup settings use the Ex getters, which take an explicit
                    // default value as their last argument.
                    backupSettingsClient.uKeepLastNSnapshot_RemCopyBackup = SMConfig.GetDwordCfgSettingEx(strServer, SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_CPBK_EXCS_KEY, uKeepNumDefault);
                    backupSettingsClient.fKeepLastNSnapshotOlder_RemCopyBackup = (float)Convert.ToDouble(SMConfig.GetStrCfgSettingEx(strServer, SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_CPBK_DAY_KEY, SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_DAY_DEFAULT));
                    backupSettingsClient.uKeepLastNSnapshotOpt_RemCopyBackup = SMConfig.GetDwordCfgSettingEx(strServer, SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_CPBK_OTYP_KEY, 0);

                    backupSettingsClient.strHosts_RemCopyBackup = SMConfig.GetStrCfgSettingEx(strServer, SMEKeyStrings.CLIENT_CPBK_HOSTS_KEY, null);
                    backupSettingsClient.uRequest_RemCopyBackup = SMConfig.GetDwordCfgSettingEx(strServer, SMEKeyStrings.CLIENT_CPBK_REQUEST_KEY, 0);

                    backupSettingsClient.uVerifyLastNSnapshot = SMConfig.GetDWORDCfgSetting(strServer, SMEKeyStrings.CLIENT_ESEONLY_NUM_KEY); 

                    string strReturn;
                    // nRetVal starts at S_OK and is overwritten either by the service's out value
                    // or by a code derived from an exception. The check after the try therefore
                    // sees one uniform code.
                    uint nRetVal = (uint)SMEHResults.S_OK;
                    SmeLunList m_pLunList = null; 
                    try
                    {
                       m_Agent.ServiceProvider.configure.ValidateConfigure(m_Agent.m_strServer,
                                                                           m_Agent.m_Data.strExchHost, 
                                                                           (uint) m_eSection,
                           strControlFileContents, verifyInfo, backupSettingsClient, data.bAllowLocal,
                            out m_commConfig, out m_exchInfo, out m_pLunList, out m_snapMirrorVolumeList, out nRetVal);
                    }
                    catch (System.ServiceModel.ProtocolException pExcep)
                    {
                        // Protocol errors and other exceptions are mapped to an HRESULT with
                        // Marshal.GetHRForException, so every failure compares against S_OK in the
                        // same way.
                        nRetVal = (uint)Marshal.GetHRForException(pExcep);
                    }
                    catch (System.ServiceModel.FaultException<SmException> SmexcepSettings)
                    {
                        // FaultException<SmException> carries the service's own error code in
                        // Detail. It must stay before the plain FaultException catch because it
                        // derives from it, and the compiler rejects the reverse order.
                        nRetVal = (uint)SmexcepSettings.Detail.ErrorCode;
                    }
                    catch (System.ServiceModel.FaultException Exp)
                    {
                        nRetVal = (uint)Marshal.GetHRForException(Exp);
                    }
                    catch (System.Exception exp)
                    {
                        nRetVal = (uint)Marshal.GetHRForException(exp);
                    }
                    // Any non-zero code means the file did not validate. The message names the
                    // file, and the import stops before anything is written.
                    if (nRetVal != (int)SMEHResults.S_OK)
                    {
                        strReturn = String.Format(StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_FILE0CONTAINSI_321), ControlFilePath);
                        WriteObject(strReturn);
                        return false;
                    }
                    // Validate-only mode: success is reported and nothing is applied.
                    if (!data.ValidateAndApply)
                    {
                        strReturn = String.Format(StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_THECONFIGURATI_423), ControlFilePath);
                        WriteObject(strReturn);
                        return true;
                    }

                    // Applying with AllowLocal set requires an extra confirmation. ShouldContinue
                    // prompts even without -Confirm, and declining raises a terminating error.
                    if (data.bAllowLocal)
                    {
                        if (!this.ShouldContinue(StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_YOUHAVESPECIFI_862), StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_SNAPMANAGERFOR_827)))
                        {
                            ThrowTerminatingError(new ErrorRecord(new Exception(StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_INPUTNOTVALID_437)), StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_IMPORTCONFIGIN_229), ErrorCategory.InvalidArgument, this));
                            return true;
                        }
                        WriteDebug(StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_INPUTPARAMETER_441));
                        WriteVerbose(StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_THECONFIGURATI_711));
                    }
                    // ApplyNotificationSettings fills pNotifyInfo either from the control file or
                    // from the service. The same object is later handed to the storage invoker.
                    SmeNotifyInfo pNotifyInfo = new SmeNotifyInfo();
                    // Only the outer catch of ApplyNotificationSettings returns S_FALSE. Service
                    // errors come back as other codes and are already reported inside it, so this
                    // extra message appears only for unexpected exceptions.
                    if(ApplyNotificationSettings(ref pNotifyInfo) == SMEHResults.S_FALSE)
                    {
                        WriteObject(StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_FAILEDTOSETNOT_403));
                    }

                    // Common settings are applied only when validation produced a configuration.
                    // The result chooses between an error message and a summary whose wording
                    // depends on whether the storage bit was selected.
                    if (m_commConfig!=null)
                    {
                        if (!ApplyCommonConfigureSettings())
                        {
                            string strError = StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_THEREISERRORWH_559);
                            WriteObject(strError);
                        }
                        else
                            if (m_eSection != CONTROL_FILE_SECTION.CONTROL_FILE_NONE)
                            {
                                if ((m_eSection & CONTROL_FILE_SECTION.CONTROL_FILE_STORAGE) == CONTROL_FILE_SECTION.CONTROL_FILE_STORAGE)
                                {
                                    WriteObject(StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_ALLIMPORTEDSET_260));
                                }
                                else
                                {
                                    WriteObject(StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_ALLIMPORTEDSET_261));
                                }
                            }

                    }
                    // ApplyServer Configure Settings
                    if ((m_eSection & CONTROL_FILE_SECTION.CONTROL_FILE_STORAGE) == CONTROL_FILE_SECTION.CONTROL_FILE_STORAGE && m_exchInfo != null)
                    {
                        // Storage changes go through SMEAysnchInvoker only when IsConfigureChanged
                        // finds a difference between the current and new paths. Otherwise a
                        // no-changes message is written.
                        if (IsConfigureChanged(m_exchInfo))
                        {
                            // The invoker receives this cmdlet as cmd, the config task type and
                            // the configure structures before LoadInvoker and StartInvoke are
                            // called, in that order.
                            SMEAysnchInvoker InvokerProcess = new SMEAysnchInvoker(m_Agent);
                            InvokerProcess.cmd = this; 
                            InvokerProcess.SetType(SMEKeyStrings.TASK_TYPE_CONFIG);
                            InvokerProcess.SetConfigureStructure(m_exchInfo, pNotifyInfo, m_eSection, m_commConfig);
                            InvokerProcess.LoadInvoker();
                            InvokerProcess.StartInvoke();
                        }
                        else
                        {
                            strReturn = StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_NOCHANGESWEREA_605);
                            WriteObject(strReturn);
                        }
                    }
                }
                else
                {
                    // Reached when ValidateISnapMgr fails on the agent. Both a debug line and a
                    // user message are written.
                    WriteDebug(StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_THESERVERISNOT_736));
                    WriteObject(StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_ERRORTHESERVER_356));
                    return false;
                }
                return true;
            }
            catch (Exception exp)
            {
                // Any exception here, including an unreadable file or a bad default constant, ends
                // the import with false. ProcessRecord turns that into an INVOKE_FAILED
                // terminating error.
                WriteObject( String.Format( StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_ERRORANEXCEPTI_330), exp.Message));
                return false;
            }
        }
        /// <summary>
        /// Returns true when any current path in pExchInfo differs from its new counterpart, and
        /// false for a null argument. bRetVal starts true and becomes false at the first
        /// difference, so the result is its negation.
        /// </summary>
        bool IsConfigureChanged( SmeExchangeInfo pExchInfo )  
        {
            if ( pExchInfo == null ) 
                return false;
            
            bool bRetVal = true;
            // For each storage group in rgSG (cSG entries), the loop compares snapinfo, each
            // database's EDB and STM file, the log path and the system path, followed by the MTA
            // directories and the SMTP disks. Because the MTA and SMTP checks sit inside this
            // loop, nothing is compared when cSG is zero, and the result is false.
            for (uint nIndex = 0; nIndex < pExchInfo.cSG; nIndex++)
            {
                // This first test uses ordinary string inequality, so it is case-sensitive and
                // treats null and an empty string as different. "C:\Info" against "c:\info"
                // already counts as a change here.
                if (pExchInfo.rgSG[nIndex].strSGSnapInfo != pExchInfo.rgSG[nIndex].strSGNewSnapInfo)
                {
                    bRetVal = false;
                    break;
                }
                // Where both values pass SMSTR.Valid, they are also compared after ToLower.
                if (SMSTR.Valid(pExchInfo.rgSG[nIndex].strSGSnapInfo) && SMSTR.Valid(pExchInfo.rgSG[nIndex].strSGNewSnapInfo))
                {
                    if (pExchInfo.rgSG[nIndex].strSGSnapInfo.ToLower() != pExchInfo.rgSG[nIndex].strSGNewSnapInfo.ToLower())
                    {
                        bRetVal = false;
                        break;
                    }
                }
                // Database names are compared only when both old and new values are valid, so a
                // blank new EDB or STM name does not count as a change. For example, strEDB
                // "D:\DB\a.edb" and strNewEDB "d:\db\A.EDB" compare equal.
                for (uint nNameIndex = 0; nNameIndex < pExchInfo.rgSG[nIndex].cDatabase; ++nNameIndex)
                {
                    if (SMSTR.Valid(pExchInfo.rgSG[nIndex].rgDatabase[nNameIndex].strEDB) && SMSTR.Valid(pExchInfo.rgSG[nIndex].rgDatabase[nNameIndex].strNewEDB))
                    {
                        if (pExchInfo.rgSG[nIndex].rgDatabase[nNameIndex].strEDB.ToLower() != pExchInfo.rgSG[nIndex].rgDatabase[nNameIndex].strNewEDB.ToLower())
                        {
                            bRetVal = false;
            
                            break;
                        }
                    }
                    if (SMSTR.Valid(pExchInfo.rgSG[nIndex].rgDatabase[nNameIndex].strSTM) && SMSTR.Valid(pExchInfo.rgSG[nIndex].rgDatabase[nNameIndex].strNewSTM))
                    {
                        if (pExchInfo.rgSG[nIndex].rgDatabase[nNameIndex].strSTM.ToLower() != pExchInfo.rgSG[nIndex].rgDatabase[nNameIndex].strNewSTM.ToLower())
                        {
                            bRetVal = false;
             
                            break;
                        }
                    }
                }
                // The break inside the database loop leaves only that loop, so this check carries
                // the result out of the group loop.
                if (bRetVal == false)
                {
                    break;
                }
                if (SMSTR.Valid(pExchInfo.rgSG[nIndex].strLOG) && SMSTR.Valid(pExchInfo.rgSG[nIndex].strNewLOG))
                {
                    if (pExchInfo.rgSG[nIndex].strLOG.ToLower() != pExchInfo.rgSG[nIndex].strNewLOG.ToLower())
                    {
                        bRetVal = false;
                        break;
                    }
                }
                if (SMSTR.Valid(pExchInfo.rgSG[nIndex].strSGSysPath) && SMSTR.Valid(pExchInfo.rgSG[nIndex].strSGNewSysPath))
                {
                    if (pExchInfo.rgSG[nIndex].strSGSysPath.ToLower() != pExchInfo.rgSG[nIndex].strSGNewSysPath.ToLower())
                    {
                        bRetVal = false;
                        break;
                    }
                }
                // The MTA directories belong to pExchInfo as a whole, but they are rechecked for
                // every group.
                if (SMSTR.Valid(pExchInfo.strMtaDbDir) && SMSTR.Valid(pExchInfo.strNewMtaDbDir))
                {
                    if (pExchInfo.strMtaDbDir.ToLower() != pExchInfo.strNewMtaDbDir.ToLower())
                    {
                        bRetVal = false;
                        break;
                    }
                }
                if (SMSTR.Valid(pExchInfo.strMtaRunDir) && SMSTR.Valid(pExchInfo.strNewMtaRunDir))
                {
                    if (pExchInfo.strMtaRunDir.ToLower() != pExchInfo.strNewMtaRunDir.ToLower())
                    {
                        bRetVal = false;
                        break;
                    }
                }
                // Any SMTP virtual server with a valid strNewSmtpDisk counts as a change. Its
                // current disk is not compared.
                for (uint uVSIdx = 0; uVSIdx < pExchInfo.cSmtpVs; uVSIdx++)
                {
                    if (SMSTR.Valid(pExchInfo.rgSmtpVS[uVSIdx].strNewSmtpDisk))
                    {
                        bRetVal = false;
                        break;
                    }
                }
                if (bRetVal == false)
                {
                    break;
                }
            }
            return !bRetVal;
        }
        /// <summary>
        /// When the notification bit is selected, copies the control file's notification settings
        /// into pNotifyInfo and sends them with SetSmeNotificationSettings. Otherwise it fetches
        /// the service's current settings into pNotifyInfo. Returns 0 on success, the service or
        /// HRESULT code when a service call fails, and S_FALSE only when an exception reaches the
        /// outer catch.
        /// </summary>
        uint ApplyNotificationSettings(ref SmeNotifyInfo pNotifyInfo)
        {
            uint nRetSts = 0;
            string strReturn = null;
            try
            {
                if((m_eSection&CONTROL_FILE_SECTION.CONTROL_FILE_NOTIFY) == CONTROL_FILE_SECTION.CONTROL_FILE_NOTIFY)
                {
                    if(m_commConfig !=null && m_commConfig.notifyInfo!=null)
                    {
                        // A new object replaces the caller's instance, and strServer is set to
                        // this cmdlet's Server value.
                        pNotifyInfo = new SmeNotifyInfo();
                        pNotifyInfo.strServer = Server;
                        // E-mail fields are copied only when the file supplied them. The three
                        // flags after this block are always copied from notifyInfo.
                        if(m_commConfig.notifyInfo.emailNotifyInfo!=null)
                        {
                            pNotifyInfo.bNotifyAuto = m_commConfig.notifyInfo.emailNotifyInfo.bNotifyAuto;
                            pNotifyInfo.bFailedReport = m_commConfig.notifyInfo.emailNotifyInfo.bFailedReport;
                            pNotifyInfo.strSmtpServer =  m_commConfig.notifyInfo.emailNotifyInfo.strSmtpServer;
                            pNotifyInfo.strTo = m_commConfig.notifyInfo.emailNotifyInfo.strTo;
                            pNotifyInfo.strFrom =  m_commConfig.notifyInfo.emailNotifyInfo.strFrom;
                            pNotifyInfo.strSubject =     m_commConfig.notifyInfo.emailNotifyInfo.strSubject;
                            pNotifyInfo.bLongMsg =    m_commConfig.notifyInfo.emailNotifyInfo.bLongMsg;
                            pNotifyInfo.bAttachment =    m_commConfig.notifyInfo.emailNotifyInfo.bAttachment;
                        }
                        pNotifyInfo.bEnableEMS = m_commConfig.notifyInfo.bEnableEMS;
                        pNotifyInfo.bEnableAsup = m_commConfig.notifyInfo.bEnableAsup;
                        pNotifyInfo.bEnableAsupOnFail = m_commConfig.notifyInfo.bEnableAsupOnFail;
                        try
                        {
                            m_Agent.ServiceProvider.configure.SetSmeNotificationSettings(pNotifyInfo);
                        }
                        catch (System.ServiceModel.ProtocolException pExcep)
                        {
                            nRetSts = (uint)Marshal.GetHRForException(pExcep);
                        }
                        catch (System.ServiceModel.FaultException<SmException> SmexcepSettings)
                        {
                            nRetSts = (uint)SmexcepSettings.Detail.ErrorCode;
                        }
                        catch (System.ServiceModel.FaultException Exp)
                        {
                            nRetSts = (uint)Marshal.GetHRForException(Exp);
                        }
                        catch (System.Exception exp)
                        {
                            nRetSts = (uint)Marshal.GetHRForException(exp);
                        }
                        // A failure is reported with SmeErrors text rather than stopping the
                        // import, and the non-zero code is still returned.
                        if (nRetSts != (uint)SMEHResults.S_OK)
                        {
                            strReturn = String.Format(StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_FAILEDTOSETNOT_404), SmeErrors.GetErrorDescription((int)nRetSts));
                        }
                        else
                        {
                            strReturn = StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_NOTIFICATIONSE_617);
                        }
                    }
                    else
                    {
                        // The bit is selected but the file has no notification data. A message is
                        // written and 0 is returned.
                        strReturn = StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_THEREISNONOTIF_563);
                    }
                    WriteObject(strReturn);
                }
                else
                {
                    try
                    {
                        // In the not-selected branch the service's current settings are fetched,
                        // so the invoker later receives those values rather than an empty object.
                        m_Agent.ServiceProvider.configure.GetSmeNotificationSettings(out pNotifyInfo);
                    }
                    catch (System.ServiceModel.ProtocolException pExcep)
                    {
                        nRetSts = (uint)Marshal.GetHRForException(pExcep);
                    }
                    catch (System.ServiceModel.FaultException<SmException> SmexcepSettings)
                    {
                        nRetSts = (uint)SmexcepSettings.Detail.ErrorCode;
                    }
                    catch (System.ServiceModel.FaultException Exp)
                    {
                        nRetSts = (uint)Marshal.GetHRForException(Exp);
                    }
                    catch (System.Exception exp)
                    {
                        nRetSts = (uint)Marshal.GetHRForException(exp);
                    }
                    // A null pNotifyInfo after a call that raised no exception is also reported as
                    // a failed read, but the return value stays 0 in that case.
                    if (nRetSts != (uint)SMEHResults.S_OK || pNotifyInfo == null)
                    {
                        strReturn = StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_FAILEDTOGETNOT_383);
                        WriteObject(strReturn);
                    }
                }
            }
            catch (Exception exp)
            {
                // S_FALSE marks an unexpected exception and is the only value InvokeImport tests
                // for.
                nRetSts = (uint)SMEHResults.S_FALSE;
                strReturn = StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_ANERROROCCURRE_273) + exp.Message;
                WriteObject(strReturn);
            }
            return nRetSts;
        }
        /// <summary>
        /// Applies each selected section of m_commConfig in a fixed order: verification, report
        /// folder, backup, destination volumes, scheduled jobs and monitoring. Each section writes
        /// its own outcome message. Several sections share and reset nRetSts, so the result
        /// reflects the last section that set it. For example, a failed report folder followed by a
        /// successful monitor update returns true.
        /// </summary>
        bool ApplyCommonConfigureSettings()
        {
            uint nRetSts = 0;
            string strReturn = null;
            string strTotal = null;
            try
            {
                // With no section selected there is nothing to apply, and the method reports
                // success.
                if (m_eSection == CONTROL_FILE_SECTION.CONTROL_FILE_NONE)
                {
                    strReturn = StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_THEREISNOSECTI_570);
                    WriteObject(strReturn);
                    strTotal = strReturn;
                    return true;
                }
                // Only an exact NOTIFY-only selection takes this shortcut. Combined selections
                // continue, and no block below tests the notification bit.
                if (m_eSection == CONTROL_FILE_SECTION.CONTROL_FILE_NOTIFY)
                {
                    return true;// Already applied above at  ApplyNotificationSettings( ref SmeNotifyInfo pNotifyInfo  );
                }
                if (m_commConfig == null)
                {
                    strReturn = StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_THEREISNOCOMMO_562);
                    WriteObject(strReturn);
                    strTotal = strReturn;
                    return true;
                }
                // Requires a verification server and either drive-letter use or a mount point
                // directory. SetEseutilPathToSmeSrvr returns the resolved mount point, the drive
                // letter and whether a drive was used through its ref parameters.
                if ((m_eSection & CONTROL_FILE_SECTION.CONTROL_FILE_VERIFY) == CONTROL_FILE_SECTION.CONTROL_FILE_VERIFY)
                {
                    if (m_commConfig.verifyInfo != null)
                    {
                        if (m_commConfig.verifyInfo.verifyInfoClient.strVerServer == string.Empty)
                        {
                            strReturn = StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_THEREISNOVERIF_573);
                        }
                        else
                        {
                            if (!m_commConfig.verifyInfo.verifyInfoSrvr.bUseDrvLetterIfAvail &&
                                m_commConfig.verifyInfo.verifyInfoSrvr.strMountPointDir == string.Empty)
                            {
                                strReturn = StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_THEMOUNTPOINTD_737);
                            }
                            else
                            {
                                string strMountPointDir = "", strDriveLetter = "";
                                bool bDriveUsed = false;
                                 nRetSts = m_Agent.SetEseutilPathToSmeSrvr(m_commConfig.verifyInfo.verifyInfoClient.strVerServer,
                                    m_commConfig.verifyInfo.verifyInfoSrvr.strMountPointDir,
                                    m_commConfig.verifyInfo.verifyInfoSrvr.bUseDrvLetterIfAvail,
                                    ref strMountPointDir, ref strDriveLetter, ref bDriveUsed);
                                // Zero and the three listed SMEHResults codes are accepted, so
                                // throttling is still sent. An accepted non-zero code stays in
                                // nRetSts and makes the method return false unless a later section
                                // resets it.
                                if (nRetSts == 0 || nRetSts == SMEHResults.SMEERR_MOUNTPOINT_RETRIEVEFAIL ||
                                    nRetSts == SMEHResults.SMEERR_MOUNTPOINT_FAILSETUP || nRetSts == SMEHResults.SMEERR_SNAPDRIVE_NO)
                                {
                                    // The throttle value is copied into an int local because the
                                    // call takes it by ref. bEseUtilThrottlingEnabled is passed by
                                    // ref straight from the config object, and the call is made
                                    // with its last argument true.
                                    int nThrottle = (int)m_commConfig.verifyInfo.verifyInfoSrvr.uEseUtilThrottlingValue;
                                    m_Agent.GetORSetEseutilThrottlingOnVerificationServer(m_commConfig.verifyInfo.verifyInfoClient.strVerServer, ref (m_commConfig.verifyInfo.verifyInfoSrvr.bEseUtilThrottlingEnabled), ref nThrottle, true);
                                    strReturn = StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_VERIFICATIONSE_786);
                                }
                                else
                                {
                                    strReturn = String.Format(StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_FAILEDTOSETVER_409), SmeErrors.GetErrorDescription((int)nRetSts));
                                }
                                // The verification server is stored in the client configuration
                                // whenever the path call was attempted, whatever its result.
                                // InvokeImport reads the same key on the next run.
                                SMConfig.SetCfgSetting(Server, SMEKeyStrings.CLIENT_ESEFILE_COMPUTER_KEY, m_commConfig.verifyInfo.verifyInfoClient.strVerServer);
                            }
                        }
                    }
                    else
                    {
                        strReturn = StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_THEREISNOVERIF_572);
                    }
                    WriteObject(strReturn);
                    strTotal += strReturn;
                }
                // Sets the report folder through the configure service and, on success, shares it
                // on m_Agent.m_strServer. If SetReportFolderShare returns 0, the success text is
                // replaced with a share-failure message.
                if ((m_eSection & CONTROL_FILE_SECTION.CONTROL_FILE_REPORT) == CONTROL_FILE_SECTION.CONTROL_FILE_REPORT)
                {
                    if (m_commConfig.reportFolder != null)
                    {
                        nRetSts = 0;
                        try
                        {
                            m_Agent.ServiceProvider.configure.SetReportFolderPath(m_commConfig.reportFolder);
                        }
                        catch (System.ServiceModel.ProtocolException pExcep)
                        {
                            nRetSts = (uint)Marshal.GetHRForException(pExcep);
                        }
                        catch (System.ServiceModel.FaultException<SmException> SmexcepSettings)
                        {
                            nRetSts = (uint)SmexcepSettings.Detail.ErrorCode;
                        }
                        catch (System.ServiceModel.FaultException Exp)
                        {
                            nRetSts = (uint)Marshal.GetHRForException(Exp);
                        }
                        catch (System.Exception exp)
                        {
                            nRetSts = (uint)Marshal.GetHRForException(exp);
                        }
                        if (nRetSts != (uint)SMEHResults.S_OK)
                        {
                            strReturn = String.Format(StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_FAILEDTOSETREP_405), SMEErrorHandler.GetErrorCodeInHex(nRetSts));
                        }
                        else
                        {
                            strReturn = String.Format(StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_REPORTFOLDERIS_662), m_commConfig.reportFolder);
                            int nRetVal = SMHelper.SMHelper.SetReportFolderShare(m_Agent.m_strServer, m_commConfig.reportFolder, true, SMEKeyStrings.SERVER_REPORT_FOLDER_SHARE, SMEKeyStrings.SME_SHARE_REMARK, SMEKeyStrings.SME_APP_NAME);
                            if (nRetVal == 0)
                            {
                                strReturn = String.Format(StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_FAILEDTOSETNET_402), m_commConfig.reportFolder, m_Agent.m_strServer);  
                            }

                        }
                    }
                    else
                    {
                        strReturn = StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_THEREISNOREPOR_564);
                    }
                    WriteObject(strReturn);
                    strTotal += strReturn;
                }
                // The server part sends the run-command path and arguments. The client part writes
                // the backup settings into the same configuration keys that InvokeImport reads at
                // its start.
                if ((m_eSection & CONTROL_FILE_SECTION.CONTROL_FILE_BACKUP) == CONTROL_FILE_SECTION.CONTROL_FILE_BACKUP)
                {
                    if(m_commConfig.backupSettings !=null)
                    {
                        if(m_commConfig.backupSettings.bkupSettingsSrvr!=null)
                        {
                            // A run command is sent when either the path or the arguments is
                            // present. The missing one is sent as an empty string, so SetRunCmd
                            // does not receive null for either value.
                            if (m_commConfig.backupSettings.bkupSettingsSrvr.strRunCmdPath != null || m_commConfig.backupSettings.bkupSettingsSrvr.strRunCmdArgs != null)
                            {
                                if (m_commConfig.backupSettings.bkupSettingsSrvr.strRunCmdPath == null)
                                {
                                    m_commConfig.backupSettings.bkupSettingsSrvr.strRunCmdPath = "";
                                }
                                if (m_commConfig.backupSettings.bkupSettingsSrvr.strRunCmdArgs == null)
                                {
                                    m_commConfig.backupSettings.bkupSettingsSrvr.strRunCmdArgs = "";
                                }
                                nRetSts = 0;
                                try
                                {
                                    m_Agent.ServiceProvider.configure.SetRunCmd(m_commConfig.backupSettings.bkupSettingsSrvr.strRunCmdPath, m_commConfig.backupSettings.bkupSettingsSrvr.strRunCmdArgs);
                                }
                                catch (System.ServiceModel.ProtocolException pExcep)
                                {
                                    nRetSts = (uint)Marshal.GetHRForException(pExcep);
                                }
                                catch (System.ServiceModel.FaultException<SmException> SmexcepSettings)
                                {
                                    nRetSts = (uint)SmexcepSettings.Detail.ErrorCode;
                                }
                                catch (System.ServiceModel.FaultException Exp)
                                {
                                    nRetSts = (uint)Marshal.GetHRForException(Exp);
                                }
                                catch (System.Exception exp)
                                {
                                    nRetSts = (uint)Marshal.GetHRForException(exp);
                                }
                                if (nRetSts != (uint)SMEHResults.S_OK)
                                {
                                    strReturn = String.Format(StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_FAILEDTOSETRUN_406),
                                        SmeErrors.GetErrorDescription((int)nRetSts));
                                }
                                else
                                {
                                    strReturn = StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_BACKUPRUNCMDSE_287);
                                }
                                WriteObject(strReturn);
                                strTotal += strReturn;
                            }
                        }
                        if(m_commConfig.backupSettings.bkupSettingsClient!=null)
                        {

                            // These writes mirror the reads in InvokeImport. The float values are
                            // stored as text with ToString, which is why InvokeImport reads KEY1_1
                            // as a string first.
                            SMConfig.SetCfgSetting(m_Agent.m_strServer, SMEKeyStrings.CLIENT_RUNCMD_COMPUTER_KEY, m_commConfig.backupSettings.bkupSettingsClient.strRunCmdComputer); 
                            SMConfig.SetCfgSetting(m_Agent.m_strServer, SMEKeyStrings.CLIENT_USERECENT_KEY, (uint)m_commConfig.backupSettings.bkupSettingsClient.uUseRecent); 
                            SMConfig.SetCfgSetting(m_Agent.m_strServer, SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_KEY, (uint)m_commConfig.backupSettings.bkupSettingsClient.uKeepLastNSnapshot); 
                            SMConfig.SetCfgSetting(m_Agent.m_strServer, SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_KEY1_1, m_commConfig.backupSettings.bkupSettingsClient.fKeepLastNSnapshotOlder.ToString());
                            SMConfig.SetCfgSetting(m_Agent.m_strServer, SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_KEY2, (uint)m_commConfig.backupSettings.bkupSettingsClient.uKeepLastNSnapshotOpt); 
                            SMConfig.SetCfgSetting(m_Agent.m_strServer, SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_KEY, (uint)m_commConfig.backupSettings.bkupSettingsClient.uKeepLastNSnapshotUtm); 
                            SMConfig.SetCfgSetting(m_Agent.m_strServer, SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_DAY_KEY, m_commConfig.backupSettings.bkupSettingsClient.fKeepLastNSnapshotOlderDayUtm.ToString());
                            SMConfig.SetCfgSetting(m_Agent.m_strServer, SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_OPT_KEY, (uint)m_commConfig.backupSettings.bkupSettingsClient.uKeepLastNSnapshotOptUtm);
                            
                            string strServer = m_Agent.m_strServer;
                            // Remote-copy-backup settings are stored only when
                            // uRequest_RemCopyBackup is non-zero. With 0, any values already
                            // stored under those keys are left as they are.
                            if (m_commConfig.backupSettings.bkupSettingsClient.uRequest_RemCopyBackup != 0)
                            {
                                SMConfig.SetCfgSetting(strServer, SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_CPBK_EXCS_KEY, (uint)m_commConfig.backupSettings.bkupSettingsClient.uKeepLastNSnapshot_RemCopyBackup);
                                SMConfig.SetCfgSetting(strServer, SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_CPBK_DAY_KEY, m_commConfig.backupSettings.bkupSettingsClient.fKeepLastNSnapshotOlder_RemCopyBackup.ToString());
                                SMConfig.SetCfgSetting(strServer, SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_CPBK_OTYP_KEY, (uint)m_commConfig.backupSettings.bkupSettingsClient.uKeepLastNSnapshotOpt_RemCopyBackup);

                                SMConfig.SetCfgSetting(strServer, SMEKeyStrings.CLIENT_CPBK_HOSTS_KEY, m_commConfig.backupSettings.bkupSettingsClient.strHosts_RemCopyBackup);
                                SMConfig.SetCfgSetting(strServer, SMEKeyStrings.CLIENT_CPBK_REQUEST_KEY, (uint)m_commConfig.backupSettings.bkupSettingsClient.uRequest_RemCopyBackup);
                            }

                            SMConfig.SetCfgSetting(m_Agent.m_strServer, SMEKeyStrings.CLIENT_ESEONLY_NUM_KEY, (uint)m_commConfig.backupSettings.bkupSettingsClient.uVerifyLastNSnapshot); 
                            strReturn = StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_BACKUPSETTINGS_289);
                            WriteObject(strReturn);
                            strTotal += strReturn;
                        }
                    }
                    else
                    {
                        strReturn = StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_THEREISNOBACKU_561);
                        WriteObject(strReturn);
                        strTotal += strReturn;
                    }
                }
                // Destination volumes are applied only when ValidateConfigure returned no storage
                // info and at least one volume. Otherwise this section writes nothing at all.
                if ((m_eSection & CONTROL_FILE_SECTION.CONTROL_FILE_DEST_VOL) == CONTROL_FILE_SECTION.CONTROL_FILE_DEST_VOL)
                {
                    if (m_exchInfo == null && m_snapMirrorVolumeList != null && m_snapMirrorVolumeList.cSnapMirrorVolumeCount > 0)
                    {
                        // When the file has selections, one SmeSrcDestVolume is built for every
                        // listed volume that has a source filer and volume name. It uses the
                        // matching selection when one exists, otherwise the volume's current
                        // nSelectedDestVolIndex choice.
                        if (m_commConfig.snapMirrorList!=null && m_commConfig.snapMirrorList.pSelectedSrcDestVols.Count>0)
                        {
                            SmeSnapMirrorVolume stSnapMirrorVolume = null;
                            List<SmeSrcDestVolume> selectedSrcDestVol = new List<SmeSrcDestVolume>();
                            for (int idx = 0; idx < m_snapMirrorVolumeList.cSnapMirrorVolumeCount; ++idx)
                            {
                                stSnapMirrorVolume = m_snapMirrorVolumeList.pListSnapMirrorVolume[idx];
                                if (stSnapMirrorVolume != null && stSnapMirrorVolume.pSrcVolume != null && stSnapMirrorVolume.pSrcVolume.strFilerName != null
                                    && stSnapMirrorVolume.pSrcVolume.strVolName != null)
                                {
                                    bool bSelected = false;
                                    foreach (SmwSrcDestVolume pSrcDestVolume in m_commConfig.snapMirrorList.pSelectedSrcDestVols)
                                    {
                                        if ((pSrcDestVolume.strSrcFiler != null) && (pSrcDestVolume.strSrcVolume != null))
                                        {
                                            // Source filer and volume must both match
                                            // case-insensitively. The break after the destination
                                            // loop stops at the first selection with this source,
                                            // even when its destination matched none of the listed
                                            // destinations, and that case then takes the fallback
                                            // below.
                                            if ((stSnapMirrorVolume.pSrcVolume.strFilerName.ToLower() == pSrcDestVolume.strSrcFiler.ToLower()) && (stSnapMirrorVolume.pSrcVolume.strVolName.ToLower() == pSrcDestVolume.strSrcVolume.ToLower()))
                                            {
                                                for (uint idx2 = 0; idx2 < stSnapMirrorVolume.cDestFilerVolCount; ++idx2)
                                                {
                                                    // Example: with destinations [f2:v2, f3:v3], index
                                                    // 0, and a selection for F3:V3,
                                                    // nSelectedDestVolIndex becomes 1 and the f3:v3 pair
                                                    // is added.
                                                    if (stSnapMirrorVolume.pListDestVolumes[idx2].strFilerName.ToLower() == pSrcDestVolume.strDestFiler.ToLower() && stSnapMirrorVolume.pListDestVolumes[idx2].strVolName.ToLower() == pSrcDestVolume.strDestVolume.ToLower())
                                                    {
                                                        stSnapMirrorVolume.nSelectedDestVolIndex = idx2;
                                                        SmeSrcDestVolume tmp = new SmeSrcDestVolume();
                                                        tmp.strSrcFiler = stSnapMirrorVolume.pSrcVolume.strFilerName;
                                                        tmp.strSrcVolume = stSnapMirrorVolume.pSrcVolume.strVolName;
                                                        tmp.strDestFiler = stSnapMirrorVolume.pListDestVolumes[idx2].strFilerName;
                                                        tmp.strDestVolume = stSnapMirrorVolume.pListDestVolumes[idx2].strVolName;
                                                        tmp.eSnapMirrorState = stSnapMirrorVolume.pListDestVolumes[idx2].eSnapMirrorState;
                                                        tmp.eFlexCloneState = stSnapMirrorVolume.pListDestVolumes[idx2].eFlexCloneState;
                                                        // cFlexCloneDestVolumeCount takes the array length
                                                        // of pListDestVolumes, not cDestFilerVolCount.
                                                        tmp.cFlexCloneDestVolumeCount = stSnapMirrorVolume.pListDestVolumes.Length;
                                                        selectedSrcDestVol.Add(tmp);
                                                        bSelected = true;
                                                        break;
                                                    }
                                                }
                                                break;
                                            }
                                        }
                                    }
                                    // Unselected or unmatched volumes keep their current
                                    // destination, so every qualifying volume contributes exactly
                                    // one entry to the list sent below.
                                    if (!bSelected)
                                    {
                                        SmeSrcDestVolume tmp = new SmeSrcDestVolume(); 
                                        uint uSelectedDestVol = stSnapMirrorVolume.nSelectedDestVolIndex; 
                                        tmp.strSrcFiler = stSnapMirrorVolume.pSrcVolume.strFilerName;
                                        tmp.strSrcVolume = stSnapMirrorVolume.pSrcVolume.strVolName;
                                        tmp.strDestFiler = stSnapMirrorVolume.pListDestVolumes[uSelectedDestVol].strFilerName;
                                        tmp.strDestVolume = stSnapMirrorVolume.pListDestVolumes[uSelectedDestVol].strVolName;
                                        tmp.eSnapMirrorState = stSnapMirrorVolume.pListDestVolumes[uSelectedDestVol].eSnapMirrorState;
                                        tmp.eFlexCloneState = stSnapMirrorVolume.pListDestVolumes[uSelectedDestVol].eFlexCloneState;
                                        tmp.cFlexCloneDestVolumeCount = stSnapMirrorVolume.pListDestVolumes.Length;
                                        selectedSrcDestVol.Add(tmp);
                                    }
                                }
                            }
                            SmeSrcDestVolumeList selectedSrcDstVolumes = new SmeSrcDestVolumeList();
                            selectedSrcDstVolumes.cCount = selectedSrcDestVol.Count;
                            selectedSrcDstVolumes.pListSrcDestVolumes = selectedSrcDestVol.ToArray();
                            nRetSts = 0;
                            try
                            {
                                // The whole list is sent in one call to the verify service. A
                                // failure is reported with its code in hex.
                                m_Agent.ServiceProvider.verify.SetSelectedVerifiFlexCloneDestVolumes(selectedSrcDstVolumes);
                            }
                            catch (System.ServiceModel.ProtocolException pExcep)
                            {
                                nRetSts = (uint)Marshal.GetHRForException(pExcep);
                            }
                            catch (System.ServiceModel.FaultException<SmException> SmexcepSettings)
                            {
                                nRetSts = (uint)SmexcepSettings.Detail.ErrorCode;
                            }
                            catch (System.ServiceModel.FaultException Exp)
                            {
                                nRetSts = (uint)Marshal.GetHRForException(Exp);
                            }
                            catch (System.Exception exp)
                            {
                                nRetSts = (uint)Marshal.GetHRForException(exp);
                            }
                            if (nRetSts != (uint)SMEHResults.S_OK)
                            {
                                strReturn = String.Format(StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_FAILEDTOSETSEL_407), SMEErrorHandler.GetErrorCodeInHex(nRetSts));
                            }
                            else
                            {
                                strReturn = StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_SELECTEDDESTIN_675);
                            }
                        }
                        else
                        {
                            strReturn = StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_THEREISNOSNAPM_571);
                        }
                        WriteObject(strReturn);
                        strTotal += strReturn;
                    }
                }
                // Creates one scheduled task per job and per target host through
                // TaskScheduler.ScheduledTasks, running as UserName. ValidateInput already
                // rejected null credentials, and empty ones stop here with a message.
                if ((m_eSection & CONTROL_FILE_SECTION.CONTROL_FILE_SCHE_JOBS) == CONTROL_FILE_SECTION.CONTROL_FILE_SCHE_JOBS)
                {
                    if (m_commConfig.smScheduledJobList!=null && m_commConfig.smScheduledJobList.scheduledJobList != null)
                    {                        
                        string userName = string.Empty;
                        string password = string.Empty;
                        userName = UserName;
                        password = Password;
                        
                        if (userName == string.Empty || password == string.Empty)
                        {
                            strReturn = StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_FAILEDTOGETCUR_381);
                            WriteObject( strReturn);
                            strTotal += strReturn;
                        }
                        else
                        {
                            bool strClusterAware = false;
                            // Cluster awareness is honoured only when the agent reports m_bIsCCR
                            // or bMSCS. Otherwise the ClusterAware switch has no effect.
                            if( (bool)m_Agent.m_Data.m_bIsCCR || (bool)m_Agent.m_Data.bMSCS )
                            {
                                strClusterAware = (bool)ClusterAware;
                            }

                            List<string> hosts = new List<string>();
                            if (strClusterAware)
                            {
                                // An empty or missing node list falls back to strExchHost, so the
                                // host list never ends up empty.
                                if (m_Agent.m_ClusterData.m_lstNodes == null || m_Agent.m_ClusterData.m_lstNodes.Count <= 0)
                                {
                                    hosts.Add(m_Agent.m_Data.strExchHost);
                                }
                                else
                                {
                                    int ncount = m_Agent.m_ClusterData.m_lstNodes.Count;
                                    for (int n = 0; n < ncount; n++)
                                    {
                                        hosts.Add(m_Agent.m_ClusterData.m_lstNodes[n]);
                                    }
                                }
                            }
                            else
                            {
                                hosts.Add(m_Agent.m_Data.strExchHost);
                            }

                            Task pTask = null;
                            ScheduledTasks stasks = null;
                            foreach (string host in hosts)
                            {
                                foreach (SmwScheduledJob scheduleJob in m_commConfig.smScheduledJobList.scheduledJobList)
                                {
                                    try
                                    {
                                        // A ScheduledTasks object is created for the host name
                                        // prefixed with two backslashes. This happens on every job
                                        // iteration, so each task creation gets its own object.
                                        stasks = new TaskScheduler.ScheduledTasks("\\\\" + host);
                                        pTask = stasks.CreateTask(scheduleJob.jobName);
                                    }
                                    catch (Exception exp)
                                    {
                                        nRetSts = (uint)SMEHResults.S_FALSE;
                                        strReturn = String.Format(StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_FAILEDTOCREATE_377),
                                            exp.Message);
                                        // When the error text ends with "already exists.", an
                                        // extra hint is appended. Either way, this job is skipped
                                        // for this host and the loop moves on to the next job.
                                        if (strReturn.EndsWith("already exists."))
                                            strReturn += StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_THISTASKISNOTM_777);
                                        WriteObject(strReturn);
                                        strTotal += strReturn;
                                        continue;
                                    }
                                    // A null task from CreateTask is reported with the job name
                                    // and host, and S_FALSE is recorded.
                                    if (pTask == null)
                                    {
                                        nRetSts = (uint)SMEHResults.S_FALSE;
                                        strReturn = String.Format(StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_AJOBBYNAME0ALR_258),
                                            scheduleJob.jobName, host);
                                        WriteObject(strReturn);
                                        strTotal += strReturn;
                                    }
                                    else
                                    {
                                        if (SMSTR.Valid(scheduleJob.startDir))
                                        {
                                            pTask.WorkingDirectory = scheduleJob.startDir;
                                        }
                                        pTask.ApplicationName = scheduleJob.applicationName;
                                        pTask.Parameters = scheduleJob.parameters;
                                        // Every task runs under the account given on the command
                                        // line.
                                        pTask.SetAccountInformation(userName, password);

                                        SmwTriggerList smTriggerList = scheduleJob.smTriggerList;

                                        // Triggers from each list kind are converted in turn. A
                                        // concrete trigger is created, SetSmTrigger copies the
                                        // SMTrigger data into it, SetTaskTrigger is called, and
                                        // the trigger is added to the task.
                                        if (smTriggerList != null)
                                        {
                                            try
                                            {
                                                if (smTriggerList.runOnceTriggers != null)
                                                {
                                                    foreach (SMTrigger tmpTrigger in smTriggerList.runOnceTriggers.runOnceList)
                                                    {
                                                        RunOnceTrigger runOnceT = new RunOnceTrigger();
                                                        tmpTrigger.SetSmTrigger(runOnceT);
                                                        runOnceT.SetTaskTrigger();
                                                        pTask.Triggers.Add(runOnceT);
                                                    }
                                                }
                                                if (smTriggerList.dailyTriggers != null)
                                                {
                                                    foreach (SMTrigger tmpTrigger in smTriggerList.dailyTriggers.dailyList)
                                                    {
                                                        DailyTrigger dailyT = new DailyTrigger();
                                                        tmpTrigger.SetSmTrigger(dailyT);
                                                        dailyT.SetTaskTrigger();
                                                        pTask.Triggers.Add(dailyT);
                                                    }
                                                }
                                                if (smTriggerList.weeklyTriggers != null)
                                                {

                                                    foreach (SMTrigger tmpTrigger in smTriggerList.weeklyTriggers.weeklyList)
                                                    {
                                                        WeeklyTrigger weeklyT = new WeeklyTrigger();
                                                        tmpTrigger.SetSmTrigger(weeklyT);
                                                        weeklyT.SetTaskTrigger();
                                                        pTask.Triggers.Add(weeklyT);
                                                    }
                                                }
                                                if (smTriggerList.monthlyDOWTriggers != null)
                                                {
                                                    foreach (SMTrigger tmpTrigger in smTriggerList.monthlyDOWTriggers.monthlyDOWList)
                                                    {
                                                        MonthlyDOWTrigger monthlyDOW = new MonthlyDOWTrigger();
                                                        tmpTrigger.SetSmTrigger(monthlyDOW);
                                                        monthlyDOW.SetTaskTrigger();
                                                        pTask.Triggers.Add(monthlyDOW);
                                                    }
                                                }
                                                if (smTriggerList.monthlyTriggers != null)
                                                {
                                                    foreach (SMTrigger tmpTrigger in smTriggerList.monthlyTriggers.monthlyList)
                                                    {
                                                        MonthlyTrigger monthlyTrigger = new MonthlyTrigger();
                                                        tmpTrigger.SetSmTrigger(monthlyTrigger);
                                                        monthlyTrigger.SetTaskTrigger();
                                                        pTask.Triggers.Add(monthlyTrigger);
                                                    }
                                                }
                                                if (smTriggerList.onIdleTriggers != null)
                                                {
                                                    foreach (SMTrigger tmpTrigger in smTriggerList.onIdleTriggers.onIdleList)
                                                    {
                                                        OnIdleTrigger onIdleTrigger = new OnIdleTrigger();
                                                        tmpTrigger.SetSmTrigger(onIdleTrigger);
                                                        onIdleTrigger.SetTaskTrigger();
                                                        pTask.Triggers.Add(onIdleTrigger);
                                                    }
                                                }
                                                if (smTriggerList.onSysStartTriggers != null)
                                                {
                                                    foreach (SMTrigger tmpTrigger in smTriggerList.onSysStartTriggers.onSystemStartList)
                                                    {
                                                        OnSystemStartTrigger onSStartT = new OnSystemStartTrigger();
                                                        tmpTrigger.SetSmTrigger(onSStartT);
                                                        onSStartT.SetTaskTrigger();
                                                        pTask.Triggers.Add(onSStartT);
                                                    }
                                                }
                                                if (smTriggerList.onLogonTriggers != null)
                                                {
                                                    foreach (SMTrigger tmpTrigger in smTriggerList.onLogonTriggers.onLogonList)
                                                    {
                                                        OnLogonTrigger onLogonT = new OnLogonTrigger();
                                                        tmpTrigger.SetSmTrigger(onLogonT);
                                                        onLogonT.SetTaskTrigger();
                                                        pTask.Triggers.Add(onLogonT);
                                                    }
                                                }
                                                // SaveTask is the last statement of this try and
                                                // sits inside the null check on smTriggerList. A
                                                // task is therefore saved only when its trigger list
                                                // exists and every trigger converted. An exception
                                                // skips saving that task and records S_FALSE.
                                                stasks.SaveTask(pTask);
                                            }
                                            catch (Exception exp)
                                            {
                                                nRetSts = (uint)SMEHResults.S_FALSE;
                                                strReturn = StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_ANERROROCCURRE_274) + exp.Message;
                                                WriteObject(strReturn);
                                                strTotal += strReturn;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        strReturn = StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_THEREISNOSCHED_565);
                        WriteObject(strReturn);
                        strTotal += strReturn;
                    }
                }
                // Copies the backup and verify reporting flags, the interval hours and the report
                // time into a SmeMonitorOption and sends it. The success message is written inside
                // the try, so it appears only when the call returned normally.
                if ((m_eSection & CONTROL_FILE_SECTION.CONTROL_FILE_MONITOR) == CONTROL_FILE_SECTION.CONTROL_FILE_MONITOR)
                {
                    if (m_commConfig.monitorSettings != null)
                    {
                        SmeMonitorOption option = new SmeMonitorOption();
                        option.bRptBackup = m_commConfig.monitorSettings.bRptBackup;
                        option.bRptVerify = m_commConfig.monitorSettings.bRptVerify;
                        option.nIntervalHours = m_commConfig.monitorSettings.nIntervalHours;
                        option.strRptOClock = m_commConfig.monitorSettings.strRptOClock;
                        nRetSts = 0;
                        try
                        {
                            m_Agent.ServiceProvider.configure.SetSmeMonitorSettings(option);
                            strReturn = StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_MONITORING_1357);
                            WriteObject(strReturn);
                            strTotal += strReturn;
                        }
                        catch (System.ServiceModel.ProtocolException pExcep)
                        {
                            nRetSts = (uint)Marshal.GetHRForException(pExcep);
                        }
                        catch (System.ServiceModel.FaultException<SmException> SmexcepSettings)
                        {
                            nRetSts = (uint)SmexcepSettings.Detail.ErrorCode;
                            // A fault whose ErrorCode is 0 would pass the later check as success,
                            // so its failure text and exception details are written here instead.
                            if(nRetSts ==0)
                            {
                                strReturn = StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_FAILEDTOSET_1358) +
                                                    "\n" + SmexcepSettings.ToString();
                                WriteObject(strReturn);
                                strTotal += strReturn;
                            }
                        }
                        catch (System.ServiceModel.FaultException Exp)
                        {
                            nRetSts = (uint)Marshal.GetHRForException(Exp);
                        }
                        catch (System.Exception exp)
                        {
                            nRetSts = (uint)Marshal.GetHRForException(exp);
                        }
                        if (nRetSts != (uint)SMEHResults.S_OK)
                        {
                            strReturn = StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_FAILEDTOSET_1358) +
                                                SmeErrors.GetErrorDescription((int)nRetSts);
                            WriteObject(strReturn);
                            strTotal += strReturn;
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                // An unexpected exception in any section stops the remaining sections and makes
                // the method return false.
                nRetSts = (uint)SMEHResults.S_FALSE;
                strReturn = StringTable.GetString(SMEPSSnapinStrings.SMEPSSNAPIN_ANERROROCCURRE_271) + exp.Message;
                WriteObject(strReturn);
                strTotal += strReturn;
            }
            // Only the final value of nRetSts decides the result. Messages from earlier sections
            // have already been written.
            if (nRetSts != (uint)SMEHResults.S_OK)
            {
                return false;
            }
            return true;
        }
    }
}
