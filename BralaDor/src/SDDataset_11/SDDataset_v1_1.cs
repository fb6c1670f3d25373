namespace BralaDor.SDDataset_11 {
    using System.ServiceModel;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", ConfigurationName="SDDataset_11.SDDataset_v1_1")]
    public interface SDDataset_v1_1 {
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetMemberAdd", ReplyAction="urn:#SDDatasetMemberAddResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetMemberAdd", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetMemberAdd", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetMemberAdd", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        BralaDor.SDDataset_10.SDDatasetMemberAddResponse SDDatasetMemberAdd(BralaDor.SDDataset_10.SDDatasetMemberAddRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetBackupAdd", ReplyAction="urn:#SDDatasetBackupAddResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetBackupAdd", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetBackupAdd", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetBackupAdd", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        BralaDor.SDDataset_10.SDDatasetBackupAddResponse SDDatasetBackupAdd(BralaDor.SDDataset_10.SDDatasetBackupAddRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetBackupRetentionChange", ReplyAction="urn:#SDDatasetBackupRetentionChangeResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetBackupRetentionChange", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetBackupRetentionChange", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetBackupRetentionChange", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        BralaDor.SDDataset_10.SDDatasetBackupRetentionChangeResponse SDDatasetBackupRetentionChange(BralaDor.SDDataset_10.SDDatasetBackupRetentionChangeRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetBackupSnapshotCreate", ReplyAction="urn:#SDDatasetBackupSnapshotCreateResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetBackupSnapshotCreate", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetBackupSnapshotCreate", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetBackupSnapshotCreate", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        BralaDor.SDDataset_10.SDDatasetBackupSnapshotCreateResponse SDDatasetBackupSnapshotCreate(BralaDor.SDDataset_10.SDDatasetBackupSnapshotCreateRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetBackupDelete", ReplyAction="urn:#SDDatasetBackupDeleteResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetBackupDelete", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetBackupDelete", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetBackupDelete", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        BralaDor.SDDataset_10.SDDatasetBackupDeleteResponse SDDatasetBackupDelete(BralaDor.SDDataset_10.SDDatasetBackupDeleteRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetBackupEnd", ReplyAction="urn:#SDDatasetBackupEndResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetBackupEnd", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetBackupEnd", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetBackupEnd", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        BralaDor.SDDataset_10.SDDatasetBackupEndResponse SDDatasetBackupEnd(BralaDor.SDDataset_10.SDDatasetBackupEndRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetBackupStart", ReplyAction="urn:#SDDatasetBackupStartResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetBackupStart", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetBackupStart", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetBackupStart", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        BralaDor.SDDataset_10.SDDatasetBackupStartResponse SDDatasetBackupStart(BralaDor.SDDataset_10.SDDatasetBackupStartRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetBackupStatus", ReplyAction="urn:#SDDatasetBackupStatusResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetBackupStatus", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetBackupStatus", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetBackupStatus", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        BralaDor.SDDataset_10.SDDatasetBackupStatusResponse SDDatasetBackupStatus(BralaDor.SDDataset_10.SDDatasetBackupStatusRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetConformanceInitiate", ReplyAction="urn:#SDDatasetConformanceInitiateResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetConformanceInitiate", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetConformanceInitiate", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetConformanceInitiate", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        BralaDor.SDDataset_10.SDDatasetConformanceInitiateResponse SDDatasetConformanceInitiate(BralaDor.SDDataset_10.SDDatasetConformanceInitiateRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetCreate", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetCreate", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetCreate", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetCreate", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        BralaDor.SDDataset_10.SDDatasetCreateResponse SDDatasetCreate(BralaDor.SDDataset_10.SDDatasetCreateRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetDelete", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetDelete", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetDelete", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetDelete", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        BralaDor.SDDataset_10.SDDatasetDeleteResponse SDDatasetDelete(BralaDor.SDDataset_10.SDDatasetDeleteRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetVSSBackupEnd", ReplyAction="urn:#SDDatasetVSSBackupEndResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetVSSBackupEnd", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetVSSBackupEnd", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetVSSBackupEnd", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        BralaDor.SDDataset_10.SDDatasetVSSBackupEndResponse SDDatasetVSSBackupEnd(BralaDor.SDDataset_10.SDDatasetVSSBackupEndRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetBackupLocationGet", ReplyAction="urn:#SDDatasetBackupLocationGetResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetBackupLocationGet", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetBackupLocationGet", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetBackupLocationGet", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        BralaDor.SDDataset_10.SDDatasetBackupLocationGetResponse SDDatasetBackupLocationGet(BralaDor.SDDataset_10.SDDatasetBackupLocationGetRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetBackupMetadataGet", ReplyAction="urn:#SDDatasetBackupMetadataGetResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetBackupMetadataGet", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetBackupMetadataGet", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetBackupMetadataGet", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        BralaDor.SDDataset_10.SDDatasetBackupMetadataGetResponse SDDatasetBackupMetadataGet(BralaDor.SDDataset_10.SDDatasetBackupMetadataGetRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetProtectionPolicyGet", ReplyAction="urn:#SDDatasetProtectionPolicyGetResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetProtectionPolicyGet", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetProtectionPolicyGet", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetProtectionPolicyGet", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        BralaDor.SDDataset_10.SDDatasetProtectionPolicyGetResponse SDDatasetProtectionPolicyGet(BralaDor.SDDataset_10.SDDatasetProtectionPolicyGetRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetGetInfo", ReplyAction="urn:#SDDatasetGetInfoResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetGetInfo", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetGetInfo", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetGetInfo", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        BralaDor.SDDataset_10.SDDatasetGetInfoResponse SDDatasetGetInfo(BralaDor.SDDataset_10.SDDatasetGetInfoRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetMetadataGet", ReplyAction="urn:#SDDatasetMetadataGetResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetMetadataGet", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetMetadataGet", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetMetadataGet", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        BralaDor.SDDataset_10.SDDatasetMetadataGetResponse SDDatasetMetadataGet(BralaDor.SDDataset_10.SDDatasetMetadataGetRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetPolicyIterEnd", ReplyAction="urn:#SDDatasetPolicyIterEndResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetPolicyIterEnd", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetPolicyIterEnd", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetPolicyIterEnd", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        BralaDor.SDDataset_10.SDDatasetPolicyIterEndResponse SDDatasetPolicyIterEnd(BralaDor.SDDataset_10.SDDatasetPolicyIterEndRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetPolicyIterNext", ReplyAction="urn:#SDDatasetPolicyIterNextResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetPolicyIterNext", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetPolicyIterNext", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetPolicyIterNext", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        BralaDor.SDDataset_10.SDDatasetPolicyIterNextResponse SDDatasetPolicyIterNext(BralaDor.SDDataset_10.SDDatasetPolicyIterNextRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetPolicyIterStart", ReplyAction="urn:#SDDatasetPolicyIterStartResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetPolicyIterStart", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetPolicyIterStart", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetPolicyIterStart", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        BralaDor.SDDataset_10.SDDatasetPolicyIterStartResponse SDDatasetPolicyIterStart(BralaDor.SDDataset_10.SDDatasetPolicyIterStartRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetSecondaryRetentionInfoGet", ReplyAction="urn:#SDDatasetSecondaryRetentionInfoGetResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetSecondaryRetentionInfoGet", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetSecondaryRetentionInfoGet", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetSecondaryRetentionInfoGet", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        BralaDor.SDDataset_10.SDDatasetSecondaryRetentionInfoGetResponse SDDatasetSecondaryRetentionInfoGet(BralaDor.SDDataset_10.SDDatasetSecondaryRetentionInfoGetRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetListBackupEnd", ReplyAction="urn:#SDDatasetListBackupEndResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetListBackupEnd", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetListBackupEnd", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetListBackupEnd", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        BralaDor.SDDataset_10.SDDatasetListBackupEndResponse SDDatasetListBackupEnd(BralaDor.SDDataset_10.SDDatasetListBackupEndRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetListBackupNext", ReplyAction="urn:#SDDatasetListBackupNextResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetListBackupNext", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetListBackupNext", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetListBackupNext", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        BralaDor.SDDataset_10.SDDatasetListBackupNextResponse SDDatasetListBackupNext(BralaDor.SDDataset_10.SDDatasetListBackupNextRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetListBackupStart", ReplyAction="urn:#SDDatasetListBackupStartResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetListBackupStart", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetListBackupStart", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetListBackupStart", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        BralaDor.SDDataset_10.SDDatasetListBackupStartResponse SDDatasetListBackupStart(BralaDor.SDDataset_10.SDDatasetListBackupStartRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetBackupVersionIterEnd", ReplyAction="urn:#SDDatasetBackupVersionIterEndResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetBackupVersionIterEnd", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetBackupVersionIterEnd", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetBackupVersionIterEnd", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        BralaDor.SDDataset_10.SDDatasetBackupVersionIterEndResponse SDDatasetBackupVersionIterEnd(BralaDor.SDDataset_10.SDDatasetBackupVersionIterEndRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetBackupVersionIterNext", ReplyAction="urn:#SDDatasetBackupVersionIterNextResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetBackupVersionIterNext", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetBackupVersionIterNext", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetBackupVersionIterNext", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        BralaDor.SDDataset_10.SDDatasetBackupVersionIterNextResponse SDDatasetBackupVersionIterNext(BralaDor.SDDataset_10.SDDatasetBackupVersionIterNextRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetBackupVersionIterStart", ReplyAction="urn:#SDDatasetBackupVersionIterStartResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetBackupVersionIterStart", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetBackupVersionIterStart", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetBackupVersionIterStart", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        BralaDor.SDDataset_10.SDDatasetBackupVersionIterStartResponse SDDatasetBackupVersionIterStart(BralaDor.SDDataset_10.SDDatasetBackupVersionIterStartRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetMemberIterEnd", ReplyAction="urn:#SDDatasetMemberIterEndResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetMemberIterEnd", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetMemberIterEnd", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetMemberIterEnd", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        BralaDor.SDDataset_10.SDDatasetMemberIterEndResponse SDDatasetMemberIterEnd(BralaDor.SDDataset_10.SDDatasetMemberIterEndRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetMemberIterNext", ReplyAction="urn:#SDDatasetMemberIterNextResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetMemberIterNext", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetMemberIterNext", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetMemberIterNext", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        BralaDor.SDDataset_10.SDDatasetMemberIterNextResponse SDDatasetMemberIterNext(BralaDor.SDDataset_10.SDDatasetMemberIterNextRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetMemberIterStart", ReplyAction="urn:#SDDatasetMemberIterStartResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetMemberIterStart", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetMemberIterStart", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetMemberIterStart", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        BralaDor.SDDataset_10.SDDatasetMemberIterStartResponse SDDatasetMemberIterStart(BralaDor.SDDataset_10.SDDatasetMemberIterStartRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetBackupConnect", ReplyAction="urn:#SDDatasetBackupConnectResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetBackupConnect", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetBackupConnect", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetBackupConnect", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
        SDDatasetBackupConnectResponse SDDatasetBackupConnect(SDDatasetBackupConnectRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetVSSBackupPrepare", ReplyAction="urn:#SDDatasetVSSBackupPrepareResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetVSSBackupPrepare", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetVSSBackupPrepare", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetVSSBackupPrepare", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        BralaDor.SDDataset_10.SDDatasetVSSBackupPrepareResponse SDDatasetVSSBackupPrepare(BralaDor.SDDataset_10.SDDatasetVSSBackupPrepareRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetProtect", ReplyAction="urn:#SDDatasetProtectResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetProtect", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetProtect", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetProtect", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        BralaDor.SDDataset_10.SDDatasetProtectResponse SDDatasetProtect(BralaDor.SDDataset_10.SDDatasetProtectRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetMemberRemove", ReplyAction="urn:#SDDatasetMemberRemoveResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetMemberRemove", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetMemberRemove", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetMemberRemove", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        BralaDor.SDDataset_10.SDDatasetMemberRemoveResponse SDDatasetMemberRemove(BralaDor.SDDataset_10.SDDatasetMemberRemoveRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetRestore", ReplyAction="urn:#SDDatasetRestoreResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetRestore", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetRestore", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetRestore", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        BralaDor.SDDataset_10.SDDatasetRestoreResponse SDDatasetRestore(BralaDor.SDDataset_10.SDDatasetRestoreRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetRestoreNewPath", ReplyAction="urn:#SDDatasetRestoreNewPathResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetRestoreNewPath", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetRestoreNewPath", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetRestoreNewPath", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
        SDDatasetRestoreNewPathResponse SDDatasetRestoreNewPath(SDDatasetRestoreNewPathRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetJobResult", ReplyAction="urn:#SDDatasetJobResultResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetJobResult", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetJobResult", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetJobResult", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        BralaDor.SDDataset_10.SDDatasetJobResultResponse SDDatasetJobResult(BralaDor.SDDataset_10.SDDatasetJobResultRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetJobStatus", ReplyAction="urn:#SDDatasetJobStatusResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetJobStatus", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetJobStatus", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetJobStatus", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        BralaDor.SDDataset_10.SDDatasetJobStatusResponse SDDatasetJobStatus(BralaDor.SDDataset_10.SDDatasetJobStatusRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetProtectionPolicySet", ReplyAction="urn:#SDDatasetProtectionPolicySetResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetProtectionPolicySet", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetProtectionPolicySet", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetProtectionPolicySet", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        BralaDor.SDDataset_10.SDDatasetProtectionPolicySetResponse SDDatasetProtectionPolicySet(BralaDor.SDDataset_10.SDDatasetProtectionPolicySetRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetBackupMetadataSet", ReplyAction="urn:#SDDatasetBackupMetadataSetResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetBackupMetadataSet", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetBackupMetadataSet", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetBackupMetadataSet", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        BralaDor.SDDataset_10.SDDatasetBackupMetadataSetResponse SDDatasetBackupMetadataSet(BralaDor.SDDataset_10.SDDatasetBackupMetadataSetRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetMetadataSet", ReplyAction="urn:#SDDatasetMetadataSetResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetMetadataSet", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetMetadataSet", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetMetadataSet", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        BralaDor.SDDataset_10.SDDatasetMetadataSetResponse SDDatasetMetadataSet(BralaDor.SDDataset_10.SDDatasetMetadataSetRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetTransferNow", ReplyAction="urn:#SDDatasetTransferNowResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetTransferNow", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetTransferNow", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDDatasetTransferNow", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        BralaDor.SDDataset_10.SDDatasetTransferNowResponse SDDatasetTransferNow(BralaDor.SDDataset_10.SDDatasetTransferNowRequest request);
    }
}
