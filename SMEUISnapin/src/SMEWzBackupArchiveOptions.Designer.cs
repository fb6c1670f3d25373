using System;
using System.Collections.Generic;
using SMUIBaseLib;
using System.Windows.Forms;
using SMEUICommon;
using GaldaLor.SnapManager.SMEServices;
using SMEUISnapin;

namespace SMEUISnapin
{
    partial class SMEWzBackupArchiveOptions
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMEWzBackupArchiveOptions));
            this.tableRst = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.radioDoNotArchiveVerify = new System.Windows.Forms.RadioButton();
            this.radioVerify = new System.Windows.Forms.RadioButton();
            this.radioArchiveVerify = new System.Windows.Forms.RadioButton();
            this.radioArchive = new System.Windows.Forms.RadioButton();
            this.labelRetentionValue = new System.Windows.Forms.Label();
            this.labelRetention = new System.Windows.Forms.Label();
            this.labelRetentionDuration = new System.Windows.Forms.Label();
            this.labelRetentionType = new System.Windows.Forms.Label();
            this.comboRemoteMgmtGroup = new System.Windows.Forms.ComboBox();
            this.labelWarning = new System.Windows.Forms.Label();
            this.labelHeading = new System.Windows.Forms.Label();
            this.tableRst.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableRst
            // 
            resources.ApplyResources(this.tableRst, "tableRst");
            this.tableRst.Controls.Add(this.panel1, 0, 0);
            this.tableRst.Controls.Add(this.panel2, 0, 1);
            this.tableRst.Name = "tableRst";
            this.tableRst.Paint += new System.Windows.Forms.PaintEventHandler(this.tableRst_Paint);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.radioDoNotArchiveVerify);
            this.panel2.Controls.Add(this.radioVerify);
            this.panel2.Controls.Add(this.radioArchiveVerify);
            this.panel2.Controls.Add(this.radioArchive);
            this.panel2.Controls.Add(this.labelRetentionValue);
            this.panel2.Controls.Add(this.labelRetention);
            this.panel2.Controls.Add(this.labelRetentionDuration);
            this.panel2.Controls.Add(this.labelRetentionType);
            this.panel2.Controls.Add(this.comboRemoteMgmtGroup);
            this.panel2.Controls.Add(this.labelWarning);
            this.panel2.Controls.Add(this.labelHeading);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // radioDoNotArchiveVerify
            // 
            resources.ApplyResources(this.radioDoNotArchiveVerify, "radioDoNotArchiveVerify");
            this.radioDoNotArchiveVerify.Name = "radioDoNotArchiveVerify";
            this.radioDoNotArchiveVerify.TabStop = true;
            this.radioDoNotArchiveVerify.UseVisualStyleBackColor = true;
            // 
            // radioVerify
            // 
            resources.ApplyResources(this.radioVerify, "radioVerify");
            this.radioVerify.Name = "radioVerify";
            this.radioVerify.TabStop = true;
            this.radioVerify.UseVisualStyleBackColor = true;
            // 
            // radioArchiveVerify
            // 
            resources.ApplyResources(this.radioArchiveVerify, "radioArchiveVerify");
            this.radioArchiveVerify.Name = "radioArchiveVerify";
            this.radioArchiveVerify.TabStop = true;
            this.radioArchiveVerify.UseVisualStyleBackColor = true;
            // 
            // radioArchive
            // 
            resources.ApplyResources(this.radioArchive, "radioArchive");
            this.radioArchive.Name = "radioArchive";
            this.radioArchive.TabStop = true;
            this.radioArchive.UseVisualStyleBackColor = true;
            // 
            // labelRetentionValue
            // 
            resources.ApplyResources(this.labelRetentionValue, "labelRetentionValue");
            this.labelRetentionValue.Name = "labelRetentionValue";
            // 
            // labelRetention
            // 
            resources.ApplyResources(this.labelRetention, "labelRetention");
            this.labelRetention.Name = "labelRetention";
            // 
            // labelRetentionDuration
            // 
            resources.ApplyResources(this.labelRetentionDuration, "labelRetentionDuration");
            this.labelRetentionDuration.Name = "labelRetentionDuration";
            // 
            // labelRetentionType
            // 
            resources.ApplyResources(this.labelRetentionType, "labelRetentionType");
            this.labelRetentionType.Name = "labelRetentionType";
            // 
            // comboRemoteMgmtGroup
            // 
            this.comboRemoteMgmtGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboRemoteMgmtGroup.FormattingEnabled = true;
            resources.ApplyResources(this.comboRemoteMgmtGroup, "comboRemoteMgmtGroup");
            this.comboRemoteMgmtGroup.Name = "comboRemoteMgmtGroup";
            this.comboRemoteMgmtGroup.SelectedIndexChanged += new System.EventHandler(this.comboRemoteMgmtGroup_SelectedIndexChanged);
            // 
            // labelWarning
            // 
            resources.ApplyResources(this.labelWarning, "labelWarning");
            this.labelWarning.Name = "labelWarning";
            // 
            // labelHeading
            // 
            resources.ApplyResources(this.labelHeading, "labelHeading");
            this.labelHeading.Name = "labelHeading";
            // 
            // SMEWzBackupArchiveOptions
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.tableRst);
            this.Name = "SMEWzBackupArchiveOptions";
            this.tableRst.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        public SMEWzRstBkupData WzPageData
        {
            get { return m_pageData; }
            set { m_pageData = value; }
        }

        #region ISMWizardPage Members

        public void OnActivatePage()
        {

            List<TreeNode> selectedStorageGroups = m_Wizard.ctlBkSGs.treeBackup.GetSelectedStorageGroups();
            if ((selectedStorageGroups == null) || (selectedStorageGroups.Count <= 0))
            {
                MessageBox.Show(this,
                             SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_NOSGSSEL_3040"),
                             SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                             MessageBoxButtons.OK,
                             MessageBoxIcon.Warning);
                return;
            }

            List<SmeStorageGroupInfo> selectedStorageGroupInfos = new List<SmeStorageGroupInfo>();

            SMNode smNode;
            SmeStorageGroupInfo smSG;
            foreach (TreeNode iTreeNode in selectedStorageGroups)
            {
                smNode = (iTreeNode.Tag as SMNode);
                smSG = (smNode.m_Data["DATA"] as SmeStorageGroupInfo);

                selectedStorageGroupInfos.Add(smSG);
            }

            bSnapVaultEnabledOnAnyDb = SMECommonHelper.IsSnapvaultEnableOnAnyVolumeofDB(selectedStorageGroupInfos);
            bDataSetEnabled = SMECommonHelper.IsDataSetEnabledOnAnyDatabase(selectedStorageGroupInfos);

            if (bDataSetEnabled)
            {
                labelRetentionDuration.Visible = true;
                labelRetentionValue.Visible = true;
                labelRetentionDuration.Enabled = true;
                labelRetentionValue.Enabled = true;
            }
            else if (bSnapVaultEnabledOnAnyDb)
            {
                labelRetentionDuration.Visible = false;
                labelRetentionValue.Visible = false;
                labelRetentionDuration.Enabled = false;
                labelRetentionValue.Enabled = false;
            }

            if (!m_Provider.m_exInfo.bSupportedProtectionPolicy && !bSnapVaultEnabledOnAnyDb)
            {
                labelWarning.Text = SMEStrings.StringTable.GetString("SMEUISNAPIN_UNSUPPORTEDPOLICYDLG_4056");
                labelWarning.Enabled = true;
                labelWarning.Visible = true;
                radioArchive.Enabled = false;
                radioArchive.Checked = false;
                radioArchiveVerify.Enabled = false;
                radioArchiveVerify.Checked = false;
                radioVerify.Enabled = false;
                radioVerify.Checked = false;
                radioDoNotArchiveVerify.Enabled = false;
                radioDoNotArchiveVerify.Checked = false;
                this.comboRemoteMgmtGroup.Enabled = false;
                this.labelRetention.Enabled = false;
                this.labelRetentionDuration.Enabled = false;
                this.labelRetentionType.Enabled = false;
                this.labelRetentionValue.Enabled = false;

                return;
            }

            labelWarning.Visible = false;

            radioDoNotArchiveVerify.Enabled = true;
            radioDoNotArchiveVerify.Checked = true;

            if (m_Wizard.ctlBkOptions.radioCreateBackUp.Checked)
            {
                radioArchive.Enabled = true;
                radioVerify.Enabled = false;
                radioArchiveVerify.Enabled = false;
            }
            else if (m_Wizard.ctlBkOptions.radioVerifyDBLog.Checked)
            {
                radioArchive.Enabled = false;
                radioVerify.Enabled = true;
                radioArchiveVerify.Enabled = true;
            }

            if (m_Wizard.bNotAllSGInDataset && !bSnapVaultEnabledOnAnyDb)
            {
                labelWarning.Visible = true;
            }

            if (comboRemoteMgmtGroup.Items.Count <= 0)
            {
                comboRemoteMgmtGroup.Items.Clear();
                comboRemoteMgmtGroup.Items.AddRange(SMESvrAgentBase.RemoteRetentionTypes().ToArray());
                if (comboRemoteMgmtGroup.Items.Count > 0)
                {
                    comboRemoteMgmtGroup.SelectedItem = this.comboRemoteMgmtGroup.Items[0].ToString();
                    labelRetentionValue.Text = convertRetentionDuration(m_Provider.m_exInfo.ulDailyRetentionDuration);
                }
            }
        }
        public SMWizBase WzBase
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

        public string NavigationID
        {
            get { return SMEStrings.StringTable.GetString("SMEUISNAPIN_ARCHIVEBACKUP_4006"); }
        }

        public string PageTitle
        {
            get { return SMEStrings.StringTable.GetString("SMEUISNAPIN_ARCHIVEBACKUPT_800"); }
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

        public void Initialize(SMWizBase smWz)
        {
            m_smWz = smWz;
            m_Wizard = m_smWz as SMEBackupWz;

            m_Provider = m_Wizard.m_Provider;
            m_Agent = m_Wizard.m_Agent;

            labelWarning.Visible = false;
        }
        public void ActionNext()
        {
            try
            {
                if (this.comboRemoteMgmtGroup.Enabled && !bSnapVaultEnabledOnAnyDb && this.comboRemoteMgmtGroup.SelectedItem.Equals(SMEStrings.StringTable.GetString("SMEUISNAPIN_HOURLY_3082")))
                {
                    DialogResult result = System.Windows.Forms.MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_YOUARESELECTING_1652"),
                        SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                    if (result != DialogResult.Yes)
                        return;
                }
                if (this.radioArchive.Checked || this.radioArchiveVerify.Checked)
                {
                    if (m_Wizard.ctlBkOptions.radioCreateBackUp.Checked && m_Wizard.ctlBkNaming.radioGeneric.Checked)
                    {
                        DialogResult result1 = System.Windows.Forms.MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_ARCHIVENOGENERIC_4050"),
                                            SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.YesNoCancel,
                                            MessageBoxIcon.Error);
                        if (result1 == DialogResult.No)
                        {
                            this.radioArchive.Checked = false;
                            this.radioArchiveVerify.Checked = false;
                            this.radioDoNotArchiveVerify.Checked = true;
                        }
                        else if (result1 == DialogResult.Yes)
                        {
                            m_Wizard.ctlBkNaming.radioUnique.Checked = true;
                            m_Wizard.ctlBkNaming.radioGeneric.Checked = false;
                        }
                        else
                        {
                            return;
                        }
                    }
                }
                
                Cursor.Current = Cursors.WaitCursor;
                SMWzPageMetadata tag = this.Tag as SMWzPageMetadata;
                tag.m_panelCurrent.Visible = false;
                m_smWz.AddtoWizard(this, m_Wizard.ctlBkRunCommand);
            }
            catch (System.Exception e)
            {
                MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_ANERROROCCURRED_1844") + SMEStrings.StringTable.GetString("SMEUISNAPIN_DETAILS_543") + e.Message, SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        public void ActionBack()
        {
            SMWzPageMetadata tag = this.Tag as SMWzPageMetadata;
            tag.m_panelCurrent.Visible = false;
            m_smWz.ShowWizardPage(tag.m_wzPrev, true);
        }

        public bool ActionCancel()
        {
            return true;
        }

        public bool ActionFinish()
        {
            return true;
        }

        bool IsNextSet
        {
            get
            {
                SMWzPageMetadata tag = this.Tag as SMWzPageMetadata;

                if (tag == null)
                    return false;

                if (tag.m_wzNext == null)
                    return false;

                return true;
            }
        }
        #endregion
        public void ActionHelp()
        {
            Help.ShowHelp(this, SMEKeyStrings.SME_ONLINEHELP_URL, "GUID-BAF6D428-DFBA-4779-9AC3-1099735E738D.html");
        }

        public TableLayoutPanel tableRst;
        public Panel panel1;
        public Label label1;
        public Panel panel2;
        public Label labelWarning;
        public Label labelHeading;
        private Label labelRetentionType;
        private Label labelRetentionDuration;
        private Label labelRetention;
        public ComboBox comboRemoteMgmtGroup;
        public Label labelRetentionValue;
        public RadioButton radioDoNotArchiveVerify;
        public RadioButton radioVerify;
        public RadioButton radioArchiveVerify;
        public RadioButton radioArchive;

        public SMEWzRstBkupData m_pageData = new SMEWzRstBkupData();
        public SMEBackupWz m_Wizard;
        public SMEAgent m_Agent;
        public SMEBkUpTreeProvider m_Provider;
        public bool bSnapVaultEnabledOnAnyDb;
        public bool bDataSetEnabled;

    }
}

//******************** End Of File *************************************
