/*
 * Wraps remote storage service calls for connecting, validating and disconnecting LUNs and for
 * restoring whole volumes from snapshots, along with local helpers that regroup disk and snapshot
 * lists and match a file path to a disk. Each remote operation takes the same path: check the
 * input and return an empty result if it is empty, build a service request with a static Get
 * helper, open a client proxy, make one blocking call, and turn the reply into caller results with
 * a static Process helper. Provision calls go to strHost, while the snapshot restore always
 * targets the local machine. Service faults, other exceptions and empty replies all become an
 * SMException, which is reported through the shared events field and rethrown. The static helpers
 * use only their arguments, so they can be called without an instance.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ServiceModel;

using SmSd = GaldaLor.SnapManager.SMEServices;
using SMBCInterfaces;
using BralaDor;
using SDDRInterfaces;

namespace SMBCCommonLib
{
    public partial class SMBCStorageManager : IDisposable
    {
        /// <summary>
        /// Prefix for the Begin and End log lines, so each entry names both the class and the
        /// method that wrote it.
        /// </summary>
        private const string TAG = "SMBCCommonLib::SMBCStorageManager::";

        /// <summary>
        /// Sink for progress and error reports. Every method here passes it to
        /// SMLogMgr.ReportandLog and to each SmSdwEventSink it creates. None of these methods
        /// assigns it or checks it for null, so it holds whatever the caller placed there.
        /// </summary>
        public ISMWFEngineEvents events;
        /// <summary>
        /// Node that receives provision service calls. It is also the owner name that the request
        /// builders use to filter out other hosts' initiators for non-shared disks, so changing it
        /// changes which initiators are sent.
        /// </summary>
        public string strHost;
        
        /// <summary>
        /// A null or empty node name means the local machine. strHost is the node that the
        /// provision service calls are sent to.
        /// </summary>
        public SMBCStorageManager(string strNode)
        {
            if (string.IsNullOrEmpty(strNode))
            {
                strHost = Environment.MachineName;
            }
            else
            {
                strHost = strNode;
            }
        }

        /// <summary>
        /// Same outcome as passing null or an empty string to the other constructor: the local
        /// machine becomes the target node.
        /// </summary>
        public SMBCStorageManager()
        {
            strHost = Environment.MachineName;
        }

        /// <summary>
        /// Has an empty body, so no other method here depends on it having been called first.
        /// </summary>
        public void Initialize()
        {
        }
        
        /// <summary>
        /// Always returns a list, never null. The list is empty when the lower-level call yields
        /// nothing.
        /// </summary>
        public void GetAllDisks(out List<SMBCInterfaces.SmLun> luns)
        {
            // Declared up front so the out argument of the raw overload has a variable to fill,
            // and so the null test below can tell whether anything came back.
            SmSd.SmeLunList vldList = null;
            luns = null;
            SMBCInterfaces.SmLun l = null;

            SMLogMgr.Log(TAG + "GetAllDisks" + " - Begin");
            // Created before the lower-level call, so a null raw list or a null rgVLDInfo array
            // still leaves the caller with a list.
            luns = new List<SMBCInterfaces.SmLun>();
                
            // Overload resolution picks the form that takes an SmSd.SmeLunList. That overload
            // supplies the raw disk list and its count cwVLDs, which this method wraps.
            GetAllDisks(out vldList);
            if (vldList != null && vldList.rgVLDInfo != null)
            {
                SmSd.SmeLunInfo l2;
                // Loops to cwVLDs rather than to the array length, so cwVLDs must not exceed
                // rgVLDInfo's length or indexing throws.
                for (int i = 0; i < vldList.cwVLDs; i++)
                {
                    l2 = vldList.rgVLDInfo[i];
                    // Each raw entry becomes one SmLun, in the same order as rgVLDInfo, with no
                    // filtering. For example, cwVLDs of 3 gives exactly three SmLun objects.
                    l = new SMBCInterfaces.SmLun();
                    l.lun = l2;
                    luns.Add(l);
                }
            }
            SMLogMgr.Log(TAG + "GetAllDisks" + " - End");
        }

        /// <summary>
        /// Groups snapshots by timestamp. Several snapshots that share a timestamp end up in one
        /// list, so duplicates are kept rather than rejected. The SortedList orders the keys from
        /// oldest to newest.
        /// </summary>
        public void GetSnapShots(string strVolume, out SortedList<DateTime, List<SMBCInterfaces.SmSnapShotInfo>> snapshots)
        {
            List<SMBCInterfaces.SmSnapShotInfo> l = null;
            SMBCInterfaces.SmSnapShotInfo info = null;
            List<SMBCInterfaces.SmSnapShotInfo> lst = null;

            l = null;
            SMLogMgr.Log(TAG + "GetSnapShots" + " - Begin");
            // Created before the lookup, so a null flat list from the lower-level overload gives
            // an empty dictionary rather than a null one.
            snapshots = new SortedList<DateTime, List<SmSnapShotInfo>>();
            
            // Overload resolution picks the form with a List<SmSnapShotInfo> out argument. That
            // overload supplies the flat list that this method groups by timestamp.
            GetSnapShots(strVolume, out lst);
            if (lst != null)
            {
                foreach (SMBCInterfaces.SmSnapShotInfo sinfo in lst)
                {
                    info = sinfo;
                    // Written only to the log, not reported through events. The other overload
                    // reports each snapshot as well.
                    SMLogMgr.Log("Snapshot: " + info.snapName);
                    l = null;
                    // TryGetValue leaves l null when the key is missing. The null check also
                    // covers a key that was stored with a null list.
                    bool bOk = snapshots.TryGetValue(info.timestamp, out l);
                    if (bOk && l != null)
                    {
                        l.Add(info);
                    }
                    else
                    {
                        l = new List<SmSnapShotInfo>();
                        l.Add(info);
                        // A timestamp not seen before gets its own one-item list, and later
                        // snapshots with that timestamp take the branch above. Example: snapshots
                        // at 10:00, 10:00 and 11:00 produce two keys, 10:00 holding two entries
                        // and 11:00 holding one.
                        snapshots.Add(info.timestamp, l);
                    }
                }
            }
            SMLogMgr.Log(TAG + "GetSnapShots" + " - End");
        }

        /// <summary>
        /// Keys on the timestamp alone. SortedList.Add throws ArgumentException if two snapshots
        /// share a timestamp, so the whole call fails. The list-valued overload groups such
        /// snapshots instead.
        /// </summary>
        public void GetSnapShots(string strVolume, out SortedList<DateTime, SMBCInterfaces.SmSnapShotInfo> snapshots)
        {
            SMBCInterfaces.SmSnapShotInfo info = null;
            List<SMBCInterfaces.SmSnapShotInfo> lst = null;
            
            info = null;
            SMLogMgr.Log(TAG + "GetSnapShots" + " - Begin");
            // Created before the lower-level call, so a null flat list returns an empty
            // dictionary.
            snapshots = new SortedList<DateTime, SmSnapShotInfo>();
            
            lst = null;
            GetSnapShots(strVolume, out lst);
            if (lst != null)
            {
                foreach (SMBCInterfaces.SmSnapShotInfo sinfo in lst)
                {
                    info = sinfo;
                    // Unlike the other overload, this one also reports each snapshot through
                    // events, not just to the log.
                    SMLogMgr.ReportandLog("Snapshot: " + info.snapName + " TimeStamp: " + info.timestamp.ToString(), events);
                    // Input order does not matter, because SortedList places each entry by its
                    // key. Index 0 always holds the oldest snapshot and the last index the newest.
                    snapshots.Add(info.timestamp, info);
                }
            }
            SMLogMgr.Log(TAG + "GetSnapShots" + " - End");
        }

        /// <summary>
        /// Restores whole storage volumes from snapshots. lstResults is empty rather than null when
        /// the input is empty or no volume qualifies. In that second case the caller is told that
        /// clone-split restore will be used instead, and no exception is thrown.
        /// </summary>
        public void VolumeSnapRestore(SMBCInterfaces.SMRestoreData smRestoreData, out List<SMBCInterfaces.SmSnapshotRestoreResult> lstResults)
        {
            SDSnapshotRestoreRequest sdSnapshotRestoreRequest = null;
            SDSnapshotRestoreResponse sdSnapshotRestoreResponse = null;
            SMBCInterfaces.SMException err = null;
            
            SDSnapshotServiceClient sdSnapshotProxy = null;

            // Assigned before the try block, so every early return, including the invalid-input
            // and no-qualifying-volume paths, leaves the out parameter as an empty list rather
            // than null.
            lstResults = new List<SMBCInterfaces.SmSnapshotRestoreResult>();
            try
            {
                SMLogMgr.Log(TAG + "VolumeSnapRestore" + " - Begin");
                
                // GetSDSnapshotRestoreRequest repeats this check. Checking here first means empty
                // input returns without the clone-split message, which is meant for input that
                // produced no request entries.
                if (smRestoreData == null || smRestoreData.lstVolSnapShotInfo == null || smRestoreData.lstVolSnapShotInfo.Count <= 0)
                {
                    SMLogMgr.Log(TAG + "VolumeSnapRestore" + " - Invalid Input");
                    return;
                }

                sdSnapshotRestoreResponse = null;
                sdSnapshotRestoreRequest = null;
                // Builds one volume-based, forced restore entry for each input volume, in input
                // order.
                sdSnapshotRestoreRequest = GetSDSnapshotRestoreRequest(smRestoreData);
                if (sdSnapshotRestoreRequest == null || sdSnapshotRestoreRequest.SnapshotRestoreParams == null || sdSnapshotRestoreRequest.SnapshotRestoreParams.Length <= 0)
                {
                    SMLogMgr.ReportandLog("No Volumes qualified for Volume SnapRestore.LUN Clone Split Restore will be used.", events);
                    return;
                }
                sdSnapshotProxy = null;
                try
                {
                    // The snapshot service is always contacted on the local machine, not on
                    // strHost.
                    sdSnapshotProxy = new SDSnapshotServiceClient(Environment.MachineName);
                    // Single blocking call. The reply's SnapshotRestoreParams array is what
                    // ProcessSDSnapshotRestoreResults later turns into lstResults.
                    sdSnapshotRestoreResponse = sdSnapshotProxy.channel.SDSnapshotRestore(sdSnapshotRestoreRequest);
                    // The channel is closed only on success. A fault skips this line and goes to
                    // the catch blocks.
                    sdSnapshotProxy.CloseServiceChannel();
                }
                catch (FaultException<SDDRInterfaces.SDMessage> fe)
                {
                    // WCF Service fault message
                    err = new SMBCInterfaces.SMException(fe.Detail.SDError, fe.Detail.Message);
                    // Keeps the service's text and puts a context line with a newline in front of
                    // it, so the caller sees both the operation and the service's reason.
                    err.Message = "SnapDrive Error: An Error occurred performing Volume SnapRestore.\n" + err.Message;

                    SMLogMgr.ReportandLog(err, events);
                    // This SMException passes through the outer catch for SMException unchanged
                    // and reaches the caller without being reported a second time.
                    throw err;
                }
                catch (Exception ex)
                {
                    // Covers failures that are not service faults, such as a proxy that cannot be
                    // created or a broken channel. The original exception is passed into the
                    // SMException together with the context message.
                    err = new SMBCInterfaces.SMException(ex, "SnapDrive Error: An Error occurred while performing Volume SnapRestore.");
                    SMLogMgr.ReportandLog(err, events);
                    throw err;
                }
                finally
                {
                }

                // Any call that reaches the service must return at least one entry. An empty reply
                // is treated as an error, not as "nothing restored".
                if (sdSnapshotRestoreResponse == null || sdSnapshotRestoreResponse.SnapshotRestoreParams == null || sdSnapshotRestoreResponse.SnapshotRestoreParams.Length <= 0)
                {
                    // The request had at least one entry, so a null or empty reply is raised as an
                    // error instead of being passed on as an empty list.
                    err = new SMBCInterfaces.SMException("SnapDrive SnapShot Service:SDSnapshotRestore returned null/empty results");
                    SMLogMgr.ReportandLog(err, events);
                    throw err;
                }
                // The converted list replaces the empty one created at entry. Its order follows
                // the reply's array, and entries without a message come back with NOP status.
                lstResults = ProcessSDSnapshotRestoreResults(sdSnapshotRestoreResponse);
            }
            catch (SMBCInterfaces.SMException smEx)
            {
                // SMExceptions thrown above have already been reported through events, so they are
                // rethrown here without a second report.
                throw smEx;
            }
            catch (Exception ex)
            {
                // Catches failures outside the service call, for example inside the request
                // builder or the result conversion. They are reported and wrapped once here.
                err = new SMBCInterfaces.SMException(ex, "An Error occurred while performing Volume Based Snap Restore for Disaster Recovery");
                SMLogMgr.ReportandLog(err, events);
                throw err;
            }
            finally
            {
                // Also runs on the early returns, so every Begin log line has a matching End.
                SMLogMgr.Log(TAG + "VolumeSnapRestore" + " - End");
            }
        }

        /// <summary>
        /// Connects the luns based on the lun Connect Parameters and returns the results for each lun connect operation in SMLunConnectResults object.
        /// </summary>
        /// <param name="connectParam">lun connection parameter specification</param> 
        /// <param name="results">output connection results</param>
        public void ConnectLuns(SMBCInterfaces.SMLunConnectParam connectParam, out SMBCInterfaces.SMLunConnectResults results)
        {
            SDProvisionServiceClient sdProvisionProxy = null;
            SDProvisionConnectStorageRequest sdProvConnStorageParams = null;
            SDProvisionConnectStorageResponse sdProvisionConnectStorageResponse = null;
            SMBCInterfaces.SMException err = null;

            SmSdwEventSink sdwevents = null;

            // Created up front so the early returns hand back an empty result object rather than
            // null.
            results = new SMLunConnectResults();
            try
            {
                SMLogMgr.Log(TAG + "ConnectLuns" + " - Begin");
                // Rejects null or empty LUN lists. The message goes through events as well as the
                // log, so the caller is told why nothing was connected.
                if (connectParam == null || connectParam.luns == null || connectParam.luns.Count <= 0)
                {
                    SMLogMgr.ReportandLog("LUN Connection parameter information is null/empty.", events);
                    return;
                }
                sdProvConnStorageParams = null;
                sdProvisionConnectStorageResponse = null;
                sdProvisionProxy = null;
                sdwevents = null;

                // The builder filters initiators by strHost when the disk is not shared. The node
                // this manager targets therefore also decides whose initiators are sent.
                sdProvConnStorageParams = GetSDProvisionConnectStorageRequest(connectParam, strHost, events);
                if (sdProvConnStorageParams == null || sdProvConnStorageParams.StorageConnectParams == null || sdProvConnStorageParams.StorageConnectParams.Length <= 0)
                {
                    SMLogMgr.ReportandLog("LUN Connection parameter information is null/empty.", events);
                    return;
                }
                try
                {
                    SMLogMgr.Log("Host: " + strHost);
                    // Provision calls go to strHost, unlike the snapshot restore, which always
                    // targets the local machine.
                    sdProvisionProxy = new SDProvisionServiceClient(strHost);

                    // The event sink is registered before the call so progress from the service
                    // reaches events. It is unregistered in finally whether the call succeeds or
                    // faults.
                    sdwevents = new SmSdwEventSink(events);
                    sdwevents.Register(sdProvisionProxy);
                    // Reported through events as well as logged, so the caller sees progress
                    // before the blocking call starts.
                    SMLogMgr.ReportandLog("Connecting LUNs.....", events);
                    sdProvisionConnectStorageResponse = sdProvisionProxy.channel.SDProvisionConnectStorage(sdProvConnStorageParams);
                    // Reached only after a successful reply. On a fault the finally block below
                    // still unregisters the sink.
                    sdProvisionProxy.CloseServiceChannel();
                }
                catch (FaultException<SDDRInterfaces.SDMessage> ex)
                {
                    err = new SMBCInterfaces.SMException(ex.Detail.SDError, ex.Detail.Message);
                    // Keeps the service's message and puts a context line in front of it,
                    // separated by a newline, as the other operations do.
                    err.Message = "SnapDrive Error: An Error occurred while connecting the LUNs.\n" + err.Message;

                    SMLogMgr.ReportandLog(err, events);
                    // Passes through the outer catch for SMException unchanged, so it is reported
                    // only once.
                    throw err;
                }
                catch (Exception ex)
                {
                    // Non-fault failures, such as a proxy or sink that cannot be created, are
                    // wrapped together with the original exception.
                    err = new SMBCInterfaces.SMException(ex, "SnapDrive Error: An Error occurred while connecting the LUNs");
                    SMLogMgr.ReportandLog(err, events);
                    throw err;
                }
                finally
                {
                    // Both checks are needed because a failure in the proxy constructor or the
                    // sink constructor leaves one of them null.
                    if ((sdwevents != null) && (sdProvisionProxy != null))
                    {
                        // Runs on success and on failure alike, so the sink never stays registered
                        // on a proxy that this method created.
                        sdwevents.UnRegister(sdProvisionProxy);
                    }
                }
                // A reply with no connected storage is an error, even if every request entry was
                // sent.
                if (sdProvisionConnectStorageResponse == null || sdProvisionConnectStorageResponse.ConnectedStorage == null || sdProvisionConnectStorageResponse.ConnectedStorage.Length <= 0)
                {
                    err = new SMBCInterfaces.SMException("SnapDrive LUN Provisioning Service:SDProvisionConnectStorage returned null/empty results");
                    SMLogMgr.ReportandLog(err, events);
                    throw err;
                }
                // Reply entries that the conversion finds incomplete are dropped, so results can
                // hold fewer entries than the LUNs requested.
                results = ProcessSDProvisionConnectStorageResponse(sdProvisionConnectStorageResponse);
            }
            catch (SMBCInterfaces.SMException smEx)
            {
                // Already reported where it was thrown, so it is rethrown as is.
                throw smEx;
            }
            catch (Exception ex)
            {
                // Catches failures outside the service call, such as in the builder or the
                // conversion, and reports and wraps them once.
                err = new SMBCInterfaces.SMException(ex, "An Error occurred while connecting the LUNs.");
                SMLogMgr.ReportandLog(err, events);
                throw err;
            }
            finally
            {
                SMLogMgr.Log(TAG + "ConnectLuns" + " - End");
            }
        }

        /// <summary>
        /// Validate Lun Connection Parameters - checks for existing connections on the specified host for the luns specified.
        /// </summary>
        /// <param name="connectParam">The list of luns with connect parameters to validate</param>
        /// <param name="results">The lun connect results</param>
        public void ValidateLunConnectionParameters(SMBCInterfaces.SMLunConnectParam connectParam, out SMBCInterfaces.SMLunConnectResults results)
        {
            SDProvisionServiceClient sdProvisionProxy = null;
            SDProvisionValidateConnectStorageRequest sdProvConnStorageParams = null;
            SDProvisionValidateConnectStorageResponse sdProvConnStorageResponse = null;
            SMBCInterfaces.SMException err = null;
            SmSdwEventSink sdwevents = null;

            results = new SMLunConnectResults();
            try
            {
                SMLogMgr.Log(TAG + "ValidateLunConnectionParameters" + " - Begin");

                // Unlike ConnectLuns, an empty luns list is not rejected here and nothing is
                // reported. The builder then returns null for the empty list, and the method
                // returns quietly through the check below.
                if (connectParam == null || connectParam.luns == null)
                {
                    return;
                }
                sdProvConnStorageParams = null;
                sdProvConnStorageResponse = null;
                sdProvisionProxy = null;
                sdwevents = null;
                
                // Applies the same owner-node and sharing rules as the connect builder, so
                // validation checks the same set of hosts that ConnectLuns would send.
                sdProvConnStorageParams = GetSDProvisionValidateConnectStorageRequest(connectParam, strHost, events);
                // The builder also returns null when any single LUN has no initiators, so one such
                // LUN skips validation for all of them.
                if (sdProvConnStorageParams == null || sdProvConnStorageParams.StorageConnectParams == null || sdProvConnStorageParams.StorageConnectParams.Length <= 0)
                {
                    // Logged only, not reported through events. When a LUN has no initiators, the
                    // builder has already reported that through events.
                    SMLogMgr.Log("GetSDProvisionValidateConnectStorageRequest returned null/empty results");
                    return;
                }

                try
                {
                    // Like ConnectLuns, the validation call goes to strHost, so it checks
                    // connections on the node that the connect call would use.
                    sdProvisionProxy = new SDProvisionServiceClient(strHost);
                    
                    sdwevents = new SmSdwEventSink(events);
                    // Registered before the call so the service's progress reaches events. The
                    // finally block unregisters it.
                    sdwevents.Register(sdProvisionProxy);
                    SMLogMgr.ReportandLog("Validating LUN Connection ....", events);
                    // Asks the service to check for existing connections rather than make new
                    // ones. The reply has the same ConnectedStorage shape as a real connect reply.
                    sdProvConnStorageResponse = sdProvisionProxy.channel.SDProvisionValidateConnectStorage(sdProvConnStorageParams);
                    sdProvisionProxy.CloseServiceChannel();
                }
                catch (FaultException<SDDRInterfaces.SDMessage> ex)
                {
                    err = new SMBCInterfaces.SMException(ex.Detail.SDError, ex.Detail.Message);
                    // The service's text is kept, with a context line and a newline in front of
                    // it.
                    err.Message = "SnapDrive Error: An Error occurred while validating the LUN connection parameters.\n" + err.Message;

                    SMLogMgr.ReportandLog(err, events);
                    throw err;
                }
                catch (Exception ex)
                {
                    err = new SMBCInterfaces.SMException(ex, "SnapDrive Error: An Error occurred while validating the LUN connection parameters.");
                    SMLogMgr.ReportandLog(err, events);
                    throw err;
                }
                finally
                {
                    if ((sdwevents != null) && (sdProvisionProxy != null))
                    {
                        sdwevents.UnRegister(sdProvisionProxy);
                    }
                }

                // An empty reply is treated as an error, even though validation itself makes no
                // connections.
                if (sdProvConnStorageResponse == null || sdProvConnStorageResponse.ConnectedStorage == null || sdProvConnStorageResponse.ConnectedStorage.Length <= 0)
                {
                    err = new SMBCInterfaces.SMException("SnapDrive LUN Provisioning Service:SDProvisionValidateConnectStorage returned null/empty results");
                    SMLogMgr.ReportandLog(err, events);
                    throw err;
                }
                // This conversion drops only entries that lack LunInformation or message, so it
                // keeps entries that the connect conversion would drop for a missing mount path.
                results = ProcessSDProvisionValidateConnectStorageResponse(sdProvConnStorageResponse);
            }
            catch (SMBCInterfaces.SMException smEx)
            {
                // Already reported where it was thrown, so it is rethrown without a second report.
                throw smEx;
            }
            catch (Exception ex)
            {
                // Wraps and reports failures outside the service call, such as one inside the
                // builder or the conversion.
                err = new SMBCInterfaces.SMException(ex, "An Error occurred while validating the LUN connection parameters for Disaster Recovery");
                SMLogMgr.ReportandLog(err, events);
                throw err;
            }
            finally
            {
                SMLogMgr.Log(TAG + "ValidateLunConnectionParameters" + " - End");
            }
        }

        /// <summary>
        /// Disconnects the luns based on the lun DisConnect Parameters and returns the results for each lun disconnect operation in SMLunDisConnectResults object.
        /// </summary>
        /// <param name="disconnectParam">lun disconnection parameter specification</param> 
        /// <param name="results">output disconnect results</param>
        public void DisconnectLuns(SMBCInterfaces.SMLunDisConnectParam disconnectParam, out SMBCInterfaces.SMLunDisConnectResults results)
        {
            SDProvisionServiceClient sdProvisionProxy = null;
            SDProvisionDisconnectStorageRequest sdProvDisConnStorageParams = null;
            SDProvisionDisconnectStorageResponse sdProvisionDisConnectStorageResponse = null;
            SMBCInterfaces.SMException err = null;

            SmSdwEventSink sdwevents = null;

            results = null;
            // Replaces the null assignment just above, so every early return hands back an empty
            // results object.
            results = new SMLunDisConnectResults();
            try
            {
                SMLogMgr.Log(TAG + "DisconnectLuns" + " - Begin");
                // Rejects null or empty LUN lists before anything is built, and tells the caller
                // through events.
                if (disconnectParam == null || disconnectParam.luns == null || disconnectParam.luns.Count <= 0)
                {
                    SMLogMgr.ReportandLog("LUN Disconnect parameter information is null/empty.", events);
                    return;
                }
                sdProvDisConnStorageParams = null;
                sdProvisionDisConnectStorageResponse = null;
                sdProvisionProxy = null;
                sdwevents = null;

                // Disconnecting takes no host or initiator data. Only storage system, LUN path and
                // mount point are sent.
                sdProvDisConnStorageParams = GetSDProvisionDisConnectStorageRequest(disconnectParam);
                // With a non-empty input list the builder returns one entry per LUN. This check
                // guards against a null builder result.
                if (sdProvDisConnStorageParams == null || sdProvDisConnStorageParams.StorageDisconnectParams == null || sdProvDisConnStorageParams.StorageDisconnectParams.Length <= 0)
                {
                    SMLogMgr.ReportandLog("LUN Disconnect parameter information is null/empty.", events);
                    return;
                }
                try
                {
                    SMLogMgr.Log("BralaDor::SDProvisionServiceClient(Host: " + strHost + ")");
                    // Disconnect also goes to strHost, the same node that ConnectLuns uses.
                    sdProvisionProxy = new SDProvisionServiceClient(strHost);

                    sdwevents = new SmSdwEventSink(events);
                    sdwevents.Register(sdProvisionProxy);
                    SMLogMgr.ReportandLog("Disconnecting LUNs.....", events);
                    // One blocking call for all LUNs. bAbortOnError and the concurrency level come
                    // from disconnectParam through the builder.
                    sdProvisionDisConnectStorageResponse = sdProvisionProxy.channel.SDProvisionDisconnectStorage(sdProvDisConnStorageParams);
                    sdProvisionProxy.CloseServiceChannel();
                }
                catch (FaultException<SDDRInterfaces.SDMessage> ex)
                {
                    err = new SMBCInterfaces.SMException(ex.Detail.SDError, ex.Detail.Message);
                    // The service's text is kept, with a context line and a newline in front of
                    // it.
                    err.Message = "SnapDrive Error: An Error occurred while disconnecting the LUNs.\n" + err.Message;

                    SMLogMgr.ReportandLog(err, events);
                    throw err;
                }
                catch (Exception ex)
                {
                    err = new SMBCInterfaces.SMException(ex, "SnapDrive Error: An Error occurred while disconnecting the LUNs.");
                    SMLogMgr.ReportandLog(err, events);
                    throw err;
                }
                finally
                {
                    if ((sdwevents != null) && (sdProvisionProxy != null))
                    {
                        // Unregisters only when both the proxy and the sink were created, so a
                        // constructor failure does not leave a half-made pair to clean up.
                        sdwevents.UnRegister(sdProvisionProxy);
                    }
                }
                // Checks DisconnectedStorage, the reply field that holds the per-LUN outcomes for
                // this call.
                if (sdProvisionDisConnectStorageResponse == null || sdProvisionDisConnectStorageResponse.DisconnectedStorage == null || sdProvisionDisConnectStorageResponse.DisconnectedStorage.Length <= 0)
                {
                    err = new SMBCInterfaces.SMException("SnapDrive LUN Provisioning Service:DisconnectLUNs returned null/empty results");
                    SMLogMgr.ReportandLog(err, events);
                    throw err;
                }
                // Entries missing any required piece are dropped during conversion, so results can
                // be shorter than the LUN list sent.
                results = ProcessSDProvisionDisConnectStorageResponse(sdProvisionDisConnectStorageResponse); 
            }
            catch (SMBCInterfaces.SMException smEx)
            {
                throw smEx;
            }
            catch (Exception ex)
            {
                // Wraps and reports failures outside the service call, such as in the builder or
                // the conversion.
                err = new SMBCInterfaces.SMException(ex, "An Error occurred while disconnecting the LUNs.");
                SMLogMgr.ReportandLog(err, events);
                throw err;
            }
            finally
            {
                SMLogMgr.Log(TAG + "DisconnectLuns" + " - End");
            }
        }

        /// <summary>
        /// Static helper function to convert SMLunConnectParam object to SnapDrive ProvisionValidateConnectStorageRequest object
        /// </summary>
        /// <param name="params">Input .SMLunConnectParam object</param>
        /// <returns>SDProvisionValidateConnectStorageRequest</returns>
        public static SDProvisionValidateConnectStorageRequest GetSDProvisionValidateConnectStorageRequest(SMLunConnectParam @params, string strHost, ISMWFEngineEvents events)
        {
            StorageConnectParams param = null;
            SMLUNInitiators _lun = null;
            List<string> lstMp = null;
            SMHostInitiator smHostInitiators = null;
            string strNode = null;
            HostInitiatorPorts hInitPorts = null;
            SDInitiatorPort sdInitiator = null;
            SMInitiator smInitiator = null;
            SDProvisionValidateConnectStorageRequest sdProvConnStorageParams = null;
            List<SDInitiatorPort> lstSdInitiators = null;
            List<HostInitiatorPorts> lstHostInitPort = null;
            List<StorageConnectParams> lstStorageParams = null;
            
            _lun = null;
            param = null;
            lstMp = null;
            lstHostInitPort = null;
            smHostInitiators = null;
            strNode = null;
            hInitPorts = null;
            lstSdInitiators = null;
            smInitiator = null;
            sdInitiator = null;

            SMLogMgr.Log(TAG + "GetSDProvisionValidateConnectStorageRequest" + " - Begin");
            // Empty input gives null. ValidateLunConnectionParameters then returns an empty result
            // without calling the service.
            if (@params == null || @params.luns == null || @params.luns.Count <= 0)
            {
                SMLogMgr.Log(TAG + "GetSDProvisionValidateConnectStorageRequest" + " - Invalid Input");
                SMLogMgr.Log(TAG + "GetSDProvisionValidateConnectStorageRequest" + " - End");
                return null;
            }
            sdProvConnStorageParams = new SDProvisionValidateConnectStorageRequest();
            // bAbortOnError and the concurrency level apply to the whole request, not to single
            // LUNs.
            sdProvConnStorageParams.bAbortOnError = @params.bAbortOnError;
            // An unchecked cast, so a negative concurrency level wraps around. For example, -1
            // becomes 4294967295.
            sdProvConnStorageParams.iConcurrencyLevel = (uint)@params.nConcurrencyLevel;

            lstStorageParams = new List<StorageConnectParams>();

            foreach (SMLUNInitiators lun in @params.luns)
            {
                _lun = lun;
                // One StorageConnectParams per input LUN, in input order, until a LUN without
                // initiators ends the build early.
                param = new SDDRInterfaces.StorageConnectParams();
                param.StorageSystemName = _lun.Filer;
                param.LunPath = _lun.FilerPath;
                param.FileSystemParams = new SDDRInterfaces.FileSystemParams();
                // Each LUN sends exactly one mount path, even when MountPoint is null. The length
                // check below therefore always logs a length of 1.
                lstMp = new List<string>();
                lstMp.Add(_lun.MountPoint);
                param.FileSystemParams.MountPaths = lstMp.ToArray();
                
                // Sharing is set once for the whole request, so every LUN gets the same bShareDisk
                // value and the same resource group name.
                param.bShareDisk = @params.bShared;
                param.ClusterGroupParams = new ClusterGroupParams();
                // The cluster resource group is sent only for shared disks. Otherwise it is sent
                // as an empty string.
                if (param.bShareDisk)
                {
                    param.ClusterGroupParams.ClusterResourceGroupName = @params.strResGroup;
                }
                else
                {
                    param.ClusterGroupParams.ClusterResourceGroupName = string.Empty;
                }
                // The description is always sent empty, for shared and non-shared disks alike.
                param.ClusterGroupParams.ClusterGroupDescription = string.Empty;
                param.SnapshotName = _lun.strSnapShot;
                                
                SMLogMgr.Log("StorageSystemName: " + param.StorageSystemName + "  LunPath: " +param.LunPath);
                SMLogMgr.Log("MountPoint: " + _lun.MountPoint);
                if (param.bShareDisk)
                {
                    SMLogMgr.Log("bSharedDisk: Yes" );
                }
                else
                {
                    SMLogMgr.Log("bSharedDisk: No");
                }
                SMLogMgr.Log("ClusterResourceGroupName: "+ param.ClusterGroupParams.ClusterResourceGroupName);
                SMLogMgr.Log("SnapshotName: "+param.SnapshotName);
                if (param.FileSystemParams.MountPaths == null || param.FileSystemParams.MountPaths.Length == 0)
                {
                    SMLogMgr.Log("FileSystemParams->MountPaths is null/empty.");
                }
                else
                {
                    SMLogMgr.Log(string.Format("FileSystemParams->MountPaths Length = {0}", param.FileSystemParams.MountPaths.Length));
                }
                // Hosts with no initiators are skipped. If every host is skipped, InitiatorInfo
                // becomes an empty array rather than null.
                if (_lun.listInitiators != null && _lun.listInitiators.Count > 0)
                {
                    // A fresh list for each LUN, so hosts gathered for one LUN never carry over
                    // into the next one.
                    lstHostInitPort = new List<HostInitiatorPorts>();
                    foreach (SMHostInitiator host in _lun.listInitiators)
                    {
                        smHostInitiators = host;
                        if (smHostInitiators.listInitiators == null || smHostInitiators.listInitiators.Count <= 0)
                        {
                            continue;
                        }

                        // Example: with strHost "NODE1" and hosts "node1" and "NODE2" on a
                        // non-shared disk, node1 is kept because the case-insensitive names match,
                        // and NODE2 is skipped. On a shared disk both are kept.
                        strNode = smHostInitiators.strHost;
                        SMLogMgr.Log("Node: " + strNode);
                        // For a non-shared disk, only the initiators of the node named strHost are
                        // kept, compared case-insensitively. Hosts with a null name are not
                        // filtered out. For a shared disk, every node's initiators are sent.
                        if (@params.bShared == false && (strNode != null) && (strHost != null) && (strNode.ToLower() != strHost.ToLower()))
                        {
                            SMLogMgr.Log("This node is not owner node. Do not add its initiator for LUN connection.");
                            continue;
                        }
                        if (@params.bShared == true)
                        {
                            SMLogMgr.Log("Node(SCC): " + strNode);
                        }
                        // One HostInitiatorPorts per kept host, named by that host's own strHost
                        // value. This name can be null when the owner filter let the host through.
                        hInitPorts = new HostInitiatorPorts();
                        hInitPorts.HostName = strNode;
                        lstSdInitiators = new List<SDInitiatorPort>();
                        foreach (SMInitiator init in smHostInitiators.listInitiators)
                        {
                            smInitiator = init;
                            sdInitiator = new SDInitiatorPort();
                            sdInitiator.InitiatorInfo = new InitiatorInformation();

                            // Every type other than iSCSI is sent as FCP.
                            if (smInitiator.Type == SMInitiatorType.iSCSI)
                            {
                                SMLogMgr.Log("Initiator: " + smInitiator.Initiator + "  Type: iSCSI");
                                sdInitiator.InitiatorInfo.InitiatorType = BralaDor.InitiatorType.iscsi;
                            }
                            else //Default Type = FCP
                            {
                                SMLogMgr.Log("Initiator: " + smInitiator.Initiator + "  Type: FCP");
                                sdInitiator.InitiatorInfo.InitiatorType = BralaDor.InitiatorType.fcp;
                            }
                            // The initiator string is passed on as given, with no format check
                            // against the chosen type.
                            sdInitiator.InitiatorInfo.MappingName = smInitiator.Initiator;
                            lstSdInitiators.Add(sdInitiator);
                        }
                        hInitPorts.InitiatorPorts = lstSdInitiators.ToArray();
                        // A host whose every initiator was kept still becomes a single entry,
                        // holding all of its ports in input order.
                        lstHostInitPort.Add(hInitPorts);
                    }
                    param.InitiatorInfo = lstHostInitPort.ToArray();
                }
                else
                {
                    // Returning here abandons the whole request, not just this LUN.
                    SMLogMgr.ReportandLog("Error: There is no Initiator specified on the storeage system [" + _lun.Filer + "]", events);
                    return null;
                }

                // Reached only for LUNs that had an initiator list. The early return above makes
                // this request all or nothing.
                lstStorageParams.Add(param);
            }
            // Sent in the same order as @params.luns, so entry positions match the caller's list.
            sdProvConnStorageParams.StorageConnectParams = lstStorageParams.ToArray();

            SMLogMgr.Log(TAG + "GetSDProvisionValidateConnectStorageRequest" + " - End");
            return sdProvConnStorageParams;
        }

        /// <summary>
        /// Static helper function to convert SnapDrive ProvisionValidateConnectStorageResponse object to SMLunConnectResults object
        /// </summary>
        /// <param name="response">Input: SnapDrive ProvisionValidateConnectStorageResponse object</param>
        /// <returns>SMLunConnectResults</returns>
        public static SMLunConnectResults ProcessSDProvisionValidateConnectStorageResponse(SDProvisionValidateConnectStorageResponse response)
        {
            SMLunConnectResults results = null;
            ConnectedStorage connectStorageObj = null;
            string strMountPath = null;
            SMLunConnectResult result = null;
            ConnectedStorage[] connectedStorage = null;

            try
            {
                SMLogMgr.Log(TAG + "ProcessSDProvisionValidateConnectStorageResponse" + " - Begin");
                // Returns null rather than an empty result for a missing or empty reply.
                // ValidateLunConnectionParameters checks that case before calling.
                if (response == null || response.ConnectedStorage == null || response.ConnectedStorage.Length <= 0)
                {
                    return null;
                }
                results = new SMLunConnectResults();
                connectedStorage = response.ConnectedStorage;
                foreach (ConnectedStorage obj in connectedStorage)
                {
                    connectStorageObj = obj;
                    // Drops entries that lack LunInformation or message, without logging them. A
                    // missing mount path is not a reason to drop an entry here and only leaves
                    // MountPoint empty.
                    if (connectStorageObj.LunInformation == null || connectStorageObj.message == null)
                    {
                        continue;
                    }
                    strMountPath = string.Empty;
                    // Only the first mount path is used. It becomes an empty string when there is
                    // none.
                    if (connectStorageObj.HostFileSystem != null && connectStorageObj.HostFileSystem.MountPaths != null && connectStorageObj.HostFileSystem.MountPaths.Length > 0 && string.IsNullOrEmpty(connectStorageObj.HostFileSystem.MountPaths[0]) == false)
                    {
                        strMountPath = connectStorageObj.HostFileSystem.MountPaths[0];
                    }
                    result = new SMLunConnectResult();
                    // SDError is cast directly to SmSdOpStatus, so the numeric values of the two
                    // enums must line up.
                    result.status = (SMBCInterfaces.SmSdOpStatus)connectStorageObj.message.SDError;
                    // The service's message text is copied as is, so it can be null or empty even
                    // when the status is OK.
                    result.strMsg = connectStorageObj.message.Message;
                    result.lun.Filer = connectStorageObj.LunInformation.StorageSystemName;
                    result.lun.MountPoint = strMountPath;
                    result.lun.FilerPath = string.Empty;
                    // FilerPath is filled with the storage volume name, not the LUN path. It is
                    // empty when the reply has no volume name.
                    if (string.IsNullOrEmpty(connectStorageObj.LunInformation.StorageVolumeName) == false)
                    {
                        result.lun.FilerPath = connectStorageObj.LunInformation.StorageVolumeName;
                    }
                    // Results follow the reply's order, minus the dropped entries.
                    results.connectionResults.Add(result);
                    SMLogMgr.Log("Storage System: " + result.lun.Filer + " Lun: " + result.lun.FilerPath + " MP: " + result.lun.MountPoint);
                    SMLogMgr.Log("Msg: " + result.strMsg);
                    // These branches only write to the log. A status outside the four named values
                    // is still stored in results but gets no status line.
                    if (result.status == SMBCInterfaces.SmSdOpStatus.OK)
                    {
                        SMLogMgr.Log("Status: OK");
                    }
                    else if (result.status == SMBCInterfaces.SmSdOpStatus.ERR)
                    {
                        SMLogMgr.Log("Status: ERR");
                    }
                    else if (result.status == SMBCInterfaces.SmSdOpStatus.NOP)
                    {
                        SMLogMgr.Log("Status: NOP");
                    }
                    else if (result.status == SMBCInterfaces.SmSdOpStatus.Pending)
                    {
                        SMLogMgr.Log("Status: Pending");
                    }
                }
            }
            finally
            {
                SMLogMgr.Log(TAG + "ProcessSDProvisionValidateConnectStorageResponse" + " - End");
            }
            return results;
        }

        /// <summary>
        /// Static helper function to convert SMLunConnectParam object to SnapDrive ProvisionConnectStorageRequest object
        /// </summary>
        /// <param name="params">Input .SMLunConnectParam object</param>
        /// <returns>SDProvisionConnectStorageRequest</returns>
        public static SDProvisionConnectStorageRequest GetSDProvisionConnectStorageRequest(SMLunConnectParam @params, string strHost, ISMWFEngineEvents events)
        {
            StorageConnectParams param = null;
            SMLUNInitiators _lun = null;
            List<string> lstMp = null;
            SMHostInitiator smHostInitiators = null;
            string strNode = null;
            HostInitiatorPorts hInitPorts = null;
            SDInitiatorPort sdInitiator = null;
            SMInitiator smInitiator = null;
            SDProvisionConnectStorageRequest sdProvConnStorageParams = null;
            List<SDInitiatorPort> lstSdInitiators = null;
            List<HostInitiatorPorts> lstHostInitPort = null;
            List<StorageConnectParams> lstStorageParams = null;

            _lun = null;
            param = null;
            lstMp = null;
            lstHostInitPort = null;
            smHostInitiators = null;
            strNode = null;
            hInitPorts = null;
            lstSdInitiators = null;
            smInitiator = null;
            sdInitiator = null;
            
            SMLogMgr.Log(TAG + "GetSDProvisionConnectStorageRequest" + " - Begin");
            // Empty input gives null, and ConnectLuns then returns its empty result without
            // calling the service.
            if (@params == null || @params.luns == null || @params.luns.Count <= 0)
            {
                SMLogMgr.Log(TAG + "GetSDProvisionConnectStorageRequest" + " - Invalid Input");
                SMLogMgr.Log(TAG + "GetSDProvisionConnectStorageRequest" + " - End");
                return null;
            }
            sdProvConnStorageParams = new SDProvisionConnectStorageRequest();
            sdProvConnStorageParams.bAbortOnError = @params.bAbortOnError;
            // Same unchecked cast as in the validate builder, so a negative level turns into a
            // large unsigned value.
            sdProvConnStorageParams.iConcurrencyLevel = (uint)@params.nConcurrencyLevel;
            
            lstStorageParams = new List<StorageConnectParams>();

            // Mirrors the validate builder field for field. The only difference is how a LUN
            // without initiators is handled below.
            foreach (SMLUNInitiators lun in @params.luns)
            {
                _lun = lun;
                param = new SDDRInterfaces.StorageConnectParams();
                param.StorageSystemName = _lun.Filer;
                param.LunPath = _lun.FilerPath;
                param.FileSystemParams = new SDDRInterfaces.FileSystemParams();
                lstMp = new List<string>();
                lstMp.Add(_lun.MountPoint);
                // Always exactly one mount path per LUN, even when MountPoint is null.
                param.FileSystemParams.MountPaths = lstMp.ToArray();

                param.bShareDisk = @params.bShared;
                param.ClusterGroupParams = new ClusterGroupParams();
                if (param.bShareDisk)
                {
                    param.ClusterGroupParams.ClusterResourceGroupName = @params.strResGroup;
                }
                else
                {
                    param.ClusterGroupParams.ClusterResourceGroupName = string.Empty;
                }
                param.ClusterGroupParams.ClusterGroupDescription = string.Empty; 
                
                param.SnapshotName = _lun.strSnapShot;
                
                                
                SMLogMgr.Log("StorageSystemName: " + param.StorageSystemName + "  LunPath: "+param.LunPath);
                SMLogMgr.Log("MountPoint: " + _lun.MountPoint);
                if (param.bShareDisk)
                {
                    SMLogMgr.Log("bShareDisk: Yes");
                }
                else
                {
                    SMLogMgr.Log("bShareDisk: No");
                }
                SMLogMgr.Log("ClusterResourceGroupName: " + param.ClusterGroupParams.ClusterResourceGroupName);
                SMLogMgr.Log("SnapshotName: " + param.SnapshotName);
                if (param.FileSystemParams.MountPaths == null || param.FileSystemParams.MountPaths.Length == 0)
                {
                    SMLogMgr.Log("FileSystemParams->MountPaths is null/empty.");
                }
                else
                {
                    SMLogMgr.Log(string.Format("FileSystemParams->MountPaths Length = {0}", param.FileSystemParams.MountPaths.Length));
                }                
                if (_lun.listInitiators != null && _lun.listInitiators.Count > 0)
                {                    
                    lstHostInitPort = new List<HostInitiatorPorts>();
                    foreach (SMHostInitiator host in _lun.listInitiators)
                    {
                        smHostInitiators = host;
                        if (smHostInitiators.listInitiators == null || smHostInitiators.listInitiators.Count <= 0)
                        {
                            continue;
                        }
                        strNode = smHostInitiators.strHost;
                        SMLogMgr.Log("Node: " + strNode);
                        
                        // Same owner filter as in the validate builder. On a non-shared disk, only
                        // the host whose name matches strHost, ignoring case, sends its
                        // initiators.
                        if ((@params.bShared == false) && (strNode != null) && (strHost != null) && (strNode.ToLower() != strHost.ToLower()))
                        {
                            SMLogMgr.Log(strNode + " is not owner node. Do not add its initiator for LUN connection.");
                            continue;
                        }
                        if (@params.bShared == true)
                        {
                            SMLogMgr.Log("Node(SCC): " + strNode);
                        }
                        hInitPorts = new HostInitiatorPorts();
                        // The host name goes out as given in the input, not lowered, even though
                        // the comparison above ignored case.
                        hInitPorts.HostName = strNode;
                        lstSdInitiators = new List<SDInitiatorPort>();
                        foreach (SMInitiator init in smHostInitiators.listInitiators)
                        {
                            smInitiator = init;
                            sdInitiator = new SDInitiatorPort();
                            sdInitiator.InitiatorInfo = new InitiatorInformation();
                            if (smInitiator.Type == SMInitiatorType.iSCSI)
                            {
                                SMLogMgr.Log("Initiator: " + smInitiator.Initiator + "  Type: iSCSI");
                                sdInitiator.InitiatorInfo.InitiatorType = BralaDor.InitiatorType.iscsi;                                
                            }
                            else //Default Type = FCP
                            {
                                SMLogMgr.Log("Initiator: " + smInitiator.Initiator + "  Type: FCP");
                                sdInitiator.InitiatorInfo.InitiatorType = BralaDor.InitiatorType.fcp;                                
                            }
                            sdInitiator.InitiatorInfo.MappingName = smInitiator.Initiator;
                            lstSdInitiators.Add(sdInitiator);                            
                        }
                        hInitPorts.InitiatorPorts = lstSdInitiators.ToArray();
                        lstHostInitPort.Add(hInitPorts);                        
                    }
                    // If every host was skipped, InitiatorInfo becomes an empty array rather than
                    // null.
                    param.InitiatorInfo = lstHostInitPort.ToArray();
                }
                else
                {
                    // Unlike the validate builder, a LUN without initiator lists is still sent.
                    // The error is reported, and InitiatorInfo is left unset on that entry.
                    SMLogMgr.ReportandLog("Error: There is no Initiator specified on the storeage system [" + _lun.Filer + "]", events);
                }

                // Reached for every LUN, so the request always has as many entries as
                // @params.luns.
                lstStorageParams.Add(param);
            }
            sdProvConnStorageParams.StorageConnectParams = lstStorageParams.ToArray();
            
            SMLogMgr.Log(TAG + "GetSDProvisionConnectStorageRequest" + " - End");
            return sdProvConnStorageParams;
        }

        /// <summary>
        /// Static helper function to convert SnapDrive ProvisionConnectStorageResponse object to SMLunConnectResults object
        /// </summary>
        /// <param name="response">Input: SnapDrive ProvisionConnectStorageResponse object</param>
        /// <returns>SMLunConnectResults</returns>
        public static SMLunConnectResults ProcessSDProvisionConnectStorageResponse(SDProvisionConnectStorageResponse response)
        {
            SMLunConnectResults results = null;
            ConnectedStorage connectStorageObj = null;
            string strMountPath = null;
            SMLunConnectResult result = null;
            ConnectedStorage[] connectedStorage = null;
            // Reset for each entry below, so one bad entry does not mark the next one as bad.
            bool bValidResponse = true;

            try
            {
                SMLogMgr.Log(TAG + "ProcessSDProvisionConnectStorageResponse" + " - Begin");
                // Returns null for a missing or empty reply. ConnectLuns has already thrown for
                // that case before calling.
                if (response == null || response.ConnectedStorage == null || response.ConnectedStorage.Length <= 0)
                {
                    return null;
                }
                results = new SMLunConnectResults();
                connectedStorage = response.ConnectedStorage;
                foreach (ConnectedStorage obj in connectedStorage)
                {
                    connectStorageObj = obj;

                    bValidResponse = true;
                    // The checks run in order and stop at the first failure, so the log names only
                    // the first missing piece of an entry.
                    if (connectStorageObj.LunInformation == null)
                    {
                        SMLogMgr.Log("Error: LunInformation is null");
                        bValidResponse = false;
                    }
                    else if (connectStorageObj.message == null)
                    {
                        SMLogMgr.Log("Error: message is null");
                        bValidResponse = false;
                    }
                    else if (connectStorageObj.HostFileSystem == null)
                    {
                        SMLogMgr.Log("Error: hostfilesystem is null");
                        bValidResponse = false;
                    }
                    else if(connectStorageObj.HostFileSystem.MountPaths == null)
                    {
                        SMLogMgr.Log("Error: hostfilesystem::mountpaths is null");
                        bValidResponse = false;
                    }
                    else if (connectStorageObj.HostFileSystem.MountPaths.Length <= 0)
                    {
                        SMLogMgr.Log("Error: hostfilesystem::mountpaths->Length <= 0");
                        bValidResponse = false;
                    }
                    if (!bValidResponse)
                    {
                        SMLogMgr.Log("SDProvisionConnectStorageResponse object is in invalid state.Processing the rest of the response objects.");
                        // Skips the entry rather than failing the whole conversion, so the other
                        // LUNs still get results.
                        continue;
                    }
                    
                    strMountPath = string.Empty;
                    // After the checks above, only an empty first mount path can still leave
                    // strMountPath empty.
                    if (connectStorageObj.HostFileSystem != null && connectStorageObj.HostFileSystem.MountPaths != null && connectStorageObj.HostFileSystem.MountPaths.Length > 0 && string.IsNullOrEmpty(connectStorageObj.HostFileSystem.MountPaths[0]) == false)
                    {
                        strMountPath = connectStorageObj.HostFileSystem.MountPaths[0];
                    }
                   
                    result = new SMLunConnectResult();
                    // Numeric cast of the service's error code, relying on the same matching
                    // values as in the validate conversion.
                    result.status = (SMBCInterfaces.SmSdOpStatus)connectStorageObj.message.SDError;
                    result.strMsg = connectStorageObj.message.Message;
                    result.lun.Filer = connectStorageObj.LunInformation.StorageSystemName;
                    result.lun.MountPoint = strMountPath;
                    result.lun.FilerPath = string.Empty;
                    if (string.IsNullOrEmpty(connectStorageObj.LunInformation.StorageVolumeName) == false)
                    {
                        // As in the validate conversion, FilerPath receives the storage volume
                        // name rather than the LUN path.
                        result.lun.FilerPath = connectStorageObj.LunInformation.StorageVolumeName;
                    }
                    // Example: a reply with three entries where the second has no HostFileSystem
                    // gives two results, for the first and third entries.
                    results.connectionResults.Add(result);
                }
            }
            finally
            {
                SMLogMgr.Log(TAG + "ProcessSDProvisionConnectStorageResponse" + " - End");
            }
            return results;
        }

        /// <summary>
        /// One disconnect entry per LUN, carrying a single mount path. The mount point is sent even
        /// when it is null. Returns null for empty input.
        /// </summary>
        public static SDProvisionDisconnectStorageRequest GetSDProvisionDisConnectStorageRequest(SMLunDisConnectParam @params)
        {
            StorageDisconnectParams storageParams = null;
            SmLun lun = null;
            SDProvisionDisconnectStorageRequest request = null;

            List<string> lstMountPaths = null;
            List<StorageDisconnectParams> lstStorageParams = null;

            lun = null;
            storageParams = null;
            lstMountPaths = null;
            SMLogMgr.Log(TAG + "GetSDProvisionDisConnectStorageRequest" + " - Begin");
            // Empty input gives null, and DisconnectLuns reports it and returns an empty result.
            if (@params == null || @params.luns == null || @params.luns.Count <= 0)
            {
                SMLogMgr.Log(TAG + "GetSDProvisionDisConnectStorageRequest" + " - Invalid Input");
                SMLogMgr.Log(TAG + "GetSDProvisionDisConnectStorageRequest" + " - End");
                return null;
            }
            request = new SDProvisionDisconnectStorageRequest();
            request.bAbortOnError = @params.bAbortOnError;
            // An unchecked cast, so a negative concurrency level wraps around to a large value.
            request.iConcurrencyLevel = (uint)@params.nConcurrencyLevel;

            lstStorageParams = new List<StorageDisconnectParams>();
            SMLogMgr.Log(string.Format("iConcurrencyLevel: {0}", request.iConcurrencyLevel));
            // Each element is a plain SmLun, not an SMLUNInitiators, so there is no initiator or
            // sharing data to send.
            foreach (SmLun _lun in @params.luns)
            {
                lun = _lun;

                storageParams = new StorageDisconnectParams();
                storageParams.FileSystemName = new FileSystemParams();
                lstMountPaths = new List<string>();
                lstMountPaths.Add(lun.MountPoint);
                storageParams.FileSystemName.MountPaths = lstMountPaths.ToArray();
                storageParams.StorageSystem = lun.Filer;
                // FilerPath is sent as the LUN path here, while the response conversions put the
                // storage volume name into FilerPath.
                storageParams.LunPath = lun.FilerPath;

                // Added before the logging below, one entry per input LUN, in input order.
                lstStorageParams.Add(storageParams);
                SMLogMgr.Log("StorageSystem: "+lun.Filer + "  LunPath: "+lun.FilerPath);
                SMLogMgr.Log("MountPoint   : " + lun.MountPoint);
                // With exactly one path per entry, this always logs a length of 1.
                if (storageParams.FileSystemName.MountPaths == null || storageParams.FileSystemName.MountPaths.Length == 0)
                {
                    SMLogMgr.Log("FileSystemParams->MountPaths is null/empty.");
                }
                else
                {
                    SMLogMgr.Log(string.Format("FileSystemParams->MountPaths Length = {0}", storageParams.FileSystemName.MountPaths.Length));
                }
            }
            request.StorageDisconnectParams = lstStorageParams.ToArray();
            
            SMLogMgr.Log(TAG + "GetSDProvisionDisConnectStorageRequest" + " - End");
            return request;
        }

        /// <summary>
        /// The service reports disconnected storage using the ConnectedStorage type. Entries are
        /// checked and skipped exactly as in the connect conversion, and FilerPath again holds the
        /// storage volume name.
        /// </summary>
        public static SMLunDisConnectResults ProcessSDProvisionDisConnectStorageResponse(SDProvisionDisconnectStorageResponse response)
        {
            SMLunDisConnectResults results = null;
            ConnectedStorage cStorage = null;
            string strMountPath = null;
            SMLunDisConnectResult result = null;
            ConnectedStorage[] cSArray = null;
            bool bValidResponse = true;

            try
            {
                SMLogMgr.Log(TAG + "ProcessSDProvisionDisConnectStorageResponse" + " - Begin");

                // Returns null for a missing or empty reply. DisconnectLuns checks the same
                // condition before calling.
                if (response == null || response.DisconnectedStorage == null || response.DisconnectedStorage.Length <= 0)
                {
                    return null;
                }
                results = new SMLunDisConnectResults();
                cSArray = response.DisconnectedStorage;
                foreach (ConnectedStorage obj in cSArray)
                {
                    cStorage = obj;
                    // Reset for each entry, so a bad entry does not mark the next one as bad.
                    bValidResponse = true;
                    if (cStorage.LunInformation == null)
                    {
                        SMLogMgr.Log("Error: LunInformation is null");
                        bValidResponse = false;
                    }
                    else if (cStorage.message == null)
                    {
                        SMLogMgr.Log("Error: message is null");
                        bValidResponse = false;
                    }
                    else if (cStorage.HostFileSystem == null)
                    {
                        SMLogMgr.Log("Error: hostfilesystem is null");
                        bValidResponse = false;
                    }
                    else if (cStorage.HostFileSystem.MountPaths == null)
                    {
                        SMLogMgr.Log("Error: hostfilesystem::mountpaths is null");
                        bValidResponse = false;
                    }
                    else if (cStorage.HostFileSystem.MountPaths.Length <= 0)
                    {
                        SMLogMgr.Log("Error: hostfilesystem::mountpaths->Length <= 0");
                        bValidResponse = false;
                    }
                    if (!bValidResponse)
                    {
                        SMLogMgr.Log("SDProvisionDisConnectStorageResponse object is in invalid state.Processing the rest of the response objects.");
                        // Skips only this entry, so the other LUNs still get results.
                        continue;
                    }

                    strMountPath = string.Empty;
                    if (cStorage.HostFileSystem != null && cStorage.HostFileSystem.MountPaths != null && cStorage.HostFileSystem.MountPaths.Length > 0 && string.IsNullOrEmpty(cStorage.HostFileSystem.MountPaths[0]) == false)
                    {
                        strMountPath = cStorage.HostFileSystem.MountPaths[0];
                    }
                    result = new SMLunDisConnectResult();
                    // Numeric cast of the service's error code, relying on the two enums sharing
                    // values.
                    result.status = (SMBCInterfaces.SmSdOpStatus)cStorage.message.SDError;
                    result.strMsg = cStorage.message.Message;
                    result.lun.Filer = cStorage.LunInformation.StorageSystemName;
                    result.lun.MountPoint = strMountPath;
                    result.lun.FilerPath = string.Empty;
                    if (string.IsNullOrEmpty(cStorage.LunInformation.StorageVolumeName) == false)
                    {
                        result.lun.FilerPath = cStorage.LunInformation.StorageVolumeName;
                    }
                    // Example: a reply with two entries where one has an empty MountPaths array
                    // gives one result.
                    results.disconnectResults.Add(result);
                }
            }
            finally
            {
                SMLogMgr.Log(TAG + "ProcessSDProvisionDisConnectStorageResponse" + " - End");
            }
            return results;
        }

        /// <summary>
        /// Maps each volume snapshot entry to one restore parameter, in list order, and returns the
        /// request. It returns null when there is nothing to map.
        /// </summary>
        public static SDSnapshotRestoreRequest GetSDSnapshotRestoreRequest(SMRestoreData smRestoreData)
        {
            List<SnapShotRestoreParam> lstSdSnapRestoreParam = null;
            SnapShotRestoreParam param = null;
            SMVolumeSnapshotInfo volInfo = null;
            SDSnapshotRestoreRequest sdSnapshotRestoreRequest = null;
           
            volInfo = null;
            param = null;
            try
            {
                SMLogMgr.Log(TAG + "GetSDSnapshotRestoreRequest" + " - Begin");
                // Returns null for empty input. The caller treats that the same as a request with
                // no volumes.
                if (smRestoreData == null || smRestoreData.lstVolSnapShotInfo == null || smRestoreData.lstVolSnapShotInfo.Count <= 0)
                {
                    return null;
                }

                sdSnapshotRestoreRequest = new SDSnapshotRestoreRequest();
                lstSdSnapRestoreParam = new List<SnapShotRestoreParam>();
                // Indexed loop over the list, so entries go out in the caller's order and the
                // reply can be matched back by position or by name.
                for (int i = 0; i < smRestoreData.lstVolSnapShotInfo.Count; ++i)
                {
                    volInfo = smRestoreData.lstVolSnapShotInfo[i];
                    param = new SnapShotRestoreParam();
                    param.StorageSystemName = volInfo.strStorageSystem;
                    param.StorageVolumeName = volInfo.strVolume;
                    param.SnapShotName = volInfo.strSnapshot;
                    // Every request is volume-based with force set. No per-volume choice is passed
                    // through.
                    param.bVolumeBasedRestore = true;
                    param.bForce = true;
                    lstSdSnapRestoreParam.Add(param);
                }
                // Sent in the same order as lstVolSnapShotInfo.
                sdSnapshotRestoreRequest.SnapshotRestoreParams = lstSdSnapRestoreParam.ToArray();
                // bAbortOnError is the only option taken from the input as a whole. Storage
                // system, volume and snapshot names are copied per entry without checks.
                sdSnapshotRestoreRequest.bAbortOnError = smRestoreData.bAbortOnError;
            }
            finally
            {
                SMLogMgr.Log(TAG + "GetSDSnapshotRestoreRequest" + " - End");
            }
            return sdSnapshotRestoreRequest;
        }

        /// <summary>
        /// Converts every reply entry into one SmSnapshotRestoreResult, in order and without
        /// skipping any. It returns null for a missing or empty reply, which VolumeSnapRestore
        /// checks before calling.
        /// </summary>
        public static List<SmSnapshotRestoreResult> ProcessSDSnapshotRestoreResults(SDSnapshotRestoreResponse response)
        {
            List<SmSnapshotRestoreResult> lstResults = null;
            SnapShotRestoreParam[] snapParams = null;
            SnapShotRestoreParam param = null;
            SmSnapshotRestoreResult result = null;
            
            snapParams = null;
            param = null;
            result = null;
            try
            {
                SMLogMgr.Log(TAG + "ProcessSDSnapshotRestoreResults" + " - Begin");
                if (response == null || response.SnapshotRestoreParams == null || response.SnapshotRestoreParams.Length <= 0)
                {
                    return null;
                }
                lstResults = new List<SmSnapshotRestoreResult>();
                snapParams = response.SnapshotRestoreParams;
                for (int i = 0; i < snapParams.Length; ++i)
                {
                    param = snapParams[i];
                    result = new SmSnapshotRestoreResult();
                    // Entries without a message count as no-op with an empty description. When a
                    // message exists, its numeric SDError is cast straight to SmSdOpStatus, so the
                    // two enums must share values.
                    result.status = SMBCInterfaces.SmSdOpStatus.NOP;
                    result.strErrDescription = string.Empty;
                    if (param.Message != null)
                    {
                        // The status is taken from the message even when the message text is
                        // empty.
                        result.status = (SMBCInterfaces.SmSdOpStatus)param.Message.SDError;
                        if (string.IsNullOrEmpty(param.Message.Message) == false)
                        {
                            result.strErrDescription = param.Message.Message;
                        }
                    }
                    // Names are copied from the reply entry, not from the request, so they show
                    // what the service reported back.
                    result.strSnapshotName = param.SnapShotName;
                    result.strStorageSystemName = param.StorageSystemName;
                    result.strVolumeName = param.StorageVolumeName;

                    lstResults.Add(result);
                }
            }
            finally
            {
                SMLogMgr.Log(TAG + "ProcessSDSnapshotRestoreResults" + " - End");
            }
            return lstResults;
        }
        
        /// <summary>
        /// Picks the disk whose mount point is the longest case-insensitive prefix of the file
        /// path. For example, with mount points "C:\" (length 3) and "C:\Data\Logs\" (length 13),
        /// the path "C:\Data\Logs\a.ldf" matches both, and the 13-character one wins. Returns true
        /// if any mount point matched. A mount point of length zero matches every path and sets the
        /// result to true, but it cannot replace a longer match and on its own leaves lun null. A
        /// null MountPoint throws.
        /// </summary>
        public static bool GetDiskNameByFilePath(string strFilePath, List<SMBCInterfaces.SMLUNInitiators> pVldList, out SMBCInterfaces.SMLUNInitiators lun)
        {
            string strPath = null;
            int nLength = 0;
            int nMaxLength = 0;
            // Unsigned index. In the loop test it is compared with Count after both are widened to
            // long, and it is cast to int for each lookup.
            uint i = 0;

            SMLogMgr.Log(TAG + "GetDiskNameByFilePath" + " - Begin");
            // A null or empty path, or an empty list, returns false with lun set to null.
            if (string.IsNullOrEmpty(strFilePath) || pVldList == null || pVldList.Count <= 0)
            {
                lun = null;
                SMLogMgr.Log(TAG + "GetDiskNameByFilePath" + " - End");
                return false;
            }

            // Stays null until a mount point longer than the previous best matches.
            lun = null;
            bool bFound =false;

            for (i = 0; i < pVldList.Count; i ++)
            {
                strPath = strFilePath;
                nLength = pVldList[(int)i].MountPoint.Length;
                // When the mount point is longer than the file path, the whole path is compared
                // instead. It can then match only if the two are equal apart from case.
                if (nLength <= strFilePath.Length)
                {
                    // Example: mount point "D:\" (length 3) and path "d:\x.mdf" give the prefix
                    // "d:\", which matches after lowering.
                    strPath = strFilePath.Substring(0, nLength);
                }
                // Both sides are lowered the same way before comparing, so case never affects the
                // match.
                if (pVldList[(int)i].MountPoint.ToLower() == strPath.ToLower())
                {
                    bFound = true;
                    // The strict comparison keeps the first entry among mount points of equal
                    // length.
                    if (nMaxLength < nLength)
                    {
                        nMaxLength = nLength;
                        lun = pVldList[(int)i];
                    }
                }
            }
            SMLogMgr.Log(TAG + "GetDiskNameByFilePath" + " - End");
            // Can be true while lun is still null, when the only match was a mount point of length
            // zero.
            return bFound;
        }

        #region IDisposable Members

        /// <summary>
        /// There are no resources to release. Dispose exists so callers can use the manager in a
        /// using block.
        /// </summary>
        protected virtual void Dispose(bool bDisposeManagedResources)
        {
            // The flag tells an explicit Dispose call apart from finalization. Neither path has
            // anything to release here.
            if (bDisposeManagedResources)
            {
                // Dispose managed resources
            }
        }

        /// <summary>
        /// Implements the IDisposable interface
        /// </summary>
        public void Dispose()
        {
            // Passes true because this is the explicit dispose path.
            this.Dispose(true);                        
            // Tells the runtime that finalization is not needed for this object once Dispose has
            // run.
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
