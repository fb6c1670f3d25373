/*
 * Groups an SMERestoreType value with server, m_strSG and backup strings.
 */
namespace SMEUISnapin
{
    public class SMEWzRstOptionsData
    {
        public SMERestoreType m_ResType;
        public string m_strServer;
        public string m_strSG;
        public string m_strBkUp;
    }
}
