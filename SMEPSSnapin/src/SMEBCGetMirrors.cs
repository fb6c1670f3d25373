/*
 * Implements a PowerShell cmdlet that reports SnapMirror status for a set of mirrors obtained
 * through a business continuance server. ProcessRecord first calls ValidateInput. That method
 * connects an SMBCPSAgent to BcServer, registers a callback sink, and resolves lstMirrors either
 * straight from the Mirrors parameter or from the mirrors of a matching plan on that server.
 * Depending on the result, the user is asked to confirm through ShouldContinue or ShouldProcess.
 * Invoke then queries the agent's replication interface and writes a status summary and a
 * per-mirror info list. The agent is kept in a field so that StopProcessing can release it through
 * Dispose.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.Management.Automation;

using System.Windows.Forms;

using SMBCInterfaces;
using SMUIBaseLib = SMBCServiceProxy;
using DRSMEUIBase = SMBCServiceProxy;
using System.ServiceModel;

using SMEUICommon;
using SMEStrings;

namespace SMEPSSnapin
{
    [Cmdlet(VerbsCommon.Get, "mirrors", SupportsShouldProcess = true)]
    public class SMEBCGetMirrors : Cmdlet, IDisposable
    {
        /// <summary>
        /// Makes Dispose run its release logic once; it is set in a finally block, so it becomes
        /// true even when releasing the agent throws.
        /// </summary>
        protected bool bDisposed = false;

        /// <summary>
        /// Created anew in each ValidateInput call for BcServer; its iBCConfig interface serves
        /// plan lookup and its iBCRepl interface serves the mirror query. Dispose releases it and
        /// sets it to null.
        /// </summary>
        public SMBCPSAgent agent;
        /// <summary>
        /// Callback object built around this cmdlet and registered with the agent during
        /// validation.
        /// </summary>
        public ISMBusinessContinuanceCallback sink = null;
        /// <summary>
        /// Set to the matching plan when BcPlan is given; when more than one plan matches, the last
        /// one in the server's list is kept.
        /// </summary>
        public SMBCPlan plan = null;

        public List<SMSnapMirror> lstMirrorStatus = null;
        /// <summary>
        /// Mirror ids passed to the replication query; reset to null at the start of validation and
        /// only filled once the connection steps succeed.
        /// </summary>
        public List<SMMirrorId> lstMirrors = null;

        /// <summary>
        /// Single backing store for every parameter below; the properties only read and write its
        /// fields.
        /// </summary>
        public SMBCFailoverInfo drInfo = new SMBCFailoverInfo();

        /// <summary>
        /// Compared case-insensitively with each plan's application name; read only when BcPlan is
        /// set, and a null value there makes ToLower throw, which turns validation into a false
        /// result.
        /// </summary>
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
        [Alias("exsvr")]
        public string ExchServer
        {
            get
            {
                return drInfo.strEx;
            }
            set
            {
                drInfo.strEx = value;
            }
        }

        /// <summary>
        /// Server the agent connects to; also the target named in the ShouldProcess prompt and in
        /// the plan lookup messages.
        /// </summary>
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
        [Alias("drsvr")]
        public string BcServer
        {
            get
            {
                return drInfo.strTo;
            }
            set
            {
                drInfo.strTo = value;
            }
        }

        /// <summary>
        /// When null or empty, plan lookup is skipped and Mirrors alone decides which mirrors are
        /// queried.
        /// </summary>
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
        [Alias("plan")]
        public string BcPlan
        {
            get
            {
                return drInfo.strPlan;
            }
            set
            {
                drInfo.strPlan = value;
            }
        }

        /// <summary>
        /// Passed to the matched plan's mirror set to pick mirror ids; not read when no plan is
        /// given.
        /// </summary>
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
        [Alias("to")]
        public string FailoverTo
        {
            get
            {
                return drInfo.strDestination;
            }
            set
            {
                drInfo.strDestination = value;
            }
        }

        /// <summary>
        /// Read only when BcPlan is empty, where SMMirrorId.GetMirrorIds converts it to ids.
        /// </summary>
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
        [Alias("ms")]
        public string[] Mirrors
        {
            get
            {
                return drInfo.mirrors;
            }
            set
            {
                drInfo.mirrors = value;
            }
        }

        ~SMEBCGetMirrors()
        {
        }

        /// <summary>
        /// Exceptions from agent.Dispose are swallowed, and because the flag is set in finally, a
        /// second call returns at once whether or not the first succeeded.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (bDisposed == true)
                    return;

                if (agent != null)
                {
                    agent.Dispose();
                    agent = null;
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

        protected override void BeginProcessing()
        {
            WriteVerbose(StringTable.GetString("SMEPSSNAPIN_GETSTATMIRRORS_970"));
        }

        /// <summary>
        /// Connects to BcServer and resolves lstMirrors, returning true on success, while progress
        /// and errors are collected in strLog for ProcessRecord to write out. With an empty BcPlan
        /// it returns true straight after connecting. Otherwise it fetches all plans from BcServer
        /// and requires one whose plan name and application name equal BcPlan and ExchServer,
        /// ignoring case.
        /// </summary>
        public bool ValidateInput(out List<string> strLog)
        {
            strLog = new List<string>();
            // Cleared first so a list from an earlier record is not reused if this call fails.
            lstMirrors = null;

            try
            {
                WriteVerbose(StringTable.GetString("SMEPSSNAPIN_VALIDATINGINPU_771"));

                string strErrString;

                // A branding failure is only written to the debug stream and does not fail
                // validation; on success the returned string goes into the log.
                try
                {
                    WriteDebug(StringTable.GetString("SMEPSSNAPIN_SETTINGBRANDIN_891"));
                    strErrString = SMEKeyStrings.SetBranding(false);
                    WriteDebug(StringTable.GetString("SMEPSSNAPIN_SETTINGBRANDIN_892"));
                    strLog.Add(strErrString);
                }
                catch (Exception e)
                {
                    WriteDebug(e.Message);
                }

                sink = new SMEBCSink(this);

                // Initialize runs before the sink is registered and before iBCConfig or iBCRepl
                // are used here and in Invoke.
                agent = new SMBCPSAgent(BcServer);
                agent.Initialize();

                agent.RegisterBcEventSink(sink);

                if (string.IsNullOrEmpty(BcPlan))
                {
                    lstMirrors = SMMirrorId.GetMirrorIds(Mirrors);

                    return true;
                }

                WriteVerbose(String.Format(StringTable.GetString("SMEPSSNAPIN_RETRIEVINGBUSI_235"), BcServer));

                List<SMBCPlan> lstPlans = null;

                agent.iBCConfig.GetBCPlans(out lstPlans);

                // A null plan list ends validation with an InvalidArgument error naming BcServer.
                if (lstPlans == null)
                {
                    strErrString = String.Format(StringTable.GetString("SMEPSSNAPIN_ERRORNOBUSINES_344"), BcServer);
                    ThrowTerminatingError(new ErrorRecord(new Exception(strErrString), SMEPSErrors.INPUT_INVALID, ErrorCategory.InvalidArgument, this));

                    return false;
                }

                WriteVerbose(String.Format(StringTable.GetString("SMEPSSNAPIN_RETRIEVINGBUSI_234"), BcServer));

                bool bPlanValid = false;

                WriteDebug(StringTable.GetString("SMEPSSNAPIN_ITERATINGTHROU_583"));

                foreach (SMBCPlan p in lstPlans)
                {
                    WriteVerbose(String.Format(StringTable.GetString("SMEPSSNAPIN_BUSINESSCONTIN_304"), p.strPlanPath));

                    // Example: BcPlan "Plan1" with ExchServer "ex01" matches a plan whose strPlan
                    // is "PLAN1" and strAppName is "EX01"; the loop keeps going after a match.
                    if (p.strPlan.ToLower() == BcPlan.ToLower() && p.strAppName.ToLower() == ExchServer.ToLower())
                    {
                        WriteDebug(String.Format(StringTable.GetString("SMEPSSNAPIN_0ISVALID_240"), p.strPlanPath));
                        bPlanValid = true;
                        plan = p;
                    }
                }

                if (bPlanValid == false)
                {
                    strErrString = String.Format(StringTable.GetString("SMEPSSNAPIN_ERRORBUSINESSC_237"), BcPlan, ExchServer, BcServer);
                    ThrowTerminatingError(new ErrorRecord(new Exception(strErrString), SMEPSErrors.INPUT_INVALID, ErrorCategory.InvalidArgument, this));

                    return false;
                }

                // Mirror ids come from the matched plan's mirror set, selected by FailoverTo.
                lstMirrors = plan.mirrors.GetMirrorIds(FailoverTo);

                return true;
            }
            catch (Exception e)
            {
                // Any exception in the try, including the one ThrowTerminatingError raises above,
                // ends here: its formatted text is added to the log and false is returned.
                strLog.Add(StringTable.GetString("SMEPSSNAPIN_ANERROROCCURED_270") + SMBCMsgHandler.FormatEx(e));

                return false;
            }
            finally
            {
                WriteVerbose(StringTable.GetString("SMEPSSNAPIN_VALIDATINGINPU_770"));
            }
        }

        /// <summary>
        /// Runs once per input record. A failed validation leads to a ShouldContinue prompt, and
        /// answering yes goes straight on to Invoke without a ShouldProcess check. A successful one
        /// asks ShouldProcess, so -WhatIf and -Confirm take effect only on that path.
        /// </summary>
        protected override void ProcessRecord()
        {
            try
            {
                WriteVerbose(StringTable.GetString("SMEPSSNAPIN_GETSTATMIRRORS_971"));

                List<string> strLog;

                bool bStatus = ValidateInput(out strLog);

                // The log is written whether or not validation succeeded.
                WriteObject(strLog);

                if (bStatus == false)
                {
                    if (ShouldContinue(StringTable.GetString("SMEPSSNAPIN_PLEASECHECKTHE_859"),
                        StringTable.GetString("SMEPSSNAPIN_SNAPMANAGERFOR_860")) == false)
                    {
                        ThrowTerminatingError(new ErrorRecord(new Exception(StringTable.GetString("SMEPSSNAPIN_INPUTNOTVALID_437")),
                                                              SMEPSErrors.INPUT_INVALID,
                                                              ErrorCategory.InvalidArgument,
                                                              this));
                        return;
                    }
                    else
                        WriteVerbose(StringTable.GetString("SMEPSSNAPIN_THEOPERATIONWI_961"));
                }
                else  //  Validation succeeded
                {
                    WriteObject(StringTable.GetString("SMEPSSNAPIN_THEINPUTPARAME_723"));

                    if (ShouldProcess(BcServer, StringTable.GetString("SMEPSSNAPIN_GETSTATMIRRORS_970")) == false)
                    {
                        ThrowTerminatingError(new ErrorRecord(new Exception(StringTable.GetString("SMEPSSNAPIN_THECMDLETWASCA_615")),
                                                              StringTable.GetString("SMEPSSNAPIN_OPERATIONCANCE_616"),
                                                              ErrorCategory.OperationStopped,
                                                              StringTable.GetString("SMEPSSNAPIN_GETSTATMIRRORS_970")));
                        return;
                    }
                    else
                        WriteVerbose(StringTable.GetString("SMEPSSNAPIN_PROCEEDINGWITH_972"));
                }

                // Reached on both confirmation paths; after a failed validation lstMirrors can
                // still be null here.
                Invoke();
            }
            catch (Exception e)
            {
                // Every exception from this method, including those raised by
                // ThrowTerminatingError above, is reported here as a non-terminating error.
                String exceptionMsg = String.Format(StringTable.GetString("SMEPSSNAPIN_ANERROROCCURED_973"), SMBCMsgHandler.FormatEx(e));
                WriteError(new ErrorRecord(new Exception(exceptionMsg),
                                                         StringTable.GetString("SMEPSSNAPIN_ANERROROCCURED_973"),
                                                         ErrorCategory.InvalidResult,
                                                         this));
            }
        }

        /// <summary>
        /// Queries status for lstMirrors and writes, in order, the operation status summary for
        /// SMMirOp.getmirror, a newline, and the SMMirrorInfo list built from the returned status.
        /// </summary>
        void Invoke()
        {
            List<SMSnapMirror> lstStatus = null;

            try
            {
                WriteObject(StringTable.GetString("SMEPSSNAPIN_EXECUTINGGETST_975"));

                agent.iBCRepl.GetSnapMirrorInfo(lstMirrors, out lstStatus);

                WriteObject(SMOpsHelper.GetSnapMirrorOperationStatus(SMMirOp.getmirror, lstStatus));
                WriteObject(Environment.NewLine);

                List<SMMirrorInfo> lstInfo = SMMirrorInfo.GetMirrorInfoList(lstStatus);

                WriteObject(lstInfo);
            }
            catch (Exception e)
            {
                String exceptionMsg = String.Format(StringTable.GetString("SMEPSSNAPIN_ANERROROCCURED_973"), SMBCMsgHandler.FormatEx(e));
                WriteError(new ErrorRecord(new Exception(exceptionMsg),
                                                          "get-mirrors",
                                                          ErrorCategory.InvalidResult,
                                                          this));

                // Whatever status the query produced is still emitted; it stays null if the call
                // did not assign it.
                WriteObject(lstStatus);
            }
        }

        protected override void StopProcessing()
        {
            try
            {
                WriteVerbose(StringTable.GetString("SMEPSSNAPIN_GETSTATMIRRORS_974"));
            }
            catch (Exception)
            {
            }
            finally
            {
                // Dispose runs in finally, so the agent is released even if writing the verbose
                // message fails.
                Dispose();
            }
        }
    }
}
