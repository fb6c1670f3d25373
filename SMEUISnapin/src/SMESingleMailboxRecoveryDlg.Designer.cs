namespace SMEUISnapin
{
	partial class SMESingleMailboxRecoveryDlg
	{
		private System.ComponentModel.IContainer components = null;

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMESingleMailboxRecoveryDlg));
			this.txtSGName = new System.Windows.Forms.TextBox();
			this.txtSnapShotName = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.cbxDatabase = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.btnStartSMBR = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnHelp = new System.Windows.Forms.Button();
			this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.cbUseTransationLog = new System.Windows.Forms.CheckBox();
			this.label4 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// txtSGName
			// 
			resources.ApplyResources(this.txtSGName, "txtSGName");
			this.txtSGName.Name = "txtSGName";
			// 
			// txtSnapShotName
			// 
			resources.ApplyResources(this.txtSnapShotName, "txtSnapShotName");
			this.txtSnapShotName.Name = "txtSnapShotName";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// cbxDatabase
			// 
			resources.ApplyResources(this.cbxDatabase, "cbxDatabase");
			this.cbxDatabase.FormattingEnabled = true;
			this.cbxDatabase.Name = "cbxDatabase";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// btnStartSMBR
			// 
			resources.ApplyResources(this.btnStartSMBR, "btnStartSMBR");
			this.btnStartSMBR.Name = "btnStartSMBR";
			this.btnStartSMBR.UseVisualStyleBackColor = true;
			this.btnStartSMBR.Click += new System.EventHandler(this.btnStartSMBR_Click);
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnHelp
			// 
			resources.ApplyResources(this.btnHelp, "btnHelp");
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.UseVisualStyleBackColor = true;
			this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
			// 
			// backgroundWorker1
			// 
			this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
			this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
			// 
			// progressBar1
			// 
			resources.ApplyResources(this.progressBar1, "progressBar1");
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
			// 
			// cbUseTransationLog
			// 
			resources.ApplyResources(this.cbUseTransationLog, "cbUseTransationLog");
			this.cbUseTransationLog.Name = "cbUseTransationLog";
			this.cbUseTransationLog.UseVisualStyleBackColor = true;
			this.cbUseTransationLog.CheckedChanged += new System.EventHandler(this.cbUseTransationLog_CheckedChanged);
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// SMESingleMailboxRecoveryDlg
			// 
			this.AcceptButton = this.btnStartSMBR;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.Controls.Add(this.label4);
			this.Controls.Add(this.cbUseTransationLog);
			this.Controls.Add(this.progressBar1);
			this.Controls.Add(this.btnHelp);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnStartSMBR);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.cbxDatabase);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.txtSnapShotName);
			this.Controls.Add(this.txtSGName);
			this.Name = "SMESingleMailboxRecoveryDlg";
			this.Load += new System.EventHandler(this.SMESingleMailboxRecoveryDlg_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		public System.Windows.Forms.TextBox txtSGName;
		public System.Windows.Forms.TextBox txtSnapShotName;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox cbxDatabase;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Button btnStartSMBR;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnHelp;
		private System.ComponentModel.BackgroundWorker backgroundWorker1;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.CheckBox cbUseTransationLog;
		private System.Windows.Forms.Label label4;
	}
}
