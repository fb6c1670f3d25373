namespace SMBCCommonLib
{
    using System.Management.Automation;
    using SMBCInterfaces;

    /// <summary>
    /// This class contains commonly used network helper functions.
    /// </summary>
    public class SMNetworkHelper
    {
        /// <summary>
        /// Message text compared against host lookup errors.
        /// </summary>
        public static string _host_unknown = "No such host is known";
    }
    /// <summary>
    /// This class contains commonly used Helper functions.
    /// </summary>
    class SMBCCommonHelper
    {

    }

    class SMStr
    {
        /*
         * Check if the string is valid.
         */
        public static bool IsValid(string strVal)
        {
            bool bRetVal = true;

            if (string.IsNullOrEmpty(strVal))
            {
                bRetVal = false;
            }
            else
            {
                bRetVal = true;
            }

            return bRetVal;
        }
    }
}
