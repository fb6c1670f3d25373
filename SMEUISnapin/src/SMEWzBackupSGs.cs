/*
 * Shows the wizard page where the storage groups or databases to back up are chosen in an
 * SMEBkUpTree, above an SMList. On first activation the tree is built once. Moving forward asks
 * the shared SMEBackupWz's Backup_handler whether to proceed. Only a true result leads to the
 * options page; otherwise the page stays. Initialize links the page to the wizard and its agent,
 * and navigation uses the SMWzPageMetadata kept in Tag.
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
    /// Backup wizard: the storage groups and databases to back up.
    /// </summary>
    public class SMEWzBackupSGs : UserControl, ISMWizardPage
    {
        protected SMWizBase m_smWz;
        public SMEBackupWz m_Wizard;
        public SMEAgent m_Agent;

        public Label labelSGs;
        public SMEBkUpTree treeBackup;
        public SMList listSME;
        /// <summary>
        /// True once treeBackup.InitializeCtrl has been called for this page instance.
        /// </summary>
        private bool m_bLoaded;

        public SMEWzBackupSGs()
        {
            InitializeComponent();
            // Navigation casts Tag to SMWzPageMetadata, so it has to remain there.
            this.Tag = new SMWzPageMetadata(this);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.labelSGs = new Label();
            this.labelSGs.Location = new Point(16, 16);
            this.labelSGs.Name = "labelSGs";
            this.labelSGs.Size = new Size(420, 24);
            this.labelSGs.Text = "Select the storage groups or databases to back up:";
            this.treeBackup = new SMEBkUpTree();
            this.treeBackup.Location = new Point(16, 48);
            this.treeBackup.Name = "treeBackup";
            this.treeBackup.Size = new Size(420, 160);
            this.listSME = new SMList();
            this.listSME.Location = new Point(16, 216);
            this.listSME.Name = "listSME";
            this.listSME.Size = new Size(420, 80);
            this.Controls.Add(this.labelSGs);
            this.Controls.Add(this.treeBackup);
            this.Controls.Add(this.listSME);
            this.BackColor = SystemColors.ControlLightLight;
            this.Name = "SMEWzBackupSGs";
            this.Size = new Size(480, 360);
            this.ResumeLayout(false);
        }

        public SMWizBase WzBase
        {
            get { return m_smWz; }
            set { m_smWz = value; }
        }

        /// <summary>
        /// Sets m_Wizard to null for a wizard of another type, so NextPage would then throw.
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
            get { return StringTable.GetString("SMEUISNAPIN_STORAGEGROUPS_3173"); }
        }

        public string NavigationID
        {
            get { return StringTable.GetString("SMEUISNAPIN_STORAGEGROUPS_3173"); }
        }

        public bool ShowBack { get { return true; } }
        public bool ShowNext { get { return true; } }
        public bool ShowCancel { get { return true; } }
        public bool ShowHelp { get { return false; } }
        public bool ShowFinish { get { return false; } }

        /// <summary>
        /// Builds the tree only on the first activation, so returning to this page keeps the
        /// current tree. The flag is set before the call, which means InitializeCtrl runs at most
        /// once per page instance.
        /// </summary>
        public void OnActivatePage()
        {
            if (!m_bLoaded)
            {
                m_bLoaded = true;
                treeBackup.InitializeCtrl();
            }
        }

        /// <summary>
        /// A null from NextPage, which happens when Backup_handler returns false, keeps this page
        /// visible. Exceptions, including any thrown by Backup_handler, appear as an error message.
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
            // Backup_handler is called on every Next press. For example, true leads to
            // ctlBkOptions, and false gives null, so the wizard does not move.
            return m_Wizard.Backup_handler() ? m_Wizard.ctlBkOptions : null;
        }

        /// <summary>
        /// Goes back without calling Backup_handler.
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
