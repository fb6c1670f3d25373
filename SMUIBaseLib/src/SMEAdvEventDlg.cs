/*
 * Lays out a fixed-size options dialog whose controls are public fields, so the caller can preset
 * and read them directly; OK and Cancel close it with the matching DialogResult.
 */
using System;
using System.Windows.Forms;


namespace SMEUIBaseLib
{
    /// <summary>
    /// Advanced notification options: summary or verbose message, notify on failure only, attach
    /// the report. The caller reads the controls after OK.
    /// </summary>
    public class SMEAdvEventDlg : System.Windows.Forms.Form
    {
        public System.Windows.Forms.GroupBox groupMessage;
        public System.Windows.Forms.RadioButton radioSummary;
        public System.Windows.Forms.RadioButton radioVerbose;
        public System.Windows.Forms.CheckBox checkOnlyFailNot;
        public System.Windows.Forms.CheckBox checkAttachment;
        public System.Windows.Forms.Button buttonOK;
        public System.Windows.Forms.Button buttonCancel;

        public SMEAdvEventDlg()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Neither radio button is checked here, so the caller has to set the first choice.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupMessage = new System.Windows.Forms.GroupBox();
            this.radioSummary = new System.Windows.Forms.RadioButton();
            this.radioVerbose = new System.Windows.Forms.RadioButton();
            this.checkOnlyFailNot = new System.Windows.Forms.CheckBox();
            this.checkAttachment = new System.Windows.Forms.CheckBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.groupMessage.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupMessage
            // 
            this.groupMessage.Controls.Add(this.radioSummary);
            this.groupMessage.Controls.Add(this.radioVerbose);
            this.groupMessage.Location = new System.Drawing.Point(12, 12);
            this.groupMessage.Name = "groupMessage";
            this.groupMessage.Size = new System.Drawing.Size(300, 72);
            this.groupMessage.TabStop = false;
            this.groupMessage.Text = "Message";
            // 
            // radioSummary
            // 
            this.radioSummary.Location = new System.Drawing.Point(12, 20);
            this.radioSummary.Name = "radioSummary";
            this.radioSummary.Size = new System.Drawing.Size(270, 20);
            this.radioSummary.Text = "Summary";
            // 
            // radioVerbose
            // 
            this.radioVerbose.Location = new System.Drawing.Point(12, 44);
            this.radioVerbose.Name = "radioVerbose";
            this.radioVerbose.Size = new System.Drawing.Size(270, 20);
            this.radioVerbose.Text = "Verbose";
            // 
            // checkOnlyFailNot
            // 
            this.checkOnlyFailNot.Location = new System.Drawing.Point(24, 92);
            this.checkOnlyFailNot.Name = "checkOnlyFailNot";
            this.checkOnlyFailNot.Size = new System.Drawing.Size(288, 20);
            this.checkOnlyFailNot.Text = "Send notification on failure only";
            // 
            // checkAttachment
            // 
            this.checkAttachment.Location = new System.Drawing.Point(24, 116);
            this.checkAttachment.Name = "checkAttachment";
            this.checkAttachment.Size = new System.Drawing.Size(288, 20);
            this.checkAttachment.Text = "Attach the operation report";
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(156, 148);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.Text = "OK";
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(237, 148);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.Text = "Cancel";
            // 
            // SMEAdvEventDlg
            // 
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(324, 183);
            this.Controls.Add(this.groupMessage);
            this.Controls.Add(this.checkOnlyFailNot);
            this.Controls.Add(this.checkAttachment);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SMEAdvEventDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Advanced Options";
            this.groupMessage.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
