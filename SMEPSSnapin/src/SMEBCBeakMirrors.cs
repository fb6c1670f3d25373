/*
 * Implements a PowerShell cmdlet, run as break-mirrors, that asks a business continuance server to
 * break a set of mirror relationships and reports the outcome. ProcessRecord first calls
 * ValidateInput, which connects an agent and callback sink to BcServer and fills lstMirrors,
 * either straight from the Mirrors parameter or from the plan that matches BcPlan and ExchServer.
 * After the user confirms, Invoke passes lstMirrors to the agent's replication interface and
 * writes an overall status and per-mirror details to the pipeline. The five parameter properties
 * all read and write the shared drInfo object. StopProcessing calls Dispose, which releases the
 * agent once.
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
   /// Registered under the verb "break" and the noun "mirrors"; SupportsShouldProcess lets -WhatIf
   /// and -Confirm reach the ShouldProcess call in ProcessRecord.
   /// </summary>
   [Cmdlet("break", "mirrors", SupportsShouldProcess = true)]
   public class SMEBCBeakMirrors : Cmdlet, IDisposable
   {

      #region Fields & Properties
      //Globals
      public SMBCPSAgent agent = null;
      /// <summary>
      /// Built around this cmdlet instance and registered with the agent during ValidateInput,
      /// after the agent is initialized.
      /// </summary>
      public ISMBusinessContinuanceCallback sink = null;
      /// <summary>
      /// Set only when ValidateInput finds a match; if several plans match, the last one in the
      /// server's list is kept.
      /// </summary>
      public SMBCPlan plan = null;
      public List<SMSnapMirror> lstMirrorStatus = null;
      public List<SMMirrorId> lstMirrors = null;
      /// <summary>
      /// Set by Dispose so that later calls, such as one after StopProcessing, return at once.
      /// </summary>
      protected bool bDisposed = false;

      /// <summary>
      /// The server which hosts applications like Exchange
      /// </summary>
      [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
      [Alias("exsvr")]
      public String ExchServer
      {
         // Compared case-insensitively with each plan's application name. If BcPlan is given and
         // this is null, ToLower throws and validation returns false.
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
         // Passed to the SMBCPSAgent constructor, inserted into validation messages, and used as
         // the ShouldProcess target.
         get { return drInfo.strTo; }
         set { drInfo.strTo = value; }
      }

      /// <summary>
      /// The Business Continuance plan name
      /// </summary>
      [Alias("plan")]
      [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
      public String BcPlan
      {
         // Picks the validation path: null or empty takes the ids from Mirrors, anything else
         // looks up the matching plan.
         get { return drInfo.strPlan; }
         set { drInfo.strPlan = value; }
      }

      /// <summary>
      /// The failover destination
      /// </summary>
      [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
      [Alias("to")]
      public string FailoverTo
      {
         // Read only when BcPlan is set, where it is the argument that selects ids from the plan's
         // mirrors.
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
         // Read only when BcPlan is null or empty.
         get { return drInfo.mirrors; }
         set { drInfo.mirrors = value; }
      }

      /// <summary>
      /// Backs all five parameter properties. The initializer runs at construction, before
      /// PowerShell binds parameters, so the setters always find an object.
      /// </summary>
      public SMBCFailoverInfo drInfo = new SMBCFailoverInfo();

      #endregion Fields & Properties

      #region Cmdlet

      /// <summary>
      /// Constructor
      /// </summary>
      public SMEBCBeakMirrors()
      {
      }

      ~SMEBCBeakMirrors()
      {
      }

      /// <summary>
      /// Disposing the object
      /// </summary>
      public void Dispose()
      {
         // The finally marks the object disposed even if agent.Dispose throws. The empty catch
         // stops Dispose from throwing when StopProcessing calls it.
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
         // Only writes a verbose message; the agent is created per record inside ValidateInput,
         // not here.
         WriteVerbose(SMEStrings.StringTable.GetString("SMEPSSNAPIN_BREAKMIRRORS_964"));
      }

      #endregion Cmdlet

      #region Input_Validation
      /// <summary>
      /// vaildates the Input parameters
      /// </summary>
      public bool ValidateInput(out List<string> strLog)
      {
         // The log is created before the try so the caller always gets a list, even on early
         // failure. Resetting lstMirrors keeps ids from an earlier record from reaching Invoke.
         strLog = new List<string>();
         lstMirrors = null;
         try
         {
            WriteVerbose(SMEStrings.StringTable.GetString("SMEPSSNAPIN_VALIDATINGINPU_771"));
            string strResult = null;
            // A branding failure goes only to debug output and does not fail validation. On
            // success, the returned string is added to the log.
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

            // The agent must be initialized before the sink is registered and before iBCConfig is
            // used below. If any of these steps throws, the outer catch runs with lstMirrors still
            // null.
            sink = new SMEBCSink(this);
            agent = new SMBCPSAgent(BcServer);
            agent.Initialize();
            agent.RegisterBcEventSink(sink);

            //Check for Mirrors validity
            if (string.IsNullOrEmpty(BcPlan))
            {
               // Without a plan name, ExchServer and FailoverTo are ignored and validation
               // succeeds with whatever ids the Mirrors array yields.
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
               // ThrowTerminatingError throws inside this try. The catch below therefore adds the
               // message to strLog and the method returns false.
               ThrowTerminatingError(new ErrorRecord(new Exception(msg), SMEPSErrors.INPUT_INVALID, ErrorCategory.InvalidArgument, this));
               return false;
            }
            WriteVerbose(String.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_RETRIEVINGBUSI_234"), BcServer));

            bool bIsValid = false;
            WriteDebug(SMEStrings.StringTable.GetString("SMEPSSNAPIN_ITERATINGTHROU_583"));
            // The loop does not stop at the first match. For example, if plan "A" for server "X"
            // is listed twice, both entries match and the second becomes plan.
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
            // plan is non-null here because bIsValid is only set alongside it.
            lstMirrors = plan.mirrors.GetMirrorIds(FailoverTo);
            return (true);
         }
         catch (Exception ex)
         {
            // Every validation failure, including the terminating errors raised above, ends up in
            // strLog with a false result rather than being rethrown.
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
      /// Perform the actual work
      /// </summary>
      protected override void ProcessRecord()
      {
         try
         {
            WriteVerbose(SMEStrings.StringTable.GetString("SMEPSSNAPIN_BREAKMIRRORS_965"));

            List<string> strLog = null;
            // ValidateInput sets agent, sink, plan and lstMirrors as side effects, and Invoke
            // depends on them.
            bool isValid = ValidateInput(out strLog);

            // The log is written whether or not validation passed, so messages caught inside
            // ValidateInput reach the user here.
            WriteObject(strLog);

            if (!isValid)
            {
                // Even after failed validation the user may confirm, but only when this object's
                // mirror ids were resolved; Invoke then runs with them. Declining, or having no
                // mirror ids, throws, and the catch below reports it as a non-terminating
                // error.
                if (null == lstMirrors || !ShouldContinue(SMEStrings.StringTable.GetString("SMEPSSNAPIN_PLEASECHECKTHE_859"), SMEStrings.StringTable.GetString("SMEPSSNAPIN_SNAPMANAGERFOR_860")))
                {
                    string errorString = SMEStrings.StringTable.GetString("SMEPSSNAPIN_INPUTNOTVALID_437");
                    this.ThrowTerminatingError(new ErrorRecord(new Exception(errorString), SMEPSErrors.INPUT_INVALID, ErrorCategory.InvalidArgument, this));
                }

                WriteVerbose(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THEOPERATIONWI_961"));
            }
            else
            {
               WriteObject(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THEINPUTPARAME_723"));
               // With -WhatIf, ShouldProcess returns false, so nothing is broken and the cancel
               // error is raised.
               if (!ShouldProcess(BcServer, SMEStrings.StringTable.GetString("SMEPSSNAPIN_BREAKMIRRORS_964")))
               {
                  // The catch at the end of this method catches this throw and reports it as a
                  // non-terminating error.
                  this.ThrowTerminatingError(new ErrorRecord(new Exception(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THECMDLETWASCA_615")), SMEStrings.StringTable.GetString("SMEPSSNAPIN_OPERATIONCANCE_616"), ErrorCategory.OperationStopped, SMEStrings.StringTable.GetString("SMEPSSNAPIN_BREAKMIRRORS_964")));
                  return;
               }

               WriteVerbose(SMEStrings.StringTable.GetString("SMEPSSNAPIN_PROCEEDINGWITH_966"));
            }
            // On the valid path, ValidateInput has already set agent and lstMirrors.
            Invoke();
         }
         catch (Exception e)
         {            
            string msg = String.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_ANERROROCCURED_967"), SMBCMsgHandler.FormatEx(e));
            WriteError(new ErrorRecord(new Exception(msg), SMEStrings.StringTable.GetString("SMEPSSNAPIN_PROCEEDINGWITH_966"), ErrorCategory.InvalidResult, this));            
         }
      }


      /// <summary>
      /// performs the operation - breaks the mirrors
      /// </summary>
      private void Invoke()
      {
         // This local hides the field of the same name, so the status from BreakMirrors stays
         // within this method.
         List<SMSnapMirror> lstMirrorStatus = null;
         try
         {
            WriteObject(SMEStrings.StringTable.GetString("SMEPSSNAPIN_EXECUTINGBREAK_969"));
            agent.iBCRepl.BreakMirrors(lstMirrors, out lstMirrorStatus);

            // The overall status is written first, then a blank line, then per-mirror details
            // built from the same status list.
            WriteObject(SMOpsHelper.GetSnapMirrorOperationStatus(SMMirOp.breakmirror, lstMirrorStatus));
            WriteObject(Environment.NewLine);
            List<SMMirrorInfo> lstInfo = SMMirrorInfo.GetMirrorInfoList(lstMirrorStatus);
            WriteObject(lstInfo);
         }
         catch (Exception e)
         {            
            string msg = String.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_ANERROROCCURED_967"), SMBCMsgHandler.FormatEx(e));
            WriteError(new ErrorRecord(new Exception(msg), "break-mirrors", ErrorCategory.InvalidResult, this));

            // After a failure, the raw status list is still written. It holds whatever the out
            // argument had when the exception occurred, which may be null.
            WriteObject(lstMirrorStatus);
         }
      }

      #endregion Execution

      #region Stop_Processing

      /// <summary>
      /// cleans/disposes the resources used by the object
      /// </summary>
      protected override void StopProcessing()
      {
         // Runs when the pipeline is stopped. The empty catch makes sure the finally still
         // disposes the agent even if the verbose write fails.
         try
         {
            WriteVerbose(SMEStrings.StringTable.GetString("SMEPSSNAPIN_BREAKMIRRORS_968"));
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
