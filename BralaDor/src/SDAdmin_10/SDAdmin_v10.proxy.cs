namespace BralaDor.SDAdmin_10 {
    /// <summary>
    /// Client for the SDAdmin_v10 contract. Each operation comes as a hidden explicit
    /// implementation that passes the wrapped request message to the channel, and as a public
    /// method that builds the wrapper from loose arguments and unpacks the response. Instances
    /// follow ClientBase rules: once the channel has faulted, create a new client rather than
    /// reusing it.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    public class SDAdmin_v10Client : System.ServiceModel.ClientBase<SDAdmin_v10>, SDAdmin_v10 {
        /// <summary>
        /// Default constructor. Create SDAdmin_v10Client.
        ///</summary>
        public SDAdmin_v10Client() {
        }
        
        ///<summary>
        ///Constructs a new SDAdmin_v10Client instance using the specified endpoint configuration.
        /// 
        ///</summary>
        ///<param name="endpointConfigurationName">A endpoint name from configuration file. You have the option of specifying the name of an endpoint 
        /// configuration in the Configuration file that is located by the SDAdmin_v10Client instance.</param>
        public SDAdmin_v10Client(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        ///<summary>
        ///Constructs a new SDAdmin_v10Client instance using the specified endpoint configuration and remote service address.
        ///</summary>
        ///<param name="endpointConfigurationName">A endpoint name from configuration file. You have the option of specifying the name of an endpoint 
        /// configuration in the configuration file that is located by the SDAdmin_v10Client instance.</param>
        ///<param name="remoteAddress">A service URI targer address. The service URI targer address. Represents an endpoint address by specifying a 
        /// Universal Resource Locator (URI) that identifies the service the client connects to.</param>
        public SDAdmin_v10Client(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        /// <summary>
        /// Constructs a new SDAdmin_v10Client instance using the specified
        /// endpoint and URI address configuration.
        /// </summary>
        public SDAdmin_v10Client(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        /// <summary>
        /// Constructs a new SDAdmin_v10Client instance using the specified
        /// binding and URI address configuration.
        /// </summary>
        public SDAdmin_v10Client(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        /// <summary>
        /// Hidden from IntelliSense so that callers use the flattened overload. The channel call
        /// blocks until the service replies, and a communication or fault exception passes straight
        /// through to the caller.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        SDAdminAPIProxyResponse SDAdmin_v10.SDAdminAPIProxy(SDAdminAPIProxyRequest request) {
            return base.Channel.SDAdminAPIProxy(request);
        }
        
        /// <summary>
        /// The service status comes back as the SDMessage return value, and the proxied reply comes
        /// back in APIResponse. TimeOut is sent as a field of the request and does not change the
        /// client's own WCF send timeout.
        /// </summary>
        public SDMessage SDAdminAPIProxy(APIProxyRequest Request, string Target, uint TimeOut, string Username, out APIProxyResponse APIResponse) {
            SDAdminAPIProxyRequest inValue = new SDAdminAPIProxyRequest();
            inValue.Request = Request;
            inValue.Target = Target;
            inValue.TimeOut = TimeOut;
            inValue.Username = Username;
            // The cast to the contract interface is what selects the explicit message-contract
            // implementation. Calling SDAdminAPIProxy on this class directly would bind back to
            // this overload.
            SDAdminAPIProxyResponse retVal = ((SDAdmin_v10)(this)).SDAdminAPIProxy(inValue);
            // If the channel throws, this line never runs, so the out parameter is only assigned
            // after a reply has arrived.
            APIResponse = retVal.APIResponse;
            return retVal.Message;
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        SDAdminLicenseListInfoResponse SDAdmin_v10.SDAdminLicenseListInfo(SDAdminLicenseListInfoRequest request) {
            return base.Channel.SDAdminLicenseListInfo(request);
        }
        
        /// <summary>
        /// ProductNames is passed through unchanged. What the service does with a null or empty
        /// array is decided by the service and cannot be seen here.
        /// </summary>
        public SDMessage SDAdminLicenseListInfo(string[] ProductNames, out SDLicenseInfo[] Licenses) {
            SDAdminLicenseListInfoRequest inValue = new SDAdminLicenseListInfoRequest();
            inValue.ProductNames = ProductNames;
            SDAdminLicenseListInfoResponse retVal = ((SDAdmin_v10)(this)).SDAdminLicenseListInfo(inValue);
            Licenses = retVal.Licenses;
            return retVal.Message;
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        SDAdminLicenseSetResponse SDAdmin_v10.SDAdminLicenseSet(SDAdminLicenseSetRequest request) {
            return base.Channel.SDAdminLicenseSet(request);
        }
        
        /// <summary>
        /// Licenses is a ref parameter. After the call the caller's variable holds the array
        /// returned by the service, not the array that was sent.
        /// </summary>
        public SDMessage SDAdminLicenseSet(ref SDLicenseInfo[] Licenses) {
            SDAdminLicenseSetRequest inValue = new SDAdminLicenseSetRequest();
            inValue.Licenses = Licenses;
            SDAdminLicenseSetResponse retVal = ((SDAdmin_v10)(this)).SDAdminLicenseSet(inValue);
            // This overwrites the caller's reference. If the response carries no licences, the
            // caller is left holding null.
            Licenses = retVal.Licenses;
            return retVal.Message;
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        SDAdminProductListInfoResponse SDAdmin_v10.SDAdminProductListInfo(SDAdminProductListInfoRequest request) {
            return base.Channel.SDAdminProductListInfo(request);
        }
        
        /// <summary>
        /// Same wrapping pattern as SDAdminLicenseListInfo. The service status is the return value
        /// and the product list is the out parameter.
        /// </summary>
        public SDMessage SDAdminProductListInfo(string[] ProductNames, out SDProductInfo[] Products) {
            SDAdminProductListInfoRequest inValue = new SDAdminProductListInfoRequest();
            inValue.ProductNames = ProductNames;
            SDAdminProductListInfoResponse retVal = ((SDAdmin_v10)(this)).SDAdminProductListInfo(inValue);
            Products = retVal.Products;
            return retVal.Message;
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        SDAdminProductSetConfigResponse SDAdmin_v10.SDAdminProductSetConfig(SDAdminProductSetConfigRequest request) {
            return base.Channel.SDAdminProductSetConfig(request);
        }
        
        /// <summary>
        /// Only a status message comes back, so the caller must read the returned SDMessage to
        /// learn whether the configuration was applied.
        /// </summary>
        public SDMessage SDAdminProductSetConfig(string ProductName, ConfigurationParam[] ConfigSets) {
            SDAdminProductSetConfigRequest inValue = new SDAdminProductSetConfigRequest();
            inValue.ProductName = ProductName;
            inValue.ConfigSets = ConfigSets;
            SDAdminProductSetConfigResponse retVal = ((SDAdmin_v10)(this)).SDAdminProductSetConfig(inValue);
            return retVal.Message;
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        SDAdminSendAutosupportResponse SDAdmin_v10.SDAdminSendAutosupport(SDAdminSendAutosupportRequest request) {
            return base.Channel.SDAdminSendAutosupport(request);
        }
        
        /// <summary>
        /// The storage system name and the storage resource are sent side by side. Either one may
        /// be null, and which one the service uses is decided on the service side.
        /// </summary>
        public SDMessage SDAdminSendAutosupport(AutosupportMessage AutosupportMessage, string StorageSystemName, SDStorageResource StorageResource) {
            SDAdminSendAutosupportRequest inValue = new SDAdminSendAutosupportRequest();
            inValue.AutosupportMessage = AutosupportMessage;
            inValue.StorageSystemName = StorageSystemName;
            inValue.StorageResource = StorageResource;
            SDAdminSendAutosupportResponse retVal = ((SDAdmin_v10)(this)).SDAdminSendAutosupport(inValue);
            return retVal.Message;
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        SDAdminSetStorageSystemCredentialsResponse SDAdmin_v10.SDAdminSetStorageSystemCredentials(SDAdminSetStorageSystemCredentialsRequest request) {
            return base.Channel.SDAdminSetStorageSystemCredentials(request);
        }
        
        /// <summary>
        /// The whole credential array is sent as one message, and a single SDMessage reports the
        /// result for all of the entries together.
        /// </summary>
        public SDMessage SDAdminSetStorageSystemCredentials(StorageSystemCredential[] StorageSystemCredentials) {
            SDAdminSetStorageSystemCredentialsRequest inValue = new SDAdminSetStorageSystemCredentialsRequest();
            inValue.StorageSystemCredentials = StorageSystemCredentials;
            SDAdminSetStorageSystemCredentialsResponse retVal = ((SDAdmin_v10)(this)).SDAdminSetStorageSystemCredentials(inValue);
            return retVal.Message;
        }
    }
}
