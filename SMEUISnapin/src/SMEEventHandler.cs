/*
 * Routes each server notification to m_dlgStatus. Cluster failover and snapshot-directory rename
 * failures are recognised by their hrResult flag; every other message goes to OnText with its
 * type.
 */
using System;
using GaldaLor.SnapManager.SMEServices;
using SMEUICommon;

namespace SMEUISnapin
{
    /// <summary>
    /// Receives the server's notifications during one operation and hands them to the status
    /// dialog of that operation.
    /// </summary>
    public class SMEEventHandler
    {
        public SMEStatusDlg m_dlgStatus;

        public void NotifyEventHandler(int dwType, SmeNotifyMessage pMsg)
        {
            // Any exception from the dialog is swallowed, so it never propagates back to the
            // notifying caller.
            try
            {
                // Messages are dropped while no dialog is attached.
                if (pMsg == null || m_dlgStatus == null)
                    return;

                // The flag cases are tested first and return, so these messages are never also
                // shown as plain text.
                if (pMsg.hrResult == SMEHResults.SMEERR_FLAG_CLUSTERFAILOVER)
                {
                    m_dlgStatus.OnClusterFailover(pMsg);
                    return;
                }
                if (pMsg.hrResult == SMEHResults.SMEERR_FLAG_RENAMEDIR)
                {
                    m_dlgStatus.OnRestoreFailRenameSnapDir(pMsg);
                    return;
                }

                m_dlgStatus.OnText(pMsg, dwType);
            }
            catch (Exception)
            {
            }
        }
    }
}
