/*
 * Same shape as SMEWzRstRecSGData: destination server, option value and nested SMEWzRstNewSGData.
 */
namespace SMEUISnapin
{
    public class SMEWzRstSGData
    {
        public string m_strDestServer;
        public SMERtSGOption m_sgOption;
        public SMEWzRstNewSGData m_rsgNew;
    }
}
