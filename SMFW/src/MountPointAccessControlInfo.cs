using System;
using System.Threading;
using SmCommonData;

namespace SMFW
{
    using System.Collections.Generic;

    /// <summary>
    /// Per-mount-point state. It tracks the new backup and the deferred verification backups that
    /// share the same mount point.
    /// </summary>
    public class MountPointAccessControlInfo
    {
        public string MountPoint;
        public string NewBackup;
        public List<string> DeferredVerificationBackups; // deferred verification backups that uses same mount point as NewBackup

        public eStatusFlexClone FlexCloneStatus; // FlexClone for this mounted backup
        /// <summary>
        /// The event is created signaled: no full backup holds a new mount point until one registers.
        /// </summary>
        public ManualResetEvent BackupIdleEvent;

        public MountPointAccessControlInfo(string mountPoint)
        {
            string Func = "SMFW::MountPointAccessControlInfo::MountPointAccessControlInfo";

            MountPoint = mountPoint;
            NewBackup = string.Empty;
            DeferredVerificationBackups = new List<string>();
            BackupIdleEvent = new ManualResetEvent(true);
        }

        public MountPointAccessControlInfo()
        {
            string Func = "SMFW::MountPointAccessControlInfo::MountPointAccessControlInfo";
            MountPoint = string.Empty;
            NewBackup = string.Empty;
            DeferredVerificationBackups = new List<string>();
            BackupIdleEvent = new ManualResetEvent(true);
        }
    }
}
