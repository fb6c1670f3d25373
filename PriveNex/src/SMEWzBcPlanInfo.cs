/*
 * Shows a read-only summary of a plan on the last page of a wizard, rebuilding the text from the
 * wizard's plan object and from controls on another wizard page each time the page is activated.
 * Initialize must be called first, because it stores the wizard base and the cast wizard that
 * LoadDRPlanData reads; if that cast gave null, loading throws at once and the box keeps its
 * earlier text. The constructor puts an SMWzPageMetadata into Tag, and ActionBack uses it to hide
 * the current panel and return to the previous page. The button flags offer Back, Finish, Cancel
 * and Help, but not Next.
 */
using System;
using System.Text;
using System.Windows.Forms;
using SMUIBaseLib;
using SMBCInterfaces;
using SMEStrings;

namespace PriveNex
{
    public partial class SMEWzBcPlanInfo : UserControl, ISMWizardPageEx
    {
        /// <summary>
        /// Generic wizard base used for navigation, set by Initialize or by the WzBase setter.
        /// </summary>
        protected SMWizBaseEx m_smWz = null;
        /// <summary>
        /// The same wizard as m_smWz, cast with as, so it is null when the wizard is not an
        /// SMEBcPlanWz; every plan field shown in the summary is read through it.
        /// </summary>
        public SMEBcPlanWz m_Wizard = null;

        public SMEWzBcPlanInfo()
        {
            // Startup the string module
            StringTable.InitializeCulture(null);

            InitializeComponent();

            // add the metadata
            SMWzPageMetadata oMetadata = new SMWzPageMetadata(this);
            // Navigation code later reads this metadata back from Tag: ActionBack uses the
            // previous page and current panel, and IsNextSet uses the next page.
            Tag = oMetadata;
        }

        public SMWizBaseEx WzBase
        {
            get { return m_smWz; }
            // Setting the base here leaves m_Wizard untouched, so only Initialize gives
            // LoadDRPlanData a wizard to read from.
            set { m_smWz = value; }
        }

        /// <summary>
        /// Clears the box and appends the sections in a fixed order: application and plan names,
        /// app type, the two storage names, failover kind, server names, network details,
        /// description and contact. Any exception ends appending, and whatever was already appended
        /// stays on screen.
        /// </summary>
        public void LoadDRPlanData()
        {
            try
            {
                // Runs before the two flags and any plan field are read; if it throws, the catch
                // is reached before Clear, so the previous summary stays unchanged.
                m_Wizard.InitializeBcPlan();

                bool bUseRehoming = SMBCPlan.IsUseRehoming(m_Wizard.plan);
                bool bStorageOnlyFailover = SMBCPlan.IsStorageOnlyFailover(m_Wizard.plan);

                //
                // Load the summary
                //
                txtPlanInfo.Clear();

                txtPlanInfo.AppendText(StringTable.GetString("SMBCSNAPIN_EXCHANGESERVER_276"));
                txtPlanInfo.AppendText(m_Wizard.plan.strAppName);
                txtPlanInfo.AppendText("\n\n");
                txtPlanInfo.AppendText(StringTable.GetString("SMBCSNAPIN_BUSINESSCONTIN_277"));
                txtPlanInfo.AppendText(m_Wizard.plan.strPlan);
                txtPlanInfo.AppendText("\n\n");
                txtPlanInfo.AppendText(StringTable.GetString("SMBCSNAPIN_EXCHANGEVERSIO_278"));
                txtPlanInfo.AppendText(m_Wizard.plan.eAppType.ToString());
                txtPlanInfo.AppendText("\n");
                txtPlanInfo.AppendText(StringTable.GetString("SMBCSNAPIN_PRODUCTIONSTOR_279"));
                txtPlanInfo.AppendText(m_Wizard.plan.mirrors.strProdStorage);
                txtPlanInfo.AppendText("\n");
                txtPlanInfo.AppendText(StringTable.GetString("SMBCSNAPIN_BUSINESSCONTIN_280"));
                txtPlanInfo.AppendText(m_Wizard.plan.mirrors.strDRStorage);
                txtPlanInfo.AppendText("\n");
                // Storage-only failover shows one pair of strings. Otherwise a different pair is
                // shown, plus a third line only when rehoming is on and the plan has the one app
                // type tested below.
                if (bStorageOnlyFailover)
                {
                    txtPlanInfo.AppendText(StringTable.GetString("SMBCSNAPIN_THISISALOCALRE_389")); 
                    txtPlanInfo.AppendText(StringTable.GetString("SMBCSNAPIN_EXCHANGECANBER_390")); 
                }
                else
                {
                    txtPlanInfo.AppendText(StringTable.GetString("SMBCSNAPIN_THISISAREMOTER_391")); 
                    txtPlanInfo.AppendText(StringTable.GetString("SMBCSNAPIN_EXCHANGECANBER_392")); 
                    
                    if (bUseRehoming && m_Wizard.plan.eAppType == SMAppType.Exchange2007)
                    {
                        txtPlanInfo.AppendText(StringTable.GetString("SMBCSNAPIN_MAILBOXESWILLB_393")); 
                    }
                }

                // Server lines by case: rehoming without storage-only adds the app name and the BC
                // host; rehoming with storage-only adds nothing; storage-only without rehoming
                // adds the production host alone; neither flag adds both the production and the BC
                // host.
                if (bUseRehoming)
                {
                    // 
                    // If storage only failover, do not show these details
                    // 
                    if (!bStorageOnlyFailover)
                    {
                        txtPlanInfo.AppendText(StringTable.GetString("SMBCSNAPIN_PRODUCTIONEXCH_281"));
                        txtPlanInfo.AppendText(m_Wizard.plan.strAppName);
                        txtPlanInfo.AppendText("\n");
                        txtPlanInfo.AppendText(StringTable.GetString("SMBCSNAPIN_BUSINESSCONTIN_282"));
                        txtPlanInfo.AppendText(m_Wizard.plan.GetBcSvr().host.strName);
                        txtPlanInfo.AppendText("\n");
                    }
                }
                else if (bStorageOnlyFailover)
                {
                    txtPlanInfo.AppendText(StringTable.GetString("SMBCSNAPIN_EXCHANGEHOSTCL_283"));
                    txtPlanInfo.AppendText(m_Wizard.plan.GetProdSvr().host.strName);
                    txtPlanInfo.AppendText("\n");
                }
                else
                {
                    
                    txtPlanInfo.AppendText(StringTable.GetString("SMBCSNAPIN_PRODUCTIONEXHC_284"));
                    txtPlanInfo.AppendText(m_Wizard.plan.GetProdSvr().host.strName);
                    txtPlanInfo.AppendText("\n");
                    txtPlanInfo.AppendText(StringTable.GetString("SMBCSNAPIN_BUSINESSCONTIN_285"));
                    txtPlanInfo.AppendText(m_Wizard.plan.GetBcSvr().host.strName);
                    txtPlanInfo.AppendText("\n");
                }
                // Network details appear only without rehoming and read the first NetNameResources
                // entry and its first IPAddressResources entry, so an empty list throws. The text
                // is built in a string and appended once, so a failure adds none of this block.
                if (!bUseRehoming)
                {
                    string strNetworkInfo = string.Format(StringTable.GetString("SMBCSNAPIN_NETWORKINFORMA_217"), m_Wizard.plan.GetProdSvr().host.strName);
                    strNetworkInfo += string.Format(StringTable.GetString("SMBCSNAPIN_IPADDRESS0N_220"),
                        m_Wizard.plan.GetProdSvr().host.hostData.NetNameResources[0].IPAddressResources[0].strIPAddress);
                    strNetworkInfo += string.Format(StringTable.GetString("SMBCSNAPIN_SUBNETMASK0N_219"),
                        m_Wizard.plan.GetProdSvr().host.hostData.NetNameResources[0].IPAddressResources[0].strSubNetMask);
                    strNetworkInfo += string.Format(StringTable.GetString("SMBCSNAPIN_NETWORK0NN_218"),
                        m_Wizard.plan.GetProdSvr().host.hostData.NetNameResources[0].IPAddressResources[0].strNetwork);
                    // The BC server's network lines are added only when not storage-only, matching
                    // the server lines above, which also name only the production host in that
                    // case.
                    if (!bStorageOnlyFailover)
                    {
                        strNetworkInfo += string.Format(StringTable.GetString("SMBCSNAPIN_NETWORKINFORMA_217"), m_Wizard.plan.GetBcSvr().host.strName); 
                        strNetworkInfo += string.Format(StringTable.GetString("SMBCSNAPIN_IPADDRESS0N_220"),
                            m_Wizard.plan.GetBcSvr().host.hostData.NetNameResources[0].IPAddressResources[0].strIPAddress);
                        strNetworkInfo += string.Format(StringTable.GetString("SMBCSNAPIN_SUBNETMASK0N_219"),
                            m_Wizard.plan.GetBcSvr().host.hostData.NetNameResources[0].IPAddressResources[0].strSubNetMask);
                        strNetworkInfo += string.Format(StringTable.GetString("SMBCSNAPIN_NETWORK0NN_394"),
                            m_Wizard.plan.GetBcSvr().host.hostData.NetNameResources[0].IPAddressResources[0].strNetwork);
                    }
                    txtPlanInfo.AppendText(strNetworkInfo);
                }
                // Each of the last two sections is added only when its check finds non-empty text,
                // so an empty description or contact leaves no label behind.
                if (!string.IsNullOrEmpty(m_Wizard.plan.strDesc))
                {
                    txtPlanInfo.AppendText(StringTable.GetString("SMBCSNAPIN_PLANDESCRIPTIO_286"));
                    txtPlanInfo.AppendText(m_Wizard.ctlBcPlanDetails.txtDesc.Text);
                    txtPlanInfo.AppendText("\n");
                }
                if (!string.IsNullOrEmpty(m_Wizard.ctlBcPlanDetails.txtContactInfo.Text))
                {
                    txtPlanInfo.AppendText(StringTable.GetString("SMBCSNAPIN_EMERGENCYCONTA_287"));
                    txtPlanInfo.AppendText(m_Wizard.ctlBcPlanDetails.txtContactInfo.Text);
                    txtPlanInfo.AppendText("\n");
                }
            }
            catch (Exception)
            {
            }
        }

        #region ISMWizardPageEx interface methods and properties

        public string PageTitle
        {
            get
            {
                return StringTable.GetString("SMBCSNAPIN_BUSINESSCONTIN_166");
            }
        }

        /// <summary>
        /// Because the summary is rebuilt on each activation, changes made on earlier pages show up
        /// when the user returns here.
        /// </summary>
        public void OnActivatePage()
        {
            try
            {
                // load the plan summary
                LoadDRPlanData();
            }
            catch (Exception)
            {
            }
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
            // No Next button is offered, so Finish is the only way forward from this page.
            get { return false; }
        }

        public bool ShowFinish
        {
            get { return true; }
        }

        public bool ShowCancel
        {
            get { return true; }
        }

        /// <summary>
        /// Must run before the page is activated.
        /// </summary>
        public void Initialize(SMWizBaseEx smWz)
        {
            m_smWz = smWz;
            m_Wizard = smWz as SMEBcPlanWz;
        }

        public void ActionNext()
        {
        }

        /// <summary>
        /// Hides the panel recorded as current in the metadata, then asks the wizard base to show
        /// the recorded previous page.
        /// </summary>
        public void ActionBack()
        {
            // cast to the custom type we need for metadata
            SMWzPageMetadata oMetadata = this.Tag as SMWzPageMetadata;

            oMetadata.m_panelCurrent.Visible = false;
            m_smWz.ShowWizardPage(oMetadata.m_wzPrev, true);
        }

        public bool ActionCancel()
        {
            // No check is made on this page before cancelling.
            return true;
        }

        public bool ActionFinish()
        {
            // No check is made on this page before finishing.
            return true;
        }

        /// <summary>
        /// True only when Tag holds metadata and that metadata has a next page set.
        /// </summary>
        bool IsNextSet
        {
            get
            {
                // cast to the custom type we need for metadata
                SMWzPageMetadata oMetadata = this.Tag as SMWzPageMetadata;

                if (oMetadata == null)
                    return false;
                if (oMetadata.m_wzNext == null)
                    return false;
                return true;
            }
        }

        public void ActionHelp()
        {
            // Opens one topic from a compiled help file, with this control as the parent.
            Help.ShowHelp(this, "SnapManager.chm", "GUID-141E8E86-AB9F-4585-87C2-69D1AC4EA0FE.html");
        }



        #endregion
    }
}
