/*
 * Serves the replication contract's operations by handing mirror queries and the break, resync and
 * release actions to a new SMReplicationMgr on every call, with the caller's mirror list passed
 * through and the manager's status list returned in the out parameter. Each call runs inside an
 * SmLog scope, and any exception becomes a typed fault through SMBCService.Fault, so clients
 * receive SMErrorDetails instead of a raw exception. The LUN query and the update never reach the
 * manager and build their replies from the given mount points alone.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace SMBCService
{
    using SMBCCommonLib;
    using SMBCInterfaces;

    /// <summary>
    /// The mirror operations, each done by the replication manager against the storage agent.
    /// </summary>
    public partial class SMBCReplicationService
    {
        /// <summary>
        /// Yields one entry per mount point, in input order, with duplicates kept as separate
        /// entries.
        /// </summary>
        public virtual void GetSnapMirrorInfoforLuns(List<string> listMountPoints, out List<SMLunSnapMirrorInfo> lunSnapMirrorInfo)
        {
            using (SmLog log = new SmLog("SMBCService::SMBCReplicationService::GetSnapMirrorInfoforLuns"))
            {
                // The LUNs behind the mount points are not discovered here, so each mount point
                // is returned without mirrors.
                lunSnapMirrorInfo = new List<SMLunSnapMirrorInfo>();
                // A null list is treated as empty, so the caller gets an empty result rather than
                // an exception.
                foreach (string strMountPoint in listMountPoints ?? new List<string>())
                {
                    SMLunSnapMirrorInfo info = new SMLunSnapMirrorInfo();
                    info.strMountPoint = strMountPoint;
                    info.bIsValidSnapDriveDisk = false;
                    lunSnapMirrorInfo.Add(info);
                }
            }
        }

        public virtual void GetSnapMirrorInfoforVolumes(List<string> lstWaflVolumes, out List<SMVolumeSnapMirrorInfo> volSnapMirrorInfo)
        {
            using (SmLog log = new SmLog("SMBCService::SMBCReplicationService::GetSnapMirrorInfoforVolumes"))
            {
                try
                {
                    // When the manager throws, the fault below is thrown instead and no status
                    // list reaches the client.
                    new SMReplicationMgr().GetSnapMirrorInfoforVolumes(lstWaflVolumes, out volSnapMirrorInfo);
                }
                catch (Exception ex)
                {
                    // Fault only builds and logs the fault and returns it, so this throw is what
                    // ends the call.
                    throw SMBCService.Fault(ex);
                }
            }
        }

        public virtual void GetSnapMirrorInfo(List<SMMirrorId> lstMirrors, out List<SMSnapMirror> lstMirrorStatus)
        {
            using (SmLog log = new SmLog("SMBCService::SMBCReplicationService::GetSnapMirrorInfo"))
            {
                try
                {
                    new SMReplicationMgr().GetSnapMirrorInfo(lstMirrors, out lstMirrorStatus);
                }
                catch (Exception ex)
                {
                    throw SMBCService.Fault(ex);
                }
            }
        }

        public virtual void BreakMirrors(List<SMMirrorId> lstMirrors, out List<SMSnapMirror> lstMirrorStatus)
        {
            using (SmLog log = new SmLog("SMBCService::SMBCReplicationService::BreakMirrors"))
            {
                try
                {
                    SMBreakMirrorsData data = new SMBreakMirrorsData();
                    data.lstMirrors = lstMirrors;
                    // The abort-on-error flag and concurrency level are read from SMBCConfigData
                    // on each call, not passed by the client.
                    data.bAbortOnError = SMBCConfigData.bAbortOnErrorBreak;
                    data.nConcurrencyLevel = SMBCConfigData.nConcurrencyLevelBreak;
                    new SMReplicationMgr().BreakMirrors(data, out lstMirrorStatus);
                }
                catch (Exception ex)
                {
                    throw SMBCService.Fault(ex);
                }
            }
        }

        public virtual void ResynchMirrors(List<SMMirrorId> lstMirrors, out List<SMSnapMirror> lstMirrorStatus)
        {
            using (SmLog log = new SmLog("SMBCService::SMBCReplicationService::ResynchMirrors"))
            {
                try
                {
                    // Resync sets only the mirror list on its request, unlike break, which also
                    // takes the configured abort and concurrency settings.
                    SMResyncMirrorsData data = new SMResyncMirrorsData();
                    data.lstMirrors = lstMirrors;
                    new SMReplicationMgr().ResynchMirrors(data, out lstMirrorStatus);
                }
                catch (Exception ex)
                {
                    throw SMBCService.Fault(ex);
                }
            }
        }

        public virtual void ReleaseMirrors(List<SMMirrorId> lstMirrors, out List<SMSnapMirror> lstMirrorStatus)
        {
            using (SmLog log = new SmLog("SMBCService::SMBCReplicationService::ReleaseMirrors"))
            {
                try
                {
                    // Release is built the same way as resync: only the mirror list is set.
                    SMReleaseMirrorsData data = new SMReleaseMirrorsData();
                    data.lstMirrors = lstMirrors;
                    new SMReplicationMgr().ReleaseMirrors(data, out lstMirrorStatus);
                }
                catch (Exception ex)
                {
                    throw SMBCService.Fault(ex);
                }
            }
        }

        public virtual void UpdateMirrors(SMUpdateMirrorsData updateData, out SMUpdateMirrorResults lstUpdateMirrorResults)
        {
            using (SmLog log = new SmLog("SMBCService::SMBCReplicationService::UpdateMirrors"))
            {
                // The storage agent's SnapMirror service has no update operation, so each mount
                // point is reported as not updated.
                lstUpdateMirrorResults = new SMUpdateMirrorResults();
                lstUpdateMirrorResults.strSource = "UpdateMirrors";
                // Both a null updateData and a null mount point list give an empty result list.
                foreach (string strMountPoint in (updateData == null ? null : updateData.lstMountPoints) ?? new List<string>())
                {
                    SMUpdateMirrorResult res = new SMUpdateMirrorResult();
                    res.strMountPoint = strMountPoint;
                    // Every mount point is marked eError, whatever its mirrors' state.
                    res.eStatus = SMBCOperationStatus.eError;
                    res.strMessage = "The SnapMirror update is not available from the storage agent.";
                    lstUpdateMirrorResults.lstUpMirrorResults.Add(res);
                }
                // The overall status comes from Succeeded() over the collected results rather than
                // being set directly.
                lstUpdateMirrorResults.eStatus = lstUpdateMirrorResults.Succeeded() ? SMBCOperationStatus.eSuccess : SMBCOperationStatus.eError;
            }
        }
    }
}
