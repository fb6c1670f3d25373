using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace SME.Tests
{
    /// <summary>
    /// Runs a test body on the one STA thread all UI tests share, as the console's UI thread, and answers the modal
    /// boxes the snap-in opens: message boxes are recorded and answered Yes/OK, other modal forms
    /// go to the test's handler.
    /// </summary>
    sealed class Ui : IDisposable
    {
        public readonly List<string> Messages = new List<string>();
        public Func<Form, bool> OnDialog;
        /// <summary>Message boxes whose text this accepts are answered No (when they have that button).</summary>
        public Func<string, bool> AnswerNo;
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

        /// <summary>Pumps the message loop (or takes the given step instead) until the condition holds; false when the time is up.</summary>
        public static bool Until(Func<bool> done, int seconds = 60, Action step = null)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done())
            {
                if (watch.Elapsed.TotalSeconds > seconds)
                    return false;
                (step ?? Application.DoEvents)();
                Thread.Sleep(10);
            }
            return true;
        }

        /// <summary>
        /// Waits without pumping this thread's messages, answering the boxes another thread shows meanwhile (Mono's
        /// X11 driver shares its timers between the threads that pump); false when the time is up.
        /// </summary>
        public bool Unpumped(Func<bool> done, int seconds = 60)
        {
            return Until(done, seconds, Answer);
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
                    string said = MessageText(f);
                    Messages.Add(said);
                    // The box's first button is its Yes or OK.
                    string answer = AnswerNo != null && AnswerNo(said) ? "No" : "Yes";
                    Button first = Controls<Button>(f).FirstOrDefault(b => b.Text.Replace("&", "") == answer) ?? Controls<Button>(f).FirstOrDefault();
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

        /// <summary>Expands a node (in the console's scope tree its BeforeExpand runs the node's OnExpand).</summary>
        public static void Expand(TreeNode node)
        {
            Quiet(node.TreeView, node.Expand);
        }

        /// <summary>Selects a node (which expands its parents).</summary>
        public static void Select(TreeView tree, TreeNode node)
        {
            Quiet(tree, () => tree.SelectedNode = node);
        }

        /// <summary>
        /// Changes a tree inside Begin/EndUpdate: Mono's TreeView scrolls the nodes below an expanded one
        /// through XplatUIX11.ScrollWindow, which can wait forever for an X event under Xvfb.
        /// </summary>
        public static void Quiet(TreeView tree, System.Action change)
        {
            tree.BeginUpdate();
            change();
            tree.EndUpdate();
            Application.DoEvents();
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
}
