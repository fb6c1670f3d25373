/*
 * Plain data holder with one server string field, null by default.
 */
namespace SMEUISnapin
{
    public class SMEWzRstBkupData
    {
        public string m_strServer = null;
    }
}
