/*
 * Wraps the local SDSnapMirrorServiceClient so callers can query, break, resync and release mirror
 * relationships using the program's own types: SMMirrorId, SMSnapMirror and
 * SMVolumeSnapMirrorInfo. The service-calling methods share one path. A static Get...Request
 * helper builds the request, a proxy is opened to Environment.MachineName and usually given an
 * SmSdwEventSink, and a single call is made. A static Process...Response helper then converts the
 * reply, mapping each relationship status through a GetSMSnapMirror overload. Service faults and
 * other errors become SMException, are reported through SMLogMgr.ReportandLog with the shared
 * events sink, and are rethrown. Locations move between "system:volume" strings and StorageVolume
 * pairs, and matching between them ignores case.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ServiceModel;
using SMBCInterfaces;
using BralaDor;
using BralaDor.SDSnapRemote_10;

namespace SMBCCommonLib {
    public partial class SMReplicationMgr : IDisposable {
        /// <summary>
        /// Event sink handed to every SMLogMgr.ReportandLog call and to each SmSdwEventSink created
        /// here; it stays null when the parameterless constructor is used.
        /// </summary>
        public ISMWFEngineEvents events;
        public SMReplicationMgr(ISMWFEngineEvents eventSink) {
            this.events = eventSink;
        }

        /// <summary>
        /// Leaves events null, so every ReportandLog call and SmSdwEventSink made by this instance
        /// receives a null sink.
        /// </summary>
        public SMReplicationMgr() {
        }

        /// <summary>
        /// Reports mirror status per storage volume, with volumes given as "system:volume" strings.
        /// Null or empty input returns an empty list without contacting the service. Otherwise one
        /// status call is made and the returned relationships are grouped under each volume by
        /// ProcessGetSnapMirrorStatusResponse. Unlike the other service calls, no event sink is
        /// registered on the proxy.
        /// </summary>
        public void GetSnapMirrorInfoforVolumes(List<string> lstWaflVolumes, out List<SMVolumeSnapMirrorInfo> volSnapMirrorInfo) {
            // The logger is named from the namespace, class and current method name joined with
            // "::", and the using block disposes it on every exit path, including thrown
            // exceptions.
            using (SmLog logger = new SmLog(string.Join("::", "SMBCCommonLib", "SMReplicationMgr", System.Reflection.MethodInfo.GetCurrentMethod().Name))) {
                try {
                    // The out list is assigned first so the early return below hands back an empty
                    // list rather than an unassigned value.
                    volSnapMirrorInfo = new List<SMVolumeSnapMirrorInfo>();
                    if (lstWaflVolumes == null || lstWaflVolumes.Count <= 0) {
                        return;
                    }

                    SDSnapmirrorGetStatusRequest request = null;
                    SDSnapmirrorGetStatusResponse response = null;
                    SMException smError = null;
                    FaultException<SDMessage> sdFaultException = null;
                    SMException eSM = null;
                    // Each string is split into a StorageVolume by StorageVolumeInfo; a string
                    // without exactly one colon becomes a null entry in the request.
                    request = GetSnapMirrorStatusRequest(lstWaflVolumes);
                    SDSnapMirrorServiceClient proxy = null;
                    try {
                        // The proxy is addressed by the local machine name, so the request goes to
                        // the service instance on this host.
                        proxy = new SDSnapMirrorServiceClient(Environment.MachineName);
                        response = proxy.channel.SDSnapmirrorGetStatus(request);
                    }
                    catch (FaultException<SDMessage> faultEx) {
                        sdFaultException = faultEx;
                        smError = new SMException(sdFaultException.Detail.SDError, sdFaultException.Detail.Message);
                        smError.Message = "SnapDrive Error: An Error occurred while retrieving the SnapMirror Status Information.\n" + smError.Message;
                        SMLogMgr.ReportandLog(smError, this.events);
                        throw smError;
                    }
                    catch (Exception  e) {
                        eSM = new SMException(e, "SnapDrive Error: An Error occurred while retrieving the SnapMirror Status Information.");
                        SMLogMgr.ReportandLog(eSM, this.events);
                        throw eSM;
                    }
                    finally {
                        if (proxy != null) {
                            try {
                                proxy.CloseServiceChannel();
                            }
                            catch (Exception closeEx) {
                                SMLogMgr.Log("Closing the service channel failed. Details: " + closeEx.Message);
                            }
                        }
                    }

                    // A call that succeeds but returns no volume entries is treated as an error,
                    // because the request named at least one volume by this point.
                    if (response == null || response.StorageVolumeSnapMirrorStatus == null || response.StorageVolumeSnapMirrorStatus.Length <= 0) {
                        SMException ex = new SMException("SnapDrive SnapMirror Management Service: SDSnapmirrorGetStatus returned null/empty results");
                        SMLogMgr.ReportandLog(ex, this.events);
                        throw ex;
                    }
                    // Replaces the empty list with one entry per volume returned by the service.
                    volSnapMirrorInfo = ProcessGetSnapMirrorStatusResponse(response);

                }
                catch (SMException  smex) {
                    throw smex;
                }
                catch (Exception ex) {
                    SMException sme = new SMException(ex, "An Error occurred while retrieving the SnapMirror Status Information.");
                    SMLogMgr.ReportandLog(sme, this.events);
                    throw sme;
                }
            }
        }

        /// <summary>
        /// Resolves the current status of specific mirror relationships given as SMMirrorId. Status
        /// is queried for the destination volumes, and each requested mirror is matched against the
        /// returned relationships. A mirror with no match comes back as an entry with
        /// bValidSnapMirror false, so the list holds one entry per input mirror before the
        /// source-based retry runs.
        /// </summary>
        public void GetSnapMirrorInfo(List<SMMirrorId> lstMirrors, out List<SMSnapMirror> lstMirrorStatus) {
            using (SmLog logger = new SmLog(string.Join("::", "SMBCCommonLib", "SMReplicationMgr", System.Reflection.MethodInfo.GetCurrentMethod().Name))) {
                try {
                    lstMirrorStatus = new List<SMSnapMirror>();
                    if (lstMirrors == null || lstMirrors.Count <= 0) {
                        // Null or empty input is reported to the sink and returns an empty list;
                        // it is not treated as an error.
                        SMLogMgr.ReportandLog("[SMReplicationMgr::GetSnapMirrorInfo] Input list of mirrors is null/empty.", this.events);
                        return;
                    }
                    // Only destination volumes go into the status query; relationships found under
                    // them are matched to mirrors in ProcessGetSnapMirrorStatusResponseEx.
                    List<string> destVolList = SMMirrorId.GetDestinationVolumes(lstMirrors);
                    // When no destination volumes can be derived, the method reports it and
                    // returns an empty list instead of sending an empty request.
                    if (destVolList == null || destVolList.Count <= 0) {
                        SMLogMgr.ReportandLog("List of Destination volumes is null/empty.", this.events);
                        return;
                    }

                    SDSnapmirrorGetStatusRequest request = null;
                    SDSnapmirrorGetStatusResponse response = null;
                    SMException eSM = null;
                    SmSdwEventSink sdwsink = null;
                    FaultException<SDMessage> sdFaultException = null;
                    SMException smError = null;
                    request = GetSnapMirrorStatusRequest(destVolList);
                    SDSnapMirrorServiceClient proxy = null;
                    try {
                        proxy = new SDSnapMirrorServiceClient(Environment.MachineName);
                        // The sink is built around this instance's events and registered on the
                        // proxy before the call, so it is in place for the whole request.
                        sdwsink = new SmSdwEventSink(this.events);
                        sdwsink.Register(proxy);
                        response = proxy.channel.SDSnapmirrorGetStatus(request);
                        // The channel is closed only on the success path; on a throw, the finally
                        // below still unregisters the sink.
                        proxy.CloseServiceChannel();
                    }
                    catch (FaultException<SDMessage> faultEx) {
                        sdFaultException = faultEx;
                        smError = new SMException(sdFaultException.Detail.SDError, sdFaultException.Detail.Message);
                        smError.Message = "SnapDrive Error: An Error occurred while retrieving the SnapMirror Status Information.\n" + smError.Message;
                        SMLogMgr.ReportandLog(smError, this.events);
                        throw smError;
                    }
                    catch (Exception e) {
                        eSM = new SMException(e, "SnapDrive Error: An Error occurred while retrieving the SnapMirror Status Information.");
                        SMLogMgr.ReportandLog(eSM, this.events);
                        throw eSM;
                    }
                    finally {
                        // Unregistering needs both objects. If the proxy constructor threw,
                        // neither exists and there is nothing to undo.
                        if (sdwsink != null && proxy != null) {
                            sdwsink.UnRegister(proxy);
                        }
                    }

                    // An empty reply to a non-empty query is raised as an error rather than
                    // turning every mirror into an invalid placeholder.
                    if (response == null || response.StorageVolumeSnapMirrorStatus == null || response.StorageVolumeSnapMirrorStatus.Length <= 0) {
                        SMException ex = new SMException("SnapDrive SnapMirror Management Service: SDSnapmirrorGetStatus returned null/empty results");
                        SMLogMgr.ReportandLog(ex, this.events);
                        throw ex;
                    }
                    // Produces exactly one SMSnapMirror per input mirror: either the matched
                    // status or a placeholder with bValidSnapMirror false.
                    lstMirrorStatus = ProcessGetSnapMirrorStatusResponseEx(lstMirrors, response);
                    // The list is passed by reference so RetryGetSnapMirrorInfoUsingSource can
                    // replace or amend what the destination query produced.
                    RetryGetSnapMirrorInfoUsingSource(lstMirrors, ref lstMirrorStatus);
                }
                catch (SMException smex) {
                    throw smex;
                }
                catch (Exception ex) {
                    SMException sme = new SMException(ex, "An Error occurred while retrieving the SnapMirror Status Information.");
                    SMLogMgr.ReportandLog(sme, this.events);
                    throw sme;
                }
            }
        }
  
        /// <summary>
        /// Filters the given mirrors down to those that exist and are not already broken off, using
        /// a fresh status query, and returns null for null or empty input. If the status query
        /// throws or yields null, the failure is reported and the input list is returned unchanged.
        /// In that case every mirror is treated as needing a break.
        /// </summary>
        public List<SMMirrorId> GetMirrorsToBreak(List<SMMirrorId> lstMirrors) {
            using (SmLog logger = new SmLog(string.Join("::", "SMBCCommonLib", "SMReplicationMgr", System.Reflection.MethodInfo.GetCurrentMethod().Name)))
            {
                // Collects the ids to break. It is returned even when empty, which BreakMirrorsEx
                // treats as nothing to do.
                List<SMMirrorId> mirrors = new List<SMMirrorId>();
                if (lstMirrors == null || lstMirrors.Count <= 0) {
                    SMLogMgr.ReportandLog("Input list of mirrors is null/empty", this.events);
                    return null;
                }

                List<SMSnapMirror> lstSMSnapMirror = null;
                try {
                    SMLogMgr.Log("Calling SMReplicationMgr::GetSnapMirrorInfo: [processing]");
                    GetSnapMirrorInfo(lstMirrors, out lstSMSnapMirror);
                    SMLogMgr.Log("Calling SMReplicationMgr::GetSnapMirrorInfo: [completed]");
                }
                catch (Exception fx) {
                    SMLogMgr.ReportandLog("SMReplicationMgr::GetSnapMirrorInfo threw an exception. Details: " + SMBCMsgHandler.FormatEx(fx), this.events);
                    return lstMirrors;
                }

                if (lstSMSnapMirror == null) {
                    SMLogMgr.ReportandLog("SMReplicationMgr::GetSnapMirrorInfo returned null/empty list of Snapmirror status objects.", this.events);
                    return lstMirrors;
                }

                // The loop runs over status objects rather than the input list, so each id added
                // below comes from GetMirrorId on a status object.
                foreach (SMSnapMirror snapMirrorInfo in lstSMSnapMirror) {
                    // Placeholders for mirrors the service did not report have bValidSnapMirror
                    // false and are skipped, so missing mirrors are never passed on to a break.
                    if (!snapMirrorInfo.bValidSnapMirror) {
                        string desc = snapMirrorInfo.GetDescription();
                        SMLogMgr.ReportandLog("Mirror: [" + desc + "] does not exist.", this.events);
                        continue;
                    }

                    //mirror relationship already broken
                    if (SMMirrorState.SNAPMIRROR_STATEBBROKENOFF == snapMirrorInfo.eSnapMirrorState) {
                        string desc = snapMirrorInfo.GetDescription();
                        SMLogMgr.ReportandLog("Mirror: [" + desc + "] need not to be broken", this.events);
                        continue;
                    }

                    // A status object without an id is dropped; this is the one skip in the loop
                    // that is not reported to the sink.
                    SMMirrorId mirrorId = snapMirrorInfo.GetMirrorId();
                    if (mirrorId == null) {
                        continue;
                    }

                    string mirrorDescription = snapMirrorInfo.GetDescription();
                    // Any valid mirror in a state other than broken off is counted as needing a
                    // break.
                    SMLogMgr.ReportandLog("Mirror: [" + mirrorDescription + "] needs to be broken", this.events);
                    mirrors.Add(mirrorId);
                }
                return mirrors;
            }
        }

        public void BreakMirrors(SMBreakMirrorsData mirrorInfo, out List<SMSnapMirror> lstMirrorStatus) {
            // These locals are declared outside the try so the catch and finally blocks share
            // them; they are reset again below before use.
            SMException eSM = null;
            SDSnapmirrorBreakRequest request = null;
            SDSnapmirrorBreakResponse response = null;
            SMException smError = null;
            FaultException<SDMessage> sdFaultException = null;
            SDSnapMirrorServiceClient proxy = null;
            SmSdwEventSink sdwsink = null;
            try {
                SMLogMgr.Log("SMBCCommonLib::SMReplicationMgr::BreakMirrors" + " - Begin");

                // Assigned before any return, so callers always get a list on the normal path.
                lstMirrorStatus = new List<SMSnapMirror>();

                // A null data object, a null list or an empty list all end quietly, with an empty
                // result and no service call.
                if (mirrorInfo == null || mirrorInfo.lstMirrors == null || mirrorInfo.lstMirrors.Count <= 0) {
                    return;
                }

                request = null;
                response = null;
                proxy = null;
                sdwsink = null;

                // The request copies bAbortOnError and nConcurrencyLevel along with one
                // relationship per mirror, sent as given and with no state check first.
                request = GetSDSnapmirrorBreakRequest(mirrorInfo);
                if (request == null) {
                    return;
                }

                try {
                    proxy = new SDSnapMirrorServiceClient(Environment.MachineName);
                    sdwsink = new SmSdwEventSink(this.events);
                    sdwsink.Register(proxy);
                    // One call covers every listed relationship. Per-relationship outcomes and
                    // messages are read from SnapmirrorRelationshipStatus, while a fault here
                    // fails the whole operation.
                    response = proxy.channel.SDSnapmirrorBreak(request);
                    proxy.CloseServiceChannel();
                }
                catch (FaultException<SDMessage> faultEx) {
                    sdFaultException = faultEx;
                    smError = new SMException(sdFaultException.Detail.SDError, sdFaultException.Detail.Message);
                    smError.Message = "SnapDrive Error: An Error occurred while breaking SnapMirror relationships.\n" + smError.Message;
                    SMLogMgr.ReportandLog(smError, this.events);
                    throw smError;
                }
                catch (Exception e) {
                    eSM = new SMException(e, "SnapDrive Error: An Error occurred while breaking SnapMirror Relationships.");
                    SMLogMgr.ReportandLog(eSM, this.events);
                    throw eSM;
                }
                finally {
                    if (sdwsink != null && proxy != null) {
                        sdwsink.UnRegister(proxy);
                    }
                }

                // A reply with no statuses is an error, since the request listed at least one
                // mirror.
                if (response == null || response.SnapmirrorRelationshipStatus == null || response.SnapmirrorRelationshipStatus.Length <= 0) {
                    SMException ex = new SMException("SnapDrive SnapMirror Management Service: BreakMirrors returned null/empty results");
                    SMLogMgr.ReportandLog(ex, this.events);
                    throw ex;
                }

                // Each status is converted with the single-argument GetSMSnapMirror, so the result
                // follows the order and count of the reply, not of the input.
                lstMirrorStatus = ProcessSDSnapmirrorBreakResponse(response);
            }
            catch (SMException smex) {
                throw smex;
            }
            catch (Exception ex) {
                SMException sme = new SMException(ex, "An Error occurred while breaking SnapMirror Relationships.");
                SMLogMgr.ReportandLog(sme, this.events);
                throw sme;
            }
            finally {
                // Logged in finally so the End line appears after early returns and exceptions
                // alike.
                SMLogMgr.Log("SMBCCommonLib::SMReplicationMgr::BreakMirrors" + " - End");
            }
        }

        /// <summary>
        /// Works like BreakMirrors, but first calls GetMirrorsToBreak so that missing or already
        /// broken-off mirrors are left out of the break request. Each stage that ends early reports
        /// why through the events sink. For example, given three mirrors where one is unknown and
        /// one is already broken off, only the third is sent, and the result holds the service's
        /// status for it.
        /// </summary>
        public void BreakMirrorsEx(SMBreakMirrorsData mirrorInfo, out List<SMSnapMirror> lstMirrorStatus) {
            SMException eSM = null;
            SDSnapmirrorBreakRequest request = null;
            SDSnapmirrorBreakResponse response = null;
            SMException smError = null;
            FaultException<SDMessage> sdFaultException = null;
            SDSnapMirrorServiceClient proxy = null;
            SmSdwEventSink sdwsink = null;
            List<SMMirrorId> mirrorsToBreak = null;

            try {
                SMLogMgr.Log("SMBCCommonLib::SMReplicationMgr::BreakMirrorsEx" + " - Begin");

                lstMirrorStatus = new List<SMSnapMirror>();

                // Unlike in BreakMirrors, this case is reported, so the sink shows that nothing
                // was broken.
                if (mirrorInfo == null || mirrorInfo.lstMirrors == null || mirrorInfo.lstMirrors.Count <= 0) {
                    SMLogMgr.ReportandLog("Number of Input Mirrors = 0.No Mirrors will be broken.", this.events);
                    return;
                }

                SMLogMgr.ReportandLog("Determining SnapMirror Relationships that need to be broken: [processing]", this.events);
                // This costs an extra status call before the break. If that call fails,
                // GetMirrorsToBreak returns the whole input and every mirror is sent.
                mirrorsToBreak = GetMirrorsToBreak(mirrorInfo.lstMirrors);
                // Null here means the input was empty; an empty list means every mirror was
                // missing, already broken off or had no id.
                if (mirrorsToBreak == null || mirrorsToBreak.Count <= 0) {
                    SMLogMgr.ReportandLog("Number of Mirrors that need to be broken = 0.No Mirrors will be broken.", this.events);
                    return;
                }
                SMLogMgr.ReportandLog("Determining SnapMirror Relationships that need to be broken: [completed]", this.events);
                SMLogMgr.ReportandLog("Number of Mirrors that need to be broken = " + mirrorsToBreak.Count, this.events);

                proxy = null;
                request = null;
                response = null;
                sdwsink = null;

                // A new SMBreakMirrorsData carries the filtered list, so the caller's mirrorInfo
                // is left unchanged; only bAbortOnError and nConcurrencyLevel are copied from it.
                SMBreakMirrorsData input = new SMBreakMirrorsData();
                input.lstMirrors = mirrorsToBreak;
                input.bAbortOnError = mirrorInfo.bAbortOnError;
                input.nConcurrencyLevel = mirrorInfo.nConcurrencyLevel;
                request = GetSDSnapmirrorBreakRequest(input);
                if (request == null) {
                    SMLogMgr.ReportandLog("SDSnapmirrorBreakRequest = null/empty.No Mirrors will be broken.", this.events);
                    return;
                }

                try {
                    proxy = new SDSnapMirrorServiceClient(Environment.MachineName);
                    sdwsink = new SmSdwEventSink(this.events);
                    sdwsink.Register(proxy);
                    response = proxy.channel.SDSnapmirrorBreak(request);
                    proxy.CloseServiceChannel();
                }
                catch (FaultException<SDMessage> faultEx) {
                    sdFaultException = faultEx;
                    smError = new SMException(sdFaultException.Detail.SDError, sdFaultException.Detail.Message);
                    smError.Message = "SnapDrive Error: An Error occurred while breaking SnapMirror relationships.\n" + smError.Message;
                    SMLogMgr.ReportandLog(smError, this.events);
                    throw smError;
                }
                catch (Exception e) {
                    eSM = new SMException(e, "SnapDrive Error: An Error occurred while breaking SnapMirror Relationships.");
                    SMLogMgr.ReportandLog(eSM, this.events);
                    throw eSM;
                }
                finally {
                    if (sdwsink != null && proxy != null) {
                        sdwsink.UnRegister(proxy);
                    }
                }

                // Uses the same empty-reply rule as BreakMirrors, with its own message text.
                if (response == null || response.SnapmirrorRelationshipStatus == null || response.SnapmirrorRelationshipStatus.Length <= 0) {
                    SMException ex = new SMException("SnapDrive SnapMirror Management Service: BreakMirrorsEx returned null/empty results");
                    SMLogMgr.ReportandLog(ex, this.events);
                    throw ex;
                }

                // The statuses cover only the mirrors actually sent. Skipped mirrors appear in the
                // report messages, not in this list.
                lstMirrorStatus = ProcessSDSnapmirrorBreakResponse(response);
            }
            catch (SMException smex) {
                throw smex;
            }
            catch (Exception ex) {
                SMException sme = new SMException(ex, "An Error occurred while breaking SnapMirror Relationships.");
                SMLogMgr.ReportandLog(sme, this.events);
                throw sme;
            }
            finally {
                SMLogMgr.Log("SMBCCommonLib::SMReplicationMgr::BreakMirrorsEx" + " - End");
            }
        }

        /// <summary>
        /// Sends one resync request for the given mirrors and returns the service's status for each
        /// relationship. Input handling, fault translation, sink registration and the empty-reply
        /// rule match BreakMirrors. The request also carries a callback frequency and a throttle
        /// taken from SMResyncMirrorsData.
        /// </summary>
        public void ResynchMirrors(SMResyncMirrorsData mirrorInfo, out List<SMSnapMirror> lstMirrorStatus) {
            SMException eSM = null;
            SDSnapmirrorResyncRequest request = null;
            SDSnapmirrorResyncResponse response = null;
            SMException smError = null;
            FaultException<SDMessage> sdFaultException = null;
            SDSnapMirrorServiceClient proxy = null;
            SmSdwEventSink sdwsink = null;
            try {
                SMLogMgr.Log("SMBCCommonLib::SMReplicationMgr::ResynchMirrors" + " - Begin");

                lstMirrorStatus = new List<SMSnapMirror>();

                // No input means no service call and an empty result.
                if (mirrorInfo == null || mirrorInfo.lstMirrors == null || mirrorInfo.lstMirrors.Count <= 0) {
                    return;
                }

                request = null;
                response = null;
                proxy = null;
                sdwsink = null;

                // Built by GetSDSnapmirrorResyncRequest, which also copies nCallbackFrequency and
                // nThrottle.
                request = GetSDSnapmirrorResyncRequest(mirrorInfo);
                if (request == null) {
                    return;
                }

                try {
                    proxy = new SDSnapMirrorServiceClient(Environment.MachineName);
                    sdwsink = new SmSdwEventSink(this.events);
                    sdwsink.Register(proxy);
                    // A single call covers every listed relationship.
                    response = proxy.channel.SDSnapmirrorResync(request);
                    proxy.CloseServiceChannel();
                }
                catch (FaultException<SDMessage> faultEx) {
                    sdFaultException = faultEx;
                    smError = new SMException(sdFaultException.Detail.SDError, sdFaultException.Detail.Message);
                    smError.Message = "SnapDrive Error: An Error occurred while breaking SnapMirror relationships.\n" + smError.Message;
                    SMLogMgr.ReportandLog(smError, this.events);
                    throw smError;
                }
                catch (Exception e) {
                    eSM = new SMException(e, "SnapDrive Error: An Error occurred while re-synchronizing SnapMirror Relationships.");
                    SMLogMgr.ReportandLog(eSM, this.events);
                    throw eSM;
                }
                finally {
                    if (sdwsink != null && proxy != null) {
                        sdwsink.UnRegister(proxy);
                    }
                }

                // The resync reply names its array SnapMirrorRelationshipStatus with a capital M,
                // unlike the break reply's SnapmirrorRelationshipStatus.
                if (response == null || response.SnapMirrorRelationshipStatus == null || response.SnapMirrorRelationshipStatus.Length <= 0) {
                    SMException ex = new SMException("SnapDrive SnapMirror Management Service: ResyncMirrors returned null/empty results");
                    SMLogMgr.ReportandLog(ex, this.events);
                    throw ex;
                }

                // Converted the same way as break results, one entry per non-null status in reply
                // order.
                lstMirrorStatus = ProcessSDSnapmirrorResyncResponse(response);
            }
            catch (SMException smex) {
                throw smex;
            }
            catch (Exception ex) {
                SMException sme = new SMException(ex, "An Error occurred while resynchronizing SnapMirror Relationships.");
                SMLogMgr.ReportandLog(sme, this.events);
                throw sme;
            }
            finally {
                SMLogMgr.Log("SMBCCommonLib::SMReplicationMgr::ResynchMirrors" + " - End");
            }
        }

        /// <summary>
        /// Sends one release request for the given mirrors and returns the service's status for
        /// each relationship. The request carries only the relationships; otherwise the flow
        /// matches ResynchMirrors.
        /// </summary>
        public void ReleaseMirrors(SMReleaseMirrorsData mirrorInfo, out List<SMSnapMirror> lstMirrorStatus) {
            SMException eSM = null;
            SDSnapmirrorReleaseRequest request = null;
            SDSnapmirrorReleaseResponse response = null;
            SMException smError = null;
            FaultException<SDMessage> sdFaultException = null;
            SDSnapMirrorServiceClient proxy = null;
            SmSdwEventSink sdwsink = null;
            try {
                SMLogMgr.Log("SMBCCommonLib::SMReplicationMgr::ReleaseMirrors" + " - Begin");
                lstMirrorStatus = new List<SMSnapMirror>();

                if (mirrorInfo == null || mirrorInfo.lstMirrors == null || mirrorInfo.lstMirrors.Count <= 0) {
                    return;
                }

                request = null;
                response = null;
                proxy = null;
                sdwsink = null;

                // GetSDSnapmirrorReleaseRequest sets no options beyond the relationship list.
                request = GetSDSnapmirrorReleaseRequest(mirrorInfo);
                if (request == null) {
                    return;
                }

                try {
                    proxy = new SDSnapMirrorServiceClient(Environment.MachineName);
                    sdwsink = new SmSdwEventSink(this.events);
                    sdwsink.Register(proxy);
                    response = proxy.channel.SDSnapmirrorRelease(request);
                    proxy.CloseServiceChannel();
                }
                catch (FaultException<SDMessage> faultEx) {
                    sdFaultException = faultEx;
                    smError = new SMException(sdFaultException.Detail.SDError, sdFaultException.Detail.Message);
                    smError.Message = "SnapDrive Error: An Error occurred while breaking SnapMirror relationships.\n" + smError.Message;
                    SMLogMgr.ReportandLog(smError, this.events);
                    throw smError;
                }
                catch (Exception e) {
                    eSM = new SMException(e, "SnapDrive Error: An Error occurred while releasing the SnapMirror Relationships.");
                    SMLogMgr.ReportandLog(eSM, this.events);
                    throw eSM;
                }
                finally {
                    if (sdwsink != null && proxy != null) {
                        sdwsink.UnRegister(proxy);
                    }
                }

                // A release reply without statuses is raised as an error, as in the other
                // operations.
                if (response == null || response.SnapMirrorRelationshipStatus == null || response.SnapMirrorRelationshipStatus.Length <= 0) {
                    SMException ex = new SMException("SnapDrive SnapMirror Management Service: ReleaseMirrors returned null/empty results");
                    SMLogMgr.ReportandLog(ex, this.events);
                    throw ex;
                }

                lstMirrorStatus = ProcessSDSnapmirrorReleaseResponse(response);
            }
            catch (SMException smex) {
                throw smex;
            }
            catch (Exception ex) {
                SMException sme = new SMException(ex, "An Error occurred while releasing SnapMirror Relationships.");
                SMLogMgr.ReportandLog(sme, this.events);
                throw sme;
            }
            finally {
                SMLogMgr.Log("SMBCCommonLib::SMReplicationMgr::ReleaseMirrors" + " - End");
            }
        }

        /// <summary>
        /// Builds a status request from "system:volume" strings, one StorageVolume per string in
        /// input order, and returns null for null or empty input. GetSnapMirrorInfoforVolumes and
        /// GetSnapMirrorInfo check for empty input before calling. For example, "sys1:vol1" becomes
        /// system "sys1" and volume "vol1". A string with no colon, or more than one, gives a null
        /// entry that is still added.
        /// </summary>
        public static SDSnapmirrorGetStatusRequest GetSnapMirrorStatusRequest(List<string> lstWaflVolumes) {
            SMLogMgr.Log("SMBCCommonLib::SMReplicationMgr::GetSnapMirrorStatusRequest" + " - Begin");

            if (lstWaflVolumes == null || lstWaflVolumes.Count <= 0) {
                return null;
            }

            SDSnapmirrorGetStatusRequest request = new SDSnapmirrorGetStatusRequest();
            List<StorageVolume> sdVolList = new List<StorageVolume>();
            for (int i = 0; i < lstWaflVolumes.Count; i++) {
                string vol = lstWaflVolumes[i];
                StorageVolume sdVol = StorageVolumeInfo(vol);
                sdVolList.Add(sdVol);
                SMLogMgr.Log("Volume: " + vol);
            }
            // The array keeps the input order.
            request.StorageVolumes = sdVolList.ToArray();
            SMLogMgr.Log("SMBCCommonLib::SMReplicationMgr::GetSnapMirrorStatusRequest" + " - End");
            return request;
        }


        /// <summary>
        /// Groups a status reply by storage volume: one SMVolumeSnapMirrorInfo per reported volume,
        /// in reply order, with the relationships whose source is that volume attached to it.
        /// Returns null for a null or empty reply.
        /// </summary>
        public static List<SMVolumeSnapMirrorInfo> ProcessGetSnapMirrorStatusResponse(SDSnapmirrorGetStatusResponse response) {
            using (SmLog logger = new SmLog(string.Join("::", "SMBCCommonLib", "SMReplicationMgr", System.Reflection.MethodInfo.GetCurrentMethod().Name))) {
                if (response == null || response.StorageVolumeSnapMirrorStatus == null || response.StorageVolumeSnapMirrorStatus.Length <= 0) {
                    return null;
                }

                List<SMVolumeSnapMirrorInfo> lstVolMirrorInfo = new List<SMVolumeSnapMirrorInfo>();
                foreach (StorageSystemVolumeSnapMirrorStatus sdStatus in response.StorageVolumeSnapMirrorStatus) {
                    SMVolumeSnapMirrorInfo volMirrorInfo = new SMVolumeSnapMirrorInfo();
                    // The key keeps the service's casing, so system "Sys1" and volume "vol1" give
                    // "Sys1:vol1".
                    volMirrorInfo.strWaflVolume = sdStatus.StorageVolume.StorageSystemName + ":" + sdStatus.StorageVolume.StorageVolumeName;
                    volMirrorInfo.bIsSnapMirrorOn = sdStatus.bSnapMirrorOn;
                    // The entry is added before its relationships are examined, so a volume with
                    // no relationships still appears, with only bIsSnapMirrorOn set.
                    lstVolMirrorInfo.Add(volMirrorInfo);

                    if (sdStatus.SnapMirrorRelationshipStatus == null || sdStatus.SnapMirrorRelationshipStatus.Length <= 0) {
                        continue;
                    }
                    foreach (SnapMirrorRelationshipStatus snapmirrorStatus in sdStatus.SnapMirrorRelationshipStatus) {
                        // The string overload keeps only relationships whose source equals this
                        // volume, ignoring case. Relationships where this volume is the
                        // destination return null and are only logged.
                        SMSnapMirror smSnapMirror = GetSMSnapMirror(volMirrorInfo.strWaflVolume, snapmirrorStatus);
                        if (smSnapMirror != null) {
                            volMirrorInfo.lunMirrorInfo.Add(smSnapMirror);
                        }
                        else {
                            SMLogMgr.Log("SMReplicationMgr:ProcessGetSnapMirrorStatusResponse-SMReplicationMgr::GetSMSnapMirror returned nullptr");
                        }
                    }
                }
                return lstVolMirrorInfo;
            }
        }

        /// <summary>
        /// Matches each requested mirror against the status reply and returns exactly one
        /// SMSnapMirror per mirror, in input order. For each mirror it scans the reply volumes
        /// equal to either the mirror's destination or its source. It first looks for a
        /// relationship whose two ends both match exactly. Failing that, it looks for one matching
        /// by volume names and destination system only, and a mirror matched by neither gets a
        /// placeholder. Returns null for a null mirror list or an empty reply.
        /// </summary>
        public static List<SMSnapMirror> ProcessGetSnapMirrorStatusResponseEx(List<SMMirrorId> lstMirrors, SDSnapmirrorGetStatusResponse response) {
            using (SmLog logger = new SmLog(string.Join("::", "SMBCCommonLib", "SMReplicationMgr", System.Reflection.MethodInfo.GetCurrentMethod().Name))) {
                if (lstMirrors == null || response == null || response.StorageVolumeSnapMirrorStatus == null || response.StorageVolumeSnapMirrorStatus.Length <= 0) {
                    return null;
                }

                List<SMSnapMirror> lstSnapMirror = new List<SMSnapMirror>();
                foreach (SMMirrorId mirrorId in lstMirrors) {
                    bool bFound = false;
                    foreach (StorageSystemVolumeSnapMirrorStatus vol in response.StorageVolumeSnapMirrorStatus) {
                        if (vol.SnapMirrorRelationshipStatus == null) {
                            continue;
                        }

                        // GetVolume lowercases the "system:volume" form; a null StorageVolume
                        // gives an empty string, and that volume is skipped.
                        string strVol = SMReplicationMgr.GetVolume(vol.StorageVolume);
                        if (string.IsNullOrEmpty(strVol)) {
                            continue;
                        }

                        // A reply volume qualifies when it is either end of the mirror, so a
                        // relationship reported under its source volume can also match.
                        if (mirrorId.destination.ToLower() != strVol.ToLower() &&
                            mirrorId.source.ToLower() != strVol.ToLower()) {
                            continue;
                        }

                        // In this exact pass, GetSMSnapMirror(SMMirrorId, ...) needs both full
                        // "system:volume" ends to match, ignoring case, and the first hit is
                        // taken.
                        foreach(SnapMirrorRelationshipStatus snapmirrorStatus in vol.SnapMirrorRelationshipStatus) {
                            SMSnapMirror smSnapMirror = GetSMSnapMirror(mirrorId, snapmirrorStatus);
                            if (smSnapMirror != null) {
                                lstSnapMirror.Add(smSnapMirror);
                                bFound = true;
                                break;
                            }
                        }
                        // This looser pass over the same volume uses GetSMSnapMirrorEx, which
                        // ignores the source system name. For example, mirror "sysA:vol1" to
                        // "sysB:vol1m" and a reported relationship "sysA-alt:vol1" to "sysB:vol1m"
                        // fail the exact pass but match here, with strSourceAlias "sysa-alt:vol1".
                        if (!bFound) {
                            foreach (SnapMirrorRelationshipStatus snapmirrorStatus in vol.SnapMirrorRelationshipStatus) {
                                SMSnapMirror smSnapMirror = GetSMSnapMirrorEx(mirrorId, snapmirrorStatus);
                                if (smSnapMirror != null) {
                                    lstSnapMirror.Add(smSnapMirror);
                                    bFound = true;
                                    break;
                                }
                            }
                        } 
                        // Once a status is found, no further reply volumes are searched for this
                        // mirror, so each mirror contributes at most one match.
                        if (bFound) {
                            break;
                        }
                    }
                    // The placeholder keeps the caller's source and destination strings so it
                    // still identifies the mirror; GetMirrorsToBreak skips entries like this.
                    if (!bFound) {
                        SMSnapMirror smSnapMirror = new SMSnapMirror();
                        smSnapMirror.strSourceLocation = mirrorId.source;
                        smSnapMirror.strDestinationLocation = mirrorId.destination;
                        smSnapMirror.bValidSnapMirror = false;
                        lstSnapMirror.Add(smSnapMirror);
                    }
                }
                return lstSnapMirror;
            }
        }

        //BreakMirrorsEx
        public static SDSnapmirrorBreakRequest GetSDSnapmirrorBreakRequest(SMBreakMirrorsData mirrorInfo) {
            // Turns SMBreakMirrorsData into a break request: one SnapMirrorRelationship per mirror
            // in list order, plus bAbortOnError and the concurrency level. Returns null when the
            // data or its list is null, while an empty list yields a request with an empty array.
            // A null mirror produces a null element, since GetSnapMirrorRelationship returns null
            // for it.
            using (SmLog logger = new SmLog(string.Join("::", "SMBCCommonLib", "SMReplicationMgr", System.Reflection.MethodInfo.GetCurrentMethod().Name))) {
                if (mirrorInfo == null || mirrorInfo.lstMirrors == null) {
                    return null;
                }
                SDSnapmirrorBreakRequest request = new SDSnapmirrorBreakRequest();
                List<SnapMirrorRelationship> lst = new List<SnapMirrorRelationship>();
                for (int i = 0; i < mirrorInfo.lstMirrors.Count; i++) {
                    SMMirrorId mirror = mirrorInfo.lstMirrors[i];
                    SnapMirrorRelationship status = GetSnapMirrorRelationship(mirror);
                    lst.Add(status);
                }
                request.SnapmirrorRelationships = lst.ToArray();
                request.bAbortOnError = mirrorInfo.bAbortOnError;
                // Cast to the request's unsigned field. In an unchecked context, an int value of
                // -1 would arrive as 4294967295.
                request.iConcurrencyLevel = (uint)mirrorInfo.nConcurrencyLevel;
                return request;
            }
        }

        public static List<SMSnapMirror> ProcessSDSnapmirrorBreakResponse(SDSnapmirrorBreakResponse response) {
            // Converts each relationship status in a break reply with the single-argument
            // GetSMSnapMirror, keeping reply order and dropping only null statuses. Returns null
            // for a null or empty reply, which BreakMirrors and BreakMirrorsEx rule out before
            // calling.
            using (SmLog logger = new SmLog(string.Join("::", "SMBCCommonLib", "SMReplicationMgr", System.Reflection.MethodInfo.GetCurrentMethod().Name))) {
                if (response == null || response.SnapmirrorRelationshipStatus == null || response.SnapmirrorRelationshipStatus.Length <= 0) {
                    return null;
                }

                List<SMSnapMirror> lst = new List<SMSnapMirror>();
                foreach (SnapMirrorRelationshipStatus sdStatus in response.SnapmirrorRelationshipStatus) {
                    SMSnapMirror mirrorInfo = GetSMSnapMirror(sdStatus);
                    if (mirrorInfo != null) {
                        lst.Add(mirrorInfo);
                    }
                }
                return lst;
            }
        }

        //ResyncMirrors

        public static SDSnapmirrorResyncRequest GetSDSnapmirrorResyncRequest(SMResyncMirrorsData mirrorInfo) {
            // Builds a resync request the same way as a break request, adding the callback
            // frequency and throttle. Returns null when the data or its list is null.
            using (SmLog logger = new SmLog(string.Join("::", "SMBCCommonLib", "SMReplicationMgr", System.Reflection.MethodInfo.GetCurrentMethod().Name))) {
                if (mirrorInfo == null || mirrorInfo.lstMirrors == null) {
                    return null;
                }

                SDSnapmirrorResyncRequest request = new SDSnapmirrorResyncRequest();
                List<SnapMirrorRelationship> lst = new List<SnapMirrorRelationship>();
                for (int i = 0; i < mirrorInfo.lstMirrors.Count; i++) {
                    SMMirrorId mirror = mirrorInfo.lstMirrors[i];
                    SnapMirrorRelationship status = GetSnapMirrorRelationship(mirror);
                    lst.Add(status);
                }
                request.SnapMirrorRelationships = lst.ToArray();
                // nCallbackFrequency is cast to uint like the concurrency level in break requests;
                // nThrottle is assigned without conversion.
                request.iCallbackFrequency = (uint)mirrorInfo.nCallbackFrequency;
                request.nThrottle = mirrorInfo.nThrottle;
                return request;
            }
        }

        public static List<SMSnapMirror> ProcessSDSnapmirrorResyncResponse(SDSnapmirrorResyncResponse response) {
            // Converts a resync reply like ProcessSDSnapmirrorBreakResponse does, but reads the
            // differently cased SnapMirrorRelationshipStatus array.
            using (SmLog logger = new SmLog(string.Join("::", "SMBCCommonLib", "SMReplicationMgr", System.Reflection.MethodInfo.GetCurrentMethod().Name))) {
                if (response == null || response.SnapMirrorRelationshipStatus == null || response.SnapMirrorRelationshipStatus.Length <= 0) {
                    return null;
                }

                List<SMSnapMirror> lst = new List<SMSnapMirror>();
                foreach (SnapMirrorRelationshipStatus sdStatus in response.SnapMirrorRelationshipStatus) {
                    SMSnapMirror mirrorInfo = GetSMSnapMirror(sdStatus);
                    if (mirrorInfo != null) {
                        lst.Add(mirrorInfo);
                    }
                }
                return lst;
            }
        }

        //ReleaseMirrors

        public static SDSnapmirrorReleaseRequest GetSDSnapmirrorReleaseRequest(SMReleaseMirrorsData mirrorInfo) {
            // Builds a release request holding only the relationship list; returns null when the
            // data or its list is null.
            using (SmLog logger = new SmLog(string.Join("::", "SMBCCommonLib", "SMReplicationMgr", System.Reflection.MethodInfo.GetCurrentMethod().Name))) {
                if (mirrorInfo == null || mirrorInfo.lstMirrors == null) {
                    return null;
                }

                SDSnapmirrorReleaseRequest request = new SDSnapmirrorReleaseRequest();
                List<SnapMirrorRelationship> lst = new List<SnapMirrorRelationship>();
                for (int i = 0; i < mirrorInfo.lstMirrors.Count; i++) {
                    SMMirrorId mirror = mirrorInfo.lstMirrors[i];
                    SnapMirrorRelationship status = GetSnapMirrorRelationship(mirror);
                    lst.Add(status);
                }
                request.SnapMirrorRelationships = lst.ToArray();
                return request;
            }
        }

        public static List<SMSnapMirror> ProcessSDSnapmirrorReleaseResponse(SDSnapmirrorReleaseResponse response) {
            // Converts a release reply the same way as a resync reply: one SMSnapMirror per
            // non-null status, in reply order.
            using (SmLog logger = new SmLog(string.Join("::", "SMBCCommonLib", "SMReplicationMgr", System.Reflection.MethodInfo.GetCurrentMethod().Name))) {
                if (response == null || response.SnapMirrorRelationshipStatus == null || response.SnapMirrorRelationshipStatus.Length <= 0) {
                    return null;
                }

                List<SMSnapMirror> lst = new List<SMSnapMirror>();
                foreach (SnapMirrorRelationshipStatus sdStatus in response.SnapMirrorRelationshipStatus) {
                    SMSnapMirror mirrorInfo = GetSMSnapMirror(sdStatus);
                    if (mirrorInfo != null) {
                        lst.Add(mirrorInfo);
                    }
                }
                return lst;
            }
        }

        public static SnapMirrorRelationship GetSnapMirrorRelationship(SMMirrorId mirrorId) {
            // Splits an SMMirrorId into source and destination StorageVolume pairs through its
            // SourceStorageSystem, SourceVolume, DestinationStorageSystem and DestinationVolume
            // accessors, and returns null for a null id. Every request builder above uses this
            // method, so it decides how mirrors are sent to the service.
            using (SmLog logger = new SmLog(string.Join("::", "SMBCCommonLib", "SMReplicationMgr", System.Reflection.MethodInfo.GetCurrentMethod().Name))) {
                if (mirrorId == null) {
                    return null;
                }

                SnapMirrorRelationship status = new SnapMirrorRelationship();
                status.SourceStorageLocation = new StorageVolume();
                status.SourceStorageLocation.StorageSystemName = mirrorId.SourceStorageSystem();
                status.SourceStorageLocation.StorageVolumeName = mirrorId.SourceVolume();
                status.DestinationStorageLocation = new StorageVolume();
                status.DestinationStorageLocation.StorageSystemName = mirrorId.DestinationStorageSystem();
                status.DestinationStorageLocation.StorageVolumeName = mirrorId.DestinationVolume();
                return status;
            }
        }

        public static SMSnapMirror GetSMSnapMirror(SMMirrorId mirror, SnapMirrorRelationshipStatus sdStatus) {
            // Converts a relationship status only if it belongs to the given mirror: both ends
            // must equal the mirror's source and destination when compared as lowercased
            // "system:volume". The result keeps the caller's spelling of the ends, not the
            // service's. Returns null for a null argument, an empty source or destination, or any
            // mismatch.
            using (SmLog logger = new SmLog(string.Join("::", "SMBCCommonLib", "SMReplicationMgr", System.Reflection.MethodInfo.GetCurrentMethod().Name))) {
                if (sdStatus == null || mirror == null || string.IsNullOrEmpty(mirror.source) || string.IsNullOrEmpty(mirror.destination)) {
                    return null;
                }

                // For example, mirror source "SysA:Vol1" matches a reported system "sysa" and
                // volume "vol1", since both sides are lowercased before comparing.
                if (mirror.source.ToLower() != (sdStatus.SnapMirrorRelationship.SourceStorageLocation.StorageSystemName + ":" + sdStatus.SnapMirrorRelationship.SourceStorageLocation.StorageVolumeName).ToLower()) {
                    return null;
                }
                if (mirror.destination.ToLower() != (sdStatus.SnapMirrorRelationship.DestinationStorageLocation.StorageSystemName + ":" + sdStatus.SnapMirrorRelationship.DestinationStorageLocation.StorageVolumeName).ToLower()) {
                    return null;
                }

                SMSnapMirror smSnapMirror = new SMSnapMirror();

                smSnapMirror.strSourceLocation = mirror.source;
                smSnapMirror.strDestinationLocation = mirror.destination;
                smSnapMirror.strSourceSnapshot = sdStatus.BaseSnapshotName;
                // The casts copy the numeric values into SMMirrorState and SMMirrorStatus; C#
                // accepts values outside the defined members without error.
                smSnapMirror.eSnapMirrorState = (SMMirrorState)sdStatus.SnapMirrorState;
                smSnapMirror.eSnapMirrorStatus = (SMMirrorStatus)sdStatus.SnapMirrorStatus;
                smSnapMirror.nLag = sdStatus.Lag;

                SMLogMgr.Log("SourceLocation: " + smSnapMirror.strSourceLocation);
                SMLogMgr.Log("DestinationLocation: " + smSnapMirror.strDestinationLocation);
                SMLogMgr.Log("BaseSnapshotName: " + smSnapMirror.strSourceSnapshot);
                SMLogMgr.Log("SnapMirrorState: " + smSnapMirror.eSnapMirrorState);
                SMLogMgr.Log("SnapMirrorStatus: " + smSnapMirror.eSnapMirrorStatus);
                SMLogMgr.Log("Lag: " + smSnapMirror.nLag);

                // opStatus and opMessage are set only when the status carries a message; otherwise
                // they keep whatever SMSnapMirror initialises them to.
                if (sdStatus.Message != null) {
                    smSnapMirror.opStatus = OpStatus(sdStatus.Message.SDError);
                    if (!string.IsNullOrEmpty(sdStatus.Message.Message)) {
                        smSnapMirror.opMessage = sdStatus.Message.Message;
                        SMLogMgr.Log("Message: " + smSnapMirror.opMessage);
                    }
                }

                return smSnapMirror;
            }
        }

        public static SMSnapMirror GetSMSnapMirror(string strSource, SnapMirrorRelationshipStatus sdStatus) {
            // Converts a relationship status only when its source equals strSource, ignoring case;
            // this attaches relationships to the volume they replicate from. The destination and
            // other fields are copied from the reply. Returns null for a null status, an empty
            // strSource or a different source.
            using (SmLog logger = new SmLog(string.Join("::", "SMBCCommonLib", "SMReplicationMgr", System.Reflection.MethodInfo.GetCurrentMethod().Name))) {
                if (sdStatus == null || string.IsNullOrEmpty(strSource)) {
                    return null;
                }

                SMSnapMirror smSnapMirror = new SMSnapMirror();
                smSnapMirror.strSourceLocation = sdStatus.SnapMirrorRelationship.SourceStorageLocation.StorageSystemName + ":" + sdStatus.SnapMirrorRelationship.SourceStorageLocation.StorageVolumeName;

                SMLogMgr.Log("Source: " + strSource + "; SourceLocation: " + smSnapMirror.strSourceLocation);
                // The source string is built before the comparison, so the log line above shows
                // both values even for a mismatch.
                if (smSnapMirror.strSourceLocation.ToLower() != strSource.ToLower()) {
                    return null;
                }


                smSnapMirror.strDestinationLocation = sdStatus.SnapMirrorRelationship.DestinationStorageLocation.StorageSystemName + 
                    ":" + sdStatus.SnapMirrorRelationship.DestinationStorageLocation.StorageVolumeName;
                smSnapMirror.strSourceSnapshot = sdStatus.BaseSnapshotName;
                smSnapMirror.eSnapMirrorState = (SMMirrorState)sdStatus.SnapMirrorState;
                smSnapMirror.eSnapMirrorStatus = (SMMirrorStatus)sdStatus.SnapMirrorStatus;
                smSnapMirror.nLag = sdStatus.Lag;

                SMLogMgr.Log("DestinationLocation: " + smSnapMirror.strDestinationLocation);
                SMLogMgr.Log("BaseSnapshotName: " + smSnapMirror.strSourceSnapshot);
                SMLogMgr.Log("SnapMirrorState: " + smSnapMirror.eSnapMirrorState);
                SMLogMgr.Log("SnapMirrorStatus: " + smSnapMirror.eSnapMirrorStatus);
                SMLogMgr.Log("Lag: " + smSnapMirror.nLag);

                if (sdStatus.Message != null) {
                    smSnapMirror.opStatus = OpStatus(sdStatus.Message.SDError);
                    if (!string.IsNullOrEmpty(sdStatus.Message.Message)) {
                        smSnapMirror.opMessage = sdStatus.Message.Message;
                        SMLogMgr.Log("Message: " + smSnapMirror.opMessage);
                    }
                }

                return smSnapMirror;
            }
        }

        public static SMSnapMirror GetSMSnapMirror(SnapMirrorRelationshipStatus sdStatus) {
            // Converts any relationship status without matching, rebuilding both ends as
            // "system:volume" from the reply with its casing kept. Returns null only for a null
            // status. It serves break, resync and release replies, where there is no request-side
            // id to compare.
            using (SmLog logger = new SmLog(string.Join("::", "SMBCCommonLib", "SMReplicationMgr", System.Reflection.MethodInfo.GetCurrentMethod().Name)))
            {
                if (sdStatus == null) {
                    return null;
                }

                SMSnapMirror smSnapMirror = new SMSnapMirror();
                smSnapMirror.strSourceLocation = sdStatus.SnapMirrorRelationship.SourceStorageLocation.StorageSystemName + ":" + sdStatus.SnapMirrorRelationship.SourceStorageLocation.StorageVolumeName;
                smSnapMirror.strDestinationLocation = sdStatus.SnapMirrorRelationship.DestinationStorageLocation.StorageSystemName + ":" + sdStatus.SnapMirrorRelationship.DestinationStorageLocation.StorageVolumeName;
                smSnapMirror.strSourceSnapshot = sdStatus.BaseSnapshotName;
                smSnapMirror.eSnapMirrorState = (SMMirrorState)sdStatus.SnapMirrorState;
                smSnapMirror.eSnapMirrorStatus = (SMMirrorStatus)sdStatus.SnapMirrorStatus;
                smSnapMirror.nLag = sdStatus.Lag;

                SMLogMgr.Log("SourceLocation: " + smSnapMirror.strSourceLocation);
                SMLogMgr.Log("DestinationLocation: " + smSnapMirror.strDestinationLocation);
                SMLogMgr.Log("BaseSnapshotName: " + smSnapMirror.strSourceSnapshot);
                SMLogMgr.Log("SnapMirrorState: " + smSnapMirror.eSnapMirrorState);
                SMLogMgr.Log("SnapMirrorStatus: " + smSnapMirror.eSnapMirrorStatus);
                SMLogMgr.Log("Lag: " + smSnapMirror.nLag);

                if (sdStatus.Message != null) {
                    smSnapMirror.opStatus = OpStatus(sdStatus.Message.SDError);
                    if (!string.IsNullOrEmpty(sdStatus.Message.Message)) {
                        smSnapMirror.opMessage = sdStatus.Message.Message;
                        SMLogMgr.Log("Message: " + smSnapMirror.opMessage);
                    }
                }

                return smSnapMirror;
            }
        }

        public static SMSnapMirror GetSMSnapMirrorEx(SMMirrorId mirror, SnapMirrorRelationshipStatus sdStatus) {
            // A looser form of GetSMSnapMirror(SMMirrorId, ...): the source volume name,
            // destination volume name and destination system must match, ignoring case, but the
            // source system name is not compared. The reply's source is kept, lowercased, in
            // strSourceAlias, while strSourceLocation and strDestinationLocation keep the caller's
            // strings. Returns null for null arguments, empty ends or any mismatch.
            using (SmLog logger = new SmLog(string.Join("::", "SMBCCommonLib", "SMReplicationMgr", System.Reflection.MethodInfo.GetCurrentMethod().Name))) {
                if (sdStatus == null || mirror == null || string.IsNullOrEmpty(mirror.source) || string.IsNullOrEmpty(mirror.destination)) {
                    return null;
                }

                // Volume names are compared on their own, as returned by SourceVolume on the id;
                // this is what lets a differently named source system still match.
                if (mirror.SourceVolume().ToLower() != sdStatus.SnapMirrorRelationship.SourceStorageLocation.StorageVolumeName.ToLower()) {
                    return null;
                }

                if (mirror.DestinationVolume().ToLower() != sdStatus.SnapMirrorRelationship.DestinationStorageLocation.StorageVolumeName.ToLower()) {
                    return null;
                }

                if (mirror.DestinationStorageSystem().ToLower() != sdStatus.SnapMirrorRelationship.DestinationStorageLocation.StorageSystemName.ToLower()) {
                    return null;
                }

                SMSnapMirror smSnapMirror = new SMSnapMirror();

                smSnapMirror.strSourceLocation = mirror.source;
                smSnapMirror.strDestinationLocation = mirror.destination;
                // For example, a reply source of system "SysC" and volume "Vol1" yields
                // strSourceAlias "sysc:vol1".
                smSnapMirror.strSourceAlias = sdStatus.SnapMirrorRelationship.SourceStorageLocation.StorageSystemName.ToLower() + ":" + sdStatus.SnapMirrorRelationship.SourceStorageLocation.StorageVolumeName.ToLower();
                smSnapMirror.strSourceSnapshot = sdStatus.BaseSnapshotName;
                smSnapMirror.eSnapMirrorState = (SMMirrorState)sdStatus.SnapMirrorState;
                smSnapMirror.eSnapMirrorStatus = (SMMirrorStatus)sdStatus.SnapMirrorStatus;
                smSnapMirror.nLag = sdStatus.Lag;

                SMLogMgr.Log("SourceLocation: " + smSnapMirror.strSourceLocation);
                SMLogMgr.Log("DestinationLocation: " + smSnapMirror.strDestinationLocation);
                SMLogMgr.Log("SourceAlias: " + smSnapMirror.strSourceAlias);
                SMLogMgr.Log("BaseSnapshotName: " + smSnapMirror.strSourceSnapshot);
                SMLogMgr.Log("SnapMirrorState: " + smSnapMirror.eSnapMirrorState);
                SMLogMgr.Log("SnapMirrorStatus: " + smSnapMirror.eSnapMirrorStatus);
                SMLogMgr.Log("Lag: " + smSnapMirror.nLag);

                if (sdStatus.Message != null) {
                    smSnapMirror.opStatus = OpStatus(sdStatus.Message.SDError);
                    if (!string.IsNullOrEmpty(sdStatus.Message.Message)) {
                        smSnapMirror.opMessage = sdStatus.Message.Message;
                        SMLogMgr.Log("Message: " + smSnapMirror.opMessage);
                    }
                }

                return smSnapMirror;
            }
        }

        public static StorageVolume StorageVolumeInfo(string volume) {
            // Parses "system:volume" into a StorageVolume, returning null for null or empty text
            // and for any string that does not split into exactly two parts. For example,
            // "sys1:vol1" gives system "sys1" and volume "vol1". "vol1" and "a:b:c" give null, and
            // "sys1:" gives an empty volume name.
            using (SmLog logger = new SmLog(string.Join("::", "SMBCCommonLib", "SMReplicationMgr", System.Reflection.MethodInfo.GetCurrentMethod().Name))) {
                if (string.IsNullOrEmpty(volume)) {
                    return null;
                }

                string[] parts = volume.Split(new char[] { ':' });
                // String.Split never returns null, so the length test is what rejects malformed
                // input.
                if (parts == null || parts.Length != 2) {
                    return null;
                }

                StorageVolume sdVol = new StorageVolume();
                sdVol.StorageSystemName = parts[0];
                sdVol.StorageVolumeName = parts[1];
                return sdVol;
            }
        }

        public static string GetVolume(StorageVolume vol) {
            // Formats a StorageVolume as lowercased "system:volume" for case-insensitive
            // comparison, so system "SysB" and volume "Vol1M" give "sysb:vol1m". A null volume
            // gives an empty string.
            using (SmLog logger = new SmLog(string.Join("::", "SMBCCommonLib", "SMReplicationMgr", System.Reflection.MethodInfo.GetCurrentMethod().Name))) {
                if (vol == null) {
                    return string.Empty;
                }

                return (vol.StorageSystemName + ":" + vol.StorageVolumeName).ToLower();
            }
        }

        public static List<StorageVolume> GetSdMirrorInput(List<string> lstWaflVolumes) {
            // Parses each "system:volume" string with StorageVolumeInfo and keeps only those that
            // parse, in input order, so the result can be shorter than the input or empty. Returns
            // null for null or empty input.
            using (SmLog logger = new SmLog(string.Join("::", "SMBCCommonLib", "SMReplicationMgr", System.Reflection.MethodInfo.GetCurrentMethod().Name))) {
                if (lstWaflVolumes == null || lstWaflVolumes.Count <= 0) {
                    return null;
                }

                List<StorageVolume> lstSDVol = new List<StorageVolume>();
                foreach (string vol in lstWaflVolumes) {
                    StorageVolume sdVol = StorageVolumeInfo(vol);
                    if (sdVol != null) {
                        lstSDVol.Add(sdVol);
                    }
                }
                return lstSDVol;
            }
        }

        public static string[] VolumeInfo(string volume) {
            // Splits "system:volume" into a two-element array with the system first. Returns null
            // for empty input or any other number of parts, following the same rules as
            // StorageVolumeInfo.
            using (SmLog logger = new SmLog(string.Join("::", "SMBCCommonLib", "SMReplicationMgr", System.Reflection.MethodInfo.GetCurrentMethod().Name)))
            {
                if (string.IsNullOrEmpty(volume)) {
                    return null;
                }

                string[] parts = volume.Split(new char[] { ':' });
                if (parts == null || parts.Length != 2) {
                    return null;
                }

                return parts;
            }
        }

        private void ReleaseResources() {
        }

        /// <summary>
        /// Follows the standard dispose pattern: the disposing flag tells calls from Dispose, where
        /// managed resources may be released, apart from any finalizer path in a derived class.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            if (disposing) {
                ReleaseResources();
            }
        }

        /// <summary>
        /// Disposes the object and tells the runtime not to run a finalizer for it, since cleanup
        /// has already happened.
        /// </summary>
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
