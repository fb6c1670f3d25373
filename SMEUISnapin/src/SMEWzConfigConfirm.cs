/*
 * Builds a read-only summary of a configuration wizard's choices, on a wizard page that offers
 * Finish and Back but not Next. It reads values from the wizard's other pages (ctlMove, ctlStart,
 * ctlImpExp, ctlISCSI, ctlAuto, ctlMonitor) and from the agent, and appends localized lines to a
 * rich text box through SetText. Whenever the page loads or is activated, the box is cleared and
 * DisplayConfirmation rebuilds it in a fixed order: storage paths, then DisplayDataSetSettings,
 * then either the live notification and monitoring settings or, when a control file is imported,
 * DisplayImportedCommonSettings. Missing required values set m_bValid to false, and some of them
 * also raise a message box. Initialize must have supplied the wizard before the page is shown,
 * because every display method reads m_Wizard.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using GaldaLor.SnapManager.SMEServices;
using SMEStrings;
using SMEUICommon;

namespace SMEUISnapin
{
    /// <summary>
    /// Summary description for SMEWzConfigConfirm.
    /// </summary>
    public class SMEWzConfigConfirm : System.Windows.Forms.UserControl, SMUIBaseLib.ISMWizardPage
    {
        protected SMEWzRstConfirmData m_pageData;
        /// <summary>
        /// Wizard host given to Initialize or to the WzBase setter. ActionBack uses it to switch
        /// pages.
        /// </summary>
        protected SMUIBaseLib.SMWizBase m_smWz = null;
        /// <summary>
        /// Agent passed to the constructor. The display methods read its version, verification,
        /// mount-point and report-folder data.
        /// </summary>
        public SMEAgent m_Agent;
        /// <summary>
        /// Typed view of the host wizard, set only by Initialize. It stays null when the host is
        /// not an SMEConfigureWz. Every display method then fails on its first access and falls
        /// into that method's catch.
        /// </summary>
        public SMEConfigureWz m_Wizard;
        private System.Windows.Forms.Label lblConfig;
        /// <summary>
        /// Read-only box that receives every summary line. It is cleared before each rebuild so
        /// that lines do not pile up across visits.
        /// </summary>
        private System.Windows.Forms.RichTextBox txtConfirm;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Starts true. Within this class it is only ever set to false, and that happens whenever
        /// DisplayConfirmation finds a missing server name, storage group name, system path, log
        /// path, EDB path or (for older spec versions) STM path.
        /// </summary>
        public bool m_bValid = true;

        /// <summary>
        /// Keeps the agent and sets up the page's string culture before InitializeComponent runs.
        /// Any culture set that way is therefore in effect when the designer code applies its
        /// resources.
        /// </summary>
        public SMEWzConfigConfirm(SMEAgent exAgent)
        {
            m_Agent = exAgent;
            SMEStrings.StringTable.InitializeCulture(null);
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            // Page metadata for this page is kept in Tag. ActionBack later casts Tag back to
            // SMWzPageMetadata to find the current panel and the previous page.
            SMUIBaseLib.SMWzPageMetadata pageData = new SMUIBaseLib.SMWzPageMetadata(this);
            this.Tag = pageData;
        }

        /// <summary>
        /// Appends the text followed by a newline. SetText("") therefore produces a blank separator
        /// line, and text that already ends in "\n" leaves an extra blank line after it.
        /// </summary>
        public void SetText(String strText)
        {
            txtConfirm.AppendText(strText);
            txtConfirm.AppendText("\n");
        }

        /// <summary>
        /// Writes the whole confirmation text. An exception anywhere in this method ends the output
        /// at that point and shows its message in a plain message box. Lines already appended stay
        /// in the box.
        /// </summary>
        public void DisplayConfirmation()
        {                        
            try
            {
                SMEWzConfigMove ctlMove = m_Wizard.ctlMove;
                // Without the move page there is no path data to show. The method returns before
                // any output, which skips the data-set and notification parts as well.
                if (ctlMove == null)
                {
                    return;
                }

                SmeExchangeInfo pExInfo = ctlMove.m_pExInfo;
                SmeLunList pVValInfo = ctlMove.m_pVldList;
                // Import mode needs both the control-file option on the start page and the import
                // choice on the import/export page. With only one of them set, the method shows
                // the live page values instead.
                bool bImport = m_Wizard.ctlStart.m_bUseCtrlFile && m_Wizard.ctlImpExp.m_bImport;

                // Storage details are shown when not importing. When importing, they appear only
                // if the EXCHANGE bit is set in m_eSection. For example, an import with only
                // NOTIFY selected skips this whole block.
                if (bImport == false || (m_Wizard.ctlImpExp.m_eSection & SMEWzConfigImpExp.SECTION.EXCHANGE) == SMEWzConfigImpExp.SECTION.EXCHANGE)
                {
                        if (pExInfo != null)
                        {

                            // A null or empty server name prints nothing and marks the page
                            // invalid. The blank line after it is written either way.
                            if (pExInfo.strServer != null && pExInfo.strServer != String.Empty)
                            {
                                SetText(String.Format(StringTable.GetString("SMEUISNAPIN_EXCHANGESERVER_1257"), pExInfo.strServer));
                            }
                            else
                            {
                                m_bValid = false;
                            }
                            SetText("");

                            uint nsg = 0;
                            // Walks the first cSG entries of rgSG, so rgSG must hold at least cSG
                            // items. An unsigned index with cSG of zero simply skips the loop.
                            for (uint ixSG = 0; ixSG < pExInfo.cSG; ixSG++)
                            {
                                // add only SGs for which snapshot is not selected
                                if (!pExInfo.rgSG[ixSG].bSnapSG)
                                {
                                    // nsg numbers only the groups that are listed. With bSnapSG
                                    // values true, false, false, the second and third entries are
                                    // shown as groups 1 and 2.
                                    nsg++;
                                    if (pExInfo.rgSG[ixSG].strSGName != null)
                                    {
                                        // The group number and name are printed only when a name
                                        // exists. A null name leaves the group unnumbered in the
                                        // text, although nsg still advanced for it.
                                        SetText(String.Format(StringTable.GetString("SMEUISNAPIN_STORAGEGROUP0_1258"), nsg));
                                        SetText("");

                                        SetText(String.Format(StringTable.GetString("SMEUISNAPIN_NAME0_1259"), pExInfo.rgSG[ixSG].strSGName));
                                        SetText("");
                                    }
                                    else
                                    {
                                        m_bValid = false;
                                    }
                                    
                                     // A null SnapInfo path hides this block without affecting
                                     // m_bValid. When the new path is null, the not-changed text
                                     // is shown in place of a new location.
                                     if (pExInfo.rgSG[ixSG].strSGSnapInfo != null)
                                    {

                                        SetText("\t" + String.Format(StringTable.GetString("SMEUISNAPIN_SNAPINF_PATH_1485"), new Object[0]));
                                        SetText("\t\t" + String.Format(StringTable.GetString("SMEUISNAPIN_CONFIRMCURRENT_1000"), pExInfo.rgSG[ixSG].strSGSnapInfo));

                                        if (pExInfo.rgSG[ixSG].strSGNewSnapInfo != null)
                                        {
                                            SetText("\t\t" + String.Format(StringTable.GetString("SMEUISNAPIN_CONFIRMNEW_1001"), pExInfo.rgSG[ixSG].strSGNewSnapInfo));
                                        }
                                        else
                                        {
                                            SetText("\t\t" + String.Format(StringTable.GetString("SMEUISNAPIN_CONFIRMNEW_1001"),
                                                StringTable.GetString("SMEUISNAPIN_CONFIRM_NC_1002")));
                                        }
                                    }
                                    


                                    SetText("");

                                    // A missing system path both invalidates the page and, through
                                    // the next test, suppresses its current/new block.
                                    if (pExInfo.rgSG[ixSG].strSGSysPath == null)
                                    {
                                        m_bValid = false;
                                    }

                                    if (pExInfo.rgSG[ixSG].strSGSysPath != null)
                                    {
                                        SetText("\t" + String.Format(StringTable.GetString("SMEUISNAPIN_CURRENTSYSTEMP_1260"), new Object[0]));
                                        SetText("\t\t" + String.Format(StringTable.GetString("SMEUISNAPIN_CONFIRMCURRENT_1000"), pExInfo.rgSG[ixSG].strSGSysPath));

                                        if (pExInfo.rgSG[ixSG].strSGNewSysPath != null)
                                        {
                                            SetText("\t\t" + String.Format(StringTable.GetString("SMEUISNAPIN_CONFIRMNEW_1001"), pExInfo.rgSG[ixSG].strSGNewSysPath));
                                        }
                                        else
                                        {
                                            SetText("\t\t" + String.Format(StringTable.GetString("SMEUISNAPIN_CONFIRMNEW_1001"),
                                                StringTable.GetString("SMEUISNAPIN_CONFIRM_NC_1002")));
                                        }
                                    }
    
                                    SetText("");

                                    // A missing log path shows a modal message for each affected
                                    // group while the summary is still being built, then marks the
                                    // page invalid.
                                    if (pExInfo.rgSG[ixSG].strLOG == null)
                                    {
                                        MessageBox.Show(StringTable.GetString("SMEUISNAPIN_CANNOTFINDLOGP_1263"), StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"));
                                        m_bValid = false;
                                    }
                                    else
                                    {
                                    
                                        SetText("\t" + String.Format(StringTable.GetString("SMEUISNAPIN_LOGPATH0_1262"), new Object[0]));
                                        SetText("\t\t" + String.Format(StringTable.GetString("SMEUISNAPIN_CONFIRMCURRENT_1000"), pExInfo.rgSG[ixSG].strLOG));

                                        if (pExInfo.rgSG[ixSG].strNewLOG != null)
                                        {
                                            SetText("\t\t" + String.Format(StringTable.GetString("SMEUISNAPIN_CONFIRMNEW_1001"), pExInfo.rgSG[ixSG].strNewLOG));
                                        }
                                        else
                                        {
                                            SetText("\t\t" + String.Format(StringTable.GetString("SMEUISNAPIN_CONFIRMNEW_1001"),
                                                StringTable.GetString("SMEUISNAPIN_CONFIRM_NC_1002")));
                                        }
                                    }
                                    SetText("");
                                    // add the databases selected for restore   
                                    for (uint ix = 0; ix < pExInfo.rgSG[ixSG].cDatabase; ix++)
                                    {
                                        
                                        // A database with no display name gets no numbered
                                        // heading, but its EDB and STM paths are still checked and
                                        // printed. Numbering is ix+1, so the first database is
                                        // shown as 1.
                                        if (pExInfo.rgSG[ixSG].rgDatabase[ix].strDatabaseDisplayName != null)  
                                        {
                                            SetText("\t" + String.Format(StringTable.GetString("SMEUISNAPIN_DATABASE01_1265"), ix+1, pExInfo.rgSG[ixSG].rgDatabase[ix].strDatabaseDisplayName));
                                            SetText("");
                                        }

                                        // The EDB path is required: a null or empty value shows a
                                        // message and invalidates the page. A null or empty new
                                        // EDB path prints the not-changed text.
                                        if (pExInfo.rgSG[ixSG].rgDatabase[ix].strEDB != null && pExInfo.rgSG[ixSG].rgDatabase[ix].strEDB != String.Empty)
                                        {
                                            SetText("\t" + String.Format(StringTable.GetString("SMEUISNAPIN_EDBFILEPATH0_1266"), new Object[0]));
                                            SetText("\t\t" + String.Format(StringTable.GetString("SMEUISNAPIN_CONFIRMCURRENT_1000"), pExInfo.rgSG[ixSG].rgDatabase[ix].strEDB));

                                            if (pExInfo.rgSG[ixSG].rgDatabase[ix].strNewEDB != null && pExInfo.rgSG[ixSG].rgDatabase[ix].strNewEDB != String.Empty)
                                            {
                                                SetText("\t\t" + String.Format(StringTable.GetString("SMEUISNAPIN_CONFIRMNEW_1001"), pExInfo.rgSG[ixSG].rgDatabase[ix].strNewEDB));
                                            }
                                            else
                                            {
                                                SetText("\t\t" + String.Format(StringTable.GetString("SMEUISNAPIN_CONFIRMNEW_1001"),
                                                    StringTable.GetString("SMEUISNAPIN_CONFIRM_NC_1002")));
                                            }
                                        }
                                        else
                                        {
                                            MessageBox.Show(StringTable.GetString("SMEUISNAPIN_CANNOTFINDEDBF_726"), StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"));
                                            m_bValid = false;
                                        }
                                        SetText("");

                                        // When the STM path is present but there is no new one,
                                        // the not-changed line appears only for spec versions
                                        // below SMEKeyStrings.EXCHANGE_VERSION_2007.
                                        if (pExInfo.rgSG[ixSG].rgDatabase[ix].strSTM != null && pExInfo.rgSG[ixSG].rgDatabase[ix].strSTM != String.Empty)
                                        {
                                            SetText("\t" + String.Format(StringTable.GetString("SMEUISNAPIN_STMFILEPATH0_1268"), new Object[0]));
                                            SetText("\t\t" + String.Format(StringTable.GetString("SMEUISNAPIN_CONFIRMCURRENT_1000"), pExInfo.rgSG[ixSG].rgDatabase[ix].strSTM));

                                            if (pExInfo.rgSG[ixSG].rgDatabase[ix].strNewSTM != null && pExInfo.rgSG[ixSG].rgDatabase[ix].strNewSTM != String.Empty)
                                            {
                                                SetText("\t\t" + String.Format(StringTable.GetString("SMEUISNAPIN_CONFIRMNEW_1001"), pExInfo.rgSG[ixSG].rgDatabase[ix].strNewSTM));
                                            }
                                            else
                                            {
                                                if (m_Agent.m_Data.lSpecVersion < SMEKeyStrings.EXCHANGE_VERSION_2007)
                                                {
                                                    SetText("\t\t" + String.Format(StringTable.GetString("SMEUISNAPIN_CONFIRMNEW_1001"),
                                                        StringTable.GetString("SMEUISNAPIN_CONFIRM_NC_1002")));
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // A missing STM path is only an error below that
                                            // version constant. At or above it, the path is
                                            // silently left out and m_bValid is untouched.
                                            if (m_Agent.m_Data.lSpecVersion < SMEKeyStrings.EXCHANGE_VERSION_2007)
                                            {
                                                MessageBox.Show(StringTable.GetString("SMEUISNAPIN_CANNOTFINDSTMF_727"), StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"));
                                                m_bValid = false;
                                            }
                                        }


                                        
                                        SetText("");
                                    }
                                    SetText("");
                                }
                            }

                           //smtpvirtual servers
                            for (uint ixsmtp = 0; ixsmtp < pExInfo.cSmtpVs; ixsmtp++)
                            {
                                
                                // The SMTP heading is written once per virtual server, not once
                                // for the list. Servers are numbered ixsmtp+1 and shown with their
                                // nSmtpVsi value.
                                SetText(String.Format(StringTable.GetString("SMEUISNAPIN_CONFIRM_SMTP_1003"), new Object[0]));
                                SetText("\t" + String.Format(StringTable.GetString("SMEUISNAPIN_SMTPVIRTUALSER_1976"), ixsmtp + 1, pExInfo.rgSmtpVS[ixsmtp].nSmtpVsi));

                                if (pExInfo.rgSmtpVS[ixsmtp].strStmpQueueDir != null && pExInfo.rgSmtpVS[ixsmtp].strStmpQueueDir != String.Empty)
                                {
                                    SetText("\t" + String.Format(StringTable.GetString("SMEUISNAPIN_SMTPQUEUEDIREC_1270"), new Object[0]));
                                    SetText("\t\t" + String.Format(StringTable.GetString("SMEUISNAPIN_CONFIRMCURRENT_1000"), pExInfo.rgSmtpVS[ixsmtp].strStmpQueueDir));

                                    // The queue, badmail, pickup and drop directories of one
                                    // server all show the same strNewSmtpDisk as their new
                                    // location. When there is none and m_bExchange55 is set, no
                                    // new-location line is written at all.
                                    if (pExInfo.rgSmtpVS[ixsmtp].strNewSmtpDisk != null && pExInfo.rgSmtpVS[ixsmtp].strNewSmtpDisk!= String.Empty)
                                    {
                                        SetText("\t\t" + String.Format(StringTable.GetString("SMEUISNAPIN_CONFIRMNEW_1001"), pExInfo.rgSmtpVS[ixsmtp].strNewSmtpDisk));
                                    }
                                    else if(!m_Agent.m_Data.m_bExchange55)
                                    {
                                        SetText("\t\t" + String.Format(StringTable.GetString("SMEUISNAPIN_CONFIRMNEW_1001"),
                                            StringTable.GetString("SMEUISNAPIN_CONFIRM_NC_1002")));
                                    }
                                }
                                if (SMEUICommon.SMSTR.Valid(pExInfo.rgSmtpVS[ixsmtp].strStmpBadMailDir))
                                {
                                    SetText("\t" + String.Format(StringTable.GetString("SMEUISNAPIN_SMTPBADMAILDIR_1272"), new Object[0]));
                                    SetText("\t\t" + String.Format(StringTable.GetString("SMEUISNAPIN_CONFIRMCURRENT_1000"), pExInfo.rgSmtpVS[ixsmtp].strStmpBadMailDir));

                                    if (SMEUICommon.SMSTR.Valid(pExInfo.rgSmtpVS[ixsmtp].strNewSmtpDisk))
                                    {
                                        SetText("\t\t" + String.Format(StringTable.GetString("SMEUISNAPIN_CONFIRMNEW_1001"), pExInfo.rgSmtpVS[ixsmtp].strNewSmtpDisk));
                                    }
                                    else if(!m_Agent.m_Data.m_bExchange55)
                                    {
                                        SetText("\t\t" + String.Format(StringTable.GetString("SMEUISNAPIN_CONFIRMNEW_1001"),
                                            StringTable.GetString("SMEUISNAPIN_CONFIRM_NC_1002")));
                                    }
                                }
                                if (SMEUICommon.SMSTR.Valid(pExInfo.rgSmtpVS[ixsmtp].strStmpPickupDir))
                                {
                                    SetText("\t" + String.Format(StringTable.GetString("SMEUISNAPIN_SMTPPICKUPDIRE_1274"), new Object[0]));
                                    SetText("\t\t" + String.Format(StringTable.GetString("SMEUISNAPIN_CONFIRMCURRENT_1000"), pExInfo.rgSmtpVS[ixsmtp].strStmpPickupDir));

                                    if (SMEUICommon.SMSTR.Valid(pExInfo.rgSmtpVS[ixsmtp].strNewSmtpDisk))
                                    {
                                        SetText("\t\t" + String.Format(StringTable.GetString("SMEUISNAPIN_CONFIRMNEW_1001"), pExInfo.rgSmtpVS[ixsmtp].strNewSmtpDisk));
                                    }
                                    else if(!m_Agent.m_Data.m_bExchange55)
                                    {
                                        SetText("\t\t" + String.Format(StringTable.GetString("SMEUISNAPIN_CONFIRMNEW_1001"),
                                            StringTable.GetString("SMEUISNAPIN_CONFIRM_NC_1002")));
                                    }
                                }
                                if (SMEUICommon.SMSTR.Valid(pExInfo.rgSmtpVS[ixsmtp].strStmpDropDir))
                                {
                                    SetText("\t" + String.Format(StringTable.GetString("SMEUISNAPIN_SMTPDROPDIRECT_1276"), new Object[0]));
                                    SetText("\t\t" + String.Format(StringTable.GetString("SMEUISNAPIN_CONFIRMCURRENT_1000"), pExInfo.rgSmtpVS[ixsmtp].strStmpDropDir));

                                    if (SMEUICommon.SMSTR.Valid(pExInfo.rgSmtpVS[ixsmtp].strNewSmtpDisk))
                                    {
                                        SetText("\t\t" + String.Format(StringTable.GetString("SMEUISNAPIN_CONFIRMNEW_1001"), pExInfo.rgSmtpVS[ixsmtp].strNewSmtpDisk));
                                    }
                                    else if(!m_Agent.m_Data.m_bExchange55)
                                    {
                                        SetText("\t\t" + String.Format(StringTable.GetString("SMEUISNAPIN_CONFIRMNEW_1001"),
                                            StringTable.GetString("SMEUISNAPIN_CONFIRM_NC_1002")));
                                    }
                                }
                            }



                            SetText("");
                            // The MTA heading is printed even when neither MTA path passes
                            // SMSTR.Valid, in which case no lines follow it.
                            SetText(String.Format(StringTable.GetString("SMEUISNAPIN_CONFIG_MTA_1004"), new Object[0]));

                            if (SMEUICommon.SMSTR.Valid(pExInfo.strMtaDbDir))
                            {
                                SetText("\t" + String.Format(StringTable.GetString("SMEUISNAPIN_MTADATABASEPAT_1278"), new Object[0]));
                                SetText("\t\t" + String.Format(StringTable.GetString("SMEUISNAPIN_CONFIRMCURRENT_1000"), pExInfo.strMtaDbDir));

                                if (SMEUICommon.SMSTR.Valid(pExInfo.strNewMtaDbDir))
                                {
                                    SetText("\t\t" + String.Format(StringTable.GetString("SMEUISNAPIN_CONFIRMNEW_1001"), pExInfo.strNewMtaDbDir));
                                }
                                else
                                {
                                    SetText("\t\t" + String.Format(StringTable.GetString("SMEUISNAPIN_CONFIRMNEW_1001"),
                                        StringTable.GetString("SMEUISNAPIN_CONFIRM_NC_1002")));
                                }
                            }

                            if (SMEUICommon.SMSTR.Valid(pExInfo.strMtaRunDir))
                            {
                                SetText("\t" + String.Format(StringTable.GetString("SMEUISNAPIN_MTARUNDIRECTOR_1280"), new Object[0]));
                                SetText("\t\t" + String.Format(StringTable.GetString("SMEUISNAPIN_CONFIRMCURRENT_1000"), pExInfo.strMtaRunDir));

                                if (SMEUICommon.SMSTR.Valid(pExInfo.strNewMtaRunDir))
                                {
                                    SetText("\t\t" + String.Format(StringTable.GetString("SMEUISNAPIN_CONFIRMNEW_1001"), pExInfo.strNewMtaRunDir));
                                }
                                else
                                {
                                    SetText("\t\t" + String.Format(StringTable.GetString("SMEUISNAPIN_CONFIRMNEW_1001"),
                                        StringTable.GetString("SMEUISNAPIN_CONFIRM_NC_1002")));
                                }
                            }

                            SetText("");

                            // Besides writing text, this step copies the choice on the dependency
                            // page into pExInfo.bAddiSCSI. pExInfo is the object held by the move
                            // page, so rebuilding the summary also records that choice there.
                            if (pExInfo.bDependiSCSI)
                            {
                                SMEWzConfigISCSIDep ctlISCSI = m_Wizard.ctlISCSI;
                                // The "No" radio button maps to bAddiSCSI false and any other
                                // state maps to true. Showing the summary therefore always leaves
                                // bAddiSCSI matching the current radio selection.
                                if (ctlISCSI.radioNo.Checked)
                                {
                                    SetText("\t"+StringTable.GetString("SMEUISNAPIN_MSISCSIWILLBER_1504"));
                                    pExInfo.bAddiSCSI = false;
                                }
                                else
                                {
                                    SetText("\t"+StringTable.GetString("SMEUISNAPIN_MSISCSIWILLBEA_1503"));
                                    pExInfo.bAddiSCSI = true;
                                }
                            }
                        }
                }

                // show data set config values
                DisplayDataSetSettings();
                

                // Outside import mode, the values come straight from the live controls on the
                // notification and monitor pages. In import mode, they come from the imported
                // sections in DisplayImportedCommonSettings.
                if (bImport == false)
                {
                    SMEWzConfigAuto ctlAuto = m_Wizard.ctlAuto;
                    // Only the fact that e-mail notification is on is reported here. The server,
                    // sender and recipients are listed only in the import path.
                    if (ctlAuto.ctrlAutoNitification.checkEmail.Checked == true)
                    {
                        SetText(StringTable.GetString("SMEUISNAPIN_SETTOSENDEMAIL_728")+"\n");
                    }

                    // Monitoring lines appear only when monitoring is enabled. Within that, the
                    // backup and verify lines depend on their own check boxes.
                    if (m_Wizard.ctlMonitor.EnablecheckBox.Checked == true)
                    {
                        
                        if (m_Wizard.ctlMonitor.BackupcheckBox.Checked == true)
                        {
                            SetText(StringTable.GetString("SMEUISNAPIN_BACKUPMONITORING_728"));
                        }
                        if (m_Wizard.ctlMonitor.VerifycheckBox.Checked == true)
                        {
                            SetText(StringTable.GetString("SMEUISNAPIN_VERIFYMONITORING_728"));
                            
                        }
                        // The interval is built by placing the day and hour spinner values between
                        // three string-table fragments. For example, 1 day and 6 hours gives
                        // fragment 4125, then 1, fragment 4126, 6, fragment 4127.
                        SetText(StringTable.GetString("SMEUISNAPIN_NEWMONITOREVERY_4125") + m_Wizard.ctlMonitor.numUpDownDay.Value.ToString()
                            + StringTable.GetString("SMEUISNAPIN_NEWMONITOREVERY_4126") + m_Wizard.ctlMonitor.numUpDownHour.Value.ToString()
                            + StringTable.GetString("SMEUISNAPIN_NEWMONITOREVERY_4127"));

                        SetText(StringTable.GetString("SMEUISNAPIN_NEWMONITOR_AT_4128") + m_Wizard.ctlMonitor.TimePicker1.Text);
                    }

                }
                else
                {
                    DisplayImportedCommonSettings();
                }

            }
            catch (System.Exception ex)
            {
                // Catches every failure in the method, including a null m_Wizard or a missing page
                // control, and shows only the exception message without a title.
                MessageBox.Show(ex.Message);
            }   
        }

        /// <summary>
        /// Appends one block describing data-set assignments of storage groups, or a block saying
        /// none are configured. It builds the whole text in sDataSet and writes it with a single
        /// SetText call.
        /// </summary>
        public void DisplayDataSetSettings()
        {
            try
            {
                //get the exchange info from move page
                SmeExchangeInfo pExInfo = m_Wizard.ctlMove.m_pExInfo;

                // any guard/error checking
                bool bDatasetSelected = false;  // flag for any dataset selected
                // Three early returns write nothing: no exchange info, IsDataSetPossible returning
                // false, or an empty or missing group array. In those cases not even the "no data
                // set" text appears.
                if (pExInfo == null)  { return; }
                if (pExInfo.IsDataSetPossible() == false) { return; }
                if (pExInfo.cSG <= 0 || pExInfo.rgSG == null || pExInfo.rgSG.Length <= 0)  { return; }

                // get one storage group from the list at a time
                string sDataSet = string.Empty;
                // cSG is widened to long so that the signed index can be compared with the
                // unsigned count. Indexing still requires rgSG to hold at least cSG entries.
                for (int ixSG = 0; ixSG < (long)pExInfo.cSG; ixSG++)
                {
                    // do not add the storage groups for which dataset setting is not selected
                    SmeStorageGroupInfo pStgGroup = pExInfo.rgSG[ixSG];
                    // Null groups and groups with a null or empty strDataSet are skipped entirely.
                    if (pStgGroup != null && !string.IsNullOrEmpty(pStgGroup.strDataSet))
                    {
                        // one time only dataset/dataset policy entries must be added
                        if (bDatasetSelected == false)
                        {
                            // The data set, its policy and the group-list heading are taken only
                            // from the first group that has a data set. For example, with groups A
                            // (D1), B (none) and C (D2), the block shows D1 with A's policy and
                            // then lists A and C.
                            sDataSet = sDataSet +
                               string.Format(StringTable.GetString("SMEUISNAPIN_DATASET_1282"), pStgGroup.strDataSet) + "\n" +
                               string.Format(StringTable.GetString("SMEUISNAPIN_DATASETPOLICY_1282"), pStgGroup.strDataSetPolicy) + "\n" +
                               string.Format(StringTable.GetString("SMEUISNAPIN_DATASETSG_1283"), new Object[0]);
                            bDatasetSelected = true;
                        }

                        // Each qualifying group adds its name on its own tab-indented line under
                        // that heading.
                        sDataSet = sDataSet + "\n\t" + pStgGroup.strSGName;
                    }
                }

                // add any dataset related information
                if (!string.IsNullOrEmpty(sDataSet))
                {
                    // A non-empty result is preceded by two platform newlines and an introductory
                    // line. This separates the block from the storage text above it.
                    sDataSet = System.Environment.NewLine + System.Environment.NewLine + StringTable.GetString("SMEUISNAPIN_THEFOLLOWINGST_729") +
                        System.Environment.NewLine + System.Environment.NewLine + sDataSet;
                }
                else
                {
                    // With no qualifying group, the "no data set" text is written instead, so the
                    // block is never absent once the guards pass.
                    sDataSet = System.Environment.NewLine + System.Environment.NewLine +
                        StringTable.GetString("SMEUISNAPIN_DATASETCONFIG_4020") + "\n\t" + StringTable.GetString("SMEUISNAPIN_NODATASETCONFI_4021");
                }
                SetText(sDataSet);
            }
            catch(Exception)
            {
                // Any exception is swallowed. Because text is written only at the end, a failure
                // during the loop leaves nothing from this method in the box.
                ;
            }
        }

        /// <summary>
        /// Writes the remote-copy backup deletion settings, but only when uRequest_RemCopyBackup is
        /// nonzero. It reads m_commConfig.backupSettings.bkupSettingsClient without checks, so
        /// callers must already have confirmed that those objects are non-null.
        /// </summary>
        public void DisplayRemoteGaplessBackupParameters()
        {
            string sDelTitle = string.Empty;
            if(0 != m_Wizard.ctlImpExp.m_commConfig.backupSettings.bkupSettingsClient.uRequest_RemCopyBackup)
            {
                string stmp = StringTable.GetString("SMEUISNAPIN_INNUMBERS_1320");
                // The deletion unit label defaults to "in numbers" and switches to "in days" only
                // when the option equals 1.
                if(1 == m_Wizard.ctlImpExp.m_commConfig.backupSettings.bkupSettingsClient.uKeepLastNSnapshotOpt_RemCopyBackup)
                    stmp = StringTable.GetString("SMEUISNAPIN_INDAYS_1319");

                SetText(StringTable.GetString("SMEUISNAPIN_REMCPBKDEL_4143")+stmp);
                string sDelVal = string.Empty;
                // A nonzero option selects the age-based title and the value
                // fKeepLastNSnapshotOlder_RemCopyBackup. Zero selects the count title and
                // uKeepLastNSnapshot_RemCopyBackup.
                if (0 != m_Wizard.ctlImpExp.m_commConfig.backupSettings.bkupSettingsClient.uKeepLastNSnapshotOpt_RemCopyBackup)
                {
                    sDelTitle = StringTable.GetString("SMEUISNAPIN_REMCPBKDELDAYS_4144");
                    sDelVal = m_Wizard.ctlImpExp.m_commConfig.backupSettings.bkupSettingsClient.fKeepLastNSnapshotOlder_RemCopyBackup.ToString();
                }
                else
                {
                    sDelTitle = StringTable.GetString("SMEUISNAPIN_REMCPBKDELEXS_4145");
                    sDelVal = m_Wizard.ctlImpExp.m_commConfig.backupSettings.bkupSettingsClient.uKeepLastNSnapshot_RemCopyBackup.ToString();
                }

                SetText(sDelTitle + sDelVal);

                // The remote host list is shown only when it is non-null and non-empty.
                if (!string.IsNullOrEmpty(m_Wizard.ctlImpExp.m_commConfig.backupSettings.bkupSettingsClient.strHosts_RemCopyBackup))
                {
                    SetText(StringTable.GetString("SMEUISNAPIN_REMCPBKDELHOST_4146") + 
                        m_Wizard.ctlImpExp.m_commConfig.backupSettings.bkupSettingsClient.strHosts_RemCopyBackup);
                }
            }
        }

        /// <summary>
        /// Lists the settings brought in by an imported control file, one block per section. A
        /// block appears only when its bit is set in m_eSection and the matching part of
        /// m_commConfig is non-null.
        /// </summary>
        public void DisplayImportedCommonSettings()
        {
            try
            {
                // Without an imported configuration there is nothing to report, so the method
                // returns silently.
                if (m_Wizard.ctlImpExp.m_commConfig == null)
                {
                    return;
                }

                if ((m_Wizard.ctlImpExp.m_eSection & SMEWzConfigImpExp.SECTION.NOTIFY) == SMEWzConfigImpExp.SECTION.NOTIFY
                    && m_Wizard.ctlImpExp.m_commConfig.notifyInfo != null)
                {
                    // notifyInfo only decides whether this block appears. The values printed are
                    // read from the notification page's controls, not from notifyInfo.
                    SetText(StringTable.GetString("SMEUISNAPIN_NNEWNOTIFICATIO_1855"));

                    // write the email notification setting
                    if (m_Wizard.ctlAuto.ctrlAutoNitification.checkEmail.Checked == true)
                    {
                        SetText(StringTable.GetString("SMEUISNAPIN_SMTPSERVER_1284") + m_Wizard.ctlAuto.ctrlAutoNitification.textSMTP.Text);
                        SetText(StringTable.GetString("SMEUISNAPIN_FROM_1285") + m_Wizard.ctlAuto.ctrlAutoNitification.textFrom.Text);
                        SetText(StringTable.GetString("SMEUISNAPIN_TO_1286") + m_Wizard.ctlAuto.ctrlAutoNitification.textTo.Text);

                        SetText(StringTable.GetString("SMEUISNAPIN_SUBJECT_1287") + m_Wizard.ctlAuto.ctrlAutoNitification.textSubject.Text);

                        // Each on/off setting is shown with its own pair of enabled/disabled
                        // strings. The pairs are chosen by the boolean fields of the notification
                        // control.
                        SetText(StringTable.GetString("SMEUISNAPIN_LONGMESSAGE_1288") + ((m_Wizard.ctlAuto.ctrlAutoNitification.m_bLongMsg == true) ? StringTable.GetString("SMEUISNAPIN_ENABLED_1289") : StringTable.GetString("SMEUISNAPIN_DISABLED_1290")));
                        SetText(StringTable.GetString("SMEUISNAPIN_REPORTATTACHME_1291") + ((m_Wizard.ctlAuto.ctrlAutoNitification.m_bAttachReport == true) ? StringTable.GetString("SMEUISNAPIN_ENABLED_1292") : StringTable.GetString("SMEUISNAPIN_DISABLED_1293")));
                        SetText(StringTable.GetString("SMEUISNAPIN_FAILEDREPORT_1294") + ((m_Wizard.ctlAuto.ctrlAutoNitification.m_bFailReport == true) ? StringTable.GetString("SMEUISNAPIN_ENABLED_1295") : StringTable.GetString("SMEUISNAPIN_DISABLED_1296")));
                    }

                    SetText(StringTable.GetString("SMEUISNAPIN_SYSLOG_1297") + ((m_Wizard.ctlAuto.ctrlAutoNitification.checkLog.Checked == true) ? StringTable.GetString("SMEUISNAPIN_ENABLED_1298") : StringTable.GetString("SMEUISNAPIN_DISABLED_1299")));

                    SetText(StringTable.GetString("SMEUISNAPIN_AUTOSUPPORTNOT_1478") + ((m_Wizard.ctlAuto.ctrlAutoNitification.checkAutoSupport.Checked == true) ? StringTable.GetString("SMEUISNAPIN_ENABLED_1300") : StringTable.GetString("SMEUISNAPIN_DISABLED_1301")));
                    SetText(StringTable.GetString("SMEUISNAPIN_AUTOSUPPORTNOT_1479") + ((m_Wizard.ctlAuto.ctrlAutoNitification.checkOnFailureOnly.Checked == true) ? StringTable.GetString("SMEUISNAPIN_ENABLED_1302") : StringTable.GetString("SMEUISNAPIN_DISABLED_1303")));
                }

                // Verification values are read from the agent's m_VerData and m_MPData. Null path
                // strings are skipped, while the flags and the throttling number are always
                // printed.
                if ((m_Wizard.ctlImpExp.m_eSection & SMEWzConfigImpExp.SECTION.VERIFY) == SMEWzConfigImpExp.SECTION.VERIFY
                    && m_Wizard.ctlImpExp.m_commConfig.verifyInfo != null)
                {
                    SetText(StringTable.GetString("SMEUISNAPIN_NNEWVERIFICATIO_1856"));

                    if (m_Agent.m_VerData.m_strEseComputer != null)
                    {
                        SetText(StringTable.GetString("SMEUISNAPIN_VERIFICATIONSE_1304") + m_Agent.m_VerData.m_strEseComputer);
                    }

                    if (m_Agent.m_VerData.m_strExchEsePath != null)
                    {
                        SetText(StringTable.GetString("SMEUISNAPIN_ESEUTILPATH_1305") + m_Agent.m_VerData.m_strExchEsePath);
                    }

                    SetText(StringTable.GetString("SMEUISNAPIN_ESEUTILTHROTTL_1306") + ((m_Agent.m_VerData.m_bEseUtilThrottlingEnabled == true) ? StringTable.GetString("SMEUISNAPIN_ENABLED_1307") : StringTable.GetString("SMEUISNAPIN_DISABLED_1308")));
                    SetText(StringTable.GetString("SMEUISNAPIN_ESEUTILTHROTTL_1309") + m_Agent.m_VerData.m_nEseUtilThrottling.ToString());
                    SetText(StringTable.GetString("SMEUISNAPIN_USEDRIVELETTER_1310") + ((m_Agent.m_MPData.m_bUseDrvIfAvail == true) ? StringTable.GetString("SMEUISNAPIN_ENABLED_1311") : StringTable.GetString("SMEUISNAPIN_DISABLED_1312")));
                    SetText(StringTable.GetString("SMEUISNAPIN_USEMOUNTPOINT_1313") + ((m_Agent.m_MPData.m_bUseMP == true) ? StringTable.GetString("SMEUISNAPIN_ENABLED_1314") : StringTable.GetString("SMEUISNAPIN_DISABLED_1315")));

                    if (m_Agent.m_MPData.m_strMountPointDir != null)
                    {
                        SetText(StringTable.GetString("SMEUISNAPIN_MOUNTPOINT_1316") + m_Agent.m_MPData.m_strMountPointDir);
                    }
                }

                // The report block requires the REPORT bit, an imported reportFolder and a
                // non-null folder on the agent. The folder that is printed is the agent's one.
                if ((m_Wizard.ctlImpExp.m_eSection & SMEWzConfigImpExp.SECTION.REPORT) == SMEWzConfigImpExp.SECTION.REPORT
                    && m_Wizard.ctlImpExp.m_commConfig.reportFolder != null
                    && m_Agent.m_Data.strReportFolder != null)
                {
                    SetText(StringTable.GetString("SMEUISNAPIN_NNEWREPORTDIREC_1857") + m_Agent.m_Data.strReportFolder);
                }


                if ((m_Wizard.ctlImpExp.m_eSection & SMEWzConfigImpExp.SECTION.MONITORSETTING) == SMEWzConfigImpExp.SECTION.MONITORSETTING
                    && m_Wizard.ctlImpExp.m_commConfig.monitorSettings != null)
                {

                    SetText(StringTable.GetString("SMEUISNAPIN_NEWMONITORSETTING_4122") + "\n");

                    if (m_Wizard.ctlImpExp.m_commConfig.monitorSettings.bRptBackup == true)
                    {
                        SetText(StringTable.GetString("SMEUISNAPIN_NEWMONITORBACKUP_4123") + "\n");
                    }
                    if (m_Wizard.ctlImpExp.m_commConfig.monitorSettings.bRptVerify == true)
                    {
                        SetText(StringTable.GetString("SMEUISNAPIN_NEWMONITORVERIFY_4124") + "\n");
                    }
                    // The interval in hours is split into whole days and remaining hours. For
                    // example, 50 hours gives 2 days and 2 hours, and 23 hours gives 0 days and 23
                    // hours.
                    int ndays = m_Wizard.ctlImpExp.m_commConfig.monitorSettings.nIntervalHours / 24;
                    int nhours = m_Wizard.ctlImpExp.m_commConfig.monitorSettings.nIntervalHours % 24;
                    SetText(StringTable.GetString("SMEUISNAPIN_NEWMONITOREVERY_4125") + ndays
                        + StringTable.GetString("SMEUISNAPIN_NEWMONITOREVERY_4126") + nhours
                        + StringTable.GetString("SMEUISNAPIN_NEWMONITOREVERY_4127"));

                    SetText(StringTable.GetString("SMEUISNAPIN_NEWMONITOR_AT_4128") + m_Wizard.ctlImpExp.m_commConfig.monitorSettings.strRptOClock);

                }

                if ((m_Wizard.ctlImpExp.m_eSection & SMEWzConfigImpExp.SECTION.BACKUPSETTING) == SMEWzConfigImpExp.SECTION.BACKUPSETTING
                    && m_Wizard.ctlImpExp.m_commConfig.backupSettings != null)
                {
                    SetText("\n" + StringTable.GetString("SMEUISNAPIN_NEWBACKUPSETTIN_1858"));

                    if (m_Wizard.ctlImpExp.m_commConfig.backupSettings.bkupSettingsClient != null)
                    {
                        if (m_Wizard.ctlImpExp.m_commConfig.backupSettings.bkupSettingsClient.strRunCmdComputer != null)
                        {
                            SetText(StringTable.GetString("SMEUISNAPIN_RUNCOMMANDCOMP_1317") + m_Wizard.ctlImpExp.m_commConfig.backupSettings.bkupSettingsClient.strRunCmdComputer);
                        }

                        // Two retention rules are reported: uKeepLastNSnapshotOpt and
                        // uKeepLastNSnapshotOptUtm. For each, the value 1 selects the day-based
                        // label and value, and any other value selects the count.
                        SetText(StringTable.GetString("SMEUISNAPIN_DELETEBACKUPOP_1318") + ((m_Wizard.ctlImpExp.m_commConfig.backupSettings.bkupSettingsClient.uKeepLastNSnapshotOpt == 1) ? StringTable.GetString("SMEUISNAPIN_INDAYS_1319") : StringTable.GetString("SMEUISNAPIN_INNUMBERS_1320")));

                        if (m_Wizard.ctlImpExp.m_commConfig.backupSettings.bkupSettingsClient.uKeepLastNSnapshotOpt == 1)
                        {
                            SetText(StringTable.GetString("SMEUISNAPIN_BACKUPTOKEEPIN_730") + m_Wizard.ctlImpExp.m_commConfig.backupSettings.bkupSettingsClient.fKeepLastNSnapshotOlder);
                        }
                        else
                        {
                            SetText(StringTable.GetString("SMEUISNAPIN_BACKUPTOKEEP_731") + m_Wizard.ctlImpExp.m_commConfig.backupSettings.bkupSettingsClient.uKeepLastNSnapshot);
                        }

                        SetText(StringTable.GetString("SMEUISNAPIN_DELETEBACKUPOP_1318") + ((m_Wizard.ctlImpExp.m_commConfig.backupSettings.bkupSettingsClient.uKeepLastNSnapshotOptUtm == 1) ? StringTable.GetString("SMEUISNAPIN_INDAYS_1319") : StringTable.GetString("SMEUISNAPIN_INNUMBERS_1320")));

                        if (m_Wizard.ctlImpExp.m_commConfig.backupSettings.bkupSettingsClient.uKeepLastNSnapshotOptUtm == 1)
                        {
                            SetText(StringTable.GetString("SMEUISNAPIN_BACKUPTOKEEPUT_730") + m_Wizard.ctlImpExp.m_commConfig.backupSettings.bkupSettingsClient.fKeepLastNSnapshotOlderDayUtm);
                        }
                        else
                        {
                            SetText(StringTable.GetString("SMEUISNAPIN_BACKUPTOKEEPUT_731") + m_Wizard.ctlImpExp.m_commConfig.backupSettings.bkupSettingsClient.uKeepLastNSnapshotUtm);
                        }

                        // The number of backups to verify is printed unconditionally whenever
                        // client settings exist.
                        SetText(StringTable.GetString("SMEUISNAPIN_BACKUPTOVERIFY_732") + m_Wizard.ctlImpExp.m_commConfig.backupSettings.bkupSettingsClient.uVerifyLastNSnapshot);

                        // remote preservation
                        if(0 != m_Wizard.ctlImpExp.m_commConfig.backupSettings.bkupSettingsClient.uRequest_RemCopyBackup)
                        {
                            // The nonzero test matches the one inside
                            // DisplayRemoteGaplessBackupParameters, and the null checks above
                            // satisfy its precondition.
                            DisplayRemoteGaplessBackupParameters();
                        }
                    }

                    // Server-side run-command path and arguments are printed independently, each
                    // only when it is non-null.
                    if (m_Wizard.ctlImpExp.m_commConfig.backupSettings.bkupSettingsSrvr != null)
                    {
                        if (m_Wizard.ctlImpExp.m_commConfig.backupSettings.bkupSettingsSrvr.strRunCmdPath != null)
                        {
                            SetText(StringTable.GetString("SMEUISNAPIN_RUNCOMMANDPATH_1321") + m_Wizard.ctlImpExp.m_commConfig.backupSettings.bkupSettingsSrvr.strRunCmdPath);
                        }

                        if (m_Wizard.ctlImpExp.m_commConfig.backupSettings.bkupSettingsSrvr.strRunCmdArgs != null)
                        {
                            SetText(StringTable.GetString("SMEUISNAPIN_RUNCOMMANDARGU_1322") + m_Wizard.ctlImpExp.m_commConfig.backupSettings.bkupSettingsSrvr.strRunCmdArgs);
                        }
                    }
                }

                if ((m_Wizard.ctlImpExp.m_eSection & SMEWzConfigImpExp.SECTION.SNAPMIRROR) == SMEWzConfigImpExp.SECTION.SNAPMIRROR
                    && m_Wizard.ctlImpExp.m_commConfig.snapMirrorList != null
                    )
                {
                    // Headings appear only for non-empty lists. Null entries are skipped, and an
                    // entry of another type makes the cast throw, which ends the method through
                    // its outer catch.
                    if (m_Wizard.ctlImpExp.m_commConfig.snapMirrorList.pSelectedSrcDestVols.Count > 0)
                    {
                        SetText("\n" + StringTable.GetString("SMEUISNAPIN_NEWSELECTEDSNAP_1859"));
                    }

                    SmwSrcDestVolume srcDestVol = null;
                    for (int iIndex = 0; iIndex < m_Wizard.ctlImpExp.m_commConfig.snapMirrorList.pSelectedSrcDestVols.Count; iIndex++)
                    {
                        srcDestVol = (SmwSrcDestVolume)(m_Wizard.ctlImpExp.m_commConfig.snapMirrorList.pSelectedSrcDestVols[iIndex]);

                        if (srcDestVol != null)
                        {
                            SetText(StringTable.GetString("SMEUISNAPIN_SNAPMIRRORSOUR_1511"));
                            if (srcDestVol.strSrcFiler != null)
                            {
                                SetText(StringTable.GetString("SMEUISNAPIN_FILERNAME_1323") + srcDestVol.strSrcFiler);
                            }
                            if (srcDestVol.strSrcVolume != null)
                            {
                                SetText(StringTable.GetString("SMEUISNAPIN_VOLUMENAME_1324") + srcDestVol.strSrcVolume);
                            }
                            SetText(StringTable.GetString("SMEUISNAPIN_SNAPMIRRORDEST_1510"));
                            if (srcDestVol.strDestFiler != null)
                            {
                                SetText(StringTable.GetString("SMEUISNAPIN_FILERNAME_1325") + srcDestVol.strDestFiler);
                            }
                            if (srcDestVol.strDestVolume != null)
                            {
                                SetText(StringTable.GetString("SMEUISNAPIN_VOLUMENAME_1326") + srcDestVol.strDestVolume);
                            }
                        }
                    }

                    // The available pairs are listed after the selected ones, using the same
                    // source/destination layout but their own string keys.
                    if (m_Wizard.ctlImpExp.m_commConfig.snapMirrorList.pAvailSrcDestVols.Count > 0)
                    {
                        SetText("\n" + StringTable.GetString("SMEUISNAPIN_OTHERAVAILABLES_1860"));
                    }

                    for (int iIndex = 0; iIndex < m_Wizard.ctlImpExp.m_commConfig.snapMirrorList.pAvailSrcDestVols.Count; iIndex++)
                    {
                        srcDestVol = (SmwSrcDestVolume)(m_Wizard.ctlImpExp.m_commConfig.snapMirrorList.pAvailSrcDestVols[iIndex]);

                        if (srcDestVol != null)
                        {
                            SetText(StringTable.GetString("SMEUISNAPIN_SNAPMIRRORSOUR_1511"));
                            if (srcDestVol.strSrcFiler != null)
                            {
                                SetText(StringTable.GetString("SMEUISNAPIN_FILERNAME_1327") + srcDestVol.strSrcFiler);
                            }
                            if (srcDestVol.strSrcVolume != null)
                            {
                                SetText(StringTable.GetString("SMEUISNAPIN_VOLUMENAME_1328") + srcDestVol.strSrcVolume);
                            }
                            SetText(StringTable.GetString("SMEUISNAPIN_SNAPMIRRORDEST_1510"));
                            if (srcDestVol.strDestFiler != null)
                            {
                                SetText(StringTable.GetString("SMEUISNAPIN_FILERNAME_1329") + srcDestVol.strDestFiler);
                            }
                            if (srcDestVol.strDestVolume != null)
                            {
                                SetText(StringTable.GetString("SMEUISNAPIN_VOLUMENAME_1330") + srcDestVol.strDestVolume);
                            }
                        }
                    }
                }

                // Scheduled jobs need both the list wrapper and its inner list to be non-null. A
                // null job inside the list would throw on its first field access and end the
                // method.
                if ((m_Wizard.ctlImpExp.m_eSection & SMEWzConfigImpExp.SECTION.SCHEDULEDJOBS) == SMEWzConfigImpExp.SECTION.SCHEDULEDJOBS
                    && m_Wizard.ctlImpExp.m_commConfig.smScheduledJobList != null
                    && m_Wizard.ctlImpExp.m_commConfig.smScheduledJobList.scheduledJobList != null
                    )
                {
                    SetText("\n" + StringTable.GetString("SMEUISNAPIN_NEWSCHEDULEDJOB_1861"));

                    foreach (SmwScheduledJob job in m_Wizard.ctlImpExp.m_commConfig.smScheduledJobList.scheduledJobList)
                    {
                        if (job.jobName != null)
                        {
                            SetText(StringTable.GetString("SMEUISNAPIN_JOBNAME_1331") + job.jobName);
                        }
                        if (job.startDir != null)
                        {
                            SetText(StringTable.GetString("SMEUISNAPIN_STARTDIRECTORY_1332") + job.startDir);
                        }
                        if (job.applicationName != null)
                        {
                            SetText(StringTable.GetString("SMEUISNAPIN_APPLICATION_1333") + job.applicationName);
                        }
                        if (job.parameters != null)
                        {
                            SetText(StringTable.GetString("SMEUISNAPIN_COMMAND_1334") + job.parameters);
                        }
                        // Only the kind of each trigger is printed, not its schedule. For example,
                        // a job with two daily triggers shows the daily text twice.
                        SmwTriggerList listTrigger = job.smTriggerList;
                        if (listTrigger != null)
                        {
                            // A failure while walking triggers, such as a null inner list inside a
                            // non-null container, skips that job's remaining trigger kinds. It
                            // shows an error and then continues with the next job.
                            try
                            {
                                if (listTrigger.runOnceTriggers != null)
                                {
                                    foreach (SMTrigger trigger in listTrigger.runOnceTriggers.runOnceList)
                                    {
                                        SetText(StringTable.GetString("SMEUISNAPIN_TRIGGERRUNONCE_1518"));
                                    }
                                }

                                if (listTrigger.dailyTriggers != null)
                                {
                                    foreach (SMTrigger trigger in listTrigger.dailyTriggers.dailyList)
                                    {
                                        SetText(StringTable.GetString("SMEUISNAPIN_TRIGGERDAILY_1335"));
                                    }
                                }

                                if (listTrigger.weeklyTriggers != null)
                                {
                                    foreach (SMTrigger trigger in listTrigger.weeklyTriggers.weeklyList)
                                    {
                                        SetText(StringTable.GetString("SMEUISNAPIN_TRIGGERWEEKLY_1336"));
                                    }
                                }

                                if (listTrigger.monthlyDOWTriggers != null)
                                {
                                    foreach (SMTrigger trigger in listTrigger.monthlyDOWTriggers.monthlyDOWList)
                                    {
                                        SetText(StringTable.GetString("SMEUISNAPIN_TRIGGERMONTHLY_1514"));
                                    }
                                }

                                if (listTrigger.monthlyTriggers != null)
                                {
                                    foreach (SMTrigger trigger in listTrigger.monthlyTriggers.monthlyList)
                                    {
                                        SetText(StringTable.GetString("SMEUISNAPIN_TRIGGERMONTHLY_1337"));
                                    }
                                }

                                if (listTrigger.onIdleTriggers != null)
                                {
                                    foreach (SMTrigger trigger in listTrigger.onIdleTriggers.onIdleList)
                                    {
                                        SetText(StringTable.GetString("SMEUISNAPIN_TRIGGERONIDLE_1515"));
                                    }
                                }

                                if (listTrigger.onSysStartTriggers != null)
                                {
                                    foreach (SMTrigger trigger in listTrigger.onSysStartTriggers.onSystemStartList)
                                    {
                                        SetText(StringTable.GetString("SMEUISNAPIN_TRIGGERONSYSTE_1517"));
                                    }
                                }

                                if (listTrigger.onLogonTriggers != null)
                                {
                                    foreach (SMTrigger trigger in listTrigger.onLogonTriggers.onLogonList)
                                    {
                                        SetText(StringTable.GetString("SMEUISNAPIN_TRIGGERONLOGON_1516"));
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show(StringTable.GetString("SMEUISNAPIN_ANERROROCCURRED_1820") + StringTable.GetString("SMEUISNAPIN_DETAILS_1665") + ex.Message, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            // Writing "\n" through SetText leaves a blank line after each job that
                            // has a trigger list. Jobs without one get no separator.
                            SetText("\n");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any other failure abandons the remaining sections and reports the message with
                // an error icon.
                MessageBox.Show(StringTable.GetString("SMEUISNAPIN_ANERROROCCURRED_1821") + StringTable.GetString("SMEUISNAPIN_DETAILS_1665") + ex.Message, 
                    StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #region ISMWizardPage members

        /// <summary>
        /// Keeps the host and its typed form. The display methods depend on m_Wizard, so this must
        /// run before the page loads or is activated.
        /// </summary>
        public void Initialize(SMUIBaseLib.SMWizBase smWz)
        {
            m_smWz = smWz;
            m_Wizard = m_smWz as SMEConfigureWz;
        }

        /// <summary>
        /// Unlike Initialize, the setter replaces only m_smWz and leaves m_Wizard unchanged.
        /// </summary>
        public SMUIBaseLib.SMWizBase WzBase
        {
            get
            {
                return m_smWz;
            }
            set
            {
                m_smWz = value;
            }
        }

        /// <summary>
        /// Clearing first makes each activation produce exactly one fresh copy of the summary.
        /// </summary>
        public void OnActivatePage()
        {
            txtConfirm.Clear();
            DisplayConfirmation();
        }

        public string NavigationID
        {
            get
            {
                return StringTable.GetString("SMEUISNAPIN_CONFIG_COMP_3020");
            }
        }

        public string PageTitle
        {
            get
            {
                return StringTable.GetString("SMEUISNAPIN_CONFIG_COMP_TITLE_3021");
            }
        }

        public bool ShowHelp
        {
            get
            {
                return true;
            }
        }

        public bool ShowBack
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// No page follows this one, so Next is hidden while Finish, Back, Cancel and Help are
        /// shown.
        /// </summary>
        public bool ShowNext
        {
            get
            {
                return false;
            }
        }

        public bool ShowFinish
        {
            get
            {
                return true;
            }
        }
        public bool ShowCancel
        {
            get
            {
                return true;
            }
        }

        public void ActionNext()
        {
            // Not supported
        }

        public void ActionBack()
        {
            // need to show the previous page
            SMUIBaseLib.SMWzPageMetadata pageData = Tag as SMUIBaseLib.SMWzPageMetadata;
            // The current panel is hidden before the previous page is requested. This relies on
            // the metadata stored in Tag, whose fields must already be filled in.
            pageData.m_panelCurrent.Visible = false;
            m_smWz.ShowWizardPage(pageData.m_wzPrev);
        }

        /// <summary>
        /// Cancel is always allowed from this page, with no cleanup.
        /// </summary>
        public bool ActionCancel()
        {
            return true;
        }

        /// <summary>
        /// Finish is accepted without any further work on this page.
        /// </summary>
        public bool ActionFinish()
        {
            return true;
        }
     
        /// <summary>
        /// Opens the help collection at SMEKeyStrings.SME_ONLINEHELP_URL on the topic named by the
        /// third argument.
        /// </summary>
        public void ActionHelp()
        {
            System.Windows.Forms.Help.ShowHelp(this, SMEKeyStrings.SME_ONLINEHELP_URL, "GUID-3B70123B-2F0E-4EFB-BBE4-D5971CB6D5C7.html");
        }

        #endregion

        /// <summary>
        /// Runs when the control is first loaded. It builds the same summary as OnActivatePage, and
        /// clearing first keeps the two paths from duplicating text.
        /// </summary>
        private void SMEWzConfigConfirm_Load(object sender, EventArgs e)
        {
            try
            {
                txtConfirm.Clear();
                DisplayConfirmation();
            }
            catch (Exception ex)
            {
                MessageBox.Show(StringTable.GetString("SMEUISNAPIN_ANERROROCCURRED_1854") + SMEStrings.StringTable.GetString("SMEUISNAPIN_DETAILS_494") + ex.Message, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }   
        }

        /// <summary>
        /// Standard dispose pattern: designer components are released only on an explicit dispose,
        /// and the base class always runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Designer-generated layout: it makes the summary box read-only, applies localized
        /// resources to both controls, and wires the Load handler that first fills the summary.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMEWzConfigConfirm));
            this.lblConfig = new System.Windows.Forms.Label();
            this.txtConfirm = new System.Windows.Forms.RichTextBox();
            this.SuspendLayout();
            // 
            // lblConfig
            // 
            resources.ApplyResources(this.lblConfig, "lblConfig");
            this.lblConfig.Name = "lblConfig";
            // 
            // txtConfirm
            // 
            this.txtConfirm.BackColor = System.Drawing.SystemColors.ControlLightLight;
            resources.ApplyResources(this.txtConfirm, "txtConfirm");
            this.txtConfirm.Name = "txtConfirm";
            this.txtConfirm.ReadOnly = true;
            // 
            // SMEWzConfigConfirm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.txtConfirm);
            this.Controls.Add(this.lblConfig);
            this.Name = "SMEWzConfigConfirm";
            this.Load += new System.EventHandler(this.SMEWzConfigConfirm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
