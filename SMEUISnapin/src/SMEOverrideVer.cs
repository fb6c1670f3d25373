/*
 * A verification settings tab with one checkbox that reports user changes through the base tab's
 * OnModified. Code that sets the checkbox from saved settings raises m_bLoadFlag first, so that
 * update is not reported.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SMEStrings;
using SMEUICommon;

namespace SMEUISnapin
{
    /// <summary>
    /// Verification settings tab: allow restores of backups that were not verified.
    /// </summary>
    public class SMEOverrideVer : SMEVerSettingsTab
    {
        public CheckBox checkOverride;
        /// <summary>
        /// While true, checkbox changes are not passed to OnModified.
        /// </summary>
        public bool m_bLoadFlag;

        public SMEOverrideVer()
        {
            InitializeComponent();
            checkOverride.CheckedChanged += new EventHandler(checkOverride_CheckedChanged);
        }

        private void checkOverride_CheckedChanged(object sender, EventArgs e)
        {
            // Loading the saved value is not a change by the user.
            if (m_bLoadFlag)
            {
                return;
            }
            // Passes the checkbox on as the sender.
            OnModified(sender, e);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.checkOverride = new CheckBox();
            this.checkOverride.Location = new Point(16, 16);
            this.checkOverride.Name = "checkOverride";
            this.checkOverride.Size = new Size(420, 24);
            this.checkOverride.Text = "Allow the restore of backups that were not verified";
            this.Controls.Add(this.checkOverride);
            this.BackColor = SystemColors.ControlLightLight;
            this.Name = "SMEOverrideVer";
            this.Size = new Size(460, 300);
            this.ResumeLayout(false);
        }
    }
}
