/*
 * Asks whether a restore goes up to the minute or to a point in time, and routes the restore
 * wizard from that choice. The constructor stores the page metadata in Tag and selects
 * up-to-the-minute. Initialize binds the wizard and agent, and then OnActivatePage narrows the
 * choice from the wizard's provider flags on each visit. ActionNext reads the selected radio to
 * pick the next page from the wizard's m_mapControls and hands it to AddtoWizard. ActionBack hides
 * this panel and shows the previous page recorded in the metadata.
 */
using System;
using SMUIBaseLib;
using SMEUICommon;
using SMEStrings;

using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;


namespace SMEUISnapin
{
    /// <summary>
    /// Summary description for SMEWzRstType.
    /// </summary>
    public class SMEWzRstType : UserControl, ISMWizardPage
    {
        protected SMWizBase m_smWz;
        /// <summary>
        /// Set by Initialize, and dereferenced by OnActivatePage for its m_Provider flags, so
        /// Initialize has to run before the first activation.
        /// </summary>
        public SMERestoreWz m_Wizard;
        public SMEAgent m_Agent;

        private System.ComponentModel.IContainer components;

        public Label labelVSvrVal;
        public Label labelBkRt;
        public RadioButton radioUptoMin;
        public RadioButton radioPointinTime;
        public Label labelRtType;
        public Label labelSp;
        public Label lblRtBackupName;
        private Label label1;
       
        protected SMEWzRstTypeData m_pageData = new SMEWzRstTypeData();
        public SMEWzRstTypeData WzPageData
        {
            get { return m_pageData;}
            set { m_pageData=value;}
        }

        #region ISMWizardPage interface implementation
        /// <summary>
        /// The wizard must be an SMERestoreWz, or m_Wizard is null and reading m_Agent throws, both
        /// here and in OnActivatePage.
        /// </summary>
        public void Initialize( SMWizBase smWz )
        {
            m_smWz = smWz;
            this.m_Wizard = m_smWz as SMERestoreWz;
            this.m_Agent = m_Wizard.m_Agent;
        }	//Initialize
        public SMWizBase WzBase 
        {
            get { return m_smWz;}
            set { m_smWz = value;}
        }
        #endregion  //ISMWizardPage interface implementation

        /// <summary>
        /// Tag must hold the SMWzPageMetadata before navigation, because ActionNext and ActionBack
        /// read it back with an as cast and dereference it.
        /// </summary>
        public SMEWzRstType()
        {
            // Runs ahead of InitializeComponent, which applies localized resources to every
            // control through ApplyResources.
            SMEStrings.StringTable.InitializeCulture(null);

            InitializeComponent();

            SMWzPageMetadata PageData = new SMWzPageMetadata(this);
            this.Tag = PageData;
            // Up-to-the-minute is the default until OnActivatePage finds it unavailable.
            radioUptoMin.Checked = true;
        }	//SMEWzRstType

        #region ISMWizardPage interface implementation
        public string NavigationID
        {
            get{ return StringTable.GetString("SMEUISNAPIN_STR_RT_NAV3_3064");}
        }
        /// <summary>
        /// Runs on every activation. When the provider has m_bPointToTime set and bArchive clear,
        /// only point-in-time restore is offered. Otherwise radioUptoMin is re-enabled if an earlier
        /// visit disabled it.
        /// </summary>
        public void OnActivatePage()
        {
            if(m_Wizard.m_Provider.m_bPointToTime && !m_Wizard.m_Provider.bArchive)
            {
                radioUptoMin.Enabled = false;
                // Unchecking the disabled radioUptoMin along with checking radioPointinTime leaves
                // point-in-time as the only selection, so ActionNext takes the FRP branch.
                radioUptoMin.Checked = false;
                radioPointinTime.Enabled = true;
                radioPointinTime.Checked = true;
            }
            else if (!radioUptoMin.Enabled)
            {
                // Reached only when an earlier visit disabled radioUptoMin, so a point-in-time
                // choice made by the user survives later visits when the provider allows both
                // types.
                radioUptoMin.Enabled = true;
                radioUptoMin.Checked = true;
            }
        }
        public string PageTitle
        {
            get{ return StringTable.GetString("SMEUISNAPIN_STR_RT_NAV3_3064");}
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

        #region ISMWizardPage interface implementation
        /// <summary>
        /// Point-in-time goes on to the SMEWzRstFRPSelection page. Up-to-the-minute skips that page
        /// and goes straight to the test restore page.
        /// </summary>
        public void ActionNext()
        {

            try{
                SMWzPageMetadata PageData = this.Tag as SMWzPageMetadata;
                // Hidden before branching, so both routes leave this panel invisible before
                // AddtoWizard runs.
                PageData.m_panelCurrent.Visible = false;

                // radioPointinTime alone decides the route, and any other state goes to the test
                // restore page. For example, if OnActivatePage re-enabled radioUptoMin and checked
                // it, this is false and RST_TEST is used.
                if (radioPointinTime.Checked)
                {
                    SMEWzRstFRPSelection ctlRstFRPSel = m_smWz.m_mapControls[SMERestoreWz.RST_FRP] as SMEWzRstFRPSelection;
                    m_smWz.AddtoWizard(this, ctlRstFRPSel);
                }
                else
                {
                    SMEWzRstTest ctlRstTest = m_smWz.m_mapControls[SMERestoreWz.RST_TEST] as SMEWzRstTest;
                    m_smWz.AddtoWizard(this, ctlRstTest);
                }
            }
            catch (Exception e)
            {
                // Reports an exception from the metadata, either page lookup or AddtoWizard in a
                // localized error box instead of letting it propagate to the wizard.
                System.Windows.Forms.MessageBox.Show(
                    StringTable.GetString("SMEUISNAPIN_ANERROROCCURRED_1903") + 
                    StringTable.GetString("SMEUISNAPIN_DETAILS_598") + e.Message, 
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
			Help.ShowHelp(this, SMEKeyStrings.SME_ONLINEHELP_URL, "GUID-2E5299E5-A875-4A51-9B4D-03284C67A6FC.html");
        }
        #endregion  //ISMWizardPage interface implementation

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMEWzRstType));
            this.labelVSvrVal = new System.Windows.Forms.Label();
            this.labelBkRt = new System.Windows.Forms.Label();
            this.radioUptoMin = new System.Windows.Forms.RadioButton();
            this.radioPointinTime = new System.Windows.Forms.RadioButton();
            this.labelRtType = new System.Windows.Forms.Label();
            this.labelSp = new System.Windows.Forms.Label();
            this.lblRtBackupName = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // labelVSvrVal
            // 
            resources.ApplyResources(this.labelVSvrVal, "labelVSvrVal");
            this.labelVSvrVal.Name = "labelVSvrVal";
            // 
            // labelBkRt
            // 
            resources.ApplyResources(this.labelBkRt, "labelBkRt");
            this.labelBkRt.Name = "labelBkRt";
            // 
            // radioUptoMin
            // 
            resources.ApplyResources(this.radioUptoMin, "radioUptoMin");
            this.radioUptoMin.Name = "radioUptoMin";
            this.radioUptoMin.TabStop = true;
            this.radioUptoMin.UseVisualStyleBackColor = true;
            // 
            // radioPointinTime
            // 
            resources.ApplyResources(this.radioPointinTime, "radioPointinTime");
            this.radioPointinTime.Name = "radioPointinTime";
            this.radioPointinTime.TabStop = true;
            this.radioPointinTime.UseVisualStyleBackColor = true;
            // 
            // labelRtType
            // 
            resources.ApplyResources(this.labelRtType, "labelRtType");
            this.labelRtType.Name = "labelRtType";
            // 
            // labelSp
            // 
            resources.ApplyResources(this.labelSp, "labelSp");
            this.labelSp.Name = "labelSp";
            // 
            // lblRtBackupName
            // 
            resources.ApplyResources(this.lblRtBackupName, "lblRtBackupName");
            this.lblRtBackupName.Name = "lblRtBackupName";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Image = global::SMEUISnapin.Properties.Resources.MsgBoxAlert_Warning;
            this.label1.Name = "label1";
            // 
            // SMEWzRstType
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.radioPointinTime);
            this.Controls.Add(this.radioUptoMin);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblRtBackupName);
            this.Controls.Add(this.labelBkRt);
            this.Controls.Add(this.labelRtType);
            this.Controls.Add(this.labelSp);
            this.Controls.Add(this.labelVSvrVal);
            this.Name = "SMEWzRstType";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

    }	//SMEWzRstType
}	//namespace SMEUISnapin
