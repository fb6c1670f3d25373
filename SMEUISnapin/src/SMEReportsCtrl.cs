/*
 * Shows the report files under the agent's report folder as a tree, and the chosen report in an
 * embedded browser, inside a management console form view. The console first calls Initialize,
 * which stores the parent view and takes the agent from its scope node. InitializeControl then
 * reads the folder, builds a root node, one node per subfolder and one per file inside each
 * subfolder, and selects the root. Each selection rebuilds the actions pane for the chosen node,
 * and the action handlers read the path kept in the selected node's Tag to refresh, delete, print,
 * search or open the report. A five second timer reloads the browser while the auto checkbox is
 * ticked, and the file watcher's Deleted event rebuilds the tree.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Diagnostics;
using System.Drawing;

namespace SMEUISnapin
{
    /// <summary>
    /// Form view control that shows the report tree and the selected report.
    /// </summary>
    public class SMEReportsCtrl : UserControl, Microsoft.ManagementConsole.IFormViewControl, System.Collections.IComparer
    {
        /// <summary>
        /// Set by Initialize from the form view the console passes in. Every handler that edits the
        /// actions pane or shows the context menu goes through it, so those handlers expect
        /// Initialize to have run first.
        /// </summary>
        private SMEReportsView m_parentView = null;
        /// <summary>
        /// Agent taken from the scope node in Initialize. InitializeControl reads the report folder
        /// path from it and leaves the tree empty while this is null.
        /// </summary>
        public SMEAgent m_Agent = null;
        private System.ComponentModel.IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private Panel panel1;
        private Panel panel2;
        private Panel panel4;
        private Label labelBk1;
        private Label labelBk2;
        private SplitContainer splitContainer1;
        private TreeView treeRp;
        private WebBrowser webBrowser;
        /// <summary>
        /// Command group identifier passed to IOleCommandTarget.Exec in Find, together with the
        /// MiscCommandTarget.Find command number.
        /// </summary>
        private Guid cmdGuid = new Guid("ED016940-BD5B-11CF-BA4E-00C04FD70816");
        /// <summary>
        /// A Windows Forms timer, so Tick runs on the UI thread. checkAuto starts and stops it, and
        /// each tick reloads the browser's current page.
        /// </summary>
        public Timer m_Clock = new Timer();
        private CheckBox checkAuto;
        /// <summary>
        /// Follows the report folder and its subfolders once InitializeControl sets Path. The
        /// constructor hooks only its Deleted event, which can arrive on a worker thread; that is
        /// why InitializeControl marshals itself with Invoke.
        /// </summary>
        public FileSystemWatcher m_Watcher = new FileSystemWatcher();
        private Label label1;
        private RichTextBox txtRoot;
        private PictureBox pictureBox1;

        public SMEReportsCtrl()
        {
            // Sets the string table's culture before any handler looks up label, action or message
            // text in SMEStrings.StringTable.
            SMEStrings.StringTable.InitializeCulture(null);
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // Every change of selected node runs treeRp_AfterSelect, which decides both what the
            // browser shows and which actions the pane offers.
            treeRp.AfterSelect += new TreeViewEventHandler(treeRp_AfterSelect);
            // 5 * 1000 gives 5000 milliseconds, so auto refresh reloads the page every five
            // seconds.
            m_Clock.Interval = 5 * 1000;
            m_Clock.Tick += new EventHandler(m_Clock_Tick);
            // When the watcher reports a deletion, the whole tree is rebuilt, which also moves the
            // selection back to the root.
            m_Watcher.Deleted += new FileSystemEventHandler(m_Watcher_Changed);
            treeRp.MouseClick += new MouseEventHandler(Report_MouseClick);

            // With a sorter assigned, the TreeView orders sibling nodes through Compare below as
            // they are added, so timestamped folders and reports appear newest first.
            this.treeRp.TreeViewNodeSorter = this;
        }

        // 此类对树中节点名称进行排序
        public int Compare(object treeNode1, object treeNode2)
        {
            // 将接收的参数强制转换为 TreeNode 对象
            TreeNode tnTreeNode1 = treeNode1 as TreeNode;
            TreeNode tnTreeNode2 = treeNode2 as TreeNode;
            // Both values start as the default DateTime, which is the minimum value, and keep it
            // when parsing fails. ParseExact runs in order: if the first text fails, the second is
            // never parsed, both stay equal and the result is 0. If only the second fails, the
            // first node sorts ahead of it.
            DateTime dt1 = new DateTime();
            DateTime dt2 = new DateTime();
            string s1 = tnTreeNode1.Text;
            string s2 = tnTreeNode2.Text;
            // Names must hold month-day-year, an underscore, then hours, minutes and seconds
            // separated by dots. The null provider makes ParseExact use the current culture's
            // format information.
            string format = "MM-dd-yyyy_HH.mm.ss";
            try
            {
                dt1 = DateTime.ParseExact(s1, format, null);
                dt2 = DateTime.ParseExact(s2, format, null);
            }
            catch
            {
            }
            // The arguments are swapped, dt2 against dt1, so the order is descending: when the
            // first node's time is later, the result is negative and that node is placed first.
            int result = DateTime.Compare(dt2, dt1);
            return result;
        }

        private void m_Watcher_Changed(object sender, FileSystemEventArgs e)
        {
            InitializeControl();
        }

        private void m_Clock_Tick(object sender, EventArgs e)
        {
            // Reloads the page the browser currently shows, so changes to the displayed report
            // file appear without selecting its node again.
            webBrowser.Refresh();
        }

        private void treeRp_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // Nodes without a string Tag carry no path; for them the view and actions pane are
                // left as they were.
                TreeNode tn = treeRp.SelectedNode;
                if (tn == null || tn.Tag == null)
                {
                    return;
                }
                String strPath = tn.Tag as String;
                if (strPath == null)
                {
                    return;
                }
                ((Microsoft.ManagementConsole.View)m_parentView).SelectionData.DisplayName = tn.Text;
                ((Microsoft.ManagementConsole.View)m_parentView).SelectionData.Update(((Microsoft.ManagementConsole.View)m_parentView).SelectionData.DisplayName, false, null, null);
                ((Microsoft.ManagementConsole.View)m_parentView).SelectionData.ActionsPaneItems.Clear();
                ((Microsoft.ManagementConsole.View)m_parentView).SelectionData.EnabledStandardVerbs = Microsoft.ManagementConsole.StandardVerbs.Refresh;

                // The pane was cleared above, so each selection starts from an empty action list.
                // Folder nodes, the root included, get no report view: the browser is blanked and
                // hidden, and the text box shows a prompt instead. Only subfolders, which have a
                // parent, get the Delete All action; the root gets none.
                if (Directory.Exists(strPath))
                {
                    if (tn.Parent != null)
                    {
                        Microsoft.ManagementConsole.Action action = new Microsoft.ManagementConsole.Action(SMEStrings.StringTable.GetString("SMEUISNAPIN_DELETEALL_4245"), SMEStrings.StringTable.GetString("SMEUISNAPIN_DELETEALL_4245"));
                        action.ImageIndex = (int)SMEUISnapinImageList.DELETE;
                        action.Triggered += new Microsoft.ManagementConsole.Action.ActionEventHandler(del_Triggered);
                        ((Microsoft.ManagementConsole.View)m_parentView).SelectionData.ActionsPaneItems.Add(action);
                    }
                    webBrowser.Navigate("about:blank");
                    webBrowser.Visible = false;
                    txtRoot.Visible = true;
                    txtRoot.Text = SMEStrings.StringTable.GetString("SMEUISNAPIN_NPLEASESELECTA_1981");

                    return;
                }
                // For a file node the browser replaces the prompt. Actions are added in this
                // order: Refresh, Delete, New Window, Notepad when the file exists, Print, Print
                // Preview and Find.
                webBrowser.Visible = true;
                txtRoot.Visible = false;
                Microsoft.ManagementConsole.Action actionEx = new Microsoft.ManagementConsole.Action(SMEStrings.StringTable.GetString("SMEUISNAPIN_REFRESHREPORT_1085"), SMEStrings.StringTable.GetString("SMEUISNAPIN_REFRESHREPORT_1086"));
                actionEx.ImageIndex = (int)SMEUISnapinImageList.REFRESH;
                actionEx.Triggered += new Microsoft.ManagementConsole.Action.ActionEventHandler(ref_Triggered);
                ((Microsoft.ManagementConsole.View)m_parentView).SelectionData.ActionsPaneItems.Add(actionEx);

                actionEx = new Microsoft.ManagementConsole.Action(SMEStrings.StringTable.GetString("SMEUISNAPIN_DELETE_3159"), SMEStrings.StringTable.GetString("SMEUISNAPIN_DELETE_1087"));
                actionEx.ImageIndex = (int)SMEUISnapinImageList.DELETE;
                actionEx.Triggered += new Microsoft.ManagementConsole.Action.ActionEventHandler(del_Triggered);
                ((Microsoft.ManagementConsole.View)m_parentView).SelectionData.ActionsPaneItems.Add(actionEx);

                // new Uri throws for a path it cannot parse, such as a relative one. The outer
                // catch then shows the error, and the Refresh and Delete actions already added
                // stay in the pane.
                webBrowser.Url = new Uri(strPath);
                webBrowser.Navigate(strPath);

                actionEx = new Microsoft.ManagementConsole.Action(SMEStrings.StringTable.GetString("SMEUISNAPIN_NEWWINDOW_3160"), SMEStrings.StringTable.GetString("SMEUISNAPIN_NEWWINDOW_1088"));
                actionEx.ImageIndex = (int)SMEUISnapinImageList.EXPLORE;
                actionEx.Triggered += new Microsoft.ManagementConsole.Action.ActionEventHandler(new_Triggered);
                ((Microsoft.ManagementConsole.View)m_parentView).SelectionData.ActionsPaneItems.Add(actionEx);
                // A failure while checking the file only leaves out the Notepad action; the
                // remaining actions are still added.
                try
                {
                    if (File.Exists(strPath))
                    {
                        actionEx = new Microsoft.ManagementConsole.Action(SMEStrings.StringTable.GetString("SMEUISNAPIN_OPENINNOTEPAD_3161"), SMEStrings.StringTable.GetString("SMEUISNAPIN_OPENINNOTEPAD_1089"));
                        actionEx.ImageIndex = (int)SMEUISnapinImageList.EXPLORE;
                        actionEx.Triggered += new Microsoft.ManagementConsole.Action.ActionEventHandler(notepad_Triggered);
                        ((Microsoft.ManagementConsole.View)m_parentView).SelectionData.ActionsPaneItems.Add(actionEx);
                    }
                }
                catch (Exception)
                {
                }
                actionEx = new Microsoft.ManagementConsole.Action(SMEStrings.StringTable.GetString("SMEUISNAPIN_PRINT_3162"), SMEStrings.StringTable.GetString("SMEUISNAPIN_PRINT_1090"));
                actionEx.ImageIndex = (int)SMEUISnapinImageList.EXPLORE;
                actionEx.Triggered += new Microsoft.ManagementConsole.Action.ActionEventHandler(print_Triggered);
                ((Microsoft.ManagementConsole.View)m_parentView).SelectionData.ActionsPaneItems.Add(actionEx);

                actionEx = new Microsoft.ManagementConsole.Action(SMEStrings.StringTable.GetString("SMEUISNAPIN_PRINTPREVIEW_3163"), SMEStrings.StringTable.GetString("SMEUISNAPIN_PRINTPREVIEW_1091"));
                actionEx.ImageIndex = (int)SMEUISnapinImageList.EXPLORE;
                actionEx.Triggered += new Microsoft.ManagementConsole.Action.ActionEventHandler(printpreview_Triggered);
                ((Microsoft.ManagementConsole.View)m_parentView).SelectionData.ActionsPaneItems.Add(actionEx);

                actionEx = new Microsoft.ManagementConsole.Action(SMEStrings.StringTable.GetString("SMEUISNAPIN_FINDINREPORT_3164"), SMEStrings.StringTable.GetString("SMEUISNAPIN_FINDINREPORT_1092"));
                actionEx.ImageIndex = (int)SMEUISnapinImageList.EXPLORE;
                actionEx.Triggered += new Microsoft.ManagementConsole.Action.ActionEventHandler(findReport_Triggered);
                ((Microsoft.ManagementConsole.View)m_parentView).SelectionData.ActionsPaneItems.Add(actionEx);
            }
            catch (Exception ex)
            {
                // A failure while building the pane or loading the page is reported in a message
                // box; finally still restores the cursor.
                MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_FAILEDTOLOADTHE_1756") + SMEStrings.StringTable.GetString("SMEUISNAPIN_DETAILS_650") + ex.Message, SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Public entry point for the Find action. Find shows its own message on failure, so this
        /// outer catch only covers anything Find lets through.
        /// </summary>
        public void findReport_Triggered(object sender, Microsoft.ManagementConsole.ActionEventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                Find();
            }
            catch (Exception ex)
            {
                MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_FAILEDTOINVOKET_1757") + SMEStrings.StringTable.GetString("SMEUISNAPIN_DETAILS_651") + ex.Message + "\n" + SMEStrings.StringTable.GetString("SMEUISNAPIN_STACKTRACE_439") + ex.StackTrace, SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Opens the browser's print dialog for the loaded report and shows any error in a message
        /// box.
        /// </summary>
        private void print_Triggered(object sender, Microsoft.ManagementConsole.ActionEventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                webBrowser.ShowPrintDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_FAILEDTOINVOKET_1758") + SMEStrings.StringTable.GetString("SMEUISNAPIN_DETAILS_652") + ex.Message, SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }
        /// <summary>
        /// Opens the browser's print preview for the loaded report and shows any error in a message
        /// box.
        /// </summary>
        private void printpreview_Triggered(object sender, Microsoft.ManagementConsole.ActionEventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                webBrowser.ShowPrintPreviewDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_FAILEDTOINVOKET_1759") + SMEStrings.StringTable.GetString("SMEUISNAPIN_DETAILS_653") + ex.Message, SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Refresh action: on a folder node it rebuilds the whole tree from disk, and on a file
        /// node it loads the same path into the browser again.
        /// </summary>
        private void ref_Triggered(object sender, Microsoft.ManagementConsole.ActionEventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                TreeNode tn = treeRp.SelectedNode;
                if (tn == null || tn.Tag == null)
                {
                    return;
                }
                String strPath = tn.Tag as String;
                if (strPath == null)
                {
                    return;
                }
                if (Directory.Exists(strPath))
                {
                    InitializeControl();
                    return;
                }
                webBrowser.Url = new Uri(strPath);
                webBrowser.Navigate(strPath);
            }
            catch (Exception ex)
            {
                MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_FAILEDTOLOADTHE_1756") + SMEStrings.StringTable.GetString("SMEUISNAPIN_DETAILS_654") + ex.Message, SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Rebuilds the tree from disk. InitializeControl catches its own errors, so this message
        /// only covers what escapes it.
        /// </summary>
        private void refresh_Triggered(object sender, Microsoft.ManagementConsole.ActionEventArgs e)
        {
            try
            {
                InitializeControl();
            }
            catch (Exception ex)
            {
                MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_FAILEDTOLOADTHE_1756") + SMEStrings.StringTable.GetString("SMEUISNAPIN_DETAILS_655") + ex.Message, SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// 
        /// 自连接删除文件夹。
        /// 
        /// 文件路径。
        public void Delete(string strPath)
        {
            // Removes the folder at strPath with everything in it: files first, then each
            // subfolder by recursion, and last the now empty folder. A file that cannot be deleted
            // throws and stops the walk, and whatever remains stays on disk.
            string[] strFoldPaths = Directory.GetDirectories(strPath);
            string[] strFilePaths = Directory.GetFiles(strPath);
            foreach (string temp in strFilePaths)
            {
                File.Delete(temp);
            }

            foreach (string temp in strFoldPaths)
            {
                Delete(temp);
            }

            Directory.Delete(strPath);
        }

        /// <summary>
        /// Same walk as Delete, but the folder at strPath is kept. Its files are deleted and each
        /// subfolder is removed whole through Delete, which leaves strPath empty.
        /// </summary>
        public void DeleteEx(string strPath)
        {
            string[] strFoldPaths = Directory.GetDirectories(strPath);
            string[] strFilePaths = Directory.GetFiles(strPath);
            foreach (string temp in strFilePaths)
            {
                File.Delete(temp);
            }

            foreach (string temp in strFoldPaths)
            {
                Delete(temp);
            }
        }

        /// <summary>
        /// Delete action for both folder and file nodes. It runs only after the user answers Yes to
        /// the confirmation; No returns with nothing changed.
        /// </summary>
        private void del_Triggered(object sender, Microsoft.ManagementConsole.ActionEventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                TreeNode tn = treeRp.SelectedNode;
                if (tn == null || tn.Tag == null)
                {
                    return;
                }
                String strPath = tn.Tag as String;
                if (strPath == null)
                {
                    return;
                }
                TreeNode tn2 = tn.Parent;
                if (MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_AREYOUSUREYOUWA_1760"), SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // A folder is emptied but kept, so its node stays and only its child nodes are
                    // cleared. A file is removed from disk and its node is taken out of the
                    // parent's list.
                    if (Directory.Exists(strPath))
                    {
                        DeleteEx(strPath);
                        if (tn.Nodes != null)
                        {
                            tn.Nodes.Clear();
                        }
                    }
                    else
                    {
                        File.Delete(strPath);
                        if (tn2 != null)
                        {
                            tn2.Nodes.Remove(tn);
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
                MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_DELETIONOFREPOR_1761") + SMEStrings.StringTable.GetString("SMEUISNAPIN_DETAILS_656") + ex.Message, SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Part of a folder may already be gone when deletion fails, so the tree is rebuilt
                // from disk rather than patched node by node.
                InitializeControl();
                return;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        #region IFormViewControl Members

        /// <summary>
        /// Called by the console with the owning form view. The cast throws if the view is not an
        /// SMEReportsView, and the catch shows that error. If the scope node is not an
        /// SMEReportsNode, the agent stays null and InitializeControl later builds nothing.
        /// </summary>
        void Microsoft.ManagementConsole.IFormViewControl.Initialize(Microsoft.ManagementConsole.FormView parentSelectionFormView)
        {
            try
            {
                m_parentView = (SMEReportsView)parentSelectionFormView;
                SMEReportsNode node = ((Microsoft.ManagementConsole.View)m_parentView).ScopeNode as SMEReportsNode;
                if (node == null)
                {
                    return;
                }
                m_Agent = node.m_Agent;
                // The header label shows the report title followed by the server name the agent
                // returns.
                labelBk1.Text = SMEStrings.StringTable.GetString("SMEUISNAPIN_REPORTS_1093") + m_Agent.ExchangeServerNameEx();
            }
            catch (Exception ex)
            {
                MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_FAILEDTOLOADTHE_1756") + SMEStrings.StringTable.GetString("SMEUISNAPIN_DETAILS_657") + ex.Message, SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion

        /// <summary>
        /// Lets InitializeControl call itself again on the UI thread through Invoke.
        /// </summary>
        public delegate void InitializeControlDelegate();

        /// <summary>
        /// Picks a folder node's icon from its own text. The default is USER; otherwise the first
        /// keyword found among Backup, Restore, Config, Delete and Debug wins, checked in that
        /// order and case-sensitively. For example, a name containing both Restore and Config gets
        /// the CONTACTS icon, and Debug uses image index 34 directly.
        /// </summary>
        private void SetImageIndexEx(TreeNode node)
        {
            try
            {
                if (node == null)
                {
                    return;
                }
                node.ImageIndex = (int)SMEUISnapinImageList.USER;
                node.SelectedImageIndex = (int)SMEUISnapinImageList.USER;
                if (node.Text.IndexOf("Backup") != -1)
                {
                    node.ImageIndex = (int)SMEUISnapinImageList.USER;
                    node.SelectedImageIndex = (int)SMEUISnapinImageList.USER;
                }
                else if (node.Text.IndexOf("Restore") != -1)
                {
                    node.ImageIndex = (int)SMEUISnapinImageList.CONTACTS;
                    node.SelectedImageIndex = (int)SMEUISnapinImageList.CONTACTS;
                }
                else if (node.Text.IndexOf("Config") != -1)
                {
                    node.ImageIndex = (int)SMEUISnapinImageList.COMPUTER;
                    node.SelectedImageIndex = (int)SMEUISnapinImageList.COMPUTER;
                }
                else if (node.Text.IndexOf("Delete") != -1)
                {
                    node.ImageIndex = (int)SMEUISnapinImageList.DELETE;
                    node.SelectedImageIndex = (int)SMEUISnapinImageList.DELETE;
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
        /// Uses the same keyword rules as SetImageIndexEx, but on a report node it reads the parent
        /// folder's text, so each report shows its folder's icon. A node with no parent keeps its
        /// icon.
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
                node.ImageIndex = (int)SMEUISnapinImageList.USER;
                node.SelectedImageIndex = (int)SMEUISnapinImageList.USER;
                if (node.Parent.Text.IndexOf("Backup") != -1)
                {
                    node.ImageIndex = (int)SMEUISnapinImageList.USER;
                    node.SelectedImageIndex = (int)SMEUISnapinImageList.USER;
                }
                else if (node.Parent.Text.IndexOf("Restore") != -1)
                {
                    node.ImageIndex = (int)SMEUISnapinImageList.CONTACTS;
                    node.SelectedImageIndex = (int)SMEUISnapinImageList.CONTACTS;
                }
                else if (node.Parent.Text.IndexOf("Config") != -1)
                {
                    node.ImageIndex = (int)SMEUISnapinImageList.COMPUTER;
                    node.SelectedImageIndex = (int)SMEUISnapinImageList.COMPUTER;
                }
                else if (node.Parent.Text.IndexOf("Delete") != -1)
                {
                    node.ImageIndex = (int)SMEUISnapinImageList.DELETE;
                    node.SelectedImageIndex = (int)SMEUISnapinImageList.DELETE;
                }
                else if (node.Parent.Text.IndexOf("Debug") != -1)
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
        /// Rebuilds the whole tree from the agent's report folder: a root node tagged with the
        /// folder path, one child per immediate subfolder, and one grandchild per file inside each
        /// subfolder. Files directly in the report folder and folders nested deeper are not listed.
        /// </summary>
        public void InitializeControl()
        {
            try
            {
                // The watcher can call this from a worker thread, where the tree must not be
                // touched. Invoke runs the same method on the UI thread and blocks until it
                // finishes, then this call returns.
                if (InvokeRequired)
                {
                    Invoke(new InitializeControlDelegate(InitializeControl));
                    return;
                }

                treeRp.Nodes.Clear();
                Cursor.Current = Cursors.WaitCursor;
                treeRp.Nodes.Clear();
                if (m_Agent == null)
                {
                    return;
                }
                String strDir = m_Agent.m_Data.strReportFolder;
                TreeNode tn = treeRp.Nodes.Add(SMEStrings.StringTable.GetString("SMEUISNAPIN_SNAPMANAGERREPORTS_3171"));
                tn.Tag = strDir;
                tn.ImageIndex = (int)SMEUISnapinImageList.DOMAIN;
                tn.SelectedImageIndex = (int)SMEUISnapinImageList.DOMAIN;

                // Points the watcher at the folder the tree was built from, subfolders included.
                m_Watcher.Path = strDir;
                m_Watcher.IncludeSubdirectories = true;
                String[] strDirs = Directory.GetDirectories(strDir);
                foreach (String strPath in strDirs)
                {
                    // The last segment after a backslash (or a slash, as Mono gives paths) is the
                    // bare folder name used as the node text.
                    String[] strArray = strPath.Split("\\/".ToCharArray());
                    if (strArray != null && strArray.Length > 0)
                    {
                        // Tag holds the full path. Every handler reads it back from the selected
                        // node to act on that folder or file.
                        TreeNode tn2 = tn.Nodes.Add(strArray[strArray.Length - 1]);
                        tn2.Tag = strPath;
                        SetImageIndexEx(tn2);
                        String[] strFiles = Directory.GetFiles(strPath);
                        foreach (String strFile in strFiles)
                        {
                            String[] strFileName = strFile.Split("\\/".ToCharArray());
                            if (strFileName != null && strFileName.Length > 0)
                            {
                                String strFileEx = strFileName[strFileName.Length - 1];
                                // TrimEnd removes any trailing run of '.', 't' and 'x' characters,
                                // not the suffix as one unit. For a timestamp name ending in
                                // seconds digits then .txt, such as one ending _10.30.45.txt, only
                                // .txt is cut, which leaves a text that Compare can parse.
                                strFileEx = strFileEx.TrimEnd(".txt".ToCharArray());
                                TreeNode tn3 = tn2.Nodes.Add(strFileEx);
                                tn3.Tag = strFile;
                                SetImageIndex(tn3);
                            }
                        }
                    }
                }
                // Expanding and selecting the root raises AfterSelect, which shows the prompt text
                // and offers only the root's actions.
                if (treeRp.Nodes.Count > 0)
                {
                    treeRp.Nodes[0].Expand();
                    treeRp.SelectedNode = treeRp.Nodes[0];
                }
            }
            catch (Exception ex)
            {
                // A missing or unreadable report folder throws here. The message is shown, and the
                // tree keeps whatever nodes were added before the failure.
                MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_FAILEDTOINITIAL_1763") + SMEStrings.StringTable.GetString("SMEUISNAPIN_DETAILS_658") + ex.Message, SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// A right-click on the tree opens the console's context menu at the click point, converted
        /// to screen coordinates; any error is ignored.
        /// </summary>
        private void Report_MouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Right)
                {
                    m_parentView.ShowContextMenu(this.PointToScreen(e.Location), true);
                }
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Starts Notepad as a separate process with the selected node's path as its argument. A
        /// node without a path gets a prompt to select a report instead.
        /// </summary>
        private void notepad_Triggered(object sender, Microsoft.ManagementConsole.ActionEventArgs e)
        {
            try
            {
                TreeNode tn = treeRp.SelectedNode;
                if (tn == null || tn.Tag == null)
                {
                    MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_PLEASESELECTANI_1762"), SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                String strPath = tn.Tag as String;
                if (strPath == null)
                {
                    MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_PLEASESELECTANI_1762"), SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                Process process = new Process();
                process.StartInfo.FileName = "notepad.exe";
                process.StartInfo.Arguments = strPath;
                process.Start();
            }
            catch (Exception ex)
            {
                MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_FAILEDTOLOADTHE_1764") + SMEStrings.StringTable.GetString("SMEUISNAPIN_DETAILS_659") + ex.Message, SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Opens the selected report in a separate SMEReportViewer window, giving it the path and
        /// the page to load before showing it.
        /// </summary>
        private void new_Triggered(object sender, Microsoft.ManagementConsole.ActionEventArgs e)
        {
            try
            {
                TreeNode tn = treeRp.SelectedNode;
                if (tn == null || tn.Tag == null)
                {
                    MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_PLEASESELECTANI_1762"), SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                String strPath = tn.Tag as String;
                if (strPath == null)
                {
                    MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_PLEASESELECTANI_1762"), SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                SMEReportViewer viewer = new SMEReportViewer();
                String strText = string.Empty;
                viewer.m_strPath = strPath;
                viewer.webBrowser.Url = new Uri(strPath);
                viewer.ShowAsynch();
            }
            catch (Exception ex)
            {
                MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_FAILEDTOLOADTHE_1765") + SMEStrings.StringTable.GetString("SMEUISNAPIN_DETAILS_660") + ex.Message, SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Paint handlers wired by the designer; they draw nothing extra.
        /// </summary>
        private void panel1_Paint(object sender, PaintEventArgs e)
        {

        }

        private void panel4_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// Builds the tree's image list from the embedded bitmap strip. AddStrip cuts the strip
        /// into images of the list's ImageSize, 16 by 16 by default, and pure green (0, 255, 0)
        /// becomes transparent. The SMEUISnapinImageList values and index 34 used for icons point
        /// into this list.
        /// </summary>
        private void SMEReportsCtrl_Load(object sender, EventArgs e)
        {
            try
            {
                Bitmap bmp = new Bitmap(typeof(SMESnapIn).Assembly.GetManifestResourceStream("SMEUISnapin.SMEImageList.bmp"));
                treeRp.ImageList = new ImageList();
                Color green = Color.FromArgb(0, 255, 0);
                treeRp.ImageList.TransparentColor = green;
                treeRp.ImageList.Images.AddStrip(bmp);
            }
            catch (Exception ex)
            {
                MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_FAILEDTOLOADTHE_1756") + SMEStrings.StringTable.GetString("SMEUISNAPIN_DETAILS_661") + ex.Message, SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }

        /// <summary>
        /// Ticking the box starts the five second reload timer, and clearing it stops the timer.
        /// </summary>
        private void checkAuto_CheckedChanged(object sender, EventArgs e)
        {
            if (checkAuto.Checked)
            {
                m_Clock.Start();
            }
            else
            {
                m_Clock.Stop();
            }
        }
        #region 文档操作
        /// <summary>
        /// Command numbers within the cmdGuid command group: Find is 1, so ViewSource is 2 and
        /// Options is 3. Only Find is sent here.
        /// </summary>
        private enum MiscCommandTarget
        {
            Find = 1,
            ViewSource,
            Options
        }

        /// <summary>
        /// Opens the browser's own Find dialog by sending the Find command to the loaded document
        /// through its COM IOleCommandTarget interface. If no page is loaded, GetDocument returns
        /// null, the DomDocument access throws, and the catch shows the error.
        /// </summary>
        public void Find()
        {
            IOleCommandTarget oct;
            object o = new object();
            try
            {
                // Display Find dialog
                oct = (IOleCommandTarget)GetDocument().DomDocument;
                // One object serves as both the input and the output argument, since showing the
                // dialog needs no data.
                oct.Exec(ref cmdGuid, (uint)MiscCommandTarget.Find, 0, ref o, ref o);
            }
            catch (Exception e)
            {
                MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_FAILEDTOLOADTHE_1766") + SMEStrings.StringTable.GetString("SMEUISNAPIN_DETAILS_662") + e.Message + SMEStrings.StringTable.GetString("SMEUISNAPIN_STACKTRACE_439") + e.StackTrace, SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// 
        /// Get an active web browser document
        /// 
        /// an HTMLDocument object or null if problem acquiring document
        private HtmlDocument GetDocument()
        {
            try
            {
                // Document stays null until a page has loaded, so callers must handle a null
                // result as well as the null returned from the catch.
                HtmlDocument hd = this.webBrowser.Document;
                return hd;
            }
            catch (Exception e)
            {
                MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_FAILEDTOLOADTHE_1766") + SMEStrings.StringTable.GetString("SMEUISNAPIN_DETAILS_663") + e.Message + "\n" + SMEStrings.StringTable.GetString("SMEUISNAPIN_STACKTRACE_439") + e.StackTrace, SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
        }
        #endregion

        /// <summary>
        /// Stops the timer so it fires no further ticks, then releases it and the watcher along
        /// with the designer components.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            if (disposing)
            {
                m_Clock.Stop();
                m_Clock.Dispose();
                m_Watcher.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Designer layout in a three-row table. The top panel holds the header labels and picture;
        /// the middle split container has the report tree on the left, with the prompt text box and
        /// the browser sharing the right side; the bottom panel holds the auto refresh checkbox.
        /// Sizes and texts come from the control's resources.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMEReportsCtrl));
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.panel1 = new Panel();
            this.pictureBox1 = new PictureBox();
            this.label1 = new Label();
            this.labelBk2 = new Label();
            this.labelBk1 = new Label();
            this.panel2 = new Panel();
            this.splitContainer1 = new SplitContainer();
            this.treeRp = new TreeView();
            this.txtRoot = new RichTextBox();
            this.webBrowser = new WebBrowser();
            this.panel4 = new Panel();
            this.checkAuto = new CheckBox();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panel2.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel2, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.panel4, 0, 2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.labelBk2);
            this.panel1.Controls.Add(this.labelBk1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            this.panel1.Paint += new PaintEventHandler(this.panel1_Paint);
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = SystemColors.ActiveCaption;
            this.label1.Name = "label1";
            // 
            // labelBk2
            // 
            resources.ApplyResources(this.labelBk2, "labelBk2");
            this.labelBk2.ForeColor = SystemColors.ActiveCaption;
            this.labelBk2.Name = "labelBk2";
            // 
            // labelBk1
            // 
            resources.ApplyResources(this.labelBk1, "labelBk1");
            this.labelBk1.ForeColor = SystemColors.ActiveCaption;
            this.labelBk1.Name = "labelBk1";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.splitContainer1);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // splitContainer1
            // 
            this.splitContainer1.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.treeRp);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.txtRoot);
            this.splitContainer1.Panel2.Controls.Add(this.webBrowser);
            // 
            // treeRp
            // 
            resources.ApplyResources(this.treeRp, "treeRp");
            this.treeRp.HideSelection = false;
            this.treeRp.Name = "treeRp";
            // 
            // txtRoot
            // 
            resources.ApplyResources(this.txtRoot, "txtRoot");
            this.txtRoot.Name = "txtRoot";
            // 
            // webBrowser
            // 
            resources.ApplyResources(this.webBrowser, "webBrowser");
            this.webBrowser.MinimumSize = new Size(20, 20);
            this.webBrowser.Name = "webBrowser";
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.checkAuto);
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            this.panel4.Paint += new PaintEventHandler(this.panel4_Paint);
            // 
            // checkAuto
            // 
            resources.ApplyResources(this.checkAuto, "checkAuto");
            this.checkAuto.Name = "checkAuto";
            this.checkAuto.UseVisualStyleBackColor = true;
            this.checkAuto.CheckedChanged += new EventHandler(this.checkAuto_CheckedChanged);
            // 
            // SMEReportsCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(227, 230, 232);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "SMEReportsCtrl";
            this.Load += new EventHandler(this.SMEReportsCtrl_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panel2.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
