/*
 * Asks for the network name and IP address settings of the cluster resources a failover creates.
 * On Next it checks that the resource group is filled in and that the IP address and subnet mask
 * pass the helper's format check, then moves to the storage-set page; the network combo and the
 * check boxes are not checked here.
 */
using System;
using System.Windows.Forms;
using SMUIBaseLib;
using SMEStrings;

namespace PriveNex
{
    /// <summary>
    /// Plan wizard page: the new network name and IP address resources the failover creates on
    /// the business continuance cluster.
    /// </summary>
    public class SMEWzBcPlanDRClusRes : SMEWzBcPage
    {
        public SMEBcPlanWz m_Wizard;
        public TextBox txtResGroup;
        public TextBox txtIPAddress;
        public TextBox txtSubNetMask;
        public ComboBox comboNetwork;
        public CheckBox checkDNSSucceed;
        public CheckBox checkEnableKerberos;
        public CheckBox checkEnableNetBios;

        public SMEWzBcPlanDRClusRes()
        {
            txtResGroup = AddTextBox("Cluster resource group:");
            txtIPAddress = AddTextBox("IP address:");
            txtSubNetMask = AddTextBox("Subnet mask:");
            AddLabel("Network:", 15);
            comboNetwork = AddRow(new ComboBox(), 21);
            checkDNSSucceed = AddCheckBox("DNS registration must succeed");
            checkEnableKerberos = AddCheckBox("Enable Kerberos authentication");
            checkEnableNetBios = AddCheckBox("Enable NetBIOS for this address");
        }

        public override string PageTitle
        {
            get { return "New cluster resources"; }
        }

        public override void Initialize(SMWizBaseEx smWz)
        {
            base.Initialize(smWz);
            m_Wizard = smWz as SMEBcPlanWz;
        }

        protected override Control GetNextPage()
        {
            // Each field is trimmed before it is checked, so a value of only spaces counts as
            // empty. The checks run in screen order, and the first failure is the one reported.
            if (string.IsNullOrEmpty(txtResGroup.Text.Trim()))
                return Stay("Please specify the cluster resource group.");
            if (!SMEBCHelpers.CheckIPAddressFormat(txtIPAddress.Text.Trim()))
                return Stay("Please specify a valid IP address.");
            if (!SMEBCHelpers.CheckIPAddressFormat(txtSubNetMask.Text.Trim()))
                return Stay("Please specify a valid subnet mask.");
            // This is the same next page as on the existing-resources page, so both
            // cluster-resource branches lead on to the storage names.
            return m_Wizard.ctlDRFilers;
        }
    }
}
