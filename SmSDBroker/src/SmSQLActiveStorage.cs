/*
 * Describes one storage path as a plain record. It holds where the path lives (path, server,
 * volume, storage path, disk ID and serial number), its storage and filer types, and flags for
 * snapshot, mirroring, vault, clone, sharing and disk properties.
 */
namespace SmSDBroker
{
    public class SmSQLActiveStorage
    {
        public string strPath;
        public string strVServerName;
        public string strVolumeName;
        public string wszStoragePath;
        public bool bSnapshot;
        public uint dwOnTapLicense;
        public bool bGaldaLorDisk;
        public bool bHasNTFS;
        public bool bBootOrSystemDisk;
        public bool bVolumeHasMountPoints;
        public bool bShared;
        public bool bIsSnapmirrorSource;
        public bool bSnapMirrorDest;
        public bool bDoesVolumeHaveRWSFiles;
        public bool bFlexCloneEnabled;
        public StorageType eType;
        public bool bSnapVaultPrimary;
        public bool bSnapVaultSecondary;
        public bool bIsFlexClone;
        public int iDiskID;
        public string strDiskSerialNum;
        public FilerType eFilerType;
    }
}
