using System;
using System.Text;

namespace SMFW
{
    /// <summary>
    /// Text of an exception for logs: the function, each message of the exception chain, and the
    /// call stack.
    /// </summary>
    public static class NetExceptionMessage
    {
        public static string GetErrorMessageAndCallStack(string function, Exception ex)
        {
            StringBuilder text = new StringBuilder();
            text.AppendFormat("{0}: ", function);
            if (null == ex)
            {
                return text.ToString();
            }
            for (Exception e = ex; null != e; e = e.InnerException)
            {
                if (e != ex)
                {
                    text.Append(" ---> ");
                }
                text.AppendFormat("{0}: {1}", e.GetType().FullName, e.Message);
            }
            text.AppendLine();
            text.Append(ex.StackTrace);
            return text.ToString();
        }
    }
}
