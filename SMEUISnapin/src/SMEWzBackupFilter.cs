/*
 * A backup wizard page that chooses whether the tree page that follows lists all, only active or
 * only passive databases. Initialize must run first, because SetTreeFilter uses the wizard and the
 * agent it stores. On activation, All is checked unless Active or Passive already is. Next first
 * calls SetTreeFilter, which reads the agent's server data and builds an SMEBackupTreeFilter. It
 * stores that filter in both the wizard and its provider, and reloads the tree page if that page
 * was already filled. Only after that does Next hide this page and add ctlBkSGs. Any exception
 * along the way is shown as a message.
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
    /// Backup wizard: which databases of the DAG are listed.
    /// </summary>
    public class SMEWzBackupFilter : UserControl, ISMWizardPage
    {
        protected SMWizBase m_smWz;
        public SMEBackupWz m_Wizard;
        public SMEAgent m_Agent;

        public Label labelFilter;
        public RadioButton radioAllDBs;
        public RadioButton radioActiveDBs;
        public RadioButton radioPassiveDBs;

        public SMEWzBackupFilter()
        {
            InitializeComponent();
            this.Tag = new SMWzPageMetadata(this);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.labelFilter = new Label();
            this.labelFilter.Location = new Point(16, 16);
            this.labelFilter.Name = "labelFilter";
            this.labelFilter.Size = new Size(420, 24);
            this.labelFilter.Text = "Choose the databases to list:";
            this.radioAllDBs = new RadioButton();
            this.radioAllDBs.Location = new Point(16, 48);
            this.radioAllDBs.Name = "radioAllDBs";
            this.radioAllDBs.Size = new Size(420, 24);
            this.radioAllDBs.Text = "All databases";
            this.radioActiveDBs = new RadioButton();
            this.radioActiveDBs.Location = new Point(16, 80);
            this.radioActiveDBs.Name = "radioActiveDBs";
            this.radioActiveDBs.Size = new Size(420, 24);
            this.radioActiveDBs.Text = "Active databases only";
            this.radioPassiveDBs = new RadioButton();
            this.radioPassiveDBs.Location = new Point(16, 112);
            this.radioPassiveDBs.Name = "radioPassiveDBs";
            this.radioPassiveDBs.Size = new Size(420, 24);
            this.radioPassiveDBs.Text = "Passive databases only";
            this.Controls.Add(this.labelFilter);
            this.Controls.Add(this.radioAllDBs);
            this.Controls.Add(this.radioActiveDBs);
            this.Controls.Add(this.radioPassiveDBs);
            this.BackColor = SystemColors.ControlLightLight;
            this.Name = "SMEWzBackupFilter";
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
            m_Wizard = smWz as SMEBackupWz;
            if (m_Wizard != null)
            {
                m_Agent = m_Wizard.m_Agent;
            }
        }

        public string PageTitle
        {
            get { return StringTable.GetString("SMEUISNAPIN_DATABASEFILTER_4071"); }
        }

        public string NavigationID
        {
            get { return StringTable.GetString("SMEUISNAPIN_DATABASEFILTER_4071"); }
        }

        public bool ShowBack { get { return true; } }
        public bool ShowNext { get { return true; } }
        public bool ShowCancel { get { return true; } }
        public bool ShowHelp { get { return false; } }
        public bool ShowFinish { get { return false; } }

        public void OnActivatePage()
        {
            // Keeps an earlier Active or Passive choice when the user comes back to this page. The
            // first time, none is checked, so All is selected.
            if (!radioActiveDBs.Checked && !radioPassiveDBs.Checked)
            {
                radioAllDBs.Checked = true;
            }
        }

        public void ActionNext()
        {
            try
            {
                // The filter is built before the page switch, so a failure here leaves this page
                // visible.
                SetTreeFilter();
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
        /// The choice reaches the tree page, filtered from the server data read here (as the
        /// Backup view's filter is), and the backup through the wizard's m_treeFilter.
        /// </summary>
        private void SetTreeFilter()
        {
            SmeExchangeInfo exInfo;
            SmeLunList lunList;
            string strError;
            // strError is not checked, so exInfo and lunList go to the filter exactly as returned.
            m_Agent.ServiceProvider.exchangeAdmin.GetExchangeInfo(m_Agent.m_strServer, out exInfo, false, out lunList, false, out strError);
            SMEBackupTreeFilter treeFilter = new SMEBackupTreeFilter();
            // All sets both flags: All gives true and true, Active gives true and false, and
            // Passive gives false and true.
            treeFilter.bActiveDBOnly = radioAllDBs.Checked || radioActiveDBs.Checked;
            treeFilter.bPassiveDBOnly = radioAllDBs.Checked || radioPassiveDBs.Checked;
            treeFilter.SetExchangeInfoForFilter(exInfo, lunList);
            treeFilter.refreshWithFilter = true;
            // The same instance goes to the wizard and to its provider, so both see this choice.
            m_Wizard.m_treeFilter = m_Wizard.m_Provider.m_treeFilter = treeFilter;
            // Back here after the tree page was loaded: load it again with this choice.
            SMEBkUpTree tree = m_Wizard.ctlBkSGs.treeBackup;
            if (tree.Nodes.Count > 0)
            {
                tree.Nodes.Clear();
                // The type map is replaced along with the nodes, so InitializeCtrl starts from an
                // empty map.
                tree.m_mapTypes = new Dictionary<string, SMNodeType>();
                tree.InitializeCtrl();
            }
        }

        /// <summary>
        /// The page that follows this one.
        /// </summary>
        private Control NextPage()
        {
            return m_Wizard.ctlBkSGs;
        }

        /// <summary>
        /// Going back does not touch the filter; the one stored by the last Next stays in the
        /// wizard.
        /// </summary>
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
            return true;
        }

        public bool ActionFinish()
        {
            return true;
        }
    }
}
