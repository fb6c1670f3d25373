/*
 * Plain holder for a name, log and system paths, matching copy paths, and three flags, two
 * explicitly false.
 */
namespace SMEUISnapin
{
    public class SMEWzRstNewSGData
    {
        public string m_strSGName;
        public string m_strLogPath;
        public string m_strSysPath;
        public bool m_bLCR;
        public string m_strCpyLogPath;
        public string m_strCpySysPath;
        public bool m_bZeroDBPages = false;
        public bool m_bCirLogging = false;
    }
}
