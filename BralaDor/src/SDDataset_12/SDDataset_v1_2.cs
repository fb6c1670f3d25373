/*
 * Declares a synchronous SOAP contract of 43 request/reply operations, which a WCF client proxy or
 * channel uses to call the dataset service. There is no behaviour here, only attributes that fix
 * how each call looks on the wire. A call takes one request object, and XmlSerializer writes it
 * into a message stamped with that operation's urn:# Action. The reply is read back into the
 * paired response object or, for a declared fault, into a FaultException carrying
 * BralaDor.SDMessage. Most request and response types come from BralaDor.SDDataset_10, two pairs
 * come from BralaDor.SDDataset_11, and four pairs are written without a namespace prefix. The
 * interface holds no state and sets no session or initiating/terminating flags, so the contract
 * itself enforces no order between Start, Next and End calls.
 */
namespace BralaDor.SDDataset_12
{
    /// <summary>
    /// Namespace sets the XML namespace WCF uses for this contract, and it is the default for the
    /// operation messages it describes, so changing it changes what goes on the wire.
    /// ConfigurationName is the value a client endpoint in configuration must give in its contract
    /// attribute. Renaming the C# interface therefore leaves configuration working, but editing
    /// this string means the endpoint entries must change with it. SessionMode keeps its default,
    /// Allowed, so the contract can be used over bindings with or without sessions.
    /// </summary>
    [global::System.ServiceModel.ServiceContractAttribute(Namespace = "http://www.galdalor.com/SnapDrive/Dataset/v_1_2", ConfigurationName = "SDDataset_12.SDDataset_v1_2")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public interface SDDataset_v1_2
    {
    /// <summary>
    /// Every operation declares the same three faults, all carrying BralaDor.SDMessage. WCF
    /// tells them apart only by Name and Namespace, so those two values must match the service's
    /// fault detail elements. Otherwise the fault arrives as a plain FaultException instead of
    /// FaultException&lt;SDMessage&gt;. XmlSerializerFormat makes WCF use XmlSerializer instead of
    /// DataContractSerializer, so the request types' Xml* attributes control the message shape.
    /// </summary>
    [global::System.ServiceModel.OperationContractAttribute(Action = "urn:#SDDatasetMemberAdd", ReplyAction = "urn:#SDDatasetMemberAddResponse")]
    [global::System.ServiceModel.XmlSerializerFormatAttribute()]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetMemberAdd", Name = "SDAccessDeniedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetMemberAdd", Name = "SDInvalidConfigFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetMemberAdd", Name = "SDNotSupportedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    BralaDor.SDDataset_10.SDDatasetMemberAddResponse SDDatasetMemberAdd(BralaDor.SDDataset_10.SDDatasetMemberAddRequest request);

    /// <summary>
    /// Here XmlSerializerFormat comes after the fault contracts, not straight after
    /// OperationContract as in the other operations. C# gives attribute order no meaning, so this
    /// operation is described exactly like its neighbours. A call sends its request with Action
    /// urn:#SDDatasetBackupAdd and declares urn:#SDDatasetBackupAddResponse as the Action of the
    /// reply.
    /// </summary>
    [global::System.ServiceModel.OperationContractAttribute(Action = "urn:#SDDatasetBackupAdd", ReplyAction = "urn:#SDDatasetBackupAddResponse")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetBackupAdd", Name = "SDAccessDeniedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetBackupAdd", Name = "SDInvalidConfigFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetBackupAdd", Name = "SDNotSupportedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.XmlSerializerFormatAttribute()]
    BralaDor.SDDataset_10.SDDatasetBackupAddResponse SDDatasetBackupAdd(BralaDor.SDDataset_10.SDDatasetBackupAddRequest request);

    /// <summary>
    /// Like most operations here, the request and response types are written with their full
    /// BralaDor.SDDataset_10 names, so this contract shares their XML shape with everything else
    /// that uses those types. Changing an Xml* attribute on either type changes this operation's
    /// messages too.
    /// </summary>
    [global::System.ServiceModel.OperationContractAttribute(Action = "urn:#SDDatasetBackupRetentionChange", ReplyAction = "urn:#SDDatasetBackupRetentionChangeResponse")]
    [global::System.ServiceModel.XmlSerializerFormatAttribute()]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetBackupRetentionChange", Name = "SDAccessDeniedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetBackupRetentionChange", Name = "SDInvalidConfigFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetBackupRetentionChange", Name = "SDNotSupportedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    BralaDor.SDDataset_10.SDDatasetBackupRetentionChangeResponse SDDatasetBackupRetentionChange(BralaDor.SDDataset_10.SDDatasetBackupRetentionChangeRequest request);

    /// <summary>
    /// The contract declares no IsOneWay flag and no asynchronous Begin/End or Task form. Calling
    /// this through a proxy therefore blocks the calling thread until the reply arrives, a fault is
    /// raised, or the binding's send timeout expires, which surfaces as a TimeoutException.
    /// </summary>
    [global::System.ServiceModel.OperationContractAttribute(Action = "urn:#SDDatasetBackupSnapshotCreate", ReplyAction = "urn:#SDDatasetBackupSnapshotCreateResponse")]
    [global::System.ServiceModel.XmlSerializerFormatAttribute()]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetBackupSnapshotCreate", Name = "SDAccessDeniedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetBackupSnapshotCreate", Name = "SDInvalidConfigFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetBackupSnapshotCreate", Name = "SDNotSupportedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    BralaDor.SDDataset_10.SDDatasetBackupSnapshotCreateResponse SDDatasetBackupSnapshotCreate(BralaDor.SDDataset_10.SDDatasetBackupSnapshotCreateRequest request);

    /// <summary>
    /// All three faults share the detail type BralaDor.SDMessage, so an SDAccessDeniedFault and an
    /// SDNotSupportedFault both reach the caller as FaultException&lt;SDMessage&gt;. A catch clause
    /// cannot tell them apart by type and has to inspect the fault itself. For example, a
    /// BackupDelete refused with SDAccessDeniedFault and one refused with SDNotSupportedFault land
    /// in the same catch block.
    /// </summary>
    [global::System.ServiceModel.OperationContractAttribute(Action = "urn:#SDDatasetBackupDelete", ReplyAction = "urn:#SDDatasetBackupDeleteResponse")]
    [global::System.ServiceModel.XmlSerializerFormatAttribute()]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetBackupDelete", Name = "SDAccessDeniedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetBackupDelete", Name = "SDInvalidConfigFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetBackupDelete", Name = "SDNotSupportedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    BralaDor.SDDataset_10.SDDatasetBackupDeleteResponse SDDatasetBackupDelete(BralaDor.SDDataset_10.SDDatasetBackupDeleteRequest request);

    /// <summary>
    /// Each FaultContract here repeats the request Action, urn:#SDDatasetBackupEnd, as the fault's
    /// Action, so the three faults differ only in Name. When a block like this is copied for a new
    /// operation, the OperationContract Action and all three fault Actions must be changed
    /// together.
    /// </summary>
    [global::System.ServiceModel.OperationContractAttribute(Action = "urn:#SDDatasetBackupEnd", ReplyAction = "urn:#SDDatasetBackupEndResponse")]
    [global::System.ServiceModel.XmlSerializerFormatAttribute()]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetBackupEnd", Name = "SDAccessDeniedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetBackupEnd", Name = "SDInvalidConfigFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetBackupEnd", Name = "SDNotSupportedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    BralaDor.SDDataset_10.SDDatasetBackupEndResponse SDDatasetBackupEnd(BralaDor.SDDataset_10.SDDatasetBackupEndRequest request);

    /// <summary>
    /// OperationContract leaves IsInitiating at its default of true and IsTerminating at its
    /// default of false. The channel therefore accepts this call at any point and stays open after
    /// it, and nothing in the contract makes BackupStart come before BackupEnd or BackupStatus.
    /// </summary>
    [global::System.ServiceModel.OperationContractAttribute(Action = "urn:#SDDatasetBackupStart", ReplyAction = "urn:#SDDatasetBackupStartResponse")]
    [global::System.ServiceModel.XmlSerializerFormatAttribute()]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetBackupStart", Name = "SDAccessDeniedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetBackupStart", Name = "SDInvalidConfigFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetBackupStart", Name = "SDNotSupportedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    BralaDor.SDDataset_10.SDDatasetBackupStartResponse SDDatasetBackupStart(BralaDor.SDDataset_10.SDDatasetBackupStartRequest request);

    /// <summary>
    /// XmlSerializerFormat is applied per operation rather than once on the interface, so it
    /// governs only the operation it sits on. A new operation added without it would be serialized
    /// by DataContractSerializer, and the Xml* attributes on its request and response types would
    /// then be ignored.
    /// </summary>
    [global::System.ServiceModel.OperationContractAttribute(Action = "urn:#SDDatasetBackupStatus", ReplyAction = "urn:#SDDatasetBackupStatusResponse")]
    [global::System.ServiceModel.XmlSerializerFormatAttribute()]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetBackupStatus", Name = "SDAccessDeniedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetBackupStatus", Name = "SDInvalidConfigFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetBackupStatus", Name = "SDNotSupportedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    BralaDor.SDDataset_10.SDDatasetBackupStatusResponse SDDatasetBackupStatus(BralaDor.SDDataset_10.SDDatasetBackupStatusRequest request);

    /// <summary>
    /// XmlSerializerFormat keeps its default Style of Document and Use of Literal. The message body
    /// is therefore described directly by the XML schema of the serialized types, and no
    /// SOAP-encoding type annotations are written into it.
    /// </summary>
    [global::System.ServiceModel.OperationContractAttribute(Action = "urn:#SDDatasetConformanceInitiate", ReplyAction = "urn:#SDDatasetConformanceInitiateResponse")]
    [global::System.ServiceModel.XmlSerializerFormatAttribute()]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetConformanceInitiate", Name = "SDAccessDeniedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetConformanceInitiate", Name = "SDInvalidConfigFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetConformanceInitiate", Name = "SDNotSupportedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    BralaDor.SDDataset_10.SDDatasetConformanceInitiateResponse SDDatasetConformanceInitiate(BralaDor.SDDataset_10.SDDatasetConformanceInitiateRequest request);

    /// <summary>
    /// ReplyAction here is the wildcard "*" instead of urn:#SDDatasetCreateResponse, so this
    /// operation names no specific Action for its reply. Of the 43 operations, only SDDatasetCreate
    /// and SDDatasetDelete use the wildcard; the rest pair each urn:#Name Action with
    /// urn:#NameResponse.
    /// </summary>
    [global::System.ServiceModel.OperationContractAttribute(Action = "urn:#SDDatasetCreate", ReplyAction = "*")]
    [global::System.ServiceModel.XmlSerializerFormatAttribute()]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetCreate", Name = "SDAccessDeniedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetCreate", Name = "SDInvalidConfigFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetCreate", Name = "SDNotSupportedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    BralaDor.SDDataset_10.SDDatasetCreateResponse SDDatasetCreate(BralaDor.SDDataset_10.SDDatasetCreateRequest request);

    /// <summary>
    /// This operation shares the wildcard ReplyAction with SDDatasetCreate. Its request Action,
    /// urn:#SDDatasetDelete, must still be unique within the contract, because the Action in the
    /// message header, not the method name, identifies the operation.
    /// </summary>
    [global::System.ServiceModel.OperationContractAttribute(Action = "urn:#SDDatasetDelete", ReplyAction = "*")]
    [global::System.ServiceModel.XmlSerializerFormatAttribute()]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetDelete", Name = "SDAccessDeniedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetDelete", Name = "SDInvalidConfigFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetDelete", Name = "SDNotSupportedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    BralaDor.SDDataset_10.SDDatasetDeleteResponse SDDatasetDelete(BralaDor.SDDataset_10.SDDatasetDeleteRequest request);

    /// <summary>
    /// Declaration order in the interface has no bearing on dispatch, because the message's Action
    /// alone selects the operation. SDDatasetVSSBackupEnd being declared before
    /// SDDatasetVSSBackupPrepare therefore says nothing about the order in which they are called.
    /// </summary>
    [global::System.ServiceModel.OperationContractAttribute(Action = "urn:#SDDatasetVSSBackupEnd", ReplyAction = "urn:#SDDatasetVSSBackupEndResponse")]
    [global::System.ServiceModel.XmlSerializerFormatAttribute()]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetVSSBackupEnd", Name = "SDAccessDeniedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetVSSBackupEnd", Name = "SDInvalidConfigFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetVSSBackupEnd", Name = "SDNotSupportedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    BralaDor.SDDataset_10.SDDatasetVSSBackupEndResponse SDDatasetVSSBackupEnd(BralaDor.SDDataset_10.SDDatasetVSSBackupEndRequest request);

    /// <summary>
    /// The request and response types have no namespace prefix, so C# looks them up in
    /// BralaDor.SDDataset_12 first and then in BralaDor; a type of the same name added to this
    /// namespace would take precedence. When the response travels as a wrapped return value rather
    /// than as a message contract, the return MessageParameter names its element Message. Without
    /// it, WCF would use its default, SDDatasetBackupLocationGetResult.
    /// </summary>
    [global::System.ServiceModel.OperationContractAttribute(Action = "urn:#SDDatasetBackupLocationGet", ReplyAction = "urn:#SDDatasetBackupLocationGetResponse")]
    [global::System.ServiceModel.XmlSerializerFormatAttribute()]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetBackupLocationGet", Name = "SDAccessDeniedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetBackupLocationGet", Name = "SDInvalidConfigFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetBackupLocationGet", Name = "SDNotSupportedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [return: global::System.ServiceModel.MessageParameterAttribute(Name = "Message")]
    SDDatasetBackupLocationGetResponse SDDatasetBackupLocationGet(SDDatasetBackupLocationGetRequest request);

    /// <summary>
    /// The Action strings are written out, not derived from the method name, so renaming the C#
    /// method keeps urn:#SDDatasetBackupMetadataGet on the wire. The operation's Name in the
    /// contract description still follows the method name, because OperationContract sets no Name.
    /// </summary>
    [global::System.ServiceModel.OperationContractAttribute(Action = "urn:#SDDatasetBackupMetadataGet", ReplyAction = "urn:#SDDatasetBackupMetadataGetResponse")]
    [global::System.ServiceModel.XmlSerializerFormatAttribute()]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetBackupMetadataGet", Name = "SDAccessDeniedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetBackupMetadataGet", Name = "SDInvalidConfigFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetBackupMetadataGet", Name = "SDNotSupportedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    BralaDor.SDDataset_10.SDDatasetBackupMetadataGetResponse SDDatasetBackupMetadataGet(BralaDor.SDDataset_10.SDDatasetBackupMetadataGetRequest request);

    /// <summary>
    /// A WCF service rejects a contract in which two operations share an Action.
    /// urn:#SDDatasetProtectionPolicyGet and urn:#SDDatasetProtectionPolicySet differ only in their
    /// last word, and that word is the whole distinction between the two operations on the wire.
    /// </summary>
    [global::System.ServiceModel.OperationContractAttribute(Action = "urn:#SDDatasetProtectionPolicyGet", ReplyAction = "urn:#SDDatasetProtectionPolicyGetResponse")]
    [global::System.ServiceModel.XmlSerializerFormatAttribute()]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetProtectionPolicyGet", Name = "SDAccessDeniedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetProtectionPolicyGet", Name = "SDInvalidConfigFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetProtectionPolicyGet", Name = "SDNotSupportedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    BralaDor.SDDataset_10.SDDatasetProtectionPolicyGetResponse SDDatasetProtectionPolicyGet(BralaDor.SDDataset_10.SDDatasetProtectionPolicyGetRequest request);

    /// <summary>
    /// Like SDDatasetBackupLocationGet, this operation uses unqualified types and names its return
    /// Message. Traced through: without the MessageParameter, a wrapped return would be read from
    /// an element named SDDatasetGetInfoResult; with it, the client reads an element named Message,
    /// so the service must write that name.
    /// </summary>
    [global::System.ServiceModel.OperationContractAttribute(Action = "urn:#SDDatasetGetInfo", ReplyAction = "urn:#SDDatasetGetInfoResponse")]
    [global::System.ServiceModel.XmlSerializerFormatAttribute()]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetGetInfo", Name = "SDAccessDeniedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetGetInfo", Name = "SDInvalidConfigFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetGetInfo", Name = "SDNotSupportedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [return: global::System.ServiceModel.MessageParameterAttribute(Name = "Message")]
    SDDatasetGetInfoResponse SDDatasetGetInfo(SDDatasetGetInfoRequest request);

    /// <summary>
    /// The faults' Namespace is the shared Common namespace, not the contract namespace set on the
    /// interface. SDMessage fault details are therefore read from the same XML namespace in every
    /// operation, whatever namespace the operation's own messages use.
    /// </summary>
    [global::System.ServiceModel.OperationContractAttribute(Action = "urn:#SDDatasetMetadataGet", ReplyAction = "urn:#SDDatasetMetadataGetResponse")]
    [global::System.ServiceModel.XmlSerializerFormatAttribute()]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetMetadataGet", Name = "SDAccessDeniedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetMetadataGet", Name = "SDInvalidConfigFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetMetadataGet", Name = "SDNotSupportedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    BralaDor.SDDataset_10.SDDatasetMetadataGetResponse SDDatasetMetadataGet(BralaDor.SDDataset_10.SDDatasetMetadataGetRequest request);

    /// <summary>
    /// The interface keeps nothing between calls, and the proxy adds no link of its own between
    /// SDDatasetPolicyIterStart, Next and End. Whatever ties them together is carried in their
    /// request and response objects or kept by the service.
    /// </summary>
    [global::System.ServiceModel.OperationContractAttribute(Action = "urn:#SDDatasetPolicyIterEnd", ReplyAction = "urn:#SDDatasetPolicyIterEndResponse")]
    [global::System.ServiceModel.XmlSerializerFormatAttribute()]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetPolicyIterEnd", Name = "SDAccessDeniedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetPolicyIterEnd", Name = "SDInvalidConfigFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetPolicyIterEnd", Name = "SDNotSupportedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    BralaDor.SDDataset_10.SDDatasetPolicyIterEndResponse SDDatasetPolicyIterEnd(BralaDor.SDDataset_10.SDDatasetPolicyIterEndRequest request);

    /// <summary>
    /// Unlike its Start and End partners, which use BralaDor.SDDataset_10 types, this Next
    /// operation uses unqualified types and returns an element named Message. Code that drives this
    /// iteration therefore handles types from two namespaces: for instance, a Start response from
    /// SDDataset_10 and a Next response resolved from this namespace or BralaDor.
    /// </summary>
    [global::System.ServiceModel.OperationContractAttribute(Action = "urn:#SDDatasetPolicyIterNext", ReplyAction = "urn:#SDDatasetPolicyIterNextResponse")]
    [global::System.ServiceModel.XmlSerializerFormatAttribute()]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetPolicyIterNext", Name = "SDAccessDeniedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetPolicyIterNext", Name = "SDInvalidConfigFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetPolicyIterNext", Name = "SDNotSupportedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [return: global::System.ServiceModel.MessageParameterAttribute(Name = "Message")]
    SDDatasetPolicyIterNextResponse SDDatasetPolicyIterNext(SDDatasetPolicyIterNextRequest request);

    /// <summary>
    /// Start uses BralaDor.SDDataset_10 request and response types, while the matching Next does
    /// not. Switching the types here to match Next would change this operation's wire shape as
    /// well.
    /// </summary>
    [global::System.ServiceModel.OperationContractAttribute(Action = "urn:#SDDatasetPolicyIterStart", ReplyAction = "urn:#SDDatasetPolicyIterStartResponse")]
    [global::System.ServiceModel.XmlSerializerFormatAttribute()]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetPolicyIterStart", Name = "SDAccessDeniedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetPolicyIterStart", Name = "SDInvalidConfigFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetPolicyIterStart", Name = "SDNotSupportedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    BralaDor.SDDataset_10.SDDatasetPolicyIterStartResponse SDDatasetPolicyIterStart(BralaDor.SDDataset_10.SDDatasetPolicyIterStartRequest request);

    /// <summary>
    /// XmlSerializer builds the serializer for a request or response type the first time that type
    /// is used. The first call of an operation can therefore be noticeably slower than later calls
    /// that reuse it.
    /// </summary>
    [global::System.ServiceModel.OperationContractAttribute(Action = "urn:#SDDatasetSecondaryRetentionInfoGet", ReplyAction = "urn:#SDDatasetSecondaryRetentionInfoGetResponse")]
    [global::System.ServiceModel.XmlSerializerFormatAttribute()]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetSecondaryRetentionInfoGet", Name = "SDAccessDeniedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetSecondaryRetentionInfoGet", Name = "SDInvalidConfigFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetSecondaryRetentionInfoGet", Name = "SDNotSupportedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    BralaDor.SDDataset_10.SDDatasetSecondaryRetentionInfoGetResponse SDDatasetSecondaryRetentionInfoGet(BralaDor.SDDataset_10.SDDatasetSecondaryRetentionInfoGetRequest request);

    /// <summary>
    /// The ListBackup Start, Next and End operations all use BralaDor.SDDataset_10 types and are
    /// separate from the BackupVersionIter group. None of these operations refers to the other
    /// group in this contract.
    /// </summary>
    [global::System.ServiceModel.OperationContractAttribute(Action = "urn:#SDDatasetListBackupEnd", ReplyAction = "urn:#SDDatasetListBackupEndResponse")]
    [global::System.ServiceModel.XmlSerializerFormatAttribute()]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetListBackupEnd", Name = "SDAccessDeniedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetListBackupEnd", Name = "SDInvalidConfigFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetListBackupEnd", Name = "SDNotSupportedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    BralaDor.SDDataset_10.SDDatasetListBackupEndResponse SDDatasetListBackupEnd(BralaDor.SDDataset_10.SDDatasetListBackupEndRequest request);

    /// <summary>
    /// The contract declares no callback contract and no Stream-typed parameters. The only way the
    /// service returns data is as the response to a call like this one, one response per request.
    /// </summary>
    [global::System.ServiceModel.OperationContractAttribute(Action = "urn:#SDDatasetListBackupNext", ReplyAction = "urn:#SDDatasetListBackupNextResponse")]
    [global::System.ServiceModel.XmlSerializerFormatAttribute()]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetListBackupNext", Name = "SDAccessDeniedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetListBackupNext", Name = "SDInvalidConfigFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetListBackupNext", Name = "SDNotSupportedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    BralaDor.SDDataset_10.SDDatasetListBackupNextResponse SDDatasetListBackupNext(BralaDor.SDDataset_10.SDDatasetListBackupNextRequest request);

    /// <summary>
    /// For XmlSerializer to fill the response type, the type needs a public parameterless
    /// constructor and public read-write members. Members that lack these are not read from the
    /// reply and keep their default values.
    /// </summary>
    [global::System.ServiceModel.OperationContractAttribute(Action = "urn:#SDDatasetListBackupStart", ReplyAction = "urn:#SDDatasetListBackupStartResponse")]
    [global::System.ServiceModel.XmlSerializerFormatAttribute()]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetListBackupStart", Name = "SDAccessDeniedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetListBackupStart", Name = "SDInvalidConfigFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetListBackupStart", Name = "SDNotSupportedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    BralaDor.SDDataset_10.SDDatasetListBackupStartResponse SDDatasetListBackupStart(BralaDor.SDDataset_10.SDDatasetListBackupStartRequest request);

    /// <summary>
    /// BackupVersionIterEnd's types come from BralaDor.SDDataset_10, like the rest of the
    /// BackupVersionIter group. All three calls in that group therefore deal in types from one
    /// namespace, unlike the PolicyIter group.
    /// </summary>
    [global::System.ServiceModel.OperationContractAttribute(Action = "urn:#SDDatasetBackupVersionIterEnd", ReplyAction = "urn:#SDDatasetBackupVersionIterEndResponse")]
    [global::System.ServiceModel.XmlSerializerFormatAttribute()]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetBackupVersionIterEnd", Name = "SDAccessDeniedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetBackupVersionIterEnd", Name = "SDInvalidConfigFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetBackupVersionIterEnd", Name = "SDNotSupportedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    BralaDor.SDDataset_10.SDDatasetBackupVersionIterEndResponse SDDatasetBackupVersionIterEnd(BralaDor.SDDataset_10.SDDatasetBackupVersionIterEndRequest request);

    /// <summary>
    /// By default XmlSerializer skips unknown elements in a reply instead of treating them as
    /// errors, so extra fields the service adds to this response do not break the call. An element
    /// missing from the reply leaves the matching member at its default.
    /// </summary>
    [global::System.ServiceModel.OperationContractAttribute(Action = "urn:#SDDatasetBackupVersionIterNext", ReplyAction = "urn:#SDDatasetBackupVersionIterNextResponse")]
    [global::System.ServiceModel.XmlSerializerFormatAttribute()]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetBackupVersionIterNext", Name = "SDAccessDeniedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetBackupVersionIterNext", Name = "SDInvalidConfigFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetBackupVersionIterNext", Name = "SDNotSupportedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    BralaDor.SDDataset_10.SDDatasetBackupVersionIterNextResponse SDDatasetBackupVersionIterNext(BralaDor.SDDataset_10.SDDatasetBackupVersionIterNextRequest request);

    /// <summary>
    /// If the request or response types contain enum members, XmlSerializer writes them as their
    /// names or XmlEnum names. A reply carrying a value outside the enum makes deserialization
    /// throw an InvalidOperationException instead of returning a response.
    /// </summary>
    [global::System.ServiceModel.OperationContractAttribute(Action = "urn:#SDDatasetBackupVersionIterStart", ReplyAction = "urn:#SDDatasetBackupVersionIterStartResponse")]
    [global::System.ServiceModel.XmlSerializerFormatAttribute()]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetBackupVersionIterStart", Name = "SDAccessDeniedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetBackupVersionIterStart", Name = "SDInvalidConfigFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetBackupVersionIterStart", Name = "SDNotSupportedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    BralaDor.SDDataset_10.SDDatasetBackupVersionIterStartResponse SDDatasetBackupVersionIterStart(BralaDor.SDDataset_10.SDDatasetBackupVersionIterStartRequest request);

    /// <summary>
    /// This is the third of the four operations with unqualified types and a return named Message.
    /// When the reply body is read, the element named Message is mapped to
    /// SDDatasetDFMProxyResponse; an element with any other name would not be bound to the return
    /// value.
    /// </summary>
    [global::System.ServiceModel.OperationContractAttribute(Action = "urn:#SDDatasetDFMProxy", ReplyAction = "urn:#SDDatasetDFMProxyResponse")]
    [global::System.ServiceModel.XmlSerializerFormatAttribute()]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetDFMProxy", Name = "SDAccessDeniedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetDFMProxy", Name = "SDInvalidConfigFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetDFMProxy", Name = "SDNotSupportedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [return: global::System.ServiceModel.MessageParameterAttribute(Name = "Message")]
    SDDatasetDFMProxyResponse SDDatasetDFMProxy(SDDatasetDFMProxyRequest request);

    /// <summary>
    /// MemberIterEnd, Next and Start, together with SDDatasetMemberAdd at the top and
    /// SDDatasetMemberRemove further down, all exchange BralaDor.SDDataset_10 types. The member
    /// operations therefore share one family of message definitions.
    /// </summary>
    [global::System.ServiceModel.OperationContractAttribute(Action = "urn:#SDDatasetMemberIterEnd", ReplyAction = "urn:#SDDatasetMemberIterEndResponse")]
    [global::System.ServiceModel.XmlSerializerFormatAttribute()]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetMemberIterEnd", Name = "SDAccessDeniedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetMemberIterEnd", Name = "SDInvalidConfigFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetMemberIterEnd", Name = "SDNotSupportedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    BralaDor.SDDataset_10.SDDatasetMemberIterEndResponse SDDatasetMemberIterEnd(BralaDor.SDDataset_10.SDDatasetMemberIterEndRequest request);

    /// <summary>
    /// The fault detail type BralaDor.SDMessage sits outside every SDDataset namespace. A single
    /// catch clause for FaultException&lt;BralaDor.SDMessage&gt; therefore covers declared faults
    /// from operations in all three type namespaces.
    /// </summary>
    [global::System.ServiceModel.OperationContractAttribute(Action = "urn:#SDDatasetMemberIterNext", ReplyAction = "urn:#SDDatasetMemberIterNextResponse")]
    [global::System.ServiceModel.XmlSerializerFormatAttribute()]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetMemberIterNext", Name = "SDAccessDeniedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetMemberIterNext", Name = "SDInvalidConfigFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetMemberIterNext", Name = "SDNotSupportedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    BralaDor.SDDataset_10.SDDatasetMemberIterNextResponse SDDatasetMemberIterNext(BralaDor.SDDataset_10.SDDatasetMemberIterNextRequest request);

    /// <summary>
    /// A proxy built on this interface runs over one channel. A communication error faults that
    /// channel, and it must be recreated before MemberIterStart or any other call can go through. A
    /// declared SOAP fault raises an exception but leaves the channel usable.
    /// </summary>
    [global::System.ServiceModel.OperationContractAttribute(Action = "urn:#SDDatasetMemberIterStart", ReplyAction = "urn:#SDDatasetMemberIterStartResponse")]
    [global::System.ServiceModel.XmlSerializerFormatAttribute()]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetMemberIterStart", Name = "SDAccessDeniedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetMemberIterStart", Name = "SDInvalidConfigFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetMemberIterStart", Name = "SDNotSupportedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    BralaDor.SDDataset_10.SDDatasetMemberIterStartResponse SDDatasetMemberIterStart(BralaDor.SDDataset_10.SDDatasetMemberIterStartRequest request);

    /// <summary>
    /// This is one of two operations whose types come from BralaDor.SDDataset_11 instead of
    /// SDDataset_10; the other is SDDatasetRestoreNewPath. Only these two operations reach into
    /// that namespace.
    /// </summary>
    [global::System.ServiceModel.OperationContractAttribute(Action = "urn:#SDDatasetBackupConnect", ReplyAction = "urn:#SDDatasetBackupConnectResponse")]
    [global::System.ServiceModel.XmlSerializerFormatAttribute()]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetBackupConnect", Name = "SDAccessDeniedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetBackupConnect", Name = "SDInvalidConfigFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetBackupConnect", Name = "SDNotSupportedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    BralaDor.SDDataset_11.SDDatasetBackupConnectResponse SDDatasetBackupConnect(BralaDor.SDDataset_11.SDDatasetBackupConnectRequest request);

    /// <summary>
    /// VSSBackupPrepare and VSSBackupEnd both use BralaDor.SDDataset_10 types and follow the
    /// standard Action pattern. The Prepare request goes out as urn:#SDDatasetVSSBackupPrepare, and
    /// its reply is declared as urn:#SDDatasetVSSBackupPrepareResponse.
    /// </summary>
    [global::System.ServiceModel.OperationContractAttribute(Action = "urn:#SDDatasetVSSBackupPrepare", ReplyAction = "urn:#SDDatasetVSSBackupPrepareResponse")]
    [global::System.ServiceModel.XmlSerializerFormatAttribute()]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetVSSBackupPrepare", Name = "SDAccessDeniedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetVSSBackupPrepare", Name = "SDInvalidConfigFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetVSSBackupPrepare", Name = "SDNotSupportedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    BralaDor.SDDataset_10.SDDatasetVSSBackupPrepareResponse SDDatasetVSSBackupPrepare(BralaDor.SDDataset_10.SDDatasetVSSBackupPrepareRequest request);

    /// <summary>
    /// Arguments and results pass by value: XmlSerializer writes the request object into XML and
    /// builds a new response object from the reply. Changes the caller makes to the request after
    /// the call never reach the service, and the response shares no references with the request.
    /// </summary>
    [global::System.ServiceModel.OperationContractAttribute(Action = "urn:#SDDatasetProtect", ReplyAction = "urn:#SDDatasetProtectResponse")]
    [global::System.ServiceModel.XmlSerializerFormatAttribute()]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetProtect", Name = "SDAccessDeniedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetProtect", Name = "SDInvalidConfigFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetProtect", Name = "SDNotSupportedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    BralaDor.SDDataset_10.SDDatasetProtectResponse SDDatasetProtect(BralaDor.SDDataset_10.SDDatasetProtectRequest request);

    /// <summary>
    /// SDDatasetMemberRemove mirrors SDDatasetMemberAdd, with the same BralaDor.SDDataset_10 type
    /// family, the same three faults and the same Action pattern. The request is sent as
    /// urn:#SDDatasetMemberRemove, and urn:#SDDatasetMemberRemoveResponse is declared for the
    /// reply.
    /// </summary>
    [global::System.ServiceModel.OperationContractAttribute(Action = "urn:#SDDatasetMemberRemove", ReplyAction = "urn:#SDDatasetMemberRemoveResponse")]
    [global::System.ServiceModel.XmlSerializerFormatAttribute()]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetMemberRemove", Name = "SDAccessDeniedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetMemberRemove", Name = "SDInvalidConfigFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetMemberRemove", Name = "SDNotSupportedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    BralaDor.SDDataset_10.SDDatasetMemberRemoveResponse SDDatasetMemberRemove(BralaDor.SDDataset_10.SDDatasetMemberRemoveRequest request);

    /// <summary>
    /// Restore uses BralaDor.SDDataset_10 types, while the neighbouring SDDatasetRestoreNewPath
    /// uses BralaDor.SDDataset_11 types. The two restore calls are therefore built from request
    /// classes in different namespaces, even though they are declared side by side.
    /// </summary>
    [global::System.ServiceModel.OperationContractAttribute(Action = "urn:#SDDatasetRestore", ReplyAction = "urn:#SDDatasetRestoreResponse")]
    [global::System.ServiceModel.XmlSerializerFormatAttribute()]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetRestore", Name = "SDAccessDeniedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetRestore", Name = "SDInvalidConfigFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetRestore", Name = "SDNotSupportedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    BralaDor.SDDataset_10.SDDatasetRestoreResponse SDDatasetRestore(BralaDor.SDDataset_10.SDDatasetRestoreRequest request);

    /// <summary>
    /// RestoreNewPath's request and response types come from BralaDor.SDDataset_11, as do
    /// SDDatasetBackupConnect's. These are the only two operations whose messages are defined in
    /// that namespace.
    /// </summary>
    [global::System.ServiceModel.OperationContractAttribute(Action = "urn:#SDDatasetRestoreNewPath", ReplyAction = "urn:#SDDatasetRestoreNewPathResponse")]
    [global::System.ServiceModel.XmlSerializerFormatAttribute()]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetRestoreNewPath", Name = "SDAccessDeniedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetRestoreNewPath", Name = "SDInvalidConfigFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetRestoreNewPath", Name = "SDNotSupportedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    BralaDor.SDDataset_11.SDDatasetRestoreNewPathResponse SDDatasetRestoreNewPath(BralaDor.SDDataset_11.SDDatasetRestoreNewPathRequest request);

    /// <summary>
    /// JobResult and JobStatus both use BralaDor.SDDataset_10 types. The contract holds no job
    /// handle of its own, so anything that links these calls to earlier work travels in the request
    /// objects.
    /// </summary>
    [global::System.ServiceModel.OperationContractAttribute(Action = "urn:#SDDatasetJobResult", ReplyAction = "urn:#SDDatasetJobResultResponse")]
    [global::System.ServiceModel.XmlSerializerFormatAttribute()]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetJobResult", Name = "SDAccessDeniedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetJobResult", Name = "SDInvalidConfigFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetJobResult", Name = "SDNotSupportedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    BralaDor.SDDataset_10.SDDatasetJobResultResponse SDDatasetJobResult(BralaDor.SDDataset_10.SDDatasetJobResultRequest request);

    /// <summary>
    /// Calling JobStatus repeatedly is just a series of independent exchanges. The contract adds no
    /// polling, retry or backoff, so a caller that waits on a job supplies its own loop and delay.
    /// </summary>
    [global::System.ServiceModel.OperationContractAttribute(Action = "urn:#SDDatasetJobStatus", ReplyAction = "urn:#SDDatasetJobStatusResponse")]
    [global::System.ServiceModel.XmlSerializerFormatAttribute()]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetJobStatus", Name = "SDAccessDeniedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetJobStatus", Name = "SDInvalidConfigFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetJobStatus", Name = "SDNotSupportedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    BralaDor.SDDataset_10.SDDatasetJobStatusResponse SDDatasetJobStatus(BralaDor.SDDataset_10.SDDatasetJobStatusRequest request);

    /// <summary>
    /// By default XmlSerializer omits a request member whose value is null unless the member is
    /// marked IsNullable. For a field left unset, the service therefore sees an absent element
    /// rather than an explicit nil.
    /// </summary>
    [global::System.ServiceModel.OperationContractAttribute(Action = "urn:#SDDatasetProtectionPolicySet", ReplyAction = "urn:#SDDatasetProtectionPolicySetResponse")]
    [global::System.ServiceModel.XmlSerializerFormatAttribute()]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetProtectionPolicySet", Name = "SDAccessDeniedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetProtectionPolicySet", Name = "SDInvalidConfigFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetProtectionPolicySet", Name = "SDNotSupportedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    BralaDor.SDDataset_10.SDDatasetProtectionPolicySetResponse SDDatasetProtectionPolicySet(BralaDor.SDDataset_10.SDDatasetProtectionPolicySetRequest request);

    /// <summary>
    /// urn:#SDDatasetBackupMetadataSet and urn:#SDDatasetMetadataSet differ only by the word
    /// Backup. A slip between the two Action strings sends the request to the other operation, so
    /// each Action must match its own method exactly.
    /// </summary>
    [global::System.ServiceModel.OperationContractAttribute(Action = "urn:#SDDatasetBackupMetadataSet", ReplyAction = "urn:#SDDatasetBackupMetadataSetResponse")]
    [global::System.ServiceModel.XmlSerializerFormatAttribute()]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetBackupMetadataSet", Name = "SDAccessDeniedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetBackupMetadataSet", Name = "SDInvalidConfigFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetBackupMetadataSet", Name = "SDNotSupportedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    BralaDor.SDDataset_10.SDDatasetBackupMetadataSetResponse SDDatasetBackupMetadataSet(BralaDor.SDDataset_10.SDDatasetBackupMetadataSetRequest request);

    /// <summary>
    /// MetadataSet follows the pattern used throughout: fully qualified SDDataset_10 types, an
    /// Action paired with its Response ReplyAction, and three SDMessage faults in the Common
    /// namespace. Any departure from that pattern, like the two wildcard ReplyActions, is
    /// deliberate in the attributes and must be kept when editing.
    /// </summary>
    [global::System.ServiceModel.OperationContractAttribute(Action = "urn:#SDDatasetMetadataSet", ReplyAction = "urn:#SDDatasetMetadataSetResponse")]
    [global::System.ServiceModel.XmlSerializerFormatAttribute()]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetMetadataSet", Name = "SDAccessDeniedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetMetadataSet", Name = "SDInvalidConfigFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetMetadataSet", Name = "SDNotSupportedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    BralaDor.SDDataset_10.SDDatasetMetadataSetResponse SDDatasetMetadataSet(BralaDor.SDDataset_10.SDDatasetMetadataSetRequest request);

    /// <summary>
    /// An operation added after this last one needs all of the following: an OperationContract with
    /// a unique urn:# Action, XmlSerializerFormat, the three FaultContracts repeating that Action,
    /// and its request and response types. Leaving out any of these changes how its messages or
    /// faults are handled compared with every other operation here.
    /// </summary>
    [global::System.ServiceModel.OperationContractAttribute(Action = "urn:#SDDatasetTransferNow", ReplyAction = "urn:#SDDatasetTransferNowResponse")]
    [global::System.ServiceModel.XmlSerializerFormatAttribute()]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetTransferNow", Name = "SDAccessDeniedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetTransferNow", Name = "SDInvalidConfigFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [global::System.ServiceModel.FaultContractAttribute(typeof(BralaDor.SDMessage), Action="urn:#SDDatasetTransferNow", Name = "SDNotSupportedFault", Namespace = "http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    BralaDor.SDDataset_10.SDDatasetTransferNowResponse SDDatasetTransferNow(BralaDor.SDDataset_10.SDDatasetTransferNowRequest request);
    }
}
