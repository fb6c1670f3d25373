/*
 * Declares the WCF contract for reseeding databases. It lists the databases to reseed on a server,
 * finds the latest snapshot of one database, and runs a reseed from a SmeReseedDatabaseInfo, the
 * same type that GetDBsforReseed returns.
 */
using System.ServiceModel;

namespace GaldaLor.SnapManager.SMEServices
{
    [ServiceContract(Namespace = "http://GaldaLor.SnapManager.SMEServices")]
    public interface ISMEReseed
    {
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void Reseed(
                SmeReseedDatabaseInfo pRsdInfo
                );

        [OperationContract]
        [FaultContract(typeof(SmException))]
        void GetLatestSnapshot(
                string strDBName, 
                string strServer, 
                string strSIF, 
                out SmeSnapshotDirInfo pLastSnapshot
                );

        [OperationContract]
        [FaultContract(typeof(SmException))]
        void GetDBsforReseed(
                string strServer, 
                out SmeReseedDatabaseInfo pRsdInfo, 
                // is this server a member of a DAG
                bool bDAG
                );
    }
}
