/*
 * Abstract base for a job run by the job manager. It keeps the job's data record, its parent and
 * child links, snapshot names and a status for each child, plus a copy of the caller's Windows
 * identity taken when the job is built. Derived classes supply Execute, LogJobParameter and
 * CancelJob. SetJobStatus folds the child statuses into the job's own status, and two events tell
 * subscribers about notifications and about the finish. Close forces a final status and empties
 * the collections, while Dispose also disposes the identity and sets the collections to null.
 */
using System;
using System.Threading;
using System.ServiceModel;
using System.Security.Principal;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace SMFW
{
    public abstract class SMJobEx: IDisposable
    {
        /// <summary>
        /// Releases child jobs, the lock object, the identity, snapshots and child statuses, in
        /// that order, and leaves each field null. A List, a Dictionary and a plain object do not
        /// implement IDisposable, so for those the as-cast yields null and only Clear and the null
        /// assignment have any effect.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            IDisposable disposable = null;

            if (disposing == true)
            {
                if (this.ChildJobs != null)
                {
                    this.ChildJobs.Clear();
                    disposable = this.ChildJobs as IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                    this.ChildJobs = null;
                }

                if (this.m_lockObject != null)
                {
                    disposable = this.m_lockObject as IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                    this.m_lockObject = null;
                }

                // Disposing releases the token copy held by this identity, whereas Close only
                // drops the reference.
                if (this.m_windowsIdentity != null)
                {
                    (this.m_windowsIdentity as IDisposable).Dispose();
                    this.m_windowsIdentity = null;
                }

                if (this.SnapShots != null)
                {
                    this.SnapShots.Clear();
                    disposable = this.SnapShots as IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                    this.SnapShots = null;
                }

                if (this.ChildJobStatusDictionary != null)
                {
                    this.ChildJobStatusDictionary.Clear();
                    disposable = this.ChildJobStatusDictionary as IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                    this.ChildJobStatusDictionary = null;
                }
            }
        }

        public void Dispose()
        {
            // Dispose(true) sends a flag to tell the Dispose function that it is being called
            // by the user and NOT by the Garbage Collection.
            this.Dispose(true);

            // By calling this method, you prevent GC from trying to implicitly call the
            // Destructor thinking that you didn't explicitly call the Destructor
            GC.SuppressFinalize(this);
        }

        #region Public Members

        /// <summary>
        /// does Query Snapshot
        /// </summary>
        public bool IsGettingSnapshots;
        /// <summary>
        /// The job instance.
        /// </summary>
        public SMJob JobData;
        /// <summary>
        /// The parent of this job.
        /// </summary>
        public SMJobEx ParentJob;
        /// <summary>
        /// This job's child jobs.
        /// </summary>
        public List<object> ChildJobs;

        /// <summary>
        /// Raised through raise_OnJobNotifyEvent. The event is public, so handlers can subscribe
        /// directly as well as through SetJobFinishEventHandler.
        /// </summary>
        public event JobNotificationEventDelegate OnJobNotifyEvent;
        public event JobFinishEventDelegate OnJobFinishEvent;

        /// <summary>
        /// IntPtr to SnapManager instance.
        /// </summary>
        public System.IntPtr Log;
        /// <summary>
        /// client event handler.
        /// </summary>
        public object ClientEvents;
        /// <summary>
        /// snapshot list.
        /// </summary>
        public List<string> SnapShots;

        /// <summary>
        /// Keyed by string. SetJobStatus reads the values when the job is set to Completed.
        /// </summary>
        public Dictionary<string, SMJobStatus> ChildJobStatusDictionary;

        /// <summary>
        /// Null after construction, and Close sets it back to null.
        /// </summary>
        public Thread RunningThread;

        /// <summary>
        /// Set to DateTime.Now, in local time, at construction. Nothing in this class updates it
        /// afterwards.
        /// </summary>
        public DateTime LastPingTime;

        #endregion

        #region protected members

        /// <summary>
        /// Created in the constructor and set to null by Dispose, so any lock taken on it must
        /// happen before Dispose; lock on null throws.
        /// </summary>
        protected object m_lockObject;

        /// <summary>
        /// enable client notification
        /// </summary>
        protected bool m_enableClientNotification;

        /// <summary>
        /// Job close flag
        /// </summary>
        protected bool m_isClosed;

        /// <summary>
        /// Job dispose flag
        /// </summary>
        protected bool m_isDisposed;

        /// <summary>
        /// query snapshot flag
        /// </summary>
        protected bool m_isAlreadyQuerySnapshotName;

        /// <summary>
        /// Holds the handler given to SetJobFinishEventHandler. A non-null value here is what makes
        /// that method subscribe only once.
        /// </summary>
        protected JobFinishEventDelegate m_jobFinishEventHandler;

        /// <summary>
        /// Windows identity
        /// </summary>
        protected WindowsIdentity m_windowsIdentity;
        #endregion
        
        #region Job Methods

        /// <summary>
        /// Sets the flags and creates empty collections, then tries to copy the caller's Windows
        /// identity, first from the WCF ServiceSecurityContext and otherwise from
        /// Thread.CurrentPrincipal. Any exception in that lookup, such as a failed cast when the
        /// principal's identity is not a WindowsIdentity, is caught, and the job is then built with
        /// a null identity.
        /// </summary>
        public SMJobEx()
        {
            WindowsIdentity currentIdentity = null;
            IPrincipal currentPrincipal = null;
            Exception exception;
            DateTime currentTime;
            IntPtr token;
            string message = null;

            this.ChildJobs = new List<object>();
            this.m_lockObject = new object();
            this.m_enableClientNotification = true;
            this.m_isClosed = false;
            this.m_isDisposed = false;
            this.IsGettingSnapshots = false;
            this.m_isAlreadyQuerySnapshotName = false;

            currentIdentity = null;

            try
            {
                currentIdentity = ServiceSecurityContext.Current.WindowsIdentity;

                if (currentIdentity == null)
                {
                    currentPrincipal = Thread.CurrentPrincipal;
                    if (currentPrincipal != null)
                    {
                        currentIdentity = (WindowsIdentity)currentPrincipal.Identity;
                    }
                }

                if (currentIdentity != null)
                {
                    // duplication token
                    token = currentIdentity.Token;
                    // The job owns this new identity, and Dispose disposes it.
                    m_windowsIdentity = new WindowsIdentity(token);
                }
            }
            catch (Exception e)
            {
                exception = e;
                message = exception.Message;
            }

            // These are created after the try, so they exist even when the identity lookup fails.
            this.SnapShots = new List<string>();
            this.ChildJobStatusDictionary = new Dictionary<string, SMJobStatus>();
            this.RunningThread = null;
            currentTime = DateTime.Now;
            this.LastPingTime = currentTime;
        }

        #endregion

        #region methods

        public abstract void Execute();

        /// <summary>
        /// Set Job State.
        /// </summary>
        public virtual void SetJobStatus(SMJobStatus jobStatus, uint hrResult, string errorDescription)
        {
            // Unlike the one-argument overload, this stores the status as given, with no check of
            // the child statuses.
            this.JobData.JobStatus = jobStatus;
            this.JobData.HRResult = hrResult;
            this.JobData.ErrorDescription = errorDescription;
        }

        /// <summary>
        /// Set Job State.
        /// </summary>
        public virtual void SetJobStatus(SMJobStatus jobStatus)
        {
            this.JobData.JobStatus = jobStatus;

            // A Completed status is lowered by the children. It becomes Failed if any child status
            // is neither Completed nor Canceled, otherwise Canceled if any child is Canceled, and
            // stays Completed otherwise. Example: children Completed, Canceled and Failed give
            // Canceled at the second child and Failed at the third, where the loop stops. Any
            // other status is stored as given.
            if (jobStatus == SMJobStatus.Completed)
            {
                foreach (SMJobStatus enumChildJobStatus in this.ChildJobStatusDictionary.Values)
                {
                    if (enumChildJobStatus == SMJobStatus.Canceled)
                    {
                        this.JobData.JobStatus = SMJobStatus.Canceled;
                    }
                    else if (enumChildJobStatus != SMJobStatus.Completed)
                    {
                        this.JobData.JobStatus = SMJobStatus.Failed;
                        // Breaking here makes Failed final: it overwrites any Canceled seen
                        // earlier, and no later child is read.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// log job parameter
        /// </summary>
        public abstract void LogJobParameter();

        /// <summary>
        /// Close job. Close job is called after the job has completed or cancelled
        /// </summary>
        public virtual void Close()
        {
            // Any status other than Completed, Canceled or Failed becomes Failed, so a closed job
            // always ends with one of these three.
            if (this.JobData.JobStatus != SMJobStatus.Completed
                && this.JobData.JobStatus != SMJobStatus.Canceled
                && this.JobData.JobStatus != SMJobStatus.Failed)
            {
                this.JobData.JobStatus = SMJobStatus.Failed;
            }

            // Only the reference is dropped; the identity object is not disposed here.
            this.m_windowsIdentity = null;

            this.RunningThread = null;

            // The collections are emptied but kept. The null checks let Close run even after
            // Dispose has set them to null.
            if (this.ChildJobs != null)
            {
                this.ChildJobs.Clear();
            }

            if (this.SnapShots != null)
            {
                this.SnapShots.Clear();
            }

            if (this.ChildJobStatusDictionary != null)
            {
                this.ChildJobStatusDictionary.Clear();
            }
        }

        /// <summary>
        /// cancel job. The Cancel methods is implemented by derived job class
        /// </summary>
        public abstract void CancelJob();

        public virtual void GetPreProcessingInfo()
        {
        }

        /// <summary>
        /// The base version creates nothing and returns IntPtr.Zero.
        /// </summary>
        public virtual IntPtr CreateNewSnapMgrInstance()
        {
            IntPtr snapMgr = IntPtr.Zero;
            return snapMgr;
        }

        /// <summary>
        /// Subscribes only the first non-null handler passed in, and later calls are ignored.
        /// Nothing in this class clears m_jobFinishEventHandler. A null argument leaves it unset,
        /// so the next call can still subscribe a handler.
        /// </summary>
        public void SetJobFinishEventHandler(JobFinishEventDelegate handler)
        {
            if (m_jobFinishEventHandler == null)
            {
                m_jobFinishEventHandler = handler;
                this.OnJobFinishEvent += this.m_jobFinishEventHandler;
            }
        }

        protected void raise_OnJobNotifyEvent(object sender, EventArgs e)
        {
            JobNotificationEventDelegate handler = null;

            // Copying the delegate to a local first means that an unsubscribe on another thread,
            // between the null check and the call, cannot leave a null to invoke.
            handler = this.OnJobNotifyEvent;

            if (handler != null)
            {
                handler(sender, e);
            }
        }

        /// <summary>
        /// Tells the subscribers (the job manager) that the job has finished with the given status.
        /// </summary>
        protected internal void raise_OnJobFinishEvent(object sender, SMJobStatus jobStatus)
        {
            // Uses the same copy-then-invoke pattern; being protected internal, it can also be
            // raised from code in the same assembly.
            JobFinishEventDelegate handler = this.OnJobFinishEvent;

            if (handler != null)
            {
                handler(sender, jobStatus);
            }
        }

        /// <summary>
        /// notify client event
        /// </summary>
        /// <param name="message"> event message </param>
        /// <param name="hResult"> hResult </param>
        /// <param name="type"> notification type. value is from SMJobEventType enum </param>
        public virtual void NotifyClientEvent(string message, int hResult, int type)
        {
        }

        #endregion

        /// <summary>
        /// The U1 attributes marshal the bool as one byte for native callers. The base
        /// NotifyClientEvent does not read this flag.
        /// </summary>
        public bool EnableClientNotification
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool value = this.m_enableClientNotification;
                return value;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                this.m_enableClientNotification = value;
            }
        }

        /// <summary>
        /// The base implementation always returns false.
        /// </summary>
        public virtual bool IsRunningIntegrityVerification
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool value = false;
                return value;
            }
        }

        /// <summary>
        /// The setter replaces the reference without disposing the previous identity. Dispose later
        /// disposes whatever identity is held at that time.
        /// </summary>
        public WindowsIdentity Identity
        {
            get
            {
                WindowsIdentity value = this.m_windowsIdentity;
                return value;
            }
            set
            {
                this.m_windowsIdentity = value;
            }
        }
    }
}
