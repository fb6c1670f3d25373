/*
 * A restore-wizard page offering a Yes/No choice (radioTestYes, radioTestNo) and a logs check box
 * that depends on it. The wizard calls Initialize to bind the page to its SMERestoreWz host and
 * agent, then OnActivatePage each time the page is shown. The radio handlers keep checkLogs
 * enabled only while Yes is selected. On Yes, they also force both verification check boxes on the
 * SMEWzRstVer page, whose own OnActivatePage then locks the metadata box. ActionNext and
 * ActionBack navigate through the SMWzPageMetadata kept in Tag.
 */
using System;
using SMUIBaseLib;
using SMEUICommon;
using SMEStrings;

using System.Windows.Forms;

using System.Collections.Generic;

namespace SMEUISnapin
{
    /// <summary>
    /// Summary description for SMEWzRstTest.
    /// </summary>
    public class SMEWzRstTest : UserControl, ISMWizardPage
    {
        /// <summary>
        /// Wizard host passed to Initialize; ActionNext and ActionBack use it to look up pages and
        /// to navigate.
        /// </summary>
        protected SMWizBase m_smWz;
        public SMERestoreWz m_Wizard;
        public SMEAgent m_Agent;

        private System.ComponentModel.IContainer components;
        public RadioButton radioTestYes;
        public RadioButton radioTestNo;
        public Label labelRtTest;
        public Panel panelCkLogs;
        public CheckBox checkLogs;
        public Label labelCkLogs;

        protected SMEWzRstTestData m_pageData = new SMEWzRstTestData();
        public SMEWzRstTestData WzPageData
        {
            get { return m_pageData;}
            set { m_pageData=value;}
        }

        #region ISMWizardPage interface implementation
        public void Initialize( SMWizBase smWz )
        {
            m_smWz = smWz;
            // Initialize expects an SMERestoreWz host, because the Yes handler later reaches the
            // verification page through m_Wizard.
            this.m_Wizard = m_smWz as SMERestoreWz;

            this.m_Agent = m_Wizard.m_Agent;
            // Resets the choice to No on every initialization. If the value changes, the No
            // handler disables and clears checkLogs. The next line disables it explicitly for the
            // case where No was already selected and no event fires.
            radioTestNo.Checked = true;
            checkLogs.Enabled = false;
        }	//Initialize
        public SMWizBase WzBase 
        {
            get { return m_smWz;}
            set { m_smWz = value;}
        }
        #endregion  //ISMWizardPage interface implementation
        public SMEWzRstTest()
        {
            StringTable.InitializeCulture(null);

            InitializeComponent();

            // ActionNext and ActionBack read this metadata back from Tag to hide this page's panel
            // and find the previous page.
            SMWzPageMetadata PageData = new SMWzPageMetadata(this);
            this.Tag = PageData;
            // InitializeComponent has already wired radioTestNo_CheckedChanged, so setting No here
            // fires it and checkLogs starts disabled and unchecked.
            radioTestNo.Checked = true;
        }	//SMEWzRstTest

        #region ISMWizardPage interface implementation
        public void OnActivatePage()
        {
            SetActive();
        }
        public string NavigationID
        {
            get{ return StringTable.GetString("SMEUISNAPIN_STR_RT_NAV6_3067");}
        }
        public string PageTitle
        {
            get{ return StringTable.GetString("SMEUISNAPIN_STR_RT_NAV6_3067");}
        }
        public bool ShowHelp
        {
            get{ return true;}
        }
        public bool ShowBack
        {
            get{ return true;}
        }
        public bool ShowNext
        {
            get{ return true;}
        }
        public bool ShowFinish
        {
            get{ return false;}
        }
        public bool ShowCancel
        {
            get{ return true;}
        }
        #endregion  //ISMWizardPage interface implementation

        public void SetActive()
        {
            object ctlRstType = m_Wizard[SMERestoreWz.RST_TYPE];
            // Re-derives the enabled state of checkLogs from the radio choice each time the page
            // is activated.
            checkLogs.Enabled = radioTestYes.Checked;
        }

        #region ISMWizardPage interface implementation
        public void ActionNext()
        {

            try{
                SMWzPageMetadata PageData = this.Tag as SMWzPageMetadata;

                // The verification page comes from the host's control map. A null page, or a
                // Context value that is null or not an SMERestoreType, throws on the next line,
                // and the catch below reports it.
                SMEWzRstVer ctlRstVer = m_smWz.m_mapControls[SMERestoreWz.RST_VER] as SMEWzRstVer;

                // Hands the restore destination held in the wizard Context to the verification
                // page.
                ctlRstVer.m_resType = (SMERestoreType)m_smWz.Context[SMEKeyStrings.RESTORE_DEST];

                PageData.m_panelCurrent.Visible = false;
                // Hides this page's panel, then AddtoWizard shows the verification page after this
                // one.
                m_smWz.AddtoWizard(this, ctlRstVer);
            }
            catch (Exception e)
            {
                // Any error in the steps above is shown in a message box instead of propagating to
                // the wizard host.
                System.Windows.Forms.MessageBox.Show(
                    StringTable.GetString("SMEUISNAPIN_ANERROROCCURRED_1903") + 
                    StringTable.GetString("SMEUISNAPIN_DETAILS_500") + e.Message, 
                    StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }
        public void ActionBack()
        {
            // on switching the page your current panel has to be not visible.
            SMWzPageMetadata PageData = this.Tag as SMWzPageMetadata;

            PageData.m_panelCurrent.Visible = false;
            // use the current objects PreviousPage to decide wich page needs to be shown.
            m_smWz.ShowWizardPage( PageData.m_wzPrev, true );
        }
        /// <summary>
        /// Nothing on this page blocks cancel or finish, so both return true.
        /// </summary>
        public bool ActionCancel()
        {
            return true;
        }

        public bool ActionFinish()
        {
            return true;
        }
        public void ActionHelp()
        {
			Help.ShowHelp(this,SMEKeyStrings.SME_ONLINEHELP_URL, "GUID-DBB141E8-D60B-4A50-B7F8-13C0B5FF697F.html");
        }
        #endregion  //ISMWizardPage interface implementation

        private void radioTestNo_CheckedChanged(object sender, System.EventArgs e)
        {
            // Switching the radio choice fires both handlers, one for the button being unchecked
            // and one for the button being checked. Each sets checkLogs.Enabled to the same value,
            // so their order does not matter.
            checkLogs.Enabled = !radioTestNo.Checked;
            if (radioTestNo.Checked)
            {
                // Clears the logs option so a No choice never carries a checked logs box forward.
                checkLogs.Checked = false;
            }
        }

        private void radioTestYes_CheckedChanged(object sender, System.EventArgs e)
        {
            checkLogs.Enabled = radioTestYes.Checked;
            if (radioTestYes.Checked)
            {
                // The metadata box is checked first so that SMEWzRstVer's handler enables
                // checkExhVer before it is checked. SMEWzRstVer.OnActivatePage then disables the
                // metadata box while Yes stays selected, keeping it on. This relies on m_Wizard
                // having been set by Initialize.
                m_Wizard.ctlRstVer.checkVerLogMetaData.Checked = true;
                m_Wizard.ctlRstVer.checkExhVer.Checked = true;
            }            
        }

        /// <summary>
        /// Releases designer-created components only on explicit disposal; the UserControl base
        /// disposes the child controls.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }

            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMEWzRstTest));
            this.radioTestYes = new System.Windows.Forms.RadioButton();
            this.radioTestNo = new System.Windows.Forms.RadioButton();
            this.labelRtTest = new System.Windows.Forms.Label();
            this.panelCkLogs = new System.Windows.Forms.Panel();
            this.checkLogs = new System.Windows.Forms.CheckBox();
            this.labelCkLogs = new System.Windows.Forms.Label();
            this.panelCkLogs.SuspendLayout();
            this.SuspendLayout();
            // 
            // radioTestYes
            // 
            resources.ApplyResources(this.radioTestYes, "radioTestYes");
            this.radioTestYes.Name = "radioTestYes";
            this.radioTestYes.TabStop = true;
            this.radioTestYes.UseVisualStyleBackColor = true;
            this.radioTestYes.CheckedChanged += new System.EventHandler(this.radioTestYes_CheckedChanged);
            // 
            // radioTestNo
            // 
            resources.ApplyResources(this.radioTestNo, "radioTestNo");
            this.radioTestNo.Name = "radioTestNo";
            this.radioTestNo.TabStop = true;
            this.radioTestNo.UseVisualStyleBackColor = true;
            this.radioTestNo.CheckedChanged += new System.EventHandler(this.radioTestNo_CheckedChanged);
            // 
            // labelRtTest
            // 
            resources.ApplyResources(this.labelRtTest, "labelRtTest");
            this.labelRtTest.Name = "labelRtTest";
            // 
            // panelCkLogs
            // 
            this.panelCkLogs.Controls.Add(this.checkLogs);
            this.panelCkLogs.Controls.Add(this.labelCkLogs);
            resources.ApplyResources(this.panelCkLogs, "panelCkLogs");
            this.panelCkLogs.Name = "panelCkLogs";
            // 
            // checkLogs
            // 
            resources.ApplyResources(this.checkLogs, "checkLogs");
            this.checkLogs.Name = "checkLogs";
            this.checkLogs.UseVisualStyleBackColor = true;
            // 
            // labelCkLogs
            // 
            resources.ApplyResources(this.labelCkLogs, "labelCkLogs");
            this.labelCkLogs.Name = "labelCkLogs";
            // 
            // SMEWzRstTest
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.radioTestYes);
            this.Controls.Add(this.panelCkLogs);
            this.Controls.Add(this.radioTestNo);
            this.Controls.Add(this.labelRtTest);
            this.Name = "SMEWzRstTest";
            this.panelCkLogs.ResumeLayout(false);
            this.panelCkLogs.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

    }	//SMEWzRstTest
}	//namespace SMEUISnapin
