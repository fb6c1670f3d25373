/*
 * The root node's form view, a top label over a list of the registered servers. MMC calls
 * Initialize with the owning view. InitializeControl clears the list, then adds one row per server
 * from SMEScopeTreeDataProvider. A null list or a failure ends the fill quietly.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.ManagementConsole;
using SMEStrings;

namespace SMEUISnapin
{
    /// <summary>
    /// Form view of the root node: the servers registered for management.
    /// </summary>
    public class SMERootCtrl : UserControl, IFormViewControl
    {
        public SMERootView m_parentView;
        public Label labelServers;
        public ListView listServers;

        public SMERootCtrl()
        {
            labelServers = new Label();
            labelServers.Text = StringTable.GetString("SMEUISNAPIN_SNAPMANAGERFOR_1416");
            labelServers.Dock = DockStyle.Top;
            listServers = new ListView();
            listServers.View = System.Windows.Forms.View.Details;
            listServers.Columns.Add("Server", 240);
            listServers.Dock = DockStyle.Fill;
            Controls.Add(listServers);
            // Added last, so the Top-docked label takes its strip first and the Fill list takes
            // the rest.
            Controls.Add(labelServers);
            BackColor = SystemColors.ControlLightLight;
            Dock = DockStyle.Fill;
        }

        void IFormViewControl.Initialize(FormView parentSelectionFormView)
        {
            // Null when the parent view is not an SMERootView.
            m_parentView = parentSelectionFormView as SMERootView;
        }

        /// <summary>
        /// Lists the registered servers; a missing or unreadable list shows nothing.
        /// </summary>
        public void InitializeControl()
        {
            // Cleared first so repeated calls don't duplicate rows.
            listServers.Items.Clear();
            try
            {
                List<SMESvrData> lstSvrs = SMEScopeTreeDataProvider.GetRegisteredSMEServers();
                // A null list leaves the list empty.
                if (lstSvrs == null)
                    return;
                foreach (SMESvrData s in lstSvrs)
                {
                    // If a later read fails, the rows added so far stay.
                    listServers.Items.Add(s.Server);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
