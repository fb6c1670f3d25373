namespace SMBCUILib
{
    using System;
    using System.Windows.Forms;

    public class SMReplicationMgmt : Form
    {
        private System.ComponentModel.IContainer components;
        public TableLayoutPanel tableRepl;
        public Panel panel1;
        public Panel panel3;
        public Label labelTitle;
        public Button buttonSync;
        public Button buttonBreak;
        public Button buttonRefresh;
        public Button buttonRelease;
        public Button buttonClose;
        public TabControl tabCtrlDr;
        public TabPage tabProdBc;
        public TabPage tabBcProd;
        public SMBCUILib.SMMirrorStatus prodBcSmStatus;
        public SMBCUILib.SMMirrorStatus bcProdSmStatus;
        public StatusStrip statusPaneRepl;
        public ToolStripStatusLabel toolStripStatusLabelRepl;
        public ToolStripProgressBar toolStripProgressBarRepl;
        public DataGridView gridStatus;
        public Panel panel2;
        public Label labelExchange;
        public Label labelBCPlan;
        public DataGridViewTextBoxColumn Source;
        public DataGridViewTextBoxColumn Status;
        public DataGridViewTextBoxColumn Column1;

        public SMReplicationMgmt()
        {
            SMEStrings.StringTable.InitializeCulture(null);
            this.InitializeComponent();
            this.Source.HeaderText = SMEStrings.StringTable.GetString("SMBCUILIB_ATTRIBUTE_20");
            this.Status.HeaderText = SMEStrings.StringTable.GetString("SMBCUILIB_VALUE_21");
            this.buttonRefresh.Text = SMEStrings.StringTable.GetString("SMBCUILIB_REFRESH_22");
            this.buttonRelease.Text = SMEStrings.StringTable.GetString("SMBCUILIB_RELEASE_23");
            this.buttonSync.Text = SMEStrings.StringTable.GetString("SMBCUILIB_RESYNC_24");
            this.buttonBreak.Text = SMEStrings.StringTable.GetString("SMBCUILIB_BREAK_25");
            this.buttonClose.Text = SMEStrings.StringTable.GetString("SMBCUILIB_CLOSE_26");
            this.tabProdBc.Text = SMEStrings.StringTable.GetString("SMBCUILIB_PRODUCTIONBUSI_27");
            this.tabBcProd.Text = SMEStrings.StringTable.GetString("SMBCUILIB_BUSINESSCONTIN_28");
            this.toolStripStatusLabelRepl.Text = SMEStrings.StringTable.GetString("SMBCUILIB_TOOLSTRIPSTATU_29");
            this.labelExchange.Text = SMEStrings.StringTable.GetString("SMBCUILIB_EXCHANGE_30");
            this.labelBCPlan.Text = SMEStrings.StringTable.GetString("SMBCUILIB_BUSINESSCONTIN_31");
            this.Text = SMEStrings.StringTable.GetString("SMBCUILIB_SNAPMANAGERSNA_32");
        }

        private void button6_Click(object sender, EventArgs e)
        {
        }

        private void prodBcSmStatus_Load(object sender, EventArgs e)
        {
        }

        private void SMReplicationMgmt_Load(object sender, EventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle cellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMReplicationMgmt));
            this.tableRepl = new System.Windows.Forms.TableLayoutPanel();
            this.gridStatus = new System.Windows.Forms.DataGridView();
            this.Source = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Status = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel1 = new System.Windows.Forms.Panel();
            this.labelTitle = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.buttonRefresh = new System.Windows.Forms.Button();
            this.buttonRelease = new System.Windows.Forms.Button();
            this.buttonSync = new System.Windows.Forms.Button();
            this.buttonBreak = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.tabCtrlDr = new System.Windows.Forms.TabControl();
            this.tabProdBc = new System.Windows.Forms.TabPage();
            this.prodBcSmStatus = new SMBCUILib.SMMirrorStatus();
            this.tabBcProd = new System.Windows.Forms.TabPage();
            this.bcProdSmStatus = new SMBCUILib.SMMirrorStatus();
            this.statusPaneRepl = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabelRepl = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripProgressBarRepl = new System.Windows.Forms.ToolStripProgressBar();
            this.panel2 = new System.Windows.Forms.Panel();
            this.labelExchange = new System.Windows.Forms.Label();
            this.labelBCPlan = new System.Windows.Forms.Label();
            this.tableRepl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridStatus)).BeginInit();
            this.panel1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.tabCtrlDr.SuspendLayout();
            this.tabProdBc.SuspendLayout();
            this.tabBcProd.SuspendLayout();
            this.statusPaneRepl.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            this.tableRepl.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.OutsetDouble;
            this.tableRepl.ColumnCount = 1;
            this.tableRepl.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100f));
            this.tableRepl.Controls.Add(this.gridStatus, 0, 1);
            this.tableRepl.Controls.Add(this.panel1, 0, 2);
            this.tableRepl.Controls.Add(this.panel3, 0, 4);
            this.tableRepl.Controls.Add(this.tabCtrlDr, 0, 3);
            this.tableRepl.Controls.Add(this.statusPaneRepl, 0, 5);
            this.tableRepl.Controls.Add(this.panel2, 0, 0);
            this.tableRepl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableRepl.Location = new System.Drawing.Point(0, 0);
            this.tableRepl.Name = "tableRepl";
            this.tableRepl.RowCount = 6;
            this.tableRepl.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50f));
            this.tableRepl.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 200f));
            this.tableRepl.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50f));
            this.tableRepl.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100f));
            this.tableRepl.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35f));
            this.tableRepl.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 18f));
            this.tableRepl.Size = new System.Drawing.Size(0x298, 0x2e5);
            this.tableRepl.TabIndex = 0;
            this.gridStatus.AllowUserToAddRows = false;
            this.gridStatus.AllowUserToDeleteRows = false;
            this.gridStatus.AllowUserToOrderColumns = true;
            this.gridStatus.AllowUserToResizeRows = false;
            dataGridViewCellStyle.BackColor = System.Drawing.Color.FromArgb(0xef, 240, 0xf1);
            dataGridViewCellStyle.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle.SelectionBackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.gridStatus.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle;
            this.gridStatus.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            this.gridStatus.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.gridStatus.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.Raised;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(0xe3, 230, 0xe8);
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.gridStatus.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.gridStatus.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridStatus.ColumnHeadersVisible = false;
            this.gridStatus.Columns.AddRange(new DataGridViewColumn[] { this.Source, this.Status, this.Column1 });
            this.gridStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridStatus.Location = new System.Drawing.Point(6, 0x3b);
            this.gridStatus.Name = "gridStatus";
            this.gridStatus.RowHeadersVisible = false;
            this.gridStatus.RowTemplate.DefaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.gridStatus.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gridStatus.ShowEditingIcon = false;
            this.gridStatus.Size = new System.Drawing.Size(0x28c, 0xc2);
            this.gridStatus.TabIndex = 8;
            cellStyle.Font = new System.Drawing.Font("Times New Roman", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.Source.DefaultCellStyle = cellStyle;
            this.Source.HeaderText = "Attribute";
            this.Source.Name = "Source";
            this.Source.ReadOnly = true;
            this.Source.Width = 200;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Times New Roman", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.Status.DefaultCellStyle = dataGridViewCellStyle3;
            this.Status.HeaderText = "Value";
            this.Status.Name = "Status";
            this.Status.ReadOnly = true;
            this.Status.Width = 400;
            this.Column1.HeaderText = "";
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            this.panel1.Controls.Add(this.labelTitle);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(6, 0x106);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(0x28c, 0x2c);
            this.panel1.TabIndex = 2;
            this.labelTitle.AutoSize = true;
            this.labelTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.labelTitle.Location = new System.Drawing.Point(4, 8);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(0x251, 0x1a);
            this.labelTitle.TabIndex = 0;
            this.labelTitle.Text = resources.GetString("labelTitle.Text");
            this.panel3.Controls.Add(this.buttonRefresh);
            this.panel3.Controls.Add(this.buttonRelease);
            this.panel3.Controls.Add(this.buttonSync);
            this.panel3.Controls.Add(this.buttonBreak);
            this.panel3.Controls.Add(this.buttonClose);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(6, 0x2ad);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(0x28c, 0x1d);
            this.panel3.TabIndex = 4;
            this.buttonRefresh.BackColor = System.Drawing.SystemColors.Control;
            this.buttonRefresh.Location = new System.Drawing.Point(10, 3);
            this.buttonRefresh.Name = "buttonRefresh";
            this.buttonRefresh.Size = new System.Drawing.Size(70, 0x17);
            this.buttonRefresh.TabIndex = 6;
            this.buttonRefresh.Text = "Re&fresh";
            this.buttonRefresh.UseVisualStyleBackColor = false;
            this.buttonRefresh.Click += new System.EventHandler(this.button6_Click);
            this.buttonRelease.BackColor = System.Drawing.SystemColors.Control;
            this.buttonRelease.Location = new System.Drawing.Point(0x199, 3);
            this.buttonRelease.Name = "buttonRelease";
            this.buttonRelease.Size = new System.Drawing.Size(0x4b, 0x17);
            this.buttonRelease.TabIndex = 5;
            this.buttonRelease.Text = "&Release";
            this.buttonRelease.UseVisualStyleBackColor = false;
            this.buttonSync.BackColor = System.Drawing.SystemColors.Control;
            this.buttonSync.Location = new System.Drawing.Point(330, 3);
            this.buttonSync.Name = "buttonSync";
            this.buttonSync.Size = new System.Drawing.Size(0x4b, 0x17);
            this.buttonSync.TabIndex = 3;
            this.buttonSync.Text = "Re&sync";
            this.buttonSync.UseVisualStyleBackColor = false;
            this.buttonBreak.BackColor = System.Drawing.SystemColors.Control;
            this.buttonBreak.Location = new System.Drawing.Point(0x1e8, 3);
            this.buttonBreak.Name = "buttonBreak";
            this.buttonBreak.Size = new System.Drawing.Size(0x4b, 0x17);
            this.buttonBreak.TabIndex = 2;
            this.buttonBreak.Text = "&Break";
            this.buttonBreak.UseVisualStyleBackColor = false;
            this.buttonClose.BackColor = System.Drawing.SystemColors.Control;
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonClose.Location = new System.Drawing.Point(0x237, 3);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(0x4b, 0x17);
            this.buttonClose.TabIndex = 1;
            this.buttonClose.Text = "&Close";
            this.buttonClose.UseVisualStyleBackColor = false;
            this.tabCtrlDr.Controls.Add(this.tabProdBc);
            this.tabCtrlDr.Controls.Add(this.tabBcProd);
            this.tabCtrlDr.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabCtrlDr.Location = new System.Drawing.Point(6, 0x13b);
            this.tabCtrlDr.Name = "tabCtrlDr";
            this.tabCtrlDr.SelectedIndex = 0;
            this.tabCtrlDr.Size = new System.Drawing.Size(0x28c, 0x169);
            this.tabCtrlDr.SizeMode = System.Windows.Forms.TabSizeMode.FillToRight;
            this.tabCtrlDr.TabIndex = 5;
            this.tabProdBc.BackColor = System.Drawing.Color.FromArgb(0xe3, 230, 0xe8);
            this.tabProdBc.Controls.Add(this.prodBcSmStatus);
            this.tabProdBc.Location = new System.Drawing.Point(4, 0x16);
            this.tabProdBc.Name = "tabProdBc";
            this.tabProdBc.Padding = new System.Windows.Forms.Padding(3);
            this.tabProdBc.Size = new System.Drawing.Size(0x284, 0x14f);
            this.tabProdBc.TabIndex = 0;
            this.tabProdBc.Text = "Production :: Business Continuance";
            this.tabProdBc.UseVisualStyleBackColor = true;
            this.prodBcSmStatus.BackColor = System.Drawing.Color.FromArgb(0xe3, 230, 0xe8);
            this.prodBcSmStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.prodBcSmStatus.Location = new System.Drawing.Point(3, 3);
            this.prodBcSmStatus.Name = "prodBcSmStatus";
            this.prodBcSmStatus.Size = new System.Drawing.Size(0x27e, 0x149);
            this.prodBcSmStatus.TabIndex = 0;
            this.prodBcSmStatus.Load += new System.EventHandler(this.prodBcSmStatus_Load);
            this.tabBcProd.BackColor = System.Drawing.Color.FromArgb(0xe3, 230, 0xe8);
            this.tabBcProd.Controls.Add(this.bcProdSmStatus);
            this.tabBcProd.Location = new System.Drawing.Point(4, 0x16);
            this.tabBcProd.Name = "tabBcProd";
            this.tabBcProd.Padding = new System.Windows.Forms.Padding(3);
            this.tabBcProd.Size = new System.Drawing.Size(0x284, 0x13b);
            this.tabBcProd.TabIndex = 1;
            this.tabBcProd.Text = "Business Continuance :: Production";
            this.tabBcProd.UseVisualStyleBackColor = true;
            this.bcProdSmStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bcProdSmStatus.Location = new System.Drawing.Point(3, 3);
            this.bcProdSmStatus.Name = "bcProdSmStatus";
            this.bcProdSmStatus.Size = new System.Drawing.Size(0x27e, 0x135);
            this.bcProdSmStatus.TabIndex = 0;
            this.statusPaneRepl.BackColor = System.Drawing.Color.FromArgb(0xe3, 230, 0xe8);
            this.statusPaneRepl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.statusPaneRepl.Items.AddRange(new ToolStripItem[] { this.toolStripStatusLabelRepl, this.toolStripProgressBarRepl });
            this.statusPaneRepl.Location = new System.Drawing.Point(3, 720);
            this.statusPaneRepl.Name = "statusPaneRepl";
            this.statusPaneRepl.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.statusPaneRepl.Size = new System.Drawing.Size(0x292, 0x12);
            this.statusPaneRepl.TabIndex = 7;
            this.statusPaneRepl.Text = "statusStrip";
            this.toolStripStatusLabelRepl.Name = "toolStripStatusLabelRepl";
            this.toolStripStatusLabelRepl.Size = new System.Drawing.Size(0x6d, 13);
            this.toolStripStatusLabelRepl.Text = "toolStripStatusLabel1";
            this.toolStripProgressBarRepl.Name = "toolStripProgressBarRepl";
            this.toolStripProgressBarRepl.Size = new System.Drawing.Size(100, 12);
            this.toolStripProgressBarRepl.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.panel2.Controls.Add(this.labelExchange);
            this.panel2.Controls.Add(this.labelBCPlan);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(6, 6);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(0x28c, 0x2c);
            this.panel2.TabIndex = 9;
            this.labelExchange.AutoSize = true;
            this.labelExchange.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.labelExchange.Location = new System.Drawing.Point(0x8a, 0x18);
            this.labelExchange.Name = "labelExchange";
            this.labelExchange.Size = new System.Drawing.Size(0x47, 13);
            this.labelExchange.TabIndex = 1;
            this.labelExchange.Text = "Exchange :";
            this.labelBCPlan.AutoSize = true;
            this.labelBCPlan.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.labelBCPlan.Location = new System.Drawing.Point(0x29, 8);
            this.labelBCPlan.Name = "labelBCPlan";
            this.labelBCPlan.Size = new System.Drawing.Size(0xa9, 13);
            this.labelBCPlan.TabIndex = 0;
            this.labelBCPlan.Text = "Business Continuance Plan :";
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(0xe3, 230, 0xe8);
            base.ClientSize = new System.Drawing.Size(0x298, 0x2e5);
            base.Controls.Add(this.tableRepl);
            base.Name = "SMReplicationMgmt";
            base.ShowIcon = false;
            this.Text = "SnapManager - SnapMirror Replication Management for Business Continuance";
            base.Load += new System.EventHandler(this.SMReplicationMgmt_Load);
            this.tableRepl.ResumeLayout(false);
            this.tableRepl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridStatus)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.tabCtrlDr.ResumeLayout(false);
            this.tabProdBc.ResumeLayout(false);
            this.tabBcProd.ResumeLayout(false);
            this.statusPaneRepl.ResumeLayout(false);
            this.statusPaneRepl.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            base.ResumeLayout(false);
        }
    }
}
