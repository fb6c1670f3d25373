/*
 * Declares the WCF contract for reading Exchange data. It covers server info with LUN lists,
 * Exchange data for the local, a named or all servers, service existence, cluster and failover
 * state, and dashboard info.
 */
using System.Collections.Generic;
using System.ServiceModel;

namespace GaldaLor.SnapManager.SMEServices
{
    [ServiceContract(Namespace = "http://GaldaLor.SnapManager.SMEServices")]
    public interface ISMEExchangeAdmin
    {
        /// <summary>
        /// It declares no SmException fault; the contract gives it the uint result and errMessage
        /// to report problems.
        /// </summary>
        [OperationContract]
        uint GetExchangeInfo(
                    string bstrServer,
                    out SmeExchangeInfo pExInfo,
                    bool                    bConfig,
                    out SmeLunList          lunList, 
                    bool                    bGetDetailedVerifyOnDestVolumeStatus,
                    // error message result
                    out string              errMessage);

        [OperationContract]
        [FaultContract(typeof(SmException))]
        void GetExchangeData(
                    out SmeExchangeData exData
                    );

        [OperationContract]
        [FaultContract(typeof(SmException))]
        void GetExchangeDataFromServer(
                        string serverName, 
                    out SmeExchangeData exData
                    );

        [OperationContract]
        [FaultContract(typeof(SmException))]
        void GetExchangeDataForAll(
                out System.Collections.Generic.List<SmeExchangeData> exDataList
            );

        /// <summary>
        /// bExists is ref, so the client's starting value is sent as well and then overwritten by
        /// the reply.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void DoesThisServiceExist(
                    string strServiceName, 
                    ref bool bExists
                    );

        [OperationContract]
        [FaultContract(typeof(SmException))]
        void IsMSCSFailoverConfiguration(
                    string strServer, 
                    string strLastNode, 
                    out string bstrCurrNode
                    );

        /// <summary>
        /// Returns the node list together with separate isCCR and isDAG flags in one reply.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void GetExchangeClusterNodes(
                string strExchange,
                out SmeClusterNodes clusterNodes,
                out bool isCCR,
                out bool isDAG);

        /// <summary>
        /// Like GetExchangeInfo, it declares no fault and returns a uint.
        /// </summary>
        [OperationContract]
        uint GetSmeDashBoardInfo(
                    string  bstrServer,
                    out SmeExchangeInfo  pExInfo);
    }
}
