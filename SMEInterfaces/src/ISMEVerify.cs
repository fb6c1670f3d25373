/*
 * Declares operations for verifying ESE files in snapshots, storing and reading the settings
 * verification uses (path, mount point directory, throttling), and choosing destination volumes.
 * Each member returns an int and passes other results back through out or ref parameters.
 */
namespace SMEInterfaces
{
    public interface ISMEVerify
    {
        /// <summary>
        /// Verify ese files of specified snapshot taken.
        /// </summary>
        int VerifyEsefileSnapShot(
              string strRemotePC
            , string strSGName
            , string strSnapshot);

        /// <summary>
        /// Verify ese files of last snapshots taken.
        /// </summary>
        int VerifyEsefileLastNSnapShot(
              string strServer
            , string strRemotePC
            , string strSGName
            , uint count
            , string strRptTimeStamp
            , out SmeEseFileStorageGroupInfo eseFileSGInfo
            , bool bEseutil
            , EnumRetentionType nRetentLevel
            , bool UpdateMirror
            , bool bVerifyLog
            , bool bRunCmd
            , string strMountPointDir
            , bool bUseDrvLetterIfAvail
            , int IOPause
            , bool bRunVerifiOnDest
            , bool bVerifyOnSrcVolWhenNoDestVol
            , ref SmeSrcDestVolumeList srcDestVolumeList);

        /// <summary>
        /// Takes the storage group info and bstrNewInfoDisk by ref, so an implementation may change
        /// them; bAllTested comes back as an out value.
        /// </summary>
        int VerifyRemoteEsefileSnapShot(
              ref SmeEseFileStorageGroupInfo pEseInfo
            , bool bEseutil
            , out bool bAllTested
            , ref string bstrNewInfoDisk
            , bool bAlwaysMountLog
            , bool bUseELogInfoShot);

        /// <summary>
        /// Stores the values that GetVerifyEsefilePath reads back; both take bEseutil and
        /// uSpecVersion as inputs.
        /// </summary>
        int SetVerifyEsefilePath(
              string strServer
            , string strEsefile
            , bool bEseutil
            , uint uSpecVersion
            , string strMountPointDir
            , bool bUseDrvLetterIfAvail);

        /// <summary>
        /// Also returns an eseutil version and the throttling state that GetVerifyEsefileThrottling
        /// gives separately.
        /// </summary>
        int GetVerifyEsefilePath(
              out string bstrExchHost
            , out string bstrEsefilePath
            , bool bEseutil
            , uint uSpecVersion
            , out string bstrMountPointDir
            , out bool pbUseDrvLetterIfAvail
            , out long pEseutilVersion
            , out bool pbThrottlingEnabled
            , out int pnThrottlingValue);

        /// <summary>
        /// Pairs with GetVerifyEsefileThrottling, which reads back the flag and value.
        /// </summary>
        int SetVerifyEsefileThrottling(bool bThrottlingEnabled, int nThrottlingValue);

        int GetVerifyEsefileThrottling(out bool bThrottlingEnabled, out int pnThrottlingValue);

        int GetFlexCloneDestVolumes(ref SmeSnapMirrorVolumeList ppSnapMirrorVolumes, bool bRefreshExchangeInfo);

        /// <summary>
        /// Takes the list type that GetUserSelectedDestVolumes returns and
        /// VerifyEsefileLastNSnapShot receives by ref.
        /// </summary>
        int SetSelectedVerifiFlexCloneDestVolumes(SmeSrcDestVolumeList listSrcDestVol);

        int GetUserSelectedDestVolumes(out SmeSrcDestVolumeList ppListSrcDestVolumes, bool bRefresh);

        int GetExchangeVolumeInfo(string strFiler, string strVolume, out SmeLunDatabaseList ppListLunDb);

        int GetDestinationVolumes(string strFiler, string strVolume, out SmeSrcDestVolumeList ppListSrcDestVolumes);
    }
}
