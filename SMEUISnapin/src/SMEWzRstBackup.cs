/*
 * Lets the user pick one backup from a restore tree and passes that choice to the rest of the
 * restore wizard. On first activation it builds a tree provider from the list control and the
 * agent, and stores it on the wizard. It then wires the tree's selection event and initializes the
 * tree. Selecting a backup fills the read-only text box and records the agent's server in the page
 * data. Next refuses while the box is blank and otherwise hides this panel and adds the databases
 * page to the wizard; Back returns to the previous page recorded in the page metadata.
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
    /// Restore wizard: the backup to restore.
    /// </summary>
    public class SMEWzRstBackup : UserControl, ISMWizardPage
    {
        protected SMWizBase m_smWz;
        public SMERestoreWz m_Wizard;
        public SMEAgent m_Agent;

        protected SMEWzRstBkupData m_pageData = new SMEWzRstBkupData();
        public SMEWzRstBkupData WzPageData
        {
            get { return m_pageData; }
            set { m_pageData = value; }
        }

        public Label labelBackup;
        public SMERestoreTree treeRestore;
        public SMList listRst;
        public Label labelSelected;
        public TextBox txtBackup;
        /// <summary>
        /// Set when the chosen backup must be verified before it is restored.
        /// </summary>
        public bool bIntVerRequired;
        /// <summary>
        /// Guards the one-time setup in OnActivatePage so the provider is built and the handler
        /// subscribed once per page instance.
        /// </summary>
        private bool m_bLoaded;

        /// <summary>
        /// Runs when the tree raises its backup-selected event; the text it fills is what
        /// ValidatePage checks, so Next is refused until a backup has been chosen.
        /// </summary>
        private void treeRestore_eventBackUpSelected(string strBackup)
        {
            txtBackup.Text = strBackup;
            m_pageData.m_strServer = m_Agent.m_strServer;
        }

        public SMEWzRstBackup()
        {
            InitializeComponent();
            // ActionNext and ActionBack cast Tag back to SMWzPageMetadata and read its current
            // panel and previous page, so Tag must keep holding this object.
            this.Tag = new SMWzPageMetadata(this);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.labelBackup = new Label();
            this.labelBackup.Location = new Point(16, 16);
            this.labelBackup.Name = "labelBackup";
            this.labelBackup.Size = new Size(420, 24);
            this.labelBackup.Text = "Double-click the backup to restore:";
            this.treeRestore = new SMERestoreTree();
            this.treeRestore.Location = new Point(16, 48);
            this.treeRestore.Name = "treeRestore";
            this.treeRestore.Size = new Size(420, 136);
            this.listRst = new SMList();
            this.listRst.Location = new Point(16, 192);
            this.listRst.Name = "listRst";
            this.listRst.Size = new Size(420, 80);
            this.labelSelected = new Label();
            this.labelSelected.Location = new Point(16, 280);
            this.labelSelected.Name = "labelSelected";
            this.labelSelected.Size = new Size(420, 24);
            this.labelSelected.Text = "Selected backup:";
            this.txtBackup = new TextBox();
            this.txtBackup.Location = new Point(16, 308);
            this.txtBackup.Name = "txtBackup";
            this.txtBackup.Size = new Size(300, 24);
            this.Controls.Add(this.labelBackup);
            this.Controls.Add(this.treeRestore);
            this.Controls.Add(this.listRst);
            this.Controls.Add(this.labelSelected);
            this.Controls.Add(this.txtBackup);
            this.BackColor = SystemColors.ControlLightLight;
            this.Name = "SMEWzRstBackup";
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
            // The as-cast leaves m_Wizard and m_Agent null when the base is not a restore wizard;
            // OnActivatePage and NextPage then fail on m_Wizard.
            m_Wizard = smWz as SMERestoreWz;
            if (m_Wizard != null)
            {
                m_Agent = m_Wizard.m_Agent;
            }
        }

        public string PageTitle
        {
            get { return StringTable.GetString("SMEUISNAPIN_STR_RT_BK_3058"); }
        }

        public string NavigationID
        {
            get { return StringTable.GetString("SMEUISNAPIN_STR_RT_BK_3058"); }
        }

        /// <summary>
        /// Back, Next and Cancel are shown; Help and Finish are hidden, which matches the empty
        /// ActionHelp.
        /// </summary>
        public bool ShowBack { get { return true; } }
        public bool ShowNext { get { return true; } }
        public bool ShowCancel { get { return true; } }
        public bool ShowHelp { get { return false; } }
        public bool ShowFinish { get { return false; } }

        public void OnActivatePage()
        {
            txtBackup.ReadOnly = true;
            // Going Back and then Next activates the page again; without this flag the handler
            // would be subscribed a second time and the provider replaced.
            if (!m_bLoaded)
            {
                m_bLoaded = true;
                // The provider is kept on the wizard because the databases page later reads its
                // m_rgSGInfo to list the databases.
                m_Wizard.m_Provider = new SMERstTreeProvider(listRst, m_Agent);
                treeRestore.eventBackUpSelected += new SMERestoreTree.Backup_SelectedDelegate(treeRestore_eventBackUpSelected);
                treeRestore.TreeProvider = m_Wizard.m_Provider;
                treeRestore.InitializeCtrl();
            }
        }

        public void ActionNext()
        {
            try
            {
                // A refused validation has already shown its message, so the page simply stays.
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
                // The current panel is hidden before the wizard adds and shows the next page.
                pageData.m_panelCurrent.Visible = false;
                m_smWz.AddtoWizard(this, ctlNext);
            }
            catch (Exception ex)
            {
                // Any exception from validation or navigation is shown as the localized prefix
                // followed by the exception text, and the page stays where it is.
                MessageBox.Show(StringTable.GetString("SMEUISNAPIN_ANERROROCCURRED_1903") + ex.Message,
                    StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The page that follows this one.
        /// </summary>
        private Control NextPage()
        {
            return m_Wizard.ctlRstDBs;
        }

        /// <summary>
        /// Checks the page before the wizard moves on; shows the reason when it refuses.
        /// </summary>
        public bool ValidatePage()
        {
            // Whitespace-only text counts as empty: a box holding three spaces trims to length 0
            // and is refused.
            if (txtBackup.Text.Trim().Length == 0)
            {
                MessageBox.Show(StringTable.GetString("SMEUISNAPIN_PLEASESELECTAB_762"), StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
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
            // This page never vetoes Cancel.
            return true;
        }

        public bool ActionFinish()
        {
            return true;
        }
    }
}
