/*
 * Two archive report retention modes with fixed int values; zero, the default, is RETENTION_DAYS.
 */
namespace GaldaLor.SnapManager.SMEServices
{
    public enum enumArchiveReportType : int
    {
        RETENTION_DAYS = 0,
        RETENTION_NUM = 1,
    }
}
