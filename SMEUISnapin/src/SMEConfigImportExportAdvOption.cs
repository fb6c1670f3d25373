/*
 * Dialog of check boxes where the user picks which groups of configuration settings an import or
 * export covers; the caller reads the public check boxes once the dialog ends. The constructor
 * builds the controls and then replaces every caption with a localized string. Each button carries
 * a DialogResult, so a ShowDialog caller can tell OK from Cancel, and both click handlers only
 * close the form.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace SMEUISnapin
{
    // SME Configuration Import Export Advanced options
    public class SMEConfigImportExportAdvOption : System.Windows.Forms.Form
    {
        private IContainer components;
        private Label label1;
        public CheckBox checkStorageLayout;
        public CheckBox checkNotifySettings;
        public CheckBox checkVerifySettings;
        public CheckBox checkReportFolder;
        public CheckBox checkBackupSettings;
        public CheckBox checkSnapMirrorVol;
        public CheckBox checkScheduleJobs;
        public CheckBox checkMonitor;
        private Button buttonOK;
        private Button buttonCancel;

        public SMEConfigImportExportAdvOption()
        {
            // Culture is set before the lookups below, so every caption is read from the same
            // localized table.
            SMEStrings.StringTable.InitializeCulture(null);
            InitializeComponent();
            // The designer's English texts only exist until this point: each caption is
            // overwritten from the string table, so editing text in InitializeComponent alone
            // changes nothing visible.
            label1.Text = SMEStrings.StringTable.GetString("SMEUISNAPIN_TOSPECIFYTHESE_322");
            checkStorageLayout.Text = SMEStrings.StringTable.GetString("SMEUISNAPIN_STORAGELAYOUT_1945");
            checkNotifySettings.Text = SMEStrings.StringTable.GetString("SMEUISNAPIN_NOTIFICATIONSE_1946");
            checkVerifySettings.Text = SMEStrings.StringTable.GetString("SMEUISNAPIN_VERIFICATIONSE_1947");
            checkReportFolder.Text = SMEStrings.StringTable.GetString("SMEUISNAPIN_REPORTFOLDERSE_1948");
            checkBackupSettings.Text = SMEStrings.StringTable.GetString("SMEUISNAPIN_BACKUPSETTINGS_1949");
            checkSnapMirrorVol.Text = SMEStrings.StringTable.GetString("SMEUISNAPIN_SNAPMIRROREDVO_323");
            checkScheduleJobs.Text = SMEStrings.StringTable.GetString("SMEUISNAPIN_SCHEDULEDJOBS_1950");
            checkMonitor.Text = SMEStrings.StringTable.GetString("SMEUISNAPIN_MONITORSETTINGS_1950");
            // monitoring and reporting settings
            buttonOK.Text = SMEStrings.StringTable.GetString("SMEUISNAPIN_OK_1993");
            buttonCancel.Text = SMEStrings.StringTable.GetString("SMEUISNAPIN_CANCEL_1990");
            this.Text = SMEStrings.StringTable.GetString("SMEUISNAPIN_CONFIGURATIONI_324");
        }
        // clicked on OK button. so close the form.
        private void OK_Click(object sender, EventArgs e)
        {
            // The button's DialogResult.OK becomes the ShowDialog result; a modal form is hidden
            // rather than disposed on Close, so the checked states stay readable afterwards.
            Close();
        }

        // click on cancel to close the form.
        private void Cancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The check boxes sit at x 75 and step 25 pixels down from y 60 to 235, with tab indexes 1
        /// to 7 and then 10 for the monitoring box, which is created last.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.checkStorageLayout = new CheckBox();
            this.checkNotifySettings = new CheckBox();
            this.checkVerifySettings = new CheckBox();
            this.checkReportFolder = new CheckBox();
            this.checkBackupSettings = new CheckBox();
            this.checkSnapMirrorVol = new CheckBox();
            this.checkScheduleJobs = new CheckBox();
            this.checkMonitor = new CheckBox();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(42, 27);
            this.label1.Name = "label1";
            this.label1.Size = new Size(402, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "To specify the settings to be imported or exported, select the following check boxes.";
            // 
            // checkStorageLayout
            // 
            this.checkStorageLayout.AutoSize = true;
            this.checkStorageLayout.Location = new Point(75, 60);
            this.checkStorageLayout.Name = "checkStorageLayout";
            this.checkStorageLayout.Size = new Size(98, 17);
            this.checkStorageLayout.TabIndex = 1;
            this.checkStorageLayout.Text = "&Storage Layout";
            this.checkStorageLayout.UseVisualStyleBackColor = true;
            // 
            // checkNotifySettings
            // 
            this.checkNotifySettings.AutoSize = true;
            this.checkNotifySettings.Location = new Point(75, 85);
            this.checkNotifySettings.Name = "checkNotifySettings";
            this.checkNotifySettings.Size = new Size(118, 17);
            this.checkNotifySettings.TabIndex = 2;
            this.checkNotifySettings.Text = "&Notification settings";
            this.checkNotifySettings.UseVisualStyleBackColor = true;
            // 
            // checkVerifySettings
            // 
            this.checkVerifySettings.AutoSize = true;
            this.checkVerifySettings.Location = new Point(75, 110);
            this.checkVerifySettings.Name = "checkVerifySettings";
            this.checkVerifySettings.Size = new Size(117, 17);
            this.checkVerifySettings.TabIndex = 3;
            this.checkVerifySettings.Text = "&Verification settings";
            this.checkVerifySettings.UseVisualStyleBackColor = true;
            // 
            // checkReportFolder
            // 
            this.checkReportFolder.AutoSize = true;
            this.checkReportFolder.Location = new Point(75, 135);
            this.checkReportFolder.Name = "checkReportFolder";
            this.checkReportFolder.Size = new Size(121, 17);
            this.checkReportFolder.TabIndex = 4;
            this.checkReportFolder.Text = "&Report folder setting";
            this.checkReportFolder.UseVisualStyleBackColor = true;
            // 
            // checkBackupSettings
            // 
            this.checkBackupSettings.AutoSize = true;
            this.checkBackupSettings.Location = new Point(75, 160);
            this.checkBackupSettings.Name = "checkBackupSettings";
            this.checkBackupSettings.Size = new Size(102, 17);
            this.checkBackupSettings.TabIndex = 5;
            this.checkBackupSettings.Text = "&Backup settings";
            this.checkBackupSettings.UseVisualStyleBackColor = true;
            // 
            // checkSnapMirrorVol
            // 
            this.checkSnapMirrorVol.AutoSize = true;
            this.checkSnapMirrorVol.Location = new Point(75, 185);
            this.checkSnapMirrorVol.Name = "checkSnapMirrorVol";
            this.checkSnapMirrorVol.Size = new Size(132, 17);
            this.checkSnapMirrorVol.TabIndex = 6;
            this.checkSnapMirrorVol.Text = "Snap&Mirrored Volumes";
            this.checkSnapMirrorVol.UseVisualStyleBackColor = true;
            // 
            // checkScheduleJobs
            // 
            this.checkScheduleJobs.AutoSize = true;
            this.checkScheduleJobs.Location = new Point(75, 210);
            this.checkScheduleJobs.Name = "checkScheduleJobs";
            this.checkScheduleJobs.Size = new Size(102, 17);
            this.checkScheduleJobs.TabIndex = 7;
            this.checkScheduleJobs.Text = "Scheduled &Jobs";
            this.checkScheduleJobs.UseVisualStyleBackColor = true;
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = DialogResult.OK;
            this.buttonOK.Location = new Point(330, 300);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new Size(65, 25);
            this.buttonOK.TabIndex = 8;
            this.buttonOK.Text = "&OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new EventHandler(this.OK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(405, 300);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(65, 25);
            this.buttonCancel.TabIndex = 9;
            this.buttonCancel.Text = "&Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new EventHandler(this.Cancel_Click);
            // 
            // checkMonitor
            // 
            this.checkMonitor.AutoSize = true;
            this.checkMonitor.Location = new Point(75, 235);
            this.checkMonitor.Name = "checkMonitor";
            this.checkMonitor.Size = new Size(186, 17);
            this.checkMonitor.TabIndex = 10;
            this.checkMonitor.Text = "Monitoring &and Reporting Settings";
            this.checkMonitor.UseVisualStyleBackColor = true;
            // 
            // SMEConfigImportExportAdvOption
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(477, 334);
            this.Controls.Add(this.checkMonitor);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.checkScheduleJobs);
            this.Controls.Add(this.checkSnapMirrorVol);
            this.Controls.Add(this.checkBackupSettings);
            this.Controls.Add(this.checkReportFolder);
            this.Controls.Add(this.checkVerifySettings);
            this.Controls.Add(this.checkNotifySettings);
            this.Controls.Add(this.checkStorageLayout);
            this.Controls.Add(this.label1);
            this.Name = "SMEConfigImportExportAdvOption";
            this.Text = "Configuration Import/Export Advanced Options";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
