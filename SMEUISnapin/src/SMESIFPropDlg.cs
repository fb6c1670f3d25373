/*
 * Shows the current SnapInfo directory read-only and lets the user type a new one or browse for
 * it. The two enable flags are read only on Load, so they must be set before the form is shown.
 * textCurSIF is not filled here, and the chosen path is only reachable through textNewSIF.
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
    /// Properties of the SnapInfo directory: the current and the new location.
    /// </summary>
    public class SMESIFPropDlg : Form
    {
        public Label labelCur;
        public TextBox textCurSIF;
        public Label labelNew;
        public TextBox textNewSIF;
        public Button buttonBrowse;
        public Button buttonOK;
        public Button buttonCancel;
        public SMEAgent m_Agent;
        public SmeExchangeInfo m_pExInfo;
        public SmeLunList m_pVldList;
        /// <summary>
        /// Read on Load to enable the Browse button and the new-path box; both flags default to
        /// true.
        /// </summary>
        public bool m_bEnableBrowse = true;
        public bool m_bEnableNew = true;

        private void OnLoad(object sender, EventArgs e)
        {
            textCurSIF.ReadOnly = true;
            textNewSIF.Enabled = m_bEnableNew;
            buttonBrowse.Enabled = m_bEnableBrowse;
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog dlg = new FolderBrowserDialog();
            // The browser starts at whatever path is typed, and a cancelled browse leaves the text
            // unchanged.
            dlg.SelectedPath = textNewSIF.Text;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                textNewSIF.Text = dlg.SelectedPath;
            }
        }

        public SMESIFPropDlg(SMEAgent agent)
        {
            m_Agent = agent;
            InitializeComponent();
            Load += new EventHandler(OnLoad);
            buttonBrowse.Click += new EventHandler(buttonBrowse_Click);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.labelCur = new Label();
            this.labelCur.Location = new Point(16, 16);
            this.labelCur.Name = "labelCur";
            this.labelCur.Size = new Size(420, 24);
            this.labelCur.Text = "Current SnapInfo directory:";
            this.textCurSIF = new TextBox();
            this.textCurSIF.Location = new Point(16, 48);
            this.textCurSIF.Name = "textCurSIF";
            this.textCurSIF.Size = new Size(300, 24);
            this.labelNew = new Label();
            this.labelNew.Location = new Point(16, 80);
            this.labelNew.Name = "labelNew";
            this.labelNew.Size = new Size(420, 24);
            this.labelNew.Text = "New SnapInfo directory:";
            this.textNewSIF = new TextBox();
            this.textNewSIF.Location = new Point(16, 112);
            this.textNewSIF.Name = "textNewSIF";
            this.textNewSIF.Size = new Size(300, 24);
            this.buttonBrowse = new Button();
            this.buttonBrowse.Location = new Point(16, 144);
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.Size = new Size(120, 24);
            this.buttonBrowse.Text = "Browse...";
            this.Controls.Add(this.labelCur);
            this.Controls.Add(this.textCurSIF);
            this.Controls.Add(this.labelNew);
            this.Controls.Add(this.textNewSIF);
            this.Controls.Add(this.buttonBrowse);
            this.buttonOK = new Button();
            this.buttonOK.Text = "OK";
            this.buttonOK.Location = new Point(232, 184);
            this.buttonOK.Size = new Size(90, 24);
            this.buttonOK.DialogResult = DialogResult.OK;
            this.buttonCancel = new Button();
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Location = new Point(332, 184);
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
            this.ClientSize = new Size(440, 224);
            this.Name = "SMESIFPropDlg";
            this.Text = "SnapInfo Properties";
            this.ResumeLayout(false);
        }
    }
}
