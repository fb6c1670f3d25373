/*
 * Lets the user choose which cluster nodes get data-protection settings and routes the wizard
 * onward. Initialize must run first: it sets m_Wizard and checks "both nodes". Each activation
 * pulls the exchange info from the move page through SetActive. ActionNext then has ProcessData
 * write the checked button into eConfigCCRNode. It goes next to the iSCSI-dependency page or the
 * auto page, and afterwards reuses whichever page it linked.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Drawing;
using System.Windows.Forms;

using GaldaLor.SnapManager.SMEServices;
using SMEUICommon;
using GaldaLor.SnapManager;
using SMUIBaseLib;

namespace SMEUISnapin
{
	/// <summary>
	/// Wizard page that picks which cluster nodes get data-protection settings and stores the
	/// choice in the exchange info taken from the move page.
	/// </summary>
	public class SMEWzConfigDataSetCCR : UserControl, ISMWizardPage
    {
        public SMEAgent m_Agent;
        /// <summary>
        /// Null until Initialize runs; SetActive and ActionNext dereference it, so Initialize has
        /// to come before the page is activated.
        /// </summary>
        public SMEConfigureWz m_Wizard;
        protected SMWizBase m_smWz;
        /// <summary>
        /// Written by SetActive, updated by ProcessData and read by ActionNext to choose the next
        /// page; it stays null if the move page never supplied one.
        /// </summary>
        public SmeExchangeInfo m_pExInfo;

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Holds the three node buttons, which makes them one mutually exclusive radio group.
        /// </summary>
        private GroupBox groupBoxDataSetCCR;
        private RadioButton radioButtonBothNodes;
        private RadioButton radioButtonPassiveNode;
        private RadioButton radioButtonActiveNode;

        public SMEWzConfigDataSetCCR(SMEAgent exAgent)
        {
            m_Agent = exAgent;

            // Kept ahead of InitializeComponent, whose ApplyResources calls load the localized
            // layout.
            SMEStrings.StringTable.InitializeCulture(null);
            InitializeComponent();

            // ActionNext, ActionBack and IsNextSet read this metadata back from Tag, and
            // m_panelCurrent is the panel they hide when leaving the page.
            SMWzPageMetadata tag = new SMWzPageMetadata(this);
            tag.m_panelCurrent = this;
            this.Tag = tag;
        }

        #region ISMWizardPage Members

        /// <summary>
        /// Setting this changes only m_smWz; m_Wizard is derived from it in Initialize alone.
        /// </summary>
        public SMWizBase WzBase
        {
            get { return m_smWz; }
            set { m_smWz = value; }
        }

        /// <summary>
        /// Each of these text properties looks its string up again on every read.
        /// </summary>
        public string NavigationID
        {
            get { return SMEStrings.StringTable.GetString("SMEUISNAPIN_CONFIG_IMPEXP_3029"); }
        }

        public string PageTitle
        {
            get { return SMEStrings.StringTable.GetString("SMEUISNAPIN_CONFIGUREBACKU_1345"); }
        }

        public bool ShowHelp
        {
            get { return true; }
        }

        public bool ShowBack
        {
            get { return true; }
        }

        public bool ShowNext
        {
            get { return true; }
        }

        public bool ShowFinish
        {
            get { return false; }
        }

        public bool ShowCancel
        {
            get { return true; }
        }

        /// <summary>
        /// smWz is expected to be an SMEConfigureWz; any other type leaves m_Wizard null through
        /// the as cast.
        /// </summary>
        public void Initialize(SMWizBase smWz)
        {
            m_smWz = smWz;
            m_Wizard = m_smWz as SMEConfigureWz;

            // Both nodes is the default every time the wizard initializes this page.
            radioButtonBothNodes.Checked = true;
            radioButtonActiveNode.Checked = false;
            radioButtonPassiveNode.Checked = false;
        }

        public void OnActivatePage()
        {
            SetActive();
        }

        /// <summary>
        /// Runs on every activation, so returning from later pages re-reads the move page's
        /// exchange info.
        /// </summary>
        public void SetActive()
        {
            // Get the ExInfo
            SMEWzConfigMove ctlMove = m_Wizard.ctlMove;
            // m_pExInfo is replaced only when the move page has one; otherwise the earlier value
            // stays, which is null on the first visit.
            if (ctlMove != null && ctlMove.m_pExInfo != null)
                m_pExInfo = ctlMove.m_pExInfo;
        }

        public bool ProcessData()
        {
            try
            {
                // With no exchange info the choice is dropped, but ProcessData still returns true.
                if (m_pExInfo != null)
                {
                    // The buttons share one group box, so at most one is checked; if none is,
                    // eConfigCCRNode keeps its previous value.
                    if (radioButtonBothNodes.Checked)
                        m_pExInfo.eConfigCCRNode = DataSetCfgCCRNode.DataSetCfgBothNodes;
                    else if (radioButtonActiveNode.Checked)
                        m_pExInfo.eConfigCCRNode = DataSetCfgCCRNode.DataSetCfgActiveNode;
                    else if (radioButtonPassiveNode.Checked)
                        m_pExInfo.eConfigCCRNode = DataSetCfgCCRNode.DataSetCfgPassiveNode;
                }
            }
            catch (System.Exception e)
            {
                MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_ANERROROCCUREDW_1863") + SMEStrings.StringTable.GetString("SMEUISNAPIN_DETAILS_544") + e.Message, SMEStrings.StringTable.GetString("SMEUISNAPIN_SNAPMANAGERFOR_1416"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            // Errors are reported above but never block navigation, because true is always
            // returned.
            return true;
        }

        /// <summary>
        /// Hides this page before navigating, so the metadata in Tag must exist and hold the
        /// current panel.
        /// </summary>
        public void ActionNext()
        {
            try
            {
                if (!ProcessData())
                    return;

                SMWzPageMetadata tag = this.Tag as SMWzPageMetadata;
                tag.m_panelCurrent.Visible = false;

                // A page already linked as next is shown again; otherwise the following page is
                // chosen and appended.
                if (tag.m_wzNext != null)
                {
                    // Once a next page is linked, this branch wins, so later changes to
                    // bDependiSCSI no longer change the route.
                    m_smWz.ShowWizardPage(tag.m_wzNext);
                }
                else
                {
                    // A missing exchange info takes the same route as an iSCSI-dependent setup.
                    if (m_pExInfo == null || m_pExInfo.bDependiSCSI)
                    {
                        SMEWzConfigISCSIDep ctlISCSI = m_Wizard.ctlISCSI;
                        m_smWz.AddtoWizard(this, ctlISCSI);
                    }
                    else
                    {
                        SMEWzConfigAuto ctlAuto = m_Wizard.ctlAuto;
                        m_smWz.AddtoWizard(this, ctlAuto);
                    }
                }
            }
            catch (System.Exception e)
            {
                MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_ANERROROCCURRED_1869") + SMEStrings.StringTable.GetString("SMEUISNAPIN_DETAILS_528") + e.Message, SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Returns to whichever page this one was added after; the choice on this page is not
        /// written back when going back.
        /// </summary>
        public void ActionBack()
        {
            SMWzPageMetadata tag = this.Tag as SMWzPageMetadata;
            tag.m_panelCurrent.Visible = false;
            m_smWz.ShowWizardPage(tag.m_wzPrev);
        }

        /// <summary>
        /// Cancel and finish are never blocked by this page, because both handlers return true
        /// unconditionally.
        /// </summary>
        public bool ActionCancel()
        {
            return true;
        }

        public bool ActionFinish()
        {
            return true;
        }

        /// <summary>
        /// True only when page metadata exists and a next page is already linked, the same test
        /// ActionNext uses to choose between showing again and appending.
        /// </summary>
        bool IsNextSet
        {
            get
            {
                SMWzPageMetadata tag = this.Tag as SMWzPageMetadata;

                if (tag == null)
                    return false;

                if (tag.m_wzNext == null)
                    return false;

                return true;
            }
        }
        #endregion

        #region SM UI
        /// <summary>
        /// Opens this page's topic under the online help location.
        /// </summary>
        public void ActionHelp()
        {
            Help.ShowHelp(this, SMEKeyStrings.SME_ONLINEHELP_URL, "GUID-AE505B8C-D402-4CEA-A0E1-45DEAC802014.html");
        }
        #endregion

        /// <summary>
        /// The child controls sit in Controls and are released by base.Dispose; components is
        /// disposed only when it is non-null.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Text, sizes and positions come from the localized resources through ApplyResources.
        /// SuspendLayout and ResumeLayout batch layout until every control has been added.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMEWzConfigDataSetCCR));
            this.groupBoxDataSetCCR = new System.Windows.Forms.GroupBox();
            this.radioButtonBothNodes = new System.Windows.Forms.RadioButton();
            this.radioButtonPassiveNode = new System.Windows.Forms.RadioButton();
            this.radioButtonActiveNode = new System.Windows.Forms.RadioButton();
            this.groupBoxDataSetCCR.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxDataSetCCR
            // 
            this.groupBoxDataSetCCR.Controls.Add(this.radioButtonBothNodes);
            this.groupBoxDataSetCCR.Controls.Add(this.radioButtonPassiveNode);
            this.groupBoxDataSetCCR.Controls.Add(this.radioButtonActiveNode);
            resources.ApplyResources(this.groupBoxDataSetCCR, "groupBoxDataSetCCR");
            this.groupBoxDataSetCCR.Name = "groupBoxDataSetCCR";
            this.groupBoxDataSetCCR.TabStop = false;
            // 
            // radioButtonBothNodes
            // 
            resources.ApplyResources(this.radioButtonBothNodes, "radioButtonBothNodes");
            this.radioButtonBothNodes.Name = "radioButtonBothNodes";
            this.radioButtonBothNodes.TabStop = true;
            this.radioButtonBothNodes.UseVisualStyleBackColor = true;
            // 
            // radioButtonPassiveNode
            // 
            resources.ApplyResources(this.radioButtonPassiveNode, "radioButtonPassiveNode");
            this.radioButtonPassiveNode.Name = "radioButtonPassiveNode";
            this.radioButtonPassiveNode.TabStop = true;
            this.radioButtonPassiveNode.UseVisualStyleBackColor = true;
            // 
            // radioButtonActiveNode
            // 
            resources.ApplyResources(this.radioButtonActiveNode, "radioButtonActiveNode");
            this.radioButtonActiveNode.Name = "radioButtonActiveNode";
            this.radioButtonActiveNode.TabStop = true;
            this.radioButtonActiveNode.UseVisualStyleBackColor = true;
            // 
            // SMEWzConfigDataSetCCR
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.groupBoxDataSetCCR);
            this.Name = "SMEWzConfigDataSetCCR";
            this.groupBoxDataSetCCR.ResumeLayout(false);
            this.groupBoxDataSetCCR.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
