using System;
using System.Linq;
using System.ServiceModel;
using System.Runtime.Serialization;
using System.Runtime.InteropServices;

namespace SMBCInterfaces
{
    /// <summary>
    /// This object contains information about the result of an operation
    /// </summary>
    [DataContract, Serializable, ComVisible(true)]
    public class SMResult
    {
        [DataMember]
        public int ErrorCode;

        [DataMember]
        public string StackTrace = string.Empty;

        [DataMember]
        public string Detail = string.Empty;

        [DataMember]
        public string Message = string.Empty;

        /// <summary>
        /// Explicit conversion from SMResult to int type.
        /// </summary>
        /// <param name="smRes"></param>
        /// <returns></returns>
        public static explicit operator int(SMResult smRes)
        {
            // A null result converts to -1, so callers can tell it from success (0).
            if (smRes == null)
            {
                return -1;
            }
            return smRes.ErrorCode;
        }

        /// <summary>
        /// This is the constructor
        /// </summary>
        public SMResult()
        {
            // Members keep their empty defaults in the other constructors unless given, so only
            // explicitly passed strings may be null.
            ErrorCode = 0;
            Message = string.Empty;
            Detail = string.Empty;
            StackTrace = string.Empty;
        }

        /// <summary>
        /// This is the constructor
        /// </summary>
        /// <param name="ErrorCode">The error code</param>
        /// <param name="Message">The error message</param>
        public SMResult(int ErrorCode, string Message)
        {
            this.ErrorCode = ErrorCode;
            this.Message = Message;
        }

        /// <summary>
        /// This is the constructor
        /// </summary>
        /// <param name="ErrorCode">The error code</param>
        /// <param name="Message">The error message</param>
        /// <param name="StackTrace">The stack trace</param>
        public SMResult(int ErrorCode, string Message, string StackTrace)
        {
            this.ErrorCode = ErrorCode;
            this.Message = Message;
            this.StackTrace = StackTrace;
        }

        /// <summary>
        /// This is the constructor
        /// </summary>
        /// <param name="ErrorCode">The error code</param>
        /// <param name="Message">The error message</param>
        /// <param name="Detail">The error details</param>
        /// <param name="StackTrace">The stack trace</param>
        public SMResult(int ErrorCode, string Message, string Detail, string StackTrace)
        {
            this.ErrorCode = ErrorCode;
            this.Message = Message;
            this.Detail = Detail;
            this.StackTrace = StackTrace;
        }

        #region other defined constructors
        /// <summary>
        /// This is a convenience constructor
        /// </summary>
        /// <param name="Message">The error message</param>
        public SMResult(string Message)
        {
            this.Message = Message;
        }

        /// <summary>
        ///This is a convenience constructor
        /// </summary>
        /// <param name="ErrorCode">The error code</param>
        public SMResult(int ErrorCode)
        {
            this.ErrorCode = ErrorCode;
        }

        /// <summary>
        /// This is a convenience constructor
        /// </summary>
        /// <param name="e">Managed exception thrown inside SM Code</param>
        public SMResult(Exception e)
        {
            // The exception's HRESULT is kept as the error code, so this result does not read as success.
            ErrorCode = Marshal.GetHRForException(e);
            Message = e.Message;
            Detail = e.Source;
            StackTrace = e.StackTrace;
        }

        /// <summary>
        /// This is a convenience constructor
        /// </summary>
        /// <param name="e">COM exception</param>
        public SMResult(COMException e)
        {
            Message = e.Message;
            Detail = e.Source;
            // The COM HRESULT is kept as the error code.
            ErrorCode = e.ErrorCode;
            StackTrace = e.StackTrace;
        }
        #endregion
    }
}
