using System.ServiceModel;

namespace GaldaLor.SnapManager.SMEServices
{
    /// <summary>
    /// The verification operations mix fault-based and return-code reporting.
    /// VerifyLastNWithOneServer uses only its return code.
    /// </summary>
    [ServiceContract(Namespace = "http://GaldaLor.SnapManager.SMEServices")]
    public interface ISMEVerify
    {
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void VerifyEsefileSnapShot(
                string strRemotePC, 
                string strSGName, 
                string strSnapshot);


        /// <summary>
        /// srcDestVolumeList is ref, so the service may change which source and destination volume
        /// pairs are used.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void VerifyEsefileLastNSnapShot2(
            SmeExchangeInfo pExchInfo,
                    // parameters for verification options:
            SmeDeferVerifyIn deferVerifyIn,

             // array of verification result of all servers
             // in index order. 
             // This doesnt include the CCR destination server, which is contained in the related production 
             // server verification results.
            out SmeEseFileStorageGroupInfo[] eseFileSGInfoArray,

            ref SmeSrcDestVolumeList                srcDestVolumeList);

        /// <summary>
        /// count limits verification to the last N snapshots. IOPause throttles the I/O.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void VerifyEsefileLastNSnapShot(
            string strServer, 
            string strRemotePC, 
            string strSGName, 
            uint count,
            string strRptTimeStamp, 
            out SmeEseFileStorageGroupInfo eseFileSGInfo, 
            bool bEseutil, 
            EnumRetentionType nRetentLevel,
            // update mirror
            bool UpdateMirror,
            // LOG file verification enabled bit
            bool bVerifyLog,
            // Run Post verify command
            bool bRunCmd,
            // default is when no mpt provided.
            string strMountPointDir,
            bool bUseDrvLetterIfAvail,
            int IOPause,
            bool           bRunVerifiOnDest,
            bool           bVerifyOnSrcVolWhenNoDestVol,
            ref SmeSrcDestVolumeList          srcDestVolumeList);

        [OperationContract]
        uint VerifyLastNWithOneServer(
            SmeDeferVerifyIn deferVerifyIn,

             // array of verification result of all servers
             // in index order. 
             // This doesnt include the CCR destination server, which is contained in the related production 
             // server verification results.
            out SmeEseFileStorageGroupInfo[] eseFileSGInfoArray,

            ref SmeSrcDestVolumeList srcDestVolumeList);
        
        /// <summary>
        /// pEseInfo and bstrNewInfoDisk are ref and are updated on return. bAllTested reports
        /// whether every mounted snapshot was checked.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void VerifyRemoteEsefileSnapShot(
            ref SmeEseFileStorageGroupInfo pEseInfo,
            bool                    bEseutil,
            // Whether all mounted snapshots were tested...
            out bool                bAllTested, 
            ref string              bstrNewInfoDisk, 
            // Always mount t: for CCR/SCR
            bool                    bAlwaysMountLog,
            // Use existing infoshot for eseutil instead of mounting
            bool                    bUseELogInfoShot,
            SmeVerifyOnDestVolumeSettings                     smVerifyOnDestVolumeSettings);

        [OperationContract]
        [FaultContract(typeof(SmException))]
        void SetVerifyEsefilePath(
            string strServer, 
                // following parms only used as guides..
            string strEsefile, 
            bool bEseutil, 
            uint uSpecVersion, 
            string strMountPointDir, 
            bool bUseDrvLetterIfAvail);

        /// <summary>
        /// The eseutil version and throttling come back alongside the path settings in a single
        /// call.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void GetVerifyEsefilePath(
                        out string bstrExchHost, 
                        out string bstrEsefilePath,
                        bool  bEseutil, 
                        uint uSpecVersion, 
                        out string bstrMountPointDir, 
                        out bool pbUseDrvLetterIfAvail,
                        out long pEseutilVersion,
                        out bool pbThrottlingEnabled,
                        out int pnThrottlingValue);

        /// <summary>
        /// nThrottlingValue has meaning only when bThrottlingEnabled is true.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void SetVerifyEsefileThrottling(
                        bool    bThrottlingEnabled,
                        int     nThrottlingValue);

        [OperationContract]
        [FaultContract(typeof(SmException))]
        void GetVerifyEsefileThrottling(
                        out bool    bThrottlingEnabled,
                        out int     pnThrottlingValue);
                        
        /// <summary>
        /// bRefreshExchangeInfo makes the service refresh its Exchange data before it fills the
        /// list.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void GetFlexCloneDestVolumes(
            ref SmeSnapMirrorVolumeList ppSnapMirrorVolumes,
            bool bRefreshExchangeInfo
            );

        [OperationContract]
        [FaultContract(typeof(SmException))]
        void SetSelectedVerifiFlexCloneDestVolumes(
            SmeSrcDestVolumeList listSrcDestVol
            );

        [OperationContract]
        [FaultContract(typeof(SmException))]
        void GetExchangeVolumeInfo(
            string  strFiler,
            string  strVolume,
            out SmeLunDatabaseList        ppListLunDb
            );
    }
}
