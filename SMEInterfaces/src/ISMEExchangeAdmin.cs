using System.Collections.Generic;

namespace SMEInterfaces
{
    /// <summary>
    /// Contract for reading Exchange server and cluster details. Every member returns an int status
    /// code and reports its results through out or ref parameters, so callers must check the
    /// returned code before using those outputs.
    /// </summary>
    public interface ISMEExchangeAdmin
    {
        /// <summary>
        /// Gets Exchange data
        /// </summary>
        /// <param name="exData">Information about local or clustered Exchange server</param>
        /// <returns>S_OK if successful</returns>
        int GetExchangeData(out SmeExchangeData exData);

        /// <summary>
        /// Gets Exchange data from specified server.
        /// </summary>
        /// <param name="serverName">Host name of the computer hosting the Exchange server.</param>
        /// <param name="exData">Information about Exchange server.</param>
        int GetExchangeData(string serverName, out SmeExchangeData exData);

        /// <summary>
        /// Gets Exchange data
        /// </summary>
        /// <param name="exDataList">List of all local or clustered Exchange server</param>
        /// <returns>S_OK if successful</returns>
        int GetExchangeDataForAll(out List<SmeExchangeData> exDataList);

        /// <summary>
        /// Gets Exchange info
        /// </summary>
        /// <param name="bstrServer">server name</param>
        /// <param name="pExInfo">Exchange info</param>
        /// <param name="bConfig">true to get config only, false to get everything</param>
        /// <param name="lunList">List of Luns</param>
        /// <param name="bGetDetailedVerifyOnDestVolumeStatus">true to get back detailed verify on backup volume status</param>
        int GetExchangeInfo(string bstrServer, out SmeExchangeInfo pExInfo, bool bConfig, out SmeLunList lunList, bool bGetDetailedVerifyOnDestVolumeStatus);

        /// <summary>
        /// Determine whether the exchange service specified exists or not.
        /// </summary>
        /// <param name="strServiceName">Name of service to query.</param>
        /// <param name="bExists">Outputs result of query (true - service exsist, false - otherwise).</param>
        /// <returns>Returns Ok if completes successfully; otherwise returns error condition.</returns>
        int DoesThisServiceExist(string strServiceName, ref bool bExists);

        /// <summary>
        /// Determine if given exchange server is in MSCS failover configuration
        /// </summary>
        /// <param name="strServer">Name of exchange server</param>
        /// <param name="strLastNode">The last cluster node hosting exchange</param>
        /// <param name="bstrCurrNode">The current cluster node hosting exchange</param>
        int IsMSCSFailoverConfiguration(string strServer, string strLastNode, out string bstrCurrNode);
        
        /// <summary>
        /// Retrieves the Exchange cluster nodes if exchange is running on a cluser resource
        /// </summary>
        /// <param name="strExchange">Exchange server name</param>
        /// <param name="clusterNodes">List of exchange cluster nodes</param>
        /// <param name="isCCR">true if the back is Cluster Continuous Replication(backup is taken from passive node)
        /// false otherwise</param>
        int GetExchangeClusterNodes(string strExchange, out SmeClusterNodes clusterNodes, out bool isCCR);
    }
}
