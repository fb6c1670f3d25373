// Stand-in for MMC 3.0 (Microsoft.ManagementConsole): scope nodes, their children and their view descriptions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.ManagementConsole
{
    /// <summary>
    /// Adding a node through ScopeNodeCollection attaches it and its existing children to the
    /// owner's SnapIn and parent, then raises the owner's Changed. Renaming a node or editing its
    /// actions-pane items raises Changed too; help items and view descriptions raise nothing.
    /// HostExpand marks a node expanded before calling OnExpand. HostAction sends a SyncAction to
    /// OnSyncAction with a new SyncStatus, and sends an Action to its Triggered handlers, or to
    /// OnAction when it has none.
    /// </summary>
    [Flags]
    public enum StandardVerbs
    {
        None = 0,
        Copy = 0x1,
        Delete = 0x2,
        Paste = 0x4,
        Print = 0x8,
        Properties = 0x10,
        Refresh = 0x20,
        Rename = 0x40,
        Cut = 0x80
    }

    public class ScopeNode
    {
        private readonly ScopeNodeCollection m_children;
        private readonly ViewDescriptionCollection m_viewDescriptions = new ViewDescriptionCollection();
        private readonly ActionsPaneItemCollection m_actionsPaneItems = new ActionsPaneItemCollection();
        private readonly ActionsPaneItemCollection m_actionsPaneHelpItems = new ActionsPaneItemCollection();
        private string m_displayName;

        /// <summary>Raised when the name, children or actions change, so the host can redraw.</summary>
        internal event EventHandler Changed;

        public ScopeNode()
        {
            m_children = new ScopeNodeCollection(this);
            m_actionsPaneItems.Changed += delegate { RaiseChanged(); };
        }

        internal SnapIn SnapIn { get; private set; }

        /// <summary>True once OnExpand has run; the host expands a node once.</summary>
        internal bool Expanded { get; set; }

        public ScopeNode Parent { get; private set; }

        public string DisplayName
        {
            get { return m_displayName; }
            set { m_displayName = value; RaiseChanged(); }
        }

        public int ImageIndex { get; set; }
        public int SelectedImageIndex { get; set; }
        public object Tag { get; set; }
        public StandardVerbs EnabledStandardVerbs { get; set; }

        public ScopeNodeCollection Children
        {
            get { return m_children; }
        }

        public ViewDescriptionCollection ViewDescriptions
        {
            get { return m_viewDescriptions; }
        }

        public ActionsPaneItemCollection ActionsPaneItems
        {
            get { return m_actionsPaneItems; }
        }

        public ActionsPaneItemCollection ActionsPaneHelpItems
        {
            get { return m_actionsPaneHelpItems; }
        }

        protected virtual void OnExpand(AsyncStatus status)
        {
        }

        protected virtual void OnRefresh(AsyncStatus status)
        {
        }

        protected virtual void OnAction(Action action, AsyncStatus status)
        {
        }

        protected virtual void OnSyncAction(SyncAction action, SyncStatus status)
        {
        }

        internal void Attach(SnapIn snapIn, ScopeNode parent)
        {
            SnapIn = snapIn;
            Parent = parent;
            foreach (ScopeNode child in m_children)
                child.Attach(snapIn, this);
        }

        internal void RaiseChanged()
        {
            EventHandler handler = Changed;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        internal void HostExpand(AsyncStatus status)
        {
            Expanded = true;
            OnExpand(status);
        }

        internal void HostRefresh(AsyncStatus status)
        {
            OnRefresh(status);
        }

        /// <summary>Fires the action's Triggered handlers, or OnAction/OnSyncAction when it has none.</summary>
        internal void HostAction(ActionsPaneItem item, AsyncStatus status)
        {
            SyncAction syncAction = item as SyncAction;
            if (syncAction != null)
            {
                OnSyncAction(syncAction, new SyncStatus());
                return;
            }
            Action action = item as Action;
            if (action != null && !action.RaiseTriggered(status))
                OnAction(action, status);
        }
    }

    public class ScopeNodeCollection : IEnumerable<ScopeNode>
    {
        private readonly List<ScopeNode> m_items = new List<ScopeNode>();
        private readonly ScopeNode m_owner;

        internal ScopeNodeCollection(ScopeNode owner)
        {
            m_owner = owner;
        }

        public int Count
        {
            get { return m_items.Count; }
        }

        public ScopeNode this[int index]
        {
            get { return m_items[index]; }
        }

        public void Add(ScopeNode node)
        {
            m_items.Add(node);
            node.Attach(m_owner.SnapIn, m_owner);
            m_owner.RaiseChanged();
        }

        public void AddRange(ScopeNode[] nodes)
        {
            foreach (ScopeNode node in nodes)
                Add(node);
        }

        public void Remove(ScopeNode node)
        {
            m_items.Remove(node);
            m_owner.RaiseChanged();
        }

        public void Clear()
        {
            m_items.Clear();
            m_owner.RaiseChanged();
        }

        public bool Contains(ScopeNode node)
        {
            return m_items.Contains(node);
        }

        public IEnumerator<ScopeNode> GetEnumerator()
        {
            return ((IEnumerable<ScopeNode>)m_items.ToArray()).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class ViewDescription
    {
        public string DisplayName { get; set; }
        public Type ViewType { get; set; }
        public object Tag { get; set; }
    }

    public class FormViewDescription : ViewDescription
    {
        public FormViewDescription()
        {
        }

        public Type ControlType { get; set; }
    }

    public class ViewDescriptionCollection : IEnumerable<ViewDescription>
    {
        private readonly List<ViewDescription> m_items = new List<ViewDescription>();

        public int DefaultIndex { get; set; }

        public int Count
        {
            get { return m_items.Count; }
        }

        public ViewDescription this[int index]
        {
            get { return m_items[index]; }
        }

        public void Add(ViewDescription description)
        {
            m_items.Add(description);
        }

        public void Clear()
        {
            m_items.Clear();
        }

        public IEnumerator<ViewDescription> GetEnumerator()
        {
            return m_items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
