/*
 * Provides the opening page of the reseed wizard, which shows a single label. Initialize stores
 * the host wizard, and OnActivatePage then disables the wizard's Back button and caches the
 * wizard's agent. Next hides this page's panel and adds the wizard's ctrlRsdDbs page after it,
 * showing an error box if that fails. Back does nothing here, and Cancel and Finish always return
 * true. The page has no title, while its navigation entry uses a localized string.
 */
using System;
using System.Windows.Forms;
using SMEStrings;
using SMUIBaseLib;
using SMEUICommon;

namespace SMEUISnapin
{
    public partial class SMEWzReseedStart : UserControl, ISMWizardPage
    {
        /// <summary>
        /// Host wizard used by ActionNext to add the next page.
        /// </summary>
        protected SMWizBase m_smWz;
        /// <summary>
        /// Host cast to SMEReseedWz; it is null when the host is another wizard type.
        /// </summary>
        public SMEReseedWz m_Wizard = null;
        /// <summary>
        /// Agent copied from the wizard each time the page is activated.
        /// </summary>
        private SMEAgent m_svrSME = null; 

        public SMEWzReseedStart()
        {
            StringTable.InitializeCulture(null);
            InitializeComponent();
            // Page metadata is kept in Tag and read back in ActionNext and IsNextSet.
            SMWzPageMetadata curMetadata = new SMWzPageMetadata(this);
            Tag = curMetadata;            
        }

        #region Wizard Page Implementation and Metadata

        public SMWizBase WzBase
        {
            get { return m_smWz; }
            set { m_smWz = value; }
        }

        public string NavigationID
        {
            get { return StringTable.GetString("SMEUISNAPIN_CONFIG_START_3028"); }
        }

        public string PageTitle
        {
            // An empty title, unlike the other pages, which use a localized string.
            get { return string.Empty; }
        }

        public void OnActivatePage()
        {
            // Back is disabled because there is no earlier page to return to.
            m_Wizard.btnBack.Enabled = false;
            // Requires Initialize to have run first, because m_Wizard is read here.
            m_svrSME = m_Wizard.m_Agent; 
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
            // Finish is hidden, so the user can only move forward with Next.
            get { return false; }
        }

        public bool ShowCancel
        {
            get { return true; }
        }

        #endregion

        public void Initialize(SMWizBase smWz)
        {
            m_smWz = smWz;
            // Unlike the other pages, this one does not read the agent here; the agent is read on
            // activation.
            m_Wizard = smWz as SMEReseedWz;
        }

        // Next clicked
        public void ActionNext()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                SMWzPageMetadata curMetadata = Tag as SMWzPageMetadata;
                // Hides the current panel so that only the added page stays visible.
                curMetadata.m_panelCurrent.Visible = false;
                // Makes the databases page the successor of this page.
                m_smWz.AddtoWizard(this, m_Wizard.ctrlRsdDbs);
            }
            catch (Exception ex)
            {
                // Any exception is reported in a dialog, and the wizard stays on this page.
                MessageBox.Show(StringTable.GetString("SMEUISNAPIN_ANERROROCCURRED_1901") + StringTable.GetString("SMEUISNAPIN_DETAILS_603") + ex.Message, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Restores the cursor whether the page was added or not.
                Cursor.Current = Cursors.Default;
            }
        }

        // Back clicked
        public void ActionBack()
        {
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

        /// <summary>
        /// Returns false when Tag holds no SMWzPageMetadata or the metadata has no next page, and
        /// true otherwise.
        /// </summary>
        private bool IsNextSet
        {
            get
            {
                SMWzPageMetadata curMetadata = Tag as SMWzPageMetadata;
                if (curMetadata == null)
                {
                    return false;
                }
                if (curMetadata.m_wzNext == null)
                {
                    return false;
                }
                return true;
            }
        }

        //Help
        public void ActionHelp()
        {
            // Opens the same help topic as the reseed job page.
            Help.ShowHelp(this, SMEKeyStrings.SME_ONLINEHELP_URL, "GUID-0D5CA001-6170-4060-806A-F2BF47218C17.html");
        }
    }
}
