/*
 * Represents a reports entry in the management console tree and refreshes it on request. The
 * constructor keeps the supplied SMReportsData, uses it to set the node's caption, enables Refresh
 * as the only standard verb, and registers one form view whose title joins the server and display
 * strings. OnRefresh drives the console's AsyncStatus by hand: it shows progress, raises
 * eventReportsRefresh so subscribers can reload, calls the base refresh, then completes the
 * status. If any step throws, the status completes as failed and a message box shows the exception
 * text.
 */
using System;
using System.Text;
using Microsoft.ManagementConsole;
using System.Windows.Forms;
using SMBCUILib;
using SMBCInterfaces;

namespace PriveNex
{
    public class SMBCReportsNode : ScopeNode
    {
        /// <summary>
        /// Set only by the data constructor; it stays null when the parameterless constructor is
        /// used.
        /// </summary>
        public SMReportsData m_svrData;

        public SMBCReportsNode() : base() { }

        //implemenation for node constructor
        public SMBCReportsNode(SMReportsData svrData)
        {
            m_svrData = svrData;
            this.ImageIndex = 5;
            this.SelectedImageIndex = 5;
            this.DisplayName = svrData.strDisplay;
            // Without the Refresh verb the console would offer no refresh action, and OnRefresh
            // would not be reached from the menu.
            this.EnabledStandardVerbs = StandardVerbs.Refresh;

            FormViewDescription view = new FormViewDescription();
            view.DisplayName = svrData.strServer + " - " + svrData.strDisplay;
            view.ViewType = typeof(SMBCReportsView);
            view.ControlType = typeof(SMBCReportsCtrl);
            this.ViewDescriptions.Add(view);
            // Exactly one view is added above, so index 0 makes that form view the one shown when
            // the node is selected.
            this.ViewDescriptions.DefaultIndex = 0;
        }

        public delegate void ReportsRefreshDelegate();
        /// <summary>
        /// Raised synchronously from OnRefresh, so every handler finishes before the status is
        /// completed, and an exception thrown by a handler takes the failure path.
        /// </summary>
        public event ReportsRefreshDelegate eventReportsRefresh;
        protected override void OnRefresh(AsyncStatus status)
        {
            try
            {
                // With manual completion the status stays open until one of the Complete calls
                // below runs, in the success branch or in the catch.
                status.EnableManualCompletion();
                //set the title
                status.Title = SMEStrings.StringTable.GetString("SMBCSNAPIN_STATUS_60");

                //this is a linear progress bar
                //first parameter is current progress
                //second is max progress
                status.ReportProgress(4, 10, SMEStrings.StringTable.GetString("SMBCSNAPIN_LOADINGSNAPMAN_320"));

                if (eventReportsRefresh != null)
                {
                    eventReportsRefresh();
                }

                // Runs after the subscribers have reloaded and before the status is marked
                // complete.
                base.OnRefresh(status);
                
                status.Complete(SMEStrings.StringTable.GetString("SMBCSNAPIN_LOADEDSNAPMANA_319"), true);

            }
             catch (Exception ex)
             {
                 status.Complete(SMEStrings.StringTable.GetString("SMBCSNAPIN_ERRORLOADINGSN_304"), false);
                 MessageBox.Show(SMEStrings.StringTable.GetString("SMBCSNAPIN_FAILEDTOREFRES_141") + SMEStrings.StringTable.GetString("SMBCSNAPIN_DETAILS_137") + ex.Message, SMEStrings.StringTable.GetString("SMBCSNAPIN_SNAPMANAGERREP_303"), MessageBoxButtons.OK, MessageBoxIcon.Error);
             }
        }

        protected override void OnExpand(AsyncStatus status)
        {
            base.OnExpand(status);
        }
    }
}
