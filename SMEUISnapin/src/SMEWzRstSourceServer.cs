/*
 * First page of the restore wizard: three radio buttons choose where the backups come from, and
 * that choice decides which page of the SMERestoreWz comes next. Initialize links the page to its
 * wizard and agent, and OnActivatePage makes sure one option is selected. ActionNext hides this
 * page and hands the chosen page to the wizard base, while ActionBack returns to the previous page
 * recorded in the metadata kept in Tag.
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
    /// Restore wizard: where the backups to restore come from.
    /// </summary>
    public class SMEWzRstSourceServer : UserControl, ISMWizardPage
    {
        protected SMWizBase m_smWz;
        public SMERestoreWz m_Wizard;
        public SMEAgent m_Agent;

        public RadioButton radioSameServer;
        public RadioButton radioDifferentServer;
        public RadioButton radioRestoreArchive;

        public SMEWzRstSourceServer()
        {
            InitializeComponent();
            // The metadata object in Tag is where ActionNext and ActionBack later find the current
            // panel and the previous page, so it must be set before either of them runs.
            this.Tag = new SMWzPageMetadata(this);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.radioSameServer = new RadioButton();
            this.radioSameServer.Location = new Point(16, 16);
            this.radioSameServer.Name = "radioSameServer";
            this.radioSameServer.Size = new Size(420, 24);
            this.radioSameServer.Text = "Restore backups of this server";
            this.radioDifferentServer = new RadioButton();
            this.radioDifferentServer.Location = new Point(16, 48);
            this.radioDifferentServer.Name = "radioDifferentServer";
            this.radioDifferentServer.Size = new Size(420, 24);
            this.radioDifferentServer.Text = "Restore backups created on a different server";
            this.radioRestoreArchive = new RadioButton();
            this.radioRestoreArchive.Location = new Point(16, 80);
            this.radioRestoreArchive.Name = "radioRestoreArchive";
            this.radioRestoreArchive.Size = new Size(420, 24);
            this.radioRestoreArchive.Text = "Restore archived backups";
            this.Controls.Add(this.radioSameServer);
            this.Controls.Add(this.radioDifferentServer);
            this.Controls.Add(this.radioRestoreArchive);
            this.BackColor = SystemColors.ControlLightLight;
            this.Name = "SMEWzRstSourceServer";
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
            // The as cast leaves m_Wizard and m_Agent null when the base is not a restore wizard,
            // but m_smWz is still kept for navigation.
            m_Wizard = smWz as SMERestoreWz;
            if (m_Wizard != null)
            {
                m_Agent = m_Wizard.m_Agent;
            }
        }

        public string PageTitle
        {
            get { return StringTable.GetString("SMEUISNAPIN_STR_RT_NAV1_3062"); }
        }

        public string NavigationID
        {
            get { return StringTable.GetString("SMEUISNAPIN_STR_RT_NAV1_3062"); }
        }

        public bool ShowBack { get { return true; } }
        public bool ShowNext { get { return true; } }
        public bool ShowCancel { get { return true; } }
        public bool ShowHelp { get { return false; } }
        public bool ShowFinish { get { return false; } }

        public void OnActivatePage()
        {
            // When the page is shown with no source chosen, the same-server option becomes the
            // default; a choice made on an earlier visit is left as it was.
            if (!radioDifferentServer.Checked && !radioRestoreArchive.Checked)
            {
                radioSameServer.Checked = true;
            }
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
            // Different server leads to ctlRstSnapInfo and archive leads to ctlRstArchive; any
            // other state, including the same-server option, leads to ctlRstBackup. The cast to
            // Control gives the nested conditional one common type.
            return radioDifferentServer.Checked ? m_Wizard.ctlRstSnapInfo : (radioRestoreArchive.Checked ? (Control)m_Wizard.ctlRstArchive : m_Wizard.ctlRstBackup);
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
