using System;
using System.Collections.Generic;
using System.Diagnostics;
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
    /// <summary>
    /// Runs a test body on its own STA thread, as the console's UI thread, and answers the modal
    /// boxes the snap-in opens: message boxes are recorded and answered Yes/OK, other modal forms
    /// go to the test's handler.
    /// </summary>
    sealed class Ui : IDisposable
    {
        public readonly List<string> Messages = new List<string>();
        public Func<Form, bool> OnDialog;
        readonly System.Windows.Forms.Timer m_timer = new System.Windows.Forms.Timer();
        readonly HashSet<Form> m_answered = new HashSet<Form>();

        Ui()
        {
            m_timer.Interval = 50;
            m_timer.Tick += delegate { Answer(); };
            m_timer.Start();
        }

        // Mono's X11 driver wants one UI thread for the whole run, so every test body runs on this one.
        static readonly System.Collections.Concurrent.BlockingCollection<System.Action> Work = new System.Collections.Concurrent.BlockingCollection<System.Action>();
        static readonly Thread UiThread = StartUiThread();

        static Thread StartUiThread()
        {
            Thread thread = new Thread(() => { foreach (System.Action work in Work.GetConsumingEnumerable()) work(); });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            return thread;
        }

        public static void Run(Action<Ui> body)
        {
            Exception error = null;
            Ui shown = null;
            ManualResetEvent done = new ManualResetEvent(false);
            Work.Add(() =>
            {
                try
                {
                    using (Ui ui = new Ui())
                    {
                        shown = ui;
                        body(ui);
                    }
                }
                catch (Exception ex) { error = ex; }
                finally { done.Set(); }
            });
            Assert.True(done.WaitOne(TimeSpan.FromMinutes(2)), "the UI test did not finish; open: "
                + string.Join(" | ", Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name + " '" + f.Text + "' modal=" + f.Modal + " visible=" + f.Visible + " answered=" + (shown != null && shown.m_answered.Contains(f))))
                + "; said: " + (shown == null ? "" : string.Join(" | ", shown.Messages.ToArray())));
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>Pumps the message loop until the condition holds; false when the time is up.</summary>
        public static bool Until(Func<bool> done, int seconds = 60)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done())
            {
                if (watch.Elapsed.TotalSeconds > seconds)
                    return false;
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return true;
        }

        // Each answer is posted to the form, so the timer is free again inside nested modal loops.
        void Answer()
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                if (!form.Modal || !form.Visible || m_answered.Contains(form))
                    continue;
                Form f = form;
                if (f.GetType().FullName.StartsWith("System.Windows.Forms.MessageBox"))
                {
                    m_answered.Add(f);
                    Messages.Add(MessageText(f));
                    // The box's first button is its Yes or OK.
                    Button first = Controls<Button>(f).FirstOrDefault(b => b.Text.Replace("&", "") == "Yes") ?? Controls<Button>(f).FirstOrDefault();
                    f.BeginInvoke((MethodInvoker)delegate { if (first != null) first.PerformClick(); else f.DialogResult = DialogResult.OK; });
                }
                else if (OnDialog != null)
                {
                    m_answered.Add(f);
                    f.BeginInvoke((MethodInvoker)delegate
                    {
                        bool answered = false;
                        try { answered = OnDialog(f); }
                        catch (Exception ex) { Messages.Add(f.GetType().Name + ": " + ex); }
                        if (!answered && !f.IsDisposed && f.Visible)
                            f.DialogResult = DialogResult.Cancel;
                    });
                }
            }
        }

        static string MessageText(Form box)
        {
            System.Reflection.FieldInfo text = box.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            return text == null ? box.Text : (string)text.GetValue(box);
        }

        public static IEnumerable<T> Controls<T>(Control root) where T : Control
        {
            foreach (Control c in root.Controls)
            {
                if (c is T)
                    yield return (T)c;
                foreach (T inner in Controls<T>(c))
                    yield return inner;
            }
        }

        public static T Named<T>(Control root, string name) where T : Control
        {
            return Controls<T>(root).Single(c => c.Name == name);
        }

        public static IEnumerable<TreeNode> Nodes(TreeNodeCollection nodes)
        {
            foreach (TreeNode n in nodes)
            {
                yield return n;
                foreach (TreeNode inner in Nodes(n.Nodes))
                    yield return inner;
            }
        }

        public void Dispose()
        {
            m_timer.Stop();
            m_timer.Dispose();
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                form.Dispose();
        }
    }

    // 027's snap-in in the MMC stand-in host, against the started server, tried as a user would.
    [Collection("Server")]
    public class UISnapinTests
    {
        static readonly string Host = Dns.GetHostName();

        static HostForm OpenHost()
        {
            SnapIn snapIn = MmcHost.Program.CreateSnapIn(typeof(SMESnapIn).Assembly.Location, typeof(SMESnapIn).FullName);
            HostForm host = new HostForm(snapIn);
            host.Show();
            return host;
        }

        /// <summary>The server list holds just these servers.</summary>
        static void RegisterServers(params string[] servers)
        {
            File.Delete(SMEHelper.GetRegDataFile());
            SMEScopeTreeDataProvider.SetRegisteredSMEServers(servers.Select(s => new SMESvrData { Server = s, Registered = true }).ToList());
        }

        static TreeNode Find(HostForm host, Func<ScopeNode, bool> match)
        {
            return Ui.Nodes(host.ScopeTree.Nodes).FirstOrDefault(n => n.Tag is ScopeNode && match((ScopeNode)n.Tag));
        }

        /// <summary>Expands a scope node in the host's tree (its BeforeExpand runs the node's OnExpand).</summary>
        public static void Expand(TreeNode node)
        {
            node.Expand();
            Application.DoEvents();
        }

        static void Click(HostForm host, string action)
        {
            Button button = host.ActionButtons.Controls.OfType<Button>().FirstOrDefault(b => b.Text == action);
            Assert.True(button != null, "no action " + action);
            button.PerformClick();
        }

        /// <summary>Opens the host on a list holding this machine's server and connects to it.</summary>
        static HostForm Connected(Ui ui, out SMEExchNode server)
        {
            RegisterServers(Host);
            HostForm host = OpenHost();
            Expand(host.ScopeTree.Nodes[0]);
            TreeNode node = Find(host, n => n is SMEExchNode);
            Expand(node);
            host.ScopeTree.SelectedNode = node;
            server = (SMEExchNode)node.Tag;
            Assert.True(server.IsConnected, "not connected: " + string.Join(" | ", ui.Messages));
            return host;
        }

        static void Show(HostForm host, Func<ScopeNode, bool> match)
        {
            host.ScopeTree.SelectedNode = Find(host, match);
        }

        static SmeExchangeInfo ExchangeInfo(SMEServiceProvider p)
        {
            SmeExchangeInfo ex; SmeLunList luns; string err;
            p.exchangeAdmin.GetExchangeInfo(Host, out ex, false, out luns, false, out err);
            return ex;
        }

        static string[] Backups(SMEServiceProvider p, string sg)
        {
            SmeBackupSnapshotDirInfo dir = null;
            p.restore.GetSnapInfoPathsForRestore(Host, ref dir, null, false, true, sg);
            return (dir.rgSGDir[0].rgSnapShot ?? new SmeSnapshotDirInfo[0]).Select(s => s.strSnapShotName).ToArray();
        }

        static string Backup(SMEServiceProvider p, SmeExchangeInfo ex)
        {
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
                Assert.IsType<SMEExRootNode>(host.ScopeTree.Nodes[0].Tag);
                FormView view = Assert.IsAssignableFrom<FormView>(host.CurrentView);
                Assert.IsType<SMERootView>(view);
                Assert.IsType<SMERootCtrl>(view.Control);
            });
        }

        [Fact(Skip = "Mono's WinForms on Xvfb can hang in TreeNode.Expand (XplatUIX11.ScrollWindow), which this path takes.")]
        public void AddedServerIsListedAndRemovedServerIsGone()
        {
            Ui.Run(ui =>
            {
                RegisterServers("other");
                HostForm host = OpenHost();
                Expand(host.ScopeTree.Nodes[0]);
                ui.OnDialog = dlg => { ((SMEInputDlg)dlg).textValue.Text = Host; dlg.DialogResult = DialogResult.OK; return true; };
                Click(host, "Add servers to be managed...");
                Assert.NotNull(Find(host, n => n.DisplayName == Host));
                Assert.Contains(SMEScopeTreeDataProvider.GetRegisteredSMEServers(), s => s.Server == Host);

                host.ScopeTree.SelectedNode = Find(host, n => n.DisplayName == "other");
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
                Expand(host.ScopeTree.Nodes[0]);
                ui.OnDialog = dlg => { ((SMEInputDlg)dlg).textValue.Text = " "; dlg.DialogResult = DialogResult.OK; return true; };
                Click(host, "Add servers to be managed...");
                Assert.True(Ui.Until(() => ui.Messages.Count > 0, 10));
                Assert.Equal(new[] { StringTable.GetString("SMEPSSNAPIN_INVALIDSERVERN_451") }, ui.Messages);
                Assert.Single(SMEScopeTreeDataProvider.GetRegisteredSMEServers());
            });
        }

        [Fact(Skip = "Mono's WinForms on Xvfb can hang in TreeNode.Expand (XplatUIX11.ScrollWindow), which this path takes.")]
        public void ConnectedBackupViewListsTheServersStorageGroups()
        {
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

        [Fact(Skip = "027 SMERestoreCtrl.Delete_handler / SMEExchNode.DeleteBackup_handler never hand SMEDelBkup the chosen backup (m_pDataInfo).")]
        public void DeleteBackupRemovesTheChosenOne()
        {
            SMEServiceProvider p = SMEServiceFactory.GetServiceProvider(Host);
            SmeExchangeInfo ex = ExchangeInfo(p);
            string name = Backup(p, ex);
            Ui.Run(ui =>
            {
                SMEExchNode server;
                HostForm host = Connected(ui, out server);
                Show(host, n => n is SMERestoreNode);
                SMERestoreCtrl ctrl = Assert.IsType<SMERestoreCtrl>(((FormView)host.CurrentView).Control);
                foreach (TreeNode n in Ui.Nodes(ctrl.treeRestore.Nodes).ToList())
                    ctrl.treeRestore.ProcessExpand(n);
                TreeNode chosen = Ui.Nodes(ctrl.treeRestore.Nodes).FirstOrDefault(n => n.Text.Contains(name));
                Assert.True(chosen != null, "backup not listed: " + name);
                ctrl.treeRestore.SelectedNode = chosen;
                ui.OnDialog = dlg =>
                {
                    if (!(dlg is SMEDelBkup))
                        return false;
                    Ui.Named<Button>(dlg, "buttonOK").PerformClick();
                    return true;
                };
                Click(host, SMEExchNode.Delete_Backup);
                Assert.True(!Backups(p, ex.rgSG[0].strSGName).Contains(name), "not deleted: " + string.Join(" | ", ui.Messages));
            });
        }

        [Fact(Skip = "SMEDBVerSettingsDlg does not close after OK under Mono; not yet found.")]
        public void VerificationSettingsAreSavedAndReadBack()
        {
            Ui.Run(ui =>
            {
                SMEExchNode server;
                HostForm host = Connected(ui, out server);
                decimal saved = -1;
                ui.OnDialog = dlg =>
                {
                    SMEDBVerSettingsDlg settings = (SMEDBVerSettingsDlg)dlg;
                    settings.ctrlAccessLUN.radioAuto.Checked = true;
                    settings.ctrlESEThrottle.checkThrottle.Checked = true;
                    NumericUpDown n = settings.ctrlESEThrottle.nESE;
                    saved = n.Value == n.Maximum ? n.Maximum - 1 : n.Value + 1;
                    n.Value = saved;
                    ui.Messages.Add("saving " + saved);
                    Ui.Named<Button>(dlg, "buttonOK").PerformClick();
                    return true;
                };
                Click(host, SMEExchNode.Backup_Verification_Settings);
                Assert.True(saved > 0);

                decimal read = -1; bool throttled = false;
                ui.OnDialog = dlg =>
                {
                    SMEDBVerSettingsDlg settings = (SMEDBVerSettingsDlg)dlg;
                    ui.Messages.Add("reading");
                    read = settings.ctrlESEThrottle.nESE.Value;
                    throttled = settings.ctrlESEThrottle.checkThrottle.Checked;
                    return false;
                };
                Click(host, SMEExchNode.Backup_Verification_Settings);
                Assert.True(saved == read && throttled, "read " + read + " " + throttled + ": " + string.Join(" | ", ui.Messages));
            });
        }

        [Fact(Skip = "the reports view reads the report folder through a \\\\host\\share path (SMEAgent.SetServerReportFolderOption) that does not lead to the engine's report folder under Mono.")]
        public void ReportsViewListsTheReportOfARun()
        {
            SMEServiceProvider p = SMEServiceFactory.GetServiceProvider(Host);
            Backup(p, ExchangeInfo(p));
            Ui.Run(ui =>
            {
                SMEExchNode server;
                HostForm host = Connected(ui, out server);
                Show(host, n => n is SMEReportsNode);
                Control ctrl = ((FormView)host.CurrentView).Control;
                Assert.IsType<SMEReportsCtrl>(ctrl);
                TreeView reports = Ui.Controls<TreeView>(ctrl).First();
                // root -> category folders -> report files
                Assert.True(Ui.Nodes(reports.Nodes).Any(n => n.Level == 2), "no report under " + reports.Nodes[0].Tag + ": " + string.Join(" | ", ui.Messages));
            });
        }
    }
}
