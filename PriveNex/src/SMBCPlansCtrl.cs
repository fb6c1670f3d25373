/*
 * Shows the plans of one business continuance site in a read-only, single-select grid and drives
 * the console's actions pane from the selected row. Initialize takes the site's server from the
 * scope node and hooks InitializeBcPlansCtrl to the node's refresh event, which reloads every plan
 * from the agent for that server. Each row's Tag carries its SMBCPlan, so selection changes
 * rebuild the actions from that object. The actions open the run wizard, start the replication
 * thread or delete the plan on the server, and the wizard is handed this control and its row so a
 * finished run can redraw that row.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.ManagementConsole;
using SMBCInterfaces;
using SMEStrings;

namespace PriveNex
{
    /// <summary>
    /// The plans view of one business continuance site: a row per plan (the plan in the row's
    /// Tag). The selected plan's actions validate it, fail it over, open its replication
    /// management or remove it; a new plan is made from the site node.
    /// </summary>
    public class SMBCPlansCtrl : UserControl, IFormViewControl
    {
        /// <summary>
        /// Set in Initialize; until then it is null and UpdateActions does nothing.
        /// </summary>
        public SMBCPlansView m_View = null;
        /// <summary>
        /// Server of the site, left empty unless Initialize finds an SMBCPlansNode; every agent
        /// lookup in this control uses it.
        /// </summary>
        public string m_strBcSvr = string.Empty;
        /// <summary>
        /// Created by the first replication action and reused afterwards, with its plan replaced
        /// each time.
        /// </summary>
        public SMReplMgmtThread threadRepl = null;
        public Label labelPlans;
        public DataGridView gridPlans;

        public SMBCPlansCtrl()
        {
            StringTable.InitializeCulture(null);
            labelPlans = new Label();
            labelPlans.Dock = DockStyle.Top;
            labelPlans.Height = 24;
            labelPlans.Text = StringTable.GetString("SMBCSNAPIN_BUSINESSCONTIN_25");

            gridPlans = new DataGridView();
            gridPlans.Dock = DockStyle.Fill;
            gridPlans.AllowUserToAddRows = false;
            gridPlans.AllowUserToDeleteRows = false;
            gridPlans.ReadOnly = true;
            gridPlans.RowHeadersVisible = false;
            // Full-row, single selection means SelectedRow yields at most one row, so each action
            // applies to exactly one plan.
            gridPlans.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            gridPlans.MultiSelect = false;
            gridPlans.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            gridPlans.BackgroundColor = SystemColors.Window;
            // Seven columns, in the same order in which SetPlanRow passes its values.
            gridPlans.Columns.Add("colPlan", "Plan");
            gridPlans.Columns.Add("colExchange", "Exchange server");
            gridPlans.Columns.Add("colVersion", "Exchange version");
            gridPlans.Columns.Add("colFailover", "Failover type");
            gridPlans.Columns.Add("colValidated", "Last validated");
            gridPlans.Columns.Add("colStatus", "Validation status");
            gridPlans.Columns.Add("colDesc", "Description");
            gridPlans.SelectionChanged += new EventHandler(gridPlans_SelectionChanged);

            // The Fill grid is added before the Top label, so the label is docked first and the
            // grid fills the space left below it.
            Controls.Add(gridPlans);
            Controls.Add(labelPlans);
            Dock = DockStyle.Fill;
        }

        void IFormViewControl.Initialize(FormView parentSelectionFormView)
        {
            try
            {
                // Any other view type throws on this cast, and the catch shows the message instead
                // of letting the exception escape.
                m_View = (SMBCPlansView)parentSelectionFormView;
                SMBCPlansNode node = m_View.ScopeNode as SMBCPlansNode;
                // With any other node type the server stays empty, and InitializeBcPlansCtrl then
                // returns without listing anything.
                if (node == null)
                    return;
                m_strBcSvr = node.m_smSite.Server;
                // No plans are listed here; rows appear once the node raises eventRefresh and
                // InitializeBcPlansCtrl runs.
                node.eventRefresh += new SMBCPlansNode.RefreshEvent(InitializeBcPlansCtrl);
            }
            catch (Exception ex)
            {
                MessageBox.Show(StringTable.GetString("SMBCSNAPIN_ANERROROCCURED_344") + StringTable.GetString("SMBCSNAPIN_DETAILS_294") + ex.Message,
                    SMEBCConstants._title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>Reads the site's plans again and lists them.</summary>
        public void InitializeBcPlansCtrl()
        {
            // Ignores refreshes that arrive after disposal or before a server is known.
            if (IsDisposed || string.IsNullOrEmpty(m_strBcSvr))
                return;

            // Rows are cleared first, so if the agent or the plan list is unavailable the grid is
            // left empty rather than showing the old plans.
            gridPlans.Rows.Clear();
            SMBCAgent agent = SMEBCAgentFactory.GetAgent(m_strBcSvr);
            if (agent == null)
                return;
            List<SMBCPlan> lstPlans = agent.GetBcPlansEx();
            if (lstPlans == null)
                return;
            foreach (SMBCPlan plan in lstPlans)
            {
                int iRow = gridPlans.Rows.Add();
                SetPlanRow(gridPlans.Rows[iRow], plan);
            }
            // Rebuilds the actions for whichever row is selected once the grid has been refilled.
            UpdateActions();
        }

        public void SetPlanRow(DataGridViewRow row, SMBCPlan plan)
        {
            row.Tag = plan;
            // A plan that was never validated shows a default SMValidationInfo instead of its
            // validationTime.
            SMValidationInfo validated = new SMValidationInfo();
            if (plan.statusValidation != SmDrPlanValidationStatus.NotValidated)
                validated = new SMValidationInfo(plan.validationTime);
            // Values follow the column order: plan, Exchange server, Exchange version, failover
            // type, validation info, status and description.
            row.SetValues(plan.strPlan, plan.strAppName, SMBCPlan.GetExchangeType(plan.eAppType),
                plan.eFailoverType.ToString(), validated, plan.statusValidation.ToString(), plan.strDesc);
        }

        /// <summary>
        /// Called when a run wizard of this view has finished: the plan is read again from the
        /// server (its validation state may have changed) and its row redrawn.
        /// </summary>
        public void UpdateBusinessContinuancePlan(DataGridViewRow row, SMEBcWz wizard)
        {
            try
            {
                // row.DataGridView is null once the row has left the grid, for instance after the
                // remove action or a reload that cleared all rows.
                if (IsDisposed || row == null || row.DataGridView == null)
                    return;
                SMBCPlan planOld = row.Tag as SMBCPlan;
                SMBCAgent agent = SMEBCAgentFactory.GetAgent(m_strBcSvr);
                if (planOld == null || agent == null)
                    return;
                List<SMBCPlan> lstPlans = agent.GetBcPlansEx();
                if (lstPlans == null)
                    return;
                foreach (SMBCPlan plan in lstPlans)
                {
                    // Plans are matched by path regardless of case; if no plan matches, the row
                    // keeps its old values.
                    if (plan.strPlanPath.ToLower() == planOld.strPlanPath.ToLower())
                    {
                        SetPlanRow(row, plan);
                        break;
                    }
                }
                UpdateActions();
            }
            catch (Exception ex)
            {
                SMEBCExceptionHandler.ProcessExceptionEx(ex, StringTable.GetString("SMBCSNAPIN_ANERROROCCURED_295"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public DataGridViewRow SelectedRow
        {
            get
            {
                if (gridPlans.SelectedRows == null || gridPlans.SelectedRows.Count < 1)
                    return null;
                return gridPlans.SelectedRows[0];
            }
        }

        private void gridPlans_SelectionChanged(object sender, EventArgs e)
        {
            UpdateActions();
        }

        /// <summary>The actions pane offers the plan actions while a plan is selected.</summary>
        public void UpdateActions()
        {
            if (m_View == null)
                return;
            // The pane is rebuilt from scratch on every call, so actions never accumulate across
            // selection changes.
            m_View.SelectionData.ActionsPaneItems.Clear();
            DataGridViewRow row = SelectedRow;
            SMBCPlan plan = (row == null) ? null : row.Tag as SMBCPlan;
            if (plan == null)
            {
                // With no plan selected, the selection data is cleared so no plan actions or verbs
                // remain.
                m_View.SelectionData.Clear();
                return;
            }
            // Only Refresh is offered as a standard verb while a plan is selected.
            m_View.SelectionData.EnabledStandardVerbs = StandardVerbs.Refresh;
            m_View.SelectionData.DisplayName = plan.strPlan;
            AddAction(StringTable.GetString("SMBCSNAPIN_VALIDATE_410"), "Validate the business continuance plan", actionValidate_Triggered);
            AddAction("Failover", "Fail the Exchange server over to the business continuance site", actionFailover_Triggered);
            AddAction(StringTable.GetString("SMBCSNAPIN_SNAPMANAGERREP_329"), "Manage the SnapMirror relationships of the plan", actionReplication_Triggered);
            AddAction(StringTable.GetString("SMBCSNAPIN_REMOVE_260"), "Remove the business continuance plan", actionRemove_Triggered);
            m_View.SelectionData.Update(plan, false, null, null);
        }

        private void AddAction(string strName, string strDesc, Microsoft.ManagementConsole.Action.ActionEventHandler handler)
        {
            // Every action uses the same toolbar image index.
            Microsoft.ManagementConsole.Action action = new Microsoft.ManagementConsole.Action(strName, strDesc, (int)SnapImages.SnapImgToolbarActions);
            action.Triggered += handler;
            m_View.SelectionData.ActionsPaneItems.Add(action);
        }

        private SMBCPlan SelectedPlan()
        {
            DataGridViewRow row = SelectedRow;
            SMBCPlan plan = (row == null) ? null : row.Tag as SMBCPlan;
            if (plan == null)
            {
                // Callers simply return on null, so this message is the only feedback the user
                // gets when nothing is selected.
                MessageBox.Show(StringTable.GetString("SMBCSNAPIN_NOBUSINESSCONT_123") + StringTable.GetString("SMBCSNAPIN_PLEASESELECTON_124"),
                    SMEBCConstants._title, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            return plan;
        }

        /// <summary>Opens the run wizard for the selected plan (validation, or failover).</summary>
        public void RunPlan(bool bFailover)
        {
            try
            {
                SMBCPlan plan = SelectedPlan();
                if (plan == null)
                    return;
                // Validation starts without a prompt; failover of a plan whose status is anything
                // other than Ok needs an explicit Yes.
                if (bFailover && plan.statusValidation != SmDrPlanValidationStatus.Ok)
                {
                    DialogResult res = MessageBox.Show(StringTable.GetString("SMBCSNAPIN_WARNINGITISGEN_113") + StringTable.GetString("SMBCSNAPIN_PLEASECONFIRMI_114"),
                        SMEBCConstants._title, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                    if (res != DialogResult.Yes)
                        return;
                }
                SMEBcWz wizard = new SMEBcWz(plan, bFailover, m_strBcSvr, true);
                // The wizard gets this control and the row, which are the arguments
                // UpdateBusinessContinuancePlan needs to redraw the plan after the run.
                wizard.ctrlDrPlans = this;
                // The row is captured now, so the later update redraws the row the run started
                // from even if the selection has changed in the meantime.
                wizard.rowToBeUpdated = SelectedRow;
                wizard.LoadWizard();
            }
            catch (Exception ex)
            {
                SMEBCExceptionHandler.ProcessExceptionEx(ex, StringTable.GetString("SMBCSNAPIN_ANERROROCCURED_104"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void actionValidate_Triggered(object sender, ActionEventArgs e)
        {
            RunPlan(false);
        }

        private void actionFailover_Triggered(object sender, ActionEventArgs e)
        {
            RunPlan(true);
        }

        /// <summary>Opens replication management of the selected plan on its own thread.</summary>
        private void actionReplication_Triggered(object sender, ActionEventArgs e)
        {
            try
            {
                SMBCPlan plan = SelectedPlan();
                if (plan == null)
                    return;
                // Only one thread object exists per control; later actions replace its plan and
                // then start it again.
                if (threadRepl == null)
                    threadRepl = new SMReplMgmtThread(m_strBcSvr, plan, this);
                else
                    threadRepl.plan = plan;
                threadRepl.Start(plan);
            }
            catch (Exception ex)
            {
                SMEBCExceptionHandler.ProcessExceptionEx(ex, StringTable.GetString("SMBCSNAPIN_ANERROROCCUEDW_306"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>Deletes the selected plan on the server after the user confirms.</summary>
        private void actionRemove_Triggered(object sender, ActionEventArgs e)
        {
            try
            {
                // The row is captured together with the plan, so the same row is removed once the
                // plan has been deleted.
                DataGridViewRow row = SelectedRow;
                SMBCPlan plan = SelectedPlan();
                if (plan == null)
                    return;
                DialogResult res = MessageBox.Show(string.Format("Business continuance plan {0} will be removed.", plan.strPlan) + StringTable.GetString("SMBCSNAPIN_DOYOUWISHTOPRO_45"),
                    SMEBCConstants._title, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (res != DialogResult.Yes)
                    return;
                SMBCAgent agent = SMEBCAgentFactory.GetAgent(m_strBcSvr);
                // Without an agent nothing is deleted and the row stays in the grid.
                if (agent == null)
                    return;
                agent.iBCConfig.DeleteBCPlan(plan.strPlanPath, false);
                // The row is removed only after DeleteBCPlan returns; if that call throws, the
                // catch reports the error and the grid keeps the row.
                gridPlans.Rows.Remove(row);
                UpdateActions();
            }
            catch (Exception ex)
            {
                SMEBCExceptionHandler.ProcessExceptionEx(ex, StringTable.GetString("SMBCSNAPIN_ANERROROCCURED_109"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
