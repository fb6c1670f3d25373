/*
 * Reads the detailed_logging_for_sme app setting; SmeMsgHandler.FormatEx uses it to choose between
 * short and detailed exception text.
 */
using System;
using System.Configuration;


namespace SMEUICommon
{
    public class SmeConfigMgr
    {
        #region Detailed exception loggin for SME 
        public static bool DetailedExceptionLogging()
        {
            try
            {
                String detail_logging = ConfigurationManager.AppSettings["detailed_logging_for_sme"];
                if (string.IsNullOrEmpty(detail_logging))
                    return false;

                // Both sides are lowercased, so "YES" or "Yes" turns it on. Any other value, "no",
                // a missing key or a read failure gives false.
                if (detail_logging.ToLower() == "yes".ToLower())
                    return true;

                if (detail_logging.ToLower() == "no".ToLower())
                    return false;

                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion
    }
}
