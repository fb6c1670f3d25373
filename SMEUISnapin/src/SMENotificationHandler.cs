/*
 * Sends a server's refresh notice to one of three static events, chosen by the notice type, and
 * passes the server name to each subscriber. Subscribers run one after another, inside Notify, on
 * the thread that called it.
 */
namespace SMEUISnapin
{
    /// <summary>
    /// Tells the open views that an operation changed a server's backups, restores, jobs or
    /// reports, so they reload. Handlers may run on a background thread.
    /// </summary>
    public static class SMENotificationHandler
    {
        public delegate void Backup_NotifyRefresh(string strServer);
        public delegate void Restore_NotifyRefresh(string strServer);
        public delegate void Reports_NotifyRefresh(string strServer);

        public static event Backup_NotifyRefresh eventBackup_NotifyRefresh;
        public static event Restore_NotifyRefresh eventRestore_NotifyRefresh;
        public static event Reports_NotifyRefresh eventReports_NotifyRefresh;

        public static void Notify(SMENotificationType type, string strServer)
        {
            // A type with no case below raises no event.
            switch (type)
            {
                case SMENotificationType.BKUP:
                    // The null check skips raising when no handler is subscribed, since invoking a
                    // null event throws NullReferenceException.
                    if (eventBackup_NotifyRefresh != null)
                        eventBackup_NotifyRefresh(strServer);
                    break;
                case SMENotificationType.RST:
                    if (eventRestore_NotifyRefresh != null)
                        eventRestore_NotifyRefresh(strServer);
                    break;
                case SMENotificationType.REPORTS:
                // JOBS falls through to REPORTS, so a job change raises the reports event.
                case SMENotificationType.JOBS:
                    if (eventReports_NotifyRefresh != null)
                        eventReports_NotifyRefresh(strServer);
                    break;
            }
        }
    }
}
