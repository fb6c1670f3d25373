/*
 * Shows restore points as a tree and turns the selected one into restore parameters stored on the
 * tree's provider. A double-click or the Return key calls HandleBackupSelection. That method reads
 * the node's SnapTag and indexes the provider's snapshot table by SG and snapshot index. It then
 * fills the provider's path, name, ESE flag and parameter text, fetches details and snapshot info,
 * raises eventBackUpSelected and refreshes the detail list. Expanding an SG node that still has a
 * placeholder child makes ProcessExpand have the provider load the real children and rebuild the
 * node. ProcessExpand does nothing unless m_Provider is an SMERstTreeProvider.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using SMUIBaseLib;
using SMEUICommon;
using SMEStrings;
using SmCommonData;

namespace SMEUISnapin
{
    public class SMERestoreTree : SMTree
    {
        /// <summary>
        /// Starts true and is overwritten on each selection with the tag's bDidSnapshotExist.
        /// </summary>
        public bool bLocalBackup = true;
        /// <summary>
        /// Copied from the selected snapshot's bRemoteBackup entry before HandleBackupSelection
        /// tests it, so that test always sees the current selection's value.
        /// </summary>
        public bool bRemoteBackup;
        public bool _bEnableOnDemandExpand = true;

        public delegate void Backup_SelectedDelegate(string strBackup);
        /// <summary>
        /// Raised with the provider's m_strParameter once a selection has loaded its details and
        /// snapshot info.
        /// </summary>
        public event Backup_SelectedDelegate eventBackUpSelected;

        public SMERestoreTree()
        {
            // Sets up the string table culture before any handler of this tree fetches localized
            // text.
            StringTable.InitializeCulture(null);

            InitializeComponent();

            this.DoubleClick += new System.EventHandler(this.SMERestoreTree_DoubleClick);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SMERestoreTree_KeyDown);
            this.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.SmeRestoreTree_BeforeExpand);
        }

        /// <summary>
        /// True only when the selected node sits directly under the archived-backups node, with
        /// captions compared case-insensitively. Any exception, such as one from a null caption,
        /// yields false.
        /// </summary>
        public bool IsRemoteBackupToBeRestored()
        {
            try
            {
                if ((null != SelectedNode) && (null != SelectedNode.Parent)
                   && (SelectedNode.Parent.Text.ToLower() == SMERstTreeProvider._archived_bkups.ToLower()))
                {
                    return true;
                }

                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Return does the same as a double-click, so a backup can be chosen from the keyboard.
        /// </summary>
        private void SMERestoreTree_KeyDown(object sender, KeyEventArgs e)
        {
            if (Keys.Return == e.KeyCode)
            {
                HandleBackupSelection();
            }
        }

        private void SMERestoreTree_DoubleClick(object sender, EventArgs e)
        {
            HandleBackupSelection();
        }

        /// <summary>
        /// Returns quietly when nothing is selected, when the node has no DATA entry or when its
        /// SnapTag is invalid. After that, any exception is shown in an error box, and the cursor
        /// is reset on every path.
        /// </summary>
        public void HandleBackupSelection()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                SMERstTreeProvider d = m_Provider as SMERstTreeProvider;
                TreeNode node = SelectedNode;
                if (null == node)
                {
                    return;
                }

                SMUIBaseLib.SMNode n = node.Tag as SMUIBaseLib.SMNode;
                object val = null;
                if (n.m_Data.TryGetValue("DATA", out val) == false)
                {
                    return;
                }

                SMEUICommon.SnapTag st = val as SMEUICommon.SnapTag;
                if (SMEUICommon.SnapTag.IsValid(st) == false)
                {
                    return;
                }

                // An sg or snapIndex outside rgSGDir or rgSnapShot throws, and that ends in the
                // error box below.
                uint snapIndex = st.snapIdx;
                uint sg = st.sgIdx;
                // This local, not the field, decides the two branches below; it is copied to the
                // field just after.
                bool bLocalBackup = st.bDidSnapshotExist;
                bool bIsEseFiled = st.bIsEseFiled;

                bool pit = false;

                // For a non-archive view, the up-to-minute option is switched off and
                // point-in-time-only follows the snapshot's bPITOnly. For an archive, pit stays
                // false, and that false is what GetSnapInfo receives.
                if (false == d.bArchive)
                {
                    d.EnableUpToMinuteOnly(false);
                    pit = d.m_pSnapInfo.rgSGDir[sg].rgSnapShot[snapIndex].bPITOnly;
                    d.EnablePointInTimeOnly(pit);
                }

                this.bLocalBackup = bLocalBackup;
                this.bRemoteBackup = d.m_pSnapInfo.rgSGDir[sg].rgSnapShot[snapIndex].bRemoteBackup;


                // At most one of the two branches runs, because the second needs the local flag to
                // be false. When both flags are false, only the two fields change.
                if (bLocalBackup)
                {
                    // m_bEsefile is the inverse of the tag's bIsEseFiled: a tag holding false sets
                    // it to true.
                    if (false == bIsEseFiled)
                    {
                        d.m_bEsefile = true;
                    }
                    else
                    {
                        d.m_bEsefile = false;
                    }
                    d.m_strInfoPath = d.m_pSnapInfo.rgSGDir[sg].rgSnapShot[snapIndex].strSnapInfoPath;
                    d.m_strSnapShotName = d.m_pSnapInfo.rgSGDir[sg].rgSnapShot[snapIndex].strSnapShotName;

                    // nEsefiled picks the parameter text. A value of 1 gives the bare pair: SG
                    // "SG1" with snapshot "snap1" gives "SG1, snap1". A value of 0 and any other
                    // value each use their own localized format string with the same two
                    // arguments.
                    if (d.m_pSnapInfo.rgSGDir[sg].rgSnapShot[snapIndex].nEsefiled == 1)
                    {
                        d.m_strParameter = string.Format("{0}, {1}",
                            d.m_pSnapInfo.rgSGDir[sg].strSG, d.m_strSnapShotName);
                    }
                    else if (d.m_pSnapInfo.rgSGDir[sg].rgSnapShot[snapIndex].nEsefiled == 0)
                    {
                        d.m_strParameter = string.Format(StringTable.GetString("SMEUISNAPIN_01RUNVERIFICAT_1114"),
                            d.m_pSnapInfo.rgSGDir[sg].strSG, d.m_strSnapShotName);
                    }
                    else
                    {
                        d.m_strParameter = string.Format(StringTable.GetString("SMEUISNAPIN_01VERIFICATION_1115"),
                            d.m_pSnapInfo.rgSGDir[sg].strSG, d.m_strSnapShotName);
                    }

                    // The same dictionary goes to GetSnapInfo and later to the list view.
                    System.Collections.Generic.Dictionary<string, string> dictDetails = null;
                    dictDetails = d.GetDetails(n);

                    d.GetSnapInfo(d.m_pSnapInfo.rgSGDir[sg].rgSnapShot[snapIndex].strSnapInfoPath, pit,
                        d.m_pSnapInfo.rgSGDir[sg].rgSnapShot[snapIndex].strBackupServer, st, dictDetails);

                    // Subscribers run before any warning box is shown.
                    if (eventBackUpSelected != null)
                    {
                        eventBackUpSelected(d.m_strParameter);
                    }

                    // A value of 2 in nEsefiled and a value of 2 in nLogEse each raise a separate
                    // error box, so one selection can show both.
                    if (2 == d.m_pSnapInfo.rgSGDir[sg].rgSnapShot[snapIndex].nEsefiled)
                    {
                        MessageBox.Show(StringTable.GetString("SMEUISNAPIN_WARNINGTHEDATA_777"),
                            StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    if (2 == d.m_pSnapInfo.rgSGDir[sg].rgSnapShot[snapIndex].nLogEse)
                    {
                        MessageBox.Show(StringTable.GetString("SMEUISNAPIN_WARNINGTHETRAN_778"),
                            StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    // The list refreshes only after any warning boxes are closed, because
                    // MessageBox.Show blocks until then.
                    m_listSM.UpdateList(dictDetails, false);
                }
                if ((false == bLocalBackup) && (bRemoteBackup))
                {
                    // The remote branch follows the local logic but keys on nRemoteEsefiled. A
                    // value of 1 clears m_bEsefile and gives the bare "SG, snapshot" text. A value
                    // of 0 and any other value use their own format strings, and a value of 2 adds
                    // a warning.
                    if (1 == d.m_pSnapInfo.rgSGDir[sg].rgSnapShot[snapIndex].nRemoteEsefiled)
                    {
                        d.m_bEsefile = false;
                    }
                    else
                    {
                        d.m_bEsefile = true;
                    }

                    d.m_strInfoPath = d.m_pSnapInfo.rgSGDir[sg].rgSnapShot[snapIndex].strSnapInfoPath;
                    d.m_strSnapShotName = d.m_pSnapInfo.rgSGDir[sg].rgSnapShot[snapIndex].strSnapShotName;

                    if (d.m_pSnapInfo.rgSGDir[sg].rgSnapShot[snapIndex].nRemoteEsefiled == 1)
                    {
                        d.m_strParameter = string.Format("{0}, {1}",
                            d.m_pSnapInfo.rgSGDir[sg].strSG, d.m_strSnapShotName);
                    }
                    else if (d.m_pSnapInfo.rgSGDir[sg].rgSnapShot[snapIndex].nRemoteEsefiled == 0)
                    {
                        d.m_strParameter = string.Format(StringTable.GetString("SMEUISNAPIN_01RUNVERIFICAT_1116"),
                            d.m_pSnapInfo.rgSGDir[sg].strSG, d.m_strSnapShotName);
                    }
                    else
                    {
                        d.m_strParameter = string.Format(StringTable.GetString("SMEUISNAPIN_01VERIFICATION_1117"),
                            d.m_pSnapInfo.rgSGDir[sg].strSG, d.m_strSnapShotName);
                    }

                    System.Collections.Generic.Dictionary<string, string> dictDetails = null;
                    dictDetails = d.GetDetails(n);

                    d.GetSnapInfo(d.m_pSnapInfo.rgSGDir[sg].rgSnapShot[snapIndex].strSnapInfoPath, pit,
                        d.m_pSnapInfo.rgSGDir[sg].rgSnapShot[snapIndex].strBackupServer, st, dictDetails);

                    if (eventBackUpSelected != null)
                    {
                        eventBackUpSelected(d.m_strParameter);
                    }

                    if (2 == d.m_pSnapInfo.rgSGDir[sg].rgSnapShot[snapIndex].nRemoteEsefiled)
                    {
                        MessageBox.Show(StringTable.GetString("SMEUISNAPIN_WARNINGTHEDATA_779"),
                            StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    if (2 == d.m_pSnapInfo.rgSGDir[sg].rgSnapShot[snapIndex].nLogEse)
                    {
                        MessageBox.Show(StringTable.GetString("SMEUISNAPIN_WARNINGTHETRAN_780"),
                            StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                    m_listSM.UpdateList(dictDetails, false);
                }
            }
            catch (Exception ex)
            {
                // The message is two localized pieces followed by the exception's own text.
                MessageBox.Show(StringTable.GetString("SMEUISNAPIN_ANERROROCCURRED_1786") +
                    StringTable.GetString("SMEUISNAPIN_DETAILS_532") + ex.Message, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Runs on the early returns too, so the wait cursor is reset every time this
                // method is left.
                Cursor.Current = Cursors.Default;
            }
        }

        #region Expand Event Handling

        /// <summary>
        /// Any exception from loading is discarded and e.Cancel is never set, so the node still
        /// expands with whatever children it has at that point.
        /// </summary>
        public void SmeRestoreTree_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            try
            {
                try
                {
                    System.Windows.Forms.Cursor.Current = Cursors.AppStarting;

                    if ((null == e) || (null == e.Node))
                    {
                        return;
                    }

                    ProcessExpand(e.Node);
                }
                catch (Exception)
                {
                }
                catch
                {
                }
            }
            finally
            {
                System.Windows.Forms.Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// True only if the provider's _bEnableOnDemandExpand is set, the node's type equals
        /// SMEKeyStrings.SG, and at least one child's type equals the placeholder type. Children
        /// without a type are skipped. This tree's own _bEnableOnDemandExpand field is not read
        /// here.
        /// </summary>
        public bool IsExpandedOnDemand(TreeNode node, SMERstTreeProvider rstProvider)
        {
            if (false == rstProvider._bEnableOnDemandExpand)
            {
                return false;
            }

            if (null == node)
            {
                return false;
            }

            string type = SMUIBaseLib.SMTree.GetSmNodeTypeEx(node);
            if (string.IsNullOrEmpty(type))
            {
                return false;
            }

            // string.Compare here is case-sensitive and culture-aware, and 0 means the two are
            // equal.
            if (0 != string.Compare(type, SMEKeyStrings.SG))
            {
                return false;
            }

            if (null == node.Nodes)
            {
                return false;
            }

            if (1 > node.Nodes.Count)
            {
                return false;
            }

            foreach (TreeNode inode in node.Nodes)
            {
                string type1 = SMUIBaseLib.SMTree.GetSmNodeTypeEx(inode);
                if (string.IsNullOrEmpty(type1))
                {
                    continue;
                }

                if (0 == string.Compare(type1, SMEKeyStrings.OnDemandLoadPlaceHolderNode))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Does nothing unless the provider is an SMERstTreeProvider and the node still holds an
        /// on-demand placeholder. In that case it removes the placeholder, lets the provider load
        /// the children, then rebuilds the node.
        /// </summary>
        public void ProcessExpand(TreeNode node)
        {
            if (null == node)
            {
                return;
            }

            SMERstTreeProvider d = m_Provider as SMERstTreeProvider;
            if (null == d)
            {
                return;
            }

            if (false == IsExpandedOnDemand(node, d))
            {
                return;
            }

            string strText = node.Text;

            // Update paints the loading suffix before BeginUpdate suspends drawing, so the user
            // sees it for the whole load.
            node.Text += SMEStrings.StringTable.GetString("SMEUISNAPIN_LOADING_4285");
            node.TreeView.Update();
            TreeView tree = node.TreeView;
            tree.BeginUpdate();

            try
            {
                d.RemoveOnDemandLoadPlaceHolder(ref node);

                d.ExpandOnDemandLoadPlaceHolder(ref node);

                ConstructTree(node);
            }
            finally
            {
                // Restores the saved caption and resumes drawing, even if loading throws.
                node.Text = strText;
                tree.EndUpdate();
            }
        }

        #endregion


        private void InitializeComponent()
        {
        }


        /// <summary>
        /// Returns the first direct child of the root whose m_strType is exactly "RSG", compared
        /// case-sensitively, or null when none matches.
        /// </summary>
        public SMNode GetRecSG()
        {
            foreach (SMNode i in m_nodeRoot.m_lstChildren)
            {
                if (i.m_strType == "RSG")
                {
                    return i;
                }
            }
            return null;
        }

    }
}
