/*
 * Runs the server's business continuance services end to end through the configuration and
 * workflow proxies, and checks both what the services return and the state of the server's storage
 * agent. BcTestBase gives every test the shared ServerFixture, resets its storage in the
 * constructor and builds a fresh plan from prodhost on filer1 to this machine on filer2 with two
 * mirrors. Each test opens its proxy channels, creates the plan, reads or runs it, then deletes
 * it, and aborts the channels in a finally. The Sink records the workflow callbacks so tests can
 * check which activities started and how each one completed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using BralaDor;
using SMBCInterfaces;
using SMBCServiceProxy;
using Xunit;

namespace SME.Tests
{
    /// <summary>
    /// What the business continuance tests share: the started server, its storage stand-in reset
    /// for each test, and the plan they fail over.
    /// </summary>
    public abstract class BcTestBase
    {
        /// <summary>
        /// This is the production site's host name, used in the share NewPlan creates, in the
        /// workflow context's strFrom and in the expected plan path.
        /// </summary>
        protected const string ProdHost = "prodhost";
        protected readonly ServerFixture server;

        protected BcTestBase(ServerFixture server)
        {
            this.server = server;
            // xUnit builds a new instance for every test, so this reset runs before each one; the
            // tests rely on it when they expect both mirrors snapmirrored and the mirror LUNs
            // unmounted at the start.
            server.ResetStorage();
        }

        /// <summary>A LUN of the destination site, connected to this machine over iSCSI.</summary>
        static SMLUNInitiators Lun(string path, string mountPoint)
        {
            // Only the BC site gets LUNs, and each mount point is the drive a failover's
            // connect_luns should give it, as the failover tests check (E:\ and L:\).
            SMLUNInitiators lun = new SMLUNInitiators { Filer = "filer2", FilerPath = path, MountPoint = mountPoint };
            SMHostInitiator host = new SMHostInitiator { strHost = Environment.MachineName };
            // The host entry carries this machine's name and one iSCSI initiator, so the LUN is
            // meant to be connected here.
            host.listInitiators.Add(new SMInitiator { Initiator = "iqn.1991-05.com.example:bchost", Type = SMInitiatorType.iSCSI });
            lun.listInitiators.Add(host);
            return lun;
        }

        /// <summary>
        /// A plan that fails the mail server over from a production host on filer1 to this machine
        /// on filer2, over two of the stand-in's mirrors (data and logs); not stored yet.
        /// </summary>
        protected static SMBCPlan NewPlan()
        {
            // The plan is stored on the BC share of each of its hosts.
            Directory.CreateDirectory(@"\\" + ProdHost + @"\SMEBCFolder");
            // The first eight hex digits of a new Guid make the name unique, for example
            // plan3f9a0c1e, so name-based lookups skip plans left by other tests or runs.
            SMBCPlan plan = new SMBCPlan { strPlan = "plan" + Guid.NewGuid().ToString("N").Substring(0, 8), strAppName = "EXCH1", eAppType = SMAppType.Exchange2007 };
            SMSite prod = new SMSite { strStorageSet = "filer1" };
            prod.host.strName = ProdHost;
            prod.host.eHostType = SMHostType.StandAlone;
            SMSite bc = new SMSite { strStorageSet = "filer2" };
            bc.host.strName = Environment.MachineName;
            bc.host.eHostType = SMHostType.StandAlone;
            bc.listLuns.Add(Lun("/vol/exchdata_mirror/lun1", @"E:\"));
            bc.listLuns.Add(Lun("/vol/exchlogs_mirror/lun1", @"L:\"));
            // The order matters: index 0 is the production site and index 1 the BC site, which the
            // tests read as smSites[1].
            plan.smSites.Add(prod);
            plan.smSites.Add(bc);
            plan.mirrors.strProdStorage = "filer1";
            plan.mirrors.strDRStorage = "filer2";
            // Each location is filer:volume, and the destination volumes are the ones holding the
            // BC site's LUNs (exchdata_mirror and exchlogs_mirror).
            plan.mirrors.listMirrors.Add(new SMSnapMirror { strSourceLocation = "filer1:exchdata", strDestinationLocation = "filer2:exchdata_mirror" });
            plan.mirrors.listMirrors.Add(new SMSnapMirror { strSourceLocation = "filer1:exchlogs", strDestinationLocation = "filer2:exchlogs_mirror" });
            return plan;
        }
    }

    // The business continuance services of the started server, called through 018's proxies as the
    // BC snap-in calls them; the storage they command is the storage-agent stand-in's.
    [Collection("Server")]
    public class BcServiceTests : BcTestBase
    {
        const string Server = "localhost";

        public BcServiceTests(ServerFixture server) : base(server)
        {
        }

        /// <summary>
        /// Records what the server reports through the workflow callback, in order.
        /// </summary>
        class Sink : ISMBusinessContinuanceCallback
        {
            public readonly List<string> Started = new List<string>();
            public readonly List<KeyValuePair<string, SMBCOperationStatus>> Completed = new List<KeyValuePair<string, SMBCOperationStatus>>();

            /// <summary>
            /// Every completion is answered with bAbort false, so the test never stops a workflow
            /// itself; a run stops only on a failing activity, as the failover test expects.
            /// </summary>
            void Done(string activity, SMBCOperationStatus status, out bool bAbort)
            {
                bAbort = false;
                // Callbacks can come in on a channel thread, so adds take a lock; the tests read
                // the lists only after Execute has returned.
                lock (Completed) Completed.Add(new KeyValuePair<string, SMBCOperationStatus>(activity, status));
            }

            public void BCSiteValidationCompleted(SMBCOperationStatus status, SMBCSiteValidationResults r, out bool bAbort) { Done("validate_site", status, out bAbort); }
            public void BCSiteCleanupCompleted(SMBCOperationStatus status, SMBCCleanupResults r, out bool bAbort) { Done("cleanup_site", status, out bAbort); }
            public void BCExOfflineCompleted(SMBCOperationStatus status, SMBCExOfflineResults r, out bool bAbort) { Done("offline_exchange", status, out bAbort); }
            public void BreakMirrorsCompleted(SMBCOperationStatus status, SMBCBreakMirrorResults r, out bool bAbort) { Done("break_mirrors", status, out bAbort); }
            public void LunConnectionsCompleted(SMBCOperationStatus status, SMBCLunConnectionResults r, out bool bAbort) { Done("connect_luns", status, out bAbort); }
            public void SMBCExReInstationCompleted(SMBCOperationStatus status, SMBCExReInstationResults r, out bool bAbort) { Done("recreate_ex", status, out bAbort); }
            public void RestoreCompleted(SMBCOperationStatus status, SMBCRestoreResults r, out bool bAbort) { Done("restore_bkup", status, out bAbort); }
            /// <summary>
            /// Starts are recorded apart from completions, so a test can compare the two lists and
            /// see that every started activity also completed.
            /// </summary>
            public void BCActivityStarted(string strActivityName) { lock (Started) Started.Add(strActivityName); }
            /// <summary>
            /// Progress notifications are dropped, because the tests check only starts and
            /// completions.
            /// </summary>
            public void BCProgressNotificationEx(SMBCProgressInfo infoBCProgress) { }
            public void BCProgressNotification(string strProgressInfo) { }
            public void BCLunConnectProgressNotification(SMBCLunConnectProgressInfo infoBCProgress) { }
        }

        /// <summary>
        /// Abort is used instead of Close because a channel can be faulted after a FaultException,
        /// as in the layout test, and Close would then throw from the finally and hide the test's
        /// own result.
        /// </summary>
        static void Abort(object channel)
        {
            ((ICommunicationObject)channel).Abort();
        }

        /// <summary>The plan, created through the configuration proxy.</summary>
        static SMBCPlan CreatePlan(SMBCConfigSvcProxy config)
        {
            SMBCPlan plan = NewPlan();
            config.channel.CreateBCPlan(plan, false);
            List<SMBCPlan> plans;
            config.channel.GetBCPlans(out plans);
            // The stored copy is read back instead of returning the local plan, because only the
            // stored copy carries strPlanPath, which running and deleting need; the result is null
            // if the server did not store the plan.
            return plans.Find(p => p.strPlan == plan.strPlan);
        }

        /// <summary>
        /// Runs a plan's workflow through the workflow proxy; the sink gets the callbacks.
        /// </summary>
        static SMBCWorkflowResults Run(SMWkFlowType type, Sink sink)
        {
            SMBCConfigSvcProxy config = SMBCConfigProxyFactory.GetInstanceEx(Server);
            SMBCMgmtSvcProxy mgmt = SMBCMgmtProxyFactory.GetInstanceEx(Server);
            try
            {
                SMBCPlan plan = CreatePlan(config);
                // The sink is set before Initialize and Execute, since the server reports each
                // activity through it while the workflow runs.
                mgmt.eventSink = sink;
                // The context repeats what the plan says: from prodhost to this machine, and from
                // filer1 to filer2.
                mgmt.channel.Initialize(new SMBCPlanContextInfo { eWkflowType = type, strPlanPath = plan.strPlanPath, strFrom = ProdHost, strTo = Environment.MachineName, strSource = "filer1", strDestination = "filer2" });
                SMBCWorkflowResults results;
                mgmt.channel.Execute(out results);
                config.channel.DeleteBCPlan(plan.strPlanPath, true);
                return results;
            }
            finally
            {
                Abort(mgmt.channel);
                Abort(config.channel);
            }
        }

        [Fact]
        public void PlanIsCreatedListedAndReadBack()
        {
            SMBCConfigSvcProxy config = SMBCConfigProxyFactory.GetInstanceEx(Server);
            try
            {
                SMBCPlan plan = CreatePlan(config);
                Assert.NotNull(plan);
                // The plan is stored on this machine's share under app#from#to#name.xml, so on a
                // machine M a plan named plan3f9a0c1e gets
                // \\M\SMEBCFolder\EXCH1#prodhost#M#plan3f9a0c1e.xml.
                Assert.Equal(@"\\" + Environment.MachineName + @"\SMEBCFolder\EXCH1#" + ProdHost + "#" + Environment.MachineName + "#" + plan.strPlan + ".xml", plan.strPlanPath);
                // The sites come back in the order they were stored: production first, then BC.
                Assert.Equal(new[] { ProdHost, Environment.MachineName }, plan.smSites.ConvertAll(s => s.host.strName));
                Assert.Equal(2, plan.mirrors.listMirrors.Count);
            // The second LUN of the BC site is the logs LUN, which shows that list order survives
            // the round trip through the server.
            Assert.Equal("/vol/exchlogs_mirror/lun1", plan.smSites[1].listLuns[1].FilerPath);
                Assert.Equal("filer2:exchlogs_mirror", plan.mirrors.listMirrors[1].strDestinationLocation);
                // The list is read again after the delete so the test checks that the server
                // really removed the plan.
                config.channel.DeleteBCPlan(plan.strPlanPath, true);
                List<SMBCPlan> plans;
                config.channel.GetBCPlans(out plans);
                Assert.DoesNotContain(plans, p => p.strPlan == plan.strPlan);
            }
            finally
            {
                Abort(config.channel);
            }
        }

        [Fact]
        public void TheExchangeLayoutIsWhatTheSmeServerOfThatExchangeServerReports()
        {
            SMBCConfigSvcProxy config = SMBCConfigProxyFactory.GetInstanceEx(Server);
            try
            {
                SMExchangeStorageLayOut layout;
                SMVBSRFeasibilityResults vbsr;
                SMBCRuleChekResults rules;
                config.channel.GetExchangeStorageLayOut(Environment.MachineName, true, true, out layout, out vbsr, out rules);
                // A volume per disk the mail server keeps data on, typed by what it keeps there.
                Assert.Equal(new[] { "filer1:exchdata", "filer1:exchlogs", "filer1:exchinfo" }, layout.GetExVolumes());
                // (The configuration wizard's test may have moved a SnapInfo folder onto the log disk.)
                List<string> types = layout.listWAFLVolumes.ConvertAll(v => v.eExObjectType.ToString());
                Assert.Equal("db", types[0]);
                Assert.StartsWith("log", types[1]);
                Assert.Equal("snapinfo", types[2]);
                Assert.Equal("/vol/exchdata/lun1", layout.listExchangeBCLUNs[0].FilerPath);
                // No SME server answers for another mail server here.
                Assert.Throws<FaultException<SMErrorDetails>>(() => config.channel.GetExchangeStorageLayOut("EXCHSRV2", false, false, out layout, out vbsr, out rules));
            }
            finally
            {
                Abort(config.channel);
            }
        }

        [Fact]
        public void MirrorCmdletsLeaveTheMirrorInTheirState()
        {
            // get-, break-, resync- and release-mirrors of one mirror, typed into the shell's runspace.
            Func<string, SMMirrorState> run = verb => CmdletTests.Run(verb + "-mirrors -BcServer '" + Server + "' -Mirrors 'filer1:exchdata:filer2:exchdata_mirror'")
                .Select(o => o.BaseObject).OfType<List<SMMirrorInfo>>().Single().Single().SnapMirrorState;
            // run types the verb's cmdlet for one mirror, spelled source then destination
            // (filer1:exchdata, filer2:exchdata_mirror), takes the single list of mirror infos
            // from the output and that list's single entry; Single throws if there are more.
            try
            {
                // Before any change the mirror is snapmirrored, as the reset in the constructor
                // leaves it.
                Assert.Equal(SMMirrorState.SNAPMIRROR_STATESNAPMIRRORED, run("get"));
                Assert.Equal(SMMirrorState.SNAPMIRROR_STATEBBROKENOFF, run("break"));
                // The storage agent's own record has to agree with the state the cmdlet reported.
                Assert.Equal(SnapMirrorState.brokenoff, server.Storage.Mirrors[0].State);
                Assert.Equal(SMMirrorState.SNAPMIRROR_STATESNAPMIRRORED, run("resync"));
                Assert.Equal(SnapMirrorState.snapmirrored, server.Storage.Mirrors[0].State);
                // release reports no state to check, so the test checks instead that the agent's
                // mirror list no longer holds the destination.
                run("release");
                Assert.DoesNotContain(server.Storage.Mirrors, m => m.Destination == "filer2:exchdata_mirror");
            }
            finally
            {
                // release removed a mirror, so the storage is reset again here in addition to the
                // reset in the next test's constructor.
                server.ResetStorage();
            }
        }

        [Fact]
        public void ValidatingAPlanReportsEachActivityThroughTheCallback()
        {
            Sink sink = new Sink();
            // A validate workflow runs only the validate_site activity.
            SMBCWorkflowResults results = Run(SMWkFlowType.validate, sink);
            Assert.Equal(new[] { "validate_site" }, sink.Started);
            Assert.Single(sink.Completed);
            Assert.Equal("validate_site", sink.Completed[0].Key);
            Assert.Equal(SMBCOperationStatus.eSuccess, sink.Completed[0].Value);
            Assert.Equal(SMBCOperationStatus.eExecutionDone, results.eStatus);
            Assert.Equal(SMBCOperationStatus.eSuccess, results.resSiteValidation.eStatus);
            Assert.Equal(4, results.resSiteValidation.listResults.Count);
            // Validation changes nothing on the storage.
            Assert.All(server.Storage.Mirrors.Take(2), m => Assert.Equal(SnapMirrorState.snapmirrored, m.State));
            // An empty mount point marks a LUN that is not connected; the failover test sees it
            // set to the plan's drive after connect_luns.
            Assert.Equal(string.Empty, server.Storage.FindLun("filer2", "/vol/exchdata_mirror/lun1").MountPoint);
        }

        [Fact]
        public void FailoverRunsItsActivitiesInOrderAndStopsOnAFailingOne()
        {
            Sink sink = new Sink();
            SMBCWorkflowResults results = Run(SMWkFlowType.failover, sink);
            // Under Mono recreate_ex fails (it starts the mail server's services through the
            // service controller), so restore_bkup never starts.
            string[] ran = { "validate_site", "cleanup_site", "offline_exchange", "break_mirrors", "connect_luns", "recreate_ex" };
            Assert.Equal(ran, sink.Started);
            Assert.Equal(ran, sink.Completed.ConvertAll(c => c.Key));
            // The five activities before recreate_ex may end with a warning but never with an
            // error.
            Assert.All(sink.Completed.GetRange(0, 5), c => Assert.NotEqual(SMBCOperationStatus.eError, c.Value));
            // Index 5 is recreate_ex, whose error ends the run.
            Assert.Equal(SMBCOperationStatus.eError, sink.Completed[5].Value);
            // A run that stops on an error reports eExecutionError overall, while the clean
            // validation run reports eExecutionDone.
            Assert.Equal(SMBCOperationStatus.eExecutionError, results.eStatus);
            // The activities before the failing one did their work on the storage.
            Assert.All(server.Storage.Mirrors.Take(2), m => Assert.Equal(SnapMirrorState.brokenoff, m.State));
            // connect_luns mounted each LUN on the drive the Lun helper gave it in the plan.
            Assert.Equal(@"E:\", server.Storage.FindLun("filer2", "/vol/exchdata_mirror/lun1").MountPoint);
            Assert.Equal(@"L:\", server.Storage.FindLun("filer2", "/vol/exchlogs_mirror/lun1").MountPoint);
        }
    }
}
