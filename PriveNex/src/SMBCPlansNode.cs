/*
 * A scope node for one server in the console tree. InitializeNode stores the site data and
 * registers the two custom actions and the plans form view. The site's Server name, read from
 * m_smSite, drives all later work. Adding a plan and refreshing both raise eventRefresh so
 * subscribers can reload. Removing the site calls SMBCRegSiteManager.RemoveServer and then
 * detaches the node. Expanding adds one reports child whose folder comes from GetReportShare. Each
 * handler catches its own exceptions and reports them in a message box rather than letting them
 * reach the console.
 */
using System;
using System.Text;
using System.Collections.Generic;
using Microsoft.ManagementConsole;
using System.Windows.Forms;
using System.DirectoryServices;


using SMBCUILib;
using SMEClientStrings = SMEStrings.StringTable;

namespace PriveNex
{
    /// <summary>
    /// Class representing a Site as a Node in the Snapin
    /// </summary>
    ///
    public class SMBCPlansNode : SMScopeNode
    {
        #region Constructor and Helpers

        #region Variable Declarations

        /// <summary>
        /// Set only by InitializeNode; every handler reads m_smSite.Server, so it must be assigned
        /// before any action, expand or refresh runs.
        /// </summary>
        public SMBCSiteData m_smSite;

        #endregion Variable Declarations

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="SMBCPlansNode"/> class.
        /// </summary>
        /// <param name="strSvr">The server name.</param>
        /// <param name="site">The site data.</param>
        public SMBCPlansNode(string strSvr, SMBCSiteData site)
        {
            // All setup is in InitializeNode, which is public; each further call adds another pair
            // of actions and another view description.
            InitializeNode(strSvr, site);
        }

        #endregion Constructor

        #region Helpers
        /// <summary>
        /// Initializes the node
        /// </summary>
        /// <param name="strSvr">The server name.</param>
        /// <param name="site">The site data.</param>
        public void InitializeNode(string strSvr, SMBCSiteData site)
        {
            m_smSite = site;

            ImageIndex          = (int)SnapImages.SnapImgSiteView;
            SelectedImageIndex  = (int)SnapImages.SnapImgSiteView;
            DisplayName         = strSvr;

            // Refresh is the only standard verb enabled, so OnRefresh is the one standard action
            // that reaches this node.
            EnabledStandardVerbs = StandardVerbs.Refresh;

            // The Action is cast to ActionsPaneExtendedItem only to set its image index; the same
            // pattern is used for the remove action below.
            Microsoft.ManagementConsole.Action actionNewPlan = new Microsoft.ManagementConsole.Action(SMEClientStrings.GetString("SMBCSNAPIN_NEWBUSINESSCON_259"), SMEClientStrings.GetString("SMBCSNAPIN_NEWBUSINESSCND_459"));
            ((ActionsPaneExtendedItem)actionNewPlan).ImageIndex   = (int)SnapImages.SnapImgToolbarActions;
            actionNewPlan.Triggered                               += new Microsoft.ManagementConsole.Action.ActionEventHandler(actionNewPlan_Triggered);
            ActionsPaneItems.Add(actionNewPlan);

            Microsoft.ManagementConsole.Action actionRemoveSite = new Microsoft.ManagementConsole.Action(SMEClientStrings.GetString("SMBCSNAPIN_REMOVE_260"), SMEClientStrings.GetString("SMBCSNAPIN_REMOVED_460"));
            ((ActionsPaneExtendedItem)actionRemoveSite).ImageIndex  = (int)SnapImages.SnapImgToolbarActions;
            actionRemoveSite.Triggered                              += new Microsoft.ManagementConsole.Action.ActionEventHandler(actionRemoveSite_Triggered);
            ActionsPaneItems.Add(actionRemoveSite);

            // The form view pairs a view class with the WinForms control it hosts; the console
            // creates both when the node is shown.
            FormViewDescription fvdPlans;

            fvdPlans                = new FormViewDescription();
            fvdPlans.DisplayName    = SMEClientStrings.GetString("SMBCSNAPIN_BUSINESSCONTIN_25");
            fvdPlans.ViewType       = typeof(SMBCPlansView);
            fvdPlans.ControlType    = typeof(SMBCPlansCtrl);
            ViewDescriptions.Add(fvdPlans);

            // Index 0 is the plans view just added, so it is what the result pane opens with.
            ViewDescriptions.DefaultIndex   = 0;
        }

        private void actionRemoveSite_Triggered(object sender, ActionEventArgs e)
        {
            try
            {
                // The confirmation text is the server-specific warning followed by the proceed
                // question, both from the string table.
                string strMsg = String.Format(SMEClientStrings.GetString("SMBCSNAPIN_SERVER0WILLBEU_341"),m_smSite.Server)
                              + SMEClientStrings.GetString("SMBCSNAPIN_DOYOUWISHTOPRO_45");

                DialogResult drResult = MessageBox.Show(strMsg, SMEBCConstants._title, MessageBoxButtons.YesNo,MessageBoxIcon.Question);
                if(drResult == DialogResult.No)
                {
                    return;
                }

                // The server is removed first; if RemoveServer throws, control jumps to the catch,
                // the node stays in the tree, and an error box is shown instead.
                SMBCRegSiteManager.RemoveServer(m_smSite.Server);

                // Detaching from the parent's Children takes the node out of the tree and ends the
                // handler.
                Parent.Children.Remove(this);
            }
            catch (Exception ex)
            {
                string strMsg = String.Format(SMEClientStrings.GetString("SMBCSNAPIN_ANERROROCCURED_342"),m_smSite.Server)
                              + SMEClientStrings.GetString("SMBCSNAPIN_DETAILS_294")
                              + ex.Message;

                MessageBox.Show(strMsg, SMEBCConstants._title, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }


        private void actionNewPlan_Triggered(object sender, ActionEventArgs e)
        {
            try
            {
                SMEBcPlanWz myWizard = new SMEBcPlanWz(m_smSite.Server);
                // eventRefresh is raised after LoadWizard returns without checking how the wizard
                // ended, so listeners reload even when it is cancelled.
                myWizard.LoadWizard();

                // refresh the list of plans if returning from the wizard
                if (null != eventRefresh)
                {
                    eventRefresh();
                }
            }
            catch (Exception ex)
            {
                string strMsg = String.Format(SMEClientStrings.GetString("SMBCSNAPIN_ANERROROCCURED_343"),m_smSite.Server) +
                                SMEClientStrings.GetString("SMBCSNAPIN_DETAILS_294") +
                                ex.Message;

                MessageBox.Show(strMsg, SMEBCConstants._title, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

        }


        protected override void OnExpand(AsyncStatus status)
        {
            try
            {
                // The reports child is built from the same server name, so its folder is
                // \\<server>\SMEBCFolder\Reports.
                SMReportsData data  = new SMReportsData();
                data.strServer      = m_smSite.Server;
                data.strDisplay     = SMEClientStrings.GetString("SMBCSNAPIN_REPORTS_46");
                data.strReportFolder = GetReportShare(m_smSite.Server);

                SMBCReportsNode bam = new SMBCReportsNode(data);

                Children.Add(bam);


                // base.OnExpand runs only after the child is added; if building the child throws,
                // the base call is skipped and only the error box appears.
                base.OnExpand(status);
            }
            catch (Exception ex)
            {
                string strMsg = SMEClientStrings.GetString("SMBCSNAPIN_ANERROROCCURED_344") +
                                SMEClientStrings.GetString("SMBCSNAPIN_DETAILS_294") +
                                ex.Message;


                MessageBox.Show(strMsg, SMEBCConstants._title, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
          }

        /// <summary>
        /// Builds the reports share path, e.g. server "host1" gives \\host1\SMEBCFolder\Reports (the
        /// folder the BC service writes its reports in; the case matters off Windows).
        /// The name is not validated, so an empty name gives "\\\SMEBCFolder\Reports".
        /// </summary>
        public static string GetReportShare(string strServer)
        {
            // Plain concatenation: a null name is treated as empty and gives the same result as
            // "".
            string strReports   = @"\\" + strServer + @"\SMEBCFolder\Reports";

            return strReports;
        }

        /// <summary>
        /// Handles an asynchronous action of this node.
        /// </summary>
        /// <param name="action">Specifies action that is triggered for this node.</param>
        /// <param name="status">status of this action.</param>
        protected override void OnAction(Microsoft.ManagementConsole.Action action, AsyncStatus status)
        {
            // Passes every asynchronous action to the base class unchanged.
            base.OnAction(action, status);
        }
        /// <summary>
        /// Handles a synchronous action of this node.
        /// </summary>
        /// <param name="action">Specifies the synchronous action triggered.</param>
        /// <param name="status">SyncStatus of this action.</param>
        protected override void OnSyncAction(SyncAction action, SyncStatus status)
        {
            base.OnSyncAction(action, status);
        }

        public delegate void RefreshEvent();
        /// <summary>
        /// Raised by both the new-plan handler and OnRefresh; null when nothing has subscribed,
        /// which is why both check before invoking.
        /// </summary>
        public event RefreshEvent       eventRefresh;

        protected override void OnRefresh(AsyncStatus status)
        {
            try
            {
                // force children to refresh
                if (null != eventRefresh)
                {
                    // Subscribers run synchronously here; if one throws, base.OnRefresh is skipped
                    // and the error box names the server.
                    eventRefresh();
                }
                base.OnRefresh(status);
            }
            catch (Exception ex)
            {
                string strMsg = String.Format(SMEClientStrings.GetString("SMBCSNAPIN_ANERROROCCURED_345"),m_smSite.Server) +
                                SMEClientStrings.GetString("SMBCSNAPIN_DETAILS_294") +
                                ex.Message;

                MessageBox.Show(strMsg, SMEBCConstants._title, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

        }

        #endregion Helpers

        #endregion

    } // SMBCPlansNode
} // sme
