/*
 * Calls the service's backup, restore, deletion, configuration and space-policy jobs through a
 * provider for localhost and checks what comes back. Helpers read the Exchange layout, make a
 * daily backup of the first storage group and list one group's backups. Most tests chain them:
 * read the layout, back up, list, then act on the listed entry. The server's state is shared, so
 * each test asserts on its own backup or on changes relative to values read at its start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using GaldaLor.SnapManager.FSRServices;
using GaldaLor.SnapManager.SMEServices;
using Xunit;

namespace SME.Tests
{
    // The SME service's jobs, called through 012's client as the snap-ins and cmdlets call them.
    [Collection("Server")]
    public class ServerTests
    {
        const string Server = "localhost";

        static SmeExchangeInfo ExchangeInfo(SMEServiceProvider p)
        {
            SmeExchangeInfo ex; SmeLunList luns; string err;
            // A nonzero result fails here, so every caller can rely on a filled layout with its
            // storage groups.
            Assert.Equal(0u, p.exchangeAdmin.GetExchangeInfo(Server, out ex, false, out luns, false, out err));
            return ex;
        }

        static string Backup(SMEServiceProvider p, SmeExchangeInfo ex)
        {
            // cSGs matches the single group name given. The backup's retention type is daily.
            SmeBackupInfo bk = new SmeBackupInfo { strServer = Server, rgSgName = new[] { ex.rgSG[0].strSGName }, cSGs = 1, retentType = EnumRetentionType.RetentDaily };
            SmeBackupAllResults all;
            p.backup.BackupWithGroups(bk, ex, out all);
            // The name of the snapshot the first result made is what later listings and deletions
            // look for.
            return all.rgBkResult[0].strSnapshotName;
        }

        static SmeStorageGroupSnapshotDirInfo Backups(SMEServiceProvider p, string sg)
        {
            SmeBackupSnapshotDirInfo dir = null;
            // A null dir passed by ref is filled in by the service. The detail flag plus a group
            // name gives that group's snapshots as the first directory entry.
            p.restore.GetSnapInfoPathsForRestore(Server, ref dir, null, false, true, sg);
            return dir.rgSGDir[0];
        }

        [Fact]
        public void ClientAgentConnectsAtTheRegistrysPort()
        {
            SMEUICommon.SMESvrAgentBase agent = new SMEUICommon.SMESvrAgentBase(Server);
            Assert.Equal(0u, agent.ConnecttoServer(Server));
            // The client is expected to reach the service on the same port the service reads from
            // the registry.
            Assert.Equal(SMEService.ReadPortValueFromRegistry(), agent.ServiceProvider.servicePort);
            // The connected provider sees both storage groups of the test server.
            Assert.Equal(2u, ExchangeInfo(agent.ServiceProvider).cSG);
        }

        [Fact]
        public void BackupIsListedThenDeleted()
        {
            SMEServiceProvider p = SMEServiceFactory.GetServiceProvider(Server);
            SmeExchangeInfo ex = ExchangeInfo(p);
            string name = Backup(p, ex);
            SmeStorageGroupSnapshotDirInfo sg = Backups(p, ex.rgSG[0].strSGName);
            // The position of the new backup in the listing matters, because
            // GetConcurrentBackupsInfo takes it as an index into that same array.
            int index = Array.FindIndex(sg.rgSnapShot, s => s.strSnapShotName == name);
            Assert.True(index >= 0);
            // A detail load of another group into the whole list replaces only that group's entry
            // (the restore tree keeps indexes into the list).
            SmeBackupSnapshotDirInfo all = null;
            // First a listing of all groups without detail, then the detail of the second group
            // loaded into the same object.
            p.restore.GetSnapInfoPathsForRestore(Server, ref all, null, false, false, null);
            p.restore.GetSnapInfoPathsForRestore(Server, ref all, null, false, true, ex.rgSG[1].strSGName);
            // The group order must still match the layout, and the first group must still list the
            // backup, so the second load touched only its own entry.
            Assert.Equal(ex.rgSG.Select(g => g.strSGName), all.rgSGDir.Select(d => d.strSG));
            Assert.Contains(all.rgSGDir[0].rgSnapShot, s => s.strSnapShotName == name);

            SmeBackupDataInfo info;
            p.backup.GetConcurrentBackupsInfo(sg, (uint)index, out info);
            p.deletion.DeleteSingleBackup(info, Server, false);
            // rgSnapShot can be null once a group has no backups left, so an empty array stands in
            // for the check.
            Assert.DoesNotContain(Backups(p, ex.rgSG[0].strSGName).rgSnapShot ?? new SmeSnapshotDirInfo[0], s => s.strSnapShotName == name);
        }

        [Fact]
        public void RetentionDeletesOnlyWhenAskedAndKeepsTheLastDays()
        {
            SMEServiceProvider p = SMEServiceFactory.GetServiceProvider(Server);
            SmeExchangeInfo ex = ExchangeInfo(p);
            // Each call makes a weekly backup keeping one (fKeep = 1), with the given delete and
            // delete-excess flags, then returns how many weekly snapshots the group now holds.
            Func<bool, bool, int> backup = (del, excess) =>
            {
                SmeBackupAllResults all;
                p.backup.BackupWithGroups(new SmeBackupInfo { strServer = Server, rgSgName = new[] { ex.rgSG[0].strSGName }, retentType = EnumRetentionType.RetentWeekly, bDel = del, bDelExcess = excess, fKeep = 1 }, ex, out all);
                System.Threading.Thread.Sleep(1000);
                return Backups(p, ex.rgSG[0].strSGName).rgSnapShot.Count(s => s.strSnapShotName.EndsWith("__Weekly"));
            };
            // Worked trace from a start of N weekly backups: no delete gives N+1 and then N+2;
            // bDel alone still adds one; only bDel with bDelExcess cuts the group down to 1.
            int first = backup(false, true);
            Assert.Equal(first + 1, backup(false, true));
            Assert.Equal(first + 2, backup(true, false));
            Assert.Equal(1, backup(true, true));
        }

        [Fact]
        public void ActiveDatabaseOnlyBackupSkipsThePassiveCopy()
        {
            SMEServiceProvider p = SMEServiceFactory.GetServiceProvider(Server);
            SmeExchangeInfo ex = ExchangeInfo(p);
            SmeBackupAllResults all;
            // No group names are given. With bActiveDBOnly set, only the first storage group
            // appears in the results, so the other group's copy is left out.
            p.backup.BackupWithGroups(new SmeBackupInfo { strServer = Server, bActiveDBOnly = true }, ex, out all);
            Assert.Equal(new[] { "First Storage Group" }, all.rgBkResult[0].rgSgResult.Select(r => r.strSGName));
        }

        [Fact]
        public void ControlFileExportHasEveryImportedSectionAndValidationChangesNothing()
        {
            SMEServiceProvider p = SMEServiceFactory.GetServiceProvider(Server);
            string xml, folder, host, root = Environment.GetEnvironmentVariable(TaskScheduler.ScheduledTasks.RootVariable);
            // Points the scheduled-task root at a new empty temp folder, so the export sees only
            // the "job" task created below.
            Environment.SetEnvironmentVariable(TaskScheduler.ScheduledTasks.RootVariable, System.IO.Path.Combine(System.IO.Path.GetTempPath(), "tasks-" + Guid.NewGuid().ToString("N")));
            TaskScheduler.ScheduledTasks tasks = new TaskScheduler.ScheduledTasks(System.Net.Dns.GetHostName());
            TaskScheduler.Task job = tasks.CreateTask("job");
            job.ApplicationName = "SMEJobLauncher.exe";
            tasks.SaveTask(job);
            p.configure.ExportConfigureToString(Server, Server, (uint)CONTROL_FILE_SECTION.CONTROL_FILE_ALL, new SmwVerifyInfoOnClient(), new SmwBackupSettingsOnClient(), out xml);
            // The root is restored right after the export, before any assertion can throw.
            Environment.SetEnvironmentVariable(TaskScheduler.ScheduledTasks.RootVariable, root);
            // The export must carry the verification sections and the scheduled job's name.
            Assert.All(new[] { "<VERIFICATION_SERVER />", "<VERIFICATION_ON_DESTINATION>", "<JOB_NAME>job<" }, e => Assert.Contains(e, xml));
            p.configure.GetReportFolderPath(out folder, out host);
            SmwCommonConfigure config; SmeExchangeInfo ex; SmeLunList luns; SmeSnapMirrorVolumeList mirrors; uint hr;
            // Validates the exported XML with the report folder renamed. The parsed config takes
            // the XML's folder.
            p.configure.ValidateConfigure(Server, Server, (uint)CONTROL_FILE_SECTION.CONTROL_FILE_ALL, xml.Replace(folder, folder + "2"), new SmwVerifyInfoOnClient(), new SmwBackupSettingsOnClient(), false, out config, out ex, out luns, out mirrors, out hr);
            Assert.Equal(folder + "2", config.reportFolder);
            // xml is reused as an out variable here. Reading the folder back unchanged shows
            // validation applied nothing.
            p.configure.GetReportFolderPath(out xml, out host);
            Assert.Equal(folder, xml);
        }

        [Fact]
        public void RestoreOfAMissingBackupIsRefused()
        {
            // The declared fault reaches 012's duplex channel as the reply of its call, and the next
            // call on the channel gets its own reply.
            SMEServiceProvider p = SMEServiceFactory.GetServiceProvider(Server);
            // The call runs on a pool thread, so the wait below can bound it. If no fault arrives,
            // the test fails after 60 seconds instead of hanging, and Assert.Throws hands the
            // fault back as the task's result.
            System.Threading.Tasks.Task<FaultException<SmException>> call = System.Threading.Tasks.Task.Run(() => Assert.Throws<FaultException<SmException>>(() =>
                p.restore.Restore(new SmeRestoreStorageGroupInfo { bstrServer = Server, bstrInfoFilePath = "nowhere", strRstrSnapshotName = "no-such-backup" })));
            Assert.True(call.Wait(60000), "The fault did not reach the client.");
            Assert.Equal(unchecked((int)CElsatraSnapMgr.SMEERR_SNAPINFO_SGDIR_NOSNAPSHOT), call.Result.Detail.ErrorCode);
            // A further call on the same provider must still answer normally after the fault.
            Assert.Equal(2u, ExchangeInfo(p).cSG);
        }

        [Fact]
        public void FractionalSpacePoliciesSetAreReadBack()
        {
            SMEServiceProvider p = SMEServiceFactory.GetServiceProvider(Server);
            FractSpacePolicySettings policies;
            Assert.Equal(0, p.fsr.GetFractSpacePolicies(out policies));
            // The current value is flipped, so the set always changes something whatever the
            // starting state. The flipped value stays in place afterwards.
            bool changed = !policies.DefaultPolicies.PolicyVolumeAutoGrow.Enabled;
            policies.DefaultPolicies.PolicyVolumeAutoGrow.Enabled = changed;
            Assert.Equal(0, p.fsr.SetFractSpacePolicies(policies));
            Assert.Equal(0, p.fsr.GetFractSpacePolicies(out policies));
            Assert.Equal(changed, policies.DefaultPolicies.PolicyVolumeAutoGrow.Enabled);
        }
    }
}
