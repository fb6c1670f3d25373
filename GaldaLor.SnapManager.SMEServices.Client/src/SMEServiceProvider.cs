/*
 * Connects a client to a remote service over net.tcp and exposes the connection through interface
 * fields that callers invoke directly. The constructor opens a duplex session first and passes
 * this object as the callback target, so server notifications arrive on ISMENotifyCallback and are
 * re-raised as OnNotifyEvent through NotifyClient. It then opens a second, one-way channel to the
 * space-reservation service. Both channels read the port from the registry through
 * SMEServiceProxyHelper, and both lift message size, reader quotas and serializer object-graph
 * limits so that large metadata payloads fit. Dispose unsubscribes and tears down the duplex
 * channel once, guarded by bDisposed.
 */
using System;
using System.Linq;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Text;
using System.ServiceModel;
using GaldaLor.SnapManager.FSRServices;
using SMEStrings;

namespace GaldaLor.SnapManager.SMEServices
{
    /// <summary>
    /// ConcurrencyMode.Multiple lets several server callbacks run in parallel on worker threads,
    /// and UseSynchronizationContext = false keeps them from being marshalled to the creating
    /// thread (for example a UI thread), so handlers must be thread-safe.
    /// </summary>
    [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class SMEServiceProvider : ISMENotifyCallback, IDisposable
    {
        public ISMEService service;
        public ISMEBackup backup;
        public ISMERestore restore;
        public ISMEReseed reseed;
        public ISMEConfigure configure;
        public ISMEVerify verify;
        public ISMEDelete deletion;
        public ISMEExchangeAdmin exchangeAdmin;
        public ISMEQueueService queueService;
        public ISMENotify notify;

        /// <summary>
        /// Uses its own plain channel with no callback; it stays null if
        /// InitializeFSRServiceChannel fails on first use.
        /// </summary>
        public IFractSpaceReserve fsr;

        /// <summary>
        /// Raised only from NotifyClient; callers can check IsNotifyEventHandlerRegistered before
        /// adding a handler to avoid duplicate delivery.
        /// </summary>
        public event NotifyEventHandler OnNotifyEvent;

        public string serverName;
        /// <summary>
        /// This initial value is overwritten by InitializeSMEServiceChannel before any URL is
        /// built, so the registry value or the helper's default is what actually gets used.
        /// </summary>
        public string servicePort = "810";
        /// <summary>
        /// Shared by SetDefaultSendTimeout and SetSendTimeout; it is null until
        /// InitializeSMEServiceChannel creates it.
        /// </summary>
        System.ServiceModel.NetTcpBinding binding;
        public System.ServiceModel.Channels.IChannel smeServiceChannel;
        public System.ServiceModel.Channels.IChannel fsrServiceChannel;
        public bool bNoRegisterEvents = false; //this is used for SSB when SMTA register for callback too many times , therefore, WCF channel thread pool is full and can not response.

        /// <summary>
        /// Makes Dispose and Dispose_new run their teardown only once; it is set in finally, so
        /// even a failed teardown counts as done.
        /// </summary>
        public bool bDisposed;

        /// <summary>
        /// The order matters: the SME initialisation stores servicePort, which the FSR
        /// initialisation then puts into its own URL.
        /// </summary>
        public SMEServiceProvider(string _serverName)
        {
            serverName = _serverName;
            InitializeSMEServiceChannel();
            InitializeFSRServiceChannel();
        }
        public SMEServiceProvider(string _serverName, bool bNoRegisterEvents)
        {
            // This must be assigned before InitializeSMEServiceChannel, which reads it to decide
            // whether to call Subscribe.
            this.bNoRegisterEvents = bNoRegisterEvents;
            serverName = _serverName;
            InitializeSMEServiceChannel();
            InitializeFSRServiceChannel();
        }

        /// <summary>
        /// Returns false when the event has no subscribers at all.
        /// </summary>
        public bool IsNotifyEventHandlerRegistered(Delegate prospectiveHandler)
        {
            if (OnNotifyEvent != null)
            {
                foreach (Delegate existingHandler in OnNotifyEvent.GetInvocationList())
                {
                    // Delegate equality compares target and method rather than the reference, so a
                    // new delegate built from the same instance method still matches.
                    if (existingHandler == prospectiveHandler)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns 0 when nothing is subscribed, so it can be used to count handlers without
        /// checking for null.
        /// </summary>
        public int GetNotifyEventHandlerInvocationLength()
        {
            if (OnNotifyEvent != null && OnNotifyEvent.GetInvocationList() != null)
            {
                return OnNotifyEvent.GetInvocationList().Length;
            }
            return 0;
        }

        //  Init channel to SmE service
        public void InitializeSMEServiceChannel()
        {
            // The expected server identity is built from the local machine name, not from
            // serverName.
            string spnName = "sme_config/" + System.Environment.MachineName;

            servicePort = SMEServiceProxyHelper.ReadPortValueFromRegistry();

            binding = new System.ServiceModel.NetTcpBinding();
            // Example: serverName "host1" with port "810" produces a base ending in
            // "host1:810/.../SMEServices/", and the endpoint appends "Service".
            string urlString = "net.tcp://" + serverName + ":" + servicePort + "/GaldaLorServices/SMEServices/";

            binding.MaxReceivedMessageSize = int.MaxValue;
            // A maximum receive timeout keeps an idle duplex session from faulting while the
            // client waits for callbacks.
            binding.ReceiveTimeout = TimeSpan.MaxValue;
            // This must follow the binding assignment above, because it writes
            // binding.SendTimeout.
            SetDefaultSendTimeout();

            binding.OpenTimeout = new TimeSpan(00, 30, 0);
            binding.CloseTimeout = new TimeSpan(00, 2, 0);
            System.Xml.XmlDictionaryReaderQuotas readerQuotas = new System.Xml.XmlDictionaryReaderQuotas();
            readerQuotas.MaxArrayLength = int.MaxValue;
            readerQuotas.MaxBytesPerRead = int.MaxValue;
            readerQuotas.MaxDepth = int.MaxValue;
            readerQuotas.MaxNameTableCharCount = int.MaxValue;
            readerQuotas.MaxStringContentLength = int.MaxValue;
            binding.ReaderQuotas = readerQuotas;

            var smeServiceEndpointAddress = new System.ServiceModel.EndpointAddress(new Uri(urlString + "Service"),
                                                                                    EndpointIdentity.CreateSpnIdentity(
                                                                                        spnName));

            // Passing this as the InstanceContext makes this object the receiver for the server's
            // ISMENotifyCallback calls on this session.
            System.ServiceModel.DuplexChannelFactory<ISMEService> cf = new System.ServiceModel.DuplexChannelFactory<ISMEService>(
                new InstanceContext(this),
                binding,
                smeServiceEndpointAddress);

            // The object-graph limit is raised on the contract description before CreateChannel,
            // while changes to the description can still take effect.
            if (cf != null && cf.Endpoint != null && cf.Endpoint.Contract != null)
            {
                SetDataContractSerializerBehavior(cf.Endpoint.Contract);
            }
            
            service = cf.CreateChannel();
            smeServiceChannel = service as System.ServiceModel.Channels.IChannel;

            // These assignments compile without casts, so ISMEService is each of these interfaces
            // and one duplex channel serves all of them.
            backup = service;
            restore = service;
            reseed = service;
            configure = service;
            verify = service;
            deletion = service;
            exchangeAdmin = service;
            notify = service;
            // Subscribe registers the callback on the server; Dispose calls Unsubscribe under the
            // same flag, so the two stay paired.
            if(!bNoRegisterEvents)
                notify.Subscribe();
        }

        /// <summary>
        /// Returns the hours it applied; for example the default 18 gives a send timeout of
        /// 18:00:00.
        /// </summary>
        public int SetDefaultSendTimeout() 
        {
            int sendTimeoutHrs = SMEServiceProxyHelper.ReadSendTimeoutValueFromRegistry();

            binding.SendTimeout = new TimeSpan(sendTimeoutHrs, 00, 00);

            return sendTimeoutHrs;
        }

        // To manually set timeout
        public void SetSendTimeout(int hrs, int min, int sec)
        {
            binding.SendTimeout = new TimeSpan(hrs, min, sec);
        }

        //  To check if service channel is faulted
        public bool IsSMEChannelFaulted()
        {
            // A null channel, which happens if the created proxy is not an IChannel, is reported
            // as faulted so callers rebuild the connection.
            return smeServiceChannel == null || smeServiceChannel.State == System.ServiceModel.CommunicationState.Faulted;
        }

        public string GetStringSvr(string key)
        {
            // Always looks the key up in the en-US culture rather than the current UI culture.
            return StringTable.GetString(key, StringTable.GetEnUsCulture());
        }

        //  Init channel to fsr service
        public void InitializeFSRServiceChannel()
        {
            try
            {
                string spnName = "FSR_config/" + System.Environment.MachineName;

                System.ServiceModel.NetTcpBinding nettcpBinding = new System.ServiceModel.NetTcpBinding();
                // This reuses servicePort as already set by InitializeSMEServiceChannel, so both
                // services are reached on the same port.
                string urlString = "net.tcp://" + serverName + ":" + servicePort + "/GaldaLorServices/FSRServices/";
                nettcpBinding.MaxReceivedMessageSize = 2147483647;  //  single file created with limit of 300GB has metadata up to 37MB; allow up to 2G
                nettcpBinding.ReceiveTimeout = TimeSpan.MaxValue;   //  cleanup code may take up to an hour; use max timespan to avoid client timing out
                // Unlike the SME binding, these timeouts are fixed here and not read from the
                // registry.
                nettcpBinding.SendTimeout = new TimeSpan(0, 45, 00);
                nettcpBinding.OpenTimeout = new TimeSpan(0, 2, 0);
                nettcpBinding.CloseTimeout = new TimeSpan(0, 2, 0);
                System.Xml.XmlDictionaryReaderQuotas readerQuotas = new System.Xml.XmlDictionaryReaderQuotas();
                readerQuotas.MaxArrayLength = 2147483647; //for FSR to server metadata file, it could be big array for large databases over 200GB
                readerQuotas.MaxBytesPerRead = 2147483647;
                readerQuotas.MaxDepth = 2147483647;
                readerQuotas.MaxNameTableCharCount = 2147483647;
                readerQuotas.MaxStringContentLength = 2147483647;
                nettcpBinding.ReaderQuotas = readerQuotas;

                System.ServiceModel.EndpointAddress fsrServiceEndpointAddress;
                fsrServiceEndpointAddress = new System.ServiceModel.EndpointAddress(new Uri(urlString + "FSR_Service"),
                        EndpointIdentity.CreateSpnIdentity(spnName));

                System.ServiceModel.ChannelFactory<IFractSpaceReserve> factory =
                    new System.ServiceModel.ChannelFactory<IFractSpaceReserve>(nettcpBinding, fsrServiceEndpointAddress);

                if (factory != null && factory.Endpoint != null && factory.Endpoint.Contract != null)
                {
                    SetDataContractSerializerBehavior(factory.Endpoint.Contract);
                }

                fsr = factory.CreateChannel();
                fsrServiceChannel = fsr as System.ServiceModel.Channels.IChannel;
            }
            catch (Exception e)
            {
                // The failure is only written to the console, leaving fsr and fsrServiceChannel
                // unchanged; IsFSRChannelFaulted then reports true if they are still null.
                Console.WriteLine(String.Format(StringTable.GetString("CON_SMESERVICEPROXY_INITIALIZEFSRS_14"), e.Message));
            }
        }

        public bool IsFSRChannelFaulted()
        {
            return fsrServiceChannel == null || fsrServiceChannel.State == System.ServiceModel.CommunicationState.Faulted;
        }


        /// <summary>
        /// Any exception, including one from Unsubscribe, is swallowed; an Unsubscribe failure also
        /// skips the Abort, but finally still clears the fields and marks the provider disposed.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (!bDisposed)
                {
                    // Unsubscribe is only sent if Subscribe was sent during initialisation.
                    if(!bNoRegisterEvents && (this.notify != null))
                        this.notify.Unsubscribe();

                        if (this.service != null)
                        {
                            System.ServiceModel.IClientChannel clientChannel = this.service as System.ServiceModel.IClientChannel;

                            if (clientChannel != null)
                            {
                                clientChannel.Abort(); // the provider is discarded; under Mono a duplex channel's Close() always waits out its full timeout
                            }
                        }
                      
                }
            }
            catch (Exception)
            {

            }
            finally 
            {

                // Clearing these makes later use of the proxy fail with a null reference instead
                // of reaching a torn-down channel.
                this.notify = null;

                this.service = null;


                bDisposed = true;
            }
           
        }
        /// <summary>
        /// No recall of CloseQueue in Dispose()
        /// </summary>
        /// <param name="bt"></param>
        public void Dispose_new(bool bt)
        {
            try
            {
                if (!bDisposed)
                {
                    if (!bNoRegisterEvents && (this.notify != null))
                        this.notify.Unsubscribe();

                    if (this.service != null)
                    {
                        System.ServiceModel.IClientChannel clientChannel = this.service as System.ServiceModel.IClientChannel;

                        if (clientChannel != null)
                        {
                            // Close waits for in-flight work to finish and can block for up to the
                            // binding's two-minute close timeout.
                            clientChannel.Close();
                        }
                    }

                }
            }
            catch (Exception)
            {

            }
            finally
            {

                this.notify = null;

                this.service = null;


                bDisposed = true;
            }

        }
        /// <summary>
        /// send event for download file progress
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="hr"></param>
        /// <param name="type"></param>
        public void NotifyClient(string msg, int hr, int type)
        {
            try
            {
                    SmeNotifyMessage notifyMessage = new SmeNotifyMessage();
                    notifyMessage.strText = msg;
                    // The cast reinterprets the bits without a range check; for example an hr of
                    // -1 becomes 4294967295.
                    notifyMessage.hrResult = (uint)hr;
                    if (this.OnNotifyEvent != null)
                    {
                        // If one handler throws, the handlers after it in the invocation list are
                        // not called, and the exception is discarded.
                        this.OnNotifyEvent(type, notifyMessage);
                    }               
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Sets the MaxObjectsInGraph property on the serializer since 64k objects are not enough in some large cases encountered
        /// with Exchange metadata.
        /// </summary>
        /// <param name="contractDescription"></param>
        public static void SetDataContractSerializerBehavior(ContractDescription contractDescription)
        {
            // Raises MaxItemsInObjectGraph to Int32.MaxValue on every operation of the contract,
            // changing an existing serializer behavior in place or adding one where none exists.
            try
            {
                if (contractDescription == null || contractDescription.Operations == null)
                {
                    return;
                }

                foreach (var operation in contractDescription.Operations)
                {
                    // The per-operation try lets one bad operation be skipped while the rest are
                    // still updated.
                    try
                    {
                        if (operation == null || operation.Behaviors == null)
                        {
                            continue;
                        }
                        // Behaviors is keyed by type, so Contains and the indexer find at most one
                        // serializer behavior per operation.
                        bool bDataContractBehaviorExists = operation.Behaviors.Contains(typeof(System.ServiceModel.Description.DataContractSerializerOperationBehavior));
                        if (bDataContractBehaviorExists)
                        {
                            var existingDataContractBehavior = operation.Behaviors[typeof(DataContractSerializerOperationBehavior)] as DataContractSerializerOperationBehavior;
                            if (existingDataContractBehavior == null)
                            {
                                continue;
                            }
                            existingDataContractBehavior.MaxItemsInObjectGraph = Int32.MaxValue;
                        }
                        else
                        {
                            // The new behavior is bound to this operation, and adding it ensures
                            // the raised limit is used when the channel is built.
                            var newDataContractBehavior = new DataContractSerializerOperationBehavior(operation);
                            newDataContractBehavior.MaxItemsInObjectGraph = Int32.MaxValue;
                            operation.Behaviors.Add(newDataContractBehavior);
                        }
                    }
                    catch (Exception)
                    {
                    }
                    catch
                    {
                    }
                }
            }
            catch (Exception)
            {
            }
            catch
            {
            }
        }

    }

    /// <summary>
    /// Reads connection settings from HKLM and falls back to the defaults below whenever a key or
    /// value is missing, invalid or unreadable.
    /// </summary>
    public class SMEServiceProxyHelper
    {
        public static string _smeServerKey = @"SOFTWARE\Network Appliance\SnapManager for Exchange\Server";
        public static string _portValueName = "ServicePort";
        public static string _portDefault = "810";
        public static string _sendTimeoutValueName = "SendTimeoutInHours";
        public static int _sendTimeoutInHoursDefault = 18;

        public static int ReadSendTimeoutValueFromRegistry()
        {
            try
            {
                Microsoft.Win32.RegistryKey s_HKLM = Microsoft.Win32.Registry.LocalMachine;
                Microsoft.Win32.RegistryKey serverKey = s_HKLM.OpenSubKey(_smeServerKey);
                if (serverKey == null)
                {
                    return _sendTimeoutInHoursDefault;
                }

                // A missing value yields the default 18, a value of 0 or less also yields 18, and
                // a non-integer value such as a string makes the cast throw, which the catch below
                // turns into 18.
                int iValue = (int)serverKey.GetValue(_sendTimeoutValueName, _sendTimeoutInHoursDefault);
                if (iValue > 0)
                {
                    return iValue;
                }

                return _sendTimeoutInHoursDefault;

            }
            catch (Exception)
            {
                //swallow the exception message; we need default values
                //logging support is not needed
                return _sendTimeoutInHoursDefault;
            }
        }


        public static string ReadPortValueFromRegistry()
        {
            try
            {
                Microsoft.Win32.RegistryKey s_HKLM = Microsoft.Win32.Registry.LocalMachine;
                Microsoft.Win32.RegistryKey serverKey = s_HKLM.OpenSubKey(_smeServerKey);
                if (serverKey == null)
                {
                    return _portDefault;
                }

                // Only string values are accepted; a value stored as a number is not a string and
                // falls back to the default port.
                Object objValue = serverKey.GetValue(_portValueName);
                if (objValue == null || !(objValue is System.String))
                {
                    return _portDefault;
                }

                String strValue = objValue as System.String;
                if (string.IsNullOrEmpty(strValue))
                {
                    return _portDefault;
                }

                return strValue;

            }
            catch (Exception)
            {
                //swallow the exception message; we need to return default values even if the code reading
                //values in registry is failing
                //logging is not needed at this moment
                return _portDefault;
            }
        }
    }

    /// <summary>
    /// Signature for OnNotifyEvent subscribers: the notification type and the message built in
    /// NotifyClient.
    /// </summary>
    public delegate void NotifyEventHandler(int type, SmeNotifyMessage msg);
}
