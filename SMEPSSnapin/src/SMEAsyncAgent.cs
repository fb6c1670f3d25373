/*
 * Lets a PowerShell cmdlet run a long SnapManager server call without blocking its pipeline
 * thread, and still write the call's progress to the pipeline. Each Start method copies its inputs
 * into fields and calls StartThread, which launches one of four thread procedures. Each procedure
 * subscribes the agent's notify handler, makes its server calls, queues result lines, sends a
 * summary to the server's report, and in its finally block unsubscribes and queues the end marker.
 * SMEMsgQueue is a static queue with a static event, so it is shared by every agent in the
 * process. Only one operation per process should run at a time.
 */
using System;
using System.Collections.Generic;
using System.Management.Automation;
using System.Runtime.InteropServices;
using System.ServiceModel;
using System.Threading;
using GaldaLor.SnapManager.SMEServices;
using SMEStrings;
using SMEUICommon;

namespace SMEPSSnapin
{
    /// <summary>
    /// Runs one operation (backup or verification, restore, reseed, configuration) of a cmdlet on
    /// a worker thread. The worker never writes to the cmdlet: its text and the server's notify
    /// messages go through SMEMsgQueue, and ProcessMessages, called on the cmdlet's own thread,
    /// writes them out until the worker queues the terminate message.
    /// </summary>
    public class SMEAsyncAgent
    {
        // storage group result that is reported as unknown
        private const uint SMEERR_SGRESULT_UNKNOWN = 0xC004139E;

        /// <summary>
        /// Worker started by StartThread. It stays null until a Start method runs, and until then
        /// ProcessMessages can end only by reading the terminate message.
        /// </summary>
        private Thread m_Thread = null;
        /// <summary>
        /// Connection used for every server call: ServiceProvider for configure, verify and
        /// restore, and m_Provider for backup and notify events. Its m_Data DAG and CCR flags
        /// decide how backup results are judged.
        /// </summary>
        public SMEAgent m_svrAgent = null;
        /// <summary>
        /// Passed with every server call and report so the server can relate them to this one run;
        /// CallRestore and DoBackupandVerify also copy it into their input objects.
        /// </summary>
        public string m_strTimeStamp = null;
        /// <summary>
        /// Receiver of queued lines. If it is null, ProcessMessages still drains the queue but
        /// writes nothing.
        /// </summary>
        public Cmdlet cmd;
        /// <summary>
        /// Set by the worker when the operation did not fully succeed; read after ProcessMessages
        /// has returned false.
        /// </summary>
        public bool bErrorInJob = false;

        /// <summary>
        /// Written by SetUserCancel on the cmdlet thread, or by DoVerify when a queued job ends
        /// canceled. DoVerify reads it, and StartThread clears it for each new run.
        /// </summary>
        private bool m_bUserCancel = false;
        /// <summary>
        /// Shared by backup and configuration, so a later Start call overwrites the previous run's
        /// value.
        /// </summary>
        private SmeExchangeInfo m_pExInfo = null;
        /// <summary>
        /// Parallel to m_pExInfo.rgSG: entry i selects storage group i, so it needs at least cSG
        /// entries.
        /// </summary>
        private bool[] m_pCheck = null;
        private bool m_bEseOnly = false;
        private string m_strRunCmdPath = null;
        private string m_strRunCmdArgs = null;
        private string m_strRunCmdHost = null;
        private bool m_bEseutil = false;
        /// <summary>
        /// DoVerify also reads this backup info to build its verification options, so it must be
        /// set even when bEseOnly is true.
        /// </summary>
        private SmeBackupInfo m_pBkInfo = null;
        /// <summary>
        /// Used by both restore and reseed; CallRestore writes the timestamp into it before sending
        /// it.
        /// </summary>
        private SmeRestoreStorageGroupInfo m_pRestoreIn = null;
        private SmeNotifyInfo m_pNotifyInfo = null;
        private CONTROL_FILE_SECTION m_eSection = CONTROL_FILE_SECTION.CONTROL_FILE_NONE;
        private SmwCommonConfigure m_commConfig = null;

        /// <summary>
        /// Starts no thread. Set cmd before calling ProcessMessages, or the queued output is
        /// discarded.
        /// </summary>
        public SMEAsyncAgent(SMEAgent svrAgent, string wszTimeStamp)
        {
            m_svrAgent = svrAgent;
            m_strTimeStamp = wszTimeStamp;
        }

        /// <summary>
        /// Asks the server to cancel the running operation. Returns false when the request fails.
        /// </summary>
        public bool SetUserCancel()
        {
            try
            {
                // The flag is set before the server call, so DoVerify still sees the cancel if
                // CancelOperation throws and the method returns false.
                m_bUserCancel = true;
                // When there is no service provider, only the local flag is set and the method
                // still returns true.
                if (m_svrAgent != null && m_svrAgent.ServiceProvider != null)
                {
                    m_svrAgent.ServiceProvider.configure.CancelOperation();
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Waits up to a second for queued text, writes every queued line to the cmdlet and returns
        /// false once the worker has ended (the terminate message was read), true while it runs.
        /// Must be called on the cmdlet's pipeline thread.
        /// </summary>
        public bool ProcessMessages()
        {
            // The return value is ignored, so each call blocks for at most about a second and then
            // reads the queue whether or not the worker signalled. The second argument is
            // exitContext.
            SMEMsgQueue.evtSync.WaitOne(1000, false);
            bool bRunning = true;
            foreach (string strMsg in SMEMsgQueue.Pop())
            {
                // The end marker is never written to the pipeline. Because of continue, any lines
                // popped in the same batch after it are still written.
                if (strMsg == SMEMsgQueue._TERMINATE_MSG)
                {
                    bRunning = false;
                    continue;
                }
                // A failing WriteObject is swallowed so that one bad line does not stop the rest
                // of the batch.
                try
                {
                    if (cmd != null && strMsg != null)
                    {
                        cmd.WriteObject(strMsg);
                    }
                }
                catch (Exception)
                {
                }
            }
            // A worker that died without queueing the terminate message also ends the wait.
            if (bRunning && m_Thread != null && !m_Thread.IsAlive)
            {
                // A second pop picks up lines queued between the first pop and the worker's exit,
                // so they are not lost when the wait ends here.
                foreach (string strMsg in SMEMsgQueue.Pop())
                {
                    if (strMsg != SMEMsgQueue._TERMINATE_MSG && cmd != null && strMsg != null)
                    {
                        cmd.WriteObject(strMsg);
                    }
                }
                bRunning = false;
            }
            return bRunning;
        }

        /// <summary>
        /// Push comes before Set, so a ProcessMessages call that wakes on the signal finds the line
        /// already queued. Only worker-thread code calls this method.
        /// </summary>
        private void SetText(string strText, int dwType)
        {
            SMEMsgQueue.Push(strText);
            SMEMsgQueue.evtSync.Set();
        }

        /// <summary>
        /// Queues the terminate message; ProcessMessages returns false after reading it.
        /// </summary>
        private void OperationEnd(bool bFailed)
        {
            // bErrorInJob is set before the marker is queued, so a cmdlet that reads it after
            // ProcessMessages returns false sees the final value. This method only ever sets it to
            // true; StartThread clears it.
            if (bFailed)
            {
                bErrorInJob = true;
            }
            SMEMsgQueue.Push(SMEMsgQueue._TERMINATE_MSG);
            SMEMsgQueue.evtSync.Set();
        }

        private void StartThread(ThreadStart ts)
        {
            // A terminate message left over from an earlier operation in this process is dropped;
            // lines already queued (by the agent while connecting) are kept and written first.
            foreach (string strMsg in SMEMsgQueue.Pop())
            {
                if (strMsg != SMEMsgQueue._TERMINATE_MSG)
                {
                    SMEMsgQueue.Push(strMsg);
                }
            }
            // Both flags are reset before the thread starts, so a cancel or failure from an
            // earlier run does not leak into this one.
            bErrorInJob = false;
            m_bUserCancel = false;
            m_Thread = new Thread(ts);
            // As a background thread it does not keep the process alive if the host exits while
            // the operation runs.
            m_Thread.IsBackground = true;
            m_Thread.Start();
        }

        /// <summary>
        /// Every thread procedure calls this first inside its try block and calls UnregisterEvents
        /// in finally, so the handler is removed even when the operation throws.
        /// </summary>
        private void RegisterEvents()
        {
            if (m_svrAgent.m_Provider != null)
            {
                m_svrAgent.m_Provider.OnNotifyEvent += new NotifyEventHandler(m_svrAgent.m_Eventhandler.NotifyEventHandler);
            }
        }

        private void UnregisterEvents()
        {
            try
            {
                if (m_svrAgent.m_Provider != null)
                {
                    // A newly created delegate removes the earlier subscription because delegates
                    // compare equal when their target and method match.
                    m_svrAgent.m_Provider.OnNotifyEvent -= new NotifyEventHandler(m_svrAgent.m_Eventhandler.NotifyEventHandler);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// A WCF fault with SmException detail gives the server's own error code. Any other
        /// exception falls back to Marshal.GetHRForException. Callers that need a failure code turn
        /// a result of 0 into E_FAIL.
        /// </summary>
        private static uint HResultOf(Exception e)
        {
            FaultException<SmException> fe = e as FaultException<SmException>;
            if (fe != null && fe.Detail != null)
            {
                return (uint)fe.Detail.ErrorCode;
            }
            return (uint)Marshal.GetHRForException(e);
        }

        /// <summary>
        /// Writes a line to the server's report under this run's timestamp and task type. Errors
        /// are swallowed, so reporting never changes the outcome of the operation.
        /// </summary>
        private void SendTextToServer(string strServer, string strText, uint type, bool bAllOK, bool bEmail)
        {
            try
            {
                m_svrAgent.ServiceProvider.configure.SendTextToServer(strServer, strText, m_strTimeStamp, type, bAllOK, bEmail);
            }
            catch (Exception)
            {
            }
        }

        #region backup and verification

        /// <summary>
        /// bEseOnly chooses DoVerify (verification only) over DoBackupandVerify in
        /// BackupThreadProc. The run-command settings are used only when both host and path are
        /// valid.
        /// </summary>
        public void StartBackup(SmeExchangeInfo pExInfo, bool[] pCheck, SmeBackupInfo pBkInfo, bool bEseOnly,
            string strRunCmdHost, string strRunCmdPath, string strRunCmdArgs, bool bEseutil)
        {
            m_pExInfo = pExInfo;
            m_pCheck = pCheck;
            m_pBkInfo = pBkInfo;
            m_bEseOnly = bEseOnly;
            m_strRunCmdPath = strRunCmdPath;
            m_strRunCmdArgs = strRunCmdArgs;
            m_strRunCmdHost = strRunCmdHost;
            m_bEseutil = bEseutil;
            StartThread(new ThreadStart(BackupThreadProc));
        }

        public void BackupThreadProc()
        {
            // bFailed starts true, so an exception thrown before it is assigned still marks the
            // job failed.
            bool bFailed = true;
            try
            {
                // bRunCmd is true only when both host and path are given. Arguments are optional.
                m_pBkInfo.bRunCmd = SMSTR.Valid(m_strRunCmdPath) && SMSTR.Valid(m_strRunCmdHost);
                RegisterEvents();
                if (!m_bEseOnly)
                {
                    bFailed = !DoBackupandVerify();
                }
                else
                {
                    bFailed = !DoVerify();
                }
            }
            catch (Exception ee)
            {
                // Anything that escapes the backup or verify code is reported as a backup failure
                // with the exception text appended.
                SetText(StringTable.GetString("SMEUISNAPIN_BACKUPFAILED_152") + ee.Message, 0);
                bFailed = true;
            }
            finally
            {
                UnregisterEvents();
                OperationEnd(bFailed);
            }
        }

        /// <summary>
        /// For example, with DAG on, group "SG1" with host "EX2" becomes "SG1\EX2"; with DAG off,
        /// or with no host, it stays "SG1".
        /// </summary>
        private string SgName(SmeStorageGroupInfo sg)
        {
            // In DAG mode a storage group with a host is sent as "name\host".
            if (m_pExInfo.bDAG && !string.IsNullOrEmpty(sg.strExchHost))
            {
                return sg.strSGName + "\\" + sg.strExchHost;
            }
            return sg.strSGName;
        }

        /// <summary>
        /// Three codes count as success: plain OK, backed up without an integrity check, and the
        /// unknown-result code.
        /// </summary>
        private static bool IsSgResultOk(uint hr)
        {
            return hr == SMEERR_SGRESULT_UNKNOWN || hr == SMEHResults.SMEERR_OK ||
                   hr == SMEHResults.SMEERR_BKUP_SUCCEEDED_INTEGRITY_NOT_CHECKED;
        }

        /// <summary>
        /// Backs up the checked storage groups in one BackupWithGroups call (the server verifies
        /// them when bRunEse/bRunLogEse ask for it), reports the result per storage group, and runs
        /// the command after a fully successful backup. Returns true when everything succeeded.
        /// </summary>
        public bool DoBackupandVerify()
        {
            // Storage groups are collected in rgSG order, so the server receives only the checked
            // ones, in that order.
            List<string> sgNames = new List<string>();
            for (int i = 0; i < m_pExInfo.cSG; i++)
            {
                if (m_pCheck[i])
                {
                    sgNames.Add(SgName(m_pExInfo.rgSG[i]));
                }
            }
            m_pBkInfo.strTimeStamp = m_strTimeStamp;
            m_pBkInfo.cSGs = (uint)sgNames.Count;
            m_pBkInfo.rgSgName = sgNames.ToArray();
            // With nothing checked, the method only warns and still calls the server with an empty
            // list.
            if (m_pBkInfo.cSGs == 0)
            {
                SetText(StringTable.GetString("SMEUISNAPIN_NOSTORAGEGROUPF_1623"), 0);
            }

            SmeBackupAllResults pBkResult = null;
            uint hr = 0;
            string sHrMsg = string.Empty;
            try
            {
                // If the call throws, pBkResult stays null, so the else branch below also marks
                // the run failed, and the exception's code and text go into the final message.
                m_svrAgent.m_Provider.backup.BackupWithGroups(m_pBkInfo, m_pExInfo, out pBkResult);
            }
            catch (Exception e)
            {
                hr = HResultOf(e);
                sHrMsg = e.Message;
            }

            // Any failed storage group, a missing group result or a missing overall result count as
            // failure; hrFirst is the first non-zero backup-info result in group order.
            bool allOk = true;
            uint hrFirst = 0;
            if (pBkResult != null && pBkResult.rgBkResult != null)
            {
                // Each loop is bounded by both the declared count and the array length, so a count
                // larger than the array cannot index past its end.
                for (int index = 0; index < pBkResult.nGroups && index < pBkResult.rgBkResult.Length; index++)
                {
                    SmeBackupResult result = pBkResult.rgBkResult[index];
                    if (result == null || result.rgSgResult == null)
                    {
                        allOk = false;
                        continue;
                    }
                    for (int index2 = 0; index2 < result.cSGs && index2 < result.rgSgResult.Length; index2++)
                    {
                        SmeBackupStorageGroupResult sgResult = result.rgSgResult[index2];
                        if (sgResult == null || !SMSTR.Valid(sgResult.strSGName))
                        {
                            // Entries without a valid name are skipped and do not affect allOk.
                            continue;
                        }
                        // Example: DAG on, hr is OK but hrCCRCopy is a failure code, so bSgOk is
                        // false and allOk becomes false. With CCR but no secondary-copy backup,
                        // the same copy result would be ignored.
                        bool bSgOk = IsSgResultOk(sgResult.hr);
                        // The copy result counts only for DAG, or for CCR with a secondary-copy backup.
                        if (m_svrAgent.m_Data.m_bDAG || (m_pBkInfo.bDoCCRSecondary && m_svrAgent.m_Data.m_bIsCCR))
                        {
                            bSgOk = bSgOk && IsSgResultOk(sgResult.hrCCRCopy);
                        }
                        if (!bSgOk)
                        {
                            allOk = false;
                        }
                        SetText(string.Format("{0} SG/DB [{1}]: {2}", StringTable.GetString("SMEUISNAPIN_BACKUP_209"), sgResult.strSGName,
                            bSgOk ? StringTable.GetString("SMEUISNAPIN_OK_210") : SmeErrors.GetErrorDescription((int)sgResult.hr)), 0);
                    }
                    if (hrFirst == 0)
                    {
                        hrFirst = result.hrBkInfo;
                    }
                }
            }
            else
            {
                allOk = false;
            }

            // Example: every group reports OK, but the call threw and gave hr 0x80004005. bOK is
            // false, so the BACKUPFAILED_150 text is shown with the exception message.
            bool bOK = allOk && hr == 0;
            string strResult;
            if (bOK)
            {
                strResult = StringTable.GetString("SMEUISNAPIN_BACKUPOFSTORAG_149");
            }
            else if (hr != 0)
            {
                strResult = StringTable.GetString("SMEUISNAPIN_BACKUPFAILED_150") + " " + sHrMsg;
            }
            else
            {
                strResult = StringTable.GetString("SMEUISNAPIN_FAILEDTOBACKUP_151");
            }
            SetText(strResult, 0);

            // The server report counts a non-zero hrFirst as failure too.
            bool bSvrOk = bOK && hrFirst == 0;
            // The FRP backup flag decides which task type the report and the command are filed
            // under.
            uint taskType = m_pBkInfo.bFRPBackup ? SMEKeyStrings.TASK_TYPE_BACKUP_FRP : SMEKeyStrings.TASK_TYPE_BACKUP;

            // run command after backup
            if (bOK && SMSTR.Valid(m_strRunCmdPath) && SMSTR.Valid(m_strRunCmdHost))
            {
                RunCmdBySmeSvr(taskType, bSvrOk);
            }
            // The caller uses this value as the job result, so a non-zero hrFirst marks the job
            // failed even though the per-group lines said OK.
            return bSvrOk;
        }

        /// <summary>
        /// Runs the command after the operation through the SME server of the Exchange server and
        /// reports it to the server's report.
        /// </summary>
        private void RunCmdBySmeSvr(uint taskType, bool bSvrOk)
        {
            // The command settings are shown locally and sent to the server's report before any
            // attempt is made to run the command.
            string strText = string.Format(StringTable.GetString("SMEUISNAPIN_RUNCOMMANDAFTE_186"), m_strRunCmdHost);
            SetText(strText, 0);
            SetText(StringTable.GetString("SMEUISNAPIN_COMMANDPATH_187") + m_strRunCmdPath, 0);
            SetText(StringTable.GetString("SMEUISNAPIN_COMMANDARGUMEN_188") + m_strRunCmdArgs, 0);
            SendTextToServer(m_pExInfo.strServer, strText + " " + m_strRunCmdPath + " " + m_strRunCmdArgs, taskType, bSvrOk, false);

            SMEAgent svr = m_svrAgent;
            // The host is compared case-insensitively. If it is not the Exchange server, a
            // separate agent is connected to it, and a failed connection leaves svr null.
            if (string.Compare(m_strRunCmdHost, m_pExInfo.strServer, true) != 0)
            {
                svr = new SMEAgent(m_strRunCmdHost, false);
                if (SMEHResults.FAILED(svr.ConnecttoServer(m_strRunCmdHost)))
                {
                    svr = null;
                }
            }
            // An unreachable host is reported with the SNAPMANAGERSER_1433 text instead of a run
            // failure.
            if (svr == null || svr.ServiceProvider == null)
            {
                strText = StringTable.GetString("SMEUISNAPIN_SNAPMANAGERSER_1433");
            }
            else
            {
                try
                {
                    svr.ServiceProvider.configure.RunCmdAfterBackup(m_pExInfo.strServer, m_strTimeStamp, m_strRunCmdPath, m_strRunCmdArgs ?? string.Empty);
                    // On success the method returns without a second report. Only failures are
                    // shown and reported again, with bAllOK false.
                    return;
                }
                catch (Exception e)
                {
                    strText = string.Format(StringTable.GetString("SMEUISNAPIN_RUNCOMMANDAFTE_189"), m_strRunCmdHost) +
                              SmeErrors.GetErrorDescription((int)HResultOf(e));
                }
            }
            SetText(strText, 0);
            SendTextToServer(m_pExInfo.strServer, strText, taskType, false, false);
        }

        /// <summary>
        /// Verifies the newest fKeep backups of the checked storage groups, through the server's
        /// job queue when job management is on, and reports one line per storage group. Returns
        /// true when every verification succeeded.
        /// </summary>
        public bool DoVerify()
        {
            bool allOk = true;
            uint hr = 0;
            uint hrAll = 0;
            SmeEseFileStorageGroupInfo[] ppEsefile = null;
            List<string> sgNames = new List<string>();
            List<string> dataSets = new List<string>();
            for (int i = 0; i < m_pExInfo.cSG; i++)
            {
                if (m_pCheck[i])
                {
                    sgNames.Add(SgName(m_pExInfo.rgSG[i]));
                    // An empty string is added for groups without an enabled data set, so dataSets
                    // stays aligned index-for-index with sgNames.
                    dataSets.Add((m_pExInfo.rgSG[i].bDataSetEnabled && !string.IsNullOrEmpty(m_pExInfo.rgSG[i].strDataSet)) ? m_pExInfo.rgSG[i].strDataSet : "");
                }
            }

            // Cancel is checked only once here. A cancel after this point reaches the operation
            // through the server's CancelOperation, or through a canceled queued job.
            if (m_bUserCancel)
            {
                SetText(StringTable.GetString("SMEUISNAPIN_OPERATIONISCAN_191"), 0);
                return false;
            }

            // The verification options are copied from the backup info. ulCount comes from fKeep,
            // the number of newest snapshots per group to verify.
            SmeDeferVerifyIn dvIn = new SmeDeferVerifyIn();
            dvIn.bEseutil = m_bEseutil;
            dvIn.bRemoteBackupFirst = m_pBkInfo.bRemoteBackup;
            dvIn.bRunCmd = m_pBkInfo.bRunCmd;
            dvIn.bRunVerifOnDest = m_pBkInfo.bRunVerifOnDest;
            dvIn.bUpdateMirror = m_pBkInfo.bUpdateMirror;
            dvIn.bUseDrvLetterIfAvail = m_pBkInfo.bUseDrvLetterIfAvail;
            dvIn.bVerifyLog = m_pBkInfo.bRunLogEse;
            dvIn.bVerifyOnRemoteBackup = m_pBkInfo.bVerifyOnRemoteBackup;
            dvIn.bVerifyOnSrcVolWhenNoDestVol = m_pBkInfo.bVerifyOnSrcVolWhenNoDestVol;
            dvIn.dwIOPause = m_pBkInfo.IOPause;
            dvIn.nRemoteRetentLevel = m_pBkInfo.remoteRetentType;
            dvIn.nRetentLevel = m_pBkInfo.retentType;
            // An invalid mount point directory is sent as null.
            dvIn.strMountPointDir = SMSTR.Valid(m_pBkInfo.strMountPointDir) ? m_pBkInfo.strMountPointDir : null;
            dvIn.strRemotePC = m_pBkInfo.strEseComputer;
            dvIn.strRptTimeStamp = m_strTimeStamp;
            dvIn.strServer = m_pExInfo.strServer;
            dvIn.strSGNames = sgNames.ToArray();
            dvIn.strDataSets = dataSets.ToArray();
            dvIn.ulCount = (uint)m_pBkInfo.fKeep;
            dvIn.bDAG = m_pExInfo.bDAG;
            dvIn.bActiveDBOnly = m_pBkInfo.bActiveDBOnly;
            dvIn.bPassiveDBOnly = m_pBkInfo.bPassiveDBOnly;
            dvIn.nBackOnActivationPreference = m_pBkInfo.nBackOnActivationPreference;
            dvIn.strBackupTargetServer = m_pBkInfo.strBackupTargetServer;

            SmeSrcDestVolumeList pVolMaps = null;
            SmeJobClient verificationClient = null;
            try
            {
                bool bQueue = false;
                // The job queue is used only when job management is enabled both locally and on
                // the server's queue service. Otherwise verification is a single direct call.
                if (SmeJobManagement.IsJobManagementEnabled)
                {
                    verificationClient = new SmeJobClient();
                    verificationClient.Connect(m_svrAgent.ServiceProvider.serverName);
                    bQueue = verificationClient.QueueService.IsJobManagementEnabled();
                }
                if (!bQueue)
                {
                    m_svrAgent.ServiceProvider.verify.VerifyEsefileLastNSnapShot2(m_pExInfo, dvIn, out ppEsefile, ref pVolMaps);
                }
                else
                {
                    SMEDeferredVerificationInput svrVerInput = new SMEDeferredVerificationInput();
                    svrVerInput.deferVerifyIn = dvIn;
                    verificationClient.ServiceProvider = m_svrAgent.ServiceProvider;
                    verificationClient.RunDeferredVerification(svrVerInput);
                    // The server gives the log interval in seconds; it is turned into milliseconds
                    // for WaitToExecute.
                    int theTimeout = verificationClient.QueueService.GetDetailedJobStatusLogInterval() * 1000;
                    // Queued-job status lines are shown until the job starts running.
                    while (verificationClient.WaitToExecute(theTimeout) == false)
                    {
                        string[] detailProcessingStatus = verificationClient.GetDetailedQueuedJobStatus();
                        if (detailProcessingStatus != null)
                        {
                            foreach (string datas in detailProcessingStatus)
                            {
                                if (datas != null)
                                    SetText(datas, 0);
                            }
                        }
                    }
                    // Once the job is running, it waits with no time limit for the job to finish;
                    // no status lines are queued during that wait.
                    verificationClient.WaitToComplete(Timeout.Infinite);
                    // A job canceled in the queue sets m_bUserCancel, so the method returns false
                    // even if every snapshot verified.
                    if (((SMFW.SMJob)verificationClient.Job).JobStatus == SMFW.SMJobStatus.StatusCanceled)
                    {
                        m_bUserCancel = true;
                    }
                    ppEsefile = verificationClient.Job.DeferredVerificationInput.eseFileSGInfo;
                    hr = ((SMFW.SMJob)verificationClient.Job).HRResult;
                }
            }
            catch (Exception e)
            {
                // hr is forced to be non-zero, so any exception counts as failure, and its message
                // is queued.
                hr = HResultOf(e);
                if (hr == 0)
                {
                    hr = SMEHResults.E_FAIL;
                }
                SetText(e.Message, 0);
            }
            finally
            {
                // Errors while closing the job client are swallowed so they cannot replace the
                // verification result.
                if (verificationClient != null)
                {
                    try
                    {
                        if (verificationClient.IsConnected)
                        {
                            verificationClient.Close();
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            if (hr != 0)
            {
                hrAll = hr;
                allOk = false;
            }

            // The summary heading starts both the local output and the server report text, which
            // is built up in resultAllSvr.
            string resultAll = string.Format(StringTable.GetString("SMEUISNAPIN_0RESULTSUMMARY_192"), StringTable.GetString("SMEUISNAPIN_VERIFICATION_1917"));
            SetText(resultAll, 0);
            string resultAllSvr = resultAll + "\n";
            int nEsefileSetIndex = 0;
            for (int i = 0; i < m_pExInfo.cSG; i++)
            {
                if (!m_pCheck[i])
                {
                    continue;
                }
                bool bOK = false;
                string SGResult = StringTable.GetString("SMEUISNAPIN_FAILED_131");
                // The local name is used if the server returned no result for this position; such
                // a group stays failed with the generic FAILED_131 text.
                string strSGName = m_pExInfo.rgSG[i].strSGName;
                // The n-th checked storage group is paired with the n-th result of the server.
                if (ppEsefile != null && ppEsefile.Length > nEsefileSetIndex && ppEsefile[nEsefileSetIndex] != null)
                {
                    SmeEseFileStorageGroupInfo ppSGInfo = ppEsefile[nEsefileSetIndex];
                    // When a result exists, the server's storage group name replaces the local one
                    // in the output line.
                    strSGName = ppSGInfo.strStorageGroup;
                    bOK = true;
                    // The first failing snapshot ends the scan, and its database result is checked
                    // before its log result. Example: snapshot 0's database is OK but its log
                    // fails, so the line reads "Log ... failed" and hrAll takes the log code.
                    for (int j = 0; j < ppSGInfo.cSnapshots; j++)
                    {
                        if (ppSGInfo.rgSnapshot[j].hrEseResult != SMEHResults.SMEERR_OK)
                        {
                            // hrAll keeps only the last failing code it sees, so the final message
                            // describes the last failed group.
                            hrAll = ppSGInfo.rgSnapshot[j].hrEseResult;
                            SGResult = "Database " + StringTable.GetString("SMEUISNAPIN_VERIFICATION_193") + " " + StringTable.GetString("SMEUISNAPIN_FAILED_131");
                            bOK = false;
                            break;
                        }
                        if (ppSGInfo.rgSnapshot[j].hrEseLogResult != SMEHResults.SMEERR_OK)
                        {
                            hrAll = ppSGInfo.rgSnapshot[j].hrEseLogResult;
                            SGResult = "Log " + StringTable.GetString("SMEUISNAPIN_VERIFICATION_193") + " " + StringTable.GetString("SMEUISNAPIN_FAILED_131");
                            bOK = false;
                            break;
                        }
                    }
                }
                if (!bOK)
                {
                    allOk = false;
                }
                string line = string.Format("{0} SG/DB [{1}]: {2}", StringTable.GetString("SMEUISNAPIN_VERIFICATION_193"), strSGName,
                    bOK ? StringTable.GetString("SMEUISNAPIN_OK_210") : SGResult);
                SetText(line, 0);
                resultAllSvr += "\n" + line + "\n";
                // The index advances only for checked groups, keeping the pairing with the
                // server's results.
                nEsefileSetIndex++;
            }

            if (allOk)
            {
                resultAll = StringTable.GetString("SMEUISNAPIN_VERIFICATIONOF_212");
            }
            else
            {
                resultAll = StringTable.GetString("SMEUISNAPIN_DATABASEVERIFI_213") + SmeErrors.GetErrorDescription((int)hrAll);
            }
            SetText(resultAll, 0);
            resultAllSvr += "\n" + resultAll;
            // The verification report is always filed as a backup task.
            SendTextToServer(m_pExInfo.strServer, resultAllSvr, SMEKeyStrings.TASK_TYPE_BACKUP, allOk, true);

            // run command after verification
            if (allOk && hrAll == 0 && SMSTR.Valid(m_strRunCmdPath) && SMSTR.Valid(m_strRunCmdHost))
            {
                RunCmdBySmeSvr(SMEKeyStrings.TASK_TYPE_BACKUP, allOk);
            }
            // A cancel turns an otherwise successful verification into a failed job.
            return allOk && !m_bUserCancel;
        }

        #endregion

        #region restore and reseed

        public void StartRestore(SmeRestoreStorageGroupInfo pRestoreIn)
        {
            // Restore and reseed share m_pRestoreIn; the field is read by CallRestore on the
            // worker thread.
            m_pRestoreIn = pRestoreIn;
            StartThread(new ThreadStart(RestoreThreadProc));
        }

        public void StartReseed(SmeRestoreStorageGroupInfo pRestoreIn)
        {
            m_pRestoreIn = pRestoreIn;
            StartThread(new ThreadStart(ReseedThreadProc));
        }

        /// <summary>
        /// Restore and reseed both go through the server's Restore call; pRestoreIn.bReseed tells
        /// them apart.
        /// </summary>
        private uint CallRestore()
        {
            // The run timestamp is written into the caller's input object before the call.
            m_pRestoreIn.bstrTimeStamp = m_strTimeStamp;
            try
            {
                m_svrAgent.ServiceProvider.restore.Restore(m_pRestoreIn);
            }
            catch (Exception e)
            {
                uint hr = HResultOf(e);
                SetText(e.Message, 0);
                // A code of 0 is mapped to E_FAIL so that every exception makes the caller report
                // failure.
                return hr == 0 ? SMEHResults.E_FAIL : hr;
            }
            return 0;
        }

        public void RestoreThreadProc()
        {
            bool bFailed = true;
            try
            {
                RegisterEvents();
                uint hr = CallRestore();
                bFailed = (hr != 0);
                // The server report text starts with a results heading, with the TEST_1927 text
                // inserted when bVerify is set.
                string strServerResult = string.Format(StringTable.GetStringSvr("SMEUISNAPIN_N0RESTORERESUL_1926"), m_pRestoreIn.bVerify ? StringTable.GetStringSvr("SMEUISNAPIN_TEST_1927") : "");
                string strText;
                if (hr == 0)
                {
                    // bVerify chooses the test-restore texts for both the success and the failure
                    // line.
                    strText = m_pRestoreIn.bVerify ? StringTable.GetString("SMEUISNAPIN_TESTRESTOREOFS_106") : StringTable.GetString("SMEUISNAPIN_RESTOREOFSTORA_108");
                }
                else
                {
                    strText = (m_pRestoreIn.bVerify ? StringTable.GetString("SMEUISNAPIN_TESTRESTOREFAI_113") : StringTable.GetString("SMEUISNAPIN_RESTOREFAILED_114")) +
                              "\n" + SmeErrors.GetErrorDescription((int)hr);
                }
                SetText(strText, 0);
                // The report's success flag mirrors bFailed, and the server name comes from the
                // restore input, not from m_pExInfo.
                SendTextToServer(m_pRestoreIn.bstrServer, strServerResult + strText, SMEKeyStrings.TASK_TYPE_RESTORE, !bFailed, true);
            }
            catch (Exception ee)
            {
                SetText(ee.Message, 0);
                bFailed = true;
            }
            finally
            {
                UnregisterEvents();
                OperationEnd(bFailed);
            }
        }

        public void ReseedThreadProc()
        {
            bool bFailed = true;
            try
            {
                RegisterEvents();
                uint hr = CallRestore();
                bFailed = (hr != 0);
                // On failure, the error description follows the failure text on a new line, the
                // same layout used for restore.
                string strText = (hr == 0) ? StringTable.GetString("SMEUISNAPIN_RESEEDDBCOPY_4186")
                                           : StringTable.GetString("SMEUISNAPIN_RESEEDFAILED_4189") + "\n" + SmeErrors.GetErrorDescription((int)hr);
                SetText(strText, 0);
                // Reseed results are filed under their own task type with a reseed heading.
                SendTextToServer(m_pRestoreIn.bstrServer, StringTable.GetStringSvr("SMEUISNAPIN_N0RESEEDRESUL_4192") + strText, SMEKeyStrings.TASK_TYPE_RESEED, !bFailed, true);
            }
            catch (Exception ee)
            {
                SetText(ee.Message, 0);
                bFailed = true;
            }
            finally
            {
                UnregisterEvents();
                OperationEnd(bFailed);
            }
        }

        #endregion

        #region configuration

        /// <summary>
        /// Starts the worker that runs ConfigureThreadProc; m_pExInfo and m_pNotifyInfo are the
        /// inputs that procedure sends to the server.
        /// </summary>
        public void StartConfig(SmeExchangeInfo pExInfo, SmeNotifyInfo pNotifyInfo, CONTROL_FILE_SECTION eSection, SmwCommonConfigure commConfig)
        {
            m_pExInfo = pExInfo;
            m_pNotifyInfo = pNotifyInfo;
            m_eSection = eSection;
            m_commConfig = commConfig;
            StartThread(new ThreadStart(ConfigureThreadProc));
        }

        /// <summary>
        /// Applies the storage layout of the imported configuration (MoveExchangeDBToVLD).
        /// </summary>
        public void ConfigureThreadProc()
        {
            bool bFailed = true;
            try
            {
                RegisterEvents();
                // A server exception is caught here, so a failed move is still reported to the
                // server; the outer catch handles only failures while building or sending the
                // report.
                uint hr = 0;
                try
                {
                    // The move request uses the run timestamp from the constructor, the same value
                    // passed with every other server call.
                    m_svrAgent.ServiceProvider.configure.MoveExchangeDBToVLD(m_pExInfo, m_pNotifyInfo, m_strTimeStamp, false);
                }
                catch (Exception e)
                {
                    hr = HResultOf(e);
                    if (hr == 0)
                    {
                        hr = SMEHResults.E_FAIL;
                    }
                    SetText(e.Message, 0);
                }
                // Success means the server call returned without throwing. The report text is
                // either the success string or only the error description.
                bFailed = (hr != 0);
                string strText = (hr == 0) ? StringTable.GetString("SMEUISNAPIN_CONFIGURATIONO_1594")
                                           : SmeErrors.GetErrorDescription((int)hr);
                SetText(strText, 0);
                SendTextToServer(m_pExInfo.strServer, StringTable.GetStringSvr("SMEUISNAPIN_NCONFIGURATION_3140") + strText, SMEKeyStrings.TASK_TYPE_CONFIG, !bFailed, true);
            }
            catch (Exception ee)
            {
                SetText(ee.Message, 0);
                bFailed = true;
            }
            finally
            {
                UnregisterEvents();
                OperationEnd(bFailed);
            }
        }

        #endregion
    }
}
