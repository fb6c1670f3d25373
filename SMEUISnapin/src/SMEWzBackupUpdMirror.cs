/*
 * Backup wizard page that offers to update the SnapMirror destinations after the backup and to
 * verify the backup there. The host calls Initialize first, which keeps the SMEBackupWz and its
 * agent, and ActionNext then needs m_Wizard. The choices are held in the public radio buttons and
 * check box. Unlike the truncation page, this class selects no default for them on activation.
 * Next always leads to the archive backup option page, whatever is chosen here.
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
    /// Backup wizard: update of the SnapMirror destinations after the backup.
    /// </summary>
    public class SMEWzBackupUpdMirror : UserControl, ISMWizardPage
    {
        protected SMWizBase m_smWz;
        public SMEBackupWz m_Wizard;
        public SMEAgent m_Agent;

        public RadioButton radioUpdateMirror;
        public RadioButton radioNoUpdateMirror;
        public CheckBox checkVerMir;

        public SMEWzBackupUpdMirror()
        {
            InitializeComponent();
            this.Tag = new SMWzPageMetadata(this);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.radioUpdateMirror = new RadioButton();
            this.radioUpdateMirror.Location = new Point(16, 16);
            this.radioUpdateMirror.Name = "radioUpdateMirror";
            this.radioUpdateMirror.Size = new Size(420, 24);
            this.radioUpdateMirror.Text = "Update the SnapMirror destinations after the backup";
            this.radioNoUpdateMirror = new RadioButton();
            this.radioNoUpdateMirror.Location = new Point(16, 48);
            this.radioNoUpdateMirror.Name = "radioNoUpdateMirror";
            this.radioNoUpdateMirror.Size = new Size(420, 24);
            this.radioNoUpdateMirror.Text = "Do not update the SnapMirror destinations";
            this.checkVerMir = new CheckBox();
            this.checkVerMir.Location = new Point(16, 80);
            this.checkVerMir.Name = "checkVerMir";
            this.checkVerMir.Size = new Size(420, 24);
            this.checkVerMir.Text = "Verify the backup on the destination";
            this.Controls.Add(this.radioUpdateMirror);
            this.Controls.Add(this.radioNoUpdateMirror);
            this.Controls.Add(this.checkVerMir);
            this.BackColor = SystemColors.ControlLightLight;
            this.Name = "SMEWzBackupUpdMirror";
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
            // A host of another type leaves m_Wizard and m_Agent null. ActionNext would then fail
            // inside NextPage and show the error message.
            m_Wizard = smWz as SMEBackupWz;
            if (m_Wizard != null)
            {
                m_Agent = m_Wizard.m_Agent;
            }
        }

        public string PageTitle
        {
            get { return StringTable.GetString("SMEUISNAPIN_ARCHIVEBACKUP_4006"); }
        }

        public string NavigationID
        {
            get { return StringTable.GetString("SMEUISNAPIN_ARCHIVEBACKUP_4006"); }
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
                // pageData is the metadata the constructor put in Tag. Its current panel is hidden
                // before the host is given this page and the next one.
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
            // This is the same page the verification pages choose when no SnapMirror update is
            // needed.
            return m_Wizard.ctrlBkArchBkupOption;
        }

        public void ActionBack()
        {
            SMWzPageMetadata pageData = this.Tag as SMWzPageMetadata;
            pageData.m_panelCurrent.Visible = false;
            // Returns to the page recorded as previous in the metadata, passing true to
            // ShowWizardPage; nothing on this page is reset.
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
