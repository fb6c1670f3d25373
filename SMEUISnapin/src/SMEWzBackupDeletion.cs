/*
 * A backup wizard page that chooses whether older backups are deleted by count, by age or not at
 * all. The wizard calls Initialize first, which stores the wizard base and, when it is an
 * SMEBackupWz, that wizard's agent. Next hides this page's panel and adds ctlBkRetainUTM after
 * this page. Back hides the panel and shows the page recorded as previous. Both navigation steps
 * rely on the SMWzPageMetadata placed in Tag by the constructor. The radio buttons and combo boxes
 * are neither filled nor read here.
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
    /// Backup wizard: deletion of older backups.
    /// </summary>
    public class SMEWzBackupDeletion : UserControl, ISMWizardPage
    {
        protected SMWizBase m_smWz;
        public SMEBackupWz m_Wizard;
        public SMEAgent m_Agent;

        public RadioButton radioExcessof;
        public ComboBox comboExcess;
        public RadioButton radioOlder;
        public ComboBox comboOlder;
        public RadioButton radioNoDelete;

        public SMEWzBackupDeletion()
        {
            InitializeComponent();
            // ActionNext and ActionBack cast Tag back to this metadata and would throw if Tag held
            // anything else.
            this.Tag = new SMWzPageMetadata(this);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.radioExcessof = new RadioButton();
            this.radioExcessof.Location = new Point(16, 16);
            this.radioExcessof.Name = "radioExcessof";
            this.radioExcessof.Size = new Size(420, 24);
            this.radioExcessof.Text = "Delete backups in excess of:";
            this.comboExcess = new ComboBox();
            this.comboExcess.Location = new Point(16, 48);
            this.comboExcess.Name = "comboExcess";
            this.comboExcess.Size = new Size(300, 24);
            this.radioOlder = new RadioButton();
            this.radioOlder.Location = new Point(16, 80);
            this.radioOlder.Name = "radioOlder";
            this.radioOlder.Size = new Size(420, 24);
            this.radioOlder.Text = "Delete backups older than (days):";
            this.comboOlder = new ComboBox();
            this.comboOlder.Location = new Point(16, 112);
            this.comboOlder.Name = "comboOlder";
            this.comboOlder.Size = new Size(300, 24);
            this.radioNoDelete = new RadioButton();
            this.radioNoDelete.Location = new Point(16, 144);
            this.radioNoDelete.Name = "radioNoDelete";
            this.radioNoDelete.Size = new Size(420, 24);
            this.radioNoDelete.Text = "Do not delete backups";
            this.Controls.Add(this.radioExcessof);
            this.Controls.Add(this.comboExcess);
            this.Controls.Add(this.radioOlder);
            this.Controls.Add(this.comboOlder);
            this.Controls.Add(this.radioNoDelete);
            this.BackColor = SystemColors.ControlLightLight;
            this.Name = "SMEWzBackupDeletion";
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
            // For any other wizard type this is null, leaving m_Agent null as well. NextPage then
            // throws, and ActionNext catches that and reports it.
            m_Wizard = smWz as SMEBackupWz;
            if (m_Wizard != null)
            {
                m_Agent = m_Wizard.m_Agent;
            }
        }

        public string PageTitle
        {
            get { return StringTable.GetString("SMEUISNAPIN_DELETEBACKUPS_4003"); }
        }

        public string NavigationID
        {
            get { return StringTable.GetString("SMEUISNAPIN_DELETEBACKUPS_4003"); }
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
                // A null next page keeps the wizard where it is.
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
                // Any failure, including a missing wizard, is shown with its message appended to
                // the error text.
                MessageBox.Show(StringTable.GetString("SMEUISNAPIN_ANERROROCCURRED_1903") + ex.Message,
                    StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The page that follows this one.
        /// </summary>
        private Control NextPage()
        {
            return m_Wizard.ctlBkRetainUTM;
        }

        public void ActionBack()
        {
            // Hides this page before showing the previous one, so only the previous page stays
            // visible.
            SMWzPageMetadata pageData = this.Tag as SMWzPageMetadata;
            pageData.m_panelCurrent.Visible = false;
            m_smWz.ShowWizardPage(pageData.m_wzPrev, true);
        }

        public void ActionHelp()
        {
        }

        /// <summary>
        /// Always allows cancelling. ActionFinish below also returns true, although ShowFinish
        /// hides that button on this page.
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
