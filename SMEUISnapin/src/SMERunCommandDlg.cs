/*
 * A dialog for the command run after an operation: the computer, the program path and its
 * arguments. The constructor builds the controls, then LoadSettings fills them from the agent's
 * saved run-command data. The computer defaults to the agent's server. OK requires a program path
 * and saves only the computer name. Path and arguments stay in the public boxes for the caller.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GaldaLor.SnapManager.SMEServices;
using SMEStrings;
using SMEUICommon;

namespace SMEUISnapin
{
    /// <summary>
    /// The command run after an operation: the computer, the program and its arguments.
    /// </summary>
    public class SMERunCommandDlg : Form
    {
        public Label labelMachine;
        public TextBox textMachine;
        public Label labelPath;
        public TextBox textPath;
        public Label labelArgs;
        public RichTextBox richTextArguments;
        public Button buttonOK;
        public Button buttonCancel;
        public SMEAgent m_Agent;
        /// <summary>
        /// When set, saving shows a confirmation.
        /// </summary>
        public bool m_bShowMsg = true;

        /// <summary>
        /// Fills the fields only when LoadRunCmdData returns true. A thrown failure is swallowed
        /// and leaves the fields blank.
        /// </summary>
        private void LoadSettings()
        {
            string strCmdSvr;
            string strPath;
            string strArgs;
            try
            {
                if (m_Agent != null && m_Agent.LoadRunCmdData(m_Agent.m_strServer, out strCmdSvr, out strPath, out strArgs))
                {
                    textMachine.Text = strCmdSvr;
                    textPath.Text = strPath;
                    richTextArguments.Text = strArgs;
                }
            }
            catch (Exception)
            {
            }
            // Runs whether or not the load worked, so an empty computer always falls back to the
            // agent's server when there is an agent.
            if (textMachine.Text.Length == 0 && m_Agent != null)
            {
                textMachine.Text = m_Agent.m_strServer;
            }
        }

        public SMERunCommandDlg(SMEAgent agent)
        {
            m_Agent = agent;
            InitializeComponent();
            // Must come after InitializeComponent, since it writes to the text boxes.
            LoadSettings();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.labelMachine = new Label();
            this.labelMachine.Location = new Point(16, 16);
            this.labelMachine.Name = "labelMachine";
            this.labelMachine.Size = new Size(420, 24);
            this.labelMachine.Text = "Run the command on this computer:";
            this.textMachine = new TextBox();
            this.textMachine.Location = new Point(16, 48);
            this.textMachine.Name = "textMachine";
            this.textMachine.Size = new Size(300, 24);
            this.labelPath = new Label();
            this.labelPath.Location = new Point(16, 80);
            this.labelPath.Name = "labelPath";
            this.labelPath.Size = new Size(420, 24);
            this.labelPath.Text = "Program path:";
            this.textPath = new TextBox();
            this.textPath.Location = new Point(16, 112);
            this.textPath.Name = "textPath";
            this.textPath.Size = new Size(300, 24);
            this.labelArgs = new Label();
            this.labelArgs.Location = new Point(16, 144);
            this.labelArgs.Name = "labelArgs";
            this.labelArgs.Size = new Size(420, 24);
            this.labelArgs.Text = "Arguments:";
            this.richTextArguments = new RichTextBox();
            this.richTextArguments.Location = new Point(16, 176);
            this.richTextArguments.Name = "richTextArguments";
            this.richTextArguments.Size = new Size(420, 60);
            this.Controls.Add(this.labelMachine);
            this.Controls.Add(this.textMachine);
            this.Controls.Add(this.labelPath);
            this.Controls.Add(this.textPath);
            this.Controls.Add(this.labelArgs);
            this.Controls.Add(this.richTextArguments);
            this.buttonOK = new Button();
            this.buttonOK.Text = "OK";
            this.buttonOK.Location = new Point(232, 352);
            this.buttonOK.Size = new Size(90, 24);
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            this.buttonCancel = new Button();
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Location = new Point(332, 352);
            this.buttonCancel.Size = new Size(90, 24);
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(440, 392);
            this.Name = "SMERunCommandDlg";
            this.Text = "Run Command";
            this.ResumeLayout(false);
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // A blank or all-space path shows a warning and keeps the dialog open.
            if (textPath.Text.Trim().Length == 0)
            {
                MessageBox.Show(StringTable.GetString("SMEUISNAPIN_PLEASEENTERAQU_319"), StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            if (m_Agent != null)
            {
                // Only the trimmed computer name is saved here, under the agent's server.
                SMConfig.SetCfgSetting(m_Agent.m_strServer, SMEKeyStrings.CLIENT_RUNCMD_COMPUTER_KEY, textMachine.Text.Trim());
            }
            // Setting DialogResult closes the modal dialog with OK.
            DialogResult = DialogResult.OK;
        }
    }
}
