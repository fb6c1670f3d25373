namespace SMEUISnapin
{
    partial class SMERstDlg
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMERstDlg));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.checkMtAutoDB = new System.Windows.Forms.CheckBox();
            this.buttonAdvOpt = new System.Windows.Forms.Button();
            this.buttonRecoveryPoint = new System.Windows.Forms.Button();
            this.textBoxRecoverPoint = new System.Windows.Forms.TextBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.gridDatabase = new System.Windows.Forms.DataGridView();
            this.check = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.DBName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.EDBPath = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.label2 = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.textSelSG = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonTstRestore = new System.Windows.Forms.Button();
            this.buttonRestore = new System.Windows.Forms.Button();
            this.labelVerSvr = new System.Windows.Forms.Label();
            this.labelVerTitle = new System.Windows.Forms.Label();
            this.groupType = new System.Windows.Forms.GroupBox();
            this.radioUptoMin = new System.Windows.Forms.RadioButton();
            this.radioPointinTime = new System.Windows.Forms.RadioButton();
            this.textTempLog = new System.Windows.Forms.TextBox();
            this.textBackup = new System.Windows.Forms.TextBox();
            this.labelTempLog = new System.Windows.Forms.Label();
            this.labelSelBkUp = new System.Windows.Forms.Label();
            this.panelBottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridDatabase)).BeginInit();
            this.groupType.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.checkMtAutoDB);
            this.panelBottom.Controls.Add(this.buttonAdvOpt);
            this.panelBottom.Controls.Add(this.buttonRecoveryPoint);
            this.panelBottom.Controls.Add(this.textBoxRecoverPoint);
            this.panelBottom.Controls.Add(this.pictureBox1);
            this.panelBottom.Controls.Add(this.gridDatabase);
            this.panelBottom.Controls.Add(this.label2);
            this.panelBottom.Controls.Add(this.buttonCancel);
            this.panelBottom.Controls.Add(this.textSelSG);
            this.panelBottom.Controls.Add(this.label1);
            this.panelBottom.Controls.Add(this.buttonTstRestore);
            this.panelBottom.Controls.Add(this.buttonRestore);
            this.panelBottom.Controls.Add(this.labelVerSvr);
            this.panelBottom.Controls.Add(this.labelVerTitle);
            this.panelBottom.Controls.Add(this.groupType);
            this.panelBottom.Controls.Add(this.textTempLog);
            this.panelBottom.Controls.Add(this.textBackup);
            this.panelBottom.Controls.Add(this.labelTempLog);
            this.panelBottom.Controls.Add(this.labelSelBkUp);
            resources.ApplyResources(this.panelBottom, "panelBottom");
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Paint += new System.Windows.Forms.PaintEventHandler(this.panelBottom_Paint);
            // 
            // checkMtAutoDB
            // 
            resources.ApplyResources(this.checkMtAutoDB, "checkMtAutoDB");
            this.checkMtAutoDB.Name = "checkMtAutoDB";
            this.checkMtAutoDB.UseVisualStyleBackColor = true;
            this.checkMtAutoDB.CheckedChanged += new System.EventHandler(this.checkMtAutoDB_CheckedChanged);
            // 
            // buttonAdvOpt
            // 
            resources.ApplyResources(this.buttonAdvOpt, "buttonAdvOpt");
            this.buttonAdvOpt.Name = "buttonAdvOpt";
            this.buttonAdvOpt.UseVisualStyleBackColor = true;
            this.buttonAdvOpt.Click += new System.EventHandler(this.buttonAdvOpt_Click);
            // 
            // buttonRecoveryPoint
            // 
            resources.ApplyResources(this.buttonRecoveryPoint, "buttonRecoveryPoint");
            this.buttonRecoveryPoint.Name = "buttonRecoveryPoint";
            this.buttonRecoveryPoint.UseVisualStyleBackColor = true;
            this.buttonRecoveryPoint.Click += new System.EventHandler(this.buttonRecoveryPoint_Click);
            // 
            // textBoxRecoverPoint
            // 
            resources.ApplyResources(this.textBoxRecoverPoint, "textBoxRecoverPoint");
            this.textBoxRecoverPoint.Name = "textBoxRecoverPoint";
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // gridDatabase
            // 
            this.gridDatabase.AllowUserToAddRows = false;
            this.gridDatabase.AllowUserToDeleteRows = false;
            this.gridDatabase.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            this.gridDatabase.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridDatabase.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.check,
            this.DBName,
            this.EDBPath});
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.gridDatabase.DefaultCellStyle = dataGridViewCellStyle3;
            this.gridDatabase.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnF2;
            resources.ApplyResources(this.gridDatabase, "gridDatabase");
            this.gridDatabase.MultiSelect = false;
            this.gridDatabase.Name = "gridDatabase";
            this.gridDatabase.RowHeadersVisible = false;
            this.gridDatabase.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gridDatabase.ShowEditingIcon = false;
            this.gridDatabase.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridDatabase_CellContentClick_1);
            // 
            // check
            // 
            resources.ApplyResources(this.check, "check");
            this.check.Name = "check";
            // 
            // DBName
            // 
            resources.ApplyResources(this.DBName, "DBName");
            this.DBName.Name = "DBName";
            // 
            // EDBPath
            // 
            resources.ApplyResources(this.EDBPath, "EDBPath");
            this.EDBPath.Name = "EDBPath";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click_1);
            // 
            // textSelSG
            // 
            resources.ApplyResources(this.textSelSG, "textSelSG");
            this.textSelSG.Name = "textSelSG";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // buttonTstRestore
            // 
            resources.ApplyResources(this.buttonTstRestore, "buttonTstRestore");
            this.buttonTstRestore.Name = "buttonTstRestore";
            this.buttonTstRestore.UseVisualStyleBackColor = true;
            this.buttonTstRestore.Click += new System.EventHandler(this.buttonTstRestore_Click);
            // 
            // buttonRestore
            // 
            resources.ApplyResources(this.buttonRestore, "buttonRestore");
            this.buttonRestore.Name = "buttonRestore";
            this.buttonRestore.UseVisualStyleBackColor = true;
            this.buttonRestore.Click += new System.EventHandler(this.buttonRestore_Click);
            // 
            // labelVerSvr
            // 
            resources.ApplyResources(this.labelVerSvr, "labelVerSvr");
            this.labelVerSvr.Name = "labelVerSvr";
            // 
            // labelVerTitle
            // 
            resources.ApplyResources(this.labelVerTitle, "labelVerTitle");
            this.labelVerTitle.Name = "labelVerTitle";
            // 
            // groupType
            // 
            this.groupType.Controls.Add(this.radioUptoMin);
            this.groupType.Controls.Add(this.radioPointinTime);
            resources.ApplyResources(this.groupType, "groupType");
            this.groupType.Name = "groupType";
            this.groupType.TabStop = false;
            this.groupType.Enter += new System.EventHandler(this.groupType_Enter);
            // 
            // radioUptoMin
            // 
            resources.ApplyResources(this.radioUptoMin, "radioUptoMin");
            this.radioUptoMin.Name = "radioUptoMin";
            this.radioUptoMin.TabStop = true;
            this.radioUptoMin.UseVisualStyleBackColor = true;
            this.radioUptoMin.CheckedChanged += new System.EventHandler(this.radioUptoMin_CheckedChanged);
            // 
            // radioPointinTime
            // 
            resources.ApplyResources(this.radioPointinTime, "radioPointinTime");
            this.radioPointinTime.Name = "radioPointinTime";
            this.radioPointinTime.TabStop = true;
            this.radioPointinTime.UseVisualStyleBackColor = true;
            this.radioPointinTime.CheckedChanged += new System.EventHandler(this.radioPointinTime_CheckedChanged);
            // 
            // textTempLog
            // 
            resources.ApplyResources(this.textTempLog, "textTempLog");
            this.textTempLog.Name = "textTempLog";
            // 
            // textBackup
            // 
            resources.ApplyResources(this.textBackup, "textBackup");
            this.textBackup.Name = "textBackup";
            // 
            // labelTempLog
            // 
            resources.ApplyResources(this.labelTempLog, "labelTempLog");
            this.labelTempLog.Name = "labelTempLog";
            // 
            // labelSelBkUp
            // 
            resources.ApplyResources(this.labelSelBkUp, "labelSelBkUp");
            this.labelSelBkUp.Name = "labelSelBkUp";
            // 
            // SMERstDlg
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelBottom);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SMERstDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.SMERstDlg_Load);
            this.panelBottom.ResumeLayout(false);
            this.panelBottom.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridDatabase)).EndInit();
            this.groupType.ResumeLayout(false);
            this.groupType.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.TextBox textSelSG;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button buttonTstRestore;
        private System.Windows.Forms.Button buttonRestore;
        private System.Windows.Forms.Label labelVerSvr;
        private System.Windows.Forms.Label labelVerTitle;
        private System.Windows.Forms.GroupBox groupType;
        private System.Windows.Forms.RadioButton radioUptoMin;
        private System.Windows.Forms.RadioButton radioPointinTime;
        private System.Windows.Forms.TextBox textTempLog;
        private System.Windows.Forms.TextBox textBackup;
        private System.Windows.Forms.Label labelTempLog;
        private System.Windows.Forms.Label labelSelBkUp;
        private System.Windows.Forms.Label label2;
        public System.Windows.Forms.DataGridView gridDatabase;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Button buttonRecoveryPoint;
        private System.Windows.Forms.TextBox textBoxRecoverPoint;
        private System.Windows.Forms.Button buttonAdvOpt;
        private System.Windows.Forms.CheckBox checkMtAutoDB;
        private System.Windows.Forms.DataGridViewCheckBoxColumn check;
        private System.Windows.Forms.DataGridViewTextBoxColumn DBName;
        private System.Windows.Forms.DataGridViewTextBoxColumn EDBPath;
    }
}
