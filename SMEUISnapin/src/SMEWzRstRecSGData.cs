/*
 * Holds a destination server, an SMERtSGOption value and a nested SMEWzRstNewSGData.
 */
namespace SMEUISnapin
{
    public class SMEWzRstRecSGData
    {
        public string m_strDestServer;
        public SMERtSGOption m_rsgOption;
        public SMEWzRstNewSGData m_rsgNew;
    }
}
