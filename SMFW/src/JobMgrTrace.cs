/*
 * Writes timestamped, tab-separated log lines for jobs, identities and exceptions through one
 * TraceSource, and rotates the log file once it grows past a size limit. Every Write method takes
 * the shared lock, calls RenewLog, formats a line and traces it at Information, Warning, Error or
 * Critical level, then returns the line it built. RenewLog does its work at most once per check
 * interval. It reads the running program's .config to find the file behind the listener named by
 * JobManagementTraceListenerName. If that file is over the limit, it closes the listener, renames
 * the file with a timestamp, trims old archives and attaches a fresh listener to the same path.
 * RenewLog enters the same lock its callers already hold, which Monitor allows on the same thread.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Xml;
using System.Security.Principal;

namespace SMFW
{
    /// <summary>
    /// Each instance owns its own lock and limits, so rotation and writes are serialized only among
    /// callers that use the same instance.
    /// </summary>
    public class JobMgrTrace
    {
        /// <summary>
        /// Every Write method traces through this source; because it is public, callers can also
        /// reach it directly, bypassing the lock and RenewLog.
        /// </summary>
        public TraceSource m_trace;
        /// <summary>
        /// Must match, ignoring case, the name attribute of a sharedListeners entry in the
        /// program's .config; RenewLog also uses it as the key to find the listener in
        /// m_trace.Listeners and as the name of the replacement listener.
        /// </summary>
        public const string JobManagementTraceListenerName = "JobMgrTraceListener";

        /// <summary>
        /// Guards the rotation state and the listener swap; every Write method enters it and then
        /// RenewLog enters it again on the same thread.
        /// </summary>
        protected object m_lockObject; // for multithread synchronization
        /// <summary>
        /// Time of the last size check; RenewLog skips all work until m_monitorLogSizeTimeInterval
        /// seconds have passed since this moment.
        /// </summary>
        protected DateTime m_lastLogSizeCheckTime;
        /// <summary>
        /// Seconds between size checks, since RenewLog adds it with AddSeconds.
        /// </summary>
        protected int m_monitorLogSizeTimeInterval;
        /// <summary>
        /// How many archived files matching the log's base name survive a rotation; older ones are
        /// deleted.
        /// </summary>
        protected int m_numKeptLogFiles;
        /// <summary>
        /// Size limit in units of 1,000,000 bytes; m_logSizeInBytes must be kept in step with it,
        /// which the LogSize setter does.
        /// </summary>
        protected int m_logSize;
        /// <summary>
        /// The value RenewLog compares with the file length; the file must be strictly larger than
        /// this to be rotated.
        /// </summary>
        protected int m_logSizeInBytes;

        /// <summary>
        /// Sets only the limits; m_lastLogSizeCheckTime keeps its default DateTime.MinValue, so the
        /// first RenewLog check is due at once.
        /// </summary>
        public JobMgrTrace(int monitorLogSizeTimeInterval, int numKeptLogFiles, int logSize)
        {
            m_lockObject = new object();

            m_monitorLogSizeTimeInterval = monitorLogSizeTimeInterval;
            m_numKeptLogFiles = numKeptLogFiles;
            m_logSize = logSize;
            // Example: logSize 25 gives 25,000,000 bytes.
            m_logSizeInBytes = logSize * 1000000;
        }

        /// <summary>
        /// Default setup: it creates the TraceSource named JobMgrTrace, whose listeners and switch
        /// come from the program's configuration. It also starts the check clock now, so the first
        /// size check waits a full interval.
        /// </summary>
        public JobMgrTrace()
        {
            m_lockObject = new object();

            m_lastLogSizeCheckTime = DateTime.Now;
            // 54,000 seconds, that is 15 hours.
            m_monitorLogSizeTimeInterval = 15 * 60 * 60;
            // One archive is kept and rotation happens past 25,000,000 bytes.
            m_numKeptLogFiles = 1;
            m_logSize = 25;
            m_logSizeInBytes = m_logSize * 1000000;

            m_trace = new TraceSource("JobMgrTrace");
        }

        /// <summary>
        /// Rotates the configured log file when it is due and over the limit; all failures are
        /// absorbed here and never reach the caller.
        /// </summary>
        public void RenewLog()
        {
            string func = "SMFW::JobMgrTrace::RenewLog";
            string errorMessage = string.Empty;
            string errorCode = string.Empty;
            // Without a TraceSource there is nothing to rotate; this return happens before the
            // lock is taken.
            if (m_trace == null) return;
            
            // These are declared outside the try so the catch can see whether the listener was
            // detached, and which path and options to restore.
            DirectoryInfo logDirectory = null;
            FileInfo orgLogFile = null;
            TraceListener listenerToRename = null;
            TraceOptions orgTraceOptions = TraceOptions.None;
            bool listenerRemoved = false;

            try
            {
                // Re-entered when called from a Write method that already holds the lock.
                Monitor.Enter(m_lockObject);

                DateTime now1 = DateTime.Now;
                // Example with the default 54,000 seconds: a check at 08:00 makes the next one due
                // only after 23:00.
                if (m_lastLogSizeCheckTime.AddSeconds(m_monitorLogSizeTimeInterval) < now1)
                {
                    // Stamped before any work, so if a later step throws, the next attempt still
                    // waits a full interval instead of retrying on every write.
                    m_lastLogSizeCheckTime = DateTime.Now;

                    Process curProc = Process.GetCurrentProcess();
                    // Directory of the running executable, without a trailing backslash; it is the
                    // base for the configured log path.
                    string procPath = curProc.MainModule.FileName.Substring(0, curProc.MainModule.FileName.LastIndexOf('\\'));
                    string orgLogPath = string.Empty;
                    string orgLogDir = string.Empty;
                    string orgLogFileName = string.Empty;
                    string orgLogFileNameNoExt = string.Empty;
                    string storedName = string.Empty;

                    XmlDocument doc = new XmlDocument();
                    // With no resolver, external DTDs or entities referenced by the file are not
                    // fetched.
                    doc.XmlResolver = null;
                    // Reads the program's own configuration file, the executable path plus
                    // .config. A missing or malformed file throws, and the catch ends this check.
                    doc.Load(curProc.MainModule.FileName + ".config");

                    XmlElement root = doc.DocumentElement;
                    // Only shared listeners are searched; the break makes the first entry with a
                    // matching name win.
                    XmlNodeList listeners = root.SelectNodes("/configuration/system.diagnostics/sharedListeners/add");

                    foreach (XmlNode listener in listeners)
                    {
                        XmlAttribute storedNameAttr = listener.Attributes["name"];
                        storedName = storedNameAttr.Value;
                        if (storedName.ToLower() == JobManagementTraceListenerName.ToLower())
                        {
                            storedNameAttr = listener.Attributes["initializeData"];
                            storedName = storedNameAttr.Value;

                            // initializeData is taken as relative to the executable's directory;
                            // this test avoids a doubled separator when the value already starts
                            // with a backslash.
                            if (storedName[0] == '\\')
                                orgLogPath = procPath + storedName;
                            else
                                orgLogPath = procPath + "\\" + storedName;

                            orgLogFileName = orgLogPath.Substring(orgLogPath.LastIndexOf('\\') + 1);
                            orgLogDir = orgLogPath.Substring(0, orgLogPath.LastIndexOf('\\'));
                            orgLogFileNameNoExt = orgLogFileName.Substring(0, orgLogFileName.LastIndexOf("__active"));

                            break;
                        }
                    }

                    // Empty when no listener matched; then nothing is checked and only the check
                    // time is refreshed.
                    if (!string.IsNullOrEmpty(orgLogPath))
                    {
                        orgLogFile = new FileInfo(orgLogPath);
                        if (orgLogFile.Exists == true)
                        {
                            // Strictly greater: a file of exactly the limit is left alone.
                            if (orgLogFile.Length > m_logSizeInBytes)
                            {
                                // Flushed before the listener is closed, so buffered lines land in
                                // the file being archived.
                                m_trace.Flush();

                                // remove old listener
                                listenerToRename = m_trace.Listeners[JobManagementTraceListenerName];
                                // If no listener by that name is attached, the file is still
                                // renamed and a new listener is added, with TraceOptions.None.
                                if (listenerToRename != null)
                                {
                                    listenerToRename.Flush();
                                    // Detaching and closing releases the file handle, which
                                    // File.Move needs. listenerRemoved tells the catch to reattach
                                    // a listener if a later step fails. The options are saved so
                                    // the replacement writes the same extra fields.
                                    m_trace.Listeners.Remove(listenerToRename);
                                    listenerRemoved = true;
                                    orgTraceOptions = listenerToRename.TraceOutputOptions;
                                    listenerToRename.Close();
                                    listenerToRename = null;
                                }

                                DateTime now = DateTime.Now;
                                // The archive name is the base name, an underscore, then
                                // month-day-year and hour.minute.second from the clock, with a
                                // .txt extension.
                                string conflictLogFileName = string.Format("{0}_{1:MM}-{1:dd}-{1:yyyy}_{1:HH}.{1:mm}.{1:ss}.txt", orgLogFileNameNoExt, DateTime.Now);
                                string conflictLogPath = orgLogDir + "\\" + conflictLogFileName;

                                // Moving the active file away leaves its path free, so the new
                                // listener starts an empty log there.
                                File.Move(orgLogPath, conflictLogPath);

                                // delete the old log file only if there are 
                                // more than m_numKeptLogFiles files exist 
                                logDirectory = new DirectoryInfo(orgLogDir);
                                // Runs after the move and before the new listener exists, so the
                                // active file is not in the list; the pattern base_* matches the
                                // archives made by this method.
                                FileInfo[] allOldLogFiles = logDirectory.GetFiles(string.Format("{0}_*", orgLogFileNameNoExt));

                                // Keyed by LastWriteTime, so the values come out oldest first.
                                // Files with exactly the same timestamp overwrite each other's
                                // entry, and only the last one seen is considered.
                                SortedList<DateTime, FileInfo> sortedLogFiles = new SortedList<DateTime, FileInfo>();

                                for (int ifile = 0; ifile < allOldLogFiles.Length; ++ifile)
                                {
                                    DateTime lastWriteTime = allOldLogFiles[ifile].LastWriteTime;
                                    sortedLogFiles[lastWriteTime] = allOldLogFiles[ifile];
                                }

                                IList<FileInfo> allSortedLogFiles = sortedLogFiles.Values;

                                int sortedLogFilesCount = allSortedLogFiles.Count;
                                // Example: five matching archives with m_numKeptLogFiles 1 give 4,
                                // so the four oldest are deleted and the most recently written one
                                // stays. Zero or a negative count deletes nothing, because the
                                // loop breaks at once.
                                int filesWouldBeDeleted = sortedLogFilesCount - m_numKeptLogFiles;
                                int idelete = 0;
                                foreach (FileInfo oldFile in allSortedLogFiles)
                                {
                                    if (idelete >= filesWouldBeDeleted) break;

                                    if (oldFile.Exists == true)
                                    {
                                        oldFile.Delete();
                                    }

                                    ++idelete;
                                }

                                // add back listener and file destination
                                DelimitedListTraceListener newListener = new DelimitedListTraceListener(orgLogPath, JobManagementTraceListenerName);
                                newListener.TraceOutputOptions = orgTraceOptions;
                                m_trace.Listeners.Add(newListener);
                                listenerRemoved = false;
                            }
                        }
                        else
                        {
                            // The configured file was not found: this is traced through m_trace
                            // itself rather than thrown, and no rotation happens.
                            DateTime now = DateTime.Now;
                            errorMessage = string.Format("{0:G}\t{1} : The file path {2} does not exist.", now, func, orgLogPath);
                            m_trace.TraceEvent(TraceEventType.Error, 0, errorMessage);
                        }
                    }
                    
                    DateTime now2 = DateTime.Now;
                    // Refreshed again so the next interval counts from the end of this check,
                    // which may have taken a while.
                    m_lastLogSizeCheckTime = now2;
                }
            }
            catch (Exception ex)
            {
                // Failures are reported only to the console and never rethrown, so a failed
                // rotation does not stop the write that triggered it.
                Console.WriteLine(ex.Message);
                // A listener is reattached to the original path only when the old one was detached
                // and its replacement not yet added, so tracing resumes even if the rename or
                // cleanup failed.
                if (listenerRemoved && orgLogFile != null)
                {
                    DelimitedListTraceListener restoredListener = new DelimitedListTraceListener(orgLogFile.FullName, JobManagementTraceListenerName);
                    restoredListener.TraceOutputOptions = orgTraceOptions;
                    m_trace.Listeners.Add(restoredListener);
                }
                return;
            }
            finally
            {
                // Releases the lock on every path out of the try, including the return in the
                // catch.
                Monitor.Exit(m_lockObject);
            }
        }

        /// <summary>
        /// Logs at Information level: the timestamp, a tab and the function name, then the job's
        /// type, ID, status name from SMJobDetailedStatus.StatusName, backup name and the message.
        /// Returns the formatted line, or an empty string if building it failed, for example when
        /// job is null.
        /// </summary>
        public string WriteInfo(string functionName,
                                SMJob job,
                                string msg)
        {
            string logMsg = string.Empty;
            try
            {
                Monitor.Enter(m_lockObject);
                
                // A due rotation happens before this line is formatted, so the line goes to the
                // fresh file.
                RenewLog();

                object[] objArray = new object[7];
                DateTime now = DateTime.Now;
                objArray[0] = now;
                objArray[1] = functionName;
                objArray[2] = job.JobType;
                objArray[3] = job.JobID;
                objArray[4] = SMJobDetailedStatus.StatusName(job.JobStatus);
                objArray[5] = job.BackupName;
                objArray[6] = msg;
                // The seven array slots fill placeholders {0} to {6} in order; adding a field
                // means growing the array and the format string together.
                logMsg = string.Format("{0}\t{1} : {2:G} Job Object JobID={3} JobStatus={4} Backup={5}, Message={6}", objArray);
                m_trace.TraceInformation(logMsg);
            }
            catch (Exception ex)
            {
                // Errors are swallowed; the caller gets whatever was formatted, which is the full
                // line if only the trace call failed.
                return logMsg;
            }
            finally
            {
                Monitor.Exit(m_lockObject);
            }

            return logMsg;
        }
        
        /// <summary>
        /// Same as the three-argument job form, without the Message field.
        /// </summary>
        public string WriteInfo(string functionName,
                                SMJob job)
        {
            string logMsg = string.Empty;
            try
            {
                Monitor.Enter(m_lockObject);
                
                RenewLog();

                object[] objArray = new object[6];
                DateTime now = DateTime.Now;
                objArray[0] = now;
                objArray[1] = functionName;
                objArray[2] = job.JobType;
                objArray[3] = job.JobID;
                objArray[4] = SMJobDetailedStatus.StatusName(job.JobStatus);
                objArray[5] = job.BackupName;
                logMsg = string.Format("{0}\t{1} : {2:G} Job Object JobID={3} JobStatus={4} Backup={5}", objArray);
                m_trace.TraceInformation(logMsg);
            }
            catch (Exception ex)
            {
                return logMsg;
            }
            finally
            {
                Monitor.Exit(m_lockObject);
            }

            return logMsg;
        }

        /// <summary>
        /// Plain Information line: timestamp, tab, function name, a colon, then the message.
        /// </summary>
        public string WriteInfo(string functionName,
                                string msg)
        {
            string logMsg = string.Empty;
            try
            {
                Monitor.Enter(m_lockObject);

                RenewLog();

                DateTime now = DateTime.Now;
                logMsg = string.Format("{0}\t{1} : {2}", now,
                                                                                functionName,
                                                                                msg);
                m_trace.TraceInformation(logMsg);
            }
            catch (Exception ex)
            {
                return logMsg;
            }
            finally
            {
                Monitor.Exit(m_lockObject);
            }

            return logMsg;
        }

        /// <summary>
        /// Warning-level counterpart of the plain WriteInfo.
        /// </summary>
        public string WriteWarning(string functionName,
                                     string msg)
        {
            string logMsg = string.Empty;
            try
            {
                Monitor.Enter(m_lockObject);

                RenewLog();

                DateTime now = DateTime.Now;
                logMsg = string.Format("{0}\t{1} : {2}", now,
                                                                                functionName,
                                                                                msg);
                m_trace.TraceEvent(TraceEventType.Warning, 0, logMsg);
            }
            catch (Exception ex)
            {
                return logMsg;
            }
            finally
            {
                Monitor.Exit(m_lockObject);
            }

            return logMsg;
        }

        /// <summary>
        /// Logged at Warning level, with the same layout as the job WriteInfo.
        /// </summary>
        public string WriteWarning(string functionName,
                                     SMJob job,
                                     string msg)
        {
            string logMsg = string.Empty;
            try
            {
                Monitor.Enter(m_lockObject);

                RenewLog();

                // The values are passed directly as format arguments; their order must match
                // placeholders {0} to {6}.
                logMsg = string.Format("{0}\t{1} : {2:G} Job Object JobID={3} JobStatus={4} Backup={5}, Message={6}",
                    DateTime.Now, functionName, job.JobType, job.JobID, SMJobDetailedStatus.StatusName(job.JobStatus), job.BackupName, msg);
                m_trace.TraceEvent(TraceEventType.Warning, 0, logMsg);
            }
            catch (Exception ex)
            {
                return logMsg;
            }
            finally
            {
                Monitor.Exit(m_lockObject);
            }

            return logMsg;
        }

        /// <summary>
        /// Error-level line with the job layout and a message.
        /// </summary>
        public string WriteError(string functionName,
                                     SMJob job,
                                     string msg)
        {
            string logMsg = string.Empty;
            try
            {
                Monitor.Enter(m_lockObject);

                RenewLog();

                object[] objArray = new object[7];
                DateTime now = DateTime.Now;
                objArray[0] = now;
                objArray[1] = functionName;
                objArray[2] = job.JobType;
                objArray[3] = job.JobID;
                objArray[4] = SMJobDetailedStatus.StatusName(job.JobStatus);
                objArray[5] = job.BackupName;
                objArray[6] = msg;
                logMsg = string.Format("{0}\t{1} : {2:G} Job Object JobID={3} JobStatus={4} Backup={5}, Message={6}", objArray);
                m_trace.TraceEvent(TraceEventType.Error, 0, logMsg); ;
            }
            catch (Exception ex)
            {
                return logMsg;
            }
            finally
            {
                Monitor.Exit(m_lockObject);
            }

            return logMsg;
        }

        /// <summary>
        /// Error-level plain line without job details.
        /// </summary>
        public string WriteError(string functionName,
                                     string msg)
        {
            string logMsg = string.Empty;
            try
            {
                Monitor.Enter(m_lockObject);

                RenewLog();

                DateTime now = DateTime.Now;
                logMsg = string.Format("{0}\t{1} : {2}", now,
                                                                                functionName,
                                                                                msg);
                m_trace.TraceEvent(TraceEventType.Error, 0, logMsg);
            }
            catch (Exception ex)
            {
                return logMsg;
            }
            finally
            {
                Monitor.Exit(m_lockObject);
            }

            return logMsg;
        }

        /// <summary>
        /// Critical level, the most severe event type, using the job layout with a text message.
        /// </summary>
        public string WriteException(string functionName,
                                            SMJob job,
                                            string message)
        {
            string logMsg = string.Empty;
            try
            {
                Monitor.Enter(m_lockObject);

                RenewLog();

                object[] objArray = new object[7];
                DateTime now = DateTime.Now;
                objArray[0] = now;
                objArray[1] = functionName;
                objArray[2] = job.JobType;
                objArray[3] = job.JobID;
                objArray[4] = SMJobDetailedStatus.StatusName(job.JobStatus);
                objArray[5] = job.BackupName;
                objArray[6] = message;
                logMsg = string.Format("{0}\t{1} : {2:G} Job Object JobID={3} JobStatus={4} Backup={5}, Message={6}", objArray);
                m_trace.TraceEvent(TraceEventType.Critical, 0, logMsg); 
            }
            catch (Exception ex)
            {
                return logMsg;
            }
            finally
            {
                Monitor.Exit(m_lockObject);
            }

            return logMsg;
        }

        /// <summary>
        /// Critical level. Slot 6 holds e.ToString(), which carries the type name, message and
        /// stack trace, and slot 7 repeats e.Message. A null e throws here, and the method returns
        /// an empty string.
        /// </summary>
        public string WriteException(string functionName,
                                            SMJob job,
                                            Exception e)
        {
            string logMsg = string.Empty;
            try
            {
                Monitor.Enter(m_lockObject);

                RenewLog();

                object[] objArray = new object[8];
                DateTime now = DateTime.Now;
                objArray[0] = now;
                objArray[1] = functionName;
                objArray[2] = job.JobType;
                objArray[3] = job.JobID;
                objArray[4] = SMJobDetailedStatus.StatusName(job.JobStatus);
                objArray[5] = job.BackupName;
                objArray[6] = e.ToString();
                objArray[7] = e.Message;
                logMsg = string.Format("{0}\t{1} : {2:G} Job Object JobID={3} JobStatus={4} Backup={5}, Exception Type={6}, Message={7}", objArray);
                m_trace.TraceEvent(TraceEventType.Critical, 0, logMsg); 
            }
            catch (Exception ex)
            {
                return logMsg;
            }
            finally
            {
                Monitor.Exit(m_lockObject);
            }

            return logMsg;
        }

        /// <summary>
        /// Critical level without job details: the full exception text, a space, then its message.
        /// </summary>
        public string WriteException(string functionName,
                                           Exception e)
        {
            string logMsg = string.Empty;
            try
            {
                Monitor.Enter(m_lockObject);

                RenewLog();

                object[] objArray = new object[4];
                DateTime now = DateTime.Now;
                objArray[0] = now;
                objArray[1] = functionName;
                objArray[2] = e.ToString();
                objArray[3] = e.Message;
                logMsg = string.Format("{0}\t{1} : {2} {3}", objArray);
                m_trace.TraceEvent(TraceEventType.Critical, 0, logMsg);
            }
            catch (Exception ex)
            {
                return logMsg;
            }
            finally
            {
                Monitor.Exit(m_lockObject);
            }

            return logMsg;
        }

        /// <summary>
        /// Critical level for a failure described only by text.
        /// </summary>
        public string WriteException(string functionName,
                                           string message)
        {
            string logMsg = string.Empty;
            try
            {
                Monitor.Enter(m_lockObject);

                RenewLog();

                DateTime now = DateTime.Now;
                logMsg = string.Format("{0}\t{1} : {2}", now,
                                                                                functionName,
                                                                                message);
                m_trace.TraceEvent(TraceEventType.Critical, 0, logMsg);
            }
            catch (Exception ex)
            {
                return logMsg;
            }
            finally
            {
                Monitor.Exit(m_lockObject);
            }

            return logMsg;
        }

        /// <summary>
        /// Logs at Information level the identity a job runs under. A null identity returns an
        /// empty string without taking the lock or checking rotation.
        /// </summary>
        public string WriteIdentity(string functionName,
                                           SMJob job,
                                           IIdentity identity)
        {
            object[] objArray;
            WindowsIdentity identityWinodws = null;
            if (identity == null) return string.Empty;
            
            string logMsg = string.Empty;
            try
            {
                Monitor.Enter(m_lockObject);

                RenewLog();

                // Exact type match: only a WindowsIdentity itself gets the detailed fields. Any
                // other IIdentity, including a type derived from WindowsIdentity, gets the short
                // form with name, authentication type and authenticated flag.
                if (identity.GetType().Equals(typeof(WindowsIdentity)))
                {
                    identityWinodws = (WindowsIdentity)identity;
                    objArray = new object[11];
                    DateTime now = DateTime.Now;
                    objArray[0] = now;
                    objArray[1] = functionName;
                    // The job ID comes before the job type here, the reverse of their order in the
                    // job layout of the Write methods.
                    objArray[2] = job.JobID;
                    objArray[3] = job.JobType;
                    objArray[4] = identityWinodws.Name;
                    objArray[5] = identityWinodws.AuthenticationType;
                    objArray[6] = identityWinodws.IsAuthenticated;
                    objArray[7] = identityWinodws.ImpersonationLevel;
                    objArray[8] = identityWinodws.IsAnonymous;
                    objArray[9] = identityWinodws.IsGuest;
                    objArray[10] = identityWinodws.IsSystem;
                    logMsg = string.Format("{0}\t{1} : [Windows Identity] JobID={2}, JobType={3}, Name={4}, AuthenticationType={5}, IsAuthenticated={6}, ImpersonationLevel={7}, IsAnonymous={8}, IsGuest={9}, IsSystem={10}.", objArray);
                }
                else
                {
                    objArray = new object[7];
                    DateTime now2 = DateTime.Now;
                    objArray[0] = now2;
                    objArray[1] = functionName;
                    objArray[2] = job.JobID;
                    objArray[3] = job.JobType;
                    objArray[4] = identity.Name;
                    objArray[5] = identity.AuthenticationType;
                    objArray[6] = identity.IsAuthenticated;
                    logMsg = string.Format("{0}\t{1} : [Identity] JobID={2}, JobType={3}, Name={4}, AuthenticationType={5}, IsAuthenticated={6}.", objArray);
                }

                m_trace.TraceInformation(logMsg);
            }
            catch (Exception ex)
            {
                return logMsg;
            }
            finally
            {
                Monitor.Exit(m_lockObject);
            }

            return logMsg;
        }
        /// <summary>
        /// Same as the job form of WriteIdentity, without the JobID and JobType fields.
        /// </summary>
        public string WriteIdentity(string functionName,
                                            IIdentity identity)
        {
            object[] objArray;
            WindowsIdentity identityWinodws = null;
            if (identity == null) return string.Empty;

            string logMsg = string.Empty;
            try
            {
                Monitor.Enter(m_lockObject);

                RenewLog();

                if (identity.GetType().Equals(typeof(WindowsIdentity)))
                {
                    identityWinodws = (WindowsIdentity)identity;
                    objArray = new object[9];
                    DateTime now = DateTime.Now;
                    objArray[0] = now;
                    objArray[1] = functionName;
                    objArray[2] = identityWinodws.Name;
                    objArray[3] = identityWinodws.AuthenticationType;
                    objArray[4] = identityWinodws.IsAuthenticated;
                    objArray[5] = identityWinodws.ImpersonationLevel;
                    objArray[6] = identityWinodws.IsAnonymous;
                    objArray[7] = identityWinodws.IsGuest;
                    objArray[8] = identityWinodws.IsSystem;
                    logMsg = string.Format("{0}\t{1} : [Windows Identity] Name={2}, AuthenticationType={3}, IsAuthenticated={4}, ImpersonationLevel={5}, IsAnonymous={6}, IsGuest={7}, IsSystem={8}.", objArray);
                }
                else
                {
                    objArray = new object[5];
                    DateTime now2 = DateTime.Now;
                    objArray[0] = now2;
                    objArray[1] = functionName;
                    objArray[2] = identity.Name;
                    objArray[3] = identity.AuthenticationType;
                    objArray[4] = identity.IsAuthenticated;
                    logMsg = string.Format("{0}\t{1} : [Identity] Name={2}, AuthenticationType={3}, IsAuthenticated={4}.", objArray);
                }

                m_trace.TraceInformation(logMsg);
            }
            catch (Exception ex)
            {
                return logMsg;
            }
            finally
            {
                Monitor.Exit(m_lockObject);
            }

            return logMsg;
        }

        /// <summary>
        /// Setting it also recomputes the byte limit; for example, 10 gives 10,000,000 bytes. The
        /// new limit applies at the next size check.
        /// </summary>
        public int LogSize
        {
            get
            {
                return m_logSize;
            }
            set
            {
                m_logSize = value;
                m_logSizeInBytes = m_logSize * 1000000;
            }
        }

        /// <summary>
        /// In seconds. A new value is used at the next RenewLog call, measured from the last check
        /// time.
        /// </summary>
        public int MonitorLogSizeTimeInterval
        {
            get
            {
                return m_monitorLogSizeTimeInterval;
            }
            set
            {
                m_monitorLogSizeTimeInterval = value;
            }
        }

        /// <summary>
        /// Read at rotation time; 0 deletes every matching archive, including the one just created.
        /// </summary>
        public int NumKeptLogFiles
        {
            get
            {
                return m_numKeptLogFiles;
            }
            set
            {
                m_numKeptLogFiles = value;
            }
        }

    }
}
