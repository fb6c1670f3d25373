/*
 * Shows the databases of the backup chosen on the previous page as a check-box grid and records
 * which ones the user keeps. Each activation rebuilds the rows from the storage-group info held by
 * the wizard's shared tree provider, with every row checked. On Next, ValidatePage collects the
 * display names of the checked rows into the page data and refuses an empty selection. Otherwise
 * the panel is hidden and the options page is added to the wizard.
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
    /// Restore wizard: the databases of the backup to restore.
    /// </summary>
    public class SMEWzRstDBs : UserControl, ISMWizardPage
    {
        protected SMWizBase m_smWz;
        public SMERestoreWz m_Wizard;
        public SMEAgent m_Agent;

        protected SMEWzRstDBsData m_pageData = new SMEWzRstDBsData();
        public SMEWzRstDBsData WzPageData
        {
            get { return m_pageData; }
            set { m_pageData = value; }
        }

        public Label labelDBs;
        public DataGridView gridDatabase;
        public Label labelNewLogPath;
        public TextBox textNewLogPath;
        /// <summary>
        /// One row per database of the chosen backup's storage group: a check box and the name;
        /// the row Tag holds the SmeDatabaseInfo.
        /// </summary>
        private void FillDatabases()
        {
            // Columns are created only on the first fill; later activations reuse them, so the
            // check box and name columns are never duplicated.
            if (gridDatabase.Columns.Count == 0)
            {
                gridDatabase.Columns.Add(new DataGridViewCheckBoxColumn());
                gridDatabase.Columns.Add("Database", StringTable.GetString("SMEUISNAPIN_STR_RT_SG_3075"));
                gridDatabase.Columns[1].ReadOnly = true;
                gridDatabase.Columns[1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            }
            // Rows are rebuilt on every call, which also resets any boxes the user unchecked
            // earlier back to checked.
            gridDatabase.Rows.Clear();
            // The backup page creates the provider on its first activation. Until then, or when
            // the provider has no storage group or database array, the grid stays empty and
            // ValidatePage will refuse Next.
            SmeStorageGroupInfo sg = m_Wizard.m_Provider != null ? m_Wizard.m_Provider.m_rgSGInfo : null;
            if (sg == null || sg.rgDatabase == null)
            {
                return;
            }
            foreach (SmeDatabaseInfo db in sg.rgDatabase)
            {
                if (db == null)
                {
                    // Null entries in the database array are skipped rather than shown as blank
                    // rows.
                    continue;
                }
                // Values follow column order: true for the check box, then the display name; Add
                // returns the new row's index, which is then used to attach the info object.
                int n = gridDatabase.Rows.Add(true, db.strDatabaseDisplayName);
                gridDatabase.Rows[n].Tag = db;
            }
        }

        public SMEWzRstDBs()
        {
            InitializeComponent();
            // The metadata in Tag supplies the panel and previous page that ActionNext and
            // ActionBack use.
            this.Tag = new SMWzPageMetadata(this);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.labelDBs = new Label();
            this.labelDBs.Location = new Point(16, 16);
            this.labelDBs.Name = "labelDBs";
            this.labelDBs.Size = new Size(420, 24);
            this.labelDBs.Text = "Select the databases to restore:";
            this.gridDatabase = new DataGridView();
            this.gridDatabase.Location = new Point(16, 48);
            this.gridDatabase.Name = "gridDatabase";
            this.gridDatabase.Size = new Size(420, 160);
            this.gridDatabase.AllowUserToAddRows = false;
            this.labelNewLogPath = new Label();
            this.labelNewLogPath.Location = new Point(16, 216);
            this.labelNewLogPath.Name = "labelNewLogPath";
            this.labelNewLogPath.Size = new Size(420, 24);
            this.labelNewLogPath.Text = "New log path (archive restore to a recovery storage group):";
            this.textNewLogPath = new TextBox();
            this.textNewLogPath.Location = new Point(16, 248);
            this.textNewLogPath.Name = "textNewLogPath";
            this.textNewLogPath.Size = new Size(300, 24);
            this.Controls.Add(this.labelDBs);
            this.Controls.Add(this.gridDatabase);
            this.Controls.Add(this.labelNewLogPath);
            this.Controls.Add(this.textNewLogPath);
            this.BackColor = SystemColors.ControlLightLight;
            this.Name = "SMEWzRstDBs";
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
            // Left null when the base is not a restore wizard; FillDatabases and NextPage
            // dereference it.
            m_Wizard = smWz as SMERestoreWz;
            if (m_Wizard != null)
            {
                m_Agent = m_Wizard.m_Agent;
            }
        }

        public string PageTitle
        {
            get { return StringTable.GetString("SMEUISNAPIN_STR_RT_NAV2_3063"); }
        }

        public string NavigationID
        {
            get { return StringTable.GetString("SMEUISNAPIN_STR_RT_NAV2_3063"); }
        }

        public bool ShowBack { get { return true; } }
        public bool ShowNext { get { return true; } }
        public bool ShowCancel { get { return true; } }
        public bool ShowHelp { get { return false; } }
        public bool ShowFinish { get { return false; } }

        public void OnActivatePage()
        {
            // Called on every activation, so returning from a later page shows a fresh, fully
            // checked list built from the current provider.
            FillDatabases();
        }

        public void ActionNext()
        {
            try
            {
                // On refusal the message has already been shown and the selection list holds
                // nothing.
                if (!ValidatePage())
                {
                    return;
                }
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
            return m_Wizard.ctlRstOptions;
        }

        /// <summary>
        /// Checks the page before the wizard moves on; shows the reason when it refuses.
        /// </summary>
        public bool ValidatePage()
        {
            // A new list on each call, so names collected in an earlier pass do not carry over.
            m_pageData.m_lstSelectedItems = new List<string>();
            foreach (DataGridViewRow row in gridDatabase.Rows)
            {
                // The is-bool test treats a cell with no value as unchecked instead of failing the
                // cast. Example: three rows with the middle one unchecked yield a list of the
                // first and third names.
                if (row.Cells[0].Value is bool && (bool)row.Cells[0].Value)
                {
                    // Stores the display name from column 1, not the SmeDatabaseInfo held in the
                    // row Tag.
                    m_pageData.m_lstSelectedItems.Add(row.Cells[1].Value as string);
                }
            }
            if (m_pageData.m_lstSelectedItems.Count == 0)
            {
                MessageBox.Show(StringTable.GetString("SMEUISNAPIN_MSG_NOSGSSEL_3040"), StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            return true;
        }

        public void ActionBack()
        {
            SMWzPageMetadata pageData = this.Tag as SMWzPageMetadata;
            pageData.m_panelCurrent.Visible = false;
            m_smWz.ShowWizardPage(pageData.m_wzPrev, true);
        }

        public void ActionHelp()
        {
        }

        public bool ActionCancel()
        {
            // This page always allows Cancel.
            return true;
        }

        public bool ActionFinish()
        {
            return true;
        }
    }
}
