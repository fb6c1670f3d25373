/*
 * An MMC scope node whose expand, action and sync-action handlers only forward to the ScopeNode
 * base implementations, so instances behave like a plain ScopeNode.
 */
using Microsoft.ManagementConsole;
using SMUIBaseLib;using SMEStrings;

namespace SMBCUILib
{
    public class SMScopeNode : ScopeNode
    {
        public SMScopeNode()
        {
        }

        protected override void OnExpand(AsyncStatus status)
        {
            base.OnExpand(status);
        }

        protected override void OnAction(Action action, AsyncStatus status)
        {
            base.OnAction(action, status);
        }

        protected override void OnSyncAction(SyncAction action, SyncStatus status)
        {
            base.OnSyncAction(action, status);
        }
    }
}
