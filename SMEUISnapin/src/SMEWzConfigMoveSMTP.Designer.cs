namespace SMEUISnapin
{
    partial class SMEWzConfigMoveSMTP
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMEWzConfigMoveSMTP));
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.labelTitle = new System.Windows.Forms.Label();
            this.buttonLink = new System.Windows.Forms.Button();
            this.buttonReconfigure = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.treeResults = new SMUIBaseLib.TreeGridView();
            this.SGCfg = new SMUIBaseLib.TreeGridColumn();
            this.From = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.To = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.treeStorage = new SMUIBaseLib.TreeGridView();
            this.Disks = new SMUIBaseLib.TreeGridColumn();
            this.ColumnSpace = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.treeExchange = new SMUIBaseLib.TreeGridView();
            this.SG = new SMUIBaseLib.TreeGridColumn();
            this.Disk = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Status = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.treeResults)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeStorage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeExchange)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageList
            // 
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageList.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // labelTitle
            // 
            this.labelTitle.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.labelTitle, 3);
            this.labelTitle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelTitle.Location = new System.Drawing.Point(3, 0);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(526, 58);
            this.labelTitle.TabIndex = 9;
            this.labelTitle.Text = resources.GetString("labelTitle.Text");
            // 
            // buttonLink
            // 
            this.buttonLink.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.buttonLink.BackColor = System.Drawing.SystemColors.Control;
            this.buttonLink.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonLink.Location = new System.Drawing.Point(257, 130);
            this.buttonLink.Name = "buttonLink";
            this.buttonLink.Size = new System.Drawing.Size(35, 26);
            this.buttonLink.TabIndex = 2;
            this.buttonLink.Text = "&<=>";
            this.buttonLink.UseVisualStyleBackColor = false;
            this.buttonLink.Click += new System.EventHandler(this.buttonLink_Click);
            // 
            // buttonReconfigure
            // 
            this.buttonReconfigure.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.buttonReconfigure.BackColor = System.Drawing.SystemColors.Control;
            this.buttonReconfigure.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonReconfigure.Location = new System.Drawing.Point(74, 21);
            this.buttonReconfigure.Name = "buttonReconfigure";
            this.buttonReconfigure.Size = new System.Drawing.Size(79, 23);
            this.buttonReconfigure.TabIndex = 6;
            this.buttonReconfigure.Text = "&Reconfigure";
            this.buttonReconfigure.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.buttonReconfigure.UseVisualStyleBackColor = false;
            this.buttonReconfigure.Click += new System.EventHandler(this.buttonReconfigure_Click);
            // 
            // button2
            // 
            this.button2.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.button2.BackColor = System.Drawing.SystemColors.Control;
            this.button2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.button2.Location = new System.Drawing.Point(74, 86);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(79, 23);
            this.button2.TabIndex = 7;
            this.button2.Text = "&Details";
            this.button2.UseVisualStyleBackColor = false;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.label1.AutoSize = true;
            this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label1.Location = new System.Drawing.Point(57, 237);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(135, 13);
            this.label1.TabIndex = 8;
            this.label1.Text = "Service file location results:";
            // 
            // treeResults
            // 
            this.treeResults.AllowUserToAddRows = false;
            this.treeResults.AllowUserToDeleteRows = false;
            this.treeResults.AllowUserToResizeRows = false;
            this.treeResults.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            this.treeResults.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.SGCfg,
            this.From,
            this.To});
            this.tableLayoutPanel1.SetColumnSpan(this.treeResults, 2);
            this.treeResults.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeResults.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.treeResults.ImageList = this.imageList;
            this.treeResults.Location = new System.Drawing.Point(3, 262);
            this.treeResults.Name = "treeResults";
            this.treeResults.RowHeadersVisible = false;
            this.treeResults.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.treeResults.Size = new System.Drawing.Size(293, 130);
            this.treeResults.TabIndex = 5;
            // 
            // SGCfg
            // 
            this.SGCfg.DefaultNodeImage = null;
            this.SGCfg.HeaderText = "Storage Group/Database";
            this.SGCfg.Name = "SGCfg";
            this.SGCfg.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.SGCfg.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.SGCfg.Width = 230;
            // 
            // From
            // 
            this.From.HeaderText = "From";
            this.From.Name = "From";
            this.From.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // To
            // 
            this.To.HeaderText = "To";
            this.To.Name = "To";
            this.To.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // treeStorage
            // 
            this.treeStorage.AllowUserToAddRows = false;
            this.treeStorage.AllowUserToDeleteRows = false;
            this.treeStorage.AllowUserToResizeRows = false;
            this.treeStorage.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            this.treeStorage.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Disks,
            this.ColumnSpace});
            this.treeStorage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeStorage.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.treeStorage.ImageList = null;
            this.treeStorage.Location = new System.Drawing.Point(302, 61);
            this.treeStorage.MultiSelect = false;
            this.treeStorage.Name = "treeStorage";
            this.treeStorage.RowHeadersVisible = false;
            this.treeStorage.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.treeStorage.Size = new System.Drawing.Size(227, 165);
            this.treeStorage.TabIndex = 0;
            this.treeStorage.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.treeStorage_CellContentClick);
            // 
            // Disks
            // 
            this.Disks.DefaultNodeImage = null;
            this.Disks.HeaderText = "Available Disks";
            this.Disks.Name = "Disks";
            this.Disks.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.Disks.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Disks.Width = 180;
            // 
            // ColumnSpace
            // 
            this.ColumnSpace.HeaderText = "";
            this.ColumnSpace.Name = "ColumnSpace";
            this.ColumnSpace.ReadOnly = true;
            this.ColumnSpace.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // treeExchange
            // 
            this.treeExchange.AllowUserToAddRows = false;
            this.treeExchange.AllowUserToDeleteRows = false;
            this.treeExchange.AllowUserToResizeRows = false;
            this.treeExchange.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            this.treeExchange.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.SG,
            this.Disk,
            this.Status});
            this.treeExchange.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeExchange.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.treeExchange.ImageList = this.imageList;
            this.treeExchange.Location = new System.Drawing.Point(3, 61);
            this.treeExchange.Name = "treeExchange";
            this.treeExchange.RowHeadersVisible = false;
            this.treeExchange.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.treeExchange.Size = new System.Drawing.Size(244, 165);
            this.treeExchange.TabIndex = 4;
            // 
            // SG
            // 
            this.SG.DefaultNodeImage = null;
            this.SG.HeaderText = "Storage Group/Database";
            this.SG.Name = "SG";
            this.SG.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.SG.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.SG.Width = 155;
            // 
            // Disk
            // 
            this.Disk.HeaderText = "Disk";
            this.Disk.Name = "Disk";
            this.Disk.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Disk.Width = 80;
            // 
            // Status
            // 
            this.Status.HeaderText = "Status";
            this.Status.Name = "Status";
            this.Status.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 83.6478F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 16.3522F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 232F));
            this.tableLayoutPanel1.Controls.Add(this.treeExchange, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.treeStorage, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.labelTitle, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.treeResults, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.buttonLink, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 2, 3);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(13, 11);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25.44643F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 74.55357F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 135F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(532, 395);
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.TabIndex = 10;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 1;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel2.Controls.Add(this.buttonReconfigure, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.button2, 0, 1);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(302, 262);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 2;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(227, 130);
            this.tableLayoutPanel2.TabIndex = 11;
            // 
            // SMEWzConfigMoveSMTP
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "SMEWzConfigMoveSMTP";
            this.Size = new System.Drawing.Size(551, 411);
            this.Load += new System.EventHandler(this.SMEWzConfigMove_Load_1);
            ((System.ComponentModel.ISupportInitialize)(this.treeResults)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeStorage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeExchange)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.Button buttonLink;
        private SMUIBaseLib.TreeGridView treeStorage;
        private SMUIBaseLib.TreeGridView treeExchange;
        private System.Windows.Forms.ImageList imageList;
        private SMUIBaseLib.TreeGridView treeResults;
        private System.Windows.Forms.Button buttonReconfigure;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Label label1;
        private SMUIBaseLib.TreeGridColumn SG;
        private System.Windows.Forms.DataGridViewTextBoxColumn Disk;
        private System.Windows.Forms.DataGridViewTextBoxColumn Status;
        private SMUIBaseLib.TreeGridColumn Disks;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnSpace;
        private SMUIBaseLib.TreeGridColumn SGCfg;
        private System.Windows.Forms.DataGridViewTextBoxColumn From;
        private System.Windows.Forms.DataGridViewTextBoxColumn To;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
    }
}
