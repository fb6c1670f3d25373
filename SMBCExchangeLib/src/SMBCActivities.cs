/*
 * Carries out the steps of an Exchange failover as workflow activities over a continuity plan.
 * Each activity's Initialize must run first: it keeps the context, creates its result object,
 * reads the plan stored under "bcplan" and registers the result object as the activity's workflow
 * output, so the client reads the same object the activity fills. Execute resolves the source and
 * destination sites through SMBCActivityHelper.GetSites, acts on hosts, storage or the cluster,
 * and writes a status and message into the result. Any exception becomes an error result through
 * Fail instead of leaving the method. Each PreviewTask only builds a description through the
 * helper's Preview, except validation, which runs in full.
 */
using System;
using System.Collections.Generic;
using System.ServiceProcess;
using SMBCCommonLib;
using SMBCInterfaces;

namespace SMBCExchangeLib
{
    /// <summary>
    /// What the Exchange activities share: the plan and sites from the workflow data, the
    /// replication manager, and turning a result into the activity's state.
    /// </summary>
    internal static class SMBCActivityHelper
    {
        /// <summary>
        /// The plan under "bcplan"; throws when the workflow carries none.
        /// </summary>
        internal static SMBCPlan GetPlan(ISMWorkFlowEngine context, string strTask)
        {
            // A missing plan, or an object of another type under "bcplan", is reported against the
            // task and thrown, so the activity's Initialize fails.
            SMBCPlan plan = SMWkFlowDataHelper.GetData(context, "bcplan") as SMBCPlan;
            if (plan == null)
            {
                SMException ex = new SMException(string.Format("The Business Continuance Plan: {0} is not initialized.", string.Empty));
                ex.Source = strTask + ": Initialization Error";
                // A null context still lets the error be reported, just with no event sink.
                SMLogMgr.ReportandLog(ex, context == null ? null : context.Events);
                throw ex;
            }
            return plan;
        }

        /// <summary>
        /// The site failed over from and the site failed over to ("to" in the workflow data names
        /// the destination host; when both sites have the same host, "destination" names the
        /// storage set failed over to, as the client's status dialog reads them).
        /// </summary>
        internal static void GetSites(ISMWorkFlowEngine context, SMBCPlan plan, out SMSite siteFrom, out SMSite siteTo)
        {
            string strTo = SMWkFlowDataHelper.GetData(context, "to") as string;
            // In a storage-only failover both sites share one host, so the host cannot tell them
            // apart; the "destination" storage set picks the site failed over to instead.
            if (SMBCPlan.IsStorageOnlyFailover(plan))
                plan.GetStorageSites(SMWkFlowDataHelper.GetData(context, "destination") as string, out siteTo, out siteFrom);
            else
                plan.GetSites(strTo, out siteTo, out siteFrom);
            // As a fallback, the site whose host is named by "from" becomes the source and the
            // plan's other site becomes the destination.
            if (siteTo == null || siteFrom == null)
            {
                string strFrom = SMWkFlowDataHelper.GetData(context, "from") as string;
                plan.GetSites(strFrom, out siteFrom, out siteTo);
            }
            if (siteTo == null || siteFrom == null)
            {
                // The message names the "to" host even when the "from" lookup was the last one to
                // fail.
                throw new SMException(string.Format("The sites of the Business Continuance Plan: {0} could not be found for the host [{1}].", plan.strPlan, strTo));
            }
        }

        internal static SMReplicationMgr GetReplicationMgr(ISMWorkFlowEngine context)
        {
            // A manager stored under "replmgr" is reused. Otherwise a new one bound to the
            // engine's events is made for this call only and is not stored.
            SMReplicationMgr mgr = SMWkFlowDataHelper.GetData(context, "replmgr") as SMReplicationMgr;
            if (mgr == null)
            {
                mgr = new SMReplicationMgr(context.Events);
            }
            return mgr;
        }

        internal static List<SMMirrorId> GetMirrorIds(ISMWorkFlowEngine context, SMBCPlan plan)
        {
            string strSource = SMWkFlowDataHelper.GetData(context, "source") as string;
            string strDestination = SMWkFlowDataHelper.GetData(context, "destination") as string;
            // A plan without mirrors, or a "source" and "destination" filter that matches none,
            // yields an empty list, so callers can always loop over the result.
            if (plan.mirrors == null)
                return new List<SMMirrorId>();
            List<SMMirrorId> ids = plan.mirrors.GetMirrorIds(strSource, strDestination);
            return ids ?? new List<SMMirrorId>();
        }

        /// <summary>
        /// The result of a failed task: error status and the message of the exception.
        /// </summary>
        internal static SMBCOperationStatus Fail(ISMWorkFlowEngine context, SMBCOpResult res, Exception ex)
        {
            // Returning eError lets a caller set its own status and the result in one statement.
            res.eStatus = SMBCOperationStatus.eError;
            res.strMessage = SMBCMsgHandler.FormatEx(ex);
            SMLogMgr.ReportandLog(ex, context == null ? null : context.Events);
            return SMBCOperationStatus.eError;
        }

        /// <summary>
        /// Builds a task's preview text from the source and destination sites.
        /// </summary>
        internal delegate string PreviewText(SMSite siteFrom, SMSite siteTo);

        /// <summary>
        /// A preview: the text of what the task would do becomes its result; an error reading the
        /// plan becomes an error result.
        /// </summary>
        internal static void Preview(ISMWorkFlowEngine context, SMBCPlan plan, SMBCOpResult res, ref SMBCOperationStatus status, PreviewText text)
        {
            try
            {
                SMSite siteFrom = null;
                SMSite siteTo = null;
                // Everything runs inside the try, so a failure in the sites lookup or in the text
                // delegate itself ends as an error result, not an exception.
                GetSites(context, plan, out siteFrom, out siteTo);
                res.strMessage = text(siteFrom, siteTo);
                res.eStatus = SMBCOperationStatus.eSuccess;
                SMLogMgr.ReportandLog(res.strMessage, context.Events);
                // The activity's status, passed by reference, follows the result in both branches.
                status = res.eStatus;
            }
            catch (Exception ex)
            {
                status = Fail(context, res, ex);
            }
        }

        internal static void AddResult(SMBCSiteValidationResults res, SMBCOperationStatus status, string strResult, string strDescription)
        {
            // Appends one row to the validation results; rows are never merged.
            SMResultInfo info = new SMResultInfo();
            info.opStatus = status;
            info.strResult = strResult;
            info.strDescription = strDescription;
            res.listResults.Add(info);
        }

        /// <summary>
        /// Starts or stops the Exchange Information Store service of the host.
        /// </summary>
        internal static void SetStoreService(string strHost, bool bStart, ISMWFEngineEvents events)
        {
            // The service is controlled on the named host, or on the local machine (".") when no
            // host is given.
            using (ServiceController sc = new ServiceController("MSExchangeIS", string.IsNullOrEmpty(strHost) ? "." : strHost))
            {
                if (bStart)
                {
                    // A service already in the wanted state is neither started nor waited on.
                    if (sc.Status != ServiceControllerStatus.Running)
                    {
                        sc.Start();
                        // The wait is ten times nOffLineOnLineWait, in seconds, when that setting
                        // is positive, and 120 seconds otherwise; a setting of 30 gives 300
                        // seconds. A service that does not reach the state in time makes
                        // WaitForStatus throw, and the calling activity turns that into its
                        // result.
                        sc.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(SMBCConfigData.nOffLineOnLineWait > 0 ? SMBCConfigData.nOffLineOnLineWait * 10 : 120));
                    }
                }
                else if (sc.Status != ServiceControllerStatus.Stopped)
                {
                    sc.Stop();
                    sc.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(SMBCConfigData.nOffLineOnLineWait > 0 ? SMBCConfigData.nOffLineOnLineWait * 10 : 120));
                }
            }
            // Reported only after the service reached the wanted state or was found already in it.
            SMLogMgr.ReportandLog(string.Format("Exchange Information Store on {0} is {1}.", strHost, bStart ? "running" : "stopped"), events);
        }
    }

    public partial class SMBCValidateHost
    {
        /// <summary>
        /// Validation only reads the plan, the storage and the mirrors, so the preview runs it.
        /// </summary>
        void PreviewTask(ISMWorkFlowEngine context)
        {
            // A preview therefore also updates and saves the plan's validation outcome, exactly as
            // Execute does.
            Execute(context);
        }

        public virtual void Initialize(ISMWorkFlowEngine context)
        {
            this.wkContext = context;
            // The result object is created once here and registered as output; Execute clears and
            // refills it, so repeated runs reuse the same object.
            this.resValidation = new SMBCSiteValidationResults();
            this.resValidation.strSource = this.strTask;
            // Throws when the workflow holds no plan, so the engine's Initialize fails along with
            // it.
            this.plan = SMBCActivityHelper.GetPlan(context, this.strTask);
            SMWkFlowDataHelper.SetOutPut(context, SMEBcActivities._val_site, this.resValidation);
            this.status = SMBCOperationStatus.eInitialized;
        }

        /// <summary>
        /// Checks that the plan names both sites, that the destination site has LUNs, and that
        /// every mirror of the plan exists on the storage and is in a state a failover can use.
        /// </summary>
        public virtual void Execute(ISMWorkFlowEngine context)
        {
            using (SmLog log = new SmLog("SMBCExchangeLib::SMBCValidateHost::Execute"))
            {
                this.status = SMBCOperationStatus.eExecutionOn;
                // Clearing keeps rows from an earlier preview or run from mixing with this one.
                resValidation.listResults.Clear();
                try
                {
                    SMSite siteFrom = null;
                    SMSite siteTo = null;
                    SMBCActivityHelper.GetSites(context, plan, out siteFrom, out siteTo);
                    // GetSites either returns both sites or throws, so both sites are non-null
                    // here.
                    SMBCActivityHelper.AddResult(resValidation, SMBCOperationStatus.eSuccess, "Sites",
                        string.Format("Source site: {0}, destination site: {1}", siteFrom.host.strName, siteTo.host.strName));

                    List<SMLUNInitiators> luns = siteTo.GetLuns();
                    // No LUNs is a warning, not an error, and validation still goes on to check
                    // the mirrors.
                    if (luns == null || luns.Count <= 0)
                    {
                        SMBCActivityHelper.AddResult(resValidation, SMBCOperationStatus.eWarning, "LUNs",
                            "The destination site of the Business Continuance Plan has no LUNs.");
                    }
                    else
                    {
                        SMBCActivityHelper.AddResult(resValidation, SMBCOperationStatus.eSuccess, "LUNs",
                            string.Format("The destination site has {0} LUN(s).", luns.Count));
                    }

                    List<SMMirrorId> ids = SMBCActivityHelper.GetMirrorIds(context, plan);
                    List<SMSnapMirror> lstMirrors = null;
                    // The manager fills lstMirrors; a null list is treated as no mirrors.
                    SMBCActivityHelper.GetReplicationMgr(context).GetSnapMirrorInfo(ids, out lstMirrors);
                    foreach (SMSnapMirror mirror in lstMirrors ?? new List<SMSnapMirror>())
                    {
                        string strDesc = mirror.GetDescription();
                        SMLogMgr.ReportandLog(strDesc, context.Events);
                        // A mirror missing on the storage is an error. One that exists but is
                        // neither mirrored nor broken off is a warning. Mirrored or broken-off
                        // mirrors pass.
                        if (!mirror.bValidSnapMirror)
                        {
                            SMBCActivityHelper.AddResult(resValidation, SMBCOperationStatus.eError, "Mirror", "Mirror: [" + strDesc + "] does not exist.");
                        }
                        else if (mirror.eSnapMirrorState != SMMirrorState.SNAPMIRROR_STATESNAPMIRRORED &&
                                 mirror.eSnapMirrorState != SMMirrorState.SNAPMIRROR_STATEBBROKENOFF)
                        {
                            SMBCActivityHelper.AddResult(resValidation, SMBCOperationStatus.eWarning, "Mirror", "Mirror: [" + strDesc + "] is not in a mirrored state.");
                        }
                        else
                        {
                            SMBCActivityHelper.AddResult(resValidation, SMBCOperationStatus.eSuccess, "Mirror", "Mirror: [" + strDesc + "]");
                        }
                    }

                    bool bWarnings = false;
                    bool bErrors = false;
                    // The worst row decides: any error row makes the task an error, otherwise any
                    // warning row makes it a warning, otherwise it succeeds.
                    SMBCSiteValidationResults.Succedded(resValidation, out bWarnings, out bErrors);
                    resValidation.eStatus = bErrors ? SMBCOperationStatus.eError : (bWarnings ? SMBCOperationStatus.eWarning : SMBCOperationStatus.eSuccess);
                    resValidation.strMessage = "The Task: [" + strTask + "] completed" + (bErrors ? " with errors." : (bWarnings ? " with warnings." : " successfully."));
                    resValidation.timeValidation = DateTime.Now;
                    // The plan keeps the outcome of its last validation (the plans view shows it;
                    // a failover of a plan not validated Ok asks first).
                    plan.statusValidation = bErrors ? SmDrPlanValidationStatus.Error : (bWarnings ? SmDrPlanValidationStatus.Warning : SmDrPlanValidationStatus.Ok);
                    plan.validationTime = resValidation.timeValidation;
                    // The updated plan is passed back to SMBCPlanManager.CreateBCPlan, so the
                    // outcome outlasts this run.
                    SMBCPlanManager.CreateBCPlan(plan, true);
                    this.status = resValidation.eStatus;
                }
                catch (Exception ex)
                {
                    // A failure anywhere, including while saving the plan, ends as an error
                    // result, and the rows added so far stay in the list.
                    this.status = SMBCActivityHelper.Fail(context, resValidation, ex);
                }
            }
        }
    }

    public partial class SMBCConnectLuns
    {
        /// <summary>
        /// Tells which LUNs would be connected to which host; nothing is connected.
        /// </summary>
        void PreviewTask(ISMWorkFlowEngine context)
        {
            SMBCActivityHelper.Preview(context, plan, resLuns, ref status, delegate (SMSite siteFrom, SMSite siteTo)
            {
                // Lists each destination LUN as filer:path with its mount point, one per line; a
                // site without LUNs gives only the heading.
                string msg = "The following LUNs will be connected to [" + siteTo.host.strName + "]:\n";
                foreach (SMLUNInitiators lun in siteTo.GetLuns() ?? new List<SMLUNInitiators>())
                {
                    msg += lun.Filer + ":" + lun.FilerPath + " at " + lun.MountPoint + "\n";
                }
                return msg;
            });
        }

        public virtual void Initialize(ISMWorkFlowEngine context)
        {
            this.wkContext = context;
            this.resLuns = new SMBCLunConnectionResults();
            this.resLuns.strSource = this.strTask;
            this.plan = SMBCActivityHelper.GetPlan(context, this.strTask);
            SMWkFlowDataHelper.SetOutPut(context, SMEBcActivities._connect_luns, this.resLuns);
            this.status = SMBCOperationStatus.eInitialized;
        }

        /// <summary>
        /// Connects the LUNs of the destination site to the destination host through the storage
        /// agent.
        /// </summary>
        public virtual void Execute(ISMWorkFlowEngine context)
        {
            using (SmLog log = new SmLog("SMBCExchangeLib::SMBCConnectLuns::Execute"))
            {
                this.status = SMBCOperationStatus.eExecutionOn;
                try
                {
                    SMSite siteFrom = null;
                    SMSite siteTo = null;
                    SMBCActivityHelper.GetSites(context, plan, out siteFrom, out siteTo);
                    SMLunConnectParam param = new SMLunConnectParam();
                    // The LUNs connected are those of the destination site; the configured abort
                    // flag is passed along with them.
                    param.luns = siteTo.GetLuns() ?? new List<SMLUNInitiators>();
                    param.bAbortOnError = SMBCConfigData.bAbortOnError;
                    // With nothing to connect, the task ends as a warning before any storage call
                    // is made.
                    if (param.luns.Count <= 0)
                    {
                        resLuns.eStatus = SMBCOperationStatus.eWarning;
                        resLuns.strMessage = "The destination site of the Business Continuance Plan has no LUNs to connect.";
                        SMLogMgr.ReportandLog(resLuns.strMessage, context.Events);
                        this.status = resLuns.eStatus;
                        return;
                    }
                    // The storage manager is bound to the destination host, which is the host the
                    // LUNs are connected to.
                    SMBCStorageManager storageMgr = new SMBCStorageManager(siteTo.host.strName);
                    storageMgr.events = context.Events;
                    // The detailed per-LUN results are kept both on the activity and on its result
                    // object.
                    storageMgr.ConnectLuns(param, out resultsExLuns);
                    resLuns.resultsEx = resultsExLuns;
                    // Success requires results that all succeeded; getting no results at all
                    // counts as an error.
                    bool bOk = resultsExLuns != null && resultsExLuns.Succedded();
                    resLuns.eStatus = bOk ? SMBCOperationStatus.eSuccess : SMBCOperationStatus.eError;
                    resLuns.strMessage = resultsExLuns == null ? "Connecting the LUNs returned no results." : resultsExLuns.GetResultMessage();
                    SMLogMgr.ReportandLog(resLuns.strMessage, context.Events);
                    this.status = resLuns.eStatus;
                }
                catch (Exception ex)
                {
                    this.status = SMBCActivityHelper.Fail(context, resLuns, ex);
                }
            }
        }
    }

    public partial class SMBCCleanup
    {
        /// <summary>
        /// Tells what would be cleaned up on the destination site; nothing is changed.
        /// </summary>
        void PreviewTask(ISMWorkFlowEngine context)
        {
            SMBCActivityHelper.Preview(context, plan, resultsCleanup, ref status, delegate (SMSite siteFrom, SMSite siteTo)
            {
                // A standalone destination has no cluster resource group, so the preview says
                // there is nothing to take offline.
                if (siteTo.host.eHostType == SMHostType.StandAlone)
                    return "The destination host [" + siteTo.host.strName + "] is a standalone server. There are no cluster resources to clean up.";
                return "The resource group [" + SMBCPlan.GetSiteExchangeName(siteTo, plan) + "] on [" + siteTo.host.strName + "] will be taken offline.";
            });
        }

        public virtual void Initialize(ISMWorkFlowEngine context)
        {
            this.wkContext = context;
            this.resultsCleanup = new SMBCCleanupResults();
            this.resultsCleanup.strSource = this.strTask;
            this.plan = SMBCActivityHelper.GetPlan(context, this.strTask);
            SMWkFlowDataHelper.SetOutPut(context, SMEBcActivities._cleanup_site, this.resultsCleanup);
            this.status = SMBCOperationStatus.eInitialized;
        }

        /// <summary>
        /// Prepares the destination site: on a clustered destination the Exchange resource group
        /// of the plan is taken offline; a standalone destination has no cluster resources to
        /// clean up.
        /// </summary>
        public virtual void Execute(ISMWorkFlowEngine context)
        {
            using (SmLog log = new SmLog("SMBCExchangeLib::SMBCCleanup::Execute"))
            {
                this.status = SMBCOperationStatus.eExecutionOn;
                try
                {
                    SMSite siteFrom = null;
                    SMSite siteTo = null;
                    SMBCActivityHelper.GetSites(context, plan, out siteFrom, out siteTo);
                    if (siteTo.host.eHostType == SMHostType.StandAlone)
                    {
                        resultsCleanup.strMessage = "The destination host [" + siteTo.host.strName + "] is a standalone server. There are no cluster resources to clean up.";
                    }
                    else
                    {
                        // The group name comes from the plan for the destination site and is kept
                        // in strBcResGroup.
                        strBcResGroup = SMBCPlan.GetSiteExchangeName(siteTo, plan);
                        SMWMIResGroupWrapper wrapper = new SMWMIResGroupWrapper(siteTo.host.strName);
                        System.Management.ManagementObjectSearcher searcher = SmWmiConnection.GetSearcher(
                            SMWmiQueries._scope_cluster(siteTo.host.strName), string.Format(SMWmiQueries._wql_resgroupexist, strBcResGroup));
                        // The group is taken offline only when the destination cluster has a group
                        // of that name, so a missing group still ends in success.
                        if (searcher.Get().Count > 0)
                        {
                            SMLogMgr.ReportandLog("Taking the resource group [" + strBcResGroup + "] offline.", context.Events);
                            // The wait setting is handed to the offline call as its timeout value.
                            wrapper.OfflineResourceGroup(strBcResGroup, (uint)SMBCConfigData.nOffLineOnLineWait);
                        }
                        resultsCleanup.strMessage = "The destination site [" + siteTo.host.strName + "] is cleaned up.";
                    }
                    // Both branches end in success; only an exception from WMI or from the offline
                    // call makes this task fail.
                    resultsCleanup.eStatus = SMBCOperationStatus.eSuccess;
                    SMLogMgr.ReportandLog(resultsCleanup.strMessage, context.Events);
                    this.status = resultsCleanup.eStatus;
                }
                catch (Exception ex)
                {
                    this.status = SMBCActivityHelper.Fail(context, resultsCleanup, ex);
                }
            }
        }
    }

    public partial class SMBCOfflineEx
    {
        /// <summary>
        /// Tells which Exchange would be taken offline; nothing is changed.
        /// </summary>
        void PreviewTask(ISMWorkFlowEngine context)
        {
            SMBCActivityHelper.Preview(context, plan, resultsOfflineEx, ref status, delegate (SMSite siteFrom, SMSite siteTo)
            {
                // Offline applies to the source host, unlike the other tasks, which act on the
                // destination.
                return "Exchange on [" + siteFrom.host.strName + "] will be taken offline.";
            });
        }

        public virtual void Initialize(ISMWorkFlowEngine context)
        {
            this.wkContext = context;
            this.resultsOfflineEx = new SMBCExOfflineResults();
            this.resultsOfflineEx.strSource = this.strTask;
            this.plan = SMBCActivityHelper.GetPlan(context, this.strTask);
            SMWkFlowDataHelper.SetOutPut(context, SMEBcActivities._offline_exchange, this.resultsOfflineEx);
            this.status = SMBCOperationStatus.eInitialized;
        }

        /// <summary>
        /// Takes Exchange offline on the source host. The source site may be down in a disaster,
        /// so a source that cannot be reached is a warning, not an error.
        /// </summary>
        public virtual void Execute(ISMWorkFlowEngine context)
        {
            using (SmLog log = new SmLog("SMBCExchangeLib::SMBCOfflineEx::Execute"))
            {
                this.status = SMBCOperationStatus.eExecutionOn;
                SMSite siteFrom = null;
                SMSite siteTo = null;
                try
                {
                    // Failing to find the sites is a plan problem and is still an error; only the
                    // service step below is allowed to fail softly.
                    SMBCActivityHelper.GetSites(context, plan, out siteFrom, out siteTo);
                }
                catch (Exception ex)
                {
                    this.status = SMBCActivityHelper.Fail(context, resultsOfflineEx, ex);
                    return;
                }
                try
                {
                    // Stops the Information Store on the source host and waits for it to stop.
                    SMBCActivityHelper.SetStoreService(siteFrom.host.strName, false, context.Events);
                    resultsOfflineEx.eStatus = SMBCOperationStatus.eSuccess;
                    resultsOfflineEx.strMessage = "Exchange on [" + siteFrom.host.strName + "] is offline.";
                }
                catch (Exception ex)
                {
                    // Any failure while stopping the service, including an unreachable host,
                    // leaves a warning with the exception's message added. A warning is not a
                    // failed state, so the workflow goes on even when this activity aborts on
                    // error.
                    resultsOfflineEx.eStatus = SMBCOperationStatus.eWarning;
                    resultsOfflineEx.strMessage = "Exchange on [" + siteFrom.host.strName + "] could not be taken offline; the source site may be down.\n" + ex.Message;
                }
                SMLogMgr.ReportandLog(resultsOfflineEx.strMessage, context.Events);
                this.status = resultsOfflineEx.eStatus;
            }
        }
    }

    partial class SMBCReInstateExchange
    {
        /// <summary>
        /// Tells how Exchange would be brought up on the destination; nothing is changed.
        /// </summary>
        void PreviewTask(ISMWorkFlowEngine context)
        {
            SMBCActivityHelper.Preview(context, plan, resEx, ref status, delegate (SMSite siteFrom, SMSite siteTo)
            {
                // Makes the same choice as Execute, so the preview names the action the run would
                // take.
                if (SMBCStrategyManager.GetExRecreationStrategy(plan) is SMEx03ReCreationStrategy && siteTo.host.eHostType != SMHostType.StandAlone)
                    return "The Exchange 2003 cluster resources will be recreated on [" + siteTo.host.strName + "].";
                return "The Exchange Information Store will be started on [" + siteTo.host.strName + "].";
            });
        }

        public virtual void Initialize(ISMWorkFlowEngine context)
        {
            this.wkContext = context;
            this.resEx = new SMBCExReInstationResults();
            this.resEx.strSource = this.strTask;
            this.plan = SMBCActivityHelper.GetPlan(context, this.strTask);
            SMWkFlowDataHelper.SetOutPut(context, SMEBcActivities._reinst_ex, this.resEx);
            this.status = SMBCOperationStatus.eInitialized;
        }

        /// <summary>
        /// Brings Exchange up on the destination host with the plan's recreation strategy: the
        /// Exchange 2003 cluster resources are recreated; otherwise the Information Store of the
        /// destination is started over the connected LUNs.
        /// </summary>
        public virtual void Execute(ISMWorkFlowEngine context)
        {
            using (SmLog log = new SmLog("SMBCExchangeLib::SMBCReInstateExchange::Execute"))
            {
                this.status = SMBCOperationStatus.eExecutionOn;
                try
                {
                    SMSite siteFrom = null;
                    SMSite siteTo = null;
                    SMBCActivityHelper.GetSites(context, plan, out siteFrom, out siteTo);
                    ISMStrategy strategy = SMBCStrategyManager.GetExRecreationStrategy(plan);
                    // Only the Exchange 2003 recreation strategy on a clustered destination
                    // rebuilds cluster resources. A standalone destination, or any other strategy,
                    // starts the Information Store service instead.
                    if (strategy is SMEx03ReCreationStrategy && siteTo.host.eHostType != SMHostType.StandAlone)
                    {
                        SMLogMgr.ReportandLog("Recreating the Exchange 2003 cluster resources on [" + siteTo.host.strName + "].", context.Events);
                        SMExch03Wrapper wrapper = new SMExch03Wrapper(siteTo.host.strName);
                        // The recreation is driven by the plan's Exchange 2003 data and the
                        // destination site's Exchange name, with progress going to the engine's
                        // events.
                        wrapper.RecreateExch2003Resources(plan.smAppData.ex03Data, SMBCPlan.GetSiteExchangeName(siteTo, plan), null, context.Events);
                    }
                    else
                    {
                        SMBCActivityHelper.SetStoreService(siteTo.host.strName, true, context.Events);
                    }
                    // Success is set only when the recreation or the service start returned
                    // without throwing.
                    resEx.eStatus = SMBCOperationStatus.eSuccess;
                    resEx.strMessage = "Exchange is available on [" + siteTo.host.strName + "].";
                    SMLogMgr.ReportandLog(resEx.strMessage, context.Events);
                    this.status = resEx.eStatus;
                }
                catch (Exception ex)
                {
                    this.status = SMBCActivityHelper.Fail(context, resEx, ex);
                }
            }
        }
    }

    public partial class SMBCRestore
    {
        /// <summary>
        /// Tells which volumes would be restored from which snapshot; nothing is restored.
        /// </summary>
        void PreviewTask(ISMWorkFlowEngine context)
        {
            SMBCActivityHelper.Preview(context, plan, resRestore, ref status, delegate (SMSite siteFrom, SMSite siteTo)
            {
                List<SMSnapMirror> lstMirrors = null;
                // The mirror query runs inside the text delegate, so a storage failure here
                // becomes the preview's error result.
                SMBCActivityHelper.GetReplicationMgr(context).GetSnapMirrorInfo(SMBCActivityHelper.GetMirrorIds(context, plan), out lstMirrors);
                string msg = "The following volumes will be restored:\n";
                foreach (SMSnapMirror mirror in lstMirrors ?? new List<SMSnapMirror>())
                {
                    // A mirror with no transferred snapshot is shown with "(no snapshot)"; Execute
                    // skips such mirrors.
                    msg += mirror.strDestinationLocation + " from " + (string.IsNullOrEmpty(mirror.strSourceSnapshot) ? "(no snapshot)" : mirror.strSourceSnapshot) + "\n";
                }
                return msg;
            });
        }

        public virtual void Initialize(ISMWorkFlowEngine context)
        {
            this.wkContext = context;
            this.resRestore = new SMBCRestoreResults();
            this.resRestore.strSource = this.strTask;
            this.plan = SMBCActivityHelper.GetPlan(context, this.strTask);
            SMWkFlowDataHelper.SetOutPut(context, SMEBcActivities._restore_bkup, this.resRestore);
            this.status = SMBCOperationStatus.eInitialized;
        }

        /// <summary>
        /// Restores every destination volume of the plan's mirrors to the last snapshot the mirror
        /// transferred, so the data on the destination is the consistent mirrored copy.
        /// </summary>
        public virtual void Execute(ISMWorkFlowEngine context)
        {
            using (SmLog log = new SmLog("SMBCExchangeLib::SMBCRestore::Execute"))
            {
                this.status = SMBCOperationStatus.eExecutionOn;
                try
                {
                    List<SMMirrorId> ids = SMBCActivityHelper.GetMirrorIds(context, plan);
                    List<SMSnapMirror> lstMirrors = null;
                    SMBCActivityHelper.GetReplicationMgr(context).GetSnapMirrorInfo(ids, out lstMirrors);
                    SMRestoreData data = new SMRestoreData();
                    data.bAbortOnError = SMBCConfigData.bAbortOnError;
                    foreach (SMSnapMirror mirror in lstMirrors ?? new List<SMSnapMirror>())
                    {
                        // A mirror that does not exist, or that has no source snapshot, is
                        // reported and skipped rather than counted as an error.
                        if (!mirror.bValidSnapMirror || string.IsNullOrEmpty(mirror.strSourceSnapshot))
                        {
                            SMLogMgr.ReportandLog("Mirror: [" + mirror.GetDescription() + "] has no snapshot to restore from.", context.Events);
                            continue;
                        }
                        // The destination location is split on colons: "filer1:vol1" gives storage
                        // system filer1 and volume vol1. With no colon, the storage system is
                        // empty and the whole text is the volume; with several colons, the first
                        // and last parts are used.
                        string[] parts = mirror.strDestinationLocation.Split(':');
                        SMVolumeSnapshotInfo info = new SMVolumeSnapshotInfo();
                        info.strStorageSystem = parts.Length > 1 ? parts[0] : string.Empty;
                        info.strVolume = parts[parts.Length - 1];
                        info.strSnapshot = mirror.strSourceSnapshot;
                        data.lstVolSnapShotInfo.Add(info);
                    }
                    // With nothing to restore, the task is a warning and no storage call is made.
                    if (data.lstVolSnapShotInfo.Count <= 0)
                    {
                        resRestore.eStatus = SMBCOperationStatus.eWarning;
                        resRestore.strMessage = "There is no volume of the Business Continuance Plan to restore.";
                    }
                    else
                    {
                        // This storage manager is created without a host name, unlike the one used
                        // for the LUN connection.
                        SMBCStorageManager storageMgr = new SMBCStorageManager();
                        storageMgr.events = context.Events;
                        List<SmSnapshotRestoreResult> lstResults = null;
                        storageMgr.VolumeSnapRestore(data, out lstResults);
                        bool bErrors = false;
                        string msg = string.Empty;
                        foreach (SmSnapshotRestoreResult res in lstResults ?? new List<SmSnapshotRestoreResult>())
                        {
                            // OK and NOP both count as success; any other status makes the whole
                            // task an error. Each volume gets one line naming its outcome or its
                            // error text.
                            bool bOk = res.status == SmSdOpStatus.OK || res.status == SmSdOpStatus.NOP;
                            bErrors |= !bOk;
                            msg += string.Format("{0}:{1} restored from {2}: {3}\n", res.strStorageSystemName, res.strVolumeName, res.strSnapshotName,
                                bOk ? "OK" : res.strErrDescription);
                        }
                        // A restore that returned no results ends as success with an empty
                        // message.
                        resRestore.eStatus = bErrors ? SMBCOperationStatus.eError : SMBCOperationStatus.eSuccess;
                        resRestore.strMessage = msg;
                    }
                    SMLogMgr.ReportandLog(resRestore.strMessage, context.Events);
                    this.status = resRestore.eStatus;
                }
                catch (Exception ex)
                {
                    this.status = SMBCActivityHelper.Fail(context, resRestore, ex);
                }
            }
        }
    }
}
