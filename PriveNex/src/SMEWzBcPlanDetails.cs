using System;
using System.IO;
using System.Windows.Forms;
using SMUIBaseLib;

namespace PriveNex
{
    /// <summary>
    /// Plan wizard page: the plan's name, description and emergency contacts (e-mail addresses
    /// separated by commas), and whether an existing plan of that name is replaced.
    /// </summary>
    public class SMEWzBcPlanDetails : SMEWzBcPage
    {
        public SMEBcPlanWz m_Wizard;
        public TextBox txtPlan;
        public TextBox txtDesc;
        public TextBox txtContactInfo;
        public CheckBox checkUpdate;

        public SMEWzBcPlanDetails()
        {
            txtPlan = AddTextBox("Plan name:");
            AddLabel("Description:", 15);
            txtDesc = AddRow(new TextBox(), 60);
            txtDesc.Multiline = true;
            txtContactInfo = AddTextBox("Emergency contacts (e-mail addresses separated by commas):");
            checkUpdate = AddCheckBox("Replace an existing plan of the same name");
        }

        public override string PageTitle
        {
            get { return "Plan details"; }
        }

        public override void Initialize(SMWizBaseEx smWz)
        {
            base.Initialize(smWz);
            m_Wizard = smWz as SMEBcPlanWz;
        }

        protected override Control GetNextPage()
        {
            string strPlan = txtPlan.Text.Trim();
            if (strPlan.Length == 0)
                return Stay("Please specify the plan name.");
            // The plan is kept in a file named after it.
            if (strPlan.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || strPlan.IndexOfAny(new char[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' }) >= 0)
                return Stay("The plan name must not contain any of these characters: \\ / : * ? \" < > |");
            return m_Wizard.ctlBcPlanVal;
        }
    }
}
