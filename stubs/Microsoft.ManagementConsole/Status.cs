// Stand-in for MMC 3.0 (Microsoft.ManagementConsole): status objects of background operations; the host shows
// their text in its status bar.
using System;

namespace Microsoft.ManagementConsole
{
    public abstract class Status
    {
        private string m_title;

        /// <summary>Raised with each text a status reports; may come from any thread.</summary>
        internal static event System.Action<string> Reported;

        public string Title
        {
            get { return m_title; }
            set { m_title = value; Report(value); }
        }

        public void ReportProgress(int workProcessed, int totalWork, string statusText)
        {
            Report(string.Format("{0} ({1}/{2})", statusText, workProcessed, totalWork));
        }

        internal static void Report(string text)
        {
            System.Action<string> handler = Reported;
            if (handler != null && text != null)
                handler(text);
        }
    }

    public class AsyncStatus : Status
    {
        internal AsyncStatus()
        {
        }

        /// <summary>The host runs every operation to its end, so manual completion only marks the status.</summary>
        public void EnableManualCompletion()
        {
        }

        public void Complete(string statusText, bool succeeded)
        {
            Report(statusText);
        }
    }

    public class SyncStatus : Status
    {
        internal SyncStatus()
        {
        }
    }

    /// <summary>A status the snap-in starts itself for work on a scope node.</summary>
    public class CustomStatus : Status
    {
        public CustomStatus()
        {
        }

        public void Start(ScopeNode node)
        {
            if (node != null)
                Report(node.DisplayName);
        }

        public void Complete(string statusText, bool succeeded)
        {
            Report(statusText);
        }
    }
}
