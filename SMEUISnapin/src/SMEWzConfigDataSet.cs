/*
 * Shows a checklist of storage groups taken from the move page's Exchange info and lets other code
 * ask whether a group was checked. Each group starts checked when its dataset flag is set.
 * InitializeDataSetInfo must run after the move page has loaded its info, because it takes that
 * same object and rebuilds the list from it. SetFatalError and InitializeDataSetInfo share
 * m_bFatalError, so an error set first keeps the list disabled when it is refilled. Next hands the
 * dataset policy page to the wizard, and Back shows the recorded previous page.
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
    /// Configuration wizard: the storage groups that a dataset protects.
    /// </summary>
    public class SMEWzConfigDataSet : UserControl, ISMWizardPage
    {
        protected SMWizBase m_smWz;
        public SMEConfigureWz m_Wizard;
        public SMEAgent m_Agent;

        public Label labelDataSet;
        public CheckedListBox listSGs;
        public Label labelError;
        /// <summary>
        /// Starts as an empty instance so the field is not null before InitializeDataSetInfo runs.
        /// After that it refers to the move page's own object, so both pages see the same
        /// storage-group data.
        /// </summary>
        public SmeExchangeInfo m_pExInfo = new SmeExchangeInfo();
        /// <summary>
        /// Set only by SetFatalError. While it is true, the list stays disabled even when
        /// InitializeDataSetInfo refills it.
        /// </summary>
        private bool m_bFatalError;

        /// <summary>
        /// Lists the storage groups of the move page, checked when their dataset is enabled.
        /// </summary>
        public void InitializeDataSetInfo()
        {
            SMEWzConfigMove ctlMove = m_Wizard.ctlMove;
            // If the move page or its info is missing, this returns before clearing, so the list
            // keeps what it showed before.
            if (ctlMove == null || ctlMove.m_pExInfo == null)
            {
                return;
            }
            m_pExInfo = ctlMove.m_pExInfo;
            // Cleared before rgSG is checked, so an info object without groups leaves an empty
            // list rather than stale entries.
            listSGs.Items.Clear();
            if (m_pExInfo.rgSG == null)
            {
                return;
            }
            foreach (SmeStorageGroupInfo sg in m_pExInfo.rgSG)
            {
                // Null entries and unnamed groups are skipped, so list positions need not match
                // rgSG indices. IsSGSelectedforProtection matches by name for that reason.
                if (sg != null && !string.IsNullOrEmpty(sg.strSGName))
                {
                    listSGs.Items.Add(sg.strSGName, sg.bDataSetEnabled);
                }
            }
            // The list is enabled only when the info allows datasets and no fatal error is set.
            listSGs.Enabled = m_pExInfo.IsDataSetPossible() && !m_bFatalError;
        }

        /// <summary>
        /// Compares the name with each checked item, ignoring case, so "sg1" matches a checked
        /// "SG1". Items are added as strings, so a name that is unchecked or absent gives false.
        /// </summary>
        public bool IsSGSelectedforProtection(string strSGName)
        {
            foreach (object item in listSGs.CheckedItems)
            {
                if (string.Equals(item as string, strSGName, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Shows why datasets cannot be used; null clears the message.
        /// </summary>
        public void SetFatalError(string strErrInfo, string strError, string strExtraInfo)
        {
            // Any non-null strErrInfo, even an empty one, counts as fatal, and null clears the
            // flag. For example, ("A", null, "C") shows "A\nC": the empty middle part adds no
            // blank line.
            m_bFatalError = strErrInfo != null;
            string strText = strErrInfo ?? string.Empty;
            if (!string.IsNullOrEmpty(strError))
            {
                strText += "\n" + strError;
            }
            if (!string.IsNullOrEmpty(strExtraInfo))
            {
                strText += "\n" + strExtraInfo;
            }
            labelError.Text = strText;
            // Re-enables the list whenever there is no fatal error, without checking
            // IsDataSetPossible. The next InitializeDataSetInfo applies that check again.
            listSGs.Enabled = !m_bFatalError;
        }

        public SMEWzConfigDataSet(SMEAgent exAgent)
        {
            m_Agent = exAgent;
            InitializeComponent();
            // ActionNext and ActionBack read this metadata back to hide the current panel and to
            // find the previous page.
            this.Tag = new SMWzPageMetadata(this);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.labelDataSet = new Label();
            this.labelDataSet.Location = new Point(16, 16);
            this.labelDataSet.Name = "labelDataSet";
            this.labelDataSet.Size = new Size(420, 24);
            this.labelDataSet.Text = "Select the storage groups to protect with a dataset:";
            this.listSGs = new CheckedListBox();
            this.listSGs.Location = new Point(16, 48);
            this.listSGs.Name = "listSGs";
            this.listSGs.Size = new Size(420, 24);
            this.labelError = new Label();
            this.labelError.Location = new Point(16, 80);
            this.labelError.Name = "labelError";
            this.labelError.Size = new Size(420, 24);
            this.labelError.Text = "";
            this.Controls.Add(this.labelDataSet);
            this.Controls.Add(this.listSGs);
            this.Controls.Add(this.labelError);
            this.BackColor = SystemColors.ControlLightLight;
            this.Name = "SMEWzConfigDataSet";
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
            // Gives the page access to its sibling pages, such as the move page and the dataset
            // policy page.
            m_Wizard = smWz as SMEConfigureWz;
        }

        public string PageTitle
        {
            get { return StringTable.GetString("SMEUISNAPIN_CONFIG_DATASET_3177"); }
        }

        public string NavigationID
        {
            get { return StringTable.GetString("SMEUISNAPIN_CONFIG_DATASET_3177"); }
        }

        public bool ShowBack { get { return true; } }
        public bool ShowNext { get { return true; } }
        public bool ShowCancel { get { return true; } }
        public bool ShowHelp { get { return false; } }
        public bool ShowFinish { get { return false; } }

        public void OnActivatePage()
        {
        }

        public void ActionNext()
        {
            // If choosing or adding the next page throws, a message box shows the error and the
            // user stays on this page.
            try
            {
                Control ctlNext = NextPage();
                // A null next page leaves navigation unchanged.
                if (ctlNext == null)
                {
                    return;
                }
                SMWzPageMetadata pageData = this.Tag as SMWzPageMetadata;
                // Hides this page's panel before AddtoWizard shows the next one.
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
            return m_Wizard.ctlDataSetPolicy;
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
            return true;
        }

        public bool ActionFinish()
        {
            return true;
        }
    }
}
