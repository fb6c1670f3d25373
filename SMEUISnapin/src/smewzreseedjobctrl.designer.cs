namespace SMEUISnapin
{
    partial class SMEWzReseedJobCtrl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMEWzReseedJobCtrl));
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.radioButtonAbortReseed = new System.Windows.Forms.RadioButton();
            this.radioButtonWaitBackup = new System.Windows.Forms.RadioButton();
            this.radioButtonCancelBackup = new System.Windows.Forms.RadioButton();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.groupBox2.Controls.Add(this.radioButtonAbortReseed);
            this.groupBox2.Controls.Add(this.radioButtonWaitBackup);
            this.groupBox2.Controls.Add(this.radioButtonCancelBackup);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // radioButtonAbortReseed
            // 
            resources.ApplyResources(this.radioButtonAbortReseed, "radioButtonAbortReseed");
            this.radioButtonAbortReseed.Name = "radioButtonAbortRestore";
            this.radioButtonAbortReseed.TabStop = true;
            this.radioButtonAbortReseed.UseVisualStyleBackColor = true;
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
            // SMEWzReseedJobCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.groupBox2);
            this.Name = "SMEWzReseedJobCtrl";
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton radioButtonAbortReseed;
        public System.Windows.Forms.RadioButton radioButtonWaitBackup;
        public System.Windows.Forms.RadioButton radioButtonCancelBackup;
    }
}
