using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management.Automation;
using System.Net;
using System.Threading;
using SMEUpgradeJobs;
using Xunit;

namespace SME.Tests
{
    // The job launcher (021) as the scheduler starts it, and the upgrade of old scheduled jobs (028) into cmdlet lines.
    [Collection("Server")]
    public class LauncherTests
    {
        static readonly string Host = Dns.GetHostName();

        // Started as a program, since it reads its job from its own command line.
        internal static int Launch(string job)
        {
            ProcessStartInfo start = new ProcessStartInfo("mono", "SMEJobLauncher.exe " + job);
            start.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
            start.UseShellExecute = false;
            using (Process launcher = Process.Start(start))
            {
                Assert.True(launcher.WaitForExit(120000), "SMEJobLauncher did not end: " + job);
                // The exit status is one byte on this system: -1 comes back as 255.
                return unchecked((sbyte)launcher.ExitCode);
            }
        }

        [Fact]
        public void LauncherExitsZeroAfterABackup()
        {
            // A snapshot's name carries its time to the second.
            Thread.Sleep(1000);
            int before = CmdletTests.Snapshots().Length;
            Assert.Equal(0, Launch("new-backup -Server " + Host + " -Database \"First Storage Group\""));
            Assert.Equal(before + 1, CmdletTests.Snapshots().Length);
        }

        [Fact]
        public void LauncherExitsMinusOneOnABadLine()
        {
            Assert.Equal(-1, Launch("new-backup -Server " + Host + " -NoSuchParameter 1"));
        }

        [Fact]
        public void OldJobBecomesANewBackupLineThatBinds()
        {
            string line = new SMETranslateJob(new[] { "x", "EXCH1", "-b", "2", "SG1", "SG 2", "-c", "VER1", "-d", "5", "-daily", "-mp", "-mpdir", "C:\\mp", "-p", "10" }).Translate();
            Assert.Equal("new-backup -Server 'EXCH1' -Database 'SG1','SG 2' -ManagementGroup 'Daily' -RetainBackups 5 -Verify -VerificationServer 'VER1'"
                + " -UseMountPoint -MountPointDir 'C:\\mp' -Throttle 10 -UpdateMirror -GenericNaming", line);

            // Every parameter binds, so the cmdlet's own code runs: it reports that server EXCH1 cannot be reached.
            IList errors;
            CmdletTests.Run(line, out errors);
            ErrorRecord[] records = errors.Cast<PSObject>().Select(e => (ErrorRecord)e.BaseObject).ToArray();
            Assert.DoesNotContain(records, r => r.Exception is ParameterBindingException);
            Assert.Contains(records, r => r.CategoryInfo.Category == ErrorCategory.ConnectionError);
        }
    }
}
