using System;

namespace SMEPSSnapin
{
    /// <summary>
    /// One backup snapshot as delete-backup shows it before deleting: the snapshot, its storage
    /// group, the LUNs it covers and the snapshot of the log/SnapInfo LUN.
    /// </summary>
    public class SMESnapShot
    {
        private string snapShotName = string.Empty;
        private string storageGroup = string.Empty;
        private string luns = string.Empty;
        private string logOrSnapInfoLUN = string.Empty;
        private string logOrSnapInfoSnapShot = string.Empty;

        public string SnapShotName
        {
            get { return snapShotName; }
            set { snapShotName = value; }
        }

        public string StorageGroup
        {
            get { return storageGroup; }
            set { storageGroup = value; }
        }

        public string LUNs
        {
            get { return luns; }
            set { luns = value; }
        }

        public string Log_or_SnapInfo_LUN
        {
            get { return logOrSnapInfoLUN; }
            set { logOrSnapInfoLUN = value; }
        }

        public string Log_or_SnapInfo_SnapShot
        {
            get { return logOrSnapInfoSnapShot; }
            set { logOrSnapInfoSnapShot = value; }
        }
    }

    /// <summary>
    /// Another storage group's backup that shares the snapshot shown by SMESnapShot, so deleting
    /// the snapshot deletes it too.
    /// </summary>
    public class SMESharedBackup
    {
        private string storageGroup = string.Empty;
        private string lun = string.Empty;
        private string snapInfoPath = string.Empty;
        private string logDisk = string.Empty;

        public string StorageGroup
        {
            get { return storageGroup; }
            set { storageGroup = value; }
        }

        public string LUN
        {
            get { return lun; }
            set { lun = value; }
        }

        public string SnapInfoPath
        {
            get { return snapInfoPath; }
            set { snapInfoPath = value; }
        }

        public string LogDisk
        {
            get { return logDisk; }
            set { logDisk = value; }
        }
    }
}
