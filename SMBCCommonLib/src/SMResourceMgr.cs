/*
 * Reads Windows failover cluster information through WMI for one machine, which defaults to the
 * local one. Each wrapper keeps a machine name and the cluster WMI scope built from it at
 * construction, and the queries in this class run against that scope. IsClusterSystem first checks
 * Module1.hdi, then reads the cluster object and its nodes. GetClusterInfo builds on
 * IsClusterSystem to fill an SMHost, then uses SMResWMIWrapper to attach network name resources
 * and their dependent IP address resources. GetWin2008ClusterNetworkInterfaces skips the hdi check
 * and lists the cluster's networks; both boolean methods return false when the cluster query fails
 * or comes back empty.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.ServiceModel;

using SMBCInterfaces;

namespace SMBCCommonLib
{
    internal class SMStorageMgrFactory
    {
        unsafe private static SMFW.StorageSnapMirrorMgr* smfwSnapMirrorWrapper = null;
    }
    
    public class SMWMIClusterWrapper
    {
        /// <summary>
        /// Machine that the WMI queries target; each constructor sets it before deriving the scope
        /// from it.
        /// </summary>
        protected string m_strMachine;
        /// <summary>
        /// Cluster WMI scope that SMWmiQueries._scope_cluster builds from m_strMachine; each
        /// searcher in this class is created against it.
        /// </summary>
        protected string _scope_cluster;
        /// <summary>
        /// Targets the named machine, so a remote machine's cluster can be queried.
        /// </summary>
        public SMWMIClusterWrapper(string strMachine)
        {
            SMLogMgr.Log("SMBCCommonLib::SMWMIClusterWrapper::SMWMIClusterWrapper" + " - Begin");
            m_strMachine = strMachine;
            _scope_cluster = SMWmiQueries._scope_cluster(m_strMachine);
            SMLogMgr.Log("SMBCCommonLib::SMWMIClusterWrapper::SMWMIClusterWrapper" + " - End");
        }
        /// <summary>
        /// Targets the local machine, using Environment.MachineName as the machine name.
        /// </summary>
        public unsafe SMWMIClusterWrapper()
        {
            SMLogMgr.Log("SMBCCommonLib::SMWMIClusterWrapper::SMWMIClusterWrapper" + " - Begin");
            m_strMachine = Environment.MachineName;
            _scope_cluster = SMWmiQueries._scope_cluster(m_strMachine);
            SMLogMgr.Log("SMBCCommonLib::SMWMIClusterWrapper::SMWMIClusterWrapper" + " - End");
        }

        /// <summary>
        /// Returns true only when the hdi check passes, the cluster query yields an object, and the
        /// node query completes. For example, a cluster object named CL1 with nodes N1 and N2 gives
        /// strClusterName "CL1", lstNodes ["N1", "N2"] and true.
        /// </summary>
        public bool IsClusterSystem(out string strClusterName, out List<string> lstNodes)
        {
            try
            {
                SMLogMgr.Log("SMBCCommonLib::SMWMIClusterWrapper::IsClusterSystem" + " - Begin");
                // Both out values are set before any early return, so a false result still hands
                // back an empty name and an empty, non-null list.
                strClusterName = string.Empty;
                lstNodes = new List<string>();
                ManagementObjectCollection q = null;
                ManagementObjectSearcher searcher = null;
                ManagementObject[] qry = null;

                ulong isCluster = 0;
                SMLogMgr.Log(" IsClusterSystem Checking if Cluster System");
                // A nonzero result from Module1.hdi(true) is the only way into the WMI queries;
                // zero logs "Not a Cluster System" and returns false without touching WMI.
                byte bRes = ((Module1.hdi(true) != 0) ? ((byte)1) : ((byte)0));
                if (bRes != 0)
                {
                    isCluster = 1;
                }

                if (0 != isCluster)
                {
                    SMLogMgr.Log("Query: IsCluster " + SMWmiQueries._wql_cluster);
                    searcher = SmWmiConnection.GetSearcher(_scope_cluster, SMWmiQueries._wql_cluster);
                    try
                    {
                        q = searcher.Get();
                    }
                    catch (Exception ex)
                    {
                        // A failing cluster query is treated as "not a cluster": the exception is
                        // logged and the method returns false instead of throwing.
                        SMLogMgr.Log(SMWmiQueries._wql_cluster + " threw an exception.Not a cluster.");
                        SMLogMgr.Log(ex);
                        return false;
                    }

                    if (q == null || q.Count <= 0)
                    {
                        SMLogMgr.Log(SMWmiQueries._wql_cluster + " returned empty.Not a cluster.");
                        return false;
                    }

                    // The cluster object is copied out of the collection into a one-element array,
                    // because ManagementObjectCollection has no indexer.
                    qry = new ManagementObject[1];
                    q.CopyTo(qry, 0);
                    ManagementObject oClusObj = qry[0];

                    if (null == oClusObj)
                    {
                        SMLogMgr.Log("Wmi query returned null/empty list of objects");
                        return false;
                    }
                    // The cluster name comes from the WMI Name property; the "as string" cast
                    // gives null rather than an exception if the value is not a string.
                    strClusterName = oClusObj.Properties["Name"].Value as string;

                    SMLogMgr.Log("Retrieving the cluster Nodes: [Processing]");

                    SMLogMgr.Log("Query: getclusternodes " + SMWmiQueries._wql_cluster_nodes);
                    // Unlike the first query, this node query is not guarded locally. A failure
                    // here reaches the outer catch and is thrown as an SMException instead of
                    // producing false.
                    searcher = SmWmiConnection.GetSearcher(_scope_cluster, SMWmiQueries._wql_cluster_nodes);
                    q = searcher.Get();

                    foreach (ManagementObject queryObj in q)
                    {
                        lstNodes.Add(queryObj.Properties["Name"].Value as string);
                        SMLogMgr.Log("Node Name: " + (queryObj.Properties["Name"].Value as string));
                    }
                    SMLogMgr.Log(" IsClusterSystem : Retrieving the cluster Nodes: [Completed]");
                    return true;
                }
                else
                {
                    SMLogMgr.Log("Not a Cluster System");
                    return false;
                }
            }
            catch (SMException)
            {
                // SMExceptions pass through unchanged, so they are not wrapped or reported a
                // second time.
                throw;
            }
            catch (Exception ex)
            {
                // Any other failure is wrapped, given a prefixed message, reported and thrown. The
                // finally block still logs the End line on every path, including the early
                // returns.
                SMException se = new SMException(ex);
                se.Message = "IsClusterSystem: An Unexpected Error occurred while retrieving Cluster information\n" + ex.Message;
                SMLogMgr.ReportandLog(se);
                throw se;
            }
            finally
            {
                SMLogMgr.Log("SMBCCommonLib::SMWMIClusterWrapper::IsClusterSystem" + " - End");
            }
        }

        /// <summary>
        /// Fills hostInfo as a standalone or a cluster host. For a cluster, it adds the node names
        /// and then each network name resource that has at least one dependent IP address resource.
        /// </summary>
        public void GetClusterInfo(string szAppName, out SMHost hostInfo)
        {
            try
            {
                SMLogMgr.Log("SMBCCommonLib::SMWMIClusterWrapper::GetClusterInfo" + " - Begin");

                SMLogMgr.Log("szAppName: " + szAppName);
                hostInfo = new SMHost();
                string strClusterName = string.Empty;
                List<string> lstNodes = null;

                // The cluster check runs on a fresh wrapper for the same machine. It gets the same
                // scope, because the machine name is the only input to the constructor.
                SMWMIClusterWrapper cw = new SMWMIClusterWrapper(m_strMachine);

                SMLogMgr.Log("GetClusterInfo: Checking if Cluster System : [Processing]");

                //check if clustered
                if (!cw.IsClusterSystem(out strClusterName, out lstNodes))
                {
                    // On a standalone host, the name is szAppName when it is non-empty and the
                    // local machine name otherwise. hostData stays null, and only the OS
                    // information is filled in.
                    hostInfo.eHostType = SMHostType.StandAlone;
                    if(string.IsNullOrEmpty(szAppName))
                        hostInfo.strName = Environment.MachineName;
                    else
                        hostInfo.strName = szAppName;
                    hostInfo.hostData = null;
                    SMLogMgr.Log("Invoking SMOSInfoHelper::GetSMOSInfo [processing]");
                    hostInfo.osInfo = SMOSInfoHelper.GetSMOSInfo();
                    SMLogMgr.Log("Invoking SMOSInfoHelper::GetSMOSInfo [completed]");

                    SMLogMgr.Log(hostInfo.strName + " is not a Cluster System.");
                    return;

                }
                SMLogMgr.Log(strClusterName + " is Cluster System : [Completed]");

                SMLogMgr.Log("Retrieving Operating System Information: [Processing]");
                hostInfo.osInfo = SMOSInfoHelper.GetSMOSInfo();
                SMLogMgr.Log("Retrieving Operating System Information: [Completed]");

                hostInfo.strName = strClusterName;
                hostInfo.eHostType = SMHostType.Cluster;

                // This appends to hostInfo.hostData.lstNodes, so this path relies on a new SMHost
                // having non-null hostData and node list.
                if (lstNodes != null && lstNodes.Count > 0)
                    hostInfo.hostData.lstNodes.AddRange(lstNodes);

                // The network name to look up is szAppName when SMStr.IsValid accepts it, and
                // otherwise the cluster name itself.
                string strNetName = szAppName;
                if (!SMStr.IsValid(szAppName))
                    strNetName = strClusterName;

                SMResWMIWrapper rw = new SMResWMIWrapper(m_strMachine);
                List<SMClusterResource> lstNetNames = null;

                SMLogMgr.Log("GetClusterInfo: Network Name: " + strNetName);

                SMLogMgr.Log("Retrieving NetName Resource Information on " + m_strMachine + " : [Processing]");
                // Fetches network name resources whose Name property matches strNetName. When none
                // come back, the method returns with the host name, type, OS information and nodes
                // already set, but no network name resources.
                rw.GetResourceData(SMResTypes._res_netname, "Name", strNetName, out lstNetNames);
                SMLogMgr.Log("Retrieving NetName Resource Information : [Completed]");

                if (lstNetNames == null || 0 >= lstNetNames.Count)
                {
                    SMLogMgr.Log("Network Name Resource Not found.[null/empty]");
                    return;
                }

                SMLogMgr.Log("Iterating NetName Resources: [Processing]");

                //for each netname resource
                foreach (SMClusterResource res in lstNetNames)
                {
                    // Each result is cast to SMNetNameResource. A result of another type throws
                    // InvalidCastException, which ends in the catch below.
                    SMNetNameResource ne = (SMNetNameResource)res;

                    List<SMClusterResource> lstDepIps = null;
                    SMLogMgr.Log("Retrieving Dependent IP Address Resources: [Processing]");
                    // Dependent IP address resources are looked up by the resource's own name. A
                    // network name with none is skipped entirely and never added to hostData.
                    rw.GetDependentResources(ne.strName, SMResTypes._res_ipaddress, out lstDepIps);

                    if (lstDepIps == null || lstDepIps.Count <= 0)
                    {
                        SMLogMgr.Log("No Dependent IP Address Resources found.[null/empty]");
                        continue;
                    }
                    SMLogMgr.Log("Retrieving Dependent IP Address Resources: [Completed]");

                    foreach (SMClusterResource ipRes in lstDepIps)
                    {
                        SMIPAddressResource ipAddRes = (SMIPAddressResource)ipRes;
                        ne.IPAddressResources.Add(ipAddRes);
                        SMLogMgr.Log("Add Dependent IP Address Resources: " + ipAddRes.strName);
                    }

                    // The network name resource is added only after its IP address list is filled.
                    // For example, a network name with two dependent IPs is added carrying both of
                    // them.
                    hostInfo.hostData.NetNameResources.Add(ne);
                }

                SMLogMgr.Log("Iterating NetName Resources: [Completed]");

            }
            catch (Exception ex)
            {
                // A failure at any step, including the casts above, arrives here and is logged
                // before the method exits with an exception.
                SMLogMgr.Log("An Unexpected Error occurred while retrieving Cluster information.");
                if (ex is SMException)
                    throw ex;

                SMException se = new SMException(ex);
                se.Message = "An Unexpected Error occurred while retrieving Cluster information\n" + ex.Message;
                throw ex;
            }
            finally
            {
                SMLogMgr.Log("SMBCCommonLib::SMWMIClusterWrapper::GetClusterInfo" + " - End");
            }
        }

        /// <summary>
        /// Lists the cluster's networks by name and description. It returns false when the cluster
        /// query fails or comes back empty, and it returns true even when the cluster has no
        /// networks.
        /// </summary>
        public bool GetWin2008ClusterNetworkInterfaces(bool bFilter, out List<SMNetworkInterface> lstNetworkInterfaces)
        {
            try
            {
                // The out list is created first, so every false return hands back an empty list
                // rather than null.
                lstNetworkInterfaces = new List<SMNetworkInterface>();
                SMLogMgr.Log("SMBCCommonLib::SMWMIClusterWrapper::GetWin2008ClusterNetworkInterfaces" + " - Begin");
                string strClusterName = string.Empty;
                List<string> lstNodes = new List<string>();
                ManagementObjectCollection q = null;
                ManagementObjectSearcher searcher = null;

                SMLogMgr.Log("Query: IsCluster " + SMWmiQueries._wql_cluster);
                // There is no hdi check here: the method goes straight to the cluster WMI query.
                searcher = SmWmiConnection.GetSearcher(_scope_cluster, SMWmiQueries._wql_cluster);

                try
                {
                    q = searcher.Get();
                }
                catch (Exception ex)
                {
                    SMLogMgr.Log(SMWmiQueries._wql_cluster + " threw an exception.Not a cluster.");
                    SMLogMgr.Log(ex);
                    return false;
                }

                if (q == null || q.Count <= 0)
                {
                    SMLogMgr.Log(SMWmiQueries._wql_cluster + " returned empty.Not a cluster.");
                    return false;
                }

                ManagementObject[] qry = new ManagementObject[1];
                q.CopyTo(qry, 0);
                ManagementObject oClusObj = qry[0];

                if (null == oClusObj)
                {
                    SMLogMgr.Log("Wmi query returned null/empty list of objects");
                    return false;
                }
                strClusterName = oClusObj.Properties["Name"].Value as string;

                SMLogMgr.Log("Retrieving the cluster Networks: [Processing]");

                SMLogMgr.Log("Query: " + SMWmiQueries._wql_cluster_network);
                searcher = SmWmiConnection.GetSearcher(_scope_cluster, SMWmiQueries._wql_cluster_network);
                // As in IsClusterSystem, a failure of this second query is not turned into false;
                // it surfaces as an SMException from the outer catch.
                q = searcher.Get();

                foreach (ManagementObject queryObj in q)
                {
                    string szNetworkName = queryObj.Properties["Name"].Value as string;
                    string szNetworkDescription = queryObj.Properties["Description"].Value as string;
                    
                    SMLogMgr.Log("Network Name: " + szNetworkName);
                    SMLogMgr.Log("Network Description: " + szNetworkDescription);

                    // One SMNetworkInterface is built per cluster network object, copying only its
                    // Name and Description properties.
                    SMNetworkInterface nif = new SMNetworkInterface();
                    nif.strNetwork = szNetworkName;
                    nif.strDesc = szNetworkDescription;
                    lstNetworkInterfaces.Add(nif);
                }
                SMLogMgr.Log("Retrieving the Cluster Networks: [Completed]");
                return true;

            }
            catch (SMException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Failures other than SMException are wrapped, reported and thrown, after the
                // finally block logs End.
                SMException se = new SMException(ex);
                se.Message = "IsClusterSystem: An Unexpected Error occurred while retrieving Cluster information\n" + ex.Message;
                SMLogMgr.ReportandLog(se);
                throw se;
            }
            finally
            {
                SMLogMgr.Log("SMBCCommonLib::SMWMIClusterWrapper::GetWin2008ClusterNetworkInterfaces" + " - End");
            }
        }
    }
}
