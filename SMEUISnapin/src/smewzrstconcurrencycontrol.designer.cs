namespace SMEUISnapin
{
    partial class SMEWzRstConcurrencyControl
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMEWzRstConcurrencyControl));
            this.labelVSvrVal = new System.Windows.Forms.Label();
            this.labelBkRt = new System.Windows.Forms.Label();
            this.groupType = new System.Windows.Forms.GroupBox();
            this.radioWait = new System.Windows.Forms.RadioButton();
            this.radioAbort = new System.Windows.Forms.RadioButton();
            this.radioCancel = new System.Windows.Forms.RadioButton();
            this.labelJobControl = new System.Windows.Forms.Label();
            this.lblRtBackupName = new System.Windows.Forms.Label();
            this.groupType.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelVSvrVal
            // 
            resources.ApplyResources(this.labelVSvrVal, "labelVSvrVal");
            this.labelVSvrVal.Name = "labelVSvrVal";
            // 
            // labelBkRt
            // 
            resources.ApplyResources(this.labelBkRt, "labelBkRt");
            this.labelBkRt.Name = "labelBkRt";
            // 
            // groupType
            // 
            this.groupType.Controls.Add(this.radioWait);
            this.groupType.Controls.Add(this.radioAbort);
            this.groupType.Controls.Add(this.radioCancel);
            resources.ApplyResources(this.groupType, "groupType");
            this.groupType.Name = "groupType";
            this.groupType.TabStop = false;
            // 
            // radioWait
            // 
            resources.ApplyResources(this.radioWait, "radioWait");
            this.radioWait.Name = "radioWait";
            this.radioWait.TabStop = true;
            this.radioWait.UseVisualStyleBackColor = true;
            // 
            // radioAbort
            // 
            resources.ApplyResources(this.radioAbort, "radioAbort");
            this.radioAbort.Name = "radioAbort";
            this.radioAbort.TabStop = true;
            this.radioAbort.UseVisualStyleBackColor = true;
            // 
            // radioCancel
            // 
            resources.ApplyResources(this.radioCancel, "radioCancel");
            this.radioCancel.Name = "radioCancel";
            this.radioCancel.TabStop = true;
            this.radioCancel.UseVisualStyleBackColor = true;
            // 
            // labelJobControl
            // 
            resources.ApplyResources(this.labelJobControl, "labelJobControl");
            this.labelJobControl.Name = "labelJobControl";
            // 
            // lblRtBackupName
            // 
            resources.ApplyResources(this.lblRtBackupName, "lblRtBackupName");
            this.lblRtBackupName.Name = "lblRtBackupName";
            // 
            // SMEWzRstConcurrencyControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.lblRtBackupName);
            this.Controls.Add(this.labelBkRt);
            this.Controls.Add(this.groupType);
            this.Controls.Add(this.labelJobControl);
            this.Controls.Add(this.labelVSvrVal);
            this.Name = "SMEWzRstConcurrencyControl";
            this.groupType.ResumeLayout(false);
            this.groupType.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        public System.Windows.Forms.Label labelVSvrVal;
        public System.Windows.Forms.Label labelBkRt;
        public System.Windows.Forms.GroupBox groupType;
        private System.Windows.Forms.RadioButton radioAbort;
        public System.Windows.Forms.RadioButton radioCancel;
        public System.Windows.Forms.RadioButton radioWait;
        public System.Windows.Forms.Label labelJobControl;
        public System.Windows.Forms.Label lblRtBackupName;
    }
}
