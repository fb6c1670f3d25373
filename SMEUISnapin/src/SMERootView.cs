/*
 * Shows the root form view: it keeps the SMERootCtrl that the console created and tells it to load
 * its content.
 */
using System;
using Microsoft.ManagementConsole;
using SMEUICommon;
using System.Windows.Forms;

namespace SMEUISnapin
{
    public class SMERootView : FormView
    {
        protected SMERootCtrl m_ctrlRoot;
        protected override void OnInitialize(AsyncStatus status)
        {
            base.OnInitialize(status);
            // The cast holds because SMERootNode registers SMERootCtrl as this view's control
            // type.
            m_ctrlRoot = (SMERootCtrl)this.Control;

            // Loads the control's content once, right after the view is initialized.
            Refresh();
        }

        protected void Refresh()
        {
            m_ctrlRoot.InitializeControl();
        }


        protected override void OnSelectionAction(Microsoft.ManagementConsole.Action action, AsyncStatus status)
        {
        }
        protected override void OnRefresh(AsyncStatus status)
        {
            base.OnRefresh(status);

        }
    }
}
