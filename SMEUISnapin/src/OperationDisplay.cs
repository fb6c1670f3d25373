/*
 * Shows a console wait dialog on a background thread while the caller keeps working, in two forms.
 * SMEWaitDialog first needs AutoUpdateProgressInterval to store the timing and create two threads.
 * AsyncShowDialog then starts one thread that shows the dialog and one that advances the progress
 * bar at growing intervals. CompleteDialog or Dispose sets a shared AutoResetEvent that ends the
 * progress loop. SMEWaitDlg only shows the dialog on its own thread and closes it through
 * StopDialog, without any progress updates.
 */
using System;
using System.Windows.Forms;
using SMEStrings;

namespace SMEUISnapin
{
    /// <summary>
    /// This class derived from the Microsoft.ManagementConsole.Advanced.WaitDialog (dailog to show long running process)
    /// </summary>
    public class SMEWaitDialog : Microsoft.ManagementConsole.Advanced.WaitDialog
    {
        #region Private Fields
        private System.Threading.Thread m_autoUpdateProgressThread;
        private System.Threading.Thread m_showDialogThread;
        /// <summary>
        /// Created in AutoUpdateProgressInterval; setting it ends the progress thread's wait loop,
        /// so CompleteDialog and Dispose only signal it once it exists.
        /// </summary>
        private System.Threading.AutoResetEvent m_threadStopEvent;
        /// <summary>
        /// Milliseconds between progress steps; it grows after each step by
        /// m_subsequentIntervalIncremental percent.
        /// </summary>
        private int m_interval;
        private int m_subsequentIntervalIncremental;
        private int m_workProcessed;
        /// <summary>
        /// Used as the maximum for UpdateProgress; it keeps 100 unless AutoUpdateProgressInterval
        /// replaces it.
        /// </summary>
        private int m_totalWork = 100;
        private string m_statusText = "";
        #endregion

        #region Constructors/Destructors
        public SMEWaitDialog()
            : base()
        {

        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Must be called before AsyncShowDialog, which starts nothing while the threads are null.
        /// It converts initialInterval from seconds to milliseconds, and rejects only percentages
        /// above 100.
        /// </summary>
        public void AutoUpdateProgressInterval(int initialInterval, int subsequentIntervalIncreasedPercentage, int totalWork, string statusText)
        {
            if (subsequentIntervalIncreasedPercentage > 100)
            {
                throw new ArgumentException(StringTable.GetString("SMEUISNAPIN_INPUTPARAMETER_3131"));
            }

            // For example, initialInterval 2 gives a first wait of 2000 ms.
            this.m_interval = initialInterval * 1000;
            this.m_subsequentIntervalIncremental = subsequentIntervalIncreasedPercentage;
            this.m_totalWork = totalWork;
            this.m_statusText = statusText;
            this.m_threadStopEvent = new System.Threading.AutoResetEvent(false);

            this.m_showDialogThread = new System.Threading.Thread(new System.Threading.ThreadStart(this.ShowDialogThreadProc));
            this.m_autoUpdateProgressThread = new System.Threading.Thread(new System.Threading.ThreadStart(this.AutoUpdateProgressThreadProc));
        }

        public void AsyncShowDialog()
        {
            // Both threads must still be Unstarted, so a second call, or a call after the threads
            // have run, does nothing.
            if (this.m_showDialogThread != null && this.m_autoUpdateProgressThread != null && this.m_showDialogThread.ThreadState == System.Threading.ThreadState.Unstarted
                && this.m_autoUpdateProgressThread.ThreadState == System.Threading.ThreadState.Unstarted)
            {
                this.m_showDialogThread.Start();
                this.m_autoUpdateProgressThread.Start();
            }
        }

        /// <summary>
        /// Uses 'new', so the event is only signalled when the call goes through an SMEWaitDialog
        /// reference; a call through a WaitDialog reference runs only the base method.
        /// </summary>
        new public void CompleteDialog()
        {
            if (this.m_threadStopEvent != null)
            {
                this.m_threadStopEvent.Set();
            }

            base.CompleteDialog();
        }

        new public void Dispose()
        {
            if (this.m_threadStopEvent != null)
            {
                this.m_threadStopEvent.Set();
            }

            base.Dispose();
        }

        /// <summary>
        /// Reports step 0 at once, then one step per timeout. With totalWork 100, the highest value
        /// reported is 98, after which the loop only waits for the stop event. Any exception ends
        /// the thread silently.
        /// </summary>
        private void AutoUpdateProgressThreadProc()
        {
            try
            {
                base.UpdateProgress(this.m_workProcessed++, this.m_totalWork, this.m_statusText);
                while (!this.m_threadStopEvent.WaitOne(this.m_interval, false))
                {
                    if (this.m_workProcessed < this.m_totalWork - 1)
                    {
                        base.UpdateProgress(this.m_workProcessed++, this.m_totalWork, this.m_statusText);
                        // Integer growth: 2000 ms at 50 percent becomes 2000 + 1000 = 3000, then
                        // 3000 + 1500 = 4500.
                        this.m_interval += this.m_interval * this.m_subsequentIntervalIncremental / 100;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// ShowDialog blocks this thread until the dialog is completed; exceptions are swallowed so
        /// the thread ends quietly.
        /// </summary>
        private void ShowDialogThreadProc()
        {
            try
            {
                base.ShowDialog();
            }
            catch (Exception)
            {
            }
        }
        #endregion
    }

    /// <summary>
    /// Shows the dialog on one dedicated thread, with no progress updates.
    /// </summary>
    public class SMEWaitDlg : Microsoft.ManagementConsole.Advanced.WaitDialog
    {
        #region Public Fields

        public System.Threading.Thread m_Thread;

        #endregion

        #region Constructors/Destructors

        public SMEWaitDlg()
            : base()
        {
            // A thread can be started only once, so each instance can show its dialog a single
            // time.
            m_Thread = new System.Threading.Thread(new System.Threading.ThreadStart(Run));
        }

        #endregion

        #region Public Methods

        // Runs the waiting dialog
        public void Run()
        {
            try
            {
                base.ShowDialog();
            }
            catch (Exception)
            {
            }
        }

        // Start the dialog window
        public void Show()
        {
            // A second Show throws ThreadStateException, which is caught and ignored.
            try
            {
                // Start this window on another thread
                this.m_Thread.Start();
            }
            catch (Exception)
            {
            }
        }

        // Close the message window
        public void StopDialog()
        {
            try
            {
                base.CompleteDialog();
            }
            catch (Exception)
            {
            }
        }

        #endregion
    }

}
