using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using GaldaLor.SnapManager.SMEServices;
using MmcHost;
using SMEStrings;
using SMEUISnapin;
using Xunit;

namespace SME.Tests
{
    // 027's wizards, started from a connected server node in the MMC stand-in host.
    [Collection("Server")]
    public class UIWizardTests
    {
        static readonly string Host = Dns.GetHostName();

        static HostForm Connected(Ui ui, out SMEExchNode server)
        {
            File.Delete(SMEHelper.GetRegDataFile());
            SMEScopeTreeDataProvider.SetRegisteredSMEServers(new[] { new SMESvrData { Server = Host, Registered = true } }.ToList());
            HostForm host = new HostForm(MmcHost.Program.CreateSnapIn(typeof(SMESnapIn).Assembly.Location, typeof(SMESnapIn).FullName));
            host.Show();
            UISnapinTests.Expand(host.ScopeTree.Nodes[0]);
            TreeNode node = Ui.Nodes(host.ScopeTree.Nodes).First(n => n.Tag is SMEExchNode);
            UISnapinTests.Expand(node);
            server = (SMEExchNode)node.Tag;
            Assert.True(server.IsConnected, "not connected: " + string.Join(" | ", ui.Messages));
            return host;
        }

        /// <summary>
        /// What the node's Backup Wizard action does (SMEBackupWz + LoadWizard), shown modeless so
        /// the test can click through it.
        /// </summary>
        static SMEBackupWz OpenBackupWizard(SMEExchNode server)
        {
            SMEBackupWz wz = new SMEBackupWz(server);
            wz.InitializeControl();
            wz.Show();
            return wz;
        }

        /// <summary>Clicks Next until the page is shown, ticking the first storage group on the way.</summary>
        static void NextUntil(SMEBackupWz wz, Control page)
        {
            for (int step = 0; step < 25 && !page.Visible; step++)
            {
                if (wz.ctlBkSGs.Visible)
                {
                    TreeNode sg = wz.ctlBkSGs.treeBackup.Nodes[0].Nodes[0];
                    wz.ctlBkSGs.treeBackup.SetCheckState(sg, true);
                    wz.ctlBkSGs.treeBackup.UpdateContainment(sg, true);
                }
                wz.btnNext.PerformClick();
                Application.DoEvents();
            }
            Assert.True(page.Visible, page.Name + " not reached");
        }

        static string[] Backups(SMEServiceProvider p, string sg)
        {
            SmeBackupSnapshotDirInfo dir = null;
            p.restore.GetSnapInfoPathsForRestore(Host, ref dir, null, false, true, sg);
            return (dir.rgSGDir[0].rgSnapShot ?? new SmeSnapshotDirInfo[0]).Select(s => s.strSnapShotName).ToArray();
        }

        [Fact]
        public void BackupWizardWalksToItsLastPageAndFinishMakesABackup()
        {
            SMEServiceProvider p = SMEServiceFactory.GetServiceProvider(Host);
            SmeExchangeInfo ex; SmeLunList luns; string err;
            p.exchangeAdmin.GetExchangeInfo(Host, out ex, false, out luns, false, out err);
            string sg = ex.rgSG[0].strSGName;
            int before = Backups(p, sg).Length;
            Ui.Run(ui =>
            {
                SMEExchNode server;
                Connected(ui, out server);
                SMEBackupWz wz = OpenBackupWizard(server);
                NextUntil(wz, wz.ctlBkEnd);
                wz.btnFinish.PerformClick();
                SMEStatusDlg status = wz.m_pDlg;
                Assert.True(status != null, "no status dialog: " + string.Join(" | ", ui.Messages));
                Button start = Ui.Named<Button>(status, "buttonStart");
                Assert.True(Ui.Until(() => start.Visible && start.Enabled, 30));
                start.PerformClick();
                // The run ends when its report says so; the dialog must outlive the run's notifications.
                RichTextBox report = Ui.Named<RichTextBox>(status, "textReport");
                Assert.True(Ui.Until(() => report.Text.IndexOf("complet", StringComparison.OrdinalIgnoreCase) >= 0 || report.Text.IndexOf("fail", StringComparison.OrdinalIgnoreCase) >= 0, 120), "the run did not end: " + report.Text);
                Assert.True(Backups(p, sg).Length > before, "no backup made: " + report.Text + string.Join(" | ", ui.Messages));
            });
        }

        [Fact]
        public void RunCommandPageRefusesAnEmptyCommandWithTheCodesMessage()
        {
            Ui.Run(ui =>
            {
                SMEExchNode server;
                Connected(ui, out server);
                SMEBackupWz wz = OpenBackupWizard(server);
                NextUntil(wz, wz.ctlBkRunCommand);
                int said = ui.Messages.Count;
                wz.ctlBkRunCommand.radioYes.Checked = true;
                wz.btnNext.PerformClick();
                Assert.True(Ui.Until(() => ui.Messages.Count > said, 10));
                Assert.Equal(StringTable.GetString("SMEUISNAPIN_PLEASEENTERAQU_319"), ui.Messages[said]);
                Assert.True(wz.ctlBkRunCommand.Visible);
            });
        }
    }
}
