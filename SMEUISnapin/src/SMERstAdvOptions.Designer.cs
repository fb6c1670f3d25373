namespace SMEUISnapin
{
	partial class SMERstAdvOptions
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMERstAdvOptions));
			this.checkVerLog = new System.Windows.Forms.CheckBox();
			this.checkExhVer = new System.Windows.Forms.CheckBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.checkBoxArchiveBkupAccess = new System.Windows.Forms.CheckBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.radioButtonAbortRestore = new System.Windows.Forms.RadioButton();
			this.radioButtonWaitBackup = new System.Windows.Forms.RadioButton();
			this.radioButtonCancelBackup = new System.Windows.Forms.RadioButton();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.SuspendLayout();
			// 
			// checkVerLog
			// 
			resources.ApplyResources(this.checkVerLog, "checkVerLog");
			this.checkVerLog.Name = "checkVerLog";
			this.checkVerLog.UseVisualStyleBackColor = true;
			this.checkVerLog.CheckedChanged += new System.EventHandler(this.checkVerLog_CheckedChanged);
			// 
			// checkExhVer
			// 
			resources.ApplyResources(this.checkExhVer, "checkExhVer");
			this.checkExhVer.Name = "checkExhVer";
			this.checkExhVer.UseVisualStyleBackColor = true;
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			// 
			// buttonHelp
			// 
			resources.ApplyResources(this.buttonHelp, "buttonHelp");
			this.buttonHelp.Name = "buttonHelp";
			this.buttonHelp.UseVisualStyleBackColor = true;
			this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
			// 
			// checkBoxArchiveBkupAccess
			// 
			resources.ApplyResources(this.checkBoxArchiveBkupAccess, "checkBoxArchiveBkupAccess");
			this.checkBoxArchiveBkupAccess.Name = "checkBoxArchiveBkupAccess";
			this.checkBoxArchiveBkupAccess.UseVisualStyleBackColor = true;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.checkVerLog);
			this.groupBox1.Controls.Add(this.checkExhVer);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.checkBoxArchiveBkupAccess);
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.radioButtonAbortRestore);
			this.groupBox3.Controls.Add(this.radioButtonWaitBackup);
			this.groupBox3.Controls.Add(this.radioButtonCancelBackup);
			resources.ApplyResources(this.groupBox3, "groupBox3");
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.TabStop = false;
			// 
			// radioButtonAbortRestore
			// 
			resources.ApplyResources(this.radioButtonAbortRestore, "radioButtonAbortRestore");
			this.radioButtonAbortRestore.Name = "radioButtonAbortRestore";
			this.radioButtonAbortRestore.TabStop = true;
			this.radioButtonAbortRestore.UseVisualStyleBackColor = true;
			// 
			// radioButtonWaitBackup
			// 
			resources.ApplyResources(this.radioButtonWaitBackup, "radioButtonWaitBackup");
			this.radioButtonWaitBackup.Name = "radioButtonWaitBackup";
			this.radioButtonWaitBackup.TabStop = true;
			this.radioButtonWaitBackup.UseVisualStyleBackColor = true;
			// 
			// radioButtonCancelBackup
			// 
			resources.ApplyResources(this.radioButtonCancelBackup, "radioButtonCancelBackup");
			this.radioButtonCancelBackup.Name = "radioButtonCancelBackup";
			this.radioButtonCancelBackup.TabStop = true;
			this.radioButtonCancelBackup.UseVisualStyleBackColor = true;
			// 
			// SMERstAdvOptions
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SMERstAdvOptions";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.SMERstAdvOptions_Load);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.ResumeLayout(false);
		}

		public System.Windows.Forms.CheckBox checkVerLog;
		public System.Windows.Forms.CheckBox checkExhVer;
		public System.Windows.Forms.Button buttonOK;
		public System.Windows.Forms.Button buttonCancel;
		public System.Windows.Forms.Button buttonHelp;
		public System.Windows.Forms.CheckBox checkBoxArchiveBkupAccess;
		public System.Windows.Forms.RadioButton radioButtonCancelBackup;
		public System.Windows.Forms.RadioButton radioButtonWaitBackup;
		private System.Windows.Forms.RadioButton radioButtonAbortRestore;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.GroupBox groupBox3;
	}
}
