/*
 * Configuration wizard page for automatic event notification: e-mail, event logging and
 * AutoSupport settings held in an SMAutoNoticationCtrl. When the page loads, it fills the control
 * from the server's notification settings through the agent. SaveSettingToRegistry copies the
 * control back into an SmeNotifyInfo and adds the agent's server, its DAG flag and a verification
 * server. The test button sends a mail using that object. Unlike the backup pages, the agent comes
 * through the constructor, and Initialize only keeps the SMEConfigureWz, whose ctlVer and
 * ctlMonitor pages this page reads.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GaldaLor.SnapManager.SMEServices;
using SMEStrings;
using SMEUICommon;
using SMUIBaseLib;

namespace SMEUISnapin
{
    /// <summary>
    /// Configuration wizard: automatic event notification.
    /// </summary>
    public class SMEWzConfigAuto : UserControl, ISMWizardPage
    {
        protected SMWizBase m_smWz;
        public SMEConfigureWz m_Wizard;
        public SMEAgent m_Agent;

        public SMAutoNoticationCtrl ctrlAutoNitification;
        /// <summary>
        /// Set when the settings came from an imported control file.
        /// </summary>
        public bool m_bFromCtrlFile;

        /// <summary>
        /// Reads the notification settings of the control into exNotify. The only caller passes
        /// bSave false; the settings reach the server with the configuration.
        /// </summary>
        public void SaveSettingToRegistry(ref SmeNotifyInfo exNotify, bool bSave)
        {
            // A null exNotify is replaced by a new object, which reaches the caller through ref.
            // An existing object is overwritten field by field, so fields not set here keep their
            // values.
            if (exNotify == null)
            {
                exNotify = new SmeNotifyInfo();
            }
            SMAutoNoticationCtrl ctrl = ctrlAutoNitification;
            exNotify.strSmtpServer = ctrl.textSMTP.Text;
            exNotify.strFrom = ctrl.textFrom.Text;
            exNotify.strTo = ctrl.textTo.Text;
            exNotify.strSubject = ctrl.textSubject.Text;
            exNotify.bNotifyAuto = ctrl.checkEmail.Checked;
            exNotify.bLongMsg = ctrl.m_bLongMsg;
            exNotify.bAttachment = ctrl.m_bAttachReport;
            exNotify.bFailedReport = ctrl.m_bFailReport;
            exNotify.bEnableEMS = ctrl.checkLog.Checked;
            exNotify.bEnableAsup = ctrl.checkAutoSupport.Checked;
            exNotify.bEnableAsupOnFail = ctrl.checkOnFailureOnly.Checked;
            // Both m_Agent and m_Wizard must be set by this point, and m_Wizard is set only by
            // Initialize.
            exNotify.strServer = m_Agent.m_strServer;
            exNotify.bDAG = m_Agent.m_Data.m_bDAG;
            // The verification server comes from the text of the wizard's ctlVer page. An empty or
            // null text falls back to the agent's m_strEseComputer; for example, an empty box
            // yields the agent's value.
            exNotify.strVerifyServer = m_Wizard.ctlVer.textVerSvr.Text;
            if (string.IsNullOrEmpty(exNotify.strVerifyServer))
            {
                exNotify.strVerifyServer = m_Agent.m_VerData.m_strEseComputer;
            }
        }

        public SMEWzConfigAuto(SMEAgent exAgent)
        {
            // The agent is stored before InitializeComponent, which wires up the Load and
            // test-button handlers that use it.
            m_Agent = exAgent;
            InitializeComponent();
            this.Tag = new SMWzPageMetadata(this);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ctrlAutoNitification = new SMAutoNoticationCtrl();
            this.ctrlAutoNitification.Dock = DockStyle.Fill;
            this.ctrlAutoNitification.AutoScroll = true;
            this.ctrlAutoNitification.Name = "ctrlAutoNitification";
            this.ctrlAutoNitification.buttonTestEmail.Click += new EventHandler(this.buttonTestEmail_Click);
            this.Controls.Add(this.ctrlAutoNitification);
            this.BackColor = SystemColors.ControlLightLight;
            this.Name = "SMEWzConfigAuto";
            this.Size = new Size(480, 360);
            this.Load += new EventHandler(this.SMEWzConfigAuto_Load);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Shows the server's notification settings, unless an imported control file gave them.
        /// </summary>
        private void SMEWzConfigAuto_Load(object sender, EventArgs e)
        {
            // A failing ValidateISnapMgr leaves the control's current values untouched. The
            // handler has no try block, so a failure in the settings call below is not caught
            // here.
            if (m_bFromCtrlFile || !m_Agent.ValidateISnapMgr())
            {
                return;
            }
            SmeNotifyInfo notify;
            m_Agent.ServiceProvider.configure.GetSmeNotificationSettings(out notify);
            SMAutoNoticationCtrl ctrl = ctrlAutoNitification;
            ctrl.textSMTP.Text = notify.strSmtpServer;
            ctrl.textFrom.Text = notify.strFrom;
            ctrl.textTo.Text = notify.strTo;
            ctrl.textSubject.Text = notify.strSubject;
            ctrl.checkEmail.Checked = notify.bNotifyAuto;
            // EnableEmail runs after checkEmail is set, so it sees the loaded value.
            ctrl.EnableEmail();
            ctrl.m_bLongMsg = notify.bLongMsg;
            ctrl.m_bAttachReport = notify.bAttachment;
            ctrl.m_bFailReport = notify.bFailedReport;
            ctrl.checkLog.Checked = notify.bEnableEMS;
            ctrl.checkAutoSupport.Checked = notify.bEnableAsup;
            ctrl.checkOnFailureOnly.Checked = notify.bEnableAsupOnFail;
        }

        /// <summary>
        /// Sends a test mail through the server with the settings on this page; the server's error is shown.
        /// </summary>
        private void buttonTestEmail_Click(object sender, EventArgs e)
        {
            try
            {
                SmeNotifyInfo notify = null;
                // A null notify makes SaveSettingToRegistry create a fresh object, so the test
                // mail carries only what is on the page now.
                SaveSettingToRegistry(ref notify, false);
                // The subject is the text too; sent as not all OK, so that a page set to report failures only sends it.
                m_Agent.ServiceProvider.configure.SendSmeEmail(notify, null, notify.strSubject, false);
            }
            catch (Exception ex)
            {
                // Only the exception text is shown, without the general error prefix that
                // ActionNext adds.
                MessageBox.Show(ex.Message, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public SMWizBase WzBase
        {
            get { return m_smWz; }
            set { m_smWz = value; }
        }

        public void Initialize(SMWizBase smWz)
        {
            m_smWz = smWz;
            // m_Agent is not touched here because the constructor already set it.
            m_Wizard = smWz as SMEConfigureWz;
        }

        public string PageTitle
        {
            get { return StringTable.GetString("SMEUISNAPIN_CONFIG_EVENT_3022"); }
        }

        public string NavigationID
        {
            get { return StringTable.GetString("SMEUISNAPIN_CONFIG_EVENT_3022"); }
        }

        public bool ShowBack { get { return true; } }
        public bool ShowNext { get { return true; } }
        public bool ShowCancel { get { return true; } }
        public bool ShowHelp { get { return false; } }
        public bool ShowFinish { get { return false; } }

        public void OnActivatePage()
        {
        }

        public void ActionNext()
        {
            try
            {
                Control ctlNext = NextPage();
                if (ctlNext == null)
                {
                    return;
                }
                SMWzPageMetadata pageData = this.Tag as SMWzPageMetadata;
                pageData.m_panelCurrent.Visible = false;
                m_smWz.AddtoWizard(this, ctlNext);
            }
            catch (Exception ex)
            {
                MessageBox.Show(StringTable.GetString("SMEUISNAPIN_ANERROROCCURRED_1903") + ex.Message,
                    StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The page that follows this one.
        /// </summary>
        private Control NextPage()
        {
            // The next page is fixed: the monitoring page held by the SMEConfigureWz.
            return m_Wizard.ctlMonitor;
        }

        public void ActionBack()
        {
            SMWzPageMetadata pageData = this.Tag as SMWzPageMetadata;
            pageData.m_panelCurrent.Visible = false;
            m_smWz.ShowWizardPage(pageData.m_wzPrev, true);
        }

        public void ActionHelp()
        {
        }

        public bool ActionCancel()
        {
            return true;
        }

        public bool ActionFinish()
        {
            return true;
        }
    }
}
