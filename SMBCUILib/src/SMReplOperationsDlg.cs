/*
 * A resizable dialog that embeds an SMMirrorStatus grid and inserts an editable check-box column
 * at index 0 of its grid. Start and Cancel are anchored to the bottom right, and the grid grows
 * with the form.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SMBCUILib
{
    /// <summary>
    /// Lists the mirrors an operation (break, resync, release) would act on, each with a tick in
    /// the first column. Start closes with DialogResult.OK; a subclass may set DialogResult back
    /// to None to keep it open.
    /// </summary>
    public class SMReplOperationsDlg : Form
    {
        private IContainer components = null;
        public Label labelInfo;
        public SMMirrorStatus smMirrors;
        /// <summary>
        /// After it is inserted at index 0, every status column moves up by one index: Source
        /// becomes column 1.
        /// </summary>
        public DataGridViewCheckBoxColumn ColumnSelect;
        public Button buttonStart;
        public Button buttonCancel;

        public SMReplOperationsDlg()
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
            this.labelInfo = new Label();
            this.smMirrors = new SMMirrorStatus();
            this.ColumnSelect = new DataGridViewCheckBoxColumn();
            this.buttonStart = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();
            // 
            // labelInfo
            // 
            this.labelInfo.Location = new Point(12, 9);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new Size(600, 30);
            this.labelInfo.TabIndex = 0;
            this.labelInfo.Text = "Select the SnapMirror relationships to act on and click Start.";
            // 
            // ColumnSelect: the tick column goes first, ahead of the status columns
            // 
            this.ColumnSelect.HeaderText = "";
            this.ColumnSelect.Name = "ColumnSelect";
            this.ColumnSelect.Width = 30;
            this.smMirrors.gridBcSites.Columns.Insert(0, this.ColumnSelect);
            // 
            // smMirrors
            // 
            this.smMirrors.Location = new Point(12, 42);
            this.smMirrors.Name = "smMirrors";
            this.smMirrors.Size = new Size(640, 260);
            this.smMirrors.TabIndex = 1;
            this.smMirrors.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            // 
            // buttonStart
            // 
            this.buttonStart.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonStart.DialogResult = DialogResult.OK;
            this.buttonStart.Location = new Point(496, 312);
            this.buttonStart.Name = "buttonStart";
            this.buttonStart.Size = new Size(75, 23);
            this.buttonStart.TabIndex = 2;
            this.buttonStart.Text = "&Start";
            this.buttonStart.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(577, 312);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(75, 23);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "&Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // SMReplOperationsDlg
            // 
            this.AcceptButton = this.buttonStart;
            this.CancelButton = this.buttonCancel;
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(664, 347);
            this.Controls.Add(this.labelInfo);
            this.Controls.Add(this.smMirrors);
            this.Controls.Add(this.buttonStart);
            this.Controls.Add(this.buttonCancel);
            this.MinimizeBox = false;
            this.Name = "SMReplOperationsDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "SnapMirror Operations";
            this.ResumeLayout(false);
        }
    }
}
