/*
 * Edits the log disk list of each storage group, which belongs to the move page. The grid is
 * filled from that list on every activation and written back into it only when the user presses
 * Next. m_LogDisk refers to the move page's own list, so edits made here are visible there too.
 * After saving, Next picks the SMTP move page or the SIF move page, depending on the agent's
 * Exchange version.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GaldaLor.SnapManager.SMEServices;
using SMEStrings;
using SMEUICommon;
using SMUIBaseLib;

namespace SMEUISnapin
{
    /// <summary>
    /// Configuration wizard: where the transaction logs of each storage group go.
    /// </summary>
    public class SMEWzConfigMoveLogs : UserControl, ISMWizardPage
    {
        protected SMWizBase m_smWz;
        public SMEConfigureWz m_Wizard;
        public SMEAgent m_Agent;

        public Label labelLogs;
        public DataGridView gridLogs;
        /// <summary>
        /// One entry per storage group of the move page; an empty entry keeps Exchange's log disk.
        /// </summary>
        public List<string> m_LogDisk;
        /// <summary>
        /// Starts true, so the page counts as modified before any edit. SaveLogDisks only ever sets
        /// it and never clears it.
        /// </summary>
        public bool m_bModified = true;

        private void FillLogDisks()
        {
            SMEWzConfigMove ctlMove = m_Wizard.ctlMove;
            // Shares the move page's list object rather than copying it.
            m_LogDisk = ctlMove.m_LogDisk;
            // Columns are added once, on the first fill, and later fills only rebuild the rows.
            // The storage-group column is read-only, so only the disk column can be edited.
            if (gridLogs.Columns.Count == 0)
            {
                gridLogs.Columns.Add("SG", StringTable.GetString("SMEUISNAPIN_STR_RT_SG_3075"));
                gridLogs.Columns.Add("Disk", StringTable.GetString("SMEUISNAPIN_CONFIG_MOVE_3027"));
                gridLogs.Columns[0].ReadOnly = true;
            }
            // Rows are cleared before the null checks, so missing data gives an empty grid.
            gridLogs.Rows.Clear();
            if (ctlMove.m_pExInfo == null || ctlMove.m_pExInfo.rgSG == null || m_LogDisk == null)
            {
                return;
            }
            // Stops at the shorter of rgSG and m_LogDisk; for example, 3 groups and 2 disks give 2
            // rows. Row i pairs rgSG[i] with m_LogDisk[i], and a null group shows an empty name.
            for (int i = 0; i < ctlMove.m_pExInfo.rgSG.Length && i < m_LogDisk.Count; i++)
            {
                SmeStorageGroupInfo sg = ctlMove.m_pExInfo.rgSG[i];
                gridLogs.Rows.Add(sg == null ? string.Empty : sg.strSGName, m_LogDisk[i]);
            }
        }

        private void SaveLogDisks()
        {
            // Writes rows back by position, so row i updates m_LogDisk[i]. Grid rows beyond the
            // list's length are ignored.
            if (m_LogDisk == null)
            {
                return;
            }
            for (int i = 0; i < gridLogs.Rows.Count && i < m_LogDisk.Count; i++)
            {
                // A cleared cell holds null and is stored as an empty string. For example,
                // clearing row 1 while m_LogDisk[1] is "L:" stores "" and sets m_bModified.
                string strDisk = gridLogs.Rows[i].Cells[1].Value as string ?? string.Empty;
                if (strDisk != m_LogDisk[i])
                {
                    m_LogDisk[i] = strDisk;
                    m_bModified = true;
                }
            }
        }

        public SMEWzConfigMoveLogs(SMEAgent exAgent)
        {
            m_Agent = exAgent;
            InitializeComponent();
            this.Tag = new SMWzPageMetadata(this);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.labelLogs = new Label();
            this.labelLogs.Location = new Point(16, 16);
            this.labelLogs.Name = "labelLogs";
            this.labelLogs.Size = new Size(420, 24);
            this.labelLogs.Text = "Log disk of each storage group (leave empty to keep the current one):";
            this.gridLogs = new DataGridView();
            this.gridLogs.Location = new Point(16, 48);
            this.gridLogs.Name = "gridLogs";
            this.gridLogs.Size = new Size(420, 160);
            this.gridLogs.AllowUserToAddRows = false;
            this.Controls.Add(this.labelLogs);
            this.Controls.Add(this.gridLogs);
            this.BackColor = SystemColors.ControlLightLight;
            this.Name = "SMEWzConfigMoveLogs";
            this.Size = new Size(480, 360);
            this.ResumeLayout(false);
        }

        public SMWizBase WzBase
        {
            get { return m_smWz; }
            set { m_smWz = value; }
        }

        public void Initialize(SMWizBase smWz)
        {
            m_smWz = smWz;
            m_Wizard = smWz as SMEConfigureWz;
        }

        public string PageTitle
        {
            get { return StringTable.GetString("SMEUISNAPIN_CONFIG_MOVE_3027"); }
        }

        public string NavigationID
        {
            get { return StringTable.GetString("SMEUISNAPIN_CONFIG_MOVE_3027"); }
        }

        public bool ShowBack { get { return true; } }
        public bool ShowNext { get { return true; } }
        public bool ShowCancel { get { return true; } }
        public bool ShowHelp { get { return false; } }
        public bool ShowFinish { get { return false; } }

        public void OnActivatePage()
        {
            // Refilling here discards grid edits that were not saved, such as edits made before
            // pressing Back, because only Next saves.
            FillLogDisks();
        }

        public void ActionNext()
        {
            try
            {
                Control ctlNext = NextPage();
                if (ctlNext == null)
                {
                    return;
                }
                SMWzPageMetadata pageData = this.Tag as SMWzPageMetadata;
                pageData.m_panelCurrent.Visible = false;
                m_smWz.AddtoWizard(this, ctlNext);
            }
            catch (Exception ex)
            {
                MessageBox.Show(StringTable.GetString("SMEUISNAPIN_ANERROROCCURRED_1903") + ex.Message,
                    StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The page that follows this one.
        /// </summary>
        private Control NextPage()
        {
            // Saves first, so the shared list is up to date whichever page follows.
            SaveLogDisks();
            // At or below the 2007 version constant, the SMTP page comes next, but only if it
            // exists. A null ctlMoveSMTP, or any later version, leads to the SIF page.
            if (m_Agent.m_Data.lSpecVersion <= SMEKeyStrings.EXCHANGE_VERSION_2007 && m_Wizard.ctlMoveSMTP != null)
            {
                return m_Wizard.ctlMoveSMTP;
            }
            return m_Wizard.ctlMoveSIF;
        }

        public void ActionBack()
        {
            SMWzPageMetadata pageData = this.Tag as SMWzPageMetadata;
            pageData.m_panelCurrent.Visible = false;
            // Back does not save the grid, so edits not yet saved are lost when the page is filled
            // again.
            m_smWz.ShowWizardPage(pageData.m_wzPrev, true);
        }

        public void ActionHelp()
        {
        }

        public bool ActionCancel()
        {
            return true;
        }

        public bool ActionFinish()
        {
            return true;
        }
    }
}
