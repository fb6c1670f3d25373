/*
 * Shows the restore control in the MMC results pane and reloads it on request. OnInitialize
 * subscribes to its SMERestoreNode's eventRestoreRefresh, then takes the hosted SMERestoreCtrl and
 * calls AsyncInitializeControl. The node event and the view's OnRefresh both lead to Refresh,
 * which repeats that call, and any failure is shown in a message box.
 */
using System;
using System.Windows.Forms;
using Microsoft.ManagementConsole;

using SMEStrings;

namespace SMEUISnapin
{
    ////////////////////////////////////////////////////////////////////////////////
    //    F Public 
    //     Main Control for the UI
    //
    //    R None
    //    D None
    //    / Comments
    ////////////////////////////////////////////////////////////////////////////////
    public class SMERestoreView : FormView
    {
        /// <summary>
        /// This is assigned in OnInitialize after base initialization, so handlers that run before
        /// then find it null.
        /// </summary>
        protected SMERestoreCtrl m_ctrlRoot;

        public SMERestoreNode nodeRst;

        //
        // Handlers for our Node message system - Set up an event
        // waiter on our ScopeToCtrl event so we can synchronize
        // our items
        //
        protected override void OnInitialize(AsyncStatus status)
        {
            try
            {
                // The cast gives null when the scope node is not an SMERestoreNode, and then the
                // view never receives node refresh requests.
                nodeRst = ScopeNode as SMERestoreNode;
                if (nodeRst != null)
                {
                    nodeRst.eventRestoreRefresh += new SMERestoreNode.RestoreRefreshDelegate(nodeRst_eventRestoreRefresh);
                }

                // The status is completed before the control loads, so the AsyncInitializeControl
                // step below is not covered by it.
                status.EnableManualCompletion();
                base.OnInitialize(status);
                status.Complete(string.Empty, true);

                // Create the control tree
                m_ctrlRoot = ((SMERestoreCtrl)(Control));

                // Unlike the backup view, this call has no inner try, so a failure here goes to
                // the outer catch with its message.
                m_ctrlRoot.AsyncInitializeControl();
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(SMEStrings.StringTable.GetString(SMEStringID.SMEUISNAPIN_FAILEDTOLOADTHE_1772) + SMEStrings.StringTable.GetString(SMEStringID.SMEUISNAPIN_DETAILS_515) + ex.Message, SMEStrings.StringTable.GetString(SMEStringID.SMEUISNAPIN_MSG_TITLE_3041), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // Reinit the control if another dialog asked us to on unload
        private void nodeRst_eventRestoreRefresh()
        {
            try
            {
                // A disposed control ends the reload quietly. A null m_ctrlRoot throws here and is
                // swallowed, and Refresh then reports the failure.
                if (m_ctrlRoot.IsDisposed == true)
                {
                    return;
                }

            }
            catch
            {
                
            }

            try
            {
                Refresh();
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(SMEStrings.StringTable.GetString(SMEStringID.SMEUISNAPIN_FAILEDTOREFRESH_1788) + SMEStrings.StringTable.GetString(SMEStringID.SMEUISNAPIN_DETAILS_516) + ex.Message, SMEStrings.StringTable.GetString(SMEStringID.SMEUISNAPIN_MSG_TITLE_3041), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Because this method is public, code outside the view can force the reload. Every failure
        /// is caught and shown rather than thrown back to the caller.
        /// </summary>
        public void Refresh()
        {
            try
            {
                // Reinit the control's contexts
                m_ctrlRoot.AsyncInitializeControl();
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(SMEStrings.StringTable.GetString(SMEStringID.SMEUISNAPIN_FAILEDTOLOADTHE_1789) + SMEStrings.StringTable.GetString(SMEStringID.SMEUISNAPIN_DETAILS_517) + ex.Message, SMEStrings.StringTable.GetString(SMEStringID.SMEUISNAPIN_MSG_TITLE_3041), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // Only handler the UI action handler
        protected override void OnSelectionAction(Microsoft.ManagementConsole.Action action, AsyncStatus status)
        {
        }

        protected override void OnRefresh(AsyncStatus status)
        {
            try
            {
                status.EnableManualCompletion();
                status.Complete(SMEStrings.StringTable.GetString(SMEStringID.SMEUISNAPIN_LOADINGRESTORE_1113), true);
                // This reloads the control between completing the status and calling the base
                // refresh, without the disposal check the event handler makes.
                Refresh();
                base.OnRefresh(status);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(SMEStrings.StringTable.GetString(SMEStringID.SMEUISNAPIN_FAILEDTOLOADTHE_1787) + SMEStrings.StringTable.GetString(SMEStringID.SMEUISNAPIN_DETAILS_518) + ex.Message, SMEStrings.StringTable.GetString(SMEStringID.SMEUISNAPIN_MSG_TITLE_3041), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

    }//Restore View END

}
