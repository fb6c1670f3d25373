/*
 * Offers the existing network name resources of the business continuance host and requires one to
 * be selected before moving to the storage-set page. The combo is filled from host data the wizard
 * already holds, on the first activation that finds resources.
 */
using System;
using System.Windows.Forms;
using SMUIBaseLib;
using SMBCInterfaces;

namespace PriveNex
{
    /// <summary>
    /// Plan wizard page: an existing network name resource of the business continuance cluster.
    /// </summary>
    public class SMEWzBcPlanNetRes : SMEWzBcPage
    {
        public SMEBcPlanWz m_Wizard;
        public ComboBox comboNetRes;

        public SMEWzBcPlanNetRes()
        {
            AddLabel("Network name resource:", 15);
            comboNetRes = AddRow(new ComboBox(), 21);
            comboNetRes.DropDownStyle = ComboBoxStyle.DropDownList;
        }

        public override string PageTitle
        {
            get { return "Existing cluster resources"; }
        }

        public override void Initialize(SMWizBaseEx smWz)
        {
            base.Initialize(smWz);
            m_Wizard = smWz as SMEBcPlanWz;
        }

        public override void OnActivatePage()
        {
            // A combo that already has items was filled on an earlier visit, so a revisit keeps
            // the user's selection. Missing host data leaves the combo empty, and Next then asks
            // for a selection.
            if (comboNetRes.Items.Count > 0 || m_Wizard.smHost == null || m_Wizard.smHost.hostData == null
                || m_Wizard.smHost.hostData.NetNameResources == null)
                return;
            foreach (SMNetNameResource res in m_Wizard.smHost.hostData.NetNameResources)
                comboNetRes.Items.Add(res);
            if (comboNetRes.Items.Count > 0)
                comboNetRes.SelectedIndex = 0;
        }

        protected override Control GetNextPage()
        {
            if (comboNetRes.SelectedItem == null)
                return Stay("Please select a network name resource.");
            return m_Wizard.ctlDRFilers;
        }
    }
}
