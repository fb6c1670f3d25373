/*
 * Pairs a backup string with an SMERstType value.
 */
namespace SMEUISnapin
{
    public class SMEWzRstTypeData
    {
        public string m_strBkUp;
        public SMERstType m_rtType;
    }
}
