/*
 * Implements an `exec-bc` PowerShell cmdlet. It checks a named plan against the plans reported by
 * a server agent, resolves the plan's destination and source sites, filters the requested tasks,
 * and then hands the cmdlet itself to an asynchronous invoker that starts the failover.
 * ProcessRecord drives the run: it calls ValidateInput, writes the log and a warning, asks for
 * confirmation, and then calls InvokeFailover. ValidateInput creates the agent and the event sink,
 * picks the plan, and can set the DNS record ACL through SmBcDNSHelper. It also fills siteTo and
 * siteFrom. These are public fields, together with drInfo, so the invoker that holds this cmdlet
 * can reach them. Dispose releases the agent, and StopProcessing calls Dispose. GetNode separately
 * resolves the cluster owner node for BcServer and falls back to BcServer itself.
 */
using System;
using System.Collections.Generic;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Management.Automation.Host;
using System.Resources;

using SMBCInterfaces;
using SMBCServiceProxy;
using SMEStrings;


namespace SMEPSSnapin
{
    /// <summary>
    /// Initiates the failover of an existing plan to a different host (or a host in remote site, in most cases).
    /// </summary>
    [Cmdlet("exec", "bc", SupportsShouldProcess = true)]
    public class SMEBCFailover : Cmdlet, IDisposable
    {
 


        #region Member Variables
        public SMBCInterfaces.SMBCPlanContextInfo context = new SMBCInterfaces.SMBCPlanContextInfo();
        /// <summary>
        /// Created in ValidateInput against BcServer and owned by this cmdlet. Dispose releases it
        /// and sets it back to null.
        /// </summary>
        public SMBCPSAgent agent;
        /// <summary>
        /// Built in ValidateInput around this cmdlet and registered with the agent, so that events
        /// from the agent can be passed to the cmdlet.
        /// </summary>
        public SMBCInterfaces.ISMBusinessContinuanceCallback sink;
        /// <summary>
        /// Null until ValidateInput finds a plan whose name and application name match the
        /// parameters. ProcessRecord falls back to ExchServer when building its warning while this
        /// is still null.
        /// </summary>
        public SMBCInterfaces.SMBCPlan plan;
        /// <summary>
        /// Filled by GetStorageSites or GetSites in ValidateInput. A null result is only reported
        /// in verbose output and does not stop validation there.
        /// </summary>
        public SMBCInterfaces.SMSite siteTo;
        public SMBCInterfaces.SMSite siteFrom;
        /// <summary>
        /// Backing store for the ExchServer, BcServer, BcPlan, FailoverTo and Tasks parameters, so
        /// PowerShell parameter binding writes straight into this object.
        /// </summary>
        public SMBCFailoverInfo drInfo = new SMBCFailoverInfo();
        /// <summary>
        /// Set once Dispose has run, so the agent is disposed at most once even if Dispose is
        /// called again.
        /// </summary>
        protected Boolean bDisposed = false;
        #endregion

        #region Cmdlet Parameters

        /// <summary>
        /// Name of the app host.
        /// </summary>
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
        [Alias("exsvr")]
        public String ExchServer
        {
            // ValidateInput matches this value, ignoring case, against the application name of
            // each plan the server returns.
            get { return drInfo.strEx; }
            set { drInfo.strEx = value; }
        }

        /// <summary>
        /// Name of the server.
        /// </summary>
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
        [Alias("drsvr")]
        public String BcServer
        {
            // The server the agent connects to and the one whose plans are listed. For
            // storage-only plans it must be the destination host or one of its nodes, and GetNode
            // returns it as its fallback.
            get { return drInfo.strTo; }
            set { drInfo.strTo = value; }
        }

        /// <summary>
        /// Name of the plan.
        /// </summary>
        [Parameter(Mandatory = true, ValueFromPipelineByPropertyName = true)]
        [Alias("plan")]
        public String BcPlan
        {
            // Matched, ignoring case, against each plan's strPlan. Both this and the application
            // name must match for a plan to be chosen.
            get { return drInfo.strPlan; }
            set { drInfo.strPlan = value; }
        }

        /// <summary>
        /// Destination to failover to.
        /// </summary>
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
        [Alias("to")]
        public String FailoverTo
        {
            // Required for storage-only plans, where it selects the destination storage site. Host
            // plans locate their sites by BcServer instead and do not read this value.
            get { return drInfo.strDestination; }
            set { drInfo.strDestination = value; }
        }


        /// <summary>
        /// Tasks of the failover to run.
        /// </summary>
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
        [Alias("tsks")]
        public List<String> Tasks
        {
            // ValidateInput replaces this list with a filtered copy that keeps only known task
            // names, minus any task the plan does not need.
            get { return drInfo.lstTasks; }
            set { drInfo.lstTasks = value; }
        }
        /// <summary>
        /// Defaults to true, so the DNS record ACL is configured before the failover unless the
        /// caller passes false.
        /// </summary>
        protected Boolean bConfigureDNSACL = true;

        /// <summary>
        /// Configures the ACL of the DNS record before the failover.
        /// </summary>
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
        [Alias("ConfigDNSACL")]
        public Boolean ConfigureDNSACL
        {
            get { return bConfigureDNSACL; }
            set { bConfigureDNSACL = value; }
        }




        #endregion

        public SMEBCFailover()
        {

        }

        /// <summary>
        /// The finalizer does no cleanup, so the agent is released only through Dispose, for
        /// example from StopProcessing.
        /// </summary>
        ~SMEBCFailover()
        {
   
        }
        #region IDisposable Members

        public void Dispose()
        {
            // Any exception from disposing the agent is swallowed. The finally block still marks
            // the object disposed, so a failed disposal is not retried.
            try
            {
                if (bDisposed == false)
                {
                    if (agent != null)
                    {
                        agent.Dispose();
                        agent = null;
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                bDisposed = true;
            }
        }


        #endregion


        protected override void BeginProcessing()
        {
            WriteVerbose(StringTable.GetString("SMEPSSNAPIN_STARTINGEXECBC_696"));
            WriteDebug(StringTable.GetString("SMEPSSNAPIN_EXECBCBEGINPRO_880"));
            return;
        }

     
        /// <summary>
        /// This method will return the Node name of the given HOST that is the owner of the 
        /// cluster. If it is a standalone then the host name will be returned.
        /// </summary>
        public String GetNode(SMBCPlan plan, SMBCPlanContextInfo context)
        {
            // Resolves the name of the node to use for BcServer. It returns an empty string only
            // when BcServer is empty. It returns BcServer itself for a missing plan or context, a
            // standalone setup, a missing proxy or any exception. Otherwise it returns the owner
            // node from the host's first network name resource, or else the owner node of the
            // resource group.
            WriteVerbose(StringTable.GetString("SMEPSSNAPIN_RETRIEVINGTHEH_674"));
            SMBCConfigSvcProxy clusterproxy = null;
            try
            {
                // This is the one early return that gives back an empty string instead of
                // BcServer.
                if (String.IsNullOrEmpty(BcServer))
                {
                    WriteDebug(StringTable.GetString("SMEPSSNAPIN_BCSERVERISNULL_301"));
                    return string.Empty;
                }
                if (plan == null)
                {
                    WriteDebug(StringTable.GetString("SMEPSSNAPIN_THEBUSINESSCON_881"));
                    return BcServer;
                }

                if (context == null)
                {
                    WriteDebug(StringTable.GetString("SMEPSSNAPIN_THEBUSINESSCON_882"));
                    return BcServer;
                }

                WriteDebug(StringTable.GetString("SMEPSSNAPIN_CHECKINGIFITIS_310"));
                // Standalone destinations return here, before any proxy is created.
                Boolean bAppIsStandalone = SMBCPlan.IsDestStandAloneConfig(BcServer, plan);
                if (bAppIsStandalone)
                {
                    WriteDebug(StringTable.GetString("SMEPSSNAPIN_ITISASTANDALON_587"));
                    return BcServer;
                }


                SMSite site = null;
                SMSite refSite = null;

                Boolean bStorageOnlyPlan = SMBCPlan.IsStorageOnlyFailover(plan);

                // Storage-only plans locate sites by the context's destination; other plans use
                // the context's strTo. In both calls the first out argument receives site and the
                // second receives refSite.
                if (bStorageOnlyPlan)
                {
                    WriteDebug(StringTable.GetString("SMEPSSNAPIN_ITISASTORAGEON_588"));
                    plan.GetStorageSites(context.strDestination, out site, out refSite);

                }
                else
                {
                    WriteDebug(StringTable.GetString("SMEPSSNAPIN_ITISAHOSTSTORA_585"));
                    plan.GetSites(context.strTo, out site, out refSite);
                }

                SMHost host = null;
                try
                {
                    WriteDebug(StringTable.GetString("SMEPSSNAPIN_RETRIEVINGTHEB_883"));
                    // A proxy is created for each call and disposed in the finally block,
                    // including on every early return below.
                    clusterproxy = SMBCConfigProxyFactory.GetInstanceEx(BcServer);
                    if (clusterproxy == null || clusterproxy.channel == null)
                    {
                        WriteDebug(StringTable.GetString("SMEPSSNAPIN_BCCONFIGPROXYC_300"));
                        return BcServer;
                    }
                    WriteDebug(StringTable.GetString("SMEPSSNAPIN_RETRIEVINGAPPL_884"));
                    if (bAppIsStandalone == true)
                    {
                        clusterproxy.channel.GetAppHostInfo(BcServer, out host);
                    }
                    else
                    {
                        // Prefers the application name recorded on the resolved site and falls
                        // back to the plan's own application name when the site gives none.
                        if (site != null && site.appInfo != null && !string.IsNullOrEmpty(site.appInfo.strAppName))
                        {

                            clusterproxy.channel.GetAppHostInfo(site.appInfo.strAppName, out host);
                        }
                        else
                        {
                            clusterproxy.channel.GetAppHostInfo(plan.strAppName, out host);
                        }
                    }
                    WriteDebug(StringTable.GetString("SMEPSSNAPIN_RETRIEVINGAPPL_885"));
                }
                catch (Exception e)
                {
                    // Host lookup errors are only written as debug output. host stays null, so the
                    // code goes on to the resource group lookup instead of failing.
                    String strError = StringTable.GetString("SMEPSSNAPIN_ANERROROCCURED_269");
                    WriteDebug(strError);
                    WriteDebug(SMBCMsgHandler.FormatEx(e));
                }

                // A host reported by the proxy as standalone has no separate owner node, so
                // BcServer is returned.
                if (host != null && host.eHostType == SMHostType.StandAlone)
                {
                    WriteDebug(StringTable.GetString("SMEPSSNAPIN_ITISASTANDALON_586"));
                    return BcServer;
                }

                WriteDebug(StringTable.GetString("SMEPSSNAPIN_ITISACLUSTERCO_584"));

                // Only the first network name resource is considered. For example, if its
                // strOwnerNode is N2, then N2 is written to the output and returned without
                // querying the resource group.
                if ((host != null) && (host.hostData != null) && (host.hostData.NetNameResources != null)
                    && (host.hostData.NetNameResources.Count > 0) && (host.hostData.NetNameResources[0] != null)
                    && (!String.IsNullOrEmpty(host.hostData.NetNameResources[0].strOwnerNode)))
                {
                    string strNode = host.hostData.NetNameResources[0].strOwnerNode;
                    WriteObject(String.Format(StringTable.GetString("SMEPSSNAPIN_OWNERNODE0_886"), strNode));
                    return strNode;
                }

                // Second attempt: the owner node is read from the status of the resource group.
                if (clusterproxy != null && clusterproxy.channel != null)
                {
                    WriteDebug(StringTable.GetString("SMEPSSNAPIN_RETRIEVINGTHER_887"));
                    string strResourceGroup = String.Empty;
                    // The group name comes from the site host's first network name resource. If
                    // that is missing or empty, the plan's application name is used as the group
                    // name.
                    if (site != null && site.host != null && site.host.hostData != null
                        && site.host.hostData.NetNameResources != null && site.host.hostData.NetNameResources.Count > 0
                        && site.host.hostData.NetNameResources[0] != null &&
                        !String.IsNullOrEmpty(site.host.hostData.NetNameResources[0].strResourceGroup))
                    {
                        strResourceGroup = site.host.hostData.NetNameResources[0].strResourceGroup;
                        WriteDebug(String.Format(StringTable.GetString("SMEPSSNAPIN_RESOURCEGROUP0_663"), strResourceGroup));
                    }
                    if (String.IsNullOrEmpty(strResourceGroup))
                    {
                        WriteDebug(StringTable.GetString("SMEPSSNAPIN_RESOURCEGROUPI_665"));
                        strResourceGroup = plan.strAppName;
                    }

                    Boolean bFound = false;
                    SMClusterResourceState eState = SMClusterResourceState.ClusterResourceStateUnknown;
                    string strErrorMessage = String.Empty;
                    string strGrpOwnerNode = String.Empty;
                    WriteDebug(StringTable.GetString("SMEPSSNAPIN_RETRIEVINGRESO_888"));
                    clusterproxy.channel.GetResourceGroupStatus(strResourceGroup, out bFound, out eState, out strGrpOwnerNode, out strErrorMessage);
                    WriteDebug(StringTable.GetString("SMEPSSNAPIN_RETRIEVINGRESO_889"));
                    // An owner node is returned only when the group was found and its owner is
                    // non-empty; otherwise the method falls through to BcServer.
                    if (bFound
                        && !string.IsNullOrEmpty(strGrpOwnerNode))
                    {
                        WriteDebug(StringTable.GetString("SMEPSSNAPIN_RESOURCEGROUPE_664"));
                        WriteDebug(String.Format(StringTable.GetString("SMEPSSNAPIN_OWNERNODE0_886"), strGrpOwnerNode));
                        return strGrpOwnerNode;
                    }

                }
                WriteDebug(StringTable.GetString("SMEPSSNAPIN_RETURNINGBCSER_890"));
                return BcServer;
            }
            catch (Exception e)
            {
                // Any unexpected error is written as output, not as an error record, and the
                // caller still receives BcServer.
                String strMsg = StringTable.GetString("SMEPSSNAPIN_ANERROROCCURED_25");
                WriteObject(strMsg);
                WriteObject(SMBCMsgHandler.FormatEx(e));
                return BcServer;
            }
            finally
            {
                try
                {
                    // Proxy disposal errors are swallowed so they cannot replace the value already
                    // being returned.
                    if (clusterproxy != null)
                    {
                        clusterproxy.Dispose();
                        clusterproxy = null;
                    }
                    WriteVerbose(StringTable.GetString("SMEPSSNAPIN_RETRIEVINGTHEH_673"));
                }
                catch (Exception)
                {
                }

            }
        }

        public Boolean ValidateInput(out List<String> strLog)
        {
            // Created before anything else, so the caller always receives a non-null list, even
            // when validation fails.
            strLog = new List<string>();
            // Returns true only when a matching plan is found, the site lookups pass and every
            // task name is known. ThrowTerminatingError leaves by throwing, so inside this try the
            // catch below takes over: the message is added to strLog and the method returns false.
            // The return statements after each ThrowTerminatingError call are not reached.
            try
            {
                WriteVerbose(StringTable.GetString("SMEPSSNAPIN_VALIDATINGINPU_771"));


                string strText;

                try
                {
                    WriteDebug(StringTable.GetString("SMEPSSNAPIN_SETTINGBRANDIN_891"));
                    // The branding text becomes the first log entry. If it fails, the error is
                    // only written as debug output and validation continues.
                    strText = SMEUICommon.SMEKeyStrings.SetBranding(false);
                    WriteDebug(StringTable.GetString("SMEPSSNAPIN_SETTINGBRANDIN_892"));
                    strLog.Add(strText);
                }
                catch (Exception e)
                {
                    WriteDebug(e.Message);
                }

                // The sink is bound to this cmdlet, and the agent is initialized before its site
                // information is loaded and before the sink is registered with it.
                sink = new SMEBCSink(this);
                agent = new SMBCPSAgent(BcServer);
                agent.Initialize();
                try
                {
                    // A failure to load site information is written as output but does not stop
                    // validation.
                    agent.InitializeBcSiteInfo();
                }
                catch (Exception ex)
                {
                    WriteObject("An error occured while retrieving host information.");
                    if (!String.IsNullOrEmpty(ex.Message))
                    {
                        WriteObject(ex.Message);
                    }
                }
                agent.RegisterBcEventSink(sink);

                WriteVerbose(String.Format(StringTable.GetString("SMEPSSNAPIN_RETRIEVINGBUSI_235"), BcServer));
                List<SMBCPlan> plans = null;
                // A null plan list means the server returned no plans, which ends validation with
                // a terminating error.
                agent.iBCConfig.GetBCPlans(out plans);

                if (plans == null)
                {
                    string strErr = String.Format(StringTable.GetString("SMEPSSNAPIN_ERRORNOBUSINES_344"), BcServer);
                    ThrowTerminatingError(new System.Management.Automation.ErrorRecord(new Exception(strErr), SMEPSErrors.INPUT_INVALID, ErrorCategory.InvalidArgument, this));
                    return false;

                }
                WriteVerbose(String.Format(StringTable.GetString("SMEPSSNAPIN_RETRIEVINGBUSI_234"), BcServer));

                Boolean isValid = false;
                WriteDebug(StringTable.GetString("SMEPSSNAPIN_ITERATINGTHROU_583"));
                // The loop does not stop at the first match, so if several plans match, the last
                // one is kept. For example, plans P1/EX1 and p1/ex1 both match P1 and EX1, and
                // p1/ex1 is the one kept.
                foreach (SMBCPlan candidate in plans)
                {
                    WriteVerbose(String.Format(StringTable.GetString("SMEPSSNAPIN_BUSINESSCONTIN_304"), candidate.strPlanPath));
                    if (candidate.strPlan.ToLower() == BcPlan.ToLower()
                        && candidate.strAppName.ToLower() == ExchServer.ToLower())
                    {
                        WriteDebug(String.Format(StringTable.GetString("SMEPSSNAPIN_0ISVALID_240"), candidate.strPlanPath));
                        isValid = true;
                        plan = candidate;
                    }
                }

                if (isValid == false)
                {

                    string strError = String.Format(StringTable.GetString("SMEPSSNAPIN_ERRORBUSINESSC_237"), BcPlan, ExchServer, BcServer);
                    ThrowTerminatingError(new System.Management.Automation.ErrorRecord(new Exception(strError), SMEPSErrors.INPUT_INVALID, ErrorCategory.InvalidArgument, this));
                    return false;

                }


                try
                {
                    // The helper already writes its own failures as output. This catch covers
                    // anything that escapes it and prints a reminder to check the ACL by hand, and
                    // validation continues in both cases.
                    if (ConfigureDNSACL)
                    {
                        SmBcDNSHelper.ConfigureDNSACL(plan, agent.smHost, this);

                    }
                }
                catch (Exception)
                {
                    String strErr = "An error occured while configuring the ACL of the Exchange DNS Record.\nPlease make" +
                        " sure the ACL of the Exchange DNS recored is configured as per requirement before doing a failover/failback.\n";
                    WriteObject(strErr);
                }


                WriteVerbose(StringTable.GetString("SMEPSSNAPIN_CHECKINGIFSTOR_312"));
                // Storage-only plans require FailoverTo, and a missing destination ends validation
                // at the else branch below. Host plans take the second branch and look up their
                // sites by BcServer.
                Boolean bStorageOnlyPlan = SMBCPlan.IsStorageOnlyFailover(plan);
                WriteVerbose(StringTable.GetString("SMEPSSNAPIN_CHECKINGIFSTOR_311"));
                if (bStorageOnlyPlan)
                {
                    WriteVerbose(StringTable.GetString("SMEPSSNAPIN_STORAGEONLYFAI_698"));
                }
                else
                {
                    WriteVerbose(StringTable.GetString("SMEPSSNAPIN_STORAGEONLYFAI_697"));
                }
                if (bStorageOnlyPlan)
                {
                    if (!String.IsNullOrEmpty(FailoverTo))
                    {
                        WriteDebug(StringTable.GetString("SMEPSSNAPIN_CALLINGGETSTOR_893"));
                        // siteTo receives the destination storage site named by FailoverTo, and
                        // siteFrom receives the other site.
                        plan.GetStorageSites(FailoverTo, out siteTo, out siteFrom);
                        WriteDebug(StringTable.GetString("SMEPSSNAPIN_CALLINGGETSTOR_894"));

                        if (siteTo == null)
                        {
                            WriteVerbose(StringTable.GetString("SMEPSSNAPIN_ERRORDESTINATI_334"));
                        }
                        if (siteFrom == null)
                        {
                            WriteVerbose(StringTable.GetString("SMEPSSNAPIN_ERRORSOURCESIT_349"));
                        }
                        if (!String.IsNullOrEmpty(FailoverTo))
                        {
                            WriteVerbose(string.Format(StringTable.GetString("SMEPSSNAPIN_FAILOVERTO0_413"), FailoverTo));
                            // The accepted names are the destination host's name plus its nodes,
                            // compared with BcServer ignoring case. For example, with host CL1 and
                            // nodes N1 and N2, a BcServer of n2 passes. A null siteTo leaves the
                            // list empty, so validation fails.
                            List<string> lstHosts = new List<string>();
                            if (siteTo != null && siteTo.host != null)
                            {
                                lstHosts.Add(siteTo.host.strName);
                                if (siteTo.host.hostData != null && siteTo.host.hostData.lstNodes != null)
                                {
                                    lstHosts.AddRange(siteTo.host.hostData.lstNodes);

                                }
                            }
                            Boolean found = false;
                            foreach (string strTemp in lstHosts)
                            {
                                if (strTemp.ToLower() == BcServer.ToLower())
                                {
                                    found = true;
                                    break;
                                }
                            }
                            if (found != true)
                            {
                                string strErr = String.Format(StringTable.GetString("SMEPSSNAPIN_THEINPUTSPECIF_236"), BcPlan, BcServer);
                                ThrowTerminatingError(new System.Management.Automation.ErrorRecord(new Exception(strErr), SMEPSErrors.INPUT_INVALID, ErrorCategory.InvalidArgument, this));
                                return false;
                            }
                        }

                    }
                    else
                    {
                        string strErr = String.Format(StringTable.GetString("SMEPSSNAPIN_BUSINESSCONTIN_43"), BcPlan);
                        ThrowTerminatingError(new System.Management.Automation.ErrorRecord(new Exception(strErr), SMEPSErrors.INPUT_INVALID, ErrorCategory.InvalidArgument, this));
                        return false;
                    }


                }
                else
                {

                    WriteDebug(StringTable.GetString("SMEPSSNAPIN_CALLINGGETSTOR_893"));
                    // For host plans the destination is the site that contains BcServer. A null
                    // result is only reported in verbose output.
                    plan.GetSites(BcServer, out siteTo, out siteFrom);
                    WriteDebug(StringTable.GetString("SMEPSSNAPIN_CALLINGGETSTOR_894"));
                    if (siteTo == null)
                    {
                        WriteVerbose(StringTable.GetString("SMEPSSNAPIN_ERRORDESTINATI_334"));
                    }
                    if (siteFrom == null)
                    {
                        WriteVerbose(StringTable.GetString("SMEPSSNAPIN_ERRORSOURCESIT_349"));
                    }
                }


                // Each task must equal one of the seven activity names, ignoring case. The first
                // unknown name stops the loop and fails validation. The reinstall task is dropped
                // when the plan has exactly two sites and both hosts are standalone. For example,
                // [validate, reinstall] in such a plan becomes [validate].
                if (this.Tasks != null && this.Tasks.Count > 0)
                {
                    Boolean bTasksValid = true;
                    List<String> lstValidTasks = new List<String>();
                    foreach (String strTemp in Tasks)
                    {
                        WriteDebug(String.Format(StringTable.GetString("SMEPSSNAPIN_TASK0_895"), strTemp));
                        if (strTemp.ToLower() != SMEBcActivities._val_site.ToLower() &&
                            strTemp.ToLower() != SMEBcActivities._cleanup_site.ToLower() &&
                            strTemp.ToLower() != SMEBcActivities._offline_exchange.ToLower() &&
                            strTemp.ToLower() != SMEBcActivities._break_mirrors.ToLower() &&
                            strTemp.ToLower() != SMEBcActivities._connect_luns.ToLower() &&
                            strTemp.ToLower() != SMEBcActivities._reinst_ex.ToLower() &&
                            strTemp.ToLower() != SMEBcActivities._restore_bkup.ToLower())
                        {
                            WriteVerbose(String.Format(StringTable.GetString("SMEPSSNAPIN_TASK0ISNOTAVAL_239"), strTemp));
                            bTasksValid = false;
                            break;
                        }
                        else if (strTemp.ToLower() == SMEBcActivities._reinst_ex.ToLower() &&
                            plan != null && plan.smSites != null && plan.smSites.Count == 2 &&
                            plan.smSites[0].host != null && plan.smSites[0].host.eHostType == SMHostType.StandAlone
                            && plan.smSites[1].host != null && plan.smSites[1].host.eHostType == SMHostType.StandAlone)
                        {
                            WriteDebug(String.Format(StringTable.GetString("SMEPSSNAPIN_TASK0NEEDNOTBE_241"), strTemp));

                        }
                        else
                        {
                            lstValidTasks.Add(strTemp);
                        }
                    }
                    if (bTasksValid == false)
                    {
                        // The output lists every accepted task name on its own line before the
                        // terminating error is raised.
                        String strErrorLog = StringTable.GetString("SMEPSSNAPIN_ERRORTHEINPUTS_55") + SMEBcActivities._val_site + "\n" +
                            SMEBcActivities._cleanup_site + "\n" +
                            SMEBcActivities._offline_exchange + "\n" +
                            SMEBcActivities._break_mirrors + "\n" +
                            SMEBcActivities._connect_luns + "\n" +
                            SMEBcActivities._reinst_ex + "\n" +
                            SMEBcActivities._restore_bkup + "\n";

                        WriteObject(strErrorLog);
                        String strError = StringTable.GetString("SMEPSSNAPIN_ERRORTHEINPUTS_354");
                        ThrowTerminatingError(new System.Management.Automation.ErrorRecord(new Exception(strError), SMEPSErrors.INPUT_INVALID, ErrorCategory.InvalidArgument, this));
                        return false;

                    }
                    else
                    {
                        // Goes through the Tasks setter, so drInfo.lstTasks holds the filtered
                        // list from here on.
                        this.Tasks = lstValidTasks;
                    }

                }

                // These lines read siteTo.host directly. If it is null, the resulting exception is
                // caught below and the method returns false.
                WriteObject(String.Format(StringTable.GetString("SMEPSSNAPIN_EXCHANGESERVER_363"), this.plan.strAppName));
                WriteObject(String.Format(StringTable.GetString("SMEPSSNAPIN_DESTINATIONHOS_218"), this.siteTo.host.strName));
                WriteObject(String.Format(StringTable.GetString("SMEPSSNAPIN_DESTINATIONSTO_219"), this.siteTo.strStorageSet));

                return true;

            }
            catch (Exception e)
            {
                // Failures, including terminating errors raised above, end up here. The formatted
                // message is added to strLog and false is returned, so ProcessRecord takes its
                // confirmation path.
                strLog.Add(StringTable.GetString("SMEPSSNAPIN_ANERROROCCURED_270") + SMBCMsgHandler.FormatEx(e));
                return false;
            }
            finally
            {
                WriteVerbose(StringTable.GetString("SMEPSSNAPIN_VALIDATINGINPU_770"));

            }

        }

        protected override void ProcessRecord()
        {
            try
            {
                WriteVerbose(StringTable.GetString("SMEPSSNAPIN_PROCESSINGEXEC_652"));

                List<String> strLog = null;
                // The whole log list, with the branding text first, is written as one output
                // object.
                Boolean bvalid = ValidateInput(out strLog);

                WriteObject(strLog);

                // Falls back to the ExchServer parameter when no plan was matched, so the warning
                // can be built even after a failed validation.
                string strWarn = string.Format(StringTable.GetString("SMEPSSNAPIN_IMPORTANTPLEAS_228"), plan != null ? plan.strAppName : ExchServer);
                strWarn += StringTable.GetString("SMEPSSNAPIN_NIFTHISISAPLAN_48");
                strWarn += StringTable.GetString("SMEPSSNAPIN_NPLEASEMAKESUR_49");
                // Invalid input does not stop the cmdlet by itself. ShouldContinue asks the user,
                // and only a refusal ends the run; accepting goes on to InvokeFailover.
                if (!bvalid)
                {
                    WriteObject(strWarn);
                    if (!ShouldContinue(StringTable.GetString("SMEPSSNAPIN_PLEASECHECKTHE_859"),
                         StringTable.GetString("SMEPSSNAPIN_SNAPMANAGERFOR_860")))
                    {
                        ThrowTerminatingError(new System.Management.Automation.ErrorRecord(new Exception(StringTable.GetString("SMEPSSNAPIN_INPUTNOTVALID_437")), SMEPSErrors.INPUT_INVALID, ErrorCategory.InvalidArgument, this));
                        return;
                    }

                    WriteDebug(StringTable.GetString("SMEPSSNAPIN_INPUTPARAMETER_440"));

                    WriteVerbose(StringTable.GetString("SMEPSSNAPIN_THEBACKUPWILLC_710"));

                }
                else
                {
                    WriteObject(StringTable.GetString("SMEPSSNAPIN_THEINPUTPARAME_723"));


                    WriteObject(strWarn);
                    // The cmdlet declares SupportsShouldProcess, so -WhatIf and -Confirm act here.
                    // Whenever ShouldProcess returns false, as under -WhatIf, the run ends with an
                    // OperationStopped terminating error.
                    if (!ShouldProcess(BcServer, "exec-bc"))
                    {
                        ThrowTerminatingError(new System.Management.Automation.ErrorRecord(new Exception(StringTable.GetString("SMEPSSNAPIN_THECMDLETWASCA_615")), StringTable.GetString("SMEPSSNAPIN_OPERATIONCANCE_616"), ErrorCategory.OperationStopped, "exec-bc"));
                        return;
                    }

                    WriteDebug(StringTable.GetString("SMEPSSNAPIN_PROCEEDINGWITH_650"));
                    WriteObject(StringTable.GetString("SMEPSSNAPIN_PROCEEDINGWITH_651"));
                }
                // InvokeFailover reports its own error as non-terminating and returns false. Here
                // that false result becomes a terminating error.
                if (!InvokeFailover())
                {
                    ThrowTerminatingError(new System.Management.Automation.ErrorRecord(new Exception(StringTable.GetString("SMEPSSNAPIN_FAILEDTOINVOKE_394")), SMEPSErrors.INVOKE_FAILED, ErrorCategory.OpenError, this));
                    return;
                }
            }
            catch (Exception e)
            {
                // Terminating errors thrown earlier in this try are also caught here and rewrapped
                // with their message and stack trace as a new terminating error.
                ThrowTerminatingError(new System.Management.Automation.ErrorRecord(new Exception(String.Format(StringTable.GetString("SMEPSSNAPIN_ANUNEXPECTEDER_248"),e.Message,e.StackTrace)), SMEPSErrors.INVOKE_FAILED, ErrorCategory.OpenError, this));
                return;
            }

        }
        /// <summary>
        /// This method will invoke the failover asynchronously using the invoker.
        /// </summary>
        /// <returns></returns>
        private Boolean InvokeFailover()
        {
            try
            {
                // The invoker is given this cmdlet, set to the failover task type, and loaded
                // before it is started. The method returns true as soon as StartBcInvoke returns
                // without throwing.
                SMEAysnchInvoker invoker = new SMEAysnchInvoker();
                invoker.cmd = this;
                invoker.SetType(SMEUICommon.SMEKeyStrings.TASK_TYPE_DRFAILOVER);
                invoker.LoadBcInvoker();
                invoker.StartBcInvoke();
                return true;
            }
            catch (Exception ex)
            {
                // Errors are written as non-terminating records so that the caller decides how to
                // stop the run.
                WriteError(new System.Management.Automation.ErrorRecord(new Exception(StringTable.GetString("SMEPSSNAPIN_ANERROROCCURRE_14") + String.Format(StringTable.GetString("SMEPSSNAPIN_DETAILS0_15"), ex.Message)), StringTable.GetString("SMEPSSNAPIN_ERROREXECBC_896"), ErrorCategory.InvalidResult, this));
                return false;
            }

        }

        /// <summary>
        /// PowerShell calls this when the pipeline is stopped. The messages are best-effort, and
        /// Dispose in the finally block always runs to release the agent.
        /// </summary>
        protected override void StopProcessing()
        {
            try
            {
                this.WriteVerbose(StringTable.GetString("SMEPSSNAPIN_EXECBCSTOPPROC_847"));
                this.WriteDebug(StringTable.GetString("SMEPSSNAPIN_EXECBCSTOPPROC_847"));
            }
            catch (Exception)
            {
            }
            finally
            {
                Dispose();
            }
        }
    }
    /// <summary>
    /// Shared helper that sets security on the Exchange DNS record for a plan's host and reports
    /// the result through a given cmdlet.
    /// </summary>
    public static class SmBcDNSHelper
    {

        /// <summary>
        /// Both catch blocks write failures as output instead of rethrowing, so a failed ACL change
        /// does not by itself stop ValidateInput. The second catch handles thrown objects that do
        /// not derive from Exception.
        /// </summary>
        public static void ConfigureDNSACL(SMBCPlan plan, SMHost host, Cmdlet cmd)
        {
            try
            {
                cmd.WriteVerbose("Configuring ACL of Exchange DNS record ");
                SMBCActiveDirectoryHelpers.SMEBCActiveDirectoryHelper.SetSecurityOnExchangeDNSRecord(plan, host);
                cmd.WriteVerbose("Configuring ACL of Exchange DNS record..Completed ");
            }
            catch (Exception dnsAclException)
            {
                cmd.WriteObject(SMBCMsgHandler.FormatEx(dnsAclException));
            }
            catch
            {
                String strErr = "An error occured while configuring the ACL of the Exchange DNS Record.\nPlease make" +
                    " sure the ACL of the Exchange DNS recored is configured as per requirement before doing a failover/failback.\n";
                cmd.WriteObject(strErr);
            }
        }
    }
}
