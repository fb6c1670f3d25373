/*
 * Read-only dialog that shows one database's display name and database file path. Before showing
 * it, the caller assigns m_pExInfo and calls SetSGVLDIndex. On Load, OnLoad picks the storage
 * group by nSg through SG and the database by nDb, then fills the two text boxes. Any missing or
 * out-of-range piece leaves the boxes empty.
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
    /// Properties of a database: its name and file path.
    /// </summary>
    public class SMEDBPropDlg : Form
    {
        public Label labelName;
        public TextBox textName;
        public Label labelPath;
        public TextBox textPath;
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

        private SmeStorageGroupInfo SG
        {
            get
            {
                // A negative or too large nSg, or missing data, gives null rather than throwing.
                if (m_pExInfo == null || m_lpState == null || m_pExInfo.rgSG == null || m_lpState.nSg < 0 || m_lpState.nSg >= m_pExInfo.rgSG.Length)
                    return null;
                return m_pExInfo.rgSG[m_lpState.nSg];
            }
        }

        private void OnLoad(object sender, EventArgs e)
        {
            SmeStorageGroupInfo sg = SG;
            if (sg == null || sg.rgDatabase == null)
                return;
            foreach (SmeDatabaseInfo db in sg.rgDatabase)
            {
                // A negative nDb picks the first non-null database. Otherwise nDb is clamped to
                // the last index: with 3 databases, nDb 5 selects index 2. If that entry is null,
                // nothing matches.
                if (db != null && (m_lpState.nDb < 0 || db == sg.rgDatabase[Math.Min(m_lpState.nDb, sg.rgDatabase.Length - 1)]))
                {
                    textName.Text = db.strDatabaseDisplayName;
                    textPath.Text = db.strEDB;
                    break;
                }
            }
        }

        public SMEDBPropDlg(SMEAgent agent)
        {
            m_Agent = agent;
            InitializeComponent();
            // OnLoad runs only when the form is shown, so the state and m_pExInfo must be set
            // before ShowDialog.
            Load += new EventHandler(OnLoad);
            textName.ReadOnly = textPath.ReadOnly = true;
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.labelName = new Label();
            this.labelName.Location = new Point(16, 16);
            this.labelName.Name = "labelName";
            this.labelName.Size = new Size(420, 24);
            this.labelName.Text = "Database:";
            this.textName = new TextBox();
            this.textName.Location = new Point(16, 48);
            this.textName.Name = "textName";
            this.textName.Size = new Size(300, 24);
            this.labelPath = new Label();
            this.labelPath.Location = new Point(16, 80);
            this.labelPath.Name = "labelPath";
            this.labelPath.Size = new Size(420, 24);
            this.labelPath.Text = "Database file:";
            this.textPath = new TextBox();
            this.textPath.Location = new Point(16, 112);
            this.textPath.Name = "textPath";
            this.textPath.Size = new Size(300, 24);
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.textName);
            this.Controls.Add(this.labelPath);
            this.Controls.Add(this.textPath);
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
            this.Name = "SMEDBPropDlg";
            this.Text = "Database Properties";
            this.ResumeLayout(false);
        }
    }
}
