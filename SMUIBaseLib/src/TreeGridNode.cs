using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SMUIBaseLib
{
    /// <summary>
    /// A row of a TreeGridView that is also a tree node. Its children are shown as the rows below
    /// it while it is expanded; a node whose parent is collapsed has no row in the grid.
    /// </summary>
    public class TreeGridNode : DataGridViewRow
    {
        internal TreeGridView _grid;
        internal TreeGridNode _parent;
        internal TreeGridNodeCollection _owner;
        internal bool _isExpanded;
        internal bool _isRoot;
        private TreeGridNodeCollection _nodes;
        internal bool _cellsCreated;
        private int _imageIndex = -1;
        private Image _image;

        internal TreeGridNode(TreeGridView owner)
            : this()
        {
            _grid = owner;
            _isExpanded = true;
        }

        public TreeGridNode()
        {
        }

        public override object Clone()
        {
            TreeGridNode node = (TreeGridNode)base.Clone();
            node._imageIndex = _imageIndex;
            node._image = _image;
            return node;
        }

        /// <summary>
        /// The cells exist before the node has a row in the grid, so values can be set on a node
        /// whose parent is collapsed.
        /// </summary>
        public new DataGridViewCellCollection Cells
        {
            get
            {
                if (!_cellsCreated && DataGridView == null && _grid != null)
                {
                    CreateCells(_grid);
                    _cellsCreated = true;
                }
                return base.Cells;
            }
        }

        /// <summary>Position among the parent's children (the grid row is RowIndex).</summary>
        public new int Index
        {
            get { return _owner == null ? -1 : _owner.IndexOf(this); }
        }

        /// <summary>Grid row of the node, -1 while it is not shown.</summary>
        public int RowIndex
        {
            get { return base.Index; }
        }

        public TreeGridView TreeGridView
        {
            get { return _grid; }
        }

        /// <summary>The parent node; null for nodes at the top level.</summary>
        public new TreeGridNode Parent
        {
            get { return (_parent == null || _parent._isRoot) ? null : _parent; }
        }

        public TreeGridNodeCollection Nodes
        {
            get
            {
                if (_nodes == null)
                    _nodes = new TreeGridNodeCollection(this);
                return _nodes;
            }
        }

        public bool HasChildren
        {
            get { return _nodes != null && _nodes.Count != 0; }
        }

        public bool IsExpanded
        {
            get { return _isExpanded; }
        }

        /// <summary>Depth below the top: 1 for top-level nodes.</summary>
        public int Level
        {
            get
            {
                int level = 0;
                for (TreeGridNode node = _parent; node != null; node = node._parent)
                    level++;
                return level;
            }
        }

        /// <summary>True when the node has a row in the grid.</summary>
        public bool IsSited
        {
            get { return DataGridView != null; }
        }

        public int ImageIndex
        {
            get { return _imageIndex; }
            set
            {
                _imageIndex = value;
                InvalidateTreeCell();
            }
        }

        public Image Image
        {
            get
            {
                if (_image == null && _imageIndex != -1 && _grid != null && _grid.ImageList != null && _imageIndex < _grid.ImageList.Images.Count)
                    return _grid.ImageList.Images[_imageIndex];
                return _image;
            }
            set
            {
                _image = value;
                InvalidateTreeCell();
            }
        }

        public bool Expand()
        {
            if (_grid == null)
            {
                _isExpanded = true;
                return true;
            }
            return _grid.ExpandNode(this);
        }

        public bool Collapse()
        {
            if (_grid == null)
            {
                _isExpanded = false;
                return true;
            }
            return _grid.CollapseNode(this);
        }

        internal void InvalidateTreeCell()
        {
            if (DataGridView != null && base.Index >= 0)
                DataGridView.InvalidateRow(base.Index);
        }

        /// <summary>The last row shown for this node or its expanded descendants.</summary>
        internal TreeGridNode LastVisibleDescendant()
        {
            TreeGridNode node = this;
            while ((node._isExpanded || node._isRoot) && node.HasChildren)
                node = node._nodes[node._nodes.Count - 1];
            return node;
        }

        public override string ToString()
        {
            return string.Format("TreeGridNode {{ Level={0}, Index={1} }}", Level, Index);
        }
    }

    /// <summary>
    /// The children of a TreeGridNode. Adding to a shown, expanded node adds rows to the grid.
    /// </summary>
    public class TreeGridNodeCollection : IEnumerable<TreeGridNode>
    {
        private readonly List<TreeGridNode> _list = new List<TreeGridNode>();
        private readonly TreeGridNode _owner;

        internal TreeGridNodeCollection(TreeGridNode owner)
        {
            _owner = owner;
        }

        public int Count
        {
            get { return _list.Count; }
        }

        public TreeGridNode this[int index]
        {
            get { return _list[index]; }
        }

        public int IndexOf(TreeGridNode node)
        {
            return _list.IndexOf(node);
        }

        public TreeGridNode Add(string text)
        {
            return Add(new object[] { text });
        }

        public TreeGridNode Add(params object[] values)
        {
            TreeGridNode node = new TreeGridNode();
            Add(node);
            for (int i = 0; i < values.Length && i < node.Cells.Count; i++)
                node.Cells[i].Value = values[i];
            return node;
        }

        public void Add(TreeGridNode node)
        {
            Insert(_list.Count, node);
        }

        public void Insert(int index, TreeGridNode node)
        {
            node._grid = _owner._grid;
            node._parent = _owner;
            node._owner = this;
            _list.Insert(index, node);
            if (_owner._grid != null)
                _owner._grid.OnNodeAdded(node);
        }

        public bool Remove(TreeGridNode node)
        {
            if (node == null || !_list.Contains(node))
                return false;
            if (_owner._grid != null)
                _owner._grid.OnNodeRemoving(node);
            _list.Remove(node);
            node._parent = null;
            node._owner = null;
            _owner.InvalidateTreeCell();
            return true;
        }

        public void RemoveAt(int index)
        {
            Remove(_list[index]);
        }

        public void Clear()
        {
            while (_list.Count != 0)
                Remove(_list[_list.Count - 1]);
        }

        public bool Contains(TreeGridNode node)
        {
            return _list.Contains(node);
        }

        public IEnumerator<TreeGridNode> GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
