namespace SDDRInterfaces {
    using System.Xml.Serialization;
    using System.ServiceModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.30")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.galdalor.com/SnapDrive/DRCommon")]
    public enum SDTargetPortPortType {
        
        iscsi,
        
        fcp,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.30")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.galdalor.com/SnapDrive/DR")]
    public enum StorageDisconnectParamsInputType {
        
        LunSerialNo,
        
        LunPath,
        
        DiskGroup,
        
        HostVolume,
        
        FileSystem,

        [System.Xml.Serialization.XmlEnumAttribute("")]
        Item,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.30")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.galdalor.com/SnapDrive/DRCommon")]
    public enum StorageSystemShareShareType {
        
        cifs,
        
        nfs,
    }

    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.galdalor.com/SnapDrive/DR", ConfigurationName="SDProvision_Deprecated", CallbackContract=typeof(SDProvision_DeprecatedCallback))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public interface SDProvision_Deprecated {
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDProvisionCancelOperation", ReplyAction="urn:#SDProvisionCancelOperationResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
        SDDRInterfaces.SDProvisionCancelOperationResponse SDProvisionCancelOperation(SDDRInterfaces.SDProvisionCancelOperationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDProvisionConnectStorage", ReplyAction="urn:#SDProvisionConnectStorageResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
        SDDRInterfaces.SDProvisionConnectStorageResponse SDProvisionConnectStorage(SDDRInterfaces.SDProvisionConnectStorageRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDProvisionDisconnectStorage", ReplyAction="urn:#SDProvisionDisconnectStorageResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
        SDDRInterfaces.SDProvisionDisconnectStorageResponse SDProvisionDisconnectStorage(SDDRInterfaces.SDProvisionDisconnectStorageRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDProvisionValidateConnectStorage", ReplyAction="urn:#SDProvisionValidateConnectStorageResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
        SDDRInterfaces.SDProvisionValidateConnectStorageResponse SDProvisionValidateConnectStorage(SDDRInterfaces.SDProvisionValidateConnectStorageRequest request);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public interface SDProvision_DeprecatedCallback {
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="urn:#SDProvisionNotification")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SDProvisionNotification(SDDRInterfaces.SDProvisionNotification request);
    }

    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.galdalor.com/SnapDrive/DR", ConfigurationName="SDSnapshot_Deprecated")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public interface SDSnapshot_Deprecated {
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDSnapshotGetFlexCloneStatus", ReplyAction="urn:#SDSnapshotGetFlexCloneStatusResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDDRInterfaces.SDMessage), Action="urn:#SDSnapshotGetFlexCloneStatus", Name="SDMessage", Namespace="http://www.galdalor.com/SnapDrive/DRCommon")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
        SDDRInterfaces.SDSnapshotGetFlexCloneStatusResponse SDSnapshotGetFlexCloneStatus(SDDRInterfaces.SDSnapshotGetFlexCloneStatusRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDSnapshotRestore", ReplyAction="urn:#SDSnapshotRestoreResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDDRInterfaces.SDMessage), Action="urn:#SDSnapshotRestore", Name="SDMessage", Namespace="http://www.galdalor.com/SnapDrive/DRCommon")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
        SDDRInterfaces.SDSnapshotRestoreResponse SDSnapshotRestore(SDDRInterfaces.SDSnapshotRestoreRequest request);
    }
}

namespace BralaDor {
    using System.Xml.Serialization;
    using System.ServiceModel;

    public delegate void SDProvisionNotificationDelegate(SDDRInterfaces.SDProvisionNotification request);
    
    public delegate void SDSnapmirrorNotificationDelegate(BralaDor.SDSnapRemote_10.SDSnapmirrorNotification request);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    public enum InitiatorType {
        
        iscsi,
        
        fcp,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    public enum SDBaseDeviceProtocol {
        
        iscsi,
        
        fcp,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    public enum SDHostOstype {
        
        solaris,
        
        windows,
        
        hpux,
        
        linux,
        
        aix,
        
        netware,
        
        vmware,
        
        openvms,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    public enum iGroupInfoOSType {
        
        @default,
        
        solaris,
        
        windows,
        
        hpux,
        
        linux,
        
        aix,
        
        netware,
        
        vmware,
        
        openvms,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    public enum iGroupInfoIGroupType {
        
        fcp,
        
        iscsi,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    public enum SDTargetPortPortType {
        
        iscsi,
        
        fcp,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    public enum ShareType {
        
        cifs,
        
        nfs,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    public enum ResourceType {
        
        SDBaseDevice,
        
        SDHostCluster,
        
        SDHost,
        
        SDProductInfo,
        
        SDDiskGroup,
        
        SDHostVolume,
        
        SDFileSystem,
        
        SDInitiatorPort,
        
        SDTargetPort,
        
        SDFile,
        
        SDDirectory,
        
        SDStorageSnapshot,
        
        SDStorageLunPath,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    public enum SnapVaultStatus {
        
        unknown,
        
        idle,
        
        transfering,
        
        pending,
        
        aborting,
        
        quiescing,
        
        resyncing,
        
        restoring,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    public enum SnapMirrorStatus {
        
        Unknown,
        
        Idle,
        
        Transfering,
        
        Pending,
        
        Aborting,
        
        Migrating,
        
        Quiescing,
        
        Resyncing,
        
        Waiting,
        
        Syncing,
        
        InSync,
        
        Unrecognized,
        
        Checking,
        
        Fixing,
        
        Paused,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    public enum SDClusterResourceAttributesState {
        
        Online,
        
        Offline,
        
        Pendng,
        
        Failed,
        
        Unknown,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    public enum FileSystemType {
        
        ntfs,
        
        jfs,
        
        jfs2,
        
        vxfs,
        
        ext3,
        
        ufs,
        
        other,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    public enum RaidType {
        
        raid_0,
        
        raid_1,
        
        raid_0_1,
        
        raid_1_0,
        
        raid_4,
        
        raid_Other,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    public enum PartitionStyle {
        
        MBR,
        
        GPT,
        
        RAW,
        
        UNKNOWN,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    public enum JobStatus {
        
        running,
        
        completed,
        
        aborting,
        
        aborted,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    public enum SDClusterGroupState {
        
        Online,
        
        Offline,
        
        Pending,
        
        Failed,
        
        Unknown,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    public enum VolumeManagerType {
        
        vxvm,
        
        lvm,
        
        svm,
        
        other,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    public enum StorageSystemCredentialSystemType {
        
        [System.Xml.Serialization.XmlEnumAttribute("Storage System")]
        StorageSystem,
        
        DFM,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    public enum StorageSystemShareShareType {
        
        cifs,
        
        nfs,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    public enum ClonedStorageVolumeVolumeType {
        
        restricted,
        
        unrestricted,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    public enum AdminProtocol {
        
        http,
        
        https,
        
        [System.Xml.Serialization.XmlEnumAttribute("tcp/ip")]
        tcpip,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    public enum SnapMirrorState {
        
        unknown,
        
        uninitialized,
        
        snapmirrored,
        
        [System.Xml.Serialization.XmlEnumAttribute("broken-off")]
        brokenoff,
        
        quiesced,
        
        source,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    public enum SnapVaultState {
        
        uninitialized,
        
        snapvaulted,
        
        [System.Xml.Serialization.XmlEnumAttribute("broken-off")]
        brokenoff,
        
        unknown,
        
        source,
        
        restoring,
        
        quiesced,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1.0")]
    public enum CheckResultStatusType {
        
        success,
        
        fail,
        
        skipped,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1.0")]
    public enum CloneLevel {
        
        lunclone,
        
        optimal,
        
        unrestricted,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1.0")]
    public enum VolumeBasedRestore {
        
        preview,
        
        execute,
        
        forceexecute,
        
        none,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="VolumeBasedRestore", Namespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1_1")]
    public enum VolumeBasedRestore1 {
        
        none,
        
        execute,
        
        forceexecute,
        
        preview,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1.0")]
    public enum SplitType {
        
        sync,
        
        async,
        
        off,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0")]
    public enum ProtectionStatus {
        
        @protected,
        
        uninitialized,
        
        protection_suspended,
        
        protection_failure,
        
        lag_warning,
        
        lag_error,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0")]
    public enum TransferStatus {
        
        NotStarted,
        
        InProgress,
        
        Failed,
        
        Success,
        
        InvalidBackupVersion,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0")]
    public enum ConnectionType {
        
        backup,
        
        mirror,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0")]
    public enum RetentionType {
        
        hourly,
        
        daily,
        
        weekly,
        
        monthly,
        
        unlimited,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0")]
    public enum ConformanceStatus {
        
        conformant,
        
        conforming,
        
        nonconformant,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0")]
    public enum WhatToDelete {
        
        DeleteAll,
        
        DeleteAllLocal,
        
        DeleteAllRemote,
    }
    
    namespace SDAdmin_10 {
        
        [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", ConfigurationName="SDAdmin_10.SDAdmin")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
        public interface SDAdmin {
            
            [System.ServiceModel.OperationContractAttribute(Action="urn:#SDAdminGetWebServicesInfo", ReplyAction="urn:#SDAdminGetWebServicesInfoResponse")]
            [System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDAdminGetWebServicesInfo", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
            [System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDAdminGetWebServicesInfo", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
            [System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDAdminGetWebServicesInfo", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
            [System.ServiceModel.XmlSerializerFormatAttribute()]
            [return: System.ServiceModel.MessageParameterAttribute(Name="SnapDriveVersion")]
            BralaDor.SDAdmin_10.SDAdminGetWebServicesInfoResponse SDAdminGetWebServicesInfo(BralaDor.SDAdmin_10.SDAdminGetWebServicesInfoRequest request);
        }

        [System.ServiceModel.ServiceContractAttribute(Name="SDAdmin_v1.0", Namespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", ConfigurationName="SDAdmin_10.SDAdmin_v10")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
        public interface SDAdmin_v10 {
            
            [System.ServiceModel.OperationContractAttribute(Action="urn:#SDAdminAPIProxy", ReplyAction="urn:#SDAdminAPIProxyResponse")]
            [System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDAdminAPIProxy", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
            [System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDAdminAPIProxy", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
            [System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDAdminAPIProxy", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
            [System.ServiceModel.XmlSerializerFormatAttribute()]
            [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
            BralaDor.SDAdmin_10.SDAdminAPIProxyResponse SDAdminAPIProxy(BralaDor.SDAdmin_10.SDAdminAPIProxyRequest request);
            
            [System.ServiceModel.OperationContractAttribute(Action="urn:#SDAdminLicenseListInfo", ReplyAction="urn:#SDAdminLicenseListInfoResponse")]
            [System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDAdminLicenseListInfo", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
            [System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDAdminLicenseListInfo", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
            [System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDAdminLicenseListInfo", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
            [System.ServiceModel.XmlSerializerFormatAttribute()]
            [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
            BralaDor.SDAdmin_10.SDAdminLicenseListInfoResponse SDAdminLicenseListInfo(BralaDor.SDAdmin_10.SDAdminLicenseListInfoRequest request);
            
            [System.ServiceModel.OperationContractAttribute(Action="urn:#SDAdminLicenseSet", ReplyAction="urn:#SDAdminLicenseSetResponse")]
            [System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDAdminLicenseSet", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
            [System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDAdminLicenseSet", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
            [System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDAdminLicenseSet", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
            [System.ServiceModel.XmlSerializerFormatAttribute()]
            [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
            BralaDor.SDAdmin_10.SDAdminLicenseSetResponse SDAdminLicenseSet(BralaDor.SDAdmin_10.SDAdminLicenseSetRequest request);
            
            [System.ServiceModel.OperationContractAttribute(Action="urn:#SDAdminProductListInfo", ReplyAction="urn:#SDAdminProductListInfoResponse")]
            [System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDAdminProductListInfo", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
            [System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDAdminProductListInfo", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
            [System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDAdminProductListInfo", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
            [System.ServiceModel.XmlSerializerFormatAttribute()]
            [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
            BralaDor.SDAdmin_10.SDAdminProductListInfoResponse SDAdminProductListInfo(BralaDor.SDAdmin_10.SDAdminProductListInfoRequest request);
            
            [System.ServiceModel.OperationContractAttribute(Action="urn:#SDAdminProductSetConfig", ReplyAction="urn:#SDAdminProductSetConfigResponse")]
            [System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDAdminProductSetConfig", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
            [System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDAdminProductSetConfig", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
            [System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDAdminProductSetConfig", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
            [System.ServiceModel.XmlSerializerFormatAttribute()]
            [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
            BralaDor.SDAdmin_10.SDAdminProductSetConfigResponse SDAdminProductSetConfig(BralaDor.SDAdmin_10.SDAdminProductSetConfigRequest request);
            
            [System.ServiceModel.OperationContractAttribute(Action="urn:#SDAdminSendAutosupport", ReplyAction="urn:#SDAdminSendAutosupportResponse")]
            [System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDAdminSendAutosupport", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
            [System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDAdminSendAutosupport", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
            [System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDAdminSendAutosupport", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
            [System.ServiceModel.XmlSerializerFormatAttribute()]
            [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
            BralaDor.SDAdmin_10.SDAdminSendAutosupportResponse SDAdminSendAutosupport(BralaDor.SDAdmin_10.SDAdminSendAutosupportRequest request);
            
            [System.ServiceModel.OperationContractAttribute(Action="urn:#SDAdminSetStorageSystemCredentials", ReplyAction="urn:#SDAdminSetStorageSystemCredentialsResponse")]
            [System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDAdminSetStorageSystemCredentials", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
            [System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDAdminSetStorageSystemCredentials", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
            [System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDAdminSetStorageSystemCredentials", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
            [System.ServiceModel.XmlSerializerFormatAttribute()]
            [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
            BralaDor.SDAdmin_10.SDAdminSetStorageSystemCredentialsResponse SDAdminSetStorageSystemCredentials(BralaDor.SDAdmin_10.SDAdminSetStorageSystemCredentialsRequest request);
        }
    }
}
