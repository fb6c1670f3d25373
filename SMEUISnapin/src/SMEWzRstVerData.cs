/*
 * Holds a server string plus two flags, defaulting to null and false.
 */
namespace SMEUISnapin
{
    public class SMEWzRstVerData
    {
        public string m_strVerServer = null;
        public bool m_bVerLog;
        public bool m_bExhVer = false;
    }
}
