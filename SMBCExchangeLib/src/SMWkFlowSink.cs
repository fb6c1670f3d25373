/*
 * Passes workflow engine events on to a WCF client and to a report file. Each event handler logs
 * the event and appends a localized line to the file named by listenerInfo.Report. It then gets
 * the callback channel from the OperationContext saved at construction and calls the matching
 * callback method. Completion events are routed by comparing the activity name with the known
 * activity keys, ignoring case, and the callback may set bAbortWkFlow to stop the workflow. Every
 * handler catches all exceptions and only logs them, and one static lock makes report writes from
 * all sinks take turns.
 */
using System;
using System.IO;
using System.ServiceModel;
using SMBCCommonLib;
using System.Diagnostics.CodeAnalysis;
using SMBCInterfaces;

namespace SMBCExchangeLib
{
    // Each shell get its own WkFlowSink.Sinks can have states which only concern themselves.
    // Singleton semantics are assumed by the Callback channel.
    // Each message the client is sent is also written to the report named by listenerInfo, as the
    // client's status dialog shows it in its Report tab.
    public class SMWkFlowSink : ISMWFEngineEvents, IDisposable
    {
        /// <summary>
        /// Because the lock is static, it orders report appends across every sink instance in the
        /// process, not only within one sink.
        /// </summary>
        static readonly object reportLock = new object();

        /// <summary>
        /// The constructor creates this object with defaults. If its Report path is null or invalid
        /// when a message arrives, AppendAllText throws, and the exception is only logged.
        /// </summary>
        public SMBCListenerInfo listenerInfo;
        /// <summary>
        /// Set only by Initialize. If the constructor got a null context this field stays null, and
        /// each handler's GetCallbackChannel call then throws NullReferenceException, which that
        /// handler's catch block logs.
        /// </summary>
        OperationContext opContext;

        #region ctors

        /// <summary>
        /// Initialize runs before listenerInfo is created. The order does not matter, because
        /// Initialize touches only opContext.
        /// </summary>
        public SMWkFlowSink(OperationContext context)
        {
            this.Initialize(context);
            this.listenerInfo = new SMBCListenerInfo();
        }

        #endregion

        #region Implement ISMFlowEngineEvents

        /// <summary>
        /// A null or empty activity name skips all the work, but the finally block still logs the
        /// end line.
        /// </summary>
        public virtual void ActivityStartEvent(string strActivity)
        {
            try
            {
                using (SmLog log = new SmLog("SMBCExchangeLib::SMWkFlowSink::ActivityStartEvent"))
                {
                    if (!string.IsNullOrEmpty(strActivity))
                    {
                        SMLogMgr.Log("SMWkFlowSink::ActivityStartEvent-Start: " + strActivity);
                        // The key selects a format string from SMEStrings.StringTable. Its {0} is
                        // filled with the activity's description from GetTaskDescription, not with
                        // the raw key.
                        Report("SMBCSNAPIN_TASK0STARTEDN_357", strActivity);
                        ISMBusinessContinuanceCallback callBack =
                            this.opContext.GetCallbackChannel<ISMBusinessContinuanceCallback>();
                        // The report line is written before the callback is tried, so the report
                        // records the start even when the client cannot be reached.
                        if (callBack != null)
                        {
                            callBack.BCActivityStarted(strActivity);
                        }
                        else
                        {
                            SMLogMgr.Log("The callback channel is null.Callback not delivered.");
                        }
                    }
                }
            }
            catch (Exception)
            {
                SMLogMgr.Log("An unexpected error occurred in ActivityStartEvent: " + strActivity);
            }
            finally
            {
                SMLogMgr.Log("SMWkFlowSink::ActivityStartEvent-End: " + strActivity);
            }

        }
        /// <summary>
        /// Unlike the start event, this one still logs, reports and sends an empty string; only
        /// null is skipped. The text is written as it is, with no string-table lookup.
        /// </summary>
        public virtual void ActivityProgress(string strInfo)
        {
            try
            {
                using (SmLog log = new SmLog("SMBCExchangeLib::SMWkFlowSink::ActivityProgress"))
                {
                    if (strInfo != null)
                    {
                        SMLogMgr.Log(strInfo);
                        Report(strInfo);
                        ISMBusinessContinuanceCallback callBack =
                            this.opContext.GetCallbackChannel<ISMBusinessContinuanceCallback>();
                        if (callBack != null)
                        {
                            callBack.BCProgressNotification(strInfo);
                        }
                        else
                        {
                            SMLogMgr.Log("The callback channel is null.Callback not delivered.");
                        }
                    }
                }
            }
            catch (Exception)
            {
                SMLogMgr.Log("An unexpected error occurred in ActivityProgressEvent");
            }
            finally
            {
            }
        }
        /// <summary>
        /// Ignores context and returns the same listenerInfo instance on every call.
        /// </summary>
        public virtual object EventListenerInfo(object context)
        {
            return this.listenerInfo;
        }
        /// <summary>
        /// bAbortWkFlow starts false, and only the matched callback can change it. An empty name,
        /// an unknown activity, a null channel, or an exception before the callback all leave it
        /// false.
        /// </summary>
        public virtual void ActivityCompletionEvent(string strActivity, SMBCOperationStatus state, object smActivityOut, out bool bAbortWkFlow)
        {
            ISMBusinessContinuanceCallback callBack = null;
            SMBCCleanupResults cleanUpRes = null;
            SMBCExOfflineResults offlineRes = null;
            SMBCBreakMirrorResults breakRes = null;
            SMBCLunConnectionResults lunRes = null;
            SMBCExReInstationResults resEx = null;
            SMBCRestoreResults resRestore = null;
            SMBCSiteValidationResults valRes = null;
            bAbortWkFlow = false;
            try
            {
                using (SmLog log = new SmLog("SMBCExchangeLib::SMWkFlowSink::ActivityCompletionEvent"))
                {
                    if (!string.IsNullOrEmpty(strActivity))
                    {
                        SMLogMgr.Log("SMWkFlowSink::ActivityCompletionEvent-Start: " + strActivity);
                        // A state other than these four, such as eUnknown, adds no report line but
                        // still goes on to the callback.
                        if (state == SMBCOperationStatus.eSuccess)
                            Report("SMBCSNAPIN_TASK0COMPLETED_88", strActivity);
                        else if (state == SMBCOperationStatus.eCancelled)
                            Report("SMBCSNAPIN_TASK0WASCANCEL_87", strActivity);
                        else if (state == SMBCOperationStatus.eWarning)
                            Report("SMBCSNAPIN_TASK0COMPLETED_355", strActivity);
                        else if (state == SMBCOperationStatus.eError)
                            Report("SMBCSNAPIN_TASK0COMPLETED_356", strActivity);
                        callBack = this.opContext.GetCallbackChannel<ISMBusinessContinuanceCallback>();
                        if (callBack != null)
                        {
                            // Both sides are lowercased, so "Val_Site" and "val_site" route the
                            // same way. A name that matches none of the seven keys gets no
                            // callback, and the method returns with bAbortWkFlow false.
                            if (strActivity.ToLower() == SMEBcActivities._val_site.ToLower())
                            {
                                // The as cast gives null when the output is of another type, and
                                // that null is passed to the callback instead of being rejected.
                                valRes = smActivityOut as SMBCSiteValidationResults;
                                callBack.BCSiteValidationCompleted(state, valRes, out bAbortWkFlow);
                            }
                            else if (strActivity.ToLower() == SMEBcActivities._cleanup_site.ToLower())
                            {
                                cleanUpRes = smActivityOut as SMBCCleanupResults;
                                callBack.BCSiteCleanupCompleted(state, cleanUpRes, out bAbortWkFlow);
                            }
                            else if (strActivity.ToLower() ==
                                SMEBcActivities._offline_exchange.ToLower())
                            {
                                offlineRes = smActivityOut as SMBCExOfflineResults;
                                callBack.BCExOfflineCompleted(state, offlineRes, out bAbortWkFlow);
                            }
                            else if (strActivity.ToLower() ==
                                SMEBcActivities._break_mirrors.ToLower())
                            {
                                breakRes = smActivityOut as SMBCBreakMirrorResults;
                                callBack.BreakMirrorsCompleted(state, breakRes, out bAbortWkFlow);
                            }
                            else if (strActivity.ToLower() ==
                                SMEBcActivities._connect_luns.ToLower())
                            {
                                lunRes = smActivityOut as SMBCLunConnectionResults;
                                callBack.LunConnectionsCompleted(state, lunRes, out bAbortWkFlow);
                            }
                            else if (strActivity.ToLower() ==
                                SMEBcActivities._reinst_ex.ToLower())
                            {
                                resEx = smActivityOut as SMBCExReInstationResults;
                                callBack.SMBCExReInstationCompleted(state, resEx, out bAbortWkFlow);
                            }
                            else if (strActivity.ToLower() ==
                                SMEBcActivities._restore_bkup.ToLower())
                            {
                                resRestore = smActivityOut as SMBCRestoreResults;
                                callBack.RestoreCompleted(state, resRestore, out bAbortWkFlow);
                            }
                        }
                        else
                        {
                            SMLogMgr.Log("The callback channel is null.Callback not delivered.");
                        }
                    }
                }
            }
            catch (Exception)
            {
                SMLogMgr.Log("An unexpected error occurred in ActivityCompletionEvent: " + strActivity);
            }
            finally
            {
                SMLogMgr.Log("SMWkFlowSink::ActivityCompletionEvent-End: " + strActivity);
            }

        }
        #endregion

        #region Misc

        /// <summary>
        /// The key is looked up in the string table and the activity key is turned into its task
        /// description. For example, an eSuccess completion of _connect_luns writes the completed
        /// message with the LUN connection task's description in place of {0}.
        /// </summary>
        void Report(string strKey, string strActivity)
        {
            Report(string.Format(SMEStrings.StringTable.GetString(strKey), SMBCHelper.GetTaskDescription(strActivity)));
        }

        /// <summary>
        /// Appends the message to the report; a report that cannot be written is only logged.
        /// </summary>
        void Report(string strInfo)
        {
            // Holding the static lock keeps lines from concurrent handlers, in this sink or
            // another, from interleaving in the file.
            lock (reportLock)
            {
                try
                {
                    // Reading DrReportsDir creates the report folder when it is missing.
                    string strDir = SMBCConfigData.DrReportsDir;
                    // Each message becomes one line ending in Environment.NewLine. AppendAllText
                    // opens and closes the file on every call and creates a missing file, but it
                    // throws if the folder is missing.
                    File.AppendAllText(this.listenerInfo.Report, strInfo + Environment.NewLine);
                }
                catch (Exception ex)
                {
                    SMLogMgr.Log(ex);
                }
            }
        }

        /// <summary>
        /// A null context is ignored and any earlier opContext is kept. Calling this again with a
        /// non-null context replaces the source of later callback channels.
        /// </summary>
        public void Initialize(OperationContext context)
        {
            using (SmLog log = new SmLog("SMBCExchangeLib::SMWkFlowSink::Initialize"))
            {
                if (context != null)
                {
                    this.opContext = context;
                }
            }

        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Both disposal paths reach ReleaseUnmanagedResources, whose body is empty, so disposing
        /// releases nothing. The sink holds no file handle between reports anyway.
        /// </summary>
        void DisposeManagedResources()
        {
            ReleaseUnmanagedResources();
        }

        void ReleaseUnmanagedResources()
        {
        }

        /// <summary>
        /// Whether disposing is true or false, the call ends in the same empty release step.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeManagedResources();
            }
            else
            {
                ReleaseUnmanagedResources();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            // SuppressFinalize stops the runtime from finalizing a sink that has already been
            // disposed.
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
