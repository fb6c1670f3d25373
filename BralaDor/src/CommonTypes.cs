// Shared data types of the storage agent's web services (Common, SnapRemote, Dataset, Admin and
// Provision v1.0 schemas), in the generated-proxy style of Reference.cs. Members are the ones the
// callers in this tree read and write.
namespace BralaDor {
    
    /// <summary>
    /// Status and fault detail the services return: SDError is the numeric result (0 = success),
    /// Message its text.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    public partial class SnapshotLocator {
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public string StorageSystemName { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=1)]
        public string StorageVolumeName { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=2)]
        public string SnapshotName { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    public partial class SDStorageResource {
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public string ResourceName { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public ResourceType ResourceType { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    public partial class StorageVolume {
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public string StorageSystemName { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=1)]
        public string StorageVolumeName { get; set; }
    }
    
    /// <summary>
    /// The Common v1.1 twin of StorageResourceMapping (same members, other schema namespace).
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="StorageResourceMapping", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1_1")]
    public partial class StorageResourceMapping1 {
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public SDStorageResource OriginalStorageResource { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=1)]
        public SDStorageResource NewStorageResource { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public bool Shared { get; set; }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SharedSpecified { get; set; }
    }
    
    /// <summary>
    /// The Dataset v1.0 twin of BackupLocationInfo1.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0")]
    public partial class BackupLocationInfo {
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int BackupId { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public SnapshotLocator PrimarySnapshotLocator { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public SnapshotLocator SecondarySnapshotLocator { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public PolicyNodeInfo SecondaryNodeInfo { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    public partial class InitiatorInformation {
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public InitiatorType InitiatorType { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=1)]
        public string MappingName { get; set; }
    }
    
    /// <summary>
    /// Same shape as SnapVaultRelationship: source and destination volume of one mirror.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/SnapRemote/v_1.0")]
    public partial class SnapMirrorRelationship {
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public StorageVolume SourceStorageLocation { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public StorageVolume DestinationStorageLocation { get; set; }
    }
    
    /// <summary>
    /// Same shape as SnapVaultRelationshipStatus: state, status and lag of one mirror, with the
    /// per-mirror result in Message.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/SnapRemote/v_1.0")]
    public partial class SnapMirrorRelationshipStatus {
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public SnapMirrorRelationship SnapMirrorRelationship { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public SnapMirrorState SnapMirrorState { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public SnapMirrorStatus SnapMirrorStatus { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public int Lag { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=4)]
        public string BaseSnapshotName { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=5)]
        public SDMessage Message { get; set; }
    }
    
    /// <summary>
    /// SnapMirror state of one storage volume: whether SnapMirror is on and the relationships the
    /// volume takes part in.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/SnapRemote/v_1.0")]
    public partial class StorageSystemVolumeSnapMirrorStatus {
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public StorageVolume StorageVolume { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public bool bSnapMirrorOn { get; set; }
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=2)]
        public SnapMirrorRelationshipStatus[] SnapMirrorRelationshipStatus { get; set; }
    }
    
    // Admin v1.0 data types. No caller in this tree reads their members; they are carried as a
    // whole by SDAdmin_v10Client.
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0")]
    public partial class APIProxyRequest {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0")]
    public partial class APIProxyResponse {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0")]
    public partial class AutosupportMessage {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0")]
    public partial class ConfigurationParam {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    public partial class SDProductInfo {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    public partial class StorageSystemCredential {
    }
    
    // Provision v1.0 data types used only by the SDProvision_v10 message contracts, which nothing
    // in this tree calls. Connect/disconnect parameters and results are the DR types of
    // SDDRInterfaces (see SDDRInterfaces/DRTypes.cs).
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Provision/v_1.0")]
    public partial class CreatedStorage {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Provision/v_1.0")]
    public partial class InitiatorParams {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Provision/v_1.0")]
    public partial class StorageConnectInfo {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Provision/v_1.0")]
    public partial class StorageCreateParams {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Provision/v_1.0")]
    public partial class StorageCreationInfo {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Provision/v_1.0")]
    public partial class StorageExpandInfo {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Provision/v_1.0")]
    public partial class StorageExpandParams {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    public partial class StorageSystemShare {
    }
    
    // Typed channels the SD*ServiceClient classes open: each is the service contract plus
    // IClientChannel, as svcutil generates them.
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public interface SDSnapMirrorServiceChannel : BralaDor.SDSnapRemote_10.SDSnapRemote_v10, System.ServiceModel.IClientChannel {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public interface SDProvisionServiceChannel : SDDRInterfaces.SDProvision_Deprecated, System.ServiceModel.IClientChannel {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public interface SDSnapshotServiceChannel : SDDRInterfaces.SDSnapshot_Deprecated, System.ServiceModel.IClientChannel {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public interface SDDatasetServiceChannel : BralaDor.SDDataset_10.SDDataset_v10, System.ServiceModel.IClientChannel {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public interface SDDatasetServiceChannel_12 : BralaDor.SDDataset_12.SDDataset_v1_2, System.ServiceModel.IClientChannel {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public interface SDDiscovery_v10ServiceChannel : BralaDor.SDDiscovery_10.SDDiscovery_v10, System.ServiceModel.IClientChannel {
    }
}
