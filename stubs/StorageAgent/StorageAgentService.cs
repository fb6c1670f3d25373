// Stand-in for the storage agent's web services: one service object that answers the operations
// of 003's contracts that the code calls (SnapMirror get-status/break/resync/release with the
// SnapMirror notification; provision validate-connect/connect/disconnect storage with the
// provision notification; DR snapshot restore; discovery of the hosts' initiators) on the state
// in StorageAgentData.
using System;
using System.Collections.Generic;
using System.ServiceModel;
using BralaDor;
using BralaDor.SDDiscovery_10;
using BralaDor.SDSnapRemote_10;
using SDDRInterfaces;

namespace StorageAgent
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class StorageAgentService : SDSnapRemote_v10, SDProvision_Deprecated, SDSnapshot_Deprecated, SDDiscovery_v10
    {
        static readonly SdStatus status = new SdStatus();
        uint lastOperationTag;

        public StorageAgentData Data { get; private set; }

        public StorageAgentService(StorageAgentData data)
        {
            Data = data;
        }

        #region SnapMirror (SDSnapRemote_v10)

        public SDSnapmirrorGetStatusResponse SDSnapmirrorGetStatus(SDSnapmirrorGetStatusRequest request)
        {
            if (request == null || request.StorageVolumes == null || request.StorageVolumes.Length == 0)
                throw RemoteFault("No storage volumes given.");
            List<StorageSystemVolumeSnapMirrorStatus> result = new List<StorageSystemVolumeSnapMirrorStatus>();
            lock (Data)
            {
                foreach (StorageVolume volume in request.StorageVolumes)
                {
                    string key = StorageAgentData.Key(volume);
                    List<SnapMirrorRelationshipStatus> mirrors = new List<SnapMirrorRelationshipStatus>();
                    foreach (AgentMirror mirror in Data.Mirrors)
                    {
                        if (StorageAgentData.Same(mirror.Source, key) || StorageAgentData.Same(mirror.Destination, key))
                            mirrors.Add(MirrorStatus(mirror, null, status.OK, string.Empty));
                    }
                    StorageSystemVolumeSnapMirrorStatus volumeStatus = new StorageSystemVolumeSnapMirrorStatus();
                    volumeStatus.StorageVolume = volume;
                    volumeStatus.bSnapMirrorOn = mirrors.Count > 0;
                    volumeStatus.SnapMirrorRelationshipStatus = mirrors.ToArray();
                    result.Add(volumeStatus);
                }
            }
            return new SDSnapmirrorGetStatusResponse(RemoteMessage(status.OK, "SnapMirror status of " + result.Count + " volume(s)."), result.ToArray());
        }

        public SDSnapmirrorBreakResponse SDSnapmirrorBreak(SDSnapmirrorBreakRequest request)
        {
            if (request == null || request.SnapmirrorRelationships == null)
                throw RemoteFault("No SnapMirror relationships given.");
            SnapMirrorRelationshipStatus[] result = ForEachMirror(request.SnapmirrorRelationships, request.bAbortOnError, delegate (AgentMirror mirror, SnapMirrorRelationship relationship)
            {
                if (mirror == null)
                    return MirrorStatus(null, relationship, status.Error, "SnapMirror relationship not found.");
                if (mirror.State == SnapMirrorState.brokenoff)
                    return MirrorStatus(mirror, null, status.OK, "SnapMirror relationship is already broken off.");
                mirror.State = SnapMirrorState.brokenoff;
                mirror.Status = SnapMirrorStatus.Idle;
                return MirrorStatus(mirror, null, status.OK, "SnapMirror relationship broken off.");
            });
            return new SDSnapmirrorBreakResponse(Summary(result), result);
        }

        public SDSnapmirrorResyncResponse SDSnapmirrorResync(SDSnapmirrorResyncRequest request)
        {
            if (request == null || request.SnapMirrorRelationships == null)
                throw RemoteFault("No SnapMirror relationships given.");
            SDSnapRemote_v10Callback callback = OperationContext.Current.GetCallbackChannel<SDSnapRemote_v10Callback>();
            SnapMirrorRelationshipStatus[] result = ForEachMirror(request.SnapMirrorRelationships, false, delegate (AgentMirror mirror, SnapMirrorRelationship relationship)
            {
                if (mirror == null)
                {
                    // A resync may also set up a mirror the other way round (after a fail over),
                    // when both volumes exist and share a snapshot.
                    mirror = NewMirror(relationship);
                    if (mirror == null)
                        return MirrorStatus(null, relationship, status.Error, "SnapMirror relationship not found and the volumes share no snapshot.");
                }
                mirror.Status = SnapMirrorStatus.Resyncing;
                Notify(callback, mirror, "Resynchronizing SnapMirror relationship.");
                mirror.State = SnapMirrorState.snapmirrored;
                mirror.Status = SnapMirrorStatus.Idle;
                mirror.Lag = 0;
                return MirrorStatus(mirror, null, status.OK, "SnapMirror relationship resynchronized.");
            });
            return new SDSnapmirrorResyncResponse(Summary(result), result);
        }

        public SDSnapmirrorReleaseResponse SDSnapmirrorRelease(SDSnapmirrorReleaseRequest request)
        {
            if (request == null || request.SnapMirrorRelationships == null)
                throw RemoteFault("No SnapMirror relationships given.");
            SnapMirrorRelationshipStatus[] result = ForEachMirror(request.SnapMirrorRelationships, false, delegate (AgentMirror mirror, SnapMirrorRelationship relationship)
            {
                if (mirror == null)
                    return MirrorStatus(null, relationship, status.Error, "SnapMirror relationship not found.");
                Data.Mirrors.Remove(mirror);
                return MirrorStatus(mirror, null, status.OK, "SnapMirror relationship released.");
            });
            return new SDSnapmirrorReleaseResponse(Summary(result), result);
        }

        delegate SnapMirrorRelationshipStatus MirrorOperation(AgentMirror mirror, SnapMirrorRelationship relationship);

        SnapMirrorRelationshipStatus[] ForEachMirror(SnapMirrorRelationship[] relationships, bool abortOnError, MirrorOperation operation)
        {
            List<SnapMirrorRelationshipStatus> result = new List<SnapMirrorRelationshipStatus>();
            lock (Data)
            {
                bool aborted = false;
                foreach (SnapMirrorRelationship relationship in relationships)
                {
                    SnapMirrorRelationshipStatus item = aborted
                        ? MirrorStatus(null, relationship, status.NOP, "Not done: an earlier relationship failed.")
                        : operation(Data.FindMirror(relationship), relationship);
                    aborted |= abortOnError && item.Message.SDError == status.Error;
                    result.Add(item);
                }
            }
            return result.ToArray();
        }

        AgentMirror NewMirror(SnapMirrorRelationship relationship)
        {
            if (relationship == null)
                return null;
            AgentVolume source = Data.FindVolume(relationship.SourceStorageLocation?.StorageSystemName, relationship.SourceStorageLocation?.StorageVolumeName);
            AgentVolume destination = Data.FindVolume(relationship.DestinationStorageLocation?.StorageSystemName, relationship.DestinationStorageLocation?.StorageVolumeName);
            if (source == null || destination == null)
                return null;
            string common = Array.Find(source.Snapshots.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries), destination.HasSnapshot);
            if (common == null)
                return null;
            AgentMirror mirror = new AgentMirror();
            mirror.Source = StorageAgentData.Key(relationship.SourceStorageLocation);
            mirror.Destination = StorageAgentData.Key(relationship.DestinationStorageLocation);
            mirror.State = SnapMirrorState.brokenoff;
            mirror.BaseSnapshot = common;
            Data.Mirrors.Add(mirror);
            return mirror;
        }

        static void Notify(SDSnapRemote_v10Callback callback, AgentMirror mirror, string text)
        {
            try
            {
                callback.SDSnapmirrorNotification(new SDSnapmirrorNotification(RemoteMessage(status.Pending, text),
                    new SnapMirrorRelationshipStatus[] { MirrorStatus(mirror, null, status.Pending, text) }));
            }
            catch (Exception e)
            {
                Console.WriteLine("SnapMirror notification not delivered: " + e.Message);
            }
        }

        static SnapMirrorRelationshipStatus MirrorStatus(AgentMirror mirror, SnapMirrorRelationship relationship, int error, string text)
        {
            SnapMirrorRelationshipStatus result = new SnapMirrorRelationshipStatus();
            if (mirror != null)
            {
                relationship = new SnapMirrorRelationship();
                relationship.SourceStorageLocation = StorageAgentData.ToStorageVolume(mirror.Source);
                relationship.DestinationStorageLocation = StorageAgentData.ToStorageVolume(mirror.Destination);
                result.SnapMirrorState = mirror.State;
                result.SnapMirrorStatus = mirror.Status;
                result.Lag = mirror.Lag;
                result.BaseSnapshotName = mirror.BaseSnapshot;
            }
            result.SnapMirrorRelationship = relationship;
            result.Message = RemoteMessage(error, text);
            return result;
        }

        static BralaDor.SDMessage Summary(SnapMirrorRelationshipStatus[] result)
        {
            bool failed = Array.Exists(result, r => r.Message.SDError == status.Error);
            return RemoteMessage(failed ? status.Error : status.OK, failed ? "One or more SnapMirror relationships failed." : "Done.");
        }

        static BralaDor.SDMessage RemoteMessage(int error, string text)
        {
            BralaDor.SDMessage message = new BralaDor.SDMessage();
            message.SDError = error;
            message.Message = text;
            return message;
        }

        static FaultException<BralaDor.SDMessage> RemoteFault(string text)
        {
            return new FaultException<BralaDor.SDMessage>(RemoteMessage(status.Error, text), text);
        }

        #endregion

        #region Provision (SDProvision_Deprecated)

        public SDProvisionValidateConnectStorageResponse SDProvisionValidateConnectStorage(SDProvisionValidateConnectStorageRequest request)
        {
            if (request == null || request.StorageConnectParams == null)
                throw DRFault("No storage connect parameters given.");
            List<ConnectedStorage> result = new List<ConnectedStorage>();
            lock (Data)
            {
                foreach (StorageConnectParams param in request.StorageConnectParams)
                {
                    AgentLun lun;
                    string error = CheckConnect(param, out lun);
                    result.Add(Connected(param.StorageSystemName, param.LunPath, param.FileSystemParams, error == null ? status.OK : status.Error, error ?? "LUN can be connected."));
                }
            }
            return new SDProvisionValidateConnectStorageResponse(DRSummary(result), result.ToArray());
        }

        public SDProvisionConnectStorageResponse SDProvisionConnectStorage(SDProvisionConnectStorageRequest request)
        {
            if (request == null || request.StorageConnectParams == null)
                throw DRFault("No storage connect parameters given.");
            SDProvision_DeprecatedCallback callback = OperationContext.Current.GetCallbackChannel<SDProvision_DeprecatedCallback>();
            List<ConnectedStorage> result = new List<ConnectedStorage>();
            uint tag;
            lock (Data)
            {
                tag = ++lastOperationTag;
                bool aborted = false;
                foreach (StorageConnectParams param in request.StorageConnectParams)
                {
                    AgentLun lun = null;
                    string error = aborted ? "Not done: an earlier LUN failed." : CheckConnect(param, out lun);
                    if (error == null)
                    {
                        lun.MountPoint = param.FileSystemParams.MountPaths[0];
                        lun.Host = HostOf(param);
                        lun.Initiator = string.Join(" ", Array.ConvertAll(param.InitiatorInfo[0].InitiatorPorts ?? new SDInitiatorPort[0], p => p.InitiatorInfo.MappingName));
                        Notify(callback, tag, status.Pending, "Connected " + lun.System + ":" + lun.Path + " at " + lun.MountPoint + ".");
                    }
                    aborted |= request.bAbortOnError && error != null;
                    result.Add(Connected(param.StorageSystemName, param.LunPath, param.FileSystemParams, error == null ? status.OK : status.Error, error ?? "LUN connected."));
                }
            }
            return new SDProvisionConnectStorageResponse(DRSummary(result), result.ToArray(), tag);
        }

        public SDProvisionDisconnectStorageResponse SDProvisionDisconnectStorage(SDProvisionDisconnectStorageRequest request)
        {
            if (request == null || request.StorageDisconnectParams == null)
                throw DRFault("No storage disconnect parameters given.");
            SDProvision_DeprecatedCallback callback = OperationContext.Current.GetCallbackChannel<SDProvision_DeprecatedCallback>();
            List<ConnectedStorage> result = new List<ConnectedStorage>();
            uint tag;
            lock (Data)
            {
                tag = ++lastOperationTag;
                foreach (StorageDisconnectParams param in request.StorageDisconnectParams)
                {
                    AgentLun lun = Data.FindLun(param.StorageSystem, param.LunPath);
                    string error = lun == null ? "LUN not found." : string.IsNullOrEmpty(lun.MountPoint) ? "LUN is not connected." : null;
                    FileSystemParams mounted = param.FileSystemName;
                    if (error == null)
                    {
                        mounted = new FileSystemParams();
                        mounted.MountPaths = new string[] { lun.MountPoint };
                        lun.MountPoint = string.Empty;
                        lun.Host = string.Empty;
                        lun.Initiator = string.Empty;
                        Notify(callback, tag, status.Pending, "Disconnected " + lun.System + ":" + lun.Path + ".");
                    }
                    result.Add(Connected(param.StorageSystem, param.LunPath, mounted, error == null ? status.OK : status.Error, error ?? "LUN disconnected."));
                }
            }
            SDDRInterfaces.SDMessage summary = DRSummary(result);
            return new SDProvisionDisconnectStorageResponse(summary, result.ToArray(), tag, summary);
        }

        public SDProvisionCancelOperationResponse SDProvisionCancelOperation(SDProvisionCancelOperationRequest request)
        {
            // Operations finish before they answer, so there is never one left to cancel.
            return new SDProvisionCancelOperationResponse(DRMessage(status.NOP, "No operation is running."));
        }

        /// <summary>
        /// Why the LUN cannot be connected, or null when it can.
        /// </summary>
        string CheckConnect(StorageConnectParams param, out AgentLun lun)
        {
            lun = Data.FindLun(param.StorageSystemName, param.LunPath);
            if (lun == null)
                return "LUN not found.";
            if (param.FileSystemParams == null || param.FileSystemParams.MountPaths == null || param.FileSystemParams.MountPaths.Length == 0 || string.IsNullOrEmpty(param.FileSystemParams.MountPaths[0]))
                return "No mount path given.";
            if (param.InitiatorInfo == null || param.InitiatorInfo.Length == 0)
                return "No initiator given.";
            if (!string.IsNullOrEmpty(lun.MountPoint))
                return "LUN is already connected at " + lun.MountPoint + (string.IsNullOrEmpty(lun.Host) ? "" : " on " + lun.Host) + ".";
            AgentVolume agentVolume = Data.FindVolume(lun.System, VolumeOf(lun.Path));
            if (!string.IsNullOrEmpty(param.SnapshotName) && (agentVolume == null || !agentVolume.HasSnapshot(param.SnapshotName)))
                return "Snapshot " + param.SnapshotName + " not found.";
            string host = HostOf(param);
            string mountPath = param.FileSystemParams.MountPaths[0];
            if (Data.Luns.Exists(l => StorageAgentData.Same(l.MountPoint, mountPath) && StorageAgentData.Same(l.Host, host)))
                return "Mount path " + mountPath + " is in use.";
            return null;
        }

        static string HostOf(StorageConnectParams param)
        {
            return param.InitiatorInfo != null && param.InitiatorInfo.Length > 0 ? param.InitiatorInfo[0].HostName ?? string.Empty : string.Empty;
        }

        /// <summary>
        /// Volume of a LUN path of the form /vol/volume/lun.
        /// </summary>
        static string VolumeOf(string lunPath)
        {
            string[] parts = (lunPath ?? string.Empty).Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            return parts.Length >= 2 && parts[0] == "vol" ? parts[1] : string.Empty;
        }

        static ConnectedStorage Connected(string system, string lunPath, FileSystemParams fileSystem, int error, string text)
        {
            ConnectedStorage result = new ConnectedStorage();
            result.LunInformation = new LunInformation();
            result.LunInformation.StorageSystemName = system;
            // SMBCStorageManager reads this member back as the LUN's path on the storage system.
            result.LunInformation.StorageVolumeName = lunPath;
            result.HostFileSystem = fileSystem ?? new FileSystemParams();
            result.message = DRMessage(error, text);
            return result;
        }

        static void Notify(SDProvision_DeprecatedCallback callback, uint tag, int error, string text)
        {
            try
            {
                callback.SDProvisionNotification(new SDProvisionNotification(tag.ToString(), DRMessage(error, text)));
            }
            catch (Exception e)
            {
                Console.WriteLine("Provision notification not delivered: " + e.Message);
            }
        }

        static SDDRInterfaces.SDMessage DRSummary(List<ConnectedStorage> result)
        {
            bool failed = result.Exists(r => r.message.SDError == status.Error);
            return DRMessage(failed ? status.Error : status.OK, failed ? "One or more LUNs failed." : "Done.");
        }

        static SDDRInterfaces.SDMessage DRMessage(int error, string text)
        {
            SDDRInterfaces.SDMessage message = new SDDRInterfaces.SDMessage();
            message.SDError = error;
            message.Message = text;
            return message;
        }

        static FaultException<SDDRInterfaces.SDMessage> DRFault(string text)
        {
            return new FaultException<SDDRInterfaces.SDMessage>(DRMessage(status.Error, text), text);
        }

        #endregion

        #region Snapshot (SDSnapshot_Deprecated)

        public SDSnapshotRestoreResponse SDSnapshotRestore(SDSnapshotRestoreRequest request)
        {
            if (request == null || request.SnapshotRestoreParams == null)
                throw DRFault("No snapshot restore parameters given.");
            lock (Data)
            {
                bool aborted = false;
                foreach (SnapShotRestoreParam param in request.SnapshotRestoreParams)
                {
                    string key = param.StorageSystemName + ":" + param.StorageVolumeName;
                    AgentVolume volume = Data.FindVolume(param.StorageSystemName, param.StorageVolumeName);
                    string error = aborted ? "Not done: an earlier volume failed."
                        : volume == null ? "Volume " + key + " not found."
                        : !volume.HasSnapshot(param.SnapShotName) ? "Snapshot " + param.SnapShotName + " not found on " + key + "."
                        : Data.Mirrors.Exists(m => StorageAgentData.Same(m.Destination, key) && m.State == SnapMirrorState.snapmirrored) ? "Volume " + key + " is a read-only SnapMirror destination; break the mirror first."
                        : null;
                    if (error == null)
                        volume.RestoredFrom = param.SnapShotName;
                    aborted |= request.bAbortOnError && error != null;
                    param.Message = DRMessage(error == null ? status.OK : status.Error, error ?? "Volume restored from snapshot " + param.SnapShotName + ".");
                }
            }
            bool failed = Array.Exists(request.SnapshotRestoreParams, p => p.Message.SDError == status.Error);
            return new SDSnapshotRestoreResponse(DRMessage(failed ? status.Error : status.OK, failed ? "One or more volumes failed." : "Done."), request.SnapshotRestoreParams);
        }

        public SDSnapshotGetFlexCloneStatusResponse SDSnapshotGetFlexCloneStatus(SDSnapshotGetFlexCloneStatusRequest request)
        {
            // The contract gives this operation a response, but here it only throws
            // NotSupportedException. WCF turns that into a general fault at the client and, on
            // this sessionful net.tcp channel, faults the channel, so the client has to open a new
            // one before it can call again.
            throw new NotSupportedException();
        }

        #endregion

        #region Discovery (SDDiscovery_v10)

        /// <summary>
        /// The initiator of each host in the data file (localhost is the machine the agent runs on).
        /// </summary>
        public SDDiscoveryInitiatorListInfoResponse SDDiscoveryInitiatorListInfo(SDDiscoveryInitiatorListInfoRequest request)
        {
            List<HostInitiatorPorts> result = new List<HostInitiatorPorts>();
            lock (Data)
            {
                foreach (AgentHost agentHost in Data.Hosts)
                {
                    SDInitiatorPort port = new SDInitiatorPort();
                    port.InitiatorInfo = new InitiatorInformation();
                    port.InitiatorInfo.InitiatorType = agentHost.Type;
                    port.InitiatorInfo.MappingName = agentHost.Initiator;
                    HostInitiatorPorts host = new HostInitiatorPorts();
                    host.HostName = StorageAgentData.Same(agentHost.Name, "localhost") ? Environment.MachineName : agentHost.Name;
                    host.InitiatorPorts = new SDInitiatorPort[] { port };
                    result.Add(host);
                }
            }
            SDDiscoveryInitiatorListInfoResponse response = new SDDiscoveryInitiatorListInfoResponse(RemoteMessage(status.OK, "Initiators of " + result.Count + " host(s)."));
            response.HostInitiators = result.ToArray();
            return response;
        }

        /// <summary>
        /// Of the discovery operations, only the initiator list gets an answer here. This one and
        /// the seven below it throw NotSupportedException instead of returning their response, and
        /// the client sees a general fault with a faulted channel.
        /// </summary>
        public SDDiscoveryBaseDeviceListInfoResponse SDDiscoveryBaseDeviceListInfo(SDDiscoveryBaseDeviceListInfoRequest request) { throw new NotSupportedException(); }

        public SDDiscoveryDiskGroupListInfoResponse SDDiscoveryDiskGroupListInfo(SDDiscoveryDiskGroupListInfoRequest request) { throw new NotSupportedException(); }

        public SDDiscoveryFileSystemListInfoResponse SDDiscoveryFileSystemListInfo(SDDiscoveryFileSystemListInfoRequest request) { throw new NotSupportedException(); }

        public SDDiscoveryGetInfoResponse SDDiscoveryGetInfo(SDDiscoveryGetInfoRequest request) { throw new NotSupportedException(); }

        public SDDiscoveryInitiatorTargetListInfoResponse SDDiscoveryInitiatorTargetListInfo(SDDiscoveryInitiatorTargetListInfoRequest request) { throw new NotSupportedException(); }

        public SDDiscoverySnapshotListInfoResponse SDDiscoverySnapshotListInfo(SDDiscoverySnapshotListInfoRequest request) { throw new NotSupportedException(); }

        public SDDiscoveryStorageResourceListInfoResponse SDDiscoveryStorageResourceListInfo(SDDiscoveryStorageResourceListInfoRequest request) { throw new NotSupportedException(); }

        public SDDiscoveryVolumeListInfoResponse SDDiscoveryVolumeListInfo(SDDiscoveryVolumeListInfoRequest request) { throw new NotSupportedException(); }

        #endregion
    }
}
