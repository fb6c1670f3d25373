namespace SMEUISnapin
{
	partial class SMEBackupCtrl
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMEBackupCtrl));
			this.tableSMBkup = new System.Windows.Forms.TableLayoutPanel();
			this.panelTop = new System.Windows.Forms.Panel();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.labelRef = new System.Windows.Forms.Label();
			this.labelVSvr = new System.Windows.Forms.Label();
			this.labelVerSvr = new System.Windows.Forms.Label();
			this.labelBk2 = new System.Windows.Forms.Label();
			this.labelBk1 = new System.Windows.Forms.Label();
			this.splitSMBkup = new System.Windows.Forms.SplitContainer();
			this.listBackup = new SMUIBaseLib.SMList();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.Details = new System.Windows.Forms.ColumnHeader();
			this.treeBkUp = new SMEBkUpTree();
			this.tableSMBkup.SuspendLayout();
			this.panelTop.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.splitSMBkup.Panel1.SuspendLayout();
			this.splitSMBkup.Panel2.SuspendLayout();
			this.splitSMBkup.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableSMBkup
			// 
			this.tableSMBkup.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
			this.tableSMBkup.ColumnCount = 1;
			this.tableSMBkup.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableSMBkup.Controls.Add(this.panelTop, 0, 0);
			this.tableSMBkup.Controls.Add(this.splitSMBkup, 0, 1);
			this.tableSMBkup.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableSMBkup.Location = new System.Drawing.Point(0, 0);
			this.tableSMBkup.Name = "tableSMBkup";
			this.tableSMBkup.RowCount = 2;
			this.tableSMBkup.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 71F));
			this.tableSMBkup.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableSMBkup.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tableSMBkup.Size = new System.Drawing.Size(774, 819);
			this.tableSMBkup.TabIndex = 0;
			// 
			// panelTop
			// 
			this.panelTop.Controls.Add(this.pictureBox1);
			this.panelTop.Controls.Add(this.labelRef);
			this.panelTop.Controls.Add(this.labelVSvr);
			this.panelTop.Controls.Add(this.labelVerSvr);
			this.panelTop.Controls.Add(this.labelBk2);
			this.panelTop.Controls.Add(this.labelBk1);
			this.panelTop.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelTop.Location = new System.Drawing.Point(4, 4);
			this.panelTop.Name = "panelTop";
			this.panelTop.Size = new System.Drawing.Size(766, 65);
			this.panelTop.TabIndex = 0;
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(8, 12);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(32, 32);
			this.pictureBox1.TabIndex = 9;
			this.pictureBox1.TabStop = false;
			// 
			// labelRef
			// 
			this.labelRef.AutoSize = true;
			this.labelRef.Font = new System.Drawing.Font("Times New Roman", 9.75F, (System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelRef.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.labelRef.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.labelRef.Location = new System.Drawing.Point(390, 36);
			this.labelRef.Name = "labelRef";
			this.labelRef.Size = new System.Drawing.Size(77, 16);
			this.labelRef.TabIndex = 8;
			this.labelRef.Text = "Refreshing...";
			this.labelRef.Visible = false;
			// 
			// labelVSvr
			// 
			this.labelVSvr.AutoSize = true;
			this.labelVSvr.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelVSvr.Location = new System.Drawing.Point(532, 37);
			this.labelVSvr.Name = "labelVSvr";
			this.labelVSvr.Size = new System.Drawing.Size(38, 15);
			this.labelVSvr.TabIndex = 4;
			this.labelVSvr.Text = "label1";
			this.labelVSvr.Visible = false;
			// 
			// labelVerSvr
			// 
			this.labelVerSvr.AutoSize = true;
			this.labelVerSvr.Location = new System.Drawing.Point(533, 37);
			this.labelVerSvr.Name = "labelVerSvr";
			this.labelVerSvr.Size = new System.Drawing.Size(0, 13);
			this.labelVerSvr.TabIndex = 3;
			// 
			// labelBk2
			// 
			this.labelBk2.AutoSize = true;
			this.labelBk2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelBk2.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.labelBk2.Location = new System.Drawing.Point(44, 36);
			this.labelBk2.Name = "labelBk2";
			this.labelBk2.Size = new System.Drawing.Size(278, 13);
			this.labelBk2.TabIndex = 2;
			this.labelBk2.Text = "Choose the Storage Groups/Databases you want to backup or verify ";
			// 
			// labelBk1
			// 
			this.labelBk1.AutoSize = true;
			this.labelBk1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelBk1.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.labelBk1.Location = new System.Drawing.Point(43, 11);
			this.labelBk1.Name = "labelBk1";
			this.labelBk1.Size = new System.Drawing.Size(264, 16);
			this.labelBk1.TabIndex = 1;
			this.labelBk1.Text = "SnapManager for Exchange - Backup";
			// 
			// splitSMBkup
			// 
			this.splitSMBkup.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitSMBkup.Location = new System.Drawing.Point(4, 76);
			this.splitSMBkup.Name = "splitSMBkup";
			this.splitSMBkup.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this.splitSMBkup.Panel1.Controls.Add(this.treeBkUp);
			this.splitSMBkup.Panel2.Controls.Add(this.listBackup);
			this.splitSMBkup.Size = new System.Drawing.Size(766, 739);
			this.splitSMBkup.SplitterDistance = 392;
			this.splitSMBkup.TabIndex = 1;
			// 
			// listBackup
			// 
			this.listBackup.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.columnHeader1,
				this.columnHeader2,
				this.Details});
			this.listBackup.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listBackup.GridLines = true;
			this.listBackup.Location = new System.Drawing.Point(0, 0);
			this.listBackup.Name = "listBackup";
			this.listBackup.Size = new System.Drawing.Size(766, 343);
			this.listBackup.TabIndex = 0;
			this.listBackup.UseCompatibleStateImageBehavior = false;
			this.listBackup.View = System.Windows.Forms.View.Details;
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Item";
			this.columnHeader1.Width = 180;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Value";
			this.columnHeader2.Width = 303;
			// 
			// Details
			// 
			this.Details.Text = "Details";
			this.Details.Width = 216;
			// 
			// treeBkUp
			// 
			this.treeBkUp.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeBkUp.Location = new System.Drawing.Point(0, 0);
			this.treeBkUp.Name = "treeBkUp";
			this.treeBkUp.Size = new System.Drawing.Size(766, 392);
			this.treeBkUp.TabIndex = 0;
			this.treeBkUp.TreeProvider = null;
			this.treeBkUp.NodeMouseHover += new System.Windows.Forms.TreeNodeMouseHoverEventHandler(this.treeBkUp_NodeMouseHover);
			// 
			// SMEBackupCtrl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(230)))), ((int)(((byte)(232)))));
			this.Controls.Add(this.tableSMBkup);
			this.Name = "SMEBackupCtrl";
			this.Size = new System.Drawing.Size(774, 819);
			this.tableSMBkup.ResumeLayout(false);
			this.panelTop.ResumeLayout(false);
			this.panelTop.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.splitSMBkup.Panel1.ResumeLayout(false);
			this.splitSMBkup.Panel2.ResumeLayout(false);
			this.splitSMBkup.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.TableLayoutPanel tableSMBkup;
		private System.Windows.Forms.Panel panelTop;
		private System.Windows.Forms.SplitContainer splitSMBkup;
		private System.Windows.Forms.Label labelBk1;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.Label labelBk2;
		private System.Windows.Forms.Label labelVerSvr;
		private System.Windows.Forms.Label labelVSvr;
		public SMEBkUpTree treeBkUp;
		public SMUIBaseLib.SMList listBackup;
		private System.Windows.Forms.Label labelRef;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.ColumnHeader Details;
	}
}
