/*
 * Tracks, per mount point, whether a full backup or deferred verifications may use it, so that the
 * two do not overlap on the same mount point. UpdateServerMountPointInfo rebuilds the entry list
 * from the clone status that SnapDriveProvisionClient reports for the given mount points, and the
 * register and unregister methods then claim and release entries. A full backup claims a mount
 * point by resetting its BackupIdleEvent and recording NewBackup, and unregistering sets the event
 * again. Verifications are tracked as backup names in DeferredVerificationBackups. The list and
 * the entries' fields are changed only while m_lockObject is held, and
 * GetMountPointAccessControlInfo relies on its caller holding that lock.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using SmCommonData;

namespace SMFW
{
    public class MountPointAccessControl
    {
        /// <summary>
        /// Guards the entry list and the entries' fields. Each public method takes it with
        /// Monitor.Enter or lock before touching them.
        /// </summary>
        private object m_lockObject;
        /// <summary>
        /// One entry per known mount point, found by exact string match in
        /// GetMountPointAccessControlInfo. Only UpdateServerMountPointInfo adds or removes entries.
        /// </summary>
        private List<MountPointAccessControlInfo> m_mountPointAccessControlInfoList;
        /// <summary>
        /// Receives info and exception traces from every method. It is never null after either
        /// constructor.
        /// </summary>
        protected JobMgrTrace m_trace;
        /// <summary>
        /// Holds the last status array returned by GetMultiVolumesFlexCloneStatus. It is
        /// overwritten on every UpdateServerMountPointInfo call and stays null until the first one.
        /// </summary>
        protected MountFlexCloneInfoResponse[] m_flexCloneInfoList;

        #region Constructor

        /// <summary>
        /// Takes the caller's trace object and rejects null, because every method writes to
        /// m_trace.
        /// </summary>
        public MountPointAccessControl(JobMgrTrace trace)
        {
            string method = null;
            method = "SMFW::MountPointAccessControl::MountPointAccessControl";

            if (trace == null)
            {
                throw new ArgumentNullException("trace");
            }

            this.m_lockObject = new object();
            this.m_mountPointAccessControlInfoList = new List<MountPointAccessControlInfo>();

            this.m_trace = trace;
        }

        /// <summary>
        /// Does the same set-up as the other constructor, but creates its own JobMgrTrace.
        /// </summary>
        public MountPointAccessControl()
        {
            string method = null;
            method = "SMFW::MountPointAccessControl::MountPointAccessControl";

            this.m_lockObject = new object();
            this.m_mountPointAccessControlInfoList = new List<MountPointAccessControlInfo>();

            this.m_trace = new JobMgrTrace();
        }

        #endregion

        /// <summary>
        /// Syncs the entry list with the mount points the provisioning client reports. An entry for
        /// a mount point that is no longer reported is dropped only when it is idle, meaning its
        /// event is set and it has no deferred verifications. A busy entry is kept but marked
        /// InvalidMountPoint, so both register methods refuse it until a later update removes it or
        /// reports it again. Reported mount points get their status refreshed or a new entry. Any
        /// failure is traced and rethrown, wrapped in a plain Exception.
        /// </summary>
        public void UpdateServerMountPointInfo(String[] mountPoints)
        {
            string method = null;
            string message = null;
            MountPointAccessControlInfo mountPointAccessControlInfo = null;
            List<string> mountPointsNeedToRemove = null;
            MountFlexCloneInfoResponse[] flexCloneInfoList = null;
            MountFlexCloneInfoResponse flexCloneInfo = null;
            MountPointAccessControlInfo mountPointAccessControlInfoToRemove = null;
            SnapDriveProvisionClient sdClient = null;
            mountPointAccessControlInfo = null;
            Exception ex = null;

            method = "SMFW::MountPointAccessControl::UpdateServerMountPointInfo";

            // A new client is created on every call.
            sdClient = new SnapDriveProvisionClient();

            try
            {
                m_trace.WriteInfo(method, "");

                Monitor.Enter(m_lockObject);

                // The client query runs while the lock is held, so register and unregister calls
                // block until the whole update finishes.
                this.m_flexCloneInfoList = sdClient.GetMultiVolumesFlexCloneStatus(mountPoints);

                mountPointsNeedToRemove = new List<string>();

                // Stale keys keep their stored name and are removed below by upper-cased
                // comparison, so that matching ignores case. GetMountPointAccessControlInfo
                // compares exactly, so the later lookup of these keys finds the stored entries.
                foreach (MountPointAccessControlInfo accessControlInfo in m_mountPointAccessControlInfoList)
                {
                    mountPointsNeedToRemove.Add(accessControlInfo.MountPoint);
                }

                foreach (MountFlexCloneInfoResponse flexCloneInfoItem in this.m_flexCloneInfoList)
                {
                    // Example: with stored keys E:\Data and F:\Logs and a reported e:\data, only
                    // F:\Logs is left to remove.
                    mountPointsNeedToRemove.RemoveAll(name => name.ToUpper() == flexCloneInfoItem.MountPoint.ToUpper());
                }

                foreach (string mountPoint in mountPointsNeedToRemove)
                {
                    mountPointAccessControlInfo = GetMountPointAccessControlInfo(mountPoint);
                    if (mountPointAccessControlInfo != null)
                    {
                        // WaitOne(0) tests the event without blocking; true means no full backup
                        // holds the mount point. The entry may go only if that is true and its
                        // verification list is also empty.
                        if (true == mountPointAccessControlInfo.BackupIdleEvent.WaitOne(0, false)
                            && mountPointAccessControlInfo.DeferredVerificationBackups.Count == 0)
                        {
                            m_mountPointAccessControlInfoList.Remove(mountPointAccessControlInfo);
                        }
                        else
                        {
                            // The entry is kept so the backup or the verifications in flight can
                            // still unregister. This status blocks any new registrations.
                            mountPointAccessControlInfo.FlexCloneStatus = eStatusFlexClone.InvalidMountPoint;
                        }
                    }
                }

                foreach (MountFlexCloneInfoResponse flexCloneInfoItem in this.m_flexCloneInfoList)
                {
                    // On a hit only the status is refreshed, so an existing entry keeps its
                    // NewBackup, its event state and its verification list.
                    mountPointAccessControlInfo = GetMountPointAccessControlInfo(flexCloneInfoItem.MountPoint);

                    if (mountPointAccessControlInfo != null)
                    {
                        mountPointAccessControlInfo.FlexCloneStatus = flexCloneInfoItem.FlexCloneStatus;
                    }
                    else
                    {
                        // A new entry starts with the info type's own defaults, and the reported
                        // clone status is copied onto it before it is added.
                        mountPointAccessControlInfo = new MountPointAccessControlInfo(flexCloneInfoItem.MountPoint);
                        mountPointAccessControlInfo.FlexCloneStatus = flexCloneInfoItem.FlexCloneStatus;
                        m_mountPointAccessControlInfoList.Add(mountPointAccessControlInfo);
                    }
                }
            }
            catch (Exception e)
            {
                ex = e;
                // ex.ToString() already contains the type, message and stack trace. The wrapped
                // exception keeps the original as InnerException.
                message = string.Format("Exception {0} occurred with message {1} in component {2}", ex.ToString(), ex.Message, method);
                m_trace.WriteException(method, message);
                throw new Exception(message, e);
            }
            finally
            {
                // Releases the lock on both the normal path and the exception path.
                Monitor.Exit(m_lockObject);
            }
        }

        /// <summary>
        /// Tries to claim a mount point for a full backup, without waiting, and marshals the bool
        /// as one byte. It returns false when no entry exists, when the status is
        /// InvalidMountPoint, when verifications are pending and the status is not Noneclone, or
        /// when another full backup holds the mount point. Otherwise it resets BackupIdleEvent and
        /// records backupName as NewBackup. The reason is written into message only when the caller
        /// passes a non-null string.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool RegisterMountPointForBackup(string backupName, string mountPoint, ref string message)
        {
            string method = null;
            method = "SMFW::MountPointAccessControl::RegisterMountPointForBackup";
            MountPointAccessControlInfo mountPointAccessControlInfo = null;

            mountPointAccessControlInfo = null;
            string log = null;

            Exception ex = null;

            try
            {
                log = string.Format("backupName={0}, mountPoint={1}",
                    backupName,
                    mountPoint);

                m_trace.WriteInfo(method, log);

                Monitor.Enter(m_lockObject);

                // The lookup throws on a null mountPoint, and the catch below wraps that and
                // rethrows it.
                mountPointAccessControlInfo = GetMountPointAccessControlInfo(mountPoint);

                if (mountPointAccessControlInfo == null)
                {
                    if (message != null)
                    {
                        message = string.Format("No access control information for mount point : {0}", mountPoint);
                    }
                    return false;
                }

                // Registration is rejected when the status equals InvalidMountPoint. Any other
                // status passes this check.
                if (mountPointAccessControlInfo.FlexCloneStatus == eStatusFlexClone.InvalidMountPoint)
                {
                    if (message != null)
                    {
                        message = string.Format("Mount point [{0}] could not be registered for full backup operation because of the invalid FlexClone status : {1:G}.",
                            mountPoint,
                            mountPointAccessControlInfo.FlexCloneStatus);
                    }
                    return false;
                }

                // When the status is Noneclone, a full backup may start even while verifications
                // are queued.
                if (mountPointAccessControlInfo.DeferredVerificationBackups.Count > 0
                    && mountPointAccessControlInfo.FlexCloneStatus != eStatusFlexClone.Noneclone)
                {
                    if (message != null)
                    {
                        message = string.Format("SnapManager is verifying the following backups in mount point {0} :",
                            mountPoint);

                        // Example: pending B1 and B2 give the text ending in "mount point M :B1,
                        // B2". The separator goes only between names.
                        for (int index = 0; index < mountPointAccessControlInfo.DeferredVerificationBackups.Count; index++)
                        {
                            message += mountPointAccessControlInfo.DeferredVerificationBackups[index];

                            if ((index + 1) < mountPointAccessControlInfo.DeferredVerificationBackups.Count)
                            {
                                message += ", ";
                            }
                        }
                    }
                    return false;
                }

                // A non-signaled event means a full backup registered earlier has not yet
                // unregistered.
                if (mountPointAccessControlInfo.BackupIdleEvent.WaitOne(0, false) == false)
                {
                    if (message != null)
                    {
                        message = string.Format("SnapManager is creating full backup on mount point {0}",
                            mountPointAccessControlInfo.MountPoint);
                    }
                    return false;
                }
                else
                {
                    // Resetting the event is the claim. Until UnregisterMountPointForBackup or
                    // UnregisterAllMountPointsForBackup sets it again, later backup registrations
                    // fail and verification registrations on mount points whose status is not
                    // Noneclone wait.
                    mountPointAccessControlInfo.BackupIdleEvent.Reset();
                    mountPointAccessControlInfo.NewBackup = backupName;
                }
            }
            catch (Exception e)
            {
                ex = e;
                log = string.Format("Exception {0} occurred with message {1} in component {2}", ex.ToString(), ex.Message, method);
                m_trace.WriteException(method, log);
                throw new Exception(log, e);
            }
            finally
            {
                Monitor.Exit(m_lockObject);
            }

            // Reached only after the claim succeeds. The early returns above still pass through
            // finally, so the lock is released.
            return true;
        }

        /// <summary>
        /// Releases the claim made by RegisterMountPointForBackup. A null or empty argument throws
        /// ArgumentException before the lock is taken. An unknown mount point, or a backup name
        /// that differs from NewBackup when case is ignored, throws InvalidOperationException,
        /// which the catch wraps in a plain Exception.
        /// </summary>
        public void UnregisterMountPointForBackup(string backupName, string mountPoint)
        {
            string method = null;
            method = "SMFW::MountPointAccessControl::UnregisterMountPointForBackup";
            MountPointAccessControlInfo mountPointAccessControlInfo = null;

            string log = null;
            Exception ex = null;

            mountPointAccessControlInfo = null;

            if (backupName == null ||
                (backupName != null && backupName.Length == 0) ||
                mountPoint == null ||
                mountPoint != null && mountPoint.Length == 0)
            {
                throw new ArgumentException("Missing input parameters", "backupName, mountPoint");
            }

            try
            {
                log = string.Format("backupName={0}, mountPoint={1}", backupName, mountPoint);

                m_trace.WriteInfo(method, log);

                Monitor.Enter(m_lockObject);

                mountPointAccessControlInfo = GetMountPointAccessControlInfo(mountPoint);

                if (mountPointAccessControlInfo == null)
                {
                    log = string.Format("No access control information for mount point : {0}", mountPoint);
                    throw new InvalidOperationException(log);
                }

                // The comparison ignores case, so Full_1 releases a claim made as FULL_1.
                if (mountPointAccessControlInfo.NewBackup.ToUpper().Equals(backupName.ToUpper()) == false)
                {
                    log = string.Format("Backup [{0}] is not the original backup registered for full backup operation on mount point {1}.",
                        backupName,
                        mountPointAccessControlInfo.MountPoint);

                    throw new InvalidOperationException(log);
                }

                // Clearing NewBackup and setting the event return the entry to idle. This Set also
                // wakes a verification waiting in RegisterMountPointForVerification.
                mountPointAccessControlInfo.NewBackup = string.Empty;
                mountPointAccessControlInfo.BackupIdleEvent.Set();
            }
            catch (Exception e)
            {
                ex = e;
                log = string.Format("Exception {0} occurred with message {1} in component {2}", ex.ToString(), ex.Message, method);
                m_trace.WriteException(method, log);
                throw new Exception(log, e);
            }
            finally
            {
                Monitor.Exit(m_lockObject);
            }
        }

        /// <summary>
        /// Releases every mount point whose NewBackup equals backupName, comparing with case. Only
        /// the event is set and NewBackup keeps the name. Finding no matching entry is not an
        /// error.
        /// </summary>
        public void UnregisterAllMountPointsForBackup(string backupName)
        {
            string method = null;
            MountPointAccessControlInfo mountPointAccessControlInfo = null;

            method = "SMFW::MountPointAccessControl::UnregisterAllMountPointsForBackup";
            string log = null;
            Exception ex = null;

            try
            {
                log = string.Format("backupName={0}", backupName);

                m_trace.WriteInfo(method, log);

                Monitor.Enter(m_lockObject);

                foreach (MountPointAccessControlInfo accessControlInfo in m_mountPointAccessControlInfoList)
                {
                    if (accessControlInfo.NewBackup.Equals(backupName) == true)
                    {
                        // Setting an event that is already set changes nothing.
                        accessControlInfo.BackupIdleEvent.Set();
                    }
                }
            }
            catch (Exception e)
            {
                ex = e;
                log = string.Format("Exception {0} occurred with message {1} in component {2}", ex.ToString(), ex.Message, method);
                m_trace.WriteException(method, log);
                throw new Exception(log, e);
            }
            finally
            {
                Monitor.Exit(m_lockObject);
            }
        }

        /// <summary>
        /// Queues backupName as a deferred verification on the mount point and returns true. When a
        /// full backup holds a mount point whose status is not Noneclone, it waits first. A missing
        /// entry or an InvalidMountPoint status returns false at once. waitTimeout is the WaitOne
        /// timeout in milliseconds, and -1 waits without limit. On timeout it returns false and
        /// sets message, even when the caller passed null.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool RegisterMountPointForVerification(string backupName, string mountPoint, int waitTimeout, ref string message)
        {
            string method = null;
            MountPointAccessControlInfo mountPointAccessControlInfo = null;

            bool returnValue = true;

            method = "SMFW::MountPointAccessControl::RegisterMountPointForVerification";
            mountPointAccessControlInfo = null;

            string log = null;
            Exception ex = null;

            try
            {
                log = string.Format("backupName={0}, mountPoint={1}, waitTimeout={2}",
                    backupName,
                    mountPoint,
                    waitTimeout);

                m_trace.WriteInfo(method, log);

                Monitor.Enter(m_lockObject);

                mountPointAccessControlInfo = GetMountPointAccessControlInfo(mountPoint);

                if (mountPointAccessControlInfo == null)
                {
                    if (message != null)
                    {
                        message = string.Format("No access control information for mount point : {0}", mountPoint);
                    }
                    return false;
                }

                if (mountPointAccessControlInfo.FlexCloneStatus == eStatusFlexClone.InvalidMountPoint)
                {
                    if (message != null)
                    {
                        message = string.Format("Invalid mount point : {0}", mountPoint);
                    }
                    return false;
                }
                // There are three cases. If the event is set, the name is added now. If it is not
                // set and the status is Noneclone, the name is added now without waiting. If it is
                // not set and the status is anything else, control leaves the try and waits below.
                if (mountPointAccessControlInfo.BackupIdleEvent.WaitOne(0, false) == false)
                {
                    if (mountPointAccessControlInfo.FlexCloneStatus == eStatusFlexClone.Noneclone)
                    {
                        mountPointAccessControlInfo.DeferredVerificationBackups.Add(backupName);
                        return true;
                    }
                }
                else
                {
                    mountPointAccessControlInfo.DeferredVerificationBackups.Add(backupName);
                    return true;
                }

            }
            catch (Exception e)
            {
                ex = e;
                log = string.Format("Exception {0} occurred with message {1} in component {2}", ex.ToString(), ex.Message, method);
                m_trace.WriteException(method, log);
                throw new Exception(log, e);
            }
            finally
            {
                Monitor.Exit(m_lockObject);
            }

            // This wait runs after the lock is released so the backup holder can call Unregister.
            // The Add that follows takes the lock again.
            if (mountPointAccessControlInfo.BackupIdleEvent.WaitOne(waitTimeout, false) == true)
            {
                lock (m_lockObject)
                {
                    mountPointAccessControlInfo.DeferredVerificationBackups.Add(backupName);
                }
                returnValue = true;
            }
            else
            {
                message = "Wait Timout";
                returnValue = false;
            }

            return returnValue;
        }

        /// <summary>
        /// Removes backupName from the deferred list of every entry. List.Remove drops only the
        /// first occurrence in each list and ignores a name that is absent, so a name that was
        /// never registered changes nothing.
        /// </summary>
        public void UnregisterMountPointForVerification(string backupName)
        {
            string method = null;
            method = "SMFW::MountPointAccessControl::UnregisterMountPointForVerification";
            MountPointAccessControlInfo mountPointAccessControlInfo = null;
            mountPointAccessControlInfo = null;

            string log = string.Empty;
            Exception ex = null;

            try
            {
                log = string.Format("backupName={0}", backupName);

                m_trace.WriteInfo(method, log);

                Monitor.Enter(m_lockObject);

                foreach (MountPointAccessControlInfo accessControlInfo in this.m_mountPointAccessControlInfoList)
                {
                    accessControlInfo.DeferredVerificationBackups.Remove(backupName);
                }
            }
            catch (Exception e)
            {
                ex = e;
                log = string.Format("Exception {0} occurred with message {1} in component {2}", ex.ToString(), ex.Message, method);
                m_trace.WriteException(method, log);
                throw new Exception(log, e);
            }
            finally
            {
                Monitor.Exit(m_lockObject);
            }

        }

        /// <summary>
        /// Removes backupName from one mount point's deferred list. An unknown mount point throws
        /// InvalidOperationException, which the catch wraps; a name that is absent is ignored. Once
        /// the list is empty and no backup holds the entry, a later UpdateServerMountPointInfo may
        /// drop it if the mount point is no longer reported.
        /// </summary>
        public void UnregisterMountPointForVerification(string backupName, string mountPoint)
        {
            string method = null;
            method = "SMFW::MountPointAccessControl::UnregisterMountPointForVerification";
            MountPointAccessControlInfo mountPointAccessControlInfo = null;

            string log = string.Empty;
            Exception ex = null;

            mountPointAccessControlInfo = null;

            try
            {
                log = string.Format("backupName={0}, mountPoint={1}", backupName, mountPoint);

                m_trace.WriteInfo(method, log);

                Monitor.Enter(m_lockObject);

                mountPointAccessControlInfo = GetMountPointAccessControlInfo(mountPoint);

                if (mountPointAccessControlInfo == null)
                {
                    log = string.Format("No access control information for mount point : {0}", mountPoint);
                    throw new InvalidOperationException(log);
                }

                mountPointAccessControlInfo.DeferredVerificationBackups.Remove(backupName);
            }
            catch (Exception e)
            {
                ex = e;
                log = string.Format("Exception {0} occurred with message {1} in component {2}", ex.ToString(), ex.Message, method);
                m_trace.WriteException(method, log);
                throw new Exception(log, e);
            }
            finally
            {
                Monitor.Exit(m_lockObject);
            }
        }

        /// <summary>
        /// Searches the list in order for the entry whose MountPoint equals mountPoint exactly,
        /// case included, and returns the first match or null. It throws ArgumentException on null.
        /// Callers hold m_lockObject, since nothing else guards the list here.
        /// </summary>
        protected MountPointAccessControlInfo GetMountPointAccessControlInfo(string mountPoint)
        {
            string method = null;
            method = "SMFW::MountPointAccessControl::GetMountPointAccessControlInfo";

            if (mountPoint == null)
            {
                throw new ArgumentException("No input parameter", "mountPoint");
            }

            foreach (MountPointAccessControlInfo accessControlInfo in
                    m_mountPointAccessControlInfoList)
            {
                if (accessControlInfo.MountPoint.Equals(mountPoint) == true)
                {
                    return accessControlInfo;
                }
            }

            return null;

        }
    }
}
