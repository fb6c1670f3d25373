/*
 * Lets the user pick a recovery point to restore, within a date and a start/end time window. The
 * constructor copies the agent, the provider and any start/end time strings from the parent
 * restore dialog. On Load, InitializeControl fills the pickers from those strings, falling back to
 * the timestamp embedded in the provider's info path, and the list is filled from
 * m_Agent.LoadRecoveryPointInfo. Refresh queries m_Agent.GetRecoveryPoints for the current picker
 * values. OK leaves the chosen point, its log name and rebuilt time strings in public fields for
 * the caller to read after the dialog closes.
 */
namespace SMEUISnapin
{
    #region Using Directives
    using System;
    using System.Windows.Forms;
    using System.Collections.Generic;
    using SMEUICommon; 
    using Microsoft.ManagementConsole;
    #endregion
    
    public class SMERstFRPSelectionDlg : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        public SMEAgent m_Agent;
        public SMERstTreeProvider m_Provider;
        private System.Windows.Forms.Panel panel2;
        public System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonRefresh;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Label labelAvailableRP;
        private System.Windows.Forms.Label labelExServer;
        private System.Windows.Forms.Label labelServer;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label labelBackup;
        private System.Windows.Forms.TextBox textBoxBkupToRestore;
        private System.Windows.Forms.DateTimePicker dateTimePickerStartTime;
        private System.Windows.Forms.ListBox listRPs;
        private System.Windows.Forms.Label labelStartTime;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label labelScope;
        private System.Windows.Forms.Label labelDate;
        private System.Windows.Forms.Label labelEndTime;
        private System.Windows.Forms.DateTimePicker dateTimePickerEndTime;
        private System.Windows.Forms.DateTimePicker dateTimePickerDate;
        private System.Windows.Forms.Label label1;
        public bool bDoCCRSecondary = true;

        /// <summary>
        /// Set by OK to at most the first 19 characters of the selected list item; stays null if OK
        /// closes the dialog with nothing selected.
        /// </summary>
        public string m_strSelectedRP = null;
        /// <summary>
        /// Filled from the agent's recovery-point log dictionary when it has the item, otherwise
        /// from the item text starting at its first 'E'.
        /// </summary>
        public string m_strSelectedRPLogName = null;

        /// <summary>
        /// These hold the incoming window from the parent dialog and, after OK, strings in the
        /// pattern MM-dd-yyyy_HH.mm.ss (19 characters).
        /// </summary>
        public string m_strNewStartTime = null;
        public string m_strNewEndTime = null;

        /// <summary>
        /// Any exception is shown in a message box and not rethrown, so the caller still gets a
        /// dialog object even if InitializeComponent did not finish.
        /// </summary>
        public SMERstFRPSelectionDlg(SMERstDlg rstDlg)
        {
            try
            {
                this.m_Agent = rstDlg.m_Agent;
                this.m_Provider = rstDlg.m_Provider;
                this.m_strNewStartTime = rstDlg.m_strStartTime;
                this.m_strNewEndTime = rstDlg.m_strEndTime;
                SMEStrings.StringTable.InitializeCulture(null);

                InitializeComponent();
            }
            catch (Exception exp)
            {
                MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_FAILEDTOINITIAL_1800") + SMEStrings.StringTable.GetString("SMEUISNAPIN_DETAILS_570") + exp.Message,
                        SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Runs from the Load handler before the list is filled, because the Load handler passes
        /// the start/end strings this method may default to LoadRecoveryPointInfo.
        /// </summary>
        public void InitializeControl()
        {
            try
            {
                labelExServer.Text = m_Agent.m_strServer;

                textBoxBkupToRestore.Text = m_Provider.m_strParameter;
                textBoxBkupToRestore.Enabled = false;

                // Takes the 19 characters after the last "SnapInfo__" marker, the same length as
                // the MM-dd-yyyy_HH.mm.ss strings built in OK. If the marker is absent, the whole
                // info path is kept. If fewer than 19 characters follow the marker, Substring
                // throws and the catch below reports it.
                string strDateTime = m_Provider.m_strInfoPath;
                int iPos = strDateTime.LastIndexOf("SnapInfo__");
                int subIMinLength = "SnapInfo__".Length;

                if (iPos >= 0)
                {
                    strDateTime = strDateTime.Substring(iPos + subIMinLength, 19);
                }

                // An empty incoming start time falls back to the backup's own timestamp, and an
                // empty end time then equals the start, giving a zero-length window.
                if (this.m_strNewStartTime == null || this.m_strNewStartTime == string.Empty)
                {
                    this.m_strNewStartTime = strDateTime;
                }

                DateTime oldStartTime = m_Agent.GetDateTime(this.m_strNewStartTime);
                DateTime oldEndTime;
                if (this.m_strNewEndTime != null && this.m_strNewEndTime != string.Empty)
                {
                    oldEndTime = m_Agent.GetDateTime(this.m_strNewEndTime);
                }
                else
                {
                    oldEndTime = oldStartTime;
                    this.m_strNewEndTime = this.m_strNewStartTime;
                }

                // The date picker supplies only the date part, and the two time pickers use
                // up-down mode, so OK combines one date with two times.
                dateTimePickerDate.Enabled = true;
                dateTimePickerDate.Value = oldStartTime;

                dateTimePickerStartTime.Enabled = true;
                dateTimePickerStartTime.ShowUpDown = true;
                dateTimePickerStartTime.Value = oldStartTime;
                
                dateTimePickerEndTime.Enabled = true;
                dateTimePickerEndTime.ShowUpDown = true;
                dateTimePickerEndTime.Value = oldEndTime;
                // Gives the end-time picker the focus when the dialog opens.
                dateTimePickerEndTime.Select();

                // These agent fields are written only after the pickers are set, so a failure to
                // parse the times above leaves them unchanged.
                m_Agent.m_strSmeBackupTimeStamp = strDateTime;
                m_Agent.m_strBackupTimeStampCmp  = m_Agent.GetTimeStampForCompare(strDateTime);
            }
            catch (Exception exp)
            {
                MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_FAILEDTOINITIAL_1801") + SMEStrings.StringTable.GetString("SMEUISNAPIN_DETAILS_571") + exp.Message,
                    SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void panelBottom_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {

        }

        /// <summary>
        /// OK starts disabled after a successful load, so the user must select an item, which
        /// enables it through listRPs_SelectedIndexChanged. If the agent returns null or an empty
        /// list, the list keeps its designer contents.
        /// </summary>
        private void SMERstFRPSelectionDlg_Load(object sender, EventArgs e)
        {
            InitializeControl();

            List<string> strAvailabelRPs = m_Agent.LoadRecoveryPointInfo(m_Provider.m_rgSGInfo.strSGName, this.m_strNewStartTime, this.m_strNewEndTime);
            if (strAvailabelRPs != null && strAvailabelRPs.Count > 0)
            {
                // DataSource is cleared first because Items cannot be changed while a data source
                // is bound. Binding can select the first entry, so ClearSelected runs before OK is
                // disabled.
                this.listRPs.DataSource = null;
                this.listRPs.Items.Clear();
                this.listRPs.DataSource = strAvailabelRPs;
                this.listRPs.ClearSelected();
                buttonOK.Enabled = false;
            }
        }

        /// <summary>
        /// Unlike Load, this passes the picker values rather than the stored strings. It targets
        /// the backup location server when one is set and passes null for the computer name
        /// otherwise.
        /// </summary>
        private void buttonRefresh_Click(object sender, EventArgs e)
        {
            try
            {
                string strComputerName = null;
                if (!String.IsNullOrEmpty(m_Provider.m_strBackupLocationSvr))
                {
                    strComputerName = m_Provider.m_strBackupLocationSvr;
                }

                List <string> strAvailabelRPs = m_Agent.GetRecoveryPoints(strComputerName, m_Provider.m_rgSGInfo.strSGName,
                    m_Provider.m_strInfoPath, dateTimePickerDate.Value, dateTimePickerStartTime.Value, dateTimePickerEndTime.Value);
                // A null result changes nothing. An empty result disables OK and shows a notice. A
                // non-empty result is sorted and rebound, with OK enabled at once.
                if (strAvailabelRPs != null)
                {
                    if (strAvailabelRPs.Count > 0)
                    {
                        strAvailabelRPs.Sort();
                        this.listRPs.DataSource = null;
                        this.listRPs.Items.Clear();
                        this.listRPs.DataSource = strAvailabelRPs;
                        buttonOK.Enabled = true;
                    }
                    else if (strAvailabelRPs.Count == 0)
                    {
                        buttonOK.Enabled = false;
                        MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_THEREISNORECOV_918"),
                            SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
            catch (Exception exp)
            {
                MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_ANERROROCCURRED_1802") + SMEStrings.StringTable.GetString("SMEUISNAPIN_DETAILS_572") + exp.Message,
                        SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The outer finally closes the dialog on every path, including the error return below.
        /// Because the button carries DialogResult.OK, a caller using ShowDialog still sees OK even
        /// when nothing was selected or an error occurred.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            try
            {
                try
                {
                     if (listRPs.SelectedItem != null)
                     {
                         this.m_strSelectedRP = listRPs.SelectedItem.ToString();

                         // The log lookup uses the full item text as its key, so it must run
                         // before the item is cut to 19 characters. In the fallback, if the first
                         // 'E' is at index 20 of a 30-character item, the last 10 characters
                         // become the log name. With no 'E', the log name keeps its previous
                         // value.
                         if ((m_Agent.m_SGRecoveryPoint != null) &&
                             m_Agent.m_SGRecoveryPoint.dictRPLogInfo.ContainsKey(m_strSelectedRP))
                         {
                             m_strSelectedRPLogName = m_Agent.m_SGRecoveryPoint.dictRPLogInfo[m_strSelectedRP];
                         }
                         else
                         {
                             // get the log name from the selected RP item.
                             int posn = m_strSelectedRP.IndexOf('E');
                             if (posn > -1)
                             {
                                 this.m_strSelectedRPLogName = m_strSelectedRP.Substring(posn, m_strSelectedRP.Length - posn);
                             }
                         }

                         if (m_strSelectedRP.Length > 19)
                         {
                             m_strSelectedRP = m_strSelectedRP.Substring(0, 19);
                         }

                         DateTime dateRP;
                         dateRP = dateTimePickerDate.Value;
                         // The {0:d8} format has no effect on a string argument, so the date text
                         // is inserted as is. For example, a start time of hour 9, minute 5,
                         // second 0 gives the suffix "_09.05.00".
                         string strRPDate = string.Format("{0:d2}-{1:d2}-{2:d4}", dateRP.Month, dateRP.Day, dateRP.Year);

                         dateRP = dateTimePickerStartTime.Value;
                         this.m_strNewStartTime = string.Format("{0:d8}_{1:d2}.{2:d2}.{3:d2}", strRPDate, dateRP.Hour, dateRP.Minute, dateRP.Second);

                         dateRP = dateTimePickerEndTime.Value;
                         this.m_strNewEndTime = string.Format("{0:d8}_{1:d2}.{2:d2}.{3:d2}", strRPDate, dateRP.Hour, dateRP.Minute, dateRP.Second);
                     }
                }
                catch (Exception exp)
                {
                    try
                    {
                        string strErr = string.Empty;
                        // The inner exception text is appended only when SMSTR.Valid accepts it.
                        // Otherwise an empty string follows the newline.
                        if (exp.InnerException != null && SMEUICommon.SMSTR.Valid(exp.InnerException.Message))
                        {
                            strErr = exp.InnerException.Message;
                        }

                        MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_ANERROROCCURRED_1803") + SMEStrings.StringTable.GetString("SMEUISNAPIN_DETAILS_573") +
                        exp.Message + "\n" + strErr, SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    catch (Exception )
                    {

                    }
                }
            }
            finally
            {
                this.Close();
            }
        }

        /// <summary>
        /// The button also carries DialogResult.Cancel, so the result fields keep whatever values
        /// they had.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// This only ever enables OK. Clearing the selection does not disable it again.
        /// </summary>
        private void listRPs_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listRPs != null && listRPs.SelectedItem != null)
            {
                buttonOK.Enabled = true;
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
        /// Layout, text and images come from the form's resources. This method wires the Load,
        /// Paint, button-click and list-selection handlers that drive the dialog.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMERstFRPSelectionDlg));
            this.panel2 = new System.Windows.Forms.Panel();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.labelEndTime = new System.Windows.Forms.Label();
            this.dateTimePickerEndTime = new System.Windows.Forms.DateTimePicker();
            this.dateTimePickerDate = new System.Windows.Forms.DateTimePicker();
            this.labelDate = new System.Windows.Forms.Label();
            this.labelScope = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.dateTimePickerStartTime = new System.Windows.Forms.DateTimePicker();
            this.listRPs = new System.Windows.Forms.ListBox();
            this.textBoxBkupToRestore = new System.Windows.Forms.TextBox();
            this.labelBackup = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.labelExServer = new System.Windows.Forms.Label();
            this.labelStartTime = new System.Windows.Forms.Label();
            this.labelServer = new System.Windows.Forms.Label();
            this.labelAvailableRP = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonRefresh = new System.Windows.Forms.Button();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel2.SuspendLayout();
            this.panelBottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.panelBottom);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.label1);
            this.panelBottom.Controls.Add(this.labelEndTime);
            this.panelBottom.Controls.Add(this.dateTimePickerEndTime);
            this.panelBottom.Controls.Add(this.dateTimePickerDate);
            this.panelBottom.Controls.Add(this.labelDate);
            this.panelBottom.Controls.Add(this.labelScope);
            this.panelBottom.Controls.Add(this.label4);
            this.panelBottom.Controls.Add(this.dateTimePickerStartTime);
            this.panelBottom.Controls.Add(this.listRPs);
            this.panelBottom.Controls.Add(this.textBoxBkupToRestore);
            this.panelBottom.Controls.Add(this.labelBackup);
            this.panelBottom.Controls.Add(this.pictureBox1);
            this.panelBottom.Controls.Add(this.labelExServer);
            this.panelBottom.Controls.Add(this.labelStartTime);
            this.panelBottom.Controls.Add(this.labelServer);
            this.panelBottom.Controls.Add(this.labelAvailableRP);
            this.panelBottom.Controls.Add(this.buttonCancel);
            this.panelBottom.Controls.Add(this.buttonOK);
            this.panelBottom.Controls.Add(this.buttonRefresh);
            resources.ApplyResources(this.panelBottom, "panelBottom");
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Paint += new System.Windows.Forms.PaintEventHandler(this.panelBottom_Paint);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // labelEndTime
            // 
            resources.ApplyResources(this.labelEndTime, "labelEndTime");
            this.labelEndTime.Name = "labelEndTime";
            // 
            // dateTimePickerEndTime
            // 
            this.dateTimePickerEndTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            resources.ApplyResources(this.dateTimePickerEndTime, "dateTimePickerEndTime");
            this.dateTimePickerEndTime.Name = "dateTimePickerEndTime";
            // 
            // dateTimePickerDate
            // 
            resources.ApplyResources(this.dateTimePickerDate, "dateTimePickerDate");
            this.dateTimePickerDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePickerDate.Name = "dateTimePickerDate";
            // 
            // labelDate
            // 
            resources.ApplyResources(this.labelDate, "labelDate");
            this.labelDate.Name = "labelDate";
            // 
            // labelScope
            // 
            resources.ApplyResources(this.labelScope, "labelScope");
            this.labelScope.Name = "labelScope";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // dateTimePickerStartTime
            // 
            this.dateTimePickerStartTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            resources.ApplyResources(this.dateTimePickerStartTime, "dateTimePickerStartTime");
            this.dateTimePickerStartTime.Name = "dateTimePickerStartTime";
            // 
            // listRPs
            // 
            this.listRPs.FormattingEnabled = true;
            resources.ApplyResources(this.listRPs, "listRPs");
            this.listRPs.Name = "listRPs";
            this.listRPs.SelectedIndexChanged += new System.EventHandler(this.listRPs_SelectedIndexChanged);
            // 
            // textBoxBkupToRestore
            // 
            resources.ApplyResources(this.textBoxBkupToRestore, "textBoxBkupToRestore");
            this.textBoxBkupToRestore.Name = "textBoxBkupToRestore";
            // 
            // labelBackup
            // 
            resources.ApplyResources(this.labelBackup, "labelBackup");
            this.labelBackup.Name = "labelBackup";
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // labelExServer
            // 
            resources.ApplyResources(this.labelExServer, "labelExServer");
            this.labelExServer.Name = "labelExServer";
            // 
            // labelStartTime
            // 
            resources.ApplyResources(this.labelStartTime, "labelStartTime");
            this.labelStartTime.Name = "labelStartTime";
            // 
            // labelServer
            // 
            resources.ApplyResources(this.labelServer, "labelServer");
            this.labelServer.Name = "labelServer";
            // 
            // labelAvailableRP
            // 
            resources.ApplyResources(this.labelAvailableRP, "labelAvailableRP");
            this.labelAvailableRP.Name = "labelAvailableRP";
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonRefresh
            // 
            resources.ApplyResources(this.buttonRefresh, "buttonRefresh");
            this.buttonRefresh.Name = "buttonRefresh";
            this.buttonRefresh.UseVisualStyleBackColor = true;
            this.buttonRefresh.Click += new System.EventHandler(this.buttonRefresh_Click);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.panel2, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // SMERstFRPSelectionDlg
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SMERstFRPSelectionDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.SMERstFRPSelectionDlg_Load);
            this.panel2.ResumeLayout(false);
            this.panelBottom.ResumeLayout(false);
            this.panelBottom.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
