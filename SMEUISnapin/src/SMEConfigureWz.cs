/*
 * Drives a page-based wizard that configures a mail server for snapshot backup through one shared
 * SMEAgent. The constructor builds every page with that agent, registers the pages by the CFG_*
 * keys and opens the start page. LoadDataSetPolicies fills the data-set page once. Finish checks
 * for a running operation and for confirm-page validity, saves auto and monitoring settings, and
 * runs a service-side free-space check. It then applies imported control-file sections or clears
 * the section mask, and hands ctlMove.m_pExInfo to a status dialog. Cancel after an import copies
 * the agent's saved *Old values back.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using System.ServiceModel;
using System.Runtime.InteropServices;
using System.Text;

using TaskScheduler;

using GaldaLor.SnapManager.SMEServices;
using SMUIBaseLib;
using SMEUICommon;
using SMHelper;
using SMEStrings;

namespace SMEUISnapin
{
    /// <summary>
    /// Wizard that configures a mail server for snapshot backup. It builds every page up front and,
    /// on Finish, checks free space, applies any imported control-file settings and starts the
    /// configuration run.
    /// </summary>
    public class SMEConfigureWz : SMWizBase
    {
        // control name
        public static string CFG_START = "CFG_START";
        /// <summary>
        /// These names are the keys of the page dictionary passed to InitializeControls. Each must
        /// stay distinct, because Dictionary.Add throws on a duplicate key and the constructor
        /// would fail.
        /// </summary>
        public static string CFG_IMPEXP = "CFG_IMPEXP";
        public static string CFG_VER = "CFG_VER";
        public static string CFG_EX = "CFG_EX";
        public static string CFG_MOVE = "CFG_MOVE";
        public static string CFG_MOVELOGS = "CFG_MOVELOGS";
        public static string CFG_MOVESMTP = "CFG_MOVESMTP";
        public static string CFG_MOVESIF = "CFG_MOVESIF";
        /// <summary>
        /// The three data-set keys, like the log, SMTP and snap-info keys, have no step title of
        /// their own. With SMTP included there are 12 step titles but 15 registered pages, so
        /// titles and keys do not pair off one to one.
        /// </summary>
        public static string CFG_DATASETSEL = "CFG_DATASETSEL";
        public static string CFG_DATASETPOLICY = "CFG_DATASETPOLICY";
        public static string CFG_DATASETCCR = "CFG_DATASETCCR";
        public static string CFG_ISCSI = "CFG_ISCSI";
        public static string CFG_AUTO = "CFG_AUTO";
        public static string CFG_MONITOR = "CFG_MONITOR";
        public static string CFG_END = "CFG_END";

        /// <summary>
        /// Copied onto the status dialog on Finish. When true, the dialog is shown modally and
        /// Finish does not return until it closes.
        /// </summary>
        public bool bIsInit = false;
        /// <summary>
        /// Its m_bUseCtrlFile flag decides whether Finish and Cancel take the control-file path or
        /// the normal one.
        /// </summary>
        public SMEWzConfigStart ctlStart = null;
        /// <summary>
        /// Holds the import state read by Finish, Cancel and ApplyCommonConfigureSettings:
        /// m_bImport, the m_eSection bit mask, m_commConfig, m_exchInfo and m_snapMirrorVolumeList.
        /// </summary>
        public SMEWzConfigImpExpCtrlFile ctlImpExp = null;
        public SMEWzConfigVer ctlVer = null;
        public SMEWzConfigExSvr ctlExSvr = null;
        /// <summary>
        /// Supplies m_pExInfo and m_pVldList to the free-space check. If m_pExInfo is null when
        /// Finish runs, the wizard closes without starting a configuration run.
        /// </summary>
        public SMEWzConfigMove ctlMove = null;
        public SMEWzConfigMoveLogs ctlMoveLogs = null;
        /// <summary>
        /// Stays null unless lSpecVersion is at or below EXCHANGE_VERSION_2007, so any code that
        /// uses it must test for null first.
        /// </summary>
        public SMEWzConfigMoveSMTP ctlMoveSMTP = null;
        public SMEWzConfigMoveSIF ctlMoveSIF = null;
        /// <summary>
        /// LoadDataSetPolicies writes its error text and the data-set-possible state into this
        /// page. It must be constructed before that method is called, which the constructor
        /// ensures.
        /// </summary>
        public SMEWzConfigDataSet ctlDataSetSel = null;
        public SMEWzConfigDataSetPolicy ctlDataSetPolicy = null;
        public SMEWzConfigDataSetCCR ctlDataSetCCR = null;
        public SMEWzConfigISCSIDep ctlISCSI = null;
        /// <summary>
        /// SaveSettingToRegistry on this page is what fills the notify structure that Finish passes
        /// to the status dialog.
        /// </summary>
        public SMEWzConfigAuto ctlAuto = null;
        /// <summary>
        /// Its m_bValid flag is the only input check Finish performs on the pages.
        /// </summary>
        public SMEWzConfigConfirm ctlEnd = null;
        /// <summary>
        /// Finish calls SaveMonitoringSettings on this page before any configuration work starts.
        /// </summary>
        public SMEWzConfigMonitor ctlMonitor = null;

        // basic info
        public SMEAgent m_Agent = null;
        /// <summary>
        /// Both the property and the public field reach the same agent object, so a change made
        /// through either one is seen by all pages that were given the agent.
        /// </summary>
        public SMEAgent Agent
        {
            get { return m_Agent; }
            set { m_Agent = value; }
        }

        // policy foundation
        public SmeDataSetPolicyList lstPolicies = new SmeDataSetPolicyList();
        /// <summary>
        /// Set by the finally block in LoadDataSetPolicies whatever the outcome, and never cleared
        /// in this class.
        /// </summary>
        public bool bPoliciesInitialized = false;
        /// <summary>
        /// Fetches the data-set policy list from the agent's provider into lstPolicies, replacing
        /// the empty list created at construction. Nothing is returned: success leaves the page
        /// untouched, while an empty list or a failure puts an error on the data-set page and
        /// disables data-set protection for all databases there. Callers read lstPolicies
        /// afterwards.
        /// </summary>
        public void LoadDataSetPolicies()
        {
            try
            {
                // Policies are fetched at most once per wizard. The finally block sets the flag
                // even on failure, so a failed fetch is not retried until a new wizard is created.
                if (this.bPoliciesInitialized == true || null == m_Agent || null == m_Agent.m_Provider)
                {
                    // Returning here still runs the finally block. A call made before
                    // m_Agent.m_Provider is set therefore marks the policies as loaded, and later
                    // calls skip the fetch.
                    return;
                }

                // Clears any error left on the data-set page before the fetch, so a stale message
                // is not shown after a successful load.
                ctlDataSetSel.SetFatalError(null, null, null);

                // get the policy list
                m_Agent.m_Provider.configure.ListDataSetPolicies(out lstPolicies);
                // Treats a null list, a zero count, a null array and an empty array the same. Any
                // of them turns off data-set protection for all databases on the page.
                if (lstPolicies == null || lstPolicies.nPolicyCount == 0 || lstPolicies.rgPolicy == null || lstPolicies.rgPolicy.Length <= 0)
                {
                    // The message is looked up from the string table at the moment of failure, not
                    // cached.
                    string strNoPolicy = SMEStrings.StringTable.GetString("SMEUISNAPIN_NODATASETPROTE_1440");

                    ctlDataSetSel.SetFatalError(strNoPolicy, null, null);
                    // eDISABLED_ALL is set on the page's m_pExInfo, the same object the page uses
                    // for its own data-set choices.
                    ctlDataSetSel.m_pExInfo.SetDataSetPossible(EnumDataSetEnabled.eDISABLED_ALL);
                    // The list stays as returned by the service, so lstPolicies can be null after
                    // this path.
                    return;
                }

            }
            catch (Exception ex)
            {
                // Stays null for every HRESULT except the one tested below, and is passed as the
                // third argument of SetFatalError.
                string extraInfo = null;
                // The HRESULT is taken from the exception by SmeMsgHandler. It is used only to
                // choose the extra hint, not to pick the main message.
                uint uiHr = SmeMsgHandler.GetHResult(ex);
                // This HRESULT gets an extra hint about storage-system permissions added next to
                // the formatted exception text.
                if (0xC00414DF == uiHr)
                {
                    extraInfo = SMEStrings.StringTable.GetString("SMEUISNAPIN_PLEASECHECKSECU_4063");     // "Please check that you have the appropriate RBAC permissions on the system that is managing the storage"
                }
                // The formatted exception text becomes the detail argument, while the string-table
                // message is the headline.
                string strError = SmeMsgHandler.FormatEx(ex);

                string strErrInfo = SMEStrings.StringTable.GetString("SMEUISNAPIN_ANERROROCCURED_1441");
                // SetFatalError takes headline, detail and extra hint in that order. The no-policy
                // path above passes only the headline.
                ctlDataSetSel.SetFatalError(strErrInfo, strError, extraInfo);
                // A failed fetch disables data-set protection the same way an empty list does, so
                // the page cannot offer policies it never received.
                ctlDataSetSel.m_pExInfo.SetDataSetPossible(EnumDataSetEnabled.eDISABLED_ALL);
            }
            finally
            {
                // Runs after the early return, the empty-list return and the catch, so every path
                // marks the fetch as done.
                this.bPoliciesInitialized = true;
            }
        }

        /// <summary>
        /// Builds the wizard for one agent. The agent and its m_Data must be non-null, because
        /// lSpecVersion is read three times. Pages are created first, then the step titles and
        /// wizard title are set, then the pages are registered by key, and the start page is shown.
        /// Nothing here contacts the service; LoadDataSetPolicies is left to callers.
        /// </summary>
        public SMEConfigureWz(SMEAgent exAgent)
        {
            // The handlers are attached to buttons inherited from SMWizBase. They only read page
            // fields, which are all assigned below before the form can be shown.
            this.btnFinish.Click += new EventHandler(this.btnFinish_Click);
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);

            // Must be assigned before the pages are built, because every page constructor receives
            // m_Agent.
            m_Agent = exAgent;

            // ctlStart
            ctlStart = new SMEWzConfigStart(m_Agent);

            // ctlImpExp
            ctlImpExp = new SMEWzConfigImpExpCtrlFile(m_Agent);

            // ctlVer
            ctlVer = new SMEWzConfigVer(m_Agent);

            // ctlExSrv
            ctlExSvr = new SMEWzConfigExSvr(m_Agent);

            // ctlMove
            ctlMove = new SMEWzConfigMove(m_Agent);

            // ctlMoveLogs
            ctlMoveLogs = new SMEWzConfigMoveLogs(m_Agent);

            // ctlMoveSMTP
            if (m_Agent.m_Data.lSpecVersion <= SMEKeyStrings.EXCHANGE_VERSION_2007)
            {
                // With a newer lSpecVersion this page is never built, registered or titled, and
                // ctlMoveSMTP stays null.
                ctlMoveSMTP = new SMEWzConfigMoveSMTP(m_Agent);
            }

            // ctlMoveSIF
            ctlMoveSIF = new SMEWzConfigMoveSIF(m_Agent);

            // ctlDataSetSel
            ctlDataSetSel = new SMEWzConfigDataSet(m_Agent);

            // ctlDataSetPolicy
            ctlDataSetPolicy = new SMEWzConfigDataSetPolicy(m_Agent);

            // ctlDataSetCCR
            ctlDataSetCCR = new SMEWzConfigDataSetCCR(m_Agent);

            // ctlISCSI
            ctlISCSI = new SMEWzConfigISCSIDep(m_Agent);

            // ctlAuto
            ctlAuto = new SMEWzConfigAuto(m_Agent);

            // ctlMonitor
            ctlMonitor = new SMEWzConfigMonitor(m_Agent);

            // ctlFin
            ctlEnd = new SMEWzConfigConfirm(m_Agent);

            // init wizard
            List<string> lstWzPages = new List<string>();

            // Titles are added in display order. Each comes from the string table, so the trailing
            // comments show only the intended meaning of each key.
            lstWzPages.Add(SMEStrings.StringTable.GetString("SMEUISNAPIN_CONFIG_START_3028"));         // "Start"
            lstWzPages.Add(SMEStrings.StringTable.GetString("SMEUISNAPIN_CONFIG_IMPEXP_3029"));        // "Import/Export control file"
            lstWzPages.Add(SMEStrings.StringTable.GetString("SMEUISNAPIN_CONFIG_VER_3032"));           // "Verification settings"
            lstWzPages.Add(SMEStrings.StringTable.GetString("SMEUISNAPIN_CONFIG_EX_3024"));            // "Exchange server"
            lstWzPages.Add(SMEStrings.StringTable.GetString("SMEUISNAPIN_CONFIG_MOVE_3027"));          // "Logs/Databases"
            // The step titles, the page dictionary and the SMTP control all use the same version
            // test, so the step list and the pages stay in step; change all three together.
            if (m_Agent.m_Data.lSpecVersion <= SMEKeyStrings.EXCHANGE_VERSION_2007)
            {
                lstWzPages.Add(SMEStrings.StringTable.GetString("SMEUISNAPIN_CONFIG_SMTP_3178"));      // "SMTP Queue"
            }
            lstWzPages.Add(SMEStrings.StringTable.GetString("SMEUISNAPIN_CONFIG_SNAPINFO_3176"));      // "Snap Info"
            // One title for the data-set step, though three data-set pages are registered below.
            lstWzPages.Add(SMEStrings.StringTable.GetString("SMEUISNAPIN_CONFIG_DATASET_3177"));
            lstWzPages.Add(SMEStrings.StringTable.GetString("SMEUISNAPIN_CONFIG_ISCI_3025"));          // "iSCSI dependability"
            lstWzPages.Add(SMEStrings.StringTable.GetString("SMEUISNAPIN_CONFIG_EVENT_3022"));         // "Events"
            lstWzPages.Add(SMEStrings.StringTable.GetString("SMEUISNAPIN_CONFIG_MONITOR_3035"));        // "Event monitoring"
            lstWzPages.Add(SMEStrings.StringTable.GetString("SMEUISNAPIN_CONFIG_COMP_3020"));          // "Completing"

            // The same string is passed as both title arguments of InitializeWizard.
            string ex_strPageTitle = SMEStrings.StringTable.GetString("SMEUISNAPIN_CONFIG_WZ_TITLE_3034");     // "Configure Exchange server for SnapManager";
            // Titles must be passed before InitializeControls runs, because the base class sets up
            // the step list here and the pages afterwards.
            InitializeWizard(ex_strPageTitle, ex_strPageTitle, lstWzPages);

            // init all the wizard pages
            Dictionary<string, Control> dicInfo = new Dictionary<string, Control>();
            // Each page is registered under its CFG_* key. Adding the same key twice would throw
            // and abort the constructor.
            dicInfo.Add(CFG_START, ctlStart);
            dicInfo.Add(CFG_IMPEXP, ctlImpExp);
            dicInfo.Add(CFG_VER, ctlVer);
            dicInfo.Add(CFG_EX, ctlExSvr);
            dicInfo.Add(CFG_MOVE, ctlMove);
            dicInfo.Add(CFG_MOVELOGS, ctlMoveLogs);
            if (m_Agent.m_Data.lSpecVersion <= SMEKeyStrings.EXCHANGE_VERSION_2007)
            {
                // Skipping this entry on newer versions also avoids storing a null control under
                // CFG_MOVESMTP.
                dicInfo.Add(CFG_MOVESMTP, ctlMoveSMTP);
            }
            dicInfo.Add(CFG_MOVESIF, ctlMoveSIF);
            dicInfo.Add(CFG_DATASETSEL, ctlDataSetSel);
            dicInfo.Add(CFG_DATASETPOLICY, ctlDataSetPolicy);
            dicInfo.Add(CFG_DATASETCCR, ctlDataSetCCR);
            dicInfo.Add(CFG_ISCSI, ctlISCSI);
            dicInfo.Add(CFG_AUTO, ctlAuto);
            dicInfo.Add(CFG_MONITOR, ctlMonitor);
            dicInfo.Add(CFG_END, ctlEnd);

            // After this call the base class's m_mapControls holds the pages by these keys, which
            // the next line relies on for CFG_START.
            InitializeControls(dicInfo);
            // Always opens on the start page, whether or not a control file will be used.
            ShowWizardPage((m_mapControls[CFG_START].Tag as SMWzPageMetadata));
        }

        /// <summary>
        /// Cancel after an import restores the verification, mount-point and report-folder values
        /// saved in the *Old fields and drops the imported data, so nothing imported survives the
        /// cancel.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            //Reset
            if (ctlStart.m_bUseCtrlFile == true && ctlImpExp.m_bImport == true)
            {
                // With no imported common configuration there is nothing to roll back.
                if ((ctlImpExp.m_commConfig == null))
                {
                    // Returns before touching any *Old field, so a cancel with no imported common
                    // configuration leaves the agent exactly as it is.
                    return;
                }

                //Verification credential
                if (((ctlImpExp.m_eSection & CONTROL_FILE_SECTION.CONTROL_FILE_VERIFY) == CONTROL_FILE_SECTION.CONTROL_FILE_VERIFY) && ctlImpExp.m_commConfig.verifyInfo != null)
                {
                    // Each verification field is copied back one by one onto the existing
                    // m_VerData object, so holders of that object see the restored values. This
                    // relies on m_VerDataOld having been filled by the import.
                    m_Agent.m_VerData.m_strEseComputer = m_Agent.m_VerDataOld.m_strEseComputer;
                    m_Agent.m_VerData.m_strExchEsePath = m_Agent.m_VerDataOld.m_strExchEsePath;
                    m_Agent.m_VerData.m_ulEseutilVersion = m_Agent.m_VerDataOld.m_ulEseutilVersion;
                    m_Agent.m_VerData.m_bEseUtilThrottlingEnabled = m_Agent.m_VerDataOld.m_bEseUtilThrottlingEnabled;
                    m_Agent.m_VerData.m_nEseUtilThrottling = m_Agent.m_VerDataOld.m_nEseUtilThrottling;
                    m_Agent.m_VerData.m_bOverEseFile = m_Agent.m_VerDataOld.m_bOverEseFile;
                    // Clearing the snapshot marks it as used; the values now live only in
                    // m_VerData.
                    m_Agent.m_VerDataOld = null;

                    // A new mount-point object is created rather than editing the current one, so
                    // any other holder of the old reference keeps the imported values. Restoring
                    // assumes m_MPDataOld was filled when the import ran.
                    m_Agent.m_MPData = new SMEMountPointData();
                    // Only these three mount-point fields are restored; any other field of the new
                    // object keeps its constructor default.
                    m_Agent.m_MPData.m_bUseDrvIfAvail = m_Agent.m_MPDataOld.m_bUseDrvIfAvail;
                    m_Agent.m_MPData.m_bUseMP = m_Agent.m_MPDataOld.m_bUseMP;
                    m_Agent.m_MPData.m_strMountPointDir = m_Agent.m_MPDataOld.m_strMountPointDir;
                    m_Agent.m_MPDataOld = null;
                }

                //Report folder
                if (((ctlImpExp.m_eSection & CONTROL_FILE_SECTION.CONTROL_FILE_REPORT) == CONTROL_FILE_SECTION.CONTROL_FILE_REPORT) && ctlImpExp.m_commConfig.reportFolder != null)
                {
                    // Restores the report folder path saved before the import and then discards
                    // the saved copy.
                    m_Agent.m_Data.strReportFolder = m_Agent.m_Data.strReportFolderOld;
                    m_Agent.m_Data.strReportFolderOld = null;
                }

                // Dropping ctlMove.m_pExInfo here also stops the Finish path from starting a
                // configuration run with imported server data.
                if (((ctlImpExp.m_eSection & CONTROL_FILE_SECTION.CONTROL_FILE_STORAGE) == CONTROL_FILE_SECTION.CONTROL_FILE_STORAGE) && ctlImpExp.m_exchInfo != null)
                {
                    // m_commConfig is cleared only inside this storage branch. When the storage
                    // section was not selected, the imported common configuration stays on the
                    // page after cancel.
                    ctlMove.m_pExInfo = null;
                    ctlImpExp.m_exchInfo = null;
                    ctlImpExp.m_snapMirrorVolumeList = null;
                    ctlImpExp.m_commConfig = null;
                }
            }
        }

        /// <summary>
        /// Shows the wizard modelessly and moves focus to Next. The call returns as soon as the
        /// form is visible.
        /// </summary>
        public void LoadWizard()
        {
            this.Show();

            // Select is called after Show because a control on a form that is not yet visible
            // cannot take focus.
            this.btnNext.Select();
        }

        /// <summary>
        /// Loads the image list stream and the form's resources from the resource file for this
        /// type, inside a suspended layout so the panel and form are laid out once at the end.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMEConfigureWz));
            this.panelFinish.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageSM
            // 
            this.imageSM.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageSM.ImageStream")));
            this.imageSM.Images.SetKeyName(0, "curr_ico.ico");
            this.imageSM.Images.SetKeyName(1, "curr_ico1.ico");
            // 
            // SMEConfigureWz
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "SMEConfigureWz";
            this.panelFinish.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Finish refuses to run while another operation is active on this server or while the
        /// confirm page reports invalid input. Any exception thrown here is swallowed, so a failure
        /// partway through closes nothing and shows nothing.
        /// </summary>
        private void btnFinish_Click(object sender, EventArgs e)
        {
            // Everything below is inside one try, so a failure in any step, including the status
            // dialog, ends the handler silently.
            try
            {
                //Check Active Operations
                if (SMEUISnapin.SMEActiveOperations.IsActive(m_Agent.m_strServer))
                {
                    // The active-operation test is keyed by the server name, so an operation on
                    // another server does not block Finish.
                    string strWarning = SMEStrings.StringTable.GetString("SMEUISNAPIN_PLEASECOMPLETE_294");
                    System.Windows.Forms.MessageBox.Show(strWarning, SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                // ctlEnd.m_bValid is set by the confirm page; this handler only reads it.
                if (ctlEnd.m_bValid == false)
                {
                    // Two string-table messages are joined with no separator, so any spacing must
                    // come from the strings themselves.
                    string strWarning = SMEStrings.StringTable.GetString("SMEUISNAPIN_THEREAREINVALID_1663") + SMEStrings.StringTable.GetString("SMEUISNAPIN_PLEASECHECKAND_295");
                    System.Windows.Forms.MessageBox.Show(strWarning, SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                //Collect config info
                SmeNotifyInfo exNotify = null;
                // Saving the auto-settings fills exNotify; the next lines read strVerifyServer
                // from it and assume it is no longer null.
                this.ctlAuto.SaveSettingToRegistry(ref exNotify, false);
                // Monitoring settings are saved before the free-space check, so they stay saved
                // even if Finish stops at that check.
                ctlMonitor.SaveMonitoringSettings();

                // This overwrites m_VerData.m_strEseComputer before ApplyCommonConfigureSettings
                // runs, so the verification section applied later uses the server chosen on the
                // auto-settings page rather than any imported one.
                SMConfig.SetCfgSetting(m_Agent.m_strServer, SMEKeyStrings.CLIENT_ESEFILE_COMPUTER_KEY, exNotify.strVerifyServer);
                m_Agent.m_VerData.m_strEseComputer = exNotify.strVerifyServer;

                // The free-space check applies to a normal run or to an import that includes the
                // server section. An import limited to common settings skips it.
                if (ctlStart.m_bUseCtrlFile == false
                    || (
                        ctlImpExp.m_bImport == true
                        && ctlImpExp.m_exchInfo != null
                        && ((ctlImpExp.m_eSection & CONTROL_FILE_SECTION.CONTROL_FILE_STORAGE) == CONTROL_FILE_SECTION.CONTROL_FILE_STORAGE)
                       )
                   )
                {
                    //Before UI Configure Environment via settings..
                    uint uiHr = 0;
                    // Starts empty; it receives the service's own message only for the
                    // out-of-space fault.
                    string strPrevError1 = "";
                    // If the agent cannot validate its service connection, Finish stops with a
                    // warning and nothing is configured.
                    if (m_Agent.ValidateISnapMgr() == true)
                    {
                        // m_pVldList is the storage layout from the move page. Without it no space
                        // check is possible.
                        if (ctlMove.m_pVldList != null)
                        {
                            try
                            {
                                // Sends the server information and the planned layout together, so
                                // the service checks free space for this exact layout.
                                m_Agent.ServiceProvider.configure.ConfigCheckFreeSpace(ctlMove.m_pExInfo, ctlMove.m_pVldList);
                            }
                            catch (ProtocolException ex1)
                            {
                                // Marshal.GetHRForException yields the exception's HRESULT, which
                                // is then compared with the out-of-space code below.
                                uiHr = (uint)Marshal.GetHRForException(ex1);
                            }
                            catch (FaultException<SmException> ex2)
                            {
                                uiHr = (uint)ex2.Detail.ErrorCode;
                                // Keeps the service's own message for the out-of-space case, so
                                // the dialog can show the exact reason. Other fault codes fall
                                // back to the generic description below.
                                if (uiHr == SMEHResults.SMEERR_NO_ENOUGH_SPACE)
                                {
                                    // The leading newline means the dialog later shows a blank
                                    // line before the service message, because another newline is
                                    // added when the text is joined.
                                    strPrevError1 = "\n" + ex2.Detail.Message;
                                }
                            }
                            catch (FaultException ex3)
                            {
                                // This clause must stay after the FaultException<SmException> one;
                                // the generic type derives from FaultException, and a broader
                                // catch placed first is a compile error.
                                uiHr = (uint)Marshal.GetHRForException(ex3);
                            }
                            catch (Exception ex)
                            {
                                // Catches everything else, including timeouts, and reduces it to
                                // an HRESULT; only the out-of-space value has any effect.
                                uiHr = (uint)Marshal.GetHRForException(ex);
                            }
                            // Only lack of space blocks Finish. Any other error from the space
                            // check is ignored, and configuration goes ahead.
                            if (uiHr == SMEHResults.SMEERR_NO_ENOUGH_SPACE)
                            {
                                // Example: a fault with the out-of-space code and message M shows
                                // the headline, a newline, a blank line, then M. A non-fault
                                // exception with that code shows the headline, a newline, then the
                                // description looked up from the code.
                                string strError1 = SMEStrings.StringTable.GetString("SMEUISNAPIN_UNABLETOCONFIG_3123");
                                if (string.IsNullOrEmpty(strPrevError1) == true)
                                {
                                    // Reached when the out-of-space code arrived without a service
                                    // message, for instance through a ProtocolException.
                                    strPrevError1 = SmeErrors.GetErrorDescription((int)uiHr);
                                }
                                strError1 = strError1 + "\n" + strPrevError1;
                                System.Windows.Forms.MessageBox.Show(strError1, SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                // Returning here leaves the wizard open, so the user can change
                                // the layout and press Finish again.
                                return;
                            }
                        }
                        else
                        {
                            // With no validated layout the free-space check cannot run. The user
                            // is warned, but Finish continues.
                            string strWarning = SMEStrings.StringTable.GetString("SMEUISNAPIN_WARNINGUNABLET_296");
                            // After the warning, execution falls through to the import handling
                            // and the status dialog.
                            System.Windows.Forms.MessageBox.Show(strWarning, SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                    else
                    {
                        string strWarning = SMEStrings.StringTable.GetString("SMEUISNAPIN_SNAPMANAGERSER_1442");
                        System.Windows.Forms.MessageBox.Show(strWarning, SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        // Stops Finish entirely, so neither imported settings nor the
                        // configuration run are applied.
                        return;
                    }
                }

                // Both flags must be set to take the import path. Choosing the control file
                // without importing falls to the else branch and clears the mask.
                if (ctlStart.m_bUseCtrlFile == true && ctlImpExp.m_bImport == true)
                {
                    //Apply common configure settings after the importing
                    if (ctlImpExp.m_commConfig != null && ApplyCommonConfigureSettings() == true)
                    {
                        // The information box appears only when ApplyCommonConfigureSettings
                        // returns true. A null m_commConfig skips the call entirely because of the
                        // && short-circuit.
                        string strIngo = SMEStrings.StringTable.GetString("SMEUISNAPIN_IMPORTEDCOMMON_297");
                        System.Windows.Forms.MessageBox.Show(strIngo, SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                else
                {
                    // Without an import, the section mask is cleared so the status dialog applies
                    // no control-file sections.
                    ctlImpExp.m_eSection = CONTROL_FILE_SECTION.CONTROL_FILE_NONE;
                }

                //Execute the SME High Available configuration
                if (ctlMove.m_pExInfo == null)
                {
                    // When no server information was gathered, the wizard just closes; any
                    // imported common settings were already applied above.
                    this.Close();
                    return;
                }
                // The status dialog gets the same agent, so it sees every value the pages and this
                // handler stored on it.
                SMEStatusDlg dlg = new SMEStatusDlg(m_Agent);
                dlg.bIsInit = this.bIsInit;
                dlg.SetType(SMEKeyStrings.TASK_TYPE_CONFIG);
                // The section mask passed here is either the imported one or CONTROL_FILE_NONE
                // from the else branch above.
                dlg.SetConfigureStructure(ctlMove.m_pExInfo, exNotify, ctlImpExp.m_eSection, ctlImpExp.m_commConfig);
                // Gives the status dialog a reference back to this wizard.
                dlg.m_Launch = this;
                // On first-time setup the status dialog is modal, so the caller waits for
                // configuration to finish. Otherwise it runs modeless beside the console.
                if (bIsInit)
                {
                    // ShowDialog blocks until the status dialog closes; Activate below then runs
                    // on a closed dialog.
                    dlg.ShowDialog();
                }
                else
                {
                    // Show returns at once, so the wizard stays open beside the running
                    // configuration.
                    dlg.Show();
                }
                // Brings the status dialog to the front after either kind of show.
                dlg.Activate();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Sets the first cell's tooltip to the node text plus the storage system and volume of LUN
        /// nIndex. Any missing piece leaves the tooltip unchanged, and exceptions are ignored.
        /// </summary>
        public void GetToolTip(TreeGridNode node, string strNode, int nIndex, SmeLunList listLun)
        {
            // Stays empty until every guard passes, but is assigned to the cell only on the final
            // line.
            string strToolTip = string.Empty;
            try
            {
                if (node == null)
                {
                    return;
                }
                if (nIndex < 0)
                {
                    return;
                }
                if (listLun == null)
                {
                    return;
                }
                // cwVLDs is only checked for being positive; it is never compared with nIndex.
                if (listLun.cwVLDs <= 0 || listLun.rgVLDInfo == null)
                {
                    return;
                }
                // nIndex is checked only for being negative. An index past the array end throws,
                // and the catch below silently absorbs it.
                if (listLun.rgVLDInfo[nIndex] == null)
                {
                    return;
                }
                // lunInfo is the same element just checked above, so this second null test cannot
                // fail on a non-throwing read.
                SmeLunInfo lunInfo = listLun.rgVLDInfo[nIndex];
                if (lunInfo == null)
                {
                    return;
                }

                // Example: node text "DB1" with LUN server S and volume V gives "DB1" +
                // storage-system label + "S" + volume label + "V", using the two string-table
                // labels as separators.
                strToolTip = strNode + SMEStrings.StringTable.GetString("SMEUISNAPIN_STORAGESYSTEM_298") + lunInfo.strServer + SMEStrings.StringTable.GetString("SMEUISNAPIN_VOLUME_299") + lunInfo.strVolName;
                // The tooltip text is built before the cells are checked, so a node with no cells
                // quietly drops it.
                if (node.Cells == null || node.Cells.Count <= 0)
                {
                    return;
                }
                if (node.Cells[0] == null)
                {
                    return;
                }

                // Only the first cell gets the tooltip; the other cells of the row are left
                // unchanged.
                node.Cells[0].ToolTipText = strToolTip;
            }
            catch (System.Exception)
            {
                //ignore
            }
        }

        /// <summary>
        /// Applies the imported common configuration. With no common configuration it shows a
        /// message and returns true. NIL returns false, and the basic-message and refresh sections
        /// return true without applying anything. Each other flagged section is applied in turn,
        /// and failures are reported in message boxes rather than thrown.
        /// </summary>
        private bool ApplyCommonConfigureSettings()
        {
            // One status value is shared by all sections. The verify, report, run-command and
            // volume sections reset it before their service calls, so the final result reflects
            // only what happened after the last reset.
            uint uiHr = SMEHResults.S_OK;
            string strInfo;
            // Each section that runs sets this to true, even when that section reported a failure;
            // the final check combines it with uiHr.
            bool bRes = false;

            try
            {
                // From Finish this branch is not reached, because the caller already requires a
                // non-null m_commConfig.
                if ((ctlImpExp.m_commConfig == null))
                {
                    strInfo = string.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_THEREISNOCOMMO_300"));
                    System.Windows.Forms.MessageBox.Show(strInfo, SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return true;
                }

                // CONTROL_FILE_NONE returns false, so Finish shows no information message.
                if (ctlImpExp.m_eSection == CONTROL_FILE_SECTION.CONTROL_FILE_NONE)
                {
                    return bRes;
                }
                // These two tests compare the whole mask for equality. A mask that combines one of
                // these values with other bits goes on to the sections below.
                if (ctlImpExp.m_eSection == SMEWzConfigImpExp.SECTION.CONFIGURE_BASIC_MSG)
                {
                    return true;
                }
                if (ctlImpExp.m_eSection == SMEWzConfigImpExp.SECTION.SETTING_REFRESH)
                {
                    return true;
                }

                //Verification credential
                if (((ctlImpExp.m_eSection & CONTROL_FILE_SECTION.CONTROL_FILE_VERIFY) == CONTROL_FILE_SECTION.CONTROL_FILE_VERIFY) && ctlImpExp.m_commConfig.verifyInfo != null)
                {
                    // A missing verification server shows an error and skips the rest of this
                    // section. bRes is not set, so the verify section alone cannot make the result
                    // true.
                    if (m_Agent.m_VerData.m_strEseComputer == null || m_Agent.m_VerData.m_strEseComputer == string.Empty)
                    {
                        strInfo = SMEStrings.StringTable.GetString("SMEUISNAPIN_THEREISNOVERIF_301");
                        System.Windows.Forms.MessageBox.Show(strInfo, SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        // An empty mount-point folder is rejected only when drive letters are not
                        // allowed. A null folder passes this test.
                        if (m_Agent.m_MPData.m_bUseDrvIfAvail == false && m_Agent.m_MPData.m_strMountPointDir == string.Empty)
                        {
                            // Shows an error and skips the service call; no verification or
                            // throttling settings are sent.
                            strInfo = SMEStrings.StringTable.GetString("SMEUISNAPIN_THEMOUNTPOINTD_302");
                            System.Windows.Forms.MessageBox.Show(strInfo, SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        else
                        {
                            try
                            {
                                // These receive outputs from SetEseutilPathToSmeSrvr that are not
                                // used afterwards in this method.
                                string strVolumeOut = "";
                                string strDrvOut = "";
                                bool bCreated = false;

                                // Sends the agent's current verification server and mount-point
                                // choices, which Finish has already set from the auto-settings
                                // page.
                                uiHr = m_Agent.SetEseutilPathToSmeSrvr(m_Agent.m_VerData.m_strEseComputer, m_Agent.m_MPData.m_strMountPointDir,
                                    m_Agent.m_MPData.m_bUseDrvIfAvail, ref strVolumeOut, ref strDrvOut, ref bCreated);
                                // A missing storage driver or a mount-point failure on the
                                // verification server counts as a partial success. Throttling is
                                // still applied, and only other codes are reported as errors.
                                if (uiHr == SMEHResults.S_OK ||
                                    uiHr == SMEHResults.SMEERR_MOUNTPOINT_RETRIEVEFAIL ||
                                    uiHr == SMEHResults.SMEERR_MOUNTPOINT_FAILSETUP ||
                                    uiHr == SMEHResults.SMEERR_SNAPDRIVE_NO)
                                {
                                    //Ignore SnapDrive not installed and mountpoint failure on veri Server, but continue to work
                                    //Apply Eseutil throttling settings for verification
                                    m_Agent.GetORSetEseutilThrottlingOnVerificationServer(m_Agent.m_VerData.m_strEseComputer, ref m_Agent.m_VerData.m_bEseUtilThrottlingEnabled, ref m_Agent.m_VerData.m_nEseUtilThrottling, true);
                                }
                                else
                                {
                                    // The error code is shown in hex. uiHr keeps that code, so
                                    // unless a later section resets it, the method returns false.
                                    strInfo = string.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_FAILEDTOSETVER_303"), SMEErrorHandler.GetErrorCodeInHex(uiHr));
                                    System.Windows.Forms.MessageBox.Show(strInfo, SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }

                                //For client settings
                                SMConfig.SetCfgSetting(m_Agent.m_strServer, SMEKeyStrings.CLIENT_ESEFILE_COMPUTER_KEY, m_Agent.m_VerData.m_strEseComputer);
                                // Set even after the error message above. Example: only the verify
                                // section is flagged and the call returns SMEERR_SNAPDRIVE_NO;
                                // throttling is applied, bRes is true, but uiHr is not S_OK, so
                                // the method returns false.
                                bRes = true;
                            }
                            catch (Exception e)
                            {
                                // An exception here shows a message and leaves bRes as it was, so
                                // this section contributes nothing to a true result.
                                uiHr = SMEHResults.S_FALSE;
                                string strWarning = SMEStrings.StringTable.GetString("SMEUISNAPIN_CATCHANERRORWHI_1664") + SMEStrings.StringTable.GetString("SMEUISNAPIN_DETAILS_1665") + e.Message;
                                System.Windows.Forms.MessageBox.Show(strWarning, SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                    }
                }

                //Report folder
                if (((ctlImpExp.m_eSection & CONTROL_FILE_SECTION.CONTROL_FILE_REPORT) == CONTROL_FILE_SECTION.CONTROL_FILE_REPORT) && ctlImpExp.m_commConfig.reportFolder != null)
                {
                    // Reset so an earlier verify error does not stop this section's own success
                    // check.
                    uiHr = SMEHResults.S_OK;

                    try
                    {
                        // The path is sent to the service first; the network share is created only
                        // after this call succeeds.
                        m_Agent.ServiceProvider.configure.SetReportFolderPath(ctlImpExp.m_commConfig.reportFolder);
                    }
                    catch (ProtocolException ex1)
                    {
                        uiHr = (uint)Marshal.GetHRForException(ex1);
                    }
                    catch (FaultException<SmException> ex2)
                    {
                        uiHr = (uint)ex2.Detail.ErrorCode;
                    }
                    catch (FaultException ex3)
                    {
                        uiHr = (uint)Marshal.GetHRForException(ex3);
                    }
                    catch (Exception ex)
                    {
                        uiHr = (uint)Marshal.GetHRForException(ex);
                    }
                    if (uiHr != SMEHResults.S_OK)
                    {
                        strInfo = string.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_FAILEDTOSETREP_304"), m_Agent.m_strServer, SMEErrorHandler.GetErrorCodeInHex(uiHr));
                        System.Windows.Forms.MessageBox.Show(strInfo, SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        // Defaults to the connected server; the share is created on this host.
                        string strSharedReportFolderHost = m_Agent.m_strServer;
                        // In a DAG the share is created on the DAG network name, not on the
                        // connected member server.
                        if (m_Agent.m_Data.m_bDAG)
                        {
                            // DAG network name
                            strSharedReportFolderHost = m_Agent.m_Data.strExchHost;
                        }

                        //Share the supplied folder as report shared
                        int nRet = SMHelper.SMHelper.SetReportFolderShare(strSharedReportFolderHost, ctlImpExp.m_commConfig.reportFolder, false, SMEKeyStrings.SERVER_REPORT_FOLDER_SHARE, SMEKeyStrings.SME_SHARE_REMARK, SMEKeyStrings.SME_APP_NAME);
                        // SetReportFolderShare returns 0 on failure. That failure is reported but
                        // leaves uiHr at S_OK, so it does not make the method return false.
                        if (nRet == 0)
                        {
                            // The message names m_strServer, even when the share was created on
                            // the DAG host.
                            strInfo = string.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_FAILEDTOSETNET_1443"), ctlImpExp.m_commConfig.reportFolder, m_Agent.m_strServer);
                            System.Windows.Forms.MessageBox.Show(strInfo, SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }

                    // Set after the share attempt whether or not the service call succeeded; a
                    // service error still shows in uiHr.
                    bRes = true;
                }

                //Run command file settings
                if (((ctlImpExp.m_eSection & CONTROL_FILE_SECTION.CONTROL_FILE_BACKUP) == CONTROL_FILE_SECTION.CONTROL_FILE_BACKUP) && ctlImpExp.m_commConfig.backupSettings != null)
                {
                    //For Exchange server
                    if (ctlImpExp.m_commConfig.backupSettings.bkupSettingsSrvr != null)
                    {
                        // Runs when either value was imported. When both are null, no SetRunCmd
                        // call is made and uiHr is not reset.
                        if ((ctlImpExp.m_commConfig.backupSettings.bkupSettingsSrvr.strRunCmdPath != null) ||
                            (ctlImpExp.m_commConfig.backupSettings.bkupSettingsSrvr.strRunCmdArgs != null))
                        {
                            // If only one of path and arguments was imported, the other becomes an
                            // empty string so SetRunCmd receives both.
                            if (ctlImpExp.m_commConfig.backupSettings.bkupSettingsSrvr.strRunCmdPath == null)
                            {
                                // Missing values are replaced in the imported configuration object
                                // itself, so later readers of m_commConfig see empty strings
                                // instead of null.
                                ctlImpExp.m_commConfig.backupSettings.bkupSettingsSrvr.strRunCmdPath = "";
                            }
                            if (ctlImpExp.m_commConfig.backupSettings.bkupSettingsSrvr.strRunCmdArgs == null)
                            {
                                ctlImpExp.m_commConfig.backupSettings.bkupSettingsSrvr.strRunCmdArgs = "";
                            }

                            // Reset here, so the run-command call is judged on its own outcome.
                            uiHr = SMEHResults.S_OK;

                            try
                            {
                                // Path and arguments are sent in one call; a failure shows one
                                // message covering both.
                                m_Agent.ServiceProvider.configure.SetRunCmd(ctlImpExp.m_commConfig.backupSettings.bkupSettingsSrvr.strRunCmdPath,
                                    ctlImpExp.m_commConfig.backupSettings.bkupSettingsSrvr.strRunCmdArgs);
                            }
                            catch (ProtocolException ex1)
                            {
                                uiHr = (uint)Marshal.GetHRForException(ex1);
                            }
                            catch (FaultException<SmException> ex2)
                            {
                                uiHr = (uint)ex2.Detail.ErrorCode;
                            }
                            catch (FaultException ex3)
                            {
                                uiHr = (uint)Marshal.GetHRForException(ex3);
                            }
                            catch (Exception ex)
                            {
                                uiHr = (uint)Marshal.GetHRForException(ex);
                            }

                            // Only S_OK counts as success here; any other code, including one from
                            // a caught exception, shows the error.
                            if (uiHr != SMEHResults.S_OK)
                            {
                                strInfo = string.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_FAILEDTOSETRUN_1444"), SMEErrorHandler.GetErrorCodeInHex(uiHr));
                                System.Windows.Forms.MessageBox.Show(strInfo, SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                    }

                    //For client settings
                    if (ctlImpExp.m_commConfig.backupSettings.bkupSettingsClient != null)
                    {
                        // Client settings are stored per server name through SMConfig and do not
                        // involve the service, so they are written even when SetRunCmd failed.
                        SMConfig.SetCfgSetting(m_Agent.m_strServer, SMEKeyStrings.CLIENT_RUNCMD_COMPUTER_KEY, ctlImpExp.m_commConfig.backupSettings.bkupSettingsClient.strRunCmdComputer);
                        SMConfig.SetCfgSetting(m_Agent.m_strServer, SMEKeyStrings.CLIENT_USERECENT_KEY, (uint)ctlImpExp.m_commConfig.backupSettings.bkupSettingsClient.uUseRecent);
                        SMConfig.SetCfgSetting(m_Agent.m_strServer, SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_KEY, (uint)ctlImpExp.m_commConfig.backupSettings.bkupSettingsClient.uKeepLastNSnapshot);
                        SMConfig.SetCfgSetting(m_Agent.m_strServer, SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_KEY1_1, ctlImpExp.m_commConfig.backupSettings.bkupSettingsClient.fKeepLastNSnapshotOlder.ToString());
                        SMConfig.SetCfgSetting(m_Agent.m_strServer, SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_KEY2, (uint)ctlImpExp.m_commConfig.backupSettings.bkupSettingsClient.uKeepLastNSnapshotOpt);
                        SMConfig.SetCfgSetting(m_Agent.m_strServer, SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_KEY, (uint)ctlImpExp.m_commConfig.backupSettings.bkupSettingsClient.uKeepLastNSnapshotUtm);
                        SMConfig.SetCfgSetting(m_Agent.m_strServer, SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_DAY_KEY, ctlImpExp.m_commConfig.backupSettings.bkupSettingsClient.fKeepLastNSnapshotOlderDayUtm.ToString());
                        SMConfig.SetCfgSetting(m_Agent.m_strServer, SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_OPT_KEY, (uint)ctlImpExp.m_commConfig.backupSettings.bkupSettingsClient.uKeepLastNSnapshotOptUtm);
                        // strRTM is the same server name, used only for the five writes below.
                        string strRTM = m_Agent.m_strServer;
                        // The remote copy backup retention keys are written only when a request
                        // value is set. Otherwise their existing values stay as they are.
                        if (ctlImpExp.m_commConfig.backupSettings.bkupSettingsClient.uRequest_RemCopyBackup != 0)
                        {
                            SMConfig.SetCfgSetting(strRTM, SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_CPBK_EXCS_KEY, (uint)ctlImpExp.m_commConfig.backupSettings.bkupSettingsClient.uKeepLastNSnapshot_RemCopyBackup);
                            SMConfig.SetCfgSetting(strRTM, SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_CPBK_DAY_KEY, ctlImpExp.m_commConfig.backupSettings.bkupSettingsClient.fKeepLastNSnapshotOlder_RemCopyBackup.ToString());
                            SMConfig.SetCfgSetting(strRTM, SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_CPBK_OTYP_KEY, (uint)ctlImpExp.m_commConfig.backupSettings.bkupSettingsClient.uKeepLastNSnapshotOpt_RemCopyBackup);
                            SMConfig.SetCfgSetting(strRTM, SMEKeyStrings.CLIENT_CPBK_HOSTS_KEY, ctlImpExp.m_commConfig.backupSettings.bkupSettingsClient.strHosts_RemCopyBackup);
                            SMConfig.SetCfgSetting(strRTM, SMEKeyStrings.CLIENT_CPBK_REQUEST_KEY, (uint)ctlImpExp.m_commConfig.backupSettings.bkupSettingsClient.uRequest_RemCopyBackup);
                        }
                        // Written even when the remote copy request is zero.
                        SMConfig.SetCfgSetting(m_Agent.m_strServer, SMEKeyStrings.CLIENT_ESEONLY_NUM_KEY, (uint)ctlImpExp.m_commConfig.backupSettings.bkupSettingsClient.uVerifyLastNSnapshot);
                    }

                    // Set for any flagged backup section with non-null settings, even when both
                    // the server and client parts are null.
                    bRes = true;
                }

                //Selected verification volume list
                if (((ctlImpExp.m_eSection & CONTROL_FILE_SECTION.CONTROL_FILE_DEST_VOL) == CONTROL_FILE_SECTION.CONTROL_FILE_DEST_VOL)
                        && ctlMove.m_pExInfo == null
                        && ctlImpExp.m_snapMirrorVolumeList != null
                        && ctlImpExp.m_snapMirrorVolumeList.cSnapMirrorVolumeCount > 0
                        && ctlImpExp.m_commConfig.snapMirrorList != null
                        && ctlImpExp.m_commConfig.snapMirrorList.pSelectedSrcDestVols != null)
                {
                    // This section runs only when ctlMove.m_pExInfo is null, that is, when no
                    // server configuration run will follow. It builds one source-to-destination
                    // entry per usable source volume.
                    SmeSnapMirrorVolume ex_pSMVol = null;
                    // Collects one entry per source volume that has filer and volume names;
                    // volumes missing either are left out.
                    List<SmeSrcDestVolume> lstSrcDestVols = new List<SmeSrcDestVolume>();
                    // The loop is bounded by cSnapMirrorVolumeCount, not by the array length, so
                    // the two must agree.
                    for (int i = 0; i < ctlImpExp.m_snapMirrorVolumeList.cSnapMirrorVolumeCount; i++)
                    {
                        // Entries are read from the imported volume list and may be null; the next
                        // test skips those.
                        ex_pSMVol = ctlImpExp.m_snapMirrorVolumeList.pListSnapMirrorVolume[i];
                        if (ex_pSMVol != null
                            && ex_pSMVol.pSrcVolume != null
                            && ex_pSMVol.pSrcVolume.strFilerName != null
                            && ex_pSMVol.pSrcVolume.strVolName != null)
                        {
                            bool bFound = false;
                            foreach (SmwSrcDestVolume vol in ctlImpExp.m_commConfig.snapMirrorList.pSelectedSrcDestVols)
                            {
                                if (vol.strSrcFiler != null && vol.strSrcVolume != null
                                    && ex_pSMVol.pSrcVolume.strFilerName.ToLower() == vol.strSrcFiler.ToLower()
                                    && ex_pSMVol.pSrcVolume.strVolName.ToLower() == vol.strSrcVolume.ToLower())
                                {
                                    // j is the destination index. A match stores it in
                                    // nSelectedDestVolIndex, which changes the imported volume
                                    // entry itself.
                                    uint j = 0;
                                    // Matches source and destination filer and volume names
                                    // case-insensitively. The destination index found is stored
                                    // back into the volume entry.
                                    for (j = 0; j < ex_pSMVol.cDestFilerVolCount; j++)
                                    {
                                        // Destination names are lowercased without null checks,
                                        // unlike the source names tested above.
                                        if (ex_pSMVol.pListDestVolumes[j].strFilerName.ToLower() == vol.strDestFiler.ToLower()
                                            && ex_pSMVol.pListDestVolumes[j].strVolName.ToLower() == vol.strDestVolume.ToLower())
                                        {
                                            ex_pSMVol.nSelectedDestVolIndex = j;
                                            SmeSrcDestVolume exSrcDestVolume = new SmeSrcDestVolume();
                                            exSrcDestVolume.strSrcFiler = ex_pSMVol.pSrcVolume.strFilerName;
                                            exSrcDestVolume.strSrcVolume = ex_pSMVol.pSrcVolume.strVolName;
                                            exSrcDestVolume.strDestFiler = ex_pSMVol.pListDestVolumes[j].strFilerName;
                                            exSrcDestVolume.strDestVolume = ex_pSMVol.pListDestVolumes[j].strVolName;
                                            exSrcDestVolume.eSnapMirrorState = ex_pSMVol.pListDestVolumes[j].eSnapMirrorState;
                                            exSrcDestVolume.eFlexCloneState = ex_pSMVol.pListDestVolumes[j].eFlexCloneState;
                                            // The count is the destination array length, not
                                            // cDestFilerVolCount. Example: a volume with three
                                            // listed destinations stores 3 here whichever one was
                                            // chosen.
                                            exSrcDestVolume.cFlexCloneDestVolumeCount = ex_pSMVol.pListDestVolumes.Length;
                                            // At most one entry is added per source volume,
                                            // because the loop breaks right after a match.
                                            lstSrcDestVols.Add(exSrcDestVolume);
                                            bFound = true;
                                            break;
                                        }
                                    }
                                    // Stops at the first selected entry whose source matches, even
                                    // if none of its destinations matched. In that case the
                                    // default index below is used.
                                    break;
                                }
                            }

                            // Falls back to the volume's current nSelectedDestVolIndex. This
                            // assumes that index is valid in pListDestVolumes.
                            if (bFound == false) //To set first as default
                            {
                                SmeSrcDestVolume exSrcDestVolume = new SmeSrcDestVolume();
                                // j is the index already stored on the volume, which a matching
                                // pass above may have just updated.
                                uint j = ex_pSMVol.nSelectedDestVolIndex;
                                exSrcDestVolume.strSrcFiler = ex_pSMVol.pSrcVolume.strFilerName;
                                exSrcDestVolume.strSrcVolume = ex_pSMVol.pSrcVolume.strVolName;
                                exSrcDestVolume.strDestFiler = ex_pSMVol.pListDestVolumes[j].strFilerName;
                                exSrcDestVolume.strDestVolume = ex_pSMVol.pListDestVolumes[j].strVolName;
                                exSrcDestVolume.eSnapMirrorState = ex_pSMVol.pListDestVolumes[j].eSnapMirrorState;
                                exSrcDestVolume.eFlexCloneState = ex_pSMVol.pListDestVolumes[j].eFlexCloneState;
                                exSrcDestVolume.cFlexCloneDestVolumeCount = ex_pSMVol.pListDestVolumes.Length;
                                lstSrcDestVols.Add(exSrcDestVolume);
                            }
                        }
                    }

                    // cCount is taken from the list, so it always equals the array length passed
                    // with it.
                    SmeSrcDestVolumeList exSrcDestVolumeList = new SmeSrcDestVolumeList();
                    exSrcDestVolumeList.cCount = lstSrcDestVols.Count;
                    exSrcDestVolumeList.pListSrcDestVolumes = lstSrcDestVols.ToArray();

                    // Reset so earlier sections do not change this section's outcome.
                    uiHr = SMEHResults.S_OK;

                    try
                    {
                        // Sent through the verify service, unlike the other sections, which use
                        // configure.
                        m_Agent.ServiceProvider.verify.SetSelectedVerifiFlexCloneDestVolumes(exSrcDestVolumeList);
                    }
                    catch (ProtocolException ex1)
                    {
                        uiHr = (uint)Marshal.GetHRForException(ex1);
                    }
                    catch (FaultException<SmException> ex2)
                    {
                        uiHr = (uint)ex2.Detail.ErrorCode;
                    }
                    catch (FaultException ex3)
                    {
                        uiHr = (uint)Marshal.GetHRForException(ex3);
                    }
                    catch (Exception ex)
                    {
                        uiHr = (uint)Marshal.GetHRForException(ex);
                    }

                    // Failure codes get one message. A success code other than S_OK gets a
                    // different message but is still counted as a success.
                    if (SMEHResults.FAILED(uiHr))
                    {
                        // FAILED tests the failure bit, so only failure codes show this message.
                        strInfo = string.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_FAILEDTOSETSEL_305"), SMEErrorHandler.GetErrorCodeInHex(uiHr));
                        System.Windows.Forms.MessageBox.Show(strInfo, SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        if (uiHr != SMEHResults.S_OK)
                        {
                            // Reached for success codes other than S_OK. uiHr keeps that code, so
                            // the method still returns false unless the schedule section resets
                            // it, which it does not.
                            strInfo = string.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_FAILEDTOSETSEL_1445"), SMEErrorHandler.GetErrorCodeInHex(uiHr));
                            System.Windows.Forms.MessageBox.Show(strInfo, SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }

                    // Set whatever the service call returned.
                    bRes = true;
                }


                //Scheduling tasks
                if (((ctlImpExp.m_eSection & CONTROL_FILE_SECTION.CONTROL_FILE_SCHE_JOBS) == CONTROL_FILE_SECTION.CONTROL_FILE_SCHE_JOBS)
                        && ctlImpExp.m_commConfig.smScheduledJobList != null
                        && ctlImpExp.m_commConfig.smScheduledJobList.scheduledJobList != null)
                {
                    // Run-as credentials come from the schedule dialog below and are applied to
                    // every job on every node.
                    string strUserName = string.Empty;
                    string strPassWord = string.Empty;

                    // m_bImportJob is set before ShowDialog, so the dialog opens in import mode
                    // and is used here only to collect the account.
                    SMEScheduleDlg dlg = new SMEScheduleDlg(m_Agent);
                    dlg.m_bImportJob = true;
                    // Cancelling the credential dialog aborts the whole import with false, even if
                    // earlier sections were already applied.
                    if (dlg.ShowDialog() != DialogResult.OK)
                    {
                        // An early return skips the final bRes and uiHr check, so Finish shows no
                        // information message.
                        return false;
                    }
                    strUserName = dlg.txtRunAs.Text;
                    // The password is read straight from the dialog's text box after it closes.
                    strPassWord = dlg.txtPassword.Text;
                    // An empty user name or password shows an error and creates no tasks, but bRes
                    // below is still set to true.
                    if (strUserName == string.Empty || strPassWord == string.Empty)
                    {
                        System.Windows.Forms.MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_FAILEDTOGETCUR_306"), SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        bool bNeedCreateOnBothNodes = false;
                        // For clustered or DAG servers, the user chooses whether to create jobs on
                        // every node. Otherwise jobs go only to the Exchange host.
                        if (m_Agent.m_Data.m_bIsCCR || m_Agent.m_Data.bMSCS || m_Agent.m_Data.m_bDAG)
                        {
                            // The node list text is appended after the formatted message; the
                            // user's Yes or No decides whether tasks are created on every listed
                            // node.
                            string strNode = m_Agent.FormatClusterNodes();
                            strInfo = string.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_EXCHANGESERVER_307"), m_Agent.m_strServer, m_Agent.m_Data.strExchHost) + strNode;
                            DialogResult res = System.Windows.Forms.MessageBox.Show(strInfo, SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.YesNo, MessageBoxIcon.Information);
                            if (res == DialogResult.Yes)
                            {
                                bNeedCreateOnBothNodes = true;
                            }
                        }

                        List<string> nodeList = new List<string>();
                        if (bNeedCreateOnBothNodes)
                        {
                            // If no node list is known, falls back to the Exchange host alone.
                            if (m_Agent.m_ClusterData.m_lstNodes == null || m_Agent.m_ClusterData.m_lstNodes.Count <= 0)
                            {
                                // With no known nodes, the job list goes only to the mail host,
                                // just as when the user answers No.
                                nodeList.Add(m_Agent.m_Data.strExchHost);
                            }
                            else
                            {
                                int count = m_Agent.m_ClusterData.m_lstNodes.Count;
                                for (int m = 0; m < count; m++)
                                {
                                    // Copies node names in list order, so tasks are created node
                                    // by node and each node receives the whole job list.
                                    nodeList.Add(m_Agent.m_ClusterData.m_lstNodes[m]);
                                }
                            }
                        }
                        else
                        {
                            nodeList.Add(m_Agent.m_Data.strExchHost);
                        }
                        // Declared outside the loops; each job attempt assigns both again before
                        // use.
                        ScheduledTasks exST = null;
                        Task exTask = null;
                        foreach (string strTargetNode in nodeList)
                        {
                            foreach (SmwScheduledJob job in ctlImpExp.m_commConfig.smScheduledJobList.scheduledJobList)
                            {
                                try
                                {
                                    // A new scheduler connection is opened for each job on each
                                    // node. A creation failure, including a job name that already
                                    // exists, skips only that job.
                                    exST = new TaskScheduler.ScheduledTasks(@"\\" + strTargetNode);
                                    // The scheduler is reached by UNC path, so the target node
                                    // must allow remote task creation with the current process's
                                    // rights.
                                    exTask = exST.CreateTask(job.jobName);
                                }
                                catch (System.Exception ex1)
                                {
                                    // S_FALSE makes the method return false at the end, because no
                                    // later section resets uiHr.
                                    uiHr = SMEHResults.S_FALSE;
                                    strInfo = string.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_FAILEDTOCREATE_3124"), ex1.Message);
                                    // The formatted text ends with the exception message, so this
                                    // suffix test tells a name clash apart from other creation
                                    // errors.
                                    if (strInfo.EndsWith(SMEStrings.StringTable.GetString("SMEUISNAPIN_ALREADYEXISTS_309")))
                                    {
                                        strInfo = strInfo + SMEStrings.StringTable.GetString("SMEUISNAPIN_THISTASKISNOTM_310");
                                        System.Windows.Forms.MessageBox.Show(strInfo, SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    }
                                    else
                                    {
                                        System.Windows.Forms.MessageBox.Show(strInfo, SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    }
                                    continue;
                                }
                                // This message box has no title or icon, unlike the others in this
                                // method.
                                if (exTask == null)
                                {
                                    uiHr = SMEHResults.S_FALSE;
                                    System.Windows.Forms.MessageBox.Show(string.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_AJOBBYNAME_311"), job.jobName, strTargetNode));
                                    continue;
                                }
                                else
                                {
                                    // The working directory is set only when SMSTR.Valid accepts
                                    // startDir; otherwise the task keeps the scheduler's default.
                                    if (SMSTR.Valid(job.startDir))
                                    {
                                        exTask.WorkingDirectory = job.startDir;
                                    }
                                    exTask.ApplicationName = job.applicationName;
                                    exTask.Parameters = job.parameters;
                                    // The same account from the dialog is applied to every job on
                                    // every node.
                                    exTask.SetAccountInformation(strUserName, strPassWord);

                                    //Scheduling
                                    SmwTriggerList schedulingList = job.smTriggerList;
                                    // A job with no trigger list is never saved: SaveTask is
                                    // reached only inside this block.
                                    if (schedulingList != null)
                                    {
                                        try
                                        {
                                            //Scheduling more daily time
                                            if (schedulingList.runOnceTriggers != null)
                                            {
                                                // Each trigger family follows the same steps: create
                                                // the scheduler trigger, copy the imported settings
                                                // into it with SetSmTrigger, build it with
                                                // SetTaskTrigger, then add it to the task. A missing
                                                // list skips its family.
                                                foreach (SMTrigger trigger in schedulingList.runOnceTriggers.runOnceList)
                                                {
                                                    RunOnceTrigger newTrigger = new RunOnceTrigger();
                                                    trigger.SetSmTrigger(newTrigger);
                                                    newTrigger.SetTaskTrigger();
                                                    exTask.Triggers.Add(newTrigger);
                                                }
                                            }
                                            if (schedulingList.dailyTriggers != null)
                                            {
                                                foreach (SMTrigger trigger in schedulingList.dailyTriggers.dailyList)
                                                {
                                                    DailyTrigger newTrigger = new DailyTrigger();
                                                    trigger.SetSmTrigger(newTrigger);
                                                    newTrigger.SetTaskTrigger();
                                                    exTask.Triggers.Add(newTrigger);
                                                }
                                            }
                                            if (schedulingList.weeklyTriggers != null)
                                            {
                                                foreach (SMTrigger trigger in schedulingList.weeklyTriggers.weeklyList)
                                                {
                                                    WeeklyTrigger newTrigger = new WeeklyTrigger();
                                                    trigger.SetSmTrigger(newTrigger);
                                                    newTrigger.SetTaskTrigger();
                                                    exTask.Triggers.Add(newTrigger);
                                                }
                                            }
                                            if (schedulingList.monthlyDOWTriggers != null)
                                            {
                                                foreach (SMTrigger trigger in schedulingList.monthlyDOWTriggers.monthlyDOWList)
                                                {
                                                    MonthlyDOWTrigger newTrigger = new MonthlyDOWTrigger();
                                                    trigger.SetSmTrigger(newTrigger);
                                                    newTrigger.SetTaskTrigger();
                                                    exTask.Triggers.Add(newTrigger);
                                                }
                                            }
                                            if (schedulingList.monthlyTriggers != null)
                                            {
                                                foreach (SMTrigger trigger in schedulingList.monthlyTriggers.monthlyList)
                                                {
                                                    MonthlyTrigger newTrigger = new MonthlyTrigger();
                                                    trigger.SetSmTrigger(newTrigger);
                                                    newTrigger.SetTaskTrigger();
                                                    exTask.Triggers.Add(newTrigger);
                                                }
                                            }
                                            // Idle, startup and logon triggers follow the same
                                            // steps as the time-based ones above.
                                            if (schedulingList.onIdleTriggers != null)
                                            {
                                                foreach (SMTrigger trigger in schedulingList.onIdleTriggers.onIdleList)
                                                {
                                                    OnIdleTrigger newTrigger = new OnIdleTrigger();
                                                    trigger.SetSmTrigger(newTrigger);
                                                    newTrigger.SetTaskTrigger();
                                                    exTask.Triggers.Add(newTrigger);
                                                }
                                            }
                                            if (schedulingList.onSysStartTriggers != null)
                                            {
                                                foreach (SMTrigger trigger in schedulingList.onSysStartTriggers.onSystemStartList)
                                                {
                                                    OnSystemStartTrigger newTrigger = new OnSystemStartTrigger();
                                                    trigger.SetSmTrigger(newTrigger);
                                                    newTrigger.SetTaskTrigger();
                                                    exTask.Triggers.Add(newTrigger);
                                                }
                                            }
                                            if (schedulingList.onLogonTriggers != null)
                                            {
                                                foreach (SMTrigger trigger in schedulingList.onLogonTriggers.onLogonList)
                                                {
                                                    OnLogonTrigger newTrigger = new OnLogonTrigger();
                                                    trigger.SetSmTrigger(newTrigger);
                                                    newTrigger.SetTaskTrigger();
                                                    exTask.Triggers.Add(newTrigger);
                                                }
                                            }

                                            // Saves only after every trigger is added. An error
                                            // with any trigger discards the whole job on this
                                            // node.
                                            exST.SaveTask(exTask);
                                        }
                                        catch (Exception ex)
                                        {
                                            // Shows the error and moves on to the next job; a task
                                            // created but not saved is not written by this code.
                                            uiHr = SMEHResults.S_FALSE;
                                            System.Windows.Forms.MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_ANERROROCCURRED_1666") + SMEStrings.StringTable.GetString("SMEUISNAPIN_DETAILS_1665") + ex.Message, SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Set even if every job failed. Example: two jobs, one fails to save; uiHr is
                    // S_FALSE and bRes true, so the method returns false.
                    bRes = true;
                }
            }
            catch (Exception ex)
            {
                // An exception that escapes the sections shows one message. bRes may already be
                // true from earlier sections, and S_FALSE then makes the result false.
                uiHr = SMEHResults.S_FALSE;
                System.Windows.Forms.MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_ANERROROCCURRED_1667") + SMEStrings.StringTable.GetString("SMEUISNAPIN_DETAILS_1665") + ex.Message, SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // The result is true only when at least one section ran and uiHr is still S_OK.
            // Example: report folder applied with S_OK returns true; bRes false returns false
            // whatever uiHr holds.
            if (bRes)
            {
                if (uiHr != SMEHResults.S_OK)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                // bRes is false here, so this branch always returns false.
                return bRes;
            }
        }
    }
}
