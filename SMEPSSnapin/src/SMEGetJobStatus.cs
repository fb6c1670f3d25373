/*
 * Lists job status from a SnapManager job queue service as a PowerShell cmdlet. BeginProcessing
 * only defaults the target server; each ProcessRecord call loads the configuration, connects a new
 * SmeJobClient (to a DAG owner node when IsNonAAPDAG reports true), fetches every job's detailed
 * status, sorts the jobs into running, queued and finished groups and writes them in that order.
 * The client is kept in m_jobClient, which ProcessRecord's finally block, StopProcessing and
 * EndProcessing each close and set to null. Whichever of them runs first does the cleanup, and the
 * others skip it.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Management.Automation;
using System.ServiceModel;
using System.Collections.Generic;
using SMFW;
using GaldaLor.SnapManager.SMEServices;
using SMEStrings;

namespace SMEPSSnapin
{

    #region Get-JobStatus cmdlet

    /// <summary>
    /// Implements the PowerShell cmdlet Get-JobStatus
    /// Gets all queued, running and finished jobs.  
    /// </summary>
    /// 
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
    [Cmdlet(VerbsCommon.Get, "JobStatus", SupportsShouldProcess = false)]

    public class SMEGetJobStatus : PSCmdlet
    {
        #region Members

        /// <summary>
        /// Name of the computer on which the SnapManagerForExchange service is running.
        /// </summary>
        /// 
        private string m_productionServer = String.Empty;

        /// <summary>
        /// Client that communicates with the QueueManager component of the application.
        /// </summary>
        /// 
        private SmeJobClient m_jobClient = null;

        /// <summary>
        /// Property for all the Jobs such as running, queued and finished.
        /// </summary>
        /// 
        private SMJobDetailedStatusData[] m_jobs = null;

        /// <summary>
        /// Property for all the Jobs such as child jobs.
        /// </summary>
        /// 
        private bool m_bShowChildJobs = false;
        #endregion

        #region Command Parameters

        /// <summary>
        /// Gets or sets the name of the exchange server on which to execute the cmdlet
        /// </summary>
        /// 
        [Parameter(
            Mandatory = false,
            ValueFromPipelineByPropertyName = true,
            ValueFromPipeline = true,
            HelpMessage = "Name of the production server which will execute this command")]
        [Alias("svr")]
        [ValidateNotNullOrEmpty]
        public string Server
        {
            // ValidateNotNullOrEmpty rejects an empty string, so m_productionServer stays
            // String.Empty only when Server was never bound. BeginProcessing relies on this to
            // detect the missing parameter.
            set { m_productionServer = value; }
            get { return m_productionServer; }
        }

        /// <summary>
        /// Specifies the switch to show the child jobs.
        /// </summary>
        /// 
        [Alias("cj")]
        [ValidateNotNullOrEmpty]
        [Parameter(
            Mandatory = false,
            ValueFromPipelineByPropertyName = true,
            ValueFromPipeline = true,
            HelpMessage = "Switch to show all child jobs")]
        public SwitchParameter ShowChildJobs
        {
            // SwitchParameter converts implicitly to bool. The stored flag is later passed
            // straight to GetAllJobsDetailedStatus.
            set { m_bShowChildJobs = value; }
            get { return m_bShowChildJobs; }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Executes at the start of the cmdlet execution. Defaults the
        /// production server to the local host when none was given.
        /// </summary>
        /// 
        protected override void BeginProcessing()
        {
            WriteDebug(StringTable.GetString("SMEPSSNAPIN_BEGINPROCESSING_950"));

            // This runs once, before any record. A Server value that arrives from the pipeline is
            // bound later and replaces the host name default before ProcessRecord uses it.
            if (m_productionServer == String.Empty)
            {
                // Dns.GetHostName returns the local computer's host name, so the cmdlet targets
                // the local service by default.
                m_productionServer = System.Net.Dns.GetHostName();
            }
        }

        /// <summary>
        /// Method which does the actual processing of the cmdlet. 
        /// This method calls the GetAllJobsDetailedStatus method of the QueueService 
        /// which eventually gets a list of all types of jobs. 
        /// Then, it categorizes all the jobs in a sorted dictionary and write to the
        /// console.
        /// </summary>
        /// 
        protected override void ProcessRecord()
        {
            WriteDebug(StringTable.GetString("SMEPSSNAPIN_PROCESSRECORD_951"));
            // Holds only text for debug output. It is never returned or thrown.
            string errorMessage = string.Empty;

            // Load the configuration of the PS snapin
            try
            {
                // The returned configuration is discarded; the call is made to load it and to fail
                // when the file is absent. That InvalidOperationException reaches the general
                // catch below and becomes a terminating error.
                SMEPSSnapinConfig.GetPSSnapinConfiguration();
                WriteDebug(string.Format(
                    StringTable.GetString("SMEPSSNAPIN_LOADINGSNAPMAN_589"),
                    SMEPSSnapinConfig.ConfigurationFile));

                // A fresh client is created on each ProcessRecord call, because every successful
                // pass closes and clears the previous one in the finally block.
                this.m_jobClient = new SmeJobClient();

                WriteDebug(StringTable.GetString("SMEPSSNAPIN_CONNECTINGTOTH_579"));

                WriteVerbose("Connecting to the Exchange server : " + m_productionServer);
                // The flag holds the result of IsNonAAPDAG as returned. When it is true, the
                // connection goes to the owner node reported for the server, not to the named
                // server itself.
                bool isAAPDAG = false;
                SMEAgent smeAgent = new SMEAgent(m_productionServer);
                isAAPDAG = smeAgent.IsNonAAPDAG();
                if (isAAPDAG)
                {
                    string ownerNode = smeAgent.GetDAGOwnerNode(m_productionServer);
                    // A null or empty owner node is turned into a CommunicationException so it
                    // takes the same error path as a failed connection.
                    if (ownerNode != null && ownerNode != string.Empty)
                    {
                        m_jobClient.Connect(ownerNode);
                    }
                    else
                    {
                        throw new CommunicationException("Failed to find the Non-AAP DAG Owner node");
                    }
                }
                else
                {
                    m_jobClient.Connect(m_productionServer);
                }
            }
            catch (CommunicationException ex)
            {
                // The formatted message goes only to debug output. The error records below carry
                // the exception's own message.
                errorMessage = String.Format(
                    StringTable.GetString("SMEPSSNAPIN_FAILEDTOCOMMUN_376"),
                    m_productionServer, ex.Message);

                WriteDebug(errorMessage);

                // A non-terminating error is written first, so the connection failure is recorded
                // even if the terminating call below is absorbed.
                WriteError(new ErrorRecord(ex, ex.Message, ErrorCategory.ConnectionError, this));

                try
                {
                    // ThrowTerminatingError always throws. A PipelineStoppedException from it is
                    // caught here and only logged, and execution then reaches the return below.
                    ThrowTerminatingError(new ErrorRecord(
                        new InvalidOperationException(ex.Message),
                        StringTable.GetString("SMEPSSNAPIN_FAILEDTOCALLSE_23"),
                        ErrorCategory.ConnectionError, this));
                }
                catch (PipelineStoppedException pipeLineException)
                {
                    WriteDebug(String.Format(
                        StringTable.GetString("SMEPSSNAPIN_0EXCEPTIONISCA_243"),
                        pipeLineException.GetType(),
                        pipeLineException.Message,
                        pipeLineException.StackTrace));
                }
                // This return skips the second try block and its finally. m_jobClient therefore
                // stays set and is closed later by EndProcessing or StopProcessing.
                return;
            }
            catch (Exception exception)
            {
                // This call is not wrapped, so its exception leaves ProcessRecord and the job
                // fetch below never runs.
                ThrowTerminatingError(new ErrorRecord(
                    new InvalidOperationException(exception.Message),
                    StringTable.GetString("SMEPSSNAPIN_FAILEDTOCALLSE_23"),
                    ErrorCategory.ConnectionError, this));
            }

            try
            {
                WriteDebug(StringTable.GetString("SMEPSSNAPIN_GETTINGALLJOBS_422"));

                #region Get the list of all jobs
                // The server does the filtering: the switch value decides whether child jobs are
                // included in the returned array.
                m_jobs = m_jobClient.QueueService.GetAllJobsDetailedStatus(m_bShowChildJobs);

                WriteDebug(String.Format(StringTable.GetString("SMEPSSNAPIN_GETALLJOBS0RET_416"), m_bShowChildJobs));

                // With no jobs, a notice goes straight to the console rather than the pipeline, so
                // no objects are output. The final verbose line still runs.
                if (m_jobs.Length == 0)
                {
                    Console.WriteLine(' ');
                    Console.WriteLine(StringTable.GetString("CON_SMEPSSNAPIN_NOJOBSARESUBMI_20"));
                    Console.WriteLine(' ');
                }
                else
                {
                    // Running jobs are keyed by JobID. The indexer assignment overwrites an
                    // existing entry instead of throwing, so a repeated JobID keeps only the last
                    // job seen. Enumeration is in ascending JobID order.
                    SortedDictionary<int, SMJobDetailedStatusData> runningJobs = new SortedDictionary<int, SMJobDetailedStatusData>();
                    // Queued jobs are keyed by Priority and then JobID, so queued jobs with the
                    // same priority each keep their own entry and are ordered by ID.
                    SortedDictionary<long, SMJobDetailedStatusData> queuedJobs = new SortedDictionary<long, SMJobDetailedStatusData>();
                    // Finished jobs use the same JobID key and overwrite rule as running jobs.
                    SortedDictionary<int, SMJobDetailedStatusData> finishedJobs = new SortedDictionary<int, SMJobDetailedStatusData>();

                    WriteDebug(StringTable.GetString("SMEPSSNAPIN_FOREACHMJOBS_906"));

                    foreach (SMJobDetailedStatusData job in m_jobs)
                    {
                        WriteDebug(String.Format(
                            StringTable.GetString("SMEPSSNAPIN_FOREACH0JOBID1_934"),
                            job.JobType, job.JobID, SMJobDetailedStatus.StatusName(job.JobStatus)));

                        // Only the eight job types listed below are grouped. A job of any other
                        // type matches no case and is neither grouped nor written.
                        switch (job.JobType)
                        {
                            case SMJobType.JobTypeBackup:
                            case SMJobType.JobTypeRestore:
                            case SMJobType.JobTypeVerification:
                            case SMJobType.JobTypeLogPrune:
                            case SMJobType.JobTypeReseed:
                            case SMJobType.JobTypeTruncate:
                            case SMJobType.JobTypeVss:
                            case SMJobType.JobTypeVds:
                                // Each job falls into exactly one group, judged by status: Queued,
                                // then Started or Scheduled, then everything else.
                                if (job.JobStatus == SMJobStatus.Queued)
                                {
                                    try
                                    {
                                        // Priority fills the high 32 bits. JobID is cast through
                                        // uint first, so it fills the low 32 bits without sign
                                        // extension. Example: priority 1 and ID 500 give
                                        // 4294967296 + 500 = 4294967796, while priority 2 and ID 7
                                        // give 8589934599. The first sorts earlier, and within one
                                        // priority lower IDs sort first.
                                        queuedJobs[((long)job.Priority << 32) + (long)(uint)job.JobID] = job;
                                    }
                                    catch (Exception exception)
                                    {
                                        WriteDebug(String.Format(
                                        StringTable.GetString("SMEPSSNAPIN_0EXCEPTIONOCCU_244"), exception, job.JobID, job.JobType,
                                        SMJobDetailedStatus.StatusName(job.JobStatus), job.Server, exception.Message));
                                    }
                                }
                                else if (job.JobStatus == SMJobStatus.Started || job.JobStatus == SMJobStatus.Scheduled)
                                {
                                    try
                                    {
                                        runningJobs[job.JobID] = job;
                                    }
                                    catch (Exception exception)
                                    {
                                        WriteDebug(String.Format(
                                        StringTable.GetString("SMEPSSNAPIN_0EXCEPTIONOCCU_246"), exception, job.JobID, job.JobType,
                                        SMJobDetailedStatus.StatusName(job.JobStatus), job.Server, exception.Message));
                                    }
                                }
                                else
                                {
                                    try
                                    {
                                        finishedJobs[job.JobID] = job;
                                    }
                                    catch (Exception exception)
                                    {
                                        WriteDebug(String.Format(
                                        StringTable.GetString("SMEPSSNAPIN_0EXCEPTIONOCCU_245"), exception, job.JobID, job.JobType,
                                        SMJobDetailedStatus.StatusName(job.JobStatus), job.Server, exception.Message));
                                    }
                                }
                                break;
                        }
                    }

                    //writing all the running jobs to the console. 
                    if (runningJobs.Count > 0)
                    {
                        // Each raw status record is wrapped in SMJobDetailedStatus before output.
                        // The objects appear as running jobs, then queued jobs, then finished
                        // jobs, each group in its dictionary key order.
                        foreach (SMJobDetailedStatusData jobStatus in runningJobs.Values)
                        {
                            SMJobDetailedStatus jobDetailedStatus =
                                new SMJobDetailedStatus(jobStatus);

                            WriteDebug(StringTable.GetString("SMEPSSNAPIN_RUNNINGJOBSWRI_907"));

                            WriteObject(jobDetailedStatus);
                        }
                    }

                    // Only the running group reports its absence in verbose output. Empty queued
                    // or finished groups produce nothing.
                    if (runningJobs.Count == 0)
                    {
                        WriteVerbose(StringTable.GetString("SMEPSSNAPIN_THEREARENORUNN_727"));
                    }

                    //writing all the queued jobs to the console. 
                    if (queuedJobs.Count > 0)
                    {
                        foreach (SMJobDetailedStatusData jobStatus in queuedJobs.Values)
                        {
                            SMJobDetailedStatus jobDetailedStatus =
                                new SMJobDetailedStatus(jobStatus);

                            WriteDebug(StringTable.GetString("SMEPSSNAPIN_QUEUEDJOBSWRIT_908"));

                            WriteObject(jobDetailedStatus);
                        }
                        // The blank verbose line separates the queued group and is written only
                        // when that group has entries.
                        WriteVerbose(" ");
                    }

                    //writing all the finished jobs to the console. 
                    if (finishedJobs.Count > 0)
                    {
                        foreach (SMJobDetailedStatusData jobStatus in finishedJobs.Values)
                        {
                            SMJobDetailedStatus jobDetailedStatus =
                                new SMJobDetailedStatus(jobStatus);

                            WriteDebug(StringTable.GetString("SMEPSSNAPIN_FINISHEDJOBSWR_415"));

                            WriteObject(jobDetailedStatus);
                        }
                    }
                }
                // This runs on both the empty and non-empty paths after all output has been
                // written.
                WriteVerbose(" ");

                #endregion
            }
            catch (FaultException<SMQueueServiceException> e)
            {
                // A typed fault from the queue service carries its text in Detail.Message, which
                // is used for the debug message and the non-terminating error.
                errorMessage = String.Format(
                    StringTable.GetString("SMEPSSNAPIN_FAILEDWITHFAUL_411"),
                    e.Detail.Message);

                WriteDebug(errorMessage);
                WriteError(new ErrorRecord(e, e.Detail.Message, ErrorCategory.ObjectNotFound, this));
                // This terminating error is not wrapped, so it leaves ProcessRecord after the
                // finally block has closed the client.
                ThrowTerminatingError(new ErrorRecord(
                    new InvalidOperationException(e.Message),
                    String.Format(StringTable.GetString("SMEPSSNAPIN_FAILEDWITHFAUL_411"), e.Message),
                    ErrorCategory.ObjectNotFound, this));
            }
            catch (Exception ex)
            {
                // Any other failure lands here, including the fetch, the grouping or writing
                // output.
                errorMessage = String.Format(
                    StringTable.GetString("SMEPSSNAPIN_FAILEDWITH0ERR_410"),
                    ex.GetType().ToString(), ex.Message);

                WriteDebug(errorMessage);

                WriteError(new ErrorRecord(ex, ex.Message, ErrorCategory.OperationStopped, this));

                try
                {
                    // The exception thrown here is caught by the catch below and written to debug
                    // output. It therefore does not leave ProcessRecord, and the record ends with
                    // only the non-terminating error above.
                    ThrowTerminatingError(new ErrorRecord(
                        new InvalidOperationException(ex.Message),
                        StringTable.GetString("SMEPSSNAPIN_FAILEDTOCALLSE_23"),
                        ErrorCategory.OperationStopped, this));
                }
                catch (Exception e)
                {
                    WriteDebug(String.Format(
                        StringTable.GetString("SMEPSSNAPIN_0EXCEPTIONISCA_243"),
                        e.GetType().ToString(),
                        e.Message,
                        e.StackTrace));
                }
            }
            finally
            {
                // The finally block runs after success and after both catches of this block, but
                // not after the early return in the connection handler. Setting the field to null
                // makes StopProcessing and EndProcessing skip the client.
                if (this.m_jobClient != null)
                {
                    // Close is called only on a connected client. An unconnected client is simply
                    // dropped.
                    if (this.m_jobClient.IsConnected)
                    {
                        this.m_jobClient.Close();
                    }
                    this.m_jobClient = null;
                }
            }
        }

        /// <summary>
        /// Executed at the end of execution if PowerShell receives the IDisposable
        /// call while the cmdlet is still executing. For e.g. if the user presses
        /// Ctrl + C at console or exits PowerShell. This method ensures that the
        /// connection is breaked.
        /// </summary>
        /// 
        protected override void StopProcessing()
        {
            // PowerShell calls StopProcessing when the pipeline is stopped, for example by Ctrl+C,
            // and it can run while ProcessRecord is still in progress. It performs the same
            // close-and-clear steps as the finally block.
            WriteVerbose(StringTable.GetString("SMEPSSNAPIN_STOPPROCESSING_953"));

            try
            {
                if (this.m_jobClient != null)
                {
                    if (this.m_jobClient.IsConnected)
                    {
                        this.m_jobClient.Close();
                    }
                    this.m_jobClient = null;
                }
            }
            catch (Exception e)
            {
                // A failure while closing is reported as a non-terminating CloseError instead of
                // being rethrown.
                WriteError(new ErrorRecord(e,
                    StringTable.GetString("SMEPSSNAPIN_FAILEDTODISCON_380"),
                    ErrorCategory.CloseError,
                    this));
            }
        }

        /// <summary>
        /// Executed at the end of execution of the cmdlet when PowerShell exits
        /// normally. This method ensures that the connection breaked.
        /// </summary>
        /// 
        protected override void EndProcessing()
        {
            // When EndProcessing runs, the client is normally already null. It remains set only
            // when ProcessRecord returned early after a connection failure, and that connection is
            // closed here.
            WriteVerbose(StringTable.GetString("SMEPSSNAPIN_ENDPROCESSING_954"));

            try
            {
                if (this.m_jobClient != null)
                {
                    if (this.m_jobClient.IsConnected)
                    {
                        this.m_jobClient.Close();
                    }
                    this.m_jobClient = null;
                }
            }
            catch (Exception e)
            {
                // Close failures are reported the same way as in StopProcessing, with the same
                // message key.
                WriteError(new ErrorRecord(e,
                    StringTable.GetString("SMEPSSNAPIN_FAILEDTODISCON_380"),
                    ErrorCategory.CloseError,
                    this));
            }
        }
        #endregion
    }

#endregion
}
