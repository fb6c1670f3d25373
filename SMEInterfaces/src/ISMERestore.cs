using System;

namespace SMEInterfaces
{
    /// <summary>
    /// Contract for restoring storage groups from backup sets. As with the other interfaces, the
    /// int result is the only success signal, and out values should be treated as unset when it
    /// reports an error. CheckRestoreFreeSpace reports sizes in MB. When bSameLog is true, the log
    /// figure covers both the log and SIF paths, so callers must not add a separate SIF figure on
    /// top of it. GetSnapInfoPathsForRestore and GetSnapInfoPathsForRestoreFromArchive fill the
    /// same SmeBackupSnapshotDirInfo shape. They differ in what they take in: the first takes an
    /// archive flag, the second takes a folder and an optional server-name check. DismountSnapshot
    /// and GetRSGName are documented as obsolete, so new code should not depend on them.
    /// </summary>
    public interface ISMERestore
    {
        /// <summary>
        /// Submits restore request to backup engine.
        /// </summary>
        /// <param name="restoreIn">Information about the backup set and storage group to restore from.</param>
        /// <returns>Return Ok if successful; otherwise returns error condition.</returns>
        int Restore(SmeRestoreStorageGroupInfo restoreIn);

        /// <summary>
        /// Determins if there is enough free space on the temporary, transaction log and
        /// SIF volumes. 
        /// The temporary volume holds all the database stream files, the transaction
        /// log  volume all the transaction logs and the SIF volume all the SIF files.
        /// </summary>
        /// <param name="strTemp">The temporary volume path (i.e. "X:\\SMEFileResotreTemp").</param>
        /// <param name="strLogPath">The transaction log volume path (i.e. "Y:\\SnapInfo\\SGName").</param>
        /// <param name="strSIFPath">The SIF volume path (i.e. "Y:\\SnapInfo\\SGName\\Snapshot_XXXX").</param>
        /// <param name="lTempFree">Free space on the temporary volume in MB used for streaming the database files.</param>
        /// <param name="ulLogFree">Free space on the transaction log volume in MB used for streaming the transaction logs.</param>
        /// <param name="bSameLog">Set to true when the SIF and transaction log volume are identical.
        /// In this case lLogFree is valid and lSIFFree is not. 
        /// For convinience reasons the free space on both paths is returned in the lLogFree</param>
        /// <returns>S_OK when the query succeeds, an error code otherwise.</returns>
        int CheckRestoreFreeSpace(
              string strTemp
            , string strLogPath
            , string strSIFPath
            , out ulong lTempFree
            , out ulong ulLogFree
            , out bool bSameLog);

        /// <summary>
        /// Identify the transaction log volume root path that contains Snapshot directory, then return
        /// full physical path to the volume that holds all the SIF files for Exchange server's
        /// storage group.
        /// </summary>
        /// <param name="strServer">(in) Exchange server name.</param>
        /// <param name="snapDirInfo">(out) backup set information including path to the SIF volume root
        /// directory (SnapWhereStored,SnapWhereStoredPhysicalPath), path to the SnapInfo
        /// directory (if any) on the transaction log volume (SnapWhereStoredLogsUsed,
        /// SnapWhereStoredLogsUsedPhysicalPath), flag that specifies whether the  Snapshot
        /// directory is on a junction point (bOnJunctionPoint), flag that indicates whether the
        /// SIF volume is the same as the transaction log volume (bStoredOnLogVol), number of 
        /// backup sets that can be restored (iSnapshotCount), and list of backup set names
        /// (pszSnapsToStored).</param>
        /// <param name="strSIFDir">(in) SIF directory name that corresponds to a storage group to be restored.</param>
        /// <param name="bArcMode">(in) true-Find backup sets that are archived; otherwise non-archived one.</param>
        /// <returns>Return Ok if successful; otherwise error code.</returns>
        int GetSnapInfoPathsForRestore(
              string strServer
            , out SmeBackupSnapshotDirInfo snapDirInfo
            , string strSIFDir
            , bool bArcMode
            );

        /// <summary>
        /// Identify the transaction log volume root path that contains Snapshot directory, then
        /// return full physical path to the volume that holds all the SIF files for Exchange server
        /// storage group.
        /// </summary>
        /// <param name="strServer">(in) Exchange server.</param>
        /// <param name="strSnapInfoFolder">(in) SIF's containing directory. Same as strSIFDir (see above).</param>
        /// <param name="snapDirInfo">(out) backup set information including path to the SIF volume root
        /// directory (SnapWhereStored,SnapWhereStoredPhysicalPath), path to the SnapInfo
        /// directory (if any) on the transaction log volume (SnapWhereStoredLogsUsed,
        /// SnapWhereStoredLogsUsedPhysicalPath), flag that specifies whether the  Snapshot
        /// directory is on a junction point (bOnJunctionPoint), flag that indicates whether the
        /// SIF volume is the same as the transaction log volume (bStoredOnLogVol), number of
        /// backup sets that can be restored (iSnapshotCount), and list of backup set names
        /// (pszSnapsToStored).</param>
        /// <param name="bCheckServerName">(in) True - Also compares server names and fails if they don't agree.
        /// False - Neglect the server name during the compare.</param>
        /// <returns>Return Ok if successful; otherwise error code.</returns>
        int GetSnapInfoPathsForRestoreFromArchive(
              string strServer
            , string strSnapInfoFolder
            , out SmeBackupSnapshotDirInfo snapDirInfo
            , bool bCheckServerName
            );

        /// <summary>
        /// Queries DataFabric Manager server for all backup sets (Snapshots) of specified Exchange
        /// server. Set pSnapshotInfo to NULL to have the routine return just the number of backup
        /// sets.
        /// </summary>
        /// <param name="strServer">(in) Name of Exchange server.</param>
        /// <param name="pSnapshotInfo">(out) If zero then just query the number of backup sets, otherwise
        /// query backup set info. DataFabric Manager server.</param>
        /// <param name="bForHasselblad1Version">(in) true-Don't filter out snap without metadata for Hasselblad1 code</param>
        /// <returns>Return Ok if successful; otherwise returns error condition.</returns>
        int GetAllSmeSnapshots(
              string strServer
            , out SmeSnapshotInfo pSnapshotInfo
            , bool bForHasselblad1Version
            );

        /// <summary>
        /// Unmounts snapshot at the specified mount point. Special processing for SME restore
        /// to unmount a set of Sme mounts.
        ///
        /// THIS FUNCTION IS OBSOLETE.
        /// </summary>
        /// <param name="strMount">(in) Path where the snapshot is mounted.</param>
        /// <param name="strSnapshotName">(in) backup set (Snapshot) name, used only when more
        /// than one backup set is mounted to strMount</param>
        /// <returns>Return Ok if successful; otherwise returns error condition.</returns>
        int DismountSnapshot(string strMount, string strSnapshotName);

        /// <summary>
        /// Returns the Recovery Storage Group's name.
        ///
        /// THIS FUNCTION IS OBSOLETE.
        /// </summary>
        /// <param name="strServer">(in) Name of Exchange server.</param>
        /// <param name="nExchVersionNum">(in) The Exchange Version number.
        /// This HAS to have a valid value. For example, this has same values as
        /// what you get from GetExchangeVersion().</param>
        /// <param name="bstrRSGName">(out) Recovery storage group's name.</param>
        /// <returns>Return Ok if able to identify a directory on the specified Exchange server that can
        /// serve as RSG. Otherwise returns error condition.</returns>
        int GetRSGName(string strServer, uint nExchVersionNum, out string bstrRSGName);
    }
}
