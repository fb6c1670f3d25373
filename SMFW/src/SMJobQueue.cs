using System;
using System.Threading;
using System.Diagnostics;
using System.Collections.Generic;

namespace SMFW
{
    /// <summary>
    /// This class provides the interface for SM job manager to manage queued jobs.
    /// </summary>
    public class SMJobQueue : IDisposable
    {
        public event QueueJobEventDelegate OnQueueJobEvent;
        private List<SMJobEx> m_listJobs;
        /// <summary>
        /// Zero or less means no limit on the queue size.
        /// </summary>
        private int m_maxQueueSize = 0;

        // Protect the job queue data structure
        private object m_lockObject;

        /// <summary>
        /// Notify the subscribers that a job has been queued.
        /// </summary>
        protected void raise_OnQueueJobEvent(object sender, SMJobMgrEventArg eventArg)
        {
            // The delegate is copied to a local first so that a subscriber removed on another
            // thread between the check and the call cannot cause a null invocation.
            QueueJobEventDelegate handler = OnQueueJobEvent;
            if (handler != null)
            {
                handler(sender, eventArg);
            }
        }

        public SMJobQueue()
        {
            m_listJobs = new List<SMJobEx>();
            m_lockObject = new object();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public SMJobQueue(int maxQueueSize)
        {
            // default is 0(zero)
            m_maxQueueSize = maxQueueSize;
            m_listJobs = new List<SMJobEx>();
            m_lockObject = new object();
        }

        #region IDisposable Members

        /// <summary>
        /// Implement the disposable protocol.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Implement the disposable protocol.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            // Only the finalizer path purges the jobs; an explicit Dispose leaves the list
            // untouched.
            if (disposing)
            {

            }
            else
            {
                PurgeAllJobs();
            }
        }

        #endregion

        /// <summary>
        /// Clear the queue
        /// </summary>
        public void PurgeAllJobs()
        {
            try
            {
                // Monitor.Enter sits inside the try, so if Enter itself throws, the finally still
                // calls Exit on a lock that is not held.
                Monitor.Enter(m_lockObject);
                m_listJobs.Clear();
            }
            catch (System.Exception)
            {
            }
            finally
            {
                Monitor.Exit(m_lockObject);
            }
        }


        /// <summary>
        /// Add a job to the job queue
        /// </summary>
        /// <param name="job">Pointer to a SMJobEx object</param>
        public void QueueJob(SMJobEx job)
        {
            bool isIdentityAuthenticated = true;
            string errorMsg = string.Empty;

            try
            {
                Monitor.Enter(m_lockObject);

                // A queue holding 3 jobs with a limit of 3 rejects the fourth; a limit of 0
                // accepts any number.
                if (m_maxQueueSize > 0 && m_listJobs.Count >= m_maxQueueSize)
                {
                    errorMsg = string.Format("Maximum queue size {0} is reached", m_maxQueueSize);
                    throw new ArgumentOutOfRangeException(errorMsg);
                }

                // Remote verification applies only when both hosts are given and differ ignoring
                // case; "HostA" and "hosta" count as local.
                if (job.JobData.ProductionServerHost.Length > 0 &&
                    job.JobData.VerificationServer != null &&
                    job.JobData.VerificationServer.Length > 0 &&
                    (job.JobData.ProductionServerHost.ToLower() != job.JobData.VerificationServer.ToLower()))
                {
                    job.JobData.RemoteVerification = true;
                }
                else
                {
                    job.JobData.RemoteVerification = false;
                }
                
                // inherit the authenticated identity of the parent job
                if (job.ParentJob != null &&
                    job.ParentJob.Identity != null &&
                    job.ParentJob.Identity.IsAuthenticated == isIdentityAuthenticated)
                {
                    job.Identity = job.ParentJob.Identity;
                }

                // The job is added before its status is set and the event is raised, all under the
                // lock, so a subscriber may see it in the queue but must not queue to this
                // instance from another thread and wait on it.
                m_listJobs.Add(job);
                job.SetJobStatus(SMJobStatus.SM_JOBSTATUS_QUEUED);
                raise_OnQueueJobEvent(this, new SMJobMgrEventArg(job));
            }
            catch (Exception e)
            {
                // Any failure, including the size limit, is wrapped in a plain Exception, so
                // callers see the original type only as InnerException.
                errorMsg = string.Format(
                          "Failed to queue job (JobID={0} JobType={1:G}) with error message: {2}.",
                          job.JobData.JobID, job.JobData.JobType, e.Message);

                throw new Exception(errorMsg, e);
            }
            finally
            {
                Monitor.Exit(m_lockObject);
            }
        }

        /// <summary>
        /// Move a job to a given location in the queue
        /// </summary>
        /// <param name="jobID">Job ID</param>
        /// <param name="newPos">Position</param>
        public int MoveJob(
            int jobID,
            int newPos)
        {
            SMJobEx job = null;
            string errorMsg = string.Empty;

            try
            {
                Monitor.Enter(m_lockObject);

                if (newPos < 0)
                {
                    throw new System.IndexOutOfRangeException(
                        string.Format("newPos={0} is less than 0", newPos));
                }

                // Returning from inside the foreach right after Remove and Insert avoids the
                // enumerator's error on a modified list.
                foreach (SMJobEx j in m_listJobs)
                {
                    job = j;
                    if (job.JobData.JobID == jobID)
                    {
                        // Delete it from the list first
                        m_listJobs.Remove(job);

                        // Positions are counted after the job has been removed: moving a job to 10
                        // in a 4-job queue puts it last and returns 3.
                        if (newPos >= m_listJobs.Count)
                        {
                            // Add the job at the end of the list
                            m_listJobs.Add(job);
                            return m_listJobs.Count - 1;
                        }
                        else
                        {
                            m_listJobs.Insert(newPos, job);
                            return newPos;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                errorMsg = string.Format(
                                "Failed to move job (JobID={0} New Position={1}) with error message: {2}.",
                                jobID, 
                                newPos, 
                                e.Message);

                throw new Exception(errorMsg, e);
            }
            finally
            {
                Monitor.Exit(m_lockObject);
            }

            // job not found!
            return -1;
        }

        /// <summary>
        /// Remove and return the first job of the queue
        /// </summary>
        /// <returns>a pointer to SMJobEx object</returns>
        public SMJobEx DequeueJob()
        {
            string errorMsg = string.Empty;
            SMJobEx job = null;

            try
            {
                Monitor.Enter(m_lockObject);

                // If no item left in the list, we are done.
                if (m_listJobs.Count == 0)
                {
                    // An empty queue returns null instead of throwing.
                    return null;
                }

                // Return the top job in the list and remove it from the list
                job = m_listJobs[0];
                m_listJobs.RemoveAt(0);
            }
            catch (Exception e)
            {
                errorMsg = string.Format(
                               "Failed to dequeue a job from the job queue. Job queue size is {0}.",
                               m_listJobs.Count);
                throw new Exception(errorMsg, e);
            }
            finally
            {
                Monitor.Exit(m_lockObject);
            }

            // We have found the first job.
            return job;
        }

        /// <summary>
        /// Get job info by job position
        /// </summary>
        /// <param name="jobPos">Job Position</param>
        /// <returns>Job object pointer</returns>
        public SMJobEx PeekJobByPos(uint jobPos)
        {
            try
            {
                Monitor.Enter(m_lockObject);

                // Start searching from the top of the list
                if (m_listJobs.Count <= (int)jobPos)
                {
                    return null;
                }

                // If the job was found, return it
                return m_listJobs[(int)jobPos];
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                Monitor.Exit(m_lockObject);
            }
        }

        /// <summary>
        /// Get job info by job id
        /// </summary>
        /// <param name="jobID">Job ID</param>
        /// <returns>Job object pointer</returns>
        public SMJobEx PeekJobByJobID(uint jobID)
        {
            SMJobEx job = null;

            try
            {
                Monitor.Enter(m_lockObject);

                // Start searching from the top of the list
                foreach (SMJobEx j in m_listJobs)
                {
                    job = j;
                    if (job.JobData.JobID == (int)jobID)
                    {
                        return job;
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                Monitor.Exit(m_lockObject);
            }

            // We could not find what we want
            return null;
        }

        /// <summary>
        /// check if the given job queue contains a given job.
        /// </summary>
        /// <param name="jobID">Job ID</param>
        public bool IsJobExisted(uint jobID)
        {
            SMJobEx job = null;

            try
            {
                Monitor.Enter(m_lockObject);

                // Start searching from the top of the list
                foreach (SMJobEx j in m_listJobs)
                {
                    job = j;
                    if (job.JobData.JobID == (int)jobID)
                    {
                        return true;
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                Monitor.Exit(m_lockObject);
            }

            // We could not find what we want
            return false;
        }

        /// <summary>
        /// Remove and return a given job at a given position from the queue
        /// </summary>
        /// <param name="pos">Job position</param>
        /// <returns>Job object pointer</returns>
        public SMJobEx DequeueJobByPos(uint pos)
        {
            SMJobEx job = null;

            job = null;

            try
            {
                Monitor.Enter(m_lockObject);

                // Check if it is a valid position
                if ((uint)m_listJobs.Count <= pos)
                {
                    return null;
                }

                // Remove it from the list
                job = m_listJobs[(int)pos];
                m_listJobs.RemoveAt((int)pos);
            }
            catch (Exception)
            {
            }
            finally
            {
                Monitor.Exit(m_lockObject);
            }

            // Job is found, return it
            return job;
        }

        /// <summary>
        /// Remove and return the job by job ID search
        /// </summary>
        /// <param name="jobID">Job ID of the desired job</param>
        /// <returns>Job object pointer. Null if not found</returns>
        public SMJobEx DequeueJobByJobID(int jobID)
        {
            int index;
            SMJobEx job = null;

            job = null;

            try
            {
                Monitor.Enter(m_lockObject);

                // Start searching from the top of the list
                for (index = 0; index < m_listJobs.Count; index++)
                {
                    job = m_listJobs[index];

                    // If the job was found, remove it from the queue and return it
                    if (job.JobData.JobID == jobID)
                    {
                        m_listJobs.RemoveAt(index);

                        return job;
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                Monitor.Exit(m_lockObject);
            }

            // We could not find what we want
            return null;
        }

        /// <summary>
        /// Convert the job queue into an SMJobs array
        /// </summary>
        /// <returns>A SMJobs object pointer</returns>
        public SMJobEx[] ToArray()
        {
            try
            {
                Monitor.Enter(m_lockObject);

                // Returns a copy taken under the lock, so callers may iterate it while other
                // threads change the queue.
                return m_listJobs.ToArray();
            }
            catch (Exception)
            {
            }
            finally
            {
                Monitor.Exit(m_lockObject);
            }

            return null;
        }

        /// <summary>
        /// Return the position of a given job in the queue.
        /// </summary>
        /// <param name="jobID">Job ID</param>
        /// <returns>Positive integer if succeed. -1 if not found</returns>
        public int GetJobPos(int jobID)
        {
            int index;
            int jobCount;
            SMJobEx job = null;

            try
            {
                Monitor.Enter(m_lockObject);

                jobCount = m_listJobs.Count;

                // Start searching from the top of the list
                for (index = 0; index < jobCount; index++)
                {
                    job = m_listJobs[index];

                    // If the job was found, return its position
                    if (job.JobData.JobID == jobID)
                    {
                        return index;
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                Monitor.Exit(m_lockObject);
            }

            // Job not found!
            return -1;
        }

        /// <summary>
        /// Return the number of jobs in this job queue.
        /// </summary>
        public int Count
        {
            get
            {
                try
                {
                    Monitor.Enter(m_lockObject);
                    return m_listJobs.Count;
                }
                catch (Exception)
                {
                    // Leave it to the following return statement
                }
                finally
                {
                    Monitor.Exit(m_lockObject);
                }

                // Reached only if the lock or read throws; a failure reads as an empty queue.
                return 0;
            }
        }

        /// <summary>
        /// Accessor for m_maxQueueSize
        /// </summary>
        public int MaxQueueSize
        {
            get
            {
                return m_maxQueueSize;
            }
            set
            {
                // Negative values are ignored and leave the previous limit in place; 0 removes the
                // limit.
                if (value >= 0)
                {
                    m_maxQueueSize = value;
                }
            }
        }

        /// <summary>
        /// This method for Trace Dump
        /// </summary>
        public void DumpContent(IntPtr pLog)
        {
        }
    } // class SMJobQueue

} // SMFW namespace
