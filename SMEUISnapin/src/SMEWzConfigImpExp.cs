using GaldaLor.SnapManager.SMEServices;

namespace SMEUISnapin
{
    /// <summary>
    /// Names for the control-file sections that the configuration wizard imports or exports.
    /// </summary>
    public static class SMEWzConfigImpExp
    {
        public static class SECTION
        {
            public const CONTROL_FILE_SECTION EXCHANGE = CONTROL_FILE_SECTION.CONTROL_FILE_STORAGE;
            public const CONTROL_FILE_SECTION NOTIFY = CONTROL_FILE_SECTION.CONTROL_FILE_NOTIFY;
            public const CONTROL_FILE_SECTION VERIFY = CONTROL_FILE_SECTION.CONTROL_FILE_VERIFY;
            public const CONTROL_FILE_SECTION REPORT = CONTROL_FILE_SECTION.CONTROL_FILE_REPORT;
            public const CONTROL_FILE_SECTION BACKUPSETTING = CONTROL_FILE_SECTION.CONTROL_FILE_BACKUP;
            public const CONTROL_FILE_SECTION SNAPMIRROR = CONTROL_FILE_SECTION.CONTROL_FILE_DEST_VOL;
            public const CONTROL_FILE_SECTION SCHEDULEDJOBS = CONTROL_FILE_SECTION.CONTROL_FILE_SCHE_JOBS;
            public const CONTROL_FILE_SECTION MONITORSETTING = CONTROL_FILE_SECTION.CONTROL_FILE_MONITOR;
            /// <summary>
            /// Not a section of the file: the wizard only shows the basic settings message.
            /// </summary>
            public const CONTROL_FILE_SECTION CONFIGURE_BASIC_MSG = (CONTROL_FILE_SECTION)0x100;
            /// <summary>
            /// Not a section of the file: the wizard only refreshes the settings.
            /// </summary>
            public const CONTROL_FILE_SECTION SETTING_REFRESH = (CONTROL_FILE_SECTION)0x200;
        }
    }

    public static class ImportSection
    {
        public const CONTROL_FILE_SECTION monitoring = CONTROL_FILE_SECTION.CONTROL_FILE_MONITOR;
    }
}
