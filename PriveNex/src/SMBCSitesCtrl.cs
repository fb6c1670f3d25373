/*
 * Shows a grid of registered sites (server name and version) and, below it, a name/value list with
 * details for one site. Initialize stores the parent view and subscribes to the scope node's
 * refresh and new-site events. A refresh rebuilds the grid from SMBCRegSiteManager.LoadBCSites,
 * and a new-site event appends a row and selects it. Selecting or clicking a row reads the server
 * name from column 0 and passes it to LoadBcSiteDetails, which asks an agent for host data, resets
 * the view's selection data and fills listDetails. m_View must be set by Initialize before details
 * load, since LoadBcSiteDetails uses it.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using Microsoft.ManagementConsole;
using SMEStrings;
using SMBCUILib;

namespace PriveNex
{
    public partial class SMBCSitesCtrl : UserControl, IFormViewControl
    {
        /// <summary>
        /// Set only in Initialize and null until then. LoadBcSiteDetails dereferences it after
        /// fetching host data, so loading details before Initialize throws, and its catch reports
        /// that as an error for the server.
        /// </summary>
        public SMBCSitesView m_View = null;
        public SMBCSitesCtrl()
        {
            // Runs before InitializeComponent and before any handler looks up text through
            // StringTable.GetString.
            StringTable.InitializeCulture(null);
            InitializeComponent();
            Dock = DockStyle.Fill;

            // Full-row selection keeps SelectedRows filled whenever a row is selected; with cell
            // selection, SelectedRows can be empty while a cell is selected, and SelectionChanged
            // and RefreshBcSiteDetails would then find no host.
            gridBcSites.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            gridBcSites.MultiSelect = false;

            // Also fires when bcNode_eventNewBCSite selects the row it adds, so a new site's
            // details load at once. It can also fire while Rows.Clear empties the grid, which the
            // row-count guard below absorbs.
            gridBcSites.SelectionChanged += new EventHandler(gridBcSites_SelectionChanged);
        }

        private void gridBcSites_SelectionChanged(object sender, System.EventArgs e)
        {
            try
            {
                //
                // Ensure host selection exists
                //
                if (gridBcSites.SelectedRows == null || gridBcSites.SelectedRows.Count < 1)
                {
                    return;
                }

                // Column 0 is the ServerName column. The "as" cast gives null for an empty or
                // non-string cell, and the next check drops that case.
                String host = gridBcSites.SelectedRows[0].Cells[0].Value as string;
                
                //
                // Ensure host is valid
                //
                if (string.IsNullOrEmpty(host))
                {
                    return;
                }

                LoadBcSiteDetails(host);
            }
            catch (Exception exc)
            {
                string title = StringTable.GetString("SMBCSNAPIN_ANERROROCCURED_67");
                SMEBCExceptionHandler.ProcessException(exc, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Works like gridBcSites_CellContentClick, but takes the row from the event arguments
        /// instead of the current selection.
        /// </summary>
        private void gridBcSites_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            try
            {
                //Ignore Header row
                if (e.RowIndex < 0)
                {
                    return;
                }

                String host = gridBcSites[0, e.RowIndex].Value as string;

                //
                // Ensure host is valid
                //
                if (string.IsNullOrEmpty(host))
                {
                    return;
                }

                LoadBcSiteDetails(host);
            }
            catch (Exception exc)
            {
                string title = StringTable.GetString("SMBCSNAPIN_ANERROROCCURED_67");
                SMEBCExceptionHandler.ProcessException(exc, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// If the form view is not an SMBCSitesView, the cast throws and the catch shows the
        /// message. If the scope node is not an SMBCNode, m_View is still set, but no refresh or
        /// new-site events are subscribed for this control.
        /// </summary>
        void IFormViewControl.Initialize(FormView parentSelectionFormView)
        {
            try
            {
                m_View = (SMBCSitesView)parentSelectionFormView;

                SMBCNode bcNode = (m_View.ScopeNode as SMBCNode);

                if (bcNode == null)
                {
                    return;
                }

                //
                // If there is a menu refresh event.. subscribe to it
                //
                bcNode.eventRefresh += new SMBCNode.RefreshEvent(bcNode_eventRefresh); 

                //
                //Subscribe to New BCSite event
                //
                bcNode.eventNewBCSite += new SMBCNode.NewBSSiteDelegate(bcNode_eventNewBCSite); 
            }
            catch (Exception exc)
            {
                MessageBox.Show(StringTable.GetString("SMBCSNAPIN_ANERROROCCURED_346")
                    + StringTable.GetString("SMBCSNAPIN_DETAILS_294")
                    + exc.Message, SMEBCConstants._title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Adds the new host's name and OS version to the first two grid columns; the third column
        /// stays empty. If osInfo is null, the version cell is String.Empty.
        /// </summary>
        void bcNode_eventNewBCSite(SMBCInterfaces.SMHost host)
        {
            try
            {
                //
                // Check to see if UI has been disposed
                //
                if (this.IsDisposed)
                {
                    return;
                }

                //
                // Verify having enough management derectory data
                //
                if (host == null)
                {
                    return;
                }


                // Rows.Add returns the index of the added row, which is then used to select it.
                // The selection raises SelectionChanged, which loads the host's details.
                int index = gridBcSites.Rows.Add(new Object[] { host.strName, host.osInfo == null ? String.Empty : host.osInfo.strOSVersion});

                //
                // Select the new added row
                //
                gridBcSites.Rows[index].Selected = true;
            }
            catch (Exception exc)
            {
                MessageBox.Show(StringTable.GetString("SMBCSNAPIN_ANERROROCCURED_347")
                    + StringTable.GetString("SMBCSNAPIN_DETAILS_294")
                    + exc.Message, SMEBCConstants._title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Unlike the other handlers, this one has no try/catch; InitializeBcSitesCtrl catches its
        /// own errors.
        /// </summary>
        public void bcNode_eventRefresh()
        {
            //
            // Check to see if UI has been disposed
            //
            if (this.IsDisposed)
            {
                return;
            }

            InitializeBcSitesCtrl();
        }

        public void InitializeBcSitesCtrl()
        {
            try
            {
                //
                // Check to see if UI has been disposed
                //
                if (this.IsDisposed)
                {
                    return;
                }

                // Clearing first keeps repeated refreshes from duplicating rows. If LoadBCSites
                // then throws, the grid stays empty and the catch shows the error.
                gridBcSites.Rows.Clear();

                SMBCSiteDataList siteLists = SMBCRegSiteManager.LoadBCSites();
                // A null result or a null inner list leaves the grid empty without an error.
                if (siteLists != null && siteLists.m_lstSiteData != null)
                {
                    foreach (SMBCSiteData siteData in siteLists.m_lstSiteData)
                    {
                        // Each site fills only Server and Version. Rows are added in the order of
                        // m_lstSiteData.
                        gridBcSites.Rows.Add(new Object[] { siteData.Server, siteData.Version });
                    }
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(StringTable.GetString("SMBCSNAPIN_ANERROROCCURED_346")
                    + StringTable.GetString("SMBCSNAPIN_DETAILS_294")
                    + exc.Message, SMEBCConstants._title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Refresh BranchCache Agent details
        /// </summary>
        public void RefreshBcSiteDetails()
        {
            // Same guards as gridBcSites_SelectionChanged, but passes bReLoad = true, so the host
            // data comes from GetBcSiteInfoEx instead of GetBcSiteInfo.
            try
            {
                //
                // Check to see if UI has been disposed
                //
                if (this.IsDisposed)
                {
                    return;
                }

                //
                // Ensure host selection exists
                //
                if (gridBcSites.SelectedRows == null || gridBcSites.SelectedRows.Count < 1)
                {
                    return;
                }

                String host = gridBcSites.SelectedRows[0].Cells[0].Value as string;

                //
                // Ensure host is valid
                //
                if (string.IsNullOrEmpty(host))
                {
                    return;
                }

                LoadBcSiteDetails(host, true);
            }
            catch (Exception exc)
            {
                string title = StringTable.GetString("SMBCSNAPIN_ANERROROCCURED_67");
                SMEBCExceptionHandler.ProcessException(exc, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Get BranchCache site details
        /// </summary>
        /// <param name="strSvr">Server name.</param>
        public void LoadBcSiteDetails(String strSvr)
        {
            // Defaults to bReLoad = false, the path that calls GetBcSiteInfo, as used by every
            // grid click and selection handler.
            LoadBcSiteDetails(strSvr, false);
        }

        /// <summary>
        /// Get BranchCache site details
        /// </summary>
        /// <param name="strSvr">Server name.</param>
        public void LoadBcSiteDetails(String strSvr, bool bReLoad)
        {
            try
            {
                //
                // Check to see if UI has been disposed
                //
                if (this.IsDisposed)
                {
                    return;
                }

                //
                // Ensure input server is valid
                //
                if (string.IsNullOrEmpty(strSvr))
                {
                    return;
                }


                // Every early return from here on leaves listDetails and the selection data as
                // they were, so the previous server's details stay on screen.
                SMBCAgent idxAgent = SMEBCAgentFactory.GetAgent(strSvr);

                if (idxAgent == null)
                {
                    return;
                }

                SMBCInterfaces.SMHost idxHost = null;
                if (bReLoad)
                {
                    idxHost = idxAgent.GetBcSiteInfoEx();
                }
                else
                {
                    idxHost = idxAgent.GetBcSiteInfo();
                }
                if (idxHost == null)
                {
                    return;
                }

                //
                // Set Node details in the actions pane
                //
                m_View.SelectionData.ActionsPaneItems.Clear();
                // The actions pane items and the selection data are cleared first. Refresh then
                // becomes the only standard verb, the display name becomes the server name, and
                // Update applies the display name to the view.
                m_View.SelectionData.Clear();
                m_View.SelectionData.EnabledStandardVerbs = StandardVerbs.Refresh;
                m_View.SelectionData.DisplayName = strSvr;
                m_View.SelectionData.Update(m_View.SelectionData.DisplayName, false, null,
                    null);

                //
                // Populate Node details
                //
                listDetails.Items.Clear();

                // Name
                System.Windows.Forms.ListViewItem item = new ListViewItem();
                // The Name row is always first. Its value is the host's own strName, which may
                // differ from the strSvr used to look up the agent.
                item.Text = StringTable.GetString("SMBCSNAPIN_NAME_42");
                item.SubItems.Add(idxHost.strName);
                listDetails.Items.Add(item);

                // OS
                if (idxHost.osInfo != null && !string.IsNullOrEmpty(idxHost.osInfo.strOSName))
                {
                    // The operating system name row is added only when osInfo exists and the name
                    // is not empty.
                    item = new ListViewItem();
                    item.Text = StringTable.GetString("SMBCSNAPIN_OPERATINGSYSTE_68");
                    item.SubItems.Add(idxHost.osInfo.strOSName);
                    listDetails.Items.Add(item);
                }

                // Type, service pack and OS version rows are each added only when their string is
                // not empty, so the list length varies from host to host.
                if (idxHost.osInfo != null)
                {
                    if (!string.IsNullOrEmpty(idxHost.osInfo.strOSType))
                    {
                        item = new ListViewItem();
                        item.Text = StringTable.GetString("SMBCSNAPIN_OPERATINGSYSTE_69");
                        item.SubItems.Add(idxHost.osInfo.strOSType);
                        listDetails.Items.Add(item);
                    }

                    if (!string.IsNullOrEmpty(idxHost.osInfo.strOSServicePack))
                    {
                        item = new ListViewItem();
                        item.Text = StringTable.GetString("SMBCSNAPIN_SERVICEPACK_70");
                        item.SubItems.Add(idxHost.osInfo.strOSServicePack);
                        listDetails.Items.Add(item);
                    }

                    if (!string.IsNullOrEmpty(idxHost.osInfo.strOSVersion))
                    {
                        item = new ListViewItem();
                        item.Text = StringTable.GetString("SMBCSNAPIN_OSVERSION_71");
                        item.SubItems.Add(idxHost.osInfo.strOSVersion);
                        listDetails.Items.Add(item);
                    }
                }

                // Version
                item = new ListViewItem();
                item.Text = StringTable.GetString("SMBCSNAPIN_VERSION_28");
                // The Version row is always added. With major 6, minor 1, build 7600 and revision
                // 16385 it shows "6.1.7600.16385". It is empty when osInfo is null.
                item.SubItems.Add(idxHost.osInfo == null ? String.Empty : String.Format("{0}.{1}.{2}.{3}", idxHost.osInfo.nOSMajorVersion, idxHost.osInfo.nOSMinorVersion, idxHost.osInfo.nOSBuildVersion, idxHost.osInfo.nOSRevisionVersion));
                listDetails.Items.Add(item);

                // Clustered
                String ynClustered = StringTable.GetString("SMBCSNAPIN_NO_72");
                // Only SMHostType.Cluster shows the "yes" text; any other host type keeps the "no"
                // default.
                if (idxHost.eHostType == SMBCInterfaces.SMHostType.Cluster) {
                    ynClustered = StringTable.GetString("SMBCSNAPIN_YES_73");
                }
                item = new ListViewItem();
                item.Text = StringTable.GetString("SMBCSNAPIN_CLUSTERED_74");
                item.SubItems.Add(ynClustered);
                listDetails.Items.Add(item);

                //
                // Load the cluster nodes
                //
                if (idxHost.hostData == null)
                {
                    // The rows added above stay in place when the host has no node data; only the
                    // node rows are skipped.
                    return;
                }
                if (idxHost.hostData.lstNodes == null)
                {
                    return;
                }

                for (int i = 0; i < idxHost.hostData.lstNodes.Count; i++)
                {
                    // Node labels count from 1, and the number is appended directly to the
                    // localized label. With two nodes, the rows read label+"1" and label+"2", and
                    // each holds that node's string.
                    int nd = i + 1;
                    String nodes = idxHost.hostData.lstNodes[i];
                    String nodeText = StringTable.GetString("SMBCSNAPIN_NODE_75") + nd.ToString();

                    // Node<?>
                    item = new ListViewItem();
                    item.Text = nodeText;
                    item.SubItems.Add(nodes);
                    listDetails.Items.Add(item);
                }
            }
            catch (Exception exc)
            {
                // The localized message is used as a format string with the server name as {0}, so
                // it reports which server failed.
                String errMsg = String.Format(StringTable.GetString("SMBCSNAPIN_ANERROROCCURED_76"), strSvr);
                SMEBCExceptionHandler.ProcessException(exc, errMsg, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Wired to CellContentClick in the designer, so it fires only when the cell's content is
        /// clicked, not on empty cell space. Clicking the text of the row that is already selected
        /// reloads that site's details, since SelectionChanged does not fire again.
        /// </summary>
        private void gridBcSites_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                //Ignore Header row
                if (e.RowIndex < 0)
                {
                    return;
                }

                String host = gridBcSites[0, e.RowIndex].Value as string;

                //
                // Ensure host is valid
                //
                if (string.IsNullOrEmpty(host))
                {
                    return;
                }

                LoadBcSiteDetails(host);
            }
            catch (Exception exc)
            {
                string title = StringTable.GetString("SMBCSNAPIN_ANERROROCCURED_67");
                SMEBCExceptionHandler.ProcessException(exc, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
