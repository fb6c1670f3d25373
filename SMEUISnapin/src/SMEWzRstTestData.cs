/*
 * Holds two independent boolean flags, both false by default.
 */
namespace SMEUISnapin
{
    public class SMEWzRstTestData
    {
        public bool m_bIsTestRestore;
        public bool m_bCkCurrentLogs;
    }
}
