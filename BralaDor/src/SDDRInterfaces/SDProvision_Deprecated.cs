namespace SDDRInterfaces {

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class SDProvision_DeprecatedClient : System.ServiceModel.DuplexClientBase<SDProvision_Deprecated>, SDProvision_Deprecated {
        
        public SDProvision_DeprecatedClient(System.ServiceModel.InstanceContext callbackInstance) : 
                base(callbackInstance) {
        }
        
        public SDProvision_DeprecatedClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName) : 
                base(callbackInstance, endpointConfigurationName) {
        }
        
        public SDProvision_DeprecatedClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName, string remoteAddress) : 
                base(callbackInstance, endpointConfigurationName, remoteAddress) {
        }
        
        public SDProvision_DeprecatedClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(callbackInstance, endpointConfigurationName, remoteAddress) {
        }
        
        public SDProvision_DeprecatedClient(System.ServiceModel.InstanceContext callbackInstance, System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(callbackInstance, binding, remoteAddress) {
        }
        
        SDProvisionCancelOperationResponse SDDRInterfaces.SDProvision_Deprecated.SDProvisionCancelOperation(SDProvisionCancelOperationRequest request) {
            return base.Channel.SDProvisionCancelOperation(request);
        }
        
        public SDMessage SDProvisionCancelOperation(string OperationTag) {
            SDProvisionCancelOperationRequest inValue = new SDProvisionCancelOperationRequest();
            inValue.OperationTag = OperationTag;
            SDProvisionCancelOperationResponse retVal = ((SDProvision_Deprecated)(this)).SDProvisionCancelOperation(inValue);
            return retVal.Message;
        }
        
        SDProvisionConnectStorageResponse SDDRInterfaces.SDProvision_Deprecated.SDProvisionConnectStorage(SDProvisionConnectStorageRequest request) {
            return base.Channel.SDProvisionConnectStorage(request);
        }
        
        public SDMessage SDProvisionConnectStorage(StorageConnectParams[] StorageConnectParams, bool bAbortOnError, uint iConcurrencyLevel, out ConnectedStorage[] ConnectedStorage, out uint OperationTag) {
            SDProvisionConnectStorageRequest inValue = new SDProvisionConnectStorageRequest();
            inValue.StorageConnectParams = StorageConnectParams;
            inValue.bAbortOnError = bAbortOnError;
            inValue.iConcurrencyLevel = iConcurrencyLevel;
            SDProvisionConnectStorageResponse retVal = ((SDProvision_Deprecated)(this)).SDProvisionConnectStorage(inValue);
            ConnectedStorage = retVal.ConnectedStorage;
            OperationTag = retVal.OperationTag;
            return retVal.Message;
        }
        
        SDProvisionDisconnectStorageResponse SDDRInterfaces.SDProvision_Deprecated.SDProvisionDisconnectStorage(SDProvisionDisconnectStorageRequest request) {
            return base.Channel.SDProvisionDisconnectStorage(request);
        }
        
        public SDMessage SDProvisionDisconnectStorage(StorageDisconnectParams[] StorageDisconnectParams, bool bAbortOnError, uint iConcurrencyLevel, out ConnectedStorage[] DisconnectedStorage, out uint OperationTag, out SDMessage message1) {
            SDProvisionDisconnectStorageRequest inValue = new SDProvisionDisconnectStorageRequest();
            inValue.StorageDisconnectParams = StorageDisconnectParams;
            inValue.bAbortOnError = bAbortOnError;
            inValue.iConcurrencyLevel = iConcurrencyLevel;
            SDProvisionDisconnectStorageResponse retVal = ((SDProvision_Deprecated)(this)).SDProvisionDisconnectStorage(inValue);
            DisconnectedStorage = retVal.DisconnectedStorage;
            OperationTag = retVal.OperationTag;
            message1 = retVal.message1;
            return retVal.Message;
        }
        
        SDProvisionValidateConnectStorageResponse SDDRInterfaces.SDProvision_Deprecated.SDProvisionValidateConnectStorage(SDProvisionValidateConnectStorageRequest request) {
            return base.Channel.SDProvisionValidateConnectStorage(request);
        }
        
        public SDMessage SDProvisionValidateConnectStorage(StorageConnectParams[] StorageConnectParams, bool bAbortOnError, uint iConcurrencyLevel, out ConnectedStorage[] ConnectedStorage) {
            SDProvisionValidateConnectStorageRequest inValue = new SDProvisionValidateConnectStorageRequest();
            inValue.StorageConnectParams = StorageConnectParams;
            inValue.bAbortOnError = bAbortOnError;
            inValue.iConcurrencyLevel = iConcurrencyLevel;
            SDProvisionValidateConnectStorageResponse retVal = ((SDProvision_Deprecated)(this)).SDProvisionValidateConnectStorage(inValue);
            ConnectedStorage = retVal.ConnectedStorage;
            return retVal.Message;
        }
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1020")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDProvisionConnectStorage", WrapperNamespace="http://www.galdalor.com/SnapDrive/DR", IsWrapped=true)]
    public class SDProvisionConnectStorageRequest {
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/DR", Order=0)]
        public StorageConnectParams[] StorageConnectParams;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/DR", Order=1)]
        public bool bAbortOnError;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/DR", Order=2)]
        public uint iConcurrencyLevel;
        
        public SDProvisionConnectStorageRequest() {
        }
        
        public SDProvisionConnectStorageRequest(StorageConnectParams[] StorageConnectParams, bool bAbortOnError, uint iConcurrencyLevel) {
            this.StorageConnectParams = StorageConnectParams;
            this.bAbortOnError = bAbortOnError;
            this.iConcurrencyLevel = iConcurrencyLevel;
        }
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1020")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDProvisionConnectStorageResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/DR", IsWrapped=true)]
    public class SDProvisionConnectStorageResponse {
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/DR", Order=0)]
        public SDMessage Message;
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/DR", Order=1)]
        public ConnectedStorage[] ConnectedStorage;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/DR", Order=2)]
        public uint OperationTag;
        
        public SDProvisionConnectStorageResponse() {
        }
        
        public SDProvisionConnectStorageResponse(SDMessage Message, ConnectedStorage[] ConnectedStorage, uint OperationTag) {
            this.Message = Message;
            this.ConnectedStorage = ConnectedStorage;
            this.OperationTag = OperationTag;
        }
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1020")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDProvisionDisconnectStorage", WrapperNamespace="http://www.galdalor.com/SnapDrive/DR", IsWrapped=true)]
    public class SDProvisionDisconnectStorageRequest {
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/DR", Order=0)]
        public StorageDisconnectParams[] StorageDisconnectParams;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/DR", Order=1)]
        public bool bAbortOnError;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/DR", Order=2)]
        public uint iConcurrencyLevel;
        
        public SDProvisionDisconnectStorageRequest() {
        }
        
        public SDProvisionDisconnectStorageRequest(StorageDisconnectParams[] StorageDisconnectParams, bool bAbortOnError, uint iConcurrencyLevel) {
            this.StorageDisconnectParams = StorageDisconnectParams;
            this.bAbortOnError = bAbortOnError;
            this.iConcurrencyLevel = iConcurrencyLevel;
        }
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1020")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDProvisionDisconnectStorageResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/DR", IsWrapped=true)]
    public class SDProvisionDisconnectStorageResponse {
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/DR", Order=0)]
        public SDMessage Message;
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/DR", Order=1)]
        public ConnectedStorage[] DisconnectedStorage;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/DR", Order=2)]
        public uint OperationTag;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.ServiceModel.MessageBodyMemberAttribute(Name="message", Namespace="http://www.galdalor.com/SnapDrive/DR", Order=3)]
        public SDMessage message1;
        
        public SDProvisionDisconnectStorageResponse() {
        }
        
        public SDProvisionDisconnectStorageResponse(SDMessage Message, ConnectedStorage[] DisconnectedStorage, uint OperationTag, SDMessage message1) {
            this.Message = Message;
            this.DisconnectedStorage = DisconnectedStorage;
            this.OperationTag = OperationTag;
            this.message1 = message1;
        }
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1020")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDProvisionNotification", WrapperNamespace="http://www.galdalor.com/SnapDrive/DR", IsWrapped=true)]
    public class SDProvisionNotification {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/DR", Order=0)]
        public string OperationTag;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/DR", Order=1)]
        public SDMessage Message;
        
        public SDProvisionNotification() {
        }
        
        public SDProvisionNotification(string OperationTag, SDMessage Message) {
            this.OperationTag = OperationTag;
            this.Message = Message;
        }
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1020")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDProvisionValidateConnectStorage", WrapperNamespace="http://www.galdalor.com/SnapDrive/DR", IsWrapped=true)]
    public class SDProvisionValidateConnectStorageRequest {
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/DR", Order=0)]
        public StorageConnectParams[] StorageConnectParams;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/DR", Order=1)]
        public bool bAbortOnError;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/DR", Order=2)]
        public uint iConcurrencyLevel;
        
        public SDProvisionValidateConnectStorageRequest() {
        }
        
        public SDProvisionValidateConnectStorageRequest(StorageConnectParams[] StorageConnectParams, bool bAbortOnError, uint iConcurrencyLevel) {
            this.StorageConnectParams = StorageConnectParams;
            this.bAbortOnError = bAbortOnError;
            this.iConcurrencyLevel = iConcurrencyLevel;
        }
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1020")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDProvisionValidateConnectStorageResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/DR", IsWrapped=true)]
    public class SDProvisionValidateConnectStorageResponse {
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/DR", Order=0)]
        public SDMessage Message;
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/DR", Order=1)]
        public ConnectedStorage[] ConnectedStorage;
        
        public SDProvisionValidateConnectStorageResponse() {
        }
        
        public SDProvisionValidateConnectStorageResponse(SDMessage Message, ConnectedStorage[] ConnectedStorage) {
            this.Message = Message;
            this.ConnectedStorage = ConnectedStorage;
        }
    }
}
