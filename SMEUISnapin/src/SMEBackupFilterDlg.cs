/*
 * Shows the current active/passive database filter as three radio choices and, on OK, builds a new
 * filter in m_treeFilter. The new filter carries over the server data the old one held and records
 * whether the choice differs from it. m_treeFilter is assigned only by OK, so the caller reads it
 * after an OK result.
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
    /// The database filter of the backup view (DAG): active or passive copies.
    /// </summary>
    public class SMEBackupFilterDlg : Form
    {
        public RadioButton radioAll;
        public RadioButton radioActive;
        public RadioButton radioPassive;
        public Button buttonOK;
        public Button buttonCancel;
        public SMEBackupTreeFilter m_treeFilter;
        private SMEBackupTreeFilter m_treeFilterOld;

        public SMEBackupFilterDlg(SMEBackupTreeFilter treeFilter)
        {
            InitializeComponent();
            // A null filter is treated as a default filter, so the old-filter reads below and in
            // buttonOK_Click never see null.
            m_treeFilterOld = treeFilter ?? new SMEBackupTreeFilter();
            radioActive.Checked = m_treeFilterOld.bActiveDBOnly && !m_treeFilterOld.bPassiveDBOnly;
            radioPassive.Checked = m_treeFilterOld.bPassiveDBOnly && !m_treeFilterOld.bActiveDBOnly;
            // All is chosen whenever the two flags agree, either both set, as OK writes for All,
            // or both clear.
            radioAll.Checked = !radioActive.Checked && !radioPassive.Checked;
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.radioAll = new RadioButton();
            this.radioAll.Location = new Point(16, 16);
            this.radioAll.Name = "radioAll";
            this.radioAll.Size = new Size(420, 24);
            this.radioAll.Text = "All databases";
            this.radioActive = new RadioButton();
            this.radioActive.Location = new Point(16, 48);
            this.radioActive.Name = "radioActive";
            this.radioActive.Size = new Size(420, 24);
            this.radioActive.Text = "Active databases only";
            this.radioPassive = new RadioButton();
            this.radioPassive.Location = new Point(16, 80);
            this.radioPassive.Name = "radioPassive";
            this.radioPassive.Size = new Size(420, 24);
            this.radioPassive.Text = "Passive databases only";
            this.Controls.Add(this.radioAll);
            this.Controls.Add(this.radioActive);
            this.Controls.Add(this.radioPassive);
            this.buttonOK = new Button();
            this.buttonOK.Text = "OK";
            this.buttonOK.Location = new Point(232, 120);
            this.buttonOK.Size = new Size(90, 24);
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            this.buttonCancel = new Button();
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Location = new Point(332, 120);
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
            this.ClientSize = new Size(440, 160);
            this.Name = "SMEBackupFilterDlg";
            this.Text = "Database Filter";
            this.ResumeLayout(false);
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            m_treeFilter = new SMEBackupTreeFilter();
            // Both flags set stands for All: All gives true/true, Active gives true/false and
            // Passive gives false/true. The constructor maps true/true back to All.
            m_treeFilter.bActiveDBOnly = radioAll.Checked || radioActive.Checked;
            m_treeFilter.bPassiveDBOnly = radioAll.Checked || radioPassive.Checked;
            m_treeFilter.modifiedByUser = true;
            // The server data the view loaded, so the tree is filtered from it instead of fetched (and reset) again.
            m_treeFilter.SetExchangeInfoForFilter(m_treeFilterOld.exInfoLast, m_treeFilterOld.listLUNLast);
            // The refresh flag comes from comparing the new filter against the old one.
            m_treeFilter.refreshWithFilter = m_treeFilter.HaveInputValuesChanged(m_treeFilterOld);
            // The OK button has no DialogResult of its own, so setting it here, after the filter
            // is built, closes the modal dialog.
            DialogResult = DialogResult.OK;
        }
    }
}
