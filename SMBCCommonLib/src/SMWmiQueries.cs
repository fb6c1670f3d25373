/*
 * Builds the WQL text and WMI scope paths for querying a failover cluster in the root\MSCluster
 * namespace, and names the resource types, property classes and operations used with them. Fixed
 * queries run as they are, while templates with {0}-style slots are filled by String.Format. The
 * helper methods escape a name or strip the class prefix from an object key before building a
 * WHERE clause, and the _Trim helpers reverse this to get a bare group or node name from a key.
 * Most helpers return an empty string for an empty or invalid argument, meaning no query was
 * built.
 */
using System;
using System.Collections.Generic;

namespace SMBCCommonLib
{
    public class SMWmiQueries
    {
        /// <summary>
        /// A META_CLASS query returns class definitions, not instances, so it matches only when the
        /// MSCLUSTER_CLUSTER class exists in the queried namespace.
        /// </summary>
        public static string _wql_cluster_namespace = "SELECT * FROM META_CLASS WHERE __this ISA \"MSCLUSTER_CLUSTER\"";
        public static string _wql_cluster = "SELECT * FROM MSCLUSTER_CLUSTER";
        public static string _wql_cluster_nodes = "SELECT * FROM MSCLUSTER_NODE";
        public static string _wql_cluster_network = "SELECT * FROM MSCLUSTER_NETWORK";
        /// <summary>
        /// {0} is compared with the resource's private Name property; the template adds the quotes
        /// but does no escaping of the value.
        /// </summary>
        public static string _wql_net_resources = "SELECT * FROM MSCLUSTER_RESOURCE WHERE PrivateProperties.Name = \"{0}\" AND Type = \"Network Name\"";
        public static string _wql_get_all_resourcegroups = "SELECT * FROM MSCLUSTER_RESOURCEGROUP";
        public static string _wql_resgroupexist = "SELECT * FROM MSCLUSTER_RESOURCEGROUP WHERE Name = \"{0}\"";

        public static string _wql_res_name = "SELECT * FROM MSCLUSTER_RESOURCE WHERE Name = \"{0}\"";
        public static string _wql_res_name_type = "SELECT * FROM MSCLUSTER_RESOURCE WHERE Name = \"{0}\" AND Type = \"{1}\"";
        public static string _wql_res_type = "SELECT * FROM MSCLUSTER_RESOURCE WHERE Type = \"{0}\"";
        public static string _wql_res_type_prop = "SELECT * FROM MSCLUSTER_RESOURCE WHERE PrivateProperties.{0} = \"{1}\" AND Type = \"{2}\"";
        /// <summary>
        /// Unlike _wql_res_type_prop, slot {1} is not quoted, so it suits numeric or boolean
        /// values: Port, 80 and X give PrivateProperties.Port = 80 AND Type = "X".
        /// </summary>
        public static string _wql_res_type_propex = "SELECT * FROM MSCLUSTER_RESOURCE WHERE PrivateProperties.{0} = {1} AND Type = \"{2}\"";
        public static string _wql_res_all = "SELECT * FROM MSCLUSTER_RESOURCE";

        /// <summary>
        /// Without a usable machine name the scope is the local root\MSCluster; with NODE1 it
        /// becomes \\NODE1\root\MSCluster.
        /// </summary>
        public static string _scope_cluster(string strMachine)
        {
            if (!SMStr.IsValid(strMachine))
                return @"root\MSCluster";
            else
                return @"\\" + strMachine + @"\root\MSCluster";
        }

        /// <summary>
        /// Unlike _scope_cluster, the machine name is not checked, so the remote form is always
        /// built.
        /// </summary>
        public static string _scope_cluster_remote(string strMachine)
        {
            string strScope = null;
            strScope = @"\\" + strMachine + @"\root\MSCluster";
            return strScope;
        }

        /* Mapped Resources*/
        public static string _wql_resgroup_assoc(string strRes)
        {
            if (String.IsNullOrEmpty(strRes))
                return string.Empty;

            // Backslashes in the resource names must first be converted to "\\\\", or four backslashes,
            // so that by the time it is used in the query, the eventual string processing will see it
            // as "\\", or two backslashes.

            strRes = strRes.Replace("\\", @"\\\\");

            // Also escape double quotation marks.

            strRes = strRes.Replace("\"", "\\\"");

            // Example: a\b"c becomes a\\\\b\"c, and the query ends PartComponent=
            // "MSCluster_Resource.Name=\"a\\\\b\"c\"".
            string strResGroupAssoc =
                String.Format("SELECT * FROM MSCluster_ResourceGroupToResource " +
                    "WHERE PartComponent= \"MSCluster_Resource.Name=\\\"{0}\\\"\"", strRes);
            return strResGroupAssoc;
        }

        /// <summary>
        /// Four backslashes are used here, as in the resource association query, so a name
        /// holding a backslash is escaped the same way in both queries.
        /// </summary>
        public static string _wql_group_owner(string strResGroup)
        {
            if (String.IsNullOrEmpty(strResGroup))
                return string.Empty;

            // Escape backslashes and double quotation marks in the resource group name.

            strResGroup = strResGroup.Replace("\\", @"\\\\");
            // Quotes are escaped after backslashes; in the other order, the backslash added before
            // each quote would itself be quadrupled.
            strResGroup = strResGroup.Replace("\"", "\\\"");

            // Matches association instances whose PartComponent is this group's object path.
            string strResGroupOwner =
                String.Format("SELECT * FROM MSCluster_NodeToActiveGroup " +
                    "WHERE PartComponent = \"MSCluster_ResourceGroup.Name=\\\"{0}\\\"\"", strResGroup);
            return strResGroupOwner;
        }

        public static string _wql_dependent_res(string strRes)
        {
            if (String.IsNullOrEmpty(strRes))
                return string.Empty;

            // Escape backslashes and double quotation marks in the resource name.

            strRes = strRes.Replace("\\", @"\\\\");
            strRes = strRes.Replace("\"", "\\\"");

            // Matches dependency links whose Antecedent is this resource's object path.
            string strDependentRes =
                String.Format("SELECT * FROM MSCluster_ResourceToDependentResource " +
                    "WHERE Antecedent = \"MSCluster_Resource.Name=\\\"{0}\\\"\"", strRes);
            return strDependentRes;
        }

        public static string _wql_resources(string strKey)
        {
            if (!SMStr.IsValid(strKey))
                return string.Empty;

            // strKey must start with MSCluster_Resource. because that many characters are dropped
            // without checking: MSCluster_Resource.Name="IP1" yields WHERE Name="IP1" AND Type="IP
            // Address". A shorter key makes Remove throw ArgumentOutOfRangeException.
            string strResources =
                "SELECT * FROM MSCluster_Resource " +
                "WHERE " + strKey.Remove(0, "MSCluster_Resource.".Length) + // remove the class name and the period
                " AND Type=\"IP Address\"";
            return strResources;
        }
            
        public static string _wql_resources_ex(string strKey, string strType)
        {
            if (!SMStr.IsValid(strKey) || !SMStr.IsValid(strType))
                return string.Empty;

            string strResources =
                "SELECT * FROM MSCluster_Resource " +
                "WHERE " + strKey.Remove(0, "MSCluster_Resource.".Length) + // remove the class name and the period
                " AND Type=\"{0}\"";
            // The key part is already inside the format string, so any brace in it is read as a
            // format item; {0} takes the type, e.g. Type="Network Name".
            strResources = String.Format(strResources, strType);
            return strResources;
        }

        public static string _wql_resources_ex_no_type_filter(string strKey)
        {
            if (!SMStr.IsValid(strKey))
                return string.Empty;

            // Same prefix stripping as _wql_resources, but with no Type clause.
            string strResources =
                "SELECT * FROM MSCluster_Resource " +
                "WHERE " + strKey.Remove(0, "MSCluster_Resource.".Length);
            return strResources;
        }

        public static string _wql_resgroups(string strKey)
        {
            if (!SMStr.IsValid(strKey))
                return string.Empty;

            // Expects a key starting with MSCluster_ResourceGroup.;
            // MSCluster_ResourceGroup.Name="G1" gives WHERE Name="G1".
            string strResGroups =
                "SELECT * FROM MSCluster_ResourceGroup " +
                "WHERE " + strKey.Remove(0, "MSCluster_ResourceGroup.".Length);
            return strResGroups;
        }

        public static string _Trim_ResGroup(string strKey)
        {
            string strResourceGroup = null;

            if (!SMStr.IsValid(strKey))
                return string.Empty;

            // Drops the fixed prefix including the opening quote, then TrimEnd removes every
            // trailing quote: MSCluster_ResourceGroup.Name="Cluster Group" becomes Cluster Group.
            strResourceGroup = strKey.Remove(0, "MSCluster_ResourceGroup.Name=\"".Length);
            strResourceGroup = strResourceGroup.TrimEnd(new char[] { '"' });

            return strResourceGroup;
        }

        public static string _Trim_OwnerNode(string strKey)
        {
            string strOwnerNode = null;

            if (!SMStr.IsValid(strKey))
                return string.Empty;

            // MSCluster_Node.Name="NODE1" becomes NODE1; a key shorter than the prefix makes
            // Remove throw.
            strOwnerNode = strKey.Remove(0, "MSCluster_Node.Name=\"".Length);
            strOwnerNode = strOwnerNode.TrimEnd(new char[] { '"' });

            return strOwnerNode;
        }
    }

    /// <summary>
    /// Type strings as matched against MSCluster_Resource.Type, for the Type slots of the queries
    /// above.
    /// </summary>
    public class SMResTypes
    {
        public SMResTypes() { }

        public static string _res_exsystemattendant = "Microsoft Exchange System Attendant";
        public static string _res_exsearch = "Microsoft Search Service Instance";
        public static string _res_exsmtpserver = "Microsoft Exchange SMTP Server Instance";
        public static string _res_exroutingservice = "Microsoft Exchange Routing Service";
        public static string _res_exmtagent = "Microsoft Exchange Message Transfer Agent";
        public static string _res_exstore = "Microsoft Exchange Information Store";
        public static string _res_exhttpserver = "Microsoft Exchange DAV Server Instance";
        public static string _res_expop3 = "Microsoft Exchange POP3 Server Instance";
        public static string _res_eximap4 = "Microsoft Exchange IMAP4 Server Instance";
        public static string _res_exdb = "Microsoft Exchange Database Instance";

        public static string _res_ipaddress = "IP Address";
        public static string _res_dtc = "Distributed Transaction Coordinator";
        public static string _res_netname = "Network Name";
        public static string _res_disk = "Physical Disk";
        public static string _res_mns = "Majority Node Set";
    }

    /// <summary>
    /// WMI class names for private property sets, parallel to SMResTypes except the database and
    /// majority node set types.
    /// </summary>
    public class SMPropTypes
    {
        public SMPropTypes() { }

        public static string _prop_exsystemattendant = "MSCluster_Property_Microsoft_Exchange_System_Attendant";
        public static string _prop_exsearch = "MSCluster_Property_Microsoft_Search_Service_Instance";
        public static string _prop_exsmtpserver = "MSCluster_Property_Microsoft_Exchange_SMTP_Server_Instance";
        public static string _prop_exroutingservice = "MSCluster_Property_Microsoft_Exchange_Routing_Service";
        public static string _prop_exmtagent = "MSCluster_Property_Microsoft_Exchange_Message_Transfer_Agent";
        public static string _prop_exstore = "MSCluster_Property_Microsoft_Exchange_Information_Store";
        public static string _prop_exhttpserver = "MSCluster_Property_Microsoft_Exchange_DAV_Server_Instance";
        public static string _prop_expop3 = "MSCluster_Property_Microsoft_Exchange_POP3_Server_Instance";
        public static string _prop_eximap4 = "MSCluster_Property_Microsoft_Exchange_IMAP4_Server_Instance";

        public static string _prop_ipaddress = "MSCluster_Property_IP_Address";
        public static string _prop_dtc = "MSCluster_Property_Distributed_Transaction_Coordinator";
        public static string _prop_netname = "MSCluster_Property_Network_Name";
        public static string _prop_disk = "MSCluster_Property_Physical_Disk";
    }

    public class SMOpTypes
    {
        public SMOpTypes() { }

        /// <summary>
        /// Names of the WMI methods that bring a cluster object online or take it offline.
        /// </summary>
        public static string _online = "BringOnline";
        public static string _offline = "TakeOffline";
    }

    /// <summary>
    /// Adds a public network name field to what SMResource holds.
    /// </summary>
    public class SMExDatabase : SMBCInterfaces.SMResource
    {
        public string strNetworkName;

        public SMExDatabase()
            : base()
        {
        }
    }
}
