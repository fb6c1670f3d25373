using System;
using System.ServiceModel;
using System.Runtime.InteropServices;
using System.ServiceModel.Channels;
using SMBCInterfaces;

namespace SMBCCommonLib
{
    /// <summary>
    /// Converts any exception into FaultException&lt;SMErrorDetails&gt; so that WCF clients catch
    /// one fault contract.
    /// </summary>
    public class SMBCErrorHandler
    {

        public SMBCErrorHandler()
        {
        }

        /*
         * This method takes any exception thrown by an invoked method in any SMBC component or web service throws a 
         * fault exception of type SMErrorDetails. Therefore any calling client application should also be redirecting
         * its calls through this error handler using fault exceptions of type SMErrorDetails for newly coded methods and
         * underlying calls. Obviously for backwards legacy support ProcessException must also route non fault exceptions.
         */
        static public void ProcessException(Exception ex)
        {
            Type exType;
            SMException smex;
            SMErrorDetails smerr;
            SMErrorDetails smErrDetails;
            SMException smException;
            SMErrorDetails smCommsErrDetails;
            SMException smCommsException;
            SMErrorDetails smSmErrDetails;
            SMException smgenex;
            SMErrorDetails smgenerr;

            // A null exception returns without throwing, so the caller carries on as if nothing
            // failed. Every other path throws.
            if (ex == null)
            {
                return;
            }
            // Matching uses exact runtime types, not "is" checks, so a subclass such as a derived
            // CommunicationException skips its own branch and falls through to the final else.
            // Branch order therefore does not matter.
            exType = ex.GetType();
            if (exType == typeof(System.Exception)) 
            {
                smex = new SMException(ex);
                smerr = new SMErrorDetails(smex);
                throw new System.ServiceModel.FaultException<SMErrorDetails>(smerr);
            }
            else if (exType == typeof(System.Runtime.InteropServices.COMException)) 
            {
                smException = new SMException((Exception)((System.Runtime.InteropServices.COMException)ex));
                smErrDetails = new SMErrorDetails(smException);
                throw new System.ServiceModel.FaultException<SMErrorDetails>(smErrDetails);
            }
            else if (exType == typeof(System.ServiceModel.CommunicationException))
            {
                smCommsException = new SMException((Exception)((System.ServiceModel.CommunicationException)ex));
                smCommsErrDetails = new SMErrorDetails(smCommsException);
                throw new System.ServiceModel.FaultException<SMErrorDetails>(smCommsErrDetails);
            }
            else if (exType == typeof(SMException))
            {
                smSmErrDetails = new SMErrorDetails((SMException)ex);
                throw new System.ServiceModel.FaultException<SMErrorDetails>(smSmErrDetails);
            }
            else if (exType == typeof(System.ServiceModel.FaultException<SMErrorDetails>))
            {
                // Faults already carrying SMErrorDetails are rethrown as they are, so they are
                // never wrapped twice.
                throw ex;
            }
            else if (exType == typeof(System.ServiceModel.FaultException)) {
                // A plain FaultException is also passed through as it is, without SMErrorDetails.
                throw ex;
            }
            else
            {
                // Any other type, including subclasses of the types above, is wrapped in
                // SMException first.
                smgenex = new SMException(ex);
                smgenerr = new SMErrorDetails(smgenex);
                throw new System.ServiceModel.FaultException<SMErrorDetails>(smgenerr);
            }
        }
    }
}
