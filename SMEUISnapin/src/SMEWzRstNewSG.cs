/*
 * Gathers the name and the log and system paths of a new storage group and hands them to whichever
 * page asked for it. The wizard context entry for the restore destination decides which page that
 * is: for the RSG type it is the recovery storage-group page, otherwise the storage-group page.
 * Activation copies the requested name from that page's text box. Next trims the three fields into
 * the page data and requires a name. It then stores this page's data object in the asking page's
 * data and moves on to the temp page.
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
    /// Restore wizard: a new storage group to restore into.
    /// </summary>
    public class SMEWzRstNewSG : UserControl, ISMWizardPage
    {
        protected SMWizBase m_smWz;
        public SMERestoreWz m_Wizard;
        public SMEAgent m_Agent;

        protected SMEWzRstNewSGData m_pageData = new SMEWzRstNewSGData();
        public SMEWzRstNewSGData WzPageData
        {
            get { return m_pageData; }
            set { m_pageData = value; }
        }

        public Label labelSGName;
        public TextBox textSGName;
        public Label labelLogPath;
        public TextBox textLogPath;
        public Label labelSysPath;
        public TextBox textSysPath;

        public SMEWzRstNewSG()
        {
            InitializeComponent();
            // ActionNext and ActionBack read the panel and the previous page from this metadata in
            // Tag.
            this.Tag = new SMWzPageMetadata(this);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.labelSGName = new Label();
            this.labelSGName.Location = new Point(16, 16);
            this.labelSGName.Name = "labelSGName";
            this.labelSGName.Size = new Size(420, 24);
            this.labelSGName.Text = "Storage group name:";
            this.textSGName = new TextBox();
            this.textSGName.Location = new Point(16, 48);
            this.textSGName.Name = "textSGName";
            this.textSGName.Size = new Size(300, 24);
            this.labelLogPath = new Label();
            this.labelLogPath.Location = new Point(16, 80);
            this.labelLogPath.Name = "labelLogPath";
            this.labelLogPath.Size = new Size(420, 24);
            this.labelLogPath.Text = "Log path:";
            this.textLogPath = new TextBox();
            this.textLogPath.Location = new Point(16, 112);
            this.textLogPath.Name = "textLogPath";
            this.textLogPath.Size = new Size(300, 24);
            this.labelSysPath = new Label();
            this.labelSysPath.Location = new Point(16, 144);
            this.labelSysPath.Name = "labelSysPath";
            this.labelSysPath.Size = new Size(420, 24);
            this.labelSysPath.Text = "System path:";
            this.textSysPath = new TextBox();
            this.textSysPath.Location = new Point(16, 176);
            this.textSysPath.Name = "textSysPath";
            this.textSysPath.Size = new Size(300, 24);
            this.Controls.Add(this.labelSGName);
            this.Controls.Add(this.textSGName);
            this.Controls.Add(this.labelLogPath);
            this.Controls.Add(this.textLogPath);
            this.Controls.Add(this.labelSysPath);
            this.Controls.Add(this.textSysPath);
            this.BackColor = SystemColors.ControlLightLight;
            this.Name = "SMEWzRstNewSG";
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
            // Left null when the base is not a restore wizard; OnActivatePage, ValidatePage and
            // NextPage all use it.
            m_Wizard = smWz as SMERestoreWz;
            if (m_Wizard != null)
            {
                m_Agent = m_Wizard.m_Agent;
            }
        }

        public string PageTitle
        {
            get { return StringTable.GetString("SMEUISNAPIN_STR_RT_NAV4_3065"); }
        }

        public string NavigationID
        {
            get { return StringTable.GetString("SMEUISNAPIN_STR_RT_NAV4_3065"); }
        }

        public bool ShowBack { get { return true; } }
        public bool ShowNext { get { return true; } }
        public bool ShowCancel { get { return true; } }
        public bool ShowHelp { get { return false; } }
        public bool ShowFinish { get { return false; } }

        public void OnActivatePage()
        {
            // The name comes from the page that asked for a new storage group.
            bool bRSG = (SMERestoreType)m_smWz.Context[SMEKeyStrings.RESTORE_DEST] == SMERestoreType.RSG;
            // Overwritten on every activation, so a name edited here is replaced by the asking
            // page's text when this page is shown again. The context entry must hold an
            // SMERestoreType for the cast to succeed.
            textSGName.Text = bRSG ? m_Wizard.ctlRstRecSG.textNewRSG.Text : m_Wizard.ctlRstSG.textNewSG.Text;
        }

        public void ActionNext()
        {
            try
            {
                // A refused validation has already shown its message, so the page stays.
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
            // Always the temp page, for either destination type.
            return m_Wizard.ctlRstTemp;
        }

        /// <summary>
        /// Checks the page before the wizard moves on; shows the reason when it refuses.
        /// </summary>
        public bool ValidatePage()
        {
            // All three fields are trimmed and stored before the check, so the page data holds the
            // trimmed text even when the page refuses.
            m_pageData.m_strSGName = textSGName.Text.Trim();
            m_pageData.m_strLogPath = textLogPath.Text.Trim();
            m_pageData.m_strSysPath = textSysPath.Text.Trim();
            // Only the name is required; blank log or system paths pass.
            if (m_pageData.m_strSGName.Length == 0)
            {
                MessageBox.Show(StringTable.GetString("SMEUISNAPIN_PLEASESELECTTH_1466"), StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            // Uses the same destination test as OnActivatePage, so the data goes back to the page
            // the name was taken from.
            if ((SMERestoreType)m_smWz.Context[SMEKeyStrings.RESTORE_DEST] == SMERestoreType.RSG)
                m_Wizard.ctlRstRecSG.WzPageData.m_rsgNew = m_pageData;
            else
                m_Wizard.ctlRstSG.WzPageData.m_rsgNew = m_pageData;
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
