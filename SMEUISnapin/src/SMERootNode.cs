/*
 * Sets up the console's root scope node, with an icon, a localized display name and one form view
 * that pairs SMERootView with SMERootCtrl and is shown by default. Expanding the node adds an
 * SMEExRootNode child. The refresh hook only defers to the base class.
 */
using System.Text;
using System.Windows.Forms;
using Microsoft.ManagementConsole;
using System.Management.Automation.Runspaces;
using System.Management.Automation;
using System.Management;

namespace SMEUISnapin
{
    public class SMERootNode : ScopeNode
    {
        #region Constructor

        public SMERootNode()
        {
            ImageIndex = 5;
            SelectedImageIndex = 5;

            // The same string key names both the node and its form view, so the two labels always
            // match.
            DisplayName = SMEStrings.StringTable.GetString("SMEUISNAPIN_ROOT_NODE_3047");

            FormViewDescription fvdExTenants = new FormViewDescription();
            fvdExTenants.DisplayName = SMEStrings.StringTable.GetString("SMEUISNAPIN_ROOT_NODE_3047");
            fvdExTenants.ViewType = typeof(SMERootView);
            fvdExTenants.ControlType = typeof(SMERootCtrl);
            this.ViewDescriptions.Add(fvdExTenants);

            // Index 0 refers to the form view added just above, the only view description added
            // here.
            ViewDescriptions.DefaultIndex = 0;
        }

        #endregion

        /// <summary>
        /// <para>This method is called when the user refreshes the view.</para> 
        /// </summary>
        /// <param name="status">AsyncStatus object provides status information about background operations that MMC or a snap-in perform. </param>
        protected override void OnRefresh(AsyncStatus status)
        {
            base.OnRefresh(status);
        }

        public void Refresh()
        {
        }

        protected override void OnExpand(AsyncStatus status)
        {
            SMEExRootNode tenantExsNode = new SMEExRootNode();
            this.Children.Add(tenantExsNode);
            base.OnExpand(status);
        }
    }
}
