namespace SMBCCommonLib
{
    using System.Diagnostics.CodeAnalysis;
    using System.Security;
    using System.Management.Automation; 

    public static class SMEHResults
    {
		/// <summary>
		/// Check hr is success.
		/// </summary>
        public static bool _SUCCEEDED(int hr)
        {
            // Follows the HRESULT convention that any non-negative value, including S_FALSE (1),
            // counts as success.
            return (hr >= 0);
        }

		/// <summary>
		/// Check hr is failed.
		/// </summary>
        public static bool _FAILED(int hr)
        {
            // A negative value, meaning the severity bit is set, counts as failure.
            return (hr < 0);
        }
    }
}
