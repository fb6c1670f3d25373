/*
 * A WinForms user control holds the settings for operation logging, auto support and email
 * notification. Its checkbox handlers keep dependent controls consistent: the log box gates auto
 * support, auto support gates on-failure-only, and the email box enables the email fields and
 * buttons. Every user edit raises m_evtModified so a host can mark its settings as changed. The
 * three public bools hold advanced email options, which the Advanced button passes through a
 * dialog and stores back only when the dialog returns OK. Hosts read and write the public controls
 * and fields directly.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using SMStrings;

namespace SMUIBaseLib
{
    /// <summary>
    /// A custom defined control for configuring automation, notification and auto support.
    /// </summary>
    public class SMAutoNoticationCtrl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Definition of delegate.
        /// </summary>
        public delegate void SetModified();

        /// <summary>
        /// Event for setting modified.
        /// </summary>
        public event SetModified m_evtModified;

        /// <summary>
        /// bool for long msg.
        /// </summary>
        public bool m_bLongMsg;

        /// <summary>
        /// bool to attach report.
        /// </summary>
        public bool m_bAttachReport;

        /// <summary>
        /// bool to fail report to notification property.
        /// </summary>
        public bool m_bFailReport;

        #region Membership from base class

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// for starting operation logging.
        /// </summary>
        public System.Windows.Forms.Label label6;
        /// <summary>
        /// for enabling email functionality.
        /// </summary>
        public System.Windows.Forms.CheckBox checkEmail;
        /// <summary>
        /// for filtering notification notification failed notificaiton of only.
        /// </summary>
        public System.Windows.Forms.CheckBox checkOnFailureOnly;
        /// <summary>
        /// To get the advanced notification settings.
        /// </summary>
        public System.Windows.Forms.Button buttonAdv;
        /// <summary>
        /// for configuring the system to communicated with the server machine .
        /// </summary>
        public System.Windows.Forms.TextBox textSMTP;
        /// <summary>
        /// Label 2.
        /// </summary>
        public System.Windows.Forms.Label label2;
        /// <summary>
        /// a place to put the terminated operation logging property.
        /// </summary>
        public System.Windows.Forms.GroupBox groupBox1;
        /// <summary>
        /// enables auto support message.
        /// </summary>
        public System.Windows.Forms.CheckBox checkAutoSupport;
        /// <summary>
        /// check the log for the operations.
        /// </summary>
        public System.Windows.Forms.CheckBox checkLog;
        /// <summary>
        /// a place to put the the email aggregation.
        /// </summary>
        public System.Windows.Forms.GroupBox groupEmail;
        /// <summary>
        /// Lable 7.
        /// </summary>
        public System.Windows.Forms.Label label7;
        /// <summary>
        /// for configurig the subject parameter.
        /// </summary>
        public System.Windows.Forms.TextBox textSubject;
        /// <summary>
        /// Label 5.
        /// </summary>
        public System.Windows.Forms.Label label5;
        /// <summary>
        /// textbox for for configuration of the to parameter.
        /// </summary>
        public System.Windows.Forms.TextBox textTo;
        /// <summary>
        /// Label4.
        /// </summary>
        public System.Windows.Forms.Label label4;
        /// <summary>
        /// tests email operation.
        /// </summary>
        public System.Windows.Forms.Button buttonTestEmail;
        /// <summary>
        /// Text box for configurig the from parameter to configure.
        /// </summary>
        public System.Windows.Forms.TextBox textFrom;
        /// <summary>
        /// Label3.
        /// </summary>
        public System.Windows.Forms.Label label3;
        /// <summary>
        /// Label on form.
        /// </summary>
        public System.Windows.Forms.Label label1;
        #endregion

        /// <summary>
        /// Default constructor.
        /// </summary>
        public SMAutoNoticationCtrl()
        {
            // for Internalization.
            SMSharedStringTable.InitializeCulture(null);

            // InitializeComponent must run before any control field is touched, because it creates
            // every control and wires the change handlers.
            InitializeComponent();
            // Assigning Checked raises CheckedChanged only when the value actually changes, so
            // this line runs EnableEmail only if the resources left the box checked.
            checkEmail.Checked = false;
        }
        /// <summary>
        /// Updates the enabled and checked state of the logging and auto support controls.
        /// </summary>
        public void UpdateControls()
        {
            // The event is raised before any state changes, so a host calling UpdateControls
            // directly is also told the settings were modified.
            if (m_evtModified != null)
            m_evtModified();

            // With logging off, auto support and on-failure-only are both disabled and cleared,
            // because they only apply while logging is on.
            if (checkLog.Checked == true)
            {
                // Turn on
                checkAutoSupport.Enabled = true;
            }
            else
            {
                // Turn off
                checkAutoSupport.Enabled = false;
                checkOnFailureOnly.Enabled = false;
                // Clearing a checked box raises checkAutoSupport_CheckedChanged, which re-enters
                // UpdateControls; the inner call finds both boxes already false, so nothing
                // changes again and the recursion stops after one level.
                checkAutoSupport.Checked = false;
                checkOnFailureOnly.Checked = false;
            }
            // This runs in both branches. For example, with log checked and auto support checked,
            // on-failure-only becomes enabled; with auto support unchecked, it is disabled
            // whatever the log state.
            checkOnFailureOnly.Enabled = checkAutoSupport.Checked;

            // This keeps on-failure-only from staying checked while disabled; clearing it raises
            // its own handler, which signals modification.
            if (checkAutoSupport.Checked == false)
                checkOnFailureOnly.Checked = false;
        }

        /// <summary>
        /// handlers for the checkboxes.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkLog_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateControls();
        }
         /// <summary>
        /// handlers for the checkboxes.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkAutoSupport_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateControls();
        }

        /// <summary>
        /// On-failure-only has no dependent controls, so its handler only signals modification.
        /// </summary>
        private void checkOnFailureOnly_CheckedChanged(object sender, System.EventArgs e)
        {
            if (m_evtModified != null)
                m_evtModified();
        }
        /// <summary>
        /// This function is used for enabling the email fileds based on the checkEmail control.
        /// </summary>
        public void EnableEmail()
        {
            // All six email inputs follow the single checkbox state; the labels and the group box
            // keep their state.
            textFrom.Enabled = checkEmail.Checked;
            textSMTP.Enabled = checkEmail.Checked;
            textSubject.Enabled = checkEmail.Checked;
            textTo.Enabled = checkEmail.Checked;
            buttonAdv.Enabled = checkEmail.Checked;
            buttonTestEmail.Enabled = checkEmail.Checked;
        }
        private void checkEmail_CheckedChanged(object sender, System.EventArgs e)
        {
            // Modification is signalled before the fields are toggled, matching the order used in
            // UpdateControls.
            if (m_evtModified != null)
                m_evtModified();
            EnableEmail();
        }

        /// <summary>
        /// for launching the advanced dialog box.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonAdv_Click(object sender, System.EventArgs e)
        {

            try
            {
                // Modification is signalled on every click, even when the dialog is later
                // cancelled.
                if (m_evtModified != null)
                    m_evtModified();

                // A fresh dialog is built for each click, so its controls start from the current
                // field values set below.
                SMEUIBaseLib.SMEAdvEventDlg adv = new SMEUIBaseLib.SMEAdvEventDlg();

                // Summary and verbose are set as complements of one flag, so exactly one radio
                // starts checked.
                adv.radioSummary.Checked = !m_bLongMsg;
                adv.radioVerbose.Checked = m_bLongMsg;
                adv.checkOnlyFailNot.Checked = m_bFailReport;
                adv.checkAttachment.Checked = m_bAttachReport;

                // Any result other than OK leaves all three fields unchanged.
                if (adv.ShowDialog() == DialogResult.OK)
                {
                    // The long-message flag is taken from the summary radio, so it is true
                    // whenever summary is not checked.
                    m_bLongMsg = !adv.radioSummary.Checked;
                    m_bFailReport = adv.checkOnlyFailNot.Checked;
                    m_bAttachReport = adv.checkAttachment.Checked;
                }
            }
            catch (System.Exception ex)
            {
                // Errors from creating or showing the dialog are reported through a localized
                // format string that takes the exception message as its argument.
                System.Windows.Forms.MessageBox.Show(string.Format(SMSharedStringTable.GetString("SMUIBASELIB_ANERROROCCURRE_2"), ex.Message),
                                                     "SnapManager",
                                                     System.Windows.Forms.MessageBoxButtons.OK,
                                                     System.Windows.Forms.MessageBoxIcon.Error);
            }

        }

        private void buttonTestEmail_Click(object sender, System.EventArgs e)
        {

        }

        private void SMAutoNoticationCtrl_Load(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// Each email text box only signals modification on every keystroke; its text is not
        /// validated here.
        /// </summary>
        private void textSMTP_TextChanged(object sender, System.EventArgs e)
        {
            if (m_evtModified != null)
                m_evtModified();
        }

        private void textFrom_TextChanged(object sender, System.EventArgs e)
        {
            if (m_evtModified != null)
                m_evtModified();
        }

        private void textTo_TextChanged(object sender, System.EventArgs e)
        {
            if (m_evtModified != null)
                m_evtModified();
        }

        private void textSubject_TextChanged(object sender, System.EventArgs e)
        {
            if (m_evtModified != null)
                m_evtModified();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only during explicit disposal and only when one
            // exists; base disposal then releases the child controls.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Text, position and size for each control come from the localized resource entry keyed by
        /// the control's name, so layout changes belong in the resources. Layout is suspended while
        /// controls are added to their groups and resumed at the end.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMAutoNoticationCtrl));
            this.label6 = new System.Windows.Forms.Label();
            this.checkEmail = new System.Windows.Forms.CheckBox();
            this.checkOnFailureOnly = new System.Windows.Forms.CheckBox();
            this.buttonAdv = new System.Windows.Forms.Button();
            this.textSMTP = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.checkAutoSupport = new System.Windows.Forms.CheckBox();
            this.checkLog = new System.Windows.Forms.CheckBox();
            this.groupEmail = new System.Windows.Forms.GroupBox();
            this.label7 = new System.Windows.Forms.Label();
            this.textSubject = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.textTo = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.buttonTestEmail = new System.Windows.Forms.Button();
            this.textFrom = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.groupEmail.SuspendLayout();
            this.SuspendLayout();
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // checkEmail
            // 
            resources.ApplyResources(this.checkEmail, "checkEmail");
            this.checkEmail.Name = "checkEmail";
            this.checkEmail.UseVisualStyleBackColor = true;
            this.checkEmail.CheckedChanged += new System.EventHandler(this.checkEmail_CheckedChanged);
            // 
            // checkOnFailureOnly
            // 
            resources.ApplyResources(this.checkOnFailureOnly, "checkOnFailureOnly");
            this.checkOnFailureOnly.Name = "checkOnFailureOnly";
            this.checkOnFailureOnly.UseVisualStyleBackColor = true;
            this.checkOnFailureOnly.CheckedChanged += new System.EventHandler(this.checkOnFailureOnly_CheckedChanged);
            // 
            // buttonAdv
            // 
            this.buttonAdv.BackColor = System.Drawing.SystemColors.ControlLight;
            resources.ApplyResources(this.buttonAdv, "buttonAdv");
            this.buttonAdv.Name = "buttonAdv";
            this.buttonAdv.UseVisualStyleBackColor = false;
            this.buttonAdv.Click += new System.EventHandler(this.buttonAdv_Click);
            // 
            // textSMTP
            // 
            resources.ApplyResources(this.textSMTP, "textSMTP");
            this.textSMTP.Name = "textSMTP";
            this.textSMTP.TextChanged += new System.EventHandler(this.textSMTP_TextChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            this.label2.Tag = "";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.checkOnFailureOnly);
            this.groupBox1.Controls.Add(this.checkAutoSupport);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // checkAutoSupport
            // 
            resources.ApplyResources(this.checkAutoSupport, "checkAutoSupport");
            this.checkAutoSupport.Name = "checkAutoSupport";
            this.checkAutoSupport.UseVisualStyleBackColor = true;
            this.checkAutoSupport.CheckedChanged += new System.EventHandler(this.checkAutoSupport_CheckedChanged);
            // 
            // checkLog
            // 
            resources.ApplyResources(this.checkLog, "checkLog");
            this.checkLog.Name = "checkLog";
            this.checkLog.UseVisualStyleBackColor = true;
            this.checkLog.CheckedChanged += new System.EventHandler(this.checkLog_CheckedChanged);
            // 
            // groupEmail
            // 
            this.groupEmail.Controls.Add(this.label7);
            this.groupEmail.Controls.Add(this.textSubject);
            this.groupEmail.Controls.Add(this.label5);
            this.groupEmail.Controls.Add(this.textTo);
            this.groupEmail.Controls.Add(this.label4);
            this.groupEmail.Controls.Add(this.buttonTestEmail);
            this.groupEmail.Controls.Add(this.textFrom);
            this.groupEmail.Controls.Add(this.label3);
            this.groupEmail.Controls.Add(this.buttonAdv);
            this.groupEmail.Controls.Add(this.textSMTP);
            this.groupEmail.Controls.Add(this.label2);
            resources.ApplyResources(this.groupEmail, "groupEmail");
            this.groupEmail.Name = "groupEmail";
            this.groupEmail.TabStop = false;
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // textSubject
            // 
            resources.ApplyResources(this.textSubject, "textSubject");
            this.textSubject.Name = "textSubject";
            this.textSubject.TextChanged += new System.EventHandler(this.textSubject_TextChanged);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            this.label5.Tag = "";
            // 
            // textTo
            // 
            resources.ApplyResources(this.textTo, "textTo");
            this.textTo.Name = "textTo";
            this.textTo.TextChanged += new System.EventHandler(this.textTo_TextChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            this.label4.Tag = "";
            // 
            // buttonTestEmail
            // 
            this.buttonTestEmail.BackColor = System.Drawing.SystemColors.ControlLight;
            resources.ApplyResources(this.buttonTestEmail, "buttonTestEmail");
            this.buttonTestEmail.Name = "buttonTestEmail";
            this.buttonTestEmail.UseVisualStyleBackColor = false;
            this.buttonTestEmail.Click += new System.EventHandler(this.buttonTestEmail_Click);
            // 
            // textFrom
            // 
            resources.ApplyResources(this.textFrom, "textFrom");
            this.textFrom.Name = "textFrom";
            this.textFrom.TextChanged += new System.EventHandler(this.textFrom_TextChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            this.label3.Tag = "";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // SMAutoNoticationCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.checkEmail);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.checkLog);
            this.Controls.Add(this.groupEmail);
            this.Controls.Add(this.label1);
            this.Name = "SMAutoNoticationCtrl";
            this.Load += new System.EventHandler(this.SMAutoNoticationCtrl_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupEmail.ResumeLayout(false);
            this.groupEmail.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

    }


}
