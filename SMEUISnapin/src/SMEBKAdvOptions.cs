/*
 * A modal dialog for advanced backup options. It is filled by SetInitialState and read back by
 * GetResultState after it closes. Several warning flags, a deletion amount and a host map have no
 * control of their own. They are held in private fields and handed back unchanged, so the caller's
 * state survives the round trip.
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
    /// Advanced backup options: log truncation, backups on the passive copies, backup type.
    /// </summary>
    public class SMEBKAdvOptions : Form
    {
        public CheckBox checkNoTruncate;
        public CheckBox checkCCRSecondary;
        public CheckBox checkRemoteBk;
        public RadioButton radioFullBackup;
        public RadioButton radioCopyBackup;
        public Button buttonOK;
        public Button buttonCancel;
        public SMEAgent m_Agent;
        public List<string> m_lstSelSGs;
        public List<string> m_lstExchHosts;
        public SmeExchangeInfo m_exInfo;
        private bool m_bSecondaryCopyBkExtraWarned;
        private float m_fSecondaryCopyBkDelAmt;
        private bool m_bSecondaryCopyBkDelExcess;
        private Dictionary<string, bool> m_lstSecondaryCopyBkHosts;
        private bool m_bPrimaryCopyBackupWarned;

        public void SetInitialState(bool bNoBackTruncatedLog, bool bDoCCRSecondary, bool bDoRemoteBkOnCCRSecondary, bool bSecondaryCopyBkExtraWarned, float fSecondaryCopyBkDelAmt, bool bSecondaryCopyBkDelExcess, Dictionary<string, bool> lstSecondaryCopyBkHosts, EnumBackupType eBackupType, bool bPrimaryCopyBackupWarned)
        {
            checkNoTruncate.Checked = bNoBackTruncatedLog;
            checkCCRSecondary.Checked = bDoCCRSecondary;
            checkRemoteBk.Checked = bDoRemoteBkOnCCRSecondary;
            // Exactly one radio ends up checked. CopyBackup selects copy, and any other
            // EnumBackupType value falls back to full.
            radioCopyBackup.Checked = eBackupType == EnumBackupType.CopyBackup;
            radioFullBackup.Checked = !radioCopyBackup.Checked;
            m_bSecondaryCopyBkExtraWarned = bSecondaryCopyBkExtraWarned;
            m_fSecondaryCopyBkDelAmt = fSecondaryCopyBkDelAmt;
            m_bSecondaryCopyBkDelExcess = bSecondaryCopyBkDelExcess;
            // The dictionary reference is stored, not copied, so GetResultState returns the very
            // instance the caller passed in.
            m_lstSecondaryCopyBkHosts = lstSecondaryCopyBkHosts;
            m_bPrimaryCopyBackupWarned = bPrimaryCopyBackupWarned;
            // The passive-copy options are enabled only when an agent is present and its data
            // reports DAG or CCR. With a null agent they are disabled, yet their checked state is
            // still set from the arguments above.
            bool bCluster = m_Agent != null && (m_Agent.m_Data.m_bDAG || m_Agent.m_Data.m_bIsCCR);
            checkCCRSecondary.Enabled = bCluster;
            checkRemoteBk.Enabled = bCluster;
        }

        public void GetResultState(ref bool bNoBackTruncatedLog, ref bool bDoCCRSecondary, ref bool bDoRemoteBkOnCCRSecondary, ref bool bSecondaryCopyBkExtraWarned, ref float fSecondaryCopyBkDelAmt, ref bool bSecondaryCopyBkDelExcess, ref Dictionary<string, bool> lstSecondaryCopyBkHosts, ref EnumBackupType eBackupType, ref bool bPrimaryCopyBackupWarned)
        {
            bNoBackTruncatedLog = checkNoTruncate.Checked;
            bDoCCRSecondary = checkCCRSecondary.Checked;
            bDoRemoteBkOnCCRSecondary = checkRemoteBk.Checked;
            bSecondaryCopyBkExtraWarned = m_bSecondaryCopyBkExtraWarned;
            fSecondaryCopyBkDelAmt = m_fSecondaryCopyBkDelAmt;
            bSecondaryCopyBkDelExcess = m_bSecondaryCopyBkDelExcess;
            lstSecondaryCopyBkHosts = m_lstSecondaryCopyBkHosts;
            // The type is derived from radioCopyBackup alone, mirroring how SetInitialState set
            // the pair.
            eBackupType = radioCopyBackup.Checked ? EnumBackupType.CopyBackup : EnumBackupType.FullBackup;
            bPrimaryCopyBackupWarned = m_bPrimaryCopyBackupWarned;
        }

        public SMEBKAdvOptions(SMEAgent agent, List<string> lstSelSGs, List<string> lstExchHosts, SmeExchangeInfo exInfo)
        {
            m_Agent = agent;
            m_lstSelSGs = lstSelSGs;
            m_lstExchHosts = lstExchHosts;
            m_exInfo = exInfo;
            // The fields are stored before the controls are built. SetInitialState reads m_Agent
            // and the controls, so it must be called only after construction.
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.checkNoTruncate = new CheckBox();
            this.checkNoTruncate.Location = new Point(16, 16);
            this.checkNoTruncate.Name = "checkNoTruncate";
            this.checkNoTruncate.Size = new Size(420, 24);
            this.checkNoTruncate.Text = "Do not truncate the transaction logs";
            this.checkCCRSecondary = new CheckBox();
            this.checkCCRSecondary.Location = new Point(16, 48);
            this.checkCCRSecondary.Name = "checkCCRSecondary";
            this.checkCCRSecondary.Size = new Size(420, 24);
            this.checkCCRSecondary.Text = "Back up the passive copies";
            this.checkRemoteBk = new CheckBox();
            this.checkRemoteBk.Location = new Point(16, 80);
            this.checkRemoteBk.Name = "checkRemoteBk";
            this.checkRemoteBk.Size = new Size(420, 24);
            this.checkRemoteBk.Text = "Back up on the remote (passive) servers";
            this.radioFullBackup = new RadioButton();
            this.radioFullBackup.Location = new Point(16, 112);
            this.radioFullBackup.Name = "radioFullBackup";
            this.radioFullBackup.Size = new Size(420, 24);
            this.radioFullBackup.Text = "Full backup";
            this.radioCopyBackup = new RadioButton();
            this.radioCopyBackup.Location = new Point(16, 144);
            this.radioCopyBackup.Name = "radioCopyBackup";
            this.radioCopyBackup.Size = new Size(420, 24);
            this.radioCopyBackup.Text = "Copy backup";
            this.Controls.Add(this.checkNoTruncate);
            this.Controls.Add(this.checkCCRSecondary);
            this.Controls.Add(this.checkRemoteBk);
            this.Controls.Add(this.radioFullBackup);
            this.Controls.Add(this.radioCopyBackup);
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
            this.Name = "SMEBKAdvOptions";
            this.Text = "Advanced Options";
            this.ResumeLayout(false);
        }
    }
}
