/*
 * Shows a modal dialog that sets how many UTM backups the agent's server keeps: a count of
 * backups, a number of days, or all of them. The Load handler fills both combo boxes with 0
 * through FILER_MAX_SNAPSHOT, then preselects the stored values and the stored mode. The OK
 * handler checks only the active combo's text, both against its range and against the limit the
 * caller passed in. It then writes that mode's value setting and finally the mode number (0
 * backups, 1 days, 2 all). The radio handlers keep only the combo that matches the checked mode
 * enabled.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using SMEUICommon;
using SMEStrings;
using GaldaLor.SnapManager.SMEServices;
namespace SMEUISnapin
{
    public class SMEBkUtmOptions : Form
    {
        public SMEAgent m_Agent;
        public List<string> m_lstSelSGs;
        public List<string> m_lstExchHosts;
        public SmeExchangeInfo m_exInfo;
        /// <summary>
        /// The OK handler parses these two limits with Convert.ToUInt32. m_radioExcessofSelected
        /// picks which one applies: true checks the backup count against m_strDelExcess, and false
        /// checks the days against m_strDelOlder.
        /// </summary>
        public string m_strDelExcess;
        public string m_strDelOlder;
        public bool m_radioExcessofSelected;
        private System.ComponentModel.IContainer components;
        public Button buttonOK;
        public Button buttonCancel;
        public Button buttonHelp;
        public RadioButton radioUtmDays;
        public RadioButton radioUtmBkups;
        public ComboBox comboUtmDays;
        public ComboBox comboUtmBkups;
        public RadioButton radioUtmAll;
        private GroupBox gpboxRetainUtm;
        public SMEBkUtmOptions(SMEAgent svrAgent, List<string> lstSelSGs, List<string> lstExchHosts, SmeExchangeInfo exInfo, string strDelExcess, string strDelOlder, bool radioExcessofSelected)
        {
            m_Agent = svrAgent;
            m_lstSelSGs = lstSelSGs;
            m_lstExchHosts = lstExchHosts;
            m_exInfo = exInfo;
            m_strDelExcess = strDelExcess;
            m_strDelOlder = strDelOlder;
            m_radioExcessofSelected = radioExcessofSelected;
            StringTable.InitializeCulture(null);
            InitializeComponent();
            
        }
        private void SMEBkUtmOptions_Load(object sender, EventArgs e)
        {
            int i = 0;
            // The bound is inclusive, so a FILER_MAX_SNAPSHOT of 10 gives each combo 11 entries,
            // "0" through "10".
            for(i = 0; i <= SMEKeyStrings.FILER_MAX_SNAPSHOT; i++)
            {
                string strItem = Convert.ToString(i);
                this.comboUtmBkups.Items.Add(strItem);
                this.comboUtmDays.Items.Add(strItem);
            }
            // The comparison on an unsigned value matches only 0, so a stored count of 0 falls
            // back to 8, while a stored 5 shows "5".
            int keepnum = 8;
            uint nKeepnum = SMConfig.GetDWORDCfgSetting(m_Agent.m_strServer, SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_KEY);
            if (nKeepnum <= 0)
            {
                keepnum = 8;
            }
            else 
            {
                keepnum = (int)nKeepnum;
            }

            // Text shows the number directly, and SelectedItem picks the matching list entry when
            // the number lies within 0..FILER_MAX_SNAPSHOT.
            this.comboUtmBkups.Text = Convert.ToString(keepnum);
            this.comboUtmBkups.SelectedItem = Convert.ToString(keepnum);
            this.comboUtmBkups.Invalidate();

 
            // Days are stored as a text setting. A null read keeps "3", and a value that parses to
            // 0 or less is replaced by "3"; a stored "1.5" is kept, but "0" becomes "3".
            string keepDay = "3";
            string strKeepDay = SMConfig.GetCfgSetting(m_Agent.m_strServer, SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_DAY_KEY);
            if (strKeepDay != null)
            {
                keepDay = strKeepDay;
            }

            double dKeepDay = Convert.ToDouble(keepDay);
            if (dKeepDay <= 0)
            {
                keepDay = "3";
            }

            this.comboUtmDays.Text = keepDay;
            this.comboUtmDays.SelectedItem = keepDay;
            this.comboUtmDays.Invalidate();
            // Days is checked first as the default, and the stored mode then overrides it. Any
            // mode other than 0, 1 or 2 leaves Days checked, and each Checked change runs the
            // handlers that enable the combos.
            radioUtmDays.Checked = true;
            uint fileretaintype = SMConfig.GetDWORDCfgSetting(m_Agent.m_strServer, SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_OPT_KEY);
            switch (fileretaintype)
            {
                case 0:
                    radioUtmBkups.Checked = true;
                    break;
                case 1:
                    radioUtmDays.Checked = true;
                    break;
                case 2:
                    radioUtmAll.Checked = true;
                    break;
                default:
                    break;
            }

        }

        /// <summary>
        /// Only the checked mode is validated. On any rejection or cancelled confirmation, the
        /// handler returns before the mode setting is written.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            String strDelOpt;
            uint nDelOpt;
            String strVal = SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_OPT_KEY;
            if (radioUtmDays.Checked)
            {
                // Days may be fractional because the text is parsed as a double. Text that is not
                // a number is treated as negative and rejected below.
                double dNum;
                if (!Double.TryParse(comboUtmDays.Text, out dNum)) dNum = -1;
                // Convert.ToUInt32 below rounds this to the nearest whole number for the limit
                // check, so 2.6 days compares as 3, while the raw combo text is what gets saved.
                Single fDays = (Single)dNum;
                if (fDays < 0)
                {
                    MessageBox.Show(StringTable.GetString("SMEPSSNAPIN_UTMERRORPLEASE_346"), StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    // buttonOK carries no DialogResult (Mono closes a modal form as soon as the
                    // button sets one), so returning keeps the dialog open after a rejected value.
                    this.DialogResult = DialogResult.None;
                    return;
                }
                // Zero days asks for confirmation, and Cancel puts the stored day setting back
                // into the combo.
                if (fDays == 0)
                {
                    DialogResult nDlgResult = MessageBox.Show(StringTable.GetString("SMEPSSNAPIN_UTMCONFIRM_532"), StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
                    if (nDlgResult == DialogResult.Cancel)
                    {
                        comboUtmDays.Text = SMConfig.GetCfgSetting(m_Agent.m_strServer, SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_DAY_KEY);
                        this.DialogResult = DialogResult.None;
                        return;
                    }
                }

                // This limit applies only when m_radioExcessofSelected is false. For example, a
                // limit of "7" with 10 days entered shows the warning and closes the dialog
                // without saving.
                uint nDelOlder = Convert.ToUInt32(m_strDelOlder);
                uint delOpt = Convert.ToUInt32(fDays);
                if ((delOpt > nDelOlder) && (!m_radioExcessofSelected))
                {
                    MessageBox.Show(StringTable.GetString("SMEUISNAPIN_UTMDAYSERROR_4143"), StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    this.DialogResult = DialogResult.None;
                    this.Close();
                    return;
                }
                strDelOpt = SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_DAY_KEY;
                SMConfig.SetCfgSetting(m_Agent.m_strServer, strDelOpt, comboUtmDays.Text);
                // 1 marks days mode in the mode setting that is written after the branches.
                nDelOpt = 1u;
            }

            else if (radioUtmBkups.Checked)
            {
                double dNum;
                // The text is parsed as a double and then truncated, so "4.9" becomes 4. Text that
                // is not a number becomes -1 and fails the 0..FILER_MAX_SNAPSHOT range check.
                if (!Double.TryParse(comboUtmBkups.Text, out dNum)) dNum = -1;
                int nBackups = (int)dNum;
                if (nBackups < 0 || nBackups > SMEKeyStrings.FILER_MAX_SNAPSHOT)
                {
                    MessageBox.Show(String.Format(StringTable.GetString("SMEPSSNAPIN_UTMPLEASEENTER_532"), SMEKeyStrings.FILER_MAX_SNAPSHOT.ToString()), StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    this.DialogResult = DialogResult.None;
                    return;
                }
                // Zero backups asks for confirmation, and Cancel reloads the stored count into the
                // combo.
                if (nBackups == 0)
                {
                    DialogResult nDlgResult = MessageBox.Show(StringTable.GetString("SMEPSSNAPIN_UTMCONFIRM_532"), StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
                    if (nDlgResult == DialogResult.Cancel)
                    {
                        nBackups = (int)SMConfig.GetDWORDCfgSetting(m_Agent.m_strServer, SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_KEY);
                        comboUtmBkups.Text = nBackups.ToString();
                        this.DialogResult = DialogResult.None;
                        return;
                    }
                }

                // This mirrors the days check: the backup limit applies only when
                // m_radioExcessofSelected is true.
                uint nDelExcess = Convert.ToUInt32(m_strDelExcess);
                uint delOpt = Convert.ToUInt32(nBackups);
                if ((delOpt > nDelExcess) && (m_radioExcessofSelected))
                {
                    MessageBox.Show(StringTable.GetString("SMEUISNAPIN_UTMDAYSERROR_4143"), StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    this.DialogResult = DialogResult.None;
                    this.Close();
                    return;
                }
                strDelOpt = SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_KEY;
                // The count is saved as a DWORD value, whereas days are saved as text.
                SMConfig.SetCfgSetting(m_Agent.m_strServer, strDelOpt, (UInt32)nBackups);
                nDelOpt = 0u;

            }
            else 
            {
                // All mode writes no value setting, only mode 2.
                nDelOpt = 2u;
            }

            // The mode is written last, so it changes only after the matching value has been
            // saved.
            SMConfig.SetCfgSetting(m_Agent.m_strServer, strVal, nDelOpt);
            this.DialogResult = DialogResult.OK;
            this.Close();

        }

        /// <summary>
        /// An information message is shown first, and then the help topic opens from
        /// SME_ONLINEHELP_URL.
        /// </summary>
        private void buttonHelp_Click(object sender, EventArgs e)
        {
            String strToDisplay = StringTable.GetString("SMEUISNAPIN_PLEASEREFERTO_4209");
            SmeExceptionHandler.ShowMsg(this, strToDisplay, MessageBoxButtons.OK, MessageBoxIcon.Information);
            Help.ShowHelp(this, SMEKeyStrings.SME_ONLINEHELP_URL,"GUID-FF59E1FC-319E-4927-89FC-48B5B59FC95C.html");
        }

        /// <summary>
        /// This handler only disables the combos and has no else branch. Unchecking All always goes
        /// with checking Days or Bkups, and their handlers set the enabled states.
        /// </summary>
        private void radioUtmAll_CheckedChanged(object sender, EventArgs e)
        {
            if (radioUtmAll.Checked)
            {
                comboUtmBkups.Enabled = false;
                comboUtmDays.Enabled = false;
            }

        }

        /// <summary>
        /// The else branch assumes Bkups became checked. When All is checked instead,
        /// radioUtmAll_CheckedChanged is what leaves both combos disabled.
        /// </summary>
        private void radioUtmDays_CheckedChanged(object sender, EventArgs e)
        {
            if (radioUtmDays.Checked)
            {
                comboUtmBkups.Enabled = false;
                comboUtmDays.Enabled = true;
            }
            else
            {
                comboUtmBkups.Enabled = true;
                comboUtmDays.Enabled = false;
            }

        }

        /// <summary>
        /// This is the mirror of radioUtmDays_CheckedChanged, and the same reliance on
        /// radioUtmAll_CheckedChanged applies to its else branch.
        /// </summary>
        private void radioUtmBkups_CheckedChanged(object sender, EventArgs e)
        {
            if (radioUtmBkups.Checked)
            {
                comboUtmBkups.Enabled = true;
                comboUtmDays.Enabled = false;
            }
            else
            {
                comboUtmBkups.Enabled = false;
                comboUtmDays.Enabled = true;
            }
            

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout and text come from the form's resources. buttonCancel is the only control with a
        /// DialogResult, so it closes the dialog without a handler, while OK, Help, the radios and
        /// Load are wired to the handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMEBkUtmOptions));
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.buttonHelp = new Button();
            this.radioUtmDays = new RadioButton();
            this.radioUtmBkups = new RadioButton();
            this.comboUtmDays = new ComboBox();
            this.comboUtmBkups = new ComboBox();
            this.radioUtmAll = new RadioButton();
            this.gpboxRetainUtm = new GroupBox();
            this.gpboxRetainUtm.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new EventHandler(this.buttonHelp_Click);
            // 
            // radioUtmDays
            // 
            resources.ApplyResources(this.radioUtmDays, "radioUtmDays");
            this.radioUtmDays.Name = "radioUtmDays";
            this.radioUtmDays.TabStop = true;
            this.radioUtmDays.UseVisualStyleBackColor = true;
            this.radioUtmDays.CheckedChanged += new EventHandler(this.radioUtmDays_CheckedChanged);
            // 
            // radioUtmBkups
            // 
            resources.ApplyResources(this.radioUtmBkups, "radioUtmBkups");
            this.radioUtmBkups.Name = "radioUtmBkups";
            this.radioUtmBkups.TabStop = true;
            this.radioUtmBkups.UseVisualStyleBackColor = true;
            this.radioUtmBkups.CheckedChanged += new EventHandler(this.radioUtmBkups_CheckedChanged);
            // 
            // comboUtmDays
            // 
            this.comboUtmDays.FormattingEnabled = true;
            resources.ApplyResources(this.comboUtmDays, "comboUtmDays");
            this.comboUtmDays.Name = "comboUtmDays";
            // 
            // comboUtmBkups
            // 
            this.comboUtmBkups.FormattingEnabled = true;
            resources.ApplyResources(this.comboUtmBkups, "comboUtmBkups");
            this.comboUtmBkups.Name = "comboUtmBkups";
            // 
            // radioUtmAll
            // 
            resources.ApplyResources(this.radioUtmAll, "radioUtmAll");
            this.radioUtmAll.Name = "radioUtmAll";
            this.radioUtmAll.TabStop = true;
            this.radioUtmAll.UseVisualStyleBackColor = true;
            this.radioUtmAll.CheckedChanged += new EventHandler(this.radioUtmAll_CheckedChanged);
            // 
            // gpboxRetainUtm
            // 
            this.gpboxRetainUtm.Controls.Add(this.radioUtmDays);
            this.gpboxRetainUtm.Controls.Add(this.comboUtmBkups);
            this.gpboxRetainUtm.Controls.Add(this.radioUtmAll);
            this.gpboxRetainUtm.Controls.Add(this.comboUtmDays);
            this.gpboxRetainUtm.Controls.Add(this.radioUtmBkups);
            resources.ApplyResources(this.gpboxRetainUtm, "gpboxRetainUtm");
            this.gpboxRetainUtm.Name = "gpboxRetainUtm";
            this.gpboxRetainUtm.TabStop = false;
            // 
            // SMEBkUtmOptions
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.gpboxRetainUtm);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SMEBkUtmOptions";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new EventHandler(this.SMEBkUtmOptions_Load);
            this.gpboxRetainUtm.ResumeLayout(false);
            this.gpboxRetainUtm.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
