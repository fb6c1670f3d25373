/*
 * Drives the business continuance snap-in's user interface on a Windows Forms thread as a user
 * would, then checks what it stored on the started server and what its storage agent did. Each
 * test runs inside Ui.Run, opens the console host with the snap-in, selects tree nodes, clicks
 * action buttons by their localized texts and steps through wizards page by page. A modal dialog
 * holds the clicking code inside its own message loop, so a Dialogs object polls the open forms on
 * a timer and posts each registered handler to its form; message boxes are left to the Ui, whose
 * Messages serve for waits and failure texts. Pump waits for work in the background by pumping
 * messages until a condition holds. The tests share the registered BC sites and the server's
 * storage, so each one removes its site and deletes its plans in a finally.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Threading;
using System.Windows.Forms;
using BralaDor;
using MmcHost;
using PriveNex;
using SMBCInterfaces;
using SMBCUILib;
using SMEStrings;
using Xunit;

namespace SME.Tests
{
    // The business continuance snap-in (020 on 019) in the console stand-in, against the started
    // server, used as a new user would: its actions are the console's buttons, its dialogs are
    // answered as they open (the console would wait for the user there).
    [Collection("Server")]
    public class BcSnapinTests : BcTestBase
    {
        /// <summary>
        /// This machine plays the BC site in every test: it is registered as a site, is the plans'
        /// BC host and gets the connected LUNs.
        /// </summary>
        static readonly string Me = Environment.MachineName;

        public BcSnapinTests(ServerFixture server) : base(server)
        {
        }

        /// <summary>
        /// Answers the forms of given types that open while a test runs with the test's handler;
        /// message boxes are the Ui's (answered Yes, else OK, their texts kept in its Messages).
        /// </summary>
        class Dialogs : IDisposable
        {
            /// <summary>
            /// A Windows Forms timer ticks on its thread's message loop, including the nested loop
            /// of a modal dialog, so Answer keeps running while a dialog holds up the test's click.
            /// </summary>
            readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            readonly Dictionary<Type, Action<Form>> handlers = new Dictionary<Type, Action<Form>>();
            readonly HashSet<Form> busy = new HashSet<Form>();
            /// <summary>
            /// These forms were already given to a handler; a form stays in OpenForms for many
            /// ticks but is answered only once.
            /// </summary>
            readonly HashSet<Form> done = new HashSet<Form>();
            /// <summary>
            /// This is the Ui's own list, shared and not copied: the texts of the message boxes
            /// shown so far, which go into the failure messages.
            /// </summary>
            public readonly List<string> Messages;
            /// <summary>What went wrong in a handler (its form is then closed).</summary>
            public Exception Failure;

            /// <summary>Rethrows what went wrong in a handler.</summary>
            public void Check()
            {
                // Tests call this after each step that may have opened a dialog, because a
                // handler's exception is caught on the form's loop and can't fail the test by
                // itself.
                if (Failure != null)
                    throw new Exception("in a dialog: " + Failure.Message + " | " + string.Join(" | ", Messages), Failure);
            }

            public Dialogs(Ui ui)
            {
                Messages = ui.Messages;
                // A form is found within about 100 ms of opening.
                timer.Interval = 100;
                timer.Tick += delegate { Answer(); };
                timer.Start();
            }

            /// <summary>
            /// The handler gets the form once, posted to its message loop (so that the dialogs it
            /// opens in turn are answered too).
            /// </summary>
            public void On<T>(Action<T> handler) where T : Form
            {
                // A later registration for the same form type replaces the earlier one, which
                // RunPlan relies on when a test calls it twice.
                handlers[typeof(T)] = f => handler((T)f);
            }

            void Answer()
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    // A form with no matching handler is not marked done, so it is looked at again
                    // on every tick.
                    if (busy.Contains(form) || done.Contains(form) || form.IsDisposed)
                        continue;
                    busy.Add(form);
                    try
                    {
                        foreach (KeyValuePair<Type, Action<Form>> handler in handlers)
                        {
                            // IsInstanceOfType lets a handler for a form type also take forms
                            // derived from that type.
                            if (handler.Key.IsInstanceOfType(form))
                            {
                                // The form is marked done before its handler runs, so later ticks
                                // don't post it a second time while the handler is still working.
                                done.Add(form);
                                Form target = form;
                                Action<Form> act = handler.Value;
                                // BeginInvoke posts the handler instead of calling it, so the tick
                                // returns first; the handler then runs on the form's own loop,
                                // where it can click buttons that open further dialogs for later
                                // ticks to answer.
                                form.BeginInvoke(new MethodInvoker(delegate
                                {
                                    try
                                    {
                                        act(target);
                                    }
                                    catch (Exception ex)
                                    {
                                        Failure = ex;
                                        // Closing the form ends its modal loop, so the blocked
                                        // click returns and the test's Check reports the failure.
                                        target.Close();
                                    }
                                }));
                            }
                        }
                    }
                    finally
                    {
                        busy.Remove(form);
                    }
                }
            }

            public void Dispose()
            {
                // Once the timer stops, open forms are no longer answered.
                timer.Stop();
                timer.Dispose();
            }
        }

        /// <summary>Lets the forms work until the condition holds.</summary>
        static void Pump(Func<bool> condition, int seconds, Func<string> what)
        {
            // Pump polls the condition every 20 ms and handles messages in between, so forms,
            // timers and posted handlers keep working; what is called only on timeout, to build
            // the message.
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.Now > end)
                    throw new TimeoutException("Timed out waiting: " + what());
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>The snap-in loaded by the console stand-in, its window shown.</summary>
        static HostForm OpenConsole()
        {
            // The console host loads the snap-in from its assembly file by type name.
            Microsoft.ManagementConsole.SnapIn snapIn = MmcHost.Program.CreateSnapIn(typeof(SMEBCUISnapin).Assembly.Location, typeof(SMEBCUISnapin).FullName);
            HostForm console = new HostForm(snapIn);
            console.Show();
            // Handles the messages that showing the window posts, so they are done before the test
            // reads the scope tree.
            Application.DoEvents();
            return console;
        }

        /// <summary>
        /// FindNode searches depth first in tree order, returns the first node with that text and
        /// gives null if none has it. It sees only nodes already in the tree, so callers expand a
        /// parent before looking for its children.
        /// </summary>
        static TreeNode FindNode(TreeNodeCollection nodes, string text)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.Text == text)
                    return node;
                TreeNode found = FindNode(node.Nodes, text);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>Selects the node of that name in the console's scope tree.</summary>
        static TreeNode Select(HostForm console, string text)
        {
            TreeNode node = FindNode(console.ScopeTree.Nodes, text);
            Assert.NotNull(node);
            Ui.Select(console.ScopeTree, node);
            // Messages are handled so the console has switched to the node's view before the
            // caller reads CurrentView.
            Application.DoEvents();
            return node;
        }

        /// <summary>Clicks the console's action button of that name.</summary>
        static void Click(HostForm console, string action)
        {
            // Buttons are matched on exact text, which the tests take from the snap-in's string
            // table except for Failover; the assertion lists the buttons on offer, showing which
            // actions the selected node has.
            Button button = console.ActionButtons.Controls.OfType<Button>().FirstOrDefault(b => b.Text == action);
            Assert.True(button != null, action + " not among " + string.Join(", ", console.ActionButtons.Controls.OfType<Button>().Select(b => b.Text)));
            // PerformClick runs the action synchronously: a modal dialog it opens holds this call
            // until the dialog closes, and Dialogs is what closes it.
            button.PerformClick();
            Application.DoEvents();
        }

        /// <summary>This machine registered as a BC site, the console opened on its plans.</summary>
        static HostForm OpenSite()
        {
            // The site is registered before the console opens so that its node appears when the
            // root is expanded.
            SMBCRegSiteManager.SaveBCSites(new SMBCSiteData(Me, string.Empty));
            HostForm console = OpenConsole();
            Ui.Expand(console.ScopeTree.Nodes[0]);
            Select(console, Me);
            return console;
        }

        /// <summary>The plan (changed as given), stored on this site.</summary>
        static SMBCPlan CreatePlan(Action<SMBCPlan> change = null)
        {
            SMBCPlan plan = NewPlan();
            // The change is made before the plan is stored, so the server stores the changed plan.
            change?.Invoke(plan);
            SMBCAgent agent = new SMBCAgent(Me);
            agent.iBCConfig.CreateBCPlan(plan, false);
            // The plan is read back from the agent so it carries the stored strPlanPath that
            // DeletePlan uses.
            return agent.GetBcPlansEx().Find(p => p.strPlan == plan.strPlan);
        }

        static void DeletePlan(SMBCPlan plan)
        {
            new SMBCAgent(Me).iBCConfig.DeleteBCPlan(plan.strPlanPath, true);
        }

        /// <summary>The plans view of the selected site, with the plan's row selected.</summary>
        static SMBCPlansCtrl SelectPlan(HostForm console, SMBCPlan plan)
        {
            SMBCPlansCtrl plans = (SMBCPlansCtrl)((Microsoft.ManagementConsole.FormView)console.CurrentView).Control;
            // The view is initialized before its rows are searched, because the plan was stored
            // after the console opened.
            plans.InitializeBcPlansCtrl();
            // Each row's Tag holds its plan, and First throws if the plan is not listed.
            DataGridViewRow row = plans.gridPlans.Rows.Cast<DataGridViewRow>().First(r => ((SMBCPlan)r.Tag).strPlan == plan.strPlan);
            // Clearing first leaves the plan's row as the only one selected, and that selection is
            // what the plans view's actions work on.
            plans.gridPlans.ClearSelection();
            row.Selected = true;
            Application.DoEvents();
            return plans;
        }

        /// <summary>
        /// Yields every control under parent at any depth, each one before its own children.
        /// </summary>
        static IEnumerable<Control> Descendants(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control d in Descendants(c))
                    yield return d;
            }
        }

        /// <summary>The wizard's page now shown.</summary>
        static Control Page(SMUIBaseLib.SMWizBaseEx wizard)
        {
            // The wizard keeps all its pages and shows one at a time; the result is null if none
            // is visible.
            return wizard.m_mapControls.Values.FirstOrDefault(c => c.Visible);
        }

        /// <summary>Clicks Next until Finish is offered, filling the pages as the user would.</summary>
        static void NextToFinish(SMUIBaseLib.SMWizBaseEx wizard, Action<Control> fill, List<string> pages, Dialogs dialogs)
        {
            // The loop stops after 20 pages so that a wizard which never offers Finish can't hang
            // the test; each page's title goes into pages for the failure messages.
            for (int i = 0; i < 20 && !(wizard.btnFinish.Visible && wizard.btnFinish.Enabled); i++)
            {
                Control page = Page(wizard);
                pages.Add(wizard.labelWzPage.Text);
                // fill is called with every page, including ones it doesn't handle, which it
                // leaves as the wizard set them.
                fill(page);
                wizard.btnNext.PerformClick();
                Application.DoEvents();
                // If Next leaves the wizard on the same page, the page turned down its input, and
                // the message boxes it showed go into the failure text.
                Assert.True(Page(wizard) != page, "the wizard stays on page '" + wizard.labelWzPage.Text + "': " + string.Join(" | ", dialogs.Messages));
            }
            // The title of the page that offers Finish is recorded too.
            pages.Add(wizard.labelWzPage.Text);
        }

        [Fact]
        public void ABcSiteIsRegisteredAndRemoved()
        {
            Ui.Run(ui =>
            {
                // The site is removed first so the test starts with it unregistered, whatever an
                // earlier run left behind.
                SMBCRegSiteManager.RemoveServer(Me);
                using (Dialogs dialogs = new Dialogs(ui))
                {
                    // The manage-sites dialog opens from the action clicked below, and this
                    // handler types this machine's name and confirms.
                    dialogs.On<SMManageBCSites>(f => { f.textServer.Text = Me; f.buttonOK.PerformClick(); });
                    HostForm console = OpenConsole();
                    try
                    {
                        Ui.Expand(console.ScopeTree.Nodes[0]);
                        // The grid's reference is taken before the action, and the same grid must
                        // later list the new site, so the view has to refresh its rows in place.
                        SMBCSitesCtrl sites = (SMBCSitesCtrl)((Microsoft.ManagementConsole.FormView)console.CurrentView).Control;
                        Click(console, StringTable.GetString("SMBCSNAPIN_MANAGEBUSINESS_252"));
                        dialogs.Check();

                        Assert.True(SMBCRegSiteManager.IsRegistered(Me), string.Join(" | ", dialogs.Messages));
                        Assert.Contains(sites.gridBcSites.Rows.Cast<DataGridViewRow>(), r => (string)r.Cells[0].Value == Me);
                        TreeNode site = Select(console, Me);
                        Assert.IsType<SMBCPlansNode>(site.Tag);

                        // Remove works on the selected site node, so the node has to be selected
                        // first.
                        Click(console, StringTable.GetString("SMBCSNAPIN_REMOVE_260"));
                        Assert.False(SMBCRegSiteManager.IsRegistered(Me));
                        Assert.Null(FindNode(console.ScopeTree.Nodes, Me));
                        // The parent shown after it lists the sites without the removed one.
                        sites = (SMBCSitesCtrl)((Microsoft.ManagementConsole.FormView)console.CurrentView).Control;
                        Assert.DoesNotContain(sites.gridBcSites.Rows.Cast<DataGridViewRow>(), r => (string)r.Cells[0].Value == Me);
                    }
                    finally
                    {
                        console.Close();
                    }
                }
            });
        }

        [Fact]
        public void ThePlanWizardCreatesAPlan()
        {
            Ui.Run(ui =>
            {
                // The unique name lets the lookup after Finish find only this run's plan.
                string name = "wz" + Guid.NewGuid().ToString("N").Substring(0, 8);
                List<string> pages = new List<string>();
                using (Dialogs dialogs = new Dialogs(ui))
                {
                    dialogs.On<SMEBcPlanWz>(wizard =>
                    {
                        NextToFinish(wizard, page =>
                        {
                            // The mail server of this machine: its SME server reports the layout.
                            if (page is SMEWzBcPlanExch)
                                ((SMEWzBcPlanExch)page).comboExSvrs.Text = Me;
                            else if (page is SMEWzBcPlanFailoverType)
                                ((SMEWzBcPlanFailoverType)page).radioRehoming.Checked = true;
                            else if (page is SMEWzBcPlanDRFilers)
                            {
                                ((SMEWzBcPlanDRFilers)page).txtProdStorageRes.Text = "filer1";
                                ((SMEWzBcPlanDRFilers)page).txtDRStorageRes.Text = "filer2";
                            }
                            else if (page is SMEWzBcPlanDRMirrors)
                            {
                                // Picking a volume's mirror again shows the status, lag and state it showed at load.
                                foreach (DataGridViewRow row in ((SMEWzBcPlanDRMirrors)page).smMirrors.gridBcMirrors.Rows)
                                {
                                    object[] loaded = row.Cells.Cast<DataGridViewCell>().Select(c => c.Value).ToArray();
                                    object mirror = row.Cells[1].Value;
                                    row.Cells[1].Value = null;
                                    // Setting the cell to null and back gives two value changes,
                                    // so the grid's change handling runs even though the final
                                    // value is the one the cell had.
                                    row.Cells[1].Value = mirror;
                                    Assert.Equal(loaded, row.Cells.Cast<DataGridViewCell>().Select(c => c.Value).ToArray());
                                }
                            }
                            else if (page is SMEWzBcPlanDetails)
                                ((SMEWzBcPlanDetails)page).txtPlan.Text = name;
                        }, pages, dialogs);
                        // Finish stores the plan; if the wizard is still open after it, it is
                        // closed so its modal loop ends and the action's click can return.
                        wizard.btnFinish.PerformClick();
                        if (!wizard.IsDisposed)
                            wizard.Close();
                    });
                    HostForm console = OpenSite();
                    try
                    {
                        // The new-plan action opens the wizard modally, and the handler above
                        // drives it while Click waits.
                        Click(console, StringTable.GetString("SMBCSNAPIN_NEWBUSINESSCON_259"));
                        dialogs.Check();

                        SMBCPlan plan = new SMBCAgent(Me).GetBcPlansEx().Find(p => p.strPlan == name);
                        // If no plan was stored, the page titles passed and the message boxes
                        // shown tell how far the wizard got.
                        Assert.True(plan != null, string.Join(" > ", pages) + " | " + string.Join(" | ", dialogs.Messages));
                        // The plan is deleted as soon as it is found, before the checks below, so
                        // a failing check still leaves no plan behind.
                        DeletePlan(plan);
                        // The app name is the mail server picked on the wizard's first page (this
                        // machine), and this machine is also the BC site's host.
                        Assert.Equal(Me, plan.strAppName);
                        Assert.Equal(Me, plan.smSites[1].host.strName);
                        // The mirrors follow the layout's volumes in order, including the snapinfo
                        // volume that NewPlan's plans don't have.
                        Assert.Equal(new[] { "filer1:exchdata", "filer1:exchlogs", "filer1:exchinfo" }, plan.mirrors.listMirrors.Select(m => m.strSourceLocation));
                        SMBCPlansCtrl plans = (SMBCPlansCtrl)((Microsoft.ManagementConsole.FormView)console.CurrentView).Control;
                        // The plans view lists the new plan without the test reloading it.
                        Assert.Contains(plans.gridPlans.Rows.Cast<DataGridViewRow>(), r => ((SMBCPlan)r.Tag).strPlan == name);
                    }
                    finally
                    {
                        console.Close();
                        // The site that OpenSite registered is removed so that later tests start
                        // without it.
                        SMBCRegSiteManager.RemoveServer(Me);
                    }
                }
            });
        }

        /// <summary>
        /// Runs the selected plan through the run wizard the action opens: Next to Finish, then
        /// the status dialog's Execute; gives each activity's shown state (activity, status image).
        /// </summary>
        static List<KeyValuePair<string, int>> RunPlan(HostForm console, string action, Dialogs dialogs)
        {
            List<KeyValuePair<string, int>> shown = null;
            // The handler is registered before the click because the status dialog opens modally
            // from the wizard's Finish, and only a handler can close it.
            dialogs.On<SMEBCStatusDlg>(dlg =>
            {
                dlg.buttonExecute.PerformClick();
                // The run ends in the background, so the test pumps messages until the dialog
                // reaches executiondone, for at most 120 s, and fails with the message boxes shown
                // so far.
                Pump(() => dlg.dlgState == SMStatusDlgState.executiondone, 120, () => string.Join(" | ", dialogs.Messages));
                Application.DoEvents();
                // Each list item's Tag is the activity name and its ImageIndex the status shown,
                // for example ("validate_site", 0).
                shown = dlg.listTasks.Items.Cast<ListViewItem>().Select(i => new KeyValuePair<string, int>((string)i.Tag, i.ImageIndex)).ToList();
                // Setting DialogResult closes the modal dialog, which lets the wizard's Finish
                // return.
                dlg.DialogResult = DialogResult.OK;
            });
            Click(console, action);
            dialogs.Check();
            // The run wizard is still open after Click returns, so it is modeless and is driven
            // here directly; Single fails if no run wizard or more than one is open.
            SMEBcWz wizard = Application.OpenForms.OfType<SMEBcWz>().Single();
            // Every activity is run (the page offers some unchecked).
            NextToFinish(wizard, page =>
            {
                if (page is SMEWzBcActivities)
                    foreach (DataGridViewRow row in ((SMEWzBcActivities)page).gridAct.Rows)
                        row.Cells[0].Value = true;
            }, new List<string>(), dialogs);
            // Finish opens the status dialog, which the handler above answers, and then the wizard
            // closes.
            wizard.btnFinish.PerformClick();
            Application.DoEvents();
            dialogs.Check();
            // shown stays null if the status dialog never opened.
            Assert.True(shown != null, "no status dialog: " + string.Join(" | ", dialogs.Messages));
            Assert.True(wizard.IsDisposed, "the run wizard stays open");
            return shown;
        }

        [Fact]
        public void APlanIsValidatedThenFailedOverWithTheStatusDialogShowingEachActivity()
        {
            Ui.Run(ui =>
            {
                // The BC site's LUNs go to the initiators the site's storage agent discovers, as the
                // plan wizard's initiator page gives them.
                List<SMHostInitiator> initiators;
                // The initiators the agent discovers replace the LUNs' initiators from NewPlan.
                new SMBCAgent(Me).iBCConfig.GetInitiators(out initiators);
                SMBCPlan plan = CreatePlan(p => p.smSites[1].listLuns.ForEach(l => l.listInitiators = initiators));
                string report = new SMBCCommonLib.SMBCListenerInfo().Report;
                // The report's current length is kept so that only what this run appends is read
                // later; it is 0 if the file doesn't exist yet.
                long reported = File.Exists(report) ? new FileInfo(report).Length : 0;
                using (Dialogs dialogs = new Dialogs(ui))
                {
                    HostForm console = OpenSite();
                    try
                    {
                        SMBCPlansCtrl plans = SelectPlan(console, plan);
                        List<KeyValuePair<string, int>> validation = RunPlan(console, StringTable.GetString("SMBCSNAPIN_VALIDATE_410"), dialogs);
                        // Image 0: succeeded.
                        Assert.Equal(new[] { new KeyValuePair<string, int>("validate_site", 0) }, validation);
                        // The plan's row shows it validated.
                        SMBCPlan validated = (SMBCPlan)plans.SelectedRow.Tag;
                        // The plan in the selected row is checked instead of a fresh read, so the
                        // view itself must have picked up the new validation status.
                        Assert.Equal(SmDrPlanValidationStatus.Ok, validated.statusValidation);
                        // Validation leaves both mirrors as they were.
                        Assert.All(server.Storage.Mirrors.Take(2), m => Assert.Equal(SnapMirrorState.snapmirrored, m.State));

                        // The Failover action is found by its literal text.
                        List<KeyValuePair<string, int>> failover = RunPlan(console, "Failover", dialogs);
                        // The plan of two standalone hosts rehomes the mailboxes: no recreate_ex.
                        Assert.Equal(new[] { "validate_site", "cleanup_site", "offline_exchange", "break_mirrors", "connect_luns", "restore_bkup" }, failover.Select(a => a.Key));
                        // Under Mono the production Exchange cannot be taken offline (image 1); the rest succeed.
                        Assert.Equal(new[] { 0, 0, 1, 0, 0, 0 }, failover.Select(a => a.Value));
                        Assert.All(server.Storage.Mirrors.Take(2), m => Assert.Equal(SnapMirrorState.brokenoff, m.State));
                        // Each LUN is connected on this machine to the discovered initiator.
                        foreach (string mounted in new[] { @"exchdata_mirror/lun1 E:\", @"exchlogs_mirror/lun1 L:\" })
                        {
                            StorageAgent.AgentLun lun = server.Storage.FindLun("filer2", "/vol/" + mounted.Split(' ')[0]);
                            // Each LUN has the plan's drive, this machine as host and the one
                            // discovered initiator; Single fails if the agent found more than one
                            // host or initiator.
                            Assert.Equal(new[] { mounted.Split(' ')[1], Me, initiators.Single().listInitiators.Single().Initiator }, new[] { lun.MountPoint, lun.Host, lun.Initiator });
                        }
                        // The run's report has each activity's messages (as the Report tab shows them).
                        using (FileStream stream = new FileStream(report, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                        {
                            // The read skips what earlier runs wrote; the stream was opened with
                            // ReadWrite sharing so that a report still open for writing can be
                            // read.
                            stream.Seek(reported, SeekOrigin.Begin);
                            string text = new StreamReader(stream).ReadToEnd();
                            // Each listed activity must have its completed message: the string
                            // table's text with the activity's description filled in.
                            Assert.All(new[] { "validate_site", "connect_luns", "restore_bkup" }, a => Assert.Contains(string.Format(StringTable.GetString("SMBCSNAPIN_TASK0COMPLETED_88"), SMBCHelper.GetTaskDescription(a)), text));
                        }
                    }
                    finally
                    {
                        console.Close();
                        DeletePlan(plan);
                        SMBCRegSiteManager.RemoveServer(Me);
                    }
                }
            });
        }

        [Fact]
        public void ReplicationManagementShowsTheMirrorsAndBreaksAndResyncsOne()
        {
            Ui.Run(ui =>
            {
                SMBCPlan plan = CreatePlan();
                using (Dialogs dialogs = new Dialogs(ui))
                {
                    // Each operation is asked for the first mirror only.
                    dialogs.On<SMEReplOperationsDlg>(dlg =>
                    {
                        foreach (DataGridViewRow row in dlg.smMirrors.gridBcSites.Rows)
                            row.Cells[0].Value = row.Index == 0;
                        dlg.buttonStart.PerformClick();
                    });
                    // What the console thread of the plans view's action does, here on the test's thread.
                    SMEReplicationMgmt repl = new SMEReplicationMgmt();
                    try
                    {
                        repl.InitializeReplMgmtConsole(plan, Me);
                        repl.LoadReplMgmtConsole();
                        repl.Show();
                        Application.DoEvents();
                        DataGridView grid = repl.prodBcSmStatus.gridBcSites;
                        // The grid lists each of the plan's mirrors as source, then destination,
                        // in the plan's order.
                        Assert.Equal(new[] { "filer1:exchdata", "filer1:exchlogs" }, grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[0].Value));
                        Assert.Equal(new[] { "filer2:exchdata_mirror", "filer2:exchlogs_mirror" }, grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[1].Value));

                        // Each operation's worker ends with its result box, which tells each mirror's outcome.
                        repl.buttonBreak.PerformClick();
                        // Break opens the operations dialog modally, and the handler answers it;
                        // any failure in the handler shows up here.
                        dialogs.Check();
                        // AssertDone checks the first mirror; the line below checks that the
                        // unticked second mirror stayed snapmirrored.
                        AssertDone(ui, SnapMirrorState.brokenoff);
                        Assert.Equal(SnapMirrorState.snapmirrored, server.Storage.Mirrors[1].State);

                        repl.buttonSync.PerformClick();
                        dialogs.Check();
                        // The resync brings the first mirror back to snapmirrored.
                        AssertDone(ui, SnapMirrorState.snapmirrored);
                    }
                    finally
                    {
                        repl.Close();
                        DeletePlan(plan);
                    }
                }
            });
        }

        void AssertDone(Ui ui, SnapMirrorState state)
        {
            string ok = StringTable.GetString("SMBCINTERFACES_THEOPERATIONCO_60");
            // The test waits up to 60 s for the worker's result box, whose text starts with the
            // operation string followed by " [", then checks that the box reports success and that
            // the first mirror has the expected state.
            Pump(() => ui.Messages.Count > 0 && ui.Messages.Last().StartsWith(StringTable.GetString("SMBCINTERFACES_OPERATION_33") + " ["), 60, () => string.Join(" | ", ui.Messages));
            Assert.True(ui.Messages.Last().Contains(ok) && server.Storage.Mirrors[0].State == state, string.Join(" | ", ui.Messages));
            // The messages are cleared so the next wait can't match this box.
            ui.Messages.Clear();
        }

        [Fact]
        public void TheReportsViewListsTheReports()
        {
            Ui.Run(ui =>
            {
                // A report of an earlier run, where the BC service keeps them.
                string folder = Path.Combine(SMBCPlansNode.GetReportShare(Me), "BusinessContinuance");
                Directory.CreateDirectory(folder);
                // The unique name tells this test's report apart from any others in the folder.
                string report = "report" + Guid.NewGuid().ToString("N").Substring(0, 8);
                File.WriteAllText(Path.Combine(folder, report + ".txt"), "validate_site: success");
                using (Dialogs dialogs = new Dialogs(ui))
                {
                    HostForm console = OpenSite();
                    try
                    {
                        // The selected site node is expanded so its Reports child is in the tree
                        // before it is selected.
                        Ui.Expand(console.ScopeTree.SelectedNode);
                        Select(console, StringTable.GetString("SMBCSNAPIN_REPORTS_46"));
                        dialogs.Check();
                        SMBCReportsCtrl reports = (SMBCReportsCtrl)((Microsoft.ManagementConsole.FormView)console.CurrentView).Control;
                        // Single fails unless the view holds exactly one tree with one root node.
                        TreeNode root = Descendants(reports).OfType<TreeView>().Single().Nodes.Cast<TreeNode>().Single();
                        // A folder node per report folder, a node per report in it (named without .txt).
                        List<string> shown = root.Nodes.Cast<TreeNode>().SelectMany(n => n.Nodes.Cast<TreeNode>()).Select(n => n.Text).ToList();
                        // EndsWith allows text in front of the report's name in a node; on failure
                        // the names shown are listed.
                        Assert.True(shown.Any(t => t.EndsWith(report)), string.Join(", ", shown) + " | " + string.Join(" | ", dialogs.Messages));
                    }
                    finally
                    {
                        console.Close();
                        File.Delete(Path.Combine(folder, report + ".txt"));
                        SMBCRegSiteManager.RemoveServer(Me);
                    }
                }
            });
        }

        [Fact]
        public void ExecBcInThePowerShellStandInRunsAPlan()
        {
            Ui.Run(ui =>
            {
                SMBCPlan plan = CreatePlan();
                try
                {
                    // As the job launcher's invoker opens its runspace.
                    RunspaceConfiguration config = RunspaceConfiguration.Create();
                    PSSnapInException warning;
                    // The snap-in is added by name, and its warning about types that failed to
                    // load is not checked.
                    config.AddPSSnapIn("GaldaLor.SnapManager.Exchange.PS.Admin", out warning);
                    Runspace runspace = RunspaceFactory.CreateRunspace(config);
                    runspace.Open();
                    try
                    {
                        System.Collections.IList errors;
                        // Invoke gets no input and returns errors apart from the results; the
                        // command fails over the plan, found by app and plan name, to filer2 with
                        // $false passed to ConfigureDNSACL.
                        Collection<PSObject> results = new RunspaceInvoke(runspace).Invoke(
                            "exec-bc -BcServer " + Me + " -ExchServer " + plan.strAppName + " -BcPlan " + plan.strPlan + " -FailoverTo filer2 -ConfigureDNSACL $false", null, out errors);
                        // The results are joined with newlines so that one Contains can check
                        // several activity lines in order.
                        string output = string.Join("\n", results.Select(r => r.ToString()));
                        // The plan of standalone hosts skips recreate_ex; the production Exchange can't be
                        // taken offline under Mono (a warning), the other activities changed the storage.
                        Assert.Empty(errors);
                        // The four lines must follow one another, so no other activity's line
                        // comes between offline_exchange and restore_bkup.
                        Assert.Contains("offline_exchange: eWarning\nbreak_mirrors: eSuccess\nconnect_luns: eSuccess\nrestore_bkup: eSuccess", output);
                        Assert.Contains("Destination storage: filer2", output);
                        // The output is the failure message, so a failure shows every activity's
                        // status.
                        Assert.True(server.Storage.Mirrors.Take(2).All(m => m.State == SnapMirrorState.brokenoff), output);
                        Assert.Equal(@"L:\", server.Storage.FindLun("filer2", "/vol/exchlogs_mirror/lun1").MountPoint);
                    }
                    finally
                    {
                        // The runspace is closed whether or not the command or the checks failed.
                        runspace.Close();
                    }
                }
                finally
                {
                    DeletePlan(plan);
                }
            });
        }
    }
}
