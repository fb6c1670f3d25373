/*
 * A resizable window with a web browser control that fills it. The constructor overrides the
 * designer's fixed size and border. ShowAsynch titles the window with m_strPath and shows it
 * without blocking.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GaldaLor.SnapManager.SMEServices;
using SMEStrings;
using SMEUICommon;

namespace SMEUISnapin
{
    /// <summary>
    /// Shows one report file.
    /// </summary>
    public class SMEReportViewer : Form
    {
        public WebBrowser webBrowser;
        public string m_strPath;

        /// <summary>
        /// Shows the viewer without blocking the caller.
        /// </summary>
        public void ShowAsynch()
        {
            Text = m_strPath;
            // Show returns at once, unlike ShowDialog.
            Show();
        }

        public SMEReportViewer()
        {
            InitializeComponent();
            // Fill replaces the designer's location and size.
            webBrowser.Dock = DockStyle.Fill;
            FormBorderStyle = FormBorderStyle.Sizable;
            ClientSize = new Size(640, 480);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.webBrowser = new WebBrowser();
            this.webBrowser.Location = new Point(16, 16);
            this.webBrowser.Name = "webBrowser";
            this.webBrowser.Size = new Size(420, 24);
            this.Controls.Add(this.webBrowser);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(440, 232);
            this.Name = "SMEReportViewer";
            this.Text = "Report";
            this.ResumeLayout(false);
        }
    }
}
