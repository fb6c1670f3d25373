/*
 * A restore-wizard verification page: a log-metadata check box that gates checkExhVer, a three-way
 * radio group, and an archive-access check box. Initialize sets the defaults, and OnActivatePage
 * disables the metadata box whenever Yes is selected on SMEWzRstTest, whose Yes handler has
 * already checked both verification boxes. ActionNext picks the integrity, mount or confirm page
 * from three inputs: the backup page's bIntVerRequired flag, the restore destination in the wizard
 * Context, and the agent's lSpecVersion. ActionBack returns to the page recorded in the
 * SMWzPageMetadata kept in Tag.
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
    /// Summary description for SMEWzRstVer.
    /// </summary>
    public class SMEWzRstVer : UserControl, ISMWizardPage
    {
        protected SMWizBase m_smWz;
        /// <summary>
        /// Written by SMEWzRstTest.ActionNext from the wizard Context before this page is shown;
        /// ActionNext here reads the Context itself.
        /// </summary>
        public SMERestoreType m_resType;
        public SMERestoreWz m_Wizard;
        public SMEAgent m_Agent;
        public CheckBox checkExhVer;
        public CheckBox checkVerLogMetaData;
        public Label labelVerDetails;
        /// <summary>
        /// Set through SetRestoreType; held separately from m_resType.
        /// </summary>
        public SMERestoreType m_rstType;

        private System.ComponentModel.IContainer components;
        private Label labelVer;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private GroupBox groupBox3;
        public RadioButton radioButtonCancelBackup;
        public RadioButton radioButtonWaitBackup;
        private RadioButton radioButtonAbortRestore;
        public CheckBox checkBoxArchiveBkupAccess;
        
        protected SMEWzRstVerData m_pageData = new SMEWzRstVerData();
        public SMEWzRstVerData WzPageData
        {
            get { return m_pageData;}
            set { m_pageData=value;}
        }

        public void SetRestoreType(SMERestoreType rstType)
        {
            m_rstType = rstType;

        }
        #region ISMWizardPage interface implementation
        public void Initialize( SMWizBase smWz )
        {
            m_smWz = smWz;
            this.m_Wizard = m_smWz as SMERestoreWz;
            this.m_Agent = m_Wizard.m_Agent;

            // If this changes the value, checkVerLogMetaData_CheckedChanged fires and enables
            // checkExhVer before the next line unchecks it.
            checkVerLogMetaData.Checked = true;
            checkExhVer.Checked = false;
            // The three radio buttons share groupBox2, so checking one clears the others; the
            // explicit false settings below leave Cancel as the only selection.
            radioButtonCancelBackup.Checked = true;
            radioButtonWaitBackup.Checked = false;
            radioButtonAbortRestore.Checked = false;
            checkBoxArchiveBkupAccess.Checked = false;

        }	//Initialize
        public SMWizBase WzBase 
        {
            get { return m_smWz;}
            set { m_smWz = value;}
        }
        #endregion  //ISMWizardPage interface implementation

        public SMEWzRstVer()
        {
            SMEStrings.StringTable.InitializeCulture(null);

            InitializeComponent();

            // ActionNext and ActionBack read this metadata from Tag to hide the page's panel and
            // find the previous page.
            SMWzPageMetadata PageData = new SMWzPageMetadata(this);
            this.Tag = PageData;
        }	//SMEWzRstVer

        #region ISMWizardPage interface implementation
        public string NavigationID
        {
            get{ return StringTable.GetString("SMEUISNAPIN_STR_RT_NAV5_3066");}
        }
        public string PageTitle
        {
            get{ return StringTable.GetString("SMEUISNAPIN_STR_RT_NAV5_3066");}
        }
        public bool ShowHelp
        {
            get{ return true;}
        }

        public void OnActivatePage()
        {
            // With Yes chosen on the test page, that page's handler forced the metadata box on,
            // and disabling it here keeps it on. Choosing No there re-enables the box on the next
            // visit to this page.
            SMEWzRstTest ctlRstTest = m_Wizard[SMERestoreWz.RST_TEST] as SMEWzRstTest;
            if (ctlRstTest.radioTestYes.Checked)
            {
                checkVerLogMetaData.Enabled = false;
            }
            else
            {
                checkVerLogMetaData.Enabled = true;
            }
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
        public void ActionNext()
        {

            try{
                SMWzPageMetadata PageData = this.Tag as SMWzPageMetadata;

                // Unboxing throws if the Context entry is null or not an SMERestoreType; the catch
                // below reports it.
                SMERestoreType rstType = (SMERestoreType)m_smWz.Context[SMEKeyStrings.RESTORE_DEST];

                SMEWzRstBackup ctlBackup = m_Wizard[SMERestoreWz.RST_BKUP] as SMEWzRstBackup;
                // Integrity verification takes precedence: when the backup page requires it,
                // neither the destination nor the test choice is consulted.
                if (ctlBackup.bIntVerRequired) {
                    SMEWzRstIntVer ctlRstInt = m_smWz.m_mapControls[SMERestoreWz.RST_INTVER] as SMEWzRstIntVer;
                    PageData.m_panelCurrent.Visible = false;
                    m_smWz.AddtoWizard(this, ctlRstInt);
                }
                else {
                    SMEWzRstTest ctlRstTest = m_Wizard[SMERestoreWz.RST_TEST] as SMEWzRstTest;
                    // The mount page follows in two cases: a DB destination with No chosen on the
                    // test page, or an RSG destination with lSpecVersion at or above
                    // EXCHANGE_VERSION_2007. Every other case goes to the confirm page, for
                    // example DB with Yes chosen, or RSG below that version.
                    if (( rstType == SMERestoreType.DB && ctlRstTest.radioTestNo.Checked) || 
                        (rstType == SMERestoreType.RSG && (m_Agent.m_Data.lSpecVersion >= SMEKeyStrings.EXCHANGE_VERSION_2007)) )
                    {
                        SMEWzRstMount ctlMount = m_smWz.m_mapControls[SMERestoreWz.RST_MNT] as SMEWzRstMount;
                        // Each branch hides this page's panel before AddtoWizard shows the chosen
                        // page after this one.
                        PageData.m_panelCurrent.Visible = false;
                        m_smWz.AddtoWizard(this, ctlMount);
                    }
                    else {
                        SMEWzRstConfirm ctlConfirm = m_smWz.m_mapControls[SMERestoreWz.RST_END] as SMEWzRstConfirm;
                        PageData.m_panelCurrent.Visible = false;
                        m_smWz.AddtoWizard(this, ctlConfirm);
                    }
                }
            }
            catch (Exception e)
            {
                // Errors from the page lookups, casts or navigation are shown in a message box
                // rather than propagating to the wizard host.
                System.Windows.Forms.MessageBox.Show(
                    StringTable.GetString("SMEUISNAPIN_ANERROROCCURRED_1903") + 
                    StringTable.GetString("SMEUISNAPIN_DETAILS_514") + e.Message, 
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
			Help.ShowHelp(this,SMEKeyStrings.SME_ONLINEHELP_URL, "GUID-B49C2A7D-5412-4E8D-A0E3-F524ABCFD79E.html");
        }
        #endregion  //ISMWizardPage interface implementation

        private void checkVerLogMetaData_CheckedChanged(object sender, System.EventArgs e)
        {
            // checkExhVer is usable only while the metadata box is checked. Unchecking the
            // metadata box also clears checkExhVer, so this handler never leaves checkExhVer
            // checked on its own.
            checkExhVer.Enabled = checkVerLogMetaData.Checked;
            if (!checkVerLogMetaData.Checked)
            {
                checkExhVer.Checked = false;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMEWzRstVer));
            this.checkExhVer = new System.Windows.Forms.CheckBox();
            this.checkVerLogMetaData = new System.Windows.Forms.CheckBox();
            this.labelVerDetails = new System.Windows.Forms.Label();
            this.labelVer = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.radioButtonCancelBackup = new System.Windows.Forms.RadioButton();
            this.radioButtonWaitBackup = new System.Windows.Forms.RadioButton();
            this.radioButtonAbortRestore = new System.Windows.Forms.RadioButton();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.checkBoxArchiveBkupAccess = new System.Windows.Forms.CheckBox();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkExhVer
            // 
            resources.ApplyResources(this.checkExhVer, "checkExhVer");
            this.checkExhVer.Name = "checkExhVer";
            this.checkExhVer.UseVisualStyleBackColor = true;
            // 
            // checkVerLogMetaData
            // 
            resources.ApplyResources(this.checkVerLogMetaData, "checkVerLogMetaData");
            this.checkVerLogMetaData.Name = "checkVerLogMetaData";
            this.checkVerLogMetaData.UseVisualStyleBackColor = true;
            this.checkVerLogMetaData.CheckedChanged += new System.EventHandler(this.checkVerLogMetaData_CheckedChanged);
            // 
            // labelVerDetails
            // 
            resources.ApplyResources(this.labelVerDetails, "labelVerDetails");
            this.labelVerDetails.Name = "labelVerDetails";
            // 
            // labelVer
            // 
            resources.ApplyResources(this.labelVer, "labelVer");
            this.labelVer.Name = "labelVer";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.labelVerDetails);
            this.groupBox1.Controls.Add(this.checkExhVer);
            this.groupBox1.Controls.Add(this.labelVer);
            this.groupBox1.Controls.Add(this.checkVerLogMetaData);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.radioButtonAbortRestore);
            this.groupBox2.Controls.Add(this.radioButtonWaitBackup);
            this.groupBox2.Controls.Add(this.radioButtonCancelBackup);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // radioButtonCancelBackup
            // 
            resources.ApplyResources(this.radioButtonCancelBackup, "radioButtonCancelBackup");
            this.radioButtonCancelBackup.Name = "radioButtonCancelBackup";
            this.radioButtonCancelBackup.TabStop = true;
            this.radioButtonCancelBackup.UseVisualStyleBackColor = true;
            // 
            // radioButtonWaitBackup
            // 
            resources.ApplyResources(this.radioButtonWaitBackup, "radioButtonWaitBackup");
            this.radioButtonWaitBackup.Name = "radioButtonWaitBackup";
            this.radioButtonWaitBackup.TabStop = true;
            this.radioButtonWaitBackup.UseVisualStyleBackColor = true;
            // 
            // radioButtonAbortRestore
            // 
            resources.ApplyResources(this.radioButtonAbortRestore, "radioButtonAbortRestore");
            this.radioButtonAbortRestore.Name = "radioButtonAbortRestore";
            this.radioButtonAbortRestore.TabStop = true;
            this.radioButtonAbortRestore.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.checkBoxArchiveBkupAccess);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // checkBoxArchiveBkupAccess
            // 
            resources.ApplyResources(this.checkBoxArchiveBkupAccess, "checkBoxArchiveBkupAccess");
            this.checkBoxArchiveBkupAccess.Name = "checkBoxArchiveBkupAccess";
            this.checkBoxArchiveBkupAccess.UseVisualStyleBackColor = true;
            // 
            // SMEWzRstVer
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Name = "SMEWzRstVer";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

    }	//SMEWzRstVer
}	//namespace SMEUISnapin
