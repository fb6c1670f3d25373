/*
 * A UserControl holding one docked grid: a read-only Volume column, an editable SnapMirror
 * drop-down, then read-only Status, Lag and State. Users cannot add, delete or resize rows, so the
 * hosting page fills the rows through the public grid and column fields.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SMBCUILib
{
    /// <summary>
    /// Grid for choosing a SnapMirror per volume: the volume, a drop-down of its mirrors, then
    /// the chosen mirror's status, lag and state.
    /// </summary>
    public class SMMChooseMirror : UserControl
    {
        private IContainer components = null;
        public DataGridView gridBcMirrors;
        public DataGridViewTextBoxColumn ColumnVolume;
        public DataGridViewComboBoxColumn ColumnMirror;
        public DataGridViewTextBoxColumn ColumnStatus;
        public DataGridViewTextBoxColumn ColumnLag;
        public DataGridViewTextBoxColumn ColumnState;

        public SMMChooseMirror()
        {
            InitializeComponent();
            // Mirror cells hold item objects the page supplies; a value the combo cannot show
            // is left as it is rather than raising the grid's error dialog.
            this.gridBcMirrors.DataError += new DataGridViewDataErrorEventHandler(gridBcMirrors_DataError);
        }

        /// <summary>
        /// Setting ThrowException to false stops the grid from raising or showing the exception for
        /// that cell.
        /// </summary>
        private void gridBcMirrors_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            e.ThrowException = false;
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
            this.gridBcMirrors = new DataGridView();
            this.ColumnVolume = new DataGridViewTextBoxColumn();
            this.ColumnMirror = new DataGridViewComboBoxColumn();
            this.ColumnStatus = new DataGridViewTextBoxColumn();
            this.ColumnLag = new DataGridViewTextBoxColumn();
            this.ColumnState = new DataGridViewTextBoxColumn();
            ((ISupportInitialize)(this.gridBcMirrors)).BeginInit();
            this.SuspendLayout();
            // 
            // gridBcMirrors
            // 
            this.gridBcMirrors.AllowUserToAddRows = false;
            this.gridBcMirrors.AllowUserToDeleteRows = false;
            this.gridBcMirrors.AllowUserToResizeRows = false;
            this.gridBcMirrors.BackgroundColor = SystemColors.ControlLightLight;
            this.gridBcMirrors.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridBcMirrors.Columns.AddRange(new DataGridViewColumn[] { this.ColumnVolume, this.ColumnMirror, this.ColumnStatus, this.ColumnLag, this.ColumnState });
            this.gridBcMirrors.Dock = DockStyle.Fill;
            this.gridBcMirrors.Location = new Point(0, 0);
            this.gridBcMirrors.MultiSelect = false;
            this.gridBcMirrors.Name = "gridBcMirrors";
            this.gridBcMirrors.RowHeadersVisible = false;
            this.gridBcMirrors.Size = new Size(600, 300);
            this.gridBcMirrors.TabIndex = 0;
            // 
            // columns
            // 
            this.ColumnVolume.HeaderText = "Volume";
            this.ColumnVolume.Name = "ColumnVolume";
            this.ColumnVolume.ReadOnly = true;
            this.ColumnVolume.Width = 140;
            this.ColumnMirror.HeaderText = "SnapMirror";
            this.ColumnMirror.Name = "ColumnMirror";
            this.ColumnMirror.Width = 180;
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
            // SMMChooseMirror
            // 
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.gridBcMirrors);
            this.Name = "SMMChooseMirror";
            this.Size = new Size(600, 300);
            ((ISupportInitialize)(this.gridBcMirrors)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
