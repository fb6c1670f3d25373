/*
 * Implements a PowerShell cmdlet, run as resync-mirrors, that asks a business continuance server
 * to resynchronize a set of mirror relationships and writes the results. ProcessRecord calls
 * ValidateInput, which creates the agent and callback sink for BcServer and resolves lstMirrors,
 * either from the Mirrors parameter or from the plan matching BcPlan and ExchServer. Once the user
 * confirms, Invoke sends lstMirrors to the agent's replication interface and writes a status
 * summary and per-mirror details. All parameter properties share the drInfo object. StopProcessing
 * disposes the agent through Dispose, which acts only once.
 */
namespace SMEPSSnapin
{
   using System;
   using System.Text;
   using System.Runtime.Serialization.Formatters.Binary;
   using System.ServiceModel;
   using System.Management.Automation;
   using System.Management.Automation.Runspaces;
   using Microsoft.Win32;
   using System.Collections.Generic;

   using SMBCInterfaces;
   using SMEStrings;

   /// <summary>
   /// Uses the verb "resync" and the noun "mirrors"; SupportsShouldProcess makes -WhatIf and
   /// -Confirm affect the ShouldProcess call below.
   /// </summary>
   [Cmdlet("resync", "mirrors", SupportsShouldProcess = true)]
   public class SMEBCResync : Cmdlet, IDisposable
   {
      #region Fields & Properties
      //Globals         
      public SMBCPSAgent agent = null;
      /// <summary>
      /// Created with this cmdlet as its argument and registered with the agent only after
      /// agent.Initialize.
      /// </summary>
      public ISMBusinessContinuanceCallback sink = null;
      /// <summary>
      /// Filled when a plan matches in ValidateInput; among several matches, the last in the
      /// server's list wins.
      /// </summary>
      public SMBCPlan plan = null;
      public List<SMSnapMirror> lstMirrorStatus = null;
      public List<SMMirrorId> lstMirrors = null;
      /// <summary>
      /// Makes Dispose run its work at most once per object.
      /// </summary>
      protected bool bDisposed = false;
      /// <summary>
      /// The server which hosts applications like Exchange
      /// </summary>
      [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
      [Alias("exsvr")]
      public String ExchServer
      {
         // Matched case-insensitively against a plan's application name; a null value with BcPlan
         // set makes ToLower throw, so validation fails.
         get { return drInfo.strEx; }
         set { drInfo.strEx = value; }
      }

      /// <summary>
      /// The server which hosts Business Continuance plans / mirrors
      /// </summary>
      [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
      [Alias("drsvr")]
      public String BcServer
      {
         // Used to construct the agent, in validation messages, and as the ShouldProcess target.
         get { return drInfo.strTo; }
         set { drInfo.strTo = value; }
      }

      /// <summary>
      /// Business Continuance plan name
      /// </summary>
      [Alias("plan")]
      [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
      public String BcPlan
      {
         // Decides where mirror ids come from: the Mirrors array when null or empty, otherwise the
         // matching plan.
         get { return drInfo.strPlan; }
         set { drInfo.strPlan = value; }
      }

      /// <summary>
      /// The failover destination
      /// </summary>
      [Alias("to")]
      [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
      public String FailoverTo
      {
         // Consulted only on the plan path, where it selects ids from the plan's mirrors.
         get { return drInfo.strDestination; }
         set { drInfo.strDestination = value; }
      }

      /// <summary>
      /// Mirrored Mailboxes
      /// </summary>
      [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
      [Alias("ms")]
      public String[] Mirrors
      {
         // Consulted only when BcPlan is null or empty.
         get { return drInfo.mirrors; }
         set { drInfo.mirrors = value; }
      }

      /// <summary>
      /// Shared storage behind the five parameters. It is created at construction, before parameter
      /// binding, so every setter finds it.
      /// </summary>
      public SMBCFailoverInfo drInfo = new SMBCFailoverInfo();
      #endregion Fields & Properties

      #region Cmdlet

      /// <summary>
      /// Constructor
      /// </summary>
      public SMEBCResync()
      {
      }

      ~SMEBCResync()
      {

      }

      /// <summary>
      /// Disposing the object
      /// </summary>
      public void Dispose()
      {
         // Because of the finally, the object counts as disposed even when agent.Dispose throws.
         // The empty catch keeps the failure from escaping StopProcessing.
         try
         {
            if (bDisposed)
               return;

            // Dispose Agent
            if (null != agent)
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

      /// <summary>
      /// Used for initializing the resources needed
      /// </summary>
      protected override void BeginProcessing()
      {
         // Nothing is allocated here; the agent is created later, once per record, by
         // ValidateInput.
         WriteVerbose(SMEStrings.StringTable.GetString("SMEPSSNAPIN_RESYNCMIRRORS_957"));
      }
      #endregion Cmdlet

      #region Input_Validation
      /// <summary>
      /// vaildates the Input parameters
      /// </summary>
      public bool ValidateInput(out List<string> strLog)
      {
         // strLog exists before anything can fail, so callers always receive a list. lstMirrors is
         // cleared so that ProcessRecord's null check reflects this call only.
         strLog = new List<string>();
         lstMirrors = null;
         try
         {
            WriteVerbose(SMEStrings.StringTable.GetString("SMEPSSNAPIN_VALIDATINGINPU_771"));            
            string strResult = null;
            // A branding error only reaches debug output. Validation continues either way, and a
            // successful result is logged.
            try
            {
               WriteDebug(SMEStrings.StringTable.GetString("SMEPSSNAPIN_SETTINGBRANDIN_891"));
               strResult = SMEUICommon.SMEKeyStrings.SetBranding(false);
               WriteDebug(SMEStrings.StringTable.GetString("SMEPSSNAPIN_SETTINGBRANDIN_892"));
               strLog.Add(strResult);               
            }
            catch (Exception e)
            {
               WriteDebug(e.Message);
            }

            // The order matters: agent.Initialize must run before registering the sink and before
            // iBCConfig is used. Any failure here leaves lstMirrors null.
            sink = new SMEBCSink(this);
            agent = new SMBCPSAgent(BcServer);
            agent.Initialize();
            agent.RegisterBcEventSink(sink);

            //Check for Mirrors validity
            if (string.IsNullOrEmpty(BcPlan))
            {
               // No plan name means ExchServer and FailoverTo play no part, and validation
               // succeeds with the ids built from Mirrors.
               lstMirrors = SMMirrorId.GetMirrorIds(Mirrors);
               return (true);
            }

            //else
            WriteVerbose(String.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_RETRIEVINGBUSI_235"), BcServer));
            List<SMBCPlan> lstBC = null;
            agent.iBCConfig.GetBCPlans(out lstBC);
            if (null == lstBC)
            {
               string msg = String.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_ERRORNOBUSINES_344"), BcServer);               
               // The terminating error is thrown inside this try, so the catch below records it in
               // strLog and returns false.
               ThrowTerminatingError(new ErrorRecord(new Exception(msg), SMEPSErrors.INPUT_INVALID, ErrorCategory.InvalidArgument, this));
               return false;
            }

            WriteVerbose(String.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_RETRIEVINGBUSI_234"), BcServer));
            bool bIsValid = false;
            WriteDebug(SMEStrings.StringTable.GetString("SMEPSSNAPIN_ITERATINGTHROU_583"));
            // Every plan is checked without breaking out. If two entries match plan "A" and server
            // "X", plan ends up as the later one.
            foreach (SMBCPlan p in lstBC)
            {
               WriteVerbose(String.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_BUSINESSCONTIN_304"), p.strPlanPath));

               if ((p.strPlan.ToLower() == BcPlan.ToLower()) && (p.strAppName.ToLower() == ExchServer.ToLower()))
               {
                  WriteDebug(String.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_0ISVALID_240"), p.strPlanPath));
                  bIsValid = true;
                  plan = p;
               }
            }

            if (!bIsValid)
            {
               string msg = String.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_ERRORBUSINESSC_237"), BcPlan, ExchServer, BcServer);               

               ThrowTerminatingError(new ErrorRecord(new Exception(msg), SMEPSErrors.INPUT_INVALID, ErrorCategory.InvalidArgument, this));
               return false;
            }
            // plan cannot be null here, since bIsValid becomes true only when plan is assigned.
            lstMirrors = plan.mirrors.GetMirrorIds(FailoverTo);
            return (true);
         }
         catch (Exception ex)
         {
            // All errors, including the terminating ones above, are turned into a log entry and a
            // false result here.
            strLog.Add(SMEStrings.StringTable.GetString("SMEPSSNAPIN_ANERROROCCURED_270") + SMBCMsgHandler.FormatEx(ex));            
            return (false);
         }
         finally
         {
            WriteVerbose(SMEStrings.StringTable.GetString("SMEPSSNAPIN_VALIDATINGINPU_770"));            
         }
      }

      #endregion Input_Validation

      #region Execution

      /// <summary>
      /// Performs the actual work
      /// </summary>
      protected override void ProcessRecord()
      {
         try
         {
            WriteVerbose(SMEStrings.StringTable.GetString("SMEPSSNAPIN_RESYNCMIRRORS_958"));

            List<string> strLog = null;
            // Invoke later relies on agent and lstMirrors, which ValidateInput sets along the way.
            bool isValid = ValidateInput(out strLog);

            // The log is written on both paths, so errors caught during validation are shown
            // before any prompt.
            WriteObject(strLog);

            if (!isValid)
            {
                // Confirming here runs Invoke only when validation left both lstMirrors and agent
                // set; otherwise nothing is resynced. Declining throws into the catch below,
                // which writes a non-terminating error.
                if (!ShouldContinue(SMEStrings.StringTable.GetString("SMEPSSNAPIN_PLEASECHECKTHE_859"), SMEStrings.StringTable.GetString("SMEPSSNAPIN_SNAPMANAGERFOR_860")))
                {
                    string errorString = SMEStrings.StringTable.GetString("SMEPSSNAPIN_INPUTNOTVALID_437");
                    this.ThrowTerminatingError(new ErrorRecord(new Exception(errorString), SMEPSErrors.INPUT_INVALID, ErrorCategory.InvalidArgument, this));
                }

                WriteVerbose(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THEOPERATIONWI_961"));
                if (null == agent || null == lstMirrors)
                   return;
            }
            else
            {
               WriteObject(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THEINPUTPARAME_723"));
               // Under -WhatIf, ShouldProcess returns false, so no resync runs and the
               // cancellation error follows.
               if (!ShouldProcess(BcServer, SMEStrings.StringTable.GetString("SMEPSSNAPIN_RESYNCMIRRORS_957")))
               {
                  // The final catch of this method catches this exception and reports it through
                  // WriteError.
                  this.ThrowTerminatingError(new ErrorRecord(new Exception(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THECMDLETWASCA_615")), SMEStrings.StringTable.GetString("SMEPSSNAPIN_OPERATIONCANCE_616"), ErrorCategory.OperationStopped, SMEStrings.StringTable.GetString("SMEPSSNAPIN_RESYNCMIRRORS_957")));
                  return;
               }

               WriteVerbose(SMEStrings.StringTable.GetString("SMEPSSNAPIN_PROCEEDINGWITH_651"));
            }
            // On the valid path, agent and lstMirrors have both been set by ValidateInput.
            Invoke();
         }
         catch (Exception e)
         {            
            string msg = String.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_ANERROROCCURED_960"), SMBCMsgHandler.FormatEx(e));
            WriteError(new ErrorRecord(new Exception(msg), SMEStrings.StringTable.GetString("SMEPSSNAPIN_PROCEEDINGWITH_959"), ErrorCategory.InvalidResult, this));            
         }
      }

      /// <summary>      
      /// performs the operation - resyncs the mirrors
      /// </summary>
      private void Invoke()
      {
         // This local shadows the field lstMirrorStatus; the out result of ResynchMirrors is kept
         // only here.
         List<SMSnapMirror> lstMirrorStatus = null;
         try
         {
            WriteObject(SMEStrings.StringTable.GetString("SMEPSSNAPIN_EXECUTINGRESYN_963"));
            agent.iBCRepl.ResynchMirrors(lstMirrors, out lstMirrorStatus);

            // A summary for the whole resync is written, then a blank line, then details for each
            // mirror built from the same list.
            WriteObject(SMOpsHelper.GetSnapMirrorOperationStatus(SMMirOp.resyncmirror, lstMirrorStatus));
            WriteObject(Environment.NewLine);
            List<SMMirrorInfo> lstInfo = SMMirrorInfo.GetMirrorInfoList(lstMirrorStatus);
            WriteObject(lstInfo);
         }
         catch (Exception e)
         {            
            string msg = String.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_ANERROROCCURED_960"), SMBCMsgHandler.FormatEx(e));
            WriteError(new ErrorRecord(new Exception(msg), "resync-mirrors", ErrorCategory.InvalidResult, this));

            // The status list is still written after a failure. It holds whatever the out argument
            // had when the exception occurred, possibly null.
            WriteObject(lstMirrorStatus);
         }
      }

      #endregion Execution

      #region Stop_Processing

      /// <summary>
      /// Cleans/Disposes the resources used by the object
      /// </summary>
      protected override void StopProcessing()
      {
         // Called when the pipeline is stopped. The finally ensures Dispose runs even if the
         // verbose write throws.
         try
         {
            WriteVerbose(SMEStrings.StringTable.GetString("SMEPSSNAPIN_RESYNCMIRRORS_962"));
         }
         catch (Exception)
         {
         }
         finally
         {
            this.Dispose();
         }
      }

      #endregion Stop_Processing

   }
}
