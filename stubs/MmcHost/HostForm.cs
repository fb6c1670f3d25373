// Stand-in for the MMC 3.0 console window: scope tree on the left, the selected node's form view in the
// middle, the node's and the view's actions as buttons on the right, status text at the bottom.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Microsoft.ManagementConsole;
using View = Microsoft.ManagementConsole.View;

namespace MmcHost
{
    public class HostForm : Form
    {
        private readonly SnapIn m_snapIn;
        private readonly TreeView m_tree = new TreeView();
        private readonly Panel m_viewPanel = new Panel();
        private readonly FlowLayoutPanel m_actions = new FlowLayoutPanel();
        private readonly StatusStrip m_statusStrip = new StatusStrip();
        private readonly ToolStripStatusLabel m_status = new ToolStripStatusLabel();
        private readonly Dictionary<ScopeNode, TreeNode> m_treeNodes = new Dictionary<ScopeNode, TreeNode>();
        private readonly Dictionary<ScopeNode, View> m_views = new Dictionary<ScopeNode, View>();
        private View m_currentView;

        public HostForm(SnapIn snapIn)
        {
            m_snapIn = snapIn;
            Text = "MmcHost - " + snapIn.GetType().FullName;
            ClientSize = new Size(1000, 650);
            m_snapIn.Console.Owner = this;

            m_tree.Dock = DockStyle.Left;
            m_tree.Width = 250;
            m_tree.HideSelection = false;
            m_tree.ImageList = snapIn.SmallImages.Images;
            m_tree.BeforeExpand += OnBeforeExpand;
            m_tree.AfterSelect += OnAfterSelect;

            m_actions.Dock = DockStyle.Right;
            m_actions.Width = 200;
            m_actions.FlowDirection = FlowDirection.TopDown;
            m_actions.WrapContents = false;
            m_actions.AutoScroll = true;

            m_viewPanel.Dock = DockStyle.Fill;
            m_statusStrip.Items.Add(m_status);

            Controls.Add(m_viewPanel);
            Controls.Add(m_actions);
            Controls.Add(m_tree);
            Controls.Add(m_statusStrip);

            Status.Reported += OnStatusReported;
            // Mono's WinForms hands an exception a snap-in's handler lets out in a message loop (a modal dialog's too)
            // to this event; with no handler it calls Application.Exit, so every window goes while the process runs on.
            Application.ThreadException += OnThreadException;
            Disposed += delegate { Application.ThreadException -= OnThreadException; };
            FormClosed += delegate
            {
                Status.Reported -= OnStatusReported;
                m_snapIn.HostShutdown(new AsyncStatus());
            };

            if (snapIn.RootNode != null)
            {
                TreeNode root = AddTreeNode(m_tree.Nodes, snapIn.RootNode);
                m_tree.SelectedNode = root;
            }
        }

        /// <summary>The view shown for the selected node, null before one is shown.</summary>
        public View CurrentView
        {
            get { return m_currentView; }
        }

        public TreeView ScopeTree
        {
            get { return m_tree; }
        }

        public FlowLayoutPanel ActionButtons
        {
            get { return m_actions; }
        }

        private TreeNode AddTreeNode(TreeNodeCollection parent, ScopeNode node)
        {
            TreeNode treeNode = new TreeNode(node.DisplayName ?? string.Empty);
            treeNode.Tag = node;
            treeNode.ImageIndex = node.ImageIndex;
            treeNode.SelectedImageIndex = node.SelectedImageIndex;
            m_treeNodes[node] = treeNode;
            node.Changed += OnScopeNodeChanged;
            parent.Add(treeNode);
            SyncChildren(node);
            return treeNode;
        }

        /// <summary>Shows the node's children; an unexpanded node gets a placeholder so it can be expanded.</summary>
        private void SyncChildren(ScopeNode node)
        {
            TreeNode treeNode = m_treeNodes[node];
            treeNode.Text = node.DisplayName ?? string.Empty;
            List<ScopeNode> children = new List<ScopeNode>(node.Children);
            bool removed = false;
            for (int i = treeNode.Nodes.Count - 1; i >= 0; i--)
            {
                ScopeNode shown = treeNode.Nodes[i].Tag as ScopeNode;
                if (shown == null || !children.Contains(shown))
                {
                    if (shown != null)
                        Forget(shown);
                    removed |= shown != null;
                    treeNode.Nodes.RemoveAt(i);
                }
            }
            // The tree drops the selection with a removed node: its parent is selected, with a new view (the console
            // makes a node's view anew at a selection, so it shows the parent's list without the removed node) and its actions.
            if (removed && m_tree.SelectedNode == null)
            {
                m_views.Remove(node);
                m_tree.SelectedNode = treeNode;
            }
            foreach (ScopeNode child in children)
            {
                if (!m_treeNodes.ContainsKey(child))
                    AddTreeNode(treeNode.Nodes, child);
            }
            if (!node.Expanded && treeNode.Nodes.Count == 0)
                treeNode.Nodes.Add(new TreeNode("..."));
        }

        private void Forget(ScopeNode node)
        {
            node.Changed -= OnScopeNodeChanged;
            m_treeNodes.Remove(node);
            m_views.Remove(node);
            foreach (ScopeNode child in node.Children)
                Forget(child);
        }

        private void OnScopeNodeChanged(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler(OnScopeNodeChanged), sender, e);
                return;
            }
            ScopeNode node = (ScopeNode)sender;
            if (!m_treeNodes.ContainsKey(node))
                return;
            SyncChildren(node);
            if (m_tree.SelectedNode != null && m_tree.SelectedNode.Tag == node)
                ShowActions();
        }

        private void OnBeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            ExpandOnce(e.Node.Tag as ScopeNode);
        }

        /// <summary>Calls the node's OnExpand the first time it is expanded or selected.</summary>
        private void ExpandOnce(ScopeNode node)
        {
            if (node == null || node.Expanded)
                return;
            Run(delegate { node.HostExpand(new AsyncStatus()); });
            SyncChildren(node);
        }

        /// <summary>The console enumerates a node's children before its first selection shows its view.</summary>
        private void OnAfterSelect(object sender, TreeViewEventArgs e)
        {
            ScopeNode node = e.Node.Tag as ScopeNode;
            ExpandOnce(node);
            if (node != null)
                ShowView(node);
        }

        /// <summary>Shows the node's default view, created and initialized the first time.</summary>
        private void ShowView(ScopeNode node)
        {
            if (m_currentView != null)
                m_currentView.SelectionData.Changed -= OnSelectionChanged;
            m_viewPanel.Controls.Clear();
            m_currentView = null;

            View view;
            if (!m_views.TryGetValue(node, out view) && node.ViewDescriptions.Count > 0)
            {
                // Only the node's default view description is used here. The MMC console also
                // lists a node's other view descriptions in its View menu so the user can switch
                // between them.
                int index = node.ViewDescriptions.DefaultIndex;
                if (index < 0 || index >= node.ViewDescriptions.Count)
                    index = 0;
                ViewDescription description = node.ViewDescriptions[index];
                if (description.ViewType != null)
                {
                    View created = (View)Activator.CreateInstance(description.ViewType);
                    if (Run(delegate { created.HostInitialize(node, description, new AsyncStatus()); }))
                    {
                        view = created;
                        m_views[node] = view;
                    }
                }
            }

            if (view != null)
            {
                m_currentView = view;
                view.SelectionData.Changed += OnSelectionChanged;
                // Only a FormView's control is put in the middle panel. A list, HTML or message
                // view is still initialized but shows nothing here, whereas MMC draws those views
                // itself.
                FormView formView = view as FormView;
                if (formView != null && formView.Control != null)
                {
                    formView.Control.Dock = DockStyle.Fill;
                    m_viewPanel.Controls.Add(formView.Control);
                }
            }
            ShowActions();
        }

        private void OnSelectionChanged(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler(OnSelectionChanged), sender, e);
                return;
            }
            ShowActions();
        }

        /// <summary>Lists the selected node's actions, then the view selection's actions, as buttons.</summary>
        private void ShowActions()
        {
            m_actions.Controls.Clear();
            TreeNode selected = m_tree.SelectedNode;
            ScopeNode node = selected == null ? null : selected.Tag as ScopeNode;
            if (node == null)
                return;

            AddHeader(node.DisplayName);
            // Refresh is the only standard verb this form turns into a button. MMC also offers the
            // other enabled standard verbs, such as Delete, Properties and Rename, in its actions
            // pane.
            if ((node.EnabledStandardVerbs & StandardVerbs.Refresh) != 0)
                AddButton("Refresh", true, delegate { node.HostRefresh(new AsyncStatus()); });
            foreach (ActionsPaneItem item in node.ActionsPaneItems)
            {
                ActionsPaneItem target = item;
                ActionsPaneExtendedItem extended = item as ActionsPaneExtendedItem;
                if (extended != null)
                    AddButton(extended.DisplayName, extended.Enabled, delegate { node.HostAction(target, new AsyncStatus()); });
            }

            View view = m_currentView;
            if (view == null)
                return;
            SelectionData selection = view.SelectionData;
            if (selection.ActionsPaneItems.Count == 0 && (selection.EnabledStandardVerbs & StandardVerbs.Refresh) == 0)
                return;
            AddHeader(selection.DisplayName);
            if ((selection.EnabledStandardVerbs & StandardVerbs.Refresh) != 0)
                AddButton("Refresh", true, delegate { view.HostRefresh(new AsyncStatus()); });
            foreach (ActionsPaneItem item in selection.ActionsPaneItems)
            {
                ActionsPaneItem target = item;
                ActionsPaneExtendedItem extended = item as ActionsPaneExtendedItem;
                if (extended != null)
                    AddButton(extended.DisplayName, extended.Enabled, delegate { view.HostSelectionAction(target, new AsyncStatus()); });
            }
        }

        private void AddHeader(string text)
        {
            Label label = new Label();
            label.Text = text ?? string.Empty;
            label.Font = new Font(Font, FontStyle.Bold);
            label.Width = m_actions.Width - 24;
            FitHeight(label, 4);
            m_actions.Controls.Add(label);
        }

        private void AddButton(string text, bool enabled, MethodInvoker click)
        {
            Button button = new Button();
            button.Text = text ?? string.Empty;
            button.Enabled = enabled;
            button.Width = m_actions.Width - 24;
            FitHeight(button, 8);
            button.Click += delegate { Run(click); };
            m_actions.Controls.Add(button);
        }

        /// <summary>Makes the control as tall as its text wrapped to its width, so a long name is read whole.</summary>
        private static void FitHeight(Control control, int padding)
        {
            control.Height = TextRenderer.MeasureText(control.Text, control.Font, new Size(control.Width - padding, 0), TextFormatFlags.WordBreak).Height + padding;
        }

        /// <summary>Runs snap-in code; an exception it lets out is shown, as the console would.</summary>
        private bool Run(MethodInvoker work)
        {
            try
            {
                work();
                return true;
            }
            catch (Exception ex)
            {
                System.Console.Error.WriteLine(ex);
                MessageBox.Show(this, ex.ToString(), "Snap-in error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>Shows the snap-in's error, as the console does; the loop it came from goes on.</summary>
        private void OnThreadException(object sender, ThreadExceptionEventArgs e)
        {
            System.Console.Error.WriteLine(e.Exception);
            MessageBox.Show(e.Exception.Message, "Snap-in error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void OnStatusReported(string text)
        {
            if (IsDisposed)
                return;
            if (InvokeRequired)
            {
                try
                {
                    BeginInvoke(new Action<string>(OnStatusReported), text);
                }
                catch (InvalidOperationException)
                {
                }
                return;
            }
            m_status.Text = text;
        }
    }
}
