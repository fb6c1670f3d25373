/*
 * Drives the snap-in's console UI inside a host form against the server that the shared "Server"
 * fixture starts, clicking actions and answering dialogs as a user would. Each test passes its
 * body to Ui.Run. Inside it, ui.OnDialog answers the modal dialogs an action opens, and
 * ui.Messages holds the message texts the asserts read back. Many tests first make backups or read
 * storage groups through the service provider directly, then check the UI's outcome against those
 * same service calls. Tests that change the engine's or the client's verification settings write
 * them back afterwards, because every test in the collection shares one server.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using GaldaLor.SnapManager.SMEServices;
using Microsoft.ManagementConsole;
using MmcHost;
using SMEStrings;
using SMEUISnapin;
using Xunit;

namespace SME.Tests
{
    // 027's snap-in in the MMC stand-in host, against the started server, tried as a user would.
    [Collection("Server")]
    public class UISnapinTests
    {
        /// <summary>
        /// The machine's DNS name serves as the server name in every registration, service call and
        /// dialog field, so the UI always talks to the in-process server.
        /// </summary>
        static readonly string Host = Dns.GetHostName();

        static HostForm OpenHost()
        {
            // The snap-in is built from its assembly file and full type name, the way the host
            // program loads one, rather than created with new.
            SnapIn snapIn = MmcHost.Program.CreateSnapIn(typeof(SMESnapIn).Assembly.Location, typeof(SMESnapIn).FullName);
            HostForm host = new HostForm(snapIn);
            // Show, not ShowDialog, so the call returns and the test keeps driving the form on its
            // own thread.
            host.Show();
            return host;
        }

        /// <summary>The server list holds just these servers.</summary>
        static void RegisterServers(params string[] servers)
        {
            // The old registration file is deleted first, so the list that follows is the whole
            // list and nothing from an earlier test survives.
            File.Delete(SMEHelper.GetRegDataFile());
            SMEScopeTreeDataProvider.SetRegisteredSMEServers(servers.Select(s => new SMESvrData { Server = s, Registered = true }).ToList());
        }

        static TreeNode Find(HostForm host, Func<ScopeNode, bool> match)
        {
            // Only tree nodes tagged with a ScopeNode are tested against match. The first hit
            // wins, and null comes back when none matches, which Show and the asserts then hit.
            return Ui.Nodes(host.ScopeTree.Nodes).FirstOrDefault(n => n.Tag is ScopeNode && match((ScopeNode)n.Tag));
        }

        static void Click(HostForm host, string action)
        {
            // Action buttons are matched by their exact caption, so callers pass either the
            // literal caption or the same string-table entry the snap-in uses.
            Button button = host.ActionButtons.Controls.OfType<Button>().FirstOrDefault(b => b.Text == action);
            Assert.True(button != null, "no action " + action);
            // PerformClick runs the button's handler at once, so any dialog it opens is answered
            // through ui.OnDialog before Click returns.
            button.PerformClick();
        }

        /// <summary>Opens the host on a list holding this machine's server and connects to it.</summary>
        static HostForm Connected(Ui ui, out SMEExchNode server)
        {
            // Registering only this host makes the first server node found below the root the
            // local one.
            RegisterServers(Host);
            HostForm host = OpenHost();
            // The root is expanded to create the server node, and the server node is then expanded
            // and selected. The selection is what connects, and IsConnected is checked right after
            // it.
            Ui.Expand(host.ScopeTree.Nodes[0]);
            TreeNode node = Find(host, n => n is SMEExchNode);
            Ui.Expand(node);
            Ui.Select(host.ScopeTree, node);
            server = (SMEExchNode)node.Tag;
            Assert.True(server.IsConnected, "not connected: " + string.Join(" | ", ui.Messages));
            return host;
        }

        /// <summary>
        /// Answers a dialog once its Load is over: under Mono a modal form is visible while Load runs, and Load
        /// may still wait in a message box of its own.
        /// </summary>
        static bool WhenLoaded(Form dlg, System.Action answer)
        {
            // A WinForms timer ticks on the UI thread every 100 ms, so answer runs on the thread
            // that owns the dialog.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += delegate
            {
                // While any message box is open, the tick does nothing and the next tick tries
                // again. Message boxes are spotted by the prefix of their type's full name.
                if (Application.OpenForms.Cast<Form>().Any(f => f.GetType().FullName.StartsWith("System.Windows.Forms.MessageBox")))
                    return;
                // The timer is disposed before answer runs, so the answer runs once even when it
                // opens further dialogs or pumps messages itself.
                timer.Dispose();
                answer();
            };
            timer.Start();
            // Always true, so callers can chain it after a type test inside an OnDialog handler
            // that must return a bool.
            return true;
        }

        /// <summary>The modeless form of this type the last action opened.</summary>
        static T Opened<T>() where T : Form
        {
            T form = null;
            // The last open form of type T counts, so a form of the same type still open from
            // earlier does not hide the new one. If none appears within the wait, null comes back
            // and callers assert on it.
            Ui.Until(() => (form = Application.OpenForms.OfType<T>().LastOrDefault()) != null, 30);
            return form;
        }

        /// <summary>Starts the run of a status dialog and waits for the end of its report.</summary>
        static string Run(Ui ui, SMEStatusDlg status, System.Action whileRunning = null)
        {
            // A null status dialog means the action never started a run, and the messages
            // collected so far tell why.
            Assert.True(status != null, "no status dialog: " + string.Join(" | ", ui.Messages));
            Button start = Ui.Named<Button>(status, "buttonStart");
            // Start is clicked only once it is both visible and enabled, because the dialog
            // prepares the run before it offers Start.
            Assert.True(Ui.Until(() => start.Visible && start.Enabled, 30));
            start.PerformClick();
            // whileRunning runs right after Start, while the run is still in progress. The cancel
            // test uses it to press Cancel mid-run.
            if (whileRunning != null)
                whileRunning();
            // The end of the run is two conditions together: the Cancel button has turned into
            // Close, and the server no longer lists an active operation for this host.
            RichTextBox report = Ui.Named<RichTextBox>(status, "textReport");
            // The run's thread tells its result in a box after the dialog offers Close, and ends after it.
            Assert.True(Ui.Until(() => Ui.Named<Button>(status, "buttonCancel").Text == StringTable.GetString("SMEUISNAPIN_CLOSE_3168") && !SMEActiveOperations.IsActive(Host), 120), "the run did not end: " + report.Text + "; said: " + string.Join(" | ", ui.Messages));
            return report.Text;
        }

        /// <summary>Ticks the backup view's storage groups from the first one given and starts Backup and Verify on them, its dialog set by choose.</summary>
        static SMEStatusDlg BackupAndVerify(HostForm host, int groups = 1, Action<SMEBkupDlg> choose = null, int first = 0)
        {
            // Selecting the Backup node makes its form view current. The tree loads in the
            // background, so the wait lasts until bLoadOn clears and the root node exists.
            Show(host, n => n is SMEBackupNode);
            SMEBackupCtrl ctrl = (SMEBackupCtrl)((FormView)host.CurrentView).Control;
            Assert.True(Ui.Until(() => !ctrl.treeBkUp.bLoadOn && ctrl.treeBkUp.Nodes.Count > 0), "backup view not loaded");
            // Only children of the first root node are ticked, from index first and taking groups
            // of them. For example, first 1 and groups 1 tick just the second storage group, and
            // the defaults tick just the first.
            foreach (TreeNode sg in ctrl.treeBkUp.Nodes[0].Nodes.Cast<TreeNode>().Skip(first).Take(groups))
            {
                // The node is ticked, and then the tree around it is updated for that tick, the
                // same two calls made for every chosen group.
                ctrl.treeBkUp.SetCheckState(sg, true);
                ctrl.treeBkUp.UpdateContainment(sg, true);
            }
            Click(host, StringTable.GetString("SMEUISNAPIN_BACKUPANDVERIF_3156"));
            SMEBkupDlg dlg = Opened<SMEBkupDlg>();
            Assert.NotNull(dlg);
            // choose adjusts the Backup dialog's options before Backup is pressed. Without it the
            // dialog's defaults apply.
            if (choose != null)
                choose(dlg);
            Ui.Named<Button>(dlg, "buttonBkup").PerformClick();
            // m_pDlg is the status dialog that the Backup dialog opened for the run. Run drives it
            // and fails if it is null.
            return dlg.m_pDlg;
        }

        /// <summary>Opens the connected server's Restore view and chooses the backup there, its group expanded.</summary>
        static SMERestoreCtrl ChooseInRestoreView(Ui ui, out HostForm host, SmeExchangeInfo ex, string name)
        {
            SMEExchNode server;
            host = Connected(ui, out server);
            Show(host, n => n is SMERestoreNode);
            SMERestoreCtrl ctrl = Assert.IsType<SMERestoreCtrl>(((FormView)host.CurrentView).Control);
            // The first storage group's node is expanded so its backups are loaded. The backup is
            // then found as the first node anywhere in the tree whose text contains its name.
            Ui.Quiet(ctrl.treeRestore, () => ctrl.treeRestore.ProcessExpand(Ui.Nodes(ctrl.treeRestore.Nodes).First(n => n.Text == ex.rgSG[0].strSGName)));
            TreeNode chosen = Ui.Nodes(ctrl.treeRestore.Nodes).FirstOrDefault(n => n.Text.Contains(name));
            Assert.True(chosen != null, "backup not listed: " + name);
            // Selecting the backup node is what makes the restore-related actions apply to that
            // backup.
            Ui.Select(ctrl.treeRestore, chosen);
            return ctrl;
        }

        static void Show(HostForm host, Func<ScopeNode, bool> match)
        {
            Ui.Select(host.ScopeTree, Find(host, match));
        }

        static SmeExchangeInfo ExchangeInfo(SMEServiceProvider p)
        {
            // The error text and the LUN list are ignored. Only the layout of storage groups and
            // databases is used.
            SmeExchangeInfo ex; SmeLunList luns; string err;
            p.exchangeAdmin.GetExchangeInfo(Host, out ex, false, out luns, false, out err);
            return ex;
        }

        static string[] Backups(SMEServiceProvider p, string sg)
        {
            SmeBackupSnapshotDirInfo dir = null;
            p.restore.GetSnapInfoPathsForRestore(Host, ref dir, null, false, true, sg);
            // A group without backups has a null snapshot list, which becomes an empty array, so
            // callers get no names instead of an exception.
            return (dir.rgSGDir[0].rgSnapShot ?? new SmeSnapshotDirInfo[0]).Select(s => s.strSnapShotName).ToArray();
        }

        static string Backup(SMEServiceProvider p, SmeExchangeInfo ex)
        {
            // One daily-retention backup of the first storage group. The name of the first
            // result's snapshot identifies it in the views.
            SmeBackupInfo bk = new SmeBackupInfo { strServer = Host, rgSgName = new[] { ex.rgSG[0].strSGName }, cSGs = 1, retentType = EnumRetentionType.RetentDaily };
            SmeBackupAllResults all;
            p.backup.BackupWithGroups(bk, ex, out all);
            return all.rgBkResult[0].strSnapshotName;
        }

        [Fact]
        public void HostShowsTheSnapInsOwnRootNodeAndView()
        {
            Ui.Run(ui =>
            {
                HostForm host = OpenHost();
                // The first scope node's tag and the current view show that the host built the
                // snap-in's own root node and its form view.
                Assert.IsType<SMEExRootNode>(host.ScopeTree.Nodes[0].Tag);
                FormView view = Assert.IsAssignableFrom<FormView>(host.CurrentView);
                Assert.IsType<SMERootView>(view);
                Assert.IsType<SMERootCtrl>(view.Control);
            });
        }

        [Fact]
        public void AddedServerIsListedAndRemovedServerIsGone()
        {
            Ui.Run(ui =>
            {
                RegisterServers("other");
                HostForm host = OpenHost();
                Ui.Expand(host.ScopeTree.Nodes[0]);
                // The input dialog opened by the action gets this host's name and closes with OK,
                // so the add path runs as if typed.
                ui.OnDialog = dlg => { ((SMEInputDlg)dlg).textValue.Text = Host; dlg.DialogResult = DialogResult.OK; return true; };
                Click(host, "Add servers to be managed...");
                Assert.NotNull(Find(host, n => n.DisplayName == Host));
                Assert.Contains(SMEScopeTreeDataProvider.GetRegisteredSMEServers(), s => s.Server == Host);

                // Removing acts on the selected node, so "other" is selected before the action is
                // clicked.
                Ui.Select(host.ScopeTree, Find(host, n => n.DisplayName == "other"));
                Click(host, "Remove Server");
                Assert.Null(Find(host, n => n.DisplayName == "other"));
                Assert.DoesNotContain(SMEScopeTreeDataProvider.GetRegisteredSMEServers(), s => s.Server == "other");
            });
        }

        [Fact]
        public void EmptyServerNameIsRefusedWithTheCodesMessage()
        {
            Ui.Run(ui =>
            {
                RegisterServers("other");
                HostForm host = OpenHost();
                Ui.Expand(host.ScopeTree.Nodes[0]);
                // A single space counts as an empty name. The expected result is exactly one
                // message, the string-table text for an invalid name, and a list that still holds
                // only "other".
                ui.OnDialog = dlg => { ((SMEInputDlg)dlg).textValue.Text = " "; dlg.DialogResult = DialogResult.OK; return true; };
                Click(host, "Add servers to be managed...");
                Assert.True(Ui.Until(() => ui.Messages.Count > 0, 10));
                Assert.Equal(new[] { StringTable.GetString("SMEPSSNAPIN_INVALIDSERVERN_451") }, ui.Messages);
                Assert.Single(SMEScopeTreeDataProvider.GetRegisteredSMEServers());
            });
        }

        [Fact]
        public void ConnectedBackupViewListsTheServersStorageGroups()
        {
            // The group names come from the server before the UI opens. They are compared with
            // StartsWith because a tree node's text may carry more after the name.
            string[] groups = ExchangeInfo(SMEServiceFactory.GetServiceProvider(Host)).rgSG.Select(sg => sg.strSGName).ToArray();
            Ui.Run(ui =>
            {
                SMEExchNode server;
                HostForm host = Connected(ui, out server);
                Show(host, n => n is SMEBackupNode);
                SMEBackupCtrl ctrl = Assert.IsType<SMEBackupCtrl>(((FormView)host.CurrentView).Control);
                Assert.True(Ui.Until(() => !ctrl.treeBkUp.bLoadOn && ctrl.treeBkUp.Nodes.Count > 0), "backup view not loaded: " + string.Join(" | ", ui.Messages));
                string[] shown = Ui.Nodes(ctrl.treeBkUp.Nodes).Select(n => n.Text).ToArray();
                Assert.All(groups, sg => Assert.Contains(shown, text => text.StartsWith(sg)));
            });
        }

        [Fact]
        public void BackupAndVerifyRunsToTheEndInItsStatusDialog()
        {
            SMEServiceProvider p = SMEServiceFactory.GetServiceProvider(Host);
            string sg = ExchangeInfo(p).rgSG[0].strSGName;
            // The backups existing before the run let the one new snapshot be picked out
            // afterwards. Single fails if the run made none or more than one.
            string[] before = Backups(p, sg);
            Ui.Run(ui =>
            {
                SMEExchNode server;
                HostForm host = Connected(ui, out server);
                string report = Run(ui, BackupAndVerify(host));
                // The dialog's first management group, Standard, tags the backup.
                SmeSnapshotDirInfo made = CmdletTests.Snapshots(sg).Single(s => !before.Contains(s.strSnapShotName));
                // RetentNormal is the retention level the engine records for that first management
                // group.
                Assert.Equal(EnumRetentionType.RetentNormal, made.nRetentLevel);
                Assert.Contains("Verif", report);
            });
        }

        /// <summary>Verifies the given storage groups alone in the backup view, with /bin/true on this machine and the
        /// arguments given to run after the verification; returns the status dialog's report.</summary>
        static string VerifyOnlyWithCommand(Ui ui, string arguments, int groups, int first)
        {
            SMEExchNode server;
            HostForm host = Connected(ui, out server);
            // The run-command dialog gets this host, /bin/true and the given arguments. The report
            // then shows the command line with its placeholders filled in.
            ui.OnDialog = dlg =>
            {
                SMERunCommandDlg cmd = (SMERunCommandDlg)dlg;
                cmd.textMachine.Text = Host;
                cmd.textPath.Text = "/bin/true";
                cmd.richTextArguments.Text = arguments;
                cmd.buttonOK.PerformClick();
                return true;
            };
            return Run(ui, BackupAndVerify(host, groups, dlg =>
            {
                // Verify-only replaces backup and verify, and the run-command box adds the command
                // that runs after verification.
                Ui.Named<RadioButton>(dlg, "radioVerifyDBLog").Checked = true;
                Ui.Named<CheckBox>(dlg, "checkRuncmd").Checked = true;
            }, first));
        }

        [Fact]
        public void VerifyOnlyRunCommandTakesEachPlaceholderFromItsOwnGroup()
        {
            // The first group has one unverified backup, the second none: the command gets that backup's name and its
            // SnapInfo folder, though the snapshot placeholder has moved on to the second group. The run verifies without
            // the job queue (whose results carry no SnapInfo path).
            SMEServiceProvider p = SMEServiceFactory.GetServiceProvider(Host);
            SmeExchangeInfo ex = ExchangeInfo(p);
            // Both storage groups are backed up and then verified up to 1000 backups at every
            // retention level, so neither group keeps an unverified backup. A second backup of the
            // first group alone then leaves exactly one unverified backup, in that group only.
            SmeBackupInfo both = new SmeBackupInfo { strServer = Host, rgSgName = ex.rgSG.Select(g => g.strSGName).ToArray(), cSGs = 2, retentType = EnumRetentionType.RetentNormal };
            SmeBackupAllResults all;
            p.backup.BackupWithGroups(both, ex, out all);
            SmeEseFileStorageGroupInfo[] done; SmeSrcDestVolumeList vols = null;
            p.verify.VerifyEsefileLastNSnapShot2(ex, new SmeDeferVerifyIn { strServer = Host, strSGNames = both.rgSgName, ulCount = 1000, nRetentLevel = EnumRetentionType.RetentAll }, out done, ref vols);
            both.rgSgName = new[] { ex.rgSG[0].strSGName }; both.cSGs = 1;
            p.backup.BackupWithGroups(both, ex, out all);
            SmeSnapshotDirInfo made = CmdletTests.Snapshots(ex.rgSG[0].strSGName).Single(s => s.strSnapShotName == all.rgBkResult[0].strSnapshotName);
            // The SnapInfo folder is the snapshot's SnapInfo path with its last component removed,
            // which is what $SnapInfoPath is expected to become.
            System.Text.StringBuilder folder = new System.Text.StringBuilder(made.strSnapInfoPath);
            SMEUICommon.SMESvrAgentBase.PathRemoveFileSpec(ref folder);
            // Job management is turned off for this run and turned back on in the finally block,
            // even if the run fails.
            SmeJobManagement.IsJobManagementEnabled = false;
            try
            {
                Ui.Run(ui =>
                {
                    // Two groups are ticked starting at the first. The expected text pairs the
                    // lowercase backup name with the folder, which the second $ExchSnapshot
                    // followed by $SnapInfoPath produces.
                    string report = VerifyOnlyWithCommand(ui, "$ExchSnapshot $ExchSnapshot $SnapInfoPath", 2, 0);
                    Assert.True(report.Contains(made.strSnapShotName.ToLower() + " " + folder), report);
                });
            }
            finally { SmeJobManagement.IsJobManagementEnabled = true; }
        }

        [Fact]
        public void VerifyOnlyOfTheSecondGroupAloneRunsItsCommand()
        {
            // Only the second storage group is ticked, with one unverified backup: the command gets its name.
            SMEServiceProvider p = SMEServiceFactory.GetServiceProvider(Host);
            SmeExchangeInfo ex = ExchangeInfo(p);
            // Back up, verify everything, then back up again. This leaves the second group with
            // exactly one unverified backup, the one just made.
            SmeBackupInfo bk = new SmeBackupInfo { strServer = Host, rgSgName = new[] { ex.rgSG[1].strSGName }, cSGs = 1, retentType = EnumRetentionType.RetentNormal };
            SmeBackupAllResults all;
            p.backup.BackupWithGroups(bk, ex, out all);
            SmeEseFileStorageGroupInfo[] done; SmeSrcDestVolumeList vols = null;
            p.verify.VerifyEsefileLastNSnapShot2(ex, new SmeDeferVerifyIn { strServer = Host, strSGNames = bk.rgSgName, ulCount = 1000, nRetentLevel = EnumRetentionType.RetentAll }, out done, ref vols);
            p.backup.BackupWithGroups(bk, ex, out all);
            string made = all.rgBkResult[0].strSnapshotName;
            Ui.Run(ui =>
            {
                // One group is ticked, starting at index 1, so the second storage group is
                // verified alone.
                string report = VerifyOnlyWithCommand(ui, "$ExchSnapshot", 1, 1);
                string label = StringTable.GetString("SMEUISNAPIN_COMMANDARGUMEN_188");
                // The text right after the command-arguments label, with spaces trimmed, must
                // begin with the backup's name in lowercase.
                Assert.True(report.Contains(label) && report.Substring(report.IndexOf(label) + label.Length).TrimStart().StartsWith(made.ToLower()),
                    report + "; said: " + string.Join(" | ", ui.Messages));
            });
        }

        [Fact]
        public void ARunningBackupAndVerifyIsCancelled()
        {
            Ui.Run(ui =>
            {
                SMEExchNode server;
                HostForm host = Connected(ui, out server);
                SMEStatusDlg status = BackupAndVerify(host);
                string report = Run(ui, status, () =>
                {
                    Button cancel = Ui.Named<Button>(status, "buttonCancel");
                    // Cancel is pressed only once the button reads Cancel, meaning the run has
                    // started and can be stopped.
                    Assert.True(Ui.Until(() => cancel.Text == StringTable.GetString("SMEUISNAPIN_CANCEL_3167"), 30));
                    cancel.PerformClick();
                    // The run's thread tells its result in a box on that thread and ends: this one waits unpumped.
                    int said = ui.Messages.Count;
                    // Unpumped waits without processing this thread's messages, so the run's own
                    // thread is the one that reports the result and finishes.
                    Assert.True(ui.Unpumped(() => ui.Messages.Count > said && !SMEActiveOperations.IsActive(Host), 120));
                });
                // The cancel stopped the run: its storage group's result tells of it.
                Assert.True(ui.Messages.Contains(StringTable.GetString("SMEUISNAPIN_FAILEDTOBACKUP_151")), report + "; said: " + string.Join(" | ", ui.Messages));
            });
        }

        [Fact]
        public void RestoreViewRestoresOneDatabaseOfTheChosenBackupAlone()
        {
            SMEServiceProvider p = SMEServiceFactory.GetServiceProvider(Host);
            SmeExchangeInfo ex = ExchangeInfo(p);
            string name = Backup(p, ex);
            string[] dbs = ex.rgSG[0].rgDatabase.Select(d => d.strDatabaseDisplayName).ToArray();
            Ui.Run(ui =>
            {
                HostForm host;
                SMERestoreCtrl ctrl = ChooseInRestoreView(ui, out host, ex, name);
                // Selection alone may not run the backup-selection handling, so it is called
                // directly before Restore is clicked.
                ctrl.treeRestore.HandleBackupSelection();
                string report = null;
                // The restore dialog is modal: its run's status dialog is driven from inside it.
                ui.OnDialog = form => form is SMERstDlg && WhenLoaded(form, () =>
                {
                    // Unticking the first cell of the second row leaves the first database as the
                    // only one chosen. The assert then expects dbs[0] restored and dbs[1] not.
                    Ui.Named<DataGridView>(form, "gridDatabase").Rows[1].Cells[0].Value = false;
                    Ui.Named<Button>(form, "buttonRestore").PerformClick();
                    report = Run(ui, ((SMERstDlg)form).m_pDlg);
                });
                // The restore dialog is modal, so Click returns only after it closes. By then the
                // handler has stored the report.
                Click(host, "Restore...");
                Assert.True(report != null && report.Contains(name) && report.Contains("Database [" + dbs[0] + "] restored") && !report.Contains("Database [" + dbs[1] + "] restored"),
                    report + "; said: " + string.Join(" | ", ui.Messages));
            });
        }

        [Fact]
        public void DeleteBackupRemovesTheChosenOne()
        {
            SMEServiceProvider p = SMEServiceFactory.GetServiceProvider(Host);
            SmeExchangeInfo ex = ExchangeInfo(p);
            string name = Backup(p, ex);
            Ui.Run(ui =>
            {
                HostForm host;
                SMERestoreCtrl ctrl = ChooseInRestoreView(ui, out host, ex, name);
                ui.OnDialog = dlg =>
                {
                    // Returning false leaves any other dialog unanswered by this handler. Only the
                    // delete confirmation is accepted.
                    if (!(dlg is SMEDelBkup))
                        return false;
                    Ui.Named<Button>(dlg, "buttonOK").PerformClick();
                    return true;
                };
                Click(host, SMEExchNode.Delete_Backup);
                // Deletion is checked on the server's own backup list, not in the view.
                Assert.True(!Backups(p, ex.rgSG[0].strSGName).Contains(name), "not deleted: " + string.Join(" | ", ui.Messages));
            });
        }

        [Fact]
        public void ADatasetsProtectionFailureIsShownAsAWarning()
        {
            // A null agent is enough here, because only the mapping from a protection status to a
            // level is exercised.
            Assert.Equal("Warning", new SMEBkUpTreeProvider((SMEAgent)null).GetProtectionStatusLevel("protection_failure", true, true));
        }

        [Fact]
        public void ASnapInsErrorInAModalDialogIsShownAndTheDialogStaysUsable()
        {
            Ui.Run(ui =>
            {
                SMEExchNode server;
                HostForm host = Connected(ui, out server);
                Show(host, n => n is SMEBackupNode);
                SMEBackupCtrl ctrl = (SMEBackupCtrl)((FormView)host.CurrentView).Control;
                Assert.True(Ui.Until(() => !ctrl.treeBkUp.bLoadOn && ctrl.treeBkUp.Nodes.Count > 0), "backup view not loaded");
                // Only the first storage group is ticked, which is enough for the Backup dialog to
                // open.
                ctrl.treeBkUp.SetCheckState(ctrl.treeBkUp.Nodes[0].Nodes[0], true);
                Click(host, StringTable.GetString("SMEUISNAPIN_BACKUPANDVERIF_3156"));
                SMEBkupDlg dlg = Opened<SMEBkupDlg>();
                // A mouse click as Mono's message loop hands it to the button, so what its handler lets out goes where a user's would.
                System.Reflection.MethodInfo dispatch = typeof(NativeWindow).GetMethod("WndProc", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
                Type msg = typeof(Control).Assembly.GetType("System.Windows.Forms.Msg");
                Action<Button> click = b =>
                {
                    // 0x201 and 0x202 are the standard left-button down and up messages. wParam 1
                    // marks the left button as held on the down message, and lParam 0x10001 places
                    // the point at x 1, y 1 inside the button.
                    dispatch.Invoke(null, new object[] { b.Handle, Enum.ToObject(msg, 0x201), (IntPtr)1, (IntPtr)0x10001 });
                    dispatch.Invoke(null, new object[] { b.Handle, Enum.ToObject(msg, 0x202), IntPtr.Zero, (IntPtr)0x10001 });
                };
                string kept = null;
                bool stayed = false;
                ui.OnDialog = form => form is SMEBkUtmOptions && WhenLoaded(form, () =>
                {
                    SMEBkUtmOptions utm = (SMEBkUtmOptions)form;
                    // The entered count is kept, the field is cleared and OK is clicked. The
                    // refusal should keep the dialog open, and that is recorded before the kept
                    // count is put back and OK is clicked again.
                    kept = utm.comboUtmBkups.Text;
                    utm.comboUtmBkups.Text = "";
                    click(utm.buttonOK);
                    stayed = utm.Visible && !utm.IsDisposed;
                    utm.comboUtmBkups.Text = kept;
                    click(utm.buttonOK);
                });
                Ui.Named<Button>(dlg, "buttonUtmRestore").PerformClick();
                // The expected message is the string-table prompt formatted with the maximum
                // snapshot count.
                Assert.True(stayed && ui.Messages.Any(m => m.Contains(string.Format(StringTable.GetString("SMEPSSNAPIN_UTMPLEASEENTER_532"), SMEUICommon.SMEKeyStrings.FILER_MAX_SNAPSHOT))), "said: " + string.Join(" | ", ui.Messages));
                // After the second OK, the Backup dialog holds the count that was put back, parsed
                // as an int.
                Assert.Equal(int.Parse(kept), dlg.m_nUtmBkups);
            });
        }

        /// <summary>The command line (arguments joined by '|') of the running process this process started on the program; null when none is.</summary>
        static string Child(string program, out int pid)
        {
            // The parent id is compared as text, so this process's id is kept as a string.
            string me = System.Diagnostics.Process.GetCurrentProcess().Id.ToString();
            foreach (string dir in Directory.GetDirectories("/proc"))
            {
                try
                {
                    // Only directories named by a number are processes. The out pid is set by this
                    // parse, so it already holds the process's id when its line is returned.
                    if (!int.TryParse(Path.GetFileName(dir), out pid))
                        continue;
                    // The stat file's command name sits in parentheses and may itself contain
                    // spaces or ')', so parsing starts after the last ')'. For "1234 (mono) S 1000
                    // ...", skipping ") " leaves "S 1000 ...", and item 1 is the parent id 1000.
                    string stat = File.ReadAllText(dir + "/stat");
                    // The arguments in cmdline are separated by NUL characters, which become '|'.
                    // A caller can then match an argument exactly by searching for '|' followed by
                    // its text.
                    string line = File.ReadAllText(dir + "/cmdline").Replace('\0', '|');
                    if (stat.Substring(stat.LastIndexOf(')') + 2).Split(' ')[1] == me && line.Contains(program))
                        return line;
                }
                catch (IOException)
                {
                    // The process ended meanwhile.
                }
            }
            // The loop ends without a match, so pid is reset to 0 and null tells the caller that
            // no such child is running.
            pid = 0;
            return null;
        }

        [Fact]
        public void SingleMailboxRecoveryStartsTheToolOnTheMountedBackupAndDismountsItAfter()
        {
            SMEServiceProvider p = SMEServiceFactory.GetServiceProvider(Host);
            SmeExchangeInfo ex = ExchangeInfo(p);
            string name = Backup(p, ex);
            Ui.Run(ui =>
            {
                HostForm host;
                SMERestoreCtrl ctrl = ChooseInRestoreView(ui, out host, ex, name);
                // cleanup is the question the run asks after the tool ends. Its absence while the
                // tool is alive shows that the run is still waiting.
                string mount = null, tool = null, cleanup = StringTable.GetString("SMEUISNAPIN_DOYOUWANTTO_4173");
                bool waited = false;
                ui.OnDialog = form => form is SMESingleMailboxRecoveryDlg && WhenLoaded(form, () =>
                {
                    Ui.Named<Button>(form, "btnStartSMBR").PerformClick();
                    // The mount is recorded before the recovery tool is started; the run waits for the tool to end.
                    Ui.Until(() => (mount = ctrl.m_SMBRMount.m_SmbrMountMap.Where(m => m.Value == name).Select(m => m.Key).FirstOrDefault()) != null, 30);
                    int pid = 0;
                    Ui.Until(() => (tool = Child("SMBR.exe", out pid)) != null, 30);
                    // After a one-second pause, the tool is still running, the dialog is open, the
                    // mount is still recorded and the cleanup question has not been asked.
                    // Together these show the run waits for the tool.
                    Thread.Sleep(1000);
                    waited = pid != 0 && !form.IsDisposed && ctrl.m_SMBRMount.m_SmbrMountMap.ContainsKey(mount) && !ui.Messages.Contains(cleanup);
                    // Killing the tool lets the run continue to the cleanup question and the
                    // dismount that the asserts check.
                    if (pid != 0)
                        System.Diagnostics.Process.GetProcessById(pid).Kill();
                });
                Click(host, "Single Mailbox Recovery...");
                // After the tool, the run asks the cleanup question (answered Yes) and dismounts the backup.
                Assert.True(tool != null && tool.Contains("|" + mount), "tool not started on the mount " + mount + ": " + tool + "; said: " + string.Join(" | ", ui.Messages));
                Assert.True(waited, "the run did not wait for the tool: " + string.Join(" | ", ui.Messages));
                Assert.Contains(cleanup, ui.Messages);
                Assert.DoesNotContain(name, ctrl.m_SMBRMount.m_SmbrMountMap.Values);
            });
        }

        [Fact]
        public void VerificationSettingsAreSavedAndReadBack()
        {
            Ui.Run(ui =>
            {
                SMEExchNode server;
                HostForm host = Connected(ui, out server);
                // saved and read start at -1, so a handler that never ran fails the asserts
                // instead of matching by chance.
                decimal saved = -1;
                ui.OnDialog = dlg => WhenLoaded(dlg, () =>
                {
                    SMEDBVerSettingsDlg settings = (SMEDBVerSettingsDlg)dlg;
                    settings.ctrlAccessLUN.radioAuto.Checked = true;
                    settings.ctrlESEThrottle.checkThrottle.Checked = true;
                    NumericUpDown n = settings.ctrlESEThrottle.nESE;
                    // The new throttle value always differs from the current one and stays within
                    // range. For example, 10 with a maximum of 100 becomes 11, and 100 at the
                    // maximum becomes 99.
                    saved = n.Value == n.Maximum ? n.Maximum - 1 : n.Value + 1;
                    n.Value = saved;
                    Ui.Named<Button>(dlg, "buttonOK").PerformClick();
                });
                Click(host, SMEExchNode.Backup_Verification_Settings);
                Assert.True(saved > 0);

                decimal read = -1; bool throttled = false;
                ui.OnDialog = dlg => WhenLoaded(dlg, () =>
                {
                    SMEDBVerSettingsDlg settings = (SMEDBVerSettingsDlg)dlg;
                    read = settings.ctrlESEThrottle.nESE.Value;
                    throttled = settings.ctrlESEThrottle.checkThrottle.Checked;
                    // The second opening only reads the values and closes with Cancel, so it saves
                    // nothing.
                    dlg.DialogResult = DialogResult.Cancel;
                });
                Click(host, SMEExchNode.Backup_Verification_Settings);
                Assert.True(saved == read && throttled, "read " + read + " " + throttled + ": " + string.Join(" | ", ui.Messages));
            });
        }

        [Fact]
        public void VerificationSettingsSendTheDriveLetterChoiceAndTheServerToTheServer()
        {
            // First use: this client has chosen no verification server and the server keeps none.
            SMEUICommon.SMConfig.SetCfgSetting(Host, SMEUICommon.SMEKeyStrings.CLIENT_ESEFILE_COMPUTER_KEY, string.Empty);
            // The client setting and the engine's stored server are both cleared, and drive
            // letters are turned off, so the dialog's choices are the only source of the values
            // checked.
            CElsatraSnapMgr.GetInstance().UpdateSettings(s => { s.VerifyServer = string.Empty; s.UseDrvLetterIfAvail = false; });
            Ui.Run(ui =>
            {
                SMEExchNode server;
                HostForm host = Connected(ui, out server);
                // Another name of this machine is chosen as the verification server.
                ui.OnDialog = dlg => WhenLoaded(dlg, () =>
                {
                    ((SMEDBVerSettingsDlg)dlg).ctrlVerServer.textVerSer.Text = "localhost";
                    ((SMEDBVerSettingsDlg)dlg).ctrlAccessLUN.radioAuto.Checked = true;
                    Ui.Named<Button>(dlg, "buttonOK").PerformClick();
                });
                Click(host, SMEExchNode.Backup_Verification_Settings);
                SMEEngineSettings settings = CElsatraSnapMgr.GetInstance().Settings;
                // The client and engine settings are put back to this host before the assert, so a
                // failing check does not change what later tests find. The values asserted were
                // read one line earlier.
                SMEUICommon.SMConfig.SetCfgSetting(Host, SMEUICommon.SMEKeyStrings.CLIENT_ESEFILE_COMPUTER_KEY, Host);
                CElsatraSnapMgr.GetInstance().UpdateSettings(s => s.VerifyServer = Host);
                Assert.True(settings.UseDrvLetterIfAvail && settings.VerifyServer == "localhost",
                    settings.UseDrvLetterIfAvail + " " + settings.VerifyServer + ": " + string.Join(" | ", ui.Messages));
            });
        }

        [Fact]
        public void VerificationSettingsShowTheChosenServersThrottlingAndKeepItInTheAgent()
        {
            // The server keeps throttling off; the user ticks it, then chooses another name of this machine and applies.
            CElsatraSnapMgr.GetInstance().UpdateSettings(s => { s.ThrottlingEnabled = false; s.ThrottlingValue = 5; });
            Ui.Run(ui =>
            {
                SMEExchNode server;
                HostForm host = Connected(ui, out server);
                bool usable = false, ticked = true, kept = true;
                ui.OnDialog = dlg => WhenLoaded(dlg, () =>
                {
                    SMEDBVerSettingsDlg settings = (SMEDBVerSettingsDlg)dlg;
                    settings.ctrlESEThrottle.checkThrottle.Checked = true;
                    settings.ctrlVerServer.textVerSer.Text = "localhost";
                    settings.ctrlAccessLUN.radioAuto.Checked = true;
                    // After Apply, the throttle box is expected to stay enabled but to show the
                    // server's own state, which is unticked, and the agent's copy of that flag is
                    // expected to be false as well.
                    Ui.Named<Button>(dlg, "buttonApply").PerformClick();
                    usable = settings.ctrlESEThrottle.checkThrottle.Enabled;
                    ticked = settings.ctrlESEThrottle.checkThrottle.Checked;
                    kept = settings.m_Agent.m_VerData.m_bEseUtilThrottlingEnabled;
                    dlg.DialogResult = DialogResult.Cancel;
                });
                Click(host, SMEExchNode.Backup_Verification_Settings);
                // The verification server is put back to this host on both sides before the
                // assert, for the same reason as in the previous test.
                SMEUICommon.SMConfig.SetCfgSetting(Host, SMEUICommon.SMEKeyStrings.CLIENT_ESEFILE_COMPUTER_KEY, Host);
                CElsatraSnapMgr.GetInstance().UpdateSettings(s => s.VerifyServer = Host);
                Assert.True(usable && !ticked && !kept, usable + " " + ticked + " " + kept + ": " + string.Join(" | ", ui.Messages));
            });
        }

        [Fact]
        public void VerificationSettingsKeepThePathTheSetupReturns()
        {
            // The engine's executable path is kept and restored after the run, and drive letters
            // are turned off, so the dialog starts from a known state.
            string before = CElsatraSnapMgr.GetInstance().Settings.EsefilePath;
            CElsatraSnapMgr.GetInstance().UpdateSettings(s => s.UseDrvLetterIfAvail = false);
            const string path = @"D:\Exchange\Bin\eseutil.exe";
            Ui.Run(ui =>
            {
                SMEExchNode server;
                HostForm host = Connected(ui, out server);
                string kept = null, shown = null;
                ui.OnDialog = dlg => WhenLoaded(dlg, () =>
                {
                    SMEDBVerSettingsDlg settings = (SMEDBVerSettingsDlg)dlg;
                    // The server's executable path changes while the dialog is open: the setup of the same server returns it.
                    CElsatraSnapMgr.GetInstance().UpdateSettings(s => s.EsefilePath = path);
                    // A change on a page enables Apply.
                    settings.ctrlAccessLUN.radioAuto.Checked = true;
                    // After Apply, both the agent's stored path and the path shown on the page
                    // should hold the new path that the server returned.
                    Ui.Named<Button>(dlg, "buttonApply").PerformClick();
                    kept = settings.m_Agent.m_VerData.m_strExchEsePath;
                    shown = settings.ctrlVerServer.textESEPath.Text;
                    dlg.DialogResult = DialogResult.Cancel;
                });
                Click(host, SMEExchNode.Backup_Verification_Settings);
                CElsatraSnapMgr.GetInstance().UpdateSettings(s => s.EsefilePath = before);
                Assert.True(kept == path && shown == path, kept + " " + shown + ": " + string.Join(" | ", ui.Messages));
            });
        }

        [Fact]
        public void ReportsViewListsTheReportOfARun()
        {
            SMEServiceProvider p = SMEServiceFactory.GetServiceProvider(Host);
            // A backup made directly through the services makes sure at least one report file
            // exists before the view opens.
            Backup(p, ExchangeInfo(p));
            // The view reads the reports through the report folder's share \\host\SMEReportFolder, which the connect makes.
            Ui.Run(ui =>
            {
                SMEExchNode node;
                HostForm host = Connected(ui, out node);
                Show(host, n => n is SMEReportsNode);
                Control ctrl = ((FormView)host.CurrentView).Control;
                Assert.IsType<SMEReportsCtrl>(ctrl);
                // The view's first TreeView holds the report tree. Depth 2 is the level where
                // report files sit.
                TreeView reports = Ui.Controls<TreeView>(ctrl).First();
                // root -> category folders -> report files
                Assert.True(Ui.Nodes(reports.Nodes).Any(n => n.Level == 2), "no report under " + reports.Nodes[0].Tag + ": " + string.Join(" | ", ui.Messages));
            });
        }
    }
}
