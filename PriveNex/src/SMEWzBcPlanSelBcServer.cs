/*
 * A wizard page where the user confirms, or enters, the destination server for a plan wizard.
 * OnActivatePage fills the text box from the wizard's DRServer and picks label texts by failover
 * type. The box becomes editable only when rehoming a host that is not standalone. ActionNext
 * rejects an empty name. For a non-standalone rehoming it checks the name against the Exchange
 * server list and the agent's host info, then ProcessPage loads that server's storage layout into
 * the wizard. m_strDrExSvr and bInitOk remember the last successful load so that an unchanged name
 * is not reloaded. The page then goes on to the cluster resource page or the DR filers page.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using SMEStrings;
using SMUIBaseLib;
using SMEUISnapin;
using System.DirectoryServices;

namespace PriveNex
{
    public class SMEWzBcPlanSelBcServer : UserControl,ISMWizardPageEx
    {

        #region control definition

        private IContainer components;
        public Label label2;
        public Label label1;
        public Label label3;
        /// <summary>
        /// Its click handler fills textBcSvr from a computer browser dialog.
        /// </summary>
        public Button buttonBrowse;
        public GroupBox groupBox1;
        /// <summary>
        /// Starts read-only. OnActivatePage switches ReadOnly and Enabled on each activation.
        /// </summary>
        public TextBox textBcSvr;
        
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMEWzBcPlanSelBcServer));
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.textBcSvr = new System.Windows.Forms.TextBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label3);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // buttonBrowse
            // 
            resources.ApplyResources(this.buttonBrowse, "buttonBrowse");
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.UseVisualStyleBackColor = true;
            this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
            // 
            // textBcSvr
            // 
            resources.ApplyResources(this.textBcSvr, "textBcSvr");
            this.textBcSvr.Name = "textBcSvr";
            this.textBcSvr.ReadOnly = true;
            // 
            // SMEWzBcPlanSelBcServer
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.textBcSvr);
            this.Controls.Add(this.buttonBrowse);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Name = "SMEWzBcPlanSelBcServer";
            this.Load += new System.EventHandler(this.SMEWzBcPlanSelBcServer_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        
        #endregion
        
        /// <summary>
        /// Holds label1's designer text, captured in Initialize. It is restored when CMS failover
        /// is chosen, because the other branch overwrites the label.
        /// </summary>
        private string strOrgLabel1CMS;
        private string strOrgLabel2CMS;
        /// <summary>
        /// Set from ProcessPage's result in ActionNext. While true, ProcessPage returns at once if
        /// the name still matches m_strDrExSvr.
        /// </summary>
        public bool bInitOk = false;
        /// <summary>
        /// Name of the server whose layout last loaded successfully, compared case-insensitively.
        /// Empty until the first successful load.
        /// </summary>
        public string m_strDrExSvr = String.Empty;
        #region Method
        protected SMWizBaseEx m_smWz = null;
        /// <summary>
        /// Null when the wizard is not an SMEBcPlanWz. Most members below dereference it without
        /// checking.
        /// </summary>
        public SMEBcPlanWz m_Wizard = null;
        public SMEWzBcPlanSelBcServer()
        {
            SMEStrings.StringTable.InitializeCulture(null);
            InitializeComponent();
            
            // create our custom Wizard page manager.
            SMWzPageMetadata oTag = new SMUIBaseLib.SMWzPageMetadata(this);
            // Same metadata-in-Tag arrangement read by ActionNext, ActionBack and IsNextSet.
            this.Tag = oTag; 
        }
        public SMWizBaseEx WzBase
        {
            get { return m_smWz; }
            set { m_smWz = value; }
        }
        public string PageTitle
        {
            get { return StringTable.GetString("SMBCSNAPIN_CONFIRMBUSINES_232"); }
        }
        /// <summary>
        /// The order matters here. The text is first set to DRServer, then cleared when rehoming a
        /// non-standalone host, so the user must type a new name there.
        /// </summary>
        public void OnActivatePage()
        {
            textBcSvr.Text = m_Wizard.DRServer;
            // TFS 875015 - Sensitize labels if user wizard is Cluster failover. 
            if (m_Wizard.ctlFailoverType.radioCMSFailover.Checked)
            {
                label1.Text = strOrgLabel1CMS;
                label2.Text = strOrgLabel2CMS;
            }
            else
            {
               
                // Fills the host name into the localized format string.
                label1.Text = String.Format(StringTable.GetString("SMBCSNAPIN_LABEL1_PLEASECONFIRM_427"), m_Wizard.smHost.strName);
                label2.Text = StringTable.GetString("SMBCSNAPIN_LABEL2_DESTINATIONSERVER_428");
            }
            
            // Only rehoming a clustered or non-standalone host lets the user choose another
            // server. Every other case shows DRServer read-only and disabled.
            if (m_Wizard.ctlFailoverType.radioRehoming.Checked && m_Wizard.smHost.eHostType != SMBCInterfaces.SMHostType.StandAlone)
            {
                textBcSvr.Enabled = true;
                textBcSvr.ReadOnly = false;
                textBcSvr.Text = string.Empty;
            }
            else
            {
                textBcSvr.Enabled = false;
                textBcSvr.ReadOnly = true;
            }

        }
        public bool ShowHelp
        {
            get { return true; }
        }

        public bool ShowBack
        {
            get { return true; }
        }

        public bool ShowNext
        {
            get { return true; }
        }

        public bool ShowFinish
        {
            get { return false; }
        }

        public bool ShowCancel
        {
            get { return true; }
        }
        /// <summary>
        /// Captures the label texts before any OnActivatePage call replaces them. Capturing later
        /// would store the overwritten non-CMS text.
        /// </summary>
        public void Initialize(SMWizBaseEx smWz)
        {
            m_smWz = smWz;
            m_Wizard = smWz as SMEBcPlanWz;
            strOrgLabel1CMS = label1.Text;
            strOrgLabel2CMS = label2.Text;
        }
        /// <summary>
        /// Returns false only on the rehoming path, when the agent is missing, the layout is null
        /// or an exception occurs. For example, after loading "EXSVR1", typing "exsvr1" matches
        /// case-insensitively, so with bInitOk set the method returns true without loading.
        /// </summary>
        public bool ProcessPage()
        {
            if (bInitOk && m_strDrExSvr.ToLower() == textBcSvr.Text.ToLower())
                return true;
            // A new wait dialog is made on every call. Both the success path and the catch call
            // StopDialog.
            SMEWaitDlg oWait = new SMEWaitDlg();
            try
            {
                // The layout loads only when rehoming, for a new name or when no layout is held
                // yet. Every other case reaches the final return true without loading.
                if (m_Wizard.ctlFailoverType.radioRehoming.Checked
                    && (textBcSvr.Text.ToLower() != m_strDrExSvr.ToLower()
                    || m_Wizard.exLayoutDr == null))
                {
                    SMBCAgent Agent = SMEBCAgentFactory.GetAgent(textBcSvr.Text);
                    // Fails before the wait dialog is shown and without a message, so the user
                    // only sees that Next did nothing.
                    if (Agent == null) return false;

                    //Get storage layout
                    oWait.CanCancel = false;
                    oWait.Title = StringTable.GetString("SMBCSNAPIN_SNAPMANAGERFOR_328");
                    oWait.StatusText = StringTable.GetString("SMBCSNAPIN_LOADINGEXCHANG_381");
                    // Progress starts at 3 of 10 and the 1 ms delay shows the dialog almost at
                    // once. No further progress is reported before StopDialog.
                    oWait.TotalWork = 10;
                    oWait.WorkProcessed = 3;
                    oWait.DisplayDelay = TimeSpan.FromMilliseconds(1);
                    oWait.Show();
                    oWait.UpdateProgress(3, 10, StringTable.GetString("SMBCSNAPIN_LOADINGEXCHANG_382"));

                    // The three out arguments write straight into the wizard's fields, where later
                    // pages read the layout and the two result objects.
                    Agent.iBCConfig.GetExchangeStorageLayOut(textBcSvr.Text, false, false,
                        out m_Wizard.exLayoutDr,out m_Wizard.resVbsrDr, out m_Wizard.resBcRulesDr);
                    oWait.StopDialog();
                    // On failure m_strDrExSvr keeps its old value, so the next Next with this name
                    // tries the load again.
                    if (m_Wizard.exLayoutDr == null)
                    {
                        string strMessage = String.Format(StringTable.GetString("SMBCSNAPIN_FAILEDTORETRIE_200")+
                            StringTable.GetString("SMBCSNAPIN_THEEXCHANGESTO_199"), textBcSvr.Text);
                        MessageBox.Show(strMessage, SMEBCConstants._title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                    else
                        m_strDrExSvr = textBcSvr.Text;
                }


            }
            catch (Exception e)
            {
                oWait.StopDialog();
                // Clearing the layout lets the next attempt load again, even for the same name,
                // because a missing layout is always loaded.
                m_Wizard.exLayoutDr = null;
                // An exception (only the rehoming load can throw here) is reported and blocks Next.
                if( m_Wizard.ctlFailoverType.radioRehoming.Checked )
                {
                    MessageBox.Show(StringTable.GetString("SMBCSNAPIN_ANERROROCCURED_399")
                        + StringTable.GetString("SMBCSNAPIN_DETAILS_294") + 
                        SMBCInterfaces.SMBCMsgHandler.FormatEx(e), SMEBCConstants._title, MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    return false;
                }
            }
            // True lets ActionNext store bInitOk and move to the next page.
            return true;
        }
        /// <summary>
        /// Checks run in this order: empty name, then rehoming validation and loading, then the
        /// SCC-to-CCR refusal for CMS failover, then choosing the next page. Each failed check
        /// shows a message and keeps the user on this page.
        /// </summary>
        public  void ActionNext()
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                if (string.IsNullOrEmpty(textBcSvr.Text))
                {
                    MessageBox.Show(StringTable.GetString("SMBCSNAPIN_PLEASESPECIFYT_198"), SMEBCConstants._title,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // Rehoming always goes through ProcessPage. The host-membership check runs only
                // for non-standalone hosts.
                if (m_Wizard.ctlFailoverType.radioRehoming.Checked)
                {
                    
                    if (m_Wizard.smHost.eHostType != SMBCInterfaces.SMHostType.StandAlone)
                    {
                        //Check, input host must be in the CMS
                        bool bExisted = false;
                        // The loop stops at the first entry whose name matches, pass or fail, so
                        // any later duplicate entries are never tried.
                        foreach (SmExData data in m_Wizard.ctlExch.comboExSvrs.Items)
                        {
                            if (data.strServer.ToLower() == textBcSvr.Text.ToLower())
                            {
                                // A missing agent leaves bExisted false, which gives the same
                                // "invalid server" message as a mismatch.
                                SMBCAgent Agent = SMEBCAgentFactory.GetAgent(textBcSvr.Text);
                                if (Agent == null)
                                    break;
                                SMBCInterfaces.SMHost oCmsInfo = null;
                                Agent.iBCConfig.GetAppHostInfo(textBcSvr.Text,out oCmsInfo);
                                // The server is accepted only if the agent reports a host whose
                                // name equals the wizard's host name, ignoring case.
                                if (oCmsInfo == null || string.IsNullOrEmpty(oCmsInfo.strName)
                                    || oCmsInfo.strName.ToLower() != m_Wizard.smHost.strName.ToLower())
                                    break;
                                else
                                {
                                    bExisted = true;
                                    // Replaces the wizard's host with the details the agent
                                    // returned, which later comparisons against smHost use.
                                    m_Wizard.smHost = oCmsInfo;
                                    break;
                                }
                            }
                        }
                        if (!bExisted)
                        {
                            string strMessage = string.Format(StringTable.GetString("SMBCSNAPIN_INVALIDEXCHANGE_432"),
                                textBcSvr.Text, m_Wizard.smHost.strName);
                            MessageBox.Show(strMessage, SMEBCConstants._title, MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                            return;
                        }
                
                        // DRServer is updated only on this non-standalone path. Standalone
                        // rehoming leaves it as it was.
                        m_Wizard.DRServer = textBcSvr.Text;
                    }
                    // Stores the result so that a later Next with the same name skips reloading in
                    // ProcessPage.
                    bInitOk = ProcessPage();
                    if (!bInitOk)
                        return;
                }
                //Add for SCC to CCR switch over support case
                else if (m_Wizard.ctlFailoverType.radioCMSFailover.Checked &&
                    m_Wizard.smExHost.eHostType == SMBCInterfaces.SMHostType.Cluster && 
                    m_Wizard.exLayoutDr != null &&
                    m_Wizard.exLayoutDr.exData != null &&
                    m_Wizard.exLayoutDr.exData.bCCR)
                {
                    // Reached for CMS failover of a cluster host when the loaded DR layout reports
                    // CCR. Next is refused.
                    MessageBox.Show(
                        StringTable.GetString("SMBCSNAPIN_SCC2CCR_UNSUPPORT_437"), 
                                       SMEBCConstants._title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
               
                SMWzPageMetadata oTag = this.Tag as SMWzPageMetadata;
                //Jump to cluster page
                if (m_Wizard.smExHost.strName.ToLower() != m_Wizard.smHost.strName.ToLower()
                    && m_Wizard.ctlFailoverType.radioCMSFailover.Checked)
                {
                    // Goes to the cluster resource choice page when CMS failover is chosen and the
                    // Exchange host's name differs from the wizard host's name, ignoring case.
                    // Otherwise it goes to the DR filers page.
                    oTag.m_panelCurrent.Visible = false;
                    m_smWz.AddtoWizard(this, m_Wizard.ctlClusResChoice);
                }
                else
                {
                    oTag.m_panelCurrent.Visible = false;
                    m_smWz.AddtoWizard(this, m_Wizard.ctlDRFilers);
                }
            }
            catch (Exception e)
            {
                // Any exception in the checks or in ProcessPage's callers ends up here and keeps
                // the user on this page.
                MessageBox.Show(StringTable.GetString("SMBCSNAPIN_ANERROROCCURRE_179")
                    + StringTable.GetString("SMBCSNAPIN_DETAILS_137")+
                    SMBCInterfaces.SMBCMsgHandler.FormatEx(e),
                    SMEBCConstants._title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }
        /// <summary>
        /// No error handling, so a missing Tag or m_smWz throws to the caller.
        /// </summary>
        public void ActionBack()
        {
            SMWzPageMetadata oTag = this.Tag as SMWzPageMetadata;
            oTag.m_panelCurrent.Visible = false;
            m_smWz.ShowWizardPage(oTag.m_wzPrev,true);
        }
        public bool ActionCancel()
        {
            return true;
        }
        public bool ActionFinish()
        {
            return true;
        }
        /// <summary>
        /// False when Tag holds no metadata or no next page is recorded.
        /// </summary>
        private bool IsNextSet
        {
            get
            {
                SMWzPageMetadata oTag = this.Tag as SMWzPageMetadata;
                if (oTag == null)
                    return false;
                if (oTag.m_wzNext == null)
                    return false;
                else
                    return true;
            }
        }
        /// <summary>
        /// Opens the same fixed help topic as the monitor page.
        /// </summary>
        public void ActionHelp()
        {
            Help.ShowHelp(this, @"SnapManager.chm", @"GUID-141E8E86-AB9F-4585-87C2-69D1AC4EA0FE.html");
        }

        #endregion

        /// <summary>
        /// Opens a computer-only browse dialog. Cancelling or an empty display name leaves the text
        /// unchanged. If the dialog throws, a message is shown and the local machine name is used.
        /// </summary>
        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                SMShellBrowser oBrowser = new SMShellBrowser();
                oBrowser.BrowseFlags = BrowseFlags.BIF_BROWSEFORCOMPUTER | BrowseFlags.BIF_NONEWFOLDERBUTTON
                    | BrowseFlags.BIF_NEWDIALOGSTYLE | BrowseFlags.BIF_STATUSTEXT;
                oBrowser.Title = StringTable.GetString("SMBCSNAPIN_PLEASESELECTTH_233");
                bool bRel = oBrowser.ShowDialog();
                if (!bRel)
                    return;
                string strRel = oBrowser.FolderDisplayName;
                if (string.IsNullOrEmpty(strRel))
                    return;
                textBcSvr.Text = strRel;
            }
            catch (Exception)
            {
                MessageBox.Show(StringTable.GetString("SMBCSNAPIN_ANEXCEPTIONOCC_235")+
                    StringTable.GetString("SMBCSNAPIN_PLEASETRYAGAIN_234"), SMEBCConstants._title,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // Fills in the local machine name after the error message.
                textBcSvr.Text = System.Environment.MachineName;
            }
        }

        /// <summary>
        /// Wired to Load in InitializeComponent but does nothing, so all setup happens in
        /// Initialize and OnActivatePage.
        /// </summary>
        private void SMEWzBcPlanSelBcServer_Load(object sender, EventArgs e)
        {
        }
    }
}
