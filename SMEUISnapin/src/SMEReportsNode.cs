/*
 * An MMC scope node for one server's reports. It has one form view, SMEReportsView with
 * SMEReportsCtrl. The node raises eventReportsRefresh when Refresh is chosen and when a
 * notification names its server. Subscribers reload the reports list.
 */
using System;
using Microsoft.ManagementConsole;
using SMEStrings;

namespace SMEUISnapin
{
    /// <summary>
    /// The Reports node of a server: its view lists the reports of the operations.
    /// </summary>
    public class SMEReportsNode : ScopeNode
    {
        public delegate void ReportsRefreshDelegate();
        /// <summary>
        /// Null when nothing has subscribed, so each raise checks it first.
        /// </summary>
        public event ReportsRefreshDelegate eventReportsRefresh;

        public SMESvrData m_svrData;

        public SMEAgent m_Agent
        {
            // Needs m_svrData to be set.
            get { return m_svrData.m_Agent; }
        }

        public SMEReportsNode(SMESvrData svrData)
        {
            m_svrData = svrData;
            ImageIndex = 3;
            SelectedImageIndex = 3;
            // Trailing spaces and hyphens are cut from the table text.
            DisplayName = StringTable.GetString("SMEUISNAPIN_REPORTS_1093").TrimEnd(' ', '-');
            EnabledStandardVerbs = StandardVerbs.Refresh;

            FormViewDescription fvReports = new FormViewDescription();
            // The view title is the server name, " - ", then the node's name.
            fvReports.DisplayName = svrData.Server + " - " + DisplayName;
            fvReports.ViewType = typeof(SMEReportsView);
            fvReports.ControlType = typeof(SMEReportsCtrl);
            ViewDescriptions.Add(fvReports);
            ViewDescriptions.DefaultIndex = 0;

            // A static event, so every reports node hears every server's notice. OnReportsNotify
            // keeps only notices for this node's server.
            SMENotificationHandler.eventReports_NotifyRefresh += new SMENotificationHandler.Reports_NotifyRefresh(OnReportsNotify);
        }

        private void OnReportsNotify(string strServer)
        {
            // Server names are compared without regard to case.
            if (string.Equals(strServer, m_svrData.Server, StringComparison.OrdinalIgnoreCase) && eventReportsRefresh != null)
            {
                eventReportsRefresh();
            }
        }

        protected override void OnRefresh(AsyncStatus status)
        {
            if (eventReportsRefresh != null)
            {
                eventReportsRefresh();
            }
            // The base method runs after subscribers have refreshed.
            base.OnRefresh(status);
        }
    }
}
