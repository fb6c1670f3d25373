/*
 * Root scope node of the snap-in. The constructor registers the node with
 * SMEScopeTreeDataProvider, sets SMERootView/SMERootCtrl as its view and adds the add-server
 * action. Expanding or refreshing rebuilds the children from the provider. AddServer validates a
 * name, rejects duplicates, saves the extended list and adds an SMEExchNode. RemoveServer undoes
 * both the list entry and the child.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.ManagementConsole;
using SMEStrings;

namespace SMEUISnapin
{
    /// <summary>
    /// Root of the scope tree: one child per server registered in SME_Servers.xml (through
    /// SMEScopeTreeDataProvider). Its actions add and remove servers.
    /// </summary>
    public class SMEExRootNode : ScopeNode
    {
        public SMEExRootNode()
        {
            ImageIndex = 0;
            SelectedImageIndex = 0;
            DisplayName = StringTable.GetString("SMEUISNAPIN_SNAPMANAGERFOR_1416");
            // The provider keeps a static reference to this root; a later root replaces it.
            SMEScopeTreeDataProvider.m_Node = this;

            FormViewDescription fvRoot = new FormViewDescription();
            fvRoot.DisplayName = DisplayName;
            fvRoot.ViewType = typeof(SMERootView);
            fvRoot.ControlType = typeof(SMERootCtrl);
            ViewDescriptions.Add(fvRoot);
            ViewDescriptions.DefaultIndex = 0;

            Microsoft.ManagementConsole.Action actionAdd = new Microsoft.ManagementConsole.Action("Add servers to be managed...", "Add a server to the list of managed servers", (int)SMEUISnapinImageList.COMPUTER);
            actionAdd.Triggered += new Microsoft.ManagementConsole.Action.ActionEventHandler(AddServer_handler);
            ActionsPaneItems.Add(actionAdd);
        }

        protected override void OnExpand(AsyncStatus status)
        {
            // The server list is reread on every expand, not only the first.
            LoadServers();
            base.OnExpand(status);
        }

        protected override void OnRefresh(AsyncStatus status)
        {
            LoadServers();
            base.OnRefresh(status);
        }

        /// <summary>
        /// Rebuilds the children from the registered server list.
        /// </summary>
        public void LoadServers()
        {
            // Children are cleared first, so each reload replaces the nodes instead of adding a
            // second set.
            Children.Clear();
            SMEScopeTreeDataProvider.LoadScopeTree(this);
        }

        /// <summary>
        /// Asks for a server name and registers it; an empty name is refused.
        /// </summary>
        public void AddServer_handler(object sender, ActionEventArgs e)
        {
            string strServer = SMEInputDlg.Ask("Add servers to be managed", "Server name:");
            // A null answer ends the action with no message.
            if (strServer == null)
            {
                return;
            }
            // The result is not used; AddServer shows its own message for an empty name.
            AddServer(strServer);
        }

        public bool AddServer(string strServer)
        {
            // Surrounding spaces are trimmed: "  ex01 " is stored as "ex01".
            strServer = (strServer ?? string.Empty).Trim();
            if (strServer.Length == 0)
            {
                MessageBox.Show(StringTable.GetString("SMEPSSNAPIN_INVALIDSERVERN_451"), StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            List<SMESvrData> lstSvrs = null;
            // If the registration file does not exist, the list starts empty instead of being
            // read.
            if (System.IO.File.Exists(SMEHelper.GetRegDataFile()))
            {
                lstSvrs = SMEScopeTreeDataProvider.GetRegisteredSMEServers();
            }
            if (lstSvrs == null)
            {
                lstSvrs = new List<SMESvrData>();
            }
            foreach (SMESvrData s in lstSvrs)
            {
                // Names are compared case-insensitively, so "EX01" counts as a duplicate of
                // "ex01". A duplicate returns false without a message.
                if (string.Equals(s.Server, strServer, StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
            }
            SMESvrData svrData = new SMESvrData();
            svrData.Server = strServer;
            svrData.Registered = true;
            lstSvrs.Add(svrData);
            // The whole list, including the new entry, is written back through the provider.
            SMEScopeTreeDataProvider.SetRegisteredSMEServers(lstSvrs);
            // The new node is added directly, without reloading the tree.
            Children.Add(new SMEExchNode(svrData));
            return true;
        }

        public void RemoveServer(SMEExchNode node)
        {
            // The provider removes the entry by server name.
            SMEScopeTreeDataProvider.RemoveServer(node.m_svrData.Server);
            Children.Remove(node);
        }
    }
}
