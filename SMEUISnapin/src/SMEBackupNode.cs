using System;
using System.Text;
using System.Windows.Forms;

using Microsoft.ManagementConsole;
using Microsoft.Win32;
using SMEStrings;

namespace SMEUISnapin
{
    ////////////////////////////////////////////////////////////////////////////////
    //    C SMEBackupNode
    //     The scope node for the Backup wizard
    //
    //    F Public
    //      SMEBackupNode        - Default constructor
    //      SMEBackupNode (Data) - Non-default constructor
    //
    //      OnRefresh    - Refresh
    //
    //      OnExpand  - Expands the scope node and copies the backup menu items
    //                  of the parent node
    //    / Comments
    ////////////////////////////////////////////////////////////////////////////////
    public class SMEBackupNode : ScopeNode
    {
        #region Internal Variables

        // Our server properties
        public SMESvrData m_svrData;

        #endregion Internal Variables

        #region Delegates

        /// <summary>
        /// Listeners receive no arguments and re-read their own state when the node is refreshed.
        /// </summary>
        public delegate void BackupRefreshDelegate();

        #endregion Delegates

        #region Constructors

        /// <summary>
        /// This constructor leaves m_svrData null and registers no view.
        /// </summary>
        public SMEBackupNode()
        {
        }


        public SMEBackupNode(SMESvrData svrData)
        {
            // Store away and init all of our data
            m_svrData = svrData;

            // Both indexes are set to 1, so the icon stays the same when the node is selected.
            ImageIndex = 1;
            SelectedImageIndex = 1;
            DisplayName = SMEStrings.StringTable.GetString(SMEStringID.SMEUISNAPIN_BACKUP_3016); // "Backup";
            // Properties is the only standard verb offered for this node.
            EnabledStandardVerbs = StandardVerbs.Properties;

            // Create our Results Pane Form object
            ActionsPaneHelpItems.Clear();
            // The single result view hosts SMEBackupCtrl in SMEBackupView and is titled with the
            // server name, for example "Server1 - Backup".
            FormViewDescription fvBackup = new FormViewDescription();
            fvBackup.DisplayName = svrData.Server + " - " + SMEStrings.StringTable.GetString(SMEStringID.SMEUISNAPIN_BACKUP_3016); // "Backup";
            fvBackup.ViewType = typeof (SMEBackupView);
            fvBackup.ControlType = typeof (SMEBackupCtrl);
            ViewDescriptions.Add(fvBackup);
            // Index 0 is the only view added above.
            ViewDescriptions.DefaultIndex = 0;
            
        }

        #endregion Constructors

        #region Public Methods

        public void BackupWizard_handler(object sender, ActionEventArgs e)
        {
        }


        //
        // Widget/Page actions
        //

        //
        // Code to handle when the Refresh button is pressed
        //
        protected override void OnRefresh(AsyncStatus status)
        {
            try
            {


                // Make sure we wait until the refresh is complete to give
                // the user some indication that SME is loading in other views
                status.EnableManualCompletion();
                // The status is completed before listeners run, so the console does not wait on
                // the views reloading.
                status.Complete(SMEStrings.StringTable.GetString(SMEStringID.SMEUISNAPIN_LOADINGBACKUPD_215), true);

                // The event is null until a view has subscribed in its OnInitialize.
                if (eventBackupRefresh != null)
                {
                    // Each subscribed SMEBackupView re-initializes its control in turn.
                    eventBackupRefresh();
                }

                base.OnRefresh(status);

            }
            catch (System.Exception ex)
            {
                MessageBox.Show(
                    SMEStrings.StringTable.GetString(SMEStringID.SMEUISNAPIN_FAILEDTOREFRESH_1634) +
                    SMEStrings.StringTable.GetString(SMEStringID.SMEUISNAPIN_DETAILS_216) +
                    ex.Message,
                    SMEStrings.StringTable.GetString(SMEStringID.SMEUISNAPIN_MSG_TITLE_3041), MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        public void Refresh()
        {
        }

        //
        // Expand/Collapse methods
        //

        //
        // Expand the node
        //
        protected override void OnExpand(AsyncStatus status)
        {
            try
            {
                status.EnableManualCompletion();
                status.Complete(SMEStrings.StringTable.GetString(SMEStringID.SMEUISNAPIN_LOADINGBACKUPD_217), true);

                //
                // Copy the actions for the child to our menu - Don't pollute the menu

                try
                {
                    // The parent's action objects are added by reference, not copied. Any
                    // exception, such as a missing parent, is swallowed and the node expands
                    // without them.
                    foreach (Microsoft.ManagementConsole.Action item in Parent.ActionsPaneItems)
                    {
                        // Only four backup actions are matched, by display name and ignoring case,
                        // so other parent actions stay off this menu.
                        if (
                            item.DisplayName.ToLower() == SMEExchNode.Backup_Wizard.ToLower() ||
                            item.DisplayName.ToLower() == SMEExchNode.Backup_Settings.ToLower() ||
                            item.DisplayName.ToLower() == SMEExchNode.Delete_Backup.ToLower() ||
                            item.DisplayName.ToLower() == SMEExchNode.Backup_Verification_Settings.ToLower()
                           )
                        {
                            ActionsPaneItems.Add(item);
                        }
                    }
                }
                catch (System.Exception)
                {
                }

                base.OnExpand(status);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(
                    SMEStrings.StringTable.GetString(SMEStringID.SMEUISNAPIN_ANERROROCCURRED_1635) +
                    SMEStrings.StringTable.GetString(SMEStringID.SMEUISNAPIN_DETAILS_218) + ex.Message,
                    SMEStrings.StringTable.GetString(SMEStringID.SMEUISNAPIN_MSG_TITLE_3041), MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        #endregion Public Methods

        #region Backup Refresh
        /// <summary>
        /// Raised from OnRefresh. SMEBackupView subscribes to it when it initializes.
        /// </summary>
        public event BackupRefreshDelegate eventBackupRefresh;
        #endregion Backup Refresh
    } //Backup SCOPE Node END
}
