/*
 * Defines a serializable job record that extends SMFW.SMJob with a parent job reference and
 * optional verification, backup and restore inputs, plus two small holders for deferred and ESE
 * verification arguments. Copy builds a new SMEJob from the current one field by field. It
 * duplicates string fields with string.Copy and assigns the other fields directly.
 */
using System;
using System.Text;
using GaldaLor.SnapManager;
using SMEStrings;

namespace GaldaLor.SnapManager.SMEServices
{
   [Serializable]
   public class SMEJob : SMFW.SMJob
   {
      /// <summary>
      /// Typed as SMEJob itself, so jobs can form a chain. Copy carries neither this reference nor
      /// the four input fields below, so they stay null in the returned object.
      /// </summary>
      public SMEJob ParentJobData;

      public SMEDeferredVerificationInput DeferredVerificationInput;
      public SMEEseVerificationInput EseVerificationInput;
      public SmeBackupInfo BackupInput;
      public SmeRestoreStorageGroupInfo RestoreInput;


      /// <summary>
      /// Default constructor.
      /// </summary>
      ///
      public SMEJob()
      {
      }


      /// <summary>
      /// return a copy of current SMEJob object that is used in Backup target server.
      /// </summary>
      /// <returns> Copy of the SMEJob object</returns>
      public SMEJob Copy()
      {
         // Declared outside the try so the catch path can still return it. It is null if the
         // constructor threw, or a partly filled job if a later assignment threw.
         SMEJob    TmpJob = null;


         try
         {
            TmpJob = new SMEJob();

            TmpJob.JobID                    = this.JobID;
            TmpJob.JobType                  = this.JobType;
            TmpJob.JobStatus                = this.JobStatus;
            // Each string is guarded because string.Copy throws ArgumentNullException on null, so
            // a null source field simply stays null in the copy. string.Copy returns a distinct
            // string instance with equal text.
            if(this.BackupName != null)
               TmpJob.BackupName               = string.Copy(this.BackupName);
            if(this.ProductionSnapManagerServer != null)
               TmpJob.ProductionSnapManagerServer = string.Copy(this.ProductionSnapManagerServer);
            if(this.ProductionServer != null)
               TmpJob.ProductionServer         = string.Copy(this.ProductionServer);
            if(this.ProductionServerHost != null)
               TmpJob.ProductionServerHost     = string.Copy(this.ProductionServerHost);
            if(this.VerificationServer != null)
               TmpJob.VerificationServer       = string.Copy(this.VerificationServer);
            if(this.VerificationServerHost != null)
               TmpJob.VerificationServerHost   = string.Copy(this.VerificationServerHost);
            if(this.ReportFilePath != null)
               TmpJob.ReportFilePath           = string.Copy(this.ReportFilePath);

            TmpJob.SubmissionTime             = this.SubmissionTime;
            TmpJob.StartTime                  = this.StartTime;
            TmpJob.CompleteTime               = this.CompleteTime;
            TmpJob.LastChildJobSubmissionTime = this.LastChildJobSubmissionTime;
            TmpJob.SnapManagerInstance        = this.SnapManagerInstance;       
            if(this.ErrorDescription != null)
               TmpJob.ErrorDescription         = string.Copy(this.ErrorDescription);
            TmpJob.RemoteVerification         = this.RemoteVerification;
            TmpJob.IsTestRestore              = this.IsTestRestore;
            TmpJob.bReseed                    = this.bReseed;

         }
         catch (Exception Ex)
         {
            // A failure is only written to the console through a localized format string, so no
            // exception leaves Copy and the caller cannot tell a partial copy from a full one.
            Console.WriteLine(String.Format(StringTable.GetString("CON_SMESERVICECONTRACTS_0EXCEPTION1_5"), Ex, Ex.Message));
         }


         return TmpJob;
      }
   }

   [Serializable]
   public class SMEDeferredVerificationInput
   {
      public SmeDeferVerifyIn deferVerifyIn;
      public SmeEseFileStorageGroupInfo[] eseFileSGInfo;
      public SmeSrcDestVolumeList srcDestVolumeList;
   }

   /// <summary>
   /// Its settings are unsigned, while SmeVerifyOnDestVolumeSettings holds similarly named
   /// intervals as Int32, so moving values between the two needs a cast.
   /// </summary>
   [Serializable]
   public class SMEEseVerificationInput
   {
      /// <summary>
      /// ESE verification parameter 
      /// </summary>
      public SmeEseFileStorageGroupInfo pEseInfo;
      public bool bEseutil; 
      public bool bAllTested;
      public string strNewInfoDisk;
      public bool bAlwaysMountLog;
      public bool bUseELogInfoShot;
      public uint dwSnapDriveCallbackInterval;
      public uint dwSnapMirrorProgressTimeout;
      public uint dwSnapMirrorProgressEventLogInterval;
      public uint dwSnapMirrorProgressReportLogInterval;
   }
}
