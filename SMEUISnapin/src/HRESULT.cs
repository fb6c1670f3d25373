namespace SMEUISnapin
{
    /// <summary>
    /// Result codes held as uint.
    /// </summary>
    public static class HRESULT
    {
        public const uint S_OK = 0;
        public const uint S_FALSE = 1;
        public const uint E_FAIL = 0x80004005;
    }
}
