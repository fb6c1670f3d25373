/*
 * A fixed dialog that shows, read-only, the MTA database directory from m_pExInfo. The caller sets
 * m_pExInfo after construction. OnLoad copies it into the box when the form first loads, and a
 * null m_pExInfo leaves the box empty.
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
    /// Properties of the MTA: its database directory.
    /// </summary>
    public class SMEMTAPropDlg : Form
    {
        public Label labelMTA;
        public TextBox textMTA;
        public Button buttonOK;
        public Button buttonCancel;
        public SMEAgent m_Agent;
        public SmeExchangeInfo m_pExInfo;
        public SmeLunList m_pVldList;

        private void OnLoad(object sender, EventArgs e)
        {
            // Set at load so the box can't be edited.
            textMTA.ReadOnly = true;
            if (m_pExInfo != null)
            {
                textMTA.Text = m_pExInfo.strMtaDbDir;
            }
        }

        public SMEMTAPropDlg(SMEAgent agent)
        {
            m_Agent = agent;
            InitializeComponent();
            // Hooked after InitializeComponent so textMTA exists when the handler runs.
            Load += new EventHandler(OnLoad);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.labelMTA = new Label();
            this.labelMTA.Location = new Point(16, 16);
            this.labelMTA.Name = "labelMTA";
            this.labelMTA.Size = new Size(420, 24);
            this.labelMTA.Text = "MTA database directory:";
            this.textMTA = new TextBox();
            this.textMTA.Location = new Point(16, 48);
            this.textMTA.Name = "textMTA";
            this.textMTA.Size = new Size(300, 24);
            this.Controls.Add(this.labelMTA);
            this.Controls.Add(this.textMTA);
            this.buttonOK = new Button();
            this.buttonOK.Text = "OK";
            this.buttonOK.Location = new Point(232, 88);
            this.buttonOK.Size = new Size(90, 24);
            this.buttonOK.DialogResult = DialogResult.OK;
            this.buttonCancel = new Button();
            this.buttonCancel.Text = "Close";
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
            this.Name = "SMEMTAPropDlg";
            this.Text = "MTA Properties";
            this.ResumeLayout(false);
        }
    }
}
