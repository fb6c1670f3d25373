// Stand-in for MMC 3.0 (Microsoft.ManagementConsole): actions-pane items and the events they raise.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.ManagementConsole
{
    /// <summary>
    /// Actions-pane items hold their settings as plain properties. Action raises Triggered through
    /// RaiseTriggered, which returns false when no handler is attached. The item collection raises
    /// Changed after every Add, AddRange, Remove or Clear, and enumerates over a copy.
    /// </summary>
    public abstract class ActionsPaneItem
    {
        public object Tag { get; set; }
    }

    public abstract class ActionsPaneExtendedItem : ActionsPaneItem
    {
        public string DisplayName { get; set; }
        public string Description { get; set; }
        public int ImageIndex { get; set; }
        public bool Enabled { get; set; } = true;
    }

    public class ActionEventArgs : EventArgs
    {
        internal ActionEventArgs(AsyncStatus status)
        {
            Status = status;
        }

        public AsyncStatus Status { get; private set; }
    }

    public class Action : ActionsPaneExtendedItem
    {
        public delegate void ActionEventHandler(object sender, ActionEventArgs e);

        public event ActionEventHandler Triggered;

        public Action()
        {
        }

        public Action(string displayName, string description)
        {
            DisplayName = displayName;
            Description = description;
        }

        public Action(string displayName, string description, int imageIndex)
            : this(displayName, description)
        {
            ImageIndex = imageIndex;
        }

        public Action(string displayName, string description, int imageIndex, object tag)
            : this(displayName, description, imageIndex)
        {
            Tag = tag;
        }

        /// <summary>Returns false when nobody listens, so the owner's OnAction runs instead.</summary>
        internal bool RaiseTriggered(AsyncStatus status)
        {
            ActionEventHandler handler = Triggered;
            if (handler == null)
                return false;
            handler(this, new ActionEventArgs(status));
            return true;
        }
    }

    public class SyncAction : ActionsPaneExtendedItem
    {
    }

    public class ActionsPaneItemCollection : IEnumerable<ActionsPaneItem>
    {
        private readonly List<ActionsPaneItem> m_items = new List<ActionsPaneItem>();

        internal event EventHandler Changed;

        public int Count
        {
            get { return m_items.Count; }
        }

        public ActionsPaneItem this[int index]
        {
            get { return m_items[index]; }
        }

        public void Add(ActionsPaneItem item)
        {
            m_items.Add(item);
            RaiseChanged();
        }

        public void AddRange(ActionsPaneItem[] items)
        {
            m_items.AddRange(items);
            RaiseChanged();
        }

        public void Remove(ActionsPaneItem item)
        {
            m_items.Remove(item);
            RaiseChanged();
        }

        public void Clear()
        {
            m_items.Clear();
            RaiseChanged();
        }

        internal ActionsPaneItem[] ToArray()
        {
            return m_items.ToArray();
        }

        private void RaiseChanged()
        {
            EventHandler handler = Changed;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        public IEnumerator<ActionsPaneItem> GetEnumerator()
        {
            return ((IEnumerable<ActionsPaneItem>)m_items.ToArray()).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
