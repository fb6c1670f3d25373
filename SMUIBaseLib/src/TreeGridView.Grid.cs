/*
 * Keeps a hidden root node whose Nodes collection is the tree, and shows its visible part as grid
 * rows. Nodes report additions and removals to OnNodeAdded and OnNodeRemoving, and Expand and
 * Collapse reach ExpandNode and CollapseNode. These methods insert or remove rows so that a node
 * has a row only while every ancestor is expanded, with rows kept in tree order.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace SMUIBaseLib
{
    /// <summary>
    /// A DataGridView whose first column (a TreeGridColumn) is a tree: Nodes holds the top-level
    /// nodes, and each node's children appear as rows below it while it is expanded.
    /// </summary>
    public class TreeGridView : DataGridView
    {
        /// <summary>
        /// Never becomes a row; its _isRoot flag makes its children start at row 0.
        /// </summary>
        private readonly TreeGridNode _root;
        private ImageList _imageList;
        /// <summary>
        /// True only while rows are being inserted or removed; an ExpandNode or CollapseNode call
        /// made in that window returns false.
        /// </summary>
        private bool _inExpandCollapse;

        public event EventHandler<ExpandingEventArgs> NodeExpanding;
        public event EventHandler<ExpandedEventArgs> NodeExpanded;
        public event EventHandler<CollapsingEventArgs> NodeCollapsing;
        public event EventHandler<CollapsedEventArgs> NodeCollapsed;

        public TreeGridView()
        {
            _root = new TreeGridNode(this);
            _root._isRoot = true;
            // New rows are cloned from a TreeGridNode, so rows the grid creates are nodes too.
            this.RowTemplate = new TreeGridNode();
            this.AllowUserToAddRows = false;
            // Cells never enter edit mode from user input, so an active edit does not block the
            // tree keys in OnKeyDown.
            this.EditMode = DataGridViewEditMode.EditProgrammatically;
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TreeGridNodeCollection Nodes
        {
            get { return _root.Nodes; }
        }

        public ImageList ImageList
        {
            get { return _imageList; }
            set
            {
                _imageList = value;
                Invalidate();
            }
        }

        [Browsable(false)]
        public TreeGridNode CurrentNode
        {
            get { return CurrentRow as TreeGridNode; }
        }

        public TreeGridNode GetNodeForRow(int index)
        {
            return Rows[index] as TreeGridNode;
        }

        /// <summary>Gives a node a row when its parent is the top or a shown, expanded node.</summary>
        internal void OnNodeAdded(TreeGridNode node)
        {
            TreeGridNode parent = node._parent;
            // A child of an unshown or collapsed parent gets no row yet and is sited when the
            // parent expands; only the parent's cell is repainted, so its glyph can appear.
            if (parent._isRoot || (parent.IsSited && parent._isExpanded))
                SiteNode(node);
            else
                parent.InvalidateTreeCell();
        }

        internal void OnNodeRemoving(TreeGridNode node)
        {
            if (node.IsSited)
                UnSiteNode(node);
        }

        internal bool ExpandNode(TreeGridNode node)
        {
            // Expanding an already expanded node returns false without raising either event.
            if (node._isExpanded || _inExpandCollapse)
                return false;
            ExpandingEventArgs expanding = new ExpandingEventArgs(node);
            if (NodeExpanding != null)
                NodeExpanding(this, expanding);
            if (expanding.Cancel)
                return false;
            // Cleared in finally, so an exception while inserting rows does not block later calls.
            _inExpandCollapse = true;
            try
            {
                // Set even when the node has no row, so its children appear once the node itself
                // is sited.
                node._isExpanded = true;
                if (node.IsSited)
                {
                    foreach (TreeGridNode child in node.Nodes)
                        SiteNode(child);
                }
                node.InvalidateTreeCell();
            }
            finally
            {
                _inExpandCollapse = false;
            }
            if (NodeExpanded != null)
                NodeExpanded(this, new ExpandedEventArgs(node));
            return true;
        }

        internal bool CollapseNode(TreeGridNode node)
        {
            if (!node._isExpanded || _inExpandCollapse)
                return false;
            CollapsingEventArgs collapsing = new CollapsingEventArgs(node);
            if (NodeCollapsing != null)
                NodeCollapsing(this, collapsing);
            if (collapsing.Cancel)
                return false;
            _inExpandCollapse = true;
            try
            {
                if (node.IsSited)
                {
                    foreach (TreeGridNode child in node.Nodes)
                        UnSiteNode(child);
                }
                // Cleared only after the child rows are gone; the children stay in Nodes and get
                // rows again on the next expand.
                node._isExpanded = false;
                node.InvalidateTreeCell();
            }
            finally
            {
                _inExpandCollapse = false;
            }
            if (NodeCollapsed != null)
                NodeCollapsed(this, new CollapsedEventArgs(node));
            return true;
        }

        /// <summary>Inserts the node's row after the last shown row of its previous sibling (or after its parent), then its expanded children.</summary>
        private void SiteNode(TreeGridNode node)
        {
            TreeGridNode parent = node._parent;
            int position = parent.Nodes.IndexOf(node);
            int rowIndex;
            // Example: a third child goes right after the last shown row under the second child; a
            // first child goes right under its parent, or at row 0 at the top level.
            if (position > 0)
                rowIndex = parent.Nodes[position - 1].LastVisibleDescendant().RowIndex + 1;
            else
                rowIndex = parent._isRoot ? 0 : parent.RowIndex + 1;

            DataGridViewCellCollection cells = node.Cells;
            // The node object itself is inserted as the row, so its RowIndex tracks its place in
            // the grid.
            Rows.Insert(rowIndex, node);
            node._cellsCreated = true;
            parent.InvalidateTreeCell();

            if (node._isExpanded)
            {
                foreach (TreeGridNode child in node.Nodes)
                    SiteNode(child);
            }
        }

        /// <summary>Removes the rows of the node and of its shown descendants.</summary>
        private void UnSiteNode(TreeGridNode node)
        {
            // Children go first, while the node's row still exists; only children that have rows
            // are removed.
            if (node._isExpanded)
            {
                foreach (TreeGridNode child in node.Nodes)
                {
                    if (child.IsSited)
                        UnSiteNode(child);
                }
            }
            if (node.IsSited)
                Rows.Remove(node);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            TreeGridNode node = CurrentNode;
            if (node != null && !IsCurrentCellInEditMode)
            {
                // The key is consumed even when the node cannot change, and base.OnKeyDown is
                // skipped for it.
                if (e.KeyCode == Keys.Right || e.KeyCode == Keys.Add)
                {
                    node.Expand();
                    e.Handled = true;
                    return;
                }
                if (e.KeyCode == Keys.Left || e.KeyCode == Keys.Subtract)
                {
                    node.Collapse();
                    e.Handled = true;
                    return;
                }
            }
            base.OnKeyDown(e);
        }
    }
}
