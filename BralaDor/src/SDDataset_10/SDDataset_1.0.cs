namespace BralaDor.SDDataset_10 {

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupVersionIterEndResponse", WrapperNamespace="http://sdw.example/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetBackupVersionIterEndResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://sdw.example/SnapDrive/Dataset/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public BralaDor.SDDataset_10.SDMessage Message;
        
        public SDDatasetBackupVersionIterEndResponse() {
        }
        
        public SDDatasetBackupVersionIterEndResponse(BralaDor.SDDataset_10.SDMessage Message) {
            this.Message = Message;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupVersionIterNext", WrapperNamespace="http://sdw.example/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetBackupVersionIterNextRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://sdw.example/SnapDrive/Dataset/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Tag;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://sdw.example/SnapDrive/Dataset/v_1.0", Order=1)]
        public int Maximum;
        
        public SDDatasetBackupVersionIterNextRequest() {
        }
        
        public SDDatasetBackupVersionIterNextRequest(string Tag, int Maximum) {
            this.Tag = Tag;
            this.Maximum = Maximum;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupVersionIterNextResponse", WrapperNamespace="http://sdw.example/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetBackupVersionIterNextResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://sdw.example/SnapDrive/Dataset/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public BralaDor.SDDataset_10.SDMessage Message;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://sdw.example/SnapDrive/Dataset/v_1.0", Order=1)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public BralaDor.BackupVersionInfo[] BackupVersions;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://sdw.example/SnapDrive/Dataset/v_1.0", Order=2)]
        public int Records;
        
        public SDDatasetBackupVersionIterNextResponse() {
        }
        
        public SDDatasetBackupVersionIterNextResponse(BralaDor.SDDataset_10.SDMessage Message, BralaDor.BackupVersionInfo[] BackupVersions, int Records) {
            this.Message = Message;
            this.BackupVersions = BackupVersions;
            this.Records = Records;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupVersionIterStart", WrapperNamespace="http://sdw.example/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetBackupVersionIterStartRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://sdw.example/SnapDrive/Dataset/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string DatasetName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://sdw.example/SnapDrive/Dataset/v_1.0", Order=1)]
        public int BackupVersion;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://sdw.example/SnapDrive/Dataset/v_1.0", Order=2)]
        public int BackupId;
        
        public SDDatasetBackupVersionIterStartRequest() {
        }
        
        public SDDatasetBackupVersionIterStartRequest(string DatasetName, int BackupVersion, int BackupId) {
            this.DatasetName = DatasetName;
            this.BackupVersion = BackupVersion;
            this.BackupId = BackupId;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupVersionIterStartResponse", WrapperNamespace="http://sdw.example/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetBackupVersionIterStartResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://sdw.example/SnapDrive/Dataset/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public BralaDor.SDDataset_10.SDMessage Message;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://sdw.example/SnapDrive/Dataset/v_1.0", Order=1)]
        public int MemberCount;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://sdw.example/SnapDrive/Dataset/v_1.0", Order=2)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Tag;
        
        public SDDatasetBackupVersionIterStartResponse() {
        }
        
        public SDDatasetBackupVersionIterStartResponse(BralaDor.SDDataset_10.SDMessage Message, int MemberCount, string Tag) {
            this.Message = Message;
            this.MemberCount = MemberCount;
            this.Tag = Tag;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetMemberIterEnd", WrapperNamespace="http://sdw.example/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetMemberIterEndRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://sdw.example/SnapDrive/Dataset/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Tag;
        
        public SDDatasetMemberIterEndRequest() {
        }
        
        public SDDatasetMemberIterEndRequest(string Tag) {
            this.Tag = Tag;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetMemberIterEndResponse", WrapperNamespace="http://sdw.example/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetMemberIterEndResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://sdw.example/SnapDrive/Dataset/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public BralaDor.SDDataset_10.SDMessage Message;
        
        public SDDatasetMemberIterEndResponse() {
        }
        
        public SDDatasetMemberIterEndResponse(BralaDor.SDDataset_10.SDMessage Message) {
            this.Message = Message;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetMemberIterNext", WrapperNamespace="http://sdw.example/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetMemberIterNextRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://sdw.example/SnapDrive/Dataset/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Tag;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://sdw.example/SnapDrive/Dataset/v_1.0", Order=1)]
        public int Maximum;
        
        public SDDatasetMemberIterNextRequest() {
        }
        
        public SDDatasetMemberIterNextRequest(string Tag, int Maximum) {
            this.Tag = Tag;
            this.Maximum = Maximum;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetMemberIterNextResponse", WrapperNamespace="http://sdw.example/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetMemberIterNextResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://sdw.example/SnapDrive/Dataset/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public BralaDor.SDDataset_10.SDMessage Message;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://sdw.example/SnapDrive/Dataset/v_1.0", Order=1)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public BralaDor.DatasetMemberInfo[] MemberInfo;
        
        public SDDatasetMemberIterNextResponse() {
        }
        
        public SDDatasetMemberIterNextResponse(BralaDor.SDDataset_10.SDMessage Message, BralaDor.DatasetMemberInfo[] MemberInfo) {
            this.Message = Message;
            this.MemberInfo = MemberInfo;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetMemberIterStart", WrapperNamespace="http://sdw.example/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetMemberIterStartRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://sdw.example/SnapDrive/Dataset/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string DatasetName;
        
        public SDDatasetMemberIterStartRequest() {
        }
        
        public SDDatasetMemberIterStartRequest(string DatasetName) {
            this.DatasetName = DatasetName;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetMemberIterStartResponse", WrapperNamespace="http://sdw.example/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetMemberIterStartResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://sdw.example/SnapDrive/Dataset/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public BralaDor.SDDataset_10.SDMessage Message;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://sdw.example/SnapDrive/Dataset/v_1.0", Order=1)]
        public int MemberCount;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://sdw.example/SnapDrive/Dataset/v_1.0", Order=2)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Tag;
        
        public SDDatasetMemberIterStartResponse() {
        }
        
        public SDDatasetMemberIterStartResponse(BralaDor.SDDataset_10.SDMessage Message, int MemberCount, string Tag) {
            this.Message = Message;
            this.MemberCount = MemberCount;
            this.Tag = Tag;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupConnect", WrapperNamespace="http://sdw.example/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetBackupConnectRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://sdw.example/SnapDrive/Dataset/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string DatasetName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://sdw.example/SnapDrive/Dataset/v_1.0", Order=1)]
        public int BackupVersion;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://sdw.example/SnapDrive/Dataset/v_1.0", Order=2)]
        public int BackupId;
        
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://sdw.example/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://sdw.example/SnapDrive/Dataset/v_1.0", Order=3)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public BralaDor.SnapshotLocator[] PrimarySnapshots;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://sdw.example/SnapDrive/Dataset/v_1.0", Order=4)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public BralaDor.StorageResourceMapping[] StorageResourceMappings;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://sdw.example/SnapDrive/Dataset/v_1.0", Order=5)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string PrefixForVolumeCloneName;
        
        public SDDatasetBackupConnectRequest() {
        }
        
        public SDDatasetBackupConnectRequest(string DatasetName, int BackupVersion, int BackupId, BralaDor.SnapshotLocator[] PrimarySnapshots, BralaDor.StorageResourceMapping[] StorageResourceMappings, string PrefixForVolumeCloneName) {
            this.DatasetName = DatasetName;
            this.BackupVersion = BackupVersion;
            this.BackupId = BackupId;
            this.PrimarySnapshots = PrimarySnapshots;
            this.StorageResourceMappings = StorageResourceMappings;
            this.PrefixForVolumeCloneName = PrefixForVolumeCloneName;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupConnectResponse", WrapperNamespace="http://sdw.example/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetBackupConnectResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://sdw.example/SnapDrive/Dataset/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public BralaDor.SDDataset_10.SDMessage Message;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://sdw.example/SnapDrive/Dataset/v_1.0", Order=1)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public BralaDor.StorageResourceMapping[] ConnectedStorageResources;
        
        public SDDatasetBackupConnectResponse() {
        }
        
        public SDDatasetBackupConnectResponse(BralaDor.SDDataset_10.SDMessage Message, BralaDor.StorageResourceMapping[] ConnectedStorageResources) {
            this.Message = Message;
            this.ConnectedStorageResources = ConnectedStorageResources;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetVSSBackupPrepare", WrapperNamespace="http://sdw.example/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetVSSBackupPrepareRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://sdw.example/SnapDrive/Dataset/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string DatasetName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://sdw.example/SnapDrive/Dataset/v_1.0", Order=1)]
        public int BackupVersion;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://sdw.example/SnapDrive/Dataset/v_1.0", Order=2)]
        public string NodeNameOrId;
        
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://sdw.example/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://sdw.example/SnapDrive/Dataset/v_1.0", Order=3)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public BralaDor.SDStorageResource[] AccessPointList;
        
        public SDDatasetVSSBackupPrepareRequest() {
        }
        
        public SDDatasetVSSBackupPrepareRequest(string DatasetName, int BackupVersion, string NodeNameOrId, BralaDor.SDStorageResource[] AccessPointList) {
            this.DatasetName = DatasetName;
            this.BackupVersion = BackupVersion;
            this.NodeNameOrId = NodeNameOrId;
            this.AccessPointList = AccessPointList;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetVSSBackupPrepareResponse", WrapperNamespace="http://sdw.example/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetVSSBackupPrepareResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://sdw.example/SnapDrive/Dataset/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public BralaDor.SDDataset_10.SDMessage Message;
        
        public SDDatasetVSSBackupPrepareResponse() {
        }
        
        public SDDatasetVSSBackupPrepareResponse(BralaDor.SDDataset_10.SDMessage Message) {
            this.Message = Message;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetProtect", WrapperNamespace="http://sdw.example/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetProtectRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://sdw.example/SnapDrive/Dataset/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string DatasetName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://sdw.example/SnapDrive/Dataset/v_1.0", Order=1)]
        public bool Protect;
        
        public SDDatasetProtectRequest() {
        }
        
        public SDDatasetProtectRequest(string DatasetName, bool Protect) {
            this.DatasetName = DatasetName;
            this.Protect = Protect;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetProtectResponse", WrapperNamespace="http://sdw.example/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetProtectResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://sdw.example/SnapDrive/Dataset/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public BralaDor.SDDataset_10.SDMessage Message;
        
        public SDDatasetProtectResponse() {
        }
        
        public SDDatasetProtectResponse(BralaDor.SDDataset_10.SDMessage Message) {
            this.Message = Message;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetMemberRemove", WrapperNamespace="http://sdw.example/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetMemberRemoveRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://sdw.example/SnapDrive/Dataset/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string DatasetName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://sdw.example/SnapDrive/Dataset/v_1.0", Order=1)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://sdw.example/SnapDrive/Common/v_1.0")]
        public BralaDor.SDStorageResource[] DatasetAccessPoints;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://sdw.example/SnapDrive/Dataset/v_1.0", Order=2)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<BralaDor.FileSystemType> FileSystemType;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://sdw.example/SnapDrive/Dataset/v_1.0", Order=3)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string VolumeManagerType;
        
        public SDDatasetMemberRemoveRequest() {
        }
        
        public SDDatasetMemberRemoveRequest(string DatasetName, BralaDor.SDStorageResource[] DatasetAccessPoints, System.Nullable<BralaDor.FileSystemType> FileSystemType, string VolumeManagerType) {
            this.DatasetName = DatasetName;
            this.DatasetAccessPoints = DatasetAccessPoints;
            this.FileSystemType = FileSystemType;
            this.VolumeManagerType = VolumeManagerType;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetMemberRemoveResponse", WrapperNamespace="http://sdw.example/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetMemberRemoveResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://sdw.example/SnapDrive/Dataset/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public BralaDor.SDDataset_10.SDMessage Message;
        
        public SDDatasetMemberRemoveResponse() {
        }
        
        public SDDatasetMemberRemoveResponse(BralaDor.SDDataset_10.SDMessage Message) {
            this.Message = Message;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetRestore", WrapperNamespace="http://sdw.example/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetRestoreRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://sdw.example/SnapDrive/Dataset/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string DatasetName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://sdw.example/SnapDrive/Dataset/v_1.0", Order=1)]
        public int BackupVersion;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://sdw.example/SnapDrive/Dataset/v_1.0", Order=2)]
        public int BackupId;
        
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://sdw.example/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://sdw.example/SnapDrive/Dataset/v_1.0", Order=3)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public BralaDor.SnapshotLocator[] PrimarySnapshots;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://sdw.example/SnapDrive/Dataset/v_1.0", Order=4)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://sdw.example/SnapDrive/Common/v_1.0", IsNullable=false)]
        public BralaDor.AccessPointSpecification[] AccessPoints;
        
        public SDDatasetRestoreRequest() {
        }
        
        public SDDatasetRestoreRequest(string DatasetName, int BackupVersion, int BackupId, BralaDor.SnapshotLocator[] PrimarySnapshots, BralaDor.AccessPointSpecification[] AccessPoints) {
            this.DatasetName = DatasetName;
            this.BackupVersion = BackupVersion;
            this.BackupId = BackupId;
            this.PrimarySnapshots = PrimarySnapshots;
            this.AccessPoints = AccessPoints;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetRestoreResponse", WrapperNamespace="http://sdw.example/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetRestoreResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://sdw.example/SnapDrive/Dataset/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public BralaDor.SDDataset_10.SDMessage Message;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://sdw.example/SnapDrive/Dataset/v_1.0", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string JobId;
        
        public SDDatasetRestoreResponse() {
        }
        
        public SDDatasetRestoreResponse(BralaDor.SDDataset_10.SDMessage Message, string JobId) {
            this.Message = Message;
            this.JobId = JobId;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetRestoreNewPath", WrapperNamespace="http://sdw.example/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetRestoreNewPathRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://sdw.example/SnapDrive/Dataset/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string DatasetName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://sdw.example/SnapDrive/Dataset/v_1.0", Order=1)]
        public int BackupVersion;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://sdw.example/SnapDrive/Dataset/v_1.0", Order=2)]
        public int BackupId;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://sdw.example/SnapDrive/Dataset/v_1.0", Order=3)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public BralaDor.RestoreNewPathParam[] RestoreNewPathParams;
        
        public SDDatasetRestoreNewPathRequest() {
        }
        
        public SDDatasetRestoreNewPathRequest(string DatasetName, int BackupVersion, int BackupId, BralaDor.RestoreNewPathParam[] RestoreNewPathParams) {
            this.DatasetName = DatasetName;
            this.BackupVersion = BackupVersion;
            this.BackupId = BackupId;
            this.RestoreNewPathParams = RestoreNewPathParams;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetRestoreNewPathResponse", WrapperNamespace="http://sdw.example/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetRestoreNewPathResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://sdw.example/SnapDrive/Dataset/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public BralaDor.SDDataset_10.SDMessage Message;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://sdw.example/SnapDrive/Dataset/v_1.0", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string JobId;
        
        public SDDatasetRestoreNewPathResponse() {
        }
        
        public SDDatasetRestoreNewPathResponse(BralaDor.SDDataset_10.SDMessage Message, string JobId) {
            this.Message = Message;
            this.JobId = JobId;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetJobResult", WrapperNamespace="http://sdw.example/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetJobResultRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://sdw.example/SnapDrive/Dataset/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string JobId;
        
        public SDDatasetJobResultRequest() {
        }
        
        public SDDatasetJobResultRequest(string JobId) {
            this.JobId = JobId;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetJobResultResponse", WrapperNamespace="http://sdw.example/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetJobResultResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://sdw.example/SnapDrive/Dataset/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public BralaDor.SDDataset_10.SDMessage Message;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://sdw.example/SnapDrive/Dataset/v_1.0", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public BralaDor.JobResult ResultData;
        
        public SDDatasetJobResultResponse() {
        }
        
        public SDDatasetJobResultResponse(BralaDor.SDDataset_10.SDMessage Message, BralaDor.JobResult ResultData) {
            this.Message = Message;
            this.ResultData = ResultData;
        }
    }
}
