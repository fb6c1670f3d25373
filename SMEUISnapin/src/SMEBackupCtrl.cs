/*
 * Hosts the backup view inside a management console form view: a tree of storage groups and
 * databases above a details list, plus a status label and actions pane entries.
 * AsyncInitializeControl starts a load by resetting the tree, building an SMEBkUpTreeProvider with
 * the current filter and starting the tree's asynchronous load. The tree's completion event is
 * marshalled to the UI thread, which finishes the tree, rebuilds the actions pane and clears the
 * bLoadOn flag that blocks overlapping loads. LoadActionPane adds the backup, filter and delete
 * actions, which run through the handlers below. A backup notification for the shown server,
 * raised after a delete, triggers the same asynchronous reload. IFormViewControl.Initialize must
 * supply the parent view before any load or action runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.ManagementConsole;

using System.ServiceModel;
using Action = Microsoft.ManagementConsole.Action;



using SMEUICommon;

using SMUIBaseLib;

namespace SMEUISnapin
{
	/// <summary>
	/// Summary description for Backup.
	/// </summary>
	public partial class SMEBackupCtrl : UserControl, IFormViewControl
	{
		/// <summary>
		/// Owning form view, set by IFormViewControl.Initialize; its ScopeNode supplies the backup
		/// node, the server node above it and the selection data used for the actions pane.
		/// </summary>
		public SMEBackupView m_parentView = null;
		/// <summary>
		/// Text shown in labelRef once a load finishes, taken from the active filter's
		/// GetLoadStatus; a null or empty value hides the label.
		/// </summary>
		private string strLoadDoneStatus = string.Empty;
	    /// <summary>
	    /// These signatures let the matching methods re-post themselves onto the UI thread through
	    /// BeginInvoke.
	    /// </summary>
	    public delegate void SetBackupLoadStatusDelegate(bool bShowLoadStatus);
        public delegate void NotificationHandlerDelegate(string strServer); //refresh
        public delegate void AysnchronousLoadComplete(Object data);

		/// <summary>
		/// Console status bar progress for the asynchronous load: AsyncInitializeControl starts it
		/// at 3 of 10, and the load-complete handler moves it to 8 and then 10 of 10.
		/// </summary>
		public CustomStatus status = new CustomStatus();
		/// <summary>
		/// Filter for the current load; each unfiltered reload replaces it with a default filter,
		/// and BackupFilter_handler replaces it with the dialog's filter.
		/// </summary>
		public SMEBackupTreeFilter treeFilter = new SMEBackupTreeFilter();
		/// <summary>
		/// Provider rebuilt on every load; DeleteRSG_handler and LoadActionPane read its server
		/// data for the version check and the service calls.
		/// </summary>
		public SMEBkUpTreeProvider m_Provider = null;
		/// <summary>
		/// Backup scope node and its parent server node, rebound by AsyncInitializeControl; the
		/// notification and load-complete handlers read nodeRoot for the server name and display
		/// name.
		/// </summary>
		public SMEBackupNode exNode = null;
		public SMEExchNode nodeRoot = null;

		/// <summary>
		/// One tooltip for the whole tree; the hover handler switches its text.
		/// </summary>
		ToolTip toolTipForDb = new System.Windows.Forms.ToolTip();

		/// <summary>
		/// Culture is initialized before InitializeComponent so the localized strings fetched right
		/// after it resolve; the designer texts are then overwritten with localized ones.
		/// </summary>
		public SMEBackupCtrl()
		{
            // Initialize UI strings
            SMEStrings.StringTable.InitializeCulture(null);
            InitializeComponent();

            labelBk2.Text = SMEStrings.StringTable.GetString("SMEUISNAPIN_CHOOSETHESTORA_1944");
			// Cleared so nothing shows until SetBackupLoadStatus sets text.
			labelRef.Text = string.Empty;
            columnHeader1.Text = SMEStrings.StringTable.GetString("SMEUISNAPIN_ITEM_252");
            columnHeader2.Text = SMEStrings.StringTable.GetString("SMEUISNAPIN_VALUE_253");
            Details.Text = SMEStrings.StringTable.GetString("SMEUISNAPIN_DETAILS_250");

			// Control takes up all 
			Dock = System.Windows.Forms.DockStyle.Fill;
			// Event from tree that load is complete
			treeBkUp.eventAysnchLoadComplete += new SMTree.AysnchronousLoadComplete (treeBkUp_eventAysnchLoadComplete);
			// Static event: it can fire on a worker thread and after this control is disposed,
			// which is why the handler checks IsDisposed and re-posts itself to the UI thread.
			SMENotificationHandler.eventBackup_NotifyRefresh += new SMENotificationHandler.Backup_NotifyRefresh(SMENotificationHandler_eventBackup_NotifyRefresh);

			// Refresh the actions pane when the selection changes
			this.treeBkUp.AfterSelect += new TreeViewEventHandler(treeBkUp_AfterSelect);
		}

        /// <summary>
        /// Shows the refreshing text while a load runs (true) or the finished-load text from
        /// strLoadDoneStatus (false). It can be called from any thread: a call off the UI thread is
        /// re-posted with BeginInvoke and returns at once. Any exception is swallowed.
        /// </summary>
        public void SetBackupLoadStatus(Boolean bShowLoadStatus)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    SetBackupLoadStatusDelegate aDelegate = SetBackupLoadStatus;
                    object[] args = { bShowLoadStatus };
                    BeginInvoke(aDelegate, args);
                    return;
                }

                if (labelRef != null)
                {
                    if (bShowLoadStatus)
                    {
                        labelRef.Visible = bShowLoadStatus;
                        labelRef.Text = SMEStrings.StringTable.GetString("SMEUISNAPIN_REFRESHING_251");
                    }
                    else
                    {
                        // Hidden when strLoadDoneStatus is null or empty, otherwise shows that
                        // text.
                        labelRef.Visible = !string.IsNullOrEmpty(strLoadDoneStatus);
                        labelRef.Text = strLoadDoneStatus;
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Each tree selection rebuilds the actions pane, because the delete action depends on the
        /// selected node's type.
        /// </summary>
        private void treeBkUp_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                LoadActionPane();
            }
            catch (Exception ex)
            {
                MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_FAILEDTOLOADTHE_1626") + SMEStrings.StringTable.GetString("SMEUISNAPIN_DETAILS_219") + ex.Message + "\n" + SMEStrings.StringTable.GetString("SMEUISNAPIN_STACKTRACE_439") + ex.StackTrace, SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

		/// <summary>
		/// Reacts to a backup notification for a server. The disposed check sits in its own try, so
		/// a disposed control returns quietly instead of reaching the error message box below.
		/// </summary>
		private void SMENotificationHandler_eventBackup_NotifyRefresh(string strServer)
		{
            try
            {
                if (this.IsDisposed)
                {
                    return;
                }
            }
            catch (Exception)
            {

            }

			// Server names are compared lower-cased, so SVR1 and svr1 match; notifications for
			// other servers are ignored. A call on a worker thread is re-posted, and the
			// comparison runs again on the UI thread before the reload.
			try
			{
				// Just Handle the backup if it is on the same server				
				if (nodeRoot.m_svrSME.m_strServer.ToLower() != strServer.ToLower())
					return;

                if (InvokeRequired)
                {
                    NotificationHandlerDelegate aDelegate = SMENotificationHandler_eventBackup_NotifyRefresh;
                    object[] args = { strServer };
                    BeginInvoke(aDelegate, args);
                }
                else
                {
                    // this Notify is called after any AddSnapshot / DeleteSnapshot operation on current node
                    // no need to show the filter dialog again
                    // Enumerate server backups w/o filter
                    AsyncInitializeControl(null);
                }
			}
			catch(Exception e)
			{
				MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_FAILEDTOLOADTHE_1627") + SMEStrings.StringTable.GetString("SMEUISNAPIN_DETAILS_220")+ e.Message,
					SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		/// <summary>
		/// Runs when the tree's asynchronous load finishes, usually on a worker thread. The first
		/// call only posts itself to the UI thread; the posted call finishes the tree, rebuilds the
		/// actions pane and expands the root.
		/// </summary>
		private void treeBkUp_eventAysnchLoadComplete(object data)
		{
            try
            {
                if (this.IsDisposed)
                {
                    return;
                }
            }
            catch (Exception)
            {

            }

			// True only on the call that merely posted itself. This way the cleanup in the finally
			// block runs once, on the UI-thread call, and not before the tree has been finished.
			bool bPosted = false;
			try
			{
                if (InvokeRequired)
                {
                    AysnchronousLoadComplete aDelegate = treeBkUp_eventAysnchLoadComplete;
                    object[] args = { data };
                    BeginInvoke(aDelegate, args);
                    bPosted = true;
                }
                else
                {
                    status.ReportProgress(8, 10, this.nodeRoot.DisplayName + SMEStrings.StringTable.GetString("SMEUISNAPIN_LOADINGBACKUPD_221"));
                    status.Title = SMEStrings.StringTable.GetString("SMEUISNAPIN_STATUS_222");
                    // With no root node the tree is left unbuilt, but the finally block still ends
                    // the load.
                    if (treeBkUp.m_nodeRoot != null)
                    {
                        treeBkUp.AsynchLoadTree();
                        this.LoadActionPane();
                        // The load must have left at least one node; with an empty tree this
                        // throws, and the catch still rebuilds the actions pane and reports the
                        // error.
                        treeBkUp.Nodes[0].Expand();
                    }
                }

			}
			catch(Exception e)
			{
				// Rebuilt on failure too, so the Backup action stays available.
				LoadActionPane();
				MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_FAILEDTOLOADTHE_1628") + SMEStrings.StringTable.GetString("SMEUISNAPIN_DETAILS_223")+ e.Message,
					SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				try
				{
					// Clearing bLoadOn lets the next AsyncInitializeControl start;
					// SetBackupLoadStatus(false) swaps the refreshing text for strLoadDoneStatus.
					if (!bPosted)
					{
						treeBkUp.bLoadOn = false;
						SetBackupLoadStatus(false);
						status.ReportProgress(10, 10, this.nodeRoot.DisplayName + SMEStrings.StringTable.GetString("SMEUISNAPIN_LOADINGBACKUPD_224"));
						status.Complete(SMEStrings.StringTable.GetString("SMEUISNAPIN_LOADDONE_1679"), true);
					}
				}
				catch(Exception )
				{
				}
			}
		}
		/// <summary>
		/// Rebuilds the actions pane from scratch for the current selection. It always adds the
		/// backup action, adds the database filter action when the agent reports the DAG flag, and
		/// adds a delete or disconnect action when the selected tree node is a snapshot storage
		/// group. Returns early without touching the pane when the view, its scope node or the
		/// parent server node is missing.
		/// </summary>
		public void LoadActionPane()
		{
			try
			{
				if (m_parentView == null || m_parentView.ScopeNode == null || m_parentView.ScopeNode.Parent == null)
					return;

				string strDisplayName = m_parentView.ScopeNode.Parent.DisplayName;

				// Verbs and title are reset on each call; for example, a server node named SVR1
				// gives SVR1, a dash, then the localized backup text.
				m_parentView.SelectionData.EnabledStandardVerbs = StandardVerbs.Refresh;
				m_parentView.SelectionData.DisplayName = strDisplayName + " - " + SMEStrings.StringTable.GetString("SMEUISNAPIN_BACK_UP_3014");
				m_parentView.SelectionData.Update(m_parentView.SelectionData.DisplayName, false, null, null);

				// Cleared first so repeated selections do not stack duplicate actions.
				m_parentView.SelectionData.ActionsPaneItems.Clear();
				Microsoft.ManagementConsole.Action actionBackup = new Microsoft.ManagementConsole.Action(SMEStrings.StringTable.GetString("SMEUISNAPIN_BACKUPANDVERIF_3156"), SMEStrings.StringTable.GetString("SMEUISNAPIN_BACKUPANDVERIF_225"));
				actionBackup.ImageIndex = 1;
				actionBackup.Triggered += new Microsoft.ManagementConsole.Action.ActionEventHandler(this.Backup_handler);
				m_parentView.SelectionData.ActionsPaneItems.Add(actionBackup);

				//GetDAGInfo
				try
				{
					// Any failure reading the DAG flag, including a null exNode before the first
					// asynchronous load, only skips the filter action.
					if (exNode.m_svrData.m_Agent.m_Data.m_bDAG)
					{
						String sFilter = SMEStrings.StringTable.GetString("SMEUISNAPIN_DATABASEFILTER_4071");
						Microsoft.ManagementConsole.Action actionBackupFilter = new Microsoft.ManagementConsole.Action(sFilter, sFilter);
						actionBackupFilter.ImageIndex = 45;
						actionBackupFilter.Triggered += new Microsoft.ManagementConsole.Action.ActionEventHandler(this.BackupFilter_handler);
						m_parentView.SelectionData.ActionsPaneItems.Add(actionBackupFilter);
					}
				}
				catch
				{
				}

				// Get the currently seleted SME Node
				TreeNode node = treeBkUp.SelectedNode;
				// Without a selection or a tagged node, the pane keeps just the backup action and,
				// if added, the filter action.
				if (node == null)
					return;

				// Get the TAG from the SM Node - SMNode
				SMNode SMTag = node.Tag as SMNode;
				if (SMTag == null)
					return;

				// Show Deletion Link if a Snapshot
				if (SMTag.m_strType == "snapshotstoragegroup")
				{
					// The title depends on the server version. From EXCHANGE_VERSION_2003_SP1
					// through EXCHANGE_VERSION_2003_SP4 inclusive it becomes the disconnect text,
					// otherwise it stays the delete text. DeleteRSG_handler uses the same range to
					// choose its service call.
					string strActionTitle = SMEStrings.StringTable.GetString("SMEUISNAPIN_DELETESTORAGEG_226");
                    // if the current exchange version is 2003 show Disconnect Mounted LUNs instead of Delete text
                    if ((m_Provider.m_svrSME.m_Data.lSpecVersion >= (SMEKeyStrings.EXCHANGE_VERSION_2003_SP1)) && (m_Provider.m_svrSME.m_Data.lSpecVersion <= (SMEKeyStrings.EXCHANGE_VERSION_2003_SP4)))
					    strActionTitle = SMEStrings.StringTable.GetString("SMEUISNAPIN_DISCONNECTLUNS_227");

					Microsoft.ManagementConsole.Action actionSGDelete = new Microsoft.ManagementConsole.Action(strActionTitle, strActionTitle);
					actionSGDelete.ImageIndex = 45;
					// Either title triggers DeleteRSG_handler, which repeats the version check.
					actionSGDelete.Triggered += new Microsoft.ManagementConsole.Action.ActionEventHandler(DeleteRSG_handler);
					m_parentView.SelectionData.ActionsPaneItems.Add(actionSGDelete);
				}
			}
			catch(Exception e)
			{
                string strError = SMEStrings.StringTable.GetString("SMEUISNAPIN_FAILEDTOLOADTHE_1629") + SMEStrings.StringTable.GetString("SMEUISNAPIN_DETAILS_228") + e.Message + "\n" + SMEStrings.StringTable.GetString("SMEUISNAPIN_STACKTRACE_439") + e.StackTrace;
				MessageBox.Show(strError, SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		/// <summary>
		/// Opens the filter dialog on the provider's current filter; a cancelled dialog changes
		/// nothing. After OK the dialog's filter becomes treeFilter, and a reload starts only when
		/// its refreshWithFilter flag is set.
		/// </summary>
		public void BackupFilter_handler(object sender, ActionEventArgs e)
		{
			SMEBackupFilterDlg dlgFitler = new SMEBackupFilterDlg(m_Provider.m_treeFilter);
			DialogResult dlgRes = dlgFitler.ShowDialog();
			if(dlgRes != DialogResult.OK)
				return;

			// Filter
			treeFilter = dlgFitler.m_treeFilter;
			// Reload the server backup only when there is a change in the filter
			if (treeFilter.refreshWithFilter)
				AsyncInitializeControl(treeFilter);
		}

		/// <summary>
		/// Ctrl+Shift toggles the tree's m_bIsAlt mode and shows a message for the new state. The
		/// test masks the modifier bits of keyData, so any key pressed with both Control and Shift
		/// held counts. For example, Ctrl+Shift+B has both bits set and toggles; Ctrl+B has only
		/// Control and does not.
		/// </summary>
		protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
		{
			int iKeyData = (int)keyData;
			if(((int)Keys.Control) == (iKeyData & ((int)Keys.Control))
				&& ((int)Keys.Shift) == (iKeyData & ((int)Keys.Shift))
				)
			{
				treeBkUp.m_bIsAlt = !treeBkUp.m_bIsAlt;
				if(treeBkUp.m_bIsAlt)
				{
					MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_SELECTINGANYSTO_1630"),
						SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				else
				{
					MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_SELECTINGANYSTO_1631"),
						SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
			// The key is always passed on to the base, so the toggle does not consume it.
			return base.ProcessCmdKey (ref msg, keyData);
		} 

		/// <summary>
		/// The right-click handler is attached on load rather than in the constructor; a failure
		/// here shows a message instead of escaping to the console.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			try
			{
				base.OnLoad (e);
				
				treeBkUp.MouseClick += new MouseEventHandler(SMEBackupCtrl_MouseClick);
			}
			catch (Exception ex)
			{
				MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_FAILEDTOLOADTHE_1628") + SMEStrings.StringTable.GetString("SMEUISNAPIN_DETAILS_229")+ ex.Message,
					SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// A right-click on the tree asks the parent view to show the console context menu at the
		/// click point, converted to screen coordinates.
		/// </summary>
		private void SMEBackupCtrl_MouseClick(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				Point pointScreen = PointToScreen(e.Location);
				m_parentView.ShowContextMenu(pointScreen, true);
			}
		}

		/// <summary>
		/// The console calls this to hand over the owning view; the cast throws if the view is not
		/// an SMEBackupView.
		/// </summary>
		void IFormViewControl.Initialize(Microsoft.ManagementConsole.FormView parentSelectionFormView)
		{
			this.m_parentView = (SMEBackupView) parentSelectionFormView;
		}

		/// <summary>
		/// Synchronous reload: clears the tree and rebuilds it through InitializeControl while a
		/// wait dialog shows; failures only show a message.
		/// </summary>
		public void Refresh_handler(object sender, ActionEventArgs e)
		{
			try
			{
				treeBkUp.Nodes.Clear();
				this.InitializeControl();
			}
			catch(Exception ex)
			{
				MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_FAILEDTOLOADTHE_1627") + SMEStrings.StringTable.GetString("SMEUISNAPIN_DETAILS_230")+ ex.Message,
					SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Collects the checked storage groups and opens the backup dialog, modeless, with three
		/// lists built from them.
		/// </summary>
		public void Backup_handler(object sender, ActionEventArgs e)
		{
			try
			{
				// Get the selected storage groups for backup
				List<TreeNode> nodeSelectedSGs = treeBkUp.GetSelectedStorageGroups();
				// Stops with a warning when nothing is selected.
				if(nodeSelectedSGs == null || nodeSelectedSGs.Count == 0)
				{
					MessageBox.Show(this, SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_NOSGSSEL_3040"),
						SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}

				List<String> SGNames = new List<String>();
				List<String> SGHosts = new List<String>();
				List<String> SGIDs = new List<String>();
				foreach(TreeNode node in nodeSelectedSGs)
				{
					// Each selected node's tag must carry a storage group record under the key
					// DATA; a node without one throws and reaches the catch.
					GaldaLor.SnapManager.SMEServices.SmeStorageGroupInfo sgData = (node.Tag as SMUIBaseLib.SMNode).m_Data["DATA"] as GaldaLor.SnapManager.SMEServices.SmeStorageGroupInfo;
					SGNames.Add(sgData.strSGName);

					// A storage group with a host gets an ID of name, backslash, host (SG1 on
					// NODE2 gives SG1\NODE2), and its host is added to SGHosts. Without a host the
					// ID is the bare name and SGHosts gets no entry, so SGHosts can be shorter
					// than the other two lists.
					if(sgData.strExchHost != null)
					{
						SGHosts.Add(sgData.strExchHost);
						SGIDs.Add(sgData.strSGName + "\\" + sgData.strExchHost);
					}
					else
						SGIDs.Add(sgData.strSGName);
				}

				SMEBkupDlg dlgBackup = new SMEBkupDlg(this, SGNames, SGHosts, SGIDs);
				dlgBackup.Show(); // will release itself
				return;
			}
			catch(Exception ex)
			{
				MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_FAILEDTOLOADTHE_1628") + SMEStrings.StringTable.GetString("SMEUISNAPIN_DETAILS_231")+ ex.Message,
					SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Loads the tree synchronously under a wait dialog with a fresh default filter, then sets
		/// up the actions pane with only the backup action. The dialog is set to 5 of 10 before
		/// loading, and the finally block sets it to 10 of 10 and closes it, even on failure.
		/// </summary>
		public void InitializeControl()
		{
			SMEWaitDlg dlgWait = new SMEWaitDlg();
			try
			{
				dlgWait.CanCancel = false;
				dlgWait.Title = SMEStrings.StringTable.GetString("SMEUISNAPIN_SNAPMANAGERFOR_1416");
				dlgWait.TotalWork = 10;
				dlgWait.DisplayDelay = TimeSpan.FromMilliseconds(1);
				dlgWait.StatusText = SMEStrings.StringTable.GetString("SMEUISNAPIN_LOADINGBACKUPD_232");
				dlgWait.Show();
				dlgWait.WorkProcessed = 5;

				// Use backup filter from node
				treeFilter = new SMEBackupTreeFilter();
				// Taken from the default filter so the finished-load text matches what is loaded.
				strLoadDoneStatus = treeFilter.GetLoadStatus();

				// Clear any types from the dictionary
				treeBkUp.m_mapTypes = new Dictionary<string, SMNodeType>();

				// The scope node must be an SMEBackupNode; anything else makes bkNode null, and
				// the next line throws into the catch.
				SMEBackupNode bkNode = m_parentView.ScopeNode as SMEBackupNode;
				//Initialize the tree provider
				m_Provider = new SMEBkUpTreeProvider(listBackup, bkNode.m_svrData.m_Agent);

				// Initialize the tree control
				ISMTree tr = treeBkUp;
				// The provider must be attached before InitializeCtrl, which builds the tree from
				// it.
				tr.TreeProvider = m_Provider;
				tr.InitializeCtrl();

				// Stores the agent's ESE computer name in labelVSvr, which the designer keeps
				// hidden.
				labelVSvr.Text = bkNode.m_svrData.m_Agent.m_VerData.m_strEseComputer;

				// Backup Actions on the Selection Pane
				string strDisplayName = m_parentView.ScopeNode.Parent.DisplayName;
				m_parentView.SelectionData.Clear();
				m_parentView.SelectionData.EnabledStandardVerbs = StandardVerbs.Refresh;
				m_parentView.SelectionData.DisplayName = strDisplayName + " - " + SMEStrings.StringTable.GetString("SMEUISNAPIN_BACK_UP_3014");
				m_parentView.SelectionData.Update(m_parentView.SelectionData.DisplayName, false, null, null);

				// Add Action on the Selection Pane
				m_parentView.SelectionData.ActionsPaneItems.Clear();
				Microsoft.ManagementConsole.Action actionBackup = new Microsoft.ManagementConsole.Action(SMEStrings.StringTable.GetString("SMEUISNAPIN_BACK_UP_3014"), SMEStrings.StringTable.GetString("SMEUISNAPIN_BACK_UP_DESC_3015"));
				actionBackup.ImageIndex = 1;
				actionBackup.Triggered += new Microsoft.ManagementConsole.Action.ActionEventHandler(this.Backup_handler);
				m_parentView.SelectionData.ActionsPaneItems.Add(actionBackup);

				// Throws if the load produced no nodes; the catch reports it.
				treeBkUp.Nodes[0].Expand();
			}
			catch(Exception ex)
			{
				MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_FAILEDTOLOADTHE_1628") + SMEStrings.StringTable.GetString("SMEUISNAPIN_DETAILS_233")+ ex.Message,
					SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				dlgWait.WorkProcessed = 10;
				dlgWait.CompleteDialog();
			}
		}

		/// <summary>
		/// Starts an asynchronous reload with the given filter, or with a default one for null.
		/// Only one load runs at a time. bLoadOn is set here and cleared in the load-complete
		/// handler or in this method's catch, and a call while it is set returns doing nothing.
		/// </summary>
		public void AsyncInitializeControl(SMEBackupTreeFilter treeFilterIn)
		{
			try
			{
				if(treeBkUp.bLoadOn == true)
				{
					return;
				}
				treeBkUp.bLoadOn = true;

				if (treeFilterIn == null)
					treeFilter = new SMEBackupTreeFilter();
				else
					treeFilter = treeFilterIn;

				// The finished-load text is computed now but shown only when the load ends.
				strLoadDoneStatus = treeFilter.GetLoadStatus();
				SetBackupLoadStatus(true);
			    
				// Clean up before reloading
				if (treeBkUp != null)
					treeBkUp.Nodes.Clear();

				// The previous tree, selection data and help items are cleared, so no stale
				// actions point at nodes about to be removed.
				if (m_parentView.SelectionData != null)
					m_parentView.SelectionData.Clear();

				if (m_parentView.SelectionData.ActionsPaneHelpItems != null)
					m_parentView.SelectionData.ActionsPaneHelpItems.Clear();

				// Clear any types from the dictionary
				treeBkUp.m_mapTypes = new Dictionary<string, SMNodeType>();

				// exNode and nodeRoot are rebound on every load because the notification and
				// completion handlers read them.
				exNode = m_parentView.ScopeNode as SMEBackupNode;
				if(exNode == null)
					return;

				if(m_parentView.ScopeNode.Parent == null)
					return;

				nodeRoot = m_parentView.ScopeNode.Parent as SMEExchNode;
				if(nodeRoot == null)
					return;

				//Reset the local Label
                labelBk1.Text = SMEStrings.StringTable.GetString("SMEUISNAPIN_BACKUP_234") + this.nodeRoot.m_svrSME.ExchangeServerNameEx();

				// Start the Status Bar
				status.Title = SMEStrings.StringTable.GetString("SMEUISNAPIN_STATUS_235");
				// Progress starts at 3 of 10; the completion handler reports 8 and then 10.
				status.Start(exNode);

				status.ReportProgress(3, 10, this.nodeRoot.DisplayName + SMEStrings.StringTable.GetString("SMEUISNAPIN_LOADINGBACKUPD_236"));

				//Initialize the tree provider
				m_Provider = new SMEBkUpTreeProvider(listBackup, this.exNode.m_svrData.m_Agent);
				// The provider keeps the filter; the filter dialog later reads it back as its
				// starting value.
				m_Provider.m_treeFilter = treeFilter;

				// Initialize the tree control
				ISMTree tr = treeBkUp;
				// Must follow the provider assignment. AysnchInitializeCtrl starts the load, and
				// its completion arrives through eventAysnchLoadComplete.
				tr.TreeProvider = m_Provider;

				// Go Tree Load
				treeBkUp.AysnchInitializeCtrl();
			}
			catch(Exception ex)
			{
				// On failure the load flag and label are reset so a later reload is not blocked,
				// and the pane is rebuilt.
				treeBkUp.bLoadOn = false;
				SetBackupLoadStatus(false);

				LoadActionPane();
				MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_FAILEDTOLOADTHE_1628") + SMEStrings.StringTable.GetString("SMEUISNAPIN_DETAILS_237")+ ex.Message,
					SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		#region "delete storage group from snapshot"
		/// <summary>
		/// Deletes, or disconnects the mounted LUNs of, the selected snapshot storage group through
		/// the server service, choosing the call by server version. A version matched by neither
		/// branch makes no service call. On success the node leaves the tree and a backup
		/// notification is raised for the server.
		/// </summary>
		public void DeleteRSG_handler(object sender, ActionEventArgs e)
		{
			try
			{
				// This local status shadows the field only inside the try block; the catch and
				// finally blocks below are outside its scope and use the status field.
				CustomStatus status = new Microsoft.ManagementConsole.CustomStatus();

				// Get the currently seleted SME Node
				TreeNode node = treeBkUp.SelectedNode;
				if(node == null)
					return;

				// Get the TAG from the SM Node - SMNode
				SMNode SMTag = node.Tag as SMNode;
				if(SMTag == null)
					return;

				// Get data from the local SMNode
				GaldaLor.SnapManager.SMEServices.SmeStorageGroupInfo sgInfo = SMTag.m_Data["DATA"] as GaldaLor.SnapManager.SMEServices.SmeStorageGroupInfo;
				if(sgInfo == null)
					return;

				string strSGName = sgInfo.strSGName;
				// Names that are null or fail SMSTR.Valid are refused before any service call.
				if(strSGName == null || !SMSTR.Valid(strSGName))
				{
					MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_THESTORAGEGROUP_1632"),
						SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}

				// Yepee Time to do the call
				uint lhr = 0;
				// lhr holds the call's result code and stays 0 when the call returns normally.
				status.Title = SMEStrings.StringTable.GetString("SMEUISNAPIN_STATUS_238");
				status.Start(m_parentView.ScopeNode);

                // When calling single item version calls from a collection loop
                // use the m_svrSME.ServiceProvider interface for single call methods

                // if the current exchange version is 2003 show Disconnect Mounted LUNs
                if ((m_Provider.m_svrSME.m_Data.lSpecVersion >= (SMEKeyStrings.EXCHANGE_VERSION_2003_SP1)) && (m_Provider.m_svrSME.m_Data.lSpecVersion <= (SMEKeyStrings.EXCHANGE_VERSION_2003_SP4)))
				{
						status.ReportProgress(4, 10, SMEStrings.StringTable.GetString("SMEUISNAPIN_DISCONNECTINGL_239"));

						lhr = 0;
						try
						{
							// Only the server name is sent to this call.
							m_Provider.m_svrSME.ServiceProvider.deletion.DisconnectRSGMountedLuns(m_Provider.m_svrSME.m_strServer);
						}
						catch(System.ServiceModel.ProtocolException ex)
						{
							// Each failure is turned into a result code: a fault carrying the
							// service's exception type gives its ErrorCode, and any other
							// exception gives the HRESULT that Marshal maps from it. The generic
							// fault catch must stay ahead of the plain FaultException catch, which
							// must stay ahead of Exception, since C# rejects a catch already
							// covered by an earlier one.
							lhr = (uint) Marshal.GetHRForException(ex);
						}
						catch (System.ServiceModel.FaultException<GaldaLor.SnapManager.SMEServices.SmException> ex)
						{
							lhr = (uint)ex.Detail.ErrorCode;
						}
						catch (System.ServiceModel.FaultException ex)
						{
							lhr = (uint) Marshal.GetHRForException(ex);
						}
						catch(Exception ex)
						{
							lhr = (uint) Marshal.GetHRForException(ex);
						}

						// SMEHResults.FAILED decides whether the code stops the operation; on
						// failure the user is told and nothing is removed from the tree.
						if(SMEHResults.FAILED(lhr))
						{
							status.ReportProgress(10, 10, SMEStrings.StringTable.GetString("SMEUISNAPIN_FAILEDTODISCON_240"));
							MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_ANERROROCCURRE_241") + strSGName + SMEStrings.StringTable.GetString("SMEUISNAPIN_NPLEASEVERIFYT_1552"), SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
							return;
						}
						status.ReportProgress(10, 10, SMEStrings.StringTable.GetString("SMEUISNAPIN_THELUNSINSNAPS_242"));
						// The node is removed only when it has a parent, and only then is the
						// backup notification raised for the server; this control's notification
						// handler answers it with an asynchronous reload.
						if(node.Parent != null)
						{
							node.Parent.Nodes.Remove(node);
							SMENotificationHandler.Notify(SMENotificationType.BKUP, m_Provider.m_svrSME.m_strServer);
						}

						// Dump Messagebox to Custom status too
						MessageBox.Show(string.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_ALLTHELUNSMOUN_243"), strSGName), SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				else if (m_Provider.m_svrSME.m_Data.lSpecVersion >= (SMEKeyStrings.EXCHANGE_VERSION_2007))
				{
                    status.ReportProgress(4, 10, SMEStrings.StringTable.GetString("SMEUISNAPIN_DELETINGSTORAG_244"));

                    // An empty or missing host is passed to the service as null.
                    string strExchHostName = null;
                    if (!String.IsNullOrEmpty(sgInfo.strExchHost))
                        strExchHostName = sgInfo.strExchHost;

					lhr = 0;
					try
						{
						m_Provider.m_svrSME.ServiceProvider.deletion.DeleteSGInSnapshotWithServer(m_Provider.m_svrSME.m_strServer, strSGName, strExchHostName);
						}
					catch(System.ServiceModel.ProtocolException ex)
						{
							lhr = (uint) Marshal.GetHRForException(ex);
						}
						catch (System.ServiceModel.FaultException<GaldaLor.SnapManager.SMEServices.SmException> ex)
						{
							lhr = (uint)ex.Detail.ErrorCode;
						}
						catch (System.ServiceModel.FaultException ex)
						{
							lhr = (uint) Marshal.GetHRForException(ex);
						}
					catch(Exception ex)
						{
							lhr = (uint) Marshal.GetHRForException(ex);
						}
						// Same result-code rule as the disconnect branch: a failure reports and
						// returns before the tree is touched.
						if(SMEHResults.FAILED(lhr))
						{
						status.ReportProgress(10, 10, SMEStrings.StringTable.GetString("SMEUISNAPIN_FAILEDTODELETE_245"));
						MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_ANERROROCCURRE_246") + strSGName + SMEStrings.StringTable.GetString("SMEUISNAPIN_NPLEASEVERIFYT_1553"), SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
						return;
						}
					status.ReportProgress(10, 10, SMEStrings.StringTable.GetString("SMEUISNAPIN_THESTORAGEGROU_247"));
					if(node.Parent != null)
						{
						node.Parent.Nodes.Remove(node);
						SMENotificationHandler.Notify(SMENotificationType.BKUP, m_Provider.m_svrSME.m_strServer);
						}

					// Dump Messagebox to Custom status too
					MessageBox.Show(string.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_HASBEENDELETED_248"), strSGName), SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				return;
			}
			catch(Exception ex)
			{
				// Uses the status field, since the local one is out of scope here.
				status.ReportProgress(10, 10, SMEStrings.StringTable.GetString("SMEUISNAPIN_ERRORINDELETED_249"));
				MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_ANERROROCCURRED_1633") + SMEStrings.StringTable.GetString("SMEUISNAPIN_DETAILS_254")+ ex.Message,
					SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				try
				{
					// Kept in its own try so a status failure cannot escape the handler.
					status.Complete(SMEStrings.StringTable.GetString("SMEUISNAPIN_DONE_3135"), true);
				}
				catch(Exception )
				{
				}
			}
		}
		#endregion

		/// <summary>
		/// Sets the tree tooltip from the selected node, not the one under the mouse. It shows the
		/// storage group's bad-database reason when there is one, otherwise it is blank.
		/// </summary>
		private void treeBkUp_NodeMouseHover(object sender, TreeNodeMouseHoverEventArgs e)
		{
			// Get the currently seleted SME Node
			TreeNode node = treeBkUp.SelectedNode;
			if(node == null)
				return;

			// Get the TAG from the SM Node - SMNode
			SMNode SMTag = node.Tag as SMNode;
			if(SMTag == null)
				return;

			// Get data from the local SMNode
			GaldaLor.SnapManager.SMEServices.SmeStorageGroupInfo sgInfo = SMTag.m_Data["DATA"] as GaldaLor.SnapManager.SMEServices.SmeStorageGroupInfo;

			//Fix for 141975 -blank tool tips on SG nodes
			if(sgInfo == null)
			{
				// Nodes without a storage group record get a blank tooltip, so an earlier reason
				// does not linger.
				toolTipForDb.SetToolTip(this.treeBkUp, "");
				return;
			}

			if(!String.IsNullOrEmpty(sgInfo.strBad_DBReason))
			{
				// Set only when the text differs, which skips redundant SetToolTip calls as hover
				// events repeat.
				if(sgInfo.strBad_DBReason != toolTipForDb.GetToolTip(this.treeBkUp))
					toolTipForDb.SetToolTip(this.treeBkUp, sgInfo.strBad_DBReason);
			}
			else
			{
				toolTipForDb.SetToolTip(this.treeBkUp, "");
			}
		}
	}
}
