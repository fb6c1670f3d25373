/*
 * The last page of the backup wizard: a label and a Schedule button, with Finish shown and Next
 * hidden. Initialize stores the wizard base and, when it is an SMEBackupWz, that wizard's agent.
 * Back hides this page's panel and returns to the previous page recorded in the SMWzPageMetadata
 * kept in Tag. ActionFinish and ActionCancel return true without checking anything, ActionNext
 * does nothing, and no handler is attached to buttonSchedule here.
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
    /// Backup wizard: summary; Finish runs the backup now, Schedule schedules it.
    /// </summary>
    public class SMEWzBackupEnd : UserControl, ISMWizardPage
    {
        protected SMWizBase m_smWz;
        public SMEBackupWz m_Wizard;
        public SMEAgent m_Agent;

        public Label labelEnd;
        public Button buttonSchedule;

        public SMEWzBackupEnd()
        {
            InitializeComponent();
            // Tag must keep this metadata, because ActionBack casts it back and would throw on
            // anything else.
            this.Tag = new SMWzPageMetadata(this);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.labelEnd = new Label();
            this.labelEnd.Location = new Point(16, 16);
            this.labelEnd.Name = "labelEnd";
            this.labelEnd.Size = new Size(420, 24);
            this.labelEnd.Text = "Click Finish to start the operation now, or Schedule to run it later.";
            this.buttonSchedule = new Button();
            this.buttonSchedule.Location = new Point(16, 48);
            this.buttonSchedule.Name = "buttonSchedule";
            this.buttonSchedule.Size = new Size(120, 24);
            this.buttonSchedule.Text = "Schedule...";
            this.Controls.Add(this.labelEnd);
            this.Controls.Add(this.buttonSchedule);
            this.BackColor = SystemColors.ControlLightLight;
            this.Name = "SMEWzBackupEnd";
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
            // For any other wizard type this is null, and m_Agent then stays null as well.
            m_Wizard = smWz as SMEBackupWz;
            if (m_Wizard != null)
            {
                m_Agent = m_Wizard.m_Agent;
            }
        }

        public string PageTitle
        {
            get { return StringTable.GetString("SMEUISNAPIN_COMPLETE_198"); }
        }

        public string NavigationID
        {
            get { return StringTable.GetString("SMEUISNAPIN_COMPLETE_198"); }
        }

        public bool ShowBack { get { return true; } }
        public bool ShowNext { get { return false; } }
        public bool ShowCancel { get { return true; } }
        public bool ShowHelp { get { return false; } }
        public bool ShowFinish { get { return true; } }

        public void OnActivatePage()
        {
        }

        public void ActionNext()
        {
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

        /// <summary>
        /// Returns true without checking any input.
        /// </summary>
        public bool ActionFinish()
        {
            return true;
        }
    }
}
