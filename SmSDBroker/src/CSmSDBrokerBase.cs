/*
 * Builds error and status text for the broker and passes it to one callback supplied by the
 * client, keeping the last error string so it can be read later. Overloads without a debug flag
 * forward with the flag set to false. Two protected helpers dispose storage resources and snapshot
 * locators, then clear the arrays that hold them, walking each array by the count of a parallel
 * LUN list.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using SmCommonData;

namespace SmSDBroker
{
    public partial class CSmSDBrokerBase : IDisposable
    {
        public bool m_bDebugEnable = false;
        /// <summary>
        /// Holds the only callback target. While it is null, every notification is dropped without
        /// error.
        /// </summary>
        NotifyEventDelegate_SD myDelegate2 = null;
        /// <summary>
        /// Stays null until an error is stored.
        /// </summary>
        private string m_strErr = null;
        
        public CSmSDBrokerBase()
        {
        }

        public void DisplayErrorMessage(string strErrType, BralaDor.SmResult ex, bool bDebugOnly)
        {
            // For example, type "Connect" and code 5 give "[Connect]: ErrorCode: 5". Any message
            // is then added directly after it, with no separator.
            string strErrDesc = "[" + strErrType + "]: ErrorCode: " + ex.ErrorCode;
            if (ex.Message != null)
            {
                strErrDesc += ex.Message;
            }
            // The error is stored before the client is notified, so GetLastSDBrokerError returns
            // it even when no delegate is set.
            m_strErr = strErrDesc;
            NotifyClientEvent(strErrDesc, bDebugOnly);
        }

        public void DisplayErrorMessage(string strErrType, Exception ex)
        {
            DisplayErrorMessage(strErrType, ex, false);
        }
        public void DisplayErrorMessage(String strErrType, String strErrContext, Exception ex)
        {
            DisplayErrorMessage(strErrType, strErrContext, ex, false);
        }

        public void DisplayErrorMessage(CommunicationException ex)
        {
            DisplayErrorMessage(ex, false);
        }

        public void DisplayErrorMessage(string strErrType, FaultException ex)
        {
            DisplayErrorMessage(strErrType, ex, false);
        }

        public void DisplayErrorMessage(FaultException<SnapDrive.Nsf.Interfaces.SDMessage> sdEx)
        {
            DisplayErrorMessage(sdEx, false);
        }

        public void DisplayErrorMessage(FaultException<BralaDor.SDMessage> sdEx)
        {
            DisplayErrorMessage(sdEx, false);
        }

        public void NotifyClientEvent(string str)
        {
            NotifyClientEvent(str, false);
        }

        public void NotifyClientEvent(string str, bool bDebugOnly)
        {
            if (myDelegate2 != null)
            {
                // The bDebugOnly flag is passed through unchanged. The delegate decides how to
                // treat debug-only text.
                myDelegate2(str, bDebugOnly);
            }
        }

        public void NotifyClientException(string function, Exception ex)
        {
            // The message and call stack are built only when someone is listening. They are always
            // sent as debug-only.
            if (myDelegate2 != null)
            {
                string strErrDesc = SMFW.NetExceptionMessage.GetErrorMessageAndCallStack(function, ex);
                myDelegate2(strErrDesc, true);
            }
        }

        public string GetLastSDBrokerError()
        {
            // Returns the most recently stored error text, or null if none has been stored.
            return m_strErr;
        }
        public NotifyEventDelegate_SD theNotifyDelegate
        {
            get { return myDelegate2; }
            set { myDelegate2 = value; }
        }

        protected void DeleteSDStorageResource(List<string> pLUNList, ref SnapDrive.Nsf.Interfaces.SDStorageResource[] datasetAccessPoints)
        {
            // The loop runs to pLUNList.Count, so the array must be at least that long. Any
            // entries past that count are left as they are.
            if(datasetAccessPoints != null)
            {
                for (int i = 0; i < pLUNList.Count; i++)
                {
                    SnapDrive.Nsf.Interfaces.SDStorageResource dataAccessElement = datasetAccessPoints[i];
                    if (dataAccessElement != null)
                    {
                        IDisposable disposableResource = dataAccessElement as IDisposable;
                        if (disposableResource != null)
                        {
                            disposableResource.Dispose();
                        }
                        datasetAccessPoints[i] = null;
                    }
                }
                // The parameter is passed by ref, so this also clears the caller's variable.
                datasetAccessPoints = null;
            }
        }

        protected void DeleteSDSnapLocatorList(List<string> pLUNList, ref SnapDrive.Nsf.Interfaces.SnapshotLocator[] pSnapLocatorList)
        {
            if (pSnapLocatorList != null)
            {
                for (int i = 0; i < pLUNList.Count; i++)
                {
                    SnapDrive.Nsf.Interfaces.SnapshotLocator snapLocator = pSnapLocatorList[i];
                    if (snapLocator != null)
                    {
                        // Each locator's AccessPoint is disposed and cleared before the locator
                        // itself, in each case only if it implements IDisposable.
                        if (snapLocator.AccessPoint != null)
                        {
                            IDisposable disposableAccessPoint = pSnapLocatorList[i].AccessPoint as IDisposable;
                            if (disposableAccessPoint != null)
                            {
                                disposableAccessPoint.Dispose();
                            }
                            pSnapLocatorList[i].AccessPoint = null;
                        }
                        IDisposable disposableResource = pSnapLocatorList[i] as IDisposable;
                        if (disposableResource != null)
                        {
                            disposableResource.Dispose();
                        }
                        pSnapLocatorList[i] = null;
                    }
                }
                // Clears the caller's variable, as in DeleteSDStorageResource.
                pSnapLocatorList = null;
            }
        }

        /// <summary>
        /// Does nothing here. Derived classes override it to free their resources; disposing is
        /// true when called from Dispose().
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }

        public void Dispose()
        {
            this.Dispose(true);
            // Tells the runtime not to finalize this object, because its disposal has already run.
            GC.SuppressFinalize(this);
        }
    }
}
