/*
 * Extends the MMC WaitDialog with progress that advances on its own. AutoUpdateProgressInterval
 * stores the timing and work totals and creates two threads, which AsyncShowDialog starts once.
 * One thread shows the dialog. The other calls UpdateProgress on a growing interval until
 * CompleteDialog or Dispose signals the stop event.
 */
using System;
using System.Data;
using System.Text;
using Microsoft.ManagementConsole.Advanced;
using System.Threading;
using Microsoft.ManagementConsole;
using SMStrings;

namespace SMUIBaseLib
{
    public class SmWaitDialog : WaitDialog
    {
		private System.Threading.Thread m_autoUpdateProgressThread = null;
		private System.Threading.Thread m_showDialogThread = null;
		private System.Threading.AutoResetEvent m_threadStopEvent = null;
		
        private int m_work = 100;
        private string m_statusText = string.Empty;
		private int m_interval = 0;
		private int m_subsequentIntervalIncremental = 0;
		private int m_workProcessed = 0;

		public SmWaitDialog()
            :base()
        {

        }

		public void AutoUpdateProgressInterval(int initialInterval, int subsequentIntervalIncreasedPercentage, int totalWork, string statusText)
		{
			if ( subsequentIntervalIncreasedPercentage > 100)
				throw new ArgumentException(SMSharedStringTable.GetString("SMUIBASELIB_INPUTPARAMETER_9"));
			
			// The interval is given in seconds and stored in milliseconds for WaitOne.
			m_interval = initialInterval * 1000;
			m_subsequentIntervalIncremental = subsequentIntervalIncreasedPercentage;
			m_work = totalWork;
            m_statusText = statusText;
            this.m_threadStopEvent = new AutoResetEvent(false);

			m_showDialogThread = new Thread(new ThreadStart(this.ShowDialogThreadProc));
			m_autoUpdateProgressThread = new Thread(new ThreadStart(this.AutoUpdateProgressThreadProc));
        }

		public void AsyncShowDialog()
		{
			if ( m_showDialogThread != null && m_autoUpdateProgressThread != null )
			{
				// Both threads must still be unstarted, so a second call, or a call before
				// AutoUpdateProgressInterval, does nothing.
				if (m_showDialogThread.ThreadState == ThreadState.Unstarted && m_autoUpdateProgressThread.ThreadState == ThreadState.Unstarted)
				{
					m_showDialogThread.Start();
					m_autoUpdateProgressThread.Start();
				}
			}
		}

		public void CompleteDialog()
		{
			// Signalling first lets the update thread leave its wait loop before the base dialog
			// completes.
			if ( m_threadStopEvent != null )
				this.m_threadStopEvent.Set();
			
			base.CompleteDialog();
		}

        /// <summary>
        /// Declared with new, so this runs only when called through an SmWaitDialog reference, not
        /// through the base type.
        /// </summary>
        public new void Dispose()
        {
            if (this.m_threadStopEvent != null)
                this.m_threadStopEvent.Set();

            base.Dispose();
        }
		
		private void AutoUpdateProgressThreadProc()
		{ 
			try
			{
                base.UpdateProgress(m_workProcessed += 1, m_work, m_statusText);
				while (!m_threadStopEvent.WaitOne(m_interval, false))
				{
					// Progress stops advancing below m_work - 1, but the thread keeps waiting
					// until the stop event is set.
					if ( m_workProcessed < m_work - 1 )
					{
						base.UpdateProgress(m_workProcessed++, m_work, m_statusText);
						// The interval grows by the given percentage using integer math; with 2
						// seconds and 50%, the waits are 2000, 3000 and then 4500 ms.
						m_interval += (m_interval * m_subsequentIntervalIncremental / 100);
					}
				}
			}
			catch (Exception e)
			{
				string msg = e.Message;
			}
		}

		private void ShowDialogThreadProc()
		{ 
			try
			{
				base.ShowDialog();
			}
			catch (Exception e)
			{
				string msg = e.Message;
			}
		}
    }

}
