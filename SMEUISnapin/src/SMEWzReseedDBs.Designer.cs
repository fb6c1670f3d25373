namespace SMEUISnapin
{
	partial class SMEWzReseedDBs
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMEWzReseedDBs));
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			this.gridDatabase = new System.Windows.Forms.DataGridView();
			this.DBName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.SvrName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.check = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.SIFDir = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.lblSelect = new System.Windows.Forms.Label();
			this.lblSpDB = new System.Windows.Forms.Label();
			this.labelDB = new System.Windows.Forms.Label();
			this.textDB = new System.Windows.Forms.TextBox();
			((System.ComponentModel.ISupportInitialize)(this.gridDatabase)).BeginInit();
			this.SuspendLayout();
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
			this.SvrName,
			this.SIFDir});
			dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.gridDatabase.DefaultCellStyle = dataGridViewCellStyle1;
			this.gridDatabase.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnF2;
			this.gridDatabase.Location = new System.Drawing.Point(12, 64);
			this.gridDatabase.MultiSelect = false;
			this.gridDatabase.Name = "gridDatabase";
			this.gridDatabase.RowHeadersVisible = false;
			this.gridDatabase.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.gridDatabase.ShowEditingIcon = false;
			this.gridDatabase.Size = new System.Drawing.Size(446, 196);
			this.gridDatabase.TabIndex = 78;
			// 
			// DBName
			// 
			resources.ApplyResources(this.DBName, "DBName");
			this.DBName.Name = "DBName";
			this.DBName.ReadOnly = true;
			// 
			// SvrName
			// 
			resources.ApplyResources(this.SvrName, "SvrName");
			this.SvrName.Name = "SvrName";
			this.SvrName.ReadOnly = true;
			// 
			// SIFDir
			// 
			resources.ApplyResources(this.SIFDir, "SIFDir");
			this.SIFDir.Name = "SIFDir";
			this.SIFDir.ReadOnly = true;
			// 
			// check
			// 
			resources.ApplyResources(this.check, "check");
			this.check.Name = "check";
			this.check.ReadOnly = true;
			// 
			// lblSelect
			// 
			resources.ApplyResources(this.lblSelect, "lblSelect");
			this.lblSelect.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.lblSelect.Name = "lblSelect";
			// 
			// lblSpDB
			// 
			resources.ApplyResources(this.lblSpDB, "lblSpDB");
			this.lblSpDB.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.lblSpDB.Name = "lblSpDB";
			// 
			// labelDB
			// 
			resources.ApplyResources(this.labelDB, "labelDB");
			this.labelDB.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.labelDB.Visible = true;
			// 
			// textDB
			// 
			resources.ApplyResources(this.textDB, "textDB");
			this.textDB.Name = "textDB";
			this.textDB.ReadOnly = true;
			// 
			// SMEWzReseedDBs
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.Controls.Add(this.gridDatabase);
			this.Controls.Add(this.lblSelect);
			this.Controls.Add(this.lblSpDB);
			this.Controls.Add(this.labelDB);
			this.Controls.Add(this.textDB);
			this.Name = "SMEWzReseedDBs";
			((System.ComponentModel.ISupportInitialize)(this.gridDatabase)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		public System.Windows.Forms.DataGridView gridDatabase;
		private System.Windows.Forms.DataGridViewCheckBoxColumn check;
		private System.Windows.Forms.DataGridViewTextBoxColumn DBName;
		private System.Windows.Forms.DataGridViewTextBoxColumn SvrName;
		private System.Windows.Forms.DataGridViewTextBoxColumn SIFDir;
		public System.Windows.Forms.Label lblSelect;
		public System.Windows.Forms.Label lblSpDB;
		private System.Windows.Forms.Label labelDB;
		public System.Windows.Forms.TextBox textDB;
	}
}
