/*
 * A fixed-size dialog with one text box for a server name. OK and Cancel are its AcceptButton and
 * CancelButton, so Enter and Esc close it too. The dialog checks no input; the caller reads
 * textServer.Text after ShowDialog.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SMBCUILib
{
    /// <summary>
    /// Asks for the name of a business continuance server to register. OK closes with
    /// DialogResult.OK; a subclass may set DialogResult back to None to keep it open.
    /// </summary>
    public class SMManageBCSites : Form
    {
        private IContainer components = null;
        public Label labelServer;
        public TextBox textServer;
        public Button buttonOK;
        public Button buttonCancel;

        public SMManageBCSites()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.labelServer = new Label();
            this.textServer = new TextBox();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();
            // 
            // labelServer
            // 
            this.labelServer.AutoSize = true;
            this.labelServer.Location = new Point(12, 18);
            this.labelServer.Name = "labelServer";
            this.labelServer.Size = new Size(150, 13);
            this.labelServer.TabIndex = 0;
            this.labelServer.Text = "Business continuance server:";
            // 
            // textServer
            // 
            this.textServer.Location = new Point(12, 38);
            this.textServer.Name = "textServer";
            this.textServer.Size = new Size(330, 20);
            this.textServer.TabIndex = 1;
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = DialogResult.OK;
            this.buttonOK.Location = new Point(186, 74);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new Size(75, 23);
            this.buttonOK.TabIndex = 2;
            this.buttonOK.Text = "&OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(267, 74);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(75, 23);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "&Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // SMManageBCSites
            // 
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(354, 109);
            this.Controls.Add(this.labelServer);
            this.Controls.Add(this.textServer);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SMManageBCSites";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Manage Business Continuance Sites";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
