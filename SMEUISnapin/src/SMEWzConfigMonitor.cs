/*
 * A wizard page that shows, edits and saves the monitoring report settings held by the service
 * behind the agent. When the page loads, it asks the service for the current settings and fills
 * the controls from them, unless an imported control file already supplies them. The Enable,
 * Backup and Verify check boxes keep each other in step through their CheckedChanged handlers.
 * SaveMonitoringSettings turns the controls back into a settings object and sends it to the
 * service. Navigation reads the SMWzPageMetadata stored in Tag, which the constructor sets up.
 */
using System;
using System.Text;
using System.Windows.Forms;
using SMUIBaseLib;
using SMEUICommon;
using GaldaLor.SnapManager.SMEServices;
using System.ServiceModel;
using System.Management.Automation;


namespace SMEUISnapin
{
    public class SMEWzConfigMonitor : UserControl, ISMWizardPage
    {
        /// <summary>
        /// Agent passed to the constructor. It is used to check the service connection, to reach
        /// the configure service, to supply the server name in error text and to read the DAG flag.
        /// </summary>
        public SMEAgent m_Agent;
        /// <summary>
        /// Set only by Initialize, by casting the wizard base. The Load handler dereferences it, so
        /// Initialize must run before the page loads. Otherwise the outer catch in the Load handler
        /// shows the resulting exception as an error.
        /// </summary>
        public SMEConfigureWz m_Wizard;
        protected SMWizBase m_smWz;
        SmeMonitorOption pMonitorOption = new SmeMonitorOption();

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        public System.Windows.Forms.CheckBox EnablecheckBox;
        public System.Windows.Forms.CheckBox VerifycheckBox;
        public System.Windows.Forms.CheckBox BackupcheckBox;
        public System.Windows.Forms.DateTimePicker TimePicker1;
        public System.Windows.Forms.NumericUpDown numUpDownDay;
        public System.Windows.Forms.NumericUpDown numUpDownHour;
        private System.Windows.Forms.Label label7;


        /// <summary>
        /// The string table's culture is initialised before InitializeComponent runs. The page
        /// metadata is then stored in Tag, with m_panelCurrent pointing at this control.
        /// ActionNext, ActionBack and IsNextSet read it back from there.
        /// </summary>
        public SMEWzConfigMonitor(SMEAgent exAgent)
        {
            this.m_Agent = exAgent;

            SMEStrings.StringTable.InitializeCulture(null);
            
            InitializeComponent();

            SMWzPageMetadata m = new SMWzPageMetadata(this);
            m.m_panelCurrent = this;
            this.Tag = m;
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

        public string NavigationID
        {
            get
            {
                return SMEStrings.StringTable.GetString("SMEUISNAPIN_CONFIG_MONITOR_3035");
            }
        }

        public string PageTitle
        {
            get
            {
                return SMEStrings.StringTable.GetString("SMEUISNAPIN_CONFIG_MONITOR_TITLE_3036");
            }
        }

        public bool ShowHelp
        {
            get
            {
                return true;
            }
        }

        public bool ShowBack
        {
            get
            {
                return true;
            }
        }

        public bool ShowNext
        {
            get
            {
                return true;
            }
        }

        public bool ShowFinish
        {
            get
            {
                return false;
            }
        }

        public bool ShowCancel
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Keeps both the base wizard reference and the same object cast to SMEConfigureWz. The
        /// cast gives null if the wizard is of another type.
        /// </summary>
        public void Initialize(SMWizBase smWz)
        {
            m_smWz = smWz;
            m_Wizard = m_smWz as SMEConfigureWz;
        }
        
        public void OnActivatePage()
        {
            m_smWz.btnBack.Enabled = true;
        }

        /// <summary>
        /// Builds a settings object from the controls and sends it to the service. Any error code
        /// is reported in a message box. The method returns true when hr is still zero at the end.
        /// Any exception that escapes the inner handlers sets E_FAIL, which makes it return false.
        /// </summary>
        public bool SaveMonitoringSettings()
        {
            uint hr = (uint)0x0;
            try
            {
                if (m_Agent.ValidateISnapMgr())
                {
                    SmeMonitorOption monitoroption = new SmeMonitorOption();
                    monitoroption.bRptVerify = VerifycheckBox.Checked;
                    monitoroption.bRptBackup = BackupcheckBox.Checked;
                    // The two spinners are combined into whole hours. For example, 2 days and 5
                    // hours gives 2*24+5 = 53. The Load handler splits the value back with / 24
                    // and % 24.
                    monitoroption.nIntervalHours = (int)(numUpDownDay.Value * 24 + numUpDownHour.Value);
                    // 24-hour format, so 4:30 PM is sent as "16:30:00". The Load handler puts this
                    // string straight back into TimePicker1.Text.
                    monitoroption.strRptOClock = TimePicker1.Value.ToString("HH:mm:ss");

                    hr = 0;
                    try
                    {
                        m_Agent.ServiceProvider.configure.SetSmeMonitorSettings(monitoroption);
                    }
                    catch (ProtocolException e)
                    {
                        // Transport-level failures have no service error code, so the exception is
                        // turned into an HRESULT instead.
                        hr = (uint)System.Runtime.InteropServices.Marshal.GetHRForException(e);
                    }
                    catch (FaultException<SmException> se)
                    {
                        // A service fault carries its own error code. When that code is zero, the
                        // hr check below would not fire, so the fault text is shown here instead.
                        hr = (uint)se.Detail.ErrorCode;
                        if (hr == (uint)0)
                        {
                            string strErrorMessage = SMEStrings.StringTable.GetString("SMEUISNAPIN_FAILEDTOSETMON_4155") + se.ToString();
                            MessageBox.Show(strErrorMessage, SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                    }
                    catch (FaultException fe)
                    {
                        hr = (uint)System.Runtime.InteropServices.Marshal.GetHRForException(fe);
                    }
                    catch (Exception ex)
                    {
                        hr = (uint)System.Runtime.InteropServices.Marshal.GetHRForException(ex);
                    }

                    // Common report for every non-zero code. SmeErrors turns the code into its
                    // description.
                    if (hr != (uint)0)
                    {
                        string strErrorMessage = SMEStrings.StringTable.GetString("SMEUISNAPIN_FAILEDTOSETMON_4155") + SmeErrors.GetErrorDescription((int)hr);
                        MessageBox.Show(strErrorMessage, SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
                else
                {
                    MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_SMESERVICEMAY_4156"), SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            } 
            catch (Exception e)
            {
                // Covers failures outside the inner try, such as from ValidateISnapMgr or from
                // reading the controls. Setting hr to E_FAIL makes the method return false.
                hr = SMEHResults.E_FAIL;
                string errMsg = SMEStrings.StringTable.GetString("SMEUISNAPIN_FAILEDTOBUILD_4157") + e.Message;
                MessageBox.Show(errMsg, SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

            return (hr == (uint)0);
        }

        /// <summary>
        /// If the metadata already links a next page, it hides this panel and shows that page.
        /// Otherwise it takes the control stored under CFG_END from the wizard's control map and
        /// appends it after this page.
        /// </summary>
        public void ActionNext()
        {
            try
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                SMWzPageMetadata m = this.Tag as SMWzPageMetadata;

                if (m.m_wzNext != null)
                {
                    m.m_panelCurrent.Visible = false;
                    m_smWz.ShowWizardPage(m.m_wzNext);
                    return;
                }

                SMEWzConfigConfirm ctlEnd = m_smWz.m_mapControls[SMEConfigureWz.CFG_END] as SMEWzConfigConfirm;

                m.m_panelCurrent.Visible = false;
                m_smWz.AddtoWizard(this, ctlEnd);
            }
            catch (System.Exception exception)
            {
                MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_FAILEDTOCONFIGU_1898") + SMEStrings.StringTable.GetString("SMEUISNAPIN_DETAILS_519") + exception.Message, SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                // Runs on the early return as well, so the wait cursor is always reset.
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
        }

        /// <summary>
        /// Hides this panel and shows the previous page from the metadata. Tag is assumed to hold
        /// SMWzPageMetadata, as the constructor sets it.
        /// </summary>
        public void ActionBack()
        {
            SMWzPageMetadata m = this.Tag as SMWzPageMetadata;
            m.m_panelCurrent.Visible = false;
            m_smWz.ShowWizardPage(m.m_wzPrev);
        }

        public bool ActionCancel()
        {
            return true;
        }

        public bool ActionFinish()
        {

            return true;
        }

        /// <summary>
        /// True only when Tag holds metadata whose next page is already set.
        /// </summary>
        private bool IsNextSet
        {
            get
            {
                SMWzPageMetadata m = this.Tag as SMWzPageMetadata;

                if (m == null)
                {
                    return false;
                }
                if (m.m_wzNext == null)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// The information message is shown first, then the help topic is opened from the online
        /// help location.
        /// </summary>
        public void ActionHelp()
        {
            string strMessage = SMEStrings.StringTable.GetString("SMEUISNAPIN_PLEASEREFERTO_4158");
            SmeExceptionHandler.ShowMsg(this, strMessage, MessageBoxButtons.OK, MessageBoxIcon.Information);
            
            Help.ShowHelp(this, SMEUICommon.SMEKeyStrings.SME_ONLINEHELP_URL, @"GUID-3B70123B-2F0E-4EFB-BBE4-D5971CB6D5C7.html");
        }
        #endregion

        /// <summary>
        /// Fills the controls from the service's current monitoring settings. If the call fails or
        /// returns no settings, the controls keep the values they already have. Exceptions outside
        /// the inner try are reported together with the agent's server name.
        /// </summary>
        private void SMEWzConfigMonitor_Load(object sender, EventArgs e)
        {
            // hr is reset to zero just before the service call, so only the inner catches can make
            // it non-zero.
            uint hr = SMEHResults.E_FAIL;
            try
            {
                // When the start page chose a control file, import mode is on, the import sections
                // include the monitoring flag and the imported configuration has monitor settings,
                // the page does not query the service at all.
                if (m_Wizard.ctlStart.m_bUseCtrlFile 
                    && m_Wizard.ctlImpExp.m_bImport
                    && ((m_Wizard.ctlImpExp.m_eSection & ImportSection.monitoring) == ImportSection.monitoring)
                    && m_Wizard.ctlImpExp.m_commConfig.monitorSettings != null)
                    return;

                if (m_Agent.ValidateISnapMgr())
                {

                    SmeMonitorOption monitoroption = null;

                    hr = 0;
                    try
                    {
                        m_Agent.ServiceProvider.configure.GetSmeMonitorSettings(out monitoroption);
                    }
                    catch (ProtocolException pe)
                    {
                        hr = (uint)System.Runtime.InteropServices.Marshal.GetHRForException(pe);
                    }
                    catch (FaultException<SmException> se)
                    {
                        hr = (uint)se.Detail.ErrorCode;
                    }
                    catch (FaultException fe)
                    {
                        hr = (uint)System.Runtime.InteropServices.Marshal.GetHRForException(fe);
                    }
                    catch (Exception ex)
                    {
                        hr = (uint)System.Runtime.InteropServices.Marshal.GetHRForException(ex);
                    }

                    if (hr == (uint)0 && monitoroption != null)
                    {
                        // A null or empty time falls back to the localised default time string.
                        if (monitoroption.strRptOClock != null && monitoroption.strRptOClock != string.Empty)
                        {
                            TimePicker1.Text = monitoroption.strRptOClock;
                        }
                        else
                        {
                            TimePicker1.Text = SMEStrings.StringTable.GetString("SMEUISNAPIN_TIMEPICKER4AM_4159");
                        }
                        // Assigning Checked can raise the check box handlers below when the value
                        // changes. When both end up false, those handlers clear Enable and disable
                        // the controls.
                        BackupcheckBox.Checked = monitoroption.bRptBackup;
                        VerifycheckBox.Checked = monitoroption.bRptVerify;
                        // Enable is derived from the two report flags: on if either is on.
                        if (monitoroption.bRptBackup == false && monitoroption.bRptVerify == false)
                        {
                            EnablecheckBox.Checked = false;
                        }
                        else
                        {
                            // Checking Enable raises its handler, which re-enables the controls.
                            // Since at least one report flag is already set here, the handler does
                            // not force both on.
                            EnablecheckBox.Checked = true;
                        }
                        // This disables the dependent controls explicitly, whether or not a
                        // handler above already did.
                        if (EnablecheckBox.Checked == false)
                        {
                            BackupcheckBox.Enabled = false;
                            VerifycheckBox.Enabled = false;
                            numUpDownDay.Enabled = false;
                            numUpDownHour.Enabled = false;
                            TimePicker1.Enabled = false;
                        }

                        // Splits the stored hours into days and hours. For example, 53 becomes 2
                        // days and 5 hours, and 48 becomes 2 days and 0 hours. A value above a
                        // spinner's Maximum makes the Value setter throw, which the outer catch
                        // reports.
                        if (monitoroption.nIntervalHours != 0)
                        {
                            numUpDownDay.Value = monitoroption.nIntervalHours / 24;
                            numUpDownHour.Value = monitoroption.nIntervalHours % 24;
                        }
                        else
                        {
                            // A zero interval is shown as 0 days and 24 hours. The hour spinner
                            // allows 24 for this case.
                            numUpDownDay.Value = 0;
                            numUpDownHour.Value = 24;
                        }
                    }

                    // label7 is shown only when the agent's data marks a DAG.
                    if (m_Agent.m_Data.m_bDAG == true)
                    {
                        label7.Visible = true;
                    }
                    else
                    {
                        label7.Visible = false;
                    }
                }
                else
                {
                    MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_SMESERVICEMAY_4156"), SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception exception)
            {
                string strError = String.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_FAILEDTOGETMON_4160"), this.m_Agent.m_strServer) + SMEStrings.StringTable.GetString("SMEUISNAPIN_DETAILS_640") + exception.Message;
                MessageBox.Show(strError, SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Checking Enable re-enables every dependent control. If neither report box is ticked,
        /// both are ticked, so at least one report stays selected. Unchecking clears both boxes and
        /// disables everything. Clearing them raises their own handlers, which find both unchecked
        /// and clear Enable, which is already clear.
        /// </summary>
        private void EnablecheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (EnablecheckBox.Checked)
            {
                BackupcheckBox.Enabled = true;
                VerifycheckBox.Enabled = true;
                if (BackupcheckBox.Checked == false && VerifycheckBox.Checked == false)
                {
                    // Ticking these raises the box handlers, but their condition is false, so they
                    // do nothing.
                    BackupcheckBox.Checked = true;
                    VerifycheckBox.Checked = true;
                }
                numUpDownDay.Enabled = true;
                numUpDownHour.Enabled = true;
                TimePicker1.Enabled = true;

            }
            else
            {
                BackupcheckBox.Enabled = false;
                VerifycheckBox.Enabled = false;
                BackupcheckBox.Checked = false;
                VerifycheckBox.Checked = false;
                numUpDownDay.Enabled = false;
                numUpDownHour.Enabled = false;
                TimePicker1.Enabled = false;
            }
        }

        /// <summary>
        /// When Backup is cleared while Verify is also clear, monitoring is turned off as a whole.
        /// Unchecking Enable raises its handler, which repeats the same disabling.
        /// </summary>
        private void BackupcheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (BackupcheckBox.Checked == false && VerifycheckBox.Checked == false)
            {
                EnablecheckBox.Checked = false;
                BackupcheckBox.Enabled = false;
                VerifycheckBox.Enabled = false;
                numUpDownDay.Enabled = false;
                numUpDownHour.Enabled = false;
                TimePicker1.Enabled = false;

            }
        }

        /// <summary>
        /// Mirror of the Backup handler. Whichever box is cleared last turns monitoring off.
        /// </summary>
        private void VerifycheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (BackupcheckBox.Checked == false && VerifycheckBox.Checked == false)
            {
                EnablecheckBox.Checked = false;
                BackupcheckBox.Enabled = false;
                VerifycheckBox.Enabled = false;
                numUpDownDay.Enabled = false;
                numUpDownHour.Enabled = false;
                TimePicker1.Enabled = false;

            }
        }

        /// <summary>
        /// Disposes the designer component container, if it exists, before the base control.
        /// </summary>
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
        /// The hour spinner gets a maximum of 24 and a starting value of 24, so hours run from 0 to
        /// 24. The time picker shows time only, with up-down arrows. The Load event and the three
        /// CheckedChanged handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMEWzConfigMonitor));
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.EnablecheckBox = new System.Windows.Forms.CheckBox();
            this.VerifycheckBox = new System.Windows.Forms.CheckBox();
            this.BackupcheckBox = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.numUpDownHour = new System.Windows.Forms.NumericUpDown();
            this.numUpDownDay = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.TimePicker1 = new System.Windows.Forms.DateTimePicker();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDownHour)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDownDay)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.EnablecheckBox);
            this.groupBox1.Controls.Add(this.VerifycheckBox);
            this.groupBox1.Controls.Add(this.BackupcheckBox);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // EnablecheckBox
            // 
            resources.ApplyResources(this.EnablecheckBox, "EnablecheckBox");
            this.EnablecheckBox.Name = "EnablecheckBox";
            this.EnablecheckBox.UseVisualStyleBackColor = true;
            this.EnablecheckBox.CheckedChanged += new System.EventHandler(this.EnablecheckBox_CheckedChanged);
            // 
            // VerifycheckBox
            // 
            resources.ApplyResources(this.VerifycheckBox, "VerifycheckBox");
            this.VerifycheckBox.Name = "VerifycheckBox";
            this.VerifycheckBox.UseVisualStyleBackColor = true;
            this.VerifycheckBox.CheckedChanged += new System.EventHandler(this.VerifycheckBox_CheckedChanged);
            // 
            // BackupcheckBox
            // 
            resources.ApplyResources(this.BackupcheckBox, "BackupcheckBox");
            this.BackupcheckBox.Name = "BackupcheckBox";
            this.BackupcheckBox.UseVisualStyleBackColor = true;
            this.BackupcheckBox.CheckedChanged += new System.EventHandler(this.BackupcheckBox_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.numUpDownHour);
            this.groupBox2.Controls.Add(this.numUpDownDay);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.label2);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // numUpDownHour
            // 
            resources.ApplyResources(this.numUpDownHour, "numUpDownHour");
            this.numUpDownHour.Maximum = new decimal(new int[] { 24, 0, 0, 0 });
            this.numUpDownHour.Name = "numUpDownHour";
            this.numUpDownHour.Tag = "";
            this.numUpDownHour.Value = new decimal(new int[] { 24, 0, 0, 0 });
            // 
            // numUpDownDay
            // 
            resources.ApplyResources(this.numUpDownDay, "numUpDownDay");
            this.numUpDownDay.Name = "numUpDownDay";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // TimePicker1
            // 
            this.TimePicker1.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            resources.ApplyResources(this.TimePicker1, "TimePicker1");
            this.TimePicker1.Name = "TimePicker1";
            this.TimePicker1.ShowUpDown = true;
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // SMEWzConfigMonitor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.TimePicker1);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label1);
            this.Name = "SMEWzConfigMonitor";
            this.Load += new System.EventHandler(this.SMEWzConfigMonitor_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDownHour)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDownDay)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
