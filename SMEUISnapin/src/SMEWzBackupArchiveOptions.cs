/*
 * Wizard page where the user picks an archive or verify option for a backup and sees the retention
 * length for the chosen remote retention type. The constructor stores page metadata in Tag and
 * wires the radio buttons, whose handlers turn the retention controls on or off. The handlers read
 * m_Wizard, which Initialize sets, so Initialize must run before any radio button changes.
 * Choosing a retention type in the combo looks up the matching duration on m_Provider and formats
 * it with convertRetentionDuration.
 */
using System;
using System.Windows.Forms;
using SMUIBaseLib;

namespace SMEUISnapin
{
    public partial class SMEWzBackupArchiveOptions : UserControl, ISMWizardPage
    {
        protected SMWizBase m_smWz;

        public SMEWzBackupArchiveOptions()
        {
            SMEStrings.StringTable.InitializeCulture(null);
            InitializeComponent();

            // ActionNext, ActionBack and IsNextSet read Tag back as this metadata object to find
            // the current panel and the linked pages.
            SMWzPageMetadata tag = new SMWzPageMetadata(this);
            this.Tag = tag;

            radioArchive.CheckedChanged += new EventHandler(radioArchive_CheckedChanged);
            radioDoNotArchiveVerify.CheckedChanged += new EventHandler(radioDoNotArchiveVerify_CheckedChanged);
            radioVerify.CheckedChanged += new EventHandler(radioVerify_CheckedChanged);
            // Both verify buttons share one handler because it checks both of them together.
            radioArchiveVerify.CheckedChanged += new EventHandler(radioVerify_CheckedChanged);
        }

        private void tableRst_Paint(object sender, PaintEventArgs e)
        {
        }

        /// <summary>
        /// The retention controls follow this button only when the wizard's options page is set to
        /// create a backup.
        /// </summary>
        private void radioArchive_CheckedChanged(object sender, EventArgs e)
        {
            if (m_Wizard.ctlBkOptions.radioCreateBackUp.Checked)
                retentionControls(radioArchive.Checked);
        }

        private void radioVerify_CheckedChanged(object sender, EventArgs e)
        {
            if (m_Wizard.ctlBkOptions.radioVerifyDBLog.Checked)
                retentionControls(radioArchiveVerify.Checked || radioVerify.Checked);
        }

        private void radioDoNotArchiveVerify_CheckedChanged(object sender, EventArgs e)
        {
            retentionControls(!radioDoNotArchiveVerify.Checked);
        }

        /// <summary>
        /// Sets all retention controls to controlState. After that, the dataset or SnapVault state
        /// takes priority over the duration and value labels, as in OnActivatePage. Dataset wins if
        /// both apply.
        /// </summary>
        private void retentionControls(bool controlState)
        {
            comboRemoteMgmtGroup.Enabled = controlState;
            labelRetention.Enabled = controlState;
            labelRetentionDuration.Enabled = controlState;
            labelRetentionType.Enabled = controlState;
            labelRetentionValue.Enabled = controlState;

            if (bDataSetEnabled)
            {
                labelRetentionDuration.Visible = true;
                labelRetentionValue.Visible = true;
                labelRetentionDuration.Enabled = true;
                labelRetentionValue.Enabled = true;
            }
            else if (bSnapVaultEnabledOnAnyDb)
            {
                labelRetentionDuration.Visible = false;
                labelRetentionValue.Visible = false;
                labelRetentionDuration.Enabled = false;
                labelRetentionValue.Enabled = false;
            }
        }

        private void comboRemoteMgmtGroup_SelectedIndexChanged(object sender, EventArgs e)
        {
            // When a dataset is enabled, the shown value is not tied to the combo.
            if (bDataSetEnabled)
                return;

            object selected = comboRemoteMgmtGroup.SelectedItem;
            // Items are matched against the localized strings. An item that matches none leaves
            // the label as it was.
            if (selected.Equals(SMEStrings.StringTable.GetString("SMEUISNAPIN_DAILY_3035")))
                labelRetentionValue.Text = convertRetentionDuration(m_Provider.m_exInfo.ulDailyRetentionDuration);
            else if (selected.Equals(SMEStrings.StringTable.GetString("SMEUISNAPIN_HOURLY_3082")))
                labelRetentionValue.Text = convertRetentionDuration(m_Provider.m_exInfo.ulHourlyRetentionDuration);
            else if (selected.Equals(SMEStrings.StringTable.GetString("SMEUISNAPIN_MONTHLY_3038")))
                labelRetentionValue.Text = convertRetentionDuration(m_Provider.m_exInfo.ulMonthlyRetentionDuration);
            else if (selected.Equals(SMEStrings.StringTable.GetString("SMEUISNAPIN_UNLIMITED_3081")))
                labelRetentionValue.Text = SMEStrings.StringTable.GetString("SMEUISNAPIN_UNLIMITED_3081");
            else if (selected.Equals(SMEStrings.StringTable.GetString("SMEUISNAPIN_WEEKLY_3079")))
                labelRetentionValue.Text = convertRetentionDuration(m_Provider.m_exInfo.ulWeeklyRetentionDuration);
        }

        /// <summary>
        /// Treats the input as seconds and picks the largest unit that fits. For example, 5400
        /// gives 90 minutes, which is 1.5 hours. 1209600 gives 14 days, which is 2 weeks. 172800
        /// gives 2 days, shown in days because it is not over 7.
        /// </summary>
        public string convertRetentionDuration(ulong retentionDuration)
        {
            // The division is done on integers before the conversion to float, so 90 seconds
            // becomes 1 minute.
            float minutes = retentionDuration / 60;
            if (minutes <= 60f)
                return string.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_RETENTIONMINUTE_4016"), minutes);

            float hours = minutes / 60f;
            if (hours <= 24f)
                return string.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_RETENTIONHOURS_4018"), hours);

            float days = hours / 24f;
            if (days > 7f)
                return string.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_RETENTIONWEEKS_4019"), days / 7f);

            return string.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_RETENTIONDAYS_4017"), days);
        }
    }
}
