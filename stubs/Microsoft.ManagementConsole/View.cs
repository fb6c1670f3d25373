// Stand-in for MMC 3.0 (Microsoft.ManagementConsole): result-pane views, form views and their selection data.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.ManagementConsole
{
    public interface IFormViewControl
    {
        void Initialize(FormView view);
    }

    public class SelectionData
    {
        private readonly ActionsPaneItemCollection m_actionsPaneItems = new ActionsPaneItemCollection();
        private readonly ActionsPaneItemCollection m_actionsPaneHelpItems = new ActionsPaneItemCollection();

        /// <summary>Raised when the selection or its actions change, so the host can redraw.</summary>
        internal event EventHandler Changed;

        internal SelectionData()
        {
            m_actionsPaneItems.Changed += delegate { RaiseChanged(); };
        }

        public string DisplayName { get; set; }
        public string Description { get; set; }
        public StandardVerbs EnabledStandardVerbs { get; set; }

        public ActionsPaneItemCollection ActionsPaneItems
        {
            get { return m_actionsPaneItems; }
        }

        public ActionsPaneItemCollection ActionsPaneHelpItems
        {
            get { return m_actionsPaneHelpItems; }
        }

        /// <summary>The selection itself, nodeTypes and sharedData are not kept by the stand-in.</summary>
        public void Update(object selectionObject, bool multiSelection, object nodeTypes, object sharedData)
        {
            RaiseChanged();
        }

        public void Clear()
        {
            DisplayName = null;
            EnabledStandardVerbs = StandardVerbs.None;
            m_actionsPaneItems.Clear();
            RaiseChanged();
        }

        private void RaiseChanged()
        {
            EventHandler handler = Changed;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }

    public abstract class View
    {
        private readonly SelectionData m_selectionData = new SelectionData();

        public ScopeNode ScopeNode { get; internal set; }

        public SelectionData SelectionData
        {
            get { return m_selectionData; }
        }

        /// <summary>Shows the selection's actions as a menu at a screen point.</summary>
        public void ShowContextMenu(Point screenPoint, bool includeStandardVerbs)
        {
            // includeStandardVerbs is ignored here and the menu holds only the selection's
            // extended items, as flat entries, whereas MMC also adds the standard verbs when it is
            // true.
            ContextMenuStrip menu = new ContextMenuStrip();
            foreach (ActionsPaneItem item in m_selectionData.ActionsPaneItems)
            {
                ActionsPaneExtendedItem extended = item as ActionsPaneExtendedItem;
                if (extended == null)
                    continue;
                ActionsPaneItem target = item;
                ToolStripItem menuItem = menu.Items.Add(extended.DisplayName);
                menuItem.Enabled = extended.Enabled;
                menuItem.Click += delegate { HostSelectionAction(target, new AsyncStatus()); };
            }
            if (menu.Items.Count > 0)
                menu.Show(screenPoint);
        }

        protected virtual void OnInitialize(AsyncStatus status)
        {
        }

        protected virtual void OnRefresh(AsyncStatus status)
        {
        }

        protected virtual void OnSelectionAction(Action action, AsyncStatus status)
        {
        }

        internal virtual void HostInitialize(ScopeNode node, ViewDescription description, AsyncStatus status)
        {
            ScopeNode = node;
            OnInitialize(status);
        }

        internal void HostRefresh(AsyncStatus status)
        {
            OnRefresh(status);
        }

        /// <summary>Fires a selection action's Triggered handlers, or OnSelectionAction when it has none.</summary>
        internal void HostSelectionAction(ActionsPaneItem item, AsyncStatus status)
        {
            Action action = item as Action;
            if (action != null && !action.RaiseTriggered(status))
                OnSelectionAction(action, status);
        }
    }

    public class FormView : View
    {
        public Control Control { get; private set; }

        /// <summary>Creates the control from ControlType and hands it the view before OnInitialize runs.</summary>
        internal override void HostInitialize(ScopeNode node, ViewDescription description, AsyncStatus status)
        {
            ScopeNode = node;
            FormViewDescription formDescription = description as FormViewDescription;
            if (formDescription != null && formDescription.ControlType != null)
            {
                Control = (Control)Activator.CreateInstance(formDescription.ControlType);
                IFormViewControl formViewControl = Control as IFormViewControl;
                if (formViewControl != null)
                    formViewControl.Initialize(this);
            }
            OnInitialize(status);
        }
    }
}
