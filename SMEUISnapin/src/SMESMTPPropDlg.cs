/*
 * Shows one SMTP virtual server's number and queue directory read-only. The caller sets m_pExInfo
 * and m_dwIndex before the form loads. Load then reads rgSmtpVS[m_dwIndex] into the two boxes, and
 * leaves them empty when the list, the index or the entry is missing.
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
    /// Properties of an SMTP virtual server queue.
    /// </summary>
    public class SMESMTPPropDlg : Form
    {
        public Label labelServer;
        public TextBox textServer;
        public Label labelQueue;
        public TextBox textQueue;
        public Button buttonOK;
        public Button buttonCancel;
        public SMEAgent m_Agent;
        public SmeExchangeInfo m_pExInfo;
        public SmeLunList m_pVldList;
        /// <summary>
        /// Position in m_pExInfo.rgSmtpVS. With two entries, only 0 and 1 fill the boxes; any other
        /// value leaves them empty.
        /// </summary>
        public int m_dwIndex;

        private void OnLoad(object sender, EventArgs e)
        {
            textServer.ReadOnly = textQueue.ReadOnly = true;
            if (m_pExInfo == null || m_pExInfo.rgSmtpVS == null || m_dwIndex < 0 || m_dwIndex >= m_pExInfo.rgSmtpVS.Length || m_pExInfo.rgSmtpVS[m_dwIndex] == null)
                return;
            textServer.Text = m_pExInfo.rgSmtpVS[m_dwIndex].nSmtpVsi.ToString();
            textQueue.Text = m_pExInfo.rgSmtpVS[m_dwIndex].strStmpQueueDir;
        }

        public SMESMTPPropDlg(SMEAgent agent)
        {
            m_Agent = agent;
            InitializeComponent();
            Load += new EventHandler(OnLoad);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.labelServer = new Label();
            this.labelServer.Location = new Point(16, 16);
            this.labelServer.Name = "labelServer";
            this.labelServer.Size = new Size(420, 24);
            this.labelServer.Text = "SMTP virtual server:";
            this.textServer = new TextBox();
            this.textServer.Location = new Point(16, 48);
            this.textServer.Name = "textServer";
            this.textServer.Size = new Size(300, 24);
            this.labelQueue = new Label();
            this.labelQueue.Location = new Point(16, 80);
            this.labelQueue.Name = "labelQueue";
            this.labelQueue.Size = new Size(420, 24);
            this.labelQueue.Text = "Queue directory:";
            this.textQueue = new TextBox();
            this.textQueue.Location = new Point(16, 112);
            this.textQueue.Name = "textQueue";
            this.textQueue.Size = new Size(300, 24);
            this.Controls.Add(this.labelServer);
            this.Controls.Add(this.textServer);
            this.Controls.Add(this.labelQueue);
            this.Controls.Add(this.textQueue);
            this.buttonOK = new Button();
            this.buttonOK.Text = "OK";
            this.buttonOK.Location = new Point(232, 152);
            this.buttonOK.Size = new Size(90, 24);
            this.buttonOK.DialogResult = DialogResult.OK;
            this.buttonCancel = new Button();
            this.buttonCancel.Text = "Close";
            this.buttonCancel.Location = new Point(332, 152);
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
            this.ClientSize = new Size(440, 192);
            this.Name = "SMESMTPPropDlg";
            this.Text = "SMTP Properties";
            this.ResumeLayout(false);
        }
    }
}
