using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;
using System.Text;

using System.Threading;

using SMStrings;

namespace SMUIBaseLib
{
    /// <summary>
    /// Base class for a Tree Control.
    /// </summary>
    public class SMTree : System.Windows.Forms.TreeView, ISMTree
    {

        /// <summary>
        /// Static, so one flag covers every tree in the process. While it is set, load failures are
        /// not shown in a message box.
        /// </summary>
        public static bool bShutDown = false;


        /// <summary>
        /// An aysnch load complete event.
        /// </summary>
        public delegate void AysnchronousLoadComplete(Object data);

        /// <summary>
        /// Event for aysnch loading.
        /// </summary>
        public event AysnchronousLoadComplete eventAysnchLoadComplete;

        //A dictionary which stores all the node types, where the key is the type name.
        public Dictionary<String, SMNodeType> m_mapTypes = new Dictionary<string, SMNodeType>();

        /// <summary>
        /// Default Constructor.
        /// </summary>
        public SMTree()
        {
            this.BeforeExpand     += new TreeViewCancelEventHandler(this.treeSM_BeforeExpand);
            this.AfterExpand      += new TreeViewEventHandler(this.treeSM_AfterExpand);
            this.AfterSelect      += new TreeViewEventHandler(this.treeSM_AfterSelect);
        }

        /// <summary>
        /// flag for turning on/off the need to dispose things.
        /// </summary>
        public bool bLoadOn;

        /// <summary>
        /// TreeView metadata.
        /// </summary>
        public SMTreeMetadata m_Metadata = null;

        /// <summary>
        /// Provider interface for tree view.
        /// </summary>
        public ISMTreeProvider m_Provider = null;

        /// <summary>
        /// The ListView interface.
        /// </summary>
        public ISMList m_listSM = null;


        /// <summary>
        /// Root node.
        /// </summary>
        public SMNode m_nodeRoot = null;

        /// <summary>
        /// Returns the live dictionary, not a copy. Changes made through it affect every node
        /// lookup.
        /// </summary>
        public Dictionary<String, SMNodeType> NodeTypes
        {
            get { return m_mapTypes; }
        }

        /// <summary>
        /// The values match the native tree-view hit-test flags, so they can be compared directly
        /// with what TVM_HITTEST writes back.
        /// </summary>
        [Flags]
        public enum TVHit
        {
            NoWhere = 0x0001,
            OnItemIcon = 0x0002,
            OnItemLabel = 0x0004,
            OnItemIndent = 0x0008,
            OnItemButton = 0x0010,
            OnItemRight = 0x0020,
            OnItemStateIcon = 0x0040,
            OnItem = OnItemIcon | OnItemLabel | OnItemStateIcon,
            Above = 0x0100,
            Below = 0x0200,
            ToRight = 0x0400,
            ToLeft = 0x0800
        }

        /// <summary>
        /// The field order must match the native hit-test structure that SendMessage fills in.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct TV_HITTESTINFO
        {
            public Point pt;
            public TVHit flags;
            public IntPtr hItem;
        }

        public enum TreeViewMessages
        {
            // Treeview messages
            TV_FIRST = 0x1100,
            TVM_HITTEST = (TV_FIRST + 17)
        }

        [System.Runtime.InteropServices.DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern int SendMessage(IntPtr hWnd, TreeViewMessages msg, int wParam, ref TV_HITTESTINFO lParam);

        /// <summary>
        /// EventArgs here carries no coordinates, so the cursor position is read at click time. A
        /// node toggles only when the click lands on its state image, not its label or icon.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            TV_HITTESTINFO info = new TV_HITTESTINFO();
            info.pt = PointToClient(Control.MousePosition);
            info.flags = (TVHit)HitTest(info.pt).Location;
            if ((info.flags & TVHit.OnItemStateIcon) == TVHit.OnItemStateIcon)
            {
                TreeNode treeSelected = GetNodeAt(info.pt);
                if (treeSelected != null)
                    ChangeNodeState(treeSelected);
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            // Space toggles the selected node, mirroring a click on its state image.
            if (e.KeyCode == Keys.Space)
            {
                if (this.SelectedNode == null)
                    return;
                ChangeNodeState(this.SelectedNode);
            }
        }

        protected void InitializeComponent()
        {
            this.SuspendLayout();
            this.Cursor = System.Windows.Forms.Cursors.Hand;
            this.LineColor = System.Drawing.Color.Black;
            this.ShowNodeToolTips = true;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// If the user checkes or unchecks a node, this function will be called.
        /// </summary>
        /// <param name="nodeCh"></param>
        protected void ChangeNodeState(TreeNode nodeCh)
        {
            // BeginUpdate suppresses redraw while descendants and ancestors change. Every return
            // after this point must be preceded by EndUpdate.
            BeginUpdate();

            // Precondition: the node's Tag must be an SMNode whose m_strType is registered in
            // m_mapTypes. Otherwise the lookup throws.
            SMNode node       = nodeCh.Tag as SMNode;
            SMNodeType type   = m_mapTypes[node.m_strType];

            if (type.CheckBox == false || type.CheckBoxEnabled == false)
            {
                EndUpdate();
                return;
            }

            int nIndex        = nodeCh.StateImageIndex;
            bool bChecked     = false;

            // The new state is the opposite of the current image. Any index other than unchecked
            // yields false.
            if (nIndex == m_Metadata.UnChIndex)
                bChecked = true;

            else if (nIndex == m_Metadata.ChIndex)
                bChecked = false;

            // The order matters. The node and its descendants are set first, so that
            // UpdateParentTree reads the children's new state when deciding whether the parent
            // becomes checked.
            UpdateContainment(nodeCh, bChecked);
            UpdateSiblings(nodeCh, bChecked);
            UpdateParentTree(nodeCh, bChecked);

            EndUpdate();
        }

        /// <summary>
        /// Determine whether a tree node is checked or not.
        /// </summary>
        /// <param name="nodeSM"></param>
        /// <returns></returns>
        public bool IsChecked(TreeNode nodeSM)
        {
            int nIndex  = nodeSM.StateImageIndex;

            // Disabled-checked counts as checked. Any other index, including -1 for no state
            // image, counts as unchecked.
            if (nIndex == m_Metadata.ChIndex || nIndex == m_Metadata.ChDisIndex)
                return true;
            return false;
        }

        /// <summary>
        /// Set the check state of a node.
        /// </summary>
        /// <param name="nodeSM"></param>
        /// <param name="bChecked"></param>
        public void SetCheckState(TreeNode nodeSM, bool bChecked)
        {
            SMNode node      = nodeSM.Tag as SMNode;
            SMNodeType type  = m_mapTypes[node.m_strType];

            // Create and fire the BeforeCheck event.
            TreeViewCancelEventArgs bcea = new TreeViewCancelEventArgs(nodeSM, false, TreeViewAction.Unknown);
            // A handler can cancel through BeforeCheck. In that case the image is left unchanged
            // and AfterCheck is not raised.
            OnBeforeCheck(bcea);

            if (bcea.Cancel == true)
                return;

            int nIndex = 1;
            // Types whose checkbox is disabled get the disabled variants of the images, so a
            // disabled node can still show as checked.
            if (bChecked == true)
                nIndex = (type.CheckBoxEnabled == true) ? m_Metadata.ChIndex : m_Metadata.ChDisIndex;
            else
                nIndex = (type.CheckBoxEnabled == true) ? m_Metadata.UnChIndex : m_Metadata.UnChDisIndex;
            // Mono draws the state image of a check box tree by the node's Checked, so Checked is set
            // too, first (the image set after it wins where Checked sets one), raising no check events.
            m_bDrawCheck = true;
            nodeSM.Checked = bChecked;
            m_bDrawCheck = false;
            nodeSM.StateImageIndex = nIndex;
            OnAfterCheck(new TreeViewEventArgs(nodeSM, TreeViewAction.Unknown));
        }

        // Set while SetCheckState sets a node's Checked only to draw it: no check events are raised for that.
        private bool m_bDrawCheck;
        protected override void OnBeforeCheck(TreeViewCancelEventArgs e) { if (!m_bDrawCheck) base.OnBeforeCheck(e); }
        protected override void OnAfterCheck(TreeViewEventArgs e) { if (!m_bDrawCheck) base.OnAfterCheck(e); }

        /// <summary>
        /// function to be called for updating the hierarchy for containment.
        /// </summary>
        public void UpdateParentTree(TreeNode nodeSM, bool bCheck)
        {
            SMNode node = nodeSM.Tag as SMNode;
            SMNodeType type = m_mapTypes[node.m_strType];

            // Propagation stops at the first node whose type has ParentDep off, at the root, or
            // under a parent without a checkbox.
            if (type.ParentDep == false)
            {
                return;
            }

            TreeNode nodeParent       = nodeSM.Parent;

            if (nodeParent == null)
            {
                return;
            }

            SMNode nodeSMParent = nodeParent.Tag as SMNode;
            SMNodeType typeParent = m_mapTypes[nodeSMParent.m_strType];

            if (typeParent.CheckBox == false)
            {
                return;
            }

            // Checking a child checks the parent only when every child is checked. Unchecking any
            // child always unchecks the parent. For example, with three children, ticking two
            // leaves the parent unchecked, and ticking the third checks it.
            if (bCheck == true)
            {
                bool bChecked = GetSiblingsState(nodeParent.Nodes);
                if (bChecked == true)
                    SetCheckState(nodeParent, true);
            }
            else
            {
                SetCheckState(nodeParent, false);
            }

            // The walk continues upward even when the parent was not changed, so each ancestor is
            // re-evaluated against its own children.
            UpdateParentTree(nodeParent, bCheck);
        }

        /// <summary>
        /// gets the siblings state.
        /// </summary>
        /// <param name="nodes"></param>
        protected bool GetSiblingsState(TreeNodeCollection nodes)
        {

            // An empty collection returns true. Otherwise this returns true only if every node
            // passes IsChecked, stopping at the first one that fails.
            bool bCheck = true;

            int nCount = nodes.Count;
            for (int i = 0; i < nCount; i++)
            {
                TreeNode nodeCh = nodes[i];

                bCheck = IsChecked(nodeCh);
                if (bCheck == false)
                    break;
            }
            return bCheck;
        }

        /// <summary>
        /// To be defined by the actual tree view class.
        /// </summary>
        /// <param name="nodeSM"></param>
        /// <param name="bCheck"></param>
        public virtual void UpdateSiblings(TreeNode nodeSM, bool bCheck)
        {
            return;
        }

        /// <summary>
        /// Update the containment hierarchy.
        /// </summary>
        /// <param name="nodeSM"></param>
        /// <param name="bCheck"></param>
        public virtual void UpdateContainment(TreeNode nodeSM, bool bCheck)
        {
            SMNode node      = nodeSM.Tag as SMNode;
            SMNodeType type  = m_mapTypes[node.m_strType];

            if (type.CheckBox == false)
            {
                return;
            }

            // Before Check
            TreeViewCancelEventArgs bcea = new TreeViewCancelEventArgs(nodeSM, false, TreeViewAction.Unknown);
            // SetCheckState raises its own BeforeCheck and AfterCheck for the same node. Listeners
            // therefore receive each event twice per node on this path and must tolerate the
            // repeat.
            OnBeforeCheck(bcea);

            // A cancelled node keeps its state, and its children are not visited.
            if (bcea.Cancel == true)
            {
                return;
            }

            SetCheckState(nodeSM, bCheck);

            OnAfterCheck(new TreeViewEventArgs(nodeSM, TreeViewAction.Unknown));

            // Only types with ChildDep push the new state down. The recursion covers the whole
            // subtree below such a node.
            if (type.ChildDep == false)
            {
                return;
            }

            if (nodeSM.Nodes == null)
            {
                return;
            }

            int nCount = nodeSM.Nodes.Count;
            for (int i = 0; i < nCount; i++)
            {
                TreeNode nodeCh = nodeSM.Nodes[i];
                UpdateContainment(nodeCh, bCheck);
            }
        }

        #region Event Handlr

        private void treeSM_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            TreeNode nodeSM = e.Node;
            SMNode node      = nodeSM.Tag as SMNode;
            if (m_listSM != null)
            {
                // Selecting a node pushes that node's m_lstList to the list view. This needs the
                // Tag to be an SMNode.
                m_listSM.UpdateList(node.m_lstList, false);
            }
        }

        private void treeSM_BeforeCheck(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
        {
        }

        private void treeSM_AfterExpand(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
        }

        #endregion

        /// <summary>
        /// This builds the full subtree eagerly and recursively. A null m_lstChildren marks a leaf.
        /// </summary>
        public void ConstructTree(TreeNode nodeExpand)
        {

            SMNode node = nodeExpand.Tag as SMNode;

            if (node.m_lstChildren == null)
                return;

            int nCount = node.m_lstChildren.Count;
            
            for (int i = 0; i < nCount; i++)
            {

                SMNode nodeSMChild = node.m_lstChildren[i];

                TreeNode nodeCh = CreateNode(nodeSMChild);
                nodeExpand.Nodes.Add(nodeCh);

                ConfigureCheckBox(nodeCh, m_mapTypes[nodeSMChild.m_strType]);

                ConstructTree(nodeCh);
            }
        }

        /// <summary>
        /// invoked when an expand tree event occurs.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeSM_BeforeExpand(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
        {
            Logger.Write("my test", "mytest before expand");
        }


        /// <summary>
        /// Implements the initialization routine for the control.
        /// </summary>
        public void InitializeCtrl()
        {
            // The returns below run before any nodes exist, so the tree stays empty.
            if (m_Provider == null)
            {
                Logger.Write(SMSharedStringTable.GetString("SMUIBASELIB_THETREEPROVIDE_4"), SMSharedStringTable.GetString("SMUIBASELIB_CRITICAL_24"));
                return;
            }

            m_listSM = m_Provider.GetListView();

            // get the tree metadata.
            m_Metadata = m_Provider.GetTreeMetadata();
            if (m_Metadata == null)
            {
                Logger.Write(SMSharedStringTable.GetString("SMUIBASELIB_THEDESERIALIZA_5"), SMSharedStringTable.GetString("SMUIBASELIB_CRITICAL_24"));
                return;
            }

            // Default set to false.
            CheckBoxes = false;
            // CheckBoxes is reset on every call and enabled only when the metadata asks for it.
            if (m_Metadata.Check == true)
            {
                CheckBoxes = true;
            }

            // Types must be registered before CreateNode runs, because it looks each node's type
            // up here. Add throws on a duplicate TypeName, including when this is called a second
            // time without clearing the map.
            int nCount = m_Metadata.NodeTypes.Count;
            for (int i = 0; i < nCount; i++)
            {
                SMNodeType type = m_Metadata.NodeTypes[i];
                m_mapTypes.Add(type.TypeName, type);
            }

            // Retrieve the Image List provider and retrieve the Image List
            ImageList imageList = m_Provider.GetImageList();
            if (imageList != null)
            {
                ImageList = imageList;
            }

            ImageList stateImageList = m_Provider.GetStateImageList();
            if (stateImageList != null)
            {
                StateImageList = stateImageList;
            }

            // Lastly do the loading...
            SMNode nodeSMRoot = m_Provider.GetRootData();
            if (nodeSMRoot == null)
            {
                Logger.Write(SMSharedStringTable.GetString("SMUIBASELIB_THETREEPROVIDE_6"), SMSharedStringTable.GetString("SMUIBASELIB_CRITICAL_24"));
                return;
            }
            m_nodeRoot = nodeSMRoot;
            TreeNode nodeRoot = CreateNode(nodeSMRoot);
            Nodes.Add(nodeRoot);
            ConstructTree(nodeRoot);
        }


        /// <summary>
        /// Implements the initialization routine for the control.
        /// </summary>
        public void AysnchInitializeCtrl()
        {

            // wrap the whole thing in a try catch since we are dealing with an remote server that could go away.
            try
            {

                if (m_Provider == null)
                {
                    Logger.Write(SMSharedStringTable.GetString("SMUIBASELIB_THETREEPROVIDE_4"), SMSharedStringTable.GetString("SMUIBASELIB_CRITICAL_24"));
                    // These early returns clear bLoadOn but do not raise eventAysnchLoadComplete.
                    bLoadOn = false;
                    return;
                }

                m_listSM = m_Provider.GetListView();

                m_Metadata = m_Provider.GetTreeMetadata();
                if (m_Metadata == null)
                {
                    Logger.Write(SMSharedStringTable.GetString("SMUIBASELIB_THEDESERIALIZA_5"), SMSharedStringTable.GetString("SMUIBASELIB_CRITICAL_24"));
                    bLoadOn = false;
                    return;
                }

                // Default set to false.
                CheckBoxes = false;
                if (m_Metadata.Check == true)
                {
                    CheckBoxes = true;
                }

                int nCount = m_Metadata.NodeTypes.Count;
                for (int i = 0; i < nCount; i++)
                {
                    SMNodeType type = m_Metadata.NodeTypes[i];
                    m_mapTypes.Add(type.TypeName, type);
                }

                ImageList imageList = m_Provider.GetImageList();
                if (imageList != null)
                {
                    ImageList = imageList;
                }

                ImageList stateImageList = m_Provider.GetStateImageList();
                if (stateImageList != null)
                {
                    StateImageList = stateImageList;
                }
                // Only GetRootData runs on the worker thread. Metadata, types and images are set
                // on the calling thread first, because they touch the control.
                Thread treeAsyncThread;

                // Asynchronous operation brings in data.
                ThreadStart start = new ThreadStart(AsynchDoLoad);
                // A new Thread is a foreground thread by default, so the process does not exit
                // while GetRootData is still running.
                treeAsyncThread = new Thread(start);
                treeAsyncThread.Start();
            }
            catch (System.Exception ex)
            {
                if (bShutDown == false)
                {
                        System.Windows.Forms.MessageBox.Show(string.Format(SMSharedStringTable.GetString("SMUIBASELIB_THEASYNCHRONOU_1"), ex.Message, ex.StackTrace), "SnapManager",
                                                             System.Windows.Forms.MessageBoxButtons.OK,
                                                             System.Windows.Forms.MessageBoxIcon.Warning);
                }

                // indicate to the client code that we are done.
                if(eventAysnchLoadComplete != null)
                    eventAysnchLoadComplete(m_nodeRoot);

                return;
            }

        }


        /// <summary>
        /// Runs on the worker thread and touches no tree nodes. Building them is left to
        /// AsynchLoadTree, which must run on the control's own thread as Windows Forms requires.
        /// </summary>
        public void AsynchDoLoad()
        {
            try
            {

                SMNode nodeSMRoot = m_Provider.GetRootData();

                if (nodeSMRoot == null)
                {
                    Logger.Write(SMSharedStringTable.GetString("SMUIBASELIB_THETREEPROVIDE_6"), SMSharedStringTable.GetString("SMUIBASELIB_CRITICAL_24"));
                        
                    m_nodeRoot = nodeSMRoot;
                    return;

                }
                    m_nodeRoot = nodeSMRoot;
            }
            catch (System.Exception ex)
            {
                if (bShutDown == false)
                {
                    System.Windows.Forms.MessageBox.Show(string.Format(SMSharedStringTable.GetString("SMUIBASELIB_THEASYNCHRONOU_1"), ex.Message, ex.StackTrace), "SnapManager",
                        System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Warning);
                }

                m_nodeRoot = null;
                return;

            }
            finally
            {
                // Because of finally, the completion event fires on every path: success, null
                // root, or exception. It fires on the worker thread, and m_nodeRoot is null on
                // failure. Exceptions thrown by handlers are swallowed.
                try
                {
                    // indicate to the client code that we are done.
                    if (eventAysnchLoadComplete != null)
                        eventAysnchLoadComplete(m_nodeRoot);
                }
                catch (System.Exception)
                {

                }
            }
        }

        /// <summary>
        /// Call this from the completion handler, after switching to the UI thread. A null root
        /// adds nothing.
        /// </summary>
        public void AsynchLoadTree()
        {
            if (m_nodeRoot == null)
                return;

            TreeNode nodeRoot = CreateNode(m_nodeRoot);
            Nodes.Add(nodeRoot);
            ConstructTree(nodeRoot);
        }

        /// <summary>
        /// Creates a tree node for the given node information.
        /// </summary>
        /// <param name="nodeSMRoot"></param>
        /// <returns></returns>
        public TreeNode CreateNode(SMNode nodeSMRoot)
        {
            SMNodeType type = m_mapTypes[nodeSMRoot.m_strType];
            TreeNode nodeTree = new TreeNode();
            nodeTree.ImageIndex = type.Index;
            nodeTree.SelectedImageIndex = type.SelIndex;
            nodeTree.Text = nodeSMRoot.m_strNodeName;
            nodeTree.Tag = nodeSMRoot;
            // Types without a checkbox keep the default state image index of -1, so they show no
            // checkbox.
            ConfigureCheckBox(nodeTree, type);
            return nodeTree;
        }

        /// <summary>
        /// configures the initial states of the check boxes.
        /// </summary>
        /// <param name="nodeTree"></param>
        /// <param name="nodeType"></param>
        protected void ConfigureCheckBox(TreeNode nodeTree, SMNodeType nodeType)
        {
            if (nodeType.CheckBox == true)
            {
                if (nodeType.CheckBoxEnabled == true)
                    nodeTree.StateImageIndex = m_Metadata.UnChIndex;
                else
                    nodeTree.StateImageIndex = m_Metadata.UnChDisIndex;
            }

        }
        public TreeView GetSMTree()
        {
            return this;
        }
        public ISMTreeProvider TreeProvider
        {
            get
            {
                return m_Provider;
            }
            set
            {
                m_Provider = value;
            }
        }

        /// <summary>
        /// This function can be used to add an additional node under a given tree node.
        /// </summary>
        /// <param name="nodeParent">[in] the tree node under which the new node should be inserted.</param>
        /// <param name="smNode">[in] the tree node information</param>
        /// <returns></returns>
        public TreeNode AddSMNode(TreeNode nodeParent, SMNode smNode)
        {
            // A null parent or null data adds nothing and returns null.
            if ( (nodeParent == null) || (smNode == null) )
            {
                return null;
            }

            SMNode parentData   = nodeParent.Tag as SMNode;
            if ((parentData != null) && (parentData.m_lstChildren == null))
            {
                return null;
            }

            TreeNode nodeCreated = CreateNode(smNode);
            if (nodeCreated == null)
            {
                return nodeCreated;
            }

            nodeParent.Nodes.Add(nodeCreated);
            ConfigureCheckBox(nodeCreated, m_mapTypes[smNode.m_strType]);

            // The new SMNode is also appended to the parent's m_lstChildren, so the data model
            // matches the tree. If the parent's Tag is not an SMNode, only the tree node is added.
            // The parent's check state is not recalculated.
            SMNode parentNode   = nodeParent.Tag as SMNode;
            if (parentNode == null)
            {
                return nodeCreated;
            }

            parentNode.m_lstChildren.Add(smNode);

            return nodeCreated;
        }

        /// <summary>
        /// This function is a helper function used to
        /// make an attempt to obtain the ".m_strType" of the SMNode which is associated with the given node.
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        public static string GetSmNodeTypeEx(TreeNode node)
        {
            // Every missing piece maps to string.Empty, so callers never receive null.
            if (node == null)
            {
                return string.Empty;
            }

            SMNode smNode   = node.Tag as SMNode;
            if (smNode == null)
            {
                return string.Empty;
            }

            if (smNode.m_strType == null)
            {
                return string.Empty;
            }

            return smNode.m_strType;
        }

        public static string GetSmNodeTypeEx(SMNode smNode)
        {
            if (smNode == null)
            {
                return string.Empty;
            }

            if (smNode.m_strType == null)
            {
                return string.Empty;
            }

            return smNode.m_strType;
        }


    }

}
