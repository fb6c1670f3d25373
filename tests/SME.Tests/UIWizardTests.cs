/*
 * Drives the snap-in's backup, restore, configure and reseed wizards through their real forms,
 * then checks what they did through the service provider, the engine singleton, scheduled task
 * files or a local SMTP listener. Each test runs inside Ui.Run and gets a connected server node
 * from Connected. It opens a wizard and walks it with NextUntil, whose fill callback sets each
 * page as that page appears, then presses Finish and waits on the status dialog through Run.
 * Backup and Backups call the services directly to seed or count snapshots without the UI. The
 * tests share the "Server" collection, so xUnit runs them one at a time; the registration file,
 * environment variables and engine data they change belong to the whole process.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using GaldaLor.SnapManager.SMEServices;
using MmcHost;
using SMEStrings;
using SMEUISnapin;
using SMUIBaseLib;
using Xunit;

namespace SME.Tests
{
    // 027's wizards, started from a connected server node in the MMC stand-in host.
    [Collection("Server")]
    public class UIWizardTests
    {
        /// <summary>
        /// Every test registers, backs up and queries this one machine by its DNS host name.
        /// </summary>
        static readonly string Host = Dns.GetHostName();

        /// <summary>
        /// Starts from no registration data file and a single registered server, Host, then opens
        /// the snap-in in a HostForm and expands down to the server node; the out parameter hands
        /// back that node's SMEExchNode and the returned form stays open for the caller.
        /// </summary>
        static HostForm Connected(Ui ui, out SMEExchNode server)
        {
            File.Delete(SMEHelper.GetRegDataFile());
            SMEScopeTreeDataProvider.SetRegisteredSMEServers(new[] { new SMESvrData { Server = Host, Registered = true } }.ToList());
            // The snap-in is created from its own assembly path and full type name, so the host
            // loads the same build the test references.
            HostForm host = new HostForm(MmcHost.Program.CreateSnapIn(typeof(SMESnapIn).Assembly.Location, typeof(SMESnapIn).FullName));
            host.Show();
            Ui.Expand(host.ScopeTree.Nodes[0]);
            // Ui.Nodes is searched for the first node tagged with an SMEExchNode; First throws
            // InvalidOperationException if expanding the root produced none.
            TreeNode node = Ui.Nodes(host.ScopeTree.Nodes).First(n => n.Tag is SMEExchNode);
            Ui.Expand(node);
            server = (SMEExchNode)node.Tag;
            // On failure the message joins everything the UI said (ui.Messages), which is where a
            // connection error shows up.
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

        /// <summary>
        /// Clicks Next until the page is shown; each page on the way is first handed to fill, as a user fills it.
        /// </summary>
        static void NextUntil(Ui ui, SMWizBase wz, Control page, Action<Control> fill = null)
        {
            // Holds the name of each page seen on the way, or "-" when no page was visible, only
            // so a failure can show the path taken.
            List<string> walked = new List<string>();
            // Bounded to 25 clicks, and the loop also ends as soon as the target is visible or the
            // wizard has been disposed, for example by a page that closes it.
            for (int step = 0; step < 25 && !page.Visible && !wz.IsDisposed; step++)
            {
                // The current page is taken to be the first visible control among the wizard's
                // mapped pages.
                Control shown = wz.m_mapControls.Values.FirstOrDefault(c => c.Visible);
                // If Next left the wizard on the same page as the last step, the page refused to
                // move on, usually after a message box, so the loop stops instead of clicking the
                // remaining steps. For example, a walk recorded as "ctlBkStart > ctlBkSGs" that
                // still shows ctlBkSGs breaks here.
                if (walked.Count > 0 && walked[walked.Count - 1] == (shown == null ? "-" : shown.Name))
                    break;
                walked.Add(shown == null ? "-" : shown.Name);
                // fill gets every page on the way, each time it is shown, so a callback must
                // ignore pages it doesn't handle.
                if (fill != null && shown != null)
                    fill(shown);
                wz.btnNext.PerformClick();
                // Lets the click's queued window messages run, so the next round reads Visible
                // after the page switch.
                Application.DoEvents();
            }
            // The message lists the walk, e.g. "ctlBkStart > ctlBkSGs", and what the UI said.
            Assert.True(page.Visible, page.Name + " not reached: " + string.Join(" > ", walked) + "; said: " + string.Join(" | ", ui.Messages));
        }

        /// <summary>Ticks the first storage group on the backup wizard's tree page.</summary>
        static Action<Control> FirstGroup(SMEBackupWz wz)
        {
            // The closure acts only on the storage group page and does nothing on every other
            // page. Nodes[0].Nodes[0] is the first child of the tree's first top node.
            return page =>
            {
                if (page != wz.ctlBkSGs)
                    return;
                TreeNode sg = wz.ctlBkSGs.treeBackup.Nodes[0].Nodes[0];
                wz.ctlBkSGs.treeBackup.SetCheckState(sg, true);
                // Called after the check, with the same node, so the tree's containment state
                // follows the new check.
                wz.ctlBkSGs.treeBackup.UpdateContainment(sg, true);
            };
        }

        /// <summary>Starts the run of a wizard's status dialog and waits for the end of its report.</summary>
        static string Run(Ui ui, SMEStatusDlg status)
        {
            // A null dialog means Finish opened no status dialog, usually because a message
            // stopped it.
            Assert.True(status != null, "no status dialog: " + string.Join(" | ", ui.Messages));
            Button start = Ui.Named<Button>(status, "buttonStart");
            // Start is clicked only once it is both visible and enabled; Ui.Until's limit here is
            // 30.
            Assert.True(Ui.Until(() => start.Visible && start.Enabled, 30));
            start.PerformClick();
            // The run ends when its report says so; the dialog must outlive the run's notifications.
            RichTextBox report = Ui.Named<RichTextBox>(status, "textReport");
            // The case-insensitive match on "complet" and "fail" only tells that the run ended,
            // whatever its outcome; each caller decides success from the returned text.
            Assert.True(Ui.Until(() => report.Text.IndexOf("complet", StringComparison.OrdinalIgnoreCase) >= 0 || report.Text.IndexOf("fail", StringComparison.OrdinalIgnoreCase) >= 0, 120), "the run did not end: " + report.Text);
            // The run's thread still writes to the dialog until the server's operation is over.
            Assert.True(Ui.Until(() => !SMEActiveOperations.IsActive(status.m_Agent.m_strServer), 120), "the run did not end: " + report.Text);
            return report.Text;
        }

        /// <summary>Chooses the backup of the group on the restore wizard's backup page as a double-click does.</summary>
        static Action<Control> Chosen(SMERestoreWz wz, string sg, string name)
        {
            // The closure acts only on the restore wizard's backup page. It waits for the tree to
            // list backups, expands the node whose text starts with the group name and selects the
            // first node whose text contains the backup name. HandleBackupSelection then takes the
            // selection as the chosen backup.
            return page =>
            {
                if (page != wz.ctlRstBackup)
                    return;
                SMERestoreTree tree = wz.ctlRstBackup.treeRestore;
                Assert.True(Ui.Until(() => tree.Nodes.Count > 0, 30), "no backups listed");
                // The expansion runs inside Ui.Quiet, on the tree, around ProcessExpand.
                Ui.Quiet(tree, () => tree.ProcessExpand(Ui.Nodes(tree.Nodes).First(n => n.Text.StartsWith(sg))));
                Ui.Select(tree, Ui.Nodes(tree.Nodes).First(n => n.Text.Contains(name)));
                tree.HandleBackupSelection();
            };
        }

        /// <summary>
        /// Backs up one storage group directly through the services, with daily retention, and
        /// returns the snapshot name of the first result. The Exchange info read first is passed to
        /// BackupWithGroups.
        /// </summary>
        static string Backup(SMEServiceProvider p, string sg)
        {
            SmeExchangeInfo ex; SmeLunList luns; string err;
            p.exchangeAdmin.GetExchangeInfo(Host, out ex, false, out luns, false, out err);
            SmeBackupInfo bk = new SmeBackupInfo { strServer = Host, rgSgName = new[] { sg }, cSGs = 1, retentType = EnumRetentionType.RetentDaily };
            SmeBackupAllResults all;
            p.backup.BackupWithGroups(bk, ex, out all);
            return all.rgBkResult[0].strSnapshotName;
        }

        /// <summary>
        /// Lists snapshot names of one group through the restore service; dir starts null and is
        /// filled by reference. A group without snapshots gives an empty array, so callers can
        /// compare counts with 0.
        /// </summary>
        static string[] Backups(SMEServiceProvider p, string sg)
        {
            SmeBackupSnapshotDirInfo dir = null;
            p.restore.GetSnapInfoPathsForRestore(Host, ref dir, null, false, true, sg);
            // Only the first directory entry is read, since the query names one group.
            return (dir.rgSGDir[0].rgSnapShot ?? new SmeSnapshotDirInfo[0]).Select(s => s.strSnapShotName).ToArray();
        }

        [Fact]
        public void BackupWizardWalksToItsLastPageAndFinishMakesABackup()
        {
            SMEServiceProvider p = SMEServiceFactory.GetServiceProvider(Host);
            SmeExchangeInfo ex; SmeLunList luns; string err;
            p.exchangeAdmin.GetExchangeInfo(Host, out ex, false, out luns, false, out err);
            string sg = ex.rgSG[0].strSGName;
            // The count taken before the wizard runs is the baseline; a backup made by Finish must
            // raise it.
            int before = Backups(p, sg).Length;
            Ui.Run(ui =>
            {
                SMEExchNode server;
                Connected(ui, out server);
                SMEBackupWz wz = OpenBackupWizard(server);
                // Walks to the last backup page with the first storage group ticked on the way.
                NextUntil(ui, wz, wz.ctlBkEnd, FirstGroup(wz));
                wz.btnFinish.PerformClick();
                // The status dialog is the one Finish created, reached through the wizard's
                // m_pDlg.
                string report = Run(ui, wz.m_pDlg);
                Assert.True(Backups(p, sg).Length > before, "no backup made: " + report + string.Join(" | ", ui.Messages));
            });
        }

        [Fact]
        public void BackupWizardScheduleOfACopyBackupSavesATaskWhoseLauncherLineMakesACopyBackup()
        {
            SMEServiceProvider p = SMEServiceFactory.GetServiceProvider(Host);
            const string sg = "First Storage Group";
            // A fresh GUID in the job name makes the saved task file unique, so Single below can
            // find it.
            string job = "wizard job " + Guid.NewGuid().ToString("N");
            // Points the task scheduler's root at a new temporary folder, so only this test's task
            // is searched below.
            Environment.SetEnvironmentVariable(TaskScheduler.ScheduledTasks.RootVariable, Path.Combine(Path.GetTempPath(), "tasks-" + Guid.NewGuid().ToString("N")));
            Ui.Run(ui =>
            {
                SMEExchNode server;
                Connected(ui, out server);
                SMEBackupWz wz = OpenBackupWizard(server);
                // Combines group selection with choosing the copy backup type when the type page
                // comes by.
                NextUntil(ui, wz, wz.ctlBkEnd, page => { FirstGroup(wz)(page); if (page == wz.ctlBkType) wz.ctlBkType.rdbtnCopyBackupType.Checked = true; });
                // The schedule dialog is answered here: job name and password are filled in, OK is
                // clicked, and returning true reports the dialog as handled.
                ui.OnDialog = dlg =>
                {
                    SMEScheduleDlg schedule = (SMEScheduleDlg)dlg;
                    schedule.textJobName.Text = job;
                    schedule.txtPassword.Text = "secret";
                    schedule.buttonOK.PerformClick();
                    return true;
                };
                wz.ctlBkEnd.buttonSchedule.PerformClick();
                // A saved schedule closes or hides the wizard; a visible wizard means it stopped
                // on a message.
                Assert.True(wz.IsDisposed || !wz.Visible, "not scheduled: " + string.Join(" | ", ui.Messages));
            });
            // Single demands exactly one task file with the job's name anywhere under the root.
            string file = Directory.GetFiles(TaskScheduler.ScheduledTasks.RootFolder, job + ".job", SearchOption.AllDirectories).Single();
            TaskScheduler.TaskFile task;
            using (StreamReader reader = new StreamReader(file))
                task = (TaskScheduler.TaskFile)new System.Xml.Serialization.XmlSerializer(typeof(TaskScheduler.TaskFile)).Deserialize(reader);
            // The saved line starts with the new-backup command and carries the copy backup type
            // chosen on the type page.
            Assert.StartsWith("new-backup ", task.Parameters);
            Assert.Contains(" -BackupType 'CopyBackup'", task.Parameters);
            // The group's volume is mirrored: the wizard ticks the mirror update and the verification on its destination.
            Assert.Contains(" -UpdateMirror -VerDestVolume", task.Parameters);
            // What the scheduler runs at the task's time; a snapshot's name carries its time to the second.
            System.Threading.Thread.Sleep(1000);
            int before = Backups(p, sg).Length;
            // Runs the task's application under mono with its path quoted and its saved
            // parameters, from the task's working directory.
            System.Diagnostics.ProcessStartInfo start = new System.Diagnostics.ProcessStartInfo("mono", "\"" + task.ApplicationName + "\" " + task.Parameters);
            start.WorkingDirectory = task.WorkingDirectory;
            start.UseShellExecute = false;
            using (System.Diagnostics.Process launcher = System.Diagnostics.Process.Start(start))
            {
                Assert.True(launcher.WaitForExit(120000), "the launcher did not end: " + task.Parameters);
                // A non-zero exit code fails the test with the parameters that were run.
                Assert.True(launcher.ExitCode == 0, "the launcher failed on: " + task.Parameters);
            }
            Assert.True(Backups(p, sg).Length > before, "no backup made by: " + task.Parameters);
            // The first backup the engine lists for the group must be a copy backup.
            Assert.Equal(EnumBackupType.CopyBackup, CElsatraSnapMgr.GetInstance().GetBackups(sg)[0].BackupType);
        }

        [Fact]
        public void ScheduledVerifyOnlyLineOfTheBackupDialogVerifiesTheNewestBackup()
        {
            SMEServiceProvider p = SMEServiceFactory.GetServiceProvider(Host);
            SmeExchangeInfo ex; SmeLunList luns; string err;
            p.exchangeAdmin.GetExchangeInfo(Host, out ex, false, out luns, false, out err);
            // One fresh backup of the first group is made, so there is a newest backup to verify
            // and its name is known.
            string sg = ex.rgSG[0].strSGName, name = Backup(p, sg);
            // What the Backup dialog hands over in verify-only mode: fKeep is the count to verify; its backup choices stay set.
            SMEJobInitializer job = new SMEJobInitializer(null);
            job.SetDataStructure(ex, new[] { true }, new SmeBackupInfo { retentType = EnumRetentionType.RetentDaily, fKeep = 1, bDel = true, bDelExcess = true,
                bRunEse = true, bRunLogEse = true, bUseRecent = true, strEseComputer = Host }, true, null, null, null, DateTime.Now, 0);
            // LauncherTests.Launch runs the generated command line and returns its exit code,
            // which must be 0.
            Assert.Equal(0, LauncherTests.Launch(job.GetCommandLine()));
            // Single requires exactly one backup with that snapshot name, and its Esefiled must be
            // 1, which marks it verified.
            Assert.Equal(1, CElsatraSnapMgr.GetInstance().GetBackups(sg).Single(b => b.SnapshotName == name).Esefiled);
        }

        [Fact]
        public void BackupWizardFilterPageOfADagKeepsTheTreeAndTheBackupToTheChosenCopies()
        {
            // The whole UI run happens inside ServerFixture.AsDagMember, so the server is seen as
            // a DAG member only for the length of this test.
            ServerFixture.AsDagMember(() => Ui.Run(ui =>
            {
                SMEExchNode server;
                Connected(ui, out server);
                SMEBackupWz wz = OpenBackupWizard(server);
                // The filter page comes before the tree page, so it is reached with no fill.
                NextUntil(ui, wz, wz.ctlBkFilter);
                wz.ctlBkFilter.radioPassiveDBs.Checked = true;
                NextUntil(ui, wz, wz.ctlBkSGs);
                // Only passive copies remain in the tree. Split cuts each node's text at the first
                // backslash or parenthesis, e.g. "Mailbox Database 2\Server" gives "Mailbox
                // Database 2".
                Assert.Equal(new[] { "Mailbox Database 2" }, wz.ctlBkSGs.treeBackup.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text.Split('\\', '(')[0]));
                NextUntil(ui, wz, wz.ctlBkEnd, FirstGroup(wz));
                SmeBackupInfo bk; string host, path, args;
                // GetBackupInData builds the backup request from the wizard's pages; it must
                // succeed and ask for passive copies only.
                Assert.True(wz.GetBackupInData(true, out bk, out host, out path, out args));
                Assert.True(bk.bPassiveDBOnly && !bk.bActiveDBOnly, "the backup asks for all copies");
            }));
        }

        [Fact]
        public void RunCommandPageRefusesAnEmptyCommandWithTheCodesMessage()
        {
            Ui.Run(ui =>
            {
                SMEExchNode server;
                Connected(ui, out server);
                SMEBackupWz wz = OpenBackupWizard(server);
                NextUntil(ui, wz, wz.ctlBkRunCommand, FirstGroup(wz));
                // The message count before the click marks where the page's message will land.
                int said = ui.Messages.Count;
                // Choosing to run a command while leaving the command empty is what the page must
                // refuse.
                wz.ctlBkRunCommand.radioYes.Checked = true;
                wz.btnNext.PerformClick();
                Assert.True(Ui.Until(() => ui.Messages.Count > said, 10));
                // The message must be the string table's text for that key, read through
                // StringTable rather than written out.
                Assert.Equal(StringTable.GetString("SMEUISNAPIN_PLEASEENTERAQU_319"), ui.Messages[said]);
                // The refusal keeps the wizard on the command page.
                Assert.True(wz.ctlBkRunCommand.Visible);
            });
        }

        [Fact]
        public void RestoreWizardWalksToItsLastPageAndFinishRestoresTheChosenBackup()
        {
            SMEServiceProvider p = SMEServiceFactory.GetServiceProvider(Host);
            const string sg = "First Storage Group";
            // A backup of the group made through the services gives a named snapshot for the
            // wizard to choose.
            string name = Backup(p, sg);
            Ui.Run(ui =>
            {
                SMEExchNode server;
                Connected(ui, out server);
                SMERestoreWz wz = new SMERestoreWz(server);
                wz.Show();
                // Chosen selects that snapshot on the backup page on the way to the confirm page.
                NextUntil(ui, wz, wz.ctlRstConfirm, Chosen(wz, sg, name));
                wz.btnFinish.PerformClick();
                string report = Run(ui, wz.m_pDlg);
                // The report must name the restored snapshot in brackets.
                Assert.True(report.Contains("restored from backup [" + name + "]"), "not restored: " + report + string.Join(" | ", ui.Messages));
            });
        }

        [Fact]
        public void RestoreWizardLeadsToTheNewStorageGroupAndPathsPagesFromTheirChoices()
        {
            const string sg = "First Storage Group";
            string name = Backup(SMEServiceFactory.GetServiceProvider(Host), sg);
            Ui.Run(ui =>
            {
                SMEExchNode server;
                Connected(ui, out server);
                // Runs the walk twice on one connection: once restoring to a different storage
                // group, once restoring to files.
                foreach (bool files in new[] { false, true })
                {
                    SMERestoreWz wz = new SMERestoreWz(server);
                    wz.Show();
                    // Records every page handed to fill, so the assertion can tell which later
                    // pages the choice led to.
                    List<Control> shown = new List<Control>();
                    NextUntil(ui, wz, wz.ctlRstConfirm, page =>
                    {
                        shown.Add(page);
                        Chosen(wz, sg, name)(page);
                        if (page == wz.ctlRstOptions)
                            (files ? wz.ctlRstOptions.radioFileRestore : wz.ctlRstOptions.radioDiffSG).Checked = true;
                        if (page == wz.ctlRstSG)
                        {
                            // A new storage group name is filled in on the storage group page,
                            // with its new-group box checked, so the walk can go on past it.
                            wz.ctlRstSG.textNewSG.Text = "Restored Storage Group";
                            wz.ctlRstSG.checkNewSG.Checked = true;
                        }
                        if (page == wz.ctlRstPaths)
                            wz.ctlRstPaths.textPath.Text = Path.GetTempPath();
                    });
                    // File restore must pass the paths page, and a different-group restore the new
                    // storage group page.
                    Assert.Contains(files ? (Control)wz.ctlRstPaths : wz.ctlRstNewSG, shown);
                    // Each wizard is closed before the next round opens another.
                    wz.Close();
                }
            });
        }

        /// <summary>
        /// The Configure Wizard of the connected server, walked by the start page's control file
        /// choice to the control file page.
        /// </summary>
        static SMEConfigureWz OpenControlFilePage(Ui ui)
        {
            SMEExchNode server;
            Connected(ui, out server);
            SMEConfigureWz wz = new SMEConfigureWz(server.m_svrSME);
            wz.Show();
            // The control file choice is set on the start page before Next, so the walk leads to
            // the import/export page.
            wz.ctlStart.checkUseCtrlFile.Checked = true;
            NextUntil(ui, wz, wz.ctlImpExp);
            return wz;
        }

        [Fact]
        public void ConfigureWizardWalksToItsLastPageAndFinishAppliesItsSettings()
        {
            SMEServiceProvider p = SMEServiceFactory.GetServiceProvider(Host);
            // No report time on the server: the monitor page shows its default time.
            p.configure.SetSmeMonitorSettings(new SmeMonitorOption());
            Ui.Run(ui =>
            {
                SMEExchNode server;
                Connected(ui, out server);
                SMEConfigureWz wz = new SMEConfigureWz(server.m_svrSME);
                wz.Show();
                // Fills the notification recipients, the verification server and the monitor page
                // as the walk passes them.
                NextUntil(ui, wz, wz.ctlEnd, page =>
                {
                    if (page == wz.ctlAuto)
                        wz.ctlAuto.ctrlAutoNitification.textTo.Text = "a@vm;b@vm";
                    if (page == wz.ctlVer)
                        wz.ctlVer.textVerSvr.Text = "localhost";
                    if (page != wz.ctlMonitor)
                        return;
                    wz.ctlMonitor.BackupcheckBox.Checked = true;
                    wz.ctlMonitor.numUpDownDay.Value = 1;
                    // One day and seven hours must be stored as nIntervalHours 1 × 24 + 7 = 31.
                    wz.ctlMonitor.numUpDownHour.Value = 7;
                });
                wz.btnFinish.PerformClick();
                // The status dialog is taken from the open forms, as the first SMEStatusDlg there.
                SMEStatusDlg status = Application.OpenForms.OfType<SMEStatusDlg>().FirstOrDefault();
                string report = Run(ui, status);
                SmeMonitorOption monitor;
                p.configure.GetSmeMonitorSettings(out monitor);
                // "04:00:00" is what the monitor page shows when the server has no report time.
                Assert.True(monitor.bRptBackup && monitor.nIntervalHours == 31 && monitor.strRptOClock == "04:00:00", "monitoring not applied: " + monitor.strRptOClock + " " + report + string.Join(" | ", ui.Messages));
                SmeNotifyInfo notify;
                p.configure.GetSmeNotificationSettings(out notify);
                Assert.Equal("a@vm;b@vm", notify.strTo);
                // The verification server is kept where the connect reads it.
                string verifier = SMEUICommon.SMConfig.GetCfgSetting(Host, SMEUICommon.SMEKeyStrings.CLIENT_ESEFILE_COMPUTER_KEY);
                SMEUICommon.SMConfig.SetCfgSetting(Host, SMEUICommon.SMEKeyStrings.CLIENT_ESEFILE_COMPUTER_KEY, Host);
                Assert.Equal("localhost", verifier);
            });
        }

        [Fact]
        public void ConfigureWizardSnapInfoPageResolvesAGroupOnTheServersSnapInfoFolder()
        {
            // Mailbox Database 2 has no SnapInfo folder of its own, so it uses the server's (S:\SnapInfo).
            SmeStorageGroupInfo sg = ((SMEEngineData)typeof(CElsatraSnapMgr).GetField("_data", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(CElsatraSnapMgr.GetInstance())).Exchange.rgSG.Single(g => g.strSGName == "Mailbox Database 2");
            string folder = sg.strSGSnapInfo, disk = sg.strSGSnapInfoDisk;
            sg.strSGSnapInfo = sg.strSGSnapInfoDisk = null;
            try
            {
                Ui.Run(ui =>
                {
                    SMEExchNode server;
                    Connected(ui, out server);
                    SMEConfigureWz wz = new SMEConfigureWz(server.m_svrSME);
                    wz.Show();
                    // Hard links declined: the SnapInfo folders stay where they are.
                    ui.AnswerNo = said => said.StartsWith(StringTable.GetString("SMEUISNAPIN_DOYOUWANTTOSETT_1893"));
                    NextUntil(ui, wz, wz.ctlMoveSIF, page =>
                    {
                        if (page == wz.ctlVer)
                            wz.ctlVer.textVerSvr.Text = "localhost";
                    });
                    // Reads the first cell of each row of a named TreeGridView on the SnapInfo
                    // move page.
                    Func<string, IEnumerable<string>> groups = list => Ui.Named<TreeGridView>(wz.ctlMoveSIF, list).Rows.Cast<DataGridViewRow>().Select(r => Convert.ToString(r.Cells[0].Value));
                    // The group must be listed among the results and not in the Exchange list.
                    Assert.Contains("Mailbox Database 2", groups("treeResults"));
                    Assert.DoesNotContain("Mailbox Database 2", groups("treeExchange"));
                });
            }
            finally
            {
                sg.strSGSnapInfo = folder;
                sg.strSGSnapInfoDisk = disk;
            }
        }

        [Fact]
        public void ConfigureWizardExportsTheControlFileAndItsImportAppliesIt()
        {
            SMEServiceProvider p = SMEServiceFactory.GetServiceProvider(Host);
            // The export file gets a unique name in the temporary folder.
            string file = Path.Combine(Path.GetTempPath(), "SMEConfig_" + Guid.NewGuid().ToString("N") + ".xml");
            // No scheduled job to export (whose import would ask for an account).
            Environment.SetEnvironmentVariable(TaskScheduler.ScheduledTasks.RootVariable, file + ".tasks");
            // These are the settings that go into the export.
            p.configure.SetSmeMonitorSettings(new SmeMonitorOption { bRptBackup = true, nIntervalHours = 50, strRptOClock = "05:00:00" });
            Ui.Run(ui =>
            {
                // Export on the control file page.
                SMEConfigureWz wz = OpenControlFilePage(ui);
                Ui.Named<RadioButton>(wz.ctlImpExp, "radioExport").Checked = true;
                Ui.Named<TextBox>(wz.ctlImpExp, "textFilePath").Text = file;
                // On export, Next writes the file at once.
                wz.btnNext.PerformClick();
                Assert.True(File.Exists(file), "not exported: " + string.Join(" | ", ui.Messages));
            });
            // Different settings are saved before the import, so the import has to bring the
            // exported ones back.
            p.configure.SetSmeMonitorSettings(new SmeMonitorOption { bRptVerify = true, nIntervalHours = 3, strRptOClock = "06:00:00" });
            Ui.Run(ui =>
            {
                // Import without review goes to the last page; Finish applies what was imported.
                SMEConfigureWz wz = OpenControlFilePage(ui);
                Ui.Named<TextBox>(wz.ctlImpExp, "textFilePath").Text = file;
                Ui.Named<CheckBox>(wz.ctlImpExp, "checkReviewConfig").Checked = false;
                NextUntil(ui, wz, wz.ctlEnd);
                wz.btnFinish.PerformClick();
                SmeMonitorOption monitor;
                p.configure.GetSmeMonitorSettings(out monitor);
                // The values must be the exported ones (backup report, 50 hours), not the 3-hour
                // verify settings saved before the import.
                Assert.True(monitor.bRptBackup && !monitor.bRptVerify && monitor.nIntervalHours == 50, "import not applied: " + string.Join(" | ", ui.Messages));
            });
        }

        /// <summary>
        /// Serves one SMTP session, as a mail server would, on the port of the server's mail settings (this process's
        /// .config) and gives the lines it was sent.
        /// </summary>
        internal static System.Threading.Tasks.Task<string> ReceiveOneMail()
        {
            // The port comes from the smtp mailSettings section of this process's configuration.
            int port = ((System.Net.Configuration.SmtpSection)System.Configuration.ConfigurationManager.GetSection("system.net/mailSettings/smtp")).Network.Port;
            System.Net.Sockets.TcpListener listener = new System.Net.Sockets.TcpListener(IPAddress.Loopback, port);
            // The listener starts before the task is returned, so a connection made right after
            // the call can be accepted.
            listener.Start();
            return System.Threading.Tasks.Task.Run(() =>
            {
                using (System.Net.Sockets.TcpClient client = listener.AcceptTcpClient())
                using (StreamReader reader = new StreamReader(client.GetStream()))
                using (StreamWriter writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\r\n" })
                {
                    // The listener stops once one client is accepted, so only one session is ever
                    // served.
                    listener.Stop();
                    System.Text.StringBuilder got = new System.Text.StringBuilder();
                    bool data = false;
                    writer.WriteLine("220 ready");
                    // Every line read is appended by the loop's iterator, which also runs after
                    // continue, so message body lines are recorded too. The QUIT line ends the
                    // loop before it is appended, as does a closed stream.
                    for (string line; (line = reader.ReadLine()) != null && !line.StartsWith("QUIT"); got.AppendLine(line))
                    {
                        // Inside DATA no reply is sent until the lone "." that ends the message.
                        if (data && line != ".")
                            continue;
                        // DATA gets 354 and every other command gets 250, including the "." that
                        // ends the data.
                        writer.WriteLine(line.StartsWith("DATA") ? "354 go on" : "250 OK");
                        // data is true only right after the DATA line, so the "." line turns it
                        // off again.
                        data = line.StartsWith("DATA");
                    }
                    writer.WriteLine("221 bye");
                    return got.ToString();
                }
            });
        }

        [Fact]
        public void NotificationPageSendsATestMailWithItsSettings()
        {
            // The listener is started before the UI, ready for the page's test mail.
            System.Threading.Tasks.Task<string> mail = ReceiveOneMail();
            Ui.Run(ui =>
            {
                SMEExchNode server;
                Connected(ui, out server);
                SMEConfigureWz wz = new SMEConfigureWz(server.m_svrSME);
                wz.Show();
                NextUntil(ui, wz, wz.ctlAuto);
                SMAutoNoticationCtrl page = wz.ctlAuto.ctrlAutoNitification;
                page.checkEmail.Checked = true;
                page.textSMTP.Text = "localhost";
                page.textFrom.Text = "sme@vm";
                page.textTo.Text = "a@vm;b@vm";
                page.textSubject.Text = "Test from the page";
                page.buttonTestEmail.PerformClick();
                // The UI run waits up to 30 seconds for the whole session to end.
                Assert.True(mail.Wait(TimeSpan.FromSeconds(30)), "no mail: " + string.Join(" | ", ui.Messages));
            });
            // The envelope must carry the sender and one RCPT line per recipient in the semicolon
            // list, and the headers the page's subject.
            Assert.Contains("MAIL FROM:<sme@vm>", mail.Result);
            Assert.Contains("RCPT TO:<a@vm>", mail.Result);
            Assert.Contains("RCPT TO:<b@vm>", mail.Result);
            Assert.Contains("Subject: Test from the page", mail.Result);
        }

        [Fact]
        public void ReseedWizardWalksToItsLastPageAndFinishReseedsTheChosenDatabase()
        {
            SMEServiceProvider p = SMEServiceFactory.GetServiceProvider(Host);
            // The engine's data holds this server's failed passive copy of a database of a DAG.
            const string db = "Mailbox Database 2";
            // A backup of the database through the services gives the reseed a backup to start
            // from.
            Backup(p, db);
            Ui.Run(ui =>
            {
                SMEExchNode server;
                Connected(ui, out server);
                SMEReseedWz wz = new SMEReseedWz(server);
                wz.Show();
                NextUntil(ui, wz, wz.ctrlRsdCnfm, page =>
                {
                    if (page == wz.ctrlRsdDbs)
                        wz.ctrlRsdDbs.gridDatabase.Rows[0].Selected = true;
                });
                // The page keeps the selected database's name in strDB.
                Assert.Equal(db, wz.ctrlRsdDbs.strDB);
                wz.btnFinish.PerformClick();
                string report = Run(ui, wz.m_pDlg);
                // The report must say the database was restored.
                Assert.True(report.Contains("Database [" + db + "] restored"), "not reseeded: " + report + string.Join(" | ", ui.Messages));
                // The run's thread ends with the reseed's message box.
                Assert.True(Ui.Until(() => ui.Messages.Contains(StringTable.GetString("SMEUISNAPIN_RESEEDDBCOPY_4188")), 60), "no reseed message: " + string.Join(" | ", ui.Messages));
            });
            SmeExchangeInfo ex; SmeLunList luns; string err;
            p.exchangeAdmin.GetExchangeInfo(Host, out ex, false, out luns, false, out err);
            // Once the UI run is over, the database's copy status read from the server must be
            // healthy.
            Assert.Equal(EnumE12SgReplicaStatus.COPYSTATUS_HEALTHY, ex.rgSG.Single(g => g.strSGName == db).eReplicaStatus);
        }
    }
}
