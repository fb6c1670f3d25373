/*
 * Defines the request and response message contracts for a dataset service: creating a dataset,
 * adding members, starting a backup, adding to it, taking snapshots, changing retention, ending
 * it, querying its status, deleting it, and starting conformance. Each class is a wrapped WCF
 * message whose public fields become body elements in the Dataset namespace, written in ascending
 * Order. Each response puts an SDMessage at Order 0, and the start and status responses add more
 * data after it. The classes hold no logic. Each one has a parameterless constructor for the
 * serialiser and may have a constructor that assigns its arguments to the fields of the same name.
 * Many requests share the same members (DatasetName, BackupVersion, BackupId, NodeNameOrId,
 * SnapshotList), so a caller carries the same values from one call to the next.
 */
namespace BralaDor.SDDataset_10 {
    /// <summary>
    /// The wrapper element name and namespace must match the service's schema exactly. If either
    /// changes, the service no longer recognises the message.
    /// </summary>
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetMemberAdd", WrapperNamespace="http://www.storagevendor.example/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    public class SDDatasetMemberAddRequest {
        
        /// <summary>
        /// DatasetName sits at Order 0 and has IsNullable=true in every request in this file. A
        /// null name is therefore written as a nil element rather than being dropped, so the
        /// service always sees a DatasetName element first.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.storagevendor.example/SnapDrive/Dataset/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string DatasetName;
        
        /// <summary>
        /// The array wrapper uses the Dataset namespace, but each item is serialised in the Common
        /// namespace. Both namespaces are part of the wire format.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.storagevendor.example/SnapDrive/Dataset/v_1.0", Order=1)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://www.storagevendor.example/SnapDrive/Common/v_1.0")]
        public SDStorageResource[] DatasetAccessPoints;
        
        /// <summary>
        /// This is a nullable enum with IsNullable, so a null value is sent as an explicit nil
        /// element rather than being left out of the message.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.storagevendor.example/SnapDrive/Dataset/v_1.0", Order=2)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public FileSystemType? FileSystemType;
        
        /// <summary>
        /// VolumeManagerType is a plain string rather than an enum, so nothing in this class limits
        /// its value and any text is passed through as given. Null is written as nil because of
        /// IsNullable=true.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.storagevendor.example/SnapDrive/Dataset/v_1.0", Order=3)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string VolumeManagerType;
        
        /// <summary>
        /// The parameterless constructor is required for deserialisation. The fields are left at
        /// their defaults, so the strings and the array start as null.
        /// </summary>
        public SDDatasetMemberAddRequest() {
        }
        
        /// <summary>
        /// Each parameter has the same name as its field, so the this. prefix is what makes these
        /// assignments reach the fields. Without it, each line would assign a parameter to itself
        /// and every field would stay at its default. The array is stored by reference, not copied,
        /// so any change the caller makes to it before the message is serialised also shows up in
        /// the request.
        /// </summary>
        public SDDatasetMemberAddRequest(string DatasetName, SDStorageResource[] DatasetAccessPoints, BralaDor.FileSystemType? FileSystemType, string VolumeManagerType) {
            this.DatasetName = DatasetName;
            this.DatasetAccessPoints = DatasetAccessPoints;
            this.FileSystemType = FileSystemType;
            this.VolumeManagerType = VolumeManagerType;
        }
    }
    
    /// <summary>
    /// Each response wrapper name is its request wrapper name with Response appended, in the same
    /// Dataset namespace. This holds for every request and response pair in this file, and the
    /// reply is matched by that element name and namespace.
    /// </summary>
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetMemberAddResponse", WrapperNamespace="http://www.storagevendor.example/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    public class SDDatasetMemberAddResponse {
        
        /// <summary>
        /// Message is the only body member, so this reply carries nothing else. If the element
        /// arrives as nil, the field deserialises to null, and reading any member of it without a
        /// check would throw a NullReferenceException.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.storagevendor.example/SnapDrive/Dataset/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDMessage Message;
        
        /// <summary>
        /// The serialiser uses this constructor when it reads the reply. Message stays null until
        /// the serialiser assigns it from the incoming element.
        /// </summary>
        public SDDatasetMemberAddResponse() {
        }
        
        public SDDatasetMemberAddResponse(BralaDor.SDDataset_10.SDMessage Message) {
            this.Message = Message;
        }
    }
    
    /// <summary>
    /// The Order values fix the element sequence on the wire. Reordering or inserting members means
    /// the Order numbers must be changed to match the service schema.
    /// </summary>
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupAdd", WrapperNamespace="http://www.storagevendor.example/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    public class SDDatasetBackupAddRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.storagevendor.example/SnapDrive/Dataset/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string DatasetName;
        
        /// <summary>
        /// BackupVersion is a plain int, so it is always serialised and cannot be left out. A
        /// default of 0 is sent as 0.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.storagevendor.example/SnapDrive/Dataset/v_1.0", Order=1)]
        public int BackupVersion;
        
        /// <summary>
        /// The array is written as a SnapshotList element with one child per SnapshotLocator in the
        /// Common namespace. A null array produces a nil SnapshotList element, while an empty array
        /// produces an element with no children, so the two cases reach the service differently.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.storagevendor.example/SnapDrive/Dataset/v_1.0", Order=2)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://www.storagevendor.example/SnapDrive/Common/v_1.0")]
        public SnapshotLocator[] SnapshotList;
        
        /// <summary>
        /// NodeNameOrId has no IsNullable setting, unlike the strings around it, so a null value
        /// here leaves the element out of the message rather than sending nil.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.storagevendor.example/SnapDrive/Dataset/v_1.0", Order=3)]
        public string NodeNameOrId;
        
        public SDDatasetBackupAddRequest() {
        }
        
        /// <summary>
        /// The parameters follow the wire Order: name at 0, version at 1, snapshot list at 2, node
        /// at 3. Because NodeNameOrId has no IsNullable flag, passing null for it drops that
        /// element from the message entirely.
        /// </summary>
        public SDDatasetBackupAddRequest(string DatasetName, int BackupVersion, BralaDor.SnapshotLocator[] SnapshotList, string NodeNameOrId) {
            this.DatasetName = DatasetName;
            this.BackupVersion = BackupVersion;
            this.SnapshotList = SnapshotList;
            this.NodeNameOrId = NodeNameOrId;
        }
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupAddResponse", WrapperNamespace="http://www.storagevendor.example/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    public class SDDatasetBackupAddResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.storagevendor.example/SnapDrive/Dataset/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDMessage Message;
        
        public SDDatasetBackupAddResponse() {
        }
        
        /// <summary>
        /// The Message passed in is stored as given. This constructor is mainly useful for building
        /// replies, for example in tests, since the serialiser uses the parameterless one.
        /// </summary>
        public SDDatasetBackupAddResponse(BralaDor.SDDataset_10.SDMessage Message) {
            this.Message = Message;
        }
    }
    
    /// <summary>
    /// The backup is identified by both BackupVersion and BackupId. Both are plain ints and are
    /// always sent, even when they are 0.
    /// </summary>
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupRetentionChange", WrapperNamespace="http://www.storagevendor.example/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    public class SDDatasetBackupRetentionChangeRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.storagevendor.example/SnapDrive/Dataset/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string DatasetName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.storagevendor.example/SnapDrive/Dataset/v_1.0", Order=1)]
        public int BackupVersion;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.storagevendor.example/SnapDrive/Dataset/v_1.0", Order=2)]
        public int BackupId;
        
        /// <summary>
        /// As in the backup add request, NodeNameOrId has no IsNullable flag, so a null node drops
        /// the element. DatasetName at Order 0 in this same message is instead written as nil.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.storagevendor.example/SnapDrive/Dataset/v_1.0", Order=3)]
        public string NodeNameOrId;
        
        /// <summary>
        /// RetentionType is a non-nullable enum, so its default value is sent whenever the caller
        /// does not set it.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.storagevendor.example/SnapDrive/Dataset/v_1.0", Order=4)]
        public BralaDor.RetentionType RetentionType;
        
        public SDDatasetBackupRetentionChangeRequest() {
        }
        
        /// <summary>
        /// BackupVersion and BackupId are both int, so swapping them in a positional call still
        /// compiles. For example, new SDDatasetBackupRetentionChangeRequest("ds", 3, 7, null, r)
        /// sends version 3 and id 7, but writing 7, 3 sends the reverse without any error. Named
        /// arguments avoid this.
        /// </summary>
        public SDDatasetBackupRetentionChangeRequest(string DatasetName, int BackupVersion, int BackupId, string NodeNameOrId, BralaDor.RetentionType RetentionType) {
            this.DatasetName = DatasetName;
            this.BackupVersion = BackupVersion;
            this.BackupId = BackupId;
            this.NodeNameOrId = NodeNameOrId;
            this.RetentionType = RetentionType;
        }
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupRetentionChangeResponse", WrapperNamespace="http://www.storagevendor.example/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    public class SDDatasetBackupRetentionChangeResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.storagevendor.example/SnapDrive/Dataset/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDMessage Message;
        
        public SDDatasetBackupRetentionChangeResponse() {
        }
        
        /// <summary>
        /// The stored Message is the only value this reply carries, so any success or failure
        /// detail has to be read from it.
        /// </summary>
        public SDDatasetBackupRetentionChangeResponse(BralaDor.SDDataset_10.SDMessage Message) {
            this.Message = Message;
        }
    }
    
    /// <summary>
    /// This is the largest request. Its members are sent in Order 0 to 7, and the two bools and
    /// BackupVersion are always present on the wire.
    /// </summary>
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupSnapshotCreate", WrapperNamespace="http://www.storagevendor.example/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    public class SDDatasetBackupSnapshotCreateRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.storagevendor.example/SnapDrive/Dataset/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string DatasetName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.storagevendor.example/SnapDrive/Dataset/v_1.0", Order=1)]
        public int BackupVersion;
        
        /// <summary>
        /// NodeNameOrId is at Order 2 here and has no IsNullable flag. A null value leaves out the
        /// element between BackupVersion and SnapshotList, and the later members keep their own
        /// Order numbers.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.storagevendor.example/SnapDrive/Dataset/v_1.0", Order=2)]
        public string NodeNameOrId;
        
        /// <summary>
        /// Here SnapshotList is at Order 3, after NodeNameOrId, whereas in
        /// SDDatasetBackupAddRequest it comes before it. Each message keeps its own order.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.storagevendor.example/SnapDrive/Dataset/v_1.0", Order=3)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://www.storagevendor.example/SnapDrive/Common/v_1.0")]
        public SnapshotLocator[] SnapshotList;
        
        /// <summary>
        /// StandAlone is a plain bool with no nullable form. If it is never assigned, it is sent as
        /// false, so the request cannot express "not specified".
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.storagevendor.example/SnapDrive/Dataset/v_1.0", Order=4)]
        public bool StandAlone;
        
        /// <summary>
        /// Unlike RetentionType and WhatToDelete in the other requests, this enum is nullable.
        /// Leaving it unset therefore sends nil rather than the enum's zero value.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.storagevendor.example/SnapDrive/Dataset/v_1.0", Order=5)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public FileSystemType? FileSystemType;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.storagevendor.example/SnapDrive/Dataset/v_1.0", Order=6)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string VolumeManagerType;
        
        /// <summary>
        /// RequireConsistencyGroup defaults to false like StandAlone. A request built with the
        /// parameterless constructor sends false for both bools and 0 for BackupVersion.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.storagevendor.example/SnapDrive/Dataset/v_1.0", Order=7)]
        public bool RequireConsistencyGroup;
        
        public SDDatasetBackupSnapshotCreateRequest() {
        }
        
        /// <summary>
        /// There are eight parameters in wire order, including three strings and two bools. A
        /// positional call can silently swap StandAlone with RequireConsistencyGroup, or
        /// NodeNameOrId with VolumeManagerType, because the types match. Named arguments keep each
        /// value on the right member.
        /// </summary>
        public SDDatasetBackupSnapshotCreateRequest(string DatasetName, int BackupVersion, string NodeNameOrId, BralaDor.SnapshotLocator[] SnapshotList, bool StandAlone, BralaDor.FileSystemType? FileSystemType, string VolumeManagerType, bool RequireConsistencyGroup) {
            this.DatasetName = DatasetName;
            this.BackupVersion = BackupVersion;
            this.NodeNameOrId = NodeNameOrId;
            this.SnapshotList = SnapshotList;
            this.StandAlone = StandAlone;
            this.FileSystemType = FileSystemType;
            this.VolumeManagerType = VolumeManagerType;
            this.RequireConsistencyGroup = RequireConsistencyGroup;
        }
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupSnapshotCreateResponse", WrapperNamespace="http://www.storagevendor.example/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    public class SDDatasetBackupSnapshotCreateResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.storagevendor.example/SnapDrive/Dataset/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDMessage Message;
        
        public SDDatasetBackupSnapshotCreateResponse() {
        }
        
        public SDDatasetBackupSnapshotCreateResponse(BralaDor.SDDataset_10.SDMessage Message) {
            // The Message argument is stored by reference. The constructor itself does no
            // checking, so null is accepted.
            this.Message = Message;
        }
    }
    
    /// <summary>
    /// The member named WhatToDelete is a required enum. It is always sent, and falls back to its
    /// default value if it is not set.
    /// </summary>
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupDelete", WrapperNamespace="http://www.storagevendor.example/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    public class SDDatasetBackupDeleteRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.storagevendor.example/SnapDrive/Dataset/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string DatasetName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.storagevendor.example/SnapDrive/Dataset/v_1.0", Order=1)]
        public int BackupVersion;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.storagevendor.example/SnapDrive/Dataset/v_1.0", Order=2)]
        public int BackupId;
        
        /// <summary>
        /// This request carries no NodeNameOrId, unlike the retention change request, which names a
        /// backup the same way by version and id. A value set on WhatToDelete is sent exactly as
        /// set, including values that are not named members of the enum.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.storagevendor.example/SnapDrive/Dataset/v_1.0", Order=3)]
        public BralaDor.WhatToDelete WhatToDelete;
        
        public SDDatasetBackupDeleteRequest() {
        }
        
        /// <summary>
        /// The order is name, version, id, then the enum. As in the retention change request, the
        /// two int arguments can be swapped without a compile error.
        /// </summary>
        public SDDatasetBackupDeleteRequest(string DatasetName, int BackupVersion, int BackupId, BralaDor.WhatToDelete WhatToDelete) {
            this.DatasetName = DatasetName;
            this.BackupVersion = BackupVersion;
            this.BackupId = BackupId;
            this.WhatToDelete = WhatToDelete;
        }
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupDeleteResponse", WrapperNamespace="http://www.storagevendor.example/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    public class SDDatasetBackupDeleteResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.storagevendor.example/SnapDrive/Dataset/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDMessage Message;
        
        public SDDatasetBackupDeleteResponse() {
        }
        
        public SDDatasetBackupDeleteResponse(BralaDor.SDDataset_10.SDMessage Message) {
            this.Message = Message;
        }
    }
    
    /// <summary>
    /// Ends a backup version. Only the dataset name and the version number are sent, so the version
    /// must be one that was obtained earlier.
    /// </summary>
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupEnd", WrapperNamespace="http://www.storagevendor.example/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    public class SDDatasetBackupEndRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.storagevendor.example/SnapDrive/Dataset/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string DatasetName;
        
        /// <summary>
        /// BackupVersion is a plain int, so a request built with the parameterless constructor and
        /// never assigned sends 0 as the version number.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.storagevendor.example/SnapDrive/Dataset/v_1.0", Order=1)]
        public int BackupVersion;
        
        public SDDatasetBackupEndRequest() {
        }
        
        /// <summary>
        /// Both fields are set directly from the arguments. No other member exists on this request,
        /// so these two values alone decide which backup is ended.
        /// </summary>
        public SDDatasetBackupEndRequest(string DatasetName, int BackupVersion) {
            this.DatasetName = DatasetName;
            this.BackupVersion = BackupVersion;
        }
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupEndResponse", WrapperNamespace="http://www.storagevendor.example/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    public class SDDatasetBackupEndResponse {
        
        /// <summary>
        /// This member is declared with the fully qualified SDMessage type from this namespace. It
        /// is the same type the other responses name without qualification, because unqualified
        /// lookup inside this namespace finds it first.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.storagevendor.example/SnapDrive/Dataset/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public BralaDor.SDDataset_10.SDMessage Message;
        
        public SDDatasetBackupEndResponse() {
        }
        
        public SDDatasetBackupEndResponse(BralaDor.SDDataset_10.SDMessage Message) {
            this.Message = Message;
        }
    }
    
    /// <summary>
    /// Starts a backup. RetentionType and ForPropagation are value types and are always sent.
    /// </summary>
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupStart", WrapperNamespace="http://www.storagevendor.example/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    public class SDDatasetBackupStartRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.storagevendor.example/SnapDrive/Dataset/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string DatasetName;
        
        /// <summary>
        /// BackupDescription has IsNullable=true, so a missing description is sent as a nil element
        /// at Order 1 rather than being left out.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.storagevendor.example/SnapDrive/Dataset/v_1.0", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string BackupDescription;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.storagevendor.example/SnapDrive/Dataset/v_1.0", Order=2)]
        public BralaDor.RetentionType RetentionType;
        
        /// <summary>
        /// ForPropagation defaults to false when unset. Together with RetentionType's zero value,
        /// this means a bare new SDDatasetBackupStartRequest() still sends all four elements.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.storagevendor.example/SnapDrive/Dataset/v_1.0", Order=3)]
        public bool ForPropagation;
        
        public SDDatasetBackupStartRequest() {
        }
        
        /// <summary>
        /// The arguments are assigned in wire order. RetentionType is taken by value, and the enum
        /// value passed is sent unchanged.
        /// </summary>
        public SDDatasetBackupStartRequest(string DatasetName, string BackupDescription, BralaDor.RetentionType RetentionType, bool ForPropagation) {
            this.DatasetName = DatasetName;
            this.BackupDescription = BackupDescription;
            this.RetentionType = RetentionType;
            this.ForPropagation = ForPropagation;
        }
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupStartResponse", WrapperNamespace="http://www.storagevendor.example/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    public class SDDatasetBackupStartResponse {
        
        /// <summary>
        /// The BackupVersion in this response is the number later passed to the BackupAdd,
        /// SnapshotCreate, End, Status and Delete requests, so callers should keep it. JobId may be
        /// null.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.storagevendor.example/SnapDrive/Dataset/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDMessage Message;
        
        /// <summary>
        /// BackupVersion is a plain int. If the element were absent from the reply, the field would
        /// stay at 0, and a caller could not tell that apart from a real version 0 returned by the
        /// service.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.storagevendor.example/SnapDrive/Dataset/v_1.0", Order=1)]
        public int BackupVersion;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.storagevendor.example/SnapDrive/Dataset/v_1.0", Order=2)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string JobId;
        
        public SDDatasetBackupStartResponse() {
        }
        
        /// <summary>
        /// Each of the three arguments is stored directly. The BackupVersion given here is the
        /// value callers read back as the result of starting a backup.
        /// </summary>
        public SDDatasetBackupStartResponse(BralaDor.SDDataset_10.SDMessage Message, int BackupVersion, string JobId) {
            this.Message = Message;
            this.BackupVersion = BackupVersion;
            this.JobId = JobId;
        }
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupStatus", WrapperNamespace="http://www.storagevendor.example/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    public class SDDatasetBackupStatusRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.storagevendor.example/SnapDrive/Dataset/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string DatasetName;
        
        /// <summary>
        /// Each entry is written as an element named BackupVersion. Because the items are nullable
        /// ints, a null entry is written as a nil element rather than dropped.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.storagevendor.example/SnapDrive/Dataset/v_1.0", Order=1)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute("BackupVersion")]
        public int?[] BackupVersionList;
        
        public SDDatasetBackupStatusRequest() {
        }
        
        /// <summary>
        /// The array is stored as passed. For example, { 3, null, 5 } is written as three
        /// BackupVersion entries in that order, while a null array is written as a nil
        /// BackupVersionList element, because the XmlArray attribute sets IsNullable=true.
        /// </summary>
        public SDDatasetBackupStatusRequest(string DatasetName, int?[] BackupVersionList) {
            this.DatasetName = DatasetName;
            this.BackupVersionList = BackupVersionList;
        }
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupStatusResponse", WrapperNamespace="http://www.storagevendor.example/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    public class SDDatasetBackupStatusResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.storagevendor.example/SnapDrive/Dataset/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDMessage Message;
        
        /// <summary>
        /// The array uses the serialiser's default item naming and namespace. The array may come
        /// back null, and when it does it is sent as a nil element.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.storagevendor.example/SnapDrive/Dataset/v_1.0", Order=1)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public TransferStatus[] BackupTransferStatus;
        
        public SDDatasetBackupStatusResponse() {
        }
        
        /// <summary>
        /// BackupTransferStatus is stored by reference, so a caller that changes the array
        /// afterwards changes what this response holds.
        /// </summary>
        public SDDatasetBackupStatusResponse(BralaDor.SDDataset_10.SDMessage Message, BralaDor.TransferStatus[] BackupTransferStatus) {
            this.Message = Message;
            this.BackupTransferStatus = BackupTransferStatus;
        }
    }
    
    /// <summary>
    /// Only the dataset name is sent. The outcome is reported solely through the SDMessage in the
    /// response.
    /// </summary>
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetConformanceInitiate", WrapperNamespace="http://www.storagevendor.example/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    public class SDDatasetConformanceInitiateRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.storagevendor.example/SnapDrive/Dataset/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string DatasetName;
        
        public SDDatasetConformanceInitiateRequest() {
        }
        
        /// <summary>
        /// DatasetName is the only value this request carries. A null argument is still sent, as a
        /// nil element.
        /// </summary>
        public SDDatasetConformanceInitiateRequest(string DatasetName) {
            this.DatasetName = DatasetName;
        }
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetConformanceInitiateResponse", WrapperNamespace="http://www.storagevendor.example/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    public class SDDatasetConformanceInitiateResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.storagevendor.example/SnapDrive/Dataset/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDMessage Message;
        
        public SDDatasetConformanceInitiateResponse() {
        }
        
        public SDDatasetConformanceInitiateResponse(BralaDor.SDDataset_10.SDMessage Message) {
            this.Message = Message;
        }
    }
    
    /// <summary>
    /// Every member is a nullable string. Each one left unset is sent as a nil element, so the
    /// service receives all five elements in Order 0 to 4.
    /// </summary>
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetCreate", WrapperNamespace="http://www.storagevendor.example/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    public class SDDatasetCreateRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.storagevendor.example/SnapDrive/Dataset/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string DatasetName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.storagevendor.example/SnapDrive/Dataset/v_1.0", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string DatasetDescription;
        
        /// <summary>
        /// ApplicationName, ApplicationServerName and ApplicationVersion are independent strings.
        /// Nothing here ties them together, so the service receives them exactly as supplied.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.storagevendor.example/SnapDrive/Dataset/v_1.0", Order=2)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ApplicationName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.storagevendor.example/SnapDrive/Dataset/v_1.0", Order=3)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ApplicationServerName;
        
        /// <summary>
        /// ApplicationVersion is a string, not a number, so any version format passes through
        /// unchanged and unchecked.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.storagevendor.example/SnapDrive/Dataset/v_1.0", Order=4)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ApplicationVersion;
        
        public SDDatasetCreateRequest() {
        }
        
        /// <summary>
        /// All five parameters are strings, so a positional call that swaps, for example,
        /// ApplicationName and ApplicationServerName compiles and sends the values in the wrong
        /// elements. The assignments follow the wire Order 0 to 4.
        /// </summary>
        public SDDatasetCreateRequest(string DatasetName, string DatasetDescription, string ApplicationName, string ApplicationServerName, string ApplicationVersion) {
            this.DatasetName = DatasetName;
            this.DatasetDescription = DatasetDescription;
            this.ApplicationName = ApplicationName;
            this.ApplicationServerName = ApplicationServerName;
            this.ApplicationVersion = ApplicationVersion;
        }
    }
}
