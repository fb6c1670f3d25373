using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Management.Automation;
using System.Management.Automation.Host;
using System.Management.Automation.Runspaces;
using System.Net;
using System.ServiceModel;
using System.Threading;
using GaldaLor.SnapManager.SMEServices;
using SMEPSSnapin;
using SMFW;
using Xunit;

namespace SME.Tests
{
    // The snap-in's cmdlets (023), each typed as a line into a runspace built as 021's launcher builds it,
    // against the started server; the server name is this machine's host name, as the cmdlets default to.
    [Collection("Server")]
    public class CmdletTests
    {
        static readonly string Host = Dns.GetHostName();
        const string Group = "First Storage Group";
        const string Database = "Mailbox Database 2";

        // SMEJobLauncher's SMEPSInvoker: the snap-in added to a configuration by its name, a runspace, RunspaceInvoke.
        internal static Collection<PSObject> Run(string line, out IList errors, PSHost host = null, IEnumerable input = null)
        {
            RunspaceConfiguration config = RunspaceConfiguration.Create();
            PSSnapInException warning;
            config.AddPSSnapIn("GaldaLor.SnapManager.Exchange.PS.Admin", out warning);
            using (Runspace runspace = RunspaceFactory.CreateRunspace(host, config))
            {
                runspace.Open();
                return new RunspaceInvoke(runspace).Invoke(line, input, out errors);
            }
        }

        internal static Collection<PSObject> Run(string line)
        {
            IList errors;
            Collection<PSObject> results = Run(line, out errors);
            Assert.True(errors.Count == 0, line + ": " + string.Join("; ", errors.Cast<object>()));
            return results;
        }

        // The lines written; a list of lines written as one object counts line by line.
        static string[] Output(Collection<PSObject> results)
        {
            return results.Select(o => o.BaseObject).SelectMany(o => o as IEnumerable<string> ?? new[] { o as string }).Where(l => l != null).ToArray();
        }

        // The backups of a storage group (default the first), as the server lists them for restore.
        internal static SmeSnapshotDirInfo[] Snapshots(string group = Group)
        {
            SMEServiceProvider p = SMEServiceFactory.GetServiceProvider(Host);
            SmeBackupSnapshotDirInfo dir = null;
            p.restore.GetSnapInfoPathsForRestore(Host, ref dir, null, false, true, group);
            return dir.rgSGDir[0].rgSnapShot ?? new SmeSnapshotDirInfo[0];
        }

        // new-backup of a storage group (default the first) in a management group, with more options; the name of the snapshot it made.
        static string NewBackup(string group = Group, string managementGroup = "Daily", string options = "")
        {
            // A snapshot's name carries its time to the second: one taken in the same second as the last would
            // take its name.
            Thread.Sleep(1000);
            string[] before = Snapshots(group).Select(s => s.strSnapShotName).ToArray();
            Run("new-backup -Server '" + Host + "' -Database '" + group + "' -ManagementGroup " + managementGroup + options);
            return Snapshots(group).Select(s => s.strSnapShotName).Except(before).Single();
        }

        [Fact]
        public void NewBackupMakesABackup()
        {
            Assert.Contains("__Daily", NewBackup());
        }

        [Fact]
        public void GetBackupListsIt()
        {
            string name = NewBackup();
            Collection<PSObject> results = Run("get-backup -Server '" + Host + "' -Database '" + Group + "'");
            Assert.Contains(results.Select(o => o.BaseObject).OfType<SMEBackupInfo>(), b => b.Backup == name && b.StorageGroup == Group);
        }

        [Fact]
        public void NewBackupKeepsToTheCopiesAsked()
        {
            // Of the two named, only Mailbox Database 2's copy here is passive; a target server holding no copy is refused.
            Func<string, string[]> names = g => Snapshots(g).Select(s => s.strSnapShotName).ToArray();
            Thread.Sleep(1000);
            string[] group = names(Group), passive = names(Database);
            Run("new-backup -Server '" + Host + "' -Database '" + Group + "','" + Database + "' -PassiveDatabaseOnly");
            Assert.Equal(group, names(Group));
            Assert.Single(names(Database).Except(passive));
            passive = names(Database);
            Thread.Sleep(1000);
            IList errors;
            Run("new-backup -Server '" + Host + "' -Database '" + Database + "' -BackupTargetServer NOSUCHSRV", out errors);
            Assert.NotEmpty(errors);
            Assert.Equal(passive, names(Database));
        }

        [Fact]
        public void NewBackupMailsAFailureButNotASuccessWhenOnlyFailuresAreReported()
        {
            SMEServiceProvider p = SMEServiceFactory.GetServiceProvider(Host);
            System.Threading.Tasks.Task<string> mail = UIWizardTests.ReceiveOneMail();
            p.configure.SetSmeNotificationSettings(new SmeNotifyInfo { bNotifyAuto = true, bFailedReport = true, strSmtpServer = "localhost", strFrom = "sme@vm", strTo = "a@vm", strSubject = "Backup" });
            NewBackup();
            IList errors;
            Run("new-backup -Server '" + Host + "' -Database '" + Database + "' -BackupTargetServer NOSUCHSRV", out errors);
            p.configure.SetSmeNotificationSettings(new SmeNotifyInfo());
            // The listener takes one mail: the failed backup's, not the successful one's before it.
            Assert.True(mail.Wait(TimeSpan.FromSeconds(30)), "no mail");
            Assert.Contains("Backup of storage group [" + Database + "] on " + Host + ": snapshot , hr=0x80070057: The server NOSUCHSRV is not a member", mail.Result);
        }

        [Fact]
        public void NewBackupUpdatesTheMirrorAndVerifiesOnItsDestination()
        {
            string name = NewBackup(Group, "Daily", " -UpdateMirror -Verify -VerDestVolume");
            SMEEngineBackup backup = CElsatraSnapMgr.GetInstance().GetBackup(Group, name);
            Assert.True(backup.MirrorUpdated && backup.VerifiedOnDestination && backup.Esefiled == 1);
        }

        [Fact]
        public void VerifyBackupVerifiesIt()
        {
            // The newest backup of the management group is verified; a newer one of another group is not.
            string name = NewBackup();
            string standard = NewBackup(Group, "Standard");
            Run("verify-backup -Server '" + Host + "' -Database '" + Group + "' -ManagementGroup Daily -VerifyBackups 1");
            SMEBackupInfoDetail[] backups = Run("get-backup -Server '" + Host + "' -Database '" + Group + "' -Details").Select(o => o.BaseObject).OfType<SMEBackupInfoDetail>().ToArray();
            Assert.Equal("Succeeded", backups.Single(b => b.Backup == name).DatabaseVerification);
            Assert.Equal("Unverified", backups.Single(b => b.Backup == standard).DatabaseVerification);
        }

        [Fact]
        public void VerifyBackupOfADatabaseWithoutABackupFails()
        {
            CElsatraSnapMgr engine = CElsatraSnapMgr.GetInstance();
            engine.GetBackups(Database).ForEach(b => engine.DeleteBackup(Database, b.SnapshotName));
            Func<int> records = () => File.Exists(SMEVerificationEngine.ResultsFilePath) ? SMEEngineData.LoadXml<SMEVerificationResults>(SMEVerificationEngine.ResultsFilePath).Records.Count : 0;
            int before = records();
            IList errors;
            Collection<PSObject> results = Run("verify-backup -Server '" + Host + "' -Database '" + Database + "'", out errors);
            Assert.NotEmpty(errors);
            Assert.Contains(Output(results), line => line.Contains("No backup"));
            Assert.Equal(before, records());
        }

        [Fact]
        public void RestoreBackupRestoresIt()
        {
            // Every -Database entry must be a database of the storage group its first entry names, so the
            // cmdlet restores a database that is its own storage group. The backup is not verified:
            // -OverrideVer restores it all the same.
            string name = NewBackup(Database);
            Collection<PSObject> results = Run("restore-backup -Server '" + Host + "' -Backup '" + name + "' -Database '" + Database + "' -OverrideVer");
            Assert.Contains(Output(results), line => line.Contains("restored from backup [" + name + "]"));
        }

        [Fact]
        public void RestoreOfADatabaseOutsideTheGroupIsRefused()
        {
            // Validation fails before anything is restored, and what it found wrong stays in the output.
            string name = NewBackup(Database);
            IList errors;
            Collection<PSObject> results = Run("restore-backup -Server '" + Host + "' -Backup '" + name + "' -Database '" + Database + "','Mailbox Database' -OverrideVer", out errors);
            Assert.Equal(1, errors.Count);
            Assert.Contains("Error: the database Mailbox Database does not exist.", Output(results));
            Assert.DoesNotContain(Output(results), line => line.Contains("restored from backup"));
        }

        [Fact]
        public void DeleteBackupDeletesIt()
        {
            string name = NewBackup();
            Run("delete-backup -Server '" + Host + "' -Database '" + Group + "' -Backup '" + name + "'");
            Assert.DoesNotContain(Snapshots(), s => s.strSnapShotName == name);
        }

        [Fact]
        public void ExportedControlFileIsReadBackByImport()
        {
            string file = Path.Combine(Path.GetTempPath(), "sme-control-" + Guid.NewGuid().ToString("N") + ".xml");
            try
            {
                Run("export-config -Server '" + Host + "' -ControlFilePath '" + file + "'");
                Run("Import-config -Server '" + Host + "' -ControlFilePath '" + file + "' -ValidateAndApply");
                Run("export-config -Server '" + Host + "' -ControlFilePath '" + file + "2'");
                Assert.Equal(File.ReadAllText(file), File.ReadAllText(file + "2"));
            }
            finally
            {
                File.Delete(file);
                File.Delete(file + "2");
            }
        }

        // A console whose user answers every question with Yes (or the Answer given).
        sealed class YesHost : PSHost
        {
            public string Answer = "Y";
            public override string Name { get { return "Yes"; } }
            public override PSHostUserInterface UI { get { return new YesUI { Answer = Answer }; } }
        }

        sealed class YesUI : PSHostUserInterface
        {
            public string Answer;
            public override string ReadLine() { return Answer; }
            public override void Write(string value) { }
            public override void WriteLine(string value) { }
            public override void WriteErrorLine(string value) { }
            public override void WriteDebugLine(string message) { }
            public override void WriteVerboseLine(string message) { }
            public override void WriteWarningLine(string message) { }
        }

        [Fact]
        public void ExportWithWhatIfKeepsTheExistingControlFile()
        {
            // Replacing the file is agreed to, but -WhatIf then stops the export: the old file stays.
            string file = Path.Combine(Path.GetTempPath(), "sme-control-" + Guid.NewGuid().ToString("N") + ".xml");
            try
            {
                File.WriteAllText(file, "<old/>");
                IList errors;
                Run("export-config -Server '" + Host + "' -ControlFilePath '" + file + "' -WhatIf", out errors, new YesHost());
                Assert.Equal("<old/>", File.ReadAllText(file));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void ExecBcWithAnUnreachableBcServerWarnsAndStopsOnNo()
        {
            // Validation fails before a plan is chosen: its log and the warning are shown, and No ends the command.
            IList errors;
            Collection<PSObject> results = Run("exec-bc -BcServer NOSUCHSRV -ExchServer '" + Host + "' -BcPlan NoPlan -ConfigureDNSACL $false", out errors, new YesHost { Answer = "N" });
            Assert.Contains(Output(results), line => line.Contains("Exchange server " + Host + " is offline"));
            Assert.Equal("Input not valid.", errors.Cast<object>().Single().ToString());
        }

        [Fact]
        public void QueuedJobsAreShownMovedAndCancelled()
        {
            List<SmeJobClient> clients = new List<SmeJobClient>();
            TextWriter console = Console.Out;
            try
            {
                // More verification jobs than the manager runs at once, so the last ones wait in the queue; jobs
                // still running from earlier tests are let end first, so none of these starts while it is tested.
                for (int i = 0; i < 7; i++)
                {
                    SmeJobClient client = new SmeJobClient();
                    client.Connect(Host);
                    clients.Add(client);
                    for (int wait = 0; i == 0 && wait < 60 && client.QueueService.GetAllJobsDetailedStatus(true).Any(j => j.JobStatus == SMJobStatus.Running || j.JobStatus == SMJobStatus.Queued); wait++)
                    {
                        Thread.Sleep(1000);
                    }
                    client.RunDeferredVerification(new SMEDeferredVerificationInput { deferVerifyIn = new SmeDeferVerifyIn { strServer = Host, strSGNames = new[] { "SG" + i } } });
                }
                int last = clients[6].Job.JobID;
                Func<SMJobDetailedStatus[]> jobs = () => Run("Get-JobStatus -Server '" + Host + "'").Select(o => o.BaseObject).OfType<SMJobDetailedStatus>().ToArray();
                Func<SMJobDetailedStatus> status = () => jobs().Single(j => j.JobID == last);

                // -WhatIf neither moves nor cancels the job.
                Run("Change-JobPriority -Server '" + Host + "' -JobID " + last + " -Priority 0 -WhatIf");
                Run("Cancel-Job -Server '" + Host + "' -JobID " + last + " -WhatIf");
                Assert.Equal("Queued", status().JobStatus);
                Assert.NotEqual(0, status().QueuePosition);

                Run("Change-JobPriority -Server '" + Host + "' -JobID " + last + " -Priority 0");
                Assert.Equal(0, status().QueuePosition);

                // Get-JobManagementSystemInfo writes the job manager's state to the console.
                StringWriter info = new StringWriter();
                Console.SetOut(info);
                Run("Get-JobManagementSystemInfo -Servers '" + Host + "'");
                Console.SetOut(console);
                Assert.Matches(@"Number of jobs in worker job queue\s*: [1-9]", info.ToString());

                Run("Cancel-Job -Server '" + Host + "' -JobID " + last);
                Assert.Equal("Canceled", status().JobStatus);

                // The other queued jobs piped in, as Get-JobStatus writes them, are each cancelled.
                int[] queued = { clients[4].Job.JobID, clients[5].Job.JobID };
                IList errors;
                Run("Cancel-Job -Server '" + Host + "' -SourceBackupServer '" + Host + "'", out errors, null, jobs().Where(j => queued.Contains(j.JobID)));
                Assert.Empty(errors);
                Assert.All(jobs().Where(j => queued.Contains(j.JobID)), j => Assert.Equal("Canceled", j.JobStatus));
            }
            finally
            {
                Console.SetOut(console);
                // The other jobs are cancelled or run to their end, so later jobs do not queue behind them.
                foreach (SmeJobClient client in clients)
                {
                    try { client.QueueService.CancelJob(Host, client.Job.JobID); } catch (Exception) { }
                }
                foreach (SmeJobClient client in clients)
                    client.WaitToComplete(30000);
                // A duplex Close() waits out its whole CloseTimeout under Mono.
                foreach (SmeJobClient client in clients)
                    ((IClientChannel)client.QueueService).Abort();
            }
        }
    }
}
