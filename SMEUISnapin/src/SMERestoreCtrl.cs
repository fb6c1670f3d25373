using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.ManagementConsole;
using SMEStrings;
using SMEUICommon;
using SMUIBaseLib;

namespace SMEUISnapin
{
    /// <summary>
    /// Form view of the Restore node: the server's backups in a tree, with the actions to
    /// restore, delete and mount (single mailbox recovery) the selected backup.
    /// </summary>
    public class SMERestoreCtrl : UserControl, IFormViewControl
    {
        public SMERestoreView m_parentView;
        public SMERstTreeProvider m_Provider;
        public SMERestoreTree treeRestore;
        public SMList listRestore;
        public Label labelRst;
        public SMBRMount m_SMBRMount = new SMBRMount();
        /// <summary>
        /// Set when the view shows archived backups.
        /// </summary>
        public bool m_bArcMode;
        /// <summary>
        /// Set while the view serves single mailbox recovery.
        /// </summary>
        public bool m_bSingleMailboxMode;

        public SMERestoreCtrl()
        {
            labelRst = new Label();
            labelRst.Dock = DockStyle.Top;
            treeRestore = new SMERestoreTree();
            treeRestore.Dock = DockStyle.Fill;
            listRestore = new SMList();
            listRestore.Dock = DockStyle.Bottom;
            listRestore.Height = 120;
            Controls.Add(treeRestore);
            Controls.Add(listRestore);
            Controls.Add(labelRst);
            BackColor = SystemColors.ControlLightLight;
            Dock = DockStyle.Fill;
            m_SMBRMount.Deserialize();
        }

        void IFormViewControl.Initialize(FormView parentSelectionFormView)
        {
            m_parentView = (SMERestoreView)parentSelectionFormView;
            ((SMERestoreNode)((Microsoft.ManagementConsole.View)m_parentView).ScopeNode).m_ctrlRst = this;
        }

        private SMEAgent Agent
        {
            get
            {
                SMERestoreNode node = m_parentView == null ? null : ((Microsoft.ManagementConsole.View)m_parentView).ScopeNode as SMERestoreNode;
                return node == null ? null : node.m_svrData.m_Agent;
            }
        }

        /// <summary>
        /// Reloads the backups of the node's server and rebuilds the actions pane.
        /// </summary>
        public void AsyncInitializeControl()
        {
            SMEAgent agent = Agent;
            if (agent == null)
            {
                return;
            }
            labelRst.Text = StringTable.GetString("SMEUISNAPIN_RESTOREBACKUPS_874") + agent.ExchangeServerNameEx();
            treeRestore.Nodes.Clear();
            treeRestore.m_mapTypes = new System.Collections.Generic.Dictionary<string, SMNodeType>();
            m_Provider = new SMERstTreeProvider(listRestore, agent);
            m_Provider.bArchive = m_bArcMode;
            ISMTree tr = treeRestore;
            tr.TreeProvider = m_Provider;
            tr.InitializeCtrl();
            LoadActionPane();
        }

        public void LoadActionPane()
        {
            SelectionData sel = m_parentView.SelectionData;
            sel.EnabledStandardVerbs = StandardVerbs.Refresh;
            sel.ActionsPaneItems.Clear();
            AddAction(sel, "Restore...", new Microsoft.ManagementConsole.Action.ActionEventHandler(Restore_handler));
            AddAction(sel, SMEExchNode.Delete_Backup, new Microsoft.ManagementConsole.Action.ActionEventHandler(Delete_handler));
            AddAction(sel, "Single Mailbox Recovery...", new Microsoft.ManagementConsole.Action.ActionEventHandler(SingleMailbox_handler));
        }

        private static void AddAction(SelectionData sel, string strName, Microsoft.ManagementConsole.Action.ActionEventHandler handler)
        {
            Microsoft.ManagementConsole.Action action = new Microsoft.ManagementConsole.Action(strName, strName);
            action.Triggered += handler;
            sel.ActionsPaneItems.Add(action);
        }

        public void Restore_handler(object sender, ActionEventArgs e)
        {
            // The dialog restores the backup chosen in the tree, applied as a double-click applies it.
            if (ChosenBackup() == null)
                return;
            treeRestore.HandleBackupSelection();
            SMERstDlg dlg = new SMERstDlg(this);
            dlg.ShowDialog();
        }

        public void Delete_handler(object sender, ActionEventArgs e)
        {
            // The dialog deletes the backup chosen in the tree (with its co-backups) on this view's server.
            SnapTag snap = ChosenBackup();
            if (snap == null)
                return;
            SMEDelBkup dlg = new SMEDelBkup(Agent);
            dlg.m_ctrlRst = this;
            Agent.ServiceProvider.backup.GetConcurrentBackupsInfo(m_Provider.m_pSnapInfo.rgSGDir[snap.sgIdx], snap.snapIdx, out dlg.m_pDataInfo);
            dlg.m_wszServer = Agent.m_strServer;
            dlg.m_bRemoteBackup = treeRestore.IsRemoteBackupToBeRestored();
            dlg.txtSGName.Text = dlg.m_pDataInfo.strSGName;
            dlg.txtSnapShotName.Text = dlg.m_pDataInfo.strSnapshot;
            dlg.ShowDialog();
        }

        public void SingleMailbox_handler(object sender, ActionEventArgs e)
        {
            // The dialog mounts the backup chosen in the tree.
            SnapTag snap = ChosenBackup();
            if (snap == null)
                return;
            SMESingleMailboxRecoveryDlg dlg = new SMESingleMailboxRecoveryDlg(Agent);
            dlg.m_ctrlRst = this;
            GaldaLor.SnapManager.SMEServices.SmeSnapshotDirInfo chosen = m_Provider.m_pSnapInfo.rgSGDir[snap.sgIdx].rgSnapShot[snap.snapIdx];
            dlg.txtSGName.Text = m_Provider.m_pSnapInfo.rgSGDir[snap.sgIdx].strSG;
            dlg.txtSnapShotName.Text = chosen.strSnapShotName;
            dlg.m_backupServer = chosen.strBackupServer;
            dlg.m_strSnapInfoPath = chosen.strSnapInfoPath;
            dlg.m_tagSnap = snap;
            dlg.m_bRemoteBackup = treeRestore.IsRemoteBackupToBeRestored();
            // The recovery tool's folder (ending in a separator): app setting SMBRFolder of the console's .config,
            // from the console's own folder.
            string smbrFolder = System.Configuration.ConfigurationManager.AppSettings["SMBRFolder"];
            dlg.m_smbrWorkingDirectory = smbrFolder == null ? null : System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, smbrFolder);
            dlg.ShowDialog();
        }

        /// <summary>
        /// The tag of the backup chosen in the tree; null, after asking the user to choose one, when none is.
        /// </summary>
        private SnapTag ChosenBackup()
        {
            SMNode node = treeRestore.SelectedNode == null ? null : treeRestore.SelectedNode.Tag as SMNode;
            object tag = null;
            if (node == null || !node.m_Data.TryGetValue("DATA", out tag) || !SnapTag.IsValid(tag as SnapTag))
            {
                MessageBox.Show(StringTable.GetString("SMEUISNAPIN_PLEASESELECTAB_764"));
                return null;
            }
            return (SnapTag)tag;
        }
    }
}
