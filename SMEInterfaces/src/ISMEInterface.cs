using System;

namespace SMEInterfaces
{
    /// <summary>
    /// Every method returns an int status code, and results come back through out parameters, so
    /// callers must check the return value before using any out value.
    /// </summary>
    public interface ISMEBackup
    {
        //Performs a snapshot create operation for a given server and storage group
        int Backup(string strServer,
            string strSG,
            string strTimeStamp,
            bool bRunEse,
            string strEsePC,
            bool bDel,
            int lKeep);

        //Performs a snapshot create operation for a given server and a list of storage groups defined in the dialog
        int Backup2(SmeBackupInfo bkInfo,
            out SmeBackupResult bkResult,
            SmeBackupInfo bkInfo2,
            SmeExchangeInfo exInfo);

        //Gets the free space of the filesystem where the backup-info folder/dir is located.
        int CheckBackupInfoFreeSpace(string strServer,
            string strStorageGroup,
            string strLogPath,
            out UInt64 ulLogNumber,
            out UInt64 ulInfoFree,
            bool bGetLog);

        //Gets the backup data from an exsiting snapshot.
        int GetBackupSetInfo(string strInfoFilePath,
            string strSnapShotName,
            out string strServerName,
            out SmeStorageGroupInfo sgInfo,
            out SmeBackupLogInfo rgLogInfo,
            out SmeTruncatedLogInfoSet rgTruncateLogInfo,
            string strSvrConnected);

        //Gets other concurrent backup set pertaining to the given server and sg.
        int GetOtherConcurrentBackups(SmeStorageGroupSnapshotDirInfo sgSnapDirInfo, 
            UInt32 ulSnapshot, 
            out SmeBackupDataInfo bkDataInfo);
    }
    public interface ISMEConfigure
    {
        /// <summary>
        /// The ref parameters act as both input and output, so the caller must initialise them
        /// before the call.
        /// </summary>
        int GetServerSideLicense(ref string strLicenseKey, ref bool bValid, ref uint lMailbox);
        int SetServerSideLicense(string strLicenseKey, ref UInt32 plMailbox);

        int GetAsupRegistrySettings(string strServer, ref bool bEnableEMS, ref bool bEnableAsup, ref bool bEnableAsupOnFail);
        int SetAsupRegistrySettings(string strServer, bool bEnableEMS, bool bEnableAsup, bool bEnableAsupOnFail);

        //Gets the default settings for notification
        int GetSmeNotificationSettings(out SmeNotifyInfo notifyInfo);

        //Sets the default settings for notification
        int SetSmeNotificationSettings(SmeNotifyInfo notifyInfo);

        //Gets the report path
        int GetReportFolderPath(out string strReportPath, out string strHostName);

        //Sets the report path
        int SetReportFolderPath(string strReportPath);


        //Gets the list of LUNs
        int GetLunList(string strServer, out SmeLunList lunList, bool bAllInfo);

        int MoveExchangeDBToVLD(SmeExchangeInfo exInfo, SmeNotifyInfo notifyInfo, string strRptTimeStamp);

        /// <summary>
        /// Both the new and the old retention levels are passed, so the call can find the backup
        /// under its current level before relabelling it.
        /// </summary>
        int ChangeBackupRetentionLevel(SmeBackupDataInfo dataInfo, EnumRetentionType newRetent, EnumRetentionType eOldRetent, out string strServer);
        
        int CorrectSnapInfoDirName(string strServer, string strVLD, string strRestoredDir);

        int ConfigCheckFreeSpace(SmeExchangeInfo exInfo, SmeLunList lunList);

        int SendTextToServer(string strServer, string strText, string strRptTimeStamp, uint type, bool bAllOK, bool bEmail);

        int SendSmeEmail(SmeNotifyInfo notifyInfo, string strRptFile, string strMsg, bool bAllOK);

        int GetRunCmd(out string bstrExchHost, out string bstrCmdPath, out string strCmdAgrs);

        int SetRunCmd(string strCmdPath, string strCmdArgs);

        int RunCmdAfterBackup(string strServer, string strTime, string strCmdPath, string strCmdArgs);

        int VerifySmeLaunch(string strExchange);

        int VerifySmeLaunch2(string strExchange, out UInt64 lUpgradeVersion, out string strExchHost, bool bRetryCDO, out bool bMSCS, out string strMSCSNode, out UInt64 lSpecVersion);

        int GetSmeServerVersion(out int smeVersion);

        //Determines the CCR passive node for the specified Exchange server.
        int GetCCRPassiveNode(string strExchange, out string strCCRPassiveNode, out bool bCCR);

        //Moves the Exchange server DBs to other nodes when CCR passive nodes is being selected.
        int MoveExchangeDbOnCCRPassiveNode(SmeExchangeInfo exInfo);

        //Cancels current long running operations if they are supported. 
        int CancelOperation();
    }

    public interface ISMEDelete
    {
        //delete snapshot or snapshot set based the input of SmeDeleteInfo
        int DeleteBackup(SmeDeleteInfo delInfo, EnumDeleteType eDelType, 
            string strRptTimeStamp, bool bPreview, out SmeDeleteSnapshotsPreviewList delPreviewSnapshotList);
        //delete a single storage group backup
        int DeleteSingleBackup(SmeBackupDataInfo dataInfo, string strServer);
        //get all snapshots in backup-info-folder
        int GetAllSnapshotsForDeletion(SmeExchangeInfo exInfo, out SmeDeleteBackupSnapshots snapshotInfo, out SmeLunList lunList);
        //delete a snapshot..
        int DeleteSnapShot(UInt32 ulSG, 
            UInt32 ulSnapshot,
            SmeBackupSnapshotDirInfo pSnapDirInfo,
            bool bAllEarly,
            bool bDelLogs,
            string strRptTimeStamp);
        //delete the oldest snapshot given the retained count.
        int DeleteOldestSnapShot(string strServer, 
            string strSG, 
            UInt32 ShotKeep);
        int DisconnectRSGMountedLuns(string bstrServer);
        int DeleteSGInSnapshot(string bstrServer, string bstrSGName);
    }

    //This interface is used for E12 VDI enviroment.
    public interface IFractSpaceReserve
    {
        //Gets the E12 fractional reserver settings.
        int GetFractSpacePolicies(out FractSpacePolicySettings policies);

        //Sets the E12 fractional reserver settings.
        int SetFractSpacePolicies(FractSpacePolicySettings policies);

        //Handles the AE daemon re-initialized scenario.
        int ReInitialize();

        //Returns whether the VSS is initialized or not. 
        int IsInitialized(out bool isInitialized);

        //Notifies the VSS that OTV monitoring is enabled or disabled.
        int EnableFsrMonitoring(bool enable);

    }
}
