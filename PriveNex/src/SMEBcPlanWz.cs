/*
 * Drives a multi-page wizard that builds a business continuity plan for one Exchange server and
 * its disaster recovery (DR) server, then saves it through the DR server's agent. The constructor
 * registers the page controls. LoadWizard then calls InitializeControl, which connects to the
 * agent, loads DR host and storage data and sets page defaults, and then shows the dialog modally.
 * When Finish is clicked, InitializeBcPlan turns the page contents and the shared host, LUN and
 * mirror fields into an SMBCPlan holding a production site and a DR site. The plan is saved only
 * if that build succeeded, and security and DNS settings are applied afterwards.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using SMUIBaseLib;
using SMEStrings;
using SMBCInterfaces;
using PriveNex;
using SMEUISnapin;
using SMEUICommon;

namespace PriveNex
{
    public class SMEBcPlanWz : SMWizBaseEx
    {
        /// <summary>
        /// Keys under which the constructor registers each page control in the dictionary passed to
        /// InitializeControls; the string indexer looks pages up by the same keys.
        /// </summary>
        public  static string _bc_ctlStart      = "bc_ctlStart";
        public static string _bc_ctlExch = "bc_ctlExch";
        public static string _bc_ctlExLayout = "bc_ctlExLayout";
        public static string _bc_ctlBcSvr = "bc_ctlBcSvr";
        public static string _bc_ctlFailoverType = "bc_ctlFailoverType";
        public static string _bc_ctlClusResChoice = "bc_ctlClusResChoice";
        public static string _bc_ctlResNew = "bc_ctlResNew";
        public static string _bc_ctlResExisting = "bc_ctlResExisting";
        public static string _bc_ctlDRFilers = "bc_ctlDRFilers";
        public static string _bc_ctlDRMirrors = "bc_ctlDRMirrors";
        public static string _bc_ctlInitChoice = "bc_ctlInitChoice";
        public static string _bc_ctlSelInit = "bc_ctlSelInit";
        public static string _bc_ctlDRInitChoice = "bc_ctlDRInitChoice";
        public static string _bc_ctlDRSelInit = "bc_ctlDRSelInit";
        public static string _bc_ctlBcPlanDetails = "bc_ctlBcPlanDetails";
        public static string _bc_ctlBcPlanVal = "bc_ctlBcPlanVal";   

        /// <summary>
        /// Agent for the DR server, obtained in InitializeControl; btnFinish_Click uses its config
        /// interface to save the plan and its host for the security and DNS steps.
        /// </summary>
        public SMBCAgent agent = null;
        public SMBCAgent agentExSvr = null;
        /// <summary>
        /// Replaced with a fresh instance on each InitializeBcPlan call, so nothing from an earlier
        /// failed Finish attempt carries over.
        /// </summary>
        public SMBCPlan plan = new SMBCPlan();
        public SMNetNameResource resNetExisting = null;
        /// <summary>
        /// Production Exchange layout; InitializeBcPlan reads exLayout.exData without a null check,
        /// so it must be set before Finish is pressed.
        /// </summary>
        public SMExchangeStorageLayOut exLayout = null;
        /// <summary>
        /// DR-side layout fetched in InitializeControl; it is left null if that query throws, and
        /// InitializeBcPlan then derives DR cluster details from the host type instead.
        /// </summary>
        public SMExchangeStorageLayOut exLayoutDr = null;
        public SMVBSRFeasibilityResults resVbsr = null;
        public SMVBSRFeasibilityResults resVbsrDr = null;
        public SMBCRuleChekResults resBcRules = null;
        public SMBCRuleChekResults resBcRulesDr = null;
        public SMExchange03Data ex03Data = null;
        /// <summary>
        /// LUN lists attached unchanged to the production and DR sites of the plan.
        /// </summary>
        public List<SMLUNInitiators> prodLuns = new List<SMLUNInitiators>();
        public List<SMLUNInitiators> drLuns = new List<SMLUNInitiators>();
        public SMHostInitiatorInfo exHostInitiatorInfo = null;
        public SMHostInitiatorInfo drHostInitiatorInfo = null;
        public SMSnapMirrorList drMirrors = new SMSnapMirrorList();
        /// <summary>
        /// DR host returned by GetBcSiteInfoEx; smExHost is the production Exchange host, and
        /// InitializeBcPlan compares the two names to detect a same-host setup.
        /// </summary>
        public SMHost smHost = null;
        public SMHost smAppHost = null;
        public SMHost smExHost = null;

        public SMBCWorkflowResults results = null;
        public List<SMNetworkInterface> networks = null;

        public string strWorkFlow = String.Empty;
        public string strBcSvr = String.Empty;
        /// <summary>
        /// Cleared at the start of InitializeBcPlan and set only after both sites are added, so
        /// btnFinish_Click can tell a complete build from one cut short by an exception.
        /// </summary>
        private bool bPlanBuilt = false;
        
        /// <summary>
        /// Empty when no production layout is loaded, otherwise the host reported by the layout.
        /// </summary>
        public string ExHost
        {
            get
            {
                if (exLayout == null)
                {
                    return String.Empty;
                }
                return exLayout.GetExHost();
            }
        }

        /// <summary>
        /// Returns the displayed text of the Exchange server combo, not the selected SmExData
        /// object, so a typed name is used as is.
        /// </summary>
        public string ExServer
        {
            get
            {
                if( String.IsNullOrEmpty(ctlExch.comboExSvrs.Text))
                    return string.Empty;
                else
                    return ctlExch.comboExSvrs.Text;
            }
        }

        /// <summary>
        /// Reads and writes strBcSvr, the DR server name given to the constructor; null is reported
        /// as empty.
        /// </summary>
        public string DRServer
        {
            get
            {
                if (strBcSvr == null)   //should never be called as empty or null
                    return string.Empty;
                else
                    return strBcSvr;
            }

            set
            {
                strBcSvr = value;
            }
        }

        public SMEAgent    m_Agent;
        public PriveNex.SMEWzBcPlanStart ctlStart = new PriveNex.SMEWzBcPlanStart();           
        public PriveNex.SMEWzBcPlanExch ctlExch = new PriveNex.SMEWzBcPlanExch();
        public PriveNex.SMEWzBcPlanExchLayout ctlExLayout = new PriveNex.SMEWzBcPlanExchLayout();
        public PriveNex.SMEWzBcPlanSelBcServer ctlBcSvr = new PriveNex.SMEWzBcPlanSelBcServer();
        public PriveNex.SMEWzBcPlanFailoverType ctlFailoverType = new PriveNex.SMEWzBcPlanFailoverType();
        public PriveNex.SMEWzBcPlanClusDetails ctlClusResChoice = new PriveNex.SMEWzBcPlanClusDetails();
        public PriveNex.SMEWzBcPlanDRClusRes ctlResNew = new PriveNex.SMEWzBcPlanDRClusRes();
        public PriveNex.SMEWzBcPlanNetRes ctlResExisting = new PriveNex.SMEWzBcPlanNetRes();
        public PriveNex.SMEWzBcPlanDRFilers ctlDRFilers = new PriveNex.SMEWzBcPlanDRFilers();
        public PriveNex.SMEWzBcPlanDRMirrors ctlDRMirrors = new PriveNex.SMEWzBcPlanDRMirrors();
        public PriveNex.SMEWzBcPlanSelInitiators ctlSelInit = new PriveNex.SMEWzBcPlanSelInitiators(false);
        public PriveNex.SMEWzBcPlanSelInitiators ctlDRSelInit = new PriveNex.SMEWzBcPlanSelInitiators(true);
        public PriveNex.SMEWzBcPlanDetails ctlBcPlanDetails = new SMEWzBcPlanDetails();
        public PriveNex.SMEWzBcPlanInfo ctlBcPlanVal = new SMEWzBcPlanInfo();

        /// <summary>
        /// An empty server name shows an error and returns before any page is registered or the
        /// Finish handler is attached, leaving an empty wizard.
        /// </summary>
        public SMEBcPlanWz(string strBcServer)
        {
            try
            {
                MinimizeBox = true;
                if (String.IsNullOrEmpty(strBcServer ))
                {
                    MessageBox.Show(StringTable.GetString("SMBCSNAPIN_INVALIDINPUTTH_91")+StringTable.GetString("SMBCSNAPIN_PLEASERESTARTT_92"), SMEBCConstants._title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
               
                strBcSvr = strBcServer;
                strWorkFlow = SMEBcWorkFlows._validate;
                btnFinish.Click += new EventHandler(btnFinish_Click);                
                InitializeWizard(StringTable.GetString( "SMBCSNAPIN_SNAPMANAGERFOR_331"), StringTable.GetString( "SMBCSNAPIN_SNAPMANAGERFOR_331" ));
                // Maps each key to its page control; InitializeControls receives this map and the
                // indexer reads it back.
                Dictionary<string, Control> dict = new Dictionary<string, Control>();
                dict.Add(_bc_ctlStart, ctlStart);
                dict.Add(_bc_ctlExch, ctlExch);
                dict.Add(_bc_ctlExLayout, ctlExLayout);
                dict.Add(_bc_ctlBcSvr, ctlBcSvr);
                dict.Add(_bc_ctlFailoverType, ctlFailoverType);
                dict.Add(_bc_ctlClusResChoice, ctlClusResChoice);
                dict.Add(_bc_ctlResNew, ctlResNew);
                dict.Add(_bc_ctlResExisting, ctlResExisting);
                dict.Add(_bc_ctlDRFilers, ctlDRFilers);
                dict.Add(_bc_ctlDRMirrors, ctlDRMirrors);
                dict.Add(_bc_ctlSelInit, ctlSelInit);
                dict.Add(_bc_ctlDRSelInit, ctlDRSelInit);
                dict.Add(_bc_ctlBcPlanDetails, ctlBcPlanDetails);
                dict.Add(_bc_ctlBcPlanVal, ctlBcPlanVal);
                InitializeControls(dict);
                // Starts on the start page using the page metadata stored in its Tag.
                ShowWizardPage((ctlStart.Tag as SMUIBaseLib.SMWzPageMetadata));
            }
            catch (Exception exp)
            {
                // Handle Expcetion
                MessageBox.Show(StringTable.GetString("SMBCSNAPIN_ANERROROCCURED_360")+StringTable.GetString("SMBCSNAPIN_DETAILS_294")+SMBCMsgHandler.FormatEx(exp), SMEBCConstants._title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }

        /// <summary>
        /// Returns null for an unknown key instead of throwing, because TryGetValue leaves ctl null
        /// on a miss.
        /// </summary>
        public Control this[string strKey]
        {
            get
            {
                Control ctl = null;
                m_mapControls.TryGetValue(strKey, out ctl);
                return ctl;
            }
        }

        #region Misc Functions
        /// <summary>
        /// Assembles the plan from page input and the shared fields; any exception is reported
        /// through the handler and leaves bPlanBuilt false.
        /// </summary>
        public void InitializeBcPlan()
        {
            bPlanBuilt = false;
            try
            {
                plan = new SMBCPlan();

                plan.eAppType = SMAppType.Exchange2003;
                // Exchange 2003 is the default; a spec version at or above the 2007 constant
                // switches the plan to Exchange 2007.
                if (exLayout.exData.lSpecVersion >= SMEKeyStrings.EXCHANGE_VERSION_2007)
                {
                    plan.eAppType = SMAppType.Exchange2007;
                }

                plan.eFailoverType = SMFailoverType.MailBoxRehome;
                // CMS failover is chosen when its radio button is both enabled and checked, or
                // when the Exchange and DR server names match ignoring case; for example "EXSVR1"
                // and "exsvr1" force CMS failover even if rehoming is selected.
                if ((ctlFailoverType.radioCMSFailover.Enabled && ctlFailoverType.radioCMSFailover.Checked) ||
                    ExServer.ToLower() == DRServer.ToLower())
                {
                    plan.eFailoverType = SMFailoverType.CMSFailover;
                }
                
                plan.strAppName = ExServer;

                plan.strPlan = ctlBcPlanDetails.txtPlan.Text;
                plan.strDesc = String.Empty;
                if (ctlBcPlanDetails.txtDesc.Text != null)
                {
                    plan.strDesc = ctlBcPlanDetails.txtDesc.Text;
                }
                if (!String.IsNullOrEmpty(ctlBcPlanDetails.txtContactInfo.Text))
                {
                    // Contact text is split on commas and every piece is added as is, so "a@x,
                    // b@y" yields "a@x" and " b@y" with its leading space.
                    string[] arrEmails = ctlBcPlanDetails.txtContactInfo.Text.Split(",".ToCharArray());
                    if (arrEmails != null && arrEmails.Length > 0)
                    {
                        foreach (string strEmail in arrEmails)
                        {
                            plan.smBcContactInfo.lstEmails.Add(strEmail);
                        }
                    }
                }

                plan.mirrors.strProdStorage = ctlDRFilers.txtProdStorageRes.Text;
                plan.mirrors.strDRStorage = ctlDRFilers.txtDRStorageRes.Text;
                plan.mirrors = drMirrors;

                // Production site: marked production, tied to the production storage set, the
                // Exchange host and the production LUNs.
                SMSite smProdSite = new SMSite();
                smProdSite.bProduction = true;
                smProdSite.strStorageSet = ctlDRFilers.txtProdStorageRes.Text;
                smProdSite.host = smExHost;
                smProdSite.listLuns = prodLuns;

                SmExchangeAppInfo exch = new SmExchangeAppInfo();
                exch.strAppName = ExServer;
                exch.appType = plan.eAppType;

                // CCR takes precedence; the single copy cluster flag is read only when the server
                // is not CCR.
                exch.IsCCR = exLayout.exData.bCCR;
                if (exLayout.exData.bCCR)
                {
                    exch.CCROwner = exLayout.exData.strCCROwnerNode;
                }
                else
                {
                    exch.IsSCC = exLayout.exData.bMSCS;
                    if (exch.IsSCC)
                    {
                        exch.SCCOwner = exLayout.exData.strMSCSNode;
                    }
                }

                // Only the name, type and data of the Exchange info are carried into the site's
                // app info.
                smProdSite.appInfo = new SmAppInfo(exch.strAppName, exch.appType, exch.data);
                
                // DR site copies the type, OS and name of the DR host rather than holding the
                // smHost object itself.
                SMSite smDrSite = new SMSite();
                smDrSite.bProduction = false;
                smDrSite.strStorageSet = ctlDRFilers.txtDRStorageRes.Text;
                smDrSite.host.eHostType = smHost.eHostType;
                smDrSite.host.osInfo = smHost.osInfo;
                smDrSite.host.strName = smHost.strName;
                SmExchangeAppInfo exchdr = new SmExchangeAppInfo();
                // Under CMS failover the DR side keeps the Exchange server's own name; under
                // rehoming it uses the DR server's name.
                if (plan.eFailoverType == SMFailoverType.CMSFailover)
                {
                    exchdr.strAppName = ExServer;
                }
                else
                {
                    exchdr.strAppName = DRServer;
                }
                exchdr.appType = plan.eAppType;

                // The branches run in this order: same host copies production cluster flags, then
                // CMS failover assumes a single copy cluster, then the DR layout is used when one
                // was loaded, and last a cluster host type implies a single copy cluster.
                if (smHost.strName.ToLower() == smExHost.strName.ToLower())
                {
                    exchdr.IsSCC = exch.IsSCC;
                    if (exchdr.IsSCC)
                    {
                        exchdr.SCCOwner = exch.SCCOwner;
                    }
                    exchdr.IsCCR = exch.IsCCR;
                    if (exchdr.IsCCR)
                    {
                        exchdr.CCROwner = exch.CCROwner;
                    }
                }
                else if (plan.eFailoverType == SMFailoverType.CMSFailover )
                {
                    //not-exch===failovercluster , and it cannot be ccr but be VCS or MSCS (dr site)
                    exchdr.IsSCC = true;
                    // The owner node of the DR host's first network name resource becomes the
                    // cluster owner.
                    exchdr.SCCOwner = smHost.hostData.NetNameResources[0].strOwnerNode;
                }
                else if(exLayoutDr != null && exLayoutDr.exData != null)                    
                {
                    exchdr.IsCCR  = exLayoutDr.exData.bCCR;
                    if (exLayoutDr.exData.bCCR)
                    {
                        exchdr.CCROwner = exLayoutDr.exData.strCCROwnerNode;
                    }
                    else
                    {
                        exchdr.IsSCC = exLayoutDr.exData.bMSCS;
                        if (exchdr.IsSCC)
                        {
                            exchdr.SCCOwner = exLayoutDr.exData.strMSCSNode;
                        }
                    }
                }
                else if (smDrSite.host.eHostType == SMHostType.Cluster )
                {
                    //set the SCC owner if the DR host is mscs                    
                    exchdr.IsSCC = true;
                    if (smHost.hostData.NetNameResources != null)
                    {
                        exchdr.SCCOwner = smHost.hostData.NetNameResources[0].strOwnerNode;
                    }
                }

                smDrSite.appInfo = new SmAppInfo(exchdr.strAppName, exchdr.appType, exchdr.data);
                // Clustered DR hosts get the DR node list plus network name resources chosen by
                // host match and failover type.
                if (smDrSite.host.eHostType != SMHostType.StandAlone)
                {
                    smDrSite.host.hostData.lstNodes = smHost.hostData.lstNodes;
                    if (smExHost.strName.ToLower() != smHost.strName.ToLower())
                    {
                        if (plan.eFailoverType == SMFailoverType.CMSFailover)
                        {
                            // A new resource is built from the new-resource page, with the three
                            // checkboxes stored as 1 for checked and 0 for unchecked.
                            if (ctlClusResChoice.radioNew.Checked)
                            {
                                SMNetNameResource resNet = new SMNetNameResource();

                                // Resource names come from string-table formats filled with the
                                // app name; the network name itself is the app name.
                                resNet.strName = string.Format(StringTable.GetString("SMBCSNAPIN_NETWORKNAME0_93"), plan.strAppName);
                                resNet.strNetName = plan.strAppName;
                                resNet.strResourceGroup = ctlResNew.txtResGroup.Text;
                                resNet.RequireDNS = (UInt32)(ctlResNew.checkDNSSucceed.Checked ? 1 : 0);
                                resNet.RequireKerberos = (UInt32)(ctlResNew.checkEnableKerberos.Checked ? 1 : 0);

                                SMIPAddressResource resIp = new SMIPAddressResource();
                                resIp.strName = string.Format(StringTable.GetString("SMBCSNAPIN_IPADDRESS0_94"), plan.strAppName);
                                resIp.strIPAddress = ctlResNew.txtIPAddress.Text;
                                resIp.strSubNetMask = ctlResNew.txtSubNetMask.Text;
                                resIp.strResourceGroup = ctlResNew.txtResGroup.Text;
                                resIp.bEnableNetBIOS = (UInt32)(ctlResNew.checkEnableNetBios.Checked ? 1 : 0);
                                // The network is set only when one is entered or selected, so an
                                // empty combo leaves the resource's default value.
                                if (!String.IsNullOrEmpty(ctlResNew.comboNetwork.Text))
                                {
                                    resIp.strNetwork = ctlResNew.comboNetwork.Text;
                                }

                                // The IP address resource is nested inside the network name
                                // resource before that resource is added to the DR host.
                                resNet.IPAddressResources.Add(resIp);
                                smDrSite.host.hostData.NetNameResources.Add(resNet);
                            }
                            else
                            {
                                // Uses the existing network name resource picked on the
                                // existing-resource page.
                                SMNetNameResource resNet = ctlResExisting.comboNetRes.SelectedItem as SMNetNameResource;
                                smDrSite.host.hostData.NetNameResources.Add(resNet);
                            }
                        }
                        else
                        {
                            // Under rehoming the DR host keeps its own network name resources.
                            smDrSite.host.hostData.NetNameResources = smHost.hostData.NetNameResources;
                        }
                    }
                    else //same host
                    {
                        // When both sites are the same host, the production host's resources are
                        // reused.
                        smDrSite.host.hostData.NetNameResources = smExHost.hostData.NetNameResources;
                    }
                }
                smDrSite.listLuns = drLuns;

                // For Exchange 2003 the extra data is attached only when production is a cluster,
                // with the layout's data directory overriding the stored one when both are
                // available.
                if (plan.eAppType == SMAppType.Exchange2003)
                {
                    if (exLayout.exData.bMSCS)
                    {
                        if (!String.IsNullOrEmpty(exLayout.exData.strEx03DataDirectory) && ex03Data != null)
                        {
                            ex03Data.strDataDirectory = exLayout.exData.strEx03DataDirectory;
                        }
                        plan.smAppData.ex03Data = ex03Data;
                    }
                }
                else
                    if (plan.eFailoverType == SMFailoverType.MailBoxRehome)
                {
                    plan.smAppData.ex07Data.bRehomeMailBoxes = true;
                }

                // Production is added first and DR second; btnFinish_Click reads them by index 0
                // and 1.
                plan.smSites.Add(smProdSite);
                plan.smSites.Add(smDrSite);
                bPlanBuilt = true;
                return;
            }

            catch(Exception exp)
            {
                string strMessage = StringTable.GetString( "SMBCSNAPIN_ANERROROCCURED_95") ;

                SMEBCExceptionHandler.ProcessExceptionEx(exp, strMessage, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region Form controls
        /// <summary>
        /// Builds the plan, saves it, informs the user, applies security and DNS settings, then
        /// closes; any failure is reported and the wizard stays open.
        /// </summary>
        private void btnFinish_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                 
                InitializeBcPlan();
                // A failed build was already reported inside InitializeBcPlan, so this just
                // returns and keeps the wizard open.
                if (!bPlanBuilt)
                {
                    return;
                }
                bool bForceUpdate = false;
                // The update checkbox is passed to CreateBCPlan as its force-update flag.
                bForceUpdate = ctlBcPlanDetails.checkUpdate.Checked;
                plan.creationTime = DateTime.Now;
                // Every new plan starts as not validated, stamped with the local creation time.
                plan.statusValidation = SmDrPlanValidationStatus.NotValidated;
                agent.iBCConfig.CreateBCPlan(plan, bForceUpdate);
                string strMessage = string.Format(StringTable.GetString("SMBCSNAPIN_BUSINESSCONTIN_96"), plan.strPlan, plan.strAppName) + 
                                               StringTable.GetString("SMBCSNAPIN_PLEASEVALIDATE_97")+StringTable.GetString( "SMBCSNAPIN_ITISHIGHLYRECO_98")+
                                               StringTable.GetString("SMBCSNAPIN_PLEASEENSURETH_99");
                MessageBox.Show(strMessage, SMEBCConstants._title, 
                                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                bool bConfigSecure = false;

                // Exchange server security is applied only when security configuration succeeds
                // and neither site is a standalone host.
                bConfigSecure = SMBCConfigMgr.ConfigureSecurity();
                if (bConfigSecure)
                {
                    if (plan.smSites[0].host.eHostType != SMHostType.StandAlone &&
                    plan.smSites[1].host.eHostType != SMHostType.StandAlone)
                    {
                        SMEBCADHelpers.SetSecurityOnExServer(plan, agent.smHost);
                    }
                }

                // DNS access settings are configured whether or not security configuration
                // succeeded.
                SmBcDNSHelper.ConfigureDNSACL(plan, agent.smHost);
                // Reached only when every step above succeeded; an exception skips Close.
                Close();
            }
            catch (Exception exp)
            {
                string strMessage = StringTable.GetString( "SMBCSNAPIN_ANERROROCCURED_100" );
                SMEBCExceptionHandler.ProcessExceptionEx(exp, strMessage, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Restores the cursor on both the success path and the failure path.
                Cursor.Current = Cursors.Default;
            }
            return;
        }

        /// <summary>
        /// Loads agent data and page defaults before showing the dialog modally, then returns the
        /// dialog result.
        /// </summary>
        public DialogResult LoadWizard()
        {
            InitializeControl();
            this.btnNext.Select();
            return this.ShowDialog();
        }

        /// <summary>
        /// Applies the form's stored resources between suspend and resume layout.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SMEBcPlanWz));
            this.SuspendLayout();
            resources.ApplyResources(this, "$this");
            this.Name = "SMEBcPlanWz";
            this.ResumeLayout(false);
        }

        #endregion

        #region Initialize Controls
        /// <summary>
        /// Returns silently, leaving the pages unfilled, when no agent or DR host information can
        /// be obtained.
        /// </summary>
        public void InitializeControl()
        {
            try
            {
                agent = SMEBCAgentFactory.GetAgent(strBcSvr);
                if (agent == null)
                {
                    return;
                }

                smHost = agent.GetBcSiteInfoEx();

                if (smHost == null)
                {
                    return;
                }

                // The wait dialog starts at 3 of 10 units and cannot be cancelled; it is closed on
                // success and on failure.
                SMEWaitDlg waitDlg = new SMEWaitDlg();
                try
                {
                    waitDlg.CanCancel = false;
                    waitDlg.Title = StringTable.GetString("SMBCSNAPIN_SNAPMANAGERFOR_328");
                    waitDlg.StatusText = StringTable.GetString("SMBCSNAPIN_LOADINGEXCHANG_381");
                    waitDlg.TotalWork = 10;
                    waitDlg.WorkProcessed = 3;
                    waitDlg.DisplayDelay = TimeSpan.FromMilliseconds(1);
                    waitDlg.Show();
                    waitDlg.UpdateProgress(3, 10, StringTable.GetString("SMBCSNAPIN_LOADINGEXCHANG_382"));
                    // Queries the DR server's own Exchange layout; any exception is ignored and
                    // exLayoutDr is set to null.
                    agent.iBCConfig.GetExchangeStorageLayOut(strBcSvr, false, false, out exLayoutDr, out resVbsrDr, out resBcRulesDr);
                    waitDlg.StopDialog();
                }
                catch(Exception)
                {
                    waitDlg.StopDialog();
                    exLayoutDr = null;
                }

                //initialize exchange destination list
                List<SmExData> exDatas = null;
                // Adds SmExData objects to the combo; ExServer later reads the combo's displayed
                // text.
                SMEBCHelpers.GetAllExchangeData(out exDatas);
                if (exDatas != null && exDatas.Count > 0)
                {
                    foreach (SmExData exData in exDatas)
                    {
                        ctlExch.comboExSvrs.Items.Add(exData);
                    }
                }

                // CMS failover and a new cluster resource are the defaults, and the
                // existing-resource option is disabled.
                ctlFailoverType.radioRehoming.Checked = false;
                ctlFailoverType.radioCMSFailover.Checked = true;

                ctlBcSvr.textBcSvr.Text = DRServer;
                ctlBcSvr.textBcSvr.ReadOnly = true;

                ctlClusResChoice.radioNew.Checked = true;
                ctlClusResChoice.radioExisting.Enabled = false;
                ctlClusResChoice.radioExisting.Checked = false;

                try
                {
                    // A failed network query is reported but loading continues, with networks
                    // possibly null.
                    agent.iBCConfig.GetNetworkInterfaces(true, out networks);
                }
                catch (Exception exp)
                {
                    SMEBCExceptionHandler.ProcessExceptionEx(exp,StringTable.GetString("SMBCSNAPIN_ANERROROCCURED_101")+
                        StringTable.GetString("SMBCSNAPIN_INITIALIZINGTH_102"), 
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                // On OS major version 6 the network combo stays editable and its text is set on
                // each pass, so the last interface shows; with three interfaces the third one is
                // displayed.
                if (smHost.osInfo != null && smHost.osInfo.nOSMajorVersion == 6)
                {
                    ctlResNew.comboNetwork.DropDownStyle = ComboBoxStyle.DropDown;
                    if (networks != null && networks.Count > 0)
                    {
                        foreach (SMNetworkInterface net in networks)
                        {
                            ctlResNew.comboNetwork.Items.Add(net);
                            ctlResNew.comboNetwork.Text = net.ToString();
                        }
                    }
                }
                else
                {
                    ctlResNew.comboNetwork.DropDownStyle = ComboBoxStyle.DropDown;
                    if (networks != null && networks.Count > 0)
                    {
                        // Otherwise the combo becomes a fixed list when interfaces exist and the
                        // last one ends up selected.
                        ctlResNew.comboNetwork.DropDownStyle = ComboBoxStyle.DropDownList;
                        foreach (SMNetworkInterface net in networks)
                        {
                            ctlResNew.comboNetwork.Items.Add(net);
                            ctlResNew.comboNetwork.SelectedItem = net;
                        }
                    }
                }

                // New-resource options default to requiring DNS, enabling Kerberos and enabling
                // NetBIOS.
                ctlResNew.checkDNSSucceed.Checked = true;
                ctlResNew.checkEnableKerberos.Checked = true;
                ctlResNew.checkEnableNetBios.Checked = true;
            }
            catch (Exception exp)
            {
                // Handle Expcetion
                MessageBox.Show(StringTable.GetString("SMBCSNAPIN_ANERROROCCURED_360")+StringTable.GetString("SMBCSNAPIN_DETAILS_294")+SMBCMsgHandler.FormatEx(exp), SMEBCConstants._title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }           
        }

        #endregion       
    }
}
