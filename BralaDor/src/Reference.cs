namespace BralaDor {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    public partial class SDLicenseInfo {
        
        private string productNameField;

        private string featureNameField;

        private string featureDescriptionField;

        private string licenseKeyField;

        private SDMessage messageField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public string ProductName {
            get {
                return this.productNameField;
            }
            set {
                this.productNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=1)]
        public string FeatureName {
            get {
                return this.featureNameField;
            }
            set {
                this.featureNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=2)]
        public string FeatureDescription {
            get {
                return this.featureDescriptionField;
            }
            set {
                this.featureDescriptionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=3)]
        public string LicenseKey {
            get {
                return this.licenseKeyField;
            }
            set {
                this.licenseKeyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=4)]
        public SDMessage Message {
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
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="PolicyConnectionInfo", Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_2")]
    public partial class PolicyConnectionInfo1 {
        
        private string fromNodeNameField;

        private int fromNodeIdField;

        private string toNodeNameField;

        private int toNodeIdField;

        private ConnectionType connectionTypeField;

        private string backupScheduleNameField;

        private int backupScheduleIdField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string FromNodeName {
            get {
                return this.fromNodeNameField;
            }
            set {
                this.fromNodeNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int FromNodeId {
            get {
                return this.fromNodeIdField;
            }
            set {
                this.fromNodeIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string ToNodeName {
            get {
                return this.toNodeNameField;
            }
            set {
                this.toNodeNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public int ToNodeId {
            get {
                return this.toNodeIdField;
            }
            set {
                this.toNodeIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public ConnectionType ConnectionType {
            get {
                return this.connectionTypeField;
            }
            set {
                this.connectionTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public string BackupScheduleName {
            get {
                return this.backupScheduleNameField;
            }
            set {
                this.backupScheduleNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public int BackupScheduleId {
            get {
                return this.backupScheduleIdField;
            }
            set {
                this.backupScheduleIdField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="DatasetPolicyInfo", Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_2")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    public partial class DatasetPolicyInfo1 {
        
        private string policyNameField;

        private string descriptionField;

        private PolicyConnectionInfo1[] policyConnectionsField;

        private PolicyNodeInfo1[] policyNodesField;

        private bool isNDLRCompatibleField;
        
        private bool isNDLRCompatibleFieldSpecified;

        private bool isModifiableField;
        
        private bool isModifiableFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string PolicyName {
            get {
                return this.policyNameField;
            }
            set {
                this.policyNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=2)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public PolicyConnectionInfo1[] PolicyConnections {
            get {
                return this.policyConnectionsField;
            }
            set {
                this.policyConnectionsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=3)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public PolicyNodeInfo1[] PolicyNodes {
            get {
                return this.policyNodesField;
            }
            set {
                this.policyNodesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public bool IsNDLRCompatible {
            get {
                return this.isNDLRCompatibleField;
            }
            set {
                this.isNDLRCompatibleField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsNDLRCompatibleSpecified {
            get {
                return this.isNDLRCompatibleFieldSpecified;
            }
            set {
                this.isNDLRCompatibleFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public bool IsModifiable {
            get {
                return this.isModifiableField;
            }
            set {
                this.isModifiableField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsModifiableSpecified {
            get {
                return this.isModifiableFieldSpecified;
            }
            set {
                this.isModifiableFieldSpecified = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="PolicyNodeInfo", Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_2")]
    public partial class PolicyNodeInfo1 {
        
        private string nodeNameField;

        private int nodeIdField;

        private int dailyRetentionCountField;

        private int dailyRetentionDurationField;

        private int hourlyRetentionCountField;

        private int hourlyRetentionDurationField;

        private int monthlyRetentionCountField;

        private int monthlyRetentionDurationField;

        private int weeklyRetentionCountField;

        private int weeklyRetentionDurationField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string NodeName {
            get {
                return this.nodeNameField;
            }
            set {
                this.nodeNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int NodeId {
            get {
                return this.nodeIdField;
            }
            set {
                this.nodeIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public int DailyRetentionCount {
            get {
                return this.dailyRetentionCountField;
            }
            set {
                this.dailyRetentionCountField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public int DailyRetentionDuration {
            get {
                return this.dailyRetentionDurationField;
            }
            set {
                this.dailyRetentionDurationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public int HourlyRetentionCount {
            get {
                return this.hourlyRetentionCountField;
            }
            set {
                this.hourlyRetentionCountField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public int HourlyRetentionDuration {
            get {
                return this.hourlyRetentionDurationField;
            }
            set {
                this.hourlyRetentionDurationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public int MonthlyRetentionCount {
            get {
                return this.monthlyRetentionCountField;
            }
            set {
                this.monthlyRetentionCountField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public int MonthlyRetentionDuration {
            get {
                return this.monthlyRetentionDurationField;
            }
            set {
                this.monthlyRetentionDurationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public int WeeklyRetentionCount {
            get {
                return this.weeklyRetentionCountField;
            }
            set {
                this.weeklyRetentionCountField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public int WeeklyRetentionDuration {
            get {
                return this.weeklyRetentionDurationField;
            }
            set {
                this.weeklyRetentionDurationField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="DatasetInfo", Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_2")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    public partial class DatasetInfo1 {
        
        private ConformanceStatus conformanceStatusField;

        private ProtectionStatus protectionStatusField;
        
        private bool protectionStatusFieldSpecified;

        private bool applicationDataField;

        private bool dpIgnoredField;

        private bool dpSuspendedField;

        private bool protectedField;

        private int memberCountField;

        private string datasetDescriptionField;

        private int datasetIdField;

        private SDMessage messageField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public ConformanceStatus ConformanceStatus {
            get {
                return this.conformanceStatusField;
            }
            set {
                this.conformanceStatusField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public ProtectionStatus ProtectionStatus {
            get {
                return this.protectionStatusField;
            }
            set {
                this.protectionStatusField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ProtectionStatusSpecified {
            get {
                return this.protectionStatusFieldSpecified;
            }
            set {
                this.protectionStatusFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public bool ApplicationData {
            get {
                return this.applicationDataField;
            }
            set {
                this.applicationDataField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public bool DpIgnored {
            get {
                return this.dpIgnoredField;
            }
            set {
                this.dpIgnoredField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public bool DpSuspended {
            get {
                return this.dpSuspendedField;
            }
            set {
                this.dpSuspendedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public bool Protected {
            get {
                return this.protectedField;
            }
            set {
                this.protectedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public int MemberCount {
            get {
                return this.memberCountField;
            }
            set {
                this.memberCountField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public string DatasetDescription {
            get {
                return this.datasetDescriptionField;
            }
            set {
                this.datasetDescriptionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public int DatasetId {
            get {
                return this.datasetIdField;
            }
            set {
                this.datasetIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public SDMessage Message {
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
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="BackupLocationInfo", Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_2")]
    public partial class BackupLocationInfo1 {
        
        private int backupIdField;

        private SnapshotLocator primarySnapshotLocatorField;

        private SnapshotLocator secondarySnapshotLocatorField;

        private PolicyNodeInfo1 secondaryNodeInfoField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int BackupId {
            get {
                return this.backupIdField;
            }
            set {
                this.backupIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public SnapshotLocator PrimarySnapshotLocator {
            get {
                return this.primarySnapshotLocatorField;
            }
            set {
                this.primarySnapshotLocatorField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public SnapshotLocator SecondarySnapshotLocator {
            get {
                return this.secondarySnapshotLocatorField;
            }
            set {
                this.secondarySnapshotLocatorField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public PolicyNodeInfo1 SecondaryNodeInfo {
            get {
                return this.secondaryNodeInfoField;
            }
            set {
                this.secondaryNodeInfoField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="RestoreNewPathParam", Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    public partial class RestoreNewPathParam1 {
        
        private SnapshotLocator primarySnapshotField;

        private StorageResourceMapping1[] storageResourceMappingsField;

        private RestoreNewPathParamNewStoragePath1 newStoragePathField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public SnapshotLocator PrimarySnapshot {
            get {
                return this.primarySnapshotField;
            }
            set {
                this.primarySnapshotField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=1)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://www.galdalor.com/SnapDrive/Common/v_1_1")]
        public StorageResourceMapping1[] StorageResourceMappings {
            get {
                return this.storageResourceMappingsField;
            }
            set {
                this.storageResourceMappingsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public RestoreNewPathParamNewStoragePath1 NewStoragePath {
            get {
                return this.newStoragePathField;
            }
            set {
                this.newStoragePathField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    public partial class RestoreNewPathParamNewStoragePath1 {
        
        private string storageSystemNameField;

        private string storageVolumeNameField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public string StorageSystemName {
            get {
                return this.storageSystemNameField;
            }
            set {
                this.storageSystemNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=1)]
        public string StorageVolumeName {
            get {
                return this.storageVolumeNameField;
            }
            set {
                this.storageVolumeNameField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/SnapRemote/v_1.0")]
    public partial class SnapVaultRelationship {
        
        private StorageVolume sourceStorageLocationField;

        private StorageVolume destinationStorageLocationField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public StorageVolume SourceStorageLocation {
            get {
                return this.sourceStorageLocationField;
            }
            set {
                this.sourceStorageLocationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public StorageVolume DestinationStorageLocation {
            get {
                return this.destinationStorageLocationField;
            }
            set {
                this.destinationStorageLocationField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/SnapRemote/v_1.0")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    public partial class SnapVaultRelationshipStatus {
        
        private SnapVaultRelationship snapVaultRelationshipField;

        private SnapVaultState snapVaultStateField;

        private SnapVaultStatus snapVaultStatusField;

        private int lagField;
        
        private bool lagFieldSpecified;

        private string baseSnapshotNameField;

        private SDMessage messageField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public SnapVaultRelationship SnapVaultRelationship {
            get {
                return this.snapVaultRelationshipField;
            }
            set {
                this.snapVaultRelationshipField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public SnapVaultState SnapVaultState {
            get {
                return this.snapVaultStateField;
            }
            set {
                this.snapVaultStateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public SnapVaultStatus SnapVaultStatus {
            get {
                return this.snapVaultStatusField;
            }
            set {
                this.snapVaultStatusField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public int Lag {
            get {
                return this.lagField;
            }
            set {
                this.lagField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LagSpecified {
            get {
                return this.lagFieldSpecified;
            }
            set {
                this.lagFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=4)]
        public string BaseSnapshotName {
            get {
                return this.baseSnapshotNameField;
            }
            set {
                this.baseSnapshotNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=5)]
        public SDMessage Message {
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
    public partial class iGroupInfo {
        
        private string iGroupNameField;

        private iGroupInfoOSType oSTypeField;

        private iGroupInfoIGroupType iGroupTypeField;

        private uint lunIdField;
        
        private bool lunIdFieldSpecified;

        private bool lunMapExistField;
        
        private bool lunMapExistFieldSpecified;

        private InitiatorInformation[] initiatorsField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string iGroupName {
            get {
                return this.iGroupNameField;
            }
            set {
                this.iGroupNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public iGroupInfoOSType OSType {
            get {
                return this.oSTypeField;
            }
            set {
                this.oSTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public iGroupInfoIGroupType iGroupType {
            get {
                return this.iGroupTypeField;
            }
            set {
                this.iGroupTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public uint LunId {
            get {
                return this.lunIdField;
            }
            set {
                this.lunIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LunIdSpecified {
            get {
                return this.lunIdFieldSpecified;
            }
            set {
                this.lunIdFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public bool LunMapExist {
            get {
                return this.lunMapExistField;
            }
            set {
                this.lunMapExistField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LunMapExistSpecified {
            get {
                return this.lunMapExistFieldSpecified;
            }
            set {
                this.lunMapExistFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=5)]
        public InitiatorInformation[] Initiators {
            get {
                return this.initiatorsField;
            }
            set {
                this.initiatorsField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    public partial class LunMappingInfo {
        
        private string lunNameField;

        private iGroupInfo[] mappedIGroupsField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string LunName {
            get {
                return this.lunNameField;
            }
            set {
                this.lunNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=1)]
        public iGroupInfo[] MappedIGroups {
            get {
                return this.mappedIGroupsField;
            }
            set {
                this.mappedIGroupsField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1.0")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    public partial class ForeignNFSExports {
        
        private string[] readHostsField;

        private string[] readWriteHostsField;

        private string[] rootHostsField;
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        public string[] ReadHosts {
            get {
                return this.readHostsField;
            }
            set {
                this.readHostsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=1)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        public string[] ReadWriteHosts {
            get {
                return this.readWriteHostsField;
            }
            set {
                this.readWriteHostsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=2)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        public string[] RootHosts {
            get {
                return this.rootHostsField;
            }
            set {
                this.rootHostsField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1.0")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SnapshotCheckResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(StringCheckResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(UnmappedLunsCheckResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NormalFilesCheckResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NewLunsCheckResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(InconsistentLunsCheckResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CIFSSharesCheckResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RootVolumeCheckResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NewSnapshotCheckResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SnapMirrorRelationshipsCheckResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NewSnapshotWithCloneCheckResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MappedLunsCheckResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ForeignNFSExportsCheckResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SnapVaultRelationshipsCheckResult))]
    public partial class CheckResult {
        
        private CheckResultStatusType statusField;

        private bool overridableField;

        private SnapshotLocator specifiedSnapshotField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public CheckResultStatusType Status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public bool Overridable {
            get {
                return this.overridableField;
            }
            set {
                this.overridableField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=2)]
        public SnapshotLocator SpecifiedSnapshot {
            get {
                return this.specifiedSnapshotField;
            }
            set {
                this.specifiedSnapshotField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1.0")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(UnmappedLunsCheckResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NormalFilesCheckResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NewLunsCheckResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(InconsistentLunsCheckResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CIFSSharesCheckResult))]
    public partial class StringCheckResult : CheckResult {
        
        private string[] stringsField;
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        public string[] Strings {
            get {
                return this.stringsField;
            }
            set {
                this.stringsField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1.0")]
    public partial class UnmappedLunsCheckResult : StringCheckResult {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1.0")]
    public partial class NormalFilesCheckResult : StringCheckResult {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1.0")]
    public partial class NewLunsCheckResult : StringCheckResult {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1.0")]
    public partial class InconsistentLunsCheckResult : StringCheckResult {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1.0")]
    public partial class CIFSSharesCheckResult : StringCheckResult {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1.0")]
    public partial class SnapVaultRelationshipsCheckResult : CheckResult {
        
        private SnapVaultRelationshipStatus[] snapVaultRelationshipsStatusesField;
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://www.galdalor.com/SnapDrive/SnapRemote/v_1.0")]
        public SnapVaultRelationshipStatus[] SnapVaultRelationshipsStatuses {
            get {
                return this.snapVaultRelationshipsStatusesField;
            }
            set {
                this.snapVaultRelationshipsStatusesField = value;
            }
        }
    }
}
