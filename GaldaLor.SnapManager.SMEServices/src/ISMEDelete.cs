/*
 * Declares the WCF contract for deleting backups: whole backup sets by delete type with an
 * optional preview, single backups, individual or oldest snapshots, and storage groups inside a
 * snapshot. Every operation returns void and declares a SmException fault, so results come back as
 * out or ref values and errors as faults.
 */
using System.ServiceModel;

namespace GaldaLor.SnapManager.SMEServices
{
    [ServiceContract(Namespace = "http://GaldaLor.SnapManager.SMEServices")]
    public interface ISMEDelete
    {
        /// <summary>
        /// The preview list is an out parameter and so comes back on every call; what it holds when
        /// bPreview is false is up to the service.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void DeleteBackup(
                SmeDeleteInfo delInfo,
                EnumDeleteType eDelType,
                string strRptTimeStamp,
                // check if this is just preview mode
                bool bPreview,
                // list of snapshots that will be deleted when running in preview mode
                out SmeDeleteSnapshotsPreviewList delPreviewSnapshotList);

        [OperationContract]
        [FaultContract(typeof(SmException))]
        void DeleteSingleBackup(
            SmeBackupDataInfo dataInfo,
            string strServer,
            bool bRemoteBackup);

        /// <summary>
        /// lunList is ref, so the client's list is sent and then replaced by the service's version.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void GetAllSnapshotsForDeletion(
                SmeExchangeInfo exInfo,
                out SmeDeleteBackupSnapshots snapshotInfo,
                ref SmeLunList lunList
                    );

        [OperationContract]
        [FaultContract(typeof(SmException))]
        void DeleteSnapShot(
                uint ulSG, 
                uint ulSnapshot,
                SmeBackupSnapshotDirInfo   pSnapDirInfo,	
                bool bAllEarly,
                bool bDelLogs,
                string strRptTimeStamp
                    );

        [OperationContract]
        [FaultContract(typeof(SmException))]
        void DeleteOldestSnapShot(
                string strServer,
                string strSG,
                uint ShotKeep
        );

        [OperationContract]
        [FaultContract(typeof(SmException))]
        void DisconnectRSGMountedLuns(
                    string bstrServer
        );


        [OperationContract]
        [FaultContract(typeof(SmException))]
        void DeleteSGInSnapshot(
                string bstrServer,
                string bstrSGName);

        /// <summary>
        /// WCF needs unique operation names within a contract, so this target-server variant of
        /// DeleteSGInSnapshot has its own name rather than being an overload.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void DeleteSGInSnapshotWithServer(
                string bstrServer,
                string bstrSGName,
                string strTargetServer);
    }
}
