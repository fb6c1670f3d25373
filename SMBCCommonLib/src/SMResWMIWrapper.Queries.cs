/*
 * Finds cluster resources through WMI queries on the cluster scope and wraps each returned object
 * in an SMClusterResource bound to m_strMachine. GetResourceData picks one of three WQL queries,
 * depending on which filters are given. GetDependentResources queries the dependency association
 * for a named resource, turns each antecedent object path back into a resource name, fetches that
 * resource by name and keeps it only when its type matches. Both start from an empty list and log
 * the query. Both pass an SMException through unchanged and wrap any other exception in an
 * SMException whose message names the request.
 */
using System;
using System.Collections.Generic;
using System.Management;
using SMBCInterfaces;

namespace SMBCCommonLib
{
    public partial class SMResWMIWrapper
    {
        /// <summary>
        /// All cluster resources of the type (any type when empty) whose private property has the
        /// value (no property filter when the property is empty). An empty result is an empty list.
        /// </summary>
        public void GetResourceData(string strType, string strProperty, string strValue, out List<SMClusterResource> listRes)
        {
            using (SmLog Log = new SmLog("SMBCCommonLib::SMResWMIWrapper::GetResourceData"))
            {
                listRes = new List<SMClusterResource>();
                string strQuery;
                // A property filter wins: the type-and-property query is used even when strType is
                // empty. Only when no property is given does the type choose between the typed
                // query and the unfiltered one.
                if (SMStr.IsValid(strProperty))
                {
                    strQuery = string.Format(SMWmiQueries._wql_res_type_prop, strProperty, strValue, strType);
                }
                else if (SMStr.IsValid(strType))
                {
                    strQuery = string.Format(SMWmiQueries._wql_res_type, strType);
                }
                else
                {
                    strQuery = SMWmiQueries._wql_res_all;
                }
                SMLogMgr.Log("Query: " + strQuery);
                try
                {
                    ManagementObjectSearcher searcher = SmWmiConnection.GetSearcher(_scope_cluster, strQuery);
                    // The list is filled in the order WMI returns the objects; when nothing
                    // matches, the list is empty rather than null.
                    foreach (ManagementObject mo in searcher.Get())
                    {
                        SMClusterResource res = new SMClusterResource(m_strMachine);
                        res.Initialize(mo);
                        listRes.Add(res);
                    }
                }
                catch (SMException)
                {
                    throw;
                }
                catch (Exception Ex)
                {
                    throw new SMException(Ex, "An Unexpected Error occurred while retrieving the Cluster Resources of type [" + strType + "].\n");
                }
            }
        }

        /// <summary>
        /// The resources the named resource depends on (its dependencies in the cluster).
        /// </summary>
        public void GetDependentResources(string strResName, out List<SMClusterResource> listRes)
        {
            GetDependentResources(strResName, string.Empty, out listRes);
        }

        /// <summary>
        /// The resources of the given type (any type when empty) the named resource depends on.
        /// </summary>
        public void GetDependentResources(string strResName, string strType, out List<SMClusterResource> listRes)
        {
            using (SmLog Log = new SmLog("SMBCCommonLib::SMResWMIWrapper::GetDependentResources"))
            {
                listRes = new List<SMClusterResource>();
                // An empty or invalid name gives an empty list, and no query is made.
                if (!SMStr.IsValid(strResName))
                {
                    return;
                }
                string strQuery = string.Format("SELECT * FROM MSCluster_ResourceToDependentResource WHERE Dependent = \"MSCluster_Resource.Name=\\\"{0}\\\"\"",
                    strResName.Replace("\\", @"\\").Replace("\"", "\\\""));
                SMLogMgr.Log("Query: " + strQuery);
                try
                {
                    ManagementObjectSearcher searcher = SmWmiConnection.GetSearcher(_scope_cluster, strQuery);
                    foreach (ManagementObject mo in searcher.Get())
                    {
                        // Antecedent is an object path: MSCluster_Resource.Name="<name>"
                        string strPath = mo["Antecedent"] as string;
                        if (string.IsNullOrEmpty(strPath))
                        {
                            continue;
                        }
                        // RelativePath looks like MSCluster_Resource.Name="Disk Q:". Taking the
                        // text after the first quote, trimming the trailing quotes and undoing the
                        // escapes gives Disk Q:. A path without any quote is used whole as the
                        // name.
                        string strName = new ManagementPath(strPath).RelativePath;
                        int idx = strName.IndexOf('"');
                        if (idx >= 0)
                        {
                            strName = strName.Substring(idx + 1).TrimEnd('"').Replace("\\\"", "\"").Replace(@"\\", @"\");
                        }
                        SMClusterResource res = null;
                        GetResourceData(strName, string.Empty, out res);
                        // When a type is given, dependencies of other types are skipped, comparing
                        // ignoring case; when no type is given, all of them are kept.
                        if (SMStr.IsValid(strType) && string.Compare(res.strType, strType, StringComparison.OrdinalIgnoreCase) != 0)
                        {
                            continue;
                        }
                        listRes.Add(res);
                    }
                }
                catch (SMException)
                {
                    throw;
                }
                catch (Exception Ex)
                {
                    throw new SMException(Ex, "An Unexpected Error occurred while retrieving the dependencies of [" + strResName + "].\n");
                }
            }
        }
    }
}
