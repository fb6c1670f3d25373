/*
 * Carries a numeric result code with message, detail and stack-trace text, and can be thrown as an
 * exception or serialized. It can be built from parts or from another exception, and it
 * round-trips through standard serialization under fixed keys. Both the int conversion and
 * Succedded treat a null result as failure, and Succedded also fails any negative code.
 */
using System;
using System.Runtime.Serialization;


namespace BralaDor
{
    [Serializable]
    public class SmResult : Exception
    {
        [DataMember()]
        public int ErrorCode;
        /// <summary>
        /// Null converts to -1, which keeps it consistent with Succedded treating a null result as
        /// a failure.
        /// </summary>
        public static explicit operator int(SmResult smRes)
        {
            if (smRes == null)
            {
                return -1;
            }

            return smRes.ErrorCode;
        }

        [DataMember()]
        public string StackTrace = string.Empty;
        [DataMember()]
        public string Detail = string.Empty;
        [DataMember()]
        public string Message = string.Empty;
		
        public SmResult()
        {
            ErrorCode = 0;
            Message = String.Empty;

            Detail = String.Empty;

            StackTrace = String.Empty;
        }

        public SmResult(int ErrorCode, string Message)
        {
            this.ErrorCode = ErrorCode;
            this.Message = Message;

        }

        public SmResult(int ErrorCode, string Message, string StackTrace)
        {
            this.ErrorCode = ErrorCode;
            this.Message = Message;
            this.StackTrace = StackTrace;
        }

        public SmResult(int ErrorCode, string Message, string Detail, string StackTrace)
        {
            this.ErrorCode = ErrorCode;
            this.Message = Message;
            this.Detail = Detail;
            this.StackTrace = StackTrace;
        }

        /// <summary>
        /// Fields not set here keep their initializers, which are empty strings and an ErrorCode of
        /// 0, and Succedded counts 0 as success.
        /// </summary>
        public SmResult(string Message)
        {
            this.Message = Message;
        }

        public SmResult(int ErrorCode)
        {
            this.ErrorCode = ErrorCode;
        }

        public SmResult(Exception e)
        {
            // GetHRForException yields an HRESULT, and failure HRESULTs have the high bit set, so
            // they come out negative and Succedded reports failure.
            ErrorCode = System.Runtime.InteropServices.Marshal.GetHRForException(e);
            Message = e.Message;
            Detail = e.Source;
            StackTrace = e.StackTrace;
        }

        protected SmResult(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // These keys must match the ones written in GetObjectData, or reading them fails.
            ErrorCode = info.GetInt32("SmErrorCode");
            Message = info.GetString("SmMessage");
            Detail = info.GetString("SmDetail");
            StackTrace = info.GetString("SmStackTrace");
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("SmErrorCode", ErrorCode);
            info.AddValue("SmMessage", Message);
            info.AddValue("SmDetail", Detail);
            info.AddValue("SmStackTrace", StackTrace);
        }

        /// <summary>
        /// Zero and positive codes succeed, so ErrorCode 1 gives true and -5 gives false.
        /// </summary>
        public static bool Succedded(SmResult res)
        {
            if (res == null || res.ErrorCode < 0)
                return false;
            else
                return true;
        }
    }
}
