/*
 * Implements a PowerShell Cancel-Job cmdlet that asks a job queue service to cancel one job by ID
 * or all verification jobs, then prints each cancelled job as a table row on the console.
 * BeginProcessing picks the server, loads the snap-in configuration and opens the shared
 * m_jobClient connection, either to the named server or, for a non-AAP DAG, to the owner node that
 * the agent reports. ProcessRecord runs once per pipeline record, checks JobID against AllJobs and
 * calls the queue service through that connection. The connection is closed in ProcessRecord's
 * finally block when a record fails, and otherwise by StopProcessing or EndProcessing, which set
 * the field to null.
 */
using System;
using System.Net;
using System.ServiceModel;
using System.Management.Automation;

using SMEStrings;
using GaldaLor.SnapManager.SMEServices;

namespace SMEPSSnapin
{
    /// <summary>
    /// Cancel verification job.
    /// </summary>
    [Cmdlet("Cancel", "Job", SupportsShouldProcess = true)]
    public class SMECancelVerificationJob : Cmdlet
    {
        /// <summary>
        /// Stays empty only when -Server is not given, because ValidateNotNullOrEmpty rejects an
        /// empty argument; BeginProcessing then replaces it with the local host name.
        /// </summary>
        private string m_productionServer = string.Empty;
        /// <summary>
        /// When non-empty, this name replaces the production server as the server argument to
        /// CancelJob; it does not change which host the client connects to, and -AllJobs ignores
        /// it.
        /// </summary>
        private string m_sourceBackupServer = string.Empty;

        /// <summary>
        /// Created and connected in BeginProcessing and reused by every ProcessRecord call; null
        /// once closed by the finally block, StopProcessing or EndProcessing.
        /// </summary>
        private SmeJobClient    m_jobClient;
        /// <summary>
        /// Defaults to zero, which ProcessRecord rejects unless -AllJobs is set.
        /// </summary>
        private int    m_jobID;
        private bool   m_cancelAllJobs;

        /// <summary>
        /// Pipeline values are bound per record, after BeginProcessing has already chosen the
        /// connection host. A piped name therefore changes only the ShouldProcess target, the
        /// CancelJob argument and the error messages.
        /// </summary>
        [Alias("svr")]
        [ValidateNotNullOrEmpty()]
        [Parameter(ValueFromPipelineByPropertyName = true, ValueFromPipeline = true)] // We definitely need input pipling to Server names.
        public string Server
        {
            get
            {
                return m_productionServer;
            }
            set
            {
                m_productionServer = value;
            }
        }//end property Server

        [ValidateNotNullOrEmpty()]
        [Alias("srcBkup")]
        [Parameter(ValueFromPipelineByPropertyName = true, ValueFromPipeline = true)] // We definitely need input pipling to Server names.
        public string SourceBackupServer
        {
            get
            {
                return m_sourceBackupServer;
            }
            set
            {
                m_sourceBackupServer = value;
            }
        }//end property SourceBackupServer

        [Alias("id")]
        [Parameter(ValueFromPipelineByPropertyName = true, ValueFromPipeline = true)]
        public int JobID
        {
            get
            {
                return m_jobID;
            }
            set
            {
                m_jobID = value;
            }
        }//end property JobID

        /// <summary>
        /// The SwitchParameter converts implicitly to and from the bool field, so the getter
        /// returns IsPresent semantics.
        /// </summary>
        [Alias("all")]
        [Parameter(ValueFromPipelineByPropertyName = true, ValueFromPipeline = true)]
        public SwitchParameter AllJobs
        {
            get
            {
                return m_cancelAllJobs;
            }
            set
            {
                m_cancelAllJobs = value;
            }
        }//end property AllJobs

        //---------------------------------------------
        protected override void BeginProcessing()
        {
            WriteVerbose(StringTable.GetString("SMEPSSNAPIN_BEGINPROCESSING_950"));

            // Comparing with string.Empty is enough here, since the validation attribute keeps
            // null out of the setter.
            if (m_productionServer == string.Empty)
            {
                m_productionServer = Dns.GetHostName();
            }

            try
            {
                // Runs before the client is built; any failure here or in Dns.GetHostName falls to
                // the final catch and is reported as an invalid server argument.
                SMEPSSnapinConfig.GetPSSnapinConfiguration();

                WriteDebug(string.Format(StringTable.GetString("SMEPSSNAPIN_LOADINGSNAPMAN_589"), SMEPSSnapinConfig.ConfigurationFile));

                m_jobClient = new SmeJobClient();

                WriteVerbose("Connecting to the Exchange server : " + m_productionServer);
                bool bNonAAPDAG = false;
                // If IsNonAAPDAG returns true, the client connects to the node named by
                // GetDAGOwnerNode instead of the given server. A null or empty owner name raises
                // CommunicationException, which the first catch below handles.
                SMEAgent Obj = new SMEAgent(m_productionServer);
                bNonAAPDAG = Obj.IsNonAAPDAG();
                if (bNonAAPDAG)
                {
                    string DAGOwnerName = Obj.GetDAGOwnerNode(m_productionServer);
                    if (DAGOwnerName != null && DAGOwnerName != string.Empty)
                    {
                        m_jobClient.Connect(DAGOwnerName);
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

            }//end try
            catch (CommunicationException ce)
            {
                string errorMessage = string.Format(StringTable.GetString("SMEPSSNAPIN_FAILEDTOCOMMUN_376"), m_productionServer, ce.Message);
                WriteDebug(errorMessage);
                WriteError(new ErrorRecord(ce, ce.Message, ErrorCategory.InvalidOperation, this));
                ThrowTerminatingError(new ErrorRecord(
                                new InvalidOperationException(ce.Message),
                                StringTable.GetString("SMEPSSNAPIN_FAILEDTOCALLSE_23"), ErrorCategory.InvalidOperation, this));
            }
            catch (Exception ex)
            {
                ThrowTerminatingError(new ErrorRecord(
                                new ArgumentException(StringTable.GetString("SMEPSSNAPIN_INVALIDSERVERN_451"), StringTable.GetString("SMEPSSNAPIN_SERVER_899")),
                                string.Format(StringTable.GetString("SMEPSSNAPIN_INVALIDSERVERN_450"), ex.Message), ErrorCategory.InvalidArgument, this));
            }//end catch all other exceptions
        }//end BeginProcessing()


        protected override void ProcessRecord()
        {
            WriteVerbose(StringTable.GetString("SMEPSSNAPIN_PROCESSRECORD_951"));

            string          errorMessage = null;
            SMEJob[]        jobs = null;
            bool            cancelled = false;
            
            // Under -WhatIf or a declined -Confirm the method returns before the try block. The
            // finally block is skipped, so the connection stays open for later records and
            // EndProcessing.
            if (!ShouldProcess(m_productionServer, "cancel-job"))
            {
                return;
            }

            try
            {
                // A JobID of zero (the unset default) or below is accepted only together with
                // -AllJobs. The check runs for each record, after pipeline input has been bound,
                // and a failed record closes the connection in the finally block below.
                if (!m_cancelAllJobs && m_jobID <= 0)
                {//user didn't want to cancel all jobs nor cancel a certein job by its jobid
                    ErrorRecord er = new ErrorRecord(
                                    new ArgumentException(StringTable.GetString("SMEPSSNAPIN_INVALIDJOBID_36"), "JobID"),
                                    StringTable.GetString("SMEPSSNAPIN_INVALIDJOBID_36"), ErrorCategory.InvalidArgument, this);
                    WriteError(er);
                    ThrowTerminatingError(new ErrorRecord(
                                    new ArgumentException(StringTable.GetString("SMEPSSNAPIN_INVALIDJOBID_36")),
                                    StringTable.GetString("SMEPSSNAPIN_INVALIDJOBID_36"), ErrorCategory.InvalidArgument, this));
                    return;
                }

                // Output goes straight to the host console rather than through WriteObject, so the
                // cmdlet emits no objects to the pipeline.
                System.Console.WriteLine(" ");
                System.Console.WriteLine(StringTable.GetString("CON_SMEPSSNAPIN_THEFOLLOWINGJO_15"));
                System.Console.WriteLine("-------------------------------------------------------------------------------");

                // header
                string rowFormat = "{0,5} {1,28} {2,13} {3,12} {4,32}";
                errorMessage = string.Format(rowFormat, "JobID", "JobType", "JobStatus", "ParentJobID", "SnapManager");
                System.Console.WriteLine(errorMessage);

                if (m_cancelAllJobs)
                {
                    // An empty result prints only the header and then the no-jobs message from the
                    // check below the loop.
                    jobs = m_jobClient.QueueService.CancelAllVerificationJobs();

                    // Print the jobs, if there are any.
                    foreach (SMEJob verifyJob in jobs)
                    {
                        // Context setup.
                        // This is the format used in DisplayConsoleJobs.
                        string parentJobID = string.Empty;
                        // Jobs without a parent job leave the ParentJobID column blank. Otherwise
                        // the parent is cast to SMFW.SMJob, and a failed cast lands in the general
                        // catch.
                        if (verifyJob.ParentJobData != null)
                        {
                            parentJobID = ((SMFW.SMJob)verifyJob.ParentJobData).JobID.ToString();
                        }
                        else
                        {
                            parentJobID = string.Empty;
                        }

                        rowFormat = "{0,5} {1,28} {2,13} {3,12} {4,32}";
                        // The status column shows the name from SMJobDetailedStatus.StatusName
                        // rather than the raw status value.
                        errorMessage = string.Format(rowFormat, ((SMFW.SMJob)verifyJob).JobID, ((SMFW.SMJob)verifyJob).JobType, SMFW.SMJobDetailedStatus.StatusName(((SMFW.SMJob)verifyJob).JobStatus), parentJobID, ((SMFW.SMJob)verifyJob).ProductionSnapManagerServer);
                        System.Console.WriteLine(errorMessage);
                    }

                    if (jobs.Length == 0)
                    {
                        System.Console.WriteLine(" ");
                        System.Console.WriteLine(StringTable.GetString("CON_SMEPSSNAPIN_THEREARENOJOBS_16"));
                    }
                }
                else
                {
                    // For example, with -SourceBackupServer B and -Server A, the connection goes
                    // to A (or its DAG owner) while CancelJob receives B.
                    string ProdServer = string.Empty;
                    if (m_sourceBackupServer != string.Empty)
                    {
                        ProdServer = m_sourceBackupServer;
                    }
                    else
                    {
                        ProdServer = m_productionServer;
                    }
                    // A null result means the service returned no job. The method prints the
                    // no-jobs message and still counts the record as successful.
                    SMEJob    verifyJob = m_jobClient.QueueService.CancelJob(ProdServer, m_jobID);

                    if (verifyJob != null)
                    {
                        // Context setup.
                        // This is the format used in DisplayConsoleJobs.
                        string parentJobID = string.Empty;
                        if (verifyJob.ParentJobData != null)
                        {
                            parentJobID = ((SMFW.SMJob)verifyJob.ParentJobData).JobID.ToString();
                        }
                        else
                        {
                            parentJobID = string.Empty;
                        }

                        rowFormat = "{0,5} {1,28} {2,13} {3,12} {4,32}";
                        errorMessage = string.Format(rowFormat, ((SMFW.SMJob)verifyJob).JobID, ((SMFW.SMJob)verifyJob).JobType, SMFW.SMJobDetailedStatus.StatusName(((SMFW.SMJob)verifyJob).JobStatus), parentJobID, ((SMFW.SMJob)verifyJob).ProductionSnapManagerServer);
                        System.Console.WriteLine(errorMessage);
                    }//end job is not null
                    else
                    {
                        System.Console.WriteLine(" ");
                        System.Console.WriteLine(StringTable.GetString("CON_SMEPSSNAPIN_THEREARENOJOBS_16"));
                    }
                }
                System.Console.WriteLine(" ");
                // Set only after all output succeeds, so any exception above leaves it false and
                // the finally block closes the connection.
                cancelled = true;

            }//end try
            catch (FaultException<SMFW.SMQueueServiceException> fe)
            {
                errorMessage = string.Format(StringTable.GetString("SMEPSSNAPIN_FAILEDTOCANCEL_801"), m_productionServer, fe.Detail.Message);
                WriteDebug(errorMessage);
                WriteError(new ErrorRecord(fe, fe.Detail.Message, ErrorCategory.InvalidOperation, this));
                ThrowTerminatingError(new ErrorRecord(
                                new InvalidOperationException(fe.Message),
                                string.Format(StringTable.GetString("SMEPSSNAPIN_FAILEDTOCANCEL_371"), fe.Message), ErrorCategory.InvalidOperation, this));
            }
            catch (CommunicationException ce)
            {
                errorMessage = string.Format(StringTable.GetString("SMEPSSNAPIN_FAILEDTOCOMMUN_376"), m_productionServer, ce.Message);
                WriteDebug(errorMessage);
                WriteError(new ErrorRecord(ce, ce.Message, ErrorCategory.InvalidOperation, this));
                try
                {
                    ThrowTerminatingError(new ErrorRecord(
                                    new InvalidOperationException(ce.Message),
                                    StringTable.GetString("SMEPSSNAPIN_FAILEDTOCALLSE_23"), ErrorCategory.InvalidOperation, this));
                }
                catch (PipelineStoppedException )
                {/* purposely drop the exception. */
                }
                return;
            }
            catch (Exception ex)
            {
                errorMessage = string.Format(StringTable.GetString("SMEPSSNAPIN_FAILEDTOCANCEL_372"), m_productionServer, ex.Message);                
                WriteDebug(errorMessage);
                WriteError(new ErrorRecord(ex, ex.Message, ErrorCategory.InvalidOperation, this));
                ThrowTerminatingError(new ErrorRecord(
                                new InvalidOperationException(ex.Message),
                                string.Format(StringTable.GetString("SMEPSSNAPIN_FAILEDTOCANCEL_371"), ex.Message), ErrorCategory.InvalidOperation, this));
            }
            finally
            {
                // The connection is opened in BeginProcessing and kept for later pipeline records.
                // It is closed here only when a record fails, and otherwise in EndProcessing.
                if (!cancelled && m_jobClient != null)
                {
                    // Close is only attempted on a live connection, but the field is cleared
                    // either way so later cleanup skips it.
                    if (m_jobClient.IsConnected)
                    {
                        m_jobClient.Close();
                    }
                    m_jobClient = null;
                }
            }//end finally

        }//end ProcessRecord()

        //---------------------------------------------
        protected override void StopProcessing()
        {
            // PowerShell calls this when the command is interrupted, for example by Ctrl+C; it
            // releases the same client that EndProcessing would.
            WriteVerbose(StringTable.GetString("SMEPSSNAPIN_STOPPROCESSING_953"));
            try
            {
                if (m_jobClient != null)
                {
                    if (m_jobClient.IsConnected)
                    {
                        m_jobClient.Close();
                    }
                    m_jobClient = null;
                }
            }//end try
            catch (Exception ex)
            {
                // A failure while closing is reported as a non-terminating CloseError, so the stop
                // itself still completes.
                WriteError(new ErrorRecord(ex,
                                StringTable.GetString("SMEPSSNAPIN_FAILEDTODISCON_379"), ErrorCategory.CloseError, this));
            }//end catch all other exceptions
        }//end StopProcessing()


        //---------------------------------------------
        protected override void EndProcessing()
        {
            WriteVerbose(StringTable.GetString("SMEPSSNAPIN_ENDPROCESSING_954"));
            try
            {
                // The client kept by ProcessRecord for later pipeline records is closed here.
                if (m_jobClient != null)
                {
                    // The client may already be null here if a failed record or StopProcessing
                    // released it; both checks keep a second Close from being attempted.
                    if (m_jobClient.IsConnected)
                    {
                        m_jobClient.Close();
                    }
                    m_jobClient = null;
                }
            }//end try
            catch (Exception ex)
            {
                // As in StopProcessing, a close failure is written as a non-terminating error
                // rather than thrown.
                WriteError(new ErrorRecord(ex, 
                                StringTable.GetString("SMEPSSNAPIN_FAILEDTODISCON_379"), ErrorCategory.CloseError, this));
            }//end catch all other exceptions
        }//end EndProcessing()

    } //end class SMECancelVerificationJob
}//end namespace SMEPSSnapin
