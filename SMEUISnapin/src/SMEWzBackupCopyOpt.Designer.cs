namespace SMEUISnapin
{
    partial class SMEWzBackupCopyOpt
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMEWzBackupCopyOpt));
            this.tableRst = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.labelRemoteAdditionalCopyBackup = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.labelWarning = new System.Windows.Forms.Label();
            this.chkboxCopyBkArchive = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.rdbtnDelExcess = new System.Windows.Forms.RadioButton();
            this.chkboxDeleteExpiredBackups = new System.Windows.Forms.CheckBox();
            this.rdbtnDelOlder = new System.Windows.Forms.RadioButton();
            this.comboxDelExcess = new System.Windows.Forms.ComboBox();
            this.comboxDelOlder = new System.Windows.Forms.ComboBox();
            this.btnCopyBackupServers = new System.Windows.Forms.Button();
            this.txboxCopyBackupServers = new System.Windows.Forms.TextBox();
            this.lblCopyBackupServers = new System.Windows.Forms.Label();
            this.chkboxCopyBackup = new System.Windows.Forms.CheckBox();
            this.tableRst.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableRst
            // 
            resources.ApplyResources(this.tableRst, "tableRst");
            this.tableRst.Controls.Add(this.panel1, 0, 0);
            this.tableRst.Controls.Add(this.panel2, 0, 1);
            this.tableRst.Name = "tableRst";
            this.tableRst.Paint += new System.Windows.Forms.PaintEventHandler(this.tableRst_Paint);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.labelRemoteAdditionalCopyBackup);
            this.panel2.Controls.Add(this.label2);
            this.panel2.Controls.Add(this.labelWarning);
            this.panel2.Controls.Add(this.chkboxCopyBkArchive);
            this.panel2.Controls.Add(this.groupBox2);
            this.panel2.Controls.Add(this.btnCopyBackupServers);
            this.panel2.Controls.Add(this.txboxCopyBackupServers);
            this.panel2.Controls.Add(this.lblCopyBackupServers);
            this.panel2.Controls.Add(this.chkboxCopyBackup);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // labelRemoteAdditionalCopyBackup
            // 
            resources.ApplyResources(this.labelRemoteAdditionalCopyBackup, "labelRemoteAdditionalCopyBackup");
            this.labelRemoteAdditionalCopyBackup.Name = "labelRemoteAdditionalCopyBackup";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // labelWarning
            // 
            resources.ApplyResources(this.labelWarning, "labelWarning");
            this.labelWarning.Name = "labelWarning";
            // 
            // chkboxCopyBkArchive
            // 
            resources.ApplyResources(this.chkboxCopyBkArchive, "chkboxCopyBkArchive");
            this.chkboxCopyBkArchive.Name = "chkboxCopyBkArchive";
            this.chkboxCopyBkArchive.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.rdbtnDelExcess);
            this.groupBox2.Controls.Add(this.chkboxDeleteExpiredBackups);
            this.groupBox2.Controls.Add(this.rdbtnDelOlder);
            this.groupBox2.Controls.Add(this.comboxDelExcess);
            this.groupBox2.Controls.Add(this.comboxDelOlder);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // rdbtnDelExcess
            // 
            resources.ApplyResources(this.rdbtnDelExcess, "rdbtnDelExcess");
            this.rdbtnDelExcess.Name = "rdbtnDelExcess";
            this.rdbtnDelExcess.TabStop = true;
            this.rdbtnDelExcess.UseVisualStyleBackColor = true;
            this.rdbtnDelExcess.CheckedChanged += new System.EventHandler(this.rbtnDelExcess_CheckedChanged);
            // 
            // chkboxDeleteExpiredBackups
            // 
            resources.ApplyResources(this.chkboxDeleteExpiredBackups, "chkboxDeleteExpiredBackups");
            this.chkboxDeleteExpiredBackups.Name = "chkboxDeleteExpiredBackups";
            this.chkboxDeleteExpiredBackups.UseVisualStyleBackColor = true;
            this.chkboxDeleteExpiredBackups.CheckedChanged += new System.EventHandler(this.chkboxDeleteExpiredBackups_CheckedChanged);
            // 
            // rdbtnDelOlder
            // 
            resources.ApplyResources(this.rdbtnDelOlder, "rdbtnDelOlder");
            this.rdbtnDelOlder.Name = "rdbtnDelOlder";
            this.rdbtnDelOlder.TabStop = true;
            this.rdbtnDelOlder.UseVisualStyleBackColor = true;
            this.rdbtnDelOlder.CheckedChanged += new System.EventHandler(this.rbtnDelOlder_CheckedChanged);
            // 
            // comboxDelExcess
            // 
            this.comboxDelExcess.FormattingEnabled = true;
            resources.ApplyResources(this.comboxDelExcess, "comboxDelExcess");
            this.comboxDelExcess.Name = "comboxDelExcess";
            // 
            // comboxDelOlder
            // 
            this.comboxDelOlder.FormattingEnabled = true;
            resources.ApplyResources(this.comboxDelOlder, "comboxDelOlder");
            this.comboxDelOlder.Name = "comboxDelOlder";
            // 
            // btnCopyBackupServers
            // 
            resources.ApplyResources(this.btnCopyBackupServers, "btnCopyBackupServers");
            this.btnCopyBackupServers.Name = "btnCopyBackupServers";
            this.btnCopyBackupServers.UseVisualStyleBackColor = true;
            this.btnCopyBackupServers.Click += new System.EventHandler(this.btnCopyBackupServers_Click);
            // 
            // txboxCopyBackupServers
            // 
            resources.ApplyResources(this.txboxCopyBackupServers, "txboxCopyBackupServers");
            this.txboxCopyBackupServers.Name = "txboxCopyBackupServers";
            this.txboxCopyBackupServers.ReadOnly = true;
            this.txboxCopyBackupServers.TabStop = false;
            // 
            // lblCopyBackupServers
            // 
            resources.ApplyResources(this.lblCopyBackupServers, "lblCopyBackupServers");
            this.lblCopyBackupServers.Name = "lblCopyBackupServers";
            // 
            // chkboxCopyBackup
            // 
            resources.ApplyResources(this.chkboxCopyBackup, "chkboxCopyBackup");
            this.chkboxCopyBackup.Name = "chkboxCopyBackup";
            this.chkboxCopyBackup.UseVisualStyleBackColor = true;
            this.chkboxCopyBackup.CheckStateChanged += new System.EventHandler(this.chkboxCopyBackup_CheckedChanged);
            // 
            // SMEWzBackupCopyOpt
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.tableRst);
            this.Name = "SMEWzBackupCopyOpt";
            this.tableRst.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        public System.Windows.Forms.TableLayoutPanel tableRst;
        public System.Windows.Forms.Panel panel1;
        public System.Windows.Forms.Label label1;
        public System.Windows.Forms.Panel panel2;
        public System.Windows.Forms.CheckBox chkboxCopyBackup;
        private System.Windows.Forms.Label lblCopyBackupServers;
        public System.Windows.Forms.TextBox txboxCopyBackupServers;
        public System.Windows.Forms.Button btnCopyBackupServers;
        private System.Windows.Forms.GroupBox groupBox2;
        public System.Windows.Forms.RadioButton rdbtnDelExcess;
        public System.Windows.Forms.CheckBox chkboxDeleteExpiredBackups;
        public System.Windows.Forms.RadioButton rdbtnDelOlder;
        public System.Windows.Forms.ComboBox comboxDelExcess;
        public System.Windows.Forms.ComboBox comboxDelOlder;
        public System.Windows.Forms.CheckBox chkboxCopyBkArchive;
        public System.Windows.Forms.Label labelWarning;
        private System.Windows.Forms.Label labelRemoteAdditionalCopyBackup;
        private System.Windows.Forms.Label label2;
    }
}
