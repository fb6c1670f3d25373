/*
 * A settings tab that chooses between automatic drive-letter assignment and mounting the copies
 * under a chosen directory. The constructor builds the controls first and then wires the handlers.
 * After that, the path box and Browse button follow the automatic radio button, and every change
 * is reported through OnModified.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SMEStrings;
using SMEUICommon;

namespace SMEUISnapin
{
    /// <summary>
    /// Verification settings tab: how the verification server reaches the backup copies.
    /// </summary>
    public class SMEAccessLUN : SMEVerSettingsTab
    {
        public RadioButton radioAuto;
        public RadioButton radioMount;
        public TextBox textPath;
        public Button buttonBrowse;
        public string m_strOldMountPt;

        public SMEAccessLUN()
        {
            InitializeComponent();
            // Only radioAuto is hooked. Both radio buttons share a container, so checking either
            // one also flips radioAuto and raises its CheckedChanged.
            radioAuto.CheckedChanged += new EventHandler(radio_CheckedChanged);
            textPath.TextChanged += new EventHandler(OnModified);
            buttonBrowse.Click += new EventHandler(buttonBrowse_Click);
        }

        private void radio_CheckedChanged(object sender, EventArgs e)
        {
            textPath.Enabled = !radioAuto.Checked;
            buttonBrowse.Enabled = !radioAuto.Checked;
            OnModified(sender, e);
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog dlg = new FolderBrowserDialog();
            dlg.SelectedPath = textPath.Text;
            // On Cancel the path is left as it was. On OK a changed path raises TextChanged, which
            // calls OnModified.
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                textPath.Text = dlg.SelectedPath;
            }
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.radioAuto = new RadioButton();
            this.radioAuto.Location = new Point(16, 16);
            this.radioAuto.Name = "radioAuto";
            this.radioAuto.Size = new Size(420, 24);
            this.radioAuto.Text = "Use a free drive letter when one is available";
            this.radioMount = new RadioButton();
            this.radioMount.Location = new Point(16, 48);
            this.radioMount.Name = "radioMount";
            this.radioMount.Size = new Size(420, 24);
            this.radioMount.Text = "Mount the copies under this directory:";
            this.textPath = new TextBox();
            this.textPath.Location = new Point(16, 80);
            this.textPath.Name = "textPath";
            this.textPath.Size = new Size(300, 24);
            this.buttonBrowse = new Button();
            this.buttonBrowse.Location = new Point(16, 112);
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.Size = new Size(120, 24);
            this.buttonBrowse.Text = "Browse...";
            this.Controls.Add(this.radioAuto);
            this.Controls.Add(this.radioMount);
            this.Controls.Add(this.textPath);
            this.Controls.Add(this.buttonBrowse);
            this.BackColor = SystemColors.ControlLightLight;
            this.Name = "SMEAccessLUN";
            this.Size = new Size(460, 300);
            this.ResumeLayout(false);
        }
    }
}
