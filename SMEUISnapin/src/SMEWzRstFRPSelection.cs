/*
 * Drives the restore-wizard step where a recovery point is picked for the backup chosen on the
 * previous page. Initialize binds the page to its SMERestoreWz and that wizard's agent, and it
 * must run first, because the other handlers dereference them. OnActivatePage fills the pickers
 * and list from the backup stamp in the provider's info path. The Refresh button asks the agent
 * again using the picker values. ActionNext stores the pick and the window in the public fields,
 * then reads RESTORE_DEST from the wizard context to choose the test or verify page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using SMUIBaseLib;
using SMEStrings;


using SMEUICommon;
using Microsoft.ManagementConsole;
using System.DirectoryServices;


using System.Runtime.InteropServices;




namespace SMEUISnapin
{
    /// <summary>
    /// Restore-wizard page that shows the chosen backup, finds recovery points in a date and time
    /// window, and moves on to the test or verify page depending on the restore destination.
    /// </summary>
    public class SMEWzRstFRPSelection : System.Windows.Forms.UserControl, ISMWizardPage
    {
        protected SMWizBase m_smWz;
        public SMERestoreWz m_Wizard;

        /// <summary>
        /// Taken from the wizard in Initialize; it serves the recovery-point queries, the timestamp
        /// parsing and the log-name map.
        /// </summary>
        public SMEAgent m_Agent;

        /// <summary>
        /// Set by ActionNext to the chosen list entry, cut to 19 characters; it keeps its earlier
        /// value when Next is pressed with nothing selected.
        /// </summary>
        public string m_strSelectedRP;
        /// <summary>
        /// Either the agent's mapped log name for the full entry or the tail of the entry from its
        /// first 'E'.
        /// </summary>
        public string m_strSelectedRPLogName;
        /// <summary>
        /// Start and end of the search window as strings in the month-day-year form ActionNext
        /// builds. OnActivatePage writes them from the backup stamp and ActionNext writes them from
        /// the pickers.
        /// </summary>
        public string m_strNewStartTime;
        public string m_strNewEndTime;

        /// <summary>
        /// Used only by Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        public System.Windows.Forms.Label label4;
        public System.Windows.Forms.Label label5;
        public System.Windows.Forms.Label labelSelBackup;
        public System.Windows.Forms.TextBox txtBackup;
        public System.Windows.Forms.Label lblServerName;
        private System.Windows.Forms.DateTimePicker dateTimePickerDate;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.DateTimePicker dateTimePickerStartTime;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.DateTimePicker dateTimePickerEndTime;
        private System.Windows.Forms.ListBox listBoxRP;
        private System.Windows.Forms.Button buttonRefresh;
        private System.Windows.Forms.Label label6;
        public System.Windows.Forms.TextBox textBoxRPSelected;
        private System.Windows.Forms.Button buttonUnsel;

        public SMEWzRstFRPSelection()
        {
            StringTable.InitializeCulture(null);
            InitializeComponent();
            // The metadata in Tag is what ActionNext, ActionBack and IsNextSet read, so it must be
            // set here.
            this.Tag = new SMWzPageMetadata(this);
        }

        public void OnActivatePage()
        {
            // Returning to the page with the same backup keeps the user's date, times and list;
            // everything below runs only when the backup changes.
            if (this.txtBackup.Text.Equals(m_Wizard.ctlRstBackup.txtBackup.Text))
                return;

            this.txtBackup.Text = m_Wizard.ctlRstBackup.txtBackup.Text;

            // For example, a path ending in SnapInfo__03-07-2015_14.05.09 gives a start and end of
            // 03-07-2015_14.05.09. LastIndexOf uses the final marker if there are several.
            string strBackup = m_Wizard.m_Provider.m_strInfoPath;
            int nIndex1 = strBackup.LastIndexOf("SnapInfo__");
            int nLen = "SnapInfo__".Length;
            // When the marker is absent, the start and end times keep their earlier values.
            if (nIndex1 >= 0)
            {
                // Takes the 19 characters after the marker, the length of a stamp such as
                // "03-07-2015_14.05.09", which is the shape ActionNext builds. Substring throws if
                // fewer than 19 characters follow the marker.
                strBackup = strBackup.Substring(nIndex1 + nLen, 19);

                m_strNewStartTime = strBackup;
                m_strNewEndTime = m_strNewStartTime;
            }

            // When no marker was found, m_strNewStartTime still holds the value from an earlier
            // activation or from ActionNext, and on the first activation it is null.
            DateTime dtStart = m_Agent.GetDateTime(m_strNewStartTime);
            DateTime dtEnd;
            // An empty end time collapses the window to the single start instant.
            if (m_strNewEndTime != null && !m_strNewEndTime.Equals(string.Empty))
            {
                dtEnd = m_Agent.GetDateTime(m_strNewEndTime);
            }
            else
            {
                dtEnd = dtStart;
                m_strNewEndTime = m_strNewStartTime;
            }


            this.dateTimePickerDate.Enabled = true;
            this.dateTimePickerDate.Value = dtStart;

            this.dateTimePickerStartTime.Enabled = true;
            this.dateTimePickerStartTime.ShowUpDown = true;
            this.dateTimePickerStartTime.Value = dtStart;

            this.dateTimePickerEndTime.Enabled = true;
            this.dateTimePickerEndTime.ShowUpDown = true;
            this.dateTimePickerEndTime.Value = dtEnd;
            this.dateTimePickerEndTime.Select();
            
            // strBackup is the 19-character stamp only when the marker was found; otherwise the
            // agent receives the whole info path here.
            m_Agent.m_strSmeBackupTimeStamp = strBackup;
            m_Agent.m_strBackupTimeStampCmp = m_Agent.GetTimeStampForCompare(strBackup);

                // The window is passed as the stored strings, not as the picker values, so it
                // matches the backup stamp exactly.
                List<string> listRPInServer = m_Agent.LoadRecoveryPointInfo(
                    m_Wizard.m_Provider.m_rgSGInfo.strSGName, m_strNewStartTime, m_strNewEndTime);
                // DataSource must be cleared before Items.Clear, since a bound ListBox throws
                // when its Items are changed.
                listBoxRP.DataSource = null;
                listBoxRP.Items.Clear();
                textBoxRPSelected.Clear();
                // An empty or null result leaves the list empty.
                if (listRPInServer != null && listRPInServer.Count > 0)
                {
                    // Unlike buttonRefresh_Click, this binds the list as returned, without
                    // sorting.
                    listBoxRP.DataSource = listRPInServer;
                }

        }

        #region ISMWizardPage Members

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
        /// <summary>
        /// The navigation label and page title are looked up in the string table on every read.
        /// </summary>
        public string NavigationID
        {
            get { return (SMEStrings.StringTable.GetString("SMEUISNAPIN_STR_RT_NAV3_3064")); }
        }
        public string PageTitle
        {
            get { return (SMEStrings.StringTable.GetString("SMEUISNAPIN_STR_RT_NAV8_3069")); }
        }
        public bool ShowHelp
        {
            get { return true; }
        }
        public bool ShowBack
        {
            get { return true; }
        }
        /// <summary>
        /// The page offers Next but never Finish.
        /// </summary>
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

        /// <summary>
        /// This must run before OnActivatePage, ActionNext or buttonRefresh_Click, all of which
        /// dereference m_Wizard or m_Agent.
        /// </summary>
        public void Initialize(SMWizBase smWz)
        {
            m_smWz = smWz;
            // Works only inside SMERestoreWz; otherwise m_Wizard is null and the next line throws
            // NullReferenceException.
            m_Wizard = this.m_smWz as SMERestoreWz;
            m_Agent = m_Wizard.m_Agent;
        }

        /// <summary>
        /// Next works even when nothing is selected: the selection fields and times then keep their
        /// earlier values and only the page switch runs.
        /// </summary>
        public void ActionNext()
        {
            try
            {
                if (listBoxRP.SelectedItem != null)
                {
                    m_strSelectedRP = listBoxRP.SelectedItem.ToString();
                    // The log name comes from the agent's map when present; otherwise it is
                    // everything from the first 'E' to the end of the entry.
                    if (m_Agent.m_SGRecoveryPoint!=null && m_Agent.m_SGRecoveryPoint.dictRPLogInfo.ContainsKey(m_strSelectedRP))
                    {
                        m_strSelectedRPLogName = m_Agent.m_SGRecoveryPoint.dictRPLogInfo[m_strSelectedRP];
                    }
                    else
                    {
                        // IndexOf finds the first 'E' anywhere in the entry, so 'ABC E12' gives
                        // 'E12'. With no 'E', the log name keeps its earlier value.
                        int nLogNameStart = m_strSelectedRP.IndexOf('E');
                        if (nLogNameStart > -1)
                        {
                            m_strSelectedRPLogName = m_strSelectedRP.Substring(nLogNameStart, m_strSelectedRP.Length - nLogNameStart);
                        }
                    }

                    // Cut to the 19-character timestamp only after the log name was taken from the
                    // full entry.
                    if (m_strSelectedRP.Length > 19)
                    {
                        m_strSelectedRP = m_strSelectedRP.Substring(0, 19);
                    }

                    // Start and end share the one picked date, e.g. date 03-07-2015 with times
                    // 14:05:09 and 15:00:00 give "03-07-2015_14.05.09" and "03-07-2015_15.00.00".
                    // The d8 spec has no effect on a string argument, so strDate goes in as is.
                    // None of these fields change when nothing is selected.
                    DateTime dt = this.dateTimePickerDate.Value;
                    String strDate = String.Format("{0:d2}-{1:d2}-{2:d4}", dt.Month, dt.Day, dt.Year);

                    dt = this.dateTimePickerStartTime.Value;
                    m_strNewStartTime = String.Format("{0:d8}_{1:d2}.{2:d2}.{3:d2}",
                        strDate, dt.Hour, dt.Minute, dt.Second);
                    dt = this.dateTimePickerEndTime.Value;
                    m_strNewEndTime = String.Format("{0:d8}_{1:d2}.{2:d2}.{3:d2}",
                        strDate, dt.Hour, dt.Minute, dt.Second);
                    }

                // Unboxing throws if the context lacks RESTORE_DEST; the catch below reports it
                // and the page stays.
                SMERestoreType eRestoreDest =
                    (SMERestoreType)this.m_smWz.Context[SMEKeyStrings.RESTORE_DEST];
                SMWzPageMetadata oCurPageInfo = this.Tag as SMWzPageMetadata;

                // The current panel is hidden before the next page is added.
                oCurPageInfo.m_panelCurrent.Visible = false;
                // SR_CLIENT goes to the test page and RSG to the verify page; both pages come from
                // the wizard's control map.
                if (eRestoreDest == SMERestoreType.SR_CLIENT)
                {
                    SMEWzRstTest oRstObj = this.m_smWz.m_mapControls[SMERestoreWz.RST_TEST] as SMEWzRstTest;
                    this.m_smWz.AddtoWizard(this, oRstObj);
                }
                else if (eRestoreDest == SMERestoreType.RSG)
                {
                    SMEWzRstVer oRsTObj = this.m_smWz.m_mapControls[SMERestoreWz.RST_VER] as SMEWzRstVer;
                    // The verify page is given the destination, read again from the context,
                    // before it is added.
                    oRsTObj.SetRestoreType((SMERestoreType)this.m_smWz.Context[SMEKeyStrings.RESTORE_DEST]);
                    this.m_smWz.AddtoWizard(this, oRsTObj);
                }
            }
            catch (Exception ex)
            {                
                // Failures from the selection, the context lookup or the page switch are all
                // reported in this one message along with the exception text.
                MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_ANERROROCCURRED_1903")
                    + SMEStrings.StringTable.GetString("SMEUISNAPIN_DETAILS_501")
                    + ex.Message,
                        SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Returns to the page recorded as m_wzPrev; the date, times and list on this page stay as
        /// they are.
        /// </summary>
        public void ActionBack()
        {
            SMWzPageMetadata oCurPageInfo = this.Tag as SMWzPageMetadata;
            oCurPageInfo.m_panelCurrent.Visible = false;
            this.m_smWz.ShowWizardPage(oCurPageInfo.m_wzPrev, true);
        }

        /// <summary>
        /// Cancel and Finish are always accepted from this page.
        /// </summary>
        public bool ActionCancel()
        {
            return true;
        }

        public bool ActionFinish()
        {
            return true;
        }


        /// <summary>
        /// Property to determine if we should enable the Next button
        /// </summary>
        private bool IsNextSet
        {
            get
            {
                // Next counts as set only when the metadata exists and already links a next page.
                SMWzPageMetadata oCurPageInfo = this.Tag as SMWzPageMetadata;
                if (oCurPageInfo == null)
                {
                    return false;
                }

                if (oCurPageInfo.m_wzNext == null)
                {
                    return false;
                }
                return true;
            }
        }
        public void ActionHelp()
        {
            // Opens the topic file for this page under the online help root.
            Help.ShowHelp(this, SMEKeyStrings.SME_ONLINEHELP_URL, "GUID-75ED73AB-577C-4FA6-85CB-52A76A75A5B5.html");
        }

        #endregion

        #region Windows Form Designer 事件处理程序
        
        private void SMEWzRstFRPSelection_Load(object sender, EventArgs e)
        {
            // The backup box is for display only and cannot be edited here.
            txtBackup.Enabled = false;
            // Since textBoxRPSelected is read-only, it changes only through the list selection
            // handler, the unselect button or OnActivatePage.
            listBoxRP.Enabled = true;
            textBoxRPSelected.ReadOnly = true;
        }

        #endregion


        /// <summary>
        /// Queries the agent with the three picker values as DateTime objects and the backup server
        /// location; OnActivatePage instead passes the stored strings.
        /// </summary>
        private void buttonRefresh_Click(object sender, EventArgs e)
        {
            try
            {
                string strBackupLocSvr = null;
                // An empty location is passed as null rather than as an empty string.
                if (!string.IsNullOrEmpty(m_Wizard.m_Provider.m_strBackupLocationSvr))
                {
                    strBackupLocSvr = m_Wizard.m_Provider.m_strBackupLocationSvr;
                }
                List<string> str = m_Wizard.m_Agent.GetRecoveryPoints(
                    strBackupLocSvr, m_Wizard.m_Provider.m_rgSGInfo.strSGName, m_Wizard.m_Provider.m_strInfoPath,
                    dateTimePickerDate.Value, dateTimePickerStartTime.Value, dateTimePickerEndTime.Value);
                // A null result changes nothing and shows no message. An empty result leaves the
                // old entries in place and only informs the user.
                if (str != null)
                {
                    if (str.Count > 0)
                    {
                        // Sorted as text, so the entries are ordered by their leading characters.
                        str.Sort();
                        listBoxRP.DataSource = null;
                        listBoxRP.Items.Clear();
                        listBoxRP.Items.AddRange(str.ToArray());
                        // Selecting the first entry raises SelectedIndexChanged, which fills
                        // textBoxRPSelected.
                        listBoxRP.SetSelected(0, true);
                    }
                    else if (str.Count == 0)
                    {
                        MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_THEREISNORECOV_756"),
                        SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
            catch (Exception ex)
            {                
                MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_ANERROROCCURRED_1907")
                    + SMEStrings.StringTable.GetString("SMEUISNAPIN_DETAILS_502")
                    + ex.Message,
                        SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Keeps the read-only text box in step with the highlighted entry.
        /// </summary>
        private void listBoxRP_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedItem is null when the list has been cleared or rebound.
            if (listBoxRP.SelectedItem != null)
            {
                textBoxRPSelected.Text = listBoxRP.SelectedItem.ToString();
            }
        }

        private void buttonUnsel_Click(object sender, EventArgs e)
        {
            // Both the list selection, which is what ActionNext reads, and the text box are
            // cleared.
            listBoxRP.ClearSelected();
            textBoxRPSelected.Clear();
        }

        /// <summary>
        /// Disposes the designer components only on an explicit dispose; the base class disposes
        /// the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls, applies their text, size and position from the resource file, and
        /// wires the list, both buttons and Load to the handlers above. The date picker's custom
        /// pattern comes from resources, while both time pickers show time only.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMEWzRstFRPSelection));
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.labelSelBackup = new System.Windows.Forms.Label();
            this.txtBackup = new System.Windows.Forms.TextBox();
            this.lblServerName = new System.Windows.Forms.Label();
            this.dateTimePickerDate = new System.Windows.Forms.DateTimePicker();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.dateTimePickerStartTime = new System.Windows.Forms.DateTimePicker();
            this.label3 = new System.Windows.Forms.Label();
            this.dateTimePickerEndTime = new System.Windows.Forms.DateTimePicker();
            this.listBoxRP = new System.Windows.Forms.ListBox();
            this.buttonRefresh = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.textBoxRPSelected = new System.Windows.Forms.TextBox();
            this.buttonUnsel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.label5.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label5.Name = "label5";
            // 
            // labelSelBackup
            // 
            resources.ApplyResources(this.labelSelBackup, "labelSelBackup");
            this.labelSelBackup.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.labelSelBackup.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelSelBackup.Name = "labelSelBackup";
            // 
            // txtBackup
            // 
            resources.ApplyResources(this.txtBackup, "txtBackup");
            this.txtBackup.Name = "txtBackup";
            this.txtBackup.ReadOnly = true;
            // 
            // lblServerName
            // 
            resources.ApplyResources(this.lblServerName, "lblServerName");
            this.lblServerName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblServerName.Name = "lblServerName";
            // 
            // dateTimePickerDate
            // 
            resources.ApplyResources(this.dateTimePickerDate, "dateTimePickerDate");
            this.dateTimePickerDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePickerDate.Name = "dateTimePickerDate";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // dateTimePickerStartTime
            // 
            this.dateTimePickerStartTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            resources.ApplyResources(this.dateTimePickerStartTime, "dateTimePickerStartTime");
            this.dateTimePickerStartTime.Name = "dateTimePickerStartTime";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // dateTimePickerEndTime
            // 
            this.dateTimePickerEndTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            resources.ApplyResources(this.dateTimePickerEndTime, "dateTimePickerEndTime");
            this.dateTimePickerEndTime.Name = "dateTimePickerEndTime";
            // 
            // listBoxRP
            // 
            this.listBoxRP.FormattingEnabled = true;
            resources.ApplyResources(this.listBoxRP, "listBoxRP");
            this.listBoxRP.Name = "listBoxRP";
            this.listBoxRP.SelectedIndexChanged += new System.EventHandler(this.listBoxRP_SelectedIndexChanged);
            // 
            // buttonRefresh
            // 
            resources.ApplyResources(this.buttonRefresh, "buttonRefresh");
            this.buttonRefresh.Name = "buttonRefresh";
            this.buttonRefresh.UseVisualStyleBackColor = true;
            this.buttonRefresh.Click += new System.EventHandler(this.buttonRefresh_Click);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // textBoxRPSelected
            // 
            resources.ApplyResources(this.textBoxRPSelected, "textBoxRPSelected");
            this.textBoxRPSelected.Name = "textBoxRPSelected";
            // 
            // buttonUnsel
            // 
            resources.ApplyResources(this.buttonUnsel, "buttonUnsel");
            this.buttonUnsel.Name = "buttonUnsel";
            this.buttonUnsel.UseVisualStyleBackColor = true;
            this.buttonUnsel.Click += new System.EventHandler(this.buttonUnsel_Click);
            // 
            // SMEWzRstFRPSelection
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.buttonUnsel);
            this.Controls.Add(this.textBoxRPSelected);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.buttonRefresh);
            this.Controls.Add(this.listBoxRP);
            this.Controls.Add(this.dateTimePickerEndTime);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.dateTimePickerStartTime);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.dateTimePickerDate);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.labelSelBackup);
            this.Controls.Add(this.txtBackup);
            this.Controls.Add(this.lblServerName);
            this.Name = "SMEWzRstFRPSelection";
            this.Load += new System.EventHandler(this.SMEWzRstFRPSelection_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}
