/*
 * Shows the wizard page that decides whether a command runs after the operation. It also collects
 * that command's host, path and arguments. The Command button's handler opens SMERunCommandDlg
 * with the shared agent and copies the entered values into the three public strings, which the
 * rest of the wizard can read. ActionNext checks the page with ValidatePage before moving to the
 * end page. Yes therefore needs a path captured from the dialog. Initialize links the page to the
 * SMEBackupWz, and navigation uses the SMWzPageMetadata in Tag.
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
    /// Backup wizard: a command run after the backup.
    /// </summary>
    public class SMEWzBackupRunCommand : UserControl, ISMWizardPage
    {
        protected SMWizBase m_smWz;
        public SMEBackupWz m_Wizard;
        public SMEAgent m_Agent;

        public Label labelRunCmd;
        public RadioButton radioYes;
        public RadioButton radioNo;
        public Button buttonCommand;
        /// <summary>
        /// Host, path and arguments start empty and change only when the dialog returns OK, so they
        /// keep their last accepted values.
        /// </summary>
        public string strRunCmdHost = string.Empty;
        public string strRunCmdPath = string.Empty;
        public string strRunCmdArgs = string.Empty;

        /// <summary>
        /// Passes m_Agent, so Initialize has to run first. On OK it copies the three fields and
        /// checks Yes to match. On any other result the strings and the radio buttons stay as they
        /// were.
        /// </summary>
        private void buttonCommand_Click(object sender, EventArgs e)
        {
            SMERunCommandDlg dlg = new SMERunCommandDlg(m_Agent);
            // Clears the dialog's m_bShowMsg flag before the dialog is shown.
            dlg.m_bShowMsg = false;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                strRunCmdHost = dlg.textMachine.Text;
                strRunCmdPath = dlg.textPath.Text;
                strRunCmdArgs = dlg.richTextArguments.Text;
                radioYes.Checked = true;
            }
        }

        public SMEWzBackupRunCommand()
        {
            InitializeComponent();
            // The Action methods cast Tag to SMWzPageMetadata, so it must stay in Tag.
            this.Tag = new SMWzPageMetadata(this);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.labelRunCmd = new Label();
            this.labelRunCmd.Location = new Point(16, 16);
            this.labelRunCmd.Name = "labelRunCmd";
            this.labelRunCmd.Size = new Size(420, 24);
            this.labelRunCmd.Text = "Run a command after the operation?";
            this.radioYes = new RadioButton();
            this.radioYes.Location = new Point(16, 48);
            this.radioYes.Name = "radioYes";
            this.radioYes.Size = new Size(420, 24);
            this.radioYes.Text = "Yes, run a command";
            this.radioNo = new RadioButton();
            this.radioNo.Location = new Point(16, 80);
            this.radioNo.Name = "radioNo";
            this.radioNo.Size = new Size(420, 24);
            this.radioNo.Text = "No";
            this.buttonCommand = new Button();
            this.buttonCommand.Location = new Point(16, 112);
            this.buttonCommand.Name = "buttonCommand";
            this.buttonCommand.Size = new Size(120, 24);
            this.buttonCommand.Text = "Command...";
            this.Controls.Add(this.labelRunCmd);
            this.Controls.Add(this.radioYes);
            this.Controls.Add(this.radioNo);
            this.Controls.Add(this.buttonCommand);
            this.BackColor = SystemColors.ControlLightLight;
            this.Name = "SMEWzBackupRunCommand";
            this.Size = new Size(480, 360);
            this.ResumeLayout(false);
        }

        public SMWizBase WzBase
        {
            get { return m_smWz; }
            set { m_smWz = value; }
        }

        /// <summary>
        /// Sets m_Agent only for an SMEBackupWz, the agent that the command dialog later receives.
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
            get { return StringTable.GetString("SMEUISNAPIN_RUNCOMMAND_197"); }
        }

        public string NavigationID
        {
            get { return StringTable.GetString("SMEUISNAPIN_RUNCOMMAND_197"); }
        }

        public bool ShowBack { get { return true; } }
        public bool ShowNext { get { return true; } }
        public bool ShowCancel { get { return true; } }
        public bool ShowHelp { get { return false; } }
        public bool ShowFinish { get { return false; } }

        /// <summary>
        /// Defaults to No when neither option is checked, so a fresh page passes validation without
        /// a command.
        /// </summary>
        public void OnActivatePage()
        {
            if (!radioYes.Checked && !radioNo.Checked)
            {
                radioNo.Checked = true;
            }
        }

        /// <summary>
        /// ValidatePage runs first, so an invalid page never hides itself. When validation fails,
        /// the user has already seen the reason and the page stays.
        /// </summary>
        public void ActionNext()
        {
            try
            {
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
                MessageBox.Show(StringTable.GetString("SMEUISNAPIN_ANERROROCCURRED_1903") + ex.Message,
                    StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The page that follows this one.
        /// </summary>
        private Control NextPage()
        {
            // The end page, whether or not a command is set.
            return m_Wizard.ctlBkEnd;
        }

        /// <summary>
        /// Checks the page before the wizard moves on; shows the reason when it refuses.
        /// </summary>
        public bool ValidatePage()
        {
            if (radioYes.Checked && string.IsNullOrEmpty(strRunCmdPath))
            {
                MessageBox.Show(StringTable.GetString("SMEUISNAPIN_PLEASEENTERAQU_319"), StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns to the previous page without validating, so an incomplete command does not block
        /// going back.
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
