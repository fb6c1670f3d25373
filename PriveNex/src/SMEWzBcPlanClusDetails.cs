using System;
using System.Windows.Forms;
using SMUIBaseLib;

namespace PriveNex
{
    /// <summary>
    /// Plan wizard page: for a cluster failover to another cluster, whether the Exchange network
    /// name is created as a new cluster resource or an existing one is used.
    /// </summary>
    public class SMEWzBcPlanClusDetails : SMEWzBcPage
    {
        public SMEBcPlanWz m_Wizard;
        public Label labelInfo;
        public RadioButton radioNew;
        public RadioButton radioExisting;

        public SMEWzBcPlanClusDetails()
        {
            labelInfo = AddLabel("The Exchange virtual server needs a network name on the business continuance cluster.", 30);
            radioNew = AddRadio("Create a new network name resource");
            radioNew.Name = "radioNew";
            radioExisting = AddRadio("Use an existing network name resource");
            radioExisting.Name = "radioExisting";
        }

        public override string PageTitle
        {
            get { return "Cluster resources"; }
        }

        public override void Initialize(SMWizBaseEx smWz)
        {
            base.Initialize(smWz);
            m_Wizard = smWz as SMEBcPlanWz;
        }

        protected override Control GetNextPage()
        {
            if (radioExisting.Enabled && radioExisting.Checked)
                return m_Wizard.ctlResExisting;
            return m_Wizard.ctlResNew;
        }
    }
}
