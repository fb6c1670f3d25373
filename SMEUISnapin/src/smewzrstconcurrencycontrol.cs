/*
 * Provides a restore wizard page with three radio buttons (wait, abort, cancel) in one group, with
 * abort checked by default. Initialize must receive an SMERestoreWz host, because it reads the
 * host's agent. Next looks up the RST_TEST page in the host's control map and adds it after this
 * page. Back hides this page and reshows the previous page from the metadata in Tag. The page has
 * no wait cursor, and it uses its own error strings.
 */
using System;
using System.Windows.Forms;
using SMEStrings;
using SMUIBaseLib;
using SMEUICommon;

namespace SMEUISnapin
{
    public partial class SMEWzRstConcurrencyControl : UserControl, ISMWizardPage
    {
        /// <summary>
        /// Host wizard used for the page lookup and navigation.
        /// </summary>
        protected SMWizBase m_smWz;
        /// <summary>
        /// Host cast to SMERestoreWz; Initialize throws when it reads m_Agent if the cast yields
        /// null.
        /// </summary>
        public SMERestoreWz m_Wizard = null;
        public SMEAgent m_Agent = null;
        /// <summary>
        /// Public flags that start false; nothing in this class changes them.
        /// </summary>
        public bool bCancelBackup = false;
        public bool bWaitForBackup = false;
        public void Initialize(SMWizBase smWz)
        {
            m_smWz = smWz;
            m_Wizard = m_smWz as SMERestoreWz;
            m_Agent = m_Wizard.m_Agent;
        }

        #region Wizard Page Implementation and Metadata

        public SMWizBase WzBase
        {
            get { return m_smWz; }
            set { m_smWz = value; }
        }

        public SMEWzRstConcurrencyControl()
        {
            StringTable.InitializeCulture(null);
            InitializeComponent();
            // The metadata is stored in Tag so the navigation methods can find the panel and the
            // previous page.
            SMWzPageMetadata curMetadata = new SMWzPageMetadata(this);
            Tag = curMetadata;
            // Abort is the option checked when the page first appears.
            radioAbort.Checked = true;
        }

        public string NavigationID
        {
            get { return StringTable.GetString("SMEUISNAPIN_STR_RT_NAV3_3064"); }
        }

        /// <summary>
        /// Does nothing, so the Back button keeps whatever state the wizard gave it.
        /// </summary>
        public void OnActivatePage()
        {
           
        }

        public string PageTitle
        {
            // The title uses a different string from NavigationID.
            get { return StringTable.GetString("SMEUISNAPIN_STR_RT_NAV9_3070"); }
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
                SMWzPageMetadata curMetadata = Tag as SMWzPageMetadata;
                // Gets the test page from the wizard's control map; the "as" cast yields null if
                // the entry is not an SMEWzRstTest.
                SMEWzRstTest pRstTest = m_smWz.m_mapControls[SMERestoreWz.RST_TEST] as SMEWzRstTest;
                // Hides the current panel before the test page is added after this page.
                curMetadata.m_panelCurrent.Visible = false;
                m_smWz.AddtoWizard(this, pRstTest);
                    
                
            }
            catch (Exception ex)
            {
                // Failures are reported in a dialog and the user stays on this page.
                MessageBox.Show(StringTable.GetString("SMEUISNAPIN_ANERROROCCURRED_1903") + StringTable.GetString("SMEUISNAPIN_DETAILS_508") + ex.Message, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            
        }

        // Back clicked
        public void ActionBack()
        {
            SMWzPageMetadata curMetadata = Tag as SMWzPageMetadata;
            curMetadata.m_panelCurrent.Visible = false;
            // Reshows the page recorded as previous in the metadata, passing true.
            m_smWz.ShowWizardPage(curMetadata.m_wzPrev, true);
        }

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
            // Opens this page's own help topic.
            Help.ShowHelp(this, SMEKeyStrings.SME_ONLINEHELP_URL, "GUID-2E5299E5-A875-4A51-9B4D-03284C67A6FC.html");
        }
    }


}
