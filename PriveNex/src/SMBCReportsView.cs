/*
 * Hosts the reports control in an MMC form view and reloads it whenever a refresh is asked for.
 * OnInitialize stretches the control over the view, hooks the scope node's refresh event, turns on
 * the standard Refresh verb and does a first load. The node event, the MMC Refresh verb and
 * initialization all end in Refresh, which re-runs InitializeControl on the same control.
 */
using System;
using System.Windows.Forms;
using Microsoft.ManagementConsole;
using SMBCInterfaces;
using SMEStrings;

namespace PriveNex
{
    /// <summary>
    /// SMBCReportsView class shows the reports control and refreshes it on request.
    /// </summary>
    public class SMBCReportsView : FormView
    {
        /// <summary>
        /// Set in OnInitialize and null before it, so Refresh only works once OnInitialize has run.
        /// </summary>
        protected SMBCReportsCtrl m_ctrlRoot = null;

        protected override void OnInitialize(AsyncStatus status)
        {
            base.OnInitialize(status);
            // A direct cast, so a control of any other type throws here.
            m_ctrlRoot = (SMBCReportsCtrl)this.Control;
            m_ctrlRoot.Dock = DockStyle.Fill;
            // If the scope node is not a SMBCReportsNode, no event is hooked and only the MMC
            // Refresh verb reloads the view.
            SMBCReportsNode scopenode = this.ScopeNode as SMBCReportsNode;
            if (scopenode != null)
            {
                scopenode.eventReportsRefresh += new SMBCReportsNode.ReportsRefreshDelegate(node_eventReportsRefresh);
            }
            this.SelectionData.EnabledStandardVerbs = StandardVerbs.Refresh;
            Refresh();
        }
        /// <summary>
        /// Exceptions are swallowed here so a failed reload does not reach whatever raised the node
        /// event.
        /// </summary>
        void node_eventReportsRefresh()
        {
            try
            {
                Refresh();
            }
            catch (System.Exception)
            {
            }
        }

        protected void Refresh()
        {
            try
            {
                // Skips the reload when the control is already disposed. If the check itself
                // throws, the reload is still attempted.
                if (m_ctrlRoot.IsDisposed)
                {
                    return;
                }
            }
            catch (System.Exception)
            {
            }
            try
            {
                // Failures are shown to the user in a message box and are not passed to the
                // caller.
                m_ctrlRoot.InitializeControl();
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(StringTable.GetString("SMBCSNAPIN_FAILEDTOLOADTH_140") +
                    StringTable.GetString("SMBCSNAPIN_DETAILS_137") +
                    ex.Message, StringTable.GetString("SMBCSNAPIN_SNAPMANAGERREP_290"), MessageBoxButtons.OK,
                    MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// Every selection action is ignored, and the base handler is not called.
        /// </summary>
        protected override void OnSelectionAction(Microsoft.ManagementConsole.Action action, AsyncStatus status)
        {
        }

        protected override void OnRefresh(AsyncStatus status)
        {
            try
            {
                // Manual completion keeps the status open until Complete is called below; the
                // progress reported is step 4 of 10.
                status.EnableManualCompletion();
                status.Title = StringTable.GetString("SMBCSNAPIN_STATUS_275");
                status.ReportProgress(4, 10, StringTable.GetString("SMBCSNAPIN_LOADINGSNAPMAN_320"));
                Refresh();
                base.OnRefresh(status);
                status.Complete(StringTable.GetString("SMBCSNAPIN_LOADEDSNAPMANA_319"), true);
            }
            catch (System.Exception ex)
            {
                // Refresh catches its own errors, so this branch mostly covers failures in the
                // status calls or in base.OnRefresh.
                status.Complete(StringTable.GetString("SMBCSNAPIN_ERRORLOADINGSN_304"), false);
                MessageBox.Show(StringTable.GetString("SMBCSNAPIN_FAILEDTOREFRES_139") +
                    StringTable.GetString("SMBCSNAPIN_DETAILS_137") +
                    ex.Message, StringTable.GetString("SMBCSNAPIN_SNAPMANAGERREP_290"), MessageBoxButtons.OK,
                    MessageBoxIcon.Stop);
            }
        }
    }
}
