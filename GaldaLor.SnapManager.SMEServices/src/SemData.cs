/*
 * Declares the enumerations shared by the backup services and the WCF contract ISMEBackup, through
 * which clients request backups, backup progress, and archive and log information. Most of the
 * enums are plain ordinal lists that start at zero, so each member's number depends on its
 * position. Two of them are bit sets whose members are meant to be combined with bitwise OR.
 * Reordering or inserting members changes the numbers that other code and peers see for existing
 * members.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;

namespace GaldaLor.SnapManager.SMEServices {
	/// <summary>
	/// Each section is a distinct bit, so several sections can be combined. CONTROL_FILE_ALL is
	/// 0xFF, the OR of all eight section bits from 0x1 to 0x80, and CONTROL_FILE_NONE (0) selects
	/// no section.
	/// </summary>
	public enum CONTROL_FILE_SECTION {
		[EnumMember]
		CONTROL_FILE_NONE = 0x0,
		[EnumMember]
		CONTROL_FILE_STORAGE = 0x1,
		[EnumMember]
		CONTROL_FILE_NOTIFY = 0x2,
		[EnumMember]
		CONTROL_FILE_VERIFY = 0x4,
		[EnumMember]
		CONTROL_FILE_REPORT = 0x8,
		[EnumMember]
		CONTROL_FILE_BACKUP = 0x10,
		[EnumMember]
		CONTROL_FILE_DEST_VOL = 0x20,
		[EnumMember]
		CONTROL_FILE_SCHE_JOBS = 0x40,
		[EnumMember]
		CONTROL_FILE_MONITOR = 0x80,
		[EnumMember]
		CONTROL_FILE_ALL = 0xFF,
	}

	public enum DataSetCfgCCRNode {
		DataSetCfgBothNodes = 0,
		DataSetCfgActiveNode = 1,
		DataSetCfgPassiveNode = 2,
	}

	public enum EnumBackupType {
		FullBackup = 0,
		CopyBackup = 1,
	}

	/// <summary>
	/// The enum is backed by uint so that high bits such as 1U &lt;&lt; 30 fit. eENABLED is bit 0
	/// and each disable reason is a separate bit, so one value can carry several reasons at once.
	/// </summary>
	public enum EnumDataSetEnabled : uint {
		eUNKNOWN = 0U,
		eENABLED = (1U << 0),
		eDISABLED_DUETO_CONNECTION = (1U << 27),
		eDISABLED_DUETO_DAGACCESS = (1U << 30),
		eDISABLED_DUETO_SECURITY = (1U << 29),
		/// <summary>
		/// Worked value: 0x08000000 | 0x40000000 | 0x20000000 = 0x68000000, so (value &amp;
		/// eDISABLED_ALL) != 0 detects any disable reason.
		/// </summary>
		eDISABLED_ALL = (eDISABLED_DUETO_CONNECTION | eDISABLED_DUETO_DAGACCESS | eDISABLED_DUETO_SECURITY),
	}

	public enum EnumDeleteType {
		DeleteNormal = 0,
		DeleteRestore = (DeleteNormal+1),
		/// <summary>
		/// Takes the next implicit value, 2, after DeleteRestore's 1.
		/// </summary>
		DeleteLogsIfOnly
	}

	public enum EnumE12ServerClusterStatus {
		CLUSTER_ONLINE,
		CLUSTER_PARTIALLY_ONLINE,
		CLUSTER_ONLINE_PENDING,
		CLUSTER_OFFLINE,
		CLUSTER_OFFLINE_PENDING,
		CLUSTER_FAILED
	}

	public enum EnumE12SgReplicaStatus {
		COPYSTATUS_BROKEN,
		COPYSTATUS_SEEDING,
		COPYSTATUS_STOPPED,
		COPYSTATUS_COPYING,
		COPYSTATUS_HEALTHY,
		COPYSTATUS_MOUNTABLE,
		COPYSTATUS_SERVICEDOWN
	}

	public enum EnumExch2007Roles {
		HubTransport,
		ClientAccess,
		EdgeTransport,
		Mailbox,
		UnifiedMessaging
	}

	public enum EnumFilerType {
		SEVEN_MODE,
		C_MODE,
	}

	public enum EnumFlexCloneDestVolumeStatus {
		FLEXCLONE_DEST_VOL_OFF,
		FLEXCLONE_DEST_ON,
		FLEXCLONE_DEST_PARTIAL
	}

	public enum EnumLunType {
		NtapDiskUnknown,
		NtapVldNfs,
		NtapVdiskFCP,
		NtapVdiskISCSI,
		NtapVdiskVMDK,
		NtapVdiskSMB
	}
	/// <summary>
	/// The numbers differ from EnumRetentionType: Hourly and Unlimited are extra here, so
	/// RemoteRetentAll is 5 while RetentAll is 4, and the two enums cannot be converted into each
	/// other by number.
	/// </summary>
	public enum EnumRemoteRetentionType {
		RemoteRetentHourly = 0,
		RemoteRetentDaily = 1,
		RemoteRetentWeekly = 2,
		RemoteRetentMonthly = 3,
		RemoteRetentUnlimited = 4,
		RemoteRetentAll = 5,
	}
	public enum EnumResultType {
		RESULT_UNKOWN,
		RESULT_PROGRESS,
		RESULT_PROGRESS_COPY,
		RESULT_OK,
		RESULT_WARN,
		RESULT_ERROR
	}

	public enum EnumRetentionType {
		RetentNormal = 0,
		RetentDaily = 1,
		RetentWeekly = 2,
		RetentMonthly = 3,
		RetentAll = 4,
	}

	public enum EnumSMERestoreType {
		SME_RESTORE_TYPE_NORMAL,
		SME_RESTORE_TYPE_RSG,
		SME_RESTORE_TYPE_ALTERNATE_LOCATION,
		SME_RESTORE_TYPE_RECOVERY_SERVER,
		SME_RESTORE_TYPE_NON_EXCHANGE_LOCATION,
	}

	public enum EnumSnapMirrorStatus {
		SnapMirrorOff,
		SnapMirrorOn,
		SnapMirrorPartial
	}

	/// <summary>
	/// Operations that declare FaultContract(SmException) can return that type as a typed fault.
	/// Out parameters travel back in the reply message, and parameter names shape the messages, so
	/// renaming them changes the contract.
	/// </summary>
	[ServiceContract(Namespace = "http://GaldaLor.SnapManager.SMEServices")]
	public interface ISMEBackup {
		[FaultContract(typeof (SmException))]
		[OperationContract]
		void BackupWithGroups(SmeBackupInfo bkInfo, SmeExchangeInfo exInfo, out SmeBackupAllResults bkAllResults);

		[FaultContract(typeof (SmException))]
		[OperationContract]
		void GetArchiveBackupInfo(SmeBackupInfo bkInfo, SmeExchangeInfo exInfo, int nJobID);

		[FaultContract(typeof (SmException))]
		[OperationContract]
		void Backup(SmeBackupInfo bkInfo, out SmeBackupResult bkResult, SmeBackupInfo bkInfo2, SmeExchangeInfo exInfo);

		[OperationContract]
		[FaultContract(typeof (SmException))]
		void CheckBackupInfoFreeSpace(string strServer, string strStorageGroup, string strLogPath, out ulong ulLogNumber,
		                              out ulong ulInfoFree, bool bGetLog);

		[FaultContract(typeof (SmException))]
		[OperationContract]
		uint GetBackupInfo(string strInfoFilePath, string strSnapShotName, out string strServerName, out SmeStorageGroupInfo sgInfo,
		                   out SmeBackupLogInfo rgLogInfo, out SmeTruncatedLogInfoSet rgTruncateLogInfo, string strSvrConnected,
		                   string strBackupLocationSvr, out string errMessage);

		[FaultContract(typeof (SmException))]
		[OperationContract]
		void GetConcurrentBackupsInfo(SmeStorageGroupSnapshotDirInfo sgSnapDirInfo, uint ulSnapshot, out SmeBackupDataInfo bkDataInfo);

		/// <summary>
		/// Unlike the other operations, this one declares no SmException fault contract. Its result
		/// comes back as the uint return value plus bkAllResults.
		/// </summary>
		[OperationContract]
		uint BackupWithOneServer(SmeBackupInfo bkInfo, SmeExchangeInfo exInfo, out SmeBackupAllResults bkAllResults);

		[FaultContract(typeof (SmException))]
		[OperationContract]
		void GetBackupProgress(SmeBackupInfo bkInfo, SmeExchangeInfo exInfo, out SmeBackupAllResults bkAllResults);
	}

}
