/*
 * Turns exceptions, mostly WCF ones, into display text and numeric codes for the UI. Format picks
 * a short formatter for each exception type. FormatEx picks a longer one that adds source, stack
 * trace and inner message, but only when SmeConfigMgr reports detailed logging on. Dispatch
 * compares exact runtime types, so a subclass that is not matched by name falls through to the
 * generic formatter. Faults carrying an SmException detail are rendered from that detail's
 * message, code, description, detail and resolution, and every formatter returns an empty string
 * for null.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Resources;
using System.ServiceModel;
using GaldaLor.SnapManager.SMEServices;
using SMEStrings;
using System.Runtime.InteropServices;

namespace SMEUICommon
{
    public class SmeMsgHandler
    {
        
        /// <summary>
        /// For FaultException&lt;SmException&gt; the code is the detail's ErrorCode. Every other
        /// type gets the HRESULT the runtime maps the exception to. Any exception while reading it,
        /// including from a null ex or a null Detail, is swallowed and leaves 0.
        /// </summary>
        public static UInt32 GetHResult(Exception ex)
        {
            int hr = 0;
            try
            {
                Type exType = ex.GetType();
                if (exType == typeof(ProtocolException))
                {
                    hr = Marshal.GetHRForException(ex);
                }
                else if (exType == typeof(CommunicationException))
                {
                    hr = Marshal.GetHRForException(ex);
                }
                else if (exType == typeof(FaultException<SmException>))
                {
                    FaultException<SmException> sme = ex as FaultException<SmException>;
                    hr = sme.Detail.ErrorCode;
                }
                else if (exType == typeof(FaultException))
                {
                    hr = Marshal.GetHRForException(ex);
                }
                else
                {
                    hr = Marshal.GetHRForException(ex);
                }
            }
            catch (Exception)
            {
            }
            // The int is reinterpreted as unsigned in the default unchecked context, so for
            // example -1 becomes 4294967295.
            return (UInt32)hr;
        }

        /// <summary>
        /// Short generic form: just the exception's Message, or empty when there is none.
        /// </summary>
        public static string FormatException(Exception ex)
        {
            string strMessage = string.Empty;
            if (ex == null)
                return strMessage;

            if (!string.IsNullOrEmpty(ex.Message))
                strMessage += ex.Message;


            return strMessage;
        }

        /// <summary>
        /// The Message is followed directly, with no separator, by labelled Source and StackTrace
        /// lines, each ending in a newline. Parts whose value is empty are left out; for example,
        /// Message "Boom" with only Source "App" gives "Boom" + source label + "App\n".
        /// </summary>
        public static string FormatExceptionEx(Exception ex)
        {
            string strMessage = string.Empty;
            if (ex == null)
                return strMessage;

            if (!string.IsNullOrEmpty(ex.Message))
                strMessage += ex.Message;

            if (!string.IsNullOrEmpty(ex.Source))
                strMessage += StringTable.GetString("SMBCINTERFACES_SOURCE_23") + ex.Source + "\n";

            if (!string.IsNullOrEmpty(ex.StackTrace))
                strMessage += StringTable.GetString("SMBCINTERFACES_STACKTRACE_24") + ex.StackTrace + "\n";

            return strMessage;
        }



        /// <summary>
        /// Format uses this even in short mode, so a ProtocolException always shows source, stack
        /// trace and the inner exception's message. FormatEx has no ProtocolException branch and
        /// its CommunicationException test is exact, so there it goes to FormatExceptionEx and the
        /// inner message is not shown.
        /// </summary>
        public static string FormatProtocolException(ProtocolException ex)
        {
            string strMessage = string.Empty;
            if (ex == null)
                return strMessage;

            if (!string.IsNullOrEmpty(ex.Message))
                strMessage += ex.Message;

            if (!string.IsNullOrEmpty(ex.Source))
                strMessage += StringTable.GetString("SMBCINTERFACES_SOURCE_23") + ex.Source + "\n";

            if (!string.IsNullOrEmpty(ex.StackTrace))
                strMessage += StringTable.GetString("SMBCINTERFACES_STACKTRACE_24") + ex.StackTrace + "\n";

            if ((ex.InnerException != null) && !string.IsNullOrEmpty(ex.InnerException.Message))
                strMessage += StringTable.GetString("SMBCINTERFACES_DETAILS_13") + ex.InnerException.Message + "\n";

            return strMessage;
        }



        /// <summary>
        /// Short form: Message only.
        /// </summary>
        public static string FormatCommunicationException(CommunicationException ex)
        {
            string strMessage = string.Empty;
            if (ex == null)
                return strMessage;

            if (!string.IsNullOrEmpty(ex.Message))
                strMessage += ex.Message;

            return strMessage;
        }

        /// <summary>
        /// Same layout as FormatProtocolException: message, source, stack trace, then the inner
        /// exception's message under a details label.
        /// </summary>
        public static string FormatCommunicationExceptionEx(CommunicationException ex)
        {
            string strMessage = string.Empty;
            if (ex == null)
                return strMessage;

            if (!string.IsNullOrEmpty(ex.Message))
                strMessage += ex.Message;

            if (!string.IsNullOrEmpty(ex.Source))
                strMessage += StringTable.GetString("SMBCINTERFACES_SOURCE_23") + ex.Source + "\n";

            if (!string.IsNullOrEmpty(ex.StackTrace))
                strMessage += StringTable.GetString("SMBCINTERFACES_STACKTRACE_24") + ex.StackTrace + "\n";

            if ((ex.InnerException != null) && (!string.IsNullOrEmpty(ex.InnerException.Message)))
                strMessage += StringTable.GetString("SMBCINTERFACES_DETAILS_13") + ex.InnerException.Message + "\n";

            return strMessage;
        }
        
        /// <summary>
        /// Short form: Message only.
        /// </summary>
        public static string FormatFaultException(FaultException ex)
        {
            string strMessage = string.Empty;
            if (ex == null)
                return strMessage;

            if (!string.IsNullOrEmpty(ex.Message))
                strMessage += ex.Message;            

            return strMessage;
        }


        /// <summary>
        /// Same layout as FormatCommunicationExceptionEx, applied to a plain FaultException.
        /// </summary>
        public static string FormatFaultExceptionEx(FaultException ex)
        {
            string strMessage = string.Empty;
            if (ex == null)
                return strMessage;

            if (!string.IsNullOrEmpty(ex.Message))
                strMessage += ex.Message;

            if (!string.IsNullOrEmpty(ex.Source))
                strMessage += StringTable.GetString("SMBCINTERFACES_SOURCE_23") + ex.Source + "\n";

            if (!string.IsNullOrEmpty(ex.StackTrace))
                strMessage += StringTable.GetString("SMBCINTERFACES_STACKTRACE_24") + ex.StackTrace + "\n";

            if ((ex.InnerException != null) && !string.IsNullOrEmpty(ex.InnerException.Message))
                strMessage += StringTable.GetString("SMBCINTERFACES_DETAILS_13") + ex.InnerException.Message + "\n";

            return strMessage;
        }

        /// <summary>
        /// The fault's own Message is ignored and only the SmException detail is shown; a null
        /// Detail gives an empty string.
        /// </summary>
        public static string FormatSMFaultException(FaultException<SmException> ex)
        {
            string strMessage = string.Empty;
            if (ex == null)
                return strMessage;            

           if (ex.Detail != null)
            {
                string strDetail = FormatSMException(ex.Detail);
                strMessage += strDetail;
            }
            

            return strMessage;
        }

        /// <summary>
        /// Renders the detail in extended form, then the fault's own Source, StackTrace and inner
        /// message under WCF-specific labels.
        /// </summary>
        public static string FormatSMFaultExceptionEx(FaultException<SmException> ex)
        {
            string strMessage = string.Empty;
            if (ex == null)
                return strMessage;

            if (ex.Detail != null)
            {
                string strDetail = FormatSMExceptionEx(ex.Detail);
                strMessage += strDetail;
            }

            if (!string.IsNullOrEmpty(ex.Source))
                strMessage += StringTable.GetString("SMBCINTERFACES_WCFERRORSOURCE_25") + ex.Source + "\n";

            if (!string.IsNullOrEmpty(ex.StackTrace))
                strMessage += StringTable.GetString("SMBCINTERFACES_WCFSTACKTRACE_26") + ex.StackTrace + "\n";

            if ((ex.InnerException != null) && !string.IsNullOrEmpty(ex.InnerException.Message))
                strMessage += StringTable.GetString("SMBCINTERFACES_WCFINNEREXCEPTI_27") + ex.InnerException.Message + "\n";

            return strMessage;
        }


        /// <summary>
        /// Matches are exact type comparisons, so the order of the checks does not change the
        /// result. Anything unmatched, including a FaultException with another detail type, goes to
        /// FormatException.
        /// </summary>
        public static string Format(Exception ex)
        {
            if (ex == null)
                return string.Empty;

            Type exType = ex.GetType();
            if (exType == typeof(ProtocolException))
            {
                return FormatProtocolException(ex as ProtocolException);
            }
            else if (exType == typeof(CommunicationException))
            {
                return FormatCommunicationException(ex as CommunicationException);
            }
            else if (exType == typeof(FaultException<SmException>))
            {
                return FormatSMFaultException(ex as FaultException<SmException>);
            }
            else if (exType == typeof(FaultException))
            {
                return FormatFaultException(ex as FaultException);                
            }
            else
                return FormatException(ex);
        }

        

        /// <summary>
        /// With detailed logging off this returns the short Format text. If the setting check
        /// throws, the exception is ignored and the extended form is produced.
        /// </summary>
        public static string FormatEx(Exception ex)
        {
            try
            {
                if (SmeConfigMgr.DetailedExceptionLogging() == false)
                    return Format(ex);
            }
            catch (Exception) { }

            // Needed on the detailed path, since the config check above runs before any null test.
            if (ex == null)
                return string.Empty;

            Type exType = ex.GetType();
            if (exType == typeof(CommunicationException))
            {
                return FormatCommunicationExceptionEx(ex as CommunicationException);
            }
            else if (exType == typeof(FaultException<SmException>))
            {
                return FormatSMFaultExceptionEx(ex as FaultException<SmException>);
            }
            else if (exType == typeof(FaultException))
            {
                return FormatFaultExceptionEx(ex as FaultException);
            }
            else
                return FormatExceptionEx(ex);
        }
        #region SmException message format

        /// <summary>
        /// The message is added with the error code and a newline only when Message is non-empty,
        /// so a code with no message is never shown. Description and detail follow under one
        /// error-information label, then resolution, source and stack trace, which get no trailing
        /// newline. For example, Message "Backup failed", ErrorCode 5 and Description "Disk full"
        /// give "Backup failed" + code text + "\n" + label + "Disk full\n".
        /// </summary>
        public static string FormatSMExceptionEx(SmException ex)
        {
            string strMessage = string.Empty;
            if (ex == null)
                return strMessage;

            if (!string.IsNullOrEmpty(ex.Message))
            {
                strMessage += ex.Message;
                // A zero code is omitted; otherwise its text is inserted into the localized
                // error-code template.
                if (ex.ErrorCode != 0)
                {
                    strMessage += string.Format(StringTable.GetString("SMBCINTERFACES_ERRORCODE_28"), ex.ErrorCode.ToString());
                }

                strMessage += "\n";
            }

            // The error-information label appears only if at least one of Description or Detail is
            // non-empty.
            string strSMDetail = string.Empty;
            if (!string.IsNullOrEmpty(ex.Description))
                strSMDetail += ex.Description + "\n";
            if (!string.IsNullOrEmpty(ex.Detail))
                strSMDetail += ex.Detail + "\n";
            if (!string.IsNullOrEmpty(strSMDetail))
                strMessage += StringTable.GetString("SMBCINTERFACES_ERRORINFORMATIO_31") + strSMDetail;

            if (!string.IsNullOrEmpty(ex.Resolution))
                strMessage += StringTable.GetString("SMBCINTERFACES_RESOLUTION_32") + ex.Resolution;

            if (!string.IsNullOrEmpty(ex.Source))
                strMessage += StringTable.GetString("SMBCINTERFACES_SOURCE_23") + ex.Source;

            if (!string.IsNullOrEmpty(ex.StackTrace))
                strMessage += StringTable.GetString("SMBCINTERFACES_STACKTRACE_24") + ex.StackTrace;

            return strMessage;
        }

        /// <summary>
        /// Same text as FormatSMExceptionEx without the Source and StackTrace parts.
        /// </summary>
        public static string FormatSMException(SmException ex)
        {
            string strMessage = string.Empty;
            if (ex == null)
                return strMessage;

            if (!string.IsNullOrEmpty(ex.Message))
            {
                strMessage += ex.Message;
                if (ex.ErrorCode != 0)
                    strMessage += string.Format(StringTable.GetString("SMBCINTERFACES_ERRORCODE_28"), ex.ErrorCode.ToString());

                strMessage += "\n";
            }

            string strSMDetail = string.Empty;
            if (!string.IsNullOrEmpty(ex.Description))
                strSMDetail += ex.Description + "\n";
            if (!string.IsNullOrEmpty(ex.Detail))
                strSMDetail += ex.Detail + "\n";
            if (!string.IsNullOrEmpty(strSMDetail))
                strMessage += StringTable.GetString("SMBCINTERFACES_ERRORINFORMATIO_31") + strSMDetail;

            if (!string.IsNullOrEmpty(ex.Resolution))
                strMessage += StringTable.GetString("SMBCINTERFACES_RESOLUTION_32") + ex.Resolution;

            return strMessage;
        }

        #endregion 

    }
}
