using System;
using System.Windows.Forms;
using System.Drawing;

namespace SMUIBaseLib
{
    /// <summary>
    /// Text box column whose cells are tree grid cells.
    /// </summary>
    public class TreeGridColumn : DataGridViewTextBoxColumn
    {
        internal Image _defaultNodeImage;

        /// <summary>
        /// Initializes a new instance of the TreeGridColumn.
        /// </summary>
        public TreeGridColumn()
            : base()
        {
            // The grid builds new cells by cloning this template, so every cell in this column is
            // a TreeGridCell.
            this.CellTemplate = new TreeGridCell();
        }

        /// <summary>
        /// Creates a copy of the DataGridViewColumn as a generic Object.
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // base.Clone copies only the standard column properties, so the default image must be
            // copied by hand. The clone shares the same Image reference.
            TreeGridColumn column = (TreeGridColumn)base.Clone();

            column._defaultNodeImage = _defaultNodeImage;
            return column;
        }

        #region TreeGridColumn Properties
        /// <summary>
        /// Default Node Image to use when a specific image is not supplied.
        /// </summary>
        public Image DefaultNodeImage
        {
            set
            {
                _defaultNodeImage = value;
            }
            get
            {
                return _defaultNodeImage;
            }

        }
        #endregion

    }

    /// <summary>
    /// Base class for grid events related to a node.
    /// </summary>
    public class TreeGridNodeEventBase
    {
        /// <summary>
        /// Does not derive from EventArgs. It only carries the node for the Collapsed and Expanded
        /// notifications, which come after the change and cannot be cancelled.
        /// </summary>
        private TreeGridNode _node;

        /// <summary>
        /// Initializes a new instance of the TreeGridNodeEventBase class.
        /// </summary>
        /// <param name="node">TreeGridNode that generated event.</param>
        public TreeGridNodeEventBase(TreeGridNode node)
        {
            _node = node;
        }

        /// <summary>
        /// Gets TreeGridNode associated with this event.
        /// </summary>
        public TreeGridNode Node
        {
            get
            {
                return _node;
            }
        }
    }

    /// <summary>
    /// Provides data for the Collapsing event.
    /// </summary>
    public class CollapsingEventArgs : System.ComponentModel.CancelEventArgs
    {
        private TreeGridNode _node;

        /// <summary>
        /// Private, so every instance must be given the node it refers to.
        /// </summary>
        private CollapsingEventArgs(){}

        /// <summary>
        /// Initializes a new intance of the CollapsingEventArgs class.
        /// </summary>
        /// <param name="node">TreeGridNode being collapsed.</param>
        public CollapsingEventArgs(TreeGridNode node)
        {
            _node = node;
        }

        /// <summary>
        /// Gets TreeGridNode associated with this event.
        /// </summary>
        public TreeGridNode Node
        {
            get
            {
                return _node;
            }
        }
    }

    /// <summary>
    /// Provides data for the Collapsed event.
    /// </summary>
    public class CollapsedEventArgs : TreeGridNodeEventBase
    {
        /// <summary>
        /// Initializes a new intance of the CollapsedEventArgs class.
        /// </summary>
        /// <param name="node">TreeGridNode that is being collapsed.</param>
        public CollapsedEventArgs(TreeGridNode node)
            : base(node)
        {
        }
    }

    /// <summary>
    /// Provides data for the Expanding event.
    /// </summary>
    public class ExpandingEventArgs : System.ComponentModel.CancelEventArgs
    {
        private TreeGridNode _node;

        private ExpandingEventArgs() { }

        /// <summary>
        /// Initializes a new intance of the ExpandingEventArgs class.
        /// </summary>
        /// <param name="node">TreeGridNode that is being expanded.</param>
        public ExpandingEventArgs(TreeGridNode node)
        {
            _node = node;
        }

        /// <summary>
        /// Gets TreeGridNode associated with this event.
        /// </summary>
        public TreeGridNode Node
        {
            get
            {
                return _node;
            }
        }
    }

    /// <summary>
    /// Provides data for the Expanded event.
    /// </summary>
    public class ExpandedEventArgs : TreeGridNodeEventBase
    {
        /// <summary>
        /// Initializes a new intance of the ExpandedEventArgs class.
        /// </summary>
        /// <param name="node">TreeGridNode that is being expanded.</param>
        public ExpandedEventArgs(TreeGridNode node)
            : base(node)
        {
        }
    }
}
