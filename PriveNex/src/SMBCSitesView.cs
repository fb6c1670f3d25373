/*
 * Hosts the sites control in an MMC form view. OnInitialize keeps the hosted control in m_ctrl,
 * turns on the Refresh verb and loads the control through Refresh. The MMC Refresh verb takes a
 * different path and calls RefreshBcSiteDetails instead of InitializeBcSitesCtrl. Every step
 * catches its own exceptions and shows them in a message box, so none of them reaches MMC.
 */
using System;
using System.Windows.Forms;
using Microsoft.ManagementConsole;
using SMEStrings;

namespace PriveNex
{ 
    /// <summary>
    /// SMBCSitesView class shows the sites control.
    /// </summary>
    public class SMBCSitesView : FormView
    {
        /// <summary>
        /// Public and assigned only in OnInitialize, so it stays null until the view has been
        /// initialized.
        /// </summary>
        public SMBCSitesCtrl m_ctrl = null;

        /// <summary>
        /// Constructor
        /// </summary>
        public SMBCSitesView()
        { }

        /// <summary>
        /// BusinessContinuitySites OnInitialize routine for the view.
        /// </summary>
        /// <param name="status"></param>
        protected override void OnInitialize(AsyncStatus status)
        {
            // Call base class method.
            try
            {
                base.OnInitialize(status);
                // A direct cast, so a control of any other type throws and ends up in the catch
                // below.
                m_ctrl = (SMBCSitesCtrl)this.Control;
                this.SelectionData.EnabledStandardVerbs = StandardVerbs.Refresh;
                // The first load, done once the verb is set.
                Refresh();
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(StringTable.GetString("SMBCSNAPIN_ANERROROCCURED_346")
                    + StringTable.GetString("SMBCSNAPIN_DETAILS_294")
                    + ex.Message,
                    SMEBCConstants._title, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// Initializes the sites control.
        /// </summary>
        public void Refresh()
        {
            try
            {
                // Does a full initialization of the control. This is also what an outside caller
                // gets through this public method.
                m_ctrl.InitializeBcSitesCtrl();
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(StringTable.GetString("SMBCSNAPIN_ANERROROCCURED_346")
                    + StringTable.GetString("SMBCSNAPIN_DETAILS_294")
                    + ex.Message,
                    SMEBCConstants._title, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }
        /// <summary>
        /// Passes actions straight to the base class, so no action is handled here.
        /// </summary>
        protected override void OnSelectionAction(Microsoft.ManagementConsole.Action action, AsyncStatus status)
        {
            base.OnSelectionAction(action, status);
        }


        protected override void OnRefresh(AsyncStatus status)
        {
            try
            {
                // The MMC refresh only refreshes the site details and does not call
                // InitializeBcSitesCtrl again.
                m_ctrl.RefreshBcSiteDetails();                
                base.OnRefresh(status);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(StringTable.GetString("SMBCSNAPIN_ANERROROCCURED_346")
                    + StringTable.GetString("SMBCSNAPIN_DETAILS_294")
                    + ex.Message,
                    SMEBCConstants._title, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }     
    }
}
