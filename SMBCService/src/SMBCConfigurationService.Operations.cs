/*
 * Service operations that each wrap one query or change made from this host. Most follow the same
 * pattern: open an SmLog scope named after the method, do the work through the WMI cluster
 * wrappers, the SME service provider, the discovery client or the .NET network and process APIs,
 * and turn any exception into SMBCService.Fault. OfflineExchange and CheckNetworkNameStatus break
 * that pattern and report failures inside their result objects. GetResourceGroupStatus only logs
 * WMI errors. GetExchangeStorageLayOut does the most work: it sorts SME's disk list by Exchange
 * usage and groups the disks by storage system volume.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using System.ServiceModel;
using System.ServiceProcess;

namespace SMBCService
{
    using BralaDor;
    using BralaDor.SDDiscovery_10;
    using SMBCCommonLib;
    using SMBCInterfaces;

    /// <summary>
    /// The configuration operations: this host and its cluster, the plans in the BC share, cluster
    /// groups and resources, network interfaces and names, scripts. Errors reach the client as
    /// SMErrorDetails faults.
    /// </summary>
    public partial class SMBCConfigurationService
    {
        public virtual void GetHostInfo(out SMHost hostInfo)
        {
            using (SmLog log = new SmLog("SMBCService::SMBCConfigurationService::GetHostInfo"))
            {
                try
                {
                    // A null application name is passed, and the cluster is always queried through
                    // this machine; GetAppHostInfo makes the same call with a name.
                    new SMWMIClusterWrapper(Environment.MachineName).GetClusterInfo(null, out hostInfo);
                }
                catch (Exception ex)
                {
                    // Every exception type, SMException included, is turned into a fault here, so
                    // callers see no other exception type.
                    throw SMBCService.Fault(ex);
                }
            }
        }

        public virtual void GetAppHostInfo(string strAppName, out SMHost hostInfo)
        {
            using (SmLog log = new SmLog("SMBCService::SMBCConfigurationService::GetAppHostInfo"))
            {
                try
                {
                    new SMWMIClusterWrapper(Environment.MachineName).GetClusterInfo(strAppName, out hostInfo);
                }
                catch (Exception ex)
                {
                    throw SMBCService.Fault(ex);
                }
            }
        }

        /// <summary>
        /// The storage layout of the Exchange server, as the SME server on it reports it: its
        /// disks that hold databases, logs or SnapInfo (SME's "storage system:/vol/volume/lun"
        /// filer paths give each disk's storage system) and the storage system volumes that
        /// hold them. The VBSR and BC rule results have no data members to send, so they keep
        /// their defaults.
        /// </summary>
        public virtual void GetExchangeStorageLayOut(string strServer, bool bCheckVBSR, bool bCheckBCRules,
            out SMExchangeStorageLayOut infoExchangeLayOut, out SMVBSRFeasibilityResults resVbsr, out SMBCRuleChekResults resBCRulesValidation)
        {
            using (SmLog log = new SmLog("SMBCService::SMBCConfigurationService::GetExchangeStorageLayOut"))
            {
                try
                {
                    // A null or empty server name means the local machine.
                    string strEx = string.IsNullOrEmpty(strServer) ? Environment.MachineName : strServer;
                    GaldaLor.SnapManager.SMEServices.SmeExchangeInfo exInfo;
                    GaldaLor.SnapManager.SMEServices.SmeLunList lunList;
                    string strError;
                    // The provider is disposed straight after the single GetExchangeInfo call, so
                    // exInfo and lunList are only read after that point.
                    using (GaldaLor.SnapManager.SMEServices.SMEServiceProvider provider = new GaldaLor.SnapManager.SMEServices.SMEServiceProvider(strEx, true))
                    {
                        // Any non-zero return code counts as failure; strError becomes the
                        // SMException message and then, through the catch, the fault.
                        if (provider.exchangeAdmin.GetExchangeInfo(strEx, out exInfo, false, out lunList, false, out strError) != 0)
                            throw new SMException(strError);
                    }
                    infoExchangeLayOut = new SMExchangeStorageLayOut();
                    infoExchangeLayOut.infoExchange = exInfo;
                    infoExchangeLayOut.listLUNs = lunList;
                    infoExchangeLayOut.exData.strSvr = exInfo.strServer;
                    // The host falls back to the Exchange server name when SME reports no host for
                    // the disks.
                    infoExchangeLayOut.exData.strHost = string.IsNullOrEmpty(lunList.strHost) ? exInfo.strServer : lunList.strHost;
                    infoExchangeLayOut.exData.lSpecVersion = exInfo.ulExchangeVersionNum;
                    infoExchangeLayOut.exData.bMSCS = exInfo.bMSCS;
                    infoExchangeLayOut.exData.bCCR = exInfo.bCCR;
                    resVbsr = new SMVBSRFeasibilityResults();
                    resBCRulesValidation = new SMBCRuleChekResults();
                    // The key is 'filer:volume' compared without regard to case, so disks on the
                    // same volume share one SMWAFLVolume even when the names differ in case.
                    Dictionary<string, SMWAFLVolume> volumes = new Dictionary<string, SMWAFLVolume>(StringComparer.OrdinalIgnoreCase);
                    // The loop is bounded by cwVLDs rather than by the array length, so cwVLDs
                    // must not exceed the length of rgVLDInfo; a null array yields no disks.
                    for (int i = 0; lunList.rgVLDInfo != null && i < lunList.cwVLDs; i++)
                    {
                        SmLun lun = new SmLun();
                        lun.lun = (GaldaLor.SnapManager.SMEServices.SmeLunInfo)lunList.rgVLDInfo[i].Clone();
                        // The path is split at the first colon only. For example,
                        // 'fs1:/vol/vol1/lun1' gives Filer 'fs1' and FilerPath '/vol/vol1/lun1'. A
                        // path with no colon is left unchanged, and Filer is not set from it.
                        string[] filerPath = (lun.FilerPath ?? string.Empty).Split(new char[] { ':' }, 2);
                        if (filerPath.Length == 2)
                        {
                            lun.Filer = filerPath[0];
                            lun.FilerPath = filerPath[1];
                        }
                        string strVolume = lun.Filer + ":" + lun.Volume;
                        lun.eExObjectType = DiskUse(exInfo, lun.MountPoint);
                        // Disks that hold nothing of Exchange are dropped from both the disk list
                        // and the volume grouping.
                        if (lun.eExObjectType == 0)
                            continue;
                        infoExchangeLayOut.listExchangeBCLUNs.Add(lun);
                        SMWAFLVolume wafl;
                        if (!volumes.TryGetValue(strVolume, out wafl))
                        {
                            wafl = new SMWAFLVolume { strFiler = lun.Filer, strVolume = lun.Volume };
                            volumes.Add(strVolume, wafl);
                            infoExchangeLayOut.listWAFLVolumes.Add(wafl);
                        }
                        // A volume's usage is the OR of its disks' usage. For example, one disk
                        // with db and another with log give db|log.
                        wafl.eExObjectType |= lun.eExObjectType;
                        wafl.luns.Add(lun);
                    }
                }
                catch (Exception ex)
                {
                    throw SMBCService.Fault(ex);
                }
            }
        }

        /// <summary>
        /// What the Exchange server keeps on the disk (mount point): databases, logs and system
        /// files, SnapInfo; 0 for none.
        /// </summary>
        static SMExObjectType DiskUse(GaldaLor.SnapManager.SMEServices.SmeExchangeInfo exInfo, string strDisk)
        {
            SMExObjectType eType = 0;
            // Empty paths never match, so an unset disk field cannot mark a disk; the comparison
            // ignores case.
            Func<string, bool> on = d => !string.IsNullOrEmpty(d) && string.Equals(d, strDisk, StringComparison.OrdinalIgnoreCase);
            if (on(exInfo.strSnapInfoDisk))
                eType |= SMExObjectType.snapinfo;
            // Null storage group or database arrays are treated as empty.
            foreach (GaldaLor.SnapManager.SMEServices.SmeStorageGroupInfo sg in exInfo.rgSG ?? new GaldaLor.SnapManager.SMEServices.SmeStorageGroupInfo[0])
            {
                foreach (GaldaLor.SnapManager.SMEServices.SmeDatabaseInfo db in sg.rgDatabase ?? new GaldaLor.SnapManager.SMEServices.SmeDatabaseInfo[0])
                {
                    if (on(db.strEDBDisk) || on(db.strSTMDisk))
                        eType |= SMExObjectType.db;
                }
                if (on(sg.strLOGDisk) || on(sg.strSGSysDisk))
                    eType |= SMExObjectType.log;
                if (on(sg.strSGSnapInfoDisk))
                    eType |= SMExObjectType.snapinfo;
            }
            // Flags from several sources combine. For example, a disk that is both an EDB disk and
            // a storage group SnapInfo disk gets db|snapinfo.
            return eType;
        }

        /// <summary>
        /// The Exchange 2003 virtual server resources of the resource group (the group of the
        /// Exchange virtual server strExch when none is given).
        /// </summary>
        public virtual void GetExchange03Resources(string strExch, ref string strResGroup, out SMExchange03Data smExData)
        {
            using (SmLog log = new SmLog("SMBCService::SMBCConfigurationService::GetExchange03Resources"))
            {
                try
                {
                    SMResWMIWrapper wrapper = new SMResWMIWrapper(Environment.MachineName);
                    // With no group given, the group is assumed to carry the virtual server's
                    // name, and that name is passed back to the caller through ref.
                    if (string.IsNullOrEmpty(strResGroup))
                    {
                        strResGroup = strExch;
                    }
                    smExData = new SMExchange03Data();
                    // Each single resource is the first one of its type in the group, or null when
                    // there is none or its lookup throws SMException.
                    smExData.smExSystemAttendant = First<SMExSystemAttendant>(wrapper, SMResTypes._res_exsystemattendant, strResGroup);
                    smExData.smExInformationStore = First<SMExInformationStore>(wrapper, SMResTypes._res_exstore, strResGroup);
                    smExData.smExMsgTranferAgent = First<SMExMsgTranferAgent>(wrapper, SMResTypes._res_exmtagent, strResGroup);
                    smExData.smExRoutingService = First<SMExRoutingService>(wrapper, SMResTypes._res_exroutingservice, strResGroup);
                    // Instance lists are never null: an absent type gives an empty list. An
                    // SMException here is not caught by First, so it becomes a fault.
                    smExData.smMSSearchServiceInstance = All<SMMSSearchServiceInstance>(wrapper, SMResTypes._res_exsearch, strResGroup);
                    smExData.smExSMTPInstance = All<SMExSMTPInstance>(wrapper, SMResTypes._res_exsmtpserver, strResGroup);
                    smExData.smExHttpInstance = All<SMExHttpInstance>(wrapper, SMResTypes._res_exhttpserver, strResGroup);
                    smExData.smExPOP3Instance = All<SMExPOP3Instance>(wrapper, SMResTypes._res_expop3, strResGroup);
                    smExData.smExIMAP4Instance = All<SMExIMAP4Instance>(wrapper, SMResTypes._res_eximap4, strResGroup);
                }
                catch (Exception ex)
                {
                    throw SMBCService.Fault(ex);
                }
            }
        }

        /// <summary>
        /// Converts each cluster resource with _Convert and casts the result to T; a converted
        /// object of another type throws InvalidCastException. A null list from GetResourceData
        /// gives an empty result.
        /// </summary>
        static List<T> All<T>(SMResWMIWrapper wrapper, string strType, string strResGroup) where T : SMResource
        {
            List<SMClusterResource> lstRes = null;
            wrapper.GetResourceData(strType, strResGroup, out lstRes);
            List<T> lst = new List<T>();
            foreach (SMClusterResource res in lstRes ?? new List<SMClusterResource>())
            {
                lst.Add((T)SMClusterResource._Convert(res));
            }
            return lst;
        }

        /// <summary>
        /// Only SMException is absorbed here; other exceptions, such as a failed cast, still
        /// propagate.
        /// </summary>
        static T First<T>(SMResWMIWrapper wrapper, string strType, string strResGroup) where T : SMResource
        {
            try
            {
                List<T> lst = All<T>(wrapper, strType, strResGroup);
                return lst.Count > 0 ? lst[0] : null;
            }
            catch (SMException)
            {
                return null;
            }
        }

        /// <summary>
        /// The host's initiators, as the storage agent's discovery service reports them.
        /// </summary>
        public virtual void GetInitiators(out List<SMHostInitiator> listHostInitiators)
        {
            using (SmLog log = new SmLog("SMBCService::SMBCConfigurationService::GetInitiators"))
            {
                listHostInitiators = new List<SMHostInitiator>();
                try
                {
                    // The proxy targets this machine, and its channel is closed right after the
                    // one request, before the response is walked.
                    SDDiscovery_v10ServiceClient proxy = new SDDiscovery_v10ServiceClient(Environment.MachineName);
                    SDDiscoveryInitiatorListInfoResponse response = proxy.channel.SDDiscoveryInitiatorListInfo(new SDDiscoveryInitiatorListInfoRequest());
                    proxy.CloseServiceChannel();
                    // Null host or port arrays are treated as empty.
                    foreach (SDDRInterfaces.HostInitiatorPorts host in response.HostInitiators ?? new SDDRInterfaces.HostInitiatorPorts[0])
                    {
                        SMHostInitiator hostInit = new SMHostInitiator();
                        hostInit.strHost = host.HostName;
                        foreach (SDDRInterfaces.SDInitiatorPort port in host.InitiatorPorts ?? new SDDRInterfaces.SDInitiatorPort[0])
                        {
                            SMInitiator init = new SMInitiator();
                            init.Initiator = port.InitiatorInfo.MappingName;
                            // Only iscsi maps to iSCSI; every other initiator type is reported as
                            // FCP.
                            init.Type = port.InitiatorInfo.InitiatorType == BralaDor.InitiatorType.iscsi ? SMInitiatorType.iSCSI : SMInitiatorType.FCP;
                            hostInit.listInitiators.Add(init);
                        }
                        listHostInitiators.Add(hostInit);
                    }
                }
                catch (Exception ex)
                {
                    throw SMBCService.Fault(ex);
                }
            }
        }

        public virtual void GetBCPlans(out List<SMBCPlan> listBCPlans)
        {
            using (SmLog log = new SmLog("SMBCService::SMBCConfigurationService::GetBCPlans"))
            {
                try
                {
                    SMBCPlanManager.GetBCPlans(out listBCPlans);
                }
                catch (Exception ex)
                {
                    throw SMBCService.Fault(ex);
                }
            }
        }

        public virtual void CreateBCPlan(SMBCPlan infoBCPlan, bool bUpdate)
        {
            using (SmLog log = new SmLog("SMBCService::SMBCConfigurationService::CreateBCPlan"))
            {
                try
                {
                    // bUpdate is passed to SMBCPlanManager.CreateBCPlan unchanged.
                    SMBCPlanManager.CreateBCPlan(infoBCPlan, bUpdate);
                }
                catch (Exception ex)
                {
                    throw SMBCService.Fault(ex);
                }
            }
        }

        public virtual void DeleteBCPlan(string strPlanPath, bool bDeleteAllCopies)
        {
            using (SmLog log = new SmLog("SMBCService::SMBCConfigurationService::DeleteBCPlan"))
            {
                try
                {
                    SMBCPlanManager.DeleteBCPlan(strPlanPath, bDeleteAllCopies);
                }
                catch (Exception ex)
                {
                    throw SMBCService.Fault(ex);
                }
            }
        }

        public virtual void CreateResourceGroup(string strResGroup)
        {
            using (SmLog log = new SmLog("SMBCService::SMBCConfigurationService::CreateResourceGroup"))
            {
                try
                {
                    // The group is created on the cluster reached through this machine.
                    new SMWMIResGroupWrapper(Environment.MachineName).CreateResourceGroup(strResGroup);
                }
                catch (Exception ex)
                {
                    throw SMBCService.Fault(ex);
                }
            }
        }

        /// <summary>
        /// Creates the network name resource in its group, dependent on its IP address resources.
        /// </summary>
        public virtual void CreateNetworkNameResource(SMNetNameResource netRes)
        {
            using (SmLog log = new SmLog("SMBCService::SMBCConfigurationService::CreateNetworkNameResource"))
            {
                try
                {
                    // The check sits inside the try, so a null input also reaches the client as a
                    // fault.
                    if (netRes == null)
                    {
                        throw new SMException("The network name resource specified is empty/null.");
                    }
                    SMResWMIWrapper wrapper = new SMResWMIWrapper(Environment.MachineName);
                    // These private properties are set when the resource is created; the three
                    // flags are sent as UInt32 values.
                    List<SMCIMProperty> privProps = new List<SMCIMProperty>();
                    privProps.Add(new SMCIMProperty("Name", netRes.strNetName, CimType.String));
                    privProps.Add(new SMCIMProperty("RequireDNS", netRes.RequireDNS, CimType.UInt32));
                    privProps.Add(new SMCIMProperty("RequireKerberos", netRes.RequireKerberos, CimType.UInt32));
                    privProps.Add(new SMCIMProperty("RemapPipeNames", netRes.RemapPipeNames, CimType.UInt32));
                    wrapper.CreateResource(netRes.strName, netRes.strResourceGroup, SMResTypes._res_netname,
                        SMBCConfigData.bSeparateMonitor, null, privProps, SMBCConfigData.bNoTimeOut);
                    // Dependencies are added after creation, one per IP address resource; a null
                    // list gives a resource with no IP dependency.
                    foreach (SMIPAddressResource ip in netRes.IPAddressResources ?? new List<SMIPAddressResource>())
                    {
                        wrapper.AddDependency(netRes.strName, SMResTypes._res_netname, ip.strName);
                    }
                }
                catch (Exception ex)
                {
                    throw SMBCService.Fault(ex);
                }
            }
        }

        /// <summary>
        /// The network interfaces of this host that are up (all of them unless bFilter), each with
        /// its IPv4 addresses.
        /// </summary>
        public virtual void GetNetworkInterfaces(bool bFilter, out List<SMNetworkInterface> lstNetworkInterfaces)
        {
            using (SmLog log = new SmLog("SMBCService::SMBCConfigurationService::GetNetworkInterfaces"))
            {
                try
                {
                    lstNetworkInterfaces = new List<SMNetworkInterface>();
                    foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
                    {
                        // With bFilter set, interfaces that are not up and loopback interfaces are
                        // skipped; without it, every interface is listed.
                        if (bFilter && (ni.OperationalStatus != OperationalStatus.Up || ni.NetworkInterfaceType == NetworkInterfaceType.Loopback))
                            continue;
                        string strAddresses = string.Empty;
                        // Only IPv4 addresses are kept, joined by ', '. For example, two IPv4
                        // addresses A and B give 'Desc (A, B)', while an interface with only IPv6
                        // addresses keeps the bare description.
                        foreach (UnicastIPAddressInformation addr in ni.GetIPProperties().UnicastAddresses)
                        {
                            if (addr.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                                strAddresses += (strAddresses.Length > 0 ? ", " : string.Empty) + addr.Address;
                        }
                        SMNetworkInterface smNi = new SMNetworkInterface();
                        smNi.strNetwork = ni.Name;
                        smNi.strDesc = ni.Description + (strAddresses.Length > 0 ? " (" + strAddresses + ")" : string.Empty);
                        lstNetworkInterfaces.Add(smNi);
                    }
                }
                catch (Exception ex)
                {
                    throw SMBCService.Fault(ex);
                }
            }
        }

        /// <summary>
        /// Stops the Exchange Information Store of the named server.
        /// </summary>
        public virtual void OfflineExchange(string strExName, SMAppType smAppType, out SMBCExShutdownResults results)
        {
            using (SmLog log = new SmLog("SMBCService::SMBCConfigurationService::OfflineExchange"))
            {
                results = new SMBCExShutdownResults();
                results.strSource = "OfflineExchange";
                // An empty name means this machine, but the cluster query below still gets the raw
                // name, which may be null.
                string strHost = string.IsNullOrEmpty(strExName) ? Environment.MachineName : strExName;
                try
                {
                    // Cluster info is read before the stop, so results.hostInfo is already filled
                    // if the stop then fails.
                    new SMWMIClusterWrapper(Environment.MachineName).GetClusterInfo(strExName, out results.hostInfo);
                    using (ServiceController sc = new ServiceController("MSExchangeIS", strHost))
                    {
                        // A service that is already stopped is left alone, and this counts as
                        // success.
                        if (sc.Status != ServiceControllerStatus.Stopped)
                        {
                            sc.Stop();
                            // The wait lasts at most two minutes. A timeout throws
                            // System.ServiceProcess.TimeoutException, which lands in the catch and
                            // reports eError.
                            sc.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromMinutes(2));
                        }
                    }
                    results.eStatus = SMBCOperationStatus.eSuccess;
                    results.strMessage = "Exchange on [" + strHost + "] is offline.";
                }
                catch (Exception ex)
                {
                    // Failures are returned in results rather than thrown as faults, so the caller
                    // must check eStatus.
                    results.eStatus = SMBCOperationStatus.eError;
                    results.strMessage = "Exchange on [" + strHost + "] could not be taken offline.";
                    results.strDetails = SMBCMsgHandler.FormatEx(ex);
                }
            }
        }

        /// <summary>
        /// Whether the network name resolves and answers a ping.
        /// </summary>
        public virtual void CheckNetworkNameStatus(SMNetNameValidationInput checkNetNameInput, out SMNetNameValidationResults results)
        {
            using (SmLog log = new SmLog("SMBCService::SMBCConfigurationService::CheckNetworkNameStatus"))
            {
                results = new SMNetNameValidationResults();
                string strName = checkNetNameInput == null ? null : checkNetNameInput.strNetworkName;
                if (string.IsNullOrEmpty(strName))
                {
                    results.bNetNameUp = false;
                    results.strMsg = "The network name specified is empty.";
                    return;
                }
                try
                {
                    // Only the first resolved address is pinged, with a timeout of 5000 ms. Any
                    // error while resolving or pinging is caught below and reported as not
                    // reachable.
                    IPAddress[] addrs = Dns.GetHostAddresses(strName);
                    using (Ping ping = new Ping())
                    {
                        PingReply reply = ping.Send(addrs[0], 5000);
                        results.bNetNameUp = reply.Status == IPStatus.Success;
                    }
                    results.strMsg = "The network name [" + strName + "] is " + (results.bNetNameUp ? "up." : "not reachable.");
                }
                catch (Exception ex)
                {
                    results.bNetNameUp = false;
                    results.strMsg = "The network name [" + strName + "] is not reachable: " + ex.Message;
                }
            }
        }

        /// <summary>
        /// Runs the script with its arguments on this host and waits for it; nResult is its exit code.
        /// </summary>
        public virtual void RunScript(ref SMBCRunScriptInfo scriptInfo)
        {
            using (SmLog log = new SmLog("SMBCService::SMBCConfigurationService::RunScript"))
            {
                try
                {
                    if (scriptInfo == null || string.IsNullOrEmpty(scriptInfo.strFile))
                    {
                        throw new SMException("The script specified is empty/null.");
                    }
                    // The file is run directly, without the shell and without a window; a null
                    // argument string becomes empty.
                    ProcessStartInfo psi = new ProcessStartInfo(scriptInfo.strFile, scriptInfo.strArgs ?? string.Empty);
                    psi.UseShellExecute = false;
                    psi.CreateNoWindow = true;
                    using (Process proc = Process.Start(psi))
                    {
                        // The wait has no timeout, so the call blocks for as long as the script
                        // runs.
                        proc.WaitForExit();
                        scriptInfo.nResult = proc.ExitCode;
                    }
                    // The exit code is only logged and returned; a non-zero code is not treated as
                    // an error.
                    SMLogMgr.Log("Script " + scriptInfo.strFile + " exited with " + scriptInfo.nResult);
                }
                catch (Exception ex)
                {
                    throw SMBCService.Fault(ex);
                }
            }
        }

        /// <summary>
        /// Flushes the DNS resolver cache of this host (ipconfig /flushdns on Windows).
        /// </summary>
        public virtual void FlushLocalDNSCache()
        {
            using (SmLog log = new SmLog("SMBCService::SMBCConfigurationService::FlushLocalDNSCache"))
            {
                // On any platform other than Win32NT, the method returns without doing anything.
                if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                {
                    return;
                }
                try
                {
                    ProcessStartInfo psi = new ProcessStartInfo("ipconfig", "/flushdns");
                    psi.UseShellExecute = false;
                    psi.CreateNoWindow = true;
                    using (Process proc = Process.Start(psi))
                    {
                        // ipconfig's exit code is not checked; only a failure to start or to wait
                        // becomes a fault.
                        proc.WaitForExit();
                    }
                }
                catch (Exception ex)
                {
                    throw SMBCService.Fault(ex);
                }
            }
        }

        /// <summary>
        /// Whether the cluster resource group exists, and its state, owner node and status.
        /// </summary>
        public virtual void GetResourceGroupStatus(string strResGroup, out bool bExists, out SMClusterResourceState state, out string strOwner, out string strStatus)
        {
            using (SmLog log = new SmLog("SMBCService::SMBCConfigurationService::GetResourceGroupStatus"))
            {
                // The defaults are set before the query, so every path that returns normally,
                // including a logged WMI error, reports 'not found, unknown state' unless a group
                // was read.
                bExists = false;
                state = SMClusterResourceState.ClusterResourceStateUnknown;
                strOwner = string.Empty;
                strStatus = string.Empty;
                try
                {
                    string strScope = SMWmiQueries._scope_cluster(Environment.MachineName);
                    ManagementObjectSearcher searcher = SmWmiConnection.GetSearcher(strScope, string.Format(SMWmiQueries._wql_resgroupexist, strResGroup));
                    // Only the first matching group is read, and the loop breaks after it.
                    foreach (ManagementObject mo in searcher.Get())
                    {
                        bExists = true;
                        object objState = mo["State"];
                        if (objState != null)
                            state = (SMClusterResourceState)Convert.ToInt32(objState);
                        strStatus = Convert.ToString(mo["Status"]);
                        ManagementObjectSearcher ownerSearcher = SmWmiConnection.GetSearcher(strScope, SMWmiQueries._wql_group_owner(strResGroup));
                        foreach (ManagementObject owner in ownerSearcher.Get())
                        {
                            // The owner node comes from the relative path of the first owner
                            // association's GroupComponent reference, trimmed by _Trim_OwnerNode.
                            strOwner = SMWmiQueries._Trim_OwnerNode(new ManagementPath(Convert.ToString(owner["GroupComponent"])).RelativePath);
                            break;
                        }
                        break;
                    }
                }
                catch (ManagementException ex)
                {
                    // WMI errors are only logged, so the caller sees the values set so far,
                    // normally bExists false, as if the group did not exist.
                    SMLogMgr.Log(ex);
                }
                catch (Exception ex)
                {
                    throw SMBCService.Fault(ex);
                }
            }
        }
    }
}
