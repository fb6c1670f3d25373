/*
 * Shows the wizard page for choosing between unique and generic backup naming, and moves the
 * wizard on to the deletion page. The wizard calls Initialize, which ties the page to the shared
 * SMEBackupWz and its agent. Activation picks Generic when neither option is set. Navigation
 * relies on the SMWzPageMetadata stored in Tag.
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
    /// Backup wizard: the naming convention of the backup.
    /// </summary>
    public class SMEWzBackupNaming : UserControl, ISMWizardPage
    {
        protected SMWizBase m_smWz;
        public SMEBackupWz m_Wizard;
        public SMEAgent m_Agent;

        public Label labelNaming;
        /// <summary>
        /// Both radio buttons sit in the same parent, so checking one clears the other.
        /// </summary>
        public RadioButton radioUnique;
        public RadioButton radioGeneric;

        public SMEWzBackupNaming()
        {
            InitializeComponent();
            // ActionNext and ActionBack read the current panel and previous page from this
            // metadata, so Tag must not be replaced.
            this.Tag = new SMWzPageMetadata(this);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.labelNaming = new Label();
            this.labelNaming.Location = new Point(16, 16);
            this.labelNaming.Name = "labelNaming";
            this.labelNaming.Size = new Size(420, 24);
            this.labelNaming.Text = "Backup naming convention:";
            this.radioUnique = new RadioButton();
            this.radioUnique.Location = new Point(16, 48);
            this.radioUnique.Name = "radioUnique";
            this.radioUnique.Size = new Size(420, 24);
            this.radioUnique.Text = "Unique (the newest backup keeps its time stamp)";
            this.radioGeneric = new RadioButton();
            this.radioGeneric.Location = new Point(16, 80);
            this.radioGeneric.Name = "radioGeneric";
            this.radioGeneric.Size = new Size(420, 24);
            this.radioGeneric.Text = "Generic (the newest backup is named recent)";
            this.Controls.Add(this.labelNaming);
            this.Controls.Add(this.radioUnique);
            this.Controls.Add(this.radioGeneric);
            this.BackColor = SystemColors.ControlLightLight;
            this.Name = "SMEWzBackupNaming";
            this.Size = new Size(480, 360);
            this.ResumeLayout(false);
        }

        public SMWizBase WzBase
        {
            get { return m_smWz; }
            set { m_smWz = value; }
        }

        /// <summary>
        /// If smWz is not an SMEBackupWz, m_Wizard becomes null and m_Agent keeps its old value.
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

        /// <summary>
        /// Returns the same string key as the management group page.
        /// </summary>
        public string PageTitle
        {
            get { return StringTable.GetString("SMEUISNAPIN_MANAGEMENTGROU_195"); }
        }

        public string NavigationID
        {
            get { return StringTable.GetString("SMEUISNAPIN_MANAGEMENTGROU_195"); }
        }

        public bool ShowBack { get { return true; } }
        public bool ShowNext { get { return true; } }
        public bool ShowCancel { get { return true; } }
        public bool ShowHelp { get { return false; } }
        public bool ShowFinish { get { return false; } }

        /// <summary>
        /// Runs each time the page is shown. It only sets a default when nothing is checked, so a
        /// choice made earlier survives Back and Next. For example, with Unique chosen, returning
        /// here leaves Unique checked.
        /// </summary>
        public void OnActivatePage()
        {
            if (!radioUnique.Checked && !radioGeneric.Checked)
            {
                radioGeneric.Checked = true;
            }
        }

        /// <summary>
        /// Moves on only when NextPage gives a control. The current panel is hidden before the
        /// wizard is given the next page. Errors, including a null m_Wizard, end up in a message
        /// box.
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
            // Always the deletion page, whichever naming option is checked.
            return m_Wizard.ctlBkDeletion;
        }

        /// <summary>
        /// Hides this page and shows the previous page stored in the metadata.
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
