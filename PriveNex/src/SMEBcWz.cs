/*
 * Runs the wizard that sets up and starts a failover or validation workflow for one business
 * continuance plan. The constructor checks the plan and server, picks the workflow, hooks the
 * Finish button and registers the five pages under their keys; LoadWizard then fills the pages
 * from the plan and shows the form. Finish reads the chosen storage set and checked activities
 * into a context object, runs it in the status dialog and, when the run has finished, refreshes
 * the caller's plan row and closes. The Set*State and CloseBcWizard methods re-post themselves to
 * the UI thread so that other threads can change the buttons or close the form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using Microsoft.ManagementConsole;

using SMUIBaseLib;
using SMEUISnapin;

using SMEStrings;
using SMBCInterfaces;

namespace PriveNex
{
    public class SMEBcWz : SMWizBaseEx
    {
        // pages        
        public static string _bc_start = "bc_start";
        /// <summary>
        /// Page keys used both when the pages are registered and by the string indexer.
        /// </summary>
        public static string _bc_exdetails = "bc_exdetails";
        public static string _bc_recoverysvr = "bc_recoverysvr";
        public static string _bc_activities = "bc_activities";
        public static string _bc_preview = "bc_preview";

        /// <summary>
        /// True runs the failover workflow; false runs validation only, and InitializeControl then
        /// adds just the site validation activity.
        /// </summary>
        public bool bFailover = false;
        public string strWorkFlow = string.Empty;
        public SMBCWorkflowResults results = null;
        public string strBcSvr = string.Empty;
        // start - welcome screen
        public SMEWzBcStart ctlBcStart = new SMEWzBcStart();

        // Exchange Virtual Server Details screen
        public SMEWzBcExchDetails ctlBcExDetails = new SMEWzBcExchDetails();

        // Select BC recovery site screen
        public SMEWzSelectBcSite ctrlBcSite = new SMEWzSelectBcSite();

        // Select BC activities screen
        public SMEWzBcActivities ctlBcActivities = new SMEWzBcActivities();
        
        // finish screen
        public SMEWzBcPreview ctlBcPreview = new SMEWzBcPreview();

        /// <summary>
        /// Initial check state of the site validation activity; it stays true unless a failover
        /// wizard is built with bValidate false.
        /// </summary>
        public bool bValidation = true;
        public SMEBcWz(SMBCPlan bcPlan, bool bIsFailOver, string strBcServer, bool bValidate)
        {
            try
            {
                                
                this.MinimizeBox = true;

                // The early returns below leave the wizard without pages and without a Finish
                // handler, after showing an error and a restart hint.
                if (bcPlan == null)
                {
                    string str = StringTable.GetString("SMBCSNAPIN_ANERROROCCURED_122")
                        + StringTable.GetString("SMBCSNAPIN_PLEASERESTARTT_120");
                    MessageBox.Show(str, SMEBCConstants._title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return ;
                }
                if (string.IsNullOrEmpty(strBcServer))
                {
                    string str = StringTable.GetString("SMBCSNAPIN_ANERROROCCURED_121")
                        + StringTable.GetString("SMBCSNAPIN_PLEASERESTARTT_120");
                    MessageBox.Show(str, SMEBCConstants._title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return ;
                }

                // Only a failover can skip validation; a validation wizard keeps bValidation true
                // whatever bValidate says.
                if (bIsFailOver)
                {
                    this.bValidation = bValidate;
                }

                plan = bcPlan;
                strBcSvr = strBcServer;
                bFailover = bIsFailOver;
                // The workflow name has to match bFailover, since Finish separately sets the
                // context type from bFailover.
                strWorkFlow = (bFailover) ? SMEBcWorkFlows._failover : SMEBcWorkFlows._validate;
                this.btnFinish.Click += new EventHandler(this.btnFinish_Click);
                this.InitializeWizard(StringTable.GetString("SMBCSNAPIN_SNAPMANAGERFOR_331"), StringTable.GetString("SMBCSNAPIN_SNAPMANAGERFOR_331"));
                // Each key maps to the page control it registers; the indexer below looks pages up
                // by these same keys.
                Dictionary<string, Control> controls = new Dictionary<string, Control>();
                controls.Add(_bc_start, this.ctlBcStart);
                controls.Add(_bc_recoverysvr, this.ctrlBcSite);
                controls.Add(_bc_exdetails, this.ctlBcExDetails);
                controls.Add(_bc_activities, this.ctlBcActivities);
                controls.Add(_bc_preview, this.ctlBcPreview);
                InitializeControls(controls);
                // The wizard opens on the welcome page, using the page metadata kept in its Tag.
                ShowWizardPage(this.ctlBcStart.Tag as SMWzPageMetadata);
                
                
            }
            catch (Exception e)
            { 
                string str = StringTable.GetString("SMBCSNAPIN_ANERROROCCURED_360")
                    + StringTable.GetString("SMBCSNAPIN_DETAILS_294")
                    + SMBCMsgHandler.FormatEx(e);
                MessageBox.Show(str, SMEBCConstants._title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Returns the page control registered under the key, or null for a key that was never
        /// registered instead of throwing.
        /// </summary>
        public Control this[string strKey]
        {
            get
            {
                Control ctrl = null;
                m_mapControls.TryGetValue(strKey, out ctrl);
                return ctrl;
            }
        }

        private void btnFinish_Click(object sender, EventArgs e)
        {
            try
            {
                SMSite prodSite = null;
                SMSite drSite = null;
                // Sites are resolved again at Finish, so a plan that no longer has both a
                // production and a recovery site is stopped here with an error.
                plan.GetSites(strBcSvr, out prodSite, out drSite);
                if (prodSite == null || drSite == null)
                {
                    string str = StringTable.GetString("SMBCSNAPIN_ANERROROCCURED_119")
                        + StringTable.GetString("SMBCSNAPIN_THEBUSINESSCON_118");
                    MessageBox.Show(str, SMEBCConstants._title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                SMBCPlanContextInfo ctxInfo = new SMBCPlanContextInfo();
                ctxInfo.eWkflowType = (bFailover) ?
                                        SMWkFlowType.failover :
                                        SMWkFlowType.validate;
                ctxInfo.strPlanPath = plan.strPlanPath;
                // from
                if ((drSite.appInfo == null) || string.IsNullOrEmpty(drSite.appInfo.strAppName))
                {
                    ctxInfo.strFrom = drSite.host.strName;
                }
                else if (SMBCPlan.IsStorageOnlyFailover(plan))
                {
                    ctxInfo.strFrom = drSite.host.strName;
                }
                else
                {
                    ctxInfo.strFrom = drSite.appInfo.strAppName;
                }

                // Target label, chosen from the production site by the same rules as the source.
                if ((prodSite.appInfo == null) || string.IsNullOrEmpty(prodSite.appInfo.strAppName))
                {
                    ctxInfo.strTo = prodSite.host.strName;
                }
                else if (SMBCPlan.IsStorageOnlyFailover(plan))
                {
                    ctxInfo.strTo = prodSite.host.strName;
                }
                else
                {
                    ctxInfo.strTo = prodSite.appInfo.strAppName;
                }

                // destination
                ctxInfo.strDestination = this.ctrlBcSite.comboStorage.SelectedItem as string;
                // source
                if (drSite.strStorageSet.ToLower() == ctxInfo.strDestination.ToLower())
                {
                    ctxInfo.strSource = prodSite.strStorageSet;
                }
                else
                {
                    ctxInfo.strSource = drSite.strStorageSet;
                }                

                List<string> lstWarning = null;
                // Reads the activity list and warnings from the activities page; the warnings are
                // not used further in this method.
                this.ctlBcActivities.GetActivities(out ctxInfo.lstActivities, out lstWarning);

                // At least one activity must be selected before anything runs; the wizard stays
                // open so the user can change the choice.
                if ((ctxInfo.lstActivities == null) || (ctxInfo.lstActivities.Count <= 0))
                {
                    string str = StringTable.GetString("SMBCSNAPIN_NOBUSINESSCONT_123")
                        + StringTable.GetString("SMBCSNAPIN_PLEASESELECTON_124");
                    MessageBox.Show(str, SMEBCConstants._title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                dlgBcStatus = new SMEBCStatusDlg(strBcSvr, plan, ctxInfo);
                DialogResult dlgr = this.dlgBcStatus.ShowDialog();
                // The wizard closes after OK, or after Cancel once execution has already finished;
                // a cancel during earlier states leaves it open for another try.
                if ((dlgr == DialogResult.OK)
                    || (dlgr == DialogResult.Cancel && dlgBcStatus.dlgState == SMStatusDlgState.executiondone))
                {
                    // The grid row is refreshed only when the caller has set both the plans
                    // control and the row to update.
                    if ((this.ctrlDrPlans != null) && (this.rowToBeUpdated != null))
                    {
                        this.ctrlDrPlans.UpdateBusinessContinuancePlan(this.rowToBeUpdated, this);
                    }
                    Close();
                }                
            }
            catch (Exception ex)
            {
                string strHeader = StringTable.GetString("SMBCSNAPIN_ANERROROCCURED_112");
                SMEBCExceptionHandler.ProcessExceptionEx(ex, strHeader, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public SMEAgent m_Agent;

        public delegate void CloseWizardDelegate();

        public SMBCPlan plan = null;

        public SMEBCStatusDlg dlgBcStatus = null;

        /// <summary>
        /// Set by the caller together with ctrlDrPlans so that a completed run can refresh its grid
        /// row.
        /// </summary>
        public DataGridViewRow rowToBeUpdated = null;
        public SMBCPlansCtrl ctrlDrPlans = null;

        /// <summary>
        /// The pages are filled before the form is shown, and Show returns at once without waiting
        /// for the wizard to close.
        /// </summary>
        public void LoadWizard()
        {
            InitializeControl();
            btnNext.Select();
            Show();
        }
        
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMEBcWz));
            this.SuspendLayout();
            // SMEBcWz
            resources.ApplyResources(this, "$this");
            this.Name = "SMEBcWz";
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Must run after the constructor has set plan and strBcSvr: fills the detail fields, the
        /// storage choices, the title and the activity grid. An error shows a message and leaves
        /// the remaining pages unfilled.
        /// </summary>
        public void InitializeControl()
        {
            try
            {
                // Exchange Virtual Server Details screen
                ctlBcExDetails.textBcPlan.Text = plan.strPlan;
                ctlBcExDetails.textExSvr.Text = plan.strAppName;                
                ctlBcExDetails.textExVersion.Text = SMBCPlan.GetExchangeType(plan.eAppType);
                ctlBcExDetails.richTextBcPlanDesc.Text = plan.strDesc;
                try
                {
                    // The Exchange alive checkbox appears only for a failover whose first site is
                    // not a standalone host; with fewer than two sites its state is left as the
                    // designer set it, and errors in this block are ignored.
                    if ((plan != null) && (plan.smSites != null) && (plan.smSites.Count >= 2))
                    {
                        if ((plan.smSites[0].host.eHostType == SMHostType.StandAlone) || (bFailover == false))
                        {
                            ctlBcExDetails.checkExchangeAlive.Visible = false;
                            ctlBcExDetails.checkExchangeAlive.Checked = false;
                        }
                        else
                        {
                            ctlBcExDetails.checkExchangeAlive.Visible = true;
                        }
                    }
                }
                catch (Exception)
                {
                }

                // Select BC recovery site screen
                ctrlBcSite.textBcSvr.Text = strBcSvr;
                ctrlBcSite.textBcSvr.ReadOnly = true;
                SMSite prodSite = null;
                SMSite drsite = null;

                // Storage-only failover offers both storage sets and preselects the production
                // one; otherwise only the production set is listed, so no other destination can be
                // picked.
                if (SMBCPlan.IsStorageOnlyFailover(plan))
                {
                    // The out parameters come in recovery, production order here, the reverse of
                    // GetSites.
                    plan.GetSitesLocalFailoverConfig(out drsite, out prodSite);
                    ctrlBcSite.comboStorage.Items.Add(drsite.strStorageSet);
                    ctrlBcSite.comboStorage.Items.Add(prodSite.strStorageSet);
                    ctrlBcSite.comboStorage.SelectedItem = prodSite.strStorageSet;
                }
                else
                {
                    plan.GetSites(strBcSvr, out prodSite, out drsite);
                    ctrlBcSite.comboStorage.Items.Add(prodSite.strStorageSet);
                    ctrlBcSite.comboStorage.SelectedItem = prodSite.strStorageSet;
                }

                // Runs after the storage selection is set, because _title builds the plan summary
                // from the selected storage set.
                this.labelWzPage.Text = this._title(string.Empty);

                bool bRehoming = SMBCPlan.IsUseRehoming(plan);
                bool bStorageOnlyFailover = SMBCPlan.IsStorageOnlyFailover(plan);

                int iRow = 0;
                // Each row holds its check state and description, and its Tag holds the activity
                // key. Site validation is always the first row, checked according to bValidation.
                iRow = this.ctlBcActivities.gridAct.Rows.Add(this.bValidation, SMBCHelper._desc_val_site);
                this.ctlBcActivities.gridAct.Rows[iRow].Tag = SMEBcActivities._val_site;

                // Example: a rehoming failover that is not storage-only adds six rows, with
                // validation as set, cleanup off, offline off, break mirrors on, connect LUNs on
                // and restore on. A non-rehoming storage-only failover adds seven, with offline on
                // and both reinstall and restore off.
                if (bFailover)
                {
                    // Product Site Cleanup                    
                    iRow = this.ctlBcActivities.gridAct.Rows.Add(false, SMBCHelper.GetTaskDescription(SMEBcActivities._cleanup_site));
                    this.ctlBcActivities.gridAct.Rows[iRow].Tag = SMEBcActivities._cleanup_site;

                    // Offline Exchange
                    string strOffExDesc = SMBCHelper.GetTaskDescription(SMEBcActivities._offline_exchange);
                    // Rehoming only swaps the row text for the standalone description; the
                    // activity key in the Tag stays the same.
                    if (bRehoming) // standalone
                    {
                        strOffExDesc = SMBCHelper._desc_offline_exchange_standalone;
                    }
                    if (bStorageOnlyFailover)
                    {
                        iRow = this.ctlBcActivities.gridAct.Rows.Add(true, strOffExDesc);
                    }
                    else
                    {
                        iRow = this.ctlBcActivities.gridAct.Rows.Add(false, strOffExDesc);
                    }
                    this.ctlBcActivities.gridAct.Rows[iRow].Tag = SMEBcActivities._offline_exchange;

                    // Break Mirrors
                    iRow = this.ctlBcActivities.gridAct.Rows.Add(true, SMBCHelper.GetTaskDescription(SMEBcActivities._break_mirrors));
                    this.ctlBcActivities.gridAct.Rows[iRow].Tag = SMEBcActivities._break_mirrors;

                    // Connect LUNS in BC site
                    iRow = this.ctlBcActivities.gridAct.Rows.Add(true, SMBCHelper.GetTaskDescription(SMEBcActivities._connect_luns));
                    this.ctlBcActivities.gridAct.Rows[iRow].Tag = SMEBcActivities._connect_luns;

                    // Rehoming plans have no reinstall step; without rehoming it is checked unless
                    // the plan is storage-only.
                    if (bRehoming == false)
                    {
                        // Reinstall Exchange
                        if (bStorageOnlyFailover)
                        {
                            iRow = this.ctlBcActivities.gridAct.Rows.Add(false, SMBCHelper.GetTaskDescription(SMEBcActivities._reinst_ex));
                        }
                        else
                        {
                            iRow = this.ctlBcActivities.gridAct.Rows.Add(true, SMBCHelper.GetTaskDescription(SMEBcActivities._reinst_ex));
                        }
                        this.ctlBcActivities.gridAct.Rows[iRow].Tag = SMEBcActivities._reinst_ex;
                    }
                    // Restoring a backup is checked by default only for rehoming plans.
                    bool bRestore = bRehoming;

                    // Restore Backup
                    iRow = this.ctlBcActivities.gridAct.Rows.Add(bRestore, SMBCHelper.GetTaskDescription(SMEBcActivities._restore_bkup));
                    this.ctlBcActivities.gridAct.Rows[iRow].Tag = SMEBcActivities._restore_bkup;

                }


                this.ctlBcPreview.txtPreview.Text = StringTable.GetString("SMBCSNAPIN_PREVIEWOFBUSIN_125");
            }
            catch (Exception ex)
            {
                string str = StringTable.GetString("SMBCSNAPIN_ANERROROCCURED_360")
                    + StringTable.GetString("SMBCSNAPIN_DETAILS_294")
                    + SMBCMsgHandler.FormatEx(ex);
                MessageBox.Show(str, SMEBCConstants._title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }

        /// <summary>
        /// Can be called from any thread: off the UI thread it queues itself with BeginInvoke and
        /// returns without waiting; a disposed form is skipped and exceptions are ignored.
        /// </summary>
        public void CloseBcWizard()
        {
            try
            {
                if (this.IsDisposed)
                {
                    return;
                }
                if (this.InvokeRequired)
                {
                    this.BeginInvoke(new CloseWizardDelegate(CloseBcWizard));
                    return;
                }
                Close();
            }
            catch (System.Exception)
            {
                
            }
        }

        /// <summary>
        /// Builds the page heading as the given title followed by a newline and the plan summary
        /// for the selected storage set. With an empty title the result starts with that newline,
        /// and any exception gives an empty string.
        /// </summary>
        public string _title(string title)
        {
            try
            {
                string strTitle = string.Empty;
                if (!string.IsNullOrEmpty(title)) { strTitle = title; }

                string strDrSite = string.Empty;
                string strSelection = this.ctrlBcSite.comboStorage.SelectedItem as string;
                if (!string.IsNullOrEmpty(strSelection)) { strDrSite = strSelection; }
                string strPlanSummary = SMBCPlan.DRPlanSummary(this.plan, this.strBcSvr, strDrSite);
                if (!string.IsNullOrEmpty(strPlanSummary))
                {
                    strTitle += "\n" + strPlanSummary;
                }
                return strTitle;
            }
            catch (System.Exception)
            {
                return string.Empty;
            }
        }


        /// <summary>
        /// Signature used by the three button-state setters to queue themselves onto the UI thread.
        /// </summary>
        public delegate void SetStateDelegate(bool bbEnabled);
        /// <summary>
        /// Thread-safe setter that re-posts itself to the UI thread. Note that the posted delegate
        /// is invoked with the enabled argument.
        /// </summary>
        public void SetBackState(bool bEnabled)
        {
            try
            {
                if (this.IsDisposed)
                {
                    return;
                }
                if (this.InvokeRequired)
                {
                    this.BeginInvoke(new SetStateDelegate(SetBackState), bEnabled);
                    return;
                }
                this.btnBack.Enabled = bEnabled;
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Same pattern as SetBackState, applied to the Next button.
        /// </summary>
        public void SetNextState(bool bEnabled)
        {
            try
            {
                if (this.IsDisposed)
                {
                    return;
                }
                if (this.InvokeRequired)
                {
                    this.BeginInvoke(new SetStateDelegate(SetNextState), bEnabled);
                    return;
                }
                this.btnNext.Enabled = bEnabled;
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Same pattern as SetBackState, applied to the Cancel button.
        /// </summary>
        public void SetCancelState(bool bEnabled)
        {
            try
            {
                if (this.IsDisposed)
                {
                    return;
                }
                if (this.InvokeRequired)
                {
                    this.BeginInvoke(new SetStateDelegate(SetCancelState), bEnabled);
                    return;
                }
                this.btnCancel.Enabled = bEnabled;
            }
            catch (System.Exception)
            {
            }
        }
    }
}
