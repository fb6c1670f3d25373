/*
 * One page class serves both sites, and bDR decides which agent, host, initiator info and LUN list
 * of the wizard it uses. The production instance's Next copies the checked initiators onto every
 * production LUN, then loads the business continuance instance's list before showing it. That
 * instance's Next does the same for the business continuance LUNs and leads to the plan details.
 * Initiators are read once per page instance, so checks the user changes survive going back and
 * forth.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SMUIBaseLib;
using SMBCInterfaces;

namespace PriveNex
{
    /// <summary>
    /// Plan wizard page: the initiators the Exchange LUNs are mapped to, for the production
    /// site or (bDR) the business continuance site. Every initiator of the site's host starts
    /// checked; Next gives each LUN of that site the checked initiators.
    /// </summary>
    public class SMEWzBcPlanSelInitiators : SMEWzBcPage
    {
        public SMEBcPlanWz m_Wizard;
        /// <summary>
        /// This is set in the constructor, and every later choice of agent, host, stored info and
        /// LUN list follows it.
        /// </summary>
        public bool m_bDR = false;
        public Label labelInfo;
        public ListView listInit;
        /// <summary>
        /// This is set after the first read, so later calls keep the list and the user's checks as
        /// they are.
        /// </summary>
        private bool m_bInitialized = false;

        public SMEWzBcPlanSelInitiators(bool bDR)
        {
            m_bDR = bDR;
            labelInfo = AddLabel(bDR ? "Select the initiators the LUNs are connected to on the business continuance site."
                                     : "Select the initiators the LUNs are connected to on the production site.", 30);
            listInit = AddRow(new ListView(), 260);
            listInit.Anchor |= AnchorStyles.Bottom;
            listInit.View = View.Details;
            listInit.CheckBoxes = true;
            listInit.FullRowSelect = true;
            listInit.Columns.Add("Host", 150);
            listInit.Columns.Add("Initiator", 250);
            listInit.Columns.Add("Type", 70);
        }

        public override string PageTitle
        {
            get { return m_bDR ? "Business continuance site initiators" : "Production site initiators"; }
        }

        public override void Initialize(SMWizBaseEx smWz)
        {
            base.Initialize(smWz);
            m_Wizard = smWz as SMEBcPlanWz;
        }

        /// <summary>
        /// Reads the initiators of the site's host from its agent, once. The production host is
        /// asked only when it is a registered site itself; otherwise its list stays empty.
        /// </summary>
        public void InitializeHostInitiatorsInfo()
        {
            if (m_bInitialized)
                return;

            // The production agent is agentExSvr, which the Exchange server page sets only for a
            // registered server.
            SMBCAgent agentSite = m_bDR ? m_Wizard.agent : m_Wizard.agentExSvr;
            SMHost host = m_bDR ? m_Wizard.smHost : m_Wizard.smExHost;
            // The host type and name come from the host record, so an info object is stored even
            // when no agent could be asked.
            SMHostInitiatorInfo info = new SMHostInitiatorInfo();
            if (host != null)
            {
                info.hostType = host.eHostType;
                info.strName = host.strName;
            }
            if (agentSite != null)
            {
                List<SMHostInitiator> lstInitiators = null;
                agentSite.iBCConfig.GetInitiators(out lstInitiators);
                if (lstInitiators != null)
                    info.initiatorInfo = lstInitiators;
            }
            // The info is stored on the wizard before the list is filled, so the wizard keeps
            // every initiator the agent reported, whatever the user later unchecks.
            if (m_bDR)
                m_Wizard.drHostInitiatorInfo = info;
            else
                m_Wizard.exHostInitiatorInfo = info;

            listInit.Items.Clear();
            foreach (SMHostInitiator hostInit in info.initiatorInfo)
            {
                foreach (SMInitiator init in hostInit.listInitiators)
                {
                    ListViewItem item = new ListViewItem(hostInit.strHost);
                    item.SubItems.Add(init.Initiator);
                    item.SubItems.Add(init.Type.ToString());
                    // Tag holds the initiator object itself, and GetSelectedInitiators returns
                    // these same objects.
                    item.Tag = init;
                    item.Checked = true;
                    listInit.Items.Add(item);
                }
            }
            m_bInitialized = true;
        }

        /// <summary>The checked initiators, one entry per host.</summary>
        public List<SMHostInitiator> GetSelectedInitiators()
        {
            List<SMHostInitiator> lstHosts = new List<SMHostInitiator>();
            foreach (ListViewItem item in listInit.Items)
            {
                if (!item.Checked)
                    continue;
                // Hosts are grouped case-insensitively. For example, checked rows for "HostA" and
                // "hosta" go into one entry named "HostA", the first spelling seen, with their
                // initiators in list order.
                SMHostInitiator hostInit = lstHosts.Find(delegate(SMHostInitiator h) { return h.strHost.ToLower() == item.Text.ToLower(); });
                if (hostInit == null)
                {
                    hostInit = new SMHostInitiator();
                    hostInit.strHost = item.Text;
                    lstHosts.Add(hostInit);
                }
                hostInit.listInitiators.Add(item.Tag as SMInitiator);
            }
            return lstHosts;
        }

        protected override Control GetNextPage()
        {
            List<SMHostInitiator> lstHosts = GetSelectedInitiators();
            // An empty list is let through, as for a production host without its own agent. The
            // LUNs then get empty initiator lists.
            if (listInit.Items.Count > 0 && lstHosts.Count == 0)
                return Stay("Please select at least one initiator.");

            List<SMLUNInitiators> lstLuns = m_bDR ? m_Wizard.drLuns : m_Wizard.prodLuns;
            foreach (SMLUNInitiators lun in lstLuns)
            {
                // Each LUN's list is replaced rather than appended to, so pressing Next repeatedly
                // never adds duplicates. Each LUN gets its own Clone of each host entry rather
                // than a shared object.
                lun.listInitiators = new List<SMHostInitiator>();
                foreach (SMHostInitiator hostInit in lstHosts)
                    lun.listInitiators.Add((SMHostInitiator)hostInit.Clone());
            }

            if (m_bDR)
                return m_Wizard.ctlBcPlanDetails;
            // The production page loads the business continuance page's initiators here. Because
            // that call returns at once after the first time, choices made on that page survive.
            m_Wizard.ctlDRSelInit.InitializeHostInitiatorsInfo();
            return m_Wizard.ctlDRSelInit;
        }
    }
}
