namespace SMEUISnapin
{
    partial class SMEWzConfigImpExpCtrlFile
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textFilePath;
        private System.Windows.Forms.Button buttonBrwCtrlFile;
        private System.Windows.Forms.CheckBox checkUseControlFile;
        private System.Windows.Forms.Button buttonAdv;
        private System.Windows.Forms.RadioButton radioImport;
        private System.Windows.Forms.RadioButton radioExport;
        private System.Windows.Forms.CheckBox checkReviewConfig;
        private System.Windows.Forms.Label labelCurrentServer;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMEWzConfigImpExpCtrlFile));
            this.label1 = new System.Windows.Forms.Label();
            this.textFilePath = new System.Windows.Forms.TextBox();
            this.buttonBrwCtrlFile = new System.Windows.Forms.Button();
            this.checkUseControlFile = new System.Windows.Forms.CheckBox();
            this.buttonAdv = new System.Windows.Forms.Button();
            this.radioImport = new System.Windows.Forms.RadioButton();
            this.radioExport = new System.Windows.Forms.RadioButton();
            this.checkReviewConfig = new System.Windows.Forms.CheckBox();
            this.labelCurrentServer = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // textFilePath
            // 
            resources.ApplyResources(this.textFilePath, "textFilePath");
            this.textFilePath.Name = "textFilePath";
            // 
            // buttonBrwCtrlFile
            // 
            resources.ApplyResources(this.buttonBrwCtrlFile, "buttonBrwCtrlFile");
            this.buttonBrwCtrlFile.Name = "buttonBrwCtrlFile";
            this.buttonBrwCtrlFile.UseVisualStyleBackColor = true;
            this.buttonBrwCtrlFile.Click += new System.EventHandler(this.buttonBrwCtrlFile_Click);
            // 
            // checkUseControlFile
            // 
            resources.ApplyResources(this.checkUseControlFile, "checkUseControlFile");
            this.checkUseControlFile.Name = "checkUseControlFile";
            this.checkUseControlFile.UseVisualStyleBackColor = true;
            this.checkUseControlFile.CheckedChanged += new System.EventHandler(this.checkUseControlFile_CheckedChanged);
            // 
            // buttonAdv
            // 
            resources.ApplyResources(this.buttonAdv, "buttonAdv");
            this.buttonAdv.Name = "buttonAdv";
            this.buttonAdv.UseVisualStyleBackColor = true;
            this.buttonAdv.Click += new System.EventHandler(this.buttonAdv_Click);
            // 
            // radioImport
            // 
            resources.ApplyResources(this.radioImport, "radioImport");
            this.radioImport.Name = "radioImport";
            this.radioImport.TabStop = true;
            this.radioImport.UseVisualStyleBackColor = true;
            // 
            // radioExport
            // 
            resources.ApplyResources(this.radioExport, "radioExport");
            this.radioExport.Name = "radioExport";
            this.radioExport.TabStop = true;
            this.radioExport.UseVisualStyleBackColor = true;
            this.radioExport.CheckedChanged += new System.EventHandler(this.radioExport_CheckedChanged);
            // 
            // checkReviewConfig
            // 
            resources.ApplyResources(this.checkReviewConfig, "checkReviewConfig");
            this.checkReviewConfig.Name = "checkReviewConfig";
            this.checkReviewConfig.UseVisualStyleBackColor = true;
            // 
            // labelCurrentServer
            // 
            resources.ApplyResources(this.labelCurrentServer, "labelCurrentServer");
            this.labelCurrentServer.Name = "labelCurrentServer";
            // 
            // SMEWzConfigImpExpCtrlFile
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.labelCurrentServer);
            this.Controls.Add(this.checkReviewConfig);
            this.Controls.Add(this.radioExport);
            this.Controls.Add(this.radioImport);
            this.Controls.Add(this.buttonAdv);
            this.Controls.Add(this.checkUseControlFile);
            this.Controls.Add(this.buttonBrwCtrlFile);
            this.Controls.Add(this.textFilePath);
            this.Controls.Add(this.label1);
            this.Name = "SMEWzConfigImpExpCtrlFile";
            this.Load += new System.EventHandler(this.SMEWzConfigImpExpCtrlFile_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
