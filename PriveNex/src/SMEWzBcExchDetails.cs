using System;
using System.Windows.Forms;
using SMUIBaseLib;
using SMBCInterfaces;

namespace PriveNex
{
    /// <summary>
    /// Run wizard page: the plan and its Exchange server. For a failover the user says whether
    /// the production Exchange server is still running; if so, the production site cleanup and
    /// Exchange offline activities are checked on the activities page.
    /// </summary>
    public class SMEWzBcExchDetails : SMEWzBcPage
    {
        public SMEBcWz m_Wizard;
        public TextBox textBcPlan;
        public TextBox textExSvr;
        public TextBox textExVersion;
        public RichTextBox richTextBcPlanDesc;
        public CheckBox checkExchangeAlive;

        public SMEWzBcExchDetails()
        {
            textBcPlan = AddTextBox("Business continuance plan:");
            textBcPlan.ReadOnly = true;
            textExSvr = AddTextBox("Exchange server:");
            textExSvr.ReadOnly = true;
            textExVersion = AddTextBox("Exchange version:");
            textExVersion.ReadOnly = true;
            AddLabel("Description:", 15);
            richTextBcPlanDesc = AddRow(new RichTextBox(), 60);
            richTextBcPlanDesc.ReadOnly = true;
            checkExchangeAlive = AddCheckBox("The production Exchange server is still running");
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

        protected override Control GetNextPage()
        {
            if (m_Wizard.bFailover && checkExchangeAlive.Visible && checkExchangeAlive.Checked)
            {
                foreach (DataGridViewRow row in m_Wizard.ctlBcActivities.gridAct.Rows)
                {
                    string strAct = row.Tag as string;
                    if (strAct == SMEBcActivities._cleanup_site || strAct == SMEBcActivities._offline_exchange)
                        row.Cells[0].Value = true;
                }
            }
            return m_Wizard.ctrlBcSite;
        }
    }
}
