/*
 * A Yes/No warning with a "do not show again" box. The caller reads checkAgain after the dialog
 * closes. Yes closes the form through its click handler with DialogResult.Yes. No and Esc close it
 * with DialogResult.No.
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
    /// A warning with a "do not warn again" box; Yes goes on, No stops.
    /// </summary>
    public class SMEMsgDlg : Form
    {
        public Label label1;
        public CheckBox checkAgain;
        public Button buttonOK;
        public Button buttonCancel;

        public SMEMsgDlg()
        {
            InitializeComponent();
            // Overrides the Cancel result set in InitializeComponent, so both the No button and
            // Esc return No.
            buttonCancel.DialogResult = DialogResult.No;
            label1.AutoSize = false;
            label1.Size = new Size(408, 24);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.label1 = new Label();
            this.label1.Location = new Point(16, 16);
            this.label1.Name = "label1";
            this.label1.Size = new Size(420, 24);
            this.label1.Text = "";
            this.checkAgain = new CheckBox();
            this.checkAgain.Location = new Point(16, 48);
            this.checkAgain.Name = "checkAgain";
            this.checkAgain.Size = new Size(420, 24);
            this.checkAgain.Text = "Do not show this warning again";
            this.Controls.Add(this.label1);
            this.Controls.Add(this.checkAgain);
            this.buttonOK = new Button();
            this.buttonOK.Text = "Yes";
            this.buttonOK.Location = new Point(232, 88);
            this.buttonOK.Size = new Size(90, 24);
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            this.buttonCancel = new Button();
            this.buttonCancel.Text = "No";
            this.buttonCancel.Location = new Point(332, 88);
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
            this.ClientSize = new Size(440, 128);
            this.Name = "SMEMsgDlg";
            this.Text = "SnapManager";
            this.ResumeLayout(false);
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Setting DialogResult closes a modal form.
            DialogResult = DialogResult.Yes;
        }
    }
}
