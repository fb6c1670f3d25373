namespace SMEUISnapin
{
    partial class SMEDelBkup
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMEDelBkup));
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.txtSnapShotName = new System.Windows.Forms.TextBox();
            this.txtSGName = new System.Windows.Forms.TextBox();
            this.txtLogSnapInfoSnapShot = new System.Windows.Forms.TextBox();
            this.txtLUNs = new System.Windows.Forms.TextBox();
            this.txtLogSnapInfoLUN = new System.Windows.Forms.TextBox();
            this.checkRetain = new System.Windows.Forms.CheckBox();
            this.labelWarning = new System.Windows.Forms.Label();
            this.listBkups = new System.Windows.Forms.ListView();
            this.colSG = new System.Windows.Forms.ColumnHeader();
            this.colLUN = new System.Windows.Forms.ColumnHeader();
            this.colSnapInfoPath = new System.Windows.Forms.ColumnHeader();
            this.colLogDisk = new System.Windows.Forms.ColumnHeader();
            this.label7 = new System.Windows.Forms.Label();
            this.SuspendLayout();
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
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // txtSnapShotName
            // 
            resources.ApplyResources(this.txtSnapShotName, "txtSnapShotName");
            this.txtSnapShotName.Name = "txtSnapShotName";
            // 
            // txtSGName
            // 
            resources.ApplyResources(this.txtSGName, "txtSGName");
            this.txtSGName.Name = "txtSGName";
            // 
            // txtLogSnapInfoSnapShot
            // 
            resources.ApplyResources(this.txtLogSnapInfoSnapShot, "txtLogSnapInfoSnapShot");
            this.txtLogSnapInfoSnapShot.Name = "txtLogSnapInfoSnapShot";
            // 
            // txtLUNs
            // 
            resources.ApplyResources(this.txtLUNs, "txtLUNs");
            this.txtLUNs.Name = "txtLUNs";
            // 
            // txtLogSnapInfoLUN
            // 
            resources.ApplyResources(this.txtLogSnapInfoLUN, "txtLogSnapInfoLUN");
            this.txtLogSnapInfoLUN.Name = "txtLogSnapInfoLUN";
            // 
            // checkRetain
            // 
            resources.ApplyResources(this.checkRetain, "checkRetain");
            this.checkRetain.Name = "checkRetain";
            this.checkRetain.UseVisualStyleBackColor = true;
            // 
            // labelWarning
            // 
            this.labelWarning.Image = global::SMEUISnapin.Properties.Resources.MsgBoxAlert_Warning;
            resources.ApplyResources(this.labelWarning, "labelWarning");
            this.labelWarning.Name = "labelWarning";
            // 
            // listBkups
            // 
            this.listBkups.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colSG,
            this.colLUN,
            this.colSnapInfoPath,
            this.colLogDisk});
            this.listBkups.GridLines = true;
            resources.ApplyResources(this.listBkups, "listBkups");
            this.listBkups.Name = "listBkups";
            this.listBkups.UseCompatibleStateImageBehavior = false;
            this.listBkups.View = System.Windows.Forms.View.Details;
            // 
            // colSG
            // 
            resources.ApplyResources(this.colSG, "colSG");
            // 
            // colLUN
            // 
            resources.ApplyResources(this.colLUN, "colLUN");
            // 
            // colSnapInfoPath
            // 
            resources.ApplyResources(this.colSnapInfoPath, "colSnapInfoPath");
            // 
            // colLogDisk
            // 
            resources.ApplyResources(this.colLogDisk, "colLogDisk");
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // SMEDelBkup
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.label7);
            this.Controls.Add(this.listBkups);
            this.Controls.Add(this.labelWarning);
            this.Controls.Add(this.checkRetain);
            this.Controls.Add(this.txtLogSnapInfoLUN);
            this.Controls.Add(this.txtLogSnapInfoSnapShot);
            this.Controls.Add(this.txtLUNs);
            this.Controls.Add(this.txtSGName);
            this.Controls.Add(this.txtSnapShotName);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SMEDelBkup";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.SMEDelBkup_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public System.Windows.Forms.Button buttonOK;
        public System.Windows.Forms.Button buttonCancel;
        public System.Windows.Forms.Label label1;
        public System.Windows.Forms.Label label2;
        public System.Windows.Forms.Label label3;
        public System.Windows.Forms.Label label4;
        public System.Windows.Forms.Button buttonHelp;
        public System.Windows.Forms.Label label5;
        public System.Windows.Forms.TextBox txtSnapShotName;
        public System.Windows.Forms.TextBox txtSGName;
        public System.Windows.Forms.TextBox txtLogSnapInfoSnapShot;
        public System.Windows.Forms.TextBox txtLUNs;
        public System.Windows.Forms.TextBox txtLogSnapInfoLUN;
        public System.Windows.Forms.CheckBox checkRetain;
        public System.Windows.Forms.Label labelWarning;
        public System.Windows.Forms.ListView listBkups;
        private System.Windows.Forms.ColumnHeader colSG;
        private System.Windows.Forms.ColumnHeader colLUN;
        private System.Windows.Forms.ColumnHeader colSnapInfoPath;
        private System.Windows.Forms.ColumnHeader colLogDisk;
        private System.Windows.Forms.Label label7;
    }
}
