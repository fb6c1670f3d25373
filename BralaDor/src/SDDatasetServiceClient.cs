/*
 * Connects to a remote dataset service over net.tcp and keeps one open channel that callers invoke
 * operations through. The constructor lets the base class store the server name and try to start a
 * Windows service on that machine, then opens the connection right away, so a new instance is
 * either connected or has thrown an SmResult. CloseServiceChannel shuts down the factory and the
 * channel and nulls both fields. Dispose runs that close once and swallows any error.
 */
using System;
using System.ServiceModel;
using System.Xml;
using System.Security.Principal;

namespace BralaDor
{
    /// <summary>
    /// Callbacks to this object may run on several threads at once and are not marshalled to a
    /// captured synchronization context such as a UI thread.
    /// </summary>
    [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple,
        UseSynchronizationContext = false)]
    public class SDDatasetServiceClient : SmClientChannelBase, IDisposable
    {
        InstanceContext context;
        private ChannelFactory<SDDatasetServiceChannel> channelFactory; //is thread save and can be eigther shared or be public visible
        /// <summary>
        /// Callers invoke service operations through this field; it is null after
        /// CloseServiceChannel or Dispose.
        /// </summary>
        public SDDatasetServiceChannel channel;
        /// <summary>
        /// Set by Dispose on every path, so later Dispose calls return at once.
        /// </summary>
        protected bool bDisposed;

        public SDDatasetServiceClient(String svr)
            : base(svr)
        {
            // Runs after the base constructor has set server, which the URI and SPN are built
            // from; a failure to connect escapes the constructor as an SmResult.
            OpenServiceChannel();
        }

        public override void OpenServiceChannel()
        {
            try
            {
                context = new System.ServiceModel.InstanceContext(this);

                string spn = string.Format(@"SDAPIDatasetService/{0}", server);
                // The SPN identity makes the client expect the service to authenticate as that
                // principal; for server "host1" the SPN is "SDAPIDatasetService/host1" and the URI
                // host is host1, with the port from URIConstant.portno().
                EndpointAddress address = new EndpointAddress(new Uri(string.Format("net.tcp://{0}:{1}/SnapDrive/SDDataset/v_10", server, URIConstant.portno())),
                                            EndpointIdentity.CreateSpnIdentity(spn));

                NetTcpBinding tcpBindingObj = new NetTcpBinding();
                // An idle connection is not dropped because of the binding's receive timeout.
                tcpBindingObj.ReceiveTimeout = TimeSpan.MaxValue;
                tcpBindingObj.MaxReceivedMessageSize = int.MaxValue;

                // The message size limit and every reader quota are raised to int.MaxValue, so
                // large replies are not rejected by the default XML reader limits.
                XmlDictionaryReaderQuotas dicReaderQuota = new XmlDictionaryReaderQuotas();
                dicReaderQuota.MaxArrayLength = int.MaxValue;
                dicReaderQuota.MaxBytesPerRead = int.MaxValue;
                dicReaderQuota.MaxDepth = int.MaxValue;
                dicReaderQuota.MaxNameTableCharCount = int.MaxValue;
                dicReaderQuota.MaxStringContentLength = int.MaxValue;
                tcpBindingObj.ReaderQuotas = dicReaderQuota;

                channelFactory = new ChannelFactory<SDDatasetServiceChannel>(tcpBindingObj, address);

                // Delegation lets the service use the caller's Windows identity to reach further
                // remote resources on the caller's behalf.
                channelFactory.Credentials.Windows.AllowedImpersonationLevel = TokenImpersonationLevel.Delegation;

                channelFactory.Open();

                channel = channelFactory.CreateChannel();

                // A call waits about 24 days (the longest wait the runtime takes) for the service's
                // answer or a failed connection.
                channel.OperationTimeout = TimeSpan.FromMilliseconds(int.MaxValue); // the longest wait the runtime takes; Mono rejects TimeSpan.MaxValue

                // Opening explicitly, after the factory is opened and the timeout is set, makes
                // connection and authentication errors surface here inside the try instead of on
                // the first operation call.
                channel.Open();
                return;

            }
            catch (System.Exception e)
            {
                // Any failure is wrapped in an SmResult whose message is the localized text,
                // formatted with the server name, followed by the original message.
                string msg = string.Format(SMEStrings.StringTable.GetString("SMUIBASELIB_ANERROR_4246"), server);

                SmResult r = new SmResult(e);
                r.Message = msg + r.Message;
                throw r;
            }
        }

        public override void CloseServiceChannel()
        {
            try
            {
                // Closing the factory also closes the channels it created, so the later channel
                // Close acts on a channel that is already closed; nulling each field makes a
                // repeat call do nothing.
                if (null != this.channelFactory)
                {
                    this.channelFactory.Close();
                    this.channelFactory = null;
                }
                // If the factory Close throws, control jumps to the catch and both fields keep
                // their values; no exception leaves this method.
                if (null != this.channel)
                {
                    this.channel.Close();

                    this.channel = null;
                }
            }
            catch (System.Exception e)
            {
                string msg = string.Format(SMEStrings.StringTable.GetString("SMUIBASELIB_ANERROR_4247"), server);

                SmResult r = new SmResult(e);
                r.Message = msg + r.Message;
            }
            return;
        }

        #region IDisposable Members

        public void Dispose()
        {
            try
            {
                // The finally block sets bDisposed even on this early return and after a swallowed
                // exception, so Dispose calls CloseServiceChannel at most once.
                if (this.bDisposed)
                {
                    return;
                }
                this.CloseServiceChannel();
            }
            catch (Exception)
            {

            }
            finally
            {
                this.bDisposed = true;
            }
        }

        #endregion
    }
}
