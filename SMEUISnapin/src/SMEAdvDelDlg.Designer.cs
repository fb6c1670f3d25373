namespace SMEUISnapin
{
    partial class SMEAdvDelDlg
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMEAdvDelDlg));
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.radioUtmAll = new System.Windows.Forms.RadioButton();
            this.radioUtmBkups = new System.Windows.Forms.RadioButton();
            this.radioUtmDays = new System.Windows.Forms.RadioButton();
            this.comboUtmBkups = new System.Windows.Forms.ComboBox();
            this.comboUtmDays = new System.Windows.Forms.ComboBox();
            this.checkMultSG = new System.Windows.Forms.CheckBox();
            this.gpboxRetainUtm = new System.Windows.Forms.GroupBox();
            this.groupBox1.SuspendLayout();
            this.gpboxRetainUtm.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click_1);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click_1);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.checkMultSG);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // radioUtmAll
            // 
            resources.ApplyResources(this.radioUtmAll, "radioUtmAll");
            this.radioUtmAll.Name = "radioUtmAll";
            this.radioUtmAll.TabStop = true;
            this.radioUtmAll.UseVisualStyleBackColor = true;
            this.radioUtmAll.CheckedChanged += new System.EventHandler(this.radioUtmAll_CheckedChanged);
            // 
            // radioUtmBkups
            // 
            resources.ApplyResources(this.radioUtmBkups, "radioUtmBkups");
            this.radioUtmBkups.Name = "radioUtmBkups";
            this.radioUtmBkups.TabStop = true;
            this.radioUtmBkups.UseVisualStyleBackColor = true;
            this.radioUtmBkups.CheckedChanged += new System.EventHandler(this.radioUtmBkups_CheckedChanged);
            // 
            // radioUtmDays
            // 
            resources.ApplyResources(this.radioUtmDays, "radioUtmDays");
            this.radioUtmDays.Name = "radioUtmDays";
            this.radioUtmDays.TabStop = true;
            this.radioUtmDays.UseVisualStyleBackColor = true;
            this.radioUtmDays.CheckedChanged += new System.EventHandler(this.radioUtmDays_CheckedChanged);
            // 
            // comboUtmBkups
            // 
            this.comboUtmBkups.FormattingEnabled = true;
            resources.ApplyResources(this.comboUtmBkups, "comboUtmBkups");
            this.comboUtmBkups.Name = "comboUtmBkups";
            // 
            // comboUtmDays
            // 
            this.comboUtmDays.FormattingEnabled = true;
            resources.ApplyResources(this.comboUtmDays, "comboUtmDays");
            this.comboUtmDays.Name = "comboUtmDays";
            // 
            // checkMultSG
            // 
            resources.ApplyResources(this.checkMultSG, "checkMultSG");
            this.checkMultSG.Name = "checkMultSG";
            this.checkMultSG.UseVisualStyleBackColor = true;
            // 
            // gpboxRetainUtm
            // 
            this.gpboxRetainUtm.Controls.Add(this.comboUtmBkups);
            this.gpboxRetainUtm.Controls.Add(this.radioUtmAll);
            this.gpboxRetainUtm.Controls.Add(this.comboUtmDays);
            this.gpboxRetainUtm.Controls.Add(this.radioUtmDays);
            this.gpboxRetainUtm.Controls.Add(this.radioUtmBkups);
            resources.ApplyResources(this.gpboxRetainUtm, "gpboxRetainUtm");
            this.gpboxRetainUtm.Name = "gpboxRetainUtm";
            this.gpboxRetainUtm.TabStop = false;
            // 
            // SMEAdvDelDlg
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.gpboxRetainUtm);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SMEAdvDelDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.SMEAdvDelDlg_Load_1);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.gpboxRetainUtm.ResumeLayout(false);
            this.gpboxRetainUtm.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        public System.Windows.Forms.Button buttonOK;
        public System.Windows.Forms.Button buttonCancel;
        public System.Windows.Forms.GroupBox groupBox1;
		public System.Windows.Forms.CheckBox checkMultSG;
      private System.Windows.Forms.GroupBox gpboxRetainUtm;
      public System.Windows.Forms.ComboBox comboUtmBkups;
      public System.Windows.Forms.ComboBox comboUtmDays;
      public System.Windows.Forms.RadioButton radioUtmDays;
      public System.Windows.Forms.RadioButton radioUtmBkups;
      public System.Windows.Forms.RadioButton radioUtmAll;
    }
}
