/*
 * Carries error information in two shapes that copy into each other: SMException, an Exception
 * subtype that keeps nine values in its own fields and writes them through ISerializable, and
 * SMErrorDetails, a data contract with the same nine properties. SMException constructors fill it
 * from codes and messages, from an SMErrorDetails, from a status value, or from any .NET exception
 * through HandleException, which picks fields by the exception's runtime type. FormatException
 * turns a filled object into display text from Message, ErrorCode, Description, Detail and
 * Resolution, with labels taken from SMEStrings.StringTable.
 */
using System;
using System.Linq;
using System.Text;
using System.Management;
using System.ServiceModel;
using System.Runtime.Serialization;
using System.Runtime.InteropServices;

namespace SMBCInterfaces
{
    /// <summary>
    /// This object contains information related to exceptions thrown
    /// </summary>
    [Serializable, ComVisible(true)]
    public class SMException : Exception
    {
        /// <summary>
        /// Backing fields start at 0 or an empty string, so a constructor that sets only some
        /// values leaves the rest empty rather than null.
        /// </summary>
        protected int nErrorCode = 0;

        protected string strType = string.Empty;

        protected string strHelpLink = string.Empty;

        protected string strSource = string.Empty;

        protected string strResolution = string.Empty;

        protected string strDescription = string.Empty;

        protected string strStackTrace = string.Empty;

        protected string strDetail = string.Empty;

        protected string strMessage = string.Empty;

        [DataMember]
        public string Type
        {
            get
            {
                return strType;
            }
            set
            {
                strType = value;
            }
        }

        /// <summary>
        /// HelpLink, Source, StackTrace and Message reuse the names of virtual Exception properties
        /// without override, so they hide them: a reference typed as SMException reads these
        /// fields, while one typed as Exception reads the base values, which the public
        /// constructors leave at their defaults.
        /// </summary>
        [DataMember]
        public string HelpLink
        {
            get
            {
                return strHelpLink;
            }
            set
            {
                strHelpLink = value;
            }
        }

        [DataMember]
        public string Source
        {
            get
            {
                return strSource;
            }
            set
            {
                strSource = value;
            }
        }

        [DataMember]
        public string Resolution
        {
            get
            {
                return strResolution;
            }
            set
            {
                strResolution = value;
            }
        }

        [DataMember]
        public string Description
        {
            get
            {
                return strDescription;
            }
            set
            {
                strDescription = value;
            }
        }

        /// <summary>
        /// Holds copied text, not the trace the runtime records when this object is thrown; that
        /// trace is reachable only through the base Exception property.
        /// </summary>
        [DataMember]
        public string StackTrace
        {
            get
            {
                return strStackTrace;
            }
            set
            {
                strStackTrace = value;
            }
        }

        [DataMember]
        public string Detail
        {
            get
            {
                return strDetail;
            }
            set
            {
                strDetail = value;
            }
        }

        [DataMember]
        public string Message
        {
            get
            {
                return strMessage;
            }
            set
            {
                strMessage = value;
            }
        }

        /// <summary>
        /// Holds whatever number the creator supplied, such as a COM HRESULT from HandleException,
        /// a cast status value or a caller's code; FormatException treats 0 as no code.
        /// </summary>
        [DataMember]
        public int ErrorCode
        {
            get
            {
                return nErrorCode;
            }
            set
            {
                nErrorCode = value;
            }
        }

        /// <summary>
        /// This is the constructor
        /// </summary>
        public SMException()
        {
            // Repeats the field initializers, so Message stays empty, unlike the SMErrorDetails
            // default constructor, which loads a string table entry.
            ErrorCode = 0;
            Message = string.Empty;
            Detail = string.Empty;
            StackTrace = string.Empty;
        }

        /// <summary>
        /// This is the constructor
        /// </summary>
        /// <param name="ex">An SMErrorDetails object</param>
        public SMException(SMErrorDetails ex)
        {
            // The string table entry is loaded first so a null argument still leaves Message set
            // from the table; for a non-null argument it is overwritten below.
            Message = SMEStrings.StringTable.GetString("SMBCINTERFACES_UNKNOWNERROR_1");
            if (ex == null)
                return;

            // Copies all nine values, mirroring SMErrorDetails(SMException), so converting an
            // SMException to SMErrorDetails and back keeps every field.
            Message = ex.Message;
            ErrorCode = ex.ErrorCode;
            Type = ex.Type;
            HelpLink = ex.HelpLink;
            Source = ex.Source;
            Resolution = ex.Resolution;
            Description = ex.Description;
            StackTrace = ex.StackTrace;
            Detail = ex.Detail;
        }

        /// <summary>
        /// This is the constructor
        /// </summary>
        /// <param name="ErrorCode">The error code</param>
        /// <param name="Message">The error message</param>
        public SMException(int ErrorCode, string Message)
        {
            // Values not passed keep their empty initial strings; a null Message is stored as
            // null, which FormatException skips through IsNullOrEmpty.
            this.ErrorCode = ErrorCode;
            this.Message = Message;
        }

        /// <summary>
        /// This is the constructor
        /// </summary>
        /// <param name="ErrorCode">The error code</param>
        /// <param name="Message">The error message</param>
        /// <param name="StackTrace">The stack trace</param>
        public SMException(int ErrorCode, string Message, string StackTrace)
        {
            this.ErrorCode = ErrorCode;
            this.Message = Message;
            this.StackTrace = StackTrace;
        }

        /// <summary>
        /// This is the constructor
        /// </summary>
        /// <param name="ErrorCode">The error code</param>
        /// <param name="Message">The error messae</param>
        /// <param name="Detail">The error details</param>
        /// <param name="StackTrace">The stack trace</param>
        public SMException(int ErrorCode, string Message, string Detail, string StackTrace)
        {
            this.ErrorCode = ErrorCode;
            this.Message = Message;
            this.Detail = Detail;
            this.StackTrace = StackTrace;
        }

        /// <summary>
        /// This is a convenience constructor
        /// </summary>
        /// <param name="Message">The error message</param>
        public SMException(string Message)
        {
            this.Message = Message;
        }

        /// <summary>
        /// This is a convenience constructor
        /// </summary>
        /// <param name="ErrorCode">The error code</param>
        public SMException(int ErrorCode)
        {
            // Message stays empty, and FormatException prints the code only after a non-empty
            // Message, so this object formats to an empty string unless Description, Detail or
            // Resolution are set later.
            this.ErrorCode = ErrorCode;
        }

        /// <summary>
        /// This is the serialization constructor
        /// </summary>
        /// <param name="info">Serialization data</param>
        /// <param name="context">Streaming context</param>
        protected SMException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Reads the nine values under the same keys GetObjectData writes; SerializationInfo
            // throws when a key is missing, so renaming a key on one side alone breaks
            // deserialization.
            nErrorCode = info.GetInt32("SMErrorCode");
            strType = info.GetString("SMType");
            strHelpLink = info.GetString("SMHelpLink");
            strSource = info.GetString("SMSource");
            strResolution = info.GetString("SMResolution");
            strDescription = info.GetString("SMDescription");
            strStackTrace = info.GetString("SMStackTrace");
            strDetail = info.GetString("SMDetail");
            strMessage = info.GetString("SMMessage");
        }

        /// <summary>
        /// This function writes the object's details for serialization
        /// </summary>
        /// <param name="info">Serialization data</param>
        /// <param name="context">Streaming context</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The base call stores the standard Exception state under names such as Message and
            // Source; adding one of those names again would throw, and the SM prefix keeps these
            // nine keys apart from them.
            base.GetObjectData(info, context);
            info.AddValue("SMErrorCode", nErrorCode);
            info.AddValue("SMType", strType);
            info.AddValue("SMHelpLink", strHelpLink);
            info.AddValue("SMSource", strSource);
            info.AddValue("SMResolution", strResolution);
            info.AddValue("SMDescription", strDescription);
            info.AddValue("SMStackTrace", strStackTrace);
            info.AddValue("SMDetail", strDetail);
            info.AddValue("SMMessage", strMessage);
        }

        /// <summary>
        /// This is convenience constructor
        /// </summary>
        /// <param name="e">Exception object</param>
        public SMException(Exception e)
        {
            // All values come from HandleException; a null e leaves every field at its initial
            // value.
            HandleException(e);
        }

        /// <summary>
        /// This is a convenience constructor
        /// </summary>
        /// <param name="e">Exception object</param>
        /// <param name="strMsg">Additional message</param>
        public SMException(Exception e, string strMsg)
        {
            // The extra text goes in front with a newline: strMsg "Backup failed" with an inner
            // message "Access denied" gives "Backup failed\nAccess denied"; a null strMsg
            // concatenates as empty and leaves a leading newline.
            HandleException(e);
            Message = strMsg + "\n" + Message;
        }

        /// <summary>
        /// This is a convenience constructor
        /// </summary>
        /// <param name="status">Status object from SD</param>
        /// <param name="strSdMsg">Message from SD</param>
        /// <param name="strMsg">Additional message</param>
        public SMException(SmSdOpStatus status, string strSdMsg, string strMsg)
        {
            // Message holds the caller's text, Detail the string table prefix followed by
            // strSdMsg, and ErrorCode the numeric value of status.
            Message = strMsg;
            if (strSdMsg == null)
                strSdMsg = string.Empty;
            Detail = SMEStrings.StringTable.GetString("SMBCINTERFACES_SNAPDRIVEERROR_57") + strSdMsg;
            ErrorCode = (int)status;
        }

        /// <summary>
        /// This function formats an SMException object into a string
        /// </summary>
        /// <param name="ex">SMException object</param>
        /// <returns>string containing formatted SMException</returns>
        public static string FormatException(SMException ex)
        {
            // Builds up to three parts in order: the message line with an optional code, a labeled
            // details block, then the resolution; parts whose sources are empty are left out, and
            // a null ex gives an empty string.
            string strTemp = string.Empty;
            if (ex == null)
                return strTemp;
            if (!string.IsNullOrEmpty(ex.Message))
            {
                strTemp += (ex.Message);
                // The code is added only inside the message branch, so an empty Message drops
                // ErrorCode from the output; the table entry serves as a format string with
                // ErrorCode as its one argument.
                if (ex.ErrorCode != 0)
                    strTemp += string.Format(SMEStrings.StringTable.GetString("SMBCINTERFACES_ERRORCODE_28"), ex.ErrorCode);
                strTemp += "\n";
            }
            // Description and Detail each end with a newline and share one label, which is added
            // only when at least one of them is non-empty.
            string strTemp2 = string.Empty;
            if (!string.IsNullOrEmpty(ex.Description))
                strTemp2 += ex.Description + "\n";
            if (!string.IsNullOrEmpty(ex.Detail))
                strTemp2 += ex.Detail + "\n";
            if (!string.IsNullOrEmpty(strTemp2))
                strTemp += SMEStrings.StringTable.GetString("SMBCINTERFACES_DETAILS_13") + strTemp2;
            // Resolution comes last with no trailing newline. Example: Message "Restore failed",
            // ErrorCode 5, empty Description, Detail "disk full", Resolution "free space" yields
            // "Restore failed", the code text for 5, "\n", the details label, "disk full\n", the
            // resolution label, "free space".
            if (!string.IsNullOrEmpty(ex.Resolution))
                strTemp += SMEStrings.StringTable.GetString("SMBCINTERFACES_RESOLUTION_32") + ex.Resolution;
            return strTemp;
        }

        /// <summary>
        /// This function initializes the SMException object with details from a .NET exception
        /// </summary>
        /// <param name="ex">Exception object</param>
        public void HandleException(Exception ex)
        {
            // Overwrites only the fields its matching branch sets; everything else keeps its
            // current value, so calling this on an already filled object can mix values from two
            // exceptions. A null ex changes nothing.
            if (ex == null)
                return;
            // FaultException derives from CommunicationException, which the next test also
            // matches; the two branches copy the same five values, and neither copies an error
            // code.
            if (ex is FaultException)
            {
                FaultException e = ex as FaultException;

                HelpLink = e.HelpLink;
                Message = e.Message;
                Source = e.Source;
                StackTrace = e.StackTrace;
                Type = e.GetType().ToString();
            }
            else if (ex is CommunicationException)
            {
                CommunicationException e = ex as CommunicationException;

                HelpLink = e.HelpLink;
                Message = e.Message;
                Source = e.Source;
                StackTrace = e.StackTrace;
                Type = e.GetType().ToString();
            }
            else if (ex is COMException)
            {
                COMException e = ex as COMException;

                HelpLink = e.HelpLink;
                Message = e.Message;
                Source = e.Source;
                StackTrace = e.StackTrace;
                Type = e.GetType().ToString();
                // ExternalException.ErrorCode is the COM HRESULT, so failure codes with the high
                // bit set arrive here as negative ints.
                ErrorCode = e.ErrorCode;
            }
            else if (ex is SMException)
            {
                SMException e = ex as SMException;
                HelpLink = e.HelpLink;
                Message = e.Message;
                Source = e.Source;
                StackTrace = e.StackTrace;
                // Type becomes the runtime type name of e, such as "SMBCInterfaces.SMException",
                // rather than the Type value stored in e; every other value is copied across.
                Type = e.GetType().ToString();
                Resolution = e.Resolution;
                Description = e.Description;
                Detail = e.Detail;
                ErrorCode = e.ErrorCode;
            }
            else if (ex is ManagementException)
            {
                ManagementException e = ex as ManagementException;

                HelpLink = e.HelpLink;
                Message = e.Message;
                Source = e.Source;
                StackTrace = e.StackTrace;
                Type = e.GetType().ToString();
                // GetBaseException returns the innermost exception, or e itself when there is no
                // inner one, so then the message repeats: "Not found" becomes "Not found\n[Not
                // found]\n".
                Exception baseException = e.GetBaseException();
                if (baseException != null)
                    Message = Message + "\n[" + baseException.Message + "]\n";
            }
            else
            {
                // Other exceptions supply only Message, Source, StackTrace and HelpLink; Type and
                // ErrorCode keep their values. StackTrace is null for an exception that was never
                // thrown.
                Message = ex.Message;
                Source = ex.Source;
                StackTrace = ex.StackTrace;
                HelpLink = ex.HelpLink;
            }
        }
    }

    /// <summary>
    /// This object contains information related to exceptions thrown
    /// </summary>
    [DataContract]
    public class SMErrorDetails
    {
        /// <summary>
        /// Holds the same nine values as SMException in a data contract serialized through the
        /// DataMember properties; DataContractSerializer runs no constructor or initializer when
        /// reading, so members missing from the data arrive as null or 0.
        /// </summary>
        protected int nErrorCode = 0;

        protected string strType = string.Empty;

        protected string strHelpLink = string.Empty;

        protected string strSource = string.Empty;

        protected string strResolution = string.Empty;

        protected string strDescription = string.Empty;

        protected string strStackTrace = string.Empty;

        protected string strDetail = string.Empty;

        protected string strMessage = string.Empty;

        [DataMember]
        public string Type
        {
            get
            {
                return strType;
            }
            set
            {
                strType = value;
            }
        }

        [DataMember]
        public string HelpLink
        {
            get
            {
                return strHelpLink;
            }
            set
            {
                strHelpLink = value;
            }
        }

        [DataMember]
        public string Source
        {
            get
            {
                return strSource;
            }
            set
            {
                strSource = value;
            }
        }

        [DataMember]
        public string Resolution
        {
            get
            {
                return strResolution;
            }
            set
            {
                strResolution = value;
            }
        }

        [DataMember]
        public string Description
        {
            get
            {
                return strDescription;
            }
            set
            {
                strDescription = value;
            }
        }

        [DataMember]
        public string StackTrace
        {
            get
            {
                return strStackTrace;
            }
            set
            {
                strStackTrace = value;
            }
        }

        [DataMember]
        public string Detail
        {
            get
            {
                return strDetail;
            }
            set
            {
                strDetail = value;
            }
        }

        [DataMember]
        public string Message
        {
            get
            {
                return strMessage;
            }
            set
            {
                strMessage = value;
            }
        }

        [DataMember]
        public int ErrorCode
        {
            get
            {
                return nErrorCode;
            }
            set
            {
                nErrorCode = value;
            }
        }

        /// <summary>
        /// This is the constructor
        /// </summary>
        public SMErrorDetails()
        {
            // Unlike the SMException default constructor, this starts Message from the string
            // table, so a details object built without data still carries that text.
            Message = SMEStrings.StringTable.GetString("SMBCINTERFACES_UNKNOWNERROR_1");
        }

        /// <summary>
        /// This is the constructor
        /// </summary>
        /// <param name="ex">An SMException object</param>
        public SMErrorDetails(SMException ex)
        {
            // Mirrors SMException(SMErrorDetails): the table entry covers a null argument, then
            // all nine values are copied.
            Message = SMEStrings.StringTable.GetString("SMBCINTERFACES_UNKNOWNERROR_1");
            if (ex == null)
                return;

            Message = ex.Message;
            ErrorCode = ex.ErrorCode;
            Type = ex.Type;
            HelpLink = ex.HelpLink;
            Source = ex.Source;
            Resolution = ex.Resolution;
            Description = ex.Description;
            StackTrace = ex.StackTrace;
            Detail = ex.Detail;
        }
    }
}
