using System;
using System.Data;
using System.Windows.Forms;
using SMBCInterfaces;
using SMUIBaseLib;
using SMEStrings;


namespace PriveNex
{
    /// <summary>
    /// This control will welcome the user to the Exchange PD plan wizard, where
    /// database protection plans can be setup.
    /// </summary>

    public partial class SMEWzBcPlanStart : UserControl, ISMWizardPageEx
    {

        #region Class Defines

        /// <summary>
        /// reference to the wizard container
        /// </summary>
        protected SMWizBaseEx m_smWz;

        /// <summary>
        /// a shortcut reference to the container as an exchange plan-specific property
        /// </summary>
        public SMEBcPlanWz m_Wizard;
#endregion

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public SMEWzBcPlanStart()
        {
            StringTable.InitializeCulture(null);
            InitializeComponent();
            // Tag holds this page's navigation metadata; ActionNext reads it back as
            // SMWzPageMetadata, so Tag must not be reassigned.
            SMWzPageMetadata smWzMetadata = new SMWzPageMetadata(this);
            Tag = smWzMetadata;
        }
#endregion
        #region ISMWizardPageEx

        /// <summary>
        /// reference to the wizard base object.
        /// </summary>
        public SMWizBaseEx WzBase
        {
            get { return m_smWz; }
            set { m_smWz = value; }
        }
        /// <summary>
        /// title for this page.
        /// </summary>
        public string PageTitle
        {
            // An empty title means this welcome page shows no heading.
            get { return String.Empty; }
        }
        /// <summary>
        /// Performs any initialization necessary when the page is shown.
        /// </summary>
        public void OnActivatePage()
        { }
        /// <summary>
        /// enable/disable the help button.
        /// </summary>
        public bool ShowHelp
        {
            get { return true; }
        }
        /// <summary>
        /// enable/disable the back button
        /// </summary>
        public bool ShowBack
        {
            get { return false; }
        }
        /// <summary>
        /// enable/disable the next button
        /// </summary>
        public bool ShowNext
        {
            get { return true; }
        }
        /// <summary>
        /// enable/disable the finish button
        /// </summary>
        public bool ShowFinish
        {
            get { return false; }
        }
        /// <summary>
        /// enable/disable the cancel buttons
        /// </summary>
        public bool ShowCancel
        {
            get { return true; }
        }
        /// <summary>
        /// Initializes the wizard for use
        /// </summary>
        /// <param name="smWz">a reference to the container</param>
        public void Initialize(SMWizBaseEx smWz)
        {
            m_smWz = smWz;
            // m_Wizard stays null when the container is not an SMEBcPlanWz; the first Next then
            // throws, and ActionNext reports it in its message box.
            m_Wizard = smWz as SMEBcPlanWz;
        }
        /// <summary>
        /// Indicates what to do if the next button is pressed.  Invokes the next
        /// wizard page, creating it if it doesn't already exist.
        /// </summary>
        public void ActionNext()
        {
            try
            {
                // The wait cursor is put back in the finally block, so an error cannot leave it
                // showing.
                Cursor.Current = Cursors.WaitCursor;
                SMWzPageMetadata smWzMetadata = Tag as SMWzPageMetadata;
                // A next page already linked to this one is shown again rather than rebuilt, so
                // choices made on it are kept when the user comes back through here.
                if (smWzMetadata.m_wzNext != null)
                {

                    // The current panel is hidden before switching so that only the target page
                    // stays visible.
                    smWzMetadata.m_panelCurrent.Visible = false;
                    m_smWz.ShowWizardPage(smWzMetadata.m_wzNext);
                }
                else
                {
                    smWzMetadata.m_panelCurrent.Visible = false;
                    // With no next page linked yet, the container adds the server selection page
                    // after this one.
                    m_smWz.AddtoWizard(this, m_Wizard.ctlExch);
                }
            }
            catch (Exception e)
            {
                // Navigation errors are shown here and not rethrown, so the wizard stays open.
                MessageBox.Show
                    (
                        StringTable.GetString("SMBCSNAPIN_ANERROROCCURED_247") +
                        StringTable.GetString("SMBCSNAPIN_DETAILS_137") +
                        SMBCMsgHandler.FormatEx(e),
                        SMEBCConstants._title,
                    MessageBoxButtons.OK, MessageBoxIcon.Stop
                    );
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }
        /// <summary>
        /// Indicates what to do if the back button is pressed.  Not applicable on
        /// this page.
        /// </summary>
        public void ActionBack()
        { }
        /// <summary>
        /// Indicates what to do if the cancel button is pressed.  The cancel
        /// is always allowed.
        /// </summary>
        /// <returns>true when cancelled, false to cancel the cancel request</returns>
        public bool ActionCancel()
        {
            return true;
        }
        /// <summary>
        /// Since finish is not visible on this page, ignore the call to finish.
        /// </summary>
        /// <returns>true when finished, false to cancel the cancel request</returns>
        public bool ActionFinish()
        {
            // Finish is hidden on this page, so this only reports success without doing anything.
            return true;
        }
        /// <summary>
        /// Indicates if Next has been set
        /// </summary>
        private bool IsNextSet
        {
            get {
                SMWzPageMetadata smWzMetadata = Tag as SMWzPageMetadata;
                if (smWzMetadata == null)
                {
                    return false;
                }
                if (smWzMetadata.m_wzNext == null)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Launches the help item.
        /// </summary>
        public void ActionHelp()
        {
            System.Windows.Forms.Help.ShowHelp(
            this,@"SnapManager.chm",@"GUID-141E8E86-AB9F-4585-87C2-69D1AC4EA0FE.html");
        }
#endregion
    }
}
