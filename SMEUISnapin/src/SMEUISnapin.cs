/*
 * Declares plain enums naming operation contexts, operations, restore choices, data provider and
 * notification kinds, and connection states; none holds any logic.
 */
namespace SMEUISnapin
{
    public enum SMEOpContext
    {
        ConnRequired = 0,
        ConnNotRequired,
        Reconnect,
        DisConnect
    }

    public enum SMEOp
    {
        bk ,
        rst ,
        cfg ,
        del ,
        status,
    }

    public enum SMERestoreType
    {
        SameSG,
        DiffSG,
        RSG,
        FileRestore,
        // Names some callers use for the same values.
        SR_CLIENT = SameSG,
        /// <summary>
        /// SR_CLIENT, ExistingSG and DB all equal SameSG (0), so comparisons cannot tell them
        /// apart, and a switch listing two of them fails to compile.
        /// </summary>
        ExistingSG = SameSG,
        DB = SameSG
    }

    public enum SMERstType {
        PointInTime,
        UpToMinute
    }

    public enum SMERtSGOption
    {
        NewRSG,
        ExRSG,
        DelAndNew
    }

    public enum SMEDataPvdrType {
        ScopeTree = 0,
        DashBoard,
        ActivityMonitor,
        AlarmMonitor,
        Backup,
        Restore,
        Reports,
        Jobs,
    }

    public enum SMENotificationType {
        BKUP = 0,
        RST,
        JOBS,
        REPORTS
    }

    public enum SMEConnectionStatus {
        /// <summary>
        /// Starting at zero makes NotConnected the value of any unset field of this type.
        /// </summary>
        NotConnected = 0,
        Connecting,
        ConnectionDone,
        ConnectionFailed,
    }
}
