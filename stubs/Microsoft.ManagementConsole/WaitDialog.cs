// Stand-in for MMC 3.0 (Microsoft.ManagementConsole.Advanced.WaitDialog): a modal progress window that stays
// open until CompleteDialog is called; CompleteDialog returns once the window is closed (a modal window the
// caller opens next would otherwise disable it before it closes, and Mono closes no disabled window).
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace Microsoft.ManagementConsole.Advanced
{
    public class WaitDialog : IDisposable
    {
        private readonly object m_lock = new object();
        private readonly ManualResetEvent m_completed = new ManualResetEvent(false);
        private readonly ManualResetEvent m_closed = new ManualResetEvent(true);
        private Thread m_thread;
        private Form m_form;
        private Label m_label;
        private ProgressBar m_progress;

        public WaitDialog()
        {
            TotalWork = 100;
            DisplayDelay = TimeSpan.Zero;
        }

        public string Title { get; set; }
        public string StatusText { get; set; }
        public bool CanCancel { get; set; }
        public int TotalWork { get; set; }
        public int WorkProcessed { get; set; }
        public TimeSpan DisplayDelay { get; set; }

        /// <summary>Blocks until CompleteDialog; the window appears after DisplayDelay unless completed before.</summary>
        public void ShowDialog()
        {
            if (m_completed.WaitOne(DisplayDelay))
                return;

            Form form = new Form();
            form.Text = Title ?? string.Empty;
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.ControlBox = CanCancel;
            form.StartPosition = FormStartPosition.CenterScreen;
            form.ClientSize = new Size(360, 80);
            m_label = new Label();
            m_label.SetBounds(12, 12, 336, 20);
            m_progress = new ProgressBar();
            m_progress.SetBounds(12, 40, 336, 20);
            form.Controls.Add(m_label);
            form.Controls.Add(m_progress);
            form.Shown += delegate
            {
                Refresh();
                if (m_completed.WaitOne(0))
                    form.Close();
            };
            lock (m_lock)
            {
                if (m_completed.WaitOne(0))
                    return;
                m_form = form;
                m_thread = Thread.CurrentThread;
                m_closed.Reset();
            }
            form.ShowDialog();
            lock (m_lock)
                m_form = null;
            m_closed.Set();
            form.Dispose();
        }

        public void UpdateProgress(int workProcessed, int totalWork, string statusText)
        {
            WorkProcessed = workProcessed;
            TotalWork = totalWork;
            StatusText = statusText;
            OnForm(Refresh);
        }

        public void CompleteDialog()
        {
            m_completed.Set();
            OnForm(delegate { if (m_form != null) m_form.Close(); });
            if (Thread.CurrentThread != m_thread)
                m_closed.WaitOne();
        }

        public void Dispose()
        {
            CompleteDialog();
        }

        private void Refresh()
        {
            if (m_form == null)
                return;
            m_label.Text = StatusText ?? string.Empty;
            m_progress.Maximum = Math.Max(1, TotalWork);
            m_progress.Value = Math.Max(0, Math.Min(WorkProcessed, m_progress.Maximum));
        }

        private void OnForm(MethodInvoker work)
        {
            lock (m_lock)
            {
                if (m_form == null || !m_form.IsHandleCreated)
                    return;
                try
                {
                    m_form.BeginInvoke(work);
                }
                catch (InvalidOperationException)
                {
                }
            }
        }
    }
}
