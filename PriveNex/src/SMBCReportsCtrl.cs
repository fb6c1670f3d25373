/*
 * Shows the report files kept on a server and its nodes as a tree, and displays the selected
 * report in an embedded browser inside an MMC form view. Initialize takes the server data from the
 * scope node, and InitializeControl builds the tree from the report share of each name that
 * GetNodes returns. Each tree node's Tag records its kind (a List<string> for the root, an
 * SMReportDirectoryInfo for a folder, a path string for a report), and GetReportContext reads it
 * back. On every selection the Actions pane is refilled with handlers that act on
 * treeRp.SelectedNode, so handlers work only on whatever node is selected when they run. Deletes
 * change the disk first and then the tree; a timer refreshes the browser while the checkbox is
 * ticked, and deletions seen by the file watcher rebuild the tree.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Microsoft.ManagementConsole;
using Microsoft.ManagementConsole.Advanced;
using SMBCUILib;
using SMEUISnapin;
using SMEStrings;
using SMBCServiceProxy;
using SMBCInterfaces;
using Action = Microsoft.ManagementConsole.Action;

namespace PriveNex
{
    public partial class SMBCReportsCtrl : UserControl, IFormViewControl
    {
        /// <summary>
        /// MMC calls this with the owning form view. The cast throws if that view is not an
        /// SMBCReportsView, and the catch below reports it. If the scope node is not an
        /// SMBCReportsNode, the method returns early and data keeps its default empty
        /// SMReportsData.
        /// </summary>
        void IFormViewControl.Initialize(FormView parentSelectionFormView)
        {
            try
            {
                m_parentView = (SMBCReportsView)parentSelectionFormView;
                SMBCReportsNode curScopeNode = m_parentView.ScopeNode as SMBCReportsNode;
                if (curScopeNode == null)
                {
                    return;
                }

                data = curScopeNode.m_svrData;
                // The header label takes the server name through a localized format string, so the
                // string must contain a {0} placeholder.
                labelBk1.Text = String.Format(StringTable.GetString("SMBCSNAPIN_REPORTS_58"), data.strServer);
            }
            catch (Exception ex)
            {
                MessageBox.Show(StringTable.GetString("SMBCSNAPIN_FAILEDTOLOADTH_143") + StringTable.GetString("SMBCSNAPIN_DETAILS_137") + ex.Message,
                                StringTable.GetString("SMBCSNAPIN_SNAPMANAGERREP_290"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

		/// <summary>
		/// Wires the tree, timer and watcher handlers once, after InitializeComponent has created
		/// the controls they refer to.
		/// </summary>
		public SMBCReportsCtrl()
        {
			StringTable.InitializeCulture(null);
            InitializeComponent();
            treeRp.AfterSelect += new TreeViewEventHandler(treeRp_AfterSelect);
            // 5000 ms, so while auto refresh is on the browser reloads every five seconds.
            m_Clock.Interval = 5000;
            m_Clock.Tick += new EventHandler(m_Clock_Tick);
            // Only deletions are routed here, and they rebuild the whole tree through
            // InitializeControl.
            m_Watcher.Deleted += new System.IO.FileSystemEventHandler(m_Watcher_Changed);
            treeRp.MouseClick += new MouseEventHandler(Report_MouseClick);
        }

        private Guid cmdGuid = new Guid("ED016940-BD5B-11CF-BA4E-00C04FD70816");

        private enum MiscCommandTarget
        {
            Find = 1,
            ViewSource = 2,
            Options = 3
        }

        /// <summary>
        /// Set in Initialize; every handler that touches the Actions pane or the context menu goes
        /// through it, so those handlers need Initialize to have run first.
        /// </summary>
        SMBCReportsView m_parentView = null;

        /// <summary>
        /// Holds the server name and node list for this view; InitializeControl overwrites lstNodes
        /// on each rebuild.
        /// </summary>
        public SMReportsData data = new SMReportsData();

        public System.Windows.Forms.Timer m_Clock = new System.Windows.Forms.Timer();

        public System.IO.FileSystemWatcher m_Watcher = new System.IO.FileSystemWatcher();

        /// <summary>
        /// FileSystemWatcher raises events on a worker thread, which is why InitializeControl
        /// marshals itself onto the UI thread with Invoke.
        /// </summary>
        private void m_Watcher_Changed(Object sender, System.IO.FileSystemEventArgs e)
        {
            InitializeControl(); 
        }

        private void m_Clock_Tick(object sender, EventArgs e)
        {
            webBrowser.Refresh();
        }

        /// <summary>
        /// Sorts a node into one of three kinds by the type of its Tag, checked in a fixed order.
        /// At most one flag comes back true. A Tag of any other type, or null, leaves all three
        /// false, and callers then do nothing kind-specific.
        /// </summary>
        private void GetReportContext(TreeNode node, out bool bRoot, out bool bDirectory, out bool bReport)
        {
            bRoot = false;
            bDirectory = false;
            bReport = false;

            object oTag = node.Tag;
            if (oTag is List<string>)
            {
                bRoot = true;
                return;
            }
            else if (oTag is SMReportDirectoryInfo)
            {
                bDirectory = true;
                return;
            }
            else if (oTag is string)
            {
                bReport = true;
                return;
            }
            else
            {
                return;
            }

        }

        /// <summary>
        /// Rebuilds the Actions pane for the newly selected node. The pane is cleared first, so
        /// actions from the previous selection never linger. Root and folder nodes hide the browser
        /// and show the prompt text; report nodes show the browser and get the full set of report
        /// actions.
        /// </summary>
        private void treeRp_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                TreeNode curSelNode = treeRp.SelectedNode;

                // Nodes without a Tag, such as a tree cleared in the middle of a rebuild, leave
                // the pane as it was.
                if (curSelNode == null || curSelNode.Tag == null)
                {
                    return;
                }

                bool bRoot, bDirectory, bReport;
                bRoot = bDirectory = bReport = false;
                GetReportContext(curSelNode, out bRoot, out bDirectory, out bReport);

                m_parentView.SelectionData.ActionsPaneItems.Clear();
                m_parentView.SelectionData.DisplayName = curSelNode.Text;

                m_parentView.SelectionData.Update(m_parentView.SelectionData.DisplayName, false, null, null);
                // Print is enabled as a standard verb for every kind of node, root and folder
                // included.
                m_parentView.SelectionData.EnabledStandardVerbs = StandardVerbs.Print;
                
                if (bRoot)
                {
                    // Navigating to a blank page before hiding the browser unloads the previous
                    // report, so a later timer Refresh has nothing old to reload.
                    webBrowser.Navigate("about:blank");
                    webBrowser.Visible = false;
                    txtRoot.Visible = true;
                    txtRoot.Text = StringTable.GetString("SMBCSNAPIN_NPLEASESELECTA_302");
                }
                else if (bDirectory)
                {
                    // A folder node gets one action, which deletes the contents of every server
                    // path merged into this folder (see del_Triggered).
                    Action act = new Action(StringTable.GetString("SMBCSNAPIN_DELETEALL_412"), StringTable.GetString("SMBCSNAPIN_DELETEALL_411"));
                    act.ImageIndex = 21;
                    act.Triggered += new Action.ActionEventHandler(del_Triggered);
                    m_parentView.SelectionData.ActionsPaneItems.Add(act);

                    webBrowser.Navigate("about:blank");
                    webBrowser.Visible = false;
                    txtRoot.Visible = true;
                    txtRoot.Text = StringTable.GetString("SMBCSNAPIN_NPLEASESELECTA_302");
                }
                else if (bReport)
                {
                    // The Tag of a report node is the full file path that InitializeControl
                    // stored.
                    string strPath = curSelNode.Tag as string;
                    webBrowser.Visible = true;
                    txtRoot.Visible = false;

                    // Actions are added in this order: refresh, delete, new window, optional
                    // Notepad, print, print preview, find.
                    Action act = new Action(StringTable.GetString("SMBCSNAPIN_REFRESHREPORT_262"), StringTable.GetString("SMBCSNAPIN_REFRESHREPORT_261"));
                    act.ImageIndex = 38;
                    act.Triggered += new Action.ActionEventHandler(ref_Triggered);
                    m_parentView.SelectionData.ActionsPaneItems.Add(act);

                    act = new Action(StringTable.GetString("SMBCSNAPIN_DELETE_264"), StringTable.GetString("SMBCSNAPIN_DELETE_263"));
                    act.ImageIndex = 21;
                    act.Triggered += new Action.ActionEventHandler(del_Triggered);
                    m_parentView.SelectionData.ActionsPaneItems.Add(act);

                    // new Uri throws on a path it cannot parse; the outer catch then shows the
                    // load error, and the actions that come after this line are not added.
                    webBrowser.Url = new Uri(strPath);
                    webBrowser.Navigate(strPath);

                    act = new Action(StringTable.GetString("SMBCSNAPIN_NEWWINDOW_266"), StringTable.GetString("SMBCSNAPIN_NEWWINDOW_265"));
                    act.ImageIndex = 5;
                    act.Triggered += new Action.ActionEventHandler(new_Triggered);
                    m_parentView.SelectionData.ActionsPaneItems.Add(act);

                    // The Notepad action is offered only when the path exists as a file. A failing
                    // existence check just leaves the action out.
                    try
                    {
                        if (System.IO.File.Exists(strPath))
                        {
                            act = new Action(StringTable.GetString("SMBCSNAPIN_OPENINNOTEPAD_267"), StringTable.GetString("SMBCSNAPIN_OPENINNOTEPAD_268"));
                            act.ImageIndex = 5;
                            act.Triggered += new Action.ActionEventHandler(notepad_Triggered);
                            m_parentView.SelectionData.ActionsPaneItems.Add(act);
                        }
                    }
                    catch (Exception)
                    {
                    }

                    act = new Action(StringTable.GetString("SMBCSNAPIN_PRINT_270"), StringTable.GetString("SMBCSNAPIN_PRINT_269"));
                    act.ImageIndex = 5;
                    act.Triggered += new Action.ActionEventHandler(print_Triggered);
                    m_parentView.SelectionData.ActionsPaneItems.Add(act);

                    act = new Action(StringTable.GetString("SMBCSNAPIN_PRINTPREVIEW_272"), StringTable.GetString("SMBCSNAPIN_PRINTPREVIEW_271"));
                    act.ImageIndex = 5;
                    act.Triggered += new Action.ActionEventHandler(printpreview_Triggered);
                    m_parentView.SelectionData.ActionsPaneItems.Add(act);

                    act = new Action(StringTable.GetString("SMBCSNAPIN_FINDINREPORT_274"), StringTable.GetString("SMBCSNAPIN_FINDINREPORT_273"));
                    act.ImageIndex = 5;
                    act.Triggered += new Action.ActionEventHandler(findReport_Triggered);
                    m_parentView.SelectionData.ActionsPaneItems.Add(act);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(StringTable.GetString("SMBCSNAPIN_FAILEDTOLOADTH_55") + StringTable.GetString("SMBCSNAPIN_DETAILS_137") + ex.Message,
                                StringTable.GetString("SMBCSNAPIN_SNAPMANAGERREP_290"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Shows the wait cursor around Find and reports any exception together with its stack
        /// trace.
        /// </summary>
        public void findReport_Triggered(object sender, ActionEventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                Find();
            }
            catch (Exception ex)
            {
                MessageBox.Show(StringTable.GetString("SMBCSNAPIN_FAILEDTOINVOKE_145") + StringTable.GetString("SMBCSNAPIN_DETAILS_137") + ex.Message + StringTable.GetString("SMBCSNAPIN_NSTACKTRACE_326") + ex.StackTrace,
                                StringTable.GetString("SMBCSNAPIN_SNAPAMANAGERRE_325"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Opens the browser's own print dialog for the report now loaded in it.
        /// </summary>
        private void print_Triggered(object sender, ActionEventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                webBrowser.ShowPrintDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format(StringTable.GetString("SMBCSNAPIN_FAILEDTOINVOKE_56")),
                                ex.Message,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void printpreview_Triggered(object sender, ActionEventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                webBrowser.ShowPrintPreviewDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(StringTable.GetString("SMBCSNAPIN_FAILEDTOINVOKE_57") + StringTable.GetString("SMBCSNAPIN_DETAILS_137") + ex.Message,
                                StringTable.GetString("SMBCSNAPIN_SNAPMANAGERREP_290"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Works only on nodes whose Tag is a path string, so the root and folder nodes are
        /// ignored. A path that turns out to be a directory rebuilds the whole tree; any other path
        /// is reloaded in the browser.
        /// </summary>
        private void ref_Triggered(object sender, ActionEventArgs e)
        {
            try
            {
               
                Cursor.Current = Cursors.WaitCursor;
                TreeNode curSelNode = treeRp.SelectedNode;

                if (curSelNode == null || curSelNode.Tag == null)
                {
                    return;
                }

                string strReport = curSelNode.Tag as string;
                if (strReport == null)
                {
                    return;
                }

                if (System.IO.Directory.Exists(strReport) == true)
                {
                    InitializeControl();
                    return;
                }

                webBrowser.Url = new Uri(strReport);
                webBrowser.Navigate(strReport);
            }
            catch (Exception ex)
            {
                MessageBox.Show(StringTable.GetString("SMBCSNAPIN_FAILEDTOLOADTH_59") + StringTable.GetString("SMBCSNAPIN_DETAILS_137") + ex.Message,
                                StringTable.GetString("SMBCSNAPIN_SNAPMANAGERREP_290"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Rebuilds the tree. Any exception that escapes InitializeControl is reported here.
        /// </summary>
        private void refresh_Triggered(object sender, ActionEventArgs e)
        {
            try
            {
               InitializeControl();
            }
            catch (Exception ex)
            {
                MessageBox.Show(StringTable.GetString("SMBCSNAPIN_FAILEDTOLOADTH_143") + StringTable.GetString("SMBCSNAPIN_DETAILS_137") + ex.Message,
                                StringTable.GetString("SMBCSNAPIN_SNAPMANAGERREP_290"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Recursively removes strPath and everything under it. Files go first, then subfolders,
        /// depth first, so each Directory.Delete call, which is not recursive, finds its folder
        /// empty. The first failure stops the walk and throws to the caller, leaving whatever has
        /// not yet been deleted in place.
        /// </summary>
        public void Delete(string strPath)
        {
           string[] strDirs= System.IO.Directory.GetDirectories(strPath);
           string[] strFiles = System.IO.Directory.GetFiles(strPath);

           foreach (string strFile in strFiles)
           {
               System.IO.File.Delete(strFile);
           }

           foreach (string strDir in strDirs)
           {
               Delete(strDir);
           }

           System.IO.Directory.Delete(strPath);
        }


        /// <summary>
        /// Empties strPath but keeps the folder itself: its files are deleted, and each subfolder
        /// is removed whole through Delete. For a folder holding a.txt and sub\b.txt, both files
        /// and sub are gone afterwards, and strPath remains as an empty folder.
        /// </summary>
        public void DeleteEx(string strPath)
        {
            string[] strDirs = System.IO.Directory.GetDirectories(strPath);
            string[] strFiles = System.IO.Directory.GetFiles(strPath);

            foreach (string strFile in strFiles)
            {
                System.IO.File.Delete(strFile);
            }

            foreach (string strDir in strDirs)
            {
                Delete(strDir);
            }
        }

     
        /// <summary>
        /// Deletes the selected folder's contents or the selected report file after a Yes/No
        /// confirmation. A node with no parent (the root) returns at once, and the root check below
        /// covers the same case by Tag type.
        /// </summary>
        private void del_Triggered(object sender, ActionEventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                TreeNode curSelNode = treeRp.SelectedNode;

                if (curSelNode == null || curSelNode.Tag == null || curSelNode.Parent == null)
                {
                    return;
                }

                bool bRoot, bDirectory, bReport;
                bRoot = bDirectory = bReport = false;
                GetReportContext(curSelNode, out bRoot, out bDirectory, out bReport);

                if (bRoot)
                {
                    return;
                }

                 if (MessageBox.Show(StringTable.GetString("SMBCSNAPIN_AREYOUSUREYOUW_300"), StringTable.GetString("SMBCSNAPIN_SNAPMANAGERREP_290"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                 {
                     if (bDirectory)
                     {
                         SMReportDirectoryInfo smInfo = curSelNode.Tag as SMReportDirectoryInfo;
                         if (smInfo == null || smInfo.lstRepDir == null)
                         {
                             return;
                         }

                         // A folder node may merge same-named folders from several servers. Each
                         // path is emptied on its own, and a failure on one path is ignored so the
                         // rest are still tried.
                         foreach (string strDir in smInfo.lstRepDir)
                         {
                             try
                             {
                                 DeleteEx(strDir);
                             }
                             catch (Exception)
                             {
                             }
                         }

                         if (curSelNode.Nodes != null)
                         {
                             // The folder node stays in the tree with no children, matching the
                             // emptied folders on disk.
                             curSelNode.Nodes.Clear();
                         }
                     }
                     else
                     {
                         // The file is deleted before the node is removed. If File.Delete throws,
                         // the node stays, and the catch rebuilds the tree from disk.
                         string strSel = curSelNode.Tag as string;
                         System.IO.File.Delete(strSel);

                         if (curSelNode.Parent != null)
                         {
                             curSelNode.Parent.Nodes.Remove(curSelNode);
                         }
                     }
                 }
                 else
                 {
                     return;
                 }
            }
            catch (Exception ex)
            {
                MessageBox.Show(StringTable.GetString("SMBCSNAPIN_DELETIONOFREPO_146") + StringTable.GetString("SMBCSNAPIN_DETAILS_137") + ex.Message,
                                StringTable.GetString("SMBCSNAPIN_SNAPMANAGERREP_290"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Rebuilding after a failed delete makes the tree match what is actually left on
                // disk.
                InitializeControl();
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Picks a folder node's icon from its own text. The search is case-sensitive and the first
        /// match wins, so a folder named "BackupRestore" gets index 15. Text matching none of the
        /// words keeps the default 15. The indices point into the image strip loaded in
        /// SMEReportsCtrl_Load.
        /// </summary>
        private void SetImageIndexEx(TreeNode node)
        {
            try
            {
                if (node == null)
                {
                    return;
                }

                node.ImageIndex = 15;
                node.SelectedImageIndex = 15;

                if (node.Text.IndexOf("Backup") != -1)
                {
                    node.ImageIndex = 15;
                    node.SelectedImageIndex = 15;
                }
                else if (node.Text.IndexOf("Restore") != -1)
                {
                    node.ImageIndex = 16;
                    node.SelectedImageIndex = 16;
                }
                else if (node.Text.IndexOf("Config") != -1)
                {
                    node.ImageIndex = 14;
                    node.SelectedImageIndex = 14;
                }
                else if (node.Text.IndexOf("Delete") != -1)
                {
                    node.ImageIndex = 21;
                    node.SelectedImageIndex = 21;
                }
                else if (node.Text.IndexOf("Debug") != -1)
                {
                    node.ImageIndex = 34;
                    node.SelectedImageIndex = 34;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same mapping as SetImageIndexEx, but for a report node, based on its parent folder's
        /// text. A report under "Restore" gets 16, for example. Nodes without a parent are left
        /// unchanged.
        /// </summary>
        private void SetImageIndex(TreeNode node)
        {
            try
            {
                if (node == null)
                {
                    return;
                }

                if (node.Parent == null)
                {
                    return;
                }


                node.ImageIndex = 15;
                node.SelectedImageIndex = 15;

                if (node.Parent.Text.IndexOf("Backup") != -1)
                {
                    node.ImageIndex = 15;
                    node.SelectedImageIndex = 15;
                }
                else if (node.Parent.Text.IndexOf("Restore") != -1)
                {
                    node.ImageIndex = 16;
                    node.SelectedImageIndex = 16;
                }
                else if (node.Parent.Text.IndexOf("Config") != -1)
                {
                    node.ImageIndex = 14;
                    node.SelectedImageIndex = 14;
                }
                else if (node.Parent.Text.IndexOf("Delete") != -1)
                {
                    node.ImageIndex = 21;
                    node.SelectedImageIndex = 21;
                }
                else if (node.Parent.Text.IndexOf("Debug") != -1)
                {
                    node.ImageIndex = 34;
                    node.SelectedImageIndex = 34;
                }

                return;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns the server names whose report shares should be listed. An empty or null server
        /// gives an empty list, and the tree then holds only the root. If no proxy or channel can
        /// be made, the list holds strServer alone. If the host info is missing, of an undefined
        /// type, or has no node list, it holds data.strServer. Otherwise it holds the host's node
        /// list. Any exception falls through to a single data.strServer entry.
        /// </summary>
        public List<string> GetNodes(string strServer)
        {
            SMBCConfigSvcProxy proxy = null;
            List<string> lstNodes = new List<string>();
            if (String.IsNullOrEmpty(strServer) == true)
            {
                return lstNodes;
            }

            try
            {
                // The finally block disposes this proxy on every path out of the try, including
                // the early returns.
                proxy = SMBCConfigProxyFactory.GetInstanceEx(strServer);
                if (proxy == null || proxy.channel == null)
                {
                    lstNodes.Add(strServer);
                    return lstNodes;
                }

                SMHost HostInformation = null;
                proxy.channel.GetHostInfo(out HostInformation);
                if (HostInformation == null || !Enum.IsDefined(typeof(SMHostType), HostInformation.eHostType) ||
                    HostInformation.hostData == null || HostInformation.hostData.lstNodes == null)
                {
                    lstNodes.Add(data.strServer);
                }
                else
                {
                    lstNodes.AddRange(HostInformation.hostData.lstNodes);
                }

                return lstNodes;
            }
            catch (Exception)
            {
            }
            finally
            {
                if (proxy != null)
                {
                    proxy.Dispose();
                    proxy = null;
                }
            }

            lstNodes.Add(data.strServer);
            return lstNodes;
        }

        /// <summary>
        /// Used with Invoke to re-run InitializeControl on the UI thread when a watcher event calls
        /// it from another thread.
        /// </summary>
        public delegate void InitializeControlDelegate();
        /// <summary>
        /// Rebuilds the whole report tree from disk: a root node, one folder node per distinct
        /// subfolder name across all report shares, and one leaf per file. Selecting the root at
        /// the end raises AfterSelect, which resets the Actions pane and the viewer.
        /// </summary>
        public void InitializeControl()
        {
            try
            {

                if (this.InvokeRequired)
                {
                    // Invoke blocks until the UI-thread call has finished, and the return keeps
                    // the worker thread from touching the controls itself.
                    this.Invoke(new InitializeControlDelegate(this.InitializeControl));
                    return;
                }

                treeRp.Nodes.Clear();
                Cursor.Current = Cursors.WaitCursor;
                treeRp.Nodes.Clear();

                if (data == null)
                {
                    return;
                }

                string strReportFolder = data.strReportFolder;
                TreeNode RootNode = treeRp.Nodes.Add(StringTable.GetString("SMBCSNAPIN_SNAPMANAGERREPORTS_422"));
                RootNode.ImageIndex = 5;
                RootNode.SelectedImageIndex = 5;
                List<string> lstNodes = GetNodes(data.strServer);
                // The List<string> Tag is what marks this node as the root for GetReportContext
                // and del_Triggered.
                RootNode.Tag = lstNodes;//Set the tag to List<string>
                data.lstNodes = lstNodes;
                foreach (string strServer in lstNodes)
                {
                    // Each node's share is computed from its name; shares that do not exist or
                    // have no subfolders are skipped without any error.
                    strReportFolder = SMBCPlansNode.GetReportShare(strServer);
                    if (Directory.Exists(strReportFolder) == false)
                    {
                        continue;
                    }

                    string[] strDirs = Directory.GetDirectories(strReportFolder);
                    if (strDirs == null || strDirs.Length <= 0)
                    {
                        continue;
                    }

                    foreach (string strDir in strDirs)
                    {
                        // Takes the last path segment as the folder name. For
                        // "\\srv\reports\Backup" the split yields "Backup".
                        string[] strDirNames = strDir.Split("\\/".ToCharArray());
                        if (strDirNames == null || strDirNames.Length <= 0)
                        {
                            continue;
                        }

                        string strDirName = strDirNames[strDirNames.Length - 1];
                        // Insert matches names case-insensitively, so "Backup" folders on two
                        // nodes share one tree node, and the branch below appends the second path
                        // to its SMReportDirectoryInfo.
                        TreeNode node = Insert(RootNode, strDirName);

                        if (node != null)
                        {
                            if (node.Tag == null || !(node.Tag is SMReportDirectoryInfo))
                            {
                                SMReportDirectoryInfo smInfo = new SMReportDirectoryInfo();
                                smInfo.lstRepDir.Add(strDir);
                                node.Tag = smInfo;
                            }
                            else
                            {
                                (node.Tag as SMReportDirectoryInfo).Add(strDir);
                            }

                            // Runs each time a path is merged in; the result depends only on the
                            // node text, so repeating it changes nothing.
                            SetImageIndexEx(node);

                            string[] strFiles = Directory.GetFiles(strDir);
                            foreach (string strFile in strFiles)
                            {
                                // Leaves show the file name, with a trailing ".txt" removed:
                                // "\\srv\reports\Backup\job1.txt" is shown as "job1". Other
                                // extensions stay visible. The Tag keeps the full path.
                                string[] strFieldNames = strFile.Split("\\/".ToCharArray());
                                if (strFieldNames == null || strFieldNames.Length <= 0)
                                {
                                    continue;
                                }

                                string strFieldName = strFieldNames[strFieldNames.Length - 1];
                                if (strFieldName.EndsWith(".txt"))
                                {
                                    strFieldName = strFieldName.Substring(0, strFieldName.Length - ".txt".Length);
                                }
                                // Files from merged folders are all added under the same node, so
                                // two servers each holding job1.txt give two "job1" leaves.
                                TreeNode nodeFile = node.Nodes.Add(strFieldName);
                                nodeFile.Tag = strFile;
                                SetImageIndex(nodeFile);
                            }
                        }
                    }
                }

                if (treeRp.Nodes != null && treeRp.Nodes.Count > 0)
                {
                    treeRp.Nodes[0].Expand();
                    // Selecting the root raises AfterSelect, which hides the browser and shows the
                    // prompt text.
                    treeRp.SelectedNode = treeRp.Nodes[0];
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(StringTable.GetString("SMBCSNAPIN_FAILEDTOINITIA_147") + StringTable.GetString("SMBCSNAPIN_DETAILS_137") + ex.Message,
                                StringTable.GetString("SMBCSNAPIN_SNAPMANAGERREP_290"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Returns the child of node whose text equals strNode ignoring case, and adds one if there
        /// is none. A null name is treated as an empty string. On any exception it returns null,
        /// and the caller then skips that folder.
        /// </summary>
        public TreeNode Insert(TreeNode node, string strNode)
        {
            try
            {
                if (strNode == null)
                {
                    strNode = string.Empty;
                }

                // When there are no children yet, the node is added directly without a search.
                if (node.Nodes == null || node.Nodes.Count <= 0)
                {
                    TreeNode nodeNew = node.Nodes.Add(strNode);
                    return nodeNew;
                }


                foreach (TreeNode subnode in node.Nodes)
                {
                    if (subnode.Text.ToLower() == strNode.ToLower())
                    {
                        return subnode;
                    }
                }

                return node.Nodes.Add(strNode);
            }
            catch (Exception)
            {
                return null;
            }
            catch
            {
                return null;
            }

        }

        /// <summary>
        /// A right click opens the MMC context menu at the click point, converted to screen
        /// coordinates with this control's PointToScreen. Failures are ignored so a click can never
        /// raise an error dialog.
        /// </summary>
        private void Report_MouseClick(object sender, MouseEventArgs e)
        {
            try
            {
            if (e.Button == MouseButtons.Right)
            {
                {
                    m_parentView.ShowContextMenu(this.PointToScreen(e.Location), true);
                }
            }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Opens the selected report in Notepad as a separate process. A missing selection, or a
        /// folder or root node, gets an information prompt instead.
        /// </summary>
        private void notepad_Triggered(object sender, ActionEventArgs e)
        {
            try
            {
                TreeNode curSelNode = treeRp.SelectedNode;
                if (curSelNode == null || curSelNode.Tag == null)
                {
                    MessageBox.Show(StringTable.GetString("SMBCSNAPIN_PLEASESELECTAN_301"), 
                                StringTable.GetString("SMBCSNAPIN_SNAPMANAGERREP_290"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                string strSel = curSelNode.Tag as string;
                if (strSel == null)
                {
                    MessageBox.Show(StringTable.GetString("SMBCSNAPIN_PLEASESELECTAN_301"),
                                StringTable.GetString("SMBCSNAPIN_SNAPMANAGERREP_290"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                System.Diagnostics.Process newProcess = new System.Diagnostics.Process();
                newProcess.StartInfo.FileName = "notepad.exe";
                // Any quotes are removed from the path before it is wrapped in quotes, so a path
                // with spaces reaches Notepad as one argument.
                newProcess.StartInfo.Arguments = "\"" + strSel.Replace("\"", string.Empty) + "\"";
                newProcess.Start();
            }
            catch (Exception ex)
            {
                MessageBox.Show(StringTable.GetString("SMBCSNAPIN_FAILEDTOLOADTH_144") + StringTable.GetString("SMBCSNAPIN_DETAILS_137") + ex.Message,
                                StringTable.GetString("SMBCSNAPIN_SNAPMANAGERREP_290"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Opens the selected report in its own SMBCReportViewer window, shown through ShowAsynch.
        /// Only report nodes, whose Tag is a path string, are accepted.
        /// </summary>
        private void new_Triggered(object sender, ActionEventArgs e)
        {
            try
            {
                TreeNode curSelNode = treeRp.SelectedNode;
                if (curSelNode == null || curSelNode.Tag == null)
                {
                    MessageBox.Show(StringTable.GetString("SMBCSNAPIN_PLEASESELECTAN_301"),
                                StringTable.GetString("SMBCSNAPIN_SNAPMANAGERREP_290"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                string strSel = curSelNode.Tag as string;
                if (strSel == null)
                {
                    MessageBox.Show(StringTable.GetString("SMBCSNAPIN_PLEASESELECTAN_301"),
                                StringTable.GetString("SMBCSNAPIN_SNAPMANAGERREP_290"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                SMBCReportViewer viewer = new SMBCReportViewer();

                viewer.m_strPath = strSel;
                viewer.webBrowser.Url = new Uri(strSel);
                viewer.ShowAsynch();
            }
            catch (Exception ex)
            {
                MessageBox.Show(StringTable.GetString("SMBCSNAPIN_FAILEDTOLOADTH_144") + StringTable.GetString("SMBCSNAPIN_DETAILS_137") + ex.Message,
                                StringTable.GetString("SMBCSNAPIN_SNAPMANAGERREP_290"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void panel1_Paint(object sender, PaintEventArgs e)
        {

        }

        private void panel4_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// Builds the tree's icon list from an image strip embedded in the SMEUISnapin assembly.
        /// The strip is cut into images of the list's default size, and the ImageIndex values set
        /// elsewhere count along that strip. If loading fails, the tree has no image list and nodes
        /// show no icons.
        /// </summary>
        private void SMEReportsCtrl_Load(object sender, EventArgs e)
        {
            try
            {
                Bitmap myBitmap = new Bitmap(typeof(SMESnapIn).Assembly.GetManifestResourceStream("SMEUISnapin.SMEImageList.bmp"));

                treeRp.ImageList = new ImageList();
                // Pixels of pure green in the strip become transparent.
                Color ColorTransparent = Color.FromArgb(0, 255, 0);
                treeRp.ImageList.TransparentColor = ColorTransparent;
                treeRp.ImageList.Images.AddStrip(myBitmap);
            }
            catch (Exception ex)
            {
                MessageBox.Show(StringTable.GetString("SMBCSNAPIN_FAILEDTOLOADTH_143") + StringTable.GetString("SMBCSNAPIN_DETAILS_137") + ex.Message,
                                StringTable.GetString("SMBCSNAPIN_SNAPMANAGERREP_290"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Ticking the box starts the five-second browser refresh, and clearing it stops the timer.
        /// </summary>
        private void checkAuto_CheckedChanged(object sender, EventArgs e)
        {
            if (checkAuto.Checked == true)
            {
                m_Clock.Start();
            }
            else
            {
                m_Clock.Stop();
            }
        }

        public void Find()
        {
        }

        /// <summary>
        /// Returns the browser's current HTML document, or null after showing an error if reading
        /// it throws.
        /// </summary>
        private HtmlDocument GetDocument()
        {
            try
            {
                HtmlDocument oDoc = webBrowser.Document;

                return oDoc;
            }
            catch (Exception ex)
            {
                MessageBox.Show(StringTable.GetString("SMBCSNAPIN_FAILEDTOLOADTH_142") + StringTable.GetString("SMBCSNAPIN_DETAILS_137") + ex.Message + StringTable.GetString("SMBCSNAPIN_NSTACKTRACE_326") + ex.StackTrace,
                                StringTable.GetString("SMBCSNAPIN_SNAPMANAGERREP_290"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return null;
        }

    }
}
