/*
 * Loads the agent server's snapshot-retention settings from SMConfig into the dialog and, on OK,
 * validates the chosen mode and writes it back. There are three modes: keep a number of backups
 * (option 0), keep a number of days (option 1) or keep all (option 2). Load fills both combos,
 * restores their values and checks the radio that matches the stored option. The CheckedChanged
 * handlers then keep only the combo for the selected mode enabled. Load and OK both read
 * m_Agent.m_strServer, so the dialog must be built with the agent constructor before it is shown.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using SMEUICommon;
using System.Xml.Serialization;

namespace SMEUISnapin
{
    public partial class SMEAdvDelDlg : Form
    {
        /// <summary>
        /// Its m_strServer names the configuration target for every SMConfig read and write here;
        /// the parameterless constructor leaves this field unset.
        /// </summary>
        public SMEAgent  m_Agent;
        public SMEAdvDelDlg()
        {
            // Runs before InitializeComponent, whose ApplyResources calls read the localized text
            // and layout.
            SMEStrings.StringTable.InitializeCulture(null);
            InitializeComponent();
        }
        public SMEAdvDelDlg(SMEAgent svrAgent)
        {
            m_Agent = svrAgent;
            SMEStrings.StringTable.InitializeCulture(null);
            InitializeComponent();
        }
        private void SMEAdvDelDlg_Load(object sender, EventArgs e)
        {
        }

        private void SMEAdvDelDlg_Load_1(object sender, EventArgs e)
        {
            int i;
            // The bound is inclusive, so if the constant were 3 both combos would list "0", "1",
            // "2" and "3".
            for (i = 0; i <= SMEKeyStrings.FILER_MAX_SNAPSHOT; i++)
            {
                string strCombo = Convert.ToString(i);
                this.comboUtmBkups.Items.Add(strCombo);
                this.comboUtmDays.Items.Add(strCombo);
            }
            // find the current settings and update the combo boxes
            int itemToSelect = 20;
            // Any value read replaces the default of 20. Setting both Text and SelectedItem shows
            // the number even when it is outside the list, and selects the matching entry when it
            // is in the list.
            uint keepNum = SMConfig.GetDWORDCfgSetting(this.m_Agent.m_strServer, SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_KEY);            
            if (keepNum >= 0)
            {
                itemToSelect = (int)keepNum;
            }
            this.comboUtmBkups.Text = Convert.ToString(itemToSelect);
            this.comboUtmBkups.SelectedItem = Convert.ToString(itemToSelect);
            this.comboUtmBkups.Invalidate();

            // set for the days setting
            string daysToSelect = "3";
            // The days value is stored as text; when the setting is null the text "3" is used.
            string itemDaysStr = SMConfig.GetCfgSetting(this.m_Agent.m_strServer, SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_DAY_KEY);
            if(itemDaysStr != null)
            {
                daysToSelect = itemDaysStr;
            }
            // Only the sign of the parsed number matters: "-1" falls back to "3", while "1.5" is
            // shown exactly as stored.
            double itemToSelectDays = Convert.ToDouble(daysToSelect);
            if(itemToSelectDays < 0)
            {
                daysToSelect = "3";
            }
            this.comboUtmDays.Text = daysToSelect;
            this.comboUtmDays.SelectedItem = daysToSelect;
            this.comboUtmDays.Invalidate();

            // update which combo box and option button to enable
            uint option = SMConfig.GetDWORDCfgSetting(this.m_Agent.m_strServer, SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_OPT_KEY);
            // The codes match what OK writes. Any other value checks no radio, leaving the combos
            // in their designer Enabled state.
            switch (option)
            {
                case 0:
                    this.radioUtmBkups.Checked = true;
                    break;

                case 1:
                    this.radioUtmDays.Checked = true;
                    break;

                case 2:
                  this.radioUtmAll.Checked = true;
                  break;

                default:
                    break;
            }			
        }
      private void buttonHelp_Click(object sender, EventArgs e)
      {
      }

      private void buttonCancel_Click(object sender, EventArgs e)
      {
      }

      private void buttonOK_Click(object sender, EventArgs e)
      {
      }

        private void buttonOK_Click_1(object sender, EventArgs e)
        {
            string keyToSet;
            uint option;

            // find out which option is selected and write out to the config file
            if (this.radioUtmDays.Checked == true)
            {
                float fDays;

                // make sure it's valid
                if (!float.TryParse(this.comboUtmDays.Text, out fDays) || fDays < 0)
                {
                    MessageBox.Show(SMEStrings.StringTable.GetString("SMEPSSNAPIN_UTMERRORPLEASE_346"), 
                                    SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                                    MessageBoxButtons.OK, 
                                    MessageBoxIcon.Warning);
                        // The OK button carries no DialogResult (Mono closes a modal form as soon
                        // as the button sets one), so returning keeps the dialog open for the user
                        // to correct the entry.
                        this.DialogResult = DialogResult.None;
                    return;
                }

                // save the value
                keyToSet = SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_DAY_KEY;
                SMConfig.SetCfgSetting(this.m_Agent.m_strServer, keyToSet, this.comboUtmDays.Text);
                option = 1;
            }
            else if (this.radioUtmBkups.Checked == true)
            {
                float fBackups;

                // make sure it's valid
                if (!float.TryParse(this.comboUtmBkups.Text, out fBackups) || fBackups < 0 || fBackups > SMEKeyStrings.FILER_MAX_SNAPSHOT)
                {
                    MessageBox.Show(string.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_UTMPLEASEENTER_532"), SMEKeyStrings.FILER_MAX_SNAPSHOT.ToString()),
                                    SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                                    MessageBoxButtons.OK, 
                                    MessageBoxIcon.Warning);					
                        this.DialogResult = DialogResult.None;
                    return;
                }

                // save the value
                long lNum = (long)fBackups;
                keyToSet = SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_KEY;
                SMConfig.SetCfgSetting(this.m_Agent.m_strServer, keyToSet, (uint)lNum);

                option = 0;
            }
            else
            {
                // Reached when the All radio is checked, or when no radio is checked at all. Only
                // the option is saved; neither count key is touched.
                option = 2;
            }

            // save the users option
            keyToSet = SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_OPT_KEY;
            // The option is written last, after the value for the chosen mode has passed
            // validation and been saved.
            SMConfig.SetCfgSetting(this.m_Agent.m_strServer, keyToSet, option);

            // Set here explicitly because the OK button itself carries no DialogResult.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }
      
      private void buttonCancel_Click_1(object sender, EventArgs e)
      {
      }

      private void radioUtmAll_CheckedChanged(object sender, EventArgs e)
      {
          if (this.radioUtmAll.Checked == true)
          {
              this.comboUtmBkups.Enabled = false;
              this.comboUtmDays.Enabled = false;
          }

      }

      /// <summary>
      /// This handler runs for the radio being checked and for the one being cleared. Its else
      /// branch treats the backups mode as the alternative.
      /// </summary>
      private void radioUtmDays_CheckedChanged(object sender, EventArgs e)
      {
          if (this.radioUtmDays.Checked == true)
          {
              this.comboUtmBkups.Enabled = false;
              this.comboUtmDays.Enabled = true;
          }
          else
          {
              this.comboUtmBkups.Enabled = true;
              this.comboUtmDays.Enabled = false;
          }

      }

      /// <summary>
      /// Mirrors the days handler: when this radio is cleared, the days combo is enabled and the
      /// backups combo is disabled.
      /// </summary>
      private void radioUtmBkups_CheckedChanged(object sender, EventArgs e)
      {
          if (this.radioUtmBkups.Checked == true)
          {
              this.comboUtmBkups.Enabled = true;
              this.comboUtmDays.Enabled = false;
          }
          else
          {
              this.comboUtmBkups.Enabled = false;
              this.comboUtmDays.Enabled = true;
          }

      }      
    }    
}
