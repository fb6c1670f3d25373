/*
 * Lays out the test restore options: a backup box and check boxes for running verification,
 * verifying on the SnapMirror destination and including current logs. No handlers are attached and
 * m_rstDlg is only stored, so the choices are reached only through the public fields.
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
    /// Options of a test restore: verification and current logs.
    /// </summary>
    public class SMETestRstOptions : Form
    {
        public Label labelBackup;
        public TextBox textBackup;
        public CheckBox checkRunVer;
        public CheckBox checkVerMir;
        public CheckBox CheckCurrentLogs;
        public Button buttonOK;
        public Button buttonCancel;
        public SMERstDlg m_rstDlg;

        public SMETestRstOptions(SMERstDlg rstDlg)
        {
            m_rstDlg = rstDlg;
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.labelBackup = new Label();
            this.labelBackup.Location = new Point(16, 16);
            this.labelBackup.Name = "labelBackup";
            this.labelBackup.Size = new Size(420, 24);
            this.labelBackup.Text = "Backup:";
            this.textBackup = new TextBox();
            this.textBackup.Location = new Point(16, 48);
            this.textBackup.Name = "textBackup";
            this.textBackup.Size = new Size(300, 24);
            this.checkRunVer = new CheckBox();
            this.checkRunVer.Location = new Point(16, 80);
            this.checkRunVer.Name = "checkRunVer";
            this.checkRunVer.Size = new Size(420, 24);
            this.checkRunVer.Text = "Run the verification";
            this.checkVerMir = new CheckBox();
            this.checkVerMir.Location = new Point(16, 112);
            this.checkVerMir.Name = "checkVerMir";
            this.checkVerMir.Size = new Size(420, 24);
            this.checkVerMir.Text = "Verify on the SnapMirror destination";
            this.CheckCurrentLogs = new CheckBox();
            this.CheckCurrentLogs.Location = new Point(16, 144);
            this.CheckCurrentLogs.Name = "CheckCurrentLogs";
            this.CheckCurrentLogs.Size = new Size(420, 24);
            this.CheckCurrentLogs.Text = "Include the current transaction logs";
            this.Controls.Add(this.labelBackup);
            this.Controls.Add(this.textBackup);
            this.Controls.Add(this.checkRunVer);
            this.Controls.Add(this.checkVerMir);
            this.Controls.Add(this.CheckCurrentLogs);
            this.buttonOK = new Button();
            this.buttonOK.Text = "OK";
            this.buttonOK.Location = new Point(232, 184);
            this.buttonOK.Size = new Size(90, 24);
            this.buttonOK.DialogResult = DialogResult.OK;
            this.buttonCancel = new Button();
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Location = new Point(332, 184);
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
            this.ClientSize = new Size(440, 224);
            this.Name = "SMETestRstOptions";
            this.Text = "Test Restore Options";
            this.ResumeLayout(false);
        }
    }
}
