/*
 * A wizard page that only displays the labels and check boxes built by InitializeComponent and
 * checks no input. The constructor stores an SMWzPageMetadata in Tag. ActionNext, ActionBack and
 * IsNextSet read it back to hide this panel and show the next or previous page through the wizard
 * base. Initialize must run before Next or Back is used, because both call through m_smWz.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using SMEStrings;
using SMUIBaseLib;

namespace PriveNex
{
    public partial class SMEWzBcMonitorView : UserControl, ISMWizardPageEx
    {
        protected SMWizBaseEx m_smWz = null;
        public SMEBcWz m_Wizard = null;

        public SMEWzBcMonitorView()
        {
            // Runs before InitializeComponent, so whatever it sets up is already in place when the
            // designer applies the resources.
            SMEStrings.StringTable.InitializeCulture(null);
            InitializeComponent();

            // create our custom Wizard page manager.
            SMWzPageMetadata oTag = new SMUIBaseLib.SMWzPageMetadata(this);
            // Tag is the only link to the page metadata. ActionNext, ActionBack and IsNextSet
            // recover it with an 'as' cast, so putting anything else in Tag breaks navigation.
            this.Tag = oTag; 
        }
        public SMWizBaseEx WzBase
        {
            get { return m_smWz; }
            set { m_smWz = value; }
        }
        public string PageTitle
        {
            get { return ""; }
        }
        public void OnActivatePage()
        {
        }
        public bool ShowHelp
        {
            get { return true; }
        }

        public bool ShowBack
        {
            get { return false; }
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
                
        public void Initialize(SMWizBaseEx smWz)
        {
            m_smWz = smWz;
            // m_Wizard stays null when the wizard passed in is not an SMEBcWz. m_smWz is set
            // either way.
            m_Wizard = smWz as SMEBcWz;
        }

        /// <summary>
        /// When the metadata has no next page, the panel is hidden and no other page is shown.
        /// Errors appear in a message box, and the finally block always restores the cursor.
        /// </summary>
        public  void ActionNext()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                SMWzPageMetadata oTag = this.Tag as SMWzPageMetadata;
                if (oTag.m_wzNext != null)
                {
                    oTag.m_panelCurrent.Visible = false;
                    m_smWz.ShowWizardPage(oTag.m_wzNext);
                }
                else
                {
                    oTag.m_panelCurrent.Visible = false;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(StringTable.GetString("SMBCSNAPIN_ANERROROCCURRE_174")
                    + StringTable.GetString("SMBCSNAPIN_DETAILS_137") + e.Message,
                    SMEBCConstants._title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // The return only exits early. The finally block still resets the cursor.
                return;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }
        /// <summary>
        /// Unlike ActionNext, this has no try block, so a missing Tag or m_smWz throws to the
        /// caller.
        /// </summary>
        public void ActionBack()
        {
            SMWzPageMetadata oTag = this.Tag as SMWzPageMetadata;
            oTag.m_panelCurrent.Visible = false;
            m_smWz.ShowWizardPage(oTag.m_wzPrev,true);
        }
        public bool ActionCancel()
        {
            return true;
        }
        public bool ActionFinish()
        {
            return true;
        }
        /// <summary>
        /// False when Tag holds no metadata or no next page is recorded, otherwise true.
        /// </summary>
        private bool IsNextSet
        {
            get
            {
                SMWzPageMetadata oTag = this.Tag as SMWzPageMetadata;
                if (oTag == null)
                    return false;
                if (oTag.m_wzNext == null)
                    return false;
                else
                    return true;
            }
        }
        /// <summary>
        /// Opens a fixed topic of the help file named here.
        /// </summary>
        public void ActionHelp()
        {
            Help.ShowHelp(this, @"SnapManager.chm", @"GUID-141E8E86-AB9F-4585-87C2-69D1AC4EA0FE.html");
        }


    }
}
