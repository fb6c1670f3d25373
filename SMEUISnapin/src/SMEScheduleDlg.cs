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
    /// The account a scheduled job runs as.
    /// </summary>
    public class SMEScheduleDlg : Form
    {
        public Label labelRunAs;
        public TextBox txtRunAs;
        public Label labelPassword;
        public TextBox txtPassword;
        public Label labelJobName;
        public TextBox textJobName;
        public Button buttonOK;
        public Button buttonCancel;
        public SMEAgent m_Agent;
        /// <summary>
        /// Set when the jobs come from an imported control file; the job name is not asked then.
        /// </summary>
        public bool m_bImportJob;

        public SMEScheduleDlg(SMEAgent agent)
        {
            m_Agent = agent;
            InitializeComponent();
            txtPassword.UseSystemPasswordChar = true;
            txtRunAs.Text = Environment.UserDomainName + "\\" + Environment.UserName;
            Load += new EventHandler(delegate(object s, EventArgs e) { textJobName.Enabled = !m_bImportJob; });
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.labelRunAs = new Label();
            this.labelRunAs.Location = new Point(16, 16);
            this.labelRunAs.Name = "labelRunAs";
            this.labelRunAs.Size = new Size(420, 24);
            this.labelRunAs.Text = "Run as (domain\\user):";
            this.txtRunAs = new TextBox();
            this.txtRunAs.Location = new Point(16, 48);
            this.txtRunAs.Name = "txtRunAs";
            this.txtRunAs.Size = new Size(300, 24);
            this.labelPassword = new Label();
            this.labelPassword.Location = new Point(16, 80);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Size = new Size(420, 24);
            this.labelPassword.Text = "Password:";
            this.txtPassword = new TextBox();
            this.txtPassword.Location = new Point(16, 112);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Size = new Size(300, 24);
            this.labelJobName = new Label();
            this.labelJobName.Location = new Point(16, 144);
            this.labelJobName.Name = "labelJobName";
            this.labelJobName.Size = new Size(420, 24);
            this.labelJobName.Text = "Job name:";
            this.textJobName = new TextBox();
            this.textJobName.Location = new Point(16, 176);
            this.textJobName.Name = "textJobName";
            this.textJobName.Size = new Size(300, 24);
            this.Controls.Add(this.labelRunAs);
            this.Controls.Add(this.txtRunAs);
            this.Controls.Add(this.labelPassword);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.labelJobName);
            this.Controls.Add(this.textJobName);
            this.buttonOK = new Button();
            this.buttonOK.Text = "OK";
            this.buttonOK.Location = new Point(232, 216);
            this.buttonOK.Size = new Size(90, 24);
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            this.buttonCancel = new Button();
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Location = new Point(332, 216);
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
            this.ClientSize = new Size(440, 256);
            this.Name = "SMEScheduleDlg";
            this.Text = "Schedule";
            this.ResumeLayout(false);
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Whitespace-only text counts as empty. The password is not checked and may be left
            // blank.
            if (txtRunAs.Text.Trim().Length == 0 || (!m_bImportJob && textJobName.Text.Trim().Length == 0))
            {
                MessageBox.Show(StringTable.GetString("SMEUISNAPIN_FAILEDTOGETCUR_306"), StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            // Setting DialogResult here is what closes the modal form, because buttonOK has no
            // DialogResult of its own.
            DialogResult = DialogResult.OK;
        }
    }
}
