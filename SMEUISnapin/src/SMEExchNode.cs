/*
 * Scope node for one managed server. Until it connects, it offers only Connect and Remove Server.
 * Connect runs on expand or from the action. It gets or creates the server's shared agent,
 * connects it, then loads Exchange, cluster and report-folder data while the agent's status moves
 * from Connecting to ConnectionDone or ConnectionFailed. On success it replaces the children with
 * Backup, Restore and Reports nodes and the actions with the wizard and settings actions. Every
 * action except Remove first checks the connection through CanRun.
 */
using System;
using System.Windows.Forms;
using Microsoft.ManagementConsole;
using SMEStrings;
using SMEUICommon;

namespace SMEUISnapin
{
    /// <summary>
    /// A managed server in the scope tree. Connect makes its agent m_svrSME and adds the Backup,
    /// Restore and Reports nodes; its actions start the wizards and settings dialogs.
    /// </summary>
    public class SMEExchNode : ScopeNode
    {
        /// <summary>
        /// Names of the actions that the Backup node shows as well.
        /// </summary>
        public static string Backup_Wizard = "Backup Wizard...";
        public static string Backup_Settings = "Backup Settings...";
        public static string Delete_Backup = "Delete Backup...";
        public static string Backup_Verification_Settings = "Backup Verification Settings...";
        public static string Restore_Wizard = "Restore Wizard...";
        public static string Reseed_Wizard = "Reseed Wizard...";
        public static string Configuration_Wizard = "Configuration Wizard...";

        /// <summary>
        /// Passed to the child nodes; Connect stores the agent in its m_Agent.
        /// </summary>
        public SMESvrData m_svrData;
        /// <summary>
        /// Null until the first Connect assigns the shared agent.
        /// </summary>
        public SMEAgent m_svrSME;
        /// <summary>
        /// Kept so DeleteBackup_handler can reach the Restore view's control.
        /// </summary>
        public SMERestoreNode m_nodeRestore;

        public SMEExchNode(SMESvrData svrData)
        {
            m_svrData = svrData;
            ImageIndex = (int)SMEUISnapinImageList.COMPUTER;
            SelectedImageIndex = (int)SMEUISnapinImageList.COMPUTER;
            DisplayName = svrData.Server;
            EnabledStandardVerbs = StandardVerbs.Refresh;

            // The pre-connection actions. Connect clears them and re-adds Remove Server at the
            // end.
            AddAction("Connect", "Connect to the server", new Microsoft.ManagementConsole.Action.ActionEventHandler(Connect_handler));
            AddAction("Remove Server", "Remove the server from the list", new Microsoft.ManagementConsole.Action.ActionEventHandler(Remove_handler));
        }

        private void AddAction(string strName, string strDescription, Microsoft.ManagementConsole.Action.ActionEventHandler handler)
        {
            Microsoft.ManagementConsole.Action action = new Microsoft.ManagementConsole.Action(strName, strDescription);
            action.Triggered += handler;
            ActionsPaneItems.Add(action);
        }

        public bool IsConnected
        {
            // An agent that is Connecting or ConnectionFailed counts as not connected.
            get { return m_svrSME != null && m_svrSME.m_statusConnection == SMEConnectionStatus.ConnectionDone; }
        }

        protected override void OnExpand(AsyncStatus status)
        {
            // Expanding an unconnected node connects first. If that fails, the base expand still
            // runs with no children.
            if (!IsConnected)
            {
                Connect();
            }
            base.OnExpand(status);
        }

        public void Connect_handler(object sender, ActionEventArgs e)
        {
            Connect();
        }

        /// <summary>
        /// Connects this server's agent (one per server, shared through SMEAgentFactory) and on
        /// success adds the child nodes and the server's actions. Returns false with the agent's
        /// own message when the connection fails.
        /// </summary>
        public bool Connect()
        {
            // Returning early keeps a repeated Connect from rebuilding children and actions.
            if (IsConnected)
            {
                return true;
            }
            // Checks the current agent, which is still null before the first connection, under the
            // Reconnect context. A false result stops before any agent is fetched or any status
            // changes.
            if (!SMEConnStatusHelper.IsConnectionStatusValid(m_svrSME, SMEOpContext.Reconnect))
            {
                return false;
            }
            // One agent per server name, shared through the factory. A newly made agent is
            // inserted so later lookups get the same one.
            SMEAgent agent = SMEAgentFactory.GetAgent(m_svrData.Server);
            if (agent == null)
            {
                agent = new SMEAgent(m_svrData.Server);
                SMEAgentFactory.InsertAgent(m_svrData.Server, agent);
            }
            m_svrSME = agent;
            m_svrData.m_Agent = agent;
            // The Connecting status is always replaced below by ConnectionDone or
            // ConnectionFailed, even when connecting throws.
            agent.m_statusConnection = SMEConnectionStatus.Connecting;
            bool bConnected = false;
            // The finally block restores the cursor on every path.
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // With the CCR check the agent learns a CCR cluster's passive node (staying on this one).
                bConnected = agent.ConnecttoExchangeServer(true, true, true);
                // The loading steps run only after a successful connect. An exception in any of
                // them shows its message and marks the whole connection failed.
                if (bConnected)
                {
                    LoadExchangeInfo(agent);
                    // The DAG and CCR flags and the node list the views and wizards offer their cluster parts by.
                    agent.LoadClusterInfo();
                    // The Reports view reads the server's reports through the report folder's share.
                    agent.SetServerReportFolderOption(out agent.m_Data.strReportFolder);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                bConnected = false;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            // A connection whose loading threw ends as ConnectionFailed, so IsConnected stays
            // false and the next expand tries again.
            agent.m_statusConnection = bConnected ? SMEConnectionStatus.ConnectionDone : SMEConnectionStatus.ConnectionFailed;
            if (!bConnected)
            {
                return false;
            }

            DisplayName = m_svrData.Server;
            // Clearing first means connecting again never leaves a second set of child nodes.
            Children.Clear();
            Children.Add(new SMEBackupNode(m_svrData));
            // The Restore node is also kept in m_nodeRestore for Delete Backup.
            m_nodeRestore = new SMERestoreNode(m_svrData);
            Children.Add(m_nodeRestore);
            Children.Add(new SMEReportsNode(m_svrData));

            // The pre-connection actions are dropped and rebuilt with the full set. Remove Server
            // is re-added last.
            ActionsPaneItems.Clear();
            AddAction(Backup_Wizard, "Start the Backup wizard", new Microsoft.ManagementConsole.Action.ActionEventHandler(BackupWizard_handler));
            AddAction(Backup_Settings, "Back up and verify now", new Microsoft.ManagementConsole.Action.ActionEventHandler(BackupSettings_handler));
            AddAction(Delete_Backup, "Delete backups", new Microsoft.ManagementConsole.Action.ActionEventHandler(DeleteBackup_handler));
            AddAction(Backup_Verification_Settings, "Backup verification settings", new Microsoft.ManagementConsole.Action.ActionEventHandler(VerificationSettings_handler));
            AddAction(Restore_Wizard, "Start the Restore wizard", new Microsoft.ManagementConsole.Action.ActionEventHandler(RestoreWizard_handler));
            AddAction(Reseed_Wizard, "Start the Reseed wizard", new Microsoft.ManagementConsole.Action.ActionEventHandler(ReseedWizard_handler));
            AddAction(Configuration_Wizard, "Start the Configuration wizard", new Microsoft.ManagementConsole.Action.ActionEventHandler(ConfigWizard_handler));
            AddAction("Remove Server", "Remove the server from the list", new Microsoft.ManagementConsole.Action.ActionEventHandler(Remove_handler));
            return true;
        }

        /// <summary>
        /// Reads the server's Exchange information into the agent's m_pExInfo.
        /// </summary>
        public static void LoadExchangeInfo(SMEAgent agent)
        {
            GaldaLor.SnapManager.SMEServices.SmeLunList lunList;
            string strError;
            // The agent's m_pExInfo is filled in place; the LUN list and error text are discarded.
            agent.ServiceProvider.exchangeAdmin.GetExchangeInfo(agent.m_strServer, out agent.m_pExInfo, false, out lunList, false, out strError);
        }

        private bool CanRun()
        {
            // Used by every action except Remove. A false result ends the action.
            return SMEConnStatusHelper.IsConnectionStatusValid(m_svrSME, SMEOpContext.ConnRequired);
        }

        public void BackupWizard_handler(object sender, ActionEventArgs e)
        {
            if (!CanRun())
                return;
            SMEBackupWz wz = new SMEBackupWz(this);
            wz.LoadWizard();
        }

        /// <summary>
        /// The backup dialog works on the Backup view's selection, so it is started from there.
        /// </summary>
        public void BackupSettings_handler(object sender, ActionEventArgs e)
        {
            if (!CanRun())
                return;
            // Only shows an information message; the backup dialog itself is opened from the
            // Backup view.
            MessageBox.Show(StringTable.GetString("SMEUISNAPIN_MSG_NOSGSSEL_3040"), StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public void DeleteBackup_handler(object sender, ActionEventArgs e)
        {
            if (!CanRun())
                return;
            // The backup to delete is the one chosen in this server's Restore view.
            SMERestoreCtrl ctrl = m_nodeRestore == null ? null : m_nodeRestore.m_ctrlRst;
            // Without the Restore node or its control, the user gets the select-a-backup message
            // instead.
            if (ctrl == null)
            {
                MessageBox.Show(StringTable.GetString("SMEUISNAPIN_PLEASESELECTAB_764"));
                return;
            }
            // The Restore view's delete handler does the work with the same sender and arguments.
            ctrl.Delete_handler(sender, e);
        }

        public void VerificationSettings_handler(object sender, ActionEventArgs e)
        {
            if (!CanRun())
                return;
            SMEDBVerSettingsDlg dlg = new SMEDBVerSettingsDlg(m_svrSME.m_strServer, m_svrSME, false);
            dlg.ShowDialog();
        }

        public void RestoreWizard_handler(object sender, ActionEventArgs e)
        {
            if (!CanRun())
                return;
            SMERestoreWz wz = new SMERestoreWz(this);
            wz.LoadWizard();
        }

        public void ReseedWizard_handler(object sender, ActionEventArgs e)
        {
            if (!CanRun())
                return;
            SMEReseedWz wz = new SMEReseedWz(this);
            wz.LoadWizard();
        }

        public void ConfigWizard_handler(object sender, ActionEventArgs e)
        {
            if (!CanRun())
                return;
            // Unlike the other wizards, which receive this node, the configuration wizard receives
            // only the agent.
            SMEConfigureWz wz = new SMEConfigureWz(m_svrSME);
            wz.LoadWizard();
        }

        public void Remove_handler(object sender, ActionEventArgs e)
        {
            // Removal goes through the parent root, which updates the saved list. Under any other
            // parent, nothing happens.
            SMEExRootNode root = Parent as SMEExRootNode;
            if (root != null)
            {
                root.RemoveServer(this);
            }
        }
    }
}
