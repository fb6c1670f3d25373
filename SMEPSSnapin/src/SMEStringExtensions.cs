using SMEUICommon;

namespace SMEPSSnapin
{
    /// <summary>
    /// string.Valid(): the extension form of SMSTR.Valid used by the cmdlets.
    /// </summary>
    public static class SMEStringExtensions
    {
        public static bool Valid(this string str)
        {
            return SMSTR.Valid(str);
        }
    }
}
