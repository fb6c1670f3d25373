/*
 * Collects whether the restored databases are mounted and whether they go under a new database
 * name, then moves on to the confirmation page. ValidatePage refuses a checked rename whose name
 * is blank, and otherwise records the mount choice in the page data. Activation does nothing, so
 * the controls keep their state when the user comes back.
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
    /// Restore wizard: mounting the databases after the restore.
    /// </summary>
    public class SMEWzRstMount : UserControl, ISMWizardPage
    {
        protected SMWizBase m_smWz;
        public SMERestoreWz m_Wizard;
        public SMEAgent m_Agent;

        protected SMEWzRstMountData m_pageData = new SMEWzRstMountData();
        public SMEWzRstMountData WzPageData
        {
            get { return m_pageData; }
            set { m_pageData = value; }
        }

        public CheckBox checkMount;
        public CheckBox checkRehome;
        public Label labelNewDBName;
        public TextBox textBoxNewDBName;

        public SMEWzRstMount()
        {
            InitializeComponent();
            // ActionNext and ActionBack read the panel and the previous page from this metadata in
            // Tag.
            this.Tag = new SMWzPageMetadata(this);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.checkMount = new CheckBox();
            this.checkMount.Location = new Point(16, 16);
            this.checkMount.Name = "checkMount";
            this.checkMount.Size = new Size(420, 24);
            this.checkMount.Text = "Mount the databases after the restore";
            this.checkRehome = new CheckBox();
            this.checkRehome.Location = new Point(16, 48);
            this.checkRehome.Name = "checkRehome";
            this.checkRehome.Size = new Size(420, 24);
            this.checkRehome.Text = "Restore to a new database name";
            this.labelNewDBName = new Label();
            this.labelNewDBName.Location = new Point(16, 80);
            this.labelNewDBName.Name = "labelNewDBName";
            this.labelNewDBName.Size = new Size(420, 24);
            this.labelNewDBName.Text = "New database name:";
            this.textBoxNewDBName = new TextBox();
            this.textBoxNewDBName.Location = new Point(16, 112);
            this.textBoxNewDBName.Name = "textBoxNewDBName";
            this.textBoxNewDBName.Size = new Size(300, 24);
            this.Controls.Add(this.checkMount);
            this.Controls.Add(this.checkRehome);
            this.Controls.Add(this.labelNewDBName);
            this.Controls.Add(this.textBoxNewDBName);
            this.BackColor = SystemColors.ControlLightLight;
            this.Name = "SMEWzRstMount";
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
            get { return StringTable.GetString("SMEUISNAPIN_STR_RT_NAV5_3066"); }
        }

        public string NavigationID
        {
            get { return StringTable.GetString("SMEUISNAPIN_STR_RT_NAV5_3066"); }
        }

        public bool ShowBack { get { return true; } }
        public bool ShowNext { get { return true; } }
        public bool ShowCancel { get { return true; } }
        public bool ShowHelp { get { return false; } }
        public bool ShowFinish { get { return false; } }

        /// <summary>
        /// There is nothing to refresh: the check boxes and name box keep what the user set when
        /// the page is visited again.
        /// </summary>
        public void OnActivatePage()
        {
        }

        public void ActionNext()
        {
            try
            {
                // A refusal leaves the page data as it was, because the mount flag is written only
                // after the name check passes.
                if (!ValidatePage())
                {
                    return;
                }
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
                // Exceptions are shown with the localized prefix and the page stays.
                MessageBox.Show(StringTable.GetString("SMEUISNAPIN_ANERROROCCURRED_1903") + ex.Message,
                    StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The page that follows this one.
        /// </summary>
        private Control NextPage()
        {
            // Always the confirmation page.
            return m_Wizard.ctlRstConfirm;
        }

        /// <summary>
        /// Checks the page before the wizard moves on; shows the reason when it refuses.
        /// </summary>
        public bool ValidatePage()
        {
            // The name is required only when the rename box is checked: checked with a name of two
            // spaces is refused, while unchecked with an empty box passes.
            if (checkRehome.Checked && textBoxNewDBName.Text.Trim().Length == 0)
            {
                MessageBox.Show(StringTable.GetString("SMEUISNAPIN_PLEASEENTERAVAL_1672"), StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            // Written on each successful validation, so going back, changing the box and pressing
            // Next again updates the stored flag.
            m_pageData.m_bMounttAftRes = checkMount.Checked;
            return true;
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
