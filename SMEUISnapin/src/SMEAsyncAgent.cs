/*
 * Runs the snap-in's long Exchange operations (delete, configure, reseed, restore, backup,
 * deferred verification) against the service connection of an SMEAgent. A Start method copies its
 * inputs into fields and launches a parameterless STA thread procedure, which reads those fields.
 * Most procedures mark the server in SMEActiveOperations, send the provider's notify events to the
 * status dialog, and make one service call whose exceptions all become a uint result code. They
 * then end the dialog, show a message box, send report text to the server and notify views. Backup
 * and verification can then run a command whose placeholder arguments are filled from the results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GaldaLor.SnapManager.SMEServices;

using System.ServiceModel;

using System.Windows.Forms;
using System.Runtime.InteropServices;
using SMEUICommon;

using SMEStrings;

using System.Threading;

namespace SMEUISnapin
{
    /// <summary>
    /// Runs one console operation on a background STA thread. Results go to the status dialog, are
    /// sent to the server, and trigger view notifications. Each instance keeps the inputs of the
    /// operation it last started in its fields.
    /// </summary>
    public class SMEAsyncAgent
    {
        // storage group result that is reported as unknown
        private const uint SMEERR_SGRESULT_UNKNOWN = 0xC004139E;

        /// <summary>
        /// Each Start method overwrites this with the thread it creates, so it only ever refers to
        /// the most recent operation started on this instance. The class starts threads through it
        /// but never joins them or reads their state.
        /// </summary>
        private Thread m_Thread = null;
        /// <summary>
        /// The constructor sets this to the same agent object as m_svrAgent, so the two fields are
        /// always interchangeable for reading. ConfigureThreadProc reads the Exchange 5.5 flag
        /// through this reference, while every service call goes through m_svrAgent.
        /// </summary>
        public SMEAgent m_svrAgentMMC = null;
        /// <summary>
        /// Every service call in this class goes through this agent's ServiceProvider, or
        /// m_Provider for the backup call. Its m_Provider also raises the notify events that the
        /// thread procedures subscribe to. The procedures touch it before any null check, so it
        /// must be set for them to run.
        /// </summary>
        public SMEAgent m_svrAgent = null;
        /// <summary>
        /// Receives status lines through SetText, the last-step mark through SetLastTaskStep and
        /// the end of operation through OperationEnd. It is also copied into the event handler, so
        /// service notifications and this class's own lines appear in the same dialog. OperationEnd
        /// and SetLastTaskStep call it without a null check.
        /// </summary>
        public SMEStatusDlg m_dlgStatus = null;
        /// <summary>
        /// Stamped into the delete, restore, backup and deferred-verify inputs, and passed with
        /// every SendTextToServer call. Every service request and report line of one run therefore
        /// carries the same value. It is set once in the constructor and never changed by the
        /// operations.
        /// </summary>
        public string m_strTimeStamp = null;

        /// <summary>
        /// Written by SetUserCancel on the caller's thread and reset to false at the start of the
        /// delete, configure and backup procedures, so a cancel left over from an earlier run on
        /// this instance does not carry over. DoVerify reads it, and a job cancelled on the queue
        /// also sets it.
        /// </summary>
        private bool m_bUserCancel = false;
        /// <summary>
        /// Storage-group layout used by backup and verification. rgSG and cSG give the groups by
        /// index, and m_pCheck uses the same indexes. Both DoBackupandVerify and DoVerify loop from
        /// 0 to cSG over m_pCheck, so that array must have at least cSG entries.
        /// </summary>
        private SmeExchangeInfo  m_pExInfo = null;
        /// <summary>
        /// One flag per entry of m_pExInfo.rgSG, true for each storage group the user selected. The
        /// selected indexes decide both the names sent to the service and the order in which
        /// verification results are matched back to groups.
        /// </summary>
        private bool[] m_pCheck = null;
        /// <summary>
        /// Chooses the branch in BackupThreadProc: false runs a backup through DoBackupandVerify,
        /// true runs DoVerify on existing snapshots. DoVerify also uses it to pick between the
        /// verification and backup wording in its summary and per-group lines.
        /// </summary>
        private bool m_bEseOnly = false;
        /// <summary>
        /// The post-operation command settings. A command runs only when both path and host are
        /// non-empty. With an empty argument string the command is sent as is; with arguments the
        /// placeholders in them are replaced from the results first.
        /// </summary>
        private string m_strRunCmdPath = null;
        private string m_strRunCmdArgs = null;
        /// <summary>
        /// Compared without case against m_pExInfo.strServer in RunCmdBySmeSvr. A match reuses the
        /// current connection; any other host gets a new agent and a connection of its own.
        /// </summary>
        private string m_strRunCmdHost = null;
        /// <summary>
        /// Used only as SmeDeferVerifyIn.bEseutil when DoVerify builds the deferred verification
        /// request.
        /// </summary>
        private bool m_bEseutil = false;

        // these are used for delete operation
        public SMEDelStatusDlg m_delStatus = null;
        /// <summary>
        /// Shared by restore and reseed, which both pass it to the same Restore service call. Each
        /// thread procedure writes the run's timestamp into bstrTimeStamp just before the call, and
        /// its bstrServer names the server the report text is filed under.
        /// </summary>
        private SmeRestoreStorageGroupInfo m_pRestoreIn = null;
        private SmeReseedDatabaseInfo m_pRsdIn = null;
        /// <summary>
        /// Exchange information for the configuration run. It goes to MoveExchangeDBToVLD
        /// unchanged, and its strServer is the server name the configuration result text is sent
        /// under.
        /// </summary>
        private SmeExchangeInfo m_pExCInfo = null;
        private SmeNotifyInfo m_pNotifyInfo = null;
        /// <summary>
        /// Held as an int and cast to EnumDeleteType only when DeleteBackup is called, so it must
        /// hold one of that enum's numeric values.
        /// </summary>
        private int m_nDelType = 0;
        /// <summary>
        /// Backup options from the wizard. BackupThreadProc sets bRunCmd on it and
        /// DoBackupandVerify fills the timestamp, cSGs and rgSgName before the backup call.
        /// DoVerify copies its verification options into SmeDeferVerifyIn, and both
        /// GetBackInfo2FromAllGroups overloads copy its settings into new objects.
        /// </summary>
        private SmeBackupInfo m_pBkInfo = null;
        private string m_wszDbArray = null;
        private string m_wszLogArray = null;
        /// <summary>
        /// Input for DeleteBackup. Every group entry that has a pBkInfo gets its timestamp
        /// overwritten with m_strTimeStamp before the call, so the caller's timestamps in those
        /// objects are not kept.
        /// </summary>
        private SmeDeleteInfo m_pDeleteIn = null;
        /// <summary>
        /// When true, DeleteBackup runs as a preview, the list it returns is handed to the delete
        /// dialog, and a failure uses the preview wording in place of the delete wording.
        /// </summary>
        private bool m_bPreview = false;
        /// <summary>
        /// Filled through the out argument of DeleteBackup, replacing whatever StartDelete3 stored,
        /// and then handed to the delete dialog.
        /// </summary>
        private SmeDeleteSnapshotsPreviewList m_ppDelPreviewSnapList = null;
        /// <summary>
        /// One handler per instance. Each thread procedure first points its m_dlgStatus at the
        /// status dialog, then subscribes its NotifyEventHandler method to the provider, and
        /// removes that subscription again in its finally block.
        /// </summary>
        private SMEEventHandler m_Eventhandler = null;
        public SMEEventsProvider m_EventsProvider = null;

        /// <summary>
        /// Both agent fields end up referring to the one SMEAgent passed in. Changes the operations
        /// make on m_svrAgent are therefore visible through m_svrAgentMMC and to anything else
        /// holding that agent, such as the per-server agent map.
        /// </summary>
        public SMEAsyncAgent(SMEAgent svrAgent, SMEStatusDlg dlgStatus, string wszTimeStamp)
        {
            m_svrAgentMMC = svrAgent;

            m_svrAgent = svrAgent;
            m_svrAgent.m_Data = svrAgent.m_Data;
            m_svrAgent.m_MPData = svrAgent.m_MPData;
            m_svrAgent.m_VerData = svrAgent.m_VerData;
            m_svrAgent.m_bIsConnectedToCCRPassiveNode = svrAgent.m_bIsConnectedToCCRPassiveNode;
            m_svrAgent.m_strPassiveNode = svrAgent.m_strPassiveNode;
            m_dlgStatus = dlgStatus;
            m_strTimeStamp = wszTimeStamp;
            // A fresh handler per instance means two async agents running at once never share
            // dialog routing, even when they use the same server agent.
            m_Eventhandler = new SMEEventHandler();
        }
        // UI
        public bool SetUserCancel()
        {
            // Returns true when the remote CancelOperation completes without an exception, and
            // also when m_svrAgent is null, because the local flag has still been set. Every
            // caught exception returns false.
            try
            {
                // The local flag is set before the remote call, so even when the remote cancel
                // fails the flag stays set and DoVerify can still see the cancel.
                m_bUserCancel = true;
                // A failed remote cancel returns false. Only unexpected exceptions also show a
                // message.
                if (m_svrAgent != null)
                {
                    // The running operation holds the agent's channel (its session answers one call at a
                    // time), so the cancel goes on a channel of its own.
                    using (SMEServiceProvider provider = SMEServiceFactory.GetServiceProviderEx(m_svrAgent.ServiceProvider.serverName))
                        provider.configure.CancelOperation();
                }
            }
            catch (ProtocolException protocolException)
            {
                int hr = Marshal.GetHRForException(protocolException);
                return false;
            }
            catch (FaultException<SmException> ex)
            {
                int numericError = ex.Detail.ErrorCode;
                return false;
            }
            catch (FaultException faultException)
            {
                int hr = Marshal.GetHRForException(faultException);
                return false;
            }
            catch (Exception e)
            {
                string strText = null;
                // The error text is built from the cancel-failure heading, a details label and the
                // exception message, in that order, and shown with an error icon.
                strText = StringTable.GetString("SMEUISNAPIN_THECANCELOPERA_1590");
                strText += StringTable.GetString("SMEUISNAPIN_DETAILS_36");
                strText += e.Message;
                MessageBox.Show(strText, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        //  start delete backup
        // call SMSvrAgent.DeleteBackup to do delete
        // send delete result to notification area
        public void StartDelete3(SmeDeleteInfo pDeleteIn, int nDelType,
            bool bPreview, SmeDeleteSnapshotsPreviewList ppDelPreviewSnapInfo, SMEDelStatusDlg  dlg)
        {
            // Only creating or starting the thread can fail here. The delete itself runs in
            // DeleteBackupThreadProc, which reports its own errors.
            try
            {
                // The inputs go into fields because a ThreadStart delegate takes no arguments.
                // DeleteBackupThreadProc reads them after Start, so all of them must be assigned
                // before the thread starts.
                m_pDeleteIn = pDeleteIn;
                m_nDelType = nDelType;
                m_bPreview = bPreview;
                m_ppDelPreviewSnapList = ppDelPreviewSnapInfo;
                m_delStatus = dlg;
                
                ThreadStart ts = new ThreadStart(DeleteBackupThreadProc);
                m_Thread = new Thread(ts);
                // STA apartment for a thread that shows Windows Forms message boxes.
                m_Thread.SetApartmentState(ApartmentState.STA);
                // Start returns at once, so the caller's thread, typically the UI, stays free
                // while the delete runs.
                m_Thread.Start();
            }
            catch (Exception ee)
            {
                // exception
                string strMsg = null;
                strMsg = StringTable.GetString("SMEUISNAPIN_ANERROROCCURRE_1591");
                strMsg += StringTable.GetString("SMEUISNAPIN_DETAILS_37");
                strMsg += ee.Message;
                MessageBox.Show(strMsg, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }

        /// <summary>
        /// Runs on the worker thread started by StartDelete3. Service notifications go to the main
        /// status dialog through the event handler, while the preview list and the end of operation
        /// go to the delete dialog m_delStatus.
        /// </summary>
        public void DeleteBackupThreadProc()
        {
            try
            {
                // SetActive and SetInActive are paired. Failures in either are ignored so that
                // marking never stops the operation.
                SMEActiveOperations.SetActive(m_svrAgent.m_strServer);
            }
            catch (Exception) { }

            try
            {
                // Cleared for each run so that a cancel requested during an earlier operation on
                // this instance does not affect this one.
                m_bUserCancel = false;

                // The handler's dialog is set before it is subscribed, so the very first
                // notification already has a dialog to write to.
                m_Eventhandler.m_dlgStatus =  m_dlgStatus;
                // Notify events are routed to the status dialog only while the operation runs. The
                // finally block removes them; a new delegate with the same target and method
                // compares equal, so the removal works.
                m_svrAgent.m_Provider.OnNotifyEvent += new NotifyEventHandler(m_Eventhandler.NotifyEventHandler);

                if (m_svrAgent != null)
                {
                    // if timestamp is needed
                    for (uint i = 0; i < m_pDeleteIn.cGroups; i++)
                    {
                        // The loop runs to cGroups, so pDelGroup must hold at least that many
                        // entries. Groups without backup info are left alone; only existing
                        // pBkInfo objects receive the run's timestamp.
                        if (m_pDeleteIn.pDelGroup[i].pBkInfo != null)
                        {
                            m_pDeleteIn.pDelGroup[i].pBkInfo.strTimeStamp = m_strTimeStamp;
                        }
                    }

                    // hr stays 0 only if DeleteBackup returns normally. Each catch turns its
                    // exception into a code, and a fault with an SmException detail supplies the
                    // service's own error code.
                    uint hr = 0;
                    try
                    {
                        // The out argument writes straight into m_ppDelPreviewSnapList, replacing
                        // the list passed to StartDelete3.
                        m_svrAgent.ServiceProvider.deletion.DeleteBackup(m_pDeleteIn, (EnumDeleteType)m_nDelType, m_strTimeStamp, m_bPreview, out m_ppDelPreviewSnapList);
                    }
                    catch (ProtocolException protocolException)
                    {
                        hr = (uint)Marshal.GetHRForException(protocolException);
                    }
                    catch (FaultException<SmException> ex)
                    {
                        hr = (uint)ex.Detail.ErrorCode;
                    }
                    catch (FaultException faultException)
                    {
                        hr = (uint)Marshal.GetHRForException(faultException);
                    }
                    catch (Exception e)
                    {
                        hr = (uint)Marshal.GetHRForException(e);
                    }
                    // The preview list is handed to the dialog whatever the call returned.
                    m_delStatus.m_pDelPreviewSnapList = m_ppDelPreviewSnapList;
                    // The two-second pause comes before the restore view is notified, on success
                    // and failure alike.
                    Thread.Sleep(2000);
                    // Only the restore view is notified after a delete, and the notification is
                    // sent whether the delete succeeded or failed.
                    SMENotificationHandler.Notify(SMENotificationType.RST, m_svrAgent.m_strServer);

                    if (hr == 0)
                    {
                        // OperationDeleteEnd reports to the delete dialog, not to m_dlgStatus.
                        // When no delete dialog was given, it does nothing.
                        OperationDeleteEnd(false, true);
                    }
                    else
                    {
                        string strText = StringTable.GetString("SMEUISNAPIN_FAILEDTODELETE_38");
                        // The preview wording replaces the delete wording before FormatError
                        // combines the heading with the result code into the message box text.
                        if (m_bPreview)
                        {
                            strText = StringTable.GetString("SMEUISNAPIN_FAILEDTOPREVIE_39");
                        }

                        // The dialog is ended as failed before the error box appears, because
                        // MessageBox.Show blocks this thread until the user closes it.
                        OperationDeleteEnd(true, true);

                        String error = SMEUICommon.SMEErrorHandler.FormatError(hr, strText);
                        MessageBox.Show(error, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else
                {
                    // Reached only when m_svrAgent is null: the delete dialog is ended as failed
                    // and a fixed error text is shown.
                    OperationDeleteEnd(true, true);
                    MessageBox.Show(StringTable.GetString("SMEUISNAPIN_INVALIDSNAPMAN_1430"), StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return;
            }
            catch (Exception ee)
            {
                // exception
                string strMsg = null;
                // Exceptions outside the service call end here, for example from the timestamp
                // loop or the dialog calls. They are shown with the exception message appended
                // after the details label.
                strMsg = StringTable.GetString("SMEUISNAPIN_ANERROROCCURRE_1592");
                strMsg += StringTable.GetString("SMEUISNAPIN_DETAILS_40");
                strMsg += ee.Message;
                MessageBox.Show(strMsg, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                // This runs on every exit path, including the return in the catch above, so the
                // handler never stays subscribed after a normal or failed run.
                m_svrAgent.m_Provider.OnNotifyEvent -= new NotifyEventHandler(m_Eventhandler.NotifyEventHandler);
                try
                {
                    SMEActiveOperations.SetInActive(m_svrAgent.m_strServer);
                }
                catch (Exception) { }
            }

        }

       
        /// <summary>
        /// Passes both flags through to the delete dialog when one is set; every caller in this
        /// class passes true for bPost.
        /// </summary>
        public void OperationDeleteEnd(bool bFailed, bool bPost)
        {
            if (m_delStatus != null)
            {
                m_delStatus.OnOperationEnd(bFailed, bPost);
            }
        }
        /// <summary>
        /// Ends the main status dialog. Unlike the delete variant, the dialog must not be null.
        /// </summary>
        public void OperationEnd(bool bFailed, bool bPost)
        {
            m_dlgStatus.OnOperationEnd(bFailed, bPost);
        }
        /// <summary>
        /// Stores the configuration inputs for ConfigureThreadProc and starts it on an STA thread,
        /// the same pattern as the other Start methods.
        /// </summary>
        public void StartConfig(SmeExchangeInfo pExInfo, SmeNotifyInfo pNotifyInfo)
        {
            try
            {
                m_pExCInfo = pExInfo;
                m_pNotifyInfo = pNotifyInfo;
               
                ThreadStart ts = new ThreadStart(ConfigureThreadProc);
                m_Thread = new Thread(ts);
                m_Thread.SetApartmentState(ApartmentState.STA);
                
                m_Thread.Start();

               
            }
            catch (Exception ee)
            {
                // exception
                string strMsg = null;
                strMsg = StringTable.GetString("SMEUISNAPIN_ANERROROCCURRE_1593");
                strMsg += StringTable.GetString("SMEUISNAPIN_DETAILS_41");
                strMsg += ee.Message;
                MessageBox.Show(strMsg, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }
        /// <summary>
        /// Moves the Exchange databases with MoveExchangeDBToVLD and reports the outcome. Three
        /// outcomes are handled: a zero result, the SMEERR_OKDISABLE_CIRLOGGING result, and any
        /// other code as a failure.
        /// </summary>
        public void ConfigureThreadProc()
        {
            try
            {
                try
                {
                    SMEActiveOperations.SetActive(m_svrAgent.m_strServer);
                }
                catch (Exception) { }

                uint hr1 = SMEHResults.E_FAIL;
                m_bUserCancel = false;
                uint hr = 0;

                m_Eventhandler.m_dlgStatus = m_dlgStatus;
                m_svrAgent.m_Provider.OnNotifyEvent += new NotifyEventHandler(m_Eventhandler.NotifyEventHandler);
                // Reported to the server together with the result text. Only the failure branch
                // clears it, so the SMEERR_OKDISABLE_CIRLOGGING outcome is reported to the server
                // as a success.
                bool bOK = true;
                string strResult = null;
                // strResult collects the text sent to the server at the end. The message box text
                // is built separately in strText inside each branch.
                strResult = StringTable.GetStringSvr("SMEUISNAPIN_NCONFIGURATION_3140"); strResult += "\n";
               
                hr = 0;
                try
                {
                    // The last argument is false in the call shown. The outcome is known only from
                    // hr, set by the catches, since the call returns nothing.
                    m_svrAgent.ServiceProvider.configure.MoveExchangeDBToVLD(m_pExCInfo, m_pNotifyInfo, m_strTimeStamp, false);
                }
                catch (ProtocolException protocolException)
                {
                    hr = (uint)Marshal.GetHRForException(protocolException);
                }
                catch (FaultException<SmException> ex)
                {
                    hr = (uint)ex.Detail.ErrorCode;
                }
                catch (FaultException faultException)
                {
                    hr = (uint)Marshal.GetHRForException(faultException);
                }
                catch (Exception e)
                {
                    hr = (uint)Marshal.GetHRForException(e);
                }
                // A non-zero hr, including the circular-logging result, ends the status dialog as
                // failed.
                OperationEnd(hr == 0 ? false : true, true);
                if (hr == 0)
                {
                    // A zero result marks the last task step as done before the message box is
                    // shown.
                    SetLastTaskStep(false);
                    string strText = StringTable.GetString("SMEUISNAPIN_CONFIGURATIONO_1594");

                    strResult += StringTable.GetString("SMEUISNAPIN_CONFIGURATIONO_1594");
                    strText += StringTable.GetString("SMEUISNAPIN_PLEASEMAKEABAC_42");
                    // The service check only adds an extra line for Exchange 5.5. Its own error
                    // resets nothing else.
                    string strServiceName = "GaldaLorDrive";
                    // bServiceE starts as true, but it is read only when hr is 0, so a failed
                    // service check never adds the extra line.
                    bool bServiceE = true;
                    hr = 0;
                    try
                    {
                        // The service fills bServiceE through the ref argument; that answer alone
                        // decides whether the extra line is added.
                        m_svrAgent.ServiceProvider.exchangeAdmin.DoesThisServiceExist(strServiceName, ref bServiceE);
                    }
                    catch (ProtocolException protocolException)
                    {
                        hr = (uint)Marshal.GetHRForException(protocolException);
                    }
                    catch (FaultException<SmException> ex)
                    {
                        hr = (uint)ex.Detail.ErrorCode;
                    }
                    catch (FaultException faultException)
                    {
                        hr = (uint)Marshal.GetHRForException(faultException);
                    }
                    catch (Exception e)
                    {
                        hr = (uint)Marshal.GetHRForException(e);
                    }
                    // The service check runs for every server, but its answer is used only when
                    // the connected server carries the Exchange 5.5 flag.
                    if(m_svrAgentMMC.m_Data.m_bExchange55)
                    {
                        if (hr == 0)
                        {
                            if (bServiceE)
                            {
                                strText += StringTable.GetString("SMEUISNAPIN_NNPLEASEUNINST_1595");
                            }
                        }
                    }
                    // Both non-failure branches end with the same trailing text and an information
                    // icon.
                    MessageBox.Show(strText + StringTable.GetString("SMEUISNAPIN_NTHEBACKUPANDR_1596"), StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else if (hr == SMEHResults.SMEERR_OKDISABLE_CIRLOGGING)
                {
                    // This outcome marks the last task step failed, yet still shows an information
                    // box and reports bOK as true to the server.
                    SetLastTaskStep(true);
                    string strText = StringTable.GetString("SMEUISNAPIN_CONFIGURATIONO_1594");

                    strResult += StringTable.GetString("SMEUISNAPIN_CONFIGURATIONO_1594");
                    strText += StringTable.GetString("SMEUISNAPIN_CIRCULARLOGGIN_43");
                    strText += StringTable.GetString("SMEUISNAPIN_MICROSOFTEXCHA_2093");
                    strText += StringTable.GetString("SMEUISNAPIN_PLEASEMAKEABAC_44");
                    string strServiceName = "GaldaLorDrive";
                    bool bServiceE = true;
                    hr = 0;
                    try
                    {
                        m_svrAgent.ServiceProvider.exchangeAdmin.DoesThisServiceExist(strServiceName, ref bServiceE);
                    }
                    catch (ProtocolException protocolException)
                    {
                        hr = (uint)Marshal.GetHRForException(protocolException);
                    }
                    catch (FaultException<SmException> ex)
                    {
                        hr = (uint)ex.Detail.ErrorCode;
                    }
                    catch (FaultException faultException)
                    {
                        hr = (uint)Marshal.GetHRForException(faultException);
                    }
                    catch (Exception e)
                    {
                        hr = (uint)Marshal.GetHRForException(e);
                    }

                    if (m_svrAgentMMC.m_Data.m_bExchange55)
                    {
                        if (hr == 0)
                        {
                            if (bServiceE)
                            {
                                strText += StringTable.GetString("SMEUISNAPIN_NNPLEASEUNINST_1595");
                            }
                        }
                    }
                    MessageBox.Show(strText + StringTable.GetString("SMEUISNAPIN_NTHEBACKUPANDR_1596"), StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    // The error description from SmeErrors is appended to the message box text but
                    // not to strResult, so the server report carries only the failure heading.
                    string strText = StringTable.GetString("SMEUISNAPIN_FAILEDTOCONFIG_1431");

                    strResult += StringTable.GetStringSvr("SMEUISNAPIN_FAILEDTOCONFIG_1431");
                    bOK = false;
                    SetLastTaskStep(true);
                    strText += SmeErrors.GetErrorDescription((int)hr);
                    MessageBox.Show(strText + StringTable.GetString("SMEUISNAPIN_NTHEBACKUPANDR_1596"), StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                // The result text is sent to the server for every outcome. Both backup and restore
                // views are then refreshed, because the database locations changed.
                m_svrAgent.ServiceProvider.configure.SendTextToServer(m_pExCInfo.strServer, strResult, m_strTimeStamp, SMEKeyStrings.TASK_TYPE_CONFIG, bOK, true);
                // Both views are notified only after SendTextToServer returns; if that call
                // throws, the catch below runs and neither view is notified.
                SMENotificationHandler.Notify(SMENotificationType.BKUP, m_svrAgent.m_strServer);
                SMENotificationHandler.Notify(SMENotificationType.RST, m_svrAgent.m_strServer);
            }
            catch (Exception ee)
            {
                // exception
                string strMsg = null;
                // Exceptions outside the guarded service calls end here, for example from the
                // dialog calls or from SendTextToServer.
                strMsg = StringTable.GetString("SMEUISNAPIN_ANERROROCCURRE_1597");
                strMsg += StringTable.GetString("SMEUISNAPIN_DETAILS_45");
                strMsg += ee.Message;
                MessageBox.Show(strMsg, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                // The handler is removed on every exit path, before the server is marked inactive.
                m_svrAgent.m_Provider.OnNotifyEvent -= new NotifyEventHandler(m_Eventhandler.NotifyEventHandler);
                try
                {
                    SMEActiveOperations.SetInActive(m_svrAgent.m_strServer);
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Stores the reseed input in m_pRestoreIn, the field StartRestore also uses, so one
        /// instance holds only one pending restore or reseed input at a time.
        /// </summary>
        public void StartReseed(SmeRestoreStorageGroupInfo m_RestoreIn)
        {
            try
            {
                m_pRestoreIn = m_RestoreIn;
               
                ThreadStart ts = new ThreadStart(ReseedThreadProc);
                m_Thread = new Thread(ts);
                m_Thread.SetApartmentState(ApartmentState.STA);
                m_Thread.Start();
            }
            catch (Exception ee)
            {
                // exception
                string strMsg = null;
                strMsg = StringTable.GetString("SMEUICOMMON_ANERROROCCURRE_4198");
                strMsg += StringTable.GetString("SMEUISNAPIN_DETAILS_46");
                strMsg += ee.Message;
                MessageBox.Show(strMsg, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }
        /// <summary>
        /// Reports the reseed result in the status dialog, the message box and a server report.
        /// Success and failure both notify the restore view.
        /// </summary>
        public void ReseedThreadProc()
        {
            try
            {
                uint hr = SMEHResults.E_FAIL;

                string tmOld = m_strTimeStamp;
                // The reseed runs through the same Restore call, tagged with this run's timestamp.
                m_pRestoreIn.bstrTimeStamp = tmOld;
                m_Eventhandler.m_dlgStatus = m_dlgStatus;
                m_svrAgent.m_Provider.OnNotifyEvent += new NotifyEventHandler(m_Eventhandler.NotifyEventHandler);
                hr = 0;
                try
                {
                    m_svrAgent.ServiceProvider.restore.Restore(m_pRestoreIn);
                }
                catch (ProtocolException protocolException)
                {
                    hr = (uint)Marshal.GetHRForException(protocolException);
                }
                catch (FaultException<SmException> ex)
                {
                    hr = (uint)ex.Detail.ErrorCode;
                }
                catch (FaultException faultException)
                {
                    hr = (uint)Marshal.GetHRForException(faultException);
                }
                catch (Exception e)
                {
                    hr = (uint)Marshal.GetHRForException(e);
                }

                // Computed once and reused for the dialog end and for the success flag of the
                // server report.
                bool bSucceeded = (hr == 0);
                string strServerResult = string.Empty, strText = string.Empty;
                // The dialog is closed before the result lines are added. SetText still writes to
                // it.
                OperationEnd(!bSucceeded, true);

                strText = StringTable.GetString("SMEUISNAPIN_N0RESEEDRESUL_4192");
                SetText(strText, 0);
                // strServerResult starts with the same heading, taken from GetStringSvr, and
                // gathers the lines sent to the server at the end.
                strServerResult = StringTable.GetStringSvr("SMEUISNAPIN_N0RESEEDRESUL_4192");
                if (hr == 0)
                {
                    SetText(StringTable.GetString("SMEUISNAPIN_RESEEDDBCOPY_4186"), 0);
                    strServerResult += StringTable.GetStringSvr("SMEUISNAPIN_NRESEEDDBCOPY_4187");

                    SetLastTaskStep(false);
                    string txt = StringTable.GetString("SMEUISNAPIN_RESEEDDBCOPY_4188");
                    MessageBox.Show(txt, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Information);

                    SMENotificationHandler.Notify(SMENotificationType.RST, m_svrAgent.m_strServer);
                }
                else
                {
                    strText = StringTable.GetString("SMEUISNAPIN_RESEEDFAILED_4189");
                    SetText(strText, 0);
                    strServerResult += StringTable.GetStringSvr("SMEUISNAPIN_NRESEEDFAILED_4190");

                    SetLastTaskStep(true);
                    // The error description is appended after the dialog line was already written,
                    // so it appears only in the message box and the server report.
                    strText += "\n" + SmeErrors.GetErrorDescription((int)hr);

                    strServerResult += "\n" + SmeErrors.GetErrorDescription((int)hr);
                    MessageBox.Show(strText, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);

                    SMENotificationHandler.Notify(SMENotificationType.RST, m_svrAgent.m_strServer);
                }
                // The report is filed under the restore input's bstrServer, which can differ from
                // m_svrAgent.m_strServer used for the view notifications.
                m_svrAgent.ServiceProvider.configure.SendTextToServer(m_pRestoreIn.bstrServer, strServerResult, m_strTimeStamp, SMEKeyStrings.TASK_TYPE_RESEED, bSucceeded, true);
            }
            catch (Exception ee)
            {
                // exception
                string strMsg = null;
                strMsg = StringTable.GetString("SMEUISNAPIN_ANERROROCCURRE_4191");
                strMsg += StringTable.GetString("SMEUISNAPIN_DETAILS_115");
                strMsg += ee.Message;
                MessageBox.Show(strMsg, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                try
                {
                    SMEActiveOperations.SetInActive(m_svrAgent.m_strServer);
                    m_svrAgent.m_Provider.OnNotifyEvent -= new NotifyEventHandler(m_Eventhandler.NotifyEventHandler);
                }
                catch (Exception) { }
            }
        }
        /// <summary>
        /// Stores the restore input and starts RestoreThreadProc on an STA thread, like the other
        /// Start methods.
        /// </summary>
        public void StartRestore(SmeRestoreStorageGroupInfo pRestoreIn)
        {
            try
            {
                m_pRestoreIn = pRestoreIn;

                ThreadStart ts = new ThreadStart(RestoreThreadProc);
                m_Thread = new Thread(ts);
                m_Thread.SetApartmentState(ApartmentState.STA);
                m_Thread.Start();
            }
            catch (Exception ee)
            {
                // exception
                string strMsg = null;
                strMsg = StringTable.GetString("SMEUISNAPIN_ANERROROCCURRE_1598");
                strMsg += StringTable.GetString("SMEUISNAPIN_DETAILS_46");
                strMsg += ee.Message;
                MessageBox.Show(strMsg, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }

        /// <summary>
        /// Plain, test (verify-only), archive-mode and single-mailbox restores all go through the
        /// same Restore call. The flags on m_pRestoreIn only select the wording and the view
        /// notification afterwards.
        /// </summary>
        public void RestoreThreadProc()
        {
            try
            {
                try
                {
                    SMEActiveOperations.SetActive(m_svrAgent.m_strServer);
                }
                catch (Exception) { }

                uint hr = SMEHResults.E_FAIL;

                string tmOld = m_strTimeStamp;
                // The run's timestamp is written into the restore input, so the service call and
                // the report sent with SendTextToServer share one key.
                m_pRestoreIn.bstrTimeStamp = tmOld;
                m_Eventhandler.m_dlgStatus = m_dlgStatus;
                m_svrAgent.m_Provider.OnNotifyEvent += new NotifyEventHandler(m_Eventhandler.NotifyEventHandler);
                hr = 0;
                try
                {
                    
                    m_svrAgent.ServiceProvider.restore.Restore(m_pRestoreIn);
                    
                }
                catch (ProtocolException protocolException)
                {
                    hr = (uint)Marshal.GetHRForException(protocolException);
                }
                catch (FaultException<SmException> ex)
                {
                    hr = (uint)ex.Detail.ErrorCode;
                }
                catch (FaultException faultException)
                {
                    hr = (uint)Marshal.GetHRForException(faultException);
                }
                catch (Exception e)
                {
                    hr = (uint)Marshal.GetHRForException(e);
                }

                bool bSucceeded = (hr == 0);
                string strServerResult = string.Empty, strText = string.Empty;
                // The dialog is ended before the result lines are added, so the lines below appear
                // after the end of operation.
                OperationEnd(!bSucceeded, true);

                // The format fills in the "test" word only for a verify-only restore.
                strText = string.Format(StringTable.GetString("SMEUISNAPIN_N0RESTORERESUL_1926"), m_pRestoreIn.bVerify ? StringTable.GetString("SMEUISNAPIN_TEST_1927") : "");
                SetText(strText, 0);
                strServerResult = string.Format(StringTable.GetStringSvr("SMEUISNAPIN_N0RESTORERESUL_1926"), m_pRestoreIn.bVerify ? StringTable.GetStringSvr("SMEUISNAPIN_TEST_1927") : "");
                if (hr == 0)
                {
                    // A successful test restore does not notify the restore view either; only real
                    // restores do, whether they succeed or fail.
                    if (m_pRestoreIn.bVerify)
                    {
                        SetText(StringTable.GetString("SMEUISNAPIN_TESTRESTOREOFS_106"), 0);
                        strServerResult += StringTable.GetStringSvr("SMEUISNAPIN_NTESTRESTOREOF_1928");

                        SetLastTaskStep(false);
                        string txt = StringTable.GetString("SMEUISNAPIN_TESTRESTOREOFS_107");
                        MessageBox.Show(txt, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        // Plain storage-group restore, archive mode and single-mailbox each get
                        // their own message. Archive mode is checked first if both flags are set.
                        if (!m_pRestoreIn.bArcMode && !m_pRestoreIn.bSingleMailbox)
                        {
                            SetText(StringTable.GetString("SMEUISNAPIN_RESTOREOFSTORA_108"), 0);
                            strServerResult += StringTable.GetStringSvr("SMEUISNAPIN_NRESTOREOFSTOR_1600");

                            SetLastTaskStep(false);
                            string txt = StringTable.GetString("SMEUISNAPIN_RESTOREOFSTORA_109");
                            // Only the plain restore checks the Exchange 5.5 flag before adding
                            // the extra line; the archive and single-mailbox texts always include
                            // that line.
                            if (m_svrAgent.m_Data.m_bExchange55)
                            {
                                txt += StringTable.GetString("SMEUISNAPIN_NNCHECKANDSTAR_1599");
                            }
                            MessageBox.Show(txt, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        else if (m_pRestoreIn.bArcMode)
                        {
                            SetText(StringTable.GetString("SMEUISNAPIN_STORAGEGROUPSU_110"), 0);
                            strServerResult += StringTable.GetStringSvr("SMEUISNAPIN_NSTORAGEGROUPS_1604");

                            SetLastTaskStep(false);
                            string txt = StringTable.GetString("SMEUISNAPIN_STORAGEGROUPSU_1601");
                            txt += StringTable.GetString("SMEUISNAPIN_NNCHECKANDSTAR_1599");
                            txt += StringTable.GetString("SMEUISNAPIN_PLEASETAKEABAC_111");
                            MessageBox.Show(txt, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        else if (m_pRestoreIn.bSingleMailbox)
                        {
                            SetText(StringTable.GetString("SMEUISNAPIN_STORAGEGROUPSU_112"), 0);
                            strServerResult += StringTable.GetStringSvr("SMEUISNAPIN_NSTORAGEGROUPS_1602");

                            SetLastTaskStep(false);
                            string txt = StringTable.GetString("SMEUISNAPIN_STORAGEGROUPSU_1603");
                            txt += StringTable.GetString("SMEUISNAPIN_NNCHECKANDSTAR_1599");
                            MessageBox.Show(txt, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        
                        // With neither archive nor single-mailbox flag set, or with either one,
                        // the restore view is notified once after the matching message box closes.
                        SMENotificationHandler.Notify(SMENotificationType.RST, m_svrAgent.m_strServer);
                    }
                }
                else
                {
                    // A failed test restore does not refresh the restore view; a failed real
                    // restore does.
                    if (m_pRestoreIn.bVerify)
                    {
                        strText = StringTable.GetString("SMEUISNAPIN_TESTRESTOREFAI_113");
                        SetText(strText, 0);
                        strServerResult += StringTable.GetStringSvr("SMEUISNAPIN_NTESTRESTOREFA_2095");

                        SetLastTaskStep(true);
                        strText += "\n" + SmeErrors.GetErrorDescription((int)hr);

                        strServerResult += "\n" + SmeErrors.GetErrorDescription((int)hr);
                        MessageBox.Show(strText, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        strText = StringTable.GetString("SMEUISNAPIN_RESTOREFAILED_114");
                        SetText(strText, 0);
                        strServerResult += StringTable.GetStringSvr("SMEUISNAPIN_NRESTOREFAILED_1605");

                        SetLastTaskStep(true);
                        strText += "\n" + SmeErrors.GetErrorDescription((int)hr);

                        strServerResult += "\n" + SmeErrors.GetErrorDescription((int)hr);
                        MessageBox.Show(strText, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        
                        SMENotificationHandler.Notify(SMENotificationType.RST, m_svrAgent.m_strServer);
                    }
                }
                // The report's success flag is bSucceeded for every outcome, including test
                // restores.
                m_svrAgent.ServiceProvider.configure.SendTextToServer(m_pRestoreIn.bstrServer, strServerResult, m_strTimeStamp, SMEKeyStrings.TASK_TYPE_RESTORE, bSucceeded, true);

            }
            catch (Exception ee)
            {
                // exception
                string strMsg = null;
                strMsg = StringTable.GetString("SMEUISNAPIN_ANERROROCCURRE_1606");
                strMsg += StringTable.GetString("SMEUISNAPIN_DETAILS_115");
                strMsg += ee.Message;
                MessageBox.Show(strMsg, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                try{
                    SMEActiveOperations.SetInActive(m_svrAgent.m_strServer);
                    m_svrAgent.m_Provider.OnNotifyEvent -= new NotifyEventHandler(m_Eventhandler.NotifyEventHandler);
                }
                catch (Exception) { }
            }
        }

        // call thread proc
        public void StartBackup(SmeExchangeInfo pExInfo, bool[] pCheck, SmeBackupInfo pBkInfo, bool bEseOnly,
            string strRunCmdHost, string strRunCmdPath, string strRunCmdArgs, bool bEseutil)
        {
            // The run-command settings and ESE flags are stored with the backup inputs, because
            // BackupThreadProc and the methods it calls read them only from fields.
            try
            {
                m_pExInfo = pExInfo;
                m_pCheck = pCheck;
                m_pBkInfo = pBkInfo;
                m_bEseOnly = bEseOnly;
                m_strRunCmdPath = strRunCmdPath;
                m_strRunCmdArgs = strRunCmdArgs;
                m_strRunCmdHost = strRunCmdHost;
                m_bEseutil = bEseutil;
                

                ThreadStart ts = new ThreadStart(BackupThreadProc);
                m_Thread = new Thread(ts);
                m_Thread.SetApartmentState(ApartmentState.STA);
                m_Thread.Start();
            }
            catch (Exception ee)
            {
                // exception
                string strMsg = null;
                strMsg = StringTable.GetString("SMEUISNAPIN_ANERROROCCURRE_1593");
                strMsg += StringTable.GetString("SMEUISNAPIN_DETAILS_116");
                strMsg += ee.Message;
                MessageBox.Show(strMsg, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }
        /// <summary>
        /// Runs on the worker thread started by StartBackup. It prepares bRunCmd, subscribes to
        /// notifications, runs either the backup or the verification, and notifies the restore
        /// view.
        /// </summary>
        public void BackupThreadProc()
        {
            try
            {
                try
                {
                    SMEActiveOperations.SetActive(m_svrAgent.m_strServer);
                }
                catch (Exception) { }

                m_bUserCancel = false;

                // bRunCmd is sent to the service and is true only when both host and path are
                // non-empty. Arguments are optional.
                if (m_strRunCmdPath != null && m_strRunCmdPath != String.Empty &&
                    m_strRunCmdHost != null && m_strRunCmdHost != String.Empty)
                {
                    // bRunCmd is set here, before DoBackupandVerify sends m_pBkInfo and before
                    // DoVerify copies it into dvIn.bRunCmd, so both service requests carry it.
                    m_pBkInfo.bRunCmd = true;
                }
                else
                {
                    m_pBkInfo.bRunCmd = false;
                }

                m_Eventhandler.m_dlgStatus = m_dlgStatus;
                m_svrAgent.m_Provider.OnNotifyEvent += new NotifyEventHandler(m_Eventhandler.NotifyEventHandler);
                // The ESE-only path verifies existing snapshots without a new backup.
                if (!m_bEseOnly)
                {
                    DoBackupandVerify();
                    // DoBackupandVerify and DoVerify handle most of their own errors, so the
                    // restore view is notified whenever either one returns, whether the operation
                    // succeeded or failed.
                    SMENotificationHandler.Notify(SMENotificationType.RST, m_svrAgent.m_strServer);

                }
                else
                {
                    DoVerify();  
                    SMENotificationHandler.Notify(SMENotificationType.RST, m_svrAgent.m_strServer);
                }
                return;
            }
            catch (Exception ee)
            {
                // exception
                string strMsg = null;
                strMsg = StringTable.GetString("SMEUISNAPIN_ANERROROCCURRE_1610");
                strMsg += StringTable.GetString("SMEUISNAPIN_DETAILS_117");
                strMsg += ee.Message;
                MessageBox.Show(strMsg, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                try
                {
                    SMEActiveOperations.SetInActive(m_svrAgent.m_strServer);
                }
                catch (Exception) { }
                m_svrAgent.m_Provider.OnNotifyEvent -= new NotifyEventHandler(m_Eventhandler.NotifyEventHandler);
            }
        }
        /// <summary>
        /// dwType is passed through to the dialog unchanged; every call in this class passes 0.
        /// </summary>
        private void SetText(string strText, int dwType)
        {
            // Status lines always carry S_OK. Failures appear only as text.
            SmeNotifyMessage info = new SmeNotifyMessage();

            info.strText = strText;
            info.hrResult = SMEHResults.S_OK;

            m_dlgStatus.OnText(info, dwType);
        }

        /// <summary>
        /// allOk is only ever set to false here, never back to true, so it can gather results over
        /// several calls. Unknown, OK and not-checked leave it alone.
        /// </summary>
        private string GetSgResultDescription(uint hr, ref bool allOk, System.Globalization.CultureInfo cultureDesc)
        {
            // Every text is looked up in cultureDesc rather than the current culture. Example:
            // SMEERR_BKUP_SUCCEEDED_INTEGRITY_NOT_CHECKED gives its own text and leaves allOk as
            // it was, while an unlisted code falls to the default text and clears allOk.
            string pszText = string.Empty;
            switch (hr)
            {
                // no error
                case SMEHResults.SMEERR_OK:
                    pszText = StringTable.GetString("SMEUISNAPIN_OK_121", cultureDesc);
                    break;

                // result not known
                case SMEERR_SGRESULT_UNKNOWN:
                    pszText = StringTable.GetString("SMEUISNAPIN_UNKNOWN_120", cultureDesc);
                    break;

                // backup ok but verification failed
                case SMEHResults.SMEERR_BKUP_SUCCEEDED_INTEGRITY_CHECK_FAILED:
                    pszText = StringTable.GetString("SMEUISNAPIN_BACKUPOKVERIFI_122", cultureDesc);
                    allOk = false;
                    break;

                // backup ok but verification didnt run
                case SMEHResults.SMEERR_BKUP_SUCCEEDED_INTEGRITY_NOT_CHECKED:
                    pszText = StringTable.GetString("SMEUISNAPIN_BACKUPOKNEWTRA_123", cultureDesc);
                    break;

                // ese frequent recovery advised failed..
                case SMEHResults.SMEERR_ESEUTIL_FOO:
                    pszText = StringTable.GetString("SMEUISNAPIN_FREQUENTRECOVE_124", cultureDesc);
                    allOk = false;
                    break;

                default:
                    pszText = StringTable.GetString("SMEUISNAPIN_FAILED_125", cultureDesc);
                    allOk = false;
                    break;
            }
            return pszText;
        }


        /// <summary>
        /// Runs one backup call for all selected storage groups, folds every per-group result into
        /// allOk and hrFirst, reports once in a message box, and may then run the post-backup
        /// command.
        /// </summary>
        public void DoBackupandVerify()
        {
            string strResult = null;

            // Collects the rgSG indexes of the selected groups in ascending order; rgSgName below
            // is built in the same order. Example: m_pCheck [false, true, true] gives [1, 2] and
            // cSGs 2.
            List<int> theSetList = new List<int>();
            int i;
            for (i = 0; i < m_pExInfo.cSG; i++)
            {
                if (m_pCheck[i])
                {
                    theSetList.Add(i);
                }
            }

            SmeBackupAllResults pBkResult = null;
            try
            {
                
                // The backup request carries the run's timestamp, the same value passed with every
                // SendTextToServer call below.
                m_pBkInfo.strTimeStamp = m_strTimeStamp;
                uint hr;
                uint hrAll = 0;
                m_pBkInfo.cSGs = (uint)theSetList.Count;
                // With no storage group selected, a message is shown but the backup call still
                // goes ahead with an empty list.
                if (m_pBkInfo.cSGs == 0)
                {
                    SetText(StringTable.GetString("SMEUISNAPIN_NOSTORAGEGROUPF_1623"), 0);
                }
                // rgSgName has exactly cSGs entries; with nothing selected it is an empty array.
                m_pBkInfo.rgSgName = new string[m_pBkInfo.cSGs];
                for (i = 0; i < m_pBkInfo.cSGs; i++)
                {
                    // In DAG mode a storage group with a host is sent as "name\host". Otherwise
                    // only the name is sent. DoVerify builds names the same way.
                    if (m_pExInfo.bDAG && !string.IsNullOrEmpty(m_pExInfo.rgSG[theSetList[i]].strExchHost))
                    {
                        m_pBkInfo.rgSgName[i] = m_pExInfo.rgSG[theSetList[i]].strSGName + "\\" + m_pExInfo.rgSG[theSetList[i]].strExchHost;
                    }
                    else
                    {
                        m_pBkInfo.rgSgName[i] = m_pExInfo.rgSG[theSetList[i]].strSGName;
                    }
                }


                // backup
                hr = 0;
                // Holds the exception message for the failure text; it stays empty when the call
                // returns normally.
                string sHrMsg = "";
                try
                {
                    // hr stays zero only if the call returns normally. A fault with an SmException
                    // detail supplies the service's own code, and other exceptions are turned into
                    // an HRESULT.
                    m_svrAgent.m_Provider.backup.BackupWithGroups(m_pBkInfo, m_pExInfo, out pBkResult);
                }
                catch (ProtocolException protocolException)
                {
                    hr = (uint)Marshal.GetHRForException(protocolException);
                    sHrMsg = protocolException.Message;
                }
                catch (FaultException<SmException> ex)
                {
                    hr = (uint)ex.Detail.ErrorCode;
                    sHrMsg = ex.Message;
                }
                catch (FaultException faultException)
                {
                    hr = (uint)Marshal.GetHRForException(faultException);
                    sHrMsg = faultException.Message;
                }
                catch (Exception e)
                {
                    hr = (uint)Marshal.GetHRForException(e);
                    sHrMsg = e.Message;
                }


                if (hr != 0)
                {
                    hrAll = hr;
                }
                // The status dialog is ended right after the call and before any result is
                // examined, so every line and message that follows comes after the end of
                // operation.
                OperationEnd(true, true);

                // Starts at 0 and is replaced by the first non-zero hrBkInfo found, in group
                // order.
                uint hrFirst = 0;

                //
                // go thru each backup result instance for each group combination
                // and if there is ANY failures, show the failure.
                // if backup didnt run, make sure that hrBkSet isnt zero
                bool allOk = true;
                if (pBkResult != null)
                {
                    // The outer loop runs to nGroups and the inner one to each cSGs, not to the
                    // array lengths, so those counts must not exceed the arrays they index.
                    for (int index = 0; index < pBkResult.nGroups; index++)
                    {
                        if (pBkResult.rgBkResult[index] != null)
                        {
                            if (pBkResult.rgBkResult[index].rgSgResult != null)
                            {
                                for (int index2 = 0; index2 < pBkResult.rgBkResult[index].cSGs; index2++)
                                {
                                    // Result slots that are null or carry no storage-group name
                                    // are skipped completely, so neither their hr nor their copy
                                    // result is counted.
                                    if ((pBkResult.rgBkResult[index].rgSgResult[index2] != null) &&
                                        (pBkResult.rgBkResult[index].rgSgResult[index2].strSGName != null) &&
                                        (pBkResult.rgBkResult[index].rgSgResult[index2].strSGName != string.Empty))
                                    {
                                        // An unknown or OK result leaves allOk untouched.
                                        // Integrity-not-checked is also tolerated. Every other
                                        // code clears allOk.
                                        if (pBkResult.rgBkResult[index].rgSgResult[index2].hr != SMEERR_SGRESULT_UNKNOWN &&
                                            pBkResult.rgBkResult[index].rgSgResult[index2].hr != SMEHResults.SMEERR_OK)
                                        {
                                            if (pBkResult.rgBkResult[index].rgSgResult[index2].hr == SMEHResults.SMEERR_ESEUTIL_FOO)
                                            {
                                                allOk = false;
                                            }
                                            else
                                            {
                                                if (pBkResult.rgBkResult[index].rgSgResult[index2].hr == SMEHResults.SMEERR_BKUP_SUCCEEDED_INTEGRITY_NOT_CHECKED)
                                                {
                                                }
                                                else
                                                {
                                                    if (pBkResult.rgBkResult[index].rgSgResult[index2].hr == SMEHResults.SMEERR_BKUP_SUCCEEDED_INTEGRITY_CHECK_FAILED)
                                                    {
                                                        allOk = false;
                                                    }
                                                    else
                                                    {
                                                        allOk = false;
                                                    }
                                                }
                                            }
                                        }
                                        // The copy result hrCCRCopy is checked only for DAG, or
                                        // for CCR when a secondary-copy backup was requested. In
                                        // every other case it is ignored.
                                        if (m_svrAgent.m_Data.m_bDAG || (m_pBkInfo.bDoCCRSecondary && m_svrAgent.m_Data.m_bIsCCR))
                                        {
                                            if (pBkResult.rgBkResult[index].rgSgResult[index2].hrCCRCopy != SMEERR_SGRESULT_UNKNOWN &&
                                                pBkResult.rgBkResult[index].rgSgResult[index2].hrCCRCopy != SMEHResults.SMEERR_OK)
                                            {
                                                if (pBkResult.rgBkResult[index].rgSgResult[index2].hrCCRCopy == SMEHResults.SMEERR_ESEUTIL_FOO)
                                                {
                                                    allOk = false;
                                                }
                                                else
                                                {
                                                    if (pBkResult.rgBkResult[index].rgSgResult[index2].hrCCRCopy == SMEHResults.SMEERR_BKUP_SUCCEEDED_INTEGRITY_NOT_CHECKED)
                                                    {
                                                    }
                                                    else
                                                    {
                                                        if (pBkResult.rgBkResult[index].rgSgResult[index2].hrCCRCopy == SMEHResults.SMEERR_BKUP_SUCCEEDED_INTEGRITY_CHECK_FAILED)
                                                        {
                                                            allOk = false;
                                                        }
                                                        else
                                                        {
                                                            allOk = false;
                                                        }
                                                    }
                                                }

                                            }
                                        }
                                    }

                                }
                            }
                            else
                            {
                                // A group result without per-SG results, a null group result, or a
                                // missing overall result all count as failure.
                                allOk = false;
                            }
                            // hrFirst keeps being replaced while it is still zero, so it ends up
                            // as the first non-zero hrBkInfo in group order. It stays zero if all
                            // are zero.
                            if (hrFirst == 0)
                            {
                                hrFirst = pBkResult.rgBkResult[index].hrBkInfo;
                            }
                        }
                        else
                        {
                            allOk = false;
                        }
                    }
                }
                else
                {
                    allOk = false;
                }

                bool bOK = false;
                // Example: allOk true, hr 0 and hrFirst equal to SMEERR_BK_SNAPSHOT_SNAPINFO give
                // the success text plus the warning for that code and an information box, while
                // bSvrOk becomes false, so the last step is marked failed.
                if (allOk && hr == 0)
                {
                    bOK = true;
                    strResult = StringTable.GetString("SMEUISNAPIN_BACKUPOFSTORAG_149");
                    // at least one succeeded, so we assume breadcrumb has been created
                    if (hrFirst == SMEHResults.SMEERR_BK_SNAPSHOT_SNAPINFO)
                    {
                        strResult += StringTable.GetString("SMEUISNAPIN_NWARNINGSNAPSH_1615");
                    }
                    else if (hrFirst != 0)
                    {
                        strResult += StringTable.GetString("SMEUISNAPIN_NWARNINGNOTALL_1614");
                    }
                }
                else
                {
                    strResult = StringTable.GetString("SMEUISNAPIN_BACKUPFAILED_150");
                    if (hr != 0)
                    {
                        // On a call failure the exception text is appended. Otherwise the generic
                        // failure text replaces the heading.
                        strResult += sHrMsg;
                    }
                    else
                    {
                        strResult = StringTable.GetString("SMEUISNAPIN_FAILEDTOBACKUP_151");
                    }
                }

                // The server report and the last task step count a non-zero hrFirst as failure,
                // even when the dialog shows success.
                bool bSvrOk = allOk;
                if (hrFirst != 0)
                {
                    bSvrOk = false;
                }

                // run command after backup
                string strRunCmdResult = string.Empty, strRunCmdError = string.Empty;
                // The post-backup command runs only after a fully successful backup with both a
                // host and a path set. With arguments, placeholders are expanded; without them,
                // the command runs with an empty argument string.
                if (allOk && hr == 0 && m_strRunCmdPath != null && m_strRunCmdPath != String.Empty &&
                    m_strRunCmdHost != null && m_strRunCmdHost != String.Empty)
                {
                    // The first command report line restates host, path and arguments and carries
                    // bSvrOk; the error and report-file lines after it are sent with the success
                    // flag false.
                    strRunCmdResult = string.Format(StringTable.GetStringSvr("SMEUISNAPIN_NRUNCOMMANDAFT_1613"),
                        m_strRunCmdHost, m_strRunCmdPath, m_strRunCmdArgs);
                    m_svrAgent.ServiceProvider.configure.SendTextToServer(m_pExInfo.strServer, strRunCmdResult, m_strTimeStamp, m_pBkInfo.bFRPBackup ? SMEKeyStrings.TASK_TYPE_BACKUP_FRP : SMEKeyStrings.TASK_TYPE_BACKUP, bSvrOk, false);
                    SetText(strRunCmdResult, 0);

                    bool isRunCmdWithArgs = false;
                    if (m_strRunCmdArgs != null && m_strRunCmdArgs != String.Empty)
                    {
                        // pBkResult is not null here, because a null result clears allOk and the
                        // command then never runs.
                        isRunCmdWithArgs = RunCmdAfterBackup(m_strRunCmdHost, m_strTimeStamp, m_strRunCmdPath, m_strRunCmdArgs,
                            ref strRunCmdError, pBkResult.rgBkResult, (int)pBkResult.nGroups);
                    }
                    else
                    {
                        // With no arguments, the empty argument field itself is passed by ref;
                        // RunCmdBySmeSvr only reads it.
                        isRunCmdWithArgs = RunCmdBySmeSvr(m_strRunCmdHost, m_strTimeStamp, m_strRunCmdPath, ref m_strRunCmdArgs, ref strRunCmdError);
                    }
                    if (strRunCmdError != null && strRunCmdError != String.Empty)
                    {
                        SetText(strRunCmdError, 0);
                        m_svrAgent.ServiceProvider.configure.SendTextToServer(m_pExInfo.strServer, strRunCmdError, m_strTimeStamp, m_pBkInfo.bFRPBackup ? SMEKeyStrings.TASK_TYPE_BACKUP_FRP : SMEKeyStrings.TASK_TYPE_BACKUP, false, false);
                    }

                    if (isRunCmdWithArgs)
                    {
                        strRunCmdResult = string.Format(StringTable.GetStringSvr("SMEUISNAPIN_NREPORTFILE0TX_1611"),
                            m_strTimeStamp, m_pExInfo.strServer, m_strRunCmdHost);
                        m_svrAgent.ServiceProvider.configure.SendTextToServer(m_pExInfo.strServer, strRunCmdResult, m_strTimeStamp, m_pBkInfo.bFRPBackup ? SMEKeyStrings.TASK_TYPE_BACKUP_FRP : SMEKeyStrings.TASK_TYPE_BACKUP, false, false);
                        SetText(strRunCmdResult, 0);
                    }
                }
               

                SetLastTaskStep(!bSvrOk);
                if (bOK)
                {
                    MessageBox.Show(strResult, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    MessageBox.Show(strResult, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
               

                // Any command error gets its own box after the result box, so the user sees both
                // the backup outcome and the command failure.
                if (SMEUICommon.SMSTR.Valid(strRunCmdError))
                {
                    MessageBox.Show(strRunCmdError, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception e)
            {
                // This path writes the failure only to the dialog and marks the last step failed;
                // no message box is shown and no text is sent to the server.
                strResult = StringTable.GetString("SMEUISNAPIN_BACKUPFAILED_152");
                strResult += e.Message;
                SetText(strResult, 0);
                SetLastTaskStep(true);
            }
        }

        public void SetRefreshView(int nViewID)
        {
        }
        /// <summary>
        /// Marks the dialog's last task step as failed or done; every operation path calls it once
        /// before its final message.
        /// </summary>
        public void SetLastTaskStep(bool bFailed)
        {
            m_dlgStatus.OnLastTasksStep(bFailed);
        }
        /// <summary>
        /// Finds the first volume group that holds any selected storage-group index. If that group
        /// has exactly as many members as there are selected groups, it returns 0 and leaves
        /// ppBkInfo null, so the caller keeps the current backup info.
        /// </summary>
        public uint GetBackInfo2FromAllGroups(List<int> theSetList, List<List<int>> pAllList, int nAllVolGroupSet, out SmeBackupInfo ppBkInfo)
        {
            // ppBkInfo starts null, so the missing-info return, the empty-group return and the
            // equal-count case all leave the caller without a new object.
            ppBkInfo = null;
            if (m_pExInfo == null)
            {
                return SMEHResults.E_FAIL;
            }

            // -1 means not yet found. Selected indexes are scanned outermost, so the first
            // selected index found in any group decides nFoundInWhich.
            int nFoundInWhich = -1;

            int theCount = theSetList.Count;
            int index;
            // Example: theSetList [2, 5] and pAllList [[0, 1], [2, 3, 5]]. Index 2 is found in
            // group 1, which has 3 members against 2 selected, so a new info naming groups 2, 3
            // and 5 is built. With theSetList [2, 3, 5] the counts match and 0 is returned.
            for (index = 0; index < theCount; index++)
            {
                int thisIndex = theSetList[index];
                int index2, index3;
                for (index2 = 0; index2 < nAllVolGroupSet; index2++)
                {
                    for (index3 = 0; index3 < pAllList[index2].Count; index3++)
                    {
                        int thisIndex2 = pAllList[index2][index3];
                        if (thisIndex2 == thisIndex)
                        {
                            nFoundInWhich = index2;
                            break;
                        }
                    }
                    if (nFoundInWhich != -1)
                    {
                        break;
                    }
                }
                if (nFoundInWhich != -1)
                {
                    break;
                }
            }
            // A group with no members returns E_FAIL with a message.
            int theCount2 = pAllList[nFoundInWhich].Count;
            if (theCount2 == 0)
            {
                SetText(StringTable.GetString("SMEUISNAPIN_UNEXPECTEDGROU_183"), 0);
                return SMEHResults.E_FAIL;
            }

            // Only the member counts are compared; the method does not check that every selected
            // index belongs to the group it found.
            if (theCount2 == theCount)
            {
                return 0;
            }

            uint hr = 0;
            try
            {
                // Options are copied from the current backup info. The timestamp and run-command
                // flag are not copied.
                ppBkInfo = new SmeBackupInfo();
                ppBkInfo.strServer = m_pExInfo.strServer;
                ppBkInfo.fKeep = m_pBkInfo.fKeep;
                ppBkInfo.bDel = m_pBkInfo.bDel;
                ppBkInfo.bNoBackTruncateLog = m_pBkInfo.bNoBackTruncateLog;
                ppBkInfo.bDelExcess = m_pBkInfo.bDelExcess;
                ppBkInfo.bDelLogFiles = m_pBkInfo.bDelLogFiles;
                ppBkInfo.bUtmDays = m_pBkInfo.bUtmDays;
                ppBkInfo.fUtmKeep = m_pBkInfo.fUtmKeep;
                ppBkInfo.bNewUtm = m_pBkInfo.bNewUtm;
                ppBkInfo.bRunEse = m_pBkInfo.bRunEse;
                ppBkInfo.eBackupType = m_pBkInfo.eBackupType;
                ppBkInfo.bUseRecent = m_pBkInfo.bUseRecent;
                ppBkInfo.retentType = m_pBkInfo.retentType;
                ppBkInfo.bUseDrvLetterIfAvail = m_pBkInfo.bUseDrvLetterIfAvail;
                // A null mount point directory is not copied, so the new object keeps its own
                // default.
                if (m_pBkInfo.strMountPointDir != null)
                {
                    ppBkInfo.strMountPointDir = m_pBkInfo.strMountPointDir;
                }
                ppBkInfo.IOPause = m_pBkInfo.IOPause;
                ppBkInfo.bRunVerifOnDest = m_pBkInfo.bRunVerifOnDest;
                ppBkInfo.bDoCCRSecondary = m_pBkInfo.bDoCCRSecondary;
                ppBkInfo.bDelLogFiles = m_pBkInfo.bDelLogFiles;
                ppBkInfo.bUtmDays = m_pBkInfo.bUtmDays;
                ppBkInfo.fUtmKeep = m_pBkInfo.fUtmKeep;
                ppBkInfo.bNewUtm = m_pBkInfo.bNewUtm;
                ppBkInfo.bUpdateMirror = m_pBkInfo.bUpdateMirror;
                ppBkInfo.eBackupType = m_pBkInfo.eBackupType;
                ppBkInfo.bFRPBackup = m_pBkInfo.bFRPBackup;
                // cSGs and rgSgName describe the whole group found, not just the user's selection,
                // so the new request covers every member of that group.
                ppBkInfo.cSGs = (uint)theCount2;
                ppBkInfo.rgSgName = new string[ppBkInfo.cSGs];
                int zIndex = 0;
                // Names are taken in the group's own member order, not in selection order.
                for (int index3 = 0; index3 < theCount2; index3++)
                {
                    int thisIndex3 = pAllList[nFoundInWhich][zIndex];

                    ppBkInfo.rgSgName[zIndex] = m_pExInfo.rgSG[thisIndex3].strSGName;
                    zIndex++;

                }
            }
            catch (Exception) { SMEUICommon.Logger.Write("", StringTable.GetString("SMEUISNAPIN_CRITICAL_256")); }
            // An exception while copying is only logged; hr is still 0, so the caller gets success
            // with a partly filled object.
            return hr;
        }
        /// <summary>
        /// Builds backup info for one known group index. Unlike the other overload, it always
        /// returns a new object, even when it returns E_FAIL.
        /// </summary>
        public uint GetBackInfo2FromAllGroups(int nGroupIndex, List<List<int>> pAllList, out SmeBackupInfo ppBkInfo)
        {
            ppBkInfo = new SmeBackupInfo();
            if (m_pExInfo == null)
            {
                return SMEHResults.E_FAIL;
            }
            // nGroupIndex is used directly without a range check, so it must be a valid index into
            // pAllList.
            int theCount2 = pAllList[nGroupIndex].Count;
            if (theCount2 == 0)
            {
                SetText(StringTable.GetString("SMEUISNAPIN_UNEXPECTEDGROU_184"), 0);
                return SMEHResults.E_FAIL;
            }

            uint hr = 0;
            try
            {
                ppBkInfo.strServer = m_pExInfo.strServer;
                ppBkInfo.fKeep = m_pBkInfo.fKeep;
                ppBkInfo.bDel = m_pBkInfo.bDel;
                ppBkInfo.bNoBackTruncateLog = m_pBkInfo.bNoBackTruncateLog;
                ppBkInfo.bDelExcess = m_pBkInfo.bDelExcess;
                ppBkInfo.bDelLogFiles = m_pBkInfo.bDelLogFiles;
                ppBkInfo.bUtmDays = m_pBkInfo.bUtmDays;
                ppBkInfo.fUtmKeep = m_pBkInfo.fUtmKeep;
                ppBkInfo.bNewUtm = m_pBkInfo.bNewUtm;
                ppBkInfo.bRunEse = m_pBkInfo.bRunEse;
                ppBkInfo.eBackupType = m_pBkInfo.eBackupType;
                ppBkInfo.bUseRecent = m_pBkInfo.bUseRecent;
                ppBkInfo.retentType = m_pBkInfo.retentType;
                ppBkInfo.bRunVerifOnDest = m_pBkInfo.bRunVerifOnDest;
                ppBkInfo.bUseDrvLetterIfAvail = m_pBkInfo.bUseDrvLetterIfAvail;
                if (m_pBkInfo.strMountPointDir != null)
                {
                    ppBkInfo.strMountPointDir = m_pBkInfo.strMountPointDir;
                }
                ppBkInfo.IOPause = m_pBkInfo.IOPause;
                ppBkInfo.bDoCCRSecondary = m_pBkInfo.bDoCCRSecondary;
                ppBkInfo.bDelLogFiles = m_pBkInfo.bDelLogFiles;
                ppBkInfo.bUpdateMirror = m_pBkInfo.bUpdateMirror;
                ppBkInfo.bFRPBackup = m_pBkInfo.bFRPBackup;
                ppBkInfo.cSGs = (uint)theCount2;
                ppBkInfo.rgSgName = new string[ppBkInfo.cSGs];
                int zIndex = 0;
                for (int index3 = 0; index3 < theCount2; index3++)
                {
                    int thisIndex3 = pAllList[nGroupIndex][zIndex];

                    ppBkInfo.rgSgName[zIndex] = m_pExInfo.rgSG[thisIndex3].strSGName;
                    zIndex++;

                }
            }
            catch (Exception) { SMEUICommon.Logger.Write("", StringTable.GetString("SMEUISNAPIN_CRITICAL_256")); }
            return hr;
        }

        /// <summary>
        /// Replaces each placeholder in the command arguments with values from the backup results,
        /// then runs the command. Returns whether the command was handed to a server.
        /// </summary>
        public bool RunCmdAfterBackup(string strRunCmdHost, string wszTime,
            string strCmdPath, string strCmdArgs,
            ref string strCmdError,
            SmeBackupResult[] ppResult, int nGroupSet)
        {
            // Line breaks become single spaces before the collapsing below, so arguments typed on
            // several lines are treated as one line.
            string strArg = strCmdArgs;
            if (strArg.Contains("\r\n"))
            {
                strArg = strArg.Replace("\r\n", " ");
            }
            // Whitespace is collapsed in steps: every three spaces become one (done twice), then
            // every two become one. Four spaces go 4 → 2 → 1. Thirteen spaces go 13 → 5 → 3 → 2
            // and are still a double space, so the check below rejects the arguments.
            if (strArg.Contains("   "))
            {
                strArg = strArg.Replace("   ", " ");

                if (strArg.Contains("   "))
                {
                    strArg = strArg.Replace("   ", " ");
                }
            }
            if (strArg.Contains("  "))
            {
                strArg = strArg.Replace("  ", " ");
            }
            // A second example: seven spaces go 7 → 3 → 1 and pass the check, while any run the
            // steps cannot shrink to one space is refused.
            string pwszMutipleSpaceDelimitedArguments = strArg;

            // A double space left after collapsing means the arguments are refused with an error
            // and no command runs.
            if (pwszMutipleSpaceDelimitedArguments.Contains("  "))
            {
                // invalid command, dont run and send back
                strCmdError = StringTable.GetString("SMEUISNAPIN_INVALIDCOMMAND_185");
                return false;
            }

            String myStrArgs = pwszMutipleSpaceDelimitedArguments;
            String evenSpacedStrArgs = myStrArgs;

            // Splitting on a single space turns a leading or trailing space into an empty token.
            // An empty token matches no placeholder and is dropped.
            string[] wszTokenArray = evenSpacedStrArgs.Split(' ');
            // Only substituted values are appended, each followed by a space, so a non-empty
            // result always ends with a trailing space.
            string strLocalCmdArgs = string.Empty;
            string[] vars = new string[4] { SMEKeyStrings.SMEVAR_EXCH_SNAPSHOT,
            SMEKeyStrings.SMEVAR_INFO_SNAPSHOT,
            SMEKeyStrings.SMEVAR_SNAPINFO_NAME,
            SMEKeyStrings.SMEVAR_SNAPINFO_PATH };
            // nExchIndex and nInfoIndex each walk the group results on their own, so snapshot and
            // info-snapshot tokens do not move each other's cursor. SGIndex and nSnapInfoNameIndex
            // serve both SnapInfo placeholders.
            uint nExchIndex = 0, nInfoIndex = 0, nSnapInfoNameIndex = 0;
            uint ndestIndex1 = 0, ndestIndex2 = 0, SGIndex = 0;
            string arg = string.Empty, wszSrc = string.Empty;

            foreach (string token in wszTokenArray)
            {
                // 1000 means no placeholder matched. No switch case handles it, so a token that is
                // not one of the four placeholders adds nothing to the argument string. Only
                // placeholder tokens produce output.
                int nvarr = 1000;
                bool quotation = false;

                for (int i = 0; i < 4; i++)
                {
                    // Placeholders match without regard to case, either bare or wrapped in exactly
                    // one pair of double quotes. A quoted match is written back in quotes.
                    if (token.ToLower() == vars[i].ToLower())
                    {
                        nvarr = i;
                        break;
                    }
                    else
                    {
                        wszSrc = $"\"{vars[i]}\"";
                        if (token.ToLower() == wszSrc.ToLower())
                        {
                            nvarr = i;
                            quotation = true;
                            break;
                        }
                    }
                }
                switch (nvarr)
                {
                    case 0:
                        // Each exchange-snapshot placeholder takes the next group result in turn
                        // and wraps to the first after nGroupSet. The cursor moves only when a
                        // name was written, so after an empty name the next placeholder looks at
                        // the same group again.
                        if (nExchIndex >= nGroupSet)
                            nExchIndex = 0;
                        // Example: with nGroupSet 2, three snapshot tokens read group results 0, 1
                        // and then wrap back to 0.
                        if (SMEUICommon.SMSTR.Valid(ppResult[nExchIndex].strSnapshotName))
                        {
                            if (quotation)
                                strLocalCmdArgs += "\"";
                            // Snapshot names are lowercased before they are inserted. SnapInfo
                            // names and paths further down keep their case.
                            arg = ppResult[nExchIndex++].strSnapshotName;
                            arg = arg.ToLower();
                            strLocalCmdArgs += arg;
                            if (quotation)
                                strLocalCmdArgs += "\" ";
                            else
                                strLocalCmdArgs += " ";
                        }
                        break;

                    case 1:
                        // Same rule as case 0, on its own cursor, for the info snapshot name; that
                        // name is also lowercased.
                        if (nInfoIndex >= nGroupSet)
                            nInfoIndex = 0;
                        if (SMEUICommon.SMSTR.Valid(ppResult[nInfoIndex].strInfoShotName))
                        {
                            if (quotation)
                                strLocalCmdArgs += "\"";
                            arg = ppResult[nInfoIndex++].strInfoShotName;
                            arg = arg.ToLower();
                            strLocalCmdArgs += arg;
                            if (quotation)
                                strLocalCmdArgs += "\" ";
                            else
                                strLocalCmdArgs += " ";
                        }
                        break;

                    case 2:
                        // Cases 2 and 3 share SGIndex and nSnapInfoNameIndex. Together they walk
                        // every storage-group result of each group in order. With two groups
                        // holding 2 and 1 results, successive placeholders read (0,0), (0,1),
                        // (1,0) and then wrap to (0,0).
                        if (SGIndex >= ppResult[nSnapInfoNameIndex].cSGs)
                        {
                            nSnapInfoNameIndex++;
                            if (nSnapInfoNameIndex >= nGroupSet)
                                nSnapInfoNameIndex = 0;
                            SGIndex = 0;
                        }
                        ndestIndex2 = SGIndex;
                        ndestIndex1 = nSnapInfoNameIndex;
                        SGIndex++;

                        // SGIndex has already advanced before this check, so an empty SnapInfo
                        // name still uses up its slot, unlike cases 0 and 1.
                        if (SMEUICommon.SMSTR.Valid(ppResult[ndestIndex1].rgSgResult[ndestIndex2].strSnapInfoName))
                        {
                            if (quotation)
                                strLocalCmdArgs += "\"";
                            strLocalCmdArgs += ppResult[ndestIndex1].rgSgResult[ndestIndex2].strSnapInfoName;
                            if (quotation)
                                strLocalCmdArgs += "\" ";
                            else
                                strLocalCmdArgs += " ";
                        }
                        break;
                    case 3:
                        {
                            if (SGIndex >= ppResult[nSnapInfoNameIndex].cSGs)
                            {
                                nSnapInfoNameIndex++;
                                if (nSnapInfoNameIndex >= nGroupSet)
                                    nSnapInfoNameIndex = 0;
                                SGIndex = 0;
                            }
                            ndestIndex2 = SGIndex;
                            ndestIndex1 = nSnapInfoNameIndex;
                            SGIndex++;
                            if (SMEUICommon.SMSTR.Valid(ppResult[ndestIndex1].rgSgResult[ndestIndex2].strSnapInfoPath))
                            {
                                if (quotation)
                                    strLocalCmdArgs += "\"";
                                // This variant inserts the full SnapInfo path with its file name;
                                // the verification variant strips the file name.
                                strLocalCmdArgs += ppResult[ndestIndex1].rgSgResult[ndestIndex2].strSnapInfoPath;
                                if (quotation)
                                    strLocalCmdArgs += "\" ";
                                else
                                    strLocalCmdArgs += " ";
                            }
                        }
                        break;
                }
            }

            // A command runs only when at least one placeholder produced a value. Arguments with
            // no usable placeholder report an error instead of running.
            if (strCmdPath != null && strCmdPath != String.Empty && strLocalCmdArgs != null && strLocalCmdArgs != String.Empty)
            {
                // The rebuilt argument string, holding only substituted values, is what
                // RunCmdBySmeSvr sends to the server, not the text the user typed.
                return RunCmdBySmeSvr(strRunCmdHost, wszTime, strCmdPath, ref strLocalCmdArgs, ref strCmdError);
            }
            else if (strLocalCmdArgs == null || strLocalCmdArgs == String.Empty)
            {
                // When arguments were produced but strCmdPath is empty, neither branch runs and
                // false is returned with no error text.
                strCmdError = StringTable.GetString("SMEUISNAPIN_UNABLETOFINDTH_1432");
            }
            return false;
        }
        /// <summary>
        /// Shows the host, path and arguments, then runs the command on the Exchange server or on a
        /// separate host. strText receives any error and is cleared first.
        /// </summary>
        public bool RunCmdBySmeSvr(string strRunCmdHost, string wszTime, string strCmdPath, ref string strArg, ref string strText)
        {
            bool isRunCmdWithArgs = false;
            // Four status lines echo host, path and arguments before anything runs, so the dialog
            // shows what was attempted even when the command then fails.
            string strMsg = string.Format(StringTable.GetString("SMEUISNAPIN_RUNCOMMANDAFTE_186"),
                strRunCmdHost);
            SetText(strMsg, 0);

            string pwszCmdPath = strCmdPath;

            SetText(StringTable.GetString("SMEUISNAPIN_COMMANDPATH_187"), 0);
            SetText(pwszCmdPath, 0);
            SetText(StringTable.GetString("SMEUISNAPIN_COMMANDARGUMEN_188"), 0);
            SetText(strArg, 0);

            uint hr = SMEHResults.E_FAIL;
            // Cleared here, so when this returns an empty strText means no error was met on any
            // path.
            strText = string.Empty;

            // The host is compared without regard to case. When the command host is the Exchange
            // server itself, the current connection is reused and no new agent is created.
            if (string.Compare(strRunCmdHost, m_pExInfo.strServer, true) == 0)
            {
                // A missing service provider on the current agent gives an error text, and no call
                // is made.
                if (m_svrAgent.ServiceProvider == null)
                {
                    strText = StringTable.GetString("SMEUISNAPIN_SNAPMANAGERSER_1433");
                }
                else
                {
                    hr = 0;
                    try
                    {
                        m_svrAgent.ServiceProvider.configure.RunCmdAfterBackup(m_pExInfo.strServer, wszTime, pwszCmdPath, strArg);
                    }
                    catch (ProtocolException protocolException)
                    {
                        hr = (uint)Marshal.GetHRForException(protocolException);
                    }
                    catch (FaultException<SmException> ex)
                    {
                        hr = (uint)ex.Detail.ErrorCode;
                    }
                    catch (FaultException faultException)
                    {
                        hr = (uint)Marshal.GetHRForException(faultException);
                    }
                    catch (Exception e)
                    {
                        hr = (uint)Marshal.GetHRForException(e);
                    }

                    // The error names the command host and appends the SmeErrors description of
                    // hr; it is written to the dialog and returned through strText.
                    if (hr != 0)
                    {
                        strText = string.Format(StringTable.GetString("SMEUISNAPIN_RUNCOMMANDAFTE_189"), strRunCmdHost);
                        string strDescr = SmeErrors.GetErrorDescription((int)hr);
                        strText = strText + strDescr;
                        SetText(strText, 0);
                    }
                    // True means the command was handed to a server, even when that call returned
                    // an error. Callers use it to add the report-file line.
                    isRunCmdWithArgs = true;
                }
            }
            else
            {
                string pwszServer = strRunCmdHost;
                // A command host other than the Exchange server needs its own connection. The
                // version check below must pass before anything runs there.
                SMEAgent svr = new SMEAgent(pwszServer);
                // ConnecttoServer returns a result code; SMEHResults.FAILED decides whether it
                // counts as failure.
                hr = svr.ConnecttoServer(pwszServer);
                // Each connection failure has its own message. E_FAIL uses the connection
                // formatter; other codes get the error description appended.
                if (SMEHResults.FAILED(hr))
                {
                    // REGDB_E_CLASSNOTREG and a result whose HRESULT_CODE is
                    // RPC_S_SERVER_UNAVAILABLE each get a host-specific text; any other failure
                    // uses a general one.
                    if (hr == SMEHResults.REGDB_E_CLASSNOTREG)
                    {
                        strText = string.Format(StringTable.GetString("SMEUISNAPIN_FAILEDTOINITIA_1429"), strRunCmdHost);
                    }
                    else if (SMEHResults.HRESULT_CODE(hr) == SMEHResults.RPC_S_SERVER_UNAVAILABLE)
                    {
                        strText = string.Format(StringTable.GetString("SMEUISNAPIN_FAILEDTOINITIA_1434"), strRunCmdHost);
                    }
                    else
                    {
                        strText = string.Format(StringTable.GetString("SMEUISNAPIN_FAILEDTOINITIA_1940"), strRunCmdHost);
                    }
                    // For E_FAIL, FormatConnectionError builds the final text from the host text;
                    // any other code keeps the host text and appends the error description.
                    if (hr == SMEHResults.E_FAIL)
                    {
                        strText = SMEErrorHandler.FormatConnectionError(hr, strText);
                    }
                    else
                    {
                        strText = strText + SmeErrors.GetErrorDescription((int)hr);
                    }
                    SetText(strText, 0);
                }
                else
                {
                    // The Exchange server's name, not the command host, is passed to
                    // VerifySmeLaunch on the command host's connection.
                    string pwszExchHostServer = m_pExInfo.strServer;
                    hr = 0;
                    try
                    {
                        hr = svr.ServiceProvider.configure.VerifySmeLaunch(pwszExchHostServer);
                    }
                    catch (ProtocolException protocolException)
                    {
                        hr = (uint)Marshal.GetHRForException(protocolException);
                    }
                    catch (FaultException<SmException> ex)
                    {
                        hr = (uint)ex.Detail.ErrorCode;
                    }
                    catch (FaultException faultException)
                    {
                        hr = (uint)Marshal.GetHRForException(faultException);
                    }
                    catch (Exception e)
                    {
                        hr = (uint)Marshal.GetHRForException(e);
                    }

                    // Only E_NOTIMPL from VerifySmeLaunch leads to the version comparison. Any
                    // other result, including zero, gives the connection message below and runs
                    // nothing.
                    if (hr == SMEHResults.E_NOTIMPL)
                    {
                        int osVersion = 0;
                        // The remote version comes back through an out int and is compared with
                        // SME_VERSION_CURRENT below.
                        svr.ServiceProvider.configure.GetSmeServerVersion(out osVersion);
                        // The command is sent only when the remote server reports exactly the
                        // current version. Newer and older versions each get their own message.
                        if (osVersion > SMEKeyStrings.SME_VERSION_CURRENT)
                        {
                            // The version and connection texts are returned through strText but
                            // not written with SetText, so they appear only where the caller shows
                            // strText.
                            strText = StringTable.GetString("SMEUISNAPIN_YOUARECONNECTI_1941"); //osVesion > current smvr ver
                        }
                        else if (osVersion < SMEKeyStrings.SME_VERSION_CURRENT)
                        {
                            strText = string.Format(StringTable.GetString("SMEUISNAPIN_YOUARECONNECTI_1942"), strRunCmdHost);//osVesion < current smvr ver
                        }
                        else
                        {
                            hr = 0;
                            try
                            {
                                svr.ServiceProvider.configure.RunCmdAfterBackup(m_pExInfo.strServer, wszTime, pwszCmdPath, strArg);
                            }
                            catch (ProtocolException protocolException)
                            {
                                hr = (uint)Marshal.GetHRForException(protocolException);
                            }
                            catch (FaultException<SmException> ex)
                            {
                                hr = (uint)ex.Detail.ErrorCode;
                            }
                            catch (FaultException faultException)
                            {
                                hr = (uint)Marshal.GetHRForException(faultException);
                            }
                            catch (Exception e)
                            {
                                hr = (uint)Marshal.GetHRForException(e);
                            }

                            if (hr != 0)
                            {
                                strText = string.Format(StringTable.GetString("SMEUISNAPIN_RUNCOMMANDAFTE_190"), strRunCmdHost);
                                strText = strText + SmeErrors.GetErrorDescription((int)hr);
                                SetText(strText, 0);
                            }
                            // Set after the remote call whatever its result, matching the local
                            // branch.
                            isRunCmdWithArgs = true;
                        }
                    }
                    else
                    {
                        // should not happen so far
                        strText = string.Format(StringTable.GetString("SMEUISNAPIN_YOUARECONNECTI_1565"), strRunCmdHost);
                    }
                }
            }
            return isRunCmdWithArgs;
        }

         
         
        /// <summary>
        /// Verifies the selected storage groups, reports one line per group, sends the summary to
        /// the server, and may run the configured command.
        /// </summary>
        public void DoVerify()
        {
            // One entry per storage group, all false until a returned result shows the group
            // passed.
            bool[] bOK = new bool[m_pExInfo.cSG];
            bool allOk = true;
            uint hr = SMEHResults.E_FAIL;
            uint hrAll = 0;
            string resultAll = string.Empty;
            string resultAllSvr = string.Empty;
            string resultAllRunCmd = string.Empty;
            string resultAllRunCmdSvr = string.Empty;
            SmeEseFileStorageGroupInfo[] ppEsefile = null;
            // The backup info's ESE computer is sent as the remote PC for deferred verification.
            string strRemotePC = m_pBkInfo.strEseComputer;
            List<string> sgNames = new List<string>();
            List<string> dataSets = new List<string>();
            string strMountPointDir = null;
            // An empty mount point directory is sent as null rather than an empty string.
            if (m_pBkInfo.strMountPointDir != null && m_pBkInfo.strMountPointDir != string.Empty)
            {
                strMountPointDir = m_pBkInfo.strMountPointDir;
            }

            uint i = 0;
            for (; i < m_pExInfo.cSG; i++)
            {
                bOK[i] = false;
                // sgNames and dataSets grow together, once per checked group, so the service gets
                // two arrays of equal length in selection order; a group without an enabled
                // dataset gets an empty entry.
                if (m_pCheck[i])
                {
                    if (m_pExInfo.bDAG && !string.IsNullOrEmpty(m_pExInfo.rgSG[i].strExchHost))
                    {
                        sgNames.Add(m_pExInfo.rgSG[i].strSGName + "\\" + m_pExInfo.rgSG[i].strExchHost);
                    }
                    else
                    {
                        sgNames.Add(m_pExInfo.rgSG[i].strSGName);
                    }

                    if (m_pExInfo.rgSG[i].bDataSetEnabled && !string.IsNullOrEmpty(m_pExInfo.rgSG[i].strDataSet))
                    {
                        dataSets.Add(m_pExInfo.rgSG[i].strDataSet);
                    }
                    else
                    {
                        dataSets.Add("");
                    }
                }
            }

            // Cancellation is checked only here, before the verification starts. A cancel after
            // this point is seen only through the job status.
            if (m_bUserCancel)
            {
                // The cancel path returns with only these two lines written; no summary, server
                // report, dialog end or command follows.
                SetText("", 0);
                SetText(StringTable.GetString("SMEUISNAPIN_OPERATIONISCAN_191"), 0);
                return;
            }

            // get verification
            if (m_bEseOnly)
            {
                SmeSrcDestVolumeList pVolMaps = null;

                // Every deferred-verify option comes from the backup info. fKeep becomes the
                // snapshot count to verify.
                SmeDeferVerifyIn dvIn = new SmeDeferVerifyIn();
                // dvIn gathers the verification options from the backup info together with the
                // run's timestamp, the server and the selected names, so the direct call and the
                // queued job send the same request.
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
                dvIn.strMountPointDir = strMountPointDir;
                dvIn.strRemotePC = strRemotePC;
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

                // Verification goes through the job queue only when the local setting and the
                // server both report job management enabled. Either one being off falls back to
                // the direct call.
                if (SmeJobManagement.IsJobManagementEnabled == false)
                {
                    hr = 0;
                    try
                    {
                        m_svrAgent.ServiceProvider.verify.VerifyEsefileLastNSnapShot2(m_pExInfo, dvIn, out ppEsefile, ref pVolMaps);
                    }
                    catch (ProtocolException protocolException)
                    {
                        hr = (uint)Marshal.GetHRForException(protocolException);
                    }
                    catch (FaultException<SmException> ex)
                    {
                        hr = (uint)ex.Detail.ErrorCode;
                    }
                    catch (FaultException faultException)
                    {
                        hr = (uint)Marshal.GetHRForException(faultException);
                    }
                    catch (Exception e)
                    {
                        hr = (uint)Marshal.GetHRForException(e);
                    }
                    
                }
                else
                {
                    // theTimeout stays 0 until the server reports its status interval.
                    SmeJobClient verificationClient = null;
                    int theTimeout = 0;

                    try
                    {
                        // The job client opens its own connection to the same server name the
                        // agent uses, separate from the agent's channel.
                        verificationClient = new SmeJobClient();
                        verificationClient.Connect(m_svrAgent.ServiceProvider.serverName);

                        // The server is asked again after connecting; if it answers false, the
                        // same direct call as above is made, and the job client is still closed in
                        // finally.
                        if (verificationClient.QueueService.IsJobManagementEnabled() == false)
                        {
                            hr = 0;
                            try
                            {
                                m_svrAgent.ServiceProvider.verify.VerifyEsefileLastNSnapShot2(m_pExInfo, dvIn, out ppEsefile, ref pVolMaps);
                            }
                            catch (ProtocolException protocolException)
                            {
                                hr = (uint)Marshal.GetHRForException(protocolException);
                            }
                            catch (FaultException<SmException> ex)
                            {
                                hr = (uint)ex.Detail.ErrorCode;
                            }
                            catch (FaultException faultException)
                            {
                                hr = (uint)Marshal.GetHRForException(faultException);
                            }
                            catch (Exception e)
                            {
                                hr = (uint)Marshal.GetHRForException(e);
                            }
                        }
                        else
                        {
                            string[] detailProcessingStatus = null;
                            SMEDeferredVerificationInput svrVerInput = new SMEDeferredVerificationInput();
                            svrVerInput.deferVerifyIn = dvIn;
                            // The job client is given the agent's service provider for the
                            // deferred verification it queues.
                            verificationClient.ServiceProvider = m_svrAgent.ServiceProvider;
                            verificationClient.RunDeferredVerification(svrVerInput);
                            // The server gives the status interval in seconds; it is converted to
                            // milliseconds for WaitToExecute.
                            theTimeout = verificationClient.QueueService.GetDetailedJobStatusLogInterval() * 1000;

                            // A zero-timeout wait first shows any status already queued. The loop
                            // below then polls at the server interval until the job starts.
                            if (verificationClient.WaitToExecute(0) == false)
                            {
                                detailProcessingStatus = verificationClient.GetDetailedQueuedJobStatus();

                                if (detailProcessingStatus != null)
                                {
                                    foreach (String datas in detailProcessingStatus)
                                    {
                                        if (datas != null) //A null return indicates that there isn't a job processing status
                                            SetText(datas, 0);
                                    }
                                }
                            }

                            // Example: a server interval of 30 gives waits of 30000 ms, and each
                            // round that the job has not started writes any queued status lines to
                            // the dialog.
                            while (verificationClient.WaitToExecute(theTimeout) == false)
                            {
                                detailProcessingStatus = verificationClient.GetDetailedQueuedJobStatus();

                                if (detailProcessingStatus != null)
                                {
                                    foreach (String datas in detailProcessingStatus)
                                    {
                                        if (datas != null) //A null return indicates that there isn't a job processing status
                                            SetText(datas, 0);
                                    }
                                }
                            }

                            // After the job starts, the wait has no limit until the job completes.
                            // Results and hr are read from the job only after that.
                            verificationClient.WaitToComplete(Timeout.Infinite);

                            // A job cancelled on the queue is recorded as a user cancel.
                            if (((SMFW.SMJob)verificationClient.Job).JobStatus == SMFW.SMJobStatus.StatusCanceled)
                            {
                                m_bUserCancel = true;
                            }
                            // On this path results and hr come from the finished job, while on the
                            // direct path they come from the out array and the caught exception.
                            ppEsefile = verificationClient.Job.DeferredVerificationInput.eseFileSGInfo;
                            hr = ((SMFW.SMJob)verificationClient.Job).HRResult;
                        }
                    }
                    catch (FaultException<SMFW.SMQueueServiceException> qex)
                    {
                        // Queue and communication failures show their exception text without an
                        // icon; any other exception sets E_FAIL with no message.
                        hr = SMEHResults.E_FAIL;
                        MessageBox.Show(qex.Message, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"));
                    }
                    catch (CommunicationException cex)
                    {
                        hr = SMEHResults.E_FAIL;
                        MessageBox.Show(cex.Message, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"));
                    }
                    catch (Exception)
                    {
                        hr = SMEHResults.E_FAIL;
                    }
                    finally
                    {
                        // The queue client is closed in every case, but only if it is still
                        // connected.
                        if (verificationClient != null)
                        {
                            if (verificationClient.IsConnected)
                            {
                                verificationClient.Close();
                            }
                            verificationClient = null;
                        }
                    }
                }
                // Any failure from the call or the queue marks the whole verification failed, even
                // before per-group results are looked at.
                if (hr != 0)
                {
                    hrAll = hr;
                    allOk = false;
                }

                
            }

            // An empty line separates the summary from earlier status lines.
            SetText("", 0);
            // summary of verification is ok
            resultAll = string.Format(StringTable.GetString("SMEUISNAPIN_0RESULTSUMMARY_192"), (m_bEseOnly) ? StringTable.GetString("SMEUISNAPIN_VERIFICATION_1917") : StringTable.GetString("SMEUISNAPIN_BACKUP_1918"));
            SetText(resultAll, 0);
            resultAllSvr = string.Format(StringTable.GetStringSvr("SMEUISNAPIN_0RESULTSUMMARY_192"), (m_bEseOnly) ? StringTable.GetStringSvr("SMEUISNAPIN_VERIFICATION_1917") : StringTable.GetStringSvr("SMEUISNAPIN_BACKUP_1918")); resultAllSvr += "\n";
            {
                // Counts checked groups only, pairing each with the next returned entry. Example:
                // with groups 1 and 3 of four checked, group 1 reads ppEsefile[0] and group 3
                // reads ppEsefile[1].
                int nEsefileSetIndex = 0;
                for (i = 0; i < m_pExInfo.cSG; i++)
                {
                    // add sg result, esefile backup might not have been performed though
                    if (m_pCheck[i])
                    {
                        string SGResult = string.Empty;
                        string strSGName = m_pExInfo.rgSG[i].strSGName;
                        // The n-th checked storage group is paired with the n-th entry returned by
                        // the service, so results must come back in selection order. A checked
                        // group without an entry is shown as not OK but does not by itself clear
                        // allOk.
                        if (ppEsefile != null && ppEsefile.Length > nEsefileSetIndex)
                        {
                            SmeEseFileStorageGroupInfo ppSGInfo = ppEsefile[nEsefileSetIndex];
                            // The name shown is the storage group name the service returned,
                            // replacing the local name.
                            strSGName = ppSGInfo.strStorageGroup;
                            bOK[i] = true;
                            // Only the first failing snapshot of each storage group is reported. A
                            // database failure wins over a log failure in the same snapshot. hrAll
                            // keeps the last failure found across groups.
                            for (int j = 0; j < ppSGInfo.cSnapshots; j++)
                            {
                                if (ppSGInfo.rgSnapshot[j].hrEseResult != SMEHResults.SMEERR_OK ||
                                    ppSGInfo.rgSnapshot[j].hrEseLogResult != SMEHResults.SMEERR_OK)
                                {
                                    bOK[i] = false;
                                    allOk = false;
                                    if (ppSGInfo.rgSnapshot[j].hrEseResult != SMEHResults.SMEERR_OK)
                                    {
                                        hrAll = ppSGInfo.rgSnapshot[j].hrEseResult;
                                        // The failure text is built from GetString and
                                        // GetStringSvr parts, and the same text goes to both the
                                        // dialog and the server report.
                                        SGResult = "Database " + StringTable.GetString("SMEUISNAPIN_VERIFICATION_193") + " " + StringTable.GetStringSvr("SMEUISNAPIN_FAILED_131");
                                        break;
                                    }
                                    else
                                    {
                                        if (ppSGInfo.rgSnapshot[j].hrEseLogResult != SMEHResults.SMEERR_OK)
                                        {
                                            hrAll = ppSGInfo.rgSnapshot[j].hrEseLogResult;
                                            SGResult = "Log " + StringTable.GetString("SMEUISNAPIN_VERIFICATION_193") + " " + StringTable.GetStringSvr("SMEUISNAPIN_FAILED_131");
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        // Each checked group gives one dialog line and one report line. A failing
                        // group shows its database or log failure text, and a group with no
                        // returned entry shows an empty result.
                        resultAll = string.Format("{0} SG/DB [{1}]: {2}",
                            (m_bEseOnly) ? StringTable.GetString("SMEUISNAPIN_VERIFICATION_193") : StringTable.GetString("SMEUISNAPIN_BACKUP_209"),
                            strSGName,
                            bOK[i] ? StringTable.GetString("SMEUISNAPIN_OK_210") : SGResult);
                        SetText(resultAll, 0);
                        resultAllSvr += "\n";
                        resultAllSvr += string.Format("{0} SG/DB [{1}]: {2}",
                            (m_bEseOnly) ? StringTable.GetStringSvr("SMEUISNAPIN_VERIFICATION_193") : StringTable.GetStringSvr("SMEUISNAPIN_BACKUP_209"),
                            strSGName,
                            bOK[i] ? StringTable.GetStringSvr("SMEUISNAPIN_OK_210") : SGResult);
                        resultAllSvr += "\n";
                        nEsefileSetIndex++;
                    }
                }

                // The dialog is ended after the per-group lines but before the summary, the server
                // report and the command.
                OperationEnd(allOk ? false : true, true);

                if (allOk)
                {
                    resultAll = StringTable.GetString("SMEUISNAPIN_VERIFICATIONOF_212");
                    resultAllRunCmdSvr = StringTable.GetStringSvr("SMEUISNAPIN_VERIFICATIONOF_212");
                }
                else
                {
                    // Only the failure summary is also written to the dialog; the success summary
                    // appears only in the message box.
                    resultAll = StringTable.GetString("SMEUISNAPIN_DATABASEVERIFI_213");

                    // hrAll is the call's code when the call failed and no snapshot failure was
                    // found; otherwise it is the last snapshot failure found.
                    resultAll += SmeErrors.GetErrorDescription((int)hrAll);
                    SetText(resultAll, 0);
                    resultAllRunCmdSvr = StringTable.GetStringSvr("SMEUISNAPIN_DATABASEVERIFI_213");
                    resultAllRunCmdSvr += SmeErrors.GetErrorDescription((int)hrAll);
                }
                resultAllSvr += "\n";
                resultAllSvr += resultAllRunCmdSvr;
                // The summary is sent with the last flag set to true. The follow-up command lines
                // below use false.
                m_svrAgent.ServiceProvider.configure.SendTextToServer(m_pExInfo.strServer, resultAllSvr, m_strTimeStamp, SMEKeyStrings.TASK_TYPE_BACKUP, allOk, true);

                // run command after verification, dont run command for offline backup/verification
                if (allOk && hrAll == 0 && m_strRunCmdPath != null && m_strRunCmdPath != String.Empty &&
                    m_strRunCmdHost != null && m_strRunCmdHost != String.Empty)
                {
                    // The command runs only after a fully successful verification; this first
                    // report line restates host, path and arguments with the success flag.
                    resultAllSvr = string.Format(StringTable.GetStringSvr("SMEUISNAPIN_NNRUNCOMMANDAFT_2012"),
                        m_strRunCmdHost, m_strRunCmdPath, m_strRunCmdArgs);
                    m_svrAgent.ServiceProvider.configure.SendTextToServer(m_pExInfo.strServer, resultAllSvr, m_strTimeStamp, SMEKeyStrings.TASK_TYPE_BACKUP, allOk, false);
                    SetText(resultAllSvr, 0);

                    bool isRunCmdwithArgs = false;
                    if (m_strRunCmdArgs != null && m_strRunCmdArgs != String.Empty)
                    {
                        // ppEsefile.Length is passed as the group count, and the filter keeps only
                        // the checked groups' flags so both arrays line up. Example: m_pCheck
                        // [true, false, true] and bOK [true, false, false] give [true, false].
                        isRunCmdwithArgs = RunCmdAfterVerification(m_strRunCmdHost, m_strTimeStamp, m_strRunCmdPath, m_strRunCmdArgs,
                            ref resultAllRunCmd, ppEsefile, (uint)ppEsefile.Length, bOK.Where((b, k) => m_pCheck[k]).ToArray());
                    }
                    else
                    {
                        isRunCmdwithArgs = RunCmdBySmeSvr(m_strRunCmdHost, m_strTimeStamp, m_strRunCmdPath, ref m_strRunCmdArgs, ref resultAllRunCmd);
                    }
                    if (resultAllRunCmd != null && resultAllRunCmd != String.Empty)
                    {
                        SetText(resultAllRunCmd, 0);
                        m_svrAgent.ServiceProvider.configure.SendTextToServer(m_pExInfo.strServer, resultAllRunCmd, m_strTimeStamp, SMEKeyStrings.TASK_TYPE_BACKUP, false, false);
                    }

                    if (isRunCmdwithArgs)
                    {
                        resultAllSvr = string.Format(StringTable.GetStringSvr("SMEUISNAPIN_NREPORTFILE0TXT_2011"),
                            m_strTimeStamp, m_pExInfo.strServer, m_strRunCmdHost);
                        m_svrAgent.ServiceProvider.configure.SendTextToServer(m_pExInfo.strServer, resultAllSvr, m_strTimeStamp, SMEKeyStrings.TASK_TYPE_BACKUP, false, false);
                        SetText(resultAllSvr, 0);
                    }
                }
               
                SetLastTaskStep(allOk ? false : true);
                if (allOk)
                {
                    MessageBox.Show(resultAll, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    // Failure messages are shown without an icon, unlike the success case.
                    MessageBox.Show(resultAll, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"));
                }
               

                if (resultAllRunCmd != null && resultAllRunCmd != string.Empty)
                {
                    // The command error box comes last, after the result box.
                    MessageBox.Show(resultAllRunCmd, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"));
                }
            }
        }
        /// <summary>
        /// Like RunCmdAfterBackup, but values come from verified snapshots. Only storage groups
        /// whose pbOK entry is true are used.
        /// </summary>
        public bool RunCmdAfterVerification(string strRunCmdHost, string wszTime,
            string strCmdPath, string strCmdArgs, ref string strCmdError,
            SmeEseFileStorageGroupInfo[] ppEsefile, uint cSG, bool[] pbOK)
        {
            // Argument cleanup and the double-space check match RunCmdAfterBackup; only where the
            // substituted values come from differs.
            string strArg = strCmdArgs;

            if (strArg.Contains("\r\n"))
            {
                strArg = strArg.Replace("\r\n", " ");
            }
            if (strArg.Contains("   "))
            {
                strArg = strArg.Replace("   ", " ");

                if (strArg.Contains("   "))
                {
                    strArg = strArg.Replace("   ", " ");
                }
            }
            if (strArg.Contains("  "))
            {
                strArg = strArg.Replace("  ", " ");
            }
            string pwszMutipleSpaceDelimitedArguments = strArg;
            if (pwszMutipleSpaceDelimitedArguments.Contains("  "))
            {
                // invalid command, dont run and send back
                strCmdError = StringTable.GetString("SMEUISNAPIN_INVALIDCOMMAND_214");
                return false;
            }

            String myStrArgs = pwszMutipleSpaceDelimitedArguments;
            String evenSpacedStrArgs = myStrArgs;


            string[] wszTokenArray = evenSpacedStrArgs.Split(' ');
            string strLocalCmdArgs = "";
            string[] vars = new string[4] { SMEKeyStrings.SMEVAR_EXCH_SNAPSHOT,
            SMEKeyStrings.SMEVAR_INFO_SNAPSHOT,
            SMEKeyStrings.SMEVAR_SNAPINFO_NAME,
            SMEKeyStrings.SMEVAR_SNAPINFO_PATH };
            // Each placeholder kind has its own group cursor and snapshot cursor here, so SnapInfo
            // name and path tokens do not share a position as they do in the backup variant.
            uint nExchIndex = 0, nInfoIndex = 0, nSnapInfoNameIndex = 0, nSnapInfoPathIndex = 0;
            uint nExchSnapIndex = 0, nInfoSnapIndex = 0, nSnapInfoNameSnapIndex = 0, nSnapInfoPathSnapIndex = 0, nSnapIndex = 0;
            string arg = string.Empty, wszSrc = string.Empty, path = string.Empty;
            StringBuilder wszSrcBuf;

            foreach (string token in wszTokenArray)
            {
                int nvarr = 1000;
                bool quotation = false;

                for (int i = 0; i < 4; i++)
                {
                    if (token.ToLower() == vars[i].ToLower())
                    {
                        nvarr = i;
                        break;
                    }
                    else
                    {
                        wszSrc = $"\"{vars[i]}\"";
                        if (token.ToLower() == wszSrc.ToLower())
                        {
                            nvarr = i;
                            quotation = true;
                            break;
                        }
                    }
                }
                switch (nvarr)
                {
                    case 0:
                        // Each placeholder kind here has its own storage-group cursor and snapshot
                        // cursor. A storage group that failed verification or has no snapshots is
                        // skipped, and `continue` drops the token with no output.
                        if (!pbOK[nExchIndex] || ppEsefile[nExchIndex].cSnapshots == 0)
                        {
                            // Example: pbOK [false, true]; the first token of this kind finds
                            // group 0 failed, moves to group 1 and is dropped, and the next such
                            // token reads group 1, snapshot 0.
                            nExchIndex++;
                            // Wrapping at cSG keeps the cursor within ppEsefile, and within pbOK
                            // as long as pbOK has at least cSG entries.
                            if (nExchIndex >= cSG)
                                nExchIndex = 0;
                            nExchSnapIndex = 0;
                            continue;
                        }
                        // Once a storage group's snapshots are used up, the cursor moves to the
                        // next group and this token is dropped. With one group of two snapshots,
                        // three tokens give snapshot 0, snapshot 1, then nothing.
                        if (nExchSnapIndex < ppEsefile[nExchIndex].cSnapshots)
                            nSnapIndex = nExchSnapIndex++;
                        else
                        {
                            nExchIndex++;
                            if (nExchIndex >= cSG)
                                nExchIndex = 0;
                            nExchSnapIndex = 0;
                            continue;
                        }
                        // An empty snapshot name still uses up its snapshot slot, because the
                        // snapshot cursor moved before this check.
                        if (ppEsefile[nExchIndex].rgSnapshot[nSnapIndex].strSnapShotName != null &&
                            ppEsefile[nExchIndex].rgSnapshot[nSnapIndex].strSnapShotName != string.Empty)
                        {
                            if (quotation)
                                strLocalCmdArgs += "\"";
                            arg = ppEsefile[nExchIndex].rgSnapshot[nSnapIndex].strSnapShotName;
                            arg = arg.ToLower();
                            strLocalCmdArgs += arg;
                            if (quotation)
                                strLocalCmdArgs += "\" ";
                            else
                                strLocalCmdArgs += " ";
                        }
                        break;

                    case 1:
                        // Same skipping and wrapping rules as case 0, on separate cursors, for the
                        // info snapshot name, which is also lowercased.
                        if (!pbOK[nInfoIndex] || ppEsefile[nInfoIndex].cSnapshots == 0)
                        {
                            nInfoIndex++;
                            if (nInfoIndex >= cSG)
                                nInfoIndex = 0;
                            nInfoSnapIndex = 0;
                            continue;
                        }
                        if (nInfoSnapIndex < ppEsefile[nInfoIndex].cSnapshots)
                            nSnapIndex = nInfoSnapIndex++;
                        else
                        {
                            nInfoIndex++;
                            if (nInfoIndex >= cSG)
                                nInfoIndex = 0;
                            nInfoSnapIndex = 0;
                            continue;
                        }
                        if (ppEsefile[nInfoIndex].rgSnapshot[nSnapIndex].strInfoShotName != null &&
                            ppEsefile[nInfoIndex].rgSnapshot[nSnapIndex].strInfoShotName != string.Empty)
                        {
                            if (quotation)
                                strLocalCmdArgs += "\"";
                            arg = ppEsefile[nInfoIndex].rgSnapshot[nSnapIndex].strInfoShotName;
                            arg = arg.ToLower();
                            strLocalCmdArgs += arg;
                            if (quotation)
                                strLocalCmdArgs += "\" ";
                            else
                                strLocalCmdArgs += " ";
                        }
                        break;

                    case 2:
                        // Same rules again for the SnapInfo name, which keeps its case.
                        if (!pbOK[nSnapInfoNameIndex] || ppEsefile[nSnapInfoNameIndex].cSnapshots == 0)
                        {
                            nSnapInfoNameIndex++;
                            if (nSnapInfoNameIndex >= cSG)
                                nSnapInfoNameIndex = 0;
                            nSnapInfoNameSnapIndex = 0;
                            continue;
                        }
                        if (nSnapInfoNameSnapIndex < ppEsefile[nSnapInfoNameIndex].cSnapshots)
                            nSnapIndex = nSnapInfoNameSnapIndex++;
                        else
                        {
                            nSnapInfoNameIndex++;
                            if (nSnapInfoNameIndex >= cSG)
                                nSnapInfoNameIndex = 0;
                            nSnapInfoNameSnapIndex = 0;
                            continue;
                        }
                        if (ppEsefile[nSnapInfoNameIndex].rgSnapshot[nSnapIndex].strSnapInfoName != null &&
                            ppEsefile[nSnapInfoNameIndex].rgSnapshot[nSnapIndex].strSnapInfoName != string.Empty)
                        {
                            if (quotation)
                                strLocalCmdArgs += "\"";
                            strLocalCmdArgs += ppEsefile[nSnapInfoNameIndex].rgSnapshot[nSnapIndex].strSnapInfoName;
                            if (quotation)
                                strLocalCmdArgs += "\" ";
                            else
                                strLocalCmdArgs += " ";
                        }
                        break;

                    case 3:
                        // Same rules for the SnapInfo path, with its own pair of cursors.
                        if (!pbOK[nSnapInfoPathIndex] || ppEsefile[nSnapInfoPathIndex].cSnapshots == 0)
                        {
                            nSnapInfoPathIndex++;
                            if (nSnapInfoPathIndex >= cSG)
                                nSnapInfoPathIndex = 0;
                            nSnapInfoPathSnapIndex = 0;
                            continue;
                        }
                        if (nSnapInfoPathSnapIndex < ppEsefile[nSnapInfoPathIndex].cSnapshots)
                            nSnapIndex = nSnapInfoPathSnapIndex++;
                        else
                        {
                            nSnapInfoPathIndex++;
                            if (nSnapInfoPathIndex >= cSG)
                                nSnapInfoPathIndex = 0;
                            nSnapInfoPathSnapIndex = 0;
                            continue;
                        }
                        if (ppEsefile[nSnapInfoPathIndex].rgSnapshot[nSnapIndex].strSnapInfoPath != null &&
                            ppEsefile[nSnapInfoPathIndex].rgSnapshot[nSnapIndex].strSnapInfoPath != string.Empty)
                        {
                            
                            // The stored path is copied into a StringBuilder because
                            // PathRemoveFileSpec changes it through the ref argument; the result
                            // keeps its case.
                            path = ppEsefile[nSnapInfoPathIndex].rgSnapshot[nSnapIndex].strSnapInfoPath;
                            wszSrcBuf = new StringBuilder(path);
                            // For the SnapInfo-path placeholder only the directory is passed on;
                            // the file name is stripped.
                            SMESvrAgentBase.PathRemoveFileSpec(ref wszSrcBuf);
                            path = wszSrcBuf.ToString();

                            if (quotation)
                                strLocalCmdArgs += "\"";
                            strLocalCmdArgs += path;
                            if (quotation)
                                strLocalCmdArgs += "\" ";
                            else
                                strLocalCmdArgs += " ";
                        }
                        break;
                }
            }

            // As in the backup variant, the command runs only if some placeholder produced text.
            // Otherwise the caller gets the "unable to find" error.
            if (strCmdPath != null && strCmdPath != String.Empty && strLocalCmdArgs != null && strLocalCmdArgs != String.Empty)
            {
                // The argument string rebuilt from verified snapshots, not the user's text, is
                // what RunCmdBySmeSvr sends.
                return RunCmdBySmeSvr(strRunCmdHost, wszTime, strCmdPath, ref strLocalCmdArgs, ref strCmdError);
            }
            else if (strLocalCmdArgs == null || strLocalCmdArgs == String.Empty)
            {
                strCmdError = StringTable.GetString("SMEUISNAPIN_UNABLETOFINDTH_1432");
            }
            return false;
        }
    }

}
