/*
 * Collects which workflow activities a run should perform. On Next it requires at least one
 * activity, asks for confirmation when a failover would run without validating the site, and then
 * moves to the preview page. GetActivities is the only reader of the grid: GetNextPage uses it to
 * choose the next page, and the preview page calls it again to describe the run, so both see the
 * same list in the same order. Each row is expected to carry its activity key in Tag, and rows
 * without one are never returned.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SMUIBaseLib;
using SMBCInterfaces;
using SMEStrings;

namespace PriveNex
{
    /// <summary>
    /// Run wizard page: the activities of the workflow, one row each (checked, description) with
    /// the activity's key in the row's Tag.
    /// </summary>
    public class SMEWzBcActivities : SMEWzBcPage
    {
        public SMEBcWz m_Wizard;
        public DataGridView gridAct;

        public SMEWzBcActivities()
        {
            AddLabel("Select the activities to run.", 20);
            // The grid is 270 high, and the Bottom anchor added next lets it grow with the page.
            gridAct = AddRow(new DataGridView(), 270);
            gridAct.Anchor |= AnchorStyles.Bottom;
            gridAct.AllowUserToAddRows = false;
            gridAct.AllowUserToDeleteRows = false;
            gridAct.RowHeadersVisible = false;
            gridAct.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            // The check box column must be added first: GetActivities reads Cells[0] by index, so
            // the order of the Columns.Add calls must stay.
            DataGridViewCheckBoxColumn colRun = new DataGridViewCheckBoxColumn();
            colRun.HeaderText = "Run";
            colRun.Width = 40;
            DataGridViewTextBoxColumn colAct = new DataGridViewTextBoxColumn();
            colAct.HeaderText = "Activity";
            colAct.ReadOnly = true;
            colAct.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            gridAct.Columns.Add(colRun);
            gridAct.Columns.Add(colAct);
        }

        public override string PageTitle
        {
            get { return m_Wizard == null ? string.Empty : m_Wizard._title(string.Empty); }
        }

        public override void Initialize(SMWizBaseEx smWz)
        {
            base.Initialize(smWz);
            m_Wizard = smWz as SMEBcWz;
        }

        /// <summary>
        /// The keys of the checked activities in grid order, and a warning when a failover runs
        /// without validating the site first.
        /// </summary>
        public void GetActivities(out List<string> lstActivities, out List<string> lstWarning)
        {
            // EndEdit commits a check box the user has just clicked but not left; without it, that
            // cell would still hold its old value.
            gridAct.EndEdit();
            lstActivities = new List<string>();
            lstWarning = new List<string>();
            bool bValidate = false;
            foreach (DataGridViewRow row in gridAct.Rows)
            {
                string strAct = row.Tag as string;
                // A cell that was never set holds null rather than false, so the type test treats
                // it as unchecked.
                if (strAct == null || !(row.Cells[0].Value is bool) || !(bool)row.Cells[0].Value)
                    continue;
                lstActivities.Add(strAct);
                if (strAct == SMEBcActivities._val_site)
                    bValidate = true;
            }
            // The warning is only raised for a failover run with at least one activity. For
            // example, on a failover wizard, checked activities that exclude _val_site give
            // exactly one warning.
            if (m_Wizard != null && m_Wizard.bFailover && !bValidate && lstActivities.Count > 0)
                lstWarning.Add(StringTable.GetString("SMBCSNAPIN_WARNINGITISGEN_113"));
        }

        protected override Control GetNextPage()
        {
            List<string> lstActivities;
            List<string> lstWarning;
            GetActivities(out lstActivities, out lstWarning);
            if (lstActivities.Count <= 0)
                return Stay(StringTable.GetString("SMBCSNAPIN_NOBUSINESSCONT_123") + StringTable.GetString("SMBCSNAPIN_PLEASESELECTON_124"));
            if (lstWarning.Count > 0)
            {
                // The warnings are joined one per line ahead of the proceed question, and any
                // answer but Yes returns null instead of a page.
                DialogResult res = MessageBox.Show(string.Join("\n", lstWarning.ToArray()) + StringTable.GetString("SMBCSNAPIN_DOYOUWISHTOPRO_20"),
                    SMEBCConstants._title, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (res != DialogResult.Yes)
                    return null;
            }
            return m_Wizard.ctlBcPreview;
        }
    }
}
