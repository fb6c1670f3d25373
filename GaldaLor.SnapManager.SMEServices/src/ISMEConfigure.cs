/*
 * Declares the WCF configuration contract the service exposes to clients. Licence, notification,
 * report folder, run-command, monitor and archive settings each come as a Get/Set pair. Further
 * operations list LUNs, move and migrate databases, drive CCR and DAG steps, and export or
 * validate configuration XML. Every operation is request-reply, so results come back only through
 * return values and out or ref parameters. Operations marked FaultContract may answer with a typed
 * SmException fault, while those without it return a uint, and a client cannot catch a typed fault
 * from them. Changing any signature changes the wire contract and breaks clients built against it.
 */
using System.Collections.Generic;
using System.ServiceModel;

namespace GaldaLor.SnapManager.SMEServices
{
    /// <summary>
    /// The namespace is part of each message's identity, so client and service must use the same
    /// value; every contract here except the queue service uses this one.
    /// </summary>
    [ServiceContract(Namespace = "http://GaldaLor.SnapManager.SMEServices")]
    public interface ISMEConfigure
    {
        /// <summary>
        /// All three parameters are ref, so the client's starting values are sent to the service,
        /// and whatever the service leaves in them comes back and overwrites the client's
        /// variables.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void GetServerSideLicense(
                    ref string strLicenseKey,
                    ref bool bValid,
                    ref uint lMailbox);

        /// <summary>
        /// Only the mailbox value is ref, so it is both sent and returned; the key is input only.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void SetServerSideLicense(
                    string strLicenseKey,
                    ref uint plMailbox);

        /// <summary>
        /// The three flags are ref here but plain inputs in SetAsupRegistrySettings, so on this Get
        /// the client's starting flag values are sent as well.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void GetAsupRegistrySettings(
                    string strServer,
                    ref bool bEnableEMS,
                    ref bool bEnableAsup,
                    ref bool bEnableAsupOnFail);

        [OperationContract]
        [FaultContract(typeof(SmException))]
        void SetAsupRegistrySettings(
                    string strServer,
                    bool bEnableEMS,
                    bool bEnableAsup,
                    bool bEnableAsupOnFail);

        /// <summary>
        /// Being out, nothing is sent for notifyInfo; the client's variable is replaced by the
        /// object in the reply.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void GetSmeNotificationSettings(
            out SmeNotifyInfo notifyInfo);

        [OperationContract]
        [FaultContract(typeof(SmException))]
        void SetSmeNotificationSettings(
                SmeNotifyInfo notifyInfo);

        [OperationContract]
        [FaultContract(typeof(SmException))]
        void GetReportFolderPath(
                out string strReportPath,
                out string strHostName
                    );

        [OperationContract]
        [FaultContract(typeof(SmException))]
        void SetReportFolderPath(
                string strReportPath
                    );

        [OperationContract]
        [FaultContract(typeof(SmException))]
        void GetLunList(
                string strServer,
                out SmeLunList lunList,
                bool bAllInfo);

        [OperationContract]
        [FaultContract(typeof(SmException))]
        void MoveExchangeDBToVLD(
            SmeExchangeInfo exInfo, 
            SmeNotifyInfo notifyInfo, 
            string strRptTimeStamp,
            bool    bInternalCallFromPassive);

        /// <summary>
        /// newRetent and eOldRetent share a type and newRetent comes first, so swapping the
        /// arguments still compiles and sends the levels reversed.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void ChangeBackupRetentionLevel(
            SmeBackupDataInfo dataInfo, 
            EnumRetentionType newRetent,
            EnumRetentionType eOldRetent,
            string strServer);


        [OperationContract]
        [FaultContract(typeof(SmException))]
        void CorrectSnapInfoDirName(
                string strServer,
                string strVLD,
                string strRestoredDir);

        [OperationContract]
        [FaultContract(typeof(SmException))]
        void ConfigCheckFreeSpace(
                SmeExchangeInfo  exInfo,
                SmeLunList       lunList);

        /// <summary>
        /// type is a bare uint, so the contract accepts any value and leaves its meaning to the
        /// service.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void SendTextToServer(
            string strServer, 
            string strText, 
            string strRptTimeStamp,
            uint     type, 
            bool     bAllOK, 
            bool     bEmail);


        [OperationContract]
        [FaultContract(typeof(SmException))]
        void SendSmeEmail(
            SmeNotifyInfo notifyInfo,
            string strRptFile,
            string strMsg,
            bool     bAllOK);


        [OperationContract]
        [FaultContract(typeof(SmException))]
        void GetRunCmd(
                out string bstrExchHost,
                out string bstrCmdPath,
                out string strCmdAgrs
                );


        [OperationContract]
        [FaultContract(typeof(SmException))]
        void SetRunCmd(
                string strCmdPath,
                string strCmdArgs
                );

        [OperationContract]
        [FaultContract(typeof(SmException))]
        void RunCmdAfterBackup(
                string strServer,
                string strTime,
                string strCmdPath,
                string strCmdArgs
                );

        [OperationContract]
        [FaultContract(typeof(SmException))]
        uint VerifySmeLaunch(
                string strExchange);

        /// <summary>
        /// Unlike VerifySmeLaunch it declares no SmException fault, so a caller has no typed fault
        /// to catch and reads the outcome from the uint result and the six out values.
        /// </summary>
        [OperationContract]
        uint VerifySmeLaunch2(
                string strExchange,
                out ulong lUpgradeVersion,
                out string strExchHost,
                bool bRetryCDO,
                out bool bMSCS,
                out string strMSCSNode,
                out ulong lSpecVersion);

        [OperationContract]
        [FaultContract(typeof(SmException))]
        void GetSmeServerVersion(
                out int smeVersion);

        [OperationContract]
        [FaultContract(typeof(SmException))]
        void GetCCRPassiveNode(
            string strExchange,
            out string strCCRPassiveNode,
            out bool bCCR);

        [OperationContract]
        uint MoveExchangeDbOnCCRPassiveNode(
                ref SmeExchangeInfo exInfo);

        [OperationContract]
        uint MigrateOneDbOnPassiveCopy(
                ref SmeExchangeInfo exInfo, 
                ulong lDbIndex, 
                int nServerIndex);


        /// <summary>
        /// hrFatal is an out int separate from the uint result, so one call yields two status
        /// values that the caller must check independently.
        /// </summary>
        [OperationContract]
        uint MigrateOneDbOnActiveCopy(
                ref SmeExchangeInfo exInfo, 
                ulong lDbIndex, 
                int nServerIndex,
                out bool bDisabledCirLog,  // true indicates the circ logging was changed from on to off for an Exchange 7 DB only
                out int hrFatal);

        [OperationContract]
        [FaultContract(typeof(SmException))]
        void CleanOneDbAfterMigrationOnPassiveCopy(
                SmeExchangeInfo exInfo,
                ulong lDbIndex,
                int nServerIndex
                );

        [OperationContract]
        [FaultContract(typeof(SmException))]
        void ResumeOneDbCopy(
                SmeExchangeInfo exInfo, 
                ulong  lDbIndex, 
                int    nServerIndex
                );

        [OperationContract]
        [FaultContract(typeof(SmException))]
        void FreeAfterAllMigration();

        /// <summary>
        /// Its parameters are exactly those of GetLUNListFromDAG and GetSIFFromDAG together; with
        /// that split pair, the lunList produced by the first is an input to the second.
        /// </summary>
        [OperationContract]
        uint GetLUNListAndSIFFromDAG(
                    string bstrServer, 
                    ref SmeExchangeInfo pExInfo,
                    out SmeLunList lunList,
                    int nIndex,
                    bool                    bConfig);


        [OperationContract]
        uint GetLUNListFromDAG(
                out SmeLunList lunList,
                int nIndex);

        [OperationContract]
        uint GetSIFFromDAG(
                    string bstrServer,     
                    ref SmeExchangeInfo pExInfo, 
                    SmeLunList lunList, 
                    bool bConfig
                    );

        [OperationContract]
        uint PostMigrationOnServerLevelForDAG(
                        ref SmeExchangeInfo exInfo,
                        bool   bRestartIndexSvr,
                        SmeNotifyInfo notifyInfo
                        );


        /// <summary>
        /// It declares a SmException fault and also returns a uint plus an out backup result, so a
        /// problem may arrive either as a fault or in the returned values.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        uint CCRRemoteRenameBackup(
                    SmeExchangeInfo exInfo, 
                    SmeBackupInfo backupInfo, 
                    out SmeBackupResult  backupResult
                );

        [OperationContract]
        [FaultContract(typeof(SmException))]
        void CCRCleanUpAndDataSetAfterMigrationOnPassiveNode(
                    SmeExchangeInfo exInfo, 
                    int nActiveMoveResult
                    );


        [OperationContract]
        [FaultContract(typeof(SmException))]
        void CCRRemoteBackupExtraLogOnSecondary(
                    SmeBackupResult backupResult , 
                    SmeCCRPrimeNodeLogGen logGen    
                );


        [OperationContract]
        [FaultContract(typeof(SmException))]
        void CCRRemoteEndDataSetBackup(
                    SmeExchangeInfo exInfo, 
                    string strServer
                    );

        [OperationContract]
        [FaultContract(typeof(SmException))]
        void SetJobInProgress(
                    bool busy
                    );

        [OperationContract]
        [FaultContract(typeof(SmException))]
        void CancelOperation();


        [OperationContract]
        [FaultContract(typeof(SmException))]
        void GetSmeMonitorSettings(
                out SmeMonitorOption monitorOption
                );
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void SetSmeMonitorSettings(
                SmeMonitorOption monitorOption
                );

        /// <summary>
        /// listXMLFilePath is a generic List that WCF serializes as a collection, which generated
        /// proxies may expose as an array; eSection is a bare uint, so any value passes the
        /// contract.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void ExportConfigure(
            string strServer,
            string strHost,
            List<string> listXMLFilePath,
            uint eSection,
            SmwVerifyInfoOnClient verifyInfoClient,
            SmwBackupSettingsOnClient bkupSettingsClient
        );

        /// <summary>
        /// Takes the same inputs as ExportConfigure except the file path list, and returns the XML
        /// in strXmlConfig.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void ExportConfigureToString(
                string strServer,
                string strHost,
                uint eSection,
                SmwVerifyInfoOnClient verifyInfoClient,
                SmwBackupSettingsOnClient bkupSettingsClient,
                out string strXmlConfig);

        /// <summary>
        /// Takes XML of the kind ExportConfigureToString returns and hands back results in five out
        /// values plus hr; because it also declares a SmException fault, a caller has to check both
        /// the fault and hr.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void ValidateConfigure(
            string strServer,
            string strHost,
            uint eSection,
            string strXmlConfig,
                
            SmwVerifyInfoOnClient verifyInfoClient,
                
            SmwBackupSettingsOnClient bkupSettingsClient,
                
            // if false, will return false if the database filelayout of the DBs on this server is different than the information in the file
            // if true it won't check the file layout on the server
            bool bAllowLocal,

            out SmwCommonConfigure  commConfig,
        
            out SmeExchangeInfo     exchInfo,

            out SmeLunList          vldList,

            out SmeSnapMirrorVolumeList  snapMirrorVolumeList,

            // flags
            out uint hr);

        [OperationContract]
        [FaultContract(typeof(SmException))]
        void ListDataSetPolicies(
                out SmeDataSetPolicyList policyList
                    );

        [OperationContract]
        [FaultContract(typeof(SmException))]
        void GetSmeAutoarchiveSettings(
                out SmeArchiveReport archReport);
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void SetSmeAutoarchiveSettings(
                SmeArchiveReport archReport);
	}
}
