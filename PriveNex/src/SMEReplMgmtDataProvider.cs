/*
 * Runs the break, resync, release and refresh actions of a replication management console, and
 * reports their progress and results through events. Each Handle method filters the current mirror
 * statuses and lets the user pick mirrors in a dialog. It turns the picks into mirror ids, stores
 * them in a public list and starts a worker thread, which calls the agent and reloads the grid.
 * The console's selected index decides which mirror lists, status list and grid every step uses.
 * The `current` field lets callers refuse a new operation or a close while one is set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using SMBCInterfaces;

namespace PriveNex
{
    public class SMEReplMgmtDataProvider
    {
        /// <summary>
        /// Raised by UpdateStatus: true with a progress message when work starts, false with the
        /// done text when it ends, so a subscriber can show or hide a busy indicator.
        /// </summary>
        public delegate void StatusUpdateDelegate(bool bOperationOn, string strStatus);
        public event StatusUpdateDelegate eventStatusUpdate;

        /// <summary>
        /// These result delegates are raised only through the Update*Status methods, which drop a
        /// null list before raising.
        /// </summary>
        public delegate void BreakResultsDelegate(List<SMSnapMirror> mirrors);
        public delegate void ResyncResultsDelegate(List<SMSnapMirror> mirrors);
        public delegate void ReleaseResultsDelegate(List<SMSnapMirror> mirrors);
        public event BreakResultsDelegate eventBreakResults;
        public event ResyncResultsDelegate eventResyncResults;
        public event ReleaseResultsDelegate eventReleaseResults;

        /// <summary>
        /// operations specific parameters
        /// </summary>
        public List<SMMirrorId> MirrorsToBreak = new List<SMMirrorId>();
        /// <summary>
        /// Replaced by the out parameter of the agent call in ProcessBreakMirrors; MirrorsToBreak
        /// is written by HandleBreakMirrors on the calling thread before the worker starts and
        /// reads it.
        /// </summary>
        public List<SMSnapMirror> statusBreak = new List<SMSnapMirror>();

        /// <summary>
        /// Holds reverse-direction ids from ConvertToMirrorIdsEx; ProcessResyncMirrors hands it to
        /// the agent and overwrites statusResync with the result.
        /// </summary>
        public List<SMMirrorId> MirrorsToResync = new List<SMMirrorId>();
        public List<SMSnapMirror> statusResync = new List<SMSnapMirror>();

        /// <summary>
        /// Also filled from reverse-direction ids; read by ProcessReleaseMirrors, which overwrites
        /// statusRelease with the agent result.
        /// </summary>
        public List<SMMirrorId> MirrorsToRelease = new List<SMMirrorId>();
        public List<SMSnapMirror> statusRelease = new List<SMSnapMirror>();


        /// <summary>
        /// DR plan mirrors that come from dr plan object on server
        /// </summary>
        public List<SMSnapMirror> DrPlanMirrors
        {
            get
            {
                // Index 0 selects the production-side configured mirrors; any other value, such as
                // 1, selects the standby-side list.
                if (replConsole.nSelectedIndex == 0)
                {
                    return replConsole.prodMirrors;
                }
                else
                {
                    return replConsole.drMirrors;
                }
            }
        }

        /// <summary>
        /// Status snapmirrors loaded on grid and operations
        /// </summary>
        public List<SMSnapMirror> MirrorStatus
        {
            get
            {
                if (replConsole.nSelectedIndex == 0)
                {
                    return replConsole.prodToDrStatus;
                }
                else
                {
                    return replConsole.drToProdStatus;
                }
            }
            // LoadMirrorInfo writes fresh agent results through this setter, so the status list
            // replaced is the one matching the selected index at the time of the write.
            set
            {
                if (replConsole.nSelectedIndex == 0)
                {
                    replConsole.prodToDrStatus = value;
                }
                else
                {
                    replConsole.drToProdStatus = value;
                }
            }
        }

        /// <summary>
        /// checks for corresponding no selected grid. 
        /// use this grid to select data from active grid
        /// </summary>
        public DataGridView ActiveGrid
        {
            get
            {
                // Same index rule as the other properties: 0 gives the production-to-standby
                // status grid, anything else the reverse grid.
                if (replConsole.nSelectedIndex == 0)
                {
                    return replConsole.prodBcSmStatus.gridBcSites;
                }
                else
                {
                    return replConsole.bcProdSmStatus.gridBcSites;
                }
            }
        }

        /// <summary>
        /// With no subscriber nothing happens; exceptions thrown by a handler are swallowed so
        /// status reporting cannot abort the operation that raised it.
        /// </summary>
        public void UpdateStatus(bool bOpOn, string strStaus)
        {
            try
            {
                if (eventStatusUpdate != null)
                {
                    eventStatusUpdate(bOpOn, strStaus);
                }
            }
            catch (Exception) { }
        }
        public void UpdateBreakStatus(List<SMSnapMirror> status)
        {
            try
            {
                // A null list returns before any event is raised, so subscribers never receive
                // null; an empty list is still passed on.
                if (status == null) return;
                if (eventBreakResults != null)
                {
                    eventBreakResults(status);
                }
            }
            catch (Exception) { }
        }
        public void UpdateResyncStatus(List<SMSnapMirror> status)
        {
            try
            {
                if (status == null) return;
                if (eventResyncResults != null)
                {
                    eventResyncResults(status);
                }
            }
            catch (Exception) { }
        }
        public void UpdateReleaseStatus(List<SMSnapMirror> status)
        {
            try
            {
                if (status == null) return;
                if (eventReleaseResults != null)
                {
                    eventReleaseResults(status);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Every property, agent lookup and grid call goes through this console reference, so a
        /// null control makes them throw.
        /// </summary>
        public SMEReplMgmtDataProvider(SMEReplicationMgmt ctrl)
        {
            this.replConsole = ctrl;
        }

        public SMEReplicationMgmt replConsole;
        /// <summary>
        /// Compared against SMRepOperation.none by the two state checks.
        /// </summary>
        public SMRepOperation current;


        /// <summary>
        /// Returns true only when no operation is set; otherwise it shows a message owned by the
        /// console, naming the operation, and returns false so the caller stops.
        /// </summary>
        public bool IsStateOkforOperation()
        {
            if (current == SMRepOperation.none) return true;

            MessageBox.Show(
                this.replConsole,
                string.Format(
                    SMEStrings.StringTable.GetString("SMBCSNAPIN_0OPERATIONISAL_152"),
                    current.ToString()),
                SMEBCConstants._title, MessageBoxButtons.OK,
                MessageBoxIcon.Asterisk);

            return false;
        }

        /// <summary>
        /// Same rule as IsStateOkforOperation with a different message, so a close while an
        /// operation is set shows the message and returns false.
        /// </summary>
        public bool IsStateOkforClose()
        {
            if (current == SMRepOperation.none) return true;

            MessageBox.Show(
                this.replConsole,
               string.Format(
                    SMEStrings.StringTable.GetString("SMBCSNAPIN_0OPERATIONISCU_153"),
                    current.ToString()),
                SMEBCConstants._title, MessageBoxButtons.OK,
                MessageBoxIcon.Asterisk);

            return false;
        }


        public void HandleRefresh()
        {
            try
            {
                // The refresh runs on its own thread; this catch covers only creating or starting
                // it, while errors during the refresh are reported inside RefreshThread.
                ThreadStart starter = RefreshThread;
                Thread thread = new Thread(starter);
                thread.Start();
            }
            catch (Exception e)
            {
                string error = SMEStrings.StringTable.GetString("SMBCSNAPIN_ANERROROCCURED_311");
                SMEBCExceptionHandler.ProcessExceptionEx(
                    this.replConsole,
                    e,
                    error,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// Create a call stack background thread that break the mirrors
        /// providing progress status and busy indicator
        /// </summary>
        public void HandleBreakMirrors()
        {
            // Returns without any message when the selected side has no configured mirrors.
            if (DrPlanMirrors == null || DrPlanMirrors.Count <= 0)
            {
                return;
            }
            try
            {
                // The status is reloaded from the agent first, so the filter below sees current
                // states rather than those from the last grid load.
                LoadMirrorInfo(this.DrPlanMirrors, this.ActiveGrid);
                List<SMSnapMirror> filteredMirrors = GetMirrorsforBreak();
                
                if (filteredMirrors == null || filteredMirrors.Count <= 0)
                {
                    MessageBox.Show(SMEStrings.StringTable.GetString("SMBCSNAPIN_NOMIRRORSQUALI_154"),
                                    SMEBCConstants._title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // The dialog is given only the mirrors that passed the filter; SelectedMirrors
                // holds the user's choice after OK.
                SMEReplOperationsDlg opsdlg = new SMEReplOperationsDlg(filteredMirrors);
                opsdlg.LoadOperationsDlg();
                DialogResult result = opsdlg.ShowDialog();
                if (result == DialogResult.OK)
                {
                    List<SMSnapMirror> mirrors = opsdlg.SelectedMirrors;
                    if (mirrors == null || mirrors.Count <= 0)
                    {
                        MessageBox.Show(
                            SMEStrings.StringTable.GetString("SMBCSNAPIN_NOMIRRORSWERES_155"),
                            SMEBCConstants._title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    // Break uses forward ids from GetMirrorId, and entries whose id is null are
                    // dropped, so a selection where every id is null ends at the warning below.
                    MirrorsToBreak = ConvertToMirrorIds(mirrors);
                    if (MirrorsToBreak == null || MirrorsToBreak.Count <= 0)
                    {
                        MessageBox.Show(
                           SMEStrings.StringTable.GetString("SMBCSNAPIN_NOMIRRORSWERES_155"),
                           SMEBCConstants._title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    // The worker reads MirrorsToBreak, which is why the list is assigned before
                    // Start.
                    ThreadStart starter = ProcessBreakMirrors;
                    Thread thread = new Thread(starter);
                    thread.Start();
                }
            }
            catch (Exception e)
            {
                string error = SMEStrings.StringTable.GetString("SMBCSNAPIN_ANERROROCCURED_310");
                SMEBCExceptionHandler.ProcessExceptionEx(
                    e,
                    error,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// Create a call stack background thread that resync the mirrors
        /// providing progress status and busy indicator
        /// </summary>
        public void HandleResyncMirrors()
        {
            // Resync needs both sides loaded because the standby-to-production filter looks up
            // each mirror in the production-to-standby statuses.
            if (null == replConsole.prodMirrors || replConsole.prodMirrors.Count <= 0 ||
                null == replConsole.drMirrors ||   replConsole.drMirrors.Count <= 0)
            {
                return;
            }

            try
            {
                // The console is reloaded before filtering, and the resync filter reads
                // prodToDrStatus and drToProdStatus directly instead of going through
                // MirrorStatus.
                replConsole.LoadReplMgmtConsole();
                List<SMSnapMirror> filteredMirrors = GetMirrorsforResync();
                if (filteredMirrors == null || filteredMirrors.Count <= 0)
                {
                    MessageBox.Show(SMEStrings.StringTable.GetString("SMBCSNAPIN_NOMIRRORSQUALI_156"),
                                    SMEBCConstants._title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // The confirmation text is built in a fixed order: two general lines, two extra
                // lines when the second or a later tab is selected, then the closing prompt.
                string strmsg = string.Empty;
                strmsg = strmsg + SMEStrings.StringTable.GetString("SMBCSNAPIN_PLEASEMAKESURE_364");
                strmsg = strmsg + SMEStrings.StringTable.GetString("SMBCSNAPIN_YOUCANCLEANUPB_365");

                if (replConsole.tabCtrlDr.SelectedIndex != 0)
                {
                    strmsg = strmsg + SMEStrings.StringTable.GetString("SMBCSNAPIN_PLEASENOTETHAT_366");
                    strmsg = strmsg + SMEStrings.StringTable.GetString("SMBCSNAPIN_IFNEWSNAPMIRRO_367");
                }
                strmsg = strmsg + SMEStrings.StringTable.GetString("SMBCSNAPIN_PLEASECHOOSEYE_368");

                // Only No aborts; Yes goes on to the selection dialog.
                DialogResult rs = MessageBox.Show(strmsg,
                       SMEBCConstants._title,
                       MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (rs == DialogResult.No)
                {
                    return;
                }

                SMEReplOperationsDlg opsdlg = new SMEReplOperationsDlg(filteredMirrors);
                opsdlg.LoadOperationsDlg();
                DialogResult result = opsdlg.ShowDialog();
                if (result == DialogResult.OK)
                {
                    List<SMSnapMirror> mirrors = opsdlg.SelectedMirrors;
                    if (mirrors == null || mirrors.Count <= 0)
                    {
                        MessageBox.Show(
                           SMEStrings.StringTable.GetString("SMBCSNAPIN_NOMIRRORSWERES_157"),
                           SMEBCConstants._title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    // Resync sends reverse-direction ids, so the agent works on the opposite
                    // direction of each selected status row.
                    MirrorsToResync = ConvertToMirrorIdsEx(mirrors);
                    if (MirrorsToResync == null || MirrorsToResync.Count <= 0)
                    {
                        MessageBox.Show(
                          SMEStrings.StringTable.GetString("SMBCSNAPIN_NOMIRRORSWERES_157"),
                          SMEBCConstants._title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }

                    // The worker reads MirrorsToResync, so the list is assigned before Start.
                    ThreadStart starter = ProcessResyncMirrors;
                    Thread thread = new Thread(starter);
                    thread.Start();
                }
            }
            catch (Exception e)
            {
                string error = SMEStrings.StringTable.GetString("SMBCSNAPIN_ANERROROCCURED_315");
                SMEBCExceptionHandler.ProcessExceptionEx(
                    e,
                    error,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// Create a call stack background thread that release the mirrors 
        /// providing progress status and busy indicator
        /// </summary>
        public void HandleReleaseMirrors()
        {
            if (DrPlanMirrors == null || DrPlanMirrors.Count <= 0)
            {
                return;
            }
            try
            {
                // Release follows the same sequence as break: reload the status, filter it, let
                // the user pick, then convert.
                LoadMirrorInfo(this.DrPlanMirrors, this.ActiveGrid);
                List<SMSnapMirror> filteredMirrors = GetMirrorsforRelease();
                if (filteredMirrors == null || filteredMirrors.Count <= 0)
                {
                    MessageBox.Show(SMEStrings.StringTable.GetString("SMBCSNAPIN_NOMIRRORSQUALI_158"),
                                    SMEBCConstants._title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                SMEReplOperationsDlg opsdlg = new SMEReplOperationsDlg(filteredMirrors);
                opsdlg.LoadOperationsDlg();
                DialogResult result = opsdlg.ShowDialog();
                if (result == DialogResult.OK)
                {
                    List<SMSnapMirror> mirrors = opsdlg.SelectedMirrors;
                    if (mirrors == null || mirrors.Count <= 0)
                    {
                        MessageBox.Show(
                           SMEStrings.StringTable.GetString("SMBCSNAPIN_NOMIRRORSWERES_159"),
                           SMEBCConstants._title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    // Reverse-direction ids again; null ids are dropped before the empty check.
                    MirrorsToRelease = ConvertToMirrorIdsEx(mirrors);
                    if (MirrorsToRelease == null || MirrorsToRelease.Count <= 0)
                    {
                        MessageBox.Show(
                           SMEStrings.StringTable.GetString("SMBCSNAPIN_NOMIRRORSWERES_159"),
                           SMEBCConstants._title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    ThreadStart starter = ProcessReleaseMirrors;
                    Thread thread = new Thread(starter);
                    thread.Start();
                }
            }
            catch (Exception e)
            {
                string error = SMEStrings.StringTable.GetString("SMBCSNAPIN_ANERROROCCURED_312");
                SMEBCExceptionHandler.ProcessExceptionEx(
                    e,
                    error,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Refresh on active tab
        /// </summary>
        public void RefreshThread()
        {
            try
            {
                // Runs off the calling thread and returns quietly when the selected side has no
                // configured mirrors.
                if (DrPlanMirrors == null || DrPlanMirrors.Count <= 0)
                {
                    return;
                }
                LoadMirrorInfo(this.DrPlanMirrors, this.ActiveGrid);
                // Metrics are reloaded only after the grid and status list have been refreshed.
                replConsole.LoadReplicationMetrics();
            }
            catch (Exception e)
            {
                string error = SMEStrings.StringTable.GetString("SMBCSNAPIN_ANERROROCCURED_311");
                SMEBCExceptionHandler.ProcessExceptionEx(
                    e,
                    error,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

    
        public void ProcessBreakMirrors()
        {
            try
            {
                // The finally block raises the done status on every exit, including the early
                // return when no agent is found.
                UpdateStatus(true, SMEStrings.StringTable.GetString("SMBCSNAPIN_BREAKINGSNAPMI_317"));
                SMBCAgent agent = SMEBCAgentFactory.GetAgent(replConsole.strBcSvr);
                if (agent == null)
                {
                    return;
                }
                // The out parameter replaces statusBreak with the agent's per-mirror results,
                // which then drive both the message text and its icon.
                agent.iBCRepl.BreakMirrors(MirrorsToBreak, out statusBreak);
                // LoadMirrorInfo raises its own busy and done pair, so subscribers see a done
                // status before this method shows the result box.
                LoadMirrorInfo(this.DrPlanMirrors, this.ActiveGrid);
                // The icon is Information when SMOpsHelper.IsOk accepts the results and Warning
                // otherwise.
                MessageBox.Show(
                    SMOpsHelper.GetSnapMirrorOperationStatus(SMMirOp.breakmirror, statusBreak),
                    SMEBCConstants._title,
                    MessageBoxButtons.OK,
                    SMOpsHelper.IsOk(statusBreak) ? MessageBoxIcon.Information : MessageBoxIcon.Warning);
                replConsole.LoadReplicationMetrics();
            }
            catch (Exception e)
            {
                string error = SMEStrings.StringTable.GetString("SMBCSNAPIN_ANERROROCCURED_310");
                SMEBCExceptionHandler.ProcessExceptionEx(
                    e,
                    error,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
            finally
            {
                UpdateStatus(false, SMEStrings.StringTable.GetString("SMBCSNAPIN_DONE_161"));
            }
        }
        /// <summary>
        /// Thread to do resync
        /// </summary>
        public void ProcessResyncMirrors()
        {
            try
            {
                UpdateStatus(true, SMEStrings.StringTable.GetString("SMBCSNAPIN_RESYNCHRONIZIN_333"));
                SMBCAgent agent = SMEBCAgentFactory.GetAgent(replConsole.strBcSvr);
                if (agent == null)
                {
                    return;
                }
                // Same flow as break: the agent result replaces statusResync, then the grid is
                // reloaded and a summary is shown.
                agent.iBCRepl.ResynchMirrors(MirrorsToResync, out statusResync);
                LoadMirrorInfo(this.DrPlanMirrors, this.ActiveGrid);
                MessageBox.Show(
                     SMOpsHelper.GetSnapMirrorOperationStatus(SMMirOp.resyncmirror, statusResync),
                    SMEBCConstants._title,
                    MessageBoxButtons.OK,
                    SMOpsHelper.IsOk(statusResync) ? MessageBoxIcon.Information : MessageBoxIcon.Warning);
                replConsole.LoadReplicationMetrics();
            }
            catch (Exception e)
            {
                string error = SMEStrings.StringTable.GetString("SMBCSNAPIN_ANERROROCCURED_315");
                SMEBCExceptionHandler.ProcessExceptionEx(
                    e,
                    error,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
            finally
            {
                UpdateStatus(false, SMEStrings.StringTable.GetString("SMBCSNAPIN_DONE_161"));
            }
        }
        /// <summary>
        /// Thread to do release of mirrors
        /// </summary>
        public void ProcessReleaseMirrors()
        {
            try
            {
                UpdateStatus(true, SMEStrings.StringTable.GetString("SMBCSNAPIN_RELEASINGSNAPM_334"));
                SMBCAgent agent = SMEBCAgentFactory.GetAgent(replConsole.strBcSvr);
                if (agent == null)
                {
                    return;
                }
                // Same flow again for release; statusRelease is replaced by the agent's result
                // list.
                agent.iBCRepl.ReleaseMirrors(MirrorsToRelease, out statusRelease);
                LoadMirrorInfo(this.DrPlanMirrors, this.ActiveGrid);
                MessageBox.Show(
                    SMOpsHelper.GetSnapMirrorOperationStatus(SMMirOp.releasemirror, statusRelease),
                    SMEBCConstants._title,
                    MessageBoxButtons.OK,
                    SMOpsHelper.IsOk(statusRelease) ? MessageBoxIcon.Information : MessageBoxIcon.Warning);
                replConsole.LoadReplicationMetrics();
            }
            catch (Exception e)
            {
                string error = SMEStrings.StringTable.GetString("SMBCSNAPIN_ANERROROCCURED_312");
                SMEBCExceptionHandler.ProcessExceptionEx(
                    e,
                    error,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
            finally
            {
                UpdateStatus(false, SMEStrings.StringTable.GetString("SMBCSNAPIN_DONE_161"));
            }
        }

        /// <summary>
        /// Filter mirror for break as some mirrors may needs a resync for data to be moved
        /// </summary>
        public List<SMSnapMirror> GetMirrorsforBreak()
        {
            // Example: statuses of a valid mirror in any non-broken state, a valid broken-off
            // mirror and an invalid mirror yield only the first; a null or empty status list
            // yields an empty list, never null.
            List<SMSnapMirror> filtered = new List<SMSnapMirror>();
            List<SMSnapMirror> status = MirrorStatus;
            if (status == null || status.Count <= 0) return filtered;
            foreach (SMSnapMirror snap in status)
            {
                if (snap == null || !snap.bValidSnapMirror) continue;
                if (snap.eSnapMirrorState == SMMirrorState.SNAPMIRROR_STATEBBROKENOFF) continue;

                filtered.Add(snap);
            }
            return filtered;
        }

        /// <summary>
        /// Filter for resync mirrors
        /// </summary>
        public List<SMSnapMirror> GetMirrorsforResync()
        {
            List<SMSnapMirror> filteredMirrors = new List<SMSnapMirror>();
            List<SMSnapMirror> sourceDest; 

            // The direction here is taken from tabCtrlDr.SelectedIndex, while MirrorStatus and
            // DrPlanMirrors use nSelectedIndex.
            if (replConsole.tabCtrlDr.SelectedIndex == 0) //prod to dr
            {
                sourceDest = replConsole.prodToDrStatus;
                if (sourceDest == null || sourceDest.Count <= 0) { return filteredMirrors; }
                // Production to standby: a valid mirror qualifies only when it is broken off,
                // uninitialized or quiesced.
                foreach (SMSnapMirror snap in sourceDest)
                {
                    if (snap == null) continue;
                    if (!snap.bValidSnapMirror) continue;

                    if (snap.eSnapMirrorState == SMMirrorState.SNAPMIRROR_STATEBBROKENOFF ||
                        snap.eSnapMirrorState == SMMirrorState.SNAPMIRROR_STATEUNINITIALIZED ||
                        snap.eSnapMirrorState == SMMirrorState.SNAPMIRROR_STATEQUIESCED)
                    {
                        filteredMirrors.Add(snap);
                    }
                }
            }
            else //dr to prod
            {
                sourceDest = replConsole.drToProdStatus;
                if (sourceDest == null || sourceDest.Count <= 0) { return filteredMirrors; }
                foreach (SMSnapMirror snap in sourceDest)
                {
                    if (snap == null) continue;
                    // The reverse id is matched by source and destination against the forward
                    // statuses; rows with no reverse id are skipped. The row's own validity is not
                    // checked in this branch.
                    SMMirrorId id = snap.GetReverseMirrorId();
                    if (id == null) continue;

                    // The forward mirror decides eligibility here. A standby-to-production mirror
                    // is offered for resync only when its matching production-to-standby mirror is
                    // broken, initializing, quiescing or not valid. With no forward status (its
                    // load failed), the forward state is unknown and the mirror is not offered.
                    SMSnapMirror forwardstate = LookupCurrentStatus(replConsole.prodToDrStatus, id);
                    if (forwardstate == null) continue;
                    if (forwardstate.eSnapMirrorState == SMMirrorState.SNAPMIRROR_STATEBBROKENOFF ||
                        forwardstate.eSnapMirrorState == SMMirrorState.SNAPMIRROR_STATEUNINITIALIZED ||
                        forwardstate.eSnapMirrorState == SMMirrorState.SNAPMIRROR_STATEQUIESCED ||
                        !forwardstate.bValidSnapMirror)
                    {
                        filteredMirrors.Add(snap);
                    }
                }
            }
            return filteredMirrors;
        }

        /// <summary>
        /// Filter mirror for release, only broken or uninitialized mirrors qualify
        /// </summary>
        public List<SMSnapMirror> GetMirrorsforRelease()
        {
            // Example: a valid broken-off mirror and a valid uninitialized mirror both qualify; a
            // quiesced or invalid one does not.
            List<SMSnapMirror> filtered = new List<SMSnapMirror>();
            List<SMSnapMirror> status = MirrorStatus;
            if (status == null || status.Count <= 0) return filtered;
            foreach (SMSnapMirror snap in status)
            {
                if (snap == null || !snap.bValidSnapMirror) continue;
                if (snap.eSnapMirrorState == SMMirrorState.SNAPMIRROR_STATEBBROKENOFF ||
                    snap.eSnapMirrorState == SMMirrorState.SNAPMIRROR_STATEUNINITIALIZED)
                {
                    filtered.Add(snap);
                }
            }
            return filtered;
        }


        /// <summary>
        /// Find the current status of a mirror that can be matched with configured one
        /// </summary>
        public SMSnapMirror LookupCurrentStatus(List<SMSnapMirror> mirrors, SMMirrorId mirrorId)
        {
            // Null or empty input, or a null id, gives null, which callers treat as no match.
            if (mirrors == null || mirrors.Count <= 0 || mirrorId == null) return null;

            foreach (SMSnapMirror item in mirrors)
            {
                // Both locations are compared case-insensitively by lowercasing, and the first
                // match wins, so a duplicate later in the list is never returned.
                if (item.strSourceLocation.ToLower() == mirrorId.source.ToLower() &&
                    item.strDestinationLocation.ToLower() == mirrorId.destination.ToLower())
                {
                    return item;
                }
            }
            return null;

        }

        /// <summary>
        /// Convert to Break mirrors to mirror ids
        /// </summary>
        public List<SMMirrorId> ConvertToMirrorIds(List<SMSnapMirror> lstMirrors)
        {
            // Always returns a list, never null, so callers' empty checks catch the case where
            // every id was null.
            List<SMMirrorId> ids = new List<SMMirrorId>();

            if (lstMirrors == null || lstMirrors.Count <= 0) return ids;

            foreach (SMSnapMirror item in lstMirrors)
            {
                // Forward id of the status row; rows without one are left out of the result.
                SMMirrorId id = item.GetMirrorId();
                if (id != null)
                {
                    ids.Add(id);
                }
            }
            return ids;
        }
        /// <summary>
        /// Convert Resync or Release mirrors to Mirror Ids
        /// </summary>
        public List<SMMirrorId> ConvertToMirrorIdsEx(List<SMSnapMirror> lstMirrors)
        {
            // Like ConvertToMirrorIds it returns an empty list, not null, for null or empty input.
            List<SMMirrorId> ids = new List<SMMirrorId>();

            if (lstMirrors == null || lstMirrors.Count <= 0) return ids;

            foreach (SMSnapMirror item in lstMirrors)
            {
                SMMirrorId id = item.GetMirrorIdEx(); //uses reverse direction
                if (id != null)
                {
                    ids.Add(id);
                }
            }
            return ids;
        }

        /// <summary>
        /// This overload stores the fetched list into MirrorStatus for the selected tab, replacing
        /// the previous status list.
        /// </summary>
        public void LoadMirrorInfo(List<SMSnapMirror> mirrorInput, DataGridView grid)
        {
            List<SMSnapMirror> lstMirrors = null;
            LoadMirrorInfo(mirrorInput, grid, out lstMirrors);
            // Example: when the agent call fails, lstMirrors is null or empty, so MirrorStatus
            // becomes that. GetMirrorsforBreak then returns an empty list and the caller shows its
            // no-qualifying-mirrors message, even though the grid shows configured rows.
            MirrorStatus = lstMirrors;
        }

        /// <summary>
        /// Get of mirror operations status 
        /// load the grid
        /// </summary>
        /// <param name="mirrorInput"></param>
        /// <param name="grid"></param>
        /// <param name="lstMirrors"></param>
        public void LoadMirrorInfo(List<SMSnapMirror> mirrorInput, DataGridView grid, out List<SMSnapMirror> lstMirrors)
        {
            // Raises the busy status before any checks; only the path through the try block below
            // raises the done status.
            UpdateStatus(true, SMEStrings.StringTable.GetString("SMBCSNAPIN_STATUSLOADINGC_332"));

            lstMirrors = null;
            // A null grid, or no configured mirrors, returns with lstMirrors still null and the
            // grid untouched.
            if (mirrorInput == null || mirrorInput.Count <= 0 || grid == null) return;

            //convert to mirror ids
            List<SMMirrorId> ids = ConvertToMirrorIds(mirrorInput);
            // ConvertToMirrorIds never returns null, so this catches input whose rows all lack an
            // id.
            if (ids == null || ids.Count <= 0)
            {
                return;
            }

            // The agent is looked up by the console's server name; without one the method returns
            // before the grid is cleared.
            SMBCAgent agent = SMEBCAgentFactory.GetAgent(replConsole.strBcSvr);
            if (agent == null)
            {
                return;
            }

            //refresh the grids every time to reflect the latest status even if the operation completes
            //silently and user missed the snackbar message ...
            replConsole.ClearGrid(grid);

            try
            {
                // The agent fills lstMirrors with current statuses for the forward ids built
                // above.
                agent.iBCRepl.GetSnapMirrorInfo(ids, out lstMirrors);
                if (lstMirrors == null || lstMirrors.Count <= 0)
                {
                    // An empty result is thrown so that it takes the same reporting and fallback
                    // path as a failed call.
                    throw new Exception(SMEStrings.StringTable.GetString("SMBCSNAPIN_REPLICATIONMAN_369"));
                }

                replConsole.LoadGrid(grid, lstMirrors);
            }
            catch (Exception e)
            {
                // The error text is formatted with the plan's production and standby storage names
                // and the plan name.
                string error = string.Format(
                                    SMEStrings.StringTable.GetString("SMBCSNAPIN_ANERROROCCURED_160"),
                                    replConsole.plan.mirrors.strProdStorage,
                                    replConsole.plan.mirrors.strDRStorage,
                                    replConsole.plan.strPlan);
                // After reporting, the grid is filled from the configured input so rows stay
                // visible, while lstMirrors keeps the failed result.
                SMEBCExceptionHandler.ProcessExceptionEx(
                    this.replConsole,
                    e,
                    error,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);

                //load from config
                replConsole.LoadGrid(grid, mirrorInput);
            }
            finally
            {
                // The done status is raised after both success and failure of the fetch.
                UpdateStatus(false, SMEStrings.StringTable.GetString("SMBCSNAPIN_DONE_161"));
            }
        }
    }

}
