using System;
using System.Windows.Forms;
using Microsoft.ManagementConsole;
using SMEStrings;

namespace SMEUISnapin
{
    /// <summary>
    /// SME Reports node's result pane.
    /// </summary>
    public class SMEReportsView : Microsoft.ManagementConsole.FormView
    {
        protected SMEReportsCtrl m_ctrlRoot = null;

        /// <summary>
        /// Select the Reports MMC node and load the control in the MMC result view  
        /// </summary>
        /// <param name="status">MMC handles the creation of the AsyncStatus object. The AsyncStatus object is used by the FormView object to notify the associated hosted console that background work was initiated.</param>
        protected override void OnInitialize(AsyncStatus status)
        {
            base.OnInitialize(status);

            // Cast back to the known type of the control so that you can
            // work with your derived type in the rest of the code.
     		m_ctrlRoot = (SMEReportsCtrl) base.Control; 

            m_ctrlRoot.Dock = DockStyle.Fill;

            //Add this event handler to refresh the result pane
            SMEReportsNode node = base.ScopeNode as SMEReportsNode;
            // The view subscribes only when the scope node is a reports node, so other node types
            // never trigger reloads from the node side.
            if(node != null)
                node.eventReportsRefresh +=new SMEReportsNode.ReportsRefreshDelegate(node_eventReportsRefresh);

            // Only the Refresh verb is enabled, which routes the console's refresh command to
            // OnRefresh.
            SelectionData.EnabledStandardVerbs = StandardVerbs.Refresh;

            // The initial load runs directly, without a progress status.
            Refresh();  
        } // End OnInitialize();

        /// <summary>
        /// Refresh the view
        /// </summary>
        private void node_eventReportsRefresh()
        {
            // Exceptions are swallowed because this runs from the node's event, not from a console
            // action with a status to report to.
            try
            {
                Refresh();
            }
            catch (Exception )
            {
            }
        } // End node_eventReportsRefresh()

        /// <summary>
        /// Initialize the view
        /// </summary>
        protected void Refresh()
        {
            // A failure while checking the disposed state is ignored, and loading is still
            // attempted.
            try
            {
                // Check that the control is not disposed
                if (m_ctrlRoot.IsDisposed)
                    return;
            }
            catch (Exception)
            {
            }
            

            // Try to initialize the control
            try 
            {
                // Load errors are shown to the user here rather than rethrown, so callers never
                // see them.
                m_ctrlRoot.InitializeControl();
            }
            catch (Exception ex)
            {
                MessageBox.Show(StringTable.GetString("SMEUISNAPIN_FAILEDTOLOADTHE_1768") +
                    StringTable.GetString("SMEUISNAPIN_DETAILS_506") + ex.Message, 
                    StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), 
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        } // Refresh()  

        /// <summary>
        /// Handles Tasks. (SME Reports node doesn't have any task at the present)
        /// </summary>
        /// <param name="action">Specifies the zero, one, or more new actions are defined (installed) on the FormView object.</param>
        /// <param name="status">MMC handles the creation of the AsyncStatus object. The AsyncStatus object is used by the FormView object to notify the associated hosted console that background work was initiated.</param>
        protected override void OnSelectionAction(Microsoft.ManagementConsole.Action action, AsyncStatus status)
        {
        } // End OnSelectionAction()

        /// <summary>
        /// Refresh action handler
        /// </summary>
        /// <param name="status">MMC handles the creation of the AsyncStatus object. The AsyncStatus object is used by the FormView object to notify the associated hosted console that background work was initiated.</param>
        protected override void OnRefresh(AsyncStatus status)
        {
            try
            {
                // Manual completion keeps the status open until Complete is called below, so every
                // path out of this try must reach a Complete call.
                status.EnableManualCompletion();
                status.Title = StringTable.GetString("SMEUISNAPIN_STATUS_1094");

                // Progress is reported once as 4 of 10 before the reload. The pane jumps straight
                // to completion after it, since the reload gives no progress of its own.
                status.ReportProgress(4, 10, StringTable.GetString("SMEUISNAPIN_LOADINGSNAPMAN_1499"));

                Refresh();

                // The base refresh runs only after the control has reloaded. Because Refresh shows
                // its own message and returns normally when loading fails, the success message
                // below is still reported in that case.
                base.OnRefresh(status);
                status.Complete(StringTable.GetString("SMEUISNAPIN_LOADEDSNAPMANA_1498"), true);
            }
            catch (Exception ex)
            {
                // Only exceptions thrown outside the control's own load end up here, such as from
                // the status calls or the base refresh.
                status.Complete(StringTable.GetString("SMEUISNAPIN_ERRORLOADINGSN_1488"), false);
                MessageBox.Show(StringTable.GetString("SMEUISNAPIN_FAILEDTOREFRESH_1769") +
                    StringTable.GetString("SMEUISNAPIN_DETAILS_507") + ex.Message, 
                    StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), 
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        } // End OnRefresh()
    } // End class SMEReportsView
}// End namespace SMEUISnapin
