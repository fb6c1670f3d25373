/*
 * Collects the one directory that restored database files go to and passes it on as a one-entry
 * path map. ActionNext runs ValidatePage first. ValidatePage refuses blank input and otherwise
 * rebuilds m_pageData.m_mapPaths from the trimmed text. Only after that does NextPage route to the
 * temp page and the wizard add it. Back hides this panel and shows the previous page stored in the
 * Tag metadata.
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
    /// Restore wizard: the directory the database files are restored to.
    /// </summary>
    public class SMEWzRstPaths : UserControl, ISMWizardPage
    {
        protected SMWizBase m_smWz;
        public SMERestoreWz m_Wizard;
        public SMEAgent m_Agent;

        /// <summary>
        /// Filled only by a successful ValidatePage. An object assigned through WzPageData keeps
        /// its own map until the next successful validation.
        /// </summary>
        protected SMEWzRstPathsData m_pageData = new SMEWzRstPathsData();
        public SMEWzRstPathsData WzPageData
        {
            get { return m_pageData; }
            set { m_pageData = value; }
        }

        public Label labelPath;
        public TextBox textPath;

        public SMEWzRstPaths()
        {
            InitializeComponent();
            // ActionNext and ActionBack read the panel and previous-page links from this metadata.
            this.Tag = new SMWzPageMetadata(this);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.labelPath = new Label();
            this.labelPath.Location = new Point(16, 16);
            this.labelPath.Name = "labelPath";
            this.labelPath.Size = new Size(420, 24);
            this.labelPath.Text = "Restore the files to this directory:";
            this.textPath = new TextBox();
            this.textPath.Location = new Point(16, 48);
            this.textPath.Name = "textPath";
            this.textPath.Size = new Size(300, 24);
            this.Controls.Add(this.labelPath);
            this.Controls.Add(this.textPath);
            this.BackColor = SystemColors.ControlLightLight;
            this.Name = "SMEWzRstPaths";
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
            // m_Wizard stays null unless the wizard is an SMERestoreWz, and NextPage dereferences
            // it.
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
        }

        public void ActionNext()
        {
            try
            {
                // Validation runs first so a blank path never reaches the page data. On refusal
                // the user has already seen the message and the page stays.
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
                // Exceptions from validation, routing or AddtoWizard are shown with the localized
                // prefix, and the wizard does not move.
                MessageBox.Show(StringTable.GetString("SMEUISNAPIN_ANERROROCCURRED_1903") + ex.Message,
                    StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The page that follows this one.
        /// </summary>
        private Control NextPage()
        {
            // Always the temp page, whatever path was entered.
            return m_Wizard.ctlRstTemp;
        }

        /// <summary>
        /// Checks the page before the wizard moves on; shows the reason when it refuses.
        /// </summary>
        public bool ValidatePage()
        {
            // Whitespace-only text counts as empty: "   " trims to length 0 and is refused.
            if (textPath.Text.Trim().Length == 0)
            {
                MessageBox.Show(StringTable.GetString("SMEUISNAPIN_PLEASEENTERAQU_319"), StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            // A new dictionary is built on each pass, so pressing Next again after an edit
            // replaces the earlier entry instead of adding one.
            m_pageData.m_mapPaths = new Dictionary<string, SMEWzPaths>();
            SMEWzPaths paths = new SMEWzPaths();
            paths.m_strNewPath = textPath.Text.Trim();
            // The single entry sits under string.Empty and holds the trimmed text, so "
            // D:\Restore " is stored as "D:\Restore".
            m_pageData.m_mapPaths[string.Empty] = paths;
            return true;
        }

        public void ActionBack()
        {
            SMWzPageMetadata pageData = this.Tag as SMWzPageMetadata;
            // Going back leaves m_pageData as the last validation left it.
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
