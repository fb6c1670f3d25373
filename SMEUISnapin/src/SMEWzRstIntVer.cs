/*
 * Offers two verification check boxes on the restore path and then moves on to the mount page. The
 * page keeps no page data of its own: the choices stay in its public check boxes. Each activation
 * enables the second box only when the first is checked. Next does no validation; it hides this
 * panel and adds the mount page to the wizard.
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
    /// Restore wizard: verification of the backup before it is restored.
    /// </summary>
    public class SMEWzRstIntVer : UserControl, ISMWizardPage
    {
        protected SMWizBase m_smWz;
        public SMERestoreWz m_Wizard;
        public SMEAgent m_Agent;

        public CheckBox checkVerIntegrity;
        public CheckBox checkVerMirror;

        public SMEWzRstIntVer()
        {
            InitializeComponent();
            // ActionNext and ActionBack read the panel and the previous page from this metadata in
            // Tag.
            this.Tag = new SMWzPageMetadata(this);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.checkVerIntegrity = new CheckBox();
            this.checkVerIntegrity.Location = new Point(16, 16);
            this.checkVerIntegrity.Name = "checkVerIntegrity";
            this.checkVerIntegrity.Size = new Size(420, 24);
            this.checkVerIntegrity.Text = "Verify the backup before the restore";
            this.checkVerMirror = new CheckBox();
            this.checkVerMirror.Location = new Point(16, 48);
            this.checkVerMirror.Name = "checkVerMirror";
            this.checkVerMirror.Size = new Size(420, 24);
            this.checkVerMirror.Text = "Run the verification on the destination";
            this.Controls.Add(this.checkVerIntegrity);
            this.Controls.Add(this.checkVerMirror);
            this.BackColor = SystemColors.ControlLightLight;
            this.Name = "SMEWzRstIntVer";
            this.Size = new Size(480, 360);
            this.ResumeLayout(false);
        }

        public SMWizBase WzBase
        {
            get { return m_smWz; }
            set { m_smWz = value; }
        }

        public void Initialize(SMWizBase smWz)
        {
            m_smWz = smWz;
            // Left null when the base is not a restore wizard; NextPage dereferences it.
            m_Wizard = smWz as SMERestoreWz;
            if (m_Wizard != null)
            {
                m_Agent = m_Wizard.m_Agent;
            }
        }

        public string PageTitle
        {
            get { return StringTable.GetString("SMEUISNAPIN_STR_RT_NAV6_3067"); }
        }

        public string NavigationID
        {
            get { return StringTable.GetString("SMEUISNAPIN_STR_RT_NAV6_3067"); }
        }

        public bool ShowBack { get { return true; } }
        public bool ShowNext { get { return true; } }
        public bool ShowCancel { get { return true; } }
        public bool ShowHelp { get { return false; } }
        public bool ShowFinish { get { return false; } }

        public void OnActivatePage()
        {
            // Enabling follows the state of checkVerIntegrity at the moment the page is activated:
            // unchecked disables the second box, checked enables it.
            checkVerMirror.Enabled = checkVerIntegrity.Checked;
        }

        public void ActionNext()
        {
            try
            {
                // There is no ValidatePage here, so Next goes straight to navigation, whatever the
                // boxes hold.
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
                // Navigation failures are reported in a message box and the page stays.
                MessageBox.Show(StringTable.GetString("SMEUISNAPIN_ANERROROCCURRED_1903") + ex.Message,
                    StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The page that follows this one.
        /// </summary>
        private Control NextPage()
        {
            // Always the mount page, whichever boxes are checked.
            return m_Wizard.ctlRstMount;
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
            // This page always allows Cancel.
            return true;
        }

        public bool ActionFinish()
        {
            return true;
        }
    }
}
