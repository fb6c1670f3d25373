namespace PriveNex
{
    public partial class SMBCSitesCtrl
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMBCSitesCtrl));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.tableDBoard = new System.Windows.Forms.TableLayoutPanel();
            this.gridBcSites = new System.Windows.Forms.DataGridView();
            this.panelTop = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.labelSites = new System.Windows.Forms.Label();
            this.listDetails = new System.Windows.Forms.ListView();
            this.name = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.value = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.ServerName = ((System.Windows.Forms.DataGridViewTextBoxColumn)(new System.Windows.Forms.DataGridViewTextBoxColumn()));
            this.Version = ((System.Windows.Forms.DataGridViewTextBoxColumn)(new System.Windows.Forms.DataGridViewTextBoxColumn()));
            this.Column1 = ((System.Windows.Forms.DataGridViewTextBoxColumn)(new System.Windows.Forms.DataGridViewTextBoxColumn()));
            this.tableDBoard.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridBcSites)).BeginInit();
            this.panelTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // tableDBoard
            // 
            this.tableDBoard.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(230)))), ((int)(((byte)(232)))));
            resources.ApplyResources(this.tableDBoard, "tableDBoard");
            this.tableDBoard.Controls.Add(this.gridBcSites, 0, 1);
            this.tableDBoard.Controls.Add(this.panelTop, 0, 0);
            this.tableDBoard.Controls.Add(this.listDetails, 0, 2);
            this.tableDBoard.Name = "tableDBoard";
            // 
            // gridBcSites
            // 
            this.gridBcSites.AllowUserToAddRows = false;
            this.gridBcSites.AllowUserToDeleteRows = false;
            this.gridBcSites.AllowUserToOrderColumns = true;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(239)))), ((int)(((byte)(240)))), ((int)(((byte)(241)))));
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.gridBcSites.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.gridBcSites.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            this.gridBcSites.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.gridBcSites.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.Raised;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(230)))), ((int)(((byte)(232)))));
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.gridBcSites.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.gridBcSites.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridBcSites.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
                this.ServerName,
                this.Version,
                this.Column1});
            resources.ApplyResources(this.gridBcSites, "gridBcSites");
            this.gridBcSites.MultiSelect = false;
            this.gridBcSites.Name = "gridBcSites";
            this.gridBcSites.ReadOnly = true;
            this.gridBcSites.RowHeadersVisible = false;
            this.gridBcSites.RowTemplate.DefaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gridBcSites.ShowEditingIcon = false;
            this.gridBcSites.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridBcSites_CellContentClick);
            // 
            // panelTop
            // 
            resources.ApplyResources(this.panelTop, "panelTop");
            this.panelTop.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(230)))), ((int)(((byte)(232)))));
            this.panelTop.Controls.Add(this.pictureBox1);
            this.panelTop.Controls.Add(this.labelSites);
            this.panelTop.Name = "panelTop";
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // labelSites
            // 
            resources.ApplyResources(this.labelSites, "labelSites");
            this.labelSites.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.labelSites.Name = "labelSites";
            // 
            // listDetails
            // 
            this.listDetails.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                this.name,
                this.value});
            resources.ApplyResources(this.listDetails, "listDetails");
            this.listDetails.FullRowSelect = true;
            this.listDetails.GridLines = true;
            this.listDetails.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listDetails.MultiSelect = false;
            this.listDetails.Name = "listDetails";
            this.listDetails.UseCompatibleStateImageBehavior = false;
            this.listDetails.View = System.Windows.Forms.View.Details;
            // 
            // name
            // 
            resources.ApplyResources(this.name, "name");
            // 
            // value
            // 
            resources.ApplyResources(this.value, "value");
            // 
            // ServerName
            // 
            resources.ApplyResources(this.ServerName, "ServerName");
            this.ServerName.Name = "ServerName";
            this.ServerName.ReadOnly = true;
            // 
            // Version
            // 
            resources.ApplyResources(this.Version, "Version");
            this.Version.Name = "Version";
            this.Version.ReadOnly = true;
            // 
            // Column1
            // 
            resources.ApplyResources(this.Column1, "Column1");
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableDBoard);
            this.Name = "SMBCSitesCtrl";
            this.tableDBoard.ResumeLayout(false);
            this.tableDBoard.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridBcSites)).EndInit();
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        public System.Windows.Forms.TableLayoutPanel tableDBoard;
        public System.Windows.Forms.DataGridView gridBcSites;
        public System.Windows.Forms.Panel panelTop;
        public System.Windows.Forms.Label labelSites;
        public System.Windows.Forms.PictureBox pictureBox1;
        public System.Windows.Forms.ListView listDetails;
        private System.Windows.Forms.ColumnHeader name;
        private System.Windows.Forms.ColumnHeader value;
        private System.Windows.Forms.DataGridViewTextBoxColumn ServerName;
        private System.Windows.Forms.DataGridViewTextBoxColumn Version;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;

    }
}
