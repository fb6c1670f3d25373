// Data types and the cancel-operation message contracts of the storage agent's DR services
// (SDProvision_DR, SDSnapshot_DR), in the generated-proxy style of SDProvision_Deprecated.cs.
// Members are the ones SMBCStorageManager (015) sets and reads.
namespace SDDRInterfaces {
    
    /// <summary>
    /// Status and fault detail of the DR services: SDError is the numeric result (0 = success),
    /// Message its text.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.30")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/DRCommon")]
    public partial class SDMessage {
        
        private int sDErrorField;

        private string messageField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int SDError {
            get {
                return this.sDErrorField;
            }
            set {
                this.sDErrorField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=1)]
        public string Message {
            get {
                return this.messageField;
            }
            set {
                this.messageField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.30")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/DRCommon")]
    public partial class FileSystemParams {
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Name")]
        public string[] MountPaths { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.30")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/DRCommon")]
    public partial class ClusterGroupParams {
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public string ClusterResourceGroupName { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=1)]
        public string ClusterGroupDescription { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.30")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/DRCommon")]
    public partial class SDInitiatorPort {
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public BralaDor.InitiatorInformation InitiatorInfo { get; set; }
    }
    
    /// <summary>
    /// The initiator ports of one host that a LUN is to be mapped to.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.30")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/DRCommon")]
    public partial class HostInitiatorPorts {
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public string HostName { get; set; }
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=1)]
        public SDInitiatorPort[] InitiatorPorts { get; set; }
    }
    
    /// <summary>
    /// Storage system and path of a connected LUN.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.30")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/DRCommon")]
    public partial class LunInformation {
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public string StorageSystemName { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=1)]
        public string StorageVolumeName { get; set; }
    }
    
    /// <summary>
    /// One LUN to connect: where it is (storage system, LUN path, optional snapshot), where it is
    /// mounted, whether it is a shared cluster disk and which host initiators it is mapped to.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.30")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/DR")]
    public partial class StorageConnectParams {
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public string StorageSystemName { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=1)]
        public string LunPath { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=2)]
        public string SnapshotName { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=3)]
        public FileSystemParams FileSystemParams { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public bool bShareDisk { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=5)]
        public ClusterGroupParams ClusterGroupParams { get; set; }
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=6)]
        public HostInitiatorPorts[] InitiatorInfo { get; set; }
    }
    
    /// <summary>
    /// One LUN to disconnect, named by its storage system, LUN path and mount paths.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.30")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/DR")]
    public partial class StorageDisconnectParams {
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public string StorageSystem { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=1)]
        public string LunPath { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=2)]
        public FileSystemParams FileSystemName { get; set; }
    }
    
    /// <summary>
    /// Result for one LUN of a connect, validate or disconnect: the LUN, its host file system and
    /// the per-LUN result in message.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.30")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/DR")]
    public partial class ConnectedStorage {
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public LunInformation LunInformation { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=1)]
        public FileSystemParams HostFileSystem { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=2)]
        public SDMessage message { get; set; }
    }
    
    /// <summary>
    /// One volume to restore from a snapshot; the reply carries the same entry with the result in
    /// Message.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.30")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/DR")]
    public partial class SnapShotRestoreParam {
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public string StorageSystemName { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=1)]
        public string StorageVolumeName { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=2)]
        public string SnapShotName { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public bool bVolumeBasedRestore { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public bool bForce { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=5)]
        public SDMessage Message { get; set; }
    }
    
    /// <summary>
    /// FlexClone state of one mount point (SDSnapshotGetFlexCloneStatus); no caller in this tree
    /// reads its members.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.30")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/DR")]
    public partial class FlexCloneStatus {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDProvisionCancelOperation", WrapperNamespace="http://www.galdalor.com/SnapDrive/DR", IsWrapped=true)]
    public class SDProvisionCancelOperationRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/DR", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string OperationTag;
        
        public SDProvisionCancelOperationRequest() {
        }
        
        public SDProvisionCancelOperationRequest(string OperationTag) {
            this.OperationTag = OperationTag;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDProvisionCancelOperationResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/DR", IsWrapped=true)]
    public class SDProvisionCancelOperationResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/DR", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDMessage Message;
        
        public SDProvisionCancelOperationResponse() {
        }
        
        public SDProvisionCancelOperationResponse(SDMessage Message) {
            this.Message = Message;
        }
    }
}
