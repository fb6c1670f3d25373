/*
 * Manages failover cluster resources through WMI: it creates and deletes resources, brings them
 * online or offline, adds and removes dependencies, and reads resource data. The state shared by
 * all methods is the target machine and the cluster WMI scope built from it, and both are fixed in
 * the constructors. Most operations follow the same steps: check the input, format a WQL query by
 * name, or by name and type when a type is given, run it against the cluster scope, and act on the
 * first matching object. Cluster methods are then invoked with an unlimited timeout. SMException
 * instances pass through to the caller unchanged, while any other exception is wrapped in an
 * SMException that carries the resource name and type.
 */
using System;
using System.Management;
using System.Windows.Forms;

using SMBCInterfaces;

using System.Collections.Generic;

namespace SMBCCommonLib
{
    public partial class SMResWMIWrapper
    {
        /// <summary>
        /// Format string for cluster.exe arguments, where {0} is the resource name and {1} the
        /// PendingTimeOut value; for example, "Disk Q" and 180000 give res "Disk Q" /prop
        /// PendingTimeOut=180000. It is a public static field that is not readonly, so any code can
        /// replace it.
        /// </summary>
        public static string _PendingTimeOutArgs = "res \"{0}\" /prop PendingTimeOut={1}";
        /// <summary>
        /// Executable name to pair with _PendingTimeOutArgs when the command line is built; it is
        /// public and writable like that field.
        /// </summary>
        public static string _ClusterExe = "cluster.exe";
        /// <summary>
        /// Machine name the instance was built for; the cluster scope and every SMClusterResource
        /// created here are based on it.
        /// </summary>
        protected string m_strMachine;
        /// <summary>
        /// WMI scope path of the cluster on m_strMachine, produced once by
        /// SMWmiQueries._scope_cluster. Every searcher and the ManagementClass in CreateResource
        /// use it, so it must be set before any other member is called, which both constructors do.
        /// </summary>
        protected string _scope_cluster;

        /// <summary>
        /// Targets the named machine, and the cluster scope is derived from that name right away.
        /// </summary>
        public SMResWMIWrapper( string strMachine)
        {
            using (SmLog Log = new SmLog("SMBCCommonLib::SMResWMIWrapper::SMResWMIWrapper"))
            {
                m_strMachine = strMachine;
                // The scope is computed here rather than per call, so a change to m_strMachine
                // after construction would not redirect queries.
                _scope_cluster = SMWmiQueries._scope_cluster(m_strMachine);
            }
        }

        /// <summary>
        /// Targets the local machine, taken from Environment.MachineName, and otherwise does the
        /// same as the one-argument constructor.
        /// </summary>
        public SMResWMIWrapper()
        {
            using (SmLog Log = new SmLog("SMBCCommonLib::SMResWMIWrapper::SMResWMIWrapper"))
            {
                m_strMachine = System.Environment.MachineName;
                _scope_cluster = SMWmiQueries._scope_cluster(m_strMachine);
            }
        }

        /// <summary>
        /// Creates a cluster resource in a group through the static CreateResource method of the
        /// WMI resource class, then looks the new resource up again by name and type. Any extra
        /// common and private properties are then added to it and written back with Put. The last
        /// argument, bNoTimeOut, is not read; the WMI call always waits with an unlimited timeout.
        /// </summary>
        public void CreateResource(string strRes, string strResGroup, string strType, bool bSeparateMonotor, List<SMCIMProperty> listProps, List<SMCIMProperty> listPrivProps, bool bNoTimeOut)
        {
            ManagementClass reClass = null;
            ManagementBaseObject reParam = null;

            ManagementBaseObject reParam_Prop = null;
            ManagementObject[] listMOs = null;
            SMBCInterfaces.SMException SMex = null;
            string strQuery = null;
            ManagementObjectCollection mObjs = null;

            ManagementObjectSearcher searcher = null;
            SMBCInterfaces.SMException SMEx = null;
            ManagementBaseObject reCreateOut = null;
            InvokeMethodOptions invokeOptions = null;

            using (SmLog Log = new SmLog("SMBCCommonLib::SMResWMIWrapper::CreateResource"))
            {
                try
                {

                    // Name, group and type are all needed by the WMI CreateResource call. If any
                    // one of them fails SMStr.IsValid, an SMException is thrown, and the catch
                    // below passes it on unchanged.
                    if (!SMStr.IsValid(strRes) || !SMStr.IsValid(strResGroup) || !SMStr.IsValid(strType))
                    {
                        SMex = new SMBCInterfaces.SMException();
                        SMex.Message = "The Input data for Resource Creation is not valid\n";
                        SMex.Source = "CreateResource";
                        throw SMex;
                    }

                    // The class path is the cluster scope followed by ":mscluster_resource", so
                    // the resource is created on the cluster of m_strMachine.
                    reClass = new ManagementClass(_scope_cluster+":mscluster_resource");

                    // GetMethodParameters returns the WMI in-parameter object for CreateResource;
                    // the four values below are filled in by name and must match the method's
                    // parameter names.
                    reParam = reClass.GetMethodParameters("CreateResource");
                    reParam["Group"] = strResGroup;
                    reParam["ResourceName"] = strRes;
                    reParam["ResourceType"] = strType;
                    reParam["SeparateMonitor"] = bSeparateMonotor;

                    invokeOptions = new InvokeMethodOptions();
                    // TimeSpan.MaxValue makes the call wait for as long as the cluster takes, so a
                    // slow resource creation blocks this thread rather than timing out.
                    invokeOptions.Timeout = TimeSpan.MaxValue;

                    // The out-parameters in reCreateOut are not inspected; success is judged by
                    // the lookup that follows.
                    reCreateOut = reClass.InvokeMethod("CreateResource", reParam, invokeOptions);

                    // The new resource is fetched by name and type rather than taken from the
                    // create result, so the object used to set properties is the one the cluster
                    // now reports.
                    strQuery = string.Format(SMWmiQueries._wql_res_name_type, strRes, strType);
                    SMLogMgr.Log("Query x: " + strQuery);

                    mObjs = null;
                    searcher = SmWmiConnection.GetSearcher(_scope_cluster, strQuery);
                    mObjs = searcher.Get();
                    // If the resource cannot be found after the create call, creation is treated
                    // as failed and the caller is told to check the event log.
                    if (mObjs == null || mObjs.Count <= 0)
                    {
                        SMEx = new SMBCInterfaces.SMException();
                        SMEx.Message = string.Format("The creation of the Resource: {0} [ Resource Group: {1},Type: {2}] failed.", strRes, strResGroup, strType);
                        SMEx.Resolution = "Please check the Windows event log for more details.";
                        throw SMEx;
                    }

                    listMOs = new ManagementObject[1];
                    // Only the first matching object is used from here on.
                    mObjs.CopyTo(listMOs, 0);

                    // Each common property is added to the object's property set with its name,
                    // value and CIM type. Nothing is written until Put is called further down.
                    if (listProps != null)
                    {
                        foreach (SMCIMProperty prop in listProps)
                        {
                            listMOs[0].Properties.Add(prop.Name, prop.Value, prop.CIMType);
                        }
                    }

                    // Private properties are stored in an embedded object held in the
                    // PrivateProperties property, so they are added to that nested object and not
                    // to the resource itself.
                    if (listPrivProps != null)
                    {

                        reParam_Prop = listMOs[0].Properties["PrivateProperties"].Value as ManagementBaseObject;
                        if (reParam_Prop != null)
                        {
                            foreach (SMCIMProperty prop in listPrivProps)
                            {
                                reParam_Prop.Properties.Add(prop.Name, prop.Value, prop.CIMType);
                            }
                        }
                        else
                        {
                            // If the resource has no PrivateProperties object, the method returns
                            // here without calling Put, so the common properties added above are
                            // not written either.
                            return;
                        }
                    }

                    // Put writes the added properties to WMI in one call, and it runs only after
                    // both property lists have been applied.
                    listMOs[0].Put();

                }
                catch (SMBCInterfaces.SMException SMExx)
                {
                    // Validation and lookup failures already carry their own message and
                    // resolution, so they are rethrown unchanged.
                    throw SMExx;
                }
                catch (Exception Ex)
                {
                    // Any other failure, such as a WMI or COM error, is wrapped with the resource
                    // name, type and group, reported through SMLogMgr, and then thrown.
                    string SMexptStr = null;
                    SMexptStr = string.Format("An Unexpected Error occurred while creating the Cluster Resource [Name: {0},Type: {1},Resource Group: {2}].\n",
                                                strRes, strType, strResGroup);
                    SMBCInterfaces.SMException objSM = new SMBCInterfaces.SMException(Ex, SMexptStr);
                    SMLogMgr.ReportandLog(objSM);
                    throw objSM;
                }
            }
        }


        /// <summary>
        /// Finds a resource by name, or by name and type when strType is valid, and calls its
        /// instance DeleteResource method. The type is optional and only narrows the lookup.
        /// </summary>
        public void DeleteResource(string strRes, string strType)
        {
            SMBCInterfaces.SMException SMex = null;
            ManagementObjectCollection mObjs = null;
            string strQuery = null;
            string strDef = null;
            ManagementObject[] listMOs = null;
            SMBCInterfaces.SMException SMExx = null;
            SMBCInterfaces.SMException SMEx = null;
            ManagementObjectSearcher searcher = null;
            ManagementBaseObject reClass = null;
            ManagementBaseObject reCreateOut = null;
            ManagementBaseObject reparam = null;
            InvokeMethodOptions invokeOptions = null;

            using (SmLog Log = new SmLog("SMBCCommonLib::SMResWMIWrapper::DeleteResource"))
            {
                try
                {
                    if (!SMStr.IsValid(strRes))
                    {
                        SMex = new SMBCInterfaces.SMException();
                        SMex.Message = "The Input data for Resource Deletion is not valid.\n";
                        SMex.Source = "DeleteResource";
                        throw SMex;
                    }

                    // With an invalid type, the query matches on name alone; otherwise it uses the
                    // name-and-type template. OnlineResource, OfflineResource, the dependency
                    // methods and the lookup overloads make the same choice.
                    strQuery = string.Empty;
                    if (!SMStr.IsValid(strType))
                    {
                        strQuery = string.Format(SMWmiQueries._wql_res_name, strRes);
                    }
                    else
                    {
                        strQuery = string.Format(SMWmiQueries._wql_res_name_type, strRes, strType);
                    }

                    SMLogMgr.Log("Query 10: " + strQuery);
                    mObjs = null;
                    searcher = SmWmiConnection.GetSearcher(_scope_cluster, strQuery);
                    mObjs = searcher.Get();
                    // A missing resource is reported as an SMException whose Source holds the
                    // cluster scope path. If strType is valid, it is appended to the description.
                    if (mObjs == null || mObjs.Count <= 0)
                    {
                        SMEx = new SMBCInterfaces.SMException("Resource Deletion Failed.");
                        SMEx.Description = "The Resource : " + strRes + "does not exist.";
                        if (SMStr.IsValid(strType))
                        {
                            SMEx.Description = SMEx.Description + "[Type: " + strType + "]";
                        }
                        SMEx.Source = _scope_cluster;
                        throw SMEx;

                    }

                    listMOs = new ManagementObject[1];
                    mObjs.CopyTo(listMOs, 0);

                    // DeleteResource is an instance method, so its parameters are taken from the
                    // found object and not from the class, unlike in CreateResource.
                    reparam = listMOs[0].GetMethodParameters("DeleteResource");

                    invokeOptions = new InvokeMethodOptions();
                    invokeOptions.Timeout = TimeSpan.MaxValue;

                    // The call runs without a timeout, and the returned out-parameters are not
                    // examined.
                    reCreateOut = listMOs[0].InvokeMethod("DeleteResource", reparam, invokeOptions);

                }
                catch (SMBCInterfaces.SMException SMExx1)
                {
                    // SMExceptions are rethrown as they are, while the generic catch wraps other
                    // errors with the name and, when given, the type.
                    SMExx = SMExx1;
                    throw SMExx;
                }
                catch (Exception Ex)
                {
                    // Here the type is tested with string.IsNullOrEmpty instead of SMStr.IsValid,
                    // so the type suffix depends on that test alone.
                    strDef = "An Unexpected Error occurred while deleting the Cluster Resource: " + strRes;
                    if (!string.IsNullOrEmpty(strType))
                    {
                        strDef = strDef + " [Type : " + strType + "]";
                    }
                    SMException SMex1 = new SMException(Ex, strDef);
                    SMLogMgr.ReportandLog(SMex1);
                    throw SMex1;
                }
            }

        }

        /// <summary>
        /// Brings a resource online. With no observer, the WMI call is made synchronously. With an
        /// observer, the call runs asynchronously through observer.m_Listener, and this method then
        /// waits on the observer before returning.
        /// </summary>
        public void OnlineResource(string strRes, string strType, SMWMIObserver observer)
        {
            SMBCInterfaces.SMException SMex = null;
            string strQuery = null;
            ManagementObjectCollection mObjs = null;
            string strDef = null;
            SMBCInterfaces.SMException SMexx = null;
            ManagementObject[] listMOs = null;
            InvokeMethodOptions invokeOptions = null;
            ManagementBaseObject reparam = null;
            ManagementObjectSearcher searcher = null;
            SMBCInterfaces.SMException SME = null;
            ManagementBaseObject reCreateOut = null;
            using (SmLog Log = new SmLog("SMBCCommonLib::SMResWMIWrapper::OnlineResource"))
            {
                try
                {
                    if (!SMStr.IsValid(strRes))
                    {
                        SMex = new SMBCInterfaces.SMException();
                        SMex.Message = "The Input data for onlining the resource is not valid.\n";
                        SMex.Source = "OnlineResource";
                        throw SMex;
                    }

                    strQuery = string.Empty;
                    if (!SMStr.IsValid(strType))
                    {
                        strQuery = string.Format(SMWmiQueries._wql_res_name, strRes);
                    }
                    else
                    {
                        strQuery = string.Format(SMWmiQueries._wql_res_name_type, strRes, strType);
                    }
                    SMLogMgr.Log("Query 11: " + strQuery);

                    mObjs = null;
                    searcher = SmWmiConnection.GetSearcher(_scope_cluster,strQuery);
                    mObjs = searcher.Get();
                    if (mObjs == null || mObjs.Count <= 0)
                    {
                        SME = new SMBCInterfaces.SMException("Resource Onlining operation failed.");
                        SME.Description = "The Resource : " + strRes + "does not exist.";
                        if (SMStr.IsValid(strType))
                        {
                            SME.Description = SME.Description + "[Type: " + strType + "]";
                        }
                        SME.Source = _scope_cluster;
                        throw SME;
                    }

                    listMOs = new ManagementObject[1];
                    mObjs.CopyTo(listMOs, 0);

                    // The parameters come from the BringOnline method definition, while the
                    // invoked name comes from SMOpTypes._online, so the two must name the same WMI
                    // method.
                    reparam = listMOs[0].GetMethodParameters("BringOnline");
                    invokeOptions = new InvokeMethodOptions();
                    invokeOptions.Timeout = TimeSpan.MaxValue;

                    // A null observer selects the blocking InvokeMethod overload, whose result is
                    // stored but not inspected.
                    if (observer == null)
                    {
                        reCreateOut = listMOs[0].InvokeMethod(SMOpTypes._online, reparam, invokeOptions);
                    }
                    else
                    {
                        // The asynchronous InvokeMethod overload returns at once and delivers its
                        // results to the listener. Because of that, the Wait call on the next line
                        // is what keeps this method from returning early.
                        listMOs[0].InvokeMethod(observer.m_Listener, SMOpTypes._online, reparam, invokeOptions);
                        // Errors that reach the listener instead of this thread do not pass
                        // through the catch blocks below.
                        observer.Wait();
                    }

                }
                catch (SMBCInterfaces.SMException SMExx1)
                {
                    SMexx = SMExx1;
                    throw SMexx;
                }
                catch (Exception Ex)
                {
                    strDef = "An Unexpected Error occurred while onlining the Cluster Resource:" + strRes;
                    if (SMStr.IsValid(strType))
                    {
                        strDef = strDef + " [Type: " + strType + "]";
                    }
                    
                    SMException SMex1 = new SMException(Ex, strDef);
                    SMLogMgr.ReportandLog(SMex1);
                    throw SMex1;
                }
            }
        }

        /// <summary>
        /// Convenience overload that brings the resource online synchronously by passing a null
        /// observer.
        /// </summary>
        public void OnlineResource(string strRes, string strType)
        {
            using (SmLog Log = new SmLog("SMBCCommonLib::SMResWMIWrapper::OnlineResource"))
                OnlineResource(strRes, strType, null);
        }

        /// <summary>
        /// Takes a resource offline, with the same lookup and observer handling as OnlineResource.
        /// The parameters come from TakeOffline, and the invoked name comes from
        /// SMOpTypes._offline.
        /// </summary>
        public void OfflineResource(string strRes, string strType, SMWMIObserver observer)
        {
            SMBCInterfaces.SMException SMex = null;
            string strQuery = null;
            ManagementObjectCollection mObjs = null;
            string strDef = null;
            SMBCInterfaces.SMException SMexx = null;
            ManagementObject[] listMOs = null;
            InvokeMethodOptions invokeOptions = null;
            ManagementObjectSearcher searcher = null;
            SMBCInterfaces.SMException SMex1 = null;
            ManagementBaseObject em = null;
            ManagementBaseObject reparam = null;
            ManagementBaseObject reCreateOut = null;
            using (SmLog Log = new SmLog("SMBCCommonLib::SMResWMIWrapper::OfflineResource"))
            {
                try
                {
                    if (!SMStr.IsValid(strRes))
                    {
                        SMex = new SMBCInterfaces.SMException();
                        SMex.Message = "The Input data for offlining the resource is not valid.\n";
                        SMex.Source = "OfflineResource";
                        throw SMex;
                    }

                    strQuery = string.Empty;
                    if (!SMStr.IsValid(strType))
                    {
                        strQuery = string.Format(SMWmiQueries._wql_res_name, strRes);
                    }
                    else
                    {
                        strQuery = string.Format(SMWmiQueries._wql_res_name_type, strRes, strType);
                    }
                    SMLogMgr.Log("Query 12: " + strQuery);

                    mObjs = null;
                    searcher = SmWmiConnection.GetSearcher(_scope_cluster, strQuery);
                    mObjs = searcher.Get();
                    if (mObjs == null || mObjs.Count <= 0)
                    {
                        SMex1 = new SMBCInterfaces.SMException("Resource Offlining operation failed.");
                        SMex1.Description = "The Resource : " + strRes + "does not exist.";
                        if (SMStr.IsValid(strType))
                        {
                            SMex1.Description = SMex1.Description + "[Type: " + strType + "]";
                        }
                        SMex1.Source = _scope_cluster;
                        throw SMex1;
                    }

                    listMOs = new ManagementObject[1];
                    mObjs.CopyTo(listMOs, 0);

                    // The parameter object and the invoked method name have to refer to the same
                    // WMI method for the call to succeed.
                    reparam = listMOs[0].GetMethodParameters("TakeOffline");
                    invokeOptions = new InvokeMethodOptions();
                    invokeOptions.Timeout = TimeSpan.MaxValue;

                    if (observer == null)
                    {
                        reCreateOut = listMOs[0].InvokeMethod(SMOpTypes._offline, reparam, invokeOptions);
                    }
                    else
                    {
                        listMOs[0].InvokeMethod(observer.m_Listener, SMOpTypes._offline, reparam, invokeOptions);
                        observer.Wait();
                    }
                }
                catch (SMBCInterfaces.SMException SMExx)
                {
                    SMexx = SMExx;
                    throw SMexx;
                }
                catch (Exception Ex)
                {
                    strDef = "An Unexpected Error occurred while offlining the Cluster Resource: " + strRes;
                    if (SMStr.IsValid(strType))
                    {
                        strDef = strDef + " [Type: " + strType + "]";
                    }
                    // Unexpected errors are wrapped with the resource name and type and then
                    // thrown. Unlike in the online path, no ReportandLog call is made here.
                    SMex1 = new SMException(Ex, strDef);
                    throw SMex1;
                }
            }
        }

        /// <summary>
        /// Convenience overload that takes the resource offline synchronously by passing a null
        /// observer.
        /// </summary>
        public void OfflineResource(string strRes, string strType)
        {
            using (SmLog Log = new SmLog("SMBCCommonLib::SMResWMIWrapper::OfflineResource"))
                OfflineResource(strRes, strType, null);
        }

        /// <summary>
        /// Makes strRes depend on the resource named strResDep. It calls the AddDependency method
        /// of the found resource object, passing the dependency's name in the "Resource" parameter.
        /// </summary>
        public void AddDependency(string strRes, string strType, string strResDep)
        {
            SMBCInterfaces.SMException SMex = null;
            string strQuery = null;
            ManagementObjectCollection mObjs = null;
            string strDef = null;
            ManagementObjectSearcher searcher = null;
            SMBCInterfaces.SMException SMex1 = null;
            ManagementObject[] listMOs = null;
            ManagementBaseObject reparam = null;
            InvokeMethodOptions invokeOptions = null;
            ManagementBaseObject reCreateOut = null;
            SMBCInterfaces.SMException SMexx = null;
            using (SmLog Log = new SmLog("SMBCCommonLib::SMResWMIWrapper::AddDependency"))
            {
                try
                {
                    // Both the dependent resource and the resource it will depend on must have
                    // valid names; the type is optional, as in the other lookups.
                    if (!SMStr.IsValid(strRes) || !SMStr.IsValid(strResDep))
                    {
                        SMex = new SMBCInterfaces.SMException();
                        SMex.Message = "The input data for adding dependency to the resource is not valid.\n";
                        SMex.Source = "AddDependency";
                        throw SMex;
                    }

                    strQuery = string.Empty;
                    if (!SMStr.IsValid(strType))
                    {
                        strQuery = string.Format(SMWmiQueries._wql_res_name, strRes);
                    }
                    else
                    {
                        strQuery = string.Format(SMWmiQueries._wql_res_name_type, strRes, strType);
                    }
                    SMLogMgr.Log("Query 13: " + strQuery);
                    mObjs = null;
                    searcher = SmWmiConnection.GetSearcher(_scope_cluster, strQuery);
                    // If GetSearcher returns null, mObjs stays null, and the resource is then
                    // reported as not found instead of causing a null dereference.
                    if (searcher != null)
                    {
                        mObjs = searcher.Get();
                        SMLogMgr.Log("searcher->Get() returns");
                    }
                    else
                    {
                        SMLogMgr.Log("searcher is null");
                    }
                    if (mObjs == null || mObjs.Count <= 0)
                    {
                        SMex1 = new SMBCInterfaces.SMException("Resource Dependency addition operation failed.");
                        SMex1.Description = "The Resource : " + strRes + "does not exist.";
                        if (SMStr.IsValid(strType))
                        {
                            // In this branch the type is added to Message, while the resource name
                            // stays in Description.
                            SMex1.Message = SMex1.Message + " [Type: " + strType + "]";
                        }
                        SMex1.Source = _scope_cluster;
                        SMLogMgr.ReportandLog(SMex1);
                        throw SMex1;
                    }

                    listMOs = new ManagementObject[1];
                    mObjs.CopyTo(listMOs, 0);
                    SMLogMgr.Log("listMObjs->CopyTo() returns");
                    reparam = listMOs[0].GetMethodParameters("AddDependency");
                    // Only the name of the dependency is passed; its type is not checked here.
                    reparam["Resource"] = strResDep;

                    invokeOptions = new InvokeMethodOptions();
                    invokeOptions.Timeout = TimeSpan.MaxValue;

                    reCreateOut = listMOs[0].InvokeMethod("AddDependency", reparam, invokeOptions);

                }
                catch (SMBCInterfaces.SMException SMExx1)
                {
                    SMexx = SMExx1;
                    throw SMexx;
                }
                catch (Exception Ex)
                {
                    strDef = "An Unexpected Error occurred while adding dependency to the Cluster Resource: " + strRes;
                    if (SMStr.IsValid(strType))
                    {
                        strDef = strDef + " [Type: " + strType + "]";
                    }
                    SMException SMex2 = new SMException(Ex, strDef);
                    // The wrapped exception is reported through SMLogMgr before it is thrown, so
                    // the failure is logged even if the caller handles it.
                    SMLogMgr.ReportandLog(SMex2);
                    throw SMex2;
                }
            }

        }

        /// <summary>
        /// Removes the dependency of strRes on strResDep. The lookup is the same as in
        /// AddDependency, and the WMI call is RemoveDependency with the dependency's name in
        /// "Resource".
        /// </summary>
        public void RemoveDependency(string strRes, string strType,string strResDep)
        {
            SMBCInterfaces.SMException SMex = null;
            string strQuery = null;
            ManagementObjectCollection mObjs = null;
            string strDef = null;
            ManagementObjectSearcher searcher = null;
            SMBCInterfaces.SMException SMex1 = null;
            ManagementObject[] listMOs = null;
            ManagementBaseObject reparam = null;
            InvokeMethodOptions invokeOptions = null;
            ManagementBaseObject reCreateOut = null;
            SMBCInterfaces.SMException SMexx = null;
            using (SmLog Log = new SmLog("SMBCCommonLib::SMResWMIWrapper::RemoveDependency"))
            {
                try
                {
                    if (!SMStr.IsValid(strRes) || !SMStr.IsValid(strResDep))
                    {
                        SMex = new SMBCInterfaces.SMException();
                        SMex.Message = "The input data for removing dependency from the resource is not valid.\n";
                        SMex.Source = "RemoveDependency";
                        throw SMex;
                    }
                    // Both names are logged before the lookup, so even a failed removal leaves a
                    // record of what was asked for.
                    SMLogMgr.Log("Resouce: " + strRes + "  Dependence to be removed: " + strResDep);

                    strQuery = string.Empty;
                    if (!SMStr.IsValid(strType))
                    {
                        strQuery = string.Format(SMWmiQueries._wql_res_name, strRes);
                    }
                    else
                    {
                        strQuery = string.Format(SMWmiQueries._wql_res_name_type, strRes, strType);
                    }
                    SMLogMgr.Log("Query 14: " + strQuery);

                    mObjs = null;
                    searcher = SmWmiConnection.GetSearcher(_scope_cluster, strQuery);
                    if (searcher != null)
                    {
                        mObjs = searcher.Get();
                        SMLogMgr.Log("searcher->Get() returns");
                    }
                    else
                    {
                        SMLogMgr.Log("searcher is null");
                    }
                    if (mObjs == null || mObjs.Count <= 0)
                    {
                        SMex1 = new SMBCInterfaces.SMException("Resource Dependency removal operation failed.");
                        SMex1.Description = "The Resource : " + strRes + "does not exist.";
                        if (SMStr.IsValid(strType))
                        {
                            SMex1.Message = SMex1.Message + " [Type: " + strType + "]";
                        }
                        SMex1.Source = _scope_cluster;
                        SMLogMgr.ReportandLog(SMex1);
                        throw SMex1;
                    }

                    listMOs = new ManagementObject[1];
                    mObjs.CopyTo(listMOs, 0);

                    reparam = listMOs[0].GetMethodParameters("RemoveDependency");
                    // The dependency is named only by its resource name, so the name must match
                    // the cluster's exact resource name.
                    reparam["Resource"] = strResDep;

                    invokeOptions = new InvokeMethodOptions();
                    invokeOptions.Timeout = TimeSpan.MaxValue;

                    reCreateOut = listMOs[0].InvokeMethod("RemoveDependency", reparam, invokeOptions);

                }
                catch (SMBCInterfaces.SMException SMExx1)
                {
                    SMexx = SMExx1;
                    throw SMexx;
                }
                catch (Exception Ex)
                {
                    strDef = "An Unexpected Error occurred while removing dependency from the Cluster Resource: " + strRes;
                    if (SMStr.IsValid(strType))
                    {
                        strDef = strDef + " [Type: " + strType + "]";
                    }
                    SMException SMex2 = new SMException(Ex, strDef);
                    SMLogMgr.ReportandLog(SMex2);
                    throw SMex2;
                }
            }
        }

      
        /// <summary>
        /// Removes every dependency of strResName on resources whose type equals strDepResType. It
        /// returns true only when no dependent resources come back, returns false after the loop
        /// has run, and rethrows any error after logging it.
        /// </summary>
        public bool RemoveAllDependenciesOnTypeOf(string strResName,string strResType, string strDepResType)
        {
            SMClusterResource depRes = null;
            List<SMClusterResource> listRes = null;
            Exception Ex = null;
            string strMsg = null;
            SMResWMIWrapper oWrapper = null;
            try
            {
                listRes = null;

                // A new wrapper for the local machine is used instead of this instance, so the
                // work targets Environment.MachineName whatever m_strMachine is.
                oWrapper = new SMResWMIWrapper(Environment.MachineName);

                // GetDependentResources fills listRes with SMClusterResource entries; each one's
                // strType and strName drive the loop below.
                oWrapper.GetDependentResources(strResName, out listRes);

                // An empty or null result means there is nothing to remove, and that is the only
                // path that returns true.
                if ( listRes == null || listRes.Count <= 0)
                {
                    return true;
                }

                
                foreach (SMClusterResource x in listRes)
                {
                    // The type comparison is exact and case-sensitive, unlike the group and type
                    // comparisons elsewhere in this class, which lower-case both sides.
                    if (x.strType == strDepResType)
                    {
                        SMLogMgr.Log("Remove dependency on: " + x.strName);
                        oWrapper.RemoveDependency( strResName,strResType,x.strName);
                    }
                    else
                    {
                        SMLogMgr.Log("Not to remove dependency on: " + x.strName);
                    }
                    
                }
            }
            catch (Exception ex1)
            {
                Ex = ex1;
                // The error is logged twice, once as a summary naming both the type and the
                // resource and once as the formatted exception text, and then rethrown.
                SMLogMgr.ReportandLog(string.Format("Error occurred while removing dependency of resource {0} from {1}", strDepResType, strResName));
                strMsg = SMBCInterfaces.SMBCMsgHandler.FormatEx(Ex);
                SMLogMgr.ReportandLog(strMsg);
                throw Ex;
            }

            // This is reached after the loop, whether or not any dependency matched and was
            // removed.
            return false;
        }

       #region All Get calls
       
        /// <summary>
        /// Finds resources of a type whose private property strProperty equals strValue and keeps
        /// those in strResGroup. The results are returned by clearing and refilling the list object
        /// the caller passed in, since the list parameter is not out or ref.
        /// </summary>
        public void GetResourceData(string strType,string strProperty,string strValue,string strResGroup,List<SMClusterResource> listRes)
        {
            SMBCInterfaces.SMException SMExep = null;
            SMClusterResource res = null;
            SMBCInterfaces.SMException SMEx = null;
            SMBCInterfaces.SMException SMEx1 = null;
            using (SmLog Log = new SmLog("SMBCCommonLib::SMResWMIWrapper::GetResourceData"))
            {
                try
                {
                    // The caller's list is kept aside because listRes is reused below as the out
                    // target of the four-argument lookup.
                    List<SMClusterResource> listCaller = listRes;
                    listRes = null;

                    if (!SMStr.IsValid(strType) || !SMStr.IsValid(strProperty) || !SMStr.IsValid(strValue))
                    {
                        throw new SMBCInterfaces.SMException("GetResourceData: The Input specified is invalid.");
                    }

                    // This four-argument overload fills listRes with every resource matching the
                    // type and property value, in all groups.
                    GetResourceData(strType, strProperty, strValue,out listRes);

                    if (listRes == null || listRes.Count <= 0)
                    {
                        SMEx = new SMBCInterfaces.SMException();
                        SMEx.Message = "Error: There is no resource available with the specified properties.";
                        SMEx.Description = string.Format("There is no resource associated with the following properties.[Type: {0},Private Property: {1},Value: {2}]",
                                    strType, strProperty, strValue);
                        throw SMEx;
                    }

                    List<SMClusterResource> listFound = listRes;
                    // The caller's list is cleared and refilled with the matches. If the caller
                    // passed null, a fresh list is used, and the caller cannot reach it.
                    listRes = listCaller ?? new List<SMClusterResource>();
                    listRes.Clear();
                    foreach (SMClusterResource resx in listFound)
                    {
                        // The group name is compared after lower-casing both sides; for example,
                        // "SQL Group" matches "sql group". strResGroup is not validated first, so
                        // a null group fails here and is wrapped by the generic catch.
                        if (resx.strResGroup.ToLower() == strResGroup.ToLower())
                        {
                            listRes.Add(resx);
                        }
                    }

                    // Having matches in other groups but none in strResGroup gives a separate
                    // error that names the group.
                    if (listRes == null || listRes.Count <= 0)
                    {
                        SMEx1 = new SMBCInterfaces.SMException();
                        SMEx1.Message = "Error: There is no resource available with the specified properties in the Resource Group: " + strResGroup;
                        SMEx1.Description = string.Format("There is no resource associated with the following properties[Type: {0},Private Property: {1},Value: {2}] in the Resource Group: {3}",
                                    strType, strProperty, strValue, strResGroup);
                        throw SMEx1;
                    }

                }
                catch (SMBCInterfaces.SMException SMExx)
                {
                    SMExep = SMExx;
                    throw SMExep;
                }
                catch (Exception Ex)
                {
                    SMBCInterfaces.SMException SMex = new SMBCInterfaces.SMException(Ex,"An Error occurred while retrieving the Cluster Resource data.");
                    throw SMex;
                }
            }
            
        }

        /// <summary>
        /// Same lookup as the list overload, but it returns only the first resource in strResGroup
        /// through smRes, and it throws if there is none.
        /// </summary>
        public void GetResourceData(string strType, string strProperty, string strValue,string strResGroup, out SMClusterResource smRes)
        {
            SMBCInterfaces.SMException SMExep = null;
            List<SMClusterResource> listRes = null;
            SMClusterResource resx = null;
            SMBCInterfaces.SMException SMEx = null;
            SMBCInterfaces.SMException SMEx1 = null;
            using (SmLog Log = new SmLog("SMBCCommonLib::SMResWMIWrapper::GetResourceData"))
            {
                try
                {
                    // smRes starts as null, so the check after the loop can tell whether a match
                    // was found.
                    smRes = null;

                    if (!SMStr.IsValid(strType) || !SMStr.IsValid(strProperty) || !SMStr.IsValid(strValue))
                    {
                        throw new SMBCInterfaces.SMException("GetResourceData: The Input specified is invalid.");
                    }

                    listRes = null;

                    GetResourceData(strType, strProperty, strValue, out listRes);

                    if (listRes == null || listRes.Count <= 0)
                    {

                        SMEx = new SMBCInterfaces.SMException();
                        SMEx.Message = "Error: There is no resource available with the specified properties.";
                        SMEx.Description = string.Format("There is no resource associated with the following properties.[Type: {0},Private Property: {1},Value: {2}]",
                                    strType, strProperty, strValue);
                        throw SMEx;
                    }

                    foreach (SMClusterResource resxx in listRes)
                    {
                        // The group comparison is case-insensitive, and break keeps the first
                        // match in the order returned by the lookup.
                        if (resxx.strResGroup.ToLower() == strResGroup.ToLower())
                        {
                            smRes = resxx;
                            break;
                        }
                    }

                    // A null smRes means that resources with the property exist but none of them
                    // is in the requested group.
                    if (smRes == null)
                    {
                        SMEx1 = new SMBCInterfaces.SMException();
                        SMEx1.Message = "Error: There is no resource available with the specified properties in the Resource Group: " + strResGroup;
                        SMEx1.Description = string.Format("There is no resource associated with the following properties[Type: {0},Private Property: {1},Value: {2}] in the Resource Group: {3}",
                                    strType, strProperty, strValue, strResGroup);
                        throw SMEx1;
                    }
                   
                }
                catch (SMBCInterfaces.SMException SMExx)
                {
                    SMExep = SMExx;
                    throw SMExep;
                }
                catch (Exception Ex)
                {
                    SMBCInterfaces.SMException SMex = new SMBCInterfaces.SMException(Ex, "An Error occurred while retrieving the Cluster Resource data.");
                    throw SMex;
                }
            }
        }

        /// <summary>
        /// Returns every resource of strType that is in strResGroup. It gets all resources of that
        /// type first and then filters by group.
        /// </summary>
        public void GetResourceData(string strType,string strResGroup, out List<SMClusterResource> listRes)
        {
            List<SMClusterResource> listRess = null;
            SMClusterResource res = null;
            Exception Ex = null;
            SMBCInterfaces.SMException SMex = null;
            SMBCInterfaces.SMException SMExx = null;
            using (SmLog Log = new SmLog("SMBCCommonLib::SMResWMIWrapper::GetResourceData"))
            {
                try
                {
                    if (!SMStr.IsValid(strType) || !SMStr.IsValid(strResGroup))
                    {
                        throw new SMBCInterfaces.SMException("GetResourceData: The Input specified is invalid.");
                    }

                    listRess = null;

                    // This goes through the two-argument overload, which passes empty strings as
                    // property and value to the four-argument lookup.
                    GetResourceData(strType,out listRess);

                    if (listRess == null || listRess.Count <= 0)
                    {
                        // An empty result for the type is an error, while an empty result after
                        // group filtering is not, and gives an empty list.
                        throw new SMBCInterfaces.SMException(string.Format("No Resource available meeting the input criteria.[Type: {0},Resource Group:{1}]",strType ,strResGroup));
                    }
                        
                    // listRes is assigned only after the type lookup succeeds; when an exception
                    // is thrown, the out value never reaches the caller.
                    listRes = new List<SMClusterResource>();

                    foreach (SMClusterResource x in listRess)
                    {
                        // Group names are compared after lower-casing, so the case of the input
                        // does not matter.
                        if (x.strResGroup.ToLower() == strResGroup.ToLower())
                        {
                            listRes.Add(x);
                        }
                    }
                }
                catch (SMBCInterfaces.SMException SMEx1)
                {
                    SMExx = SMEx1;
                    throw SMExx;
                }
                catch (Exception Ex1)
                {
                    Ex = Ex1;
                    SMExx = new SMBCInterfaces.SMException(Ex, "An Unexpected Error occurred while retrieving the Cluster Resource data\n");
                    throw SMExx;
                }
            }
        }

        /// <summary>
        /// Passes empty strings for property and value, so the four-argument lookup gets only the
        /// type to match.
        /// </summary>
        public void GetResourceData(string strType, out List<SMClusterResource> listSMRes)
        {
            using (SmLog Log = new SmLog("SMBCCommonLib::SMResWMIWrapper::GetResourceData"))
                GetResourceData(strType, string.Empty, string.Empty, out listSMRes);
        }
        
        /// <summary>
        /// Loads the first resource that matches the name, and the type if it is valid, into a new
        /// SMClusterResource bound to m_strMachine.
        /// </summary>
        public void GetResourceData(string strRes, string strType, out SMClusterResource smRes)
        {
            string strQuery = null;
            ManagementObjectCollection mObjs = null;
            Exception Ex = null;
            SMBCInterfaces.SMException SMex = null;
            ManagementObject[] listMOs = null;
            SMBCInterfaces.SMException SMex1 = null;
            ManagementObjectSearcher searcher = null;
            SMBCInterfaces.SMException SMexx = null;
            using (SmLog Log = new SmLog("SMBCCommonLib::SMResWMIWrapper::GetResourceData"))
            {
                try
                {
                    // smRes is created before validation so that it is assigned on every path,
                    // which an out parameter requires when the method returns normally.
                    smRes = new SMClusterResource(m_strMachine);

                    if (!SMStr.IsValid(strRes))
                    {
                        throw new SMBCInterfaces.SMException("GetResourceData: The Input specified is invalid.");
                    }

                    strQuery = string.Empty;
                    if (!SMStr.IsValid(strType))
                    {
                        strQuery = string.Format(SMWmiQueries._wql_res_name, strRes);
                    }
                    else
                    {
                        strQuery = string.Format(SMWmiQueries._wql_res_name_type, strRes, strType);
                    }
                    SMLogMgr.Log("Query 18: " + strQuery);
                    mObjs = null;
                    searcher = SmWmiConnection.GetSearcher(_scope_cluster, strQuery);
                    mObjs = searcher.Get();
                    if (mObjs == null || mObjs.Count <= 0)
                    {

                        SMex1 = new SMBCInterfaces.SMException();
                        SMex1.Message = string.Format("There is no resource available with the specified parameters[Name: {0}]", strRes);
                        if (SMStr.IsValid(strType))
                        {
                            SMex1.Message = SMex1.Message + string.Format("[Type: {0}]", strType);
                        }

                        throw SMex1;
                    }

                    listMOs = new ManagementObject[1];
                    mObjs.CopyTo(listMOs, 0);

                    // Initialize fills smRes from the WMI object, and the result is used as is,
                    // with no further checks here.
                    smRes.Initialize(listMOs[0]);

                }
                catch (SMBCInterfaces.SMException SMExx1)
                {
                    SMexx = SMExx1;
                    throw SMexx;
                }
                catch (Exception Ex1)
                {
                    Ex = Ex1;
                    SMex = new SMBCInterfaces.SMException(Ex, "An Unexpected Error occurred while retrieving the Cluster Resource[" + strRes + "] data.\n");
                    throw SMex;
                }
            }
        }
        
        /// <summary>
        /// Reads a resource's state and status, then follows two association queries to find its
        /// group and the owner node of that group. Each query depends on the result of the one
        /// before it, so the order cannot change.
        /// </summary>
        public void GetResourceData(string strRes, string strType, out SMClusterResourceState state, out string strOwner, out string strResGroup, out string strStatus)
        {
            ManagementObjectCollection mObjs = null;
            ManagementObject[] listMOs = null;
            ManagementObjectSearcher searcher = null;
            string strQuery = null;
            SMBCInterfaces.SMException SMex = null;
            SMBCInterfaces.SMException SMex1 = null;
            SMBCInterfaces.SMException SMex2 = null;
            Exception Ex = null;
            string strResGroupAssoc = null;
            string strData = null;
            string strOwnerAssoc = null;
            string strdata1 = null;
            string strData1 = null;
            SMBCInterfaces.SMException SMex3 = null;
            SMBCInterfaces.SMException SMEx3 = null;
            SMBCInterfaces.SMException SMexx = null;
            using (SmLog Log = new SmLog("SMBCCommonLib::SMResWMIWrapper::GetResourceData"))
            {
                try
                {
                    // The out values are set to unknown or empty first, so they have defined
                    // values before any check can throw.
                    state = SMClusterResourceState.ClusterResourceStateUnknown;
                    strOwner = string.Empty;
                    strStatus = string.Empty;
                    strResGroup = string.Empty;

                    if (!SMStr.IsValid(strRes))
                    {
                        throw new SMBCInterfaces.SMException("GetResourceData: The Input specified is invalid.");
                    }

                    strQuery = string.Empty;
                    if (!SMStr.IsValid(strType))
                    {
                        strQuery = string.Format(SMWmiQueries._wql_res_name, strRes);
                    }
                    else
                    {
                        strQuery = string.Format(SMWmiQueries._wql_res_name_type, strRes, strType);
                    }

                    SMLogMgr.Log("Query 15: " + strQuery);
                    mObjs = null;
                    searcher = SmWmiConnection.GetSearcher( _scope_cluster,strQuery);
                    if (searcher != null)
                    {
                        mObjs = searcher.Get();
                        SMLogMgr.Log("searcher->Get() returns");
                    }
                    else
                    {
                        SMLogMgr.Log("searcher is null");
                    }
                    if (mObjs == null || mObjs.Count <= 0)
                    {

                        SMex2 = new SMBCInterfaces.SMException();
                        SMex2.Message = string.Format("There is no resource available with the specified parameters[Name: {0}]", strRes);
                        if (SMStr.IsValid(strType))
                        {
                            SMex2.Message = SMex2.Message + string.Format("[Type: {0}]", strType);
                        }

                        throw SMex2;
                    }

                    listMOs = new ManagementObject[1];
                    mObjs.CopyTo(listMOs, 0);

                    // The WMI State value is unboxed as UInt32 and then cast to
                    // SMClusterResourceState. A value of another boxed type would throw
                    // InvalidCastException, which is wrapped below.
                    state = (SMClusterResourceState)((System.UInt32)listMOs[0].Properties["State"].Value);

                    // Status may be missing or not a string; in that case the out value becomes an
                    // empty string and not null.
                    strData1 = listMOs[0].Properties["Status"].Value as string;
                    strStatus = strData1;
                    if (strStatus == null)
                    {
                        strStatus = string.Empty;
                    }

                    strQuery = string.Empty;
                    // The group association query is built from the resource name alone, even when
                    // a type was used to find the resource.
                    strResGroupAssoc = SMWmiQueries._wql_resgroup_assoc(strRes);
                    SMLogMgr.Log("Query 16: " + strResGroupAssoc);

                    searcher = SmWmiConnection.GetSearcher( _scope_cluster,strResGroupAssoc);
                    if (searcher != null)
                    {
                        mObjs = searcher.Get();
                        SMLogMgr.Log("searcher->Get() returns");
                    }
                    else
                    {
                        SMLogMgr.Log("searcher is null");
                    }
                    if (mObjs == null || mObjs.Count <= 0)
                    {

                        SMex3 = new SMBCInterfaces.SMException();
                        SMex3.Message = string.Format("There is no resource available with the specified parameters[Name: {0}]", strRes);
                        if (SMStr.IsValid(strType))
                        {
                            SMex3.Message = SMex3.Message + string.Format("[Type: {0}]", strType);
                        }

                        throw SMex3;
                    }

                    listMOs = new ManagementObject[1];
                    mObjs.CopyTo(listMOs, 0);

                    // GroupComponent holds a WMI object path, and _Trim_ResGroup reduces it to the
                    // group name that the owner query needs.
                    strdata1 = listMOs[0].Properties["GroupComponent"].Value as string;
                    strResGroup = SMWmiQueries._Trim_ResGroup(strdata1);

                    strQuery = string.Empty;
                    // The owner query depends on the group name found above, so it cannot run
                    // before the association step.
                    strOwnerAssoc = SMWmiQueries._wql_group_owner(strResGroup);
                    SMLogMgr.Log("Query 17: " + strOwnerAssoc);

                    searcher = SmWmiConnection.GetSearcher( _scope_cluster,strOwnerAssoc);
                    if (searcher != null)
                    {
                        mObjs = searcher.Get();
                        SMLogMgr.Log("searcher->Get() returns");
                    }
                    else
                    {
                        SMLogMgr.Log("searcher is null");
                    }
                    if (mObjs == null || mObjs.Count <= 0)
                    {
                        SMEx3 = new SMBCInterfaces.SMException();
                        SMEx3.Message = string.Format("There is no resource available with the specified parameters[Name: {0}]", strRes);
                        if (SMStr.IsValid(strType))
                        {
                            SMEx3.Message = SMEx3.Message + string.Format("[Type: {0}]", strType);
                        }

                        throw SMEx3;
                    }

                    // The one-element array from the previous step is reused, and its single slot
                    // is overwritten with the owner association result.
                    mObjs.CopyTo(listMOs, 0);

                    strData = listMOs[0].Properties["GroupComponent"].Value as string;
                    strOwner = SMWmiQueries._Trim_OwnerNode(strData);

                }
                catch (SMBCInterfaces.SMException SMExx1)
                {
                    SMexx = SMExx1;
                    throw SMexx;
                }
                catch (Exception Ex1)
                {
                    Ex = Ex1;
                    // The wrapped exception's message combines the resource name with the original
                    // exception's message.
                    SMex = new SMBCInterfaces.SMException(Ex);
                    SMex.Message = "An Unexpected Error occurred while retrieving the Cluster Resource[" + strRes + "] data.\n" + Ex.Message;
                    throw SMex;
                }
            }

        }
       
        #endregion
        
        #region
        /// <summary>
        /// Checks whether a resource described by res exists, using a query built from res and the
        /// listed property names. It reports whether the found resource has a different type or
        /// group, along with its state and status. Any failure returns false and does not throw.
        /// </summary>
        public bool IsResourcePresent(SMClusterResource res, List<string> lstProps, out bool bDifferentType, out bool bDifferentGroup, out Enum state, out string strStatus, out string strDiffResGroup)
        {
            string strQuery = null;
            ManagementObjectCollection mObjs = null;
            ManagementObject[] listMOs = null;
            SMClusterResource smRes = null;
            ManagementObjectSearcher searcher = null;
            using (SmLog Log = new SmLog("SMBCCommonLib::SMResWMIWrapper::IsResourcePresent"))
            {
                // The out values get defaults before the try block, so they are defined on every
                // return path, including the ones where the resource is not found or an error
                // occurs.
                state = SMClusterResourceState.ClusterResourceStateUnknown;
                strStatus = string.Empty;
                bDifferentType = false;
                bDifferentGroup = false;
                strDiffResGroup = string.Empty;

                try
                {
                    // A null description is treated the same as a resource that does not exist.
                    if (res == null)
                    {
                        return false;
                    }

                    strQuery = string.Empty;
                    // SMClusterResource builds the existence query from res and lstProps, so which
                    // fields are matched depends on that list.
                    strQuery = SMClusterResource._wql_checkexistence(res, lstProps);

                    SMLogMgr.Log("Query 8: " + strQuery);

                    mObjs = null;
                    searcher = SmWmiConnection.GetSearcher( _scope_cluster,strQuery);
                    mObjs = searcher.Get();
                    if (mObjs == null || mObjs.Count <= 0)
                    {
                        return false;
                    }

                    listMOs = new ManagementObject[1];
                    mObjs.CopyTo(listMOs, 0);

                    smRes = new SMClusterResource( m_strMachine);
                    // The found object is loaded into a new SMClusterResource so that its type and
                    // group can be compared with the ones requested.
                    smRes.Initialize(listMOs[0]);

                    // The type is compared case-insensitively; for example, a match on "Physical
                    // Disk" against "physical disk" is not flagged as different.
                    if (smRes.strType.ToLower() != res.strType.ToLower())
                    {
                        bDifferentType = true;
                    }

                    // If the groups differ, the group where the resource actually lives is
                    // returned in strDiffResGroup.
                    if (smRes.strResGroup.ToLower() != res.strResGroup.ToLower())
                    {
                        strDiffResGroup = smRes.strResGroup;
                        bDifferentGroup = true;
                    }

                    state = smRes.state;
                    strStatus = smRes.strStatus;

                    return true;

                }
                catch (Exception)
                {
                    // Every exception, including query and initialization errors, turns into a
                    // false result, so callers cannot tell a missing resource from a failed check.
                    return false;
                }

            }
        }

        #endregion
    }
}
