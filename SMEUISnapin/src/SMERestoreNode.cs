using System;
using Microsoft.ManagementConsole;
using SMEStrings;

namespace SMEUISnapin
{
    /// <summary>
    /// The Restore node of a server: its view lists the backups that can be restored.
    /// </summary>
    public class SMERestoreNode : ScopeNode
    {
        public delegate void RestoreRefreshDelegate();
        public event RestoreRefreshDelegate eventRestoreRefresh;

        public SMESvrData m_svrData;
        /// <summary>
        /// The node's form view control once shown; the server's Delete Backup action works on its chosen backup.
        /// </summary>
        public SMERestoreCtrl m_ctrlRst;

        public SMERestoreNode(SMESvrData svrData)
        {
            m_svrData = svrData;
            ImageIndex = 2;
            SelectedImageIndex = 2;
            DisplayName = StringTable.GetString("SMEUISNAPIN_RESTORE_1208");
            EnabledStandardVerbs = StandardVerbs.Refresh;

            FormViewDescription fvRestore = new FormViewDescription();
            fvRestore.DisplayName = svrData.Server + " - " + DisplayName;
            fvRestore.ViewType = typeof(SMERestoreView);
            fvRestore.ControlType = typeof(SMERestoreCtrl);
            ViewDescriptions.Add(fvRestore);
            ViewDescriptions.DefaultIndex = 0;

            SMENotificationHandler.eventRestore_NotifyRefresh += new SMENotificationHandler.Restore_NotifyRefresh(OnRestoreNotify);
        }

        private void OnRestoreNotify(string strServer)
        {
            if (string.Equals(strServer, m_svrData.Server, StringComparison.OrdinalIgnoreCase))
            {
                // The notice comes on the notifying thread; the view is refreshed on its own (UI) thread.
                if (m_ctrlRst != null && m_ctrlRst.InvokeRequired)
                {
                    if (!m_ctrlRst.IsDisposed)
                        m_ctrlRst.BeginInvoke(new RestoreRefreshDelegate(Refresh));
                    return;
                }
                Refresh();
            }
        }

        public void Refresh()
        {
            if (eventRestoreRefresh != null)
            {
                eventRestoreRefresh();
            }
        }

        protected override void OnRefresh(AsyncStatus status)
        {
            Refresh();
            base.OnRefresh(status);
        }
    }
}
