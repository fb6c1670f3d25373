/*
 * Runs one plan's workflow from a status dialog and shows its progress in a task list, a report
 * box, a marquee bar and an elapsed-time label. The constructor stores the server, plan and
 * context and sets the initial button state, and Load fills the task list. Execute configures the
 * DNS record ACL on the UI thread. A worker thread then resolves a node, gets its agent, attaches
 * an event sink built from this form and runs the workflow. Methods that touch controls
 * re-dispatch to the UI thread so worker code can call them, and a pending error decision is
 * passed back through bContinue and signal.
 */
using System;
using System.Data;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.ComponentModel;
using System.Collections.Generic;

using SMBCInterfaces;
using SMBCServiceProxy;

namespace PriveNex
{
    public class SMEBCStatusDlg : Form
    {
        /// <summary>
        /// Starts unsignalled. buttonContinue_Click and buttonCancel_Click set it after storing the
        /// user's choice in bContinue, and nothing in this form resets it.
        /// </summary>
        public ManualResetEvent signal = new ManualResetEvent(false);
        /// <summary>
        /// Drives what Cancel and closing are allowed to do: Close only proceeds in
        /// initialized_idle or executiondone. It is set to executing just before the worker thread
        /// starts and to executiondone in the worker's finally block.
        /// </summary>
        public SMStatusDlgState dlgState;
        /// <summary>
        /// Filled by the agent's Execute through its out parameter on the worker thread; a null
        /// result after Execute is reported to the user as an error.
        /// </summary>
        public SMBCWorkflowResults results;
        /// <summary>
        /// Field initializers like this one run before the constructor body, so these strings are
        /// looked up before InitializeCulture is called.
        /// </summary>
        public String btn_cancel = SMEStrings.StringTable.GetString("SMBCSNAPIN_CANCEL_407");
        public String btn_close = SMEStrings.StringTable.GetString("SMBCSNAPIN_CLOSE_406");
        public String btn_continue = SMEStrings.StringTable.GetString("SMBCSNAPIN_CONTINUE_408");
        public string strBcSvr = String.Empty;
        /// <summary>
        /// True only between SetHandleErrorState and the user pressing Continue or Cancel; while it
        /// is false, Continue does nothing and Cancel does not touch signal.
        /// </summary>
        public bool bWaitingForErrDecision;
        /// <summary>
        /// The error decision: true after Continue and false after Cancel, published before signal
        /// is set.
        /// </summary>
        public bool bContinue;
        public SMBCPlan plan;
        public SMBCPlanContextInfo context;
        /// <summary>
        /// Same list object as the context's activity list; each entry becomes one task row, and
        /// its raw text is kept as the row's Tag for later status matching.
        /// </summary>
        public List<string> lstAct;
        public Form wndParent;
        /// <summary>
        /// Holds the most recent print job created by buttonPrint_Click; each click replaces it.
        /// </summary>
        SMBCStatusPrint statusPrint;
        /// <summary>
        /// A Windows Forms timer, so its Tick runs on the UI thread; it ticks once a second while a
        /// run is in progress.
        /// </summary>
        private System.Windows.Forms.Timer m_Clock = new System.Windows.Forms.Timer();

        public SMEBCStatusDlg(String strBcServer,
                              SMBCPlan bcPlan,
                              SMBCPlanContextInfo planContext)
        {
            this.strBcSvr = strBcServer;
            this.plan = bcPlan;
            this.context = planContext;
            this.lstAct = planContext.lstActivities;

            // Culture is initialized before InitializeComponent so resource lookups made while
            // building the controls and here use it.
            SMEStrings.StringTable.InitializeCulture(null);
            InitializeComponent();

            // Add "Clock" control for status dialog
            m_Clock.Tick += new System.EventHandler(this.m_Clock_Tick);
            this.Load += new System.EventHandler(this.SMEBCStatusDlg_Load);
            this.buttonCancel.Click += new EventHandler(buttonCancel_Click);
            this.buttonClose.Click += new EventHandler(buttonClose_Click);
            this.buttonContinue.Click += new EventHandler(buttonContinue_Click);
            this.buttonExecute.Click += new EventHandler(buttonExecute_Click);
            this.buttonPreview.Click += new EventHandler(buttonPreview_Click);
            this.buttonPrint.Click += new EventHandler(buttonPrint_Click);
            this.listTasks.Scrollable = true;

            // The browser control is created by its field initializer and never added to Controls;
            // it is only kept hidden here.
            webBrowser.Visible = false;
            tabReport.Hide();
            // Called directly, because no handle exists yet, so InvokeRequired is false and the
            // state is applied on the constructing thread.
            SetInitState();

            // For a validate workflow only the caption changes; clicking still goes through the
            // same buttonExecute_Click path.
            if (this.context.eWkflowType == SMWkFlowType.validate)
            {
                this.buttonExecute.Text = SMEStrings.StringTable.GetString("SMBCSNAPIN_VALIDATE_410");
            }
        }

        public delegate void SetDelegate();
        /// <summary>
        /// Each Set*State method re-posts itself with Invoke when called off the UI thread, so the
        /// worker thread blocks until the buttons are updated. Initial state: Execute and Cancel
        /// shown, Print shown but disabled, progress bar hidden with a marquee style ready for
        /// SetExecuteState.
        /// </summary>
        public void SetInitState()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new SetDelegate(this.SetInitState));
                return;
            }

            this.buttonCancel.Visible = true;
            this.buttonClose.Visible = false;
            this.buttonContinue.Visible = false;
            this.buttonExecute.Visible = true;
            this.buttonPreview.Visible = false;
            this.buttonPrint.Visible = true;
            this.buttonPrint.Enabled = false;

            this.progressDR.Style = ProgressBarStyle.Marquee;
            this.progressDR.MarqueeAnimationSpeed = 1000;
            this.progressDR.Visible = false;
        }

        /// <summary>
        /// Running state: Execute stays visible but disabled, so a second click is refused both
        /// here and by the guard in buttonExecute_Click; Cancel stays available and the marquee is
        /// shown.
        /// </summary>
        public void SetExecuteState()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new SetDelegate(this.SetExecuteState));
                return;
            }

            this.buttonCancel.Visible = true;
            this.buttonClose.Visible = false;
            this.buttonContinue.Visible = false;
            this.buttonExecute.Visible = true;
            this.buttonExecute.Enabled = false;

            this.buttonPreview.Visible = false;
            this.buttonPreview.Enabled = false;

            this.buttonPrint.Visible = true;
            this.buttonPrint.Enabled = false;

            this.progressDR.Visible = true;
        }

        /// <summary>
        /// Finished state: only Close and an enabled Print remain. ExecuteBcPlan may call it twice
        /// in one run, which is harmless because every assignment is fixed.
        /// </summary>
        public void SetExecuteDoneState()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new SetDelegate(this.SetExecuteDoneState));
                return;
            }

            this.buttonCancel.Visible = false;
            this.buttonClose.Visible = true;
            this.buttonContinue.Visible = false;
            this.buttonExecute.Visible = false;

            this.buttonPreview.Visible = false;

            this.progressDR.Visible = false;
            this.buttonPrint.Visible = true;
            this.buttonPrint.Enabled = true;
        }

        /// <summary>
        /// Entered from HandleTaskErrors: Continue and Cancel become the choices and
        /// bWaitingForErrDecision is raised so those handlers will set signal.
        /// </summary>
        public void SetHandleErrorState()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new SetDelegate(this.SetHandleErrorState));
                return;
            }

            this.buttonCancel.Visible = true;
            this.buttonClose.Visible = false;
            this.buttonContinue.Visible = true;
            this.buttonExecute.Visible = true;
            this.buttonExecute.Enabled = false;

            this.buttonPreview.Visible = true;
            this.buttonPreview.Enabled = false;

            this.buttonPrint.Visible = true;
            this.buttonPrint.Enabled = true;

            bWaitingForErrDecision = true;
            this.progressDR.Visible = false;
        }

        /// <summary>
        /// Ends the error wait without a decision: the flag is cleared and only Close and Print
        /// remain, so neither Continue nor Cancel can set signal afterwards.
        /// </summary>
        public void SetHandleErrorStateEx()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new SetDelegate(this.SetHandleErrorStateEx));
                return;
            }

            this.buttonCancel.Visible = false;
            this.buttonClose.Visible = true;
            this.buttonContinue.Visible = false;
            this.buttonExecute.Visible = false;
            this.buttonPreview.Visible = false;
            this.bWaitingForErrDecision = false;
            this.progressDR.Visible = false;
            this.buttonPrint.Visible = true;
            this.buttonPrint.Enabled = true;
        }

        /// <summary>
        /// Like the running state but with Preview visible and Print enabled, and with the marquee
        /// shown again.
        /// </summary>
        public void SetHandleErrorDoneState()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new SetDelegate(this.SetHandleErrorDoneState));
                return;
            }

            this.buttonCancel.Visible = true;
            this.buttonClose.Visible = false;
            this.buttonContinue.Visible = false;
            this.buttonExecute.Visible = true;
            this.buttonExecute.Enabled = false;
            this.buttonPreview.Visible = true;
            this.buttonPreview.Enabled = false;
            this.progressDR.Visible = true;
            this.buttonPrint.Visible = true;
            this.buttonPrint.Enabled = true;
        }

        /// <summary>
        /// Adds one row per activity; when the context has no activity list the task list stays
        /// empty.
        /// </summary>
        public void SMEBCStatusDlg_Load(object sender, EventArgs e)
        {
            if (this.lstAct != null)
            {
                foreach (string strAct in lstAct)
                {
                    AddTask(strAct);
                }
            }
        }
        public void buttonPrint_Click(object sender, EventArgs e)
        {
            try
            {
                // Prints a snapshot of the report box's current lines; text appended after this
                // point is not included.
                statusPrint = new SMBCStatusPrint(txtReport.Lines.GetEnumerator());
                statusPrint.Print();
            }
            catch (Exception ex)
            {
                // Any failure while building or printing is shown in a message box instead of
                // escaping the click handler.
                SMEBCExceptionHandler.ProcessExceptionEx(ex,
                                                         SMEStrings.StringTable.GetString("SMBCSNAPIN_FAILEDTOINVOKET_462"),
                                                         MessageBoxButtons.OK,
                                                         MessageBoxIcon.Error);
            }
        }
        public void buttonPreview_Click(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Returns the site host for strBcSvr, or null when the server name is empty, no agent
        /// exists, or any call throws; callers must accept null.
        /// </summary>
        public SMHost GetHostInfo()
        {
            try
            {
                if (String.IsNullOrEmpty(strBcSvr))
                {
                    return null;
                }

                SMBCAgent agent = SMEBCAgentFactory.GetAgent(strBcSvr);

                if (null == agent)
                {
                    return null;
                }

                return agent.GetBcSiteInfo();
            }
            catch (Exception ex)
            {
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Failures here are shown as a warning and swallowed, so buttonExecute_Click goes on to
        /// start the workflow even if the ACL was not configured.
        /// </summary>
        public void ConfigureDNSACL()
        {
            try
            {
                bool toExecute = false;

                // check with recovery plan if we need the authentication level of DNS settings Changed
                toExecute = SMBCConfigMgr.ConfigureDNSRecordSecurity();

                if (toExecute == true)
                {
                    // The host may be null if the lookup failed; it is passed on unchanged with
                    // the plan.
                    SMHost host = this.GetHostInfo();
                    SmBcDNSHelper.ConfigureDNSACL(this.plan, host);
                }
            }
            catch (Exception ex)
            {
                string message =
                                    "An error occured while configuring the ACL of the Exchange DNS Record."
                                    + "\n"
                                    + "Please make sure the ACL of the Exchange DNS recored is configured as per requirement before doing a failover/failback"
                                    + "\n"
                                    + SMBCMsgHandler.FormatEx(ex);

                MessageBox.Show(message, SMEBCConstants._title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch
            {
                String message =
                                    "An error occured while configuring the ACL of the Exchange DNS Record."
                                    + "\n"
                                    + "Please make sure the ACL of the Exchange DNS recored is configured as per requirement before doing a failover/failback"
                                    + "\n";

                MessageBox.Show(message, SMEBCConstants._title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Runs on the UI thread. The guard plus disabling Execute before the blocking ACL step
        /// keep a second click from starting another run.
        /// </summary>
        public void buttonExecute_Click(object sender, EventArgs e)
        {
            try
            {
                if (dlgState == SMStatusDlgState.executing || !this.buttonExecute.Enabled)
                {
                    return;
                }
                this.buttonExecute.Enabled = false;

                // Runs synchronously and may show a message box before the worker thread exists.
                ConfigureDNSACL();

                // The state is set before the thread starts so that OnClosing and Cancel already
                // see a run in progress.
                dlgState = SMStatusDlgState.executing;
                m_Clock.Interval = 1000;
                m_Clock.Start();

                ThreadStart t = new ThreadStart(ExecuteBcPlan);
                // A foreground thread by default, so it keeps the process alive until
                // ExecuteBcPlan returns.
                Thread th = new Thread(t);
                th.Start();
            }
            catch (Exception ex)
            {
                String msg = SMEStrings.StringTable.GetString("SMBCSNAPIN_ANERROROCCURED_104");
                SMEBCExceptionHandler.ProcessExceptionEx(this, ex, msg, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Picks the machine the workflow should run on, falling back to strBcSvr. The order is:
        /// empty server gives an empty string; a missing plan or context, or a stand-alone
        /// destination, gives strBcSvr. Otherwise the owner node of the app host's first
        /// network-name resource is used, then the owner of the resource group, and strBcSvr if
        /// neither is found. For example, a clustered host whose first resource lists an owner node
        /// returns that node.
        /// </summary>
        public String GetNode(SMBCPlan plan, SMBCPlanContextInfo context)
        {
            SMBCConfigSvcProxy proxy = null;
            try
            {
                if (String.IsNullOrEmpty(strBcSvr))
                {
                    return String.Empty;
                }

                if (null == plan)
                {
                    // Called from the worker thread, so this message box is shown off the UI
                    // thread without an owner window.
                    MessageBox.Show(SMEStrings.StringTable.GetString("SMBCSNAPIN_THEBUSINESSCON_105"), SMEBCConstants._title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return strBcSvr;
                }

                if (null == context)
                {
                    MessageBox.Show(SMEStrings.StringTable.GetString("SMBCSNAPIN_THEBUSINESSCON_106"), SMEBCConstants._title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return strBcSvr;
                }

                bool stndAlnRcvry = SMBCPlan.IsDestStandAloneConfig(strBcSvr, plan);
                if (stndAlnRcvry)
                {
                    return strBcSvr;
                }

                SMSite fromSite = null, toSite = null;
                // Storage-only failover reads its sites by the context's destination; every other
                // plan reads them by the context's target.
                bool bStorageOnlyFailover = SMBCPlan.IsStorageOnlyFailover(plan);
                if (bStorageOnlyFailover)
                {
                    plan.GetStorageSites(context.strDestination, out fromSite, out toSite);
                }
                else
                {
                    plan.GetSites(context.strTo, out fromSite, out toSite);
                }

                SMHost host = null;
                try
                {
                    // The proxy is disposed in the outer finally on every path, including the
                    // early return below.
                    proxy = SMBCConfigProxyFactory.GetInstanceEx(strBcSvr);
                    if (null == proxy)
                    {
                        return strBcSvr;
                    }
                    // The host is looked up by the source site's application name when it has one,
                    // otherwise by the plan's application name.
                    if (stndAlnRcvry == true)
                    {
                        proxy.channel.GetAppHostInfo(strBcSvr, out host);
                    }
                    else if (null != fromSite && null != fromSite.appInfo && !String.IsNullOrEmpty(fromSite.appInfo.strAppName))
                    {
                        proxy.channel.GetAppHostInfo(fromSite.appInfo.strAppName, out host);
                    }
                    else
                    {
                        proxy.channel.GetAppHostInfo(plan.strAppName, out host);
                    }
                }
                catch (Exception ex)
                {
                }

                // A stand-alone host has no cluster owner to find, so the server itself is used.
                if (null != host && host.eHostType == SMHostType.StandAlone)
                {
                    return strBcSvr;
                }

                if (null != host && null != host.hostData && null != host.hostData.NetNameResources
                        && host.hostData.NetNameResources.Count > 0 &&
                        null != host.hostData.NetNameResources[0] && !String.IsNullOrEmpty(host.hostData.NetNameResources[0].strOwnerNode)
                   )
                {
                    String strNode = host.hostData.NetNameResources[0].strOwnerNode;
                    return strNode;
                }
                else if (null != proxy
                        && null != proxy.channel
                   )
                {
                    // The group name comes from the source site's first network-name resource, and
                    // the plan's application name is used when that is missing.
                    String strTargetResGroup = String.Empty;
                    if (null != fromSite && null != fromSite.host && null != fromSite.host.hostData && null != fromSite.host.hostData.NetNameResources
                        && fromSite.host.hostData.NetNameResources.Count > 0 &&
                        null != fromSite.host.hostData.NetNameResources[0] && !String.IsNullOrEmpty(fromSite.host.hostData.NetNameResources[0].strResourceGroup)
                     )
                    {
                        strTargetResGroup = fromSite.host.hostData.NetNameResources[0].strResourceGroup;
                    }

                    if (String.IsNullOrEmpty(strTargetResGroup))
                    {
                        strTargetResGroup = plan.strAppName;
                    }

                    bool bFound = false;
                    SMClusterResourceState iGroupState = SMClusterResourceState.ClusterResourceStateUnknown;
                    String strResName = String.Empty;
                    String strOwner = String.Empty;
                    proxy.channel.GetResourceGroupStatus(
                            strTargetResGroup,
                            out bFound,
                            out iGroupState,
                            out strOwner,
                            out strResName
                            );

                    // The owner is used only when the group was found and reports a non-empty
                    // owner; otherwise the final fallback applies.
                    if (bFound && !String.IsNullOrEmpty(strOwner))
                    {
                        return strOwner;
                    }
                }

                return strBcSvr;
            }
            catch (Exception ex)
            {
                // Any unexpected failure is shown to the user and still yields strBcSvr, so
                // ExecuteBcPlan continues with the configured server.
                String msg = SMEStrings.StringTable.GetString("SMBCSNAPIN_ANERROROCCURED_109")
                             + SMEStrings.StringTable.GetString("SMBCSNAPIN_IFITISACLUSTER_108")
                             + SMEStrings.StringTable.GetString("SMBCSNAPIN_IFTHEEXCHANGER_107");

                SMEBCExceptionHandler.ProcessExceptionEx(this, ex,
                                                         msg,
                                                         MessageBoxButtons.OK,
                                                         MessageBoxIcon.Error);

                return strBcSvr;
            }
            finally
            {
                try
                {
                    if (null != proxy)
                    {
                        proxy.Dispose();
                        proxy = null;
                    }
                }
                catch (Exception ex)
                {
                }
            }
        }

        /// <summary>
        /// Worker-thread body; every control update it makes goes through the Invoke-based helpers.
        /// The finally block always marks the run done, switches to the finished buttons and stops
        /// the clock, even on the early returns for a missing agent or missing results.
        /// </summary>
        public void ExecuteBcPlan()
        {
            try
            {
                string node = GetNode(plan, context);
                SMBCAgent agent = SMEBCAgentFactory.GetAgent(node);
                if (agent == null)
                {
                    return;
                }
                // The sink receives this form; events raised by the agent reach the dialog through
                // it.
                SMBCInterfaces.ISMBusinessContinuanceCallback bcCallback = new SMEBCEventSink(this);
                agent.Events = bcCallback;

                SetExecuteState();

                String strWkFlowDesc = SMBCHelper.GetBcWkFlowDescription(context.eWkflowType);
                // Initialize must come before Execute, which blocks this thread until the workflow
                // returns its results.
                agent.iBCMgmt.Initialize(context);
                agent.iBCMgmt.Execute(out results);
                SetExecuteDoneState();

                if (results == null)
                {
                    SMEBCExceptionHandler.ShowMsgEx(this,
                                                    string.Format(SMEStrings.StringTable.GetString("SMBCSNAPIN_ERROR0RETURNED_110"),
                                                                  strWkFlowDesc)
                                                    + SMEStrings.StringTable.GetString("SMBCSNAPIN_PLEASECHECKTHE_111")
                                                    , MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                String strResult =
                                            SMEBcMsgFormatter.WkStatusMsg(SMBCHelper.GetBcWkFlowDescription(context.eWkflowType), results.eStatus)
                                            + "\n"
                                            + results.strSource
                                            + "\n"
                                            + results.strMessage
                                            + "\n";

                // The report gets a header line carrying the workflow description, followed by the
                // agent's message.
                Report("[" + strWkFlowDesc + "] " + SMEStrings.StringTable.GetString("SMBCSNAPIN_EXECUTIONRESUL_363"));
                Report(results.strMessage);

                // Completion maps to an information icon, completion with errors to a warning
                // icon, and any other status to an error icon.
                MessageBoxIcon icon = MessageBoxIcon.Information;
                if (results.eStatus == SMBCOperationStatus.eExecutionDone)
                {
                    icon = MessageBoxIcon.Information;
                }
                else if (results.eStatus == SMBCOperationStatus.eExecutionDoneWithErr)
                {
                    icon = MessageBoxIcon.Warning;
                }
                else
                {
                    icon = MessageBoxIcon.Error;
                }

                SMEBCExceptionHandler.ShowMsgEx(this,
                                                results.strMessage,
                                                MessageBoxButtons.OK, icon);
            }
            catch (Exception ex)
            {
                String msg = SMEStrings.StringTable.GetString("SMBCSNAPIN_ANERROROCCURED_112");
                SMEBCExceptionHandler.ProcessExceptionEx(this, ex, msg, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Setting executiondone here is what lets OnClosing and Cancel close the dialog
                // afterwards.
                dlgState = SMStatusDlgState.executiondone;
                SetExecuteDoneState();

                m_Clock.Stop();
            }
        }

        /// <summary>
        /// Acts only while an error decision is pending: it records "continue", clears the pending
        /// flag before releasing signal, and returns the buttons to the running state.
        /// </summary>
        void buttonContinue_Click(object sender, EventArgs e)
        {
            if (bWaitingForErrDecision == true)
            {
                bContinue = true;
                bWaitingForErrDecision = false;
                signal.Set();
                SetExecuteState();
            }
        }

        void buttonClose_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// After the user confirms: an idle or finished dialog simply closes. During a run,
        /// cancellation is asked of the agent for strBcSvr, which may differ from the node chosen
        /// by GetNode.
        /// </summary>
        void buttonCancel_Click(object sender, EventArgs e)
        {
            try
            {
                DialogResult res = MessageBox.Show(SMEStrings.StringTable.GetString("SMBCSNAPIN_WARNINGITISGEN_113")
                                                   + SMEStrings.StringTable.GetString("SMBCSNAPIN_PLEASECONFIRMI_114"),
                                                   SMEBCConstants._title,
                                                   MessageBoxButtons.YesNo,
                                                   MessageBoxIcon.Question);
                if (res == DialogResult.No)
                {
                    return;
                }

                if (dlgState == SMStatusDlgState.initialized_idle || dlgState == SMStatusDlgState.executiondone)
                {
                    this.Close();
                    return;
                }

                SMBCAgent agent = SMEBCAgentFactory.GetAgent(strBcSvr);

                if (null == agent)
                {
                    return;
                }

                SMBCCancelResults cRes = null;
                agent.iBCMgmt.Cancel(out cRes);
                // The agent's description is shown only when it returns one.
                if (cRes != null && !String.IsNullOrEmpty(cRes.strDescription))
                {
                    MessageBox.Show(cRes.strDescription, SMEBCConstants._title, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }

                // If the run was paused on a task error, the pause is released with "do not
                // continue" so whatever waits on signal can stop.
                if (bWaitingForErrDecision == true)
                {
                    bContinue = false;
                    bWaitingForErrDecision = false;
                    signal.Set();
                    SetExecuteState();
                }
            }
            catch (Exception ex)
            {
                String msg = SMEStrings.StringTable.GetString("SMBCSNAPIN_ANERROROCCURED_115");

                SMEBCExceptionHandler.ProcessExceptionEx(this, ex, msg, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch
            {
                MessageBox.Show(SMEStrings.StringTable.GetString("SMBCSNAPIN_ANERROROCCURED_115"),
                                SMEBCConstants._title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Rebuilds the task list from scratch, so calling it after Load does not duplicate rows;
        /// with no activity list it leaves the list empty.
        /// </summary>
        public void Initialize()
        {
            listTasks.Items.Clear();
            if (this.lstAct == null)
            {
                return;
            }
            foreach (string strAct in this.lstAct)
            {
                AddTask(strAct);
            }
        }

        public delegate void HandleTaskErrorsDelegate(String strMsg);
        /// <summary>
        /// Shows the task error with Invoke, so the calling thread waits until the user dismisses
        /// the box, then switches to the error-decision state.
        /// </summary>
        public void HandleTaskErrors(String strMsg)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new HandleTaskErrorsDelegate(this.HandleTaskErrors), new object[] { strMsg });
                    return;
                }

                MessageBox.Show(strMsg, SMEBCConstants._title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                SetHandleErrorState();
            }
            catch (Exception ex)
            {
            }
        }

        public delegate void AddTaskDelegate(string strActivity);
        /// <summary>
        /// Uses Invoke, so the caller waits until the row exists; this keeps later UpdateTask calls
        /// for the same activity from arriving before it.
        /// </summary>
        public void AddTask(string strActivity)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new AddTaskDelegate(this.AddTask), new object[] { strActivity });
                    return;
                }

                // The first column stays blank and carries only the status image; the readable
                // task description goes in the second column.
                ListViewItem item = new ListViewItem("");
                this.listTasks.Items.Add(item);
                item.ImageIndex = 3;

                String strTaskName = SMBCHelper.GetTaskDescription(strActivity);

                item.SubItems.Add(strTaskName);
                // The raw activity name is kept as the Tag because UpdateTask matches on it, not
                // on the displayed description.
                item.Tag = strActivity;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Maps a status to a row image: running, warning, cancelling and finished-with-errors give
        /// 2; success and idle give 0; error and execution error give 1. Any other status keeps the
        /// starting index 3, the same one AddTask uses. For example, eCancelOn gives 2.
        /// </summary>
        public int StatusImageIndex(SMBCOperationStatus status)
        {
            int iIndex = 3;
            if (status == SMBCOperationStatus.eExecutionOn ||
                status == SMBCOperationStatus.eWarning ||
                status == SMBCOperationStatus.eExecutionDoneWithErr ||
                status == SMBCOperationStatus.eExecutionDoneWithErr ||
                status == SMBCOperationStatus.eCancelled ||
                status == SMBCOperationStatus.eCancelErr ||
                status == SMBCOperationStatus.eCancelOn
                )
            {
                iIndex = 2;
            }
            else if (status == SMBCOperationStatus.eSuccess || status == SMBCOperationStatus.eIdle)
            {
                iIndex = 0;
            }
            else if (status == SMBCOperationStatus.eError ||
                    status == SMBCOperationStatus.eExecutionError)
            {
                iIndex = 1;
            }
            else
            {
                iIndex = 3;
            }
            return iIndex;
        }

        public delegate void UpdateTaskDelegate(string strActivity, SMBCOperationStatus status);
        /// <summary>
        /// Uses BeginInvoke, so the caller does not wait. The match is case-insensitive, every row
        /// with a matching Tag is updated, and no row is added for an unknown activity.
        /// </summary>
        public void UpdateTask(string strActivity, SMBCOperationStatus status)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.BeginInvoke(new UpdateTaskDelegate(this.UpdateTask), new object[] { strActivity, status });
                    return;
                }

                if (null == this.listTasks.Items)
                {
                    return;
                }

                foreach (ListViewItem item in this.listTasks.Items)
                {
                    string strTag = item.Tag as string;
                    if (!String.IsNullOrEmpty(strTag) && strTag.ToLower() == strActivity.ToLower())
                    {
                        item.ImageIndex = StatusImageIndex(status);
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        public delegate void ReportDelegate(string strInfo);
        /// <summary>
        /// Posted with BeginInvoke, so lines appear in the order they were posted without blocking
        /// the caller. A null message becomes an empty line, and each message ends with a newline
        /// before the box scrolls to it.
        /// </summary>
        public void Report(string strInfo)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.BeginInvoke(new ReportDelegate(this.Report), new object[] { strInfo });
                    return;
                }
                if (strInfo == null)
                {
                    strInfo = String.Empty;
                }
                this.txtReport.AppendText(strInfo);
                this.txtReport.AppendText("\n");
                this.txtReport.ScrollToCaret();
                this.txtReport.Select();
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Set when the form object is created, so the clock shows time since construction, not
        /// since Execute was pressed.
        /// </summary>
        private System.DateTime m_timeStart = System.DateTime.Now;
        /// <summary>
        /// Formats the elapsed time as hh:mm:ss with two-digit padding. For example, 3725 seconds
        /// gives 1, 2 and 5, shown as 01:02:05. Days are not shown, so 25 hours reads as 01.
        /// </summary>
        private void m_Clock_Tick(object sender, EventArgs e)
        {
            try
            {
                System.DateTime current = DateTime.Now;
                System.TimeSpan IntervalTime = current - m_timeStart;
                String strHours = IntervalTime.Hours + "";
                if (strHours.Length == 1)
                    strHours = "0" + strHours;

                String strMinutes = IntervalTime.Minutes + "";
                if (strMinutes.Length == 1)
                    strMinutes = "0" + strMinutes;

                String strSeconds = IntervalTime.Seconds + "";
                if (strSeconds.Length == 1)
                    strSeconds = "0" + strSeconds;

                labelTimeFlows.Text = strHours + ":" + strMinutes + ":" + strSeconds;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Refuses to close while dlgState is anything other than executiondone or
        /// initialized_idle, and uses a separate message for a run still executing. The finally
        /// block still calls the base method on every path, so Closing subscribers see e.Cancel
        /// already set.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            try
            {
                String title = this.buttonCancel.Text;
                bool bCancel = ((dlgState != SMStatusDlgState.executiondone) && (dlgState != SMStatusDlgState.initialized_idle));
                if (bCancel)
                {
                    if (dlgState == SMStatusDlgState.executing)
                    {
                        e.Cancel = true;
                        MessageBox.Show(SMEStrings.StringTable.GetString("SMBCSNAPIN_PLEASECANCELTH_116"),
                                SMEBCConstants._title, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    else
                    {
                        e.Cancel = true;
                        MessageBox.Show(SMEStrings.StringTable.GetString("SMBCSNAPIN_OPERATIONISNOT_117"), SMEBCConstants._title);
                    }
                    return;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(SMEStrings.StringTable.GetString("SMBCSNAPIN_ANERROROCCURRE_138")
                                + SMEStrings.StringTable.GetString("SMBCSNAPIN_DETAILS_137")
                                + SMBCMsgHandler.FormatEx(ex),
                                SMEBCConstants._title,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                try
                {
                    base.OnClosing(e);
                }
                catch (Exception ex)
                {
                }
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Builds the layout with most sizes and texts taken from resources. The status image list
        /// holds the icons that StatusImageIndex selects by position.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMEBCStatusDlg));
            this.tableStatus = new System.Windows.Forms.TableLayoutPanel();
            this.tabBc = new System.Windows.Forms.TabControl();
            this.tabTasks = new System.Windows.Forms.TabPage();
            this.listTasks = new System.Windows.Forms.ListView();
            this.columnStatus = new System.Windows.Forms.ColumnHeader();
            this.columnTasks = new System.Windows.Forms.ColumnHeader();
            this.imageStatus = new System.Windows.Forms.ImageList(this.components);
            this.tabReport = new System.Windows.Forms.TabPage();
            this.txtReport = new System.Windows.Forms.RichTextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.buttonContinue = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.buttonPreview = new System.Windows.Forms.Button();
            this.buttonExecute = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonPrint = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.progressDR = new System.Windows.Forms.ProgressBar();
            this.panel4 = new System.Windows.Forms.Panel();
            this.labelTimeTitle = new System.Windows.Forms.Label();
            this.labelTimeFlows = new System.Windows.Forms.Label();
            this.labelTime = new System.Windows.Forms.Label();
            this.tableStatus.SuspendLayout();
            this.tabBc.SuspendLayout();
            this.tabTasks.SuspendLayout();
            this.tabReport.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableStatus
            // 
            resources.ApplyResources(this.tableStatus, "tableStatus");
            this.tableStatus.Controls.Add(this.tabBc, 0, 1);
            this.tableStatus.Controls.Add(this.panel1, 0, 2);
            this.tableStatus.Controls.Add(this.panel2, 0, 0);
            this.tableStatus.Name = "tableStatus";
            // 
            // tabBc
            // 
            this.tabBc.Controls.Add(this.tabTasks);
            this.tabBc.Controls.Add(this.tabReport);
            resources.ApplyResources(this.tabBc, "tabBc");
            this.tabBc.MinimumSize = new System.Drawing.Size(598, 351);
            this.tabBc.Name = "tabBc";
            this.tabBc.SelectedIndex = 0;
            this.tabBc.SizeMode = System.Windows.Forms.TabSizeMode.FillToRight;
            // 
            // tabTasks
            // 
            this.tabTasks.Controls.Add(this.listTasks);
            resources.ApplyResources(this.tabTasks, "tabTasks");
            this.tabTasks.Name = "tabTasks";
            this.tabTasks.UseVisualStyleBackColor = true;
            // 
            // listTasks
            // 
            this.listTasks.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnStatus,
            this.columnTasks});
            resources.ApplyResources(this.listTasks, "listTasks");
            this.listTasks.GridLines = true;
            this.listTasks.LargeImageList = this.imageStatus;
            this.listTasks.Name = "listTasks";
            this.listTasks.SmallImageList = this.imageStatus;
            this.listTasks.UseCompatibleStateImageBehavior = false;
            this.listTasks.View = System.Windows.Forms.View.Details;
            // 
            // columnStatus
            // 
            resources.ApplyResources(this.columnStatus, "columnStatus");
            // 
            // columnTasks
            // 
            resources.ApplyResources(this.columnTasks, "columnTasks");
            // 
            // imageStatus
            // 
            this.imageStatus.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageStatus.ImageStream")));
            this.imageStatus.TransparentColor = System.Drawing.Color.Transparent;
            this.imageStatus.Images.SetKeyName(0, "ok_icon.ico");
            this.imageStatus.Images.SetKeyName(1, "curr_ico.ico");
            this.imageStatus.Images.SetKeyName(2, "cancel_i.ico");
            // 
            // tabReport
            // 
            this.tabReport.Controls.Add(this.txtReport);
            resources.ApplyResources(this.tabReport, "tabReport");
            this.tabReport.Name = "tabReport";
            this.tabReport.UseVisualStyleBackColor = true;
            // 
            // txtReport
            // 
            this.txtReport.BackColor = System.Drawing.SystemColors.ControlLightLight;
            resources.ApplyResources(this.txtReport, "txtReport");
            this.txtReport.Name = "txtReport";
            this.txtReport.ReadOnly = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.buttonContinue);
            this.panel1.Controls.Add(this.buttonClose);
            this.panel1.Controls.Add(this.buttonPreview);
            this.panel1.Controls.Add(this.buttonExecute);
            this.panel1.Controls.Add(this.buttonCancel);
            this.panel1.Controls.Add(this.buttonPrint);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // buttonContinue
            // 
            resources.ApplyResources(this.buttonContinue, "buttonContinue");
            this.buttonContinue.Name = "buttonContinue";
            this.buttonContinue.UseVisualStyleBackColor = true;
            // 
            // buttonClose
            // 
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.UseVisualStyleBackColor = true;
            // 
            // buttonPreview
            // 
            resources.ApplyResources(this.buttonPreview, "buttonPreview");
            this.buttonPreview.Name = "buttonPreview";
            this.buttonPreview.UseVisualStyleBackColor = true;
            // 
            // buttonExecute
            // 
            resources.ApplyResources(this.buttonExecute, "buttonExecute");
            this.buttonExecute.Name = "buttonExecute";
            this.buttonExecute.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonPrint
            // 
            resources.ApplyResources(this.buttonPrint, "buttonPrint");
            this.buttonPrint.Name = "buttonPrint";
            this.buttonPrint.UseVisualStyleBackColor = true;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.tableLayoutPanel1);
            this.panel2.Controls.Add(this.labelTime);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.panel3, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel4, 2, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.progressDR);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // progressDR
            // 
            resources.ApplyResources(this.progressDR, "progressDR");
            this.progressDR.Name = "progressDR";
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.labelTimeTitle);
            this.panel4.Controls.Add(this.labelTimeFlows);
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            // 
            // labelTimeTitle
            // 
            resources.ApplyResources(this.labelTimeTitle, "labelTimeTitle");
            this.labelTimeTitle.Name = "labelTimeTitle";
            // 
            // labelTimeFlows
            // 
            resources.ApplyResources(this.labelTimeFlows, "labelTimeFlows");
            this.labelTimeFlows.Name = "labelTimeFlows";
            // 
            // labelTime
            // 
            resources.ApplyResources(this.labelTime, "labelTime");
            this.labelTime.Name = "labelTime";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableStatus);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "SMEBCStatusDlg";
            this.ShowIcon = false;
            this.tableStatus.ResumeLayout(false);
            this.tabBc.ResumeLayout(false);
            this.tabTasks.ResumeLayout(false);
            this.tabReport.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private IContainer components;
        public ImageList imageStatus;
        public TableLayoutPanel tableStatus;
        public TabControl tabBc;
        public TabPage tabTasks;
        public TabPage tabReport;
        public Panel panel1;
        public Button buttonExecute;
        public Button buttonCancel;
        public Button buttonPrint;
        public Panel panel2;
        public Label labelTime;
        public Label labelTimeTitle;
        /// <summary>
        /// Two columns: the status image and the task description. Each row's Tag holds the raw
        /// activity name.
        /// </summary>
        public ListView listTasks;
        /// <summary>
        /// Read-only report text appended by Report; its lines are what Print sends out.
        /// </summary>
        public RichTextBox txtReport;
        public ColumnHeader columnStatus;
        public ColumnHeader columnTasks;
        public Button buttonClose;
        public Button buttonContinue;
        public ProgressBar progressDR;
        public Button buttonPreview;
        public WebBrowser webBrowser = new WebBrowser();
        public Label labelTimeFlows;
        private TableLayoutPanel tableLayoutPanel1;
        private Panel panel3;
        private Panel panel4;
    }
}
