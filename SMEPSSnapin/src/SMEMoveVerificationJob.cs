using System;
using System.Management.Automation;
using System.ServiceModel;
using System.Diagnostics.CodeAnalysis;
using SMFW;
using GaldaLor.SnapManager.SMEServices;
using SMEStrings;

namespace SMEPSSnapin
{
    #region Change-JobPriority cmdlet

    /// <summary>
    /// Implements the SnapManager PowerShell cmdlet Change-JobPriority. This Cmdlet moves
    /// the queued backup job to different priority. 
    /// The SnapManagerForExchange service should be running on the specified production
    /// server to execute this cmdlet.
    /// </summary>
    /// 
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
    [Cmdlet("Change", "JobPriority", SupportsShouldProcess = true)]

    public class SMEMoveVerificationJob : PSCmdlet
    {
        #region Members

        /// <summary>
        /// Name of the computer on which the SnapManagerForExchange service is running.
        /// For e.g. 'testserver1'. By default, it is Localhost.
        /// </summary>
        private string m_productionServer = String.Empty;

        /// <summary>
        /// Name of the source backup server. 
        /// For e.g. 'testserver1'. By default, it is Production Server.
        /// </summary>
        private string m_sourceBackupServer = String.Empty;

        /// <summary>
        /// Client that communicates with the SnapManager component of the service.
        /// </summary>
        private SmeJobClient m_jobClient = null;

        /// <summary>
        /// The id of the job to be moved
        /// </summary>
        private int m_jobID;

        /// <summary>
        /// The new position in queue
        /// </summary>
        private int m_newPositionInQueue;

        #endregion

        #region Command Parameters

        /// <summary>
        /// The production server name is by default localhost.
        /// </summary>
        [Parameter(
            Mandatory = false,
            ValueFromPipelineByPropertyName = true,
            ValueFromPipeline = true,
            HelpMessage = "Name of the production server which will process this command")]
        [Alias("svr")]
        [ValidateNotNullOrEmpty]
        public string Server
        {
            get { return m_productionServer; }
            set { m_productionServer = value; }
        }

        /// <summary>
        /// The source backup server name is by default production server name.
        /// </summary>
        [Parameter(
            Mandatory = false,
            ValueFromPipelineByPropertyName = true,
            ValueFromPipeline = true,
            HelpMessage = "Name of the source backup server which will process this command")]
        [Alias("bksvr")]
        [ValidateNotNullOrEmpty]
        public string SourceBackupServer
        {
            get { return m_sourceBackupServer; }
            set { m_sourceBackupServer = value; }
        }


        /// <summary>
        /// The id of the job to be moved
        /// </summary>
        [Parameter(
            Mandatory = true,
            ValueFromPipelineByPropertyName = true,
            ValueFromPipeline = true,
            HelpMessage = "ID of the job to be moved"
            )]
        [Alias("id")]
        public int JobID
        {
            get { return m_jobID; }
            set { m_jobID = value; }
        }

        /// <summary>
        /// The new position in queue
        /// </summary>
        [Parameter(
            Mandatory = true,
            ValueFromPipelineByPropertyName = true,
            ValueFromPipeline = true,
            HelpMessage = "New priority of the job which will affect the start time."
            )]
        [Alias("p")]
        public int Priority
        {
            get { return m_newPositionInQueue; }
            set { m_newPositionInQueue = value; }
        }

        #endregion //Command Parameters

        #region Overrides

        /// <summary>
        /// Executes at the start of the cmdlet execution. Calls the Connect
        /// method of the cmdlet which actually connects to the SnapManager/host
        /// service on the specified production server.
        /// </summary>
        protected override void BeginProcessing()
        {
            WriteVerbose(StringTable.GetString("SMEPSSNAPIN_BEGINPROCESSING_950"));
            string errorMessage;

            if (m_productionServer == String.Empty)
            {
                m_productionServer = System.Net.Dns.GetHostName();
            }
            // Defaulting depends on order: the production server must be resolved first, so that
            // an unset source backup server inherits the host name and not an empty string.
            if (m_sourceBackupServer == String.Empty)
            {
                m_sourceBackupServer = m_productionServer;
            }

            try
            {
                SMEPSSnapinConfig.GetPSSnapinConfiguration();
                WriteDebug(String.Format(
                    StringTable.GetString("SMEPSSNAPIN_LOADINGSNAPMAN_589"),
                    SMEPSSnapinConfig.ConfigurationFile));

                this.m_jobClient = new SmeJobClient();

                WriteVerbose("Connecting to the Exchange server : " + m_productionServer);
                bool isAAPDAG = false;
                SMEAgent smeAgent = new SMEAgent(m_productionServer);
                isAAPDAG = smeAgent.IsNonAAPDAG();
                // As in Get-JobStatus, the true branch is taken for a non-AAP DAG and connects to
                // its owner node. The source backup server is not used to pick the endpoint.
                if (isAAPDAG)
                {
                    string ownerNode = smeAgent.GetDAGOwnerNode(m_productionServer);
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
                errorMessage = String.Format(
                    StringTable.GetString("SMEPSSNAPIN_FAILEDTOCOMMUN_376"),
                    m_productionServer, ex.Message);

                WriteDebug(errorMessage);

                WriteError(new ErrorRecord(ex, ex.Message, ErrorCategory.InvalidOperation, this));

                ThrowTerminatingError(new ErrorRecord(
                    new InvalidOperationException(ex.Message),
                    StringTable.GetString("SMEPSSNAPIN_FAILEDTOCALLSE_23"),
                    ErrorCategory.InvalidOperation, this));
            }
            catch (Exception ex)
            {
                // Any failure other than a communication error, including a missing config file,
                // is reported as an invalid server name argument.
                ThrowTerminatingError(new ErrorRecord(new ArgumentException(StringTable.GetString("SMEPSSNAPIN_INVALIDSERVERN_451"), StringTable.GetString("SMEPSSNAPIN_SERVER_899")), String.Format(StringTable.GetString("SMEPSSNAPIN_INVALIDSERVERN_450"), ex.Message), ErrorCategory.InvalidArgument, this));
            }
        }

        /// <summary>
        /// Method which does the actual processing of the cmdlet. This method 
        /// moves the queued job to the new priority and writes the resulting
        /// position to the console.
        /// </summary>
        protected override void ProcessRecord()
        {
            WriteVerbose(StringTable.GetString("SMEPSSNAPIN_PROCESSRECORD_951"));
            string errorMessage;
            int position = 0;
            bool moved = false;

            // Priority 0 is accepted, and only negative values are rejected. Both this check and
            // the JobID check run for each record, after pipeline input has been bound.
            if (m_newPositionInQueue < 0)
            {
                errorMessage = String.Format(StringTable.GetString("SMEPSSNAPIN_INVALIDJOBPRIO_447"), m_newPositionInQueue);
                WriteError(new ErrorRecord(new ArgumentException(StringTable.GetString("SMEPSSNAPIN_INVALIDJOBPRIO_446"),StringTable.GetString("SMEPSSNAPIN_PRIORITY_909")), errorMessage, ErrorCategory.InvalidArgument, this));
                // ThrowTerminatingError does not return, so the return after it is never reached.
                ThrowTerminatingError(new ErrorRecord(new ArgumentException(StringTable.GetString("SMEPSSNAPIN_INVALIDJOBPRIO_446"),StringTable.GetString("SMEPSSNAPIN_PRIORITY_909")), errorMessage, ErrorCategory.InvalidArgument, this));
                return;
            }

            // JobID should be greater than 0 to call MoveQueuedParentJob
            if (m_jobID <= 0)
            {
                WriteError(new ErrorRecord(new ArgumentException(StringTable.GetString("SMEPSSNAPIN_INVALIDJOBID_36"), "JobID"), StringTable.GetString("SMEPSSNAPIN_INVALIDJOBID_34"), ErrorCategory.InvalidArgument, this));
                ThrowTerminatingError(new ErrorRecord(new ArgumentException(StringTable.GetString("SMEPSSNAPIN_INVALIDJOBID_34")), StringTable.GetString("SMEPSSNAPIN_INVALIDJOBID_35"), ErrorCategory.InvalidArgument, this));
                return;
            }

            if (!ShouldProcess(m_productionServer, "change-jobpriority"))
            {
                return;
            }

            try
            {
                // The server returns the job's resulting queue position. A negative value means
                // the move did not happen, and it is reported on the console, not as an error
                // record.
                position = this.m_jobClient.QueueService.MoveQueuedParentJob(m_sourceBackupServer, m_jobID, m_newPositionInQueue);
                Console.WriteLine("");
                // Position 0 counts as success, so a job moved to the front still gets the success
                // message.
                if (position >=0)
                {
                    Console.WriteLine(string.Format(StringTable.GetString("CON_SMEPSSNAPIN_PRIORITYOFQUEU_3"), m_jobID, position));
                }
                else
                {
                    errorMessage = String.Format(StringTable.GetString("CON_SMEPSSNAPIN_FAILEDTOCHANGE_4"), m_jobID);
                    Console.WriteLine(errorMessage);
                }
                Console.WriteLine("");
                moved = true;
            }
            catch (FaultException<SMQueueServiceException> e)
            {
                errorMessage = String.Format(
                    StringTable.GetString("SMEPSSNAPIN_FAILEDTOCHANGE_374"),
                    e.Detail.Message);

                WriteDebug(errorMessage);

                WriteError(new ErrorRecord(e, e.Detail.Message, ErrorCategory.InvalidOperation, this));

                ThrowTerminatingError(new ErrorRecord(
                    new InvalidOperationException(e.Message),
                    String.Format(StringTable.GetString("SMEPSSNAPIN_FAILEDTOCHANGE_373"), e.Message),
                    ErrorCategory.InvalidOperation, this));
            }
            catch (Exception ex)
            {
                errorMessage = String.Format(
                    StringTable.GetString("SMEPSSNAPIN_FAILEDTOMOVEJO_399"),
                    ex.GetType().ToString(), ex.Message);

                WriteDebug(errorMessage);

                WriteError(new ErrorRecord(ex, ex.Message, ErrorCategory.InvalidOperation, this));

                ThrowTerminatingError(new ErrorRecord(
                    new InvalidOperationException(ex.Message),
                    String.Format(StringTable.GetString("SMEPSSNAPIN_FAILEDTOMOVEJO_400"), ex.Message),
                    ErrorCategory.InvalidOperation, this));
            }
            finally
            {
                // The connection is opened in BeginProcessing and kept for later pipeline records.
                // It is closed here only when a record fails, and otherwise in EndProcessing.
                if (!moved && this.m_jobClient != null)
                {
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
        protected override void StopProcessing()
        {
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
                WriteError(new ErrorRecord(e,
                    StringTable.GetString("SMEPSSNAPIN_FAILEDTODISCON_379"),
                    ErrorCategory.CloseError,
                    this));
            }
        }

        /// <summary>
        /// Executed at the end of execution of the cmdlet when PowerShell exits
        /// normally. This method ensures that the connection breaked.
        /// </summary>
        protected override void EndProcessing()
        {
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
                WriteError(new ErrorRecord(e,
                    StringTable.GetString("SMEPSSNAPIN_FAILEDTODISCON_379"),
                    ErrorCategory.CloseError,
                    this));
            }
        }
        #endregion
    }
    #endregion
}
