/*
 * Hosts the three business continuance services in the server process. OnStart loads activity and
 * workflow metadata, builds one base address from the configured host name and the registry port,
 * and opens a ServiceHost for each contract with the shared net.tcp binding. OnStop closes the
 * hosts in reverse order. Static helpers supply the binding, port, host name and the fault
 * conversion that every service operation uses, so clients must build a matching binding.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Description;

namespace SMBCService
{
    using SMBCCommonLib;
    using SMBCExchangeLib;
    using SMBCInterfaces;

    /// <summary>
    /// The business continuance plug-in of the server process: OnStart opens the configuration,
    /// replication and workflow (mgmt) services at
    /// net.tcp://&lt;host&gt;:&lt;ServicePort&gt;/snapManager/exchange/businessContinuance/{config,replication,mgmt};
    /// OnStop closes them.
    /// </summary>
    public partial class SMBCService : SMFW.ISMService
    {
        public const string ServerRegistryKey = @"SOFTWARE\Network Appliance\SnapManager for Exchange\Server";
        public const string ServicePortValueName = "ServicePort";
        public const string ServicePortDefault = "810";
        /// <summary>
        /// BasePath starts and ends with a slash, so each endpoint name added to it forms a
        /// complete path.
        /// </summary>
        public const string BasePath = "/snapManager/exchange/businessContinuance/";

        /// <summary>
        /// Where each service listens when that is not its address (set by the host before
        /// OnStart, e.g. when a router owns the service port; under Mono each needs a port of its
        /// own). Null: at its address.
        /// </summary>
        public Uri ConfigListenUri;
        /// <summary>
        /// Same rule as ConfigListenUri, for the replication endpoint.
        /// </summary>
        public Uri ReplicationListenUri;
        /// <summary>
        /// Same rule as ConfigListenUri, for the mgmt endpoint.
        /// </summary>
        public Uri MgmtListenUri;

        public virtual void OnStart()
        {
            SMLogMgr.Log("SMBCService::SMBCService::OnStart - Begin");
            // The metadata stores are loaded before any host opens, so no request is served before
            // they are ready.
            SMActivityMetadataStore.InitializeMetadata();
            SMWkFlowMetadataStore.InitializeMetadata();

            // The port string is inserted unchecked: a non-numeric registry value makes the Uri
            // constructor throw, and OnStart fails before any host opens.
            Uri baseAddress = new Uri("net.tcp://" + GetListenHostName() + ":" + ReadPortValueFromRegistry() + BasePath);
            // Each OpenHost call opens its host at once, in the order config, replication, mgmt.
            hostDrConfigService = OpenHost(typeof(SMBCConfigurationService), typeof(ISMBCConfigurationService), baseAddress, "config", ConfigListenUri);
            hostReplicationService = OpenHost(typeof(SMBCReplicationService), typeof(ISMBCReplicationService), baseAddress, "replication", ReplicationListenUri);
            hostDRService = OpenHost(typeof(SMBCWkflowService), typeof(ISMBusinessContinuanceService), baseAddress, "mgmt", MgmtListenUri);
            try
            {
                // A failure to write the event log entry is ignored, so it cannot fail a start
                // whose hosts are already open.
                System.Diagnostics.EventLog.WriteEntry("SnapManager-Business Continuance", "The Business Continuance services are started.",
                    System.Diagnostics.EventLogEntryType.Information, SMBCEvents._service_start);
            }
            catch (Exception)
            {
            }
            SMLogMgr.Log("SMBCService::SMBCService::OnStart - End: " + baseAddress);
        }

        public virtual void OnStop()
        {
            SMLogMgr.Log("SMBCService::SMBCService::OnStop - Begin");
            // CloseHost sets each field to null, so calling OnStop a second time does nothing.
            CloseHost(ref hostDRService);
            CloseHost(ref hostReplicationService);
            CloseHost(ref hostDrConfigService);
            SMLogMgr.Log("SMBCService::SMBCService::OnStop - End");
        }

        static ServiceHost OpenHost(Type serviceType, Type contractType, Uri baseAddress, string strName, Uri listenUri)
        {
            ServiceHost host = new ServiceHost(serviceType, baseAddress);
            // The endpoint address is relative, so strName is appended to baseAddress.
            ServiceEndpoint endpoint = host.AddServiceEndpoint(contractType, CreateBinding(), strName);
            if (null != listenUri)
            {
                endpoint.ListenUri = listenUri;
                // Explicit makes the endpoint listen exactly at listenUri, while clients keep
                // addressing the public base address.
                endpoint.ListenUriMode = ListenUriMode.Explicit;
            }
            foreach (OperationDescription operation in endpoint.Contract.Operations)
            {
                // The object graph limit is raised on every operation before Open, so large status
                // lists can be serialized.
                DataContractSerializerOperationBehavior behavior = operation.Behaviors.Find<DataContractSerializerOperationBehavior>();
                if (behavior != null)
                {
                    behavior.MaxItemsInObjectGraph = int.MaxValue;
                }
            }
            host.Open();
            SMLogMgr.Log("Opened " + baseAddress + strName);
            return host;
        }

        static void CloseHost(ref ServiceHost host)
        {
            if (host == null)
                return;
            try
            {
                // If a graceful close throws, for example on a faulted host, Abort tears it down
                // at once; either way the field ends up null.
                host.Close();
            }
            catch (Exception)
            {
                host.Abort();
            }
            host = null;
        }

        /// <summary>
        /// The binding the clients (018) use: net.tcp with default security and large messages.
        /// </summary>
        public static NetTcpBinding CreateBinding()
        {
            NetTcpBinding binding = new NetTcpBinding();
            // Every reader quota below is raised to int.MaxValue, so this 100000000-byte message
            // size is the only limit on what a client can send.
            binding.MaxReceivedMessageSize = 100000000;
            // With a TimeSpan.MaxValue receive timeout, an idle session is never dropped for
            // inactivity.
            binding.ReceiveTimeout = TimeSpan.MaxValue;
            binding.SendTimeout = new TimeSpan(18, 0, 0);
            binding.OpenTimeout = new TimeSpan(0, 30, 0);
            binding.CloseTimeout = new TimeSpan(0, 2, 0);
            System.Xml.XmlDictionaryReaderQuotas readerQuotas = new System.Xml.XmlDictionaryReaderQuotas();
            readerQuotas.MaxArrayLength = int.MaxValue;
            readerQuotas.MaxBytesPerRead = int.MaxValue;
            readerQuotas.MaxDepth = int.MaxValue;
            readerQuotas.MaxNameTableCharCount = int.MaxValue;
            readerQuotas.MaxStringContentLength = int.MaxValue;
            binding.ReaderQuotas = readerQuotas;
            return binding;
        }

        /// <summary>
        /// The port clients use: registry ServicePort (a string value) under the server key, default 810.
        /// </summary>
        public static string ReadPortValueFromRegistry()
        {
            try
            {
                using (Microsoft.Win32.RegistryKey serverKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(ServerRegistryKey))
                {
                    // Only a string value is used: a value of any other type fails the as cast and
                    // gives null, so the default port applies.
                    string strValue = serverKey == null ? null : serverKey.GetValue(ServicePortValueName) as string;
                    return string.IsNullOrEmpty(strValue) ? ServicePortDefault : strValue;
                }
            }
            catch (Exception)
            {
                // Any registry error, such as denied access, also falls back to the default port.
                return ServicePortDefault;
            }
        }

        /// <summary>
        /// The host name the services listen on: app setting "SMEServiceHost", default localhost.
        /// </summary>
        static string GetListenHostName()
        {
            string host = null;
            try
            {
                // A malformed configuration file raises ConfigurationErrorsException, which is
                // ignored, so the host name becomes localhost.
                host = System.Configuration.ConfigurationManager.AppSettings["SMEServiceHost"];
            }
            catch (System.Configuration.ConfigurationErrorsException)
            {
            }
            return string.IsNullOrEmpty(host) ? "localhost" : host;
        }

        /// <summary>
        /// The fault a service operation returns for an error.
        /// </summary>
        internal static FaultException<SMErrorDetails> Fault(Exception ex)
        {
            // An SMException is kept as it is and any other exception is wrapped, then logged once
            // here.
            SMException smEx = ex as SMException ?? new SMException(ex);
            SMLogMgr.Log(smEx);
            // When the message is null or empty, the fault reason falls back to "Error".
            return new FaultException<SMErrorDetails>(new SMErrorDetails(smEx), new FaultReason(string.IsNullOrEmpty(smEx.Message) ? "Error" : smEx.Message));
        }
    }
}
