/*
 * Shows the wizard page that sets how long transaction logs are kept for up-to-the-minute
 * restores. The choices are by count of newest backups, by number of days, or all logs. The wizard
 * calls Initialize to tie the page to the shared SMEBackupWz and its agent. Next always leads to
 * the log truncation page, and Back uses the previous page stored in the SMWzPageMetadata kept in
 * Tag.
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
    /// Backup wizard: how long transaction logs are kept for up-to-the-minute restores.
    /// </summary>
    public class SMEWzBackupPITUTM : UserControl, ISMWizardPage
    {
        protected SMWizBase m_smWz;
        public SMEBackupWz m_Wizard;
        public SMEAgent m_Agent;

        /// <summary>
        /// The three radio buttons share one parent, so they are mutually exclusive. Each combo box
        /// belongs to the radio button just above it.
        /// </summary>
        public RadioButton radioUtmBkups;
        /// <summary>
        /// Count of newest backups whose logs are kept; only relevant with radioUtmBkups.
        /// </summary>
        public ComboBox comboUtmBkups;
        public RadioButton radioUtmDays;
        /// <summary>
        /// Number of days of logs kept; only relevant with radioUtmDays.
        /// </summary>
        public ComboBox comboUtmDays;
        public RadioButton radioUtmAll;

        public SMEWzBackupPITUTM()
        {
            InitializeComponent();
            // Tag has to hold this metadata, because ActionNext and ActionBack cast it back to
            // hide the panel and find the previous page.
            this.Tag = new SMWzPageMetadata(this);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.radioUtmBkups = new RadioButton();
            this.radioUtmBkups.Location = new Point(16, 16);
            this.radioUtmBkups.Name = "radioUtmBkups";
            this.radioUtmBkups.Size = new Size(420, 24);
            this.radioUtmBkups.Text = "Keep logs of the newest backups:";
            this.comboUtmBkups = new ComboBox();
            this.comboUtmBkups.Location = new Point(16, 48);
            this.comboUtmBkups.Name = "comboUtmBkups";
            this.comboUtmBkups.Size = new Size(300, 24);
            this.radioUtmDays = new RadioButton();
            this.radioUtmDays.Location = new Point(16, 80);
            this.radioUtmDays.Name = "radioUtmDays";
            this.radioUtmDays.Size = new Size(420, 24);
            this.radioUtmDays.Text = "Keep logs of the last days:";
            this.comboUtmDays = new ComboBox();
            this.comboUtmDays.Location = new Point(16, 112);
            this.comboUtmDays.Name = "comboUtmDays";
            this.comboUtmDays.Size = new Size(300, 24);
            this.radioUtmAll = new RadioButton();
            this.radioUtmAll.Location = new Point(16, 144);
            this.radioUtmAll.Name = "radioUtmAll";
            this.radioUtmAll.Size = new Size(420, 24);
            this.radioUtmAll.Text = "Keep all logs";
            this.Controls.Add(this.radioUtmBkups);
            this.Controls.Add(this.comboUtmBkups);
            this.Controls.Add(this.radioUtmDays);
            this.Controls.Add(this.comboUtmDays);
            this.Controls.Add(this.radioUtmAll);
            this.BackColor = SystemColors.ControlLightLight;
            this.Name = "SMEWzBackupPITUTM";
            this.Size = new Size(480, 360);
            this.ResumeLayout(false);
        }

        public SMWizBase WzBase
        {
            get { return m_smWz; }
            set { m_smWz = value; }
        }

        /// <summary>
        /// Call this before navigation; if smWz is not an SMEBackupWz, m_Wizard becomes null.
        /// </summary>
        public void Initialize(SMWizBase smWz)
        {
            m_smWz = smWz;
            m_Wizard = smWz as SMEBackupWz;
            if (m_Wizard != null)
            {
                m_Agent = m_Wizard.m_Agent;
            }
        }

        public string PageTitle
        {
            get { return StringTable.GetString("SMEUISNAPIN_TRANSACTIONLOGS_4004"); }
        }

        public string NavigationID
        {
            get { return StringTable.GetString("SMEUISNAPIN_TRANSACTIONLOGS_4004"); }
        }

        public bool ShowBack { get { return true; } }
        public bool ShowNext { get { return true; } }
        public bool ShowCancel { get { return true; } }
        public bool ShowHelp { get { return false; } }
        public bool ShowFinish { get { return false; } }

        /// <summary>
        /// Sets no default radio button and leaves both combo boxes enabled.
        /// </summary>
        public void OnActivatePage()
        {
        }

        /// <summary>
        /// Hides this page and hands ctlBkTruncateLogs to the wizard. A null result from NextPage
        /// stops navigation. Exceptions appear as an error message instead of propagating.
        /// </summary>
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
            // The same next page for every retention choice.
            return m_Wizard.ctlBkTruncateLogs;
        }

        /// <summary>
        /// Hides this panel and shows the previous page the metadata recorded.
        /// </summary>
        public void ActionBack()
        {
            SMWzPageMetadata pageData = this.Tag as SMWzPageMetadata;
            pageData.m_panelCurrent.Visible = false;
            m_smWz.ShowWizardPage(pageData.m_wzPrev, true);
        }

        public void ActionHelp()
        {
        }

        /// <summary>
        /// Always allows cancel.
        /// </summary>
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
