/*
 * Shows the backup control in the MMC results pane and reloads it on request. OnInitialize
 * subscribes to its SMEBackupNode's eventBackupRefresh, then takes the hosted SMEBackupCtrl and
 * calls AsyncInitializeControl on it. Reloads come from the view's own OnRefresh and from the
 * node's OnRefresh raising eventBackupRefresh, and both paths end in Refresh, which repeats that
 * call. Errors are shown in message boxes instead of propagating.
 */
using System;
using System.Text;
using System.Windows.Forms;

using Microsoft.ManagementConsole;
using Microsoft.Win32;

using SMEStrings;

namespace SMEUISnapin
{
    ////////////////////////////////////////////////////////////////////////////////
    //    C SMEBackupView
    //     The form to view for the backup wizard
    //
    //    F Public
    //      OnInitialize          - Initalizes the view by calling AsyncInitializeControl
    //      OnRefresh             - Reinitializes the control on refresh button pressed
    //      OnSelectionAction     - Selection handler
    //    / Comments
    ////////////////////////////////////////////////////////////////////////////////
    public class SMEBackupView : FormView
    {
        #region Internal Variables

        /// <summary>
        /// This is set in OnInitialize and is null until then, and Refresh depends on it.
        /// </summary>
        protected SMEBackupCtrl m_ctrlRoot;

        /// <summary>
        /// This is null when the view sits under a node of another type, and in that case no
        /// refresh subscription is made.
        /// </summary>
        public SMEBackupNode nodeBk;

        #endregion Internal Variables

        #region Public Methods

        //
        // Event Handlers
        //
        protected override void OnInitialize(AsyncStatus status)
        {
            try
            {
                nodeBk = ScopeNode as SMEBackupNode;
                if (nodeBk != null)
                {
                    nodeBk.eventBackupRefresh += new SMEBackupNode.BackupRefreshDelegate(nodeBk_eventBackupRefresh);
                }

                // Manual completion lets the view mark the status done itself, which it does right
                // after base initialization and before the control loads.
                status.EnableManualCompletion();
                base.OnInitialize(status);

                status.Complete(SMEStrings.StringTable.GetString(SMEStringID.SMEUISNAPIN_LOADINGBACKUPD_202), true);

                // The cast throws if the hosted control is not an SMEBackupCtrl, and the outer
                // catch then reports it.
                m_ctrlRoot = ((SMEBackupCtrl) (Control));

                //
                // Initialize the control
                try
                {
                    m_ctrlRoot.AsyncInitializeControl(null);
                
                }
                catch (System.Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(SMEStrings.StringTable.GetString(SMEStringID.SMEUISNAPIN_FAILEDTOINITIAL_1636) + SMEStrings.StringTable.GetString(SMEStringID.SMEUISNAPIN_DETAILS_203) + ex.Message, SMEStrings.StringTable.GetString(SMEStringID.SMEUISNAPIN_MSG_TITLE_3041), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // After a failed load the view stays up with the control not initialized.
                    // m_ctrlRoot is already set, so a later refresh tries again.
                    return;
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(SMEStrings.StringTable.GetString(SMEStringID.SMEUISNAPIN_FAILEDTOINITIAL_1637) + SMEStrings.StringTable.GetString(SMEStringID.SMEUISNAPIN_DETAILS_204) + ex.Message, SMEStrings.StringTable.GetString(SMEStringID.SMEUISNAPIN_MSG_TITLE_3041), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }


        #region Backup Refresh

        private void nodeBk_eventBackupRefresh()
        {
            try
            {
                // This skips the reload when the node raises the event after this view's control
                // has been disposed. If m_ctrlRoot is still null, the exception is swallowed here,
                // and Refresh then runs and shows its own error box.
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
                MessageBox.Show(SMEStrings.StringTable.GetString(SMEStringID.SMEUISNAPIN_FAILEDTOREFRESH_1638) + SMEStrings.StringTable.GetString(SMEStringID.SMEUISNAPIN_DETAILS_205) + ex.Message, SMEStrings.StringTable.GetString(SMEStringID.SMEUISNAPIN_MSG_TITLE_3041), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// OnRefresh and the node-event handler both use this method, which repeats the same
        /// AsyncInitializeControl(null) call that OnInitialize makes.
        /// </summary>
        protected void Refresh()
        {
           
            try
            {
                //
                // Initialize the control
                m_ctrlRoot.AsyncInitializeControl(null);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(SMEStrings.StringTable.GetString(SMEStringID.SMEUISNAPIN_FAILEDTOLOADTHE_1627) + SMEStrings.StringTable.GetString(SMEStringID.SMEUISNAPIN_DETAILS_206) + ex.Message, SMEStrings.StringTable.GetString(SMEStringID.SMEUISNAPIN_MSG_TITLE_3041), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion

        //
        // Selection handlers
        //

        protected override void OnSelectionAction(Microsoft.ManagementConsole.Action action, AsyncStatus status)
        {
        }

        protected override void OnRefresh(AsyncStatus status)
        {
            try
            {
                status.EnableManualCompletion();
                status.Complete(
                    SMEStrings.StringTable.GetString(SMEStringID.SMEUISNAPIN_LOADINGBACKUPD_207),
                    true);

                // This reloads the control before the base refresh. Unlike
                // nodeBk_eventBackupRefresh, it runs no disposal check.
                Refresh();
                base.OnRefresh(status);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(SMEStrings.StringTable.GetString(SMEStringID.SMEUISNAPIN_FAILEDTOREFRESH_1638) + SMEStrings.StringTable.GetString(SMEStringID.SMEUISNAPIN_DETAILS_208) + ex.Message, SMEStrings.StringTable.GetString(SMEStringID.SMEUISNAPIN_MSG_TITLE_3041), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion Public Methods

    } //BackupView END
}
