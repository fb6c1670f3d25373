/*
 * Shows a storage group's name, log path and system path in three read-only text boxes. The caller
 * sets m_pExInfo and passes the group's position through SetSGVLDIndex before the form loads. On
 * Load the SG property picks that entry from m_pExInfo.rgSG and copies its three strings into the
 * boxes. If any needed part is missing or the position is out of range, the boxes stay empty.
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
    /// Properties of a storage group: its name, log and system paths.
    /// </summary>
    public class SMESGPropDlg : Form
    {
        public Label labelName;
        public TextBox textName;
        public Label labelLog;
        public TextBox textLog;
        public Label labelSys;
        public TextBox textSys;
        public Button buttonOK;
        public Button buttonCancel;
        public SMEAgent m_Agent;
        public SmeExchangeInfo m_pExInfo;
        public SmeLunList m_pVldList;
        private ItemData m_lpState;

        /// <summary>
        /// The storage group (and database) the dialog shows.
        /// </summary>
        public void SetSGVLDIndex(ItemData lpState)
        {
            m_lpState = lpState;
        }

        /// <summary>
        /// Null unless m_pExInfo, m_lpState and rgSG are all set and nSg is a valid index. For
        /// example, with three groups nSg 2 gives rgSG[2], while nSg 3 or -1 gives null.
        /// </summary>
        private SmeStorageGroupInfo SG
        {
            get
            {
                if (m_pExInfo == null || m_lpState == null || m_pExInfo.rgSG == null || m_lpState.nSg < 0 || m_lpState.nSg >= m_pExInfo.rgSG.Length)
                    return null;
                return m_pExInfo.rgSG[m_lpState.nSg];
            }
        }

        private void OnLoad(object sender, EventArgs e)
        {
            SmeStorageGroupInfo sg = SG;
            if (sg == null)
                return;
            textName.Text = sg.strSGName;
            textLog.Text = sg.strLOG;
            textSys.Text = sg.strSGSysPath;
        }

        public SMESGPropDlg(SMEAgent agent)
        {
            m_Agent = agent;
            InitializeComponent();
            Load += new EventHandler(OnLoad);
            // The boxes only display values; nothing in this form writes them back to the storage
            // group.
            textName.ReadOnly = textLog.ReadOnly = textSys.ReadOnly = true;
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.labelName = new Label();
            this.labelName.Location = new Point(16, 16);
            this.labelName.Name = "labelName";
            this.labelName.Size = new Size(420, 24);
            this.labelName.Text = "Storage group:";
            this.textName = new TextBox();
            this.textName.Location = new Point(16, 48);
            this.textName.Name = "textName";
            this.textName.Size = new Size(300, 24);
            this.labelLog = new Label();
            this.labelLog.Location = new Point(16, 80);
            this.labelLog.Name = "labelLog";
            this.labelLog.Size = new Size(420, 24);
            this.labelLog.Text = "Log path:";
            this.textLog = new TextBox();
            this.textLog.Location = new Point(16, 112);
            this.textLog.Name = "textLog";
            this.textLog.Size = new Size(300, 24);
            this.labelSys = new Label();
            this.labelSys.Location = new Point(16, 144);
            this.labelSys.Name = "labelSys";
            this.labelSys.Size = new Size(420, 24);
            this.labelSys.Text = "System path:";
            this.textSys = new TextBox();
            this.textSys.Location = new Point(16, 176);
            this.textSys.Name = "textSys";
            this.textSys.Size = new Size(300, 24);
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.textName);
            this.Controls.Add(this.labelLog);
            this.Controls.Add(this.textLog);
            this.Controls.Add(this.labelSys);
            this.Controls.Add(this.textSys);
            this.buttonOK = new Button();
            this.buttonOK.Text = "OK";
            this.buttonOK.Location = new Point(232, 216);
            this.buttonOK.Size = new Size(90, 24);
            this.buttonOK.DialogResult = DialogResult.OK;
            this.buttonCancel = new Button();
            this.buttonCancel.Text = "Close";
            this.buttonCancel.Location = new Point(332, 216);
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
            this.ClientSize = new Size(440, 256);
            this.Name = "SMESGPropDlg";
            this.Text = "Storage Group Properties";
            this.ResumeLayout(false);
        }
    }
}
