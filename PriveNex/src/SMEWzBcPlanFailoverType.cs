using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace PriveNex
{
    using System.Windows.Forms;
    using SMUIBaseLib;
    using SMBCInterfaces;
    using System.DirectoryServices;
    using Microsoft.ManagementConsole.Advanced;
    using System.ComponentModel;

    /// <summary>
    /// Wizard page where the administrator chooses between rehoming and CMS failover; the next step
    /// is always the server selection page.
    /// </summary>
    public class SMEWzBcPlanFailoverType : System.Windows.Forms.UserControl, SMUIBaseLib.ISMWizardPageEx
    {
        #region Protected variables
        protected SMWizBaseEx m_smWz;
        public SMEBcPlanWz m_Wizard;
	private System.ComponentModel.IContainer components;
	public  System.Windows.Forms.Label label1;
	public  System.Windows.Forms.Label label2;
	public  System.Windows.Forms.RadioButton radioRehoming;
	public  System.Windows.Forms.RadioButton radioCMSFailover;
	public System.Windows.Forms.GroupBox groupBox1;
        #endregion

        #region Public functions
        public SMEWzBcPlanFailoverType()
        {
            // Runs before InitializeComponent, which applies the localized resources to the
            // controls.
            SMEStrings.StringTable.InitializeCulture(null);
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Create a SM Page Wizard Page MetaData and assign it to the 
            // User Control's TAG property
            SMWzPageMetadata smwzTag = new SMWzPageMetadata(this);
            // ActionNext and ActionBack read the page metadata back from Tag, so it must be set
            // here before the wizard uses the page.
            this.Tag = smwzTag;
        }

        /// <summary>
        /// The Wizard Base member of the Wizard class
        /// This is set by the Wizard class
        /// </summary>
        /// 
        public SMWizBaseEx WzBase
        {
            get
            {
                return m_smWz;
            }
            set
            {
                m_smWz = value;
            }
        }
        /// <summary>
        /// The title for the page to be displayed in the Wizard
        /// </summary>
        /// 
        public string PageTitle
        {
            get
            {
                return SMEStrings.StringTable.GetString("SMBCSNAPIN_CHOOSEFAILOVERTYPE_429");
            }
        }
        
        /// <summary>
        /// Called by the wizard when the page is about to be displayed is chain order from
        /// the head of the wizard chain
        /// By implementing this method, we can do piece meal RUNTIME assignment of the wizard page
        /// </summary>
        public void OnActivatePage()
        {
        }

        /// <summary>
        /// Controls the mode in which the wizard is displayed.
        /// Show Help determines if the Help button is shown on the page
        /// </summary>
        /// 
        public bool ShowHelp
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Controls the mode in which the wizard is displayed.
        /// Show Back determines if the Back button is shown on the page
        /// </summary>
        /// 
        public bool ShowBack
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Controls the mode in which the wizard is displayed.
        /// Show Next determines if the Next button is shown on the page
        /// </summary>
        /// 
        public bool ShowNext
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Controls the mode in which the wizard is displayed.
        /// Show Finish determines if the Finish button is shown on the page
        /// </summary>
        /// 
        public bool ShowFinish
        {

            get
            {
                // This page is never the last step, so Finish stays hidden.
                return false;
            }
        }

        /// <summary>
        /// Controls the mode in which the wizard is displayed.
        /// Show Cancel determines if the Cancel button is shown on the page
        /// </summary>
        public bool ShowCancel
        {
            get
            {
                return true;
            }
        }
        #endregion

        #region public implementation of ISMWizardPageEx
        /// <summary>
        /// Needs to be implemented by the wizard to initialize the wizard. The Wizard Base member 
        /// of the wizard
        /// is set to the wizard.
        /// </summary>
        /// <param name="smWz"></param>
        public void Initialize(SMWizBaseEx smWz)
        {
            m_smWz = smWz;
            // m_Wizard is null if the wizard passed in is not an SMEBcPlanWz.
            m_Wizard = smWz as SMEBcPlanWz;
        }

        /// <summary>
        /// Called by the wizard when the next button is clicked
        /// The wizard can perform two actions within this method
        /// 1. Test for bad page state made by the user and display error
        ///    If bad page state, then it is responsibility of the page to call show error
        ///    and reset the focus appropriately and also return from this method immediately
        /// 2. If next page is dynamic, then add the controls required to set the
        /// 
        /// In addition to the above listed steps, if there is anything that this page wants
        /// to apply this will be done in this mathod - For this page there is nothing to be
        /// applied, hence left empty
        /// </summary>
        public void ActionNext()
        {
            try {
                // Any failure in this block, including a Tag that is not page metadata or a null
                // m_Wizard, ends in the error box below and is not passed to the caller.
                SMWzPageMetadata smwzTag = this.Tag as SMWzPageMetadata;
                // The current panel is hidden before the next page is added, so the two pages are
                // never shown together.
                smwzTag.m_panelCurrent.Visible = false;
                
                // Chains the server selection page after this one. The radio button choice is not
                // read on this page.
                m_smWz.AddtoWizard(this, m_Wizard.ctlBcSvr);

            } catch (Exception ex) {

                // The message is built from the generic error text, the details label and the
                // formatted exception.
                MessageBox.Show(SMEStrings.StringTable.GetString("SMBCSNAPIN_ANERROROCCURRE_179") + SMEStrings.StringTable.GetString("SMBCSNAPIN_DETAILS_137") + SMBCMsgHandler.FormatEx(ex), SMEBCConstants._title, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally {
                // The cursor is reset whether or not the step succeeded.
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Called by the wizard when the back button is clicked
        /// The Wizard page has a default handler provided and sets itself to not be visible and 
        /// reshows the previous page
        /// If this functionality is acceptable to this page, then leave this implementation as is
        /// This is also the ideal place for any service state clean up or other variable or 
        /// initializations that are specific to this page can be done here
        /// This method does NOT roll back the changes made to wizard framework in the Next Method
        /// It is recommended to reroll the actions done
        /// </summary>
        public void ActionBack()
        {
            // Unlike ActionNext, this has no try block, so a missing metadata Tag or previous page
            // throws to the caller.
            SMWzPageMetadata smwzTag = this.Tag as SMWzPageMetadata;
            smwzTag.m_panelCurrent.Visible = false;
            //Show previous wizard page
            m_smWz.ShowWizardPage(smwzTag.m_wzPrev, true);
        }

        /// <summary>
        /// Called by the wizard when the cancel button is clicked. This is the last operation done
        /// on the page. Use this to clean up any resources that may be acquired.
        /// Return true, unless you want to disallow the cancel operation
        /// </summary>
        /// <returns>bool</returns>
        public bool ActionCancel()
        {
            return true;
        }

        /// <summary>
        /// Called by the wizard when the finish button is clicked
        /// </summary>
        /// <returns></returns>
        public bool ActionFinish()
        {
            return true;
        }
        #endregion

        #region private functions

        /// <summary>
        /// Checks to see if there is any page on the wizard that happens to be the next page for 
        /// this page, or if it is the last page
        /// A common mistake is to construct the wizard chain as a circular link. If this has happened
        /// then unlimited time is spent locating the last page of the wizard
        /// </summary>
        private bool IsNextSet
        {
            get
            {
                // Returns false when the page has no metadata or no next page is linked.
                SMWzPageMetadata smwzTag = this.Tag as SMWzPageMetadata;
                if (smwzTag == null)
                {
                    return false;
                }

                if (smwzTag.m_wzNext == null)
                {
                    return false;
                }
                return true;
            }
        }

        #endregion


        /// <summary>
        /// help
        /// </summary>
        public void ActionHelp()
        {
            // Opens the help topic for this page from the help file.
            Help.ShowHelp(this , "SnapManager.chm", "GUID-141E8E86-AB9F-4585-87C2-69D1AC4EA0FE.html");

        }
        #region Designer
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMEWzBcPlanFailoverType));
		this.label1 = new System.Windows.Forms.Label();
		this.radioRehoming = new System.Windows.Forms.RadioButton();
		this.radioCMSFailover = new System.Windows.Forms.RadioButton();
		this.label2 = new System.Windows.Forms.Label();
		this.groupBox1 = new System.Windows.Forms.GroupBox();
		this.groupBox1.SuspendLayout();
		this.SuspendLayout();
		// 
		// label1
		// 
		resources.ApplyResources(this.label1, "label1");
		this.label1.Name = "label1";
		// 
		// radioRehoming
		// 
		resources.ApplyResources(this.radioRehoming, "radioRehoming");
		this.radioRehoming.Name = "radioRehoming";
		this.radioRehoming.TabStop = true;
		this.radioRehoming.UseVisualStyleBackColor = true;
		// 
		// radioCMSFailover
		// 
		resources.ApplyResources(this.radioCMSFailover, "radioCMSFailover");
		this.radioCMSFailover.Name = "radioCMSFailover";
		this.radioCMSFailover.TabStop = true;
		this.radioCMSFailover.UseVisualStyleBackColor = true;
		// 
		// label2
		// 
		resources.ApplyResources(this.label2, "label2");
		this.label2.Name = "label2";
		// 
		// groupBox1
		// 
		this.groupBox1.Controls.Add(this.radioRehoming);
		this.groupBox1.Controls.Add(this.radioCMSFailover);
		resources.ApplyResources(this.groupBox1, "groupBox1");
		this.groupBox1.Name = "groupBox1";
		this.groupBox1.TabStop = false;
		// 
		// SMEWzBcPlanFailoverType
		// 
		resources.ApplyResources(this, "$this");
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.BackColor = System.Drawing.SystemColors.ControlLightLight;
		this.Controls.Add(this.groupBox1);
		this.Controls.Add(this.label2);
		this.Controls.Add(this.label1);
		this.Name = "SMEWzBcPlanFailoverType";
		this.groupBox1.ResumeLayout(false);
		this.groupBox1.PerformLayout();
		this.ResumeLayout(false);
		this.PerformLayout();
	}
        #endregion

        #endregion
    }
}
