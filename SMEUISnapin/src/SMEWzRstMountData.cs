/*
 * Holds a single boolean flag, false by default.
 */
namespace SMEUISnapin
{
    public class SMEWzRstMountData
    {
        public bool m_bMounttAftRes;
    }
}
