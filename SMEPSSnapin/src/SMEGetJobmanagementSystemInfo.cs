/*
 * Implements a PowerShell cmdlet that talks to the job queue service on one or more production
 * servers. Depending on its switches it cleans up unresponsive jobs, aborts a running job, or
 * prints the job management system status. ProcessRecord walks m_productionServers in order,
 * opening a fresh SmeJobClient for each server and closing it in a finally block. StopProcessing
 * and EndProcessing close the shared m_jobClient field only if a connection is still open. Cleanup
 * and abort modes leave the loop after the first server that reaches them, while status mode
 * visits every server and keeps cycling while Refresh is positive. Results go to the console
 * rather than to the pipeline.
 */
using System;
using GaldaLor.SnapManager.SMEServices;
using System.Threading;
using System.ServiceModel;
using SMEUICommon;
using System.Management.Automation;
using SMFW;
using System.Text;
using System.Net;

namespace SMEPSSnapin
{
    /// <summary>
    /// This command is used to get job management system info.
    /// </summary>
    [Cmdlet(VerbsCommon.Get, "JobManagementSystemInfo", SupportsShouldProcess = false)]
    public class SMEGetJobManagementSystemInfo : PSCmdlet
    {
        /// <summary>
        /// Defaults to a one-element array holding the local host name, so with no -Servers the
        /// cmdlet targets this machine; ValidateNotNullOrEmpty on the parameter keeps a
        /// user-supplied list non-empty.
        /// </summary>
        private String[] m_productionServers = new String[] { System.Net.Dns.GetHostName() };

        /// <summary>
        /// Holds the connection for the server being processed; ProcessRecord sets it back to null
        /// after each pass, so the close calls in StopProcessing and EndProcessing only act while a
        /// pass is in flight.
        /// </summary>
        private SmeJobClient m_jobClient = null;
        /// <summary>
        /// Index into m_productionServers for the current pass; it wraps to 0 after the last
        /// server.
        /// </summary>
        private int m_currentServerIndex = 0;
        /// <summary>
        /// Seconds to sleep between passes; 0 means a single pass over all servers, and negative
        /// values are clamped to 0 in ProcessRecord.
        /// </summary>
        private int m_refreshRate;
        private bool m_bAbortRunningJob;
        /// <summary>
        /// An empty string means the abort is sent for the production server being visited instead.
        /// </summary>
        private string m_sourceBackupServer = "";
        /// <summary>
        /// Job identifier passed to AbortRunningJob; stays 0 when -JobID is not given.
        /// </summary>
        private int m_jobID = 0;
        private bool m_removeHungJobs = false;
        // Parameters
        [Alias("srv")]
        [ValidateNotNullOrEmpty]
        [Parameter(
        Mandatory = false,
        ValueFromPipelineByPropertyName = true,
        ValueFromPipeline = true,
        HelpMessage = "Name of the production server which will execute this command"
        )]
        public string[] Servers
        {
            get { return this.m_productionServers; }
            set { this.m_productionServers = value; }
        }

        [Parameter(Mandatory = false,
         ValueFromPipelineByPropertyName = true,
         ValueFromPipeline = true,
         HelpMessage = "Repeat this command after a specified period"
        )]
        [Alias("r")]
        [ValidateNotNullOrEmpty]
        public int Refresh
        {
            // Refresh has no getter; its value is only read through m_refreshRate.
            set { this.m_refreshRate = value; }
        }

        [Alias("a")]
        [Parameter(Mandatory = false,
        ValueFromPipelineByPropertyName = true,
        ValueFromPipeline = true,
        HelpMessage = "Abort running job thread")]
        [ValidateNotNullOrEmpty]
        public SwitchParameter AbortRunningJob
        {
            get { return this.m_bAbortRunningJob; }
            set { this.m_bAbortRunningJob = value; }
        }

        [Alias("srcBkup")]
        [ValidateNotNullOrEmpty]
        [Parameter(
            Mandatory = false,
            ValueFromPipelineByPropertyName = true,
            ValueFromPipeline = true,
            HelpMessage = "Backup server"
            )]
        public string SourceBackupServer
        {
            get { return this.m_sourceBackupServer; }
            set { this.m_sourceBackupServer = value; }
        }

        [ValidateNotNullOrEmpty]
        [Parameter(
        Mandatory = false,
        ValueFromPipelineByPropertyName = true,
        ValueFromPipeline = true,
        HelpMessage = "Abort running job thread"
        )]
        [Alias("id")]
        public int JobID
        {
            // Also has no getter; the value is read through m_jobID.
            set { this.m_jobID = value; }
        }

        [Alias("ru")]
        [ValidateNotNullOrEmpty]
        [Parameter(
            Mandatory = false,
            ValueFromPipelineByPropertyName = true,
            ValueFromPipeline = true,
            HelpMessage = "Remove unresponsive jobs"
            )]
        public SwitchParameter RemoveUnresponsiveJobs
        {
            get { return this.m_removeHungJobs; }
            set { this.m_removeHungJobs = value; }
        }
        // Methods
        protected override void BeginProcessing()
        {
            this.WriteVerbose(SMEStrings.StringTable.GetString("SMEPSSNAPIN_BEGINPROCESSING_950")); //Starting Get-JobManagementSystemInfo...
        }

        protected void MonitorAndCleanupUnresponsiveJobs(SmeJobClient jobClient)
        {
            try
            {
                String[] unresponsiveJobs;

                // Returns silently when there is no usable connection, so nothing is printed, not
                // even the trailing blank line.
                if (jobClient == null || jobClient.IsConnected == false)
                {
                    return;
                }

                // The service call happens only with -RemoveUnresponsiveJobs; otherwise only a
                // blank line is written.
                if (m_removeHungJobs == true)
                {
                    // Each returned string is echoed, followed by a blank line; a null result
                    // prints nothing.
                    unresponsiveJobs = jobClient.QueueService.MonitorAndCleanupUnresponsiveJobs();
                    if (unresponsiveJobs != null)
                    {
                        foreach (string currentLine in unresponsiveJobs)
                        {
                            Console.WriteLine(currentLine);
                            Console.WriteLine("");
                        }
                    }
                }
                Console.WriteLine("");
            }
            catch(Exception e1)
            {
                // Failures are printed to the console rather than reported as PowerShell errors,
                // so the caller still leaves its loop normally.
                System.Console.WriteLine(e1);
            }
        }

        protected override void ProcessRecord()
        {
            this.WriteVerbose(SMEStrings.StringTable.GetString("SMEPSSNAPIN_PROCESSRECORD_951")); //Processing Get-JobManagementSystemInfo...
            String[] appendArray;
            String jmsInfo = string.Empty;

            //Gets configuration from SnapManager
            SMEPSSnapinConfig.GetPSSnapinConfiguration();
            this.WriteDebug(String.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_LOADINGSNAPMAN_589"), SMEPSSnapinConfig.ConfigurationFile)); //Loading SnapManager for Exchange Windows PowerShell cmdlet configuration from {0}

            // Refresh rate could increment...but we don't want to go negative
            if (m_refreshRate < 0)
            {
                m_refreshRate = 0;
            }
            // Every record starts again from the first server.
            m_currentServerIndex = 0;
            while (true)
            {
                string strError = "";
                try
                {
                    try
                    {
                        m_jobClient = new SmeJobClient();
                        // A new client is made on each pass; the finally block below closes and
                        // releases it whatever happens here.
                        m_jobClient.Connect(this.m_productionServers[m_currentServerIndex]);
                        //Invoke job
                        if (m_removeHungJobs == true)
                        {
                            // Cleanup mode handles one server and leaves the loop; the finally
                            // block still runs and closes the client.
                            MonitorAndCleanupUnresponsiveJobs(m_jobClient);
                            break;
                        }
                        else if (m_bAbortRunningJob == true)
                        {
                            bool ret = false;
                            string backupServer = "";
                            // For example, with -srcBkup given, the abort is sent for that server;
                            // otherwise it is sent for the production server currently visited.
                            if (m_sourceBackupServer != "")
                            {
                                backupServer = m_sourceBackupServer;
                            }
                            else
                            {
                                backupServer = this.m_productionServers[m_currentServerIndex];
                            }

                            ret = m_jobClient.QueueService.AbortRunningJob(backupServer, this.m_jobID);
                            if (ret == true)
                            {
                                Console.WriteLine(SMEStrings.StringTable.GetString("CON_SMEPSSNAPIN_THERUNNINGJOBI_17"));
                            }
                            else
                            {
                                Console.WriteLine(SMEStrings.StringTable.GetString("CON_SMEPSSNAPIN_THERUNNINGJOBI_18"));
                            }
                            // Both outcomes end the loop, so the abort is attempted on a single
                            // server only.
                            break;
                        }

                        // Status mode: prints a header with the refresh interval, the server and
                        // the current time, then each line returned by the service.
                        appendArray = m_jobClient.QueueService.GetSystemInfo();
                        // Refresh is on
                        Console.WriteLine(" ");
                        Console.WriteLine(String.Format(SMEStrings.StringTable.GetString("CON_SMEPSSNAPIN_REFRESHEVERY0S_2"), m_refreshRate)); //Refreshing every {0} seconds
                        Console.WriteLine(String.Format(SMEStrings.StringTable.GetString("CON_SMEPSSNAPIN_0JOBMANAGEMENT_1"), m_productionServers[m_currentServerIndex], DateTime.Now)); //Job management system ({0}):: {1}
                        Console.WriteLine("------------------------------------------------------------------------------------");
                        Console.WriteLine(" ");
                        // A null or empty result prints a single tab-indented message instead.
                        if (appendArray == null || appendArray.Length == 0)
                        {
                            Console.WriteLine("\t" + SMEStrings.StringTable.GetString("CON_SMEPSSNAPIN_NOJOBMANAGEMEN_19"));
                        }
                        else
                        {
                            foreach (String currentLine in appendArray)
                            {
                                Console.WriteLine(currentLine);
                            }
                        }
                        Console.WriteLine(" ");
                    }
                    catch (FaultException<SMQueueServiceException> queueServiceEx)
                    {
                        // This handler must stay ahead of the CommunicationException one, because
                        // FaultException<T> derives from CommunicationException. Its terminating
                        // error is not caught here, so it ends the cmdlet once the finally block
                        // has run.
                        strError = String.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_FAILEDWITHERRO_412"), queueServiceEx.Detail.Message); //Failed with error {0}
                        this.WriteDebug(strError);
                        this.WriteError(new ErrorRecord(queueServiceEx, queueServiceEx.Detail.Message, ErrorCategory.InvalidOperation, this));
                        this.ThrowTerminatingError(new ErrorRecord(new InvalidOperationException(queueServiceEx.Message), String.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_FAILEDWITHERRO_412"), queueServiceEx.Message), ErrorCategory.InvalidOperation, this)); //Failed with error {0}
                    }
                    catch (System.ServiceModel.CommunicationException communicationEx)
                    {
                        strError = String.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_FAILEDWITHERRO_412"), communicationEx.Message); //Failed with error {0}
                        this.WriteDebug(strError);
                        this.WriteError(new ErrorRecord(communicationEx, communicationEx.Message, ErrorCategory.InvalidOperation, this));
                        try
                        {
                            // Only a PipelineStoppedException from this call is swallowed; in
                            // either case the break below stops any further servers and refreshes.
                            this.ThrowTerminatingError(new ErrorRecord(new InvalidOperationException(communicationEx.Message), SMEStrings.StringTable.GetString("SMEPSSNAPIN_FAILEDTOCALLSE_23"), ErrorCategory.InvalidOperation, this)); //Failed to call service method
                        }
                        catch (PipelineStoppedException)
                        {
                        }
                        // no need to loop again
                        break;
                    }
                    catch (Exception e)
                    {
                        strError = String.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_FAILEDWITHERRO_412"), e.Message); //Failed with error {0}
                        this.WriteDebug(strError);
                        this.WriteError(new ErrorRecord(e, e.Message, ErrorCategory.InvalidOperation, this));
                        try
                        {
                            // Unlike the communication case, every exception from
                            // ThrowTerminatingError is swallowed here, so the loop carries on to
                            // the sleep and the next server.
                            this.ThrowTerminatingError(new ErrorRecord(new InvalidOperationException(e.Message), SMEStrings.StringTable.GetString("SMEPSSNAPIN_FAILEDTOCALLSE_23"), ErrorCategory.InvalidOperation, this)); //Failed to call service method
                        }
                        catch (Exception)
                        {
                            // Ignore exceptions..
                        }
                    }
                }
                finally
                {
                    // Also runs on break, so the cleanup and abort modes close their connection
                    // too.
                    if (m_jobClient != null)
                    {
                        if (m_jobClient.IsConnected == true)
                        {
                            m_jobClient.Close();
                        }
                        m_jobClient = null;
                    }
                }
                // Break out of the loop when we are getting stopped
                if (this.Stopping)
                {
                    // Stopping becomes true once PowerShell asks the cmdlet to stop, so a stop
                    // request ends the loop before the sleep.
                    return;
                }
                // Sleep for a bit
                Thread.Sleep(m_refreshRate * 1000);
                // increment the index by 1
                m_currentServerIndex++;
                // Example: with three servers and Refresh 0, indices 0, 1 and 2 are visited, each
                // preceded by a zero-length sleep, and the method returns here. With Refresh 5 the
                // index wraps to 0 and the cycle repeats, with five seconds between servers.
                if (m_currentServerIndex == this.m_productionServers.Length)
                {
                    m_currentServerIndex = 0;
                    // Break out only if the refresh flag is not on, else keep iterating
                    if (m_refreshRate == 0)
                    {
                        return;
                    }
                }
                //intenionally check again
                if (this.Stopping)
                {
                    // Checked again because the stop request may have arrived during the sleep.
                    return;
                }
                Console.WriteLine("");

            }
        }
        protected override void StopProcessing()
        {
            this.WriteVerbose(SMEStrings.StringTable.GetString("SMEPSSNAPIN_STOPPROCESSING_953")); //Stopping Get-JobManagementSystemInfo...
            try
            {
                // Closes the client the loop may still be using; between passes the field is null,
                // so this does nothing.
                if (m_jobClient != null && m_jobClient.IsConnected == true)
                {
                    m_jobClient.Close();
                }
            }
            catch (Exception e)
            {
                this.WriteError(new ErrorRecord(e, SMEStrings.StringTable.GetString("SMEPSSNAPIN_FAILEDTODISCON_380"), ErrorCategory.CloseError, this)); //Failed to disconnect
            }
        }
        protected override void EndProcessing()
        {
            this.WriteVerbose(SMEStrings.StringTable.GetString("SMEPSSNAPIN_ENDPROCESSING_954")); //"Ending Get-JobManagementSystemInfo..."
            try
            {
                // Usually finds m_jobClient already null, because ProcessRecord releases it in its
                // finally block after each pass.
                if (m_jobClient != null && m_jobClient.IsConnected == true)
                {
                    m_jobClient.Close();
                }
            }
            catch (Exception e)
            {
                this.WriteError(new ErrorRecord(e, SMEStrings.StringTable.GetString("SMEPSSNAPIN_FAILEDTODISCON_380"), ErrorCategory.CloseError, this)); //Failed to disconnect
            }
        }
    }
}
