using System;
using System.Drawing;
using System.Windows.Forms;

namespace PriveNex
{
    /// <summary>
    /// A window of its own showing one report (m_strPath) in a browser control.
    /// </summary>
    public class SMBCReportViewer : Form
    {
        public string m_strPath = string.Empty;
        public WebBrowser webBrowser;

        public SMBCReportViewer()
        {
            webBrowser = new WebBrowser();
            webBrowser.Dock = DockStyle.Fill;
            Controls.Add(webBrowser);
            ClientSize = new Size(800, 600);
            StartPosition = FormStartPosition.CenterScreen;
            Text = SMEStrings.StringTable.GetString("SMBCSNAPIN_SNAPMANAGERREPORTS_422");
        }

        /// <summary>Shows the window without waiting for it to close.</summary>
        public void ShowAsynch()
        {
            if (!string.IsNullOrEmpty(m_strPath))
                Text = Text + " - " + m_strPath;
            Show();
        }
    }
}
