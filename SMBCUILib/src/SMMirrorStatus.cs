/*
 * A UserControl holding one docked grid with five read-only text columns and full-row selection.
 * Users cannot add or delete rows. The grid and columns are public so a hosting form can fill the
 * rows, and SMReplOperationsDlg inserts a tick column ahead of them.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SMBCUILib
{
    /// <summary>
    /// Grid of SnapMirror relationships: source, destination, status, lag and state, one row per
    /// mirror. The replication console shows one per direction.
    /// </summary>
    public class SMMirrorStatus : UserControl
    {
        private IContainer components = null;
        public DataGridView gridBcSites;
        public DataGridViewTextBoxColumn ColumnSource;
        public DataGridViewTextBoxColumn ColumnDestination;
        public DataGridViewTextBoxColumn ColumnStatus;
        public DataGridViewTextBoxColumn ColumnLag;
        public DataGridViewTextBoxColumn ColumnState;

        public SMMirrorStatus()
        {
            InitializeComponent();
        }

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
            this.gridBcSites = new DataGridView();
            this.ColumnSource = new DataGridViewTextBoxColumn();
            this.ColumnDestination = new DataGridViewTextBoxColumn();
            this.ColumnStatus = new DataGridViewTextBoxColumn();
            this.ColumnLag = new DataGridViewTextBoxColumn();
            this.ColumnState = new DataGridViewTextBoxColumn();
            ((ISupportInitialize)(this.gridBcSites)).BeginInit();
            this.SuspendLayout();
            // 
            // gridBcSites
            // 
            this.gridBcSites.AllowUserToAddRows = false;
            this.gridBcSites.AllowUserToDeleteRows = false;
            this.gridBcSites.AllowUserToResizeRows = false;
            this.gridBcSites.BackgroundColor = SystemColors.ControlLightLight;
            this.gridBcSites.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridBcSites.Columns.AddRange(new DataGridViewColumn[] { this.ColumnSource, this.ColumnDestination, this.ColumnStatus, this.ColumnLag, this.ColumnState });
            this.gridBcSites.Dock = DockStyle.Fill;
            this.gridBcSites.Location = new Point(0, 0);
            this.gridBcSites.MultiSelect = false;
            this.gridBcSites.Name = "gridBcSites";
            this.gridBcSites.RowHeadersVisible = false;
            this.gridBcSites.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.gridBcSites.Size = new Size(600, 300);
            this.gridBcSites.TabIndex = 0;
            // 
            // columns
            // 
            this.ColumnSource.HeaderText = "Source";
            this.ColumnSource.Name = "ColumnSource";
            this.ColumnSource.ReadOnly = true;
            this.ColumnSource.Width = 160;
            this.ColumnDestination.HeaderText = "Destination";
            this.ColumnDestination.Name = "ColumnDestination";
            this.ColumnDestination.ReadOnly = true;
            this.ColumnDestination.Width = 160;
            this.ColumnStatus.HeaderText = "Status";
            this.ColumnStatus.Name = "ColumnStatus";
            this.ColumnStatus.ReadOnly = true;
            this.ColumnStatus.Width = 90;
            this.ColumnLag.HeaderText = "Lag";
            this.ColumnLag.Name = "ColumnLag";
            this.ColumnLag.ReadOnly = true;
            this.ColumnLag.Width = 80;
            this.ColumnState.HeaderText = "State";
            this.ColumnState.Name = "ColumnState";
            this.ColumnState.ReadOnly = true;
            this.ColumnState.Width = 90;
            // 
            // SMMirrorStatus
            // 
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.gridBcSites);
            this.Name = "SMMirrorStatus";
            this.Size = new Size(600, 300);
            ((ISupportInitialize)(this.gridBcSites)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
