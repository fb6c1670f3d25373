using System;
using System.Runtime.Serialization;

namespace SMBCInterfaces
{
    #region enums
    /// <summary>
    /// Member names are the wire values under DataContract serialization, so renaming or reordering
    /// breaks peers built against this contract.
    /// </summary>
    [Serializable]
    [DataContract]
    public enum SMAppType
    {
        [EnumMember]
        Exchange2003,
        [EnumMember]
        Exchange2007,
        [EnumMember]
        SQL2000,
        [EnumMember]
        SQL2005
    }

    /// <summary>
    /// Status for both single calls and long workflows; members have implicit values from 0 upward,
    /// so inserting one shifts every later value.
    /// </summary>
    [Serializable]
    [DataContractAttribute]
    public enum SMBCOperationStatus
    {
        [EnumMember]
        eSuccess,					// Successfull execution
        [EnumMember]
        eError,						// Execution error
        [EnumMember]
        eWarning,					// Validation warning
        [EnumMember]
        eIdle,
        [EnumMember]
        eExecutionOn,
        [EnumMember]
        eExecutionOnWithErr,
        [EnumMember]
        eExecutionDone,
        [EnumMember]
        eExecutionDoneWithErr,
        [EnumMember]
        eExecutionError,
        [EnumMember]
        eCancelOn,
        [EnumMember]
        eCancelErr,
        [EnumMember]
        eCancelled,
        [EnumMember]
        eNotInitialized,
        [EnumMember]
        eInitialized,
        [EnumMember]
        eUnknown,
        [EnumMember]
        eInformation,
        [EnumMember]
        eNotApplicable
    }

    /// <summary>
    /// Values are fixed explicitly, so the numeric value is what callers compare; -1 marks a state
    /// that could not be read.
    /// </summary>
    [Serializable]
    [DataContractAttribute]
    public enum SMClusterResourceState
    {
        [EnumMember]
        ClusterResourceStateUnknown = -1,
        [EnumMember]
        ClusterResourceInherited = 0x00000000,
        [EnumMember]
        ClusterResourceInitializing = 0x00000001,
        [EnumMember]
        ClusterResourceOnline = 0x00000002,
        [EnumMember]
        ClusterResourceOffline = 0x00000003,
        [EnumMember]
        ClusterResourceFailed = 0x00000004,
        /// <summary>
        /// The pending states sit apart from the 0 to 4 settled states, with online and offline
        /// pending at 0x81 and 0x82.
        /// </summary>
        [EnumMember]
        ClusterResourcePending = 0x00000080,
        [EnumMember]
        ClusterResourceOnlinePending = 0x00000081,
        [EnumMember]
        ClusterResourceOfflinePending = 0x00000082
    }

    /// <summary>
    /// Flags enum: one object can carry several kinds at once, e.g. db | log is 0x3.
    /// </summary>
    [Serializable]
    [DataContractAttribute]
    [Flags]
    public enum SMExObjectType
    {
        [EnumMember]
        db = 0x00000001,
        [EnumMember]
        log = 0x00000002,
        [EnumMember]
        snapinfo = 0x00000004,
        [EnumMember]
        exdata = 0x00000008,
        [EnumMember]
        unknown = 0x00000010,
        [EnumMember]
        mproot = 0x00000020
    }

    [Serializable]
    [DataContractAttribute]
    public enum SMFailoverType
    {
        [EnumMember]
        UnDefined        = 0,
        [EnumMember]
        MailBoxRehome    = 1,
        [EnumMember]
        CMSFailover      = 2
    };

    /// <summary>
    /// Members have implicit values from 0, so FLEXCLONE_SUCCESS is 0 and any nonzero value is a
    /// failure reason.
    /// </summary>
    [Serializable]
    [DataContractAttribute]
    public enum SMFlexCloneStatus
    {
        [EnumMember]
        FLEXCLONE_SUCCESS,						// Successfull cloning
	    [EnumMember]
        FLEXCLONE_NOLICENSE,					// No license found on destination 
	    [EnumMember]
        FLEXCLONE_INVALIDVOL,						// Invalid Volume
	    [EnumMember]
        FLEXCLONE_FILERVERSION,						// > ONTAP 7.0.0
        [EnumMember]
        FLEXCLONE_AGGRNOSPACE,                       // Not enough space in the aggregate
        [EnumMember]
        FLEXCLONE_HOSTDISABLED,                       // No SnapDrive is not enabled
        [EnumMember]
        FLEXCLONE_HOSTVSSDISABLED                       // VSS isn't enabled.
    }

    [Serializable]
    [DataContractAttribute]
    public enum SMHostType
    {
        [EnumMember]
        StandAlone = 0 ,
        [EnumMember]
        Cluster = 1 ,
         [EnumMember]
        MNS =2
    };

    [Serializable]
    [DataContractAttribute]
    public enum SMInitiatorType
    {
        [EnumMember]
        iSCSI = 0,
        [EnumMember]
        FCP = 1
    };

    /// <summary>
    /// Not marked DataContract or Serializable, so it is meant for in-process use, not as a service
    /// parameter.
    /// </summary>
    public enum SMMirOp
    {
        breakmirror = 0,
        resyncmirror = 1,
        releasemirror = 2,
        getmirror = 3
    };

    /// <summary>
    /// Values are fixed explicitly from 0 to 5, with 0 meaning the state could not be determined.
    /// </summary>
    [Serializable]
    [DataContractAttribute]
    public enum SMMirrorState
    {
        [EnumMember]
        SNAPMIRROR_STATEUNKNOWN = 0,
        [EnumMember]
        SNAPMIRROR_STATEUNINITIALIZED = 1,
        [EnumMember]
        SNAPMIRROR_STATESNAPMIRRORED = 2,
        [EnumMember]
        SNAPMIRROR_STATEBBROKENOFF = 3,
        [EnumMember]
        SNAPMIRROR_STATEQUIESCED = 4,
        [EnumMember]
        SNAPMIRROR_STATESOURCE = 5
    }
    /// <summary>
    /// Members have implicit values from 0, so new statuses must be appended to keep existing
    /// values stable.
    /// </summary>
    [Serializable]
    [DataContractAttribute]
    public enum SMMirrorStatus
    {
        [EnumMember]
        eMirrorStatusUnknown,					//Mirror information is not known
        [EnumMember]
        eMirrorStatusIdle,						//No action is being performed on the mirror
        [EnumMember]
        eMirrorStatusTransferring,				//Mirror is currently transferring data
        [EnumMember]
        eMirrorStatusPending,					//Mirror operation is pending
        [EnumMember]
        eMirrorStatusAborting,					//Mirror operation is aborting
        [EnumMember]
        eMirrorStatusMigrating,					//Mirror operation is migrating
        [EnumMember]
        eMirrorStatusQuiescing,					//Mirror operation is quiescing
        [EnumMember]
        eMirrorStatusResyncing,					//Mirror operation is resyncing
        [EnumMember]
        eMirrorStatusWaiting,					//Mirror is waiting
        [EnumMember]
        eMirrorStatusSyncing,					//DataONTAP 9.1: Replication is waiting to start or in the process of synchronizing data. (NOTE: this is equivalent to old status "snapmirrored")
        [EnumMember]
        eMirrorStatusInSync,					// DataONTAP 9.1:   Asynchronous replication is up-to-date with the source.
        [EnumMember]
        eMirrorStatusUnrecognized,				//Mirror status is Unrecognized. this should never (hopefully) happen.
        [EnumMember]
        eMirrorStatusChecking,					//checking mirror attributes
        [EnumMember]
        eMirrorStatusFixing,						// fixing mirror attributes
        [EnumMember]
        eMirrorStatusPaused						// DP&XDP: mirror "cutover" is paused to resolve system issue
    }
    /// <summary>
    /// Comparison operator codes with fixed values 0 to 5.
    /// </summary>
    [Serializable]
    [DataContractAttribute]
    public enum SMOp
    {
        [EnumMember]
        less_than =0,
        [EnumMember]
        lessthan_or_equalto=1,
        [EnumMember]
        greater_than =2,
        [EnumMember]
        greaterthan_equalto =3,
        [EnumMember]
        equalto =4,
        [EnumMember]
        not_equalto =5
    }
    [Serializable]
    [DataContractAttribute]
    public enum SMResourceType
    {
        [EnumMember]
        NetName = 0 ,
        [EnumMember]
        IPAddress = 1 ,
        [EnumMember]
        PhysicalDisk = 2 ,
        [EnumMember]
        ExchangeSystemAttendant = 3 ,
    };

    /// <summary>
    /// Not marked Serializable, unlike its neighbours; only DataContract serialization applies. A
    /// failed check is -1 and a skipped check is 1, so ok (0) is not the lowest value.
    /// </summary>
    [DataContract]
    public enum SMValidationCheckResult
    {
        [EnumMember]
        err = -1,
        [EnumMember]
        ok = 0,
        [EnumMember]
        notperformed = 1,
        [EnumMember]
        warning = 2,
    };

    [Serializable]
    [DataContractAttribute]
    public enum SMWkFlowType
    {
        [EnumMember]
        validate = 0,
        [EnumMember]
        failover = 1,
        [EnumMember]
        validate_rehoming = 2,
        [EnumMember]
        failover_rehoming = 3,
        [EnumMember]
        default_workflow = 4
    }

    [Serializable]
    [DataContractAttribute]
    public enum SmDrPlanValidationStatus
    {
        [EnumMember]
        NotValidated,
        [EnumMember]
        Warning,
        [EnumMember]
        Error,
        [EnumMember]
        Ok
    }

    /// <summary>
    /// NOP, OK and Pending take 0, 1 and 2 implicitly, while ERR is fixed at -1.
    /// </summary>
    [Serializable]
    [DataContractAttribute]
    public enum SmSdOpStatus
    {
        [EnumMember]
        NOP,
        [EnumMember]
        OK,
        [EnumMember]
        Pending,
        [EnumMember]
        ERR = -1
    }

	[Serializable]
	[DataContractAttribute]
	public enum SmSnapShotType
	{
		[EnumMember]
		eInconsistentSnapShot,
		[EnumMember]
		eConsistentSnapShot,
		[EnumMember]
		eVLDConvertedInconsistentSnapShot,
		[EnumMember]
		eVLDConvertedConsistentSnapShot,
		[EnumMember]
		eDiskInSnapShotDoesNotExist,
		[EnumMember]
		eInappropriateDiskInSnapShot
	}

    #endregion
    #region structures
    /// <summary>
    /// Both parts are DataMember fields, so DataContract serialization carries them to the other
    /// side.
    /// </summary>
    [DataContract]
    public struct M_OLD_LARGE_INTEGER
    {
        [DataMember] public UInt64 LowPart;
        [DataMember] public Int64 HighPart;
    };

    /// <summary>
    /// Same as the signed form: both parts are DataMember fields, so their values are carried
    /// across the service boundary.
    /// </summary>
    [DataContract]
    public struct M_OLD_ULARGE_INTEGER
    {
        [DataMember] public UInt64 LowPart;
        [DataMember] public UInt64 HighPart;
    };



    #endregion
}
