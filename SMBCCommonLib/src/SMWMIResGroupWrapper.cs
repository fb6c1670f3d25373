namespace SMBCCommonLib {
	using System;
	using System.Management;
	using SMBCInterfaces;
	/// <summary>
	/// This class is contains methods to perform Cluster Resource Group operations
	/// </summary>
	public class SMWMIResGroupWrapper {
		#region Members
		protected string m_strMachine;
		protected string _scope_cluster;
		#endregion
		#region Constructors

        /// <summary>
        /// Constructor to create a Resource Group Wrapper Object
        /// </summary>
        /// <param name="strMachine">Machine on which the WMI operations would be performed</param>
        /// <exception cref="SMException">SMException thrown from this component</exception>
        /// <exception cref="System.Exception">All unhandled exceptions are wrapped in the SMException</exception>
		public SMWMIResGroupWrapper(string strMachine) {
			SMLogMgr.Log("SMBCCommonLib::SMWMIResGroupWrapper::SMWMIResGroupWrapper" + " - Begin");
			m_strMachine = strMachine;
			// The scope is fixed when the object is built, so every operation on this instance
			// targets the same machine.
			_scope_cluster = SMWmiQueries._scope_cluster(m_strMachine);
			SMLogMgr.Log("SMBCCommonLib::SMWMIResGroupWrapper::SMWMIResGroupWrapper" + " - End");

		}
		
        /// <summary>
        /// Default Constructor to create a Resource Group Wrapper object. Performs the operations
        /// on the current machine
        /// </summary>
        /// <exception cref="SMException">SMException thrown from this component</exception>
        /// <exception cref="System.Exception">All unhandled exceptions are wrapped in the SMException</exception>
		public SMWMIResGroupWrapper() {
			SMLogMgr.Log("SMBCCommonLib::SMWMIResGroupWrapper::SMWMIResGroupWrapper" + " - Begin");
			
			// The default constructor always targets the local machine.
			m_strMachine = System.Environment.MachineName;
			_scope_cluster = SMWmiQueries._scope_cluster(m_strMachine);
			
			SMLogMgr.Log("SMBCCommonLib::SMWMIResGroupWrapper::SMWMIResGroupWrapper" + " - End");
		}
		#endregion
		#region Methods
        /// <summary>
        /// Escapes a value for use inside a WQL string literal
        /// </summary>
        private static string EscapeWql(string value) {
            // A null value passes through unchanged; every caller checks the name with
            // SMStr.IsValid before it gets here.
            if (value == null) {
                return value;
            }
            // Backslashes must be doubled before the quotes are escaped, or the backslashes added
            // for the quotes would be doubled again. For example, a'b\c becomes a\'b\\c.
            return value.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\"", "\\\"");
        }

        /// <summary>
        /// Creates a Cluster Resource Group
        /// </summary>
        /// <param name="strResGroup">Cluster Resource Group Name to be created</param>
        /// <exception cref="SMException">SMException thrown from this component</exception>
        /// <exception cref="System.Exception">All unhandled exceptions are wrapped in the SMException</exception>
        public void CreateResourceGroup(string strResGroup) {
            SMException ex = null;
            SMException smWmiException;
            System.Exception exception;
            ManagementBaseObject inParams = null;
            ManagementBaseObject outParams = null;
            ManagementClass cls = null;
            try {
                SMLogMgr.Log("SMBCCommonLib::SMWMIResGroupWrapper::CreateResourceGroup" + " - Begin");

                //validate input before proceeding
                if (!SMStr.IsValid(strResGroup)) {
                    ex = new SMException();
                    ex.Message = "The Input data for Resource Group Creation is not valid\n";
                    ex.Source = "CreateResourceGroup";
                    SMLogMgr.Log(ex);
                    throw (ex);
                }

                //Lets get the definition of a Resource Group
                cls = new ManagementClass(_scope_cluster + ":mscluster_resourcegroup");

                //We are interested in the CreateGroup() method
                //so let's grab its parameters first
                inParams = cls.GetMethodParameters("CreateGroup");

                //Pass in Input argument groupName as follows                   
                inParams["GroupName"] = strResGroup;

                //Invoke system call
                InvokeMethodOptions invOpt = new InvokeMethodOptions(null, TimeSpan.MaxValue);
                // CreateGroup is called on the class, not on an instance, so no existence check
                // comes first. TimeSpan.MaxValue sets no client-side limit, and the call blocks
                // until WMI answers. The return value is not read, so only a thrown exception
                // counts as failure here.
                outParams = cls.InvokeMethod("CreateGroup", inParams, invOpt);
                //Cluster Resource Group Has been Created Sucessfully
            } catch (SMException smWmiEx) {
                //Error occurred while creating the cluster resource group
                smWmiException = smWmiEx;
                // An SMException was logged where it was thrown and is passed on unchanged. Any
                // other error is wrapped below with the group name and its own message, then
                // logged once.
                throw (smWmiException);
            } catch (Exception e) {
                exception = e;
                smWmiException = new SMException(exception);
                smWmiException.Message = "An Unexpected Error occurred while creating the Cluster Resource Group[" +
                                         strResGroup + "].\n" + exception.Message;
                SMLogMgr.Log(smWmiException);
                throw (smWmiException);
            } finally {
                SMLogMgr.Log("SMBCCommonLib::SMWMIResGroupWrapper::CreateResourceGroup" + " - End");
            }
        }
        /// <summary>
        /// Deletes a Cluster Resource Group
        /// </summary>
        /// <param name="strResGroup">Cluster Resource Group Name to be deleted</param>
        /// <exception cref="SMException">SMException thrown from this component</exception>
        /// <exception cref="System.Exception">All unhandled exceptions are wrapped in the SMException</exception>
        public void DeleteResourceGroup(string strResGroup) {
            SMException ex;
            SMException invalidInputEx = null;
            ManagementObjectCollection searchResultContainer = null;
            SMException smWmiException = null;
            System.Exception exception;
            ManagementObject[] searchArray;
            ManagementBaseObject inParams = null;
            InvokeMethodOptions invOpt = null;
            ManagementBaseObject outParams = null;
            ManagementObjectSearcher searcher = null;
            try {
                SMLogMgr.Log("SMBCCommonLib::SMWMIResGroupWrapper::DeleteResourceGroup" + " - Begin");

                //validate input before proceeding
                if (!SMStr.IsValid(strResGroup)) {
                    invalidInputEx = new SMException();
                    invalidInputEx.Message = "The Input data for Resource Group Deletion is not valid\n";
                    invalidInputEx.Source = "DeleteResourceGroup";
                    SMLogMgr.Log(invalidInputEx);
                    throw (invalidInputEx);
                }

                //verify that the cluster resource group exists
                searchResultContainer = null;
                // The name is escaped so that a quote inside it cannot end the WQL string literal.
                string WQLQuery = string.Format(SMWmiQueries._wql_resgroupexist, EscapeWql(strResGroup));
                searcher = SmWmiConnection.GetSearcher(_scope_cluster, WQLQuery);
                searchResultContainer = searcher.Get();
                // A null result and an empty result are both reported as a group that does not
                // exist.
                if ((searchResultContainer == null) || (searchResultContainer.Count <= 0)) {
                    ex = new SMException("Resource Group Deletion Failed.");
                    ex.Description = "The Resource Group: " + strResGroup + "does not exist";
                    ex.Source = _scope_cluster;
                    SMLogMgr.Log(ex);
                    throw (ex);
                }

                //We found the resource group. 
                //have to invoke the method on the object found
                //lets retrive the object
                searchArray = new ManagementObject[1];

                // The array holds one object, so the query is expected to match a single group,
                // and only that object receives the call.
                searchResultContainer.CopyTo(searchArray, 0);

                //We are interested in the DeleteGroup() method
                //so let's grab its parameters first
                inParams = searchArray[0].GetMethodParameters("DeleteGroup");

                //Invoke method
                invOpt = new InvokeMethodOptions(null, TimeSpan.MaxValue);
                // The call blocks with no client-side time limit until the cluster finishes the
                // deletion.
                outParams = searchArray[0].InvokeMethod("DeleteGroup", inParams, invOpt);
                //Cluster Resource Group Has been Deleted Sucessfully

            } catch (SMException smWmiEx) {
                //Error occurred while deleting the cluster resource group
                smWmiException = smWmiEx;
                throw (smWmiException);
            } catch (Exception e) {
                exception = e;
                smWmiException = new SMException(exception);
                smWmiException.Message = "An Unexpected Error occurred while deleting the Cluster Resource Group[" +
                                         strResGroup + "].\n" + exception.Message;
                SMLogMgr.Log(smWmiException);
                throw (smWmiException);
            } finally {
                SMLogMgr.Log("SMBCCommonLib::SMWMIResGroupWrapper::DeleteResourceGroup" + " - End");
            }

        }

        /// <summary>
        /// Onlines the resource group on the member node.
        /// </summary>
        /// <param name="strResGroup">Cluster Resource Group Name to be onlined</param>
        /// <param name="nTimeOut">Time for which to wait, for the Onlining operation</param>
        /// <param name="observer">Observer Event</param>
        /// <exception cref="SMException">SMException thrown from this component</exception>
        /// <exception cref="System.Exception">All unhandled exceptions are wrapped in the SMException</exception>
        public void OnlineResourceGroup(string strResGroup, uint nTimeOut, SMWMIObserver observer) {
            ManagementObject[] searchArray;
            ManagementBaseObject inParams;
            SMException ex, notFoundEx, noSearcherEx, invalidInputEx;
            ManagementObjectCollection searchResultContainer = null;
            invalidInputEx = null;
            searchResultContainer = null;
            SMException lastEx = null;
            string WQLQuery = null;
            System.Exception exception;
            InvokeMethodOptions invOpt = null;
            ManagementObjectSearcher searcher = null;
            noSearcherEx = null;
            notFoundEx = null;
            searchArray = null;
            inParams = null;
            invOpt = null;
            SMException smWmiException = null;
            lastEx = null;
            exception = null;
            try {
                SMLogMgr.Log("SMBCCommonLib::SMWMIResGroupWrapper::OnlineResourceGroup" + " - Begin");

                //validate input before proceeding
                if (!SMStr.IsValid(strResGroup)) {
                    invalidInputEx = new SMException();
                    invalidInputEx.Message = "The Input data for Resource Group Online operation is not valid\n";
                    invalidInputEx.Source = "OnlineResourceGroup";
                    SMLogMgr.Log(invalidInputEx);
                    throw (invalidInputEx);
                }
                searchResultContainer = null;
                WQLQuery = string.Format(SMWmiQueries._wql_resgroupexist, EscapeWql(strResGroup));
                SMLogMgr.Log(WQLQuery);

                searcher = SmWmiConnection.GetSearcher(_scope_cluster, WQLQuery);
                SMLogMgr.Log("Get the searcher");

                // Only the online path checks the searcher for null before calling Get.
                if (searcher == null) {
                    noSearcherEx = new SMException("Onlining the Resource Group operation Failed.");
                    noSearcherEx.Description = "Query [" + WQLQuery + "] failed.";
                    noSearcherEx.Source = _scope_cluster;
                    SMLogMgr.Log(noSearcherEx);
                    throw (noSearcherEx);
                }
                searchResultContainer = searcher.Get();
                SMLogMgr.Log("searcher->Get() returns");

                if ((searchResultContainer == null) || (searchResultContainer.Count <= 0)) {
                    notFoundEx = new SMException("Onlining the Resource Group operation Failed.");
                    notFoundEx.Description = "The Resource Group: " + strResGroup + "does not exist";
                    notFoundEx.Source = _scope_cluster;
                    SMLogMgr.Log(notFoundEx);
                    throw (notFoundEx);
                }
                //We found the resource group. 
                //have to invoke the method on the object found
                //lets retrieve the object

                searchArray = new ManagementObject[1];
                if (searchArray == null) {
                    ex = new SMException("Onlining the Resource Group operation Failed.");
                    ex.Description = "Failed to create array of ManagementObject";
                    ex.Source = _scope_cluster;
                    SMLogMgr.Log(ex);
                    throw (ex);
                }
                searchResultContainer.CopyTo(searchArray, 0);
                SMLogMgr.Log("CopyTo of first element.");
                //We are interested in the BringOnline() method
                //so let's grab its parameters first
                inParams = searchArray[0].GetMethodParameters("BringOnline");
                //Online time 
                if (inParams != null) {
                    // nTimeOut is handed to BringOnline as given. If the parameters could not be
                    // read, the method is invoked with null parameters instead.
                    inParams["TimeOut"] = nTimeOut;
                    SMLogMgr.Log(string.Format("Time Out = {0}", nTimeOut));
                } else {
                    SMLogMgr.Log("GetMethodParameters(\"BringOnline\") returns null");
                }

                //Invoke method
                invOpt = new InvokeMethodOptions(null, TimeSpan.MaxValue);
                if (null == observer) {
                    // Without an observer, the synchronous overload returns only when WMI
                    // completes the call.
                    searchArray[0].InvokeMethod(SMOpTypes._online, inParams, invOpt);
                    SMLogMgr.Log("No observer");
                } else {
                    // The overload that takes an observer returns at once. The following Wait
                    // keeps this method from returning before completion is reported to the
                    // observer. Unlike the offline path, the observer's status is not checked
                    // here.
                    searchArray[0].InvokeMethod(observer.m_Listener, SMOpTypes._online, inParams, invOpt);
                    observer.Wait();
                    SMLogMgr.Log("Observer is on.");
                }
            } catch (SMException smWmiEx) {
                //Error occurred while onlining the cluster resource group
                smWmiException = smWmiEx;
                throw (smWmiException);
            } catch (Exception e) {
                exception = e;
                lastEx = new SMException(exception);
                lastEx.Message = "An Unexpected Error occurred while onlining the Cluster Resource Group[" +
                                 strResGroup + "].\n" + exception.Message;
                SMLogMgr.Log(lastEx);
                throw (lastEx);
            } finally {
                SMLogMgr.Log("SMBCCommonLib::SMWMIResGroupWrapper::OnlineResourceGroup" + " - End");
            }
        }

        /// <summary>
        /// Onlines the resource group on the member node.
        /// </summary>
        /// <param name="strResGroup">Cluster Resource Group Name to be onlined</param>
        /// <param name="nTimeOut">Time for which to wait, for the Onlining operation</param>
        /// <exception cref="SMException">SMException thrown from this component</exception>
        /// <exception cref="System.Exception">All unhandled exceptions are wrapped in the SMException</exception>
        public void OnlineResourceGroup(string strResGroup, uint nTimeOut) {
            SMLogMgr.Log("SMBCCommonLib::SMWMIResGroupWrapper::OnlineResourceGroup" + " - Begin");
            // Begin and End are logged both here and by the three-argument overload, so a single
            // call writes two pairs.
            OnlineResourceGroup(strResGroup, nTimeOut, null);
            SMLogMgr.Log("SMBCCommonLib::SMWMIResGroupWrapper::OnlineResourceGroup" + " - End");
        }

        /// <summary>
        /// Offlines a Cluster Resource Group
        /// </summary>
        /// <param name="strResGroup">Cluster Resource Group Name to be offlined</param>
        /// <param name="nTimeOut">Time for which to wait, for the Offlining operation</param>
        /// <param name="observer">Observer Event</param>
        public void OfflineResourceGroup(string strResGroup, uint nTimeOut, SMWMIObserver observer) {
            ManagementObject[] searchArray;
            SMException ex, invalidInputEx = null;
            ManagementObjectCollection searchResultContainer = null;
            SMException lastEx = null;
            System.Exception exception;
            ManagementBaseObject inParams = null;
            InvokeMethodOptions invOpt = null;
            ManagementBaseObject outParams = null;
            SMException smWmiException = null;
            ManagementObjectSearcher searcher = null;
            try {
                SMLogMgr.Log("SMBCCommonLib::SMWMIResGroupWrapper::OfflineResourceGroup" + " - Begin");

                //validate input before proceeding
                if (!SMStr.IsValid(strResGroup)) {
                    invalidInputEx = new SMException();
                    invalidInputEx.Message = "The Input data for Resource Group Offline operation is not valid\n";
                    invalidInputEx.Source = "OfflineResourceGroup";
                    SMLogMgr.Log(invalidInputEx);
                    throw (invalidInputEx);
                }

                //verify that the cluster resource group exists
                searchResultContainer = null;
                string WQLQuery = string.Format(SMWmiQueries._wql_resgroupexist, EscapeWql(strResGroup));
                searcher = SmWmiConnection.GetSearcher(_scope_cluster, WQLQuery);
                searchResultContainer = searcher.Get();
                if ((searchResultContainer == null) || (searchResultContainer.Count <= 0)) {
                    ex = new SMException("Offlining the Resource Group operation Failed.");
                    ex.Description = "The Resource Group: " + strResGroup + "does not exist";
                    ex.Source = _scope_cluster;
                    SMLogMgr.Log(ex);
                    throw (ex);
                }

                //We found the resource group. 
                //have to invoke the method on the object found
                //lets retrieve the object
                searchArray = new ManagementObject[1];
                searchResultContainer.CopyTo(searchArray, 0);

                //We are interested in the offline method
                //so let's grab its parameters first
                inParams = searchArray[0].GetMethodParameters(SMOpTypes._offline);

                //Offline time
                inParams["TimeOut"] = nTimeOut;

                //Invoke method
                invOpt = new InvokeMethodOptions(null, TimeSpan.MaxValue);
                outParams = null;
                if (null == observer) {
                    // Without an observer, the call blocks with no client-side time limit, and no
                    // pause follows whatever the outcome.
                    outParams = searchArray[0].InvokeMethod(SMOpTypes._offline, inParams, invOpt);
                } else {
                    searchArray[0].InvokeMethod(observer.m_Listener, SMOpTypes._offline, inParams, invOpt);
                    observer.Wait();
                    //If the operation reported an error, wait before continuing
                    if (!ManagementStatus.NoError.Equals(observer.status)) {
                        Module1.Sleep((uint)(SMBCConfigData.nOffLineOnLineWait * 1000));
                    }
                }
                //Cluster Resource Group Has been offlined Sucessfully
            } catch (SMException smWmiEx) {
                //Error occurred while offlining the cluster resource group
                smWmiException = smWmiEx;
                throw (smWmiException);
            } catch (Exception e) {
                exception = e;
                lastEx = new SMException(exception);
                lastEx.Message = "An Unexpected Error occurred while offlining the Cluster Resource Group[" +
                                 strResGroup + "].\n" + exception.Message;
                SMLogMgr.Log(lastEx);
                throw (lastEx);
            } finally {
                SMLogMgr.Log("SMBCCommonLib::SMWMIResGroupWrapper::OfflineResourceGroup" + " - End");
            }
        }
        /// <summary>
        /// Offlines a Cluster Resource Group
        /// </summary>
        /// <param name="strResGroup">Cluster Resource Group Name to be offlined</param>
        /// <param name="nTimeOut">Time for which to wait, for the Offlining operation</param>
        public void OfflineResourceGroup(string strResGroup, uint nTimeOut) {
            SMLogMgr.Log("SMBCCommonLib::SMWMIResGroupWrapper::OfflineResourceGroup" + " - Begin");
            // As with the online overload, Begin and End appear twice in the log for one call.
            OfflineResourceGroup(strResGroup, nTimeOut, null);
            SMLogMgr.Log("SMBCCommonLib::SMWMIResGroupWrapper::OfflineResourceGroup" + " - End");
        }
		#endregion

	}  //Class SMWMIResGroupWrapper
}
