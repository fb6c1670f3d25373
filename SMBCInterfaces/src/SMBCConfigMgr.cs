using System;
using System.Configuration;

namespace SMBCInterfaces
{
    /// <summary>
    /// This class is used to access application configuration
    /// </summary>
    public class SMBCConfigMgr
    {
        /// <summary>
        /// This function retrieves whether we should log backup/restore specific logs or not
        /// </summary>
        /// <returns></returns>
        public static bool NoDetailedExceptionLogging()
        {
            // Any failure reading configuration, such as a malformed config file, is swallowed and
            // treated as the switch being off.
            try
            {
                // The value is matched without regard to case, so "YES" and "Yes" both turn the
                // switch on.
                string isConfigured = ConfigurationManager.AppSettings["no_detailed_logging_for_bc"];

                // A missing or empty key means the switch is off.
                if (string.IsNullOrEmpty(isConfigured))
                {
                    //no_detailed_logging_for_bc key is not defined 
                    return (false);
                }
                else if (isConfigured.ToLower() == ("yes".ToLower()))
                {
                    return (true);
                }
                else if (isConfigured.ToLower() == ("no".ToLower()))
                {
                    // Any value other than yes, including no and misspellings, leaves the switch
                    // off.
                    return (false);
                }
                else
                    return (false);
            }
            catch (Exception)
            {
                return (false);
            }
        }

        /// <summary>
        /// This function retrieves whether we should configure security or not (while backup restore ADAM instance)
        /// </summary>
        /// <returns></returns>
        public static bool ConfigureSecurity()
        {
            // Same rules as NoDetailedExceptionLogging: only a case-insensitive "yes" returns
            // true, and every error or other value returns false.
            try
            {
                string isConfigured = ConfigurationManager.AppSettings["configure_security"];

                if (string.IsNullOrEmpty(isConfigured))
                {
                    //configure_security key is not defined 
                    return (false);
                }
                else if (isConfigured.ToLower() == ("yes".ToLower()))
                {
                    return (true);
                }
                else if (isConfigured.ToLower() == ("no".ToLower()))
                {
                    return (false);
                }
                else
                    return (false);
            }
            catch (Exception)
            {
                return (false);
            }
            catch
            {
                // The general catch follows the typed one and also maps non-CLS exceptions to
                // false.
                return (false);
            }
        }

        /// <summary>
        /// This function retreives whether we should configure dns record security or not (while backup restore ADAM instance)
        /// </summary>
        /// <returns></returns>
        public static bool ConfigureDNSRecordSecurity()
        {
            // Only a case-insensitive "yes" for configure_dnsrecord_security returns true; a
            // missing key, any other value or a read failure all return false.
            try
            {
                string isConfigured = ConfigurationManager.AppSettings["configure_dnsrecord_security"];

                if (string.IsNullOrEmpty(isConfigured))
                {
                    //configure_dnsrecord_security key is not defined 
                    return (false);
                }
                else if (isConfigured.ToLower() == ("yes".ToLower()))
                {
                    return (true);
                }
                else if (isConfigured.ToLower() == ("no".ToLower()))
                {
                    return (false);
                }
                else
                    return (false);
            }
            catch (Exception)
            {
                return (false);
            }
            catch
            {
                return (false);
            }
        }
    }
}
