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
            SMERstDlg dlg = new SMERstDlg(this);
            dlg.ShowDialog();
        }

        public void Delete_handler(object sender, ActionEventArgs e)
        {
            SMEDelBkup dlg = new SMEDelBkup(Agent);
            dlg.m_ctrlRst = this;
            dlg.ShowDialog();
        }

        public void SingleMailbox_handler(object sender, ActionEventArgs e)
        {
            SMESingleMailboxRecoveryDlg dlg = new SMESingleMailboxRecoveryDlg(Agent);
            dlg.m_ctrlRst = this;
            dlg.ShowDialog();
        }
    }
}
