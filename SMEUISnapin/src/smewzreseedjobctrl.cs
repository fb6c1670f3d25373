/*
 * Provides one page of the reseed wizard: a group of three radio buttons (abort reseed, wait for
 * backup, cancel backup), with abort checked by default. Initialize must run before the page is
 * shown, because navigation and activation read the host wizard through m_smWz and m_Wizard. Next
 * hides this page's panel and chains the wizard's ctrlRsdCnfm page after it. Back hides the panel
 * and reshows the previous page recorded in the page metadata kept in Tag.
 */
using System;
using System.Windows.Forms;
using SMEStrings;
using SMUIBaseLib;
using SMEUICommon;

namespace SMEUISnapin
{
    public partial class SMEWzReseedJobCtrl : UserControl, ISMWizardPage
    {
        /// <summary>
        /// Host wizard used for navigation calls; set by Initialize or through the WzBase setter.
        /// </summary>
        protected SMWizBase m_smWz;
        /// <summary>
        /// The same host cast to SMEReseedWz; if the host is another wizard type this is null, and
        /// Initialize then throws when it reads m_Agent.
        /// </summary>
        public SMEReseedWz m_Wizard = null;
        public SMEAgent m_Agent = null;

        public SMEWzReseedJobCtrl()
        {
            // Runs before InitializeComponent, so culture setup precedes any resource lookup the
            // controls make.
            StringTable.InitializeCulture(null);
            InitializeComponent();
            // The metadata lives in Tag; ActionNext and ActionBack read it back with "as", so Tag
            // must keep holding this object.
            SMWzPageMetadata curMetadata = new SMWzPageMetadata(this);
            Tag = curMetadata;
            // Preselecting abort means one of the three options is checked from the start.
            radioButtonAbortReseed.Checked = true;
        }

        public void Initialize(SMWizBase smWz)
        {
            m_smWz = smWz;
            m_Wizard = m_smWz as SMEReseedWz;
            m_Agent = m_Wizard.m_Agent;
        }

        #region Wizard Page Implementation and Metadata

        public SMWizBase WzBase
        {
            get { return m_smWz; }
            set { m_smWz = value; }
        }

        public string NavigationID
        {
            // NavigationID and PageTitle return the same string.
            get { return StringTable.GetString("SMEUISNAPIN_STR_RT_NAV5_3066"); }
        }

        public string PageTitle
        {
            get { return StringTable.GetString("SMEUISNAPIN_STR_RT_NAV5_3066"); }
        }

        public bool ShowHelp
        {
            get { return true; }
        }

        public bool ShowBack
        {
            get { return true; }
        }

        public bool ShowNext
        {
            get { return true; }
        }

        public bool ShowFinish
        {
            // Finish stays hidden, so the user can only leave this page with Next, Back or Cancel.
            get { return false; }
        }

        public bool ShowCancel
        {
            get { return true; }
        }

        #endregion

        // Next clicked
        public void ActionNext()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                SMWzPageMetadata curMetadata = Tag as SMWzPageMetadata;
                // Hides this page's panel before the next page is added, so only the new page is
                // visible.
                curMetadata.m_panelCurrent.Visible = false;
                // Makes the confirmation page the successor of this page.
                m_smWz.AddtoWizard(this, m_Wizard.ctrlRsdCnfm);
            }
            catch (Exception ex)
            {
                // Any failure is shown in an error box and the user stays on this page; the
                // finally block restores the cursor in both cases.
                MessageBox.Show(StringTable.GetString("SMEUISNAPIN_ANERROROCCURRED_1901") + StringTable.GetString("SMEUISNAPIN_DETAILS_603") + ex.Message, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        // Back clicked
        public void ActionBack()
        {
            SMWzPageMetadata curMetadata = Tag as SMWzPageMetadata;
            curMetadata.m_panelCurrent.Visible = false;
            // m_wzPrev is the page recorded in this page's metadata as the one before it.
            m_smWz.ShowWizardPage(curMetadata.m_wzPrev, true);
        }

        /// <summary>
        /// Cancel is always allowed, with no check on the page state.
        /// </summary>
        public bool ActionCancel()
        {
            return true;
        }

        // Finish clicked
        public bool ActionFinish()
        {
            return true;
        }

        // Help clicked
        public void ActionHelp()
        {
            Help.ShowHelp(this, SMEKeyStrings.SME_ONLINEHELP_URL, "GUID-0D5CA001-6170-4060-806A-F2BF47218C17.html");
        }

        public void OnActivatePage()
        {
            // Re-enables Back, since the start page of this wizard disables it when it is
            // activated.
            m_Wizard.btnBack.Enabled = true;
        }
    }
}
