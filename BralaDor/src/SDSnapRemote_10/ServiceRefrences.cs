using System;
using System.ServiceModel;
using System.Xml.Serialization;
using System.CodeDom.Compiler;

namespace BralaDor.SDSnapRemote_10 {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Name="SDSnapRemote_v1.0", Namespace="http://www.galdalor.com/SnapDrive/SnapRemote/v_1.0", ConfigurationName="SDSnapRemote_10.SDSnapRemote_v10", CallbackContract=typeof(SDSnapRemote_v10Callback))]
    public interface SDSnapRemote_v10 {
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapmirrorBreak", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapmirrorBreak", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapmirrorBreak", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDSnapmirrorBreak", ReplyAction="urn:#SDSnapmirrorBreakResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
        BralaDor.SDSnapRemote_10.SDSnapmirrorBreakResponse SDSnapmirrorBreak(BralaDor.SDSnapRemote_10.SDSnapmirrorBreakRequest request);
        
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapmirrorGetStatus", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapmirrorGetStatus", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapmirrorGetStatus", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDSnapmirrorGetStatus", ReplyAction="urn:#SDSnapmirrorGetStatusResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
        BralaDor.SDSnapRemote_10.SDSnapmirrorGetStatusResponse SDSnapmirrorGetStatus(BralaDor.SDSnapRemote_10.SDSnapmirrorGetStatusRequest request);
        
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapmirrorRelease", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapmirrorRelease", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapmirrorRelease", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDSnapmirrorRelease", ReplyAction="urn:#SDSnapmirrorReleaseResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
        BralaDor.SDSnapRemote_10.SDSnapmirrorReleaseResponse SDSnapmirrorRelease(BralaDor.SDSnapRemote_10.SDSnapmirrorReleaseRequest request);
        
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapmirrorResync", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapmirrorResync", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapmirrorResync", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDSnapmirrorResync", ReplyAction="urn:#SDSnapmirrorResyncResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
        BralaDor.SDSnapRemote_10.SDSnapmirrorResyncResponse SDSnapmirrorResync(BralaDor.SDSnapRemote_10.SDSnapmirrorResyncRequest request);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public interface SDSnapRemote_v10Callback {
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="urn:#SDSnapmirrorNotification")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SDSnapmirrorNotification(BralaDor.SDSnapRemote_10.SDSnapmirrorNotification request);
    }
}

namespace BralaDor.SDSnapshot_10 {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Name="SDSnapshot_v1.0", Namespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1.0", ConfigurationName="SDSnapshot_10.SDSnapshot_v10")]
    public interface SDSnapshot_v10 {
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotCreate", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotCreate", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotCreate", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDSnapshotCreate", ReplyAction="urn:#SDSnapshotCreateResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
        BralaDor.SDSnapshot_10.SDSnapshotCreateResponse SDSnapshotCreate(BralaDor.SDSnapshot_10.SDSnapshotCreateRequest request);
        
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotDelete", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotDelete", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotDelete", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDSnapshotDelete", ReplyAction="urn:#SDSnapshotDeleteResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
        BralaDor.SDSnapshot_10.SDSnapshotDeleteResponse SDSnapshotDelete(BralaDor.SDSnapshot_10.SDSnapshotDeleteRequest request);
        
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotCanCreateFlexClone", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotCanCreateFlexClone", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotCanCreateFlexClone", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDSnapshotCanCreateFlexClone", ReplyAction="urn:#SDSnapshotCanCreateFlexCloneResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
        BralaDor.SDSnapshot_10.SDSnapshotCanCreateFlexCloneResponse SDSnapshotCanCreateFlexClone(BralaDor.SDSnapshot_10.SDSnapshotCanCreateFlexCloneRequest request);
        
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotCapabilityInfo", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotCapabilityInfo", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotCapabilityInfo", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDSnapshotCapabilityInfo", ReplyAction="urn:#SDSnapshotCapabilityInfoResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
        BralaDor.SDSnapshot_10.SDSnapshotCapabilityInfoResponse SDSnapshotCapabilityInfo(BralaDor.SDSnapshot_10.SDSnapshotCapabilityInfoRequest request);
        
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotConnect", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotConnect", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotConnect", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDSnapshotConnect", ReplyAction="urn:#SDSnapshotConnectResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
        BralaDor.SDSnapshot_10.SDSnapshotConnectResponse SDSnapshotConnect(BralaDor.SDSnapshot_10.SDSnapshotConnectRequest request);
        
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotJobResult", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotJobResult", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotJobResult", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDSnapshotJobResult", ReplyAction="urn:#SDSnapshotJobResultResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
        BralaDor.SDSnapshot_10.SDSnapshotJobResultResponse SDSnapshotJobResult(BralaDor.SDSnapshot_10.SDSnapshotJobResultRequest request);
        
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotJobStatus", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotJobStatus", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotJobStatus", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDSnapshotJobStatus", ReplyAction="urn:#SDSnapshotJobStatusResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
        BralaDor.SDSnapshot_10.SDSnapshotJobStatusResponse SDSnapshotJobStatus(BralaDor.SDSnapshot_10.SDSnapshotJobStatusRequest request);
        
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotRename", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotRename", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotRename", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDSnapshotRename", ReplyAction="urn:#SDSnapshotRenameResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
        BralaDor.SDSnapshot_10.SDSnapshotRenameResponse SDSnapshotRename(BralaDor.SDSnapshot_10.SDSnapshotRenameRequest request);
        
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotRestore", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotRestore", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotRestore", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDSnapshotRestore", ReplyAction="urn:#SDSnapshotRestoreResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
        BralaDor.SDSnapshot_10.SDSnapshotRestoreResponse SDSnapshotRestore(BralaDor.SDSnapshot_10.SDSnapshotRestoreRequest request);
        
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotDisconnect", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotDisconnect", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotDisconnect", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDSnapshotDisconnect", ReplyAction="urn:#SDSnapshotDisconnectResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
        BralaDor.SDSnapshot_10.SDSnapshotDisconnectResponse SDSnapshotDisconnect(BralaDor.SDSnapshot_10.SDSnapshotDisconnectRequest request);
    }
}

namespace BralaDor.SDSnapshot_11 {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1_1", ConfigurationName="SDSnapshot_11.SDSnapshot_v1_1")]
    public interface SDSnapshot_v1_1 {
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotCreate", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotCreate", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotCreate", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDSnapshotCreate", ReplyAction="urn:#SDSnapshotCreateResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        BralaDor.SDSnapshot_10.SDSnapshotCreateResponse SDSnapshotCreate(BralaDor.SDSnapshot_10.SDSnapshotCreateRequest request);
        
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotDelete", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotDelete", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotDelete", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDSnapshotDelete", ReplyAction="urn:#SDSnapshotDeleteResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        BralaDor.SDSnapshot_10.SDSnapshotDeleteResponse SDSnapshotDelete(BralaDor.SDSnapshot_10.SDSnapshotDeleteRequest request);
        
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotCanCreateFlexClone", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotCanCreateFlexClone", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotCanCreateFlexClone", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDSnapshotCanCreateFlexClone", ReplyAction="urn:#SDSnapshotCanCreateFlexCloneResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        BralaDor.SDSnapshot_10.SDSnapshotCanCreateFlexCloneResponse SDSnapshotCanCreateFlexClone(BralaDor.SDSnapshot_10.SDSnapshotCanCreateFlexCloneRequest request);
        
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotCapabilityInfo", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotCapabilityInfo", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotCapabilityInfo", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDSnapshotCapabilityInfo", ReplyAction="urn:#SDSnapshotCapabilityInfoResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        BralaDor.SDSnapshot_10.SDSnapshotCapabilityInfoResponse SDSnapshotCapabilityInfo(BralaDor.SDSnapshot_10.SDSnapshotCapabilityInfoRequest request);
        
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotConnect", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotConnect", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotConnect", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDSnapshotConnect", ReplyAction="urn:#SDSnapshotConnectResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
        BralaDor.SDSnapshot_11.SDSnapshotConnectResponse SDSnapshotConnect(BralaDor.SDSnapshot_11.SDSnapshotConnectRequest request);
        
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotJobResult", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotJobResult", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotJobResult", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDSnapshotJobResult", ReplyAction="urn:#SDSnapshotJobResultResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        BralaDor.SDSnapshot_10.SDSnapshotJobResultResponse SDSnapshotJobResult(BralaDor.SDSnapshot_10.SDSnapshotJobResultRequest request);
        
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotJobStatus", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotJobStatus", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotJobStatus", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDSnapshotJobStatus", ReplyAction="urn:#SDSnapshotJobStatusResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        BralaDor.SDSnapshot_10.SDSnapshotJobStatusResponse SDSnapshotJobStatus(BralaDor.SDSnapshot_10.SDSnapshotJobStatusRequest request);
        
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotRename", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotRename", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotRename", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDSnapshotRename", ReplyAction="urn:#SDSnapshotRenameResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        BralaDor.SDSnapshot_10.SDSnapshotRenameResponse SDSnapshotRename(BralaDor.SDSnapshot_10.SDSnapshotRenameRequest request);
        
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotRestore", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotRestore", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotRestore", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDSnapshotRestore", ReplyAction="urn:#SDSnapshotRestoreResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
        BralaDor.SDSnapshot_11.SDSnapshotRestoreResponse SDSnapshotRestore(BralaDor.SDSnapshot_11.SDSnapshotRestoreRequest request);
        
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotDisconnect", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotDisconnect", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotDisconnect", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDSnapshotDisconnect", ReplyAction="urn:#SDSnapshotDisconnectResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
        BralaDor.SDSnapshot_11.SDSnapshotDisconnectResponse SDSnapshotDisconnect(BralaDor.SDSnapshot_11.SDSnapshotDisconnectRequest request);
    }
}
