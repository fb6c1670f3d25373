/*
 * Implements a PowerShell cmdlet that releases SnapMirror relationships for mirrors chosen either
 * directly by name or through a business continuance plan. ProcessRecord calls ValidateInput,
 * which connects an SMBCPSAgent to BcServer, registers a callback sink and fills lstMirrors.
 * ProcessRecord then gets the user's confirmation and calls Invoke. Invoke asks the agent's
 * replication interface to release those mirrors, then writes the operation status and a
 * per-mirror info list. State flows between the steps only through fields: agent, plan and
 * lstMirrors are set during validation and read by Invoke. StopProcessing disposes the agent, and
 * Dispose guards against releasing it twice.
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
    /// <summary>
    /// SupportsShouldProcess enables -WhatIf and -Confirm for the release. Both the path where
    /// validation succeeds and the continue path ask ShouldProcess before Invoke runs.
    /// </summary>
    [Cmdlet("release", "mirrors", SupportsShouldProcess = true)]
    public class SMEBCRelease : Cmdlet, IDisposable
    {
        /// <summary>
        /// Set in Dispose's finally block, so later Dispose calls return at once even if the first
        /// one failed.
        /// </summary>
        protected bool bDisposed = false;

        /// <summary>
        /// Built in every ValidateInput call for BcServer; iBCConfig supplies plans and iBCRepl
        /// performs the release. Dispose releases it and sets it to null.
        /// </summary>
        public SMBCPSAgent agent;
        public ISMBusinessContinuanceCallback sink = null;
        /// <summary>
        /// Holds the matching plan when BcPlan is given; if several plans match, the last one
        /// listed by the server wins.
        /// </summary>
        public SMBCPlan plan = null;

        public List<SMSnapMirror> lstMirrorStatus = null;
        /// <summary>
        /// Ids handed to ReleaseMirrors; reset to null when validation starts and only assigned
        /// once the connection steps succeed.
        /// </summary>
        public List<SMMirrorId> lstMirrors = null;

        /// <summary>
        /// All parameters below read and write fields of this one object rather than their own
        /// storage.
        /// </summary>
        public SMBCFailoverInfo drInfo = new SMBCFailoverInfo();

        /// <summary>
        /// Matched against each plan's application name, ignoring case; read only when BcPlan is
        /// set, and a null value there throws inside ValidateInput, which then returns false.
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
        /// Server the agent connects to; also the target shown in both ShouldProcess prompts and in
        /// plan lookup messages.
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
        /// Null or empty skips the plan lookup, leaving Mirrors to decide what is released.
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
        /// Selects mirror ids from the matched plan's mirror set; not read without a plan.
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
        /// Read only when BcPlan is empty; SMMirrorId.GetMirrorIds turns these names into ids.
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

        ~SMEBCRelease()
        {
        }

        /// <summary>
        /// Swallows any exception from agent.Dispose, and setting the flag in finally makes
        /// repeated calls harmless.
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
            WriteVerbose(StringTable.GetString("SMEPSSNAPIN_RELEASEMIRRORS_976"));
        }

        /// <summary>
        /// Connects to BcServer and resolves lstMirrors, returning true on success; messages for
        /// ProcessRecord to write out are collected in strLog. An empty BcPlan returns true right
        /// after connecting. Otherwise the server's plans are fetched and one must match both
        /// BcPlan and ExchServer, ignoring case, or validation fails.
        /// </summary>
        public bool ValidateInput(out List<string> strLog)
        {
            strLog = new List<string>();
            // Cleared first so a failed call does not leave the list from an earlier record in
            // place.
            lstMirrors = null;

            try
            {
                WriteVerbose(StringTable.GetString("SMEPSSNAPIN_VALIDATINGINPU_771"));

                string strErrString;

                // Branding errors go only to the debug stream and do not fail validation; a
                // successful call adds its returned string to the log.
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

                agent = new SMBCPSAgent(BcServer);
                // Initialize runs before registering the sink and before iBCConfig or iBCRepl are
                // touched, both here and in Invoke.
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

                // A null list means no plans came back, which ends validation with an
                // InvalidArgument error naming BcServer.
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

                    // Example: BcPlan "Plan1" and ExchServer "ex01" match a plan with strPlan
                    // "PLAN1" and strAppName "EX01"; the loop goes on scanning after the match.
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

                // Release targets come from the matched plan's mirror set filtered by FailoverTo.
                lstMirrors = plan.mirrors.GetMirrorIds(FailoverTo);

                return true;
            }
            catch (Exception e)
            {
                // Catches every exception from the try, including the one ThrowTerminatingError
                // raises above; the formatted text is logged and false is returned.
                strLog.Add(StringTable.GetString("SMEPSSNAPIN_ANERROROCCURED_270") + SMBCMsgHandler.FormatEx(e));

                return false;
            }
            finally
            {
                WriteVerbose(StringTable.GetString("SMEPSSNAPIN_VALIDATINGINPU_770"));
            }
        }

        /// <summary>
        /// Runs once per input record and writes the validation log before any confirmation.
        /// Exceptions thrown here, including those raised by ThrowTerminatingError, are caught at
        /// the end and reported as a non-terminating error, so the record's failure does not stop
        /// the pipeline.
        /// </summary>
        protected override void ProcessRecord()
        {
            try
            {
                WriteVerbose(StringTable.GetString("SMEPSSNAPIN_RELEASEMIRRORS_977"));

                List<string> strLog;

                bool bStatus = ValidateInput(out strLog);

                // The log is emitted whether validation passed or failed.
                WriteObject(strLog);

                if (bStatus == false)
                {
                    // Answering yes goes on to release despite failed validation, after the same
                    // ShouldProcess confirmation that the success path requires.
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
                    {
                        WriteVerbose(StringTable.GetString("SMEPSSNAPIN_THEOPERATIONWI_961"));

                        if (ShouldProcess(BcServer, StringTable.GetString("SMEPSSNAPIN_RELEASEMIRRORS_976")) == false)
                        {
                            ThrowTerminatingError(new ErrorRecord(new Exception(StringTable.GetString("SMEPSSNAPIN_THECMDLETWASCA_615")),
                                                                  StringTable.GetString("SMEPSSNAPIN_OPERATIONCANCE_616"),
                                                                  ErrorCategory.OperationStopped,
                                                                  StringTable.GetString("SMEPSSNAPIN_RELEASEMIRRORS_976")));
                            return;
                        }
                    }
                }
                else  //  Validation succeeded
                {
                    WriteObject(StringTable.GetString("SMEPSSNAPIN_THEINPUTPARAME_723"));

                    if (ShouldProcess(BcServer, StringTable.GetString("SMEPSSNAPIN_RELEASEMIRRORS_976")) == false)
                    {
                        ThrowTerminatingError(new ErrorRecord(new Exception(StringTable.GetString("SMEPSSNAPIN_THECMDLETWASCA_615")),
                                                              StringTable.GetString("SMEPSSNAPIN_OPERATIONCANCE_616"),
                                                              ErrorCategory.OperationStopped,
                                                              StringTable.GetString("SMEPSSNAPIN_RELEASEMIRRORS_976")));
                        return;
                    }
                    else
                        WriteVerbose(StringTable.GetString("SMEPSSNAPIN_PROCEEDINGWITH_978"));
                }

                // Reached after either confirmation path; following a failed validation,
                // lstMirrors can still be null here.
                Invoke();
            }
            catch (Exception e)
            {
                // Reports any exception from this method, with the formatted message, as a
                // non-terminating InvalidResult error.
                String exceptionMsg = String.Format(StringTable.GetString("SMEPSSNAPIN_ANERROROCCURED_979"), SMBCMsgHandler.FormatEx(e));
                WriteError(new ErrorRecord(new Exception(exceptionMsg),
                                                         StringTable.GetString("SMEPSSNAPIN_PROCEEDINGWITH_978"),
                                                         ErrorCategory.InvalidResult,
                                                         this));
            }
        }

        /// <summary>
        /// Releases lstMirrors and writes, in order, the status summary for SMMirOp.releasemirror,
        /// a newline, and the SMMirrorInfo list built from the returned status.
        /// </summary>
        void Invoke()
        {
            List<SMSnapMirror> lstStatus = null;

            try
            {
                WriteObject(StringTable.GetString("SMEPSSNAPIN_EXECUTINGRELEA_981"));

                agent.iBCRepl.ReleaseMirrors(lstMirrors, out lstStatus);

                WriteObject(SMOpsHelper.GetSnapMirrorOperationStatus(SMMirOp.releasemirror, lstStatus));
                WriteObject(Environment.NewLine);

                List<SMMirrorInfo> lstInfo = SMMirrorInfo.GetMirrorInfoList(lstStatus);

                WriteObject(lstInfo);
            }
            catch (Exception e)
            {
                String exceptionMsg = String.Format(StringTable.GetString("SMEPSSNAPIN_ANERROROCCURED_979"), SMBCMsgHandler.FormatEx(e));
                WriteError(new ErrorRecord(new Exception(exceptionMsg),
                                                          "release-mirrors",
                                                          ErrorCategory.InvalidResult,
                                                          this));

                // Any status returned before the failure is still written; it stays null when the
                // call did not assign it.
                WriteObject(lstStatus);
            }
        }

        protected override void StopProcessing()
        {
            try
            {
                WriteVerbose(StringTable.GetString("SMEPSSNAPIN_RELEASEMIRRORS_980"));
            }
            catch (Exception)
            {
            }
            finally
            {
                // Dispose sits in finally so the agent is released even if the verbose write
                // throws.
                Dispose();
            }
        }
    }
}
