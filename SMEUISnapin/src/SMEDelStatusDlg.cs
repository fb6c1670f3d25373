/*
 * Status dialog for a delete-backups run. It starts with a "Deleting backups..." label. When the
 * run ends, OnOperationEnd shows the outcome and relabels Cancel as Close.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GaldaLor.SnapManager.SMEServices;
using SMEStrings;
using SMEUICommon;

namespace SMEUISnapin
{
    /// <summary>
    /// Progress of a delete-backups run: the snapshots previewed for deletion and the result.
    /// </summary>
    public class SMEDelStatusDlg : Form
    {
        public Label labelStatus;
        public ListBox listSnapshots;
        public Button buttonOK;
        public Button buttonCancel;
        public SmeDeleteSnapshotsPreviewList m_pDelPreviewSnapList;

        private delegate void OnOperationEndDelegate(bool bFailed, bool bPost);

        /// <summary>
        /// Shows the result when the delete run ends; may be called from the worker thread.
        /// </summary>
        public void OnOperationEnd(bool bFailed, bool bPost)
        {
            if (InvokeRequired)
            {
                // BeginInvoke posts the call to the UI thread without blocking the worker. The
                // re-entered call then takes the branch below.
                BeginInvoke(new OnOperationEndDelegate(OnOperationEnd), bFailed, bPost);
                return;
            }
            labelStatus.Text = bFailed ? StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041") : "Done";
            // Only the caption changes; the button still closes the dialog with
            // DialogResult.Cancel.
            buttonCancel.Text = "Close";
        }

        public SMEDelStatusDlg()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.labelStatus = new Label();
            this.labelStatus.Location = new Point(16, 16);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new Size(420, 24);
            this.labelStatus.Text = "Deleting backups...";
            this.listSnapshots = new ListBox();
            this.listSnapshots.Location = new Point(16, 48);
            this.listSnapshots.Name = "listSnapshots";
            this.listSnapshots.Size = new Size(420, 24);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.listSnapshots);
            this.buttonOK = new Button();
            this.buttonOK.Text = "OK";
            this.buttonOK.Location = new Point(232, 88);
            this.buttonOK.Size = new Size(90, 24);
            this.buttonOK.DialogResult = DialogResult.OK;
            this.buttonCancel = new Button();
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Location = new Point(332, 88);
            this.buttonCancel.Size = new Size(90, 24);
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(440, 128);
            this.Name = "SMEDelStatusDlg";
            this.Text = "Delete Backups";
            this.ResumeLayout(false);
        }
    }
}
