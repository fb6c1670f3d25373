// Message contracts of the storage agent's web services that the service contracts in this part
// name, in the svcutil style of SDWashServiceProxy.cs (wrapped, XmlSerializer). Body members are
// read off the clients that build them (SDAdmin_v10Client, SDProvision_DeprecatedClient) and the
// callers in SMBCCommonLib (SMReplicationMgr); operations nothing in this tree calls carry only
// the Message every reply starts with (its [return: MessageParameter(Name="Message")]).
namespace BralaDor.SDSnapRemote_10 {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDSnapmirrorGetStatus", WrapperNamespace="http://www.galdalor.com/SnapDrive/SnapRemote/v_1.0", IsWrapped=true)]
    public class SDSnapmirrorGetStatusRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/SnapRemote/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public StorageVolume[] StorageVolumes;
        
        public SDSnapmirrorGetStatusRequest() {
        }
        
        public SDSnapmirrorGetStatusRequest(StorageVolume[] StorageVolumes) {
            this.StorageVolumes = StorageVolumes;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDSnapmirrorGetStatusResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/SnapRemote/v_1.0", IsWrapped=true)]
    public class SDSnapmirrorGetStatusResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/SnapRemote/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDMessage Message;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/SnapRemote/v_1.0", Order=1)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public StorageSystemVolumeSnapMirrorStatus[] StorageVolumeSnapMirrorStatus;
        
        public SDSnapmirrorGetStatusResponse() {
        }
        
        public SDSnapmirrorGetStatusResponse(SDMessage Message, StorageSystemVolumeSnapMirrorStatus[] StorageVolumeSnapMirrorStatus) {
            this.Message = Message;
            this.StorageVolumeSnapMirrorStatus = StorageVolumeSnapMirrorStatus;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDSnapmirrorBreak", WrapperNamespace="http://www.galdalor.com/SnapDrive/SnapRemote/v_1.0", IsWrapped=true)]
    public class SDSnapmirrorBreakRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/SnapRemote/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public SnapMirrorRelationship[] SnapmirrorRelationships;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/SnapRemote/v_1.0", Order=1)]
        public bool bAbortOnError;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/SnapRemote/v_1.0", Order=2)]
        public uint iConcurrencyLevel;
        
        public SDSnapmirrorBreakRequest() {
        }
        
        public SDSnapmirrorBreakRequest(SnapMirrorRelationship[] SnapmirrorRelationships, bool bAbortOnError, uint iConcurrencyLevel) {
            this.SnapmirrorRelationships = SnapmirrorRelationships;
            this.bAbortOnError = bAbortOnError;
            this.iConcurrencyLevel = iConcurrencyLevel;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDSnapmirrorBreakResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/SnapRemote/v_1.0", IsWrapped=true)]
    public class SDSnapmirrorBreakResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/SnapRemote/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDMessage Message;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/SnapRemote/v_1.0", Order=1)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public SnapMirrorRelationshipStatus[] SnapmirrorRelationshipStatus;
        
        public SDSnapmirrorBreakResponse() {
        }
        
        public SDSnapmirrorBreakResponse(SDMessage Message, SnapMirrorRelationshipStatus[] SnapmirrorRelationshipStatus) {
            this.Message = Message;
            this.SnapmirrorRelationshipStatus = SnapmirrorRelationshipStatus;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDSnapmirrorResync", WrapperNamespace="http://www.galdalor.com/SnapDrive/SnapRemote/v_1.0", IsWrapped=true)]
    public class SDSnapmirrorResyncRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/SnapRemote/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public SnapMirrorRelationship[] SnapMirrorRelationships;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/SnapRemote/v_1.0", Order=1)]
        public uint iCallbackFrequency;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/SnapRemote/v_1.0", Order=2)]
        public int nThrottle;
        
        public SDSnapmirrorResyncRequest() {
        }
        
        public SDSnapmirrorResyncRequest(SnapMirrorRelationship[] SnapMirrorRelationships, uint iCallbackFrequency, int nThrottle) {
            this.SnapMirrorRelationships = SnapMirrorRelationships;
            this.iCallbackFrequency = iCallbackFrequency;
            this.nThrottle = nThrottle;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDSnapmirrorResyncResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/SnapRemote/v_1.0", IsWrapped=true)]
    public class SDSnapmirrorResyncResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/SnapRemote/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDMessage Message;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/SnapRemote/v_1.0", Order=1)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public SnapMirrorRelationshipStatus[] SnapMirrorRelationshipStatus;
        
        public SDSnapmirrorResyncResponse() {
        }
        
        public SDSnapmirrorResyncResponse(SDMessage Message, SnapMirrorRelationshipStatus[] SnapMirrorRelationshipStatus) {
            this.Message = Message;
            this.SnapMirrorRelationshipStatus = SnapMirrorRelationshipStatus;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDSnapmirrorRelease", WrapperNamespace="http://www.galdalor.com/SnapDrive/SnapRemote/v_1.0", IsWrapped=true)]
    public class SDSnapmirrorReleaseRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/SnapRemote/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public SnapMirrorRelationship[] SnapMirrorRelationships;
        
        public SDSnapmirrorReleaseRequest() {
        }
        
        public SDSnapmirrorReleaseRequest(SnapMirrorRelationship[] SnapMirrorRelationships) {
            this.SnapMirrorRelationships = SnapMirrorRelationships;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDSnapmirrorReleaseResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/SnapRemote/v_1.0", IsWrapped=true)]
    public class SDSnapmirrorReleaseResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/SnapRemote/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDMessage Message;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/SnapRemote/v_1.0", Order=1)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public SnapMirrorRelationshipStatus[] SnapMirrorRelationshipStatus;
        
        public SDSnapmirrorReleaseResponse() {
        }
        
        public SDSnapmirrorReleaseResponse(SDMessage Message, SnapMirrorRelationshipStatus[] SnapMirrorRelationshipStatus) {
            this.Message = Message;
            this.SnapMirrorRelationshipStatus = SnapMirrorRelationshipStatus;
        }
    }
    
    /// <summary>
    /// Pushed over the duplex channel while a resync runs: the state of the mirrors so far.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDSnapmirrorNotification", WrapperNamespace="http://www.galdalor.com/SnapDrive/SnapRemote/v_1.0", IsWrapped=true)]
    public class SDSnapmirrorNotification {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/SnapRemote/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDMessage Message;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/SnapRemote/v_1.0", Order=1)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public SnapMirrorRelationshipStatus[] SnapMirrorRelationshipStatus;
        
        public SDSnapmirrorNotification() {
        }
        
        public SDSnapmirrorNotification(SDMessage Message, SnapMirrorRelationshipStatus[] SnapMirrorRelationshipStatus) {
            this.Message = Message;
            this.SnapMirrorRelationshipStatus = SnapMirrorRelationshipStatus;
        }
    }
    
}
namespace BralaDor.SDSnapshot_10 {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDSnapshotCreate", WrapperNamespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1.0", IsWrapped=true)]
    public class SDSnapshotCreateRequest {
        
        public SDSnapshotCreateRequest() {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDSnapshotCreateResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1.0", IsWrapped=true)]
    public class SDSnapshotCreateResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDMessage Message;
        
        public SDSnapshotCreateResponse() {
        }
        
        public SDSnapshotCreateResponse(SDMessage Message) {
            this.Message = Message;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDSnapshotDelete", WrapperNamespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1.0", IsWrapped=true)]
    public class SDSnapshotDeleteRequest {
        
        public SDSnapshotDeleteRequest() {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDSnapshotDeleteResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1.0", IsWrapped=true)]
    public class SDSnapshotDeleteResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDMessage Message;
        
        public SDSnapshotDeleteResponse() {
        }
        
        public SDSnapshotDeleteResponse(SDMessage Message) {
            this.Message = Message;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDSnapshotCanCreateFlexClone", WrapperNamespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1.0", IsWrapped=true)]
    public class SDSnapshotCanCreateFlexCloneRequest {
        
        public SDSnapshotCanCreateFlexCloneRequest() {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDSnapshotCanCreateFlexCloneResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1.0", IsWrapped=true)]
    public class SDSnapshotCanCreateFlexCloneResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDMessage Message;
        
        public SDSnapshotCanCreateFlexCloneResponse() {
        }
        
        public SDSnapshotCanCreateFlexCloneResponse(SDMessage Message) {
            this.Message = Message;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDSnapshotCapabilityInfo", WrapperNamespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1.0", IsWrapped=true)]
    public class SDSnapshotCapabilityInfoRequest {
        
        public SDSnapshotCapabilityInfoRequest() {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDSnapshotCapabilityInfoResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1.0", IsWrapped=true)]
    public class SDSnapshotCapabilityInfoResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDMessage Message;
        
        public SDSnapshotCapabilityInfoResponse() {
        }
        
        public SDSnapshotCapabilityInfoResponse(SDMessage Message) {
            this.Message = Message;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDSnapshotConnect", WrapperNamespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1.0", IsWrapped=true)]
    public class SDSnapshotConnectRequest {
        
        public SDSnapshotConnectRequest() {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDSnapshotConnectResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1.0", IsWrapped=true)]
    public class SDSnapshotConnectResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDMessage Message;
        
        public SDSnapshotConnectResponse() {
        }
        
        public SDSnapshotConnectResponse(SDMessage Message) {
            this.Message = Message;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDSnapshotJobResult", WrapperNamespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1.0", IsWrapped=true)]
    public class SDSnapshotJobResultRequest {
        
        public SDSnapshotJobResultRequest() {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDSnapshotJobResultResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1.0", IsWrapped=true)]
    public class SDSnapshotJobResultResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDMessage Message;
        
        public SDSnapshotJobResultResponse() {
        }
        
        public SDSnapshotJobResultResponse(SDMessage Message) {
            this.Message = Message;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDSnapshotJobStatus", WrapperNamespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1.0", IsWrapped=true)]
    public class SDSnapshotJobStatusRequest {
        
        public SDSnapshotJobStatusRequest() {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDSnapshotJobStatusResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1.0", IsWrapped=true)]
    public class SDSnapshotJobStatusResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDMessage Message;
        
        public SDSnapshotJobStatusResponse() {
        }
        
        public SDSnapshotJobStatusResponse(SDMessage Message) {
            this.Message = Message;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDSnapshotRename", WrapperNamespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1.0", IsWrapped=true)]
    public class SDSnapshotRenameRequest {
        
        public SDSnapshotRenameRequest() {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDSnapshotRenameResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1.0", IsWrapped=true)]
    public class SDSnapshotRenameResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDMessage Message;
        
        public SDSnapshotRenameResponse() {
        }
        
        public SDSnapshotRenameResponse(SDMessage Message) {
            this.Message = Message;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDSnapshotRestore", WrapperNamespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1.0", IsWrapped=true)]
    public class SDSnapshotRestoreRequest {
        
        public SDSnapshotRestoreRequest() {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDSnapshotRestoreResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1.0", IsWrapped=true)]
    public class SDSnapshotRestoreResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDMessage Message;
        
        public SDSnapshotRestoreResponse() {
        }
        
        public SDSnapshotRestoreResponse(SDMessage Message) {
            this.Message = Message;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDSnapshotDisconnect", WrapperNamespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1.0", IsWrapped=true)]
    public class SDSnapshotDisconnectRequest {
        
        public SDSnapshotDisconnectRequest() {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDSnapshotDisconnectResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1.0", IsWrapped=true)]
    public class SDSnapshotDisconnectResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDMessage Message;
        
        public SDSnapshotDisconnectResponse() {
        }
        
        public SDSnapshotDisconnectResponse(SDMessage Message) {
            this.Message = Message;
        }
    }
    
}
namespace BralaDor.SDSnapshot_11 {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDSnapshotConnect", WrapperNamespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1_1", IsWrapped=true)]
    public class SDSnapshotConnectRequest {
        
        public SDSnapshotConnectRequest() {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDSnapshotConnectResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1_1", IsWrapped=true)]
    public class SDSnapshotConnectResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1_1", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDMessage Message;
        
        public SDSnapshotConnectResponse() {
        }
        
        public SDSnapshotConnectResponse(SDMessage Message) {
            this.Message = Message;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDSnapshotRestore", WrapperNamespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1_1", IsWrapped=true)]
    public class SDSnapshotRestoreRequest {
        
        public SDSnapshotRestoreRequest() {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDSnapshotRestoreResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1_1", IsWrapped=true)]
    public class SDSnapshotRestoreResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1_1", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDMessage Message;
        
        public SDSnapshotRestoreResponse() {
        }
        
        public SDSnapshotRestoreResponse(SDMessage Message) {
            this.Message = Message;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDSnapshotDisconnect", WrapperNamespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1_1", IsWrapped=true)]
    public class SDSnapshotDisconnectRequest {
        
        public SDSnapshotDisconnectRequest() {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDSnapshotDisconnectResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1_1", IsWrapped=true)]
    public class SDSnapshotDisconnectResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1_1", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDMessage Message;
        
        public SDSnapshotDisconnectResponse() {
        }
        
        public SDSnapshotDisconnectResponse(SDMessage Message) {
            this.Message = Message;
        }
    }
    
}
namespace BralaDor.SDDiscovery_10 {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDiscoveryBaseDeviceListInfo", WrapperNamespace="http://www.galdalor.com/SnapDrive/Discovery/v_1.0", IsWrapped=true)]
    public class SDDiscoveryBaseDeviceListInfoRequest {
        
        public SDDiscoveryBaseDeviceListInfoRequest() {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDiscoveryBaseDeviceListInfoResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Discovery/v_1.0", IsWrapped=true)]
    public class SDDiscoveryBaseDeviceListInfoResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Discovery/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDMessage Message;
        
        public SDDiscoveryBaseDeviceListInfoResponse() {
        }
        
        public SDDiscoveryBaseDeviceListInfoResponse(SDMessage Message) {
            this.Message = Message;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDiscoveryDiskGroupListInfo", WrapperNamespace="http://www.galdalor.com/SnapDrive/Discovery/v_1.0", IsWrapped=true)]
    public class SDDiscoveryDiskGroupListInfoRequest {
        
        public SDDiscoveryDiskGroupListInfoRequest() {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDiscoveryDiskGroupListInfoResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Discovery/v_1.0", IsWrapped=true)]
    public class SDDiscoveryDiskGroupListInfoResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Discovery/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDMessage Message;
        
        public SDDiscoveryDiskGroupListInfoResponse() {
        }
        
        public SDDiscoveryDiskGroupListInfoResponse(SDMessage Message) {
            this.Message = Message;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDiscoveryFileSystemListInfo", WrapperNamespace="http://www.galdalor.com/SnapDrive/Discovery/v_1.0", IsWrapped=true)]
    public class SDDiscoveryFileSystemListInfoRequest {
        
        public SDDiscoveryFileSystemListInfoRequest() {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDiscoveryFileSystemListInfoResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Discovery/v_1.0", IsWrapped=true)]
    public class SDDiscoveryFileSystemListInfoResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Discovery/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDMessage Message;
        
        public SDDiscoveryFileSystemListInfoResponse() {
        }
        
        public SDDiscoveryFileSystemListInfoResponse(SDMessage Message) {
            this.Message = Message;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDiscoveryGetInfo", WrapperNamespace="http://www.galdalor.com/SnapDrive/Discovery/v_1.0", IsWrapped=true)]
    public class SDDiscoveryGetInfoRequest {
        
        public SDDiscoveryGetInfoRequest() {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDiscoveryGetInfoResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Discovery/v_1.0", IsWrapped=true)]
    public class SDDiscoveryGetInfoResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Discovery/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDMessage Message;
        
        public SDDiscoveryGetInfoResponse() {
        }
        
        public SDDiscoveryGetInfoResponse(SDMessage Message) {
            this.Message = Message;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDiscoveryInitiatorListInfo", WrapperNamespace="http://www.galdalor.com/SnapDrive/Discovery/v_1.0", IsWrapped=true)]
    public class SDDiscoveryInitiatorListInfoRequest {
        
        public SDDiscoveryInitiatorListInfoRequest() {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDiscoveryInitiatorListInfoResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Discovery/v_1.0", IsWrapped=true)]
    public class SDDiscoveryInitiatorListInfoResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Discovery/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDMessage Message;
        
        /// <summary>The initiator ports of each host the agent serves.</summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Discovery/v_1.0", Order=1)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public SDDRInterfaces.HostInitiatorPorts[] HostInitiators;
        
        public SDDiscoveryInitiatorListInfoResponse() {
        }
        
        public SDDiscoveryInitiatorListInfoResponse(SDMessage Message) {
            this.Message = Message;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDiscoveryInitiatorTargetListInfo", WrapperNamespace="http://www.galdalor.com/SnapDrive/Discovery/v_1.0", IsWrapped=true)]
    public class SDDiscoveryInitiatorTargetListInfoRequest {
        
        public SDDiscoveryInitiatorTargetListInfoRequest() {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDiscoveryInitiatorTargetListInfoResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Discovery/v_1.0", IsWrapped=true)]
    public class SDDiscoveryInitiatorTargetListInfoResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Discovery/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDMessage Message;
        
        public SDDiscoveryInitiatorTargetListInfoResponse() {
        }
        
        public SDDiscoveryInitiatorTargetListInfoResponse(SDMessage Message) {
            this.Message = Message;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDiscoverySnapshotListInfo", WrapperNamespace="http://www.galdalor.com/SnapDrive/Discovery/v_1.0", IsWrapped=true)]
    public class SDDiscoverySnapshotListInfoRequest {
        
        public SDDiscoverySnapshotListInfoRequest() {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDiscoverySnapshotListInfoResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Discovery/v_1.0", IsWrapped=true)]
    public class SDDiscoverySnapshotListInfoResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Discovery/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDMessage Message;
        
        public SDDiscoverySnapshotListInfoResponse() {
        }
        
        public SDDiscoverySnapshotListInfoResponse(SDMessage Message) {
            this.Message = Message;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDiscoveryStorageResourceListInfo", WrapperNamespace="http://www.galdalor.com/SnapDrive/Discovery/v_1.0", IsWrapped=true)]
    public class SDDiscoveryStorageResourceListInfoRequest {
        
        public SDDiscoveryStorageResourceListInfoRequest() {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDiscoveryStorageResourceListInfoResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Discovery/v_1.0", IsWrapped=true)]
    public class SDDiscoveryStorageResourceListInfoResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Discovery/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDMessage Message;
        
        public SDDiscoveryStorageResourceListInfoResponse() {
        }
        
        public SDDiscoveryStorageResourceListInfoResponse(SDMessage Message) {
            this.Message = Message;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDiscoveryVolumeListInfo", WrapperNamespace="http://www.galdalor.com/SnapDrive/Discovery/v_1.0", IsWrapped=true)]
    public class SDDiscoveryVolumeListInfoRequest {
        
        public SDDiscoveryVolumeListInfoRequest() {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDiscoveryVolumeListInfoResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Discovery/v_1.0", IsWrapped=true)]
    public class SDDiscoveryVolumeListInfoResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Discovery/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDMessage Message;
        
        public SDDiscoveryVolumeListInfoResponse() {
        }
        
        public SDDiscoveryVolumeListInfoResponse(SDMessage Message) {
            this.Message = Message;
        }
    }
    
}
namespace BralaDor.SDAdmin_10 {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDAdminGetWebServicesInfo", WrapperNamespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", IsWrapped=true)]
    public class SDAdminGetWebServicesInfoRequest {
        
        public SDAdminGetWebServicesInfoRequest() {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDAdminGetWebServicesInfoResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", IsWrapped=true)]
    public class SDAdminGetWebServicesInfoResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public VersionInfo SnapDriveVersion;
        
        public SDAdminGetWebServicesInfoResponse() {
        }
        
        public SDAdminGetWebServicesInfoResponse(VersionInfo SnapDriveVersion) {
            this.SnapDriveVersion = SnapDriveVersion;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDAdminAPIProxy", WrapperNamespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", IsWrapped=true)]
    public class SDAdminAPIProxyRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public APIProxyRequest Request;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Target;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", Order=2)]
        public uint TimeOut;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", Order=3)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Username;
        
        public SDAdminAPIProxyRequest() {
        }
        
        public SDAdminAPIProxyRequest(APIProxyRequest Request, string Target, uint TimeOut, string Username) {
            this.Request = Request;
            this.Target = Target;
            this.TimeOut = TimeOut;
            this.Username = Username;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDAdminAPIProxyResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", IsWrapped=true)]
    public class SDAdminAPIProxyResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDMessage Message;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public APIProxyResponse APIResponse;
        
        public SDAdminAPIProxyResponse() {
        }
        
        public SDAdminAPIProxyResponse(SDMessage Message, APIProxyResponse APIResponse) {
            this.Message = Message;
            this.APIResponse = APIResponse;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDAdminLicenseListInfo", WrapperNamespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", IsWrapped=true)]
    public class SDAdminLicenseListInfoRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public string[] ProductNames;
        
        public SDAdminLicenseListInfoRequest() {
        }
        
        public SDAdminLicenseListInfoRequest(string[] ProductNames) {
            this.ProductNames = ProductNames;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDAdminLicenseListInfoResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", IsWrapped=true)]
    public class SDAdminLicenseListInfoResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDMessage Message;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", Order=1)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public SDLicenseInfo[] Licenses;
        
        public SDAdminLicenseListInfoResponse() {
        }
        
        public SDAdminLicenseListInfoResponse(SDMessage Message, SDLicenseInfo[] Licenses) {
            this.Message = Message;
            this.Licenses = Licenses;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDAdminLicenseSet", WrapperNamespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", IsWrapped=true)]
    public class SDAdminLicenseSetRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public SDLicenseInfo[] Licenses;
        
        public SDAdminLicenseSetRequest() {
        }
        
        public SDAdminLicenseSetRequest(SDLicenseInfo[] Licenses) {
            this.Licenses = Licenses;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDAdminLicenseSetResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", IsWrapped=true)]
    public class SDAdminLicenseSetResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDMessage Message;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", Order=1)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public SDLicenseInfo[] Licenses;
        
        public SDAdminLicenseSetResponse() {
        }
        
        public SDAdminLicenseSetResponse(SDMessage Message, SDLicenseInfo[] Licenses) {
            this.Message = Message;
            this.Licenses = Licenses;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDAdminProductListInfo", WrapperNamespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", IsWrapped=true)]
    public class SDAdminProductListInfoRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public string[] ProductNames;
        
        public SDAdminProductListInfoRequest() {
        }
        
        public SDAdminProductListInfoRequest(string[] ProductNames) {
            this.ProductNames = ProductNames;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDAdminProductListInfoResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", IsWrapped=true)]
    public class SDAdminProductListInfoResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDMessage Message;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", Order=1)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public SDProductInfo[] Products;
        
        public SDAdminProductListInfoResponse() {
        }
        
        public SDAdminProductListInfoResponse(SDMessage Message, SDProductInfo[] Products) {
            this.Message = Message;
            this.Products = Products;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDAdminProductSetConfig", WrapperNamespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", IsWrapped=true)]
    public class SDAdminProductSetConfigRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ProductName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", Order=1)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public ConfigurationParam[] ConfigSets;
        
        public SDAdminProductSetConfigRequest() {
        }
        
        public SDAdminProductSetConfigRequest(string ProductName, ConfigurationParam[] ConfigSets) {
            this.ProductName = ProductName;
            this.ConfigSets = ConfigSets;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDAdminProductSetConfigResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", IsWrapped=true)]
    public class SDAdminProductSetConfigResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDMessage Message;
        
        public SDAdminProductSetConfigResponse() {
        }
        
        public SDAdminProductSetConfigResponse(SDMessage Message) {
            this.Message = Message;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDAdminSendAutosupport", WrapperNamespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", IsWrapped=true)]
    public class SDAdminSendAutosupportRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public AutosupportMessage AutosupportMessage;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string StorageSystemName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", Order=2)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDStorageResource StorageResource;
        
        public SDAdminSendAutosupportRequest() {
        }
        
        public SDAdminSendAutosupportRequest(AutosupportMessage AutosupportMessage, string StorageSystemName, SDStorageResource StorageResource) {
            this.AutosupportMessage = AutosupportMessage;
            this.StorageSystemName = StorageSystemName;
            this.StorageResource = StorageResource;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDAdminSendAutosupportResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", IsWrapped=true)]
    public class SDAdminSendAutosupportResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDMessage Message;
        
        public SDAdminSendAutosupportResponse() {
        }
        
        public SDAdminSendAutosupportResponse(SDMessage Message) {
            this.Message = Message;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDAdminSetStorageSystemCredentials", WrapperNamespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", IsWrapped=true)]
    public class SDAdminSetStorageSystemCredentialsRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public StorageSystemCredential[] StorageSystemCredentials;
        
        public SDAdminSetStorageSystemCredentialsRequest() {
        }
        
        public SDAdminSetStorageSystemCredentialsRequest(StorageSystemCredential[] StorageSystemCredentials) {
            this.StorageSystemCredentials = StorageSystemCredentials;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDAdminSetStorageSystemCredentialsResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", IsWrapped=true)]
    public class SDAdminSetStorageSystemCredentialsResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDMessage Message;
        
        public SDAdminSetStorageSystemCredentialsResponse() {
        }
        
        public SDAdminSetStorageSystemCredentialsResponse(SDMessage Message) {
            this.Message = Message;
        }
    }
    
}
namespace BralaDor.SDDataset_10 {
    
    /// <summary>
    /// The Dataset service's status and fault detail: the common SDMessage under this service's
    /// schema namespace.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="SDMessage", Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0")]
    public partial class SDMessage : BralaDor.SDMessage {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetJobStatus", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public class SDDatasetJobStatusRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string JobId;
        
        public SDDatasetJobStatusRequest() {
        }
        
        public SDDatasetJobStatusRequest(string JobId) {
            this.JobId = JobId;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetJobStatusResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public class SDDatasetJobStatusResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDMessage Message;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=1)]
        public JobStatus JobStatus;
        
        public SDDatasetJobStatusResponse() {
        }
        
        public SDDatasetJobStatusResponse(SDMessage Message, JobStatus JobStatus) {
            this.Message = Message;
            this.JobStatus = JobStatus;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetProtectionPolicySet", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public class SDDatasetProtectionPolicySetRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string DatasetName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string PolicyName;
        
        public SDDatasetProtectionPolicySetRequest() {
        }
        
        public SDDatasetProtectionPolicySetRequest(string DatasetName, string PolicyName) {
            this.DatasetName = DatasetName;
            this.PolicyName = PolicyName;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetProtectionPolicySetResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public class SDDatasetProtectionPolicySetResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDMessage Message;
        
        public SDDatasetProtectionPolicySetResponse() {
        }
        
        public SDDatasetProtectionPolicySetResponse(SDMessage Message) {
            this.Message = Message;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupMetadataSet", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public class SDDatasetBackupMetadataSetRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string DatasetName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=1)]
        public int BackupVersion;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=2)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public BackupMetadata[] BackupMetadata;
        
        public SDDatasetBackupMetadataSetRequest() {
        }
        
        public SDDatasetBackupMetadataSetRequest(string DatasetName, int BackupVersion, BackupMetadata[] BackupMetadata) {
            this.DatasetName = DatasetName;
            this.BackupVersion = BackupVersion;
            this.BackupMetadata = BackupMetadata;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupMetadataSetResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public class SDDatasetBackupMetadataSetResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDMessage Message;
        
        public SDDatasetBackupMetadataSetResponse() {
        }
        
        public SDDatasetBackupMetadataSetResponse(SDMessage Message) {
            this.Message = Message;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetMetadataSet", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public class SDDatasetMetadataSetRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string DatasetName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=1)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public Metadata[] DatasetMetadata;
        
        public SDDatasetMetadataSetRequest() {
        }
        
        public SDDatasetMetadataSetRequest(string DatasetName, Metadata[] DatasetMetadata) {
            this.DatasetName = DatasetName;
            this.DatasetMetadata = DatasetMetadata;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetMetadataSetResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public class SDDatasetMetadataSetResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDMessage Message;
        
        public SDDatasetMetadataSetResponse() {
        }
        
        public SDDatasetMetadataSetResponse(SDMessage Message) {
            this.Message = Message;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetTransferNow", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public class SDDatasetTransferNowRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string DatasetName;
        
        public SDDatasetTransferNowRequest() {
        }
        
        public SDDatasetTransferNowRequest(string DatasetName) {
            this.DatasetName = DatasetName;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetTransferNowResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public class SDDatasetTransferNowResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDMessage Message;
        
        public SDDatasetTransferNowResponse() {
        }
        
        public SDDatasetTransferNowResponse(SDMessage Message) {
            this.Message = Message;
        }
    }
    
}
namespace BralaDor.SDProvision_10 {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDProvisionRemoveInitiatorResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Provision/v_1.0", IsWrapped=true)]
    public class SDProvisionRemoveInitiatorResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Provision/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDMessage Message;
        
        public SDProvisionRemoveInitiatorResponse() {
        }
        
        public SDProvisionRemoveInitiatorResponse(SDMessage Message) {
            this.Message = Message;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDProvisionValidateConnectStorage", WrapperNamespace="http://www.galdalor.com/SnapDrive/Provision/v_1.0", IsWrapped=true)]
    public class SDProvisionValidateConnectStorageRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Provision/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public SDDRInterfaces.StorageConnectParams[] StorageConnectParams;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Provision/v_1.0", Order=1)]
        public bool AbortOnError;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Provision/v_1.0", Order=2)]
        public uint iConcurrencyLevel;
        
        public SDProvisionValidateConnectStorageRequest() {
        }
        
        public SDProvisionValidateConnectStorageRequest(SDDRInterfaces.StorageConnectParams[] StorageConnectParams, bool AbortOnError, uint iConcurrencyLevel) {
            this.StorageConnectParams = StorageConnectParams;
            this.AbortOnError = AbortOnError;
            this.iConcurrencyLevel = iConcurrencyLevel;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDProvisionValidateConnectStorageResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Provision/v_1.0", IsWrapped=true)]
    public class SDProvisionValidateConnectStorageResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Provision/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDMessage Message;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Provision/v_1.0", Order=1)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public SDDRInterfaces.ConnectedStorage[] ConnectedStorage;
        
        public SDProvisionValidateConnectStorageResponse() {
        }
        
        public SDProvisionValidateConnectStorageResponse(SDMessage Message, SDDRInterfaces.ConnectedStorage[] ConnectedStorage) {
            this.Message = Message;
            this.ConnectedStorage = ConnectedStorage;
        }
    }
    
}
