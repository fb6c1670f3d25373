/*
 * Schedules integrity verification jobs and tracks them through a waiting queue, a running list
 * and a finished list, plus separate lists of top-level parent jobs. Initialize loads
 * configuration, sizes a semaphore from MaxConcurrentRunningJobs, subscribes OnQueueJob to the
 * queue and calls Start to launch the dispatch and monitor threads. OnQueueJob installs
 * OnJobFinished on each job it is told about. That handler calls SetRunningJobFinished to release
 * a slot and move the job to the finished list, then updates the job's parent entry. The
 * collections double as Monitor lock objects, and most queries and cancels work on ToArray copies
 * of them.
 */
#region
using System;
using System.Collections.Generic;
using System.Threading;
using System.Net;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
#endregion


namespace SMFW
{
	/// <summary> 
	/// Summary description for SMConcurrentVerificationJobMgr.
	/// </summary>
	public partial class SMConcurrentVerificationJobMgr : SMConcurrentJobMgr
	{
		/// <summary>
		/// Prefix for the FUNC_NAME constants that every method passes to the trace calls.
		/// </summary>
		private const string CLASS_NAME = "SMFW::SMConcurrentVerificationJobMgr";

		/// <summary>
		/// Checked by Initialize, which refuses to run when this is true.
		/// </summary>
		protected bool m_isInitalized = false;
		/// <summary>
		/// Waiting jobs in dispatch order. The cancel, find and move methods also use this object
		/// as a Monitor lock, so code that reorders or dequeues it should hold the same lock.
		/// </summary>
		protected SMJobQueue m_jobQueue;
		/// <summary>
		/// Counts free concurrent-run slots. SetRunningJobFinished releases one slot each time it
		/// removes a job from m_runningVerificationJobs.
		/// </summary>
		protected Semaphore m_currentVerificationPoolSemaphore;
		/// <summary>
		/// Jobs currently executing. This is also a lock object; where both are held, it is taken
		/// after m_jobQueue.
		/// </summary>
		protected List<SMVerificationJobEx> m_runningVerificationJobs;
		/// <summary>
		/// Cancelled, completed or failed jobs, oldest first. AddFinishedJob trims it from the
		/// front to stay within MaximumFinishedJobsRetention.
		/// </summary>
		protected List<SMJobEx> m_finishedVerificationJobs;
		/// <summary>
		/// Auto-reset signal, set when a job is queued, when a job finishes, and when a parent
		/// entry is removed. Each Set releases one waiting thread and then resets.
		/// </summary>
		protected AutoResetEvent m_newVerificationJobEvent;
		/// <summary>
		/// Created and started once by Start; null means Start has not created it yet.
		/// </summary>
		protected Thread m_jobDispatchThread;
		/// <summary>
		/// Same create-once rule as m_jobDispatchThread, applied by Start to the unresponsive-job
		/// monitor thread.
		/// </summary>
		protected Thread m_monitorUnresponsiveJobThread;
		/// <summary>
		/// Top-level parent jobs in progress. Entries are matched by JobID plus
		/// ProductionSnapManagerServer compared ignoring case.
		/// </summary>
		protected List<SMJobEx> m_runningParentJobList;
		/// <summary>
		/// Parent jobs waiting, including parents registered from other hosts. AddRunningParentJob
		/// and OnParentJobStatusChanged both lock m_runningParentJobList before this list.
		/// </summary>
		protected List<SMJobEx> m_queuedParentJobList;

		/// <summary>
		/// Creates only the two parent lists. The job queue, the running and finished lists, the
		/// semaphore and the event stay null until Initialize runs.
		/// </summary>
		public SMConcurrentVerificationJobMgr()
			: base()
		{
			m_runningParentJobList = new List<SMJobEx>();
			m_queuedParentJobList = new List<SMJobEx>();
			m_monitorUnresponsiveJobThread = null;
		}

		/// <summary>
		/// Runs the normal Shutdown path; it is called from Dispose when disposing is false.
		/// </summary>
		private void ShutdownOnFinalize()
		{
			Shutdown();
		}

		/// <summary>
		/// Must be called once before the manager is used, and all three arguments are required.
		/// The steps run in a fixed order: base setup, configuration, queue hookup, collection
		/// creation, then Start. Because Start comes last, the threads it launches begin only after
		/// every collection and the event exist. Any failure is traced, reported through
		/// OnInitializationFailed and rethrown as a new Exception, while the finally block releases
		/// m_lockObject.
		/// </summary>
		public virtual void Initialize(string featureRegKey, 
                                       SMJobQueue jobQueue, 
									   IJobMgrEvents jobMgrEvents)
		{
			const string FUNC_NAME = CLASS_NAME + "::Initialize";
			Exception exception = null;
			string message;

			// A second call throws before any state is changed or any lock is taken.
			if (m_isInitalized == true)
			{
				throw new InvalidOperationException("SMConcurrentVerificationJobMgr object is already initialized");
			}
            // Null inputs are rejected here, before m_lockObject is entered.
            if (null == featureRegKey
                || null == jobQueue
				|| null == jobMgrEvents)
			{
				throw new ArgumentException("One or more input objects is missing");
			}

			try 
			{
				// lock the object as other threads may be trying to read this object
				// while it is being initialized
				Monitor.Enter(m_lockObject);
				base.Initialize();
				// Configuration is loaded before any limit below is read, because the trace
				// settings, the semaphore size and the queue length all come from it.
				m_concurrentJobMgrConfiguration.Initialize(featureRegKey, jobMgrEvents, s_trace);

				// The log-size monitoring interval, size and retention are copied from the
				// configuration just loaded into the shared trace object.
				s_trace.MonitorLogSizeTimeInterval = m_concurrentJobMgrConfiguration.JobManagementLogSizeMonitoringInterval;

				s_trace.LogSize = m_concurrentJobMgrConfiguration.JobManagementLogSize;
				s_trace.NumKeptLogFiles = m_concurrentJobMgrConfiguration.JobManagementLogRetention;

				// With MaxConcurrentRunningJobs = 4, the semaphore starts with 4 free slots and a
				// maximum of 4. A value of 0 or less gives a semaphore with no free slot and a
				// maximum of 1.
				if (0 < m_concurrentJobMgrConfiguration.MaxConcurrentRunningJobs)
				{
					m_currentVerificationPoolSemaphore = new Semaphore(m_concurrentJobMgrConfiguration.MaxConcurrentRunningJobs,
																	   m_concurrentJobMgrConfiguration.MaxConcurrentRunningJobs);
				}
				else
				{
					m_currentVerificationPoolSemaphore = new Semaphore(0, 1);
				}
				if (null == jobQueue)
				{
					m_jobQueue = new SMJobQueue(m_concurrentJobMgrConfiguration.MaxQueueLength);
				}
				else
				{
					m_jobQueue = jobQueue;
					// A supplied queue is reused, but its capacity is overwritten with
					// MaxQueueLength from configuration.
					m_jobQueue.MaxQueueSize = m_concurrentJobMgrConfiguration.MaxQueueLength;
				}
				// After this subscription, OnQueueJob runs whenever the queue raises
				// OnQueueJobEvent. That is how queued jobs get their parent registration and
				// finish handler.
				m_jobQueue.OnQueueJobEvent += new QueueJobEventDelegate(OnQueueJob);

				m_runningVerificationJobs = new List<SMVerificationJobEx>();
				m_finishedVerificationJobs = new List<SMJobEx>();
				// Created unsignalled. OnQueueJob, OnJobFinished and OnParentJobStatusChanged set
				// it later.
				m_newVerificationJobEvent = new AutoResetEvent(false);

				SetEventLog(jobMgrEvents);
				// Called only after every field above is assigned, so the dispatch and monitor
				// threads never start against unset collections.
				Start();
				s_trace.WriteInfo(FUNC_NAME, "initialized");
			}
			catch (Exception exc)
			{
				exception = exc;
				s_trace.WriteException(FUNC_NAME, exception);
				s_events.OnInitializationFailed(FUNC_NAME, exception.Message);
				message = string.Format("Intialization of SMConcurrentVerificationJobMgr object failed: {0}.", exception.Message);
				throw new Exception(message, exception.InnerException);
			}
			finally
			{
				// The lock is released on both the success and the failure path.
				Monitor.Exit(m_lockObject);
			}
			s_trace.WriteInfo(FUNC_NAME, "Exit");
		}


		/// <summary>
		/// Get the job queue object associated with this job manager
		/// </summary>
		/// <returns></returns>
		public SMJobQueue VerificationJobQueue {get{return m_jobQueue;}}

		/// <summary>
		/// Returns running parent jobs followed by queued parent jobs, as their SMJob data. Both
		/// lists are copied with ToArray without taking their locks. On an exception, the error is
		/// traced and the entries gathered so far are returned.
		/// </summary>
		public SMJob[] GetParentJobs()
		{
			const string FUNC_NAME = CLASS_NAME + "::GetParentJobs";
			List<SMJob> parentJobList = null;
			SMJobEx[] runningParentJobObjectList = null;
			SMJobEx[] queuedParentJobObjectList = null;

			s_trace.WriteInfo(FUNC_NAME, "Enter");

			parentJobList = new List<SMJob>();
		
			runningParentJobObjectList = null;
			queuedParentJobObjectList = null;

			try
			{
				runningParentJobObjectList = m_runningParentJobList.ToArray();
				queuedParentJobObjectList = m_queuedParentJobList.ToArray();
				foreach (SMJobEx item in runningParentJobObjectList)
				{
					parentJobList.Add(item.JobData);
				}

				foreach (SMJobEx item in queuedParentJobObjectList)
				{
					parentJobList.Add(item.JobData);
				}
			}
			catch(Exception exception)
			{
				s_trace.WriteException(FUNC_NAME, exception);
			}
			s_trace.WriteInfo(FUNC_NAME, "Exit");
			return parentJobList.ToArray();
		}

		/// <summary>
		/// Same as GetParentJobs, but keeps only parents whose ProductionServerHost differs from
		/// Dns.GetHostName(), ignoring case. On a host named NODE1, a parent from node1 is dropped
		/// and one from node2 is kept.
		/// </summary>
		public SMJob[] GetForeignParentJobs()
		{
			const string FUNC_NAME = CLASS_NAME + "::GetForeignParentJobs";
			List<SMJob> parentJobList = null;
			SMJobEx[] runningParentJobObjectList = null;
			SMJobEx[] queuedParentJobObjectList = null;

			s_trace.WriteInfo(FUNC_NAME, "Enter");

			parentJobList = new List<SMJob>();

			runningParentJobObjectList = null;
			queuedParentJobObjectList = null;


			try
			{
				runningParentJobObjectList = m_runningParentJobList.ToArray();
				queuedParentJobObjectList = m_queuedParentJobList.ToArray();
				foreach (SMJobEx item in runningParentJobObjectList)
				{
                    // The local host name is fetched again for each entry, and both sides are
                    // lower-cased before comparing.
                    if (item.JobData.ProductionServerHost.ToLower() != Dns.GetHostName().ToLower())
					{
						parentJobList.Add(item.JobData);
					}
				}

				foreach (SMJobEx item in queuedParentJobObjectList)
				{
					if (item.JobData.ProductionServerHost.ToLower() != Dns.GetHostName().ToLower())
					{
						parentJobList.Add(item.JobData);
					}
				}
			}
			catch(Exception exception)
			{
				s_trace.WriteException(FUNC_NAME, exception);
			}
			s_trace.WriteInfo(FUNC_NAME, "Exit");
			return parentJobList.ToArray();
		}

		/// <summary>
		/// Get all jobs currently serviced by this job manager
		/// </summary>
		/// <returns>Array of SMJob objects</returns>
		public SMJob[] GetAllJobs(bool bIncludeAllChildJobs)
		{
            // Builds one list in this order: parent jobs, then running, queued and finished
            // verification jobs, then the backup, restore and frequent recovery point jobs. With
            // bIncludeAllChildJobs false, only entries whose ParentJob is null are taken from the
            // three verification collections. List.Contains keeps the same SMJob from being added
            // twice.
            const string FUNC_NAME = CLASS_NAME + "::GetAllJobs";
			SMJobEx jobObject = null;
			List<SMJob> allJobs = null;

            s_trace.WriteInfo(FUNC_NAME, "Enter");

			allJobs = new List<SMJob>();

			jobObject = null;

			SMJobEx[] headJobObjectList = null;
			SMJobEx[] queuedJobObjectList = null;
			SMJobEx[] runningJobObjectList = null;
			SMJob[] parentJobList = null;

			try
			{
				s_trace.WriteInfo(FUNC_NAME, "adding parent jobs to the list");
				// Parents go in first, so the Contains checks below drop any verification job
				// already present as a parent entry.
				parentJobList = GetParentJobs();
				foreach (SMJob item in parentJobList)
				{
					allJobs.Add(item);
					s_trace.WriteInfo(FUNC_NAME, item);
				}

				headJobObjectList = m_jobQueue.ToArray();
				// The running list is copied into queuedJobObjectList and the finished list into
				// runningJobObjectList. The loops below therefore add running jobs first, then the
				// queue entries from headJobObjectList, then finished jobs.
				queuedJobObjectList = m_runningVerificationJobs.ToArray();
				runningJobObjectList = m_finishedVerificationJobs.ToArray();

				s_trace.WriteInfo(FUNC_NAME, "adding all running integrity verification jobs to the list");
				foreach (SMJobEx item in queuedJobObjectList)
				{
					jobObject = item;
                    if (true == bIncludeAllChildJobs)
                    {
                        if (!allJobs.Contains(jobObject.JobData))
                        {
                            allJobs.Add(jobObject.JobData);
                            s_trace.WriteInfo(FUNC_NAME, jobObject.JobData, "added running job");
                        }
                    }
                    else
                    {
                        // Without child jobs, an entry counts as top-level only when its ParentJob
                        // is null.
                        if ((null == jobObject.ParentJob)
                            && (!allJobs.Contains(jobObject.JobData)))
                        {
                            allJobs.Add(jobObject.JobData);
                            s_trace.WriteInfo(FUNC_NAME, jobObject.JobData, "added running parent job");
                        }
                    }
				}

                s_trace.WriteInfo(FUNC_NAME, "adding all queued integrity verification jobs to the list");
				foreach (SMJobEx item in headJobObjectList)
				{
					jobObject = item;
                    if (true == bIncludeAllChildJobs)
                    {
                        if (!allJobs.Contains(jobObject.JobData))
                        {
                            allJobs.Add(jobObject.JobData);
                            s_trace.WriteInfo(FUNC_NAME, jobObject.JobData, "added queued job");
                        }
                    }
                    else
                    {
                        if ((null == jobObject.ParentJob)
                            && (!allJobs.Contains(jobObject.JobData)))
                        {
                            allJobs.Add(jobObject.JobData);
                            s_trace.WriteInfo(FUNC_NAME, jobObject.JobData, "added queued parent job");
                        }
                    }
				}

                s_trace.WriteInfo(FUNC_NAME, "adding all finished integrity verification jobs to the list");
				foreach (SMJobEx item in runningJobObjectList)
				{
					jobObject = item;
                    if (true == bIncludeAllChildJobs)
                    {
                        if (!allJobs.Contains(jobObject.JobData))
                        {
                            allJobs.Add(jobObject.JobData);
                            s_trace.WriteInfo(FUNC_NAME, jobObject.JobData, "added finished job");
                        }
                    }
                    else
                    {
                        if ((null == jobObject.ParentJob)
                            && (!allJobs.Contains(jobObject.JobData)))
                        {
                            allJobs.Add(jobObject.JobData);
                            s_trace.WriteInfo(FUNC_NAME, jobObject.JobData, "added finished parent job");
                        }
                    }
				}
			}
			catch(Exception exc)
			{
				s_trace.WriteException(FUNC_NAME, exc);
				s_events.OnInvalidOperation(FUNC_NAME, exc.Message);
			}

			// Each single-job field is read once into jobObject and checked inside its own try. A
			// failure on one of them still lets the others be added.
			try
			{
				jobObject = m_fullBackupJob;
				if ((null != jobObject)
					&& (!allJobs.Contains(jobObject.JobData)))
				{
					allJobs.Add(jobObject.JobData);
					s_trace.WriteInfo(FUNC_NAME, "adding running backup job to the list");
				}
			}
			catch(Exception exc)
			{
				s_trace.WriteException(FUNC_NAME, exc);
				s_events.OnInvalidOperation(FUNC_NAME, exc.Message);
			}

			try
			{
				jobObject = m_restoreJob;
				if ((null != jobObject)
					&& (!allJobs.Contains(jobObject.JobData)))
				{
					allJobs.Add(jobObject.JobData);
					s_trace.WriteInfo(FUNC_NAME, "added running restore job to the list");
				}
			}
			catch(Exception exc)
			{
				s_trace.WriteException(FUNC_NAME, exc);
				s_events.OnInvalidOperation(FUNC_NAME, exc.Message);
			}

			try
			{
				jobObject = m_frequentRecoveryPointJob;
				if ((null != jobObject)
					&& (!allJobs.Contains(jobObject.JobData)))
				{
					allJobs.Add(jobObject.JobData);
					s_trace.WriteInfo(FUNC_NAME, string.Format("added running {0} to the list", FrequentRecoveryPointName));
				}
			}
			catch(Exception exc)
			{
				s_trace.WriteException(FUNC_NAME, exc);
				s_events.OnInvalidOperation(FUNC_NAME, exc.Message);
			}

            s_trace.WriteInfo(FUNC_NAME, "Exit");

            return allJobs.ToArray();
        }


        /// <summary>
        /// Get all jobs currently serviced by this job manager
        /// </summary>
        /// <returns>Array of SMJob objects</returns>
        public SMJob[] GetAllJobs()
        {
            // The default overload includes child jobs as well as top-level ones.
            SMJob[] allJobs = GetAllJobs(true);
            return allJobs;
        }


		/// <summary>
		/// Get the detailed status of all jobs currently serviced by this job manager
		/// </summary>
		/// <returns>Array of SMJobDetailedStatusData objects</returns>
        public SMJobDetailedStatusData[] GetAllJobsDetailedStatus(bool bIncludeAllChildJobs)
		{
            // Produces SMJobDetailedStatusData for parents, verification jobs, and the backup,
            // restore and frequent recovery point jobs. Records are gathered in a dictionary keyed
            // by JobID and server; job 42 from server SRV1 gets the key "42:SRV1". Records are
            // copied to the result only at the end of the try block, so an exception before that
            // point returns an empty array.
            const string FUNC_NAME = CLASS_NAME + "::GetAllJobsDetailedStatus";

            s_trace.WriteInfo(FUNC_NAME, string.Format("Enter bIncludeAllChildJobs={0}", bIncludeAllChildJobs));

			// Create list object to save all the keys and thier references 
			// which references to the SMJobDetailedStatusData objects saved in the allJobsDictionary
#pragma warning disable SA1001 // Commas must be spaced correctly
            Dictionary<string, SMJobDetailedStatusData> allJobsDictionary = new Dictionary<string, SMJobDetailedStatusData>();
#pragma warning restore SA1001 // Commas must be spaced correctly

			// Create array list object to save all of SMJobDetailedStatusData objects
			List<SMJobDetailedStatusData> allJobsList = new List<SMJobDetailedStatusData>();

			SMJobDetailedStatusData jobDetailedStatusData = null;
			SMJob parentJob = null;
			string key = string.Empty;

			// Create variables to save the queuing, running and finished integrity verification jobs object
			SMVerificationJobEx[] runningJobList = null;
			SMJobEx[] queuedJobList = null;
			SMJobEx[] finishedJobList = null;

			try
			{
				s_trace.WriteInfo(FUNC_NAME, "adding parent jobs to the list");
				SMJob[] parentJobSummaryList = GetParentJobs();
				// index numbers only the queued parents, in list order. For parents [running A,
				// queued B, queued C], the positions are -1, 0 and 1.
				Int32 index = 0;
				foreach (SMJob item in parentJobSummaryList)
				{
					parentJob = item;

                    if (SMJobStatus.In_Queue == parentJob.JobStatus)
                    {
                        jobDetailedStatusData = new SMJobDetailedStatusData(
                                    index,
                                    parentJob.JobID,
                                    parentJob.JobType,
                                    parentJob.JobStatus,
                                    parentJob.ProductionSnapManagerServer,
                                    parentJob.ProductionServerHost,
                                    string.Empty,
                                    0,
                                    SMJobType.E_NONE,
                                    parentJob.SubmissionTime,
                                    parentJob.StartTime,
                                    parentJob.CompleteTime,
                                    parentJob.ReportFilePath);
                        index++;
                    }
                    else
                    {
                        jobDetailedStatusData = new SMJobDetailedStatusData(
                                    (-1),
                                    parentJob.JobID,
                                    parentJob.JobType,
                                    parentJob.JobStatus,
                                    parentJob.ProductionSnapManagerServer,
                                    parentJob.ProductionServerHost,
                                    string.Empty,
                                    0,
                                    SMJobType.E_NONE,
                                    parentJob.SubmissionTime,
                                    parentJob.StartTime,
                                    parentJob.CompleteTime,
                                    parentJob.ReportFilePath);

                    }
					// Parent records use the indexer, so a later parent with the same key replaces
					// an earlier one. The job records below check ContainsKey first and never
					// replace an existing record.
					key = string.Format("{0}:{1}", jobDetailedStatusData.JobID, jobDetailedStatusData.Server);
                    allJobsDictionary[key] = jobDetailedStatusData;
					s_trace.WriteInfo(FUNC_NAME, parentJob);
				}

				runningJobList = m_runningVerificationJobs.ToArray();
				queuedJobList = m_jobQueue.ToArray();
				finishedJobList = m_finishedVerificationJobs.ToArray();

				s_trace.WriteInfo(FUNC_NAME, "adding all running integrity verification jobs to the list");
				foreach (SMJobEx item in runningJobList)
				{
                    // The dictionary compares keys case-sensitively, unlike the server comparisons
                    // elsewhere in this class, so "42:SRV1" and "42:srv1" become separate records.
                    key = string.Format("{0}:{1}", item.JobData.JobID, item.JobData.ProductionSnapManagerServer);
                    if (true == bIncludeAllChildJobs)
                    {
                        if (!allJobsDictionary.ContainsKey(key))
                        {
							// When CreateJobDetailedStatusData returns null, the key stays unused,
							// so a later collection may still fill it.
							jobDetailedStatusData = CreateJobDetailedStatusData(item);
							if (null != jobDetailedStatusData)
							{
								allJobsDictionary[key] = jobDetailedStatusData;
								s_trace.WriteInfo(FUNC_NAME, item.JobData, "added running job");
							}
                        }
                    }
                    else
                    {
                        if (   (null == item.ParentJob)
                            && (!allJobsDictionary.ContainsKey(key)))
                        {
							jobDetailedStatusData = CreateJobDetailedStatusData(item);
							if (null != jobDetailedStatusData)
							{
								allJobsDictionary[key] = jobDetailedStatusData;
								s_trace.WriteInfo(FUNC_NAME, item.JobData, "added running parent job");
							}
                        }
                    }
				}

                s_trace.WriteInfo(FUNC_NAME, "adding all queued integrity verification jobs to the list");
				foreach (SMJobEx item in queuedJobList)
				{
                    key = string.Format("{0}:{1}", item.JobData.JobID, item.JobData.ProductionSnapManagerServer);
                    if (true == bIncludeAllChildJobs)
                    {
                        if (!allJobsDictionary.ContainsKey(key))
                        {
							jobDetailedStatusData = CreateJobDetailedStatusData(item);
							if (null != jobDetailedStatusData)
							{
								allJobsDictionary[key] = jobDetailedStatusData;
								s_trace.WriteInfo(FUNC_NAME, item.JobData, "added queued job");
							}
                        }
                    }
                    else
                    {
                        if (   (null == item.ParentJob)
                            && (!allJobsDictionary.ContainsKey(key)))
                        {
							jobDetailedStatusData = CreateJobDetailedStatusData(item);
							if (null != jobDetailedStatusData)
							{
								allJobsDictionary[key] = jobDetailedStatusData;
								s_trace.WriteInfo(FUNC_NAME, item.JobData, "added running queued job");
							}
                        }
                    }
				}

                s_trace.WriteInfo(FUNC_NAME, "adding all finished integrity verification jobs to the list");
				foreach (SMJobEx item in finishedJobList)
				{
                    key = string.Format("{0}:{1}", item.JobData.JobID, item.JobData.ProductionSnapManagerServer);
                    if (true == bIncludeAllChildJobs)
                    {
                        if (!allJobsDictionary.ContainsKey(key))
                        {
							jobDetailedStatusData = CreateJobDetailedStatusData(item);
							if (null != jobDetailedStatusData)
							{
								allJobsDictionary[key] = jobDetailedStatusData;
								s_trace.WriteInfo(FUNC_NAME, item.JobData, "added finished job");
							}
                        }
                    }
                    else
                    {
						if ((null == item.ParentJob)
                            && (!allJobsDictionary.ContainsKey(key)))
						{
							jobDetailedStatusData = CreateJobDetailedStatusData(item);
							if (null != jobDetailedStatusData)
							{
								allJobsDictionary[key] = jobDetailedStatusData;
								s_trace.WriteInfo(FUNC_NAME, item.JobData, "added finished queued job");
							}
                        }
                    }
				}

                // The backup, restore and frequent recovery point jobs are added whatever
                // bIncludeAllChildJobs is, as long as their key is not already present.
                SMJobEx jobObject = m_fullBackupJob;
                if (null != jobObject)
                {
                    key = string.Format("{0}:{1}", jobObject.JobData.JobID, jobObject.JobData.ProductionSnapManagerServer);
                    if (!allJobsDictionary.ContainsKey(key))
                    {
                        jobDetailedStatusData = CreateJobDetailedStatusData(jobObject);
						if (null != jobDetailedStatusData)
						{
							allJobsDictionary[key] = jobDetailedStatusData;
							s_trace.WriteInfo(FUNC_NAME, jobObject.JobData, "adding running backup job to the list");
						}
                    }
                }

                jobObject = m_restoreJob;
                if (null != jobObject)
                {
                    key = string.Format("{0}:{1}", jobObject.JobData.JobID, jobObject.JobData.ProductionSnapManagerServer);
                    if (!allJobsDictionary.ContainsKey(key))
                    {
                        jobDetailedStatusData = CreateJobDetailedStatusData(jobObject);
						if (null != jobDetailedStatusData)
						{
							allJobsDictionary[key] = jobDetailedStatusData;
							s_trace.WriteInfo(FUNC_NAME, jobObject.JobData, "adding running restore job to the list");
						}
                    }
                }

				jobObject = m_frequentRecoveryPointJob;
				if (null != jobObject)
				{
					key = string.Format("{0}:{1}", jobObject.JobData.JobID, jobObject.JobData.ProductionSnapManagerServer);
					if (!allJobsDictionary.ContainsKey(key))
					{
						jobDetailedStatusData = CreateJobDetailedStatusData(jobObject);
						if (null != jobDetailedStatusData)
						{
							allJobsDictionary[key] = jobDetailedStatusData;
							s_trace.WriteInfo(FUNC_NAME, jobObject.JobData, "adding running frequent recovery point job to the list");
						}
					}
				}


                s_trace.WriteInfo(FUNC_NAME, "add all SMJobDetailedStatusData objects to allJobs list");

				// Add all SMJobDetailedStatusData objects to allJobs list
				foreach (SMJobDetailedStatusData jobDetailedStatusDataEntry in allJobsDictionary.Values)
				{
                    jobDetailedStatusData = jobDetailedStatusDataEntry;
					allJobsList.Add(jobDetailedStatusData);
				}
			}
			catch (Exception exc)
			{
				s_trace.WriteException(FUNC_NAME, exc);
				s_events.OnInvalidOperation(FUNC_NAME, exc.Message);
			}

			s_trace.WriteInfo(FUNC_NAME, "Exit");

			return allJobsList.ToArray();
		}

		/// <summary>
		/// Returns running verification jobs whose status equals jobStatus. When jobStatus is
		/// In_Queue, it also returns every job in the queue, by position, whatever that job's own
		/// status. Runs under m_lockObject, the lock also taken by Initialize,
		/// SetRunningJobFinished, MoveJobAhead and MoveJobBehind.
		/// </summary>
		public virtual SMJob[] GetJobs(SMJobStatus jobStatus)
		{
			const string FUNC_NAME = CLASS_NAME + "::GetJobs";
			SMJobEx jobObject = null;
			List <SMJob> jobs = null;

			s_trace.WriteInfo(FUNC_NAME, "Enter");

			jobs = new List<SMJob>();

			jobObject = null;
			try
			{
				s_trace.WriteInfo(FUNC_NAME, "");
				Monitor.Enter(m_lockObject);
				foreach (SMVerificationJobEx item in m_runningVerificationJobs)
				{
					jobObject = item;
					if (jobObject.JobData.JobStatus == jobStatus)
					{
						jobs.Add(jobObject.JobData);
						s_trace.WriteInfo(FUNC_NAME, jobObject.JobData);
					}
				}
				if (SMJobStatus.In_Queue == jobStatus)
				{
					// Count is re-read on each pass, and a null from PeekJobByPos is skipped.
					for (int index = 0; index < m_jobQueue.Count; index++)
					{
						jobObject = m_jobQueue.PeekJobByPos((UInt32)index);
						if (null != jobObject)
						{
							jobs.Add(jobObject.JobData);
							s_trace.WriteInfo(FUNC_NAME, jobObject.JobData);
						}
					}
				}
			}
			catch (Exception exc)
			{
				s_trace.WriteException(FUNC_NAME, exc);
				s_events.OnInvalidOperation(FUNC_NAME, exc.Message);
			}
			finally
			{
				Monitor.Exit(m_lockObject);
			}
			s_trace.WriteInfo(FUNC_NAME, "Exit");
			return jobs.ToArray();
		}

		/// <summary>
		/// Looks the job up through FindJob(int), which searches the queue, then the running list,
		/// then the finished list, and asks the job to log its parameters. An unknown ID does
		/// nothing beyond tracing.
		/// </summary>
		public override void LogJobParameter(int jobID)
		{
			const string FUNC_NAME = CLASS_NAME + "::LogJobParameter";
			Exception exception;
			SMJobEx job = null;

			s_trace.WriteInfo(FUNC_NAME, "Enter");
			try
			{
				s_trace.WriteInfo(FUNC_NAME, string.Format("JobID={0}", jobID));
				job = FindJob(jobID);
				if (null != job)
				{
					job.LogJobParameter();
				}
			}
			catch (Exception exc)
			{
				exception = exc;
				job.SetJobStatus(SMJobStatus.Failed, 0x80004005u, exception.Message);
				s_trace.WriteException(FUNC_NAME, exception);
				s_events.OnInvalidOperation(FUNC_NAME, exception.Message);
			}
			s_trace.WriteInfo(FUNC_NAME, "Exit");
		}

		/// <summary>
		/// Cancels the first job with this ID and returns its data, or null when nothing matched or
		/// an exception was caught. The search order is: running verification jobs, the locked
		/// queue, the restore, backup and frequent recovery point jobs (only when In_Progress),
		/// then the running parent list. Unlike the server-qualified overload, this one does not
		/// search queued parents or cancel a parent's children.
		/// </summary>
		public virtual SMJob CancelJob(int jobID)
		{
			const string FUNC_NAME = CLASS_NAME + "::CancelJob";
			SMJobEx jobObject = null;

			s_trace.WriteInfo(FUNC_NAME, "Enter");

			jobObject = null;

			SMJobEx[] jobObjects = null;
            SMVerificationJobEx[] runningJobs = null;

            jobObjects = null;
            runningJobs = null;

            SMJobEx restoreJobObject = null;
			SMJobEx backupJobObject = null;
			SMJobEx frequentRecoveryPointJobObject = null;
			SMJobEx parentJobObject = null;
			try
			{
                s_trace.WriteInfo(FUNC_NAME, string.Format("JobID={0}", jobID));
                // The copy lets the loop return from inside without holding the running list's
                // lock.
                runningJobs = m_runningVerificationJobs.ToArray();
                foreach (SMVerificationJobEx item in runningJobs)
                {
                    jobObject = item;
                    if (jobObject.JobData.JobID == jobID)
                    {
                        s_trace.WriteInfo(FUNC_NAME, jobObject.JobData);
                        jobObject.CancelJob();
                        return jobObject.JobData;
                    }
                }
                try
				{
					s_trace.WriteInfo(FUNC_NAME, "Lock jobQueue");
					Monitor.Enter(m_jobQueue);
					jobObjects = m_jobQueue.ToArray();
					foreach (SMJobEx item in jobObjects)
					{
						jobObject = item;
						if (jobObject.JobData.JobID == jobID)
						{
							s_trace.WriteInfo(FUNC_NAME, jobObject.JobData);
							jobObject.CancelJob();
							return jobObject.JobData;
						}
					}
				}
				finally
				{
					s_trace.WriteInfo(FUNC_NAME, "Unlock jobQueue");
					Monitor.Exit(m_jobQueue);
				}

				// Each single-job field is read into a local first, so the null check and the
				// cancel act on the same object even if the field is reassigned meanwhile.
				restoreJobObject = m_restoreJob;
				if ((null != restoreJobObject)
                    && (restoreJobObject.JobData.JobID == jobID)
					&& (SMJobStatus.In_Progress == restoreJobObject.JobData.JobStatus))
				{
					s_trace.WriteInfo(FUNC_NAME, "cancel running restore job");
					restoreJobObject.CancelJob();
					return restoreJobObject.JobData;
				}

				backupJobObject = m_fullBackupJob;
				if ((null != backupJobObject)
                    && (backupJobObject.JobData.JobID == jobID)
					&& (SMJobStatus.In_Progress == backupJobObject.JobData.JobStatus))
				{
					s_trace.WriteInfo(FUNC_NAME, "cancel running backup job");
					backupJobObject.CancelJob();
					return backupJobObject.JobData;
				}

				frequentRecoveryPointJobObject = m_frequentRecoveryPointJob;
				if ((null != frequentRecoveryPointJobObject)
                    && (frequentRecoveryPointJobObject.JobData.JobID == jobID)
					&& (SMJobStatus.In_Progress == frequentRecoveryPointJobObject.JobData.JobStatus))
				{
					s_trace.WriteInfo(FUNC_NAME, string.Format("cancel running {0}", FrequentRecoveryPointName));
					frequentRecoveryPointJobObject.CancelJob();
					return frequentRecoveryPointJobObject.JobData;
				}

				// Parent entries are not cancelled through CancelJob. Their status and completion
				// time are set here, and OnParentJobStatusChanged then removes the entry from this
				// list. That is why the loop returns at once instead of continuing over a changed
				// list.
				foreach (SMJobEx item in m_runningParentJobList)
				{
					parentJobObject = item;
                    if (parentJobObject.JobData.JobID == jobID)
                    {
						parentJobObject.JobData.JobStatus = SMJobStatus.Cancelled;
						DateTime completeTime = DateTime.Now;
						parentJobObject.JobData.CompleteTime = completeTime;
						OnParentJobStatusChanged(parentJobObject.JobData);
						return parentJobObject.JobData;
					}
				}
			}
			catch(Exception exc)
			{
				s_trace.WriteException(FUNC_NAME, exc);
				s_events.OnInvalidOperation(FUNC_NAME, exc.Message);
			}
			s_trace.WriteInfo(FUNC_NAME, "EXIT - no jobs was canceled");
			return null;
		}

		/// <summary>
		/// Uses the same search order as CancelJob(int), but every match must also have
		/// ProductionSnapManagerServer equal to backupServer, ignoring case, and both parent lists
		/// are searched. A null or empty server, or a jobID of 0 or less, returns null without
		/// searching.
		/// </summary>
		public SMJob CancelJob(string backupServer, Int32 jobID)
		{
			const string FUNC_NAME = CLASS_NAME + "::CancelJob";
			SMJobEx jobObject = null;
            SMVerificationJobEx[] verificationJobs = null;

			s_trace.WriteInfo(FUNC_NAME, "Enter");

			jobObject = null;

			SMJobEx[] jobObjects = null;

            verificationJobs = null;
            jobObjects = null;

            SMJobEx restoreJobObject = null;
			SMJobEx backupJobObject = null;
			SMJobEx frequentRecoveryPointJobObject = null;
			SMJobEx parentJobObject = null;
			SMJobEx parentJobObjectEx = null;
			try
			{
                if ((null == backupServer) || (0 == backupServer.Length) || (0 >= jobID))
                {
                    s_trace.WriteError(FUNC_NAME, "Invalid arguments");
                    return null;
                }
                s_trace.WriteInfo(FUNC_NAME, string.Format("JobID={0}", jobID));
                verificationJobs = m_runningVerificationJobs.ToArray();
                foreach (SMVerificationJobEx item in verificationJobs)
                {
                    jobObject = item;
                    if ((jobObject.JobData.JobID == jobID) && (jobObject.JobData.ProductionSnapManagerServer.ToLower() == backupServer.ToLower()))
                    {
                        s_trace.WriteInfo(FUNC_NAME, jobObject.JobData);
                        jobObject.CancelJob();
                        return jobObject.JobData;
                    }
                }
                try
				{
					s_trace.WriteInfo(FUNC_NAME, "Lock jobQueue");
					Monitor.Enter(m_jobQueue);
					jobObjects = m_jobQueue.ToArray();
					foreach (SMJobEx item in jobObjects)
					{
						jobObject = item;
						if ((jobObject.JobData.JobID == jobID) && (jobObject.JobData.ProductionSnapManagerServer.ToLower() == backupServer.ToLower()))
						{
							s_trace.WriteInfo(FUNC_NAME, jobObject.JobData);
							jobObject.CancelJob();
							return jobObject.JobData;
						}
					}
				}
				finally
				{
					s_trace.WriteInfo(FUNC_NAME, "Unlock jobQueue");
					Monitor.Exit(m_jobQueue);
				}

				restoreJobObject = m_restoreJob;
				if ((null != restoreJobObject)
                    && (restoreJobObject.JobData.JobID == jobID)
                    && (restoreJobObject.JobData.ProductionSnapManagerServer.ToLower() == backupServer.ToLower())
					&& (SMJobStatus.In_Progress == restoreJobObject.JobData.JobStatus))
				{
					s_trace.WriteInfo(FUNC_NAME, "cancel running restore job");
					restoreJobObject.CancelJob();
					return restoreJobObject.JobData;
				}

				backupJobObject = m_fullBackupJob;
				if ((null != backupJobObject)
                    && (backupJobObject.JobData.JobID == jobID)
                    && (backupJobObject.JobData.ProductionSnapManagerServer.ToLower() == backupServer.ToLower())
					&& (SMJobStatus.In_Progress == backupJobObject.JobData.JobStatus))
				{
					s_trace.WriteInfo(FUNC_NAME, "cancel running backup job");
					backupJobObject.CancelJob();
					return backupJobObject.JobData;
				}

				frequentRecoveryPointJobObject = m_frequentRecoveryPointJob;
				if ((null != frequentRecoveryPointJobObject)
                    && (frequentRecoveryPointJobObject.JobData.JobID == jobID)
                    && (frequentRecoveryPointJobObject.JobData.ProductionSnapManagerServer.ToLower() == backupServer.ToLower())
					&& (SMJobStatus.In_Progress == frequentRecoveryPointJobObject.JobData.JobStatus))
				{
					s_trace.WriteInfo(FUNC_NAME, "cancel running frequent recovery point job");
					frequentRecoveryPointJobObject.CancelJob();
					return frequentRecoveryPointJobObject.JobData;
				}

				// For a parent, its queued and running children are cancelled first. The parent is
				// then marked Cancelled and passed to OnParentJobStatusChanged, which removes it
				// from its list and sets m_newVerificationJobEvent.
				foreach (SMJobEx item in m_runningParentJobList)
				{
					parentJobObject = item;
                    if ((parentJobObject.JobData.JobID == jobID)
                        && (parentJobObject.JobData.ProductionSnapManagerServer.ToLower() == backupServer.ToLower()))
                    {
						s_trace.WriteWarning(FUNC_NAME, parentJobObject.JobData, "Parent job is removed from the runningParentJobList");
						CancelParentChildJobs(backupServer, jobID);
						parentJobObject.JobData.JobStatus = SMJobStatus.Cancelled;
						DateTime completeTime = DateTime.Now;
						parentJobObject.JobData.CompleteTime = completeTime;
						OnParentJobStatusChanged(parentJobObject.JobData);
						return parentJobObject.JobData;
					}
				}

                // Queued parents are reached only when no running parent matched.
                foreach (SMJobEx item in m_queuedParentJobList)
				{
					parentJobObjectEx = item;
                    if ((parentJobObjectEx.JobData.JobID == jobID)
                        && (parentJobObjectEx.JobData.ProductionSnapManagerServer.ToLower() == backupServer.ToLower()))
                    {
						s_trace.WriteWarning(FUNC_NAME, parentJobObjectEx.JobData, "Parent job is removed from the queuedParentJobList");
						CancelParentChildJobs(backupServer, jobID);
						parentJobObjectEx.JobData.JobStatus = SMJobStatus.Cancelled;
						DateTime completeTime = DateTime.Now;
						parentJobObjectEx.JobData.CompleteTime = completeTime;
                        OnParentJobStatusChanged(parentJobObjectEx.JobData);
						return parentJobObjectEx.JobData;
					}
				}
			}
			catch(Exception exc)
			{
				s_trace.WriteException(FUNC_NAME, exc);
				s_events.OnInvalidOperation(FUNC_NAME, exc.Message);
			}
			s_trace.WriteInfo(FUNC_NAME, "EXIT - no jobs was canceled");
			return null;
		}

		/// <summary>
		/// Calls CancelJob on every queued job, then every running job, whose ParentJob matches
		/// parentJobID and parentBackupServer (server compared ignoring case). The parent itself is
		/// left untouched. Invalid arguments are traced and the method returns.
		/// </summary>
		public void CancelParentChildJobs(string parentBackupServer, Int32 parentJobID)
		{
			const string FUNC_NAME = CLASS_NAME + "::CancelParentChildJobs";
			SMJobEx jobObject = null;
			SMJobEx[] jobObjects = null;
			SMVerificationJobEx[] runningJobs = null;

			s_trace.WriteInfo(FUNC_NAME, "Enter");

			jobObjects = null;
			runningJobs = null;

			jobObject = null;
			try
			{
				if ((null == parentBackupServer) || (0 == parentBackupServer.Length) || (0 >= parentJobID))
				{
					s_trace.WriteError(FUNC_NAME, "Invalid arguments");
					return;
				}
				try
				{
					s_trace.WriteInfo(FUNC_NAME, "Lock jobQueue");
					// The queue lock and the running-list lock are held one after the other, never
					// together, while each collection is scanned.
					Monitor.Enter(m_jobQueue);
					jobObjects = m_jobQueue.ToArray();
					foreach (SMJobEx item in jobObjects)
					{
						jobObject = item;
						if ((null != jobObject.ParentJob)
							&& (jobObject.ParentJob.JobData.JobID == parentJobID)
							&& (jobObject.ParentJob.JobData.ProductionSnapManagerServer.ToLower() == parentBackupServer.ToLower()))
						{
							s_trace.WriteInfo(FUNC_NAME, jobObject.JobData);
							jobObject.CancelJob();
						}
					}
				}
				finally
				{
					s_trace.WriteInfo(FUNC_NAME, "Unlock jobQueue");
					Monitor.Exit(m_jobQueue);
				}
	
				try
				{
					Monitor.Enter(m_runningVerificationJobs);
					runningJobs = m_runningVerificationJobs.ToArray();
					foreach (SMVerificationJobEx item in runningJobs)
					{
						jobObject = item;
						if ((null != jobObject.ParentJob)
							&& (jobObject.ParentJob.JobData.JobID == parentJobID)
							&& (jobObject.ParentJob.JobData.ProductionSnapManagerServer.ToLower() == parentBackupServer.ToLower()))
						{
							s_trace.WriteInfo(FUNC_NAME, jobObject.JobData);
							jobObject.CancelJob();
						}
					}
				}
				finally
				{
					s_trace.WriteInfo(FUNC_NAME, "Unlock runningVerificationJobs");
					Monitor.Exit(m_runningVerificationJobs);
				}

			}
			catch(Exception exc)
			{
				s_trace.WriteException(FUNC_NAME, exc);
				s_events.OnInvalidOperation(FUNC_NAME, exc.Message);
			}
		}

		/// <summary>
		/// This method detects a remote management job is still alive
		/// </summary>
		/// <param name="server"></param>
		/// <param name="jobID"></param>
		/// <returns></returns>
		public virtual bool PingRemoteJob(string server, Int32 jobID)
		{
			return true;
		}

		/// <summary>
        /// Cancel all of the running verification jobs.
		/// </summary>
		protected override void CancelAllRunningVerificationJobsExceptRestoreVerifications()
		{
			// Copies the running list under its lock, releases the lock, and then cancels every
			// job whose type is not E_Restore. No CancelJob call runs while the list is locked.
			const string FUNC_NAME = CLASS_NAME + "::CancelAllRunningVerificationJobsExceptRestoreVerifications";
			SMVerificationJobEx jobObject = null;
			SMVerificationJobEx[] runningJobs = null;
			Exception exception;

			s_trace.WriteInfo(FUNC_NAME, "Enter");

			runningJobs = null;
			try
			{
                Monitor.Enter(m_runningVerificationJobs);
				runningJobs = m_runningVerificationJobs.ToArray();
			}
			catch (Exception exc)
			{
				exception = exc;
				s_trace.WriteException(FUNC_NAME, exception);
				s_events.OnInvalidOperation(FUNC_NAME, exception.Message);
			}
			finally
			{
                Monitor.Exit(m_runningVerificationJobs);
			}
			try
			{
                foreach (SMVerificationJobEx item in runningJobs)
				{
                    jobObject = item;
                    if (SMJobType.E_Restore != jobObject.JobData.JobType)
                    {
                        s_trace.WriteInfo(FUNC_NAME, jobObject.JobData, "Canceling this job");
                        jobObject.CancelJob();
                    }
				}
			}
			catch (Exception exc)
			{
				exception = exc;
				s_trace.WriteException(FUNC_NAME, exception);
				s_events.OnInvalidOperation(FUNC_NAME, exception.Message);
			}
			s_trace.WriteInfo(FUNC_NAME, "Exit");
		}

		/// <summary>
		/// Cancels all currently running verification jobs
		/// </summary>
		/// <returns>Array of SMJob objects</returns>
		public SMJob[] CancelAllVerificationJobs()
		{
			// Cancels every queued job while holding the queue and running-list locks, then
			// cancels every running job from the copy after both locks are released. The result
			// lists queued jobs first, then running ones. The parent lists and the backup, restore
			// and frequent recovery point jobs are not touched.
			const string FUNC_NAME = CLASS_NAME + "::CancelAllVerificationJobs";
			SMJobEx job = null;
			List<SMJob> jobs = null;
			SMVerificationJobEx[] runningJobs = null;
			SMJobEx[] headJobs = null;
			Exception exception;

			s_trace.WriteInfo(FUNC_NAME, "Enter");

			runningJobs = null;
			headJobs = null;
			try
			{
				jobs = new List<SMJob>();
				try
				{
					s_trace.WriteInfo(FUNC_NAME, "Lock jobQueue");
					// The queue lock is taken before the running-list lock, the same order FindJob
					// uses, and the two are released in reverse order.
					Monitor.Enter(m_jobQueue);
					s_trace.WriteInfo(FUNC_NAME, "Lock runningVerificationJobs");
					Monitor.Enter(m_runningVerificationJobs);
					runningJobs = m_runningVerificationJobs.ToArray();
					headJobs = m_jobQueue.ToArray();

					foreach (SMJobEx item in headJobs)
					{
						job = item;
						s_trace.WriteInfo(FUNC_NAME, job.JobData);
						job.CancelJob();
						jobs.Add(job.JobData);
					}
				}
				finally
				{
					s_trace.WriteInfo(FUNC_NAME, "Unlock runningVerificationJobs");
					Monitor.Exit(m_runningVerificationJobs);
					s_trace.WriteInfo(FUNC_NAME, "Unlock jobQueue");
					Monitor.Exit(m_jobQueue);
				}

				foreach (SMVerificationJobEx item in runningJobs)
				{
					job = item;
					s_trace.WriteInfo(FUNC_NAME, job.JobData);
					job.CancelJob();
					jobs.Add(job.JobData);
				}
			}
			catch (Exception exc)
			{
				exception = exc;
				s_trace.WriteException(FUNC_NAME, exception);
				s_events.OnInvalidOperation(FUNC_NAME, exception.Message);
			}
			s_trace.WriteInfo(FUNC_NAME, "Exit");
			return jobs.ToArray();
		}

		/// <summary>
		/// Locates the specified job object in job queue or the running job list.
		/// </summary>
		/// <param name="backupServer">name of conductor host which submitted the job</param>
		/// <param name="jobID">id of the job</param>
		/// <returns>If it is found return the job object; otherwise null</returns>
		public SMJobEx FindJob(string backupServer, Int32 jobID)
		{
			// Searches the queue, the running list and the finished list, in that order, and
			// returns the first job whose ID matches and whose server equals backupServer,
			// ignoring case. The queue and running list are copied together under both locks; the
			// finished list is copied afterwards under its own lock.
			const string FUNC_NAME = CLASS_NAME + "::FindJob";
			SMJobEx job;
			SMJobEx[] headJobs = null;
			SMVerificationJobEx[] runningJobs = null;
			SMJobEx[] finishedJobs = null;
			Exception exception;

			s_trace.WriteInfo(FUNC_NAME, string.Format("jobID={0}", jobID));

			headJobs = null;
			runningJobs = null;
			finishedJobs = null;
			try
			{
				try
				{
					s_trace.WriteInfo(FUNC_NAME, "Lock jobQueue");
					Monitor.Enter(m_jobQueue);
					s_trace.WriteInfo(FUNC_NAME, "Lock runningVerificationJobs");
					Monitor.Enter(m_runningVerificationJobs);

					headJobs = m_jobQueue.ToArray();
					runningJobs = m_runningVerificationJobs.ToArray();
				}
				finally
				{
					s_trace.WriteInfo(FUNC_NAME, "Unlock runningVerificationJobs");
					Monitor.Exit(m_runningVerificationJobs);
					s_trace.WriteInfo(FUNC_NAME, "Unlock jobQueue");
					Monitor.Exit(m_jobQueue);
				}

				foreach (SMJobEx item in headJobs)
				{
					job = item;
					if ((job.JobData.JobID == jobID) && (job.JobData.ProductionSnapManagerServer.ToLower() == backupServer.ToLower()))
					{
						s_trace.WriteInfo(FUNC_NAME, job.JobData, "found job in job queue");
						return job;
					}
				}
				foreach (SMVerificationJobEx item in runningJobs)
				{
					job = item;
					if ((job.JobData.JobID == jobID) && (job.JobData.ProductionSnapManagerServer.ToLower() == backupServer.ToLower()))
					{
						s_trace.WriteInfo(FUNC_NAME, job.JobData, "found job in running job list");
						return job;
					}
				}

				try
				{
					s_trace.WriteInfo(FUNC_NAME, "Lock finishedVerificationJobs");
					Monitor.Enter(m_finishedVerificationJobs);
					finishedJobs = m_finishedVerificationJobs.ToArray();
				}
				finally
				{
					s_trace.WriteInfo(FUNC_NAME, "Unlock finishedVerificationJobs");
					Monitor.Exit(m_finishedVerificationJobs);
				}

				foreach (SMJobEx item in finishedJobs)
				{
					job = item;
					if ((job.JobData.JobID == jobID) && (job.JobData.ProductionSnapManagerServer.ToLower() == backupServer.ToLower()))
					{
						s_trace.WriteInfo(FUNC_NAME, job.JobData, "found job in finished job list");
						return job;
					}
				}

			}
			catch (Exception exc)
			{
				exception = exc;
				s_trace.WriteException(FUNC_NAME, exception);
				s_events.OnInvalidOperation(FUNC_NAME, exception.Message);
			}
			s_trace.WriteInfo(FUNC_NAME, "Exit");
			return null;
		}

		/// <summary>
		/// Locates the specified job object in job queue or the running job list.
		/// </summary>
		/// <param name="jobID">id of the job</param>
		/// <returns>If it is found return the job object; otherwise null</returns>
		public SMJobEx FindJob(Int32 jobID)
		{
			// ID-only version of the lookup above. When two servers submitted the same ID, the
			// first match in queue, running, finished order is returned.
			const string FUNC_NAME = CLASS_NAME + "::FindJob";
			SMJobEx job;
			SMJobEx[] headJobs = null;
			SMVerificationJobEx[] runningJobs = null;
			SMJobEx[] finishedJobs = null;
			Exception exception;

			s_trace.WriteInfo(FUNC_NAME, string.Format("jobID={0}", jobID));

			headJobs = null;
			runningJobs = null;
			finishedJobs = null;
			try
			{
				try
				{
					s_trace.WriteInfo(FUNC_NAME, "Lock jobQueue");
					Monitor.Enter(m_jobQueue);
					s_trace.WriteInfo(FUNC_NAME, "Lock runningVerificationJobs");
					Monitor.Enter(m_runningVerificationJobs);

					headJobs = m_jobQueue.ToArray();
					runningJobs = m_runningVerificationJobs.ToArray();
				}
				finally
				{
					s_trace.WriteInfo(FUNC_NAME, "Unlock runningVerificationJobs");
					Monitor.Exit(m_runningVerificationJobs);
					s_trace.WriteInfo(FUNC_NAME, "Unlock jobQueue");
					Monitor.Exit(m_jobQueue);
				}

				foreach (SMJobEx item in headJobs)
				{
					job = item;
					if (job.JobData.JobID == jobID)
					{
						s_trace.WriteInfo(FUNC_NAME, job.JobData, "found job in job queue");
						return job;
					}
				}
				foreach (SMVerificationJobEx item in runningJobs)
				{
					job = item;
					if (job.JobData.JobID == jobID)
					{
						s_trace.WriteInfo(FUNC_NAME, job.JobData, "found job in running job list");
						return job;
					}
				}

				try
				{
					s_trace.WriteInfo(FUNC_NAME, "Lock finishedVerificationJobs");
					Monitor.Enter(m_finishedVerificationJobs);
					finishedJobs = m_finishedVerificationJobs.ToArray();
				}
				finally
				{
					s_trace.WriteInfo(FUNC_NAME, "Unlock finishedVerificationJobs");
					Monitor.Exit(m_finishedVerificationJobs);
				}
				foreach (SMJobEx item in finishedJobs)
				{
					job = item;
					if (job.JobData.JobID == jobID)
					{
						s_trace.WriteInfo(FUNC_NAME, job.JobData, "found job in finished job list");
						return job;
					}
				}
			}
			catch (Exception exc)
			{
				exception = exc;
				s_trace.WriteException(FUNC_NAME, exception);
				s_events.OnInvalidOperation(FUNC_NAME, exception.Message);
			}
			s_trace.WriteInfo(FUNC_NAME, "Exit");
			return null;
		}

		/// <summary>
		/// Locates a job object by using the SnapManager instance reference
		/// </summary>
		/// <param name="pSnapManager"></param>
		/// <returns>If it is found return the job object; otherwise null</returns>
		public SMJobEx FindJob(IntPtr pSnapManager)
		{
			// Matches on the SnapManagerInstance pointer. Running jobs are checked first, then the
			// queue, then the backup, restore and frequent recovery point jobs; the finished list
			// is not searched. IntPtr.Zero returns null before any lock is taken.
			const string FUNC_NAME = CLASS_NAME + "::FindJob";
			SMJobEx job = null;
			SMJobEx[] headJobs = null;
			SMVerificationJobEx[] runningJobs = null;
			Exception exception;

			s_trace.WriteInfo(FUNC_NAME, "Enter");

			if (IntPtr.Zero == pSnapManager)
			{
				return null;
			}
			job = null;
			headJobs = null;
			runningJobs = null;
			try
			{
				s_trace.WriteInfo(FUNC_NAME, string.Format("pSnapManager={0}", pSnapManager));

				try
				{
					s_trace.WriteInfo(FUNC_NAME, "Lock jobQueue");
					Monitor.Enter(m_jobQueue);
					s_trace.WriteInfo(FUNC_NAME, "Lock runningVerificationJobs");
					Monitor.Enter(m_runningVerificationJobs);

					runningJobs = m_runningVerificationJobs.ToArray();
					headJobs = m_jobQueue.ToArray();
				}
				finally
				{
					s_trace.WriteInfo(FUNC_NAME, "Unlock runningVerificationJobs");
					Monitor.Exit(m_runningVerificationJobs);
					s_trace.WriteInfo(FUNC_NAME, "Unlock jobQueue");
					Monitor.Exit(m_jobQueue);
				}

				foreach (SMVerificationJobEx item in runningJobs)
				{
					job = item;
					if (job.JobData.SnapManagerInstance == pSnapManager)
					{
						s_trace.WriteInfo(FUNC_NAME, job.JobData);
						return job;
					}
				}

				foreach (SMJobEx item in headJobs)
				{
					job = item;
					if (job.JobData.SnapManagerInstance == pSnapManager)
					{
						s_trace.WriteInfo(FUNC_NAME, job.JobData);
						return job;
					}
				}

				job = m_fullBackupJob;
				if ((null != job) && (job.JobData.SnapManagerInstance == pSnapManager))
				{
					return job;
				}
				job = m_restoreJob;
				if ((null != job) && (job.JobData.SnapManagerInstance == pSnapManager))
				{
					return job;
				}
				job = m_frequentRecoveryPointJob;
				if ((null != job) && (job.JobData.SnapManagerInstance == pSnapManager))
				{
					return job;
				}
			}
			catch (Exception exc)
			{
				exception = exc;
				s_trace.WriteException(FUNC_NAME, exception);
				s_events.OnInvalidOperation(FUNC_NAME, exception.Message);
			}
			s_trace.WriteInfo(FUNC_NAME, "Exit");
			return null;
		}

		/// <summary>
		/// Stores reportFilePath on the job found through FindJob(IntPtr). When no job matches, the
		/// exception thrown is caught within this method, so the caller sees no failure and the
		/// event is only traced.
		/// </summary>
		public void SetReportFilePath(IntPtr pSnapManager, string reportFilePath)
		{
			const string FUNC_NAME = CLASS_NAME + "::SetReportFilePath";
			SMJobEx jobObject = null;
			string message;
			Exception exception = null;

			s_trace.WriteInfo(FUNC_NAME, "Enter");

			jobObject = null;
			message = string.Empty;
			try
			{
				jobObject = FindJob(pSnapManager);
				if (null == jobObject)
				{
					message = string.Format("Failed to locate job associated with SnapManager instance {0}.", pSnapManager);
					s_trace.WriteError(FUNC_NAME, message);
					throw new Exception(message);
				}
				jobObject.JobData.ReportFilePath = reportFilePath;
				s_trace.WriteInfo(FUNC_NAME, jobObject.JobData, reportFilePath);
			}
			catch (Exception exc)
			{
				exception = exc;
				message = string.Format("Exception occurred when setting report {0} to job object associated with SnapManager instance {1}. Error message: {2}.",
					reportFilePath, pSnapManager, exception.Message);
				s_trace.WriteException(FUNC_NAME, message);
			}
			s_trace.WriteInfo(FUNC_NAME, "Exit");
		}

		/// <summary>
		/// Moves movingJobID to the queue position currently held by beforeJobID, under
		/// m_lockObject. If beforeJobID is at position 2, MoveJob is asked to place movingJobID at
		/// 2. If position is still -1 after the lock is released, an error is traced.
		/// </summary>
		public void MoveJobAhead(Int32 movingJobID, Int32 beforeJobID)
		{
			const string FUNC_NAME = CLASS_NAME + "::MoveJobAhead";
			Int32 position;
			string message = null;
			Exception exception = null;

			s_trace.WriteInfo(FUNC_NAME, "Enter");
			position = -1;
			try
			{
				s_trace.WriteInfo(FUNC_NAME, "");
				Monitor.Enter(m_lockObject);
				position = m_jobQueue.GetJobPos(beforeJobID);
				if (0 <= position)
				{
					m_jobQueue.MoveJob(movingJobID, position);
					message = string.Format("Job with JobID={0} is moved to queue position={1}", movingJobID, position);
					s_trace.WriteInfo(FUNC_NAME, message);
				}
			}
			catch (Exception exc)
			{
				exception = exc;
				s_trace.WriteException(FUNC_NAME, exception);
				s_events.OnInvalidOperation(FUNC_NAME, exception.Message);
			}
			finally
			{
				Monitor.Exit(m_lockObject);
			}

			if (-1 == position)
			{
				message = string.Format("Job with JobID {0} is not in verification queue", beforeJobID);
				s_trace.WriteError(FUNC_NAME, message);
			}
			s_trace.WriteInfo(FUNC_NAME, "Exit");
		}

		/// <summary>
		/// Same as MoveJobAhead, but targets the slot after afterJobID: with afterJobID at position
		/// 3, the job is moved to position 4.
		/// </summary>
		public void MoveJobBehind(Int32 movingJobID, Int32 afterJobID)
		{
			const string FUNC_NAME = CLASS_NAME + "::MoveJobBehind";
			Int32 position;
			string message = null;
			Exception exception = null;

			s_trace.WriteInfo(FUNC_NAME, "Enter");
			position = -1;
			try
			{
				s_trace.WriteInfo(FUNC_NAME, "");
				Monitor.Enter(m_lockObject);
				position = m_jobQueue.GetJobPos(afterJobID);
				if (0 <= position)
				{
					m_jobQueue.MoveJob(movingJobID, position+1);
					message = string.Format("Job with JobID={0} is moved to queue position={1}", movingJobID, position+1);
					s_trace.WriteInfo(FUNC_NAME, message);
				}
			}
			catch (Exception exc)
			{
				exception = exc;
				s_trace.WriteException(FUNC_NAME, exception);
				s_events.OnInvalidOperation(FUNC_NAME, exception.Message);
			}
			finally
			{
				Monitor.Exit(m_lockObject);
			}

			if (-1 == position)
			{
				message = string.Format("Job with JobID {0} is not in verification queue", afterJobID);
				s_trace.WriteError(FUNC_NAME, message);
			}
			s_trace.WriteInfo(FUNC_NAME, "Exit");
		}

		/// <summary>
		/// Moves jobID numPos places toward the front of the queue, under the queue lock, and
		/// returns the position MoveJob reports. A negative numPos throws IndexOutOfRangeException
		/// before locking, numPos 0 returns the current position, and a job not in the queue
		/// returns -1. The target is clamped at 0: from position 5, numPos 3 gives 2 and numPos 8
		/// gives 0.
		/// </summary>
		public Int32 MoveJobUp(Int32 jobID, Int32 numPos)
		{
			const string FUNC_NAME = CLASS_NAME + "::MoveJobUp";
			Int32 newPos;
			Int32 moveToPos = (-1);
			Int32 jobPos;
			string message;
			Exception exception = null;

			s_trace.WriteInfo(FUNC_NAME, "Enter");

			if (numPos < 0)
			{
				throw new IndexOutOfRangeException(string.Format("numPos={0} must be greater than 0", numPos));
			}

			jobPos = (-1);
			newPos = (-1);
			try
			{
				s_trace.WriteInfo(FUNC_NAME, "Lock jobQueue");
				Monitor.Enter(m_jobQueue);
				jobPos = m_jobQueue.GetJobPos(jobID);
				if (0 > jobPos)
				{
					return (-1);
				}
				if (0 == numPos)
				{
					return jobPos;
				}
				moveToPos = jobPos - numPos;
				if (0 > moveToPos)
				{
					moveToPos = 0;
				}
				message = string.Format("Moving Job with JobID={0} to new queue position={1}", jobID, moveToPos);
				newPos = m_jobQueue.MoveJob(jobID, moveToPos);
				return newPos;
			}
			catch (Exception exc)
			{
				exception = exc;
				s_trace.WriteException(FUNC_NAME, exception);
				s_events.OnInvalidOperation(FUNC_NAME, exception.Message);
			}
			finally
			{
				Monitor.Exit(m_jobQueue);
				s_trace.WriteInfo(FUNC_NAME, "UnLocked jobQueue");
			}
			s_trace.WriteInfo(FUNC_NAME, "Exit");
			return (-1);
		}

		/// <summary>
		/// Mirror of MoveJobUp toward the back of the queue: from position 2, numPos 3 gives a
		/// target of 5. No upper clamp is applied here, so a target past the end is passed to
		/// MoveJob as is.
		/// </summary>
		public Int32 MoveJobDown(Int32 jobID, Int32 numPos)
		{
			const string FUNC_NAME = CLASS_NAME + "::MoveJobDown";
			Int32 newPos;
			Int32 moveToPos = (-1);
			Int32 jobPos;
			string message;
			Exception exception = null;

			s_trace.WriteInfo(FUNC_NAME, "Enter");

			if (numPos < 0)
			{
				throw new IndexOutOfRangeException(string.Format("numPos={0} must be greater than 0", numPos));
			}

			moveToPos = (-1);
			jobPos = (-1);
			try
			{
				s_trace.WriteInfo(FUNC_NAME, "Lock jobQueue");
				Monitor.Enter(m_jobQueue);
				jobPos = m_jobQueue.GetJobPos(jobID);
				if (0 > jobPos)
				{
					return (-1);
				}
				if (0 == numPos)
				{
					return jobPos;
				}
				moveToPos = jobPos + numPos;
				message = string.Format("Moving Job with JobID={0} to new queue position={1}", jobID, moveToPos);
				newPos = m_jobQueue.MoveJob(jobID, moveToPos);
				return newPos;
			}
			catch (Exception exc)
			{
				exception = exc;
				s_trace.WriteException(FUNC_NAME, exception);
				s_events.OnInvalidOperation(FUNC_NAME, exception.Message);
			}
			finally
			{
				Monitor.Exit(m_jobQueue);
				s_trace.WriteInfo(FUNC_NAME, "UnLocked jobQueue");
			}
			s_trace.WriteInfo(FUNC_NAME, "Exit");
			return (-1);
		}

		/// <summary>
		/// Creates and starts the dispatch thread and the unresponsive-job monitor thread, each
		/// only while its field is still null. Calling Start again therefore creates no second
		/// thread.
		/// </summary>
		public override void Start()
		{
			const string FUNC_NAME = CLASS_NAME + "::Start";
			ThreadStart startFnc;

			s_trace.WriteInfo(FUNC_NAME, "Enter");

			if (null == m_jobDispatchThread)
			{
				s_trace.WriteInfo(FUNC_NAME, "Create thread object for DispatchQueuedJobs");
				startFnc = this.DispatchQueuedJobs;
				m_jobDispatchThread = new Thread(startFnc);
				s_trace.WriteInfo(FUNC_NAME, "Start thread object for DispatchQueuedJobs");
				m_jobDispatchThread.Start();
			}

			if (null == m_monitorUnresponsiveJobThread)
			{
				s_trace.WriteInfo(FUNC_NAME, "Create thread object for MonitorUnresponsiveJob");
				startFnc = this.MonitorUnresponsiveJobThreadProc;
				m_monitorUnresponsiveJobThread = new Thread(startFnc);
				s_trace.WriteInfo(FUNC_NAME, "Start thread object for MonitorUnresponsiveJob");
				m_monitorUnresponsiveJobThread.Start();
			}
			s_trace.WriteInfo(FUNC_NAME, "Exit");
		}

		/// <summary>
		/// Appends diagnostic lines to the base class's list. They cover collection sizes, whether
		/// backup and restore are running, which locks and named mutexes are currently held, and
		/// one line per parent job and per running job thread. Labels are left-aligned in a
		/// 50-character field. Any exception is swallowed; the method returns the lines added so
		/// far, or null if the base call failed.
		/// </summary>
		public override List<string> GetSystemInfo()
		{
			const string FUNC_NAME = CLASS_NAME + "::GetSystemInfo";
			string info;
			List<string> infoList;
			bool status;
			object[] runningParentArgs;
			SMVerificationJobEx job;
			SMJobEx jobEx;
			Mutex mutex;
            Mutex dataRetreievalMutex;
			object[] queuedParentArgs;
			object[] runningJobArgs;
			SMJobEx backupJobEx;
			SMJobEx restoreJobEx;
            SMVerificationJobEx[] runningJobObjectList = null;
			Exception exception = null;

			s_trace.WriteInfo(FUNC_NAME, "Enter");
			info = string.Empty;
			status = false;
			bool isBackupJobRunning = false;
			bool isRestoreJobRunning = false;

			jobEx = null;
			infoList = null;
			try
			{
				infoList = base.GetSystemInfo();

				info = string.Format("{0,-50} : {1}", "Number of jobs in worker job queue", m_jobQueue.Count);
				infoList.Add(info);

				info = string.Format("{0,-50} : {1}", "Number of running jobs", m_runningVerificationJobs.Count);
				infoList.Add(info);

				info = string.Format("{0,-50} : {1}", "Number of finished jobs", m_finishedVerificationJobs.Count);
				infoList.Add(info);

				// WaitOne(0) tests the idle event without blocking. It returns false while the
				// event is unset, and that is reported as a running backup.
				isBackupJobRunning = (false == m_fullBackupIdleEvent.WaitOne(0, false));
				info = string.Format("{0,-50} : {1}", "Full backup is running", isBackupJobRunning);
				infoList.Add(info);
				backupJobEx = m_fullBackupJob;
				if (null != backupJobEx)
				{
					info = string.Format("{0,-50} : {1}", "Backup Job ID", backupJobEx.JobData.JobID);
					infoList.Add(info);
				}

				isRestoreJobRunning = (false == m_restoreIdleEvent.WaitOne(0, false));
				info = string.Format("{0,-50} : {1}", "Restore operation is running", isRestoreJobRunning);
				infoList.Add(info);
				restoreJobEx = m_restoreJob;
				if (null != restoreJobEx)
				{
					info = string.Format("{0,-50} : {1}", "Restore Job ID", restoreJobEx.JobData.JobID);
					infoList.Add(info);
				}

				// Each Monitor probe releases the lock at once when TryEnter gets it, and reports
				// locked only when TryEnter fails. Monitor locks are reentrant, so a lock already
				// held by the calling thread shows as unlocked.
				status = Monitor.TryEnter(m_jobQueue);
				if (true == status)
				{
					Monitor.Exit(m_jobQueue);
				}
				info = string.Format("{0,-50} : {1}", "Object jobQueue is locked", !status);
				infoList.Add(info);

				status = Monitor.TryEnter(m_runningVerificationJobs);
				if (true == status)
				{
					Monitor.Exit(m_runningVerificationJobs);
				}
				info = string.Format("{0,-50} : {1}", "Object runningVerificationJobs is locked", !status);
				infoList.Add(info);

				status = Monitor.TryEnter(m_finishedVerificationJobs);
				if (true == status)
				{
					Monitor.Exit(m_finishedVerificationJobs);
				}
				info = string.Format("{0,-50} : {1}", "Object finishedVerificationJobs is locked", !status);
				infoList.Add(info);

				status = Monitor.TryEnter(m_runningParentJobList);
				if (true == status)
				{
					Monitor.Exit(m_runningParentJobList);
				}
				info = string.Format("{0,-50} : {1}", "Object runningParentJobList is locked", !status);
				infoList.Add(info);

				status = Monitor.TryEnter(m_queuedParentJobList);
				if (true == status)
				{
					Monitor.Exit(m_queuedParentJobList);
				}
				info = string.Format("{0,-50} : {1}", "Object queuedParentJobList is locked", !status);
				infoList.Add(info);
				
				// Opens the named mutex, creating it if absent, tests it without waiting, releases
				// it only if this call acquired it, and closes the handle.
				mutex = new Mutex(false, "LunManagementSynchronization");
				status = mutex.WaitOne(0, false);
				if (true == status)
				{
					mutex.ReleaseMutex();
				}
				mutex.Close();
				mutex = null;
				info = string.Format("{0,-50} : {1}", "Mutex SnapDrive Lun Management is locked", !status);
				infoList.Add(info);

				dataRetreievalMutex = new Mutex(false, "DataRetrievalSynchronization");
                status = dataRetreievalMutex.WaitOne(0, false);
                if (true == status)
                {
                    dataRetreievalMutex.ReleaseMutex();
                }
                dataRetreievalMutex.Close();
                dataRetreievalMutex = null;
				info = string.Format("{0,-50} : {1}", "Mutex SnapDrive Data Retrieval is locked", !status);
				infoList.Add(info);

				info = string.Format("{0,-50} :", "Current parent jobs");
				infoList.Add(info);
				foreach (SMJobEx runningParentJob in m_runningParentJobList)
				{
					jobEx = runningParentJob;
					runningParentArgs = new object[4];
					runningParentArgs[0] = jobEx.JobData.ProductionSnapManagerServer;
					runningParentArgs[1] = jobEx.JobData.JobID;
					runningParentArgs[2] = jobEx.JobData.JobType;
					runningParentArgs[3] = SMJobDetailedStatus.StatusName(jobEx.JobData.JobStatus);
					info = string.Format("                              Source Server={0}, JobID={1}, JobType={2}, JobState={3}", runningParentArgs);
					infoList.Add(info);
				}
				foreach (SMJobEx queuedParentJob in m_queuedParentJobList)
				{
					jobEx = queuedParentJob;
					queuedParentArgs = new object[4];
					queuedParentArgs[0] = jobEx.JobData.ProductionSnapManagerServer;
					queuedParentArgs[1] = jobEx.JobData.JobID;
					queuedParentArgs[2] = jobEx.JobData.JobType;
					queuedParentArgs[3] = SMJobDetailedStatus.StatusName(jobEx.JobData.JobStatus);
					info = string.Format("                              Source Server={0}, JobID={1}, JobType={2}, JobState={3}", queuedParentArgs);
					infoList.Add(info);
				}

				info = string.Format("{0,-50} :", "Current running job threads");
				infoList.Add(info);
				// Running jobs are copied first. Each line shows the worker thread's managed ID,
				// its ThreadState and IsAlive.
				runningJobObjectList = m_runningVerificationJobs.ToArray();
				foreach (SMVerificationJobEx runningJob in runningJobObjectList)
				{
					job = runningJob;
					runningJobArgs = new object[6];
					runningJobArgs[0] = job.JobData.JobType;
					runningJobArgs[1] = job.JobData.JobID;
					runningJobArgs[2] = SMJobDetailedStatus.StatusName(job.JobData.JobStatus);
					runningJobArgs[3] = job.RunningThread.ManagedThreadId;
					runningJobArgs[4] = job.RunningThread.ThreadState;
					runningJobArgs[5] = job.RunningThread.IsAlive;
					info = string.Format("                              JobType={0}, JobID={1}, JobState={2}, ThreadID={3}, ThreadState={4}, IsAlive={5}", runningJobArgs);
					infoList.Add(info);
				}
			}
			catch (Exception exc)
			{
				exception = exc;
			}
			s_trace.WriteInfo(FUNC_NAME, "Exit");
			return infoList;
		}

		/// <summary>
		/// This method performs actual job object insertion into the finished job list
		/// </summary>
		/// <param name="job"></param>
		public override void AddFinishedJob(SMJobEx job)
		{
			// Appends job to the finished list, first removing and disposing the oldest entries so
			// the count stays at MaximumFinishedJobsRetention. With a limit of 10 and 12 entries,
			// 12 - 10 + 1 = 3 are removed, leaving 9 before the new job brings the count to 10. A
			// null job is ignored, and with a limit of 0 or less nothing is added. The method
			// takes no lock itself; SetRunningJobFinished calls it while holding
			// m_finishedVerificationJobs.
			const string FUNC_NAME = CLASS_NAME + "::AddFinishedJob";
			SMJobEx jobObject = null;
			Int32 index;

			s_trace.WriteInfo(FUNC_NAME, "Enter");

			if (null == job)
			{
				return;
			}
			if (0 < m_concurrentJobMgrConfiguration.MaximumFinishedJobsRetention)
			{
				if (m_finishedVerificationJobs.Count >= m_concurrentJobMgrConfiguration.MaximumFinishedJobsRetention)
				{
					Int32 jobsToDelete = ((m_finishedVerificationJobs.Count - m_concurrentJobMgrConfiguration.MaximumFinishedJobsRetention) + 1);
					for (index = 0; index < jobsToDelete; index++)
					{
						jobObject = m_finishedVerificationJobs[0];
						m_finishedVerificationJobs.RemoveAt(0);
						// Evicted jobs are closed and disposed here, so nothing should keep using
						// an entry once it leaves the finished list.
						jobObject.Close();
						((IDisposable)jobObject).Dispose();
						jobObject = null;
					}
				}
				// Contains keeps a job already present from being listed twice; the eviction above
				// has run either way.
				if (!m_finishedVerificationJobs.Contains(job))
				{
					m_finishedVerificationJobs.Add(job);
				}
				s_trace.WriteInfo(FUNC_NAME, "Exit");
			}
		}

		/// <summary>
		/// Registers the top-level job for newJob (its ParentJob, or newJob itself) in one of the
		/// parent lists, holding m_runningParentJobList and then m_queuedParentJobList. Returns
		/// true only when a new entry was added.
		/// </summary>
		public virtual bool AddRunningParentJob(SMJobEx newJob)
		{
			const string FUNC_NAME = CLASS_NAME + "::AddRunningParentJob";
			SMJobEx jobObject = null;
			SMJobEx parentJobObject = null;
			bool isJobAdded;
			Exception exception = null;

			isJobAdded = false;

			jobObject = null;
			parentJobObject = null;

			bool isNewParentJobInList;
			try
			{
				s_trace.WriteInfo(FUNC_NAME, "Lock runningParentJobLis");
				Monitor.Enter(m_runningParentJobList);
				s_trace.WriteInfo(FUNC_NAME, "Lock queuedParentJobList");
				Monitor.Enter(m_queuedParentJobList);

				s_trace.WriteInfo(FUNC_NAME, newJob.JobData);

				if (null != newJob.ParentJob)
				{
					jobObject = newJob.ParentJob;
				}
				else
				{
					jobObject = newJob;
				}

				isNewParentJobInList = false;
				// A parent already in either list is not added again. When newJob is a child, the
				// existing entry's LastChildJobSubmissionTime is set to now, and false is
				// returned.
				foreach (SMJobEx item in m_runningParentJobList)
				{
					parentJobObject = item;
					if ((parentJobObject.JobData.JobID == jobObject.JobData.JobID)
						&& (parentJobObject.JobData.ProductionSnapManagerServer.ToLower() == jobObject.JobData.ProductionSnapManagerServer.ToLower()))
					{
						isNewParentJobInList = true;
						break;
					}
				}
				if (true == isNewParentJobInList)
				{
					s_trace.WriteInfo(FUNC_NAME, parentJobObject.JobData, "Update LastChildJobSubmissionTime");
					if (null != newJob.ParentJob)
					{
						s_trace.WriteInfo(FUNC_NAME, jobObject.JobData, "Update LastChildJobSubmissionTime");
						DateTime currentTime = DateTime.Now;
						parentJobObject.JobData.LastChildJobSubmissionTime = currentTime;
					}
					isJobAdded = false;
					return isJobAdded;
				}
				isNewParentJobInList = false;
				foreach (SMJobEx item in m_queuedParentJobList)
				{
					parentJobObject = item;
					if ((parentJobObject.JobData.JobID == jobObject.JobData.JobID)
						&& (parentJobObject.JobData.ProductionSnapManagerServer.ToLower() == jobObject.JobData.ProductionSnapManagerServer.ToLower()))
					{
						isNewParentJobInList = true;
						break;
					}
				}
				if (true == isNewParentJobInList)
				{
					s_trace.WriteInfo(FUNC_NAME, parentJobObject.JobData, "Update LastChildJobSubmissionTime");
					if (null != newJob.ParentJob)
					{
						s_trace.WriteInfo(FUNC_NAME, jobObject.JobData, "Update LastChildJobSubmissionTime");
						DateTime currentTime = DateTime.Now;
						parentJobObject.JobData.LastChildJobSubmissionTime = currentTime;
					}

					isJobAdded = false;
					return isJobAdded;
				}

				// A parent from another host starts in the queued list as In_Queue, with
				// submission time set to now and start and complete times set to a fixed
				// far-future DateTime.
				if (jobObject.JobData.ProductionServerHost.ToLower() != Dns.GetHostName().ToLower())
				{
					s_trace.WriteInfo(FUNC_NAME, jobObject.JobData, "add parent job to queuedParentJobList");
					jobObject.JobData.JobStatus = SMJobStatus.In_Queue;
					DateTime currentTime = DateTime.Now;
					jobObject.JobData.SubmissionTime = currentTime;
					DateTime defaultDt = new DateTime(9999, 12, 31);
					jobObject.JobData.StartTime = defaultDt;
					DateTime defaultDt2 = new DateTime(9999, 12, 31);
					jobObject.JobData.CompleteTime = defaultDt2;
					m_queuedParentJobList.Add(jobObject);
					isJobAdded = true;
					return isJobAdded;
				}
                // A local parent is placed by its current status: In_Queue goes to the queued list
                // and In_Progress to the running list. Any other status is not added, and false is
                // returned.
                if (SMJobStatus.In_Queue == jobObject.JobData.JobStatus)
                {
                    if (!m_queuedParentJobList.Contains(jobObject))
                    {
                        m_queuedParentJobList.Add(jobObject);
                        isJobAdded = true;
                    }
                }
                else if (SMJobStatus.In_Progress == jobObject.JobData.JobStatus)
                {
                    if (!m_runningParentJobList.Contains(jobObject))
                    {
                        m_runningParentJobList.Add(jobObject);
                        isJobAdded = true;
                    }
                }
			}
			catch (Exception exc)
			{
				exception = exc;
				s_trace.WriteException(FUNC_NAME, exception);
				s_events.OnInvalidOperation(FUNC_NAME, exception.Message);
			}
			finally
			{
				s_trace.WriteInfo(FUNC_NAME, "Unlock queuedParentJobList");
				Monitor.Exit(m_queuedParentJobList);
				s_trace.WriteInfo(FUNC_NAME, "Unlock runningParentJobLis");
				Monitor.Exit(m_runningParentJobList);
			}
			return isJobAdded;
		}

		/// <summary>
		/// Applies job's status to the parent entry with the same JobID and server (compared
		/// ignoring case). The queued list is searched first, and the running list only if nothing
		/// matched there. A Cancelled, Completed or Failed status removes the entry and sets
		/// m_newVerificationJobEvent; any other status is just copied onto the entry. The two
		/// parent locks are taken in the same order as in AddRunningParentJob.
		/// </summary>
		public virtual void OnParentJobStatusChanged(SMJob job)
		{
			const string FUNC_NAME = CLASS_NAME + "::OnParentJobStatusChanged";
			SMJobEx parentJobObject = null;
			bool isJobFound;
			Exception exception = null;

			s_trace.WriteInfo(FUNC_NAME, "Enter");

			isJobFound = false;
			try
			{
				s_trace.WriteInfo(FUNC_NAME, job);
				s_trace.WriteInfo(FUNC_NAME, "Lock runningParentJobLis");
				Monitor.Enter(m_runningParentJobList);
				s_trace.WriteInfo(FUNC_NAME, "Lock queuedParentJobList");
				Monitor.Enter(m_queuedParentJobList);

				foreach (SMJobEx item in m_queuedParentJobList)
				{
					parentJobObject = item;
					if ((job.JobID == parentJobObject.JobData.JobID)
						&& (job.ProductionSnapManagerServer.ToLower() == parentJobObject.JobData.ProductionSnapManagerServer.ToLower()))
					{
						isJobFound = true;
						s_trace.WriteInfo(FUNC_NAME, job, "Found job in queuedParentJob list");
						if ((SMJobStatus.Cancelled == job.JobStatus)
						    || (SMJobStatus.Completed == job.JobStatus)
						    || (SMJobStatus.Failed == job.JobStatus))
						{
							// Each Remove made inside a foreach is followed by break, because
							// continuing to enumerate a List after changing it would throw.
							m_queuedParentJobList.Remove(parentJobObject);
							m_newVerificationJobEvent.Set();
							s_trace.WriteInfo(FUNC_NAME, job, "remove parent from queuedParentJobList");
							// Only parents from other hosts are stamped with a completion time and
							// kept in the finished list.
							if (parentJobObject.JobData.ProductionServerHost.ToLower() != Dns.GetHostName().ToLower())
							{
								DateTime currentTime = DateTime.Now;
								parentJobObject.JobData.CompleteTime = currentTime;
								parentJobObject.JobData.JobStatus = job.JobStatus;
								AddFinishedJob(parentJobObject);
							}
						}
						else
						{
							parentJobObject.JobData.JobStatus = job.JobStatus;
						}
						break;
					}
				}

				if (false == isJobFound)
				{
					foreach (SMJobEx item in m_runningParentJobList)
					{
						parentJobObject = item;
						if ((job.JobID == parentJobObject.JobData.JobID)
							&& (job.ProductionSnapManagerServer.ToLower() == parentJobObject.JobData.ProductionSnapManagerServer.ToLower()))
						{
							s_trace.WriteInfo(FUNC_NAME, job, "Found job in runningParentJobs list");
							if ((SMJobStatus.Cancelled == job.JobStatus)
							    || (SMJobStatus.Completed == job.JobStatus)
							    || (SMJobStatus.Failed == job.JobStatus))
							{
								m_runningParentJobList.Remove(parentJobObject);
								m_newVerificationJobEvent.Set();
								s_trace.WriteInfo(FUNC_NAME, job, "remove parent from runningParentJobs");
								if (parentJobObject.JobData.ProductionServerHost.ToLower() != Dns.GetHostName().ToLower())
								{
									DateTime completeTime = DateTime.Now;
									parentJobObject.JobData.CompleteTime = completeTime;
									// The running branch sets the status through SetJobStatus,
									// where the queued branch assigns JobData.JobStatus directly.
									parentJobObject.SetJobStatus(job.JobStatus);
									AddFinishedJob(parentJobObject);
								}
							}
							else
							{
								parentJobObject.JobData.JobStatus = job.JobStatus;
							}
							break;
						}
					}
				}
			}
			catch (Exception exc)
			{
				exception = exc;
				s_trace.WriteException(FUNC_NAME, exception);
			}
			finally
			{
				s_trace.WriteInfo(FUNC_NAME, "Unlock queuedParentJobList");
				Monitor.Exit(m_queuedParentJobList);
				s_trace.WriteInfo(FUNC_NAME, "Unlock runningParentJobLis");
				Monitor.Exit(m_runningParentJobList);
			}
			s_trace.WriteInfo(FUNC_NAME, "Exit");
		}

		/// <summary>
		/// Moves a queued parent to newPos, clamped to the end of the list, and reports the change
		/// through OnJobPriorityChanged. A negative newPos, or a job not in the list, returns -1.
		/// With four entries, moving one to newPos 10 leaves three after the removal, so it is
		/// inserted at 3, the end.
		/// </summary>
		public Int32 MoveQueuedParentJob(string productionServer, Int32 jobID, Int32 newPos)
		{
			const string FUNC_NAME = CLASS_NAME + "::MoveQueuedParentJob";
			SMJobEx jobObject = null;
			Int32 jobPos;
			Exception exception = null;

			s_trace.WriteInfo(FUNC_NAME, "Enter");

			jobPos = 0;
			jobObject = null;

			if (0 > newPos)
			{
				s_trace.WriteError(FUNC_NAME, string.Format("Invalid position {0} for job productionServer={1}, jobID={2}",
					newPos, productionServer, jobID));
				return (-1);
			}
			try
			{
				s_trace.WriteInfo(FUNC_NAME, "Lock queuedParentJobList");
				Monitor.Enter(m_queuedParentJobList);
				jobPos = 0;
				foreach (SMJobEx item in m_queuedParentJobList)
				{
					jobObject = item;
					if ((jobObject.JobData.JobID == jobID) && (jobObject.JobData.ProductionSnapManagerServer.ToLower() == productionServer.ToLower()))
					{
						break;
					}
					jobPos++;
				}
				// jobPos equals Count when the loop ran off the end, which means there was no
				// match.
				if ((jobPos < m_queuedParentJobList.Count) && (true == m_queuedParentJobList.Remove(jobObject)))
				{
					if (newPos > m_queuedParentJobList.Count)
					{
						newPos = m_queuedParentJobList.Count;
					}
					m_queuedParentJobList.Insert(newPos, jobObject);
					s_trace.WriteInfo(FUNC_NAME, jobObject.JobData, string.Format("Moved parent job to new queue position {0}", newPos));
					s_events.OnJobPriorityChanged(jobObject.JobData.JobType, jobObject.JobData.JobID, newPos);
					return newPos;
				}
			}
			catch (Exception exc)
			{
				exception = exc;
				s_trace.WriteException(FUNC_NAME, exception);
			}
			finally
			{
				s_trace.WriteInfo(FUNC_NAME, "Unlock queuedParentJobList");
				Monitor.Exit(m_queuedParentJobList);
			}
			s_trace.WriteInfo(FUNC_NAME, "Exit");
			return (-1);
		}

		/// <summary>
		/// Aborts the running thread.  This function is for test purpose.
		/// </summary>
		/// <param name="jobID">JobID of the running thread</param>
		/// <returns>Success or failure</returns>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool AbortRunningJob(string server, Int32 jobID)
		{
			// Aborts the thread of the first matching running verification job whose thread is
			// alive. If none is found, the running parent list is searched the same way. A match
			// whose thread is not alive is only traced, and the search continues. Returns true
			// only when Abort was called.
			const string FUNC_NAME = CLASS_NAME + "::AbortRunningJob";
			SMVerificationJobEx job;
            SMJobEx jobEx;
			SMVerificationJobEx[] runningJobList = null;
			SMJobEx[] parentJobs = null;
			bool isAbortSucceeded;
			Exception exception;

			s_trace.WriteInfo(FUNC_NAME, "Enter");

			isAbortSucceeded = false;
			try
			{
				runningJobList = m_runningVerificationJobs.ToArray();
				foreach (SMVerificationJobEx item in runningJobList)
				{
					job = item;
					if ((job.JobData.ProductionSnapManagerServer.ToLower() == server.ToLower()) && (job.JobData.JobID == jobID)
						&& (null != job.RunningThread))
					{
						if (true == job.RunningThread.IsAlive)
						{
							s_trace.WriteError(FUNC_NAME, job.JobData, "Abort the job's running thread (This operation is for testing purpose only).");
                            
							job.RunningThread.Abort();
							isAbortSucceeded = true;
							break;
						}
						s_trace.WriteError(FUNC_NAME, job.JobData, "Canceling running job which the thread is not alive");
					}
				}
				if (false == isAbortSucceeded)
				{
                    parentJobs = m_runningParentJobList.ToArray();
                    foreach (SMJobEx item in parentJobs)
					{
                        jobEx = item;
                        if ((jobEx.JobData.ProductionSnapManagerServer.ToLower() == server.ToLower())
                            && (jobEx.JobData.JobID == jobID) && (null != jobEx.RunningThread))
						{
                            if (true == jobEx.RunningThread.IsAlive)
							{
								s_trace.WriteError(FUNC_NAME, jobEx.JobData, "Abort the job's running thread (This operation is for testing purpose only).");
								jobEx.RunningThread.Abort();
								isAbortSucceeded = true;
								break;
							}
							s_trace.WriteError(FUNC_NAME, jobEx.JobData, "Canceling running job which the thread is not alive");
						}
					}
				}
			}
			catch(Exception exc)
			{
				exception = exc;
				s_trace.WriteException(FUNC_NAME, exception);
			}
			s_trace.WriteInfo(FUNC_NAME, "Exit");
			return isAbortSucceeded;
		}


		/// <summary>
		/// Runs the base shutdown first, then cancels every queued and running verification job.
		/// Exceptions are traced, not rethrown, and a failure in base.Shutdown skips the
		/// cancellation.
		/// </summary>
		public override void Shutdown()
		{
			const string FUNC_NAME = CLASS_NAME + "::Shutdown";
			Exception exception;

			s_trace.WriteInfo(FUNC_NAME, "Enter");

			try
			{
				base.Shutdown();
				CancelAllVerificationJobs();
            }
            catch (Exception exc)
            {
                exception = exc;
                s_trace.WriteException(FUNC_NAME, exception);
			}
			s_trace.WriteInfo(FUNC_NAME, "Exit");
		}


		[return: MarshalAs(UnmanagedType.U1)]
		protected override bool IsVerificationJobRunningOnProductionVolumes()
		{
			// Reports true without inspecting any job.
			const string FUNC_NAME = CLASS_NAME + "::IsVerificationJobRunningOnProductionVolumes";

			s_trace.WriteInfo(FUNC_NAME, "Enter");

			s_trace.WriteInfo(FUNC_NAME, "Exit");

			return true;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		protected override bool IsVerificationJobRunningOnSnapMirrorDestinationVolumes()
		{
			// Reports true without inspecting any job.
			const string FUNC_NAME = CLASS_NAME + "::IsVerificationJobRunningOnSnapMirrorDestinationVolumes";

			s_trace.WriteInfo(FUNC_NAME, "Enter");

			s_trace.WriteInfo(FUNC_NAME, "Exit");

			return true;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		protected bool IsAnyDeferredIntegrityVerificationJobRunning()
		{
			// Scans a copy of the running list and returns true at the first
			// E_DeferredConsistencyCheck job.
			const string FUNC_NAME = CLASS_NAME + "::IsAnyDeferredIntegrityVerificationJobRunning";
			SMVerificationJobEx[] jobs;
			SMVerificationJobEx job;
			Int32 index;

			s_trace.WriteInfo(FUNC_NAME, "Enter");

			jobs = m_runningVerificationJobs.ToArray();

			for (index = 0; index < jobs.Length; index++)
			{
				job = jobs[index];

				if (job.JobData.JobType == SMJobType.E_DeferredConsistencyCheck)
				{
					return true;
				}
			}

			s_trace.WriteInfo(FUNC_NAME, "Exit");

			return false;
		}

		protected void SetRunningJobFinished(
            int jobID,
			SMJobStatus jobStatus)
		{
			// Moves a finished job into the finished list, taking it from the running list or, if
			// it is not there, from the queue, and then raises OnJobFinished. Only Cancelled,
			// Completed and Failed are accepted; any other status throws ArgumentException. That
			// exception, like every other here, is caught by the outer handler, traced and
			// reported, so callers never see it. The whole method runs under m_lockObject, with
			// the running-then-finished or queue-then-finished locks nested inside it.
			const string FUNC_NAME = CLASS_NAME + "::SetRunningJobFinished";
            SMVerificationJobEx workEntryFound = null;
			string message;
			Exception exception;
			Int32 index;
			SMVerificationJobEx job;
            SMJobEx queuedJob;

			s_trace.WriteInfo(FUNC_NAME, "Enter");
			try
			{
				Monitor.Enter(m_lockObject);
				switch (jobStatus)
				{
					case SMJobStatus.Cancelled:
					case SMJobStatus.Completed:
					case SMJobStatus.Failed:
						try
						{

                            workEntryFound = null;
							s_trace.WriteInfo(FUNC_NAME, "Lock runningVerificationJobs");
							Monitor.Enter(m_runningVerificationJobs);
							s_trace.WriteInfo(FUNC_NAME, "Lock finishedVerificationJobs");
							Monitor.Enter(m_finishedVerificationJobs);
							for (index = 0; index < m_runningVerificationJobs.Count; index++)
							{
								job = m_runningVerificationJobs[index];
								if (job.JobData.JobID == jobID)
								{
									// Policy engine creates multiple threads depending on the number of Windows systems to be protected.
									// All or some of threads need to be blocked / waiting when March 05, 2008 and October 05, 2009 data loss or data corruption issue
 									// occurred or one of threads was crashed.
									// Release the semaphore before a job is removed from running verification job list solved
									// the semaphore counting problem.
									m_currentVerificationPoolSemaphore.Release();
                                    workEntryFound = job;
                                    // The job is removed by index and the loop breaks at once, so
                                    // the index is never reused after the list shrinks.
                                    m_runningVerificationJobs.RemoveAt(index);
                                    AddFinishedJob(job);
									s_trace.WriteInfo(FUNC_NAME, workEntryFound.JobData, "job is removed from m_runningVerificationJobs");
									break;
								}
							}
						}
						catch (Exception exc)
						{
							exception = exc;
							message = string.Format("Exception occurred when moving job from running job queue to finished job list with error message : {0}.", exception.Message);
							s_trace.WriteError(FUNC_NAME, message);
							if (null != workEntryFound)
							{
								s_trace.WriteException(FUNC_NAME, workEntryFound.JobData, exception);
							}
							else
							{
								s_trace.WriteException(FUNC_NAME, exception);
							}
							s_events.OnInvalidOperation(FUNC_NAME, exception.Message);
							throw exception;
						}
						finally
						{
							s_trace.WriteInfo(FUNC_NAME, "Unlock finishedVerificationJobs");
							Monitor.Exit(m_finishedVerificationJobs);
							s_trace.WriteInfo(FUNC_NAME, "Unlock runningVerificationJobs");
							Monitor.Exit(m_runningVerificationJobs);
						}

						// A job not found in the running list may still be waiting in the queue.
						// It is dequeued by ID and moved to the finished list without releasing a
						// semaphore slot.
						if (null == workEntryFound)
						{
							try
							{
								s_trace.WriteInfo(FUNC_NAME, "Lock jobQueue");
								Monitor.Enter(m_jobQueue);
								s_trace.WriteInfo(FUNC_NAME, "Lock finishedVerificationJobs");
								Monitor.Enter(m_finishedVerificationJobs);
								queuedJob = m_jobQueue.DequeueJobByJobID(jobID);
								if (null != queuedJob)
								{
									AddFinishedJob(queuedJob);
                                    workEntryFound = (SMVerificationJobEx)queuedJob;
									s_trace.WriteInfo(FUNC_NAME, workEntryFound.JobData, "job is removed from m_jobQueue");
								}
							}
							catch (Exception exc)
							{
								exception = exc;
								message = string.Format("Exception occurred when moving job from waiting queue to finished job list with error message : {0}.", exception.Message);
								s_trace.WriteError(FUNC_NAME, message);
								if (null != workEntryFound)
								{
									s_trace.WriteException(FUNC_NAME, workEntryFound.JobData, exception);
								}
								else
								{
									s_trace.WriteException(FUNC_NAME, exception);
								}
								s_events.OnInvalidOperation(FUNC_NAME, exception.Message);
								throw exception;
							}
							finally
							{
								s_trace.WriteInfo(FUNC_NAME, "Unlock finishedVerificationJobs");
								Monitor.Exit(m_finishedVerificationJobs);
								s_trace.WriteInfo(FUNC_NAME, "Unlock jobQueue");
								Monitor.Exit(m_jobQueue);
							}
						}

						// m_verificationIdleEvent is set once the running list is empty after this
						// removal; this method never resets it.
						if (m_runningVerificationJobs.Count == 0)
						{
							m_verificationIdleEvent.Set();
							s_trace.WriteInfo(FUNC_NAME, "m_verificationIdleEvent->Set()");
						}

						// An ID found in neither place produces only a warning, and OnJobFinished
						// is not raised.
						if (null == workEntryFound)
						{
							message = string.Format("Job not found. jobID={0}, jobStatus={1}", jobID, SMJobDetailedStatus.StatusName(jobStatus));
							s_trace.WriteWarning(FUNC_NAME, message);
							return;
						}
                        s_events.OnJobFinished(workEntryFound.JobData.JobType, workEntryFound.JobData.JobID, workEntryFound.JobData.JobStatus);

						break;
					default:
						message = string.Format("invalid parameter: jobID={0}, jobStatus={1}", jobID, SMJobDetailedStatus.StatusName(jobStatus));
						s_trace.WriteError(FUNC_NAME, message);
						s_events.OnInvalidOperation(FUNC_NAME, message);
						throw new ArgumentException(message);
				}
			}
			catch (Exception exc)
			{
				exception = exc;
				s_trace.WriteException(FUNC_NAME, exception);
				s_events.OnInvalidOperation(FUNC_NAME, exception.Message);
			}
			finally
			{
				Monitor.Exit(m_lockObject);
			}
			s_trace.WriteInfo(FUNC_NAME, "Exit");
		}

		/// <summary>
		/// Handles job queue event
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="eventArgs"></param>
		protected void OnQueueJob(object sender, SMJobMgrEventArg eventArgs)
		{
			// Runs for each job the queue reports through OnQueueJobEvent. It registers the job's
			// parent, installs OnJobFinished as the finish handler, sets m_newVerificationJobEvent
			// and raises OnJobQueued. The handler is installed before the event is set, so the job
			// already reports back here by the time a thread waiting on that event is released.
			const string FUNC_NAME = CLASS_NAME + "::OnQueueJob";
			SMJobEx job;
			Exception exception;

			s_trace.WriteInfo(FUNC_NAME, "Enter");
			try
			{
				job = eventArgs.Job;
				s_trace.WriteInfo(FUNC_NAME, job.JobData);
				AddRunningParentJob(job);
				job.SetJobFinishEventHandler(new JobFinishEventDelegate(OnJobFinished));
				m_newVerificationJobEvent.Set();
				s_events.OnJobQueued(job.JobData.JobType, job.JobData.JobID);
			}
			catch (Exception exc)
			{
				exception = exc;
				s_trace.WriteException(FUNC_NAME, exception);
				s_events.OnInvalidOperation(FUNC_NAME, exception.Message);
			}
			s_trace.WriteInfo(FUNC_NAME, "Exit");
		}

		/// <summary>
		/// Handles job finish event from a VerificationJob object
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="jobStatus"></param>
		protected void OnJobFinished(object sender, SMJobStatus jobStatus)
		{
			// Finish handler installed by OnQueueJob; sender must be the SMJobEx that finished. It
			// moves the job to the finished list, updates any parent entry with the same ID and
			// server, and then sets m_newVerificationJobEvent.
			const string FUNC_NAME = CLASS_NAME + "::OnJobFinished";
			SMJobEx verificationJob = null;
			Exception exception = null;

			s_trace.WriteInfo(FUNC_NAME, "Enter");
			try
			{
				verificationJob = (SMJobEx) sender;
				s_trace.WriteInfo(FUNC_NAME, string.Format("Sender={0}, job status={1})", sender.GetType().ToString(), SMJobDetailedStatus.StatusName(jobStatus)));
				SetRunningJobFinished(verificationJob.JobData.JobID, jobStatus);
				OnParentJobStatusChanged(verificationJob.JobData);
				m_newVerificationJobEvent.Set();
			}
			catch (Exception exc)
			{
				exception = exc;
				s_trace.WriteException(FUNC_NAME, exception);
				s_events.OnInvalidOperation(FUNC_NAME, exception.Message);
			}
			s_trace.WriteInfo(FUNC_NAME, "Exit");
		}

		protected Int32 GetParentJobQueuePosition(SMJobEx newJob)
		{
			// Returns the zero-based index of newJob's ID and server (compared ignoring case) in
			// the queued parent list, or -1 when absent. With entries [A, B, C], B gives 1, while
			// an unlisted job counts up to 3, equal to the length, so -1 is returned. There is no
			// catch, so an exception reaches the caller after the lock is released.
			const string FUNC_NAME = CLASS_NAME + "::GetParentJobQueuePosition";
			Int32 result;
			SMJobEx jobObject = null;

			s_trace.WriteInfo(FUNC_NAME, "Enter");

			result = 0;
			Int32 queueLength = 0;
			try
			{
				s_trace.WriteInfo(FUNC_NAME, "Lock queuedParentJobList");
				Monitor.Enter(m_queuedParentJobList);
				result = 0;
				queueLength = m_queuedParentJobList.Count;
				foreach (SMJobEx item in m_queuedParentJobList)
				{
					jobObject = item;
					if ((jobObject.JobData.JobID == newJob.JobData.JobID)
						&& (jobObject.JobData.ProductionSnapManagerServer.ToLower() == newJob.JobData.ProductionSnapManagerServer.ToLower()))
					{
						break;
					}
					result++;
				}
			}
			finally
			{
				s_trace.WriteInfo(FUNC_NAME, "Unlock queuedParentJobList");
				Monitor.Exit(m_queuedParentJobList);
			}
			s_trace.WriteInfo(FUNC_NAME, "Exit");

			if (result < queueLength)
			{
				return result;
			}
			else
			{
				return (-1);
			}
		}

		/// <summary>
		/// This method creates SMJobDetailedStatusData object with given SMJobEx object
		/// </summary>
		/// <param name="job"></param>
		protected SMJobDetailedStatusData CreateJobDetailedStatusData(SMJobEx job)
		{
			// Builds a status record from the job's data. A child job also records its parent's
			// server, ID and type, while a top-level job gets an empty server, 0 and E_NONE.
			// Returns null for a null job or when construction throws.
			const string FUNC_NAME = CLASS_NAME + "::CreateJobDetailedStatusData";
			SMJobDetailedStatusData jobDetailedStatusData = null;
			Exception exception = null;

			if (null == job)
			{
				return jobDetailedStatusData;
			}
			s_trace.WriteInfo(FUNC_NAME, string.Format("Enter JobID={0}", job.JobData.JobID));

			jobDetailedStatusData = null;

			try
			{
				// no real queue position since they are run when backup job is not running
				if (null != job.ParentJob)
				{
					jobDetailedStatusData = new SMJobDetailedStatusData(
					    (-1),
					    job.JobData.JobID,
					    job.JobData.JobType,
					    job.JobData.JobStatus,
					    job.JobData.ProductionSnapManagerServer,
					    job.JobData.ProductionServerHost,
					    job.ParentJob.JobData.ProductionSnapManagerServer,
					    job.ParentJob.JobData.JobID,
					    job.ParentJob.JobData.JobType,
					    job.JobData.SubmissionTime,
					    job.JobData.StartTime,
					    job.JobData.CompleteTime,
					    job.JobData.ReportFilePath);
				}
				else
				{
					jobDetailedStatusData = new SMJobDetailedStatusData(
					            (-1),
					            job.JobData.JobID,
					            job.JobData.JobType,
					            job.JobData.JobStatus,
					            job.JobData.ProductionSnapManagerServer,
					            job.JobData.ProductionServerHost,
					            string.Empty,
					            0,
					            SMJobType.E_NONE,
					            job.JobData.SubmissionTime,
					            job.JobData.StartTime,
					            job.JobData.CompleteTime,
					            job.JobData.ReportFilePath);
				}
			}
			catch (Exception exc)
			{
				exception = exc;
				s_trace.WriteException(FUNC_NAME, exception);
			}
			s_trace.WriteInfo(FUNC_NAME, "Exit");
			return (jobDetailedStatusData);
		}

        /// <summary>
        /// With disposing true, only the base disposal runs. With false, Shutdown runs through
        /// ShutdownOnFinalize, and base.Dispose(false) follows in finally even if shutdown throws.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
                base.Dispose(true);
			}
			else
			{
				try
				{
					ShutdownOnFinalize();
				}
				finally
				{
					base.Dispose(false);
				}
			}
		}
	}
}
