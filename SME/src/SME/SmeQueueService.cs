/*
 * Takes job-queue requests from clients over WCF and passes each one to the process's verification
 * job manager. Every operation runs inside Call, so any failure reaches the client as one typed
 * fault. New jobs go through QueueNewJob, which subscribes the calling session's callback before
 * the job is queued. A job's OnJobNotifyEvent reaches OnJobNotify, which snapshots the subscriber
 * list and the job data and posts a delegate to a static FIFO; one background thread drains that
 * FIFO, so every client sees changes in the order they were raised. The subscriber table, queue
 * and thread are static and shared by all sessions, while each session lazily creates its own
 * callback. OnStart must open the host before clients can connect, and OnStop closes the host and
 * then shuts the manager down.
 */
namespace SME
{
    using System;
    using System.Collections.Generic;
    using System.Net;
    using System.Reflection;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.ServiceModel.Description;
    using System.ServiceModel.Dispatcher;
    using System.Threading;
    using System.Xml;

    using GaldaLor.SnapManager.SMEServices;
    using SMFW;

    /// <summary>
    /// The verification job queue service of the SnapManager server
    /// (net.tcp://server:port/GaldaLorServices/SMEQueueService/Queue, port from the registry value
    /// ServicePort, default 810). Every operation works on the one job manager of the process,
    /// SmeConcurrentVerificationMgr. A session subscribes to the jobs it submits (and to those it
    /// names in SubscribeJobNotificationCallback); their changes are sent to its callback in order,
    /// from one notification thread.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class SmeQueueService : ISMEQueueService, ISMService
    {
        public const string ServicePath = "/GaldaLorServices/SMEQueueService/Queue";

        /// <summary>
        /// OnStart creates and opens it; OnStop closes it and sets it back to null, so it is null
        /// whenever the service is stopped.
        /// </summary>
        private ServiceHost m_serviceHost;

        /// <summary>
        /// Where the service listens when that is not its address (set by the host before OnStart,
        /// e.g. when a router owns the service port); null: at its address.
        /// </summary>
        public Uri ListenUri;

        #region job notification

        /// <summary>
        /// Guards s_subscribers and every list inside it. Because the dictionary is static, every
        /// session's calls and every job's event thread contend for this one lock.
        /// </summary>
        private static readonly object s_subscriberLock = new object();
        /// <summary>
        /// A job appears as a key only while at least one callback is subscribed to it, and
        /// OnJobNotify is attached to its event only during that time. Subscribe attaches the
        /// handler when it creates the key, and Unsubscribe detaches it when the list empties, so
        /// each job gets the handler exactly once.
        /// </summary>
        private static readonly Dictionary<SMJobEx, List<SmeQueueCallback>> s_subscribers = new Dictionary<SMJobEx, List<SmeQueueCallback>>();
        /// <summary>
        /// Pending sends in FIFO order, locked on itself. Only s_notificationThread dequeues, so
        /// delegates run exactly in the order PostNotification enqueued them, across all jobs.
        /// </summary>
        private static readonly Queue<ThreadStart> s_notifications = new Queue<ThreadStart>();
        /// <summary>
        /// Auto-reset, so several Set calls before the thread wakes count as one wake-up. Nothing
        /// is lost because the thread drains the whole queue each time it wakes.
        /// </summary>
        private static readonly AutoResetEvent s_notificationEvent = new AutoResetEvent(false);
        /// <summary>
        /// Created lazily by the first PostNotification, under the s_notifications lock so only one
        /// thread is ever made. It is never stopped; as a background thread it ends with the
        /// process.
        /// </summary>
        private static Thread s_notificationThread;

        /// <summary>
        /// Holds one callback per session, because the service is PerSession and each session has
        /// its own instance; it is built once, on first use.
        /// </summary>
        private SmeQueueCallback m_callback;

        /// <summary>
        /// The callback of the calling session.
        /// </summary>
        private SmeQueueCallback CurrentCallback
        {
            get
            {
                // With no WCF call in progress (for example on the notification thread) there is
                // no context and so no callback. Callers treat null as "nothing to subscribe", and
                // Subscribe ignores it.
                OperationContext context = OperationContext.Current;
                if (context == null)
                {
                    return null;
                }
                // ConcurrencyMode.Multiple lets several calls from one session run at the same
                // time. Without this lock two of them could build two callback objects for the
                // same session, and Subscribe would then add both.
                lock (this)
                {
                    if (m_callback == null)
                    {
                        // Built from the context of the session's first call that needs it; every
                        // later call in the session reuses it.
                        m_callback = new SmeQueueCallback(context);
                    }
                    return m_callback;
                }
            }
        }

        /// <summary>
        /// Adds the callback to the job's list, creating the list and attaching OnJobNotify for the
        /// first subscriber. A callback already in the list is not added again, so a session gets
        /// each notification once; a null callback does nothing.
        /// </summary>
        private static void Subscribe(SMJobEx job, SmeQueueCallback callback)
        {
            if (callback == null)
            {
                return;
            }
            lock (s_subscriberLock)
            {
                List<SmeQueueCallback> callbacks;
                if (!s_subscribers.TryGetValue(job, out callbacks))
                {
                    callbacks = new List<SmeQueueCallback>();
                    s_subscribers[job] = callbacks;
                    // Attached inside the lock together with the new dictionary entry, so the
                    // handler and the entry always exist or vanish together.
                    job.OnJobNotifyEvent += OnJobNotify;
                }
                if (!callbacks.Contains(callback))
                {
                    callbacks.Add(callback);
                }
            }
        }

        /// <summary>
        /// Removes the callback. When the last one goes, it drops the job's entry and detaches the
        /// handler, so the static table no longer holds the job. An unknown job or a callback that
        /// is not in the list is a no-op.
        /// </summary>
        private static void Unsubscribe(SMJobEx job, SmeQueueCallback callback)
        {
            lock (s_subscriberLock)
            {
                List<SmeQueueCallback> callbacks;
                if (s_subscribers.TryGetValue(job, out callbacks))
                {
                    callbacks.Remove(callback);
                    if (callbacks.Count == 0)
                    {
                        s_subscribers.Remove(job);
                        job.OnJobNotifyEvent -= OnJobNotify;
                    }
                }
            }
        }

        /// <summary>
        /// Returns a copy so callers can loop over it while other threads subscribe or unsubscribe;
        /// an unknown job gives an empty array.
        /// </summary>
        private static SmeQueueCallback[] GetSubscribers(SMJobEx job)
        {
            lock (s_subscriberLock)
            {
                List<SmeQueueCallback> callbacks;
                if (s_subscribers.TryGetValue(job, out callbacks))
                {
                    return callbacks.ToArray();
                }
                return new SmeQueueCallback[0];
            }
        }

        /// <summary>
        /// A copy of the job as clients get it, with its inputs and results.
        /// </summary>
        private static SMEJob CopyJob(SMJob jobData)
        {
            // A job that is not an SMEJob gets a new SMEJob with only the common fields copied, so
            // its inputs and parent are absent.
            SMEJob job = jobData as SMEJob;
            SMEJob copy;

            if (job == null)
            {
                copy = new SMEJob();
                copy.JobID = jobData.JobID;
                copy.JobType = jobData.JobType;
                copy.JobStatus = jobData.JobStatus;
                copy.ProductionSnapManagerServer = jobData.ProductionSnapManagerServer;
                copy.ProductionServer = jobData.ProductionServer;
                copy.ProductionServerHost = jobData.ProductionServerHost;
                copy.VerificationServer = jobData.VerificationServer;
                copy.SubmissionTime = jobData.SubmissionTime;
                copy.StartTime = jobData.StartTime;
                copy.CompleteTime = jobData.CompleteTime;
                copy.ErrorDescription = jobData.ErrorDescription;
                copy.HRResult = jobData.HRResult;
                return copy;
            }
            // The copy gets a zero SnapManagerInstance, because a pointer into this process has no
            // meaning on a client. It also gets the job's result, parent data and all four inputs
            // from the original.
            copy = job.Copy();
            copy.SnapManagerInstance = IntPtr.Zero;
            copy.HRResult = job.HRResult;
            copy.ParentJobData = job.ParentJobData;
            copy.DeferredVerificationInput = job.DeferredVerificationInput;
            copy.EseVerificationInput = job.EseVerificationInput;
            copy.BackupInput = job.BackupInput;
            copy.RestoreInput = job.RestoreInput;
            return copy;
        }

        /// <summary>
        /// Runs on whatever thread raised the job's event. SmeJobNotifyEventArgs carry a progress
        /// message; any other args (EventArgs.Empty from a status change) mean the job data
        /// changed.
        /// </summary>
        private static void OnJobNotify(object sender, EventArgs eventArgs)
        {
            SMJobEx job = sender as SMJobEx;
            SmeJobNotifyEventArgs notifyEventArgs = eventArgs as SmeJobNotifyEventArgs;
            SmeQueueCallback[] callbacks;

            if (job == null)
            {
                return;
            }
            // Subscribers are fixed when the event is raised, so a session that subscribes later
            // does not receive this notification.
            callbacks = GetSubscribers(job);
            if (callbacks.Length == 0)
            {
                return;
            }
            if (notifyEventArgs != null)
            {
                PostNotification(job, callbacks, delegate(SmeQueueCallback callback)
                {
                    callback.NotifyClientEvent(notifyEventArgs.Message, notifyEventArgs.HResult, notifyEventArgs.Type);
                });
            }
            else
            {
                // The snapshot is taken now rather than when the delegate runs, so each queued
                // update shows the job as it was at this change even if later changes happen
                // before the send.
                SMEJob copy = CopyJob(job.JobData);
                PostNotification(job, callbacks, delegate(SmeQueueCallback callback)
                {
                    callback.OnUpdatedJob(copy);
                    callback.OnJobStatusChanged(copy.JobStatus);
                });
                // the job has ended: nothing more is sent about it
                if (copy.JobStatus == SMJobStatus.Completed
                    || copy.JobStatus == SMJobStatus.Failed
                    || copy.JobStatus == SMJobStatus.Cancelled)
                {
                    // The unsubscribe happens right after posting. The posted delegate keeps its
                    // own callbacks array, so the final update still goes out; the last
                    // unsubscribe also detaches the handler.
                    foreach (SmeQueueCallback callback in callbacks)
                    {
                        Unsubscribe(job, callback);
                    }
                }
            }
        }

        private delegate void CallbackAction(SmeQueueCallback callback);

        /// <summary>
        /// Queues the sending of a notification to the callbacks; a callback that fails (its client
        /// has gone) is dropped from the job's subscribers.
        /// </summary>
        private static void PostNotification(SMJobEx job, SmeQueueCallback[] callbacks, CallbackAction action)
        {
            // Enqueueing and creating the thread share one lock, so the thread is never started
            // twice and never misses the first item.
            lock (s_notifications)
            {
                s_notifications.Enqueue(delegate
                {
                    foreach (SmeQueueCallback callback in callbacks)
                    {
                        try
                        {
                            action(callback);
                        }
                        catch (Exception e)
                        {
                            SmeConcurrentVerificationMgr.GetConcurrentVerificationMgr().Trace.WriteWarning(
                                "SME::SmeQueueService::PostNotification", job.JobData,
                                String.Format("Client callback dropped: {0}", e.Message));
                            // A callback whose send throws is removed from this job only; its
                            // other subscriptions stay in place.
                            Unsubscribe(job, callback);
                        }
                    }
                });
                if (s_notificationThread == null)
                {
                    s_notificationThread = new Thread(SendNotifications);
                    s_notificationThread.IsBackground = true;
                    s_notificationThread.Name = "SmeQueueService notifications";
                    s_notificationThread.Start();
                }
            }
            // Set is called outside the lock. If the thread is already draining it picks up the
            // new item anyway; otherwise the Set makes it wake and drain.
            s_notificationEvent.Set();
        }

        private static void SendNotifications()
        {
            ThreadStart notification;

            while (true)
            {
                // Blocks until some PostNotification signals, then empties the queue before
                // waiting again.
                s_notificationEvent.WaitOne();
                while (true)
                {
                    // The lock is held only while dequeuing; the send itself runs outside it, so
                    // PostNotification is not blocked during a client call.
                    lock (s_notifications)
                    {
                        if (s_notifications.Count == 0)
                        {
                            // Leaves only the inner loop, so the thread goes back to waiting on
                            // the event.
                            break;
                        }
                        notification = s_notifications.Dequeue();
                    }
                    // Exceptions from individual callbacks are caught inside the delegate built by
                    // PostNotification, so one failing client does not end this thread.
                    notification();
                }
            }
        }

        #endregion

        public SmeQueueService()
        {
        }

        /// <summary>
        /// The manager is fetched on every access rather than cached. If it is null the getter
        /// throws the typed fault, so every operation that uses it fails with that message.
        /// </summary>
        private static SmeConcurrentVerificationMgr JobMgr
        {
            get
            {
                SmeConcurrentVerificationMgr jobMgr = SmeConcurrentVerificationMgr.GetConcurrentVerificationMgr();
                if (jobMgr == null)
                {
                    throw Fault("The job manager could not be initialized.");
                }
                return jobMgr;
            }
        }

        /// <summary>
        /// The message is used both for the fault's detail object and for its reason text.
        /// </summary>
        private static FaultException<SMQueueServiceException> Fault(string message)
        {
            return new FaultException<SMQueueServiceException>(new SMQueueServiceException(message), new FaultReason(message));
        }

        /// <summary>
        /// Runs an operation; any failure reaches the client as a FaultException of
        /// SMQueueServiceException.
        /// </summary>
        private static T Call<T>(string apiName, Func<T> operation)
        {
            // A typed fault already built (by Fault inside the operation or by JobMgr) passes
            // through unchanged. Any other exception is traced under apiName when a manager exists
            // and rethrown as a fault carrying only its message, e.g.
            // InvalidOperationException("x") reaches the client with reason "x".
            try
            {
                return operation();
            }
            catch (FaultException<SMQueueServiceException>)
            {
                throw;
            }
            catch (Exception e)
            {
                SmeConcurrentVerificationMgr jobMgr = SmeConcurrentVerificationMgr.GetConcurrentVerificationMgr();
                if (jobMgr != null)
                {
                    jobMgr.Trace.WriteException(apiName, e);
                }
                throw Fault(e.Message);
            }
        }

        private static void Call(string apiName, ThreadStart operation)
        {
            // Adapts a void operation to the generic form; the bool result is thrown away.
            Call<bool>(apiName, delegate { operation(); return true; });
        }

        #region ISMService

        /// <summary>
        /// The binding of the queue's clients (SmeJobClient).
        /// </summary>
        public static NetTcpBinding CreateBinding()
        {
            // Messages may be up to 100,000,000 bytes and every reader quota is int.MaxValue, so
            // large job lists are not rejected. The receive timeout is unlimited, so an idle
            // session and its callback are not dropped. The 45-minute send timeout bounds replies
            // and callback sends.
            NetTcpBinding netTcpBinding = new NetTcpBinding();
            netTcpBinding.MaxReceivedMessageSize = 100000000;
            netTcpBinding.ReceiveTimeout = TimeSpan.MaxValue;
            netTcpBinding.SendTimeout = new TimeSpan(0, 45, 0);
            netTcpBinding.OpenTimeout = new TimeSpan(0, 2, 0);
            netTcpBinding.CloseTimeout = new TimeSpan(0, 2, 0);
            XmlDictionaryReaderQuotas xdq = new XmlDictionaryReaderQuotas();
            xdq.MaxArrayLength = int.MaxValue;
            xdq.MaxBytesPerRead = int.MaxValue;
            xdq.MaxDepth = int.MaxValue;
            xdq.MaxNameTableCharCount = int.MaxValue;
            xdq.MaxStringContentLength = int.MaxValue;
            netTcpBinding.ReaderQuotas = xdq;
            return netTcpBinding;
        }

        /// <summary>
        /// Starts the job manager and opens the service.
        /// </summary>
        public virtual void OnStart()
        {
            // The address is built before the manager check, using this machine's host name and
            // the port read from the registry.
            string address = "net.tcp://" + Dns.GetHostName() + ":" + SMEServiceProxyHelper.ReadPortValueFromRegistry() + ServicePath;

            // Startup fails before the host is opened, so no client can reach a service that has
            // no job manager.
            if (SmeConcurrentVerificationMgr.GetConcurrentVerificationMgr() == null)
            {
                throw new InvalidOperationException("The verification job manager could not be initialized.");
            }
            // The host is given the type, not this instance, so WCF creates one SmeQueueService
            // per session. Those instances keep their own m_callback but share the static
            // notification state; only this instance's ListenUri is applied, to the endpoint.
            m_serviceHost = new ServiceHost(typeof(SmeQueueService));
            ServiceEndpoint endpoint = m_serviceHost.AddServiceEndpoint(typeof(ISMEQueueService), CreateBinding(), address);
            // Endpoint behaviors must be added before Open, because they are applied when the host
            // opens.
            endpoint.Behaviors.Add(new CallbackReplySink());
            if (ListenUri != null)
            {
                endpoint.ListenUri = ListenUri;
                // Explicit makes the endpoint listen at exactly ListenUri instead of a unique
                // address derived from it.
                endpoint.ListenUriMode = ListenUriMode.Explicit;
            }
            // Together with the binding quotas, this raises each operation's object-graph limit so
            // large job arrays serialize. It must run before Open for the change to take effect.
            foreach (OperationDescription operation in endpoint.Contract.Operations)
            {
                DataContractSerializerOperationBehavior behavior = operation.Behaviors.Find<DataContractSerializerOperationBehavior>();
                if (behavior != null)
                {
                    behavior.MaxItemsInObjectGraph = int.MaxValue;
                }
            }
            m_serviceHost.Open();
        }

        /// <summary>
        /// Closes the service and stops the job manager (queued and running jobs are cancelled).
        /// </summary>
        public virtual void OnStop()
        {
            // Close waits for open sessions. If it throws, Abort tears the host down instead; the
            // field is then cleared so a second OnStop skips this step.
            if (m_serviceHost != null)
            {
                try
                {
                    m_serviceHost.Close();
                }
                catch (Exception)
                {
                    m_serviceHost.Abort();
                }
                m_serviceHost = null;
            }
            // The manager is shut down even when the host was never opened.
            SmeConcurrentVerificationMgr jobMgr = SmeConcurrentVerificationMgr.GetConcurrentVerificationMgr();
            if (jobMgr != null)
            {
                jobMgr.Shutdown();
            }
        }

        #endregion

        #region ISMEQueueService

        /// <summary>
        /// An unknown job ID fails with a fault naming the ID. Called with no session context,
        /// CurrentCallback is null and nothing is subscribed.
        /// </summary>
        public void SubscribeJobNotificationCallback(int jobID)
        {
            Call("SME::SmeQueueService::SubscribeJobNotificationCallback", delegate
            {
                SMJobEx job = JobMgr.FindJob(jobID);
                if (job == null)
                {
                    throw Fault(String.Format("Job {0} is not known to the job manager.", jobID));
                }
                Subscribe(job, CurrentCallback);
            });
        }

        /// <summary>
        /// Queues a deferred verification; the caller is told of the new job and of its changes.
        /// </summary>
        public SMEJob RunDeferredVerification(SMEDeferredVerificationInput deferredVerificationSettings)
        {
            // Checks run in this order: the manager exists, the input is present, then job
            // management is enabled. A job ID is requested only after all of them pass.
            return Call("SME::SmeQueueService::RunDeferredVerification", delegate
            {
                SmeConcurrentVerificationMgr jobMgr = JobMgr;
                if (deferredVerificationSettings == null || deferredVerificationSettings.deferVerifyIn == null)
                {
                    throw Fault("The deferred verification settings are missing.");
                }
                if (!jobMgr.Configuration.IsJobManagementEnabled)
                {
                    throw Fault("Job management is not enabled on this server.");
                }
                SmeVerificationJobEx job = new SmeVerificationJobEx(jobMgr.Configuration.GetNextJobID(), deferredVerificationSettings);
                return QueueNewJob(jobMgr, job);
            });
        }

        /// <summary>
        /// Queues the verification that a job of another server asks for.
        /// </summary>
        public SMEJob RunRemoteVerification(SMJobType jobType, string productionServer, string verificationServer, SMEJob parentJob, SMEEseVerificationInput verificationSettings)
        {
            // A parent the manager already holds (found by its server and job ID) is reused;
            // otherwise the client's copy is wrapped in SmeRemoteParentJobEx. A null parentJob
            // gives a job with no parent.
            return Call("SME::SmeQueueService::RunRemoteVerification", delegate
            {
                SmeConcurrentVerificationMgr jobMgr = JobMgr;
                SMJobEx parentJobEx = null;
                if (verificationSettings == null)
                {
                    throw Fault("The verification settings are missing.");
                }
                if (parentJob != null)
                {
                    parentJobEx = jobMgr.FindParentJob(parentJob.ProductionSnapManagerServer, parentJob.JobID);
                    if (parentJobEx == null)
                    {
                        parentJobEx = new SmeRemoteParentJobEx(parentJob);
                    }
                }
                SmeVerificationJobEx job = new SmeVerificationJobEx(jobMgr.Configuration.GetNextJobID(), jobType,
                                                                     productionServer, verificationServer, parentJobEx, verificationSettings);
                return QueueNewJob(jobMgr, job);
            });
        }

        /// <summary>
        /// Subscribes and posts OnNewJob before QueueJob, so the new-job notice is queued ahead of
        /// any status change the manager raises once the job is queued. newJob is copied before
        /// queueing and so shows the pre-queue state; the return value is a fresh copy taken
        /// afterwards.
        /// </summary>
        private SMEJob QueueNewJob(SmeConcurrentVerificationMgr jobMgr, SmeVerificationJobEx job)
        {
            SmeQueueCallback callback = CurrentCallback;
            SMEJob newJob = CopyJob(job.JobData);

            Subscribe(job, callback);
            if (callback != null)
            {
                // Only this session is told of the new job; other sessions must subscribe by job
                // ID.
                PostNotification(job, new SmeQueueCallback[] { callback }, delegate(SmeQueueCallback c)
                {
                    c.OnNewJob(newJob);
                });
            }
            try
            {
                jobMgr.QueueJob(job);
            }
            catch (Exception e)
            {
                // Undoes the subscription when queueing fails. The OnNewJob notice already posted
                // is still sent.
                Unsubscribe(job, callback);
                // The inner exception's message is used when there is one, so the client sees the
                // underlying cause rather than a wrapper's text.
                throw Fault((e.InnerException != null) ? e.InnerException.Message : e.Message);
            }
            return CopyJob(job.JobData);
        }

        /// <summary>
        /// These four calls are forwarded unchanged, including the native pointer, which the
        /// manager receives as-is.
        /// </summary>
        public void SetFullBackupInProgress(SmeBackupInfo backupSetting, IntPtr pSnapManager)
        {
            Call("SME::SmeQueueService::SetFullBackupInProgress", delegate { JobMgr.SetFullBackupInProgress(backupSetting, pSnapManager); });
        }

        public void SetFullBackupCompleted(IntPtr pSnapManager)
        {
            Call("SME::SmeQueueService::SetFullBackupCompleted", delegate { JobMgr.SetFullBackupCompleted(pSnapManager); });
        }

        public void SetFrequentRecoveryPointInProgress(object frequentRecoveryPointSettings, IntPtr pSnapManager)
        {
            Call("SME::SmeQueueService::SetFrequentRecoveryPointInProgress", delegate { JobMgr.SetFrequentRecoveryPointInProgress(frequentRecoveryPointSettings, pSnapManager); });
        }

        public void SetFrequentRecoveryPointCompleted(IntPtr pSnapManager)
        {
            Call("SME::SmeQueueService::SetFrequentRecoveryPointCompleted", delegate { JobMgr.SetFrequentRecoveryPointCompleted(pSnapManager); });
        }

        public int MoveJob(int jobID, int newPos)
        {
            return Call("SME::SmeQueueService::MoveJob", delegate { return JobMgr.MoveJob(jobID, newPos); });
        }

        public void MoveJobAhead(int movingJobID, int beforeJobID)
        {
            Call("SME::SmeQueueService::MoveJobAhead", delegate
            {
                JobMgr.MoveJobAhead(movingJobID, beforeJobID);
                // Each move by neighbour or by step is followed by ReorderQueuedParentJobs;
                // MoveJob above is not.
                JobMgr.ReorderQueuedParentJobs();
            });
        }

        public void MoveJobBehind(int movingJobID, int afterJobID)
        {
            Call("SME::SmeQueueService::MoveJobBehind", delegate
            {
                JobMgr.MoveJobBehind(movingJobID, afterJobID);
                JobMgr.ReorderQueuedParentJobs();
            });
        }

        public int MoveJobUp(int jobID, int numPos)
        {
            return Call("SME::SmeQueueService::MoveJobUp", delegate
            {
                // Returns the position MoveJobUp reported, taken before ReorderQueuedParentJobs
                // runs.
                int position = JobMgr.MoveJobUp(jobID, numPos);
                JobMgr.ReorderQueuedParentJobs();
                return position;
            });
        }

        public int MoveJobDown(int movingJobID, int numPos)
        {
            return Call("SME::SmeQueueService::MoveJobDown", delegate
            {
                int position = JobMgr.MoveJobDown(movingJobID, numPos);
                JobMgr.ReorderQueuedParentJobs();
                return position;
            });
        }

        public string[] GetDetailedQueuedJobStatus(string exchangeServer, int jobID)
        {
            return Call("SME::SmeQueueService::GetDetailedQueuedJobStatus", delegate
            {
                // The status is logged first and then returned, through two separate JobMgr
                // lookups.
                JobMgr.LogDetailedJobStatus(jobID);
                return JobMgr.GetDetailedQueuedJobStatus(exchangeServer, jobID);
            });
        }

        public void LogJobParameter(int jobID)
        {
            Call("SME::SmeQueueService::LogJobParameter", delegate { JobMgr.LogJobParameter(jobID); });
        }

        public SMEJob CancelJob(string server, int jobID)
        {
            return Call("SME::SmeQueueService::CancelJob", delegate
            {
                SMJob job = JobMgr.CancelJob(server, jobID);
                // Null when the manager returns no job for that server and ID.
                return (job == null) ? null : CopyJob(job);
            });
        }

        public SMEJob[] CancelAllVerificationJobs()
        {
            return Call("SME::SmeQueueService::CancelAllVerificationJobs", delegate
            {
                return CopyJobs(JobMgr.CancelAllVerificationJobs());
            });
        }

        public void CancelFullBackupJob()
        {
            Call("SME::SmeQueueService::CancelFullBackupJob", delegate { JobMgr.CancelFullBackupJob(); });
        }

        public SMEJob[] GetAllJobs(bool bIncludeAllChildJobs)
        {
            return Call("SME::SmeQueueService::GetAllJobs", delegate { return CopyJobs(JobMgr.GetAllJobs(bIncludeAllChildJobs)); });
        }

        /// <summary>
        /// Copies each job through CopyJob, keeping the order. A null array throws inside the loop,
        /// and Call turns that into a fault.
        /// </summary>
        private static SMEJob[] CopyJobs(SMJob[] jobs)
        {
            List<SMEJob> copies = new List<SMEJob>();
            foreach (SMJob job in jobs)
            {
                copies.Add(CopyJob(job));
            }
            return copies.ToArray();
        }

        public bool IsJobManagementEnabled()
        {
            return Call("SME::SmeQueueService::IsJobManagementEnabled", delegate { return JobMgr.Configuration.IsJobManagementEnabled; });
        }

        /// <summary>
        /// The client is done with the job: its session is no longer told of the job's changes.
        /// </summary>
        public void CloseJob(string server, int jobID)
        {
            Call("SME::SmeQueueService::CloseJob", delegate
            {
                // Does nothing, without a fault, when the job is unknown or there is no session
                // callback.
                SMJobEx job = JobMgr.FindJob(server, jobID);
                SmeQueueCallback callback = CurrentCallback;
                if (job != null && callback != null)
                {
                    Unsubscribe(job, callback);
                }
            });
        }

        public int GetDetailedJobStatusLogInterval()
        {
            return Call("SME::SmeQueueService::GetDetailedJobStatusLogInterval", delegate { return JobMgr.Configuration.LogDetailedJobStatusInterval; });
        }

        public int MoveQueuedParentJob(string productionServer, int jobID, int newPos)
        {
            return Call("SME::SmeQueueService::MoveQueuedParentJob", delegate
            {
                int position = JobMgr.MoveQueuedParentJob(productionServer, jobID, newPos);
                // A negative position skips the queue reorder and is returned to the caller
                // unchanged.
                if (0 <= position)
                {
                    JobMgr.ReorderJobQueue();
                }
                return position;
            });
        }

        public string[] GetSystemInfo()
        {
            return Call("SME::SmeQueueService::GetSystemInfo", delegate
            {
                List<string> info = JobMgr.GetSystemInfo();
                // A null list from the manager gives an empty array.
                return (info == null) ? new string[0] : info.ToArray();
            });
        }

        public void OnParentJobStatusChanged(SMEJob job)
        {
            Call("SME::SmeQueueService::OnParentJobStatusChanged", delegate
            {
                if (job == null)
                {
                    throw Fault("The job is missing.");
                }
                JobMgr.OnParentJobStatusChanged(job);
                // After the manager records the new status, a cancelled parent also has its child
                // jobs cancelled, found by the parent's server and job ID.
                if (job.JobStatus == SMJobStatus.Cancelled)
                {
                    JobMgr.CancelParentChildJobs(job.ProductionSnapManagerServer, job.JobID);
                }
            });
        }

        public SMJobDetailedStatusData[] GetAllJobsDetailedStatus(bool bIncludeAllChildJobs)
        {
            return Call("SME::SmeQueueService::GetAllJobsDetailedStatus", delegate { return JobMgr.GetAllJobsDetailedStatus(bIncludeAllChildJobs); });
        }

        public SMJobStatus GetJobStatus(string server, int jobID)
        {
            return Call("SME::SmeQueueService::GetJobStatus", delegate { return JobMgr.GetJobStatus(server, jobID); });
        }

        public bool AbortRunningJob(string server, int jobID)
        {
            return Call("SME::SmeQueueService::AbortRunningJob", delegate { return JobMgr.AbortRunningJob(server, jobID); });
        }

        public string[] MonitorAndCleanupUnresponsiveJobs()
        {
            return Call("SME::SmeQueueService::MonitorAndCleanupUnresponsiveJobs", delegate { return JobMgr.MonitorAndCleanupUnresponsiveJobs(); });
        }

        #endregion
    }
}
