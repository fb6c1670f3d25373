/*
 * Builds display text from an exception: FormatException returns only its message, while
 * FormatExceptionEx also appends the source and stack trace through string-table format strings.
 */
using Microsoft.ManagementConsole;
using SMUIBaseLib;using SMEStrings;
using System;

namespace SMBCUILib
{
    public class SMExceptionHandler
    {
        public static string FormatException(Exception ex)
        {
            // Starting empty means a null exception or blank message yields an empty string rather
            // than null.
            string strMsg = string.Empty;
            if (ex == null)
            {
                return strMsg;
            }
            if (!string.IsNullOrEmpty(ex.Message))
            {
                strMsg += ex.Message;
            }
            return strMsg;
        }

        public static string FormatExceptionEx(Exception ex)
        {
            string strMsg = string.Empty;
            if (ex == null)
            {
                return strMsg;
            }
            if (!string.IsNullOrEmpty(ex.Message))
            {
                strMsg += ex.Message;
            }
            // Each extra part is appended only when non-empty, so a missing source or stack trace
            // adds no label text.
            if (!string.IsNullOrEmpty(ex.Source))
            {
                strMsg += string.Format(StringTable.GetString("SMBCUILIB_SOURCE0N_6"), ex.Source);
            }
            if (!string.IsNullOrEmpty(ex.StackTrace))
            {
                strMsg += string.Format(StringTable.GetString("SMBCUILIB_STACKTRACE0N_7"), ex.StackTrace);
            }
            return strMsg;
        }
    }
}
