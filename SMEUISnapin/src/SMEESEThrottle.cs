/*
 * Verification settings tab with a throttle checkbox and a pause length in milliseconds. A change
 * to either control calls the base tab's OnModified.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SMEStrings;
using SMEUICommon;

namespace SMEUISnapin
{
    /// <summary>
    /// Verification settings tab: throttling of the database checksum verification.
    /// </summary>
    public class SMEESEThrottle : SMEVerSettingsTab
    {
        public CheckBox checkThrottle;
        public Label labelESE;
        public NumericUpDown nESE;

        public SMEESEThrottle()
        {
            InitializeComponent();
            // Raises the bound from the NumericUpDown default of 100 to 60000 ms.
            nESE.Maximum = 60000;
            checkThrottle.CheckedChanged += new EventHandler(OnModified);
            nESE.ValueChanged += new EventHandler(OnModified);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.checkThrottle = new CheckBox();
            this.checkThrottle.Location = new Point(16, 16);
            this.checkThrottle.Name = "checkThrottle";
            this.checkThrottle.Size = new Size(420, 24);
            this.checkThrottle.Text = "Throttle the verification";
            this.labelESE = new Label();
            this.labelESE.Location = new Point(16, 48);
            this.labelESE.Name = "labelESE";
            this.labelESE.Size = new Size(420, 24);
            this.labelESE.Text = "Pause (milliseconds) after every 100 I/Os:";
            this.nESE = new NumericUpDown();
            this.nESE.Location = new Point(16, 80);
            this.nESE.Name = "nESE";
            this.nESE.Size = new Size(80, 24);
            this.Controls.Add(this.checkThrottle);
            this.Controls.Add(this.labelESE);
            this.Controls.Add(this.nESE);
            this.BackColor = SystemColors.ControlLightLight;
            this.Name = "SMEESEThrottle";
            this.Size = new Size(460, 300);
            this.ResumeLayout(false);
        }
    }
}
