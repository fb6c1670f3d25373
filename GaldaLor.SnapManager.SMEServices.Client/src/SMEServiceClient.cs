/*
 * Submits one verification job per instance to the SME queue service and tracks that job through
 * server callbacks. Connect opens a duplex net.tcp channel, built either from fixed binding
 * settings or from an SMFW configuration. It remembers the server, and the configuration if one
 * was given, so ValidateConnection can reconnect before a job is submitted. Server callbacks
 * replace the cached job, update its status and set two wait handles that WaitToExecute and
 * WaitToComplete block on. They also forward messages to an attached SMEServiceProvider or to
 * OnNotifyEvent subscribers. Close releases the job on the server, aborts the channel and frees
 * the wait handles, and Dispose calls it once.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Permissions;
using System.Threading;
using System.Reflection;
using System.ServiceModel;
using System.Xml.Serialization;
using System.Xml;
using System.Net.Security;

namespace GaldaLor.SnapManager.SMEServices
{
    /// <summary>
    /// Multiple lets callbacks run concurrently. Without a synchronization context they arrive on
    /// service threads rather than the caller's context, so handlers must not rely on thread
    /// affinity.
    /// </summary>
    [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    //Buggy if multiple thread call WCF service in nonset thread, so add below attribute 
    public class SmeJobClient : ISMEQueueServiceCallback, IDisposable
    {
        /// <summary>
        /// Represents the client side channel.
        /// </summary>
        public ISMEQueueService QueueService;
        /// <summary>
        /// Updated only by PingJob, just before it asks the server for the job status on an open
        /// channel.
        /// </summary>
        public DateTime LastPingTime = DateTime.Now;


        private DuplexChannelFactory<ISMEQueueService> m_queueServiceChannelFactory;

        /// <summary>
        /// Serializes Dispose, so two threads cannot both run Close.
        /// </summary>
        private Object m_lockObject = new object();

        /// <summary>
        /// Set only by Dispose, after which ValidateConnection refuses to reconnect; Close alone
        /// does not set it.
        /// </summary>
        private bool m_isDisposed;
        /// <summary>
        /// Set by a successful Connect and cleared by Close; a channel that faults later leaves it
        /// true.
        /// </summary>
        private bool m_isConnected;

        private SMEServiceProvider m_serviceProvider;
        private SMEJob m_job;
        /// <summary>
        /// Non-null only after the configuration overload of Connect succeeds, and it selects which
        /// overload ValidateConnection reconnects with.
        /// </summary>
        private SMFW.SMConfiguration m_alternativeConfiguration;

        /// <summary>
        /// Both handles start unsignalled and are set only by OnJobStatusChanged. Close disposes
        /// and nulls them, so the wait methods must be used before Close.
        /// </summary>
        private ManualResetEvent m_jobCompleteEvent = new ManualResetEvent(false);
        private ManualResetEvent m_jobExecuteEvent = new ManualResetEvent(false);

        /// <summary>
        /// Empty until a Connect succeeds; ValidateConnection treats an empty value as never
        /// connected.
        /// </summary>
        private String m_snapManagerServer = System.String.Empty;
        public String servicePort = "810";
        private NotifyEventHandler m_eventChangeHandler;


        public SmeJobClient()
        {
        }

        /// <summary>
        /// Connect to a SnapManager WCF service.
        /// The service address is provided usign the following format:
        /// net.tcp://SnapManagerServer:Port/GaldaLorServices/SMEQueueService/Queue
        /// </summary>
        /// <param name="snapManagerServer"></param>
        public void Connect(String snapManagerServer)
        {
            try
            {
                servicePort = SMEServiceProxyHelper.ReadPortValueFromRegistry();
                String addr = "net.tcp://" + snapManagerServer + ":" + servicePort + "/GaldaLorServices/SMEQueueService/Queue";

                string machinename = Environment.MachineName;
                // The expected identity is an SPN built from the local machine name, e.g.
                // smequeue_config/HOST1.
                string clientMachineSpn = string.Format("smequeue_config/{0}", machinename);

                NetTcpBinding netTcpBinding = new NetTcpBinding();
                // The limits match SMEEventsProvider, except that sends get 45 minutes and opening
                // gets 2 minutes.
                netTcpBinding.MaxReceivedMessageSize = 100000000;
                netTcpBinding.ReceiveTimeout = TimeSpan.MaxValue; //Max Value
                netTcpBinding.SendTimeout = new TimeSpan(0, 45, 0);  //45 min
                netTcpBinding.OpenTimeout = new TimeSpan(0, 2, 0);  //2 min
                netTcpBinding.CloseTimeout = new TimeSpan(0, 2, 0);  //2 min
                XmlDictionaryReaderQuotas xdq = new XmlDictionaryReaderQuotas();
                xdq.MaxArrayLength = int.MaxValue;
                xdq.MaxBytesPerRead = int.MaxValue;
                xdq.MaxDepth = int.MaxValue;
                xdq.MaxNameTableCharCount = int.MaxValue;
                xdq.MaxStringContentLength = int.MaxValue;
                netTcpBinding.ReaderQuotas = xdq;

                EndpointAddress endpointAddress1 = new EndpointAddress(new Uri(addr), EndpointIdentity.CreateSpnIdentity(clientMachineSpn));
                // InstanceContext(this) routes the queue service's callbacks to this object.
                m_queueServiceChannelFactory = new DuplexChannelFactory<ISMEQueueService>( new InstanceContext(this), netTcpBinding, endpointAddress1);
                QueueService = m_queueServiceChannelFactory.CreateChannel();

                IClientChannel cs = QueueService as IClientChannel;
                // Opening the channel here makes an unreachable server fail inside Connect rather
                // than on the first service call.
                cs.Open();
                var status = cs.State;
                // The server name and connected flag are recorded only after Open succeeds, so a
                // failed Connect leaves the previous values in place.
                m_snapManagerServer = snapManagerServer;
                m_isConnected = true;
            }
            catch (Exception e)
            {
                System.Console.WriteLine(String.Format(SMEStrings.StringTable.GetString("CON_SMESERVICEPROXY_EXCEPTION0_10"), e.Message));
                // The error is printed and then rethrown to the caller.
                throw e;
            }
        }

        /// <summary>
        /// Connect to a SnapManager WCF service.
        /// </summary>
        /// <param name="snapManagerServer">SnapManager server name</param>
        /// <param name="configuration">The configuration to use to connect</param>
        public void Connect(string snapManagerServer, SMFW.SMConfiguration configuration)
        {
            // A null or empty server name is rejected before anything is built.
            if (null == snapManagerServer || snapManagerServer.Length == 0)
            {
                throw new ArgumentException(SMEStrings.StringTable.GetString("SMESERVICEPROXY_INVALIDARGUMEN_6"), "snapManagerServer");
            }

            SMFW.ServiceModelChannelFactory channelFactory = new SMFW.ServiceModelChannelFactory();

            string clientMachineSpn = string.Format("smequeueclient_config/{0}", System.Environment.MachineName);

            try
            {
                channelFactory.Init( configuration);
                // The endpoint named QueueService is read from the configuration that Init loaded.
                m_queueServiceChannelFactory = channelFactory.CreateDuplexChannelFactory<ISMEQueueService>(new InstanceContext(this), "QueueService");

                string serviceURLString = m_queueServiceChannelFactory.Endpoint.Address.Uri.AbsoluteUri;

                //
                // Replace the PS Name
                //
                int locateString = serviceURLString.IndexOf("localhost");
                if (locateString >= 0)
                {
                    serviceURLString =
                        serviceURLString.Substring(0, locateString) +
                        snapManagerServer +
                        serviceURLString.Substring(locateString + 9);
                }
                // The endpoint is rebuilt with the substituted host and an SPN of the form
                // smequeueclient_config/HOST1, a different prefix from the one the other overload
                // uses.
                m_queueServiceChannelFactory.Endpoint.Address = new EndpointAddress(new Uri(serviceURLString), EndpointIdentity.CreateSpnIdentity(clientMachineSpn));

                System.Console.WriteLine("");
                System.Console.WriteLine(
                    String.Format(
                    SMEStrings.StringTable.GetString("CON_SMESERVICEPROXY_CONNECTINGTOSM_7"),
                    serviceURLString,
                    System.DateTime.Now));
                Console.WriteLine("");

                QueueService = m_queueServiceChannelFactory.CreateChannel();
                IClientChannel cs = QueueService as IClientChannel;

                cs.Open();

                m_snapManagerServer = snapManagerServer;
                // Stored only on success, so that ValidateConnection reconnects through this
                // overload.
                m_alternativeConfiguration = configuration;
                m_isConnected = true;
            }
            catch (Exception e)
            {
                System.Console.WriteLine(String.Format(SMEStrings.StringTable.GetString("CON_SMESERVICEPROXY_EXCEPTION0_10"), e.Message));
                throw e;
            }
        }

        /// <summary>
        /// Make sure the connection is opened.  If it is already connected just return.
        /// </summary>
        protected void ValidateConnection()
        {
            // Do not re-connect since the job is done at the end of this code path.
            if (m_isDisposed)
            {
                throw new System.InvalidOperationException(SMEStrings.StringTable.GetString("SMESERVICEPROXY_THISCLIENTOBJE_10"));
            }

            // An empty server means neither Connect overload has succeeded, so there is nothing to
            // reconnect to.
            if (null == m_snapManagerServer || m_snapManagerServer == System.String.Empty)
            {
                throw new System.InvalidOperationException(SMEStrings.StringTable.GetString("SMESERVICEPROXY_CONNECTIONTOSE_4"));
            }

            if (null != QueueService)
            {
                IClientChannel clientChannel = QueueService as IClientChannel;
                // An open channel is reused as it is. Any other state, or a null proxy after
                // Close, falls through to a full reconnect.
                if (clientChannel.State == CommunicationState.Opened)
                {
                    // Service is available.
                    return;
                }
            }
            // Reconnect to the server.
            try
            {
                if (null != m_alternativeConfiguration)
                {
                    Connect(m_snapManagerServer, m_alternativeConfiguration);
                }
                else
                {
                    Connect(m_snapManagerServer);
                }
            }
            catch (Exception e)
            {
                string error = string.Format(SMEStrings.StringTable.GetString("SMESERVICEPROXY_FAILEDTORECONN_5"), m_snapManagerServer, e.Message);
                // The reconnect failure is wrapped with the server name and keeps the original
                // exception as InnerException.
                throw new System.ApplicationException(error, e);
            }

        }

        /// <summary>
        /// Ending the connection to the server.
        /// </summary>
        public void Dispose()
        {
            try
            {
                // Close runs at most once, even if Dispose is called from several threads; every
                // exception is swallowed, so Dispose does not throw.
                lock (m_lockObject)
                {
                    if (!m_isDisposed)
                    {
                        this.Close();
                        m_isDisposed = true;
                    }
                }
            }
            catch (Exception e)
            {
                String error = e.Message;
            }
        }

        /// <summary>
        /// Run a deferred verification job.
        /// </summary>
        public SMEJob RunDeferredVerification(SMEDeferredVerificationInput deferredVerificationSettings)
        {
            // Each client carries one job. Once m_job is set, by this call or by a server
            // callback, further submissions throw with the existing job ID.
            if (null != m_job)
            {
                String error = String.Format(
                    SMEStrings.StringTable.GetString("SMESERVICEPROXY_THISJOBCLIENTO_11"),
                    m_job.JobID,
                    m_snapManagerServer);
                throw new System.InvalidOperationException(error);
            }

            // Reconnects first if the channel is not open.
            ValidateConnection();

            // The job returned by the server becomes the tracked job; later OnNewJob and
            // OnUpdatedJob callbacks replace it.
            m_job = QueueService.RunDeferredVerification(deferredVerificationSettings);
            return m_job;
        }

        /// <summary>
        /// Run a remote verification job.
        /// </summary>
        public SMEJob RunRemoteVerification(
            SMFW.SMJobType jobType,
            string exchangeServer,
            string verificationServer,
            SMEJob parentJob,
            SMEEseVerificationInput verificationSettings)
        {
            if (null != m_job)
            {
                String error = String.Format(
                    SMEStrings.StringTable.GetString("SMESERVICEPROXY_THISJOBCLIENTO_11"),
                    m_job.JobID,
                    m_snapManagerServer);

                throw new System.InvalidOperationException(error);
            }

            ValidateConnection();

            m_job = QueueService.RunRemoteVerification(
                jobType,
                exchangeServer,
                verificationServer,
                parentJob,
                verificationSettings);
            return m_job;
        }

        /// <summary>
        /// Requires a tracked job: with m_job null this throws NullReferenceException. The channel
        /// is not revalidated first.
        /// </summary>
        public void CancelJob()
        {
            QueueService.CancelJob(m_job.ProductionSnapManagerServer, m_job.JobID);
        }

        /// <summary>
        /// Returns false if the job has not reached a complete, failed or cancelled status within
        /// timeout milliseconds; -1 waits without limit.
        /// </summary>
        public bool WaitToComplete(int timeout)
        {
            return m_jobCompleteEvent.WaitOne(timeout);
        }

        /// <summary>
        /// Returns true once the job is in progress or has finished.
        /// </summary>
        public bool WaitToExecute(int timeout)
        {
            return m_jobExecuteEvent.WaitOne(timeout);
        }

        /// <summary>
        /// Retrieve a list of information about the jobs that are currently queued.
        /// </summary>
        /// <returns></returns>
        public string[] GetDetailedQueuedJobStatus()
        {
            // Like CancelJob, this needs a tracked job and an open channel.
            return QueueService.GetDetailedQueuedJobStatus(m_job.ProductionSnapManagerServer, m_job.JobID);
        }

        // For Module E, log job parameters to test event log.
        public void LogJobParameter()
        {
            QueueService.LogJobParameter(m_job.JobID);
        }

        #region ISMEQueueServiceCallback Members

        /// <summary>
        /// When a ServiceProvider is attached, messages go only to it and OnNotifyEvent subscribers
        /// are skipped. The hr value is cast to int, which keeps its bits, e.g. 0x80004005 becomes
        /// -2147467259.
        /// </summary>
        public virtual void NotifyClientEvent(string message, uint hr, int type)
        {
            if (m_serviceProvider != null)
            {
                m_serviceProvider.NotifyClient(message, (int)hr, type);
            }
            else
            {
                if (null != m_eventChangeHandler)
                {
                    SmeNotifyMessage SnapManageNotifyMessage = new SmeNotifyMessage();
                    SnapManageNotifyMessage.hrResult = hr;
                    SnapManageNotifyMessage.strText = message;
                    m_eventChangeHandler(type, SnapManageNotifyMessage);
                }
            }
        }

        /// <summary>
        /// The server's job object replaces the cached one, so the JobID and status now come from
        /// the server.
        /// </summary>
        public virtual void OnNewJob(SMEJob job)
        {
            m_job = job;
        }

        public virtual void OnJobStatusChanged(SMFW.SMJobStatus newJobStatus)
        {
            // A status update that arrives before any job is known is rejected.
            if (null == m_job)
            {
                throw new System.InvalidOperationException(SMEStrings.StringTable.GetString("SMESERVICEPROXY_THECLIENTOBJEC_9"));
            }
            m_job.JobStatus = newJobStatus;

            // Terminal statuses set both handles, so waiters on either one wake up, and the
            // complete handle stays set afterwards.
            if ((newJobStatus == SMFW.SMJobStatus.SMJOB_COMPLETE) ||
                (newJobStatus == SMFW.SMJobStatus.SMJOB_FAILED) ||
                (newJobStatus == SMFW.SMJobStatus.SMJOB_CANCELLED))
            {
                m_jobExecuteEvent.Set();
                m_jobCompleteEvent.Set();
            }
            else if (newJobStatus == SMFW.SMJobStatus.SMJOB_IN_PROGRESS)
            {
                // In progress releases WaitToExecute and resets the complete handle; any other
                // status only updates JobStatus.
                m_jobExecuteEvent.Set();
                m_jobCompleteEvent.Reset();
            }
        }

        public virtual void OnUpdatedJob(SMEJob job)
        {
            m_job = job;
        }

        #endregion


        #region Public properties

        public SMEJob Job
        {
            get
            {
                return m_job;
            }
        }

        public SMEServiceProvider ServiceProvider
        {
            get
            {
                return m_serviceProvider;
            }
            set
            {
                m_serviceProvider = value;
            }
        }

        public String Server
        {
            get
            {
                return m_snapManagerServer;
            }
            set
            {
                m_snapManagerServer = value;
            }
        }
        #endregion

        #region Internal methods

        /// <summary>
        /// Returns false when no job is tracked; otherwise it pings that job on the job's
        /// production server.
        /// </summary>
        public bool PingJob()
        {
            if (null == Job)
            {
                return false;
            }
            return PingJob(Job.ProductionSnapManagerServer, Job.JobID);
        }

        /// <summary>
        /// Returns true only when the channel is open and the server reports a status other than
        /// invalid or cancelled, so complete and failed jobs still return true. A null proxy, a
        /// channel in any other state, or any exception gives false. A channel that is not open is
        /// aborted first, so a later ValidateConnection reconnects.
        /// </summary>
        public bool PingJob(String server, int jobId)
        {
            IClientChannel clientChannel = null;
            String error = String.Empty;
            SMFW.SMJobStatus jobStatus;
            bool ret = false;
            try
            {
                if (null != QueueService)
                {
                    clientChannel = QueueService as IClientChannel;
                    if (clientChannel.State != CommunicationState.Opened)
                    {
                        error = String.Format(SMEStrings.StringTable.GetString("CON_SMESERVICEPROXY_SMEJOBCLIENTAB_8"), clientChannel.State);
                        clientChannel.Abort();
                        System.Console.WriteLine(error);
                        return false;
                    }
                    LastPingTime = DateTime.Now;
                    jobStatus = QueueService.GetJobStatus(server, jobId);
                    if (jobStatus == SMFW.SMJobStatus.SMJOB_INVALID || jobStatus == SMFW.SMJobStatus.SMJOB_CANCELLED)
                    {
                        ret = false;
                    }
                    else
                    {
                        ret = true;
                    }
                }
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e.Message.ToString());
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Tears down in two stages. First it releases the job on the server and aborts the
        /// channel, printing any errors instead of throwing them. Then it always resets the
        /// connection state and disposes the wait handles. m_snapManagerServer and m_job are kept.
        /// </summary>
        public void Close()
        {
            String error = String.Empty;
            IClientChannel clientChannel = null;

            try
            {
                if (null != QueueService)
                {
                    clientChannel = QueueService as IClientChannel;
                    // A channel that is not open cannot carry CloseJob, so it is aborted and the
                    // error goes straight to the outer catch, which prints it; the cleanup below
                    // still runs.
                    if (clientChannel.State != CommunicationState.Opened)
                    {
                        error = String.Format(SMEStrings.StringTable.GetString("SMESERVICEPROXY_SMEJOBCLIENTAB_7"), clientChannel.State);
                        clientChannel.Abort();
                        throw new System.Exception(error);
                    }

                    try
                    {
                        // A JobID of zero or less means there is no server job to release.
                        if (null != m_job && m_job.JobID > 0)
                        {
                            QueueService.CloseJob(m_job.ProductionSnapManagerServer, m_job.JobID);
                        }
                        clientChannel.Abort(); // the client is discarded; under Mono a duplex channel's Close() always waits out its full timeout
                    }
                    catch (FaultException faultException)
                    {
                        // Each failure aborts the channel and is rethrown as a plain Exception
                        // that carries the original type, the job ID and the message, and the
                        // outer catch prints it.
                        clientChannel.Abort();
                        error = String.Format(
                            SMEStrings.StringTable.GetString("SMESERVICEPROXY_SMEJOBCLIENTHA_8"),
                            faultException.GetType(), m_job.JobID, faultException.Message);
                        throw new System.Exception(error);
                    }
                    catch (CommunicationException communicationException)
                    {
                        clientChannel.Abort();
                        error = String.Format(
                            SMEStrings.StringTable.GetString("SMESERVICEPROXY_SMEJOBCLIENTHA_8"),
                            communicationException.GetType(), m_job.JobID, communicationException.Message);
                        throw new System.Exception(error);
                    }
                    catch (Exception exception)
                    {
                        clientChannel.Abort();
                        error = String.Format(
                            SMEStrings.StringTable.GetString("SMESERVICEPROXY_SMEJOBCLIENTHA_8"),
                            exception.GetType(), m_job.JobID, exception.Message);
                        throw new System.Exception(error);
                    }
                } //if (null != QueueService)
            }
            catch (Exception e)
            {
                System.Console.WriteLine(string.Format(SMEStrings.StringTable.GetString("CON_SMESERVICEPROXY_0EXCEPTION1_6"),e.GetType().ToString(), e.Message));
            }
            // Reached on every path, because the outer catch swallows all exceptions.
            clientChannel = null;
            m_queueServiceChannelFactory = null;
            QueueService = null;
            m_isConnected = false;
            this.m_alternativeConfiguration = null;
            this.m_serviceProvider = null;
            this.m_lockObject = null;
            // The wait handles are closed here, so WaitToExecute, WaitToComplete and
            // OnJobStatusChanged must not run after Close.
            if (null != this.m_jobExecuteEvent)
            {
                this.m_jobExecuteEvent.Close();
                this.m_jobExecuteEvent = null;
            }
            if (null != this.m_jobCompleteEvent)
            {
                this.m_jobCompleteEvent.Close();
                this.m_jobCompleteEvent = null;
            }
        }

        #endregion

        #region Public properties
        public bool IsConnected
        {
            get
            {
                return m_isConnected;
            }
        }
        #endregion

        /// <summary>
        /// Uses the same lock-free compare-and-swap subscription as
        /// SMEEventsProvider.OnNotifyEvent. NotifyClientEvent raises these handlers only when no
        /// ServiceProvider is attached.
        /// </summary>
        public event NotifyEventHandler OnNotifyEvent
        {
            add
            {
                NotifyEventHandler notifyEventHandler;
                NotifyEventHandler eventHandler = m_eventChangeHandler;
                do
                {
                    notifyEventHandler = eventHandler;
                    NotifyEventHandler eventChangeHandler =
                        (NotifyEventHandler)Delegate.Combine(notifyEventHandler, value);
                    eventHandler = Interlocked.CompareExchange(ref m_eventChangeHandler, eventChangeHandler, notifyEventHandler);
                } while (eventHandler != notifyEventHandler);

            }
            remove
            {
                NotifyEventHandler notifyEventHandler;
                NotifyEventHandler eventHandler = m_eventChangeHandler;
                do
                {
                    notifyEventHandler = eventHandler;
                    NotifyEventHandler eventChangeHandler =
                        (NotifyEventHandler)Delegate.Remove(notifyEventHandler, value);
                    eventHandler = Interlocked.CompareExchange(ref m_eventChangeHandler, eventChangeHandler, notifyEventHandler);
                } while (eventHandler != notifyEventHandler);

            }
        }
    }

    public class SmeJobManagement
    {
        public SmeJobManagement()
        {
        }

        /// <summary>
        /// Process-wide flag, true by default; nothing in this class reads it.
        /// </summary>
        public static bool IsJobManagementEnabled = true;
    }
}
