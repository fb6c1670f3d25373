using System;
using System.Windows.Forms;
using System.Text;

//Code Analysis Fix: Include globalization

namespace SMEUISnapin
{
    /// <summary>
    /// Global configuration settings Dialog.
    /// </summary>
    public class SMEDBVerSettingsDlg : System.Windows.Forms.Form
    {
        #region Public Instance Fileds
        
        #region Database Verification Server Page Fields.

        /// <summary>
        /// When set, OK validates and saves even if no page has enabled Apply.
        /// </summary>
        public bool bInit;
        public SMEAccessLUN ctrlAccessLUN;
        public SMEOverrideVer ctrlOverVer;
        public SMEESEThrottle ctrlESEThrottle;
        public SMEVerServer ctrlVerServer;
        public bool m_nConfigWzInvoke;
        public SMEAgent m_Agent;
        public SMEUICommon.SMEData m_Data = new SMEUICommon.SMEData();
        public string m_strExServer;
        /// <summary>
        /// Chooses between using the local host name and fetching stored settings from the server
        /// in Initialize, and controls whether the executable path is shown.
        /// </summary>
        public bool m_bFirstTime;
        public SMEUICommon.SMEMountPointData m_MPData = new SMEUICommon.SMEMountPointData();
        public SMEUICommon.SMEVerificationData m_VerData = new SMEUICommon.SMEVerificationData();
        #endregion //MSEXCHHandling2

        #endregion // Public Instance Fields
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.Button buttonApply;
        public System.Windows.Forms.TabControl tabDBVer;
        public System.Windows.Forms.TabPage tabOverVer;
        public System.Windows.Forms.TabPage tabEseUtil;
        public System.Windows.Forms.TabPage tabVerSer;
        public System.Windows.Forms.TabPage tabAccessLUN;

        #region SME Dialog Configuration

        /// <summary>
        /// Configuration Dialog Constructor
        /// </summary>
        /// <param name="strServer">Server to connect to</param>
        public SMEDBVerSettingsDlg(String strServer, SMEAgent svrAgent, bool bFirstTime)
        {
            //Code Analysis Fix: SystemUICulture is read only and used to load resx only.
            SMEStrings.StringTable.InitializeCulture(null);
            this.InitializeComponent();
            //Code Analysis Fix: Keep Data members
            this.m_Agent = svrAgent;
            // Read by Initialize from the Load handler, so it must be set before the form is
            // shown.
            this.m_bFirstTime = bFirstTime;
            
        }

        #region Dialog Event Handlers
        private void buttonHelp_Click(object sender, EventArgs e)
        {
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
        }

        private void buttonApply_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Method to be invoked when a new page is selected in the tab control.
        /// This ensures that the corresponding sub-dialog is up to date with the changes made by the user.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tabDBVer_SelectedIndexChanged(object sender, EventArgs e)
        {
            // If it is the first tab, there is nothing to be done.  So, return.
            if (0 == this.tabDBVer.SelectedIndex)
            {
                // Index 0 is the verification server page, which has no SetActive call.
                return;
            }
            else if (1 == this.tabDBVer.SelectedIndex)
            {
                // These indexes follow the Controls.Add order in InitializeComponent: 0 server, 1
                // mount, 2 override, 3 throttle. Reordering the tabs there would break this
                // mapping and the help topics in buttonHelp_Click_1.
                this.ctrlAccessLUN.SetActive();
            }
            else if (2 == this.tabDBVer.SelectedIndex)
            {
                this.ctrlOverVer.SetActive();
            }
            else if (3 == this.tabDBVer.SelectedIndex)
            {
                this.ctrlESEThrottle.SetActive();
            }
        }

        private void SMEDBVerSettingsDlg_Load(object sender, EventArgs e)
        {
            try
            {
                this.buttonApply.Enabled = false;
                //MSEXCHHandling2

                this.ctrlAccessLUN = new SMEAccessLUN();
                this.ctrlAccessLUN.Dock = DockStyle.Fill;
                this.ctrlOverVer = new SMEOverrideVer();
                this.ctrlOverVer.Dock = DockStyle.Fill;
                this.ctrlESEThrottle = new SMEESEThrottle();
                this.ctrlESEThrottle.Dock = DockStyle.Fill;
                this.ctrlVerServer = new SMEVerServer();
                this.ctrlVerServer.Dock = DockStyle.Fill;
                this.tabAccessLUN.Controls.Add(this.ctrlAccessLUN);
                this.ctrlAccessLUN.eventModified += new SMEAccessLUN.SetModified(ctrlAccessLUN_eventModified);
                this.tabOverVer.Controls.Add(this.ctrlOverVer);
                this.ctrlOverVer.eventModified += new SMEOverrideVer.SetModified(ctrlOverVer_eventModified);
                this.tabEseUtil.Controls.Add(this.ctrlESEThrottle);
                this.ctrlESEThrottle.eventModified += new SMEESEThrottle.SetModified(ctrlESEThrottle_eventModified);
                this.tabVerSer.Controls.Add(this.ctrlVerServer);
                this.ctrlVerServer.eventModified += new SMEVerServer.SetModified(ctrlVerServer_eventModified);
                // Initialize needs the four page controls, so it must run after they are created
                // and added above. The pages are built here, not in the constructor, so the
                // constructor alone leaves them null.
                this.Initialize();
                // The eventModified handlers are attached before Initialize fills the pages. Any
                // eventModified raised during that fill would enable Apply, so Apply is disabled
                // again to start with no pending changes.
                this.buttonApply.Enabled = false;
            }
            catch (Exception except)
            {
                // A load failure is only reported, and the dialog still opens with whatever pages
                // were populated before the exception.
                MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_ANERROROCCURRED_1668") + SMEStrings.StringTable.GetString("SMEUISNAPIN_DETAILS_316") + except.Message, SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }

        /// <summary>
        /// Any change on any page enables Apply, which also makes OK run validation and save.
        /// </summary>
        private void ctrlVerServer_eventModified()
        {
            this.buttonApply.Enabled = true;
        }

        private void ctrlESEThrottle_eventModified()
        {
            this.buttonApply.Enabled = true;
        }

        private void ctrlOverVer_eventModified()
        {
            this.buttonApply.Enabled = true;
        }
        
        private void ctrlAccessLUN_eventModified()
        {
            this.buttonApply.Enabled = true;
        }
        #endregion

        #region Tab Pages Handling

        /// <summary>
        /// This method is used to Initialize Database Verification Serve Settings
        /// </summary>
        public void Initialize()
        {
            // MSEXCHHandling4
            
            // When the dialog is first invoked, there is nothing in the object model. 
            // ESEUTIL path is set to NULL.  Hence Initialize() would need to be invoked first
            // to set the m_VerData in current machine!
            // Also there is no drive set as mountpoint for ESEUTIL to run.
            // However, if the ESEUTIL path is not set to NULL, we know that the one in SMMP must be
            // the ESEUTIL path.

            // If it is invoked first time or SMShell does not find eseutil path in SMMP, it will search the local computer
            // If SMShell does find it, it will call SetupEseutil which will Fill the m_VerData with current settings in 
            // current machine and pass in the path and the flags.

            if (m_bFirstTime || m_Agent.m_VerData.m_strEseComputer == null || m_Agent.m_VerData.m_strEseComputer == string.Empty)
            {
                // Pick the current machine path.
                this.m_VerData.m_strEseComputer = System.Net.Dns.GetHostName();
            }
            else
            {
                this.m_VerData.m_strEseComputer = m_Agent.m_VerData.m_strEseComputer;
            }
            // MSEXCHHandling3
            // SMSvr knows its object model is empty!  So it must go to 
            // disk fetch settings, on first use as well: the pages then show the server's stored
            // mount-point folder, which the setup call needs to save the drive-letter choice.
            uint retCode = m_Agent.GetEseutilPathFromSmeSrvr(this.m_VerData.m_strEseComputer, out m_VerData.m_strExchEsePath,
                                                                   m_bFirstTime, out m_MPData.m_strMountPointDir,
                                                                   out m_MPData.m_bUseDrvIfAvail, out m_VerData.m_ulEseutilVersion,
                                                                   out m_VerData.m_bEseUtilThrottlingEnabled, out m_VerData.m_nEseUtilThrottling);
            // The out arguments above wrote directly into m_VerData and m_MPData, and the
            // pages below read from those objects.
            //MSEXCHHandling4
            this.ctrlVerServer.m_Agent = this.m_Agent;
            this.ctrlVerServer.m_bFirstTime = this.m_bFirstTime;
            this.ctrlVerServer.m_MPData = this.m_MPData;
            this.ctrlVerServer.m_VerData = this.m_VerData;
            this.ctrlVerServer.m_Data = this.m_Data;
            this.ctrlVerServer.m_strESEMachine = this.m_VerData.m_strEseComputer;
            this.ctrlVerServer.textVerSer.Text = this.m_VerData.m_strEseComputer;
            this.ctrlVerServer.textESEPath.Text = this.m_VerData.m_strExchEsePath;
            this.ctrlVerServer.textESEPath.Enabled = false;
            // On first use no executable path is known yet, so the path box and its label stay
            // hidden.
            if (m_bFirstTime)
            {
                this.ShowRemoteEsefile(false);
            }
            else
            {
                this.ShowRemoteEsefile(true);
            }
            
            this.ctrlAccessLUN.m_Agent = this.m_Agent;
            this.ctrlAccessLUN.m_MPData = this.m_MPData;
            this.ctrlAccessLUN.m_VerData = this.m_VerData;
            this.ctrlAccessLUN.m_Data = this.m_Data;
            this.ctrlAccessLUN.m_strESEMachine = this.m_VerData.m_strEseComputer;
            this.ctrlAccessLUN.textPath.Enabled = !this.ctrlAccessLUN.radioAuto.Checked;  
            this.ctrlAccessLUN.buttonBrowse.Enabled = !this.ctrlAccessLUN.radioAuto.Checked;  
            this.ctrlAccessLUN.m_strESEMachine = this.m_VerData.m_strEseComputer;
            this.ctrlAccessLUN.radioAuto.Checked = this.m_MPData.m_bUseDrvIfAvail;
            this.ctrlAccessLUN.radioMount.Checked = !this.m_MPData.m_bUseDrvIfAvail;
            this.ctrlAccessLUN.textPath.Text = this.m_MPData.m_strMountPointDir;
            this.ctrlAccessLUN.m_strOldMountPt = this.m_MPData.m_strMountPointDir;
            this.ctrlAccessLUN.m_bFirstTime = m_bFirstTime;

            this.ctrlESEThrottle.m_Agent = this.m_Agent;
            this.ctrlESEThrottle.m_MPData = this.m_MPData;
            this.ctrlESEThrottle.m_VerData = this.m_VerData;
            this.ctrlESEThrottle.m_Data = this.m_Data;
            this.ctrlESEThrottle.m_strESEMachine = this.m_VerData.m_strEseComputer;
            this.ctrlESEThrottle.checkThrottle.Checked = this.m_VerData.m_bEseUtilThrottlingEnabled;
            this.ctrlESEThrottle.nESE.Value = this.m_VerData.m_nEseUtilThrottling;
            this.ctrlESEThrottle.m_strESEMachine = this.m_VerData.m_strEseComputer;
            this.ctrlESEThrottle.m_bFirstTime = m_bFirstTime;

            this.ctrlOverVer.m_Agent = this.m_Agent;
            this.ctrlOverVer.m_MPData = this.m_MPData;
            this.ctrlOverVer.m_VerData = this.m_VerData;
            this.ctrlOverVer.m_Data = this.m_Data;
            this.ctrlOverVer.m_strESEMachine = this.m_VerData.m_strEseComputer;
            // m_bLoadFlag is true only while this method sets checkOverride, which marks that
            // change as coming from loading rather than from the user.
            this.ctrlOverVer.m_bLoadFlag = true;
            this.ctrlOverVer.checkOverride.Checked = this.m_Agent.m_VerData.m_bOverEseFile;
            this.ctrlOverVer.m_VerData.m_bOverEseFile = this.m_Agent.m_VerData.m_bOverEseFile;
            this.ctrlOverVer.m_bFirstTime = m_bFirstTime;
            this.ctrlOverVer.m_bLoadFlag = false;
        }      


        /// <summary>
        /// This method is used to handle OK clicking
        /// </summary>
        private void buttonOK_Click_1(object sender, EventArgs e)
        {
            // MSEXCHHandling4
            try
            {
                // OK saves only when a page reported a change (Apply enabled) or bInit is set.
                // Otherwise the dialog closes without calling ProcessPage.
                if (this.buttonApply.Enabled || bInit)
                {
                    if (!this.ValidateInput())
                    {
                        // buttonOK carries no DialogResult (Mono closes a modal form as soon as
                        // the button sets one), so returning keeps the dialog open for the user
                        // to correct the tab that ValidateInput just selected.
                        this.DialogResult = DialogResult.None;
                        return;
                    }
                    this.ProcessPage();
                }
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception except)
            {
                MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_FAILEDTOSETTHED_1669") + SMEStrings.StringTable.GetString("SMEUISNAPIN_DETAILS_317") + except.Message, SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                //MSEXCHHandling5
                this.m_Agent.m_VerData.m_bOverEseFile = this.ctrlOverVer.checkOverride.Checked;
                this.m_VerData.m_bOverEseFile = this.ctrlOverVer.checkOverride.Checked;
            }
        }

        private void buttonApply_Click_1(object sender, EventArgs e)
        {
            // MSEXCHHandling4
            try
            {
                if (!this.ValidateInput())
                {
                    return;
                }
                this.ProcessPage();                
            }
            catch (Exception except)
            {
                MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_FAILEDTOSETTHED_1669") + SMEStrings.StringTable.GetString("SMEUISNAPIN_DETAILS_318") + except.Message, SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                //MSEXCHHandling5
                this.m_Agent.m_VerData.m_bOverEseFile = this.ctrlOverVer.checkOverride.Checked;
                this.m_VerData.m_bOverEseFile = this.ctrlOverVer.checkOverride.Checked;
            }

        }	
       
        /// <summary>
        /// This method validates the servername, mountspoint,throttling settings
        /// </summary>
        /// <returns></returns>
        public bool ValidateInput()
        {
            // Validates the servername
            if (!SMEUICommon.SMSTR.Valid(this.ctrlVerServer.textVerSer.Text))
            {
                // Checks run in the order server, mount point, throttling. Only the first failure
                // is reported, and its tab is selected so the user lands on the field to fix.
                System.Windows.Forms.MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_PLEASESPECIFYTH_1670"), SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.tabDBVer.SelectedTab = this.tabVerSer;
                return (false);
            }
            // Validates the mountpoint folder
            if (this.ctrlAccessLUN.radioMount.Checked && !SMEUICommon.SMSTR.Valid(this.ctrlAccessLUN.textPath.Text))
            {
                System.Windows.Forms.MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_PLEASESPECIFYTH_1671"), SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.tabDBVer.SelectedTab = this.tabAccessLUN;                
                return (false);
            }
            // Validates eseutil throttling settings
            if (this.ctrlESEThrottle.checkThrottle.Enabled && this.ctrlESEThrottle.checkThrottle.Checked && this.ctrlESEThrottle.nESE.Value <= 0)
            {
                System.Windows.Forms.MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_PLEASEENTERAVAL_1672"), SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.tabDBVer.SelectedTab = this.tabEseUtil;
                return (false);
            }
            //All inputs valid if reached here!
            return (true);
            
        }

        /// <summary>
        /// This method process the settings
        /// </summary>
        public void ProcessPage()
        {
            uint status = 0;
            bool bMountLUN = false;
            string strMsg;

            // Ask users whether he wants to really change eseutil over to a new server!
            // Not the same as the previous one.
            // Remind that this is not an Add() since changing ESEUTIL location would result 
            // in STANDARD Migration using a different eseutil!

            if (m_Agent.m_VerData.m_strEseComputer != string.Empty && m_Agent.m_VerData.m_strEseComputer != " " &&
                m_Agent.m_VerData.m_strEseComputer != null && this.ctrlVerServer.textVerSer.Text.ToLower() != m_Agent.m_VerData.m_strEseComputer.ToLower())
            {

                strMsg = string.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_THEVERIFICATION_2024"), this.ctrlVerServer.textVerSer.Text);
                if (MessageBox.Show(strMsg, SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    // Answering No leaves every setting, the agent and the Apply button unchanged.
                    return;
                }
            }

            string strLocalEsePath = "";
            string strLocalServer = "";
            bool bAutoDrive = false;

            

            //MSEXCHHandling5: 8/13
            //If the ESEUTIL path has already been set and the user has not modified the
            //computer name field, just refresh the eseutil throttlling settings on a read basis.
            //In this case it doesnt make sense to notify a user that - setup successful - might as well write it to the
            //registry and update the UI eseutil throttling settings(which are used for the migration)

            if ((this.ctrlVerServer.textVerSer.Text != ctrlESEThrottle.m_strESEMachine) ||
                (this.ctrlVerServer.textVerSer.Text != ctrlESEThrottle.m_strESEMachine))
            {
                // m_strESEMachine is updated only via the SetupESE method which also performs the setting of CLIENT_ESE_MACHINE
                // property!
                // The chosen server is set up with the pages' mount-point choice first, so the read
                // below brings back what the server now keeps.
                m_Agent.SetEseutilPathToSmeSrvr(this.ctrlVerServer.textVerSer.Text, this.ctrlAccessLUN.textPath.Text,
                                                this.ctrlAccessLUN.radioAuto.Checked, ref strLocalEsePath, ref strLocalServer, ref bAutoDrive);
                status = m_Agent.GetEseutilPathFromSmeSrvr(this.ctrlVerServer.textVerSer.Text, out m_VerData.m_strExchEsePath, false,
                                                              out m_MPData.m_strMountPointDir, out m_MPData.m_bUseDrvIfAvail, out m_VerData.m_ulEseutilVersion,
                                                              out m_VerData.m_bEseUtilThrottlingEnabled, out m_VerData.m_nEseUtilThrottling);
                // A status of 0 here means the settings were read back from the server after the
                // setup call above. The pages are refreshed from the fetched
                // values first, and then the page values are copied into the agent. The fetched
                // values are the typed server's, which stays the chosen one.
                if (status == 0)
                {
                    m_VerData.m_strEseComputer = this.ctrlVerServer.textVerSer.Text;
                    this.ctrlVerServer.textESEPath.Text = m_VerData.m_strExchEsePath;
                    this.ctrlVerServer.textESEPath.Enabled = false;
                    this.ctrlAccessLUN.m_strESEMachine = this.m_VerData.m_strEseComputer;
                    this.ctrlAccessLUN.radioAuto.Checked = this.m_MPData.m_bUseDrvIfAvail;
                    this.ctrlAccessLUN.radioMount.Checked = !this.m_MPData.m_bUseDrvIfAvail;
                    this.ctrlAccessLUN.textPath.Text = this.m_MPData.m_strMountPointDir;
                    this.ctrlAccessLUN.m_strESEMachine = this.ctrlVerServer.textVerSer.Text;
                    if(this.ctrlAccessLUN.radioAuto.Checked)
                    {
                        this.ctrlAccessLUN.textPath.Enabled = false;
                        this.ctrlAccessLUN.buttonBrowse.Enabled = false;
                    }
                    else
                    {
                        this.ctrlAccessLUN.textPath.Enabled = true;
                        this.ctrlAccessLUN.buttonBrowse.Enabled = true;
                    }

                    this.ctrlESEThrottle.checkThrottle.Checked = this.m_VerData.m_bEseUtilThrottlingEnabled;
                    this.ctrlESEThrottle.nESE.Value = this.m_VerData.m_nEseUtilThrottling;
                    this.ctrlESEThrottle.m_strESEMachine = this.m_VerData.m_strEseComputer;
                    this.ctrlESEThrottle.m_strESEMachine = this.ctrlVerServer.textVerSer.Text;
                    this.ctrlOverVer.checkOverride.Checked = this.m_Agent.m_VerData.m_bOverEseFile;
                    this.ctrlOverVer.m_strESEMachine = this.ctrlVerServer.textVerSer.Text;
                    //MSEXCHHandling4
                    this.m_Agent.m_MPData.m_bUseDrvIfAvail = this.ctrlAccessLUN.radioAuto.Checked;
                    this.m_Agent.m_MPData.m_strMountPointDir = this.ctrlAccessLUN.textPath.Text;
                    this.m_Agent.m_VerData.m_strEseComputer = this.ctrlVerServer.textVerSer.Text;
                    this.m_Agent.m_VerData.m_nEseUtilThrottling = (int)this.ctrlESEThrottle.nESE.Value;
                    this.m_Agent.m_VerData.m_bEseUtilThrottlingEnabled = this.ctrlESEThrottle.checkThrottle.Checked;
                    this.m_Agent.m_VerData.m_ulEseutilVersion = m_VerData.m_ulEseutilVersion;
                    this.m_Agent.m_VerData.m_strExchEsePath = m_VerData.m_strExchEsePath;
                }
                else if (status == SMEUICommon.SMEHResults.SMEERR_ESEUTIL_E2K3SP1_VERSION)
                {
                    //If it the user has specified the CLIENT_ESEUTIL_MACHINE - then the current UI would
                    //show those properties.If the user changes that and wants to save the changes, then try to setupone!

                    status = m_Agent.SetEseutilPathToSmeSrvr(this.ctrlVerServer.textVerSer.Text, this.m_MPData.m_strMountPointDir,
                                                                this.m_MPData.m_bUseDrvIfAvail, ref strLocalEsePath, ref strLocalServer, ref bAutoDrive);
                }
            }
            else
            {
                //If the mount point is not valid -- then user should not be allowed to fwd to setupOfESEutil.
                if (ctrlAccessLUN.radioMount.Checked)
                {
                    // Two characters or fewer are rejected before any path check. For example,
                    // "C:" fails, while "C:\" (three characters) goes on to be qualified and
                    // checked as a directory.
                    if (ctrlAccessLUN.textPath.Text.Length > 2)
                    {
                        StringBuilder szPath = new StringBuilder((int)SMEUICommon.SMEKeyStrings.MAX_PATH);
                        bool bResult = SMEUICommon.SMESvrAgentBase.PathSearchAndQualify(
                                           new StringBuilder(ctrlAccessLUN.textPath.Text), out szPath, SMEUICommon.SMEKeyStrings.MAX_PATH);
                        // PathSearchAndQualify must succeed first. PathIsDirectory is then run on
                        // the text as typed, not on the qualified szPath.
                        if (!bResult)
                            MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_PLEASEENTERAQU_319"));
                        else if (!SMEUICommon.SMESvrAgentBase.PathIsDirectory(new StringBuilder(ctrlAccessLUN.textPath.Text)))
                            MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_INVALIDMOUNTPO_320"));
                        else
                            bMountLUN = true;
                    }
                    else
                    {
                        MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_INVALIDMOUNTPO_320"));
                    }

                    // A rejected mount point switches to its tab and returns before any setup
                    // call, so nothing is saved and Apply stays enabled.
                    if (!bMountLUN)
                    {
                        // Select the AccessLUN Tab to allow the user to select the 
                        // mountable point.
                        tabDBVer.SelectedTab = tabAccessLUN;
                        return;
                    }

                }

                status = m_Agent.SetEseutilPathToSmeSrvr(this.ctrlVerServer.textVerSer.Text, this.ctrlAccessLUN.textPath.Text,
                                                       this.ctrlAccessLUN.radioAuto.Checked, ref strLocalEsePath, ref strLocalServer, ref bAutoDrive);

                // Besides 0, these three mount-related codes still count as a successful setup, so
                // the throttling and path settings are saved even when the mount point could not
                // be prepared. The same four values gate the final block below.
                if (status == 0 || status == SMEUICommon.SMEHResults.SMEERR_MOUNTPOINT_RETRIEVEFAIL ||
                    status == SMEUICommon.SMEHResults.SMEERR_MOUNTPOINT_FAILSETUP ||
                    status == SMEUICommon.SMEHResults.SMEERR_SNAPDRIVE_NO)
                {
                    // Set Eseutil throttling on the verification server
                    bool bThrottle = this.ctrlESEThrottle.checkThrottle.Checked;
                    int nThrottle = (int)this.ctrlESEThrottle.nESE.Value;
                    // Writes the throttle settings to the verification server before the agent
                    // copy is updated, using the values the page showed.
                    this.m_Agent.GetORSetEseutilThrottlingOnVerificationServer(this.ctrlVerServer.textVerSer.Text, ref bThrottle, ref nThrottle, true);
                    m_Agent.m_VerData.m_nEseUtilThrottling = (int)ctrlESEThrottle.nESE.Value;
                    m_Agent.m_VerData.m_bEseUtilThrottlingEnabled = ctrlESEThrottle.checkThrottle.Checked;
                    m_Agent.m_VerData.m_ulEseutilVersion = m_VerData.m_ulEseutilVersion;
                    m_Agent.m_VerData.m_strEseComputer = this.ctrlVerServer.textVerSer.Text;
                    //MSEXCHHandling. 7/12
                    m_Agent.m_VerData.m_strExchEsePath = strLocalEsePath;
                    m_Agent.m_MPData.m_strMountPointDir = ctrlAccessLUN.textPath.Text;
                    m_Agent.m_MPData.m_bUseDrvIfAvail = ctrlAccessLUN.radioAuto.Checked;
                }
            }

            // status comes from one of three calls: the settings fetch, the E2K3SP1 setup attempt,
            // or the setup call in the else branch.
            if ((status == 0 || status == SMEUICommon.SMEHResults.SMEERR_MOUNTPOINT_RETRIEVEFAIL ||
                status == SMEUICommon.SMEHResults.SMEERR_MOUNTPOINT_FAILSETUP ||
                status == SMEUICommon.SMEHResults.SMEERR_SNAPDRIVE_NO))
            {
                this.ShowRemoteEsefile(true);
                strMsg = string.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_ESEUTILEXEPATH_1972"),
                                            this.ctrlVerServer.textVerSer.Text);
                this.ctrlVerServer.labelESE.Text = strMsg;
                this.ctrlVerServer.textESEPath.Text = strLocalEsePath;
                this.ShowRemoteEsefile(true);

                // For the three mount-related codes, the rest of this block runs only when setup
                // reported bAutoDrive. Otherwise the computer key is not written and Apply stays
                // enabled.
                if (bAutoDrive || status == 0)
                {
                    // With bAutoDrive, setup reports the machine in strLocalServer, and that name
                    // wins over the typed one. The names are compared ignoring case, and the
                    // information message appears only when the machine actually changes.
                    if ((bAutoDrive && ctrlVerServer.m_strESEMachine.ToLower() != strLocalServer.ToLower()) ||
                        (!bAutoDrive && ctrlVerServer.m_strESEMachine.ToLower() != this.ctrlVerServer.textVerSer.Text.ToLower()))
                    {
                        // After the eseutil machine is setup, synchronize m_strESEMachine with all the pages.
                        ctrlVerServer.m_strESEMachine = ctrlOverVer.m_strESEMachine =
                           ctrlAccessLUN.m_strESEMachine = ctrlESEThrottle.m_strESEMachine =
                           bAutoDrive ? strLocalServer : this.ctrlVerServer.textVerSer.Text;

                        strMsg = string.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_SETUPOFESEUTIL_1975"),
                                               m_Agent.m_VerData.m_strExchEsePath, ctrlVerServer.m_strESEMachine);
                        MessageBox.Show(strMsg, SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Information);


                        //MSEXCHHandling. 7/12
                        this.ctrlVerServer.textESEPath.Text = this.m_Agent.m_VerData.m_strExchEsePath;
                    }

                    // The verification computer name is stored under CLIENT_ESEFILE_COMPUTER_KEY
                    // for the server the agent is connected to.
                    SMEUICommon.SMConfig.SetCfgSetting(m_Agent.m_strServer,
                                   SMEUICommon.SMEKeyStrings.CLIENT_ESEFILE_COMPUTER_KEY,
                                   this.ctrlVerServer.textVerSer.Text);

                    if (!ctrlAccessLUN.radioAuto.Checked)
                    {
                        // The success message appears only for a new mount point: the old one was
                        // not valid and the new one is, or the text differs ignoring case. For
                        // example, "D:\Mnt" versus "d:\mnt" shows nothing.
                        if ((!SMEUICommon.SMSTR.Valid(this.ctrlAccessLUN.m_strOldMountPt) && SMEUICommon.SMSTR.Valid(ctrlAccessLUN.textPath.Text)) ||
                            ctrlAccessLUN.textPath.Text.ToLower() != this.ctrlAccessLUN.m_strOldMountPt.ToLower())
                        {

                            strMsg = string.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_SUCCESSFULLYSP_321"), this.ctrlVerServer.textVerSer.Text);
                            MessageBox.Show(strMsg, SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Information);

                            // The shown mount point is remembered, so a repeated Apply with the
                            // same path does not announce it again.
                            this.ctrlAccessLUN.m_strOldMountPt = ctrlAccessLUN.textPath.Text;
                        }
                    }

                    // If the setup succeed - disable the buttonApply!
                    // otherwise, user shall see the harsh feedback when the eseutil setup fails on CTP5
                    this.buttonApply.Enabled = false;
                }
            }
        }

        // MSEXCHHandling2
        public void ShowRemoteEsefile(bool bShow)
        {
            // The path box and its label are always shown or hidden together.
            ctrlVerServer.textESEPath.Visible = bShow;
            ctrlVerServer.labelESE.Visible = bShow;
        }
        #endregion

        #region Converted Event Handlers

        private void buttonCancel_Click_1(object sender, EventArgs e)
        {
            
        }

        private void tabVerSer_Click(object sender, EventArgs e)
        {

        }

        private void buttonHelp_Click_1(object sender, EventArgs e)
        {
            // Each help topic follows the same tab index order as tabDBVer_SelectedIndexChanged.
            if (this.tabDBVer.SelectedIndex == 0)
            {
                Help.ShowHelp(this, SMEUICommon.SMEKeyStrings.SME_ONLINEHELP_URL, "GUID-61D1DA02-EAE6-4302-83D3-7ABA8B3FDF93.html");
            }
            else if (this.tabDBVer.SelectedIndex == 1)
            {
                Help.ShowHelp(this, SMEUICommon.SMEKeyStrings.SME_ONLINEHELP_URL, "GUID-AE505B8C-D402-4CEA-A0E1-45DEAC802014.html");
            }
            else if (this.tabDBVer.SelectedIndex == 2)
            {
				Help.ShowHelp(this, SMEUICommon.SMEKeyStrings.SME_ONLINEHELP_URL, "GUID-EE6BB1AD-9929-492C-8D42-AA300B939958.html");
            }
            else if (this.tabDBVer.SelectedIndex == 3)
            {
				Help.ShowHelp(this, SMEUICommon.SMEKeyStrings.SME_ONLINEHELP_URL, "GUID-D7436752-FC85-4355-BA15-BA144057543C.html");
            }

        }

        #endregion
        #endregion
        #region Dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        #region Windows Forms Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMEDBVerSettingsDlg));
            this.tabDBVer = new System.Windows.Forms.TabControl();
            this.tabVerSer = new System.Windows.Forms.TabPage();
            this.tabAccessLUN = new System.Windows.Forms.TabPage();
            this.tabOverVer = new System.Windows.Forms.TabPage();
            this.tabEseUtil = new System.Windows.Forms.TabPage();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.buttonApply = new System.Windows.Forms.Button();
            this.tabDBVer.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabDBVer
            // 
            this.tabDBVer.Controls.Add(this.tabVerSer);
            this.tabDBVer.Controls.Add(this.tabAccessLUN);
            this.tabDBVer.Controls.Add(this.tabOverVer);
            this.tabDBVer.Controls.Add(this.tabEseUtil);
            resources.ApplyResources(this.tabDBVer, "tabDBVer");
            this.tabDBVer.Multiline = true;
            this.tabDBVer.Name = "tabDBVer";
            this.tabDBVer.SelectedIndex = 0;
            this.tabDBVer.SelectedIndexChanged += new System.EventHandler(this.tabDBVer_SelectedIndexChanged);
            // 
            // tabVerSer
            // 
            this.tabVerSer.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.tabVerSer, "tabVerSer");
            this.tabVerSer.Name = "tabVerSer";
            this.tabVerSer.UseVisualStyleBackColor = true;
            this.tabVerSer.Click += new System.EventHandler(this.tabVerSer_Click);
            // 
            // tabAccessLUN
            // 
            this.tabAccessLUN.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.tabAccessLUN, "tabAccessLUN");
            this.tabAccessLUN.Name = "tabAccessLUN";
            this.tabAccessLUN.UseVisualStyleBackColor = true;
            // 
            // tabOverVer
            // 
            this.tabOverVer.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.tabOverVer, "tabOverVer");
            this.tabOverVer.Name = "tabOverVer";
            this.tabOverVer.UseVisualStyleBackColor = true;
            // 
            // tabEseUtil
            // 
            this.tabEseUtil.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.tabEseUtil, "tabEseUtil");
            this.tabEseUtil.Name = "tabEseUtil";
            this.tabEseUtil.UseVisualStyleBackColor = true;
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click_1);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click_1);
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click_1);
            // 
            // buttonApply
            // 
            resources.ApplyResources(this.buttonApply, "buttonApply");
            this.buttonApply.Name = "buttonApply";
            this.buttonApply.UseVisualStyleBackColor = true;
            this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click_1);
            // 
            // SMEDBVerSettingsDlg
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonApply);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.tabDBVer);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SMEDBVerSettingsDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.SMEDBVerSettingsDlg_Load);
            this.tabDBVer.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

    }
}
