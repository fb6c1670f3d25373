/*
 * Declares the WCF contract for restore. It covers running a storage group restore locally or
 * through a remote mount, and checking free space. It also loads snapshot info paths from a
 * SnapInfo folder or archive, mounts and dismounts snapshots and proxy drives, fetches the RSG
 * name and lists recovery points. Every operation except GetRestoreDataWithOneServer declares a
 * SmException fault; that one returns a uint instead.
 */
using System.ServiceModel;

namespace GaldaLor.SnapManager.SMEServices
{
    [System.ServiceModel.ServiceContract(Namespace = "http://GaldaLor.SnapManager.SMEServices")]
    public interface ISMERestore 
    {
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void Restore(
            SmeRestoreStorageGroupInfo  restoreIn);


        /// <summary>
        /// The two free-space figures and bSameLog come back as out values, so the three paths are
        /// the only inputs.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void CheckRestoreFreeSpace(
                        string  strTemp, 
                        string  strLogPath, 
                        string  strSIFPath, 
                        out ulong lTempFree, 
                        out ulong ulLogFree, 
                        out bool bSameLog
                    );

        /// <summary>
        /// snapDirInfo is ref, so the client's current object is sent along and then replaced by
        /// the reply. GetRestoreDataWithOneServer takes the same parameters, with snapDirInfo as
        /// out and a uint result in place of a declared fault.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void GetSnapInfoPathsForRestore(
                        string  strServer, 
                        ref     SmeBackupSnapshotDirInfo snapDirInfo, 
                        string  strSIFDir, 
                        bool bArcMode, 
                     //True if successive detailed SIFs should be constructed.                   
                        bool                    bDetailedLoad,
                        string               strSgName);
        

        [OperationContract]
        [FaultContract(typeof(SmException))]
        void GetSnapInfoPathsForRestoreFromArchive(
                        string         strServer,
                        string          strSnapInfoFolder,
                        out             SmeBackupSnapshotDirInfo snapDirInfo,
                        // should we check the local machinename matches the snapinfo file . 
                        bool            bCheckServerName
                        );

        [OperationContract]
        uint GetRestoreDataWithOneServer(
            string          strServer, 
            out SmeBackupSnapshotDirInfo snapDirInfo,
            string          strSIFDir, 
            bool            bArcMode, 
            //True if successive detailed SIFs should be constructed.
            bool            bDetailedLoad,
            string          strSgName);
        
        /// <summary>
        /// strMount comes back in the reply and is the kind of value DismountSnapshot takes,
        /// together with the same snapshot name.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void MountSnapshot(
                        string  strHostName, 
                        string  strLun, 
                        string  strSnapshotName,
                        bool    bDataSetEnabled,
                        string  strDataSet,
                        int     nBackupVersion,
                        string  strSnapInfoPath,
                        out     string  strMount
                    );

        [OperationContract]
        [FaultContract(typeof(SmException))]
        void DismountSnapshot(
                            string          strMount, 
                            string          strSnapshotName
                            );

        [OperationContract]
        [FaultContract(typeof(SmException))]
        void GetRSGName(
                    string strServer,
                    uint nExchVersionNum,                
                    out     string  bstrRSGName
                );


        /// <summary>
        /// Uses the fully qualified OperationContract name; it is the same attribute as on the
        /// other operations.
        /// </summary>
        [System.ServiceModel.OperationContract]
        [FaultContract(typeof(SmException))]
        void RemoteMountRestore(
            SmeRestoreStorageGroupInfo restoreIn, 
            string wszLUNHost,
            string wszOldDisk, 
            string wszBkServer, 
            string wszSnapShot, 
            SmeLunList          lunList);

        [OperationContract]
        [FaultContract(typeof(SmException))]
        void GetRecoveryPoints(
            string strSnapInfoFile, 
            // start of the range to search for FRP log younger than
            string strStartRPTimestamp, 
            // end of the range to search for FRP log older than
            string strEndRPTimestamp,
            // log info list
            out SmeFRPLogInfo frpLogInfo);

        /// <summary>
        /// This is GetRecoveryPoints with a leading server name, given its own name because
        /// operation names in a WCF contract must be unique.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void GetRecoveryPointsWithServer(
            string strServer, 
            string strSnapInfoFile, 
            // start of the range to search for FRP log younger than
            string strStartRPTimestamp, 
            // end of the range to search for FRP log older than
            string strEndRPTimestamp,
            // log info list
            out SmeFRPLogInfo frpLogInfo);

        /// <summary>
        /// nBackupVersion is a uint here but an int in MountSnapshot, so a value must be converted
        /// when passed between them. strMounted is what RemoteDismountProxyDrive takes as
        /// strMountedLUN, together with the same proxy server.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void RemoteMountProxyDrive(
            string strDataSet,
            uint nBackupVersion,
            string strVLDComputer,
            string strVLD, 
            string strSnapshot, 
            string strMountPointDir, 
            // returned mounted LUN
            out string strMounted,
            bool bUseDrvLetterIfAvail,
            string strProxyServer);

        [OperationContract]
        [FaultContract(typeof(SmException))]
        void RemoteDismountProxyDrive(
            string strShare, 
            string strMountedLUN,
            string strProxyServer); 
	}
}
