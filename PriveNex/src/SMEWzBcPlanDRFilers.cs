/*
 * Names the storage of both sites, stores the names in the wizard's shared drMirrors object and
 * fills the mirrors page from the Exchange layout that earlier pages loaded. On activation, empty
 * boxes are prefilled from the wizard's server names, so any edits the user made survive when the
 * page is shown again. The mirror grid is rebuilt only when the wizard's layout object differs
 * from the one last loaded here.
 */
using System;
using System.Windows.Forms;
using SMUIBaseLib;
using SMBCInterfaces;

namespace PriveNex
{
    /// <summary>
    /// Plan wizard page: the names of the production and business continuance storage sets.
    /// Next keeps them in the wizard's mirror list and reads the mirrors of the Exchange volumes.
    /// </summary>
    public class SMEWzBcPlanDRFilers : SMEWzBcPage
    {
        public SMEBcPlanWz m_Wizard;
        public Label labelInfo;
        public TextBox txtProdStorageRes;
        public TextBox txtDRStorageRes;
        /// <summary>
        /// This holds the layout whose mirrors were last loaded. It is compared by reference, so a
        /// new layout object for the same server still triggers a reload.
        /// </summary>
        private SMExchangeStorageLayOut m_layoutLoaded = null;

        public SMEWzBcPlanDRFilers()
        {
            labelInfo = AddLabel("Name the storage of each site. The names identify the sites when the plan is run.", 30);
            txtProdStorageRes = AddTextBox("Production storage:");
            txtDRStorageRes = AddTextBox("Business continuance storage:");
        }

        public override string PageTitle
        {
            get { return "Storage sets"; }
        }

        public override void Initialize(SMWizBaseEx smWz)
        {
            base.Initialize(smWz);
            m_Wizard = smWz as SMEBcPlanWz;
        }

        public override void OnActivatePage()
        {
            // For example, a server named EX1 gives "EX1_storage", while text the user has already
            // typed is kept.
            if (string.IsNullOrEmpty(txtProdStorageRes.Text))
                txtProdStorageRes.Text = m_Wizard.ExServer + "_storage";
            if (string.IsNullOrEmpty(txtDRStorageRes.Text))
                txtDRStorageRes.Text = m_Wizard.DRServer + "_storage";
        }

        protected override Control GetNextPage()
        {
            string strProd = txtProdStorageRes.Text.Trim();
            string strDR = txtDRStorageRes.Text.Trim();
            if (strProd.Length == 0 || strDR.Length == 0)
                return Stay("Please specify the storage names of both sites.");
            // The comparison ignores case, so "Prod" and "PROD" are rejected as the same name.
            if (strProd.ToLower() == strDR.ToLower())
                return Stay("The production and business continuance storage names must differ.");

            m_Wizard.drMirrors.strProdStorage = strProd;
            m_Wizard.drMirrors.strDRStorage = strDR;
            // The mirrors are read again only when another Exchange layout has been loaded.
            if (m_layoutLoaded != m_Wizard.exLayout)
            {
                // The grid is cleared before loading so that rows from the earlier layout do not
                // remain beside the new ones.
                m_Wizard.ctlDRMirrors.smMirrors.gridBcMirrors.Rows.Clear();
                m_Wizard.ctlDRMirrors.LoadMirrorInfo(m_Wizard.exLayout);
                m_layoutLoaded = m_Wizard.exLayout;
            }
            return m_Wizard.ctlDRMirrors;
        }
    }
}
