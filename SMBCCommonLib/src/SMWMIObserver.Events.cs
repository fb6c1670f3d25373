namespace SMBCCommonLib {
    using System;
    using System.Management;
    using System.Threading;
    using SMBCInterfaces;

    public partial class SMWMIObserver {
        /// <summary>
        /// The asynchronous WMI operation has ended: its status is kept and Wait is released.
        /// </summary>
        public void m_Listener_Completed(object sender, CompletedEventArgs e) {
            status = e.Status;
            if (events != null) {
                events.ActivityProgress(m_strOp + ": " + e.Status.ToString());
            }
            signal.Set();
        }

        public void m_Listener_Progress(object sender, ProgressEventArgs e) {
            if (events != null && !string.IsNullOrEmpty(e.Message)) {
                events.ActivityProgress(m_strOp + ": " + e.Message);
            }
        }

        /// <summary>
        /// Blocks until the operation has completed.
        /// </summary>
        public void Wait() {
            signal.WaitOne();
        }
    }
}
