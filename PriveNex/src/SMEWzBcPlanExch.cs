/*
 * On Next, checks the chosen production Exchange server. When it differs from the last one loaded,
 * or no layout is held, the page asks the business continuance agent for the server's storage
 * layout, rule check results and host information, and stores them on the wizard for later pages.
 * It also decides whether the production server has its own agent, reads Exchange 2003 cluster
 * resources when they apply, collects the production LUNs and fills the layout page. Going back
 * and forward with the same name skips all agent calls.
 */
using System;
using System.Windows.Forms;
using SMUIBaseLib;
using SMBCInterfaces;
using SMBCUILib;
using SMEStrings;

namespace PriveNex
{
    /// <summary>
    /// Plan wizard page: the production Exchange server to protect. Next reads its storage
    /// layout and host through the business continuance server's agent (once per name).
    /// </summary>
    public class SMEWzBcPlanExch : SMEWzBcPage
    {
        public SMEBcPlanWz m_Wizard;
        public Label labelInfo;
        public ComboBox comboExSvrs;
        /// <summary>
        /// This is the name of the server whose data the wizard currently holds. It is set only
        /// after every read has succeeded.
        /// </summary>
        private string m_strLoaded = string.Empty;

        public SMEWzBcPlanExch()
        {
            labelInfo = AddLabel("Select or type the production Exchange server that this plan protects.", 30);
            AddLabel("Exchange server:", 15);
            comboExSvrs = AddRow(new ComboBox(), 21);
            comboExSvrs.DropDownStyle = ComboBoxStyle.DropDown;
            comboExSvrs.Name = "comboExSvrs";
        }

        public override string PageTitle
        {
            get { return "Production Exchange server"; }
        }

        public override void Initialize(SMWizBaseEx smWz)
        {
            base.Initialize(smWz);
            m_Wizard = smWz as SMEBcPlanWz;
        }

        protected override Control GetNextPage()
        {
            string strEx = m_Wizard.ExServer;
            if (string.IsNullOrEmpty(strEx))
                return Stay(StringTable.GetString("SMBCSNAPIN_PLEASESPECIFYA_126"));

            // Names compare case-insensitively, so "ex01" after "EX01" does not reload. A null
            // layout forces a reload even for the same name.
            if (m_strLoaded.ToLower() != strEx.ToLower() || m_Wizard.exLayout == null)
            {
                // The helpers decide whether the VBSR and rules checks run. Their results go into
                // resVbsr and resBcRules, which the layout page reads on its Next.
                m_Wizard.agent.iBCConfig.GetExchangeStorageLayOut(strEx, SMEBCHelpers.DoVbsrCheck(), SMEBCHelpers.DoBcRulesCheck(),
                    out m_Wizard.exLayout, out m_Wizard.resVbsr, out m_Wizard.resBcRules);
                if (m_Wizard.exLayout == null)
                {
                    return Stay(String.Format(StringTable.GetString("SMBCSNAPIN_FAILEDTORETRIE_200") +
                        StringTable.GetString("SMBCSNAPIN_THEEXCHANGESTO_199"), strEx));
                }
                // The host is read only after the layout has been read successfully. If either
                // read fails, m_strLoaded keeps the old name, so the next attempt repeats every
                // read.
                m_Wizard.agent.iBCConfig.GetAppHostInfo(strEx, out m_Wizard.smExHost);
                if (m_Wizard.smExHost == null)
                {
                    return Stay(String.Format(StringTable.GetString("SMBCSNAPIN_FAILEDTORETRIV_1"), strEx));
                }

                // A production server that is itself a registered business continuance site
                // answers the replication questions about its own storage.
                m_Wizard.agentExSvr = null;
                if (SMBCRegSiteManager.IsRegistered(strEx))
                    m_Wizard.agentExSvr = SMEBCAgentFactory.GetAgent(strEx, false);

                // Exchange 2003 on a Windows cluster keeps its resources in a resource group.
                m_Wizard.ex03Data = null;
                // Only clustered Exchange 2003 qualifies; otherwise ex03Data stays null from the
                // reset. The resource group name passed by ref is not kept afterwards.
                if (m_Wizard.exLayout.exData != null && m_Wizard.exLayout.exData.bMSCS && m_Wizard.exLayout.exData.IsExchange2k3())
                {
                    string strResGroup = string.Empty;
                    m_Wizard.agent.iBCConfig.GetExchange03Resources(strEx, ref strResGroup, out m_Wizard.ex03Data);
                }

                // prodLuns feeds the production initiators page, which gives each of these LUNs
                // its selected initiators.
                m_Wizard.prodLuns = m_Wizard.exLayout.GetExLuns();
                m_Wizard.ctlExLayout.LoadLayout(m_Wizard.exLayout);
                m_strLoaded = strEx;
            }
            return m_Wizard.ctlExLayout;
        }
    }
}
