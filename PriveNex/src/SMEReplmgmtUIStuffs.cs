/*
 * Defines a combo-box item that wraps one SnapMirror relationship, and the replication management
 * form. InitializeReplMgmtConsole must run first to store the plan and label the tabs.
 * LoadReplMgmtConsole then splits the plan's mirrors by direction and has the data provider fill
 * one grid per direction, returning status lists. LoadReplicationMetrics turns those lists into
 * metrics and shows them in gridStatus. The Refresh, Break, Release and Resync buttons first ask
 * the provider whether another operation is pending, then pass the work to it. The provider
 * reports back through events, and the grid and status methods re-post themselves to the UI thread
 * with BeginInvoke when called from another thread.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SMBCUILib;
using System.Windows.Forms;
using SMBCInterfaces;

namespace PriveNex
{
    /// <summary>
    /// Wraps a mirror so a combo box can show its destination location and return the whole item as
    /// its value.
    /// </summary>
    public class SmComboUIItem
    {
        public SMSnapMirror mirrorInfo = new SMSnapMirror();

        public SmComboUIItem(SMSnapMirror mirror)
        {
            // This replaces the field initializer's object, so a null argument leaves mirrorInfo
            // null and makes DisplayMember throw.
            mirrorInfo = mirror;
        }

        public string DisplayMember
        {
            get { return mirrorInfo.strDestinationLocation; }
        }

        public SmComboUIItem ValueMember
        {
            get { return this; }
            // The setter copies only the mirror reference from the other item; this wrapper object
            // itself is not replaced.
            set { this.mirrorInfo = value.mirrorInfo; }
        }

        /// <summary>Mono's combo cell shows an item's text, not its DisplayMember.</summary>
        public override string ToString()
        {
            return DisplayMember;
        }
    }

    public partial class SMEReplicationMgmt : SMReplicationMgmt
    {
        /// <summary>
        /// Set by InitializeReplMgmtConsole; LoadReplMgmtConsole does nothing while it or its
        /// mirrors are null.
        /// </summary>
        public SMBCPlan plan;
        private SMEReplMgmtDataProvider replDataProvider;

        public string strBcSvr = String.Empty;
        /// <summary>
        /// Production-to-DR mirrors from GetMirrors(prod, DR); drMirrors holds the reverse pair.
        /// </summary>
        public List<SMSnapMirror> prodMirrors = new List<SMSnapMirror>();
        public List<SMSnapMirror> drMirrors = new List<SMSnapMirror>();
        /// <summary>
        /// Filled through the out parameter of LoadMirrorInfo and later read by
        /// LoadReplicationMetrics, so the grid load must come before the metrics.
        /// </summary>
        public List<SMSnapMirror> prodToDrStatus = new List<SMSnapMirror>();
        public List<SMSnapMirror> drToProdStatus = new List<SMSnapMirror>();
        /// <summary>
        /// Replaced through out parameters each time LoadReplicationMetrics runs; the initial
        /// objects apply only before the first load.
        /// </summary>
        public SMBCReplicationMetrics prodToDrMetrics = new SMBCReplicationMetrics();
        public SMBCReplicationMetrics drToProdMetrics = new SMBCReplicationMetrics();
        /// <summary>
        /// Records the tab that was active when an operation button passed the state check; a
        /// rejected click leaves it unchanged.
        /// </summary>
        public int nSelectedIndex;

        public SMEReplicationMgmt()
        {
            // Culture is set before InitializeComponent and before any GetString call below, so
            // every caption set here uses the chosen culture.
            SMEStrings.StringTable.InitializeCulture(null);
            InitializeComponent();

           //add some different font settings
           System.Drawing.Font boldFont = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
           System.Drawing.Font regFont = new System.Drawing.Font("Times New Roman", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));

           DataGridViewCellStyle boldStyle = new DataGridViewCellStyle();
           boldStyle.Font = boldFont;

           DataGridViewCellStyle regStyle = new DataGridViewCellStyle();
           regStyle.Font = regFont;

           // The Source column uses the larger bold font and the Status column the smaller regular
           // one.
           Source.DefaultCellStyle = boldStyle;
           Status.DefaultCellStyle = regStyle;

           this.Text  = SMEStrings.StringTable.GetString("SMBCSNAPIN_SNAPMANAGERREP_329");

            buttonRefresh.Click    += new EventHandler(buttonRefresh_Click);
            buttonBreak.Click      += new EventHandler(buttonBreak_Click);
            buttonClose.Click      += new EventHandler(buttonClose_Click);
            buttonRelease.Click    += new EventHandler(buttonRelease_Click);
            buttonSync.Click       += new EventHandler(buttonSync_Click);
            this.Load += new EventHandler(SMEReplicationMgmt_Load);
            
            //data provider
            replDataProvider = new SMEReplMgmtDataProvider(this);
            // Of the four provider events wired here, only the status update changes the form: it
            // drives the status label and the progress bar.
            replDataProvider.eventBreakResults += new SMEReplMgmtDataProvider.BreakResultsDelegate(replDataProvider_eventBreakResults);
            replDataProvider.eventReleaseResults += new SMEReplMgmtDataProvider.ReleaseResultsDelegate(replDataProvider_eventReleaseResults);
            replDataProvider.eventResyncResults += new SMEReplMgmtDataProvider.ResyncResultsDelegate(replDataProvider_eventResyncResults);
            replDataProvider.eventStatusUpdate += new SMEReplMgmtDataProvider.StatusUpdateDelegate(replDataProvider_eventStatusUpdate);
            tabCtrlDr.SelectedIndexChanged += new EventHandler(tabCtrlDr_SelectedIndexChanged);
            // Hidden until a status update passes bOpOn true; marquee style fits operations that
            // report no measurable progress.
            toolStripProgressBarRepl.Visible = false;
            toolStripProgressBarRepl.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            toolStripProgressBarRepl.MarqueeAnimationSpeed = 5000;
        }

        private void SMEReplicationMgmt_Load(object sender, EventArgs e)
        {
            try
            {
                // Marks the form as open in a static flag; OnClosed clears it, so the two methods
                // must stay paired.
                SMEBCUISnapin.bReplicationMgmtUp = true;
            }
            catch (Exception)
            {
            }
            catch { }
        }

        protected override void OnClosed(EventArgs e)
        {
            try
            {
                // The flag is cleared before base.OnClosed runs, so any Closed handlers already
                // see the form as down.
                SMEBCUISnapin.bReplicationMgmtUp = false;
                base.OnClosed(e);
            }
            catch (Exception)
            {
            }
            catch { }
        }

        private void tabCtrlDr_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        public delegate void replDataProvider_eventStatusUpdateDelegate(bool bOpOn, String strStatus);
        /// <summary>
        /// A disposed form is skipped first, because BeginInvoke on it would fail. Off the UI
        /// thread the call re-posts itself and returns. On the UI thread a null or empty text keeps
        /// the previous label, while the bar still follows bOpOn: for example (true, null) shows
        /// the bar and leaves the old message.
        /// </summary>
        public void replDataProvider_eventStatusUpdate(bool bOpOn, String strStatus)
        {
            try
            {
                if (this.IsDisposed)
                {
                    return;
                }

                if (this.InvokeRequired)
                {
                    replDataProvider_eventStatusUpdateDelegate delg = new replDataProvider_eventStatusUpdateDelegate(replDataProvider_eventStatusUpdate);
                    this.BeginInvoke(delg, new object[] { bOpOn, strStatus });
                    return;
                }

                if (!String.IsNullOrEmpty(strStatus))
                {
                    toolStripStatusLabelRepl.Text = strStatus;
                }
                toolStripProgressBarRepl.Visible = bOpOn;
            }
            catch (Exception)
            {
            }
        }

        public delegate void replDataProvider_eventResyncResultsDelegate(List<SMSnapMirror> mirrors);
        public void replDataProvider_eventResyncResults(List<SMSnapMirror> mirrors)
        {
        }

        public delegate void replDataProvider_eventReleaseResultsDelegate(List<SMSnapMirror> mirrors);
        public void replDataProvider_eventReleaseResults(List<SMSnapMirror> mirrors)
        {
        }

        public delegate void replDataProvider_eventBreakResultsDelegate(List<SMSnapMirror> mirrors);
        public void replDataProvider_eventBreakResults(List<SMSnapMirror> mirrors)
        {
        }

        private void buttonSync_Click(object sender, EventArgs e)
        {
            //check out whether any other operation is pending
            bool bPendOp = this.replDataProvider.IsStateOkforOperation();
            // When the provider reports a pending operation the click is ignored; the tab index is
            // not recorded and no operation starts.
            if(!bPendOp) return;
            nSelectedIndex = tabCtrlDr.SelectedIndex;
            this.replDataProvider.HandleResyncMirrors();
        }

        private void buttonRelease_Click(object sender, EventArgs e)
        {
            //check out whether any other operation is pending
            bool bPendOp = this.replDataProvider.IsStateOkforOperation();
            if(!bPendOp) return;
            nSelectedIndex = tabCtrlDr.SelectedIndex;
            this.replDataProvider.HandleReleaseMirrors();
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            // The provider decides whether closing is allowed now.
            bool bPendOp = this.replDataProvider.IsStateOkforClose();
            if (!bPendOp)
            {
                // Clears the result this click would set, so the form stays open while the
                // provider reports work in progress.
                this.DialogResult = DialogResult.None;
            }
        }

        private void buttonBreak_Click(object sender, EventArgs e)
        {
            //check out whether any other operation is pending
            bool bPendOp = this.replDataProvider.IsStateOkforOperation();
            if(!bPendOp) return;
            nSelectedIndex = tabCtrlDr.SelectedIndex;
            this.replDataProvider.HandleBreakMirrors();
        }

        public void  buttonRefresh_Click(object sender, EventArgs e)
        {
            //check out whether any other operation is pending
            bool bPendOp = this.replDataProvider.IsStateOkforOperation();
            if(!bPendOp) return;
            nSelectedIndex = tabCtrlDr.SelectedIndex;
            this.replDataProvider.HandleRefresh();
        }

        public delegate void ClearGridDelegate(DataGridView grid);
        /// <summary>
        /// The IsDisposed check and the thread hop both run before the null-grid check, so a null
        /// grid is ignored only on the UI thread.
        /// </summary>
        public void ClearGrid(DataGridView grid)
        {
            if (this.IsDisposed)
            {
                return;
            }

            if (this.InvokeRequired)
            {
                ClearGridDelegate delg = new ClearGridDelegate(ClearGrid);
                this.BeginInvoke(delg, new object[] { grid });
                return;
            }
            if (grid == null)
            {
                return;
            }
            grid.Rows.Clear();
        }

        public delegate void LoadGridDelegate(DataGridView grid, List<SMSnapMirror> lstMirrors);
        /// <summary>
        /// A null or empty list returns before Rows.Clear, so the grid keeps its previous rows. For
        /// example, a refresh that finds no mirrors leaves the old data on screen. Each row's Tag
        /// keeps its mirror so later code can recover the object from a selected row.
        /// </summary>
        public void LoadGrid(DataGridView grid, List<SMSnapMirror> lstMirrors)
        {
            int rowIdx, rowIdx1;
            string strErrMsg;

            try
            {
                if (this.IsDisposed)
                {
                    return;
                }

                if (this.InvokeRequired)
                {
                    LoadGridDelegate delg = new LoadGridDelegate(LoadGrid);
                    this.BeginInvoke(delg, new object[] { grid, lstMirrors });
                    return;
                }

                if (grid == null || lstMirrors == null || lstMirrors.Count <= 0)
                {
                    return;
                }

                grid.Rows.Clear();
                foreach (SMSnapMirror mirror in lstMirrors)
                {
                    try
                    {
                        // Relationships that were not found show a "does not exist" text in the
                        // status column, with the lag and state cells left blank.
                        if (true == mirror.bValidSnapMirror)
                        {
                            // Column order is source, destination, status, lag, state. The helper
                            // turns the enum and numeric values into display text.
                            rowIdx = grid.Rows.Add(mirror.strSourceLocation, mirror.strDestinationLocation, SMMirrorStatusHelper.GetStatus(mirror.eSnapMirrorStatus), SMMirrorStatusHelper.GetLag(mirror.nLag), SMMirrorStatusHelper.GetState(mirror.eSnapMirrorState));
                            grid.Rows[rowIdx].Tag = mirror;
                        }
                        else
                        {
                            rowIdx1 = grid.Rows.Add(mirror.strSourceLocation, mirror.strDestinationLocation, SMEStrings.StringTable.GetString("SMBCSNAPIN_DOESNOTEXIST_127"), String.Empty, String.Empty);
                            grid.Rows[rowIdx1].Tag = mirror;
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors outside the per-row loop, such as clearing the grid, are reported through
                // the shared exception handler.
                strErrMsg = SMEStrings.StringTable.GetString("SMBCSNAPIN_ANERROROCCURED_307");
                SMEBCExceptionHandler.ProcessExceptionEx(this, ex, strErrMsg, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Only stores the plan and server and sets captions; grids are filled later by
        /// LoadReplMgmtConsole. The tab captions use the same two storage names in opposite order.
        /// The plan and application names are appended to the labels' existing text, so a second
        /// call appends them again. A null bcPlan throws at the mirrors check.
        /// </summary>
        public void InitializeReplMgmtConsole(SMBCPlan bcPlan, string strBcServer)
        {
            plan = bcPlan;
            strBcSvr = strBcServer;
            if (plan.mirrors != null)
            {
                tabProdBc.Text = String.Format(SMEStrings.StringTable.GetString("SMBCSNAPIN_PRODUCTIONBUSI_128"), plan.mirrors.strProdStorage, plan.mirrors.strDRStorage);
                tabBcProd.Text = String.Format(SMEStrings.StringTable.GetString("SMBCSNAPIN_BUSINESSCONTIN_129"), plan.mirrors.strDRStorage, plan.mirrors.strProdStorage);
                labelBCPlan.Text += "  " + bcPlan.strPlan;
                labelExchange.Text += "  " + bcPlan.strAppName;
            }
        }

        public void LoadReplMgmtConsole()
        {
            try
            {
                //check for the plan mirrors object
                if (plan == null || plan.mirrors == null)
                {
                    return;
                }

                //clear the grid data first
                this.prodBcSmStatus.gridBcSites.Rows.Clear();
                // Both grids are cleared before reloading, so a failure partway through leaves
                // empty grids rather than stale rows.
                this.bcProdSmStatus.gridBcSites.Rows.Clear();

                //prod - bc mirrors
                prodMirrors = plan.mirrors.GetMirrors(plan.mirrors.strProdStorage, plan.mirrors.strDRStorage);
                //bc - production mirrors
                drMirrors = plan.mirrors.GetMirrors(plan.mirrors.strDRStorage, plan.mirrors.strProdStorage);
                
                //load the UI grids
                replDataProvider.LoadMirrorInfo(prodMirrors, prodBcSmStatus.gridBcSites, out prodToDrStatus);
                // Each call fills its grid and returns that direction's status list through out;
                // both lists must exist before LoadReplicationMetrics reads them.
                replDataProvider.LoadMirrorInfo(drMirrors, bcProdSmStatus.gridBcSites, out drToProdStatus);

                LoadReplicationMetrics();
            }
            catch (Exception ex)
            {
                string strErrMsg = String.Format(SMEStrings.StringTable.GetString("SMBCSNAPIN_ANERROROCCURED_130"),
                                                 plan.mirrors.strDRStorage,
                                                 plan.mirrors.strProdStorage,
                                                 plan.strPlan);
                SMEBCExceptionHandler.ProcessExceptionEx(this, ex, strErrMsg, MessageBoxButtons.OK, MessageBoxIcon.Error);                         
            }
        }

        /// <summary>
        /// Builds metrics for each direction from the status lists, merges them with the plan into
        /// one info object, and shows it through LoadReplicationMetricsInfo. Failures show an
        /// information box instead of propagating, and the exception details are added only when an
        /// Exception object is available.
        /// </summary>
        public void  LoadReplicationMetrics()
        {
            try
            {
                //current metrics
                SMBCReplicationMetricsMgr.GetReplicationMetrics(prodToDrStatus, out prodToDrMetrics);
                SMBCReplicationMetricsMgr.GetReplicationMetrics(drToProdStatus, out drToProdMetrics);
                
                //get the stats data
                SMBCReplictaionMetricsInfo data = SMBCReplicationMetricsMgr.GetReplicationMetricsData(plan, prodToDrMetrics, drToProdMetrics);

                //now que the data
                LoadReplicationMetricsInfo(data);
            }
            catch(Exception osmEx)
            {
                MessageBox.Show(SMEStrings.StringTable.GetString("SMBCSNAPIN_ANERROROCCURED_131") + 
                                SMEStrings.StringTable.GetString("SMBCSNAPIN_PLEASENOTETHAT_132") + 
                                SMEStrings.StringTable.GetString("SMBCSNAPIN_NDETAILS_133") + 
                                SMBCMsgHandler.FormatEx(osmEx), 
                                SMEBCConstants._title, 
                                MessageBoxButtons.OK, 
                                MessageBoxIcon.Information);
            }
            catch
            {
                MessageBox.Show(SMEStrings.StringTable.GetString("SMBCSNAPIN_ANERROROCCURED_131") + SMEStrings.StringTable.GetString("SMBCSNAPIN_PLEASENOTETHAT_132"), 
                    SMEBCConstants._title, 
                    MessageBoxButtons.OK, 
                    MessageBoxIcon.Information);
            }
        }

        public delegate void LoadReplicationMetricsInfoDelegate(SMBCReplictaionMetricsInfo info);
        /// <summary>
        /// The IsDisposed check, the thread hop and the null check follow the same pattern as
        /// LoadGrid. The grid is rebuilt from scratch with one name-value row per metric.
        /// </summary>
        public void LoadReplicationMetricsInfo(SMBCReplictaionMetricsInfo info)
        {
            //local var
            TimeSpan   span;
            String     sTime;
            try
            {
                if (this.IsDisposed)
                {
                    return;
                }

                if (this.InvokeRequired)
                {
                    LoadReplicationMetricsInfoDelegate delg = new LoadReplicationMetricsInfoDelegate(LoadReplicationMetricsInfo);
                    this.BeginInvoke(delg, new object[] { info });
                    return;
                }

                if (info == null)
                {
                    return;
                }
                //clear out the grid
                this.gridStatus.Rows.Clear();
                
                this.gridStatus.Rows.Add(SMEStrings.StringTable.GetString("SMBCSNAPIN_SOURCE_419"), info.strSource);
                this.gridStatus.Rows.Add(SMEStrings.StringTable.GetString("SMBCSNAPIN_DESTINATION_421"), info.strDestination);
                this.gridStatus.Rows.Add(SMEStrings.StringTable.GetString("SMBCSNAPIN_STATUS_275"), info.strStatus);
                this.gridStatus.Rows.Add(SMEStrings.StringTable.GetString("SMBCSNAPIN_NOOFMIRRORS_416"), info.nTotalMirrrors);
                this.gridStatus.Rows.Add(SMEStrings.StringTable.GetString("SMBCSNAPIN_NOOFMIRRORSTHA_417"), info.nWorkingMirrrors);
                
                //set time span object equal to the seconds value that was previous created
                //this allows us to show hh:mm:ss for the avg lag.
                sTime = SMEStrings.StringTable.GetString("SMBCSNAPIN_COULDNOTDETERM_150");
                // A negative value marks a lag that could not be determined and keeps the fallback
                // text. Otherwise the seconds become a TimeSpan: 3725 shows as 01:02:05, and 90061
                // shows as 1.01:01:01.
                if (info.tAverageLag >= 0)
                {
                    span = new TimeSpan(0, 0, info.tAverageLag);
                    sTime = span.ToString();
                }
                this.gridStatus.Rows.Add(SMEStrings.StringTable.GetString("SMBCSNAPIN_AVERAGEREPLICA_316"), sTime);

                sTime = SMEStrings.StringTable.GetString("SMBCSNAPIN_COULDNOTDETERM_151");
                // Same negative-means-unknown rule as for the average lag, with its own fallback
                // string.
                if (info.tLagVariance >= 0)
                {
                    span = new TimeSpan(0, 0, info.tLagVariance);
                    sTime = span.ToString();
                }
                this.gridStatus.Rows.Add(SMEStrings.StringTable.GetString("SMBCSNAPIN_REPLICATIONLAG_418"), sTime);
            }
            catch(Exception osmEx)
            {
                MessageBox.Show(SMEStrings.StringTable.GetString("SMBCSNAPIN_ANERROROCCURED_131") + 
                                SMEStrings.StringTable.GetString("SMBCSNAPIN_PLEASENOTETHAT_132") + 
                                SMEStrings.StringTable.GetString("SMBCSNAPIN_NDETAILS_133") + 
                                SMBCMsgHandler.FormatEx(osmEx), 
                                SMEBCConstants._title, 
                                MessageBoxButtons.OK, 
                                MessageBoxIcon.Information);
            }
            catch
            {
                MessageBox.Show(SMEStrings.StringTable.GetString("SMBCSNAPIN_ANERROROCCURED_131") + SMEStrings.StringTable.GetString("SMBCSNAPIN_PLEASENOTETHAT_132"), 
                    SMEBCConstants._title, 
                    MessageBoxButtons.OK, 
                    MessageBoxIcon.Information);
            }
        }
    }
}
