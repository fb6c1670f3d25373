using System;
using System.Collections.Generic;
using System.Threading;
using BralaDor;
using BralaDor.SDSnapRemote_10;
using SDDRInterfaces;
using SMBCCommonLib;
using SMBCInterfaces;
using Xunit;

namespace SME.Tests
{
    // The storage agent's services, called through 003's own clients and 015's managers as the
    // BC code calls them; each job changes the stand-in's storage and reports it back.
    [Collection("Server")]
    public class StorageAgentTests
    {
        const string DataLun = "/vol/exchdata_mirror/lun1";
        readonly ServerFixture server;

        public StorageAgentTests(ServerFixture server)
        {
            this.server = server;
            server.ResetStorage();
        }

        static StorageVolume Volume(string system, string name)
        {
            return new StorageVolume { StorageSystemName = system, StorageVolumeName = name };
        }

        static SnapMirrorRelationship DataMirror()
        {
            return new SnapMirrorRelationship { SourceStorageLocation = Volume("filer1", "exchdata"), DestinationStorageLocation = Volume("filer2", "exchdata_mirror") };
        }

        static SnapMirrorState MirrorState(SDSnapMirrorServiceClient client)
        {
            SDSnapmirrorGetStatusResponse status = client.channel.SDSnapmirrorGetStatus(new SDSnapmirrorGetStatusRequest(new[] { Volume("filer2", "exchdata_mirror") }));
            return status.StorageVolumeSnapMirrorStatus[0].SnapMirrorRelationshipStatus[0].SnapMirrorState;
        }

        static StorageConnectParams ConnectData(string mountPath)
        {
            return new StorageConnectParams
            {
                StorageSystemName = "filer2", LunPath = DataLun,
                FileSystemParams = new FileSystemParams { MountPaths = new[] { mountPath } },
                InitiatorInfo = new[] { new HostInitiatorPorts { HostName = "drhost", InitiatorPorts = new SDInitiatorPort[0] } }
            };
        }

        [Fact]
        public void SnapMirrorClientBreaksAMirror()
        {
            using (SDSnapMirrorServiceClient client = new SDSnapMirrorServiceClient("localhost"))
            {
                Assert.Equal(SnapMirrorState.snapmirrored, MirrorState(client));
                SDSnapmirrorBreakResponse broken = client.channel.SDSnapmirrorBreak(new SDSnapmirrorBreakRequest(new[] { DataMirror() }, true, 1));
                Assert.Equal(SnapMirrorState.brokenoff, broken.SnapmirrorRelationshipStatus[0].SnapMirrorState);
                Assert.Equal(SnapMirrorState.brokenoff, MirrorState(client));
            }
        }

        [Fact]
        public void SnapMirrorClientResyncsAMirrorWithItsNotification()
        {
            server.Storage.Mirrors[0].State = SnapMirrorState.brokenoff;
            ManualResetEvent notified = new ManualResetEvent(false);
            using (SDSnapMirrorServiceClient client = new SDSnapMirrorServiceClient("localhost"))
            {
                client.eventSnapMirrorNotification += delegate (SDSnapmirrorNotification n)
                {
                    if (n.SnapMirrorRelationshipStatus[0].SnapMirrorStatus == SnapMirrorStatus.Resyncing)
                        notified.Set();
                };
                SDSnapmirrorResyncResponse resynced = client.channel.SDSnapmirrorResync(new SDSnapmirrorResyncRequest(new[] { DataMirror() }, 1, 0));
                Assert.Equal(SnapMirrorState.snapmirrored, resynced.SnapMirrorRelationshipStatus[0].SnapMirrorState);
                Assert.True(notified.WaitOne(5000));
                Assert.Equal(SnapMirrorState.snapmirrored, MirrorState(client));
            }
        }

        [Fact]
        public void ProvisionClientConnectsALun()
        {
            List<string> notes = new List<string>();
            using (SDProvisionServiceClient client = new SDProvisionServiceClient("localhost"))
            {
                client.eventProvisionNotification += delegate (SDProvisionNotification n) { lock (notes) notes.Add(n.Message.Message); };
                SDProvisionConnectStorageResponse connected = client.channel.SDProvisionConnectStorage(new SDProvisionConnectStorageRequest(new[] { ConnectData(@"X:\") }, false, 1));
                Assert.Equal(new SdStatus().OK, connected.ConnectedStorage[0].message.SDError);
                SDProvisionValidateConnectStorageResponse again = client.channel.SDProvisionValidateConnectStorage(new SDProvisionValidateConnectStorageRequest(new[] { ConnectData(@"Y:\") }, false, 1));
                Assert.Contains("already connected at X:", again.ConnectedStorage[0].message.Message);
            }
            Assert.Equal(@"X:\", server.Storage.FindLun("filer2", DataLun).MountPoint);
            lock (notes)
                Assert.Contains(notes, n => n.Contains("Connected filer2:" + DataLun));
        }

        [Fact]
        public void SnapshotClientRestoresAVolume()
        {
            using (SDSnapshotServiceClient client = new SDSnapshotServiceClient("localhost"))
            {
                SnapShotRestoreParam restore = new SnapShotRestoreParam { StorageSystemName = "filer1", StorageVolumeName = "exchdata", SnapShotName = "exchsnap__recent", bVolumeBasedRestore = true };
                SDSnapshotRestoreResponse restored = client.channel.SDSnapshotRestore(new SDSnapshotRestoreRequest(new[] { restore }, false, false, false, false));
                Assert.Equal(new SdStatus().OK, restored.SnapshotRestoreParams[0].Message.SDError);
            }
            Assert.Equal("exchsnap__recent", server.Storage.FindVolume("filer1", "exchdata").RestoredFrom);
        }

        [Fact]
        public void ReplicationManagerBreaksMirrors()
        {
            SMMirrorId mirror = new SMMirrorId { source = "filer1:exchdata", destination = "filer2:exchdata_mirror" };
            SMBreakMirrorsData data = new SMBreakMirrorsData();
            data.lstMirrors.Add(mirror);
            List<SMSnapMirror> status;
            using (SMReplicationMgr manager = new SMReplicationMgr())
            {
                manager.BreakMirrors(data, out status);
                Assert.Equal(SMMirrorState.SNAPMIRROR_STATEBBROKENOFF, status[0].eSnapMirrorState);
                manager.GetSnapMirrorInfo(new List<SMMirrorId> { mirror }, out status);
            }
            Assert.Equal(SMMirrorState.SNAPMIRROR_STATEBBROKENOFF, status[0].eSnapMirrorState);
            Assert.Equal(SnapMirrorState.brokenoff, server.Storage.Mirrors[0].State);
        }

        [Fact]
        public void StorageManagerConnectsLuns()
        {
            SMLUNInitiators lun = new SMLUNInitiators { Filer = "filer2", FilerPath = DataLun, MountPoint = @"X:\" };
            SMHostInitiator host = new SMHostInitiator { strHost = Environment.MachineName };
            host.listInitiators.Add(new SMInitiator { Initiator = "iqn.1991-05.com.example:drhost", Type = SMInitiatorType.iSCSI });
            lun.listInitiators.Add(host);
            SMLunConnectParam connect = new SMLunConnectParam();
            connect.luns.Add(lun);
            SMLunConnectResults results;
            using (SMBCStorageManager manager = new SMBCStorageManager(Environment.MachineName))
                manager.ConnectLuns(connect, out results);
            Assert.True(results.Succedded(), results.GetResultMessage());
            Assert.Equal(@"X:\", server.Storage.FindLun("filer2", DataLun).MountPoint);
            Assert.Equal(Environment.MachineName, server.Storage.FindLun("filer2", DataLun).Host);
        }
    }
}
