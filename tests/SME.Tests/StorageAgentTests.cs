/*
 * Sends a LUN connect request through the storage manager client, as the BC code does, and checks
 * the outcome in the server fixture's storage model. The constructor resets that storage, and
 * xUnit builds a new instance for each test, so every test starts from the same LUN state.
 */
using System;
using SMBCCommonLib;
using SMBCInterfaces;
using Xunit;

namespace SME.Tests
{
    // The storage agent's services, called through 015's storage manager as the BC code calls it.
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

        [Fact]
        public void StorageManagerConnectsLuns()
        {
            // One LUN on filer2, to be mounted at X:\ for this machine through one iSCSI
            // initiator.
            SMLUNInitiators lun = new SMLUNInitiators { Filer = "filer2", FilerPath = DataLun, MountPoint = @"X:\" };
            SMHostInitiator host = new SMHostInitiator { strHost = Environment.MachineName };
            host.listInitiators.Add(new SMInitiator { Initiator = "iqn.1991-05.com.example:drhost", Type = SMInitiatorType.iSCSI });
            lun.listInitiators.Add(host);
            SMLunConnectParam connect = new SMLunConnectParam();
            connect.luns.Add(lun);
            SMLunConnectResults results;
            using (SMBCStorageManager manager = new SMBCStorageManager(Environment.MachineName))
                manager.ConnectLuns(connect, out results);
            // On failure, the results' own message is shown.
            Assert.True(results.Succedded(), results.GetResultMessage());
            // The fixture's record of the LUN must show the requested mount point and this machine
            // as its host.
            Assert.Equal(@"X:\", server.Storage.FindLun("filer2", DataLun).MountPoint);
            Assert.Equal(Environment.MachineName, server.Storage.FindLun("filer2", DataLun).Host);
        }
    }
}
