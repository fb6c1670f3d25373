/*
 * Keeps a duplex net.tcp channel to the v_10 endpoint of a remote snap-remote service: requests go
 * out through channel, and the service calls back into this object, which passes each notification
 * to eventSnapMirrorNotification subscribers. Creating an instance lets the base class store the
 * server and try to start a Windows service there, then connects, throwing an SmResult if that
 * fails. CloseServiceChannel closes the factory and aborts the channel, and Dispose calls it once
 * and swallows any error.
 */
using System;
using System.ServiceModel;
using System.Xml;
using System.Security.Principal;
using BralaDor.SDSnapRemote_10;

namespace BralaDor
{
    /// <summary>
    /// Notifications from the service may be dispatched on several threads at once and do not go
    /// through any synchronization context.
    /// </summary>
    [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple,
        UseSynchronizationContext = false)]
    public class SDSnapMirrorServiceClient : SmClientChannelBase, SDSnapRemote_v10Callback, IDisposable
    {
        InstanceContext context;
        private DuplexChannelFactory<SDSnapMirrorServiceChannel> duplexChannelFactory; //is thread save and can be eigther shared or be public visible
        /// <summary>
        /// Outgoing operation calls use this channel; once the client is closed it is null.
        /// </summary>
        public SDSnapMirrorServiceChannel channel;
        /// <summary>
        /// Records that Dispose has already run.
        /// </summary>
        protected bool bDisposed;
        /// <summary>
        /// Handlers run on runtime callback threads, possibly in parallel, so they must be
        /// thread-safe and marshal any UI work themselves.
        /// </summary>
        public event SDSnapmirrorNotificationDelegate eventSnapMirrorNotification;

        public SDSnapMirrorServiceClient(String svr)
            : base(svr)
        {
            // server is already set by the base constructor; a connection failure propagates as an
            // SmResult.
            OpenServiceChannel();
        }

        public override void OpenServiceChannel()
        {
            try
            {
                context = new System.ServiceModel.InstanceContext(this);

                string spn = string.Format(@"SDAPISnapRemoteService/{0}", server);
                // With server "host1" this yields the SPN "SDAPISnapRemoteService/host1", which
                // the service must authenticate as, and a URI on host1 at the port from
                // URIConstant.portno().
                EndpointAddress address = new EndpointAddress(new Uri(string.Format("net.tcp://{0}:{1}/SnapDrive/SDSnapRemote/v_10", server, URIConstant.portno())),
                                            EndpointIdentity.CreateSpnIdentity(spn));

                NetTcpBinding tcpBindingObj = new NetTcpBinding();
                // The maximum receive timeout keeps the connection open while it is idle and
                // waiting for callbacks.
                tcpBindingObj.ReceiveTimeout = TimeSpan.MaxValue;
                tcpBindingObj.MaxReceivedMessageSize = int.MaxValue;

                // Each quota and the message size are set to int.MaxValue so that large messages
                // are not rejected by the default XML reader limits.
                XmlDictionaryReaderQuotas dicReaderQuota = new XmlDictionaryReaderQuotas();
                dicReaderQuota.MaxArrayLength = int.MaxValue;
                dicReaderQuota.MaxBytesPerRead = int.MaxValue;
                dicReaderQuota.MaxDepth = int.MaxValue;
                dicReaderQuota.MaxNameTableCharCount = int.MaxValue;
                dicReaderQuota.MaxStringContentLength = int.MaxValue;
                tcpBindingObj.ReaderQuotas = dicReaderQuota;

                // Supplying this as the callback instance makes the runtime deliver service
                // notifications to SDSnapmirrorNotification.
                duplexChannelFactory = new DuplexChannelFactory<SDSnapMirrorServiceChannel>(this, tcpBindingObj, address);

                // The service may use the caller's Windows identity to reach further machines.
                duplexChannelFactory.Credentials.Windows.AllowedImpersonationLevel = TokenImpersonationLevel.Delegation;

                duplexChannelFactory.Open();

                this.channel = duplexChannelFactory.CreateChannel();

                // A call waits about 24 days (the longest wait the runtime takes) for the service's
                // answer or a failed connection.
                this.channel.OperationTimeout = TimeSpan.FromMilliseconds(int.MaxValue); // the longest wait the runtime takes; Mono rejects TimeSpan.MaxValue

                // The channel is opened inside the try, so connect and authentication errors reach
                // the constructor rather than the first operation call.
                this.channel.Open();

                return;

            }
            catch (System.Exception e)
            {
                // The thrown SmResult starts with the localized text formatted with the server
                // name, followed by the original message.
                string msg = string.Format(SMEStrings.StringTable.GetString("SMUIBASELIB_ANERROR_4252"), server);

                SmResult r = new SmResult(e);
                r.Message = msg + r.Message;
                throw r;
            }

        }


        public override void CloseServiceChannel()
        {
            try
            {
                // Both fields are set to null once released, so repeating the call does nothing;
                // if the factory Close throws, the catch runs and both keep their values.
                if (null != this.duplexChannelFactory)
                {
                    this.duplexChannelFactory.Close();
                    this.duplexChannelFactory = null;
                }
                if (null != this.channel)
                {
                    this.channel.Abort(); // closed with the factory above; under Mono a duplex channel's Close() always waits out its full timeout

                    this.channel = null;
                }
            }
            catch (System.Exception e)
            {
                string msg = string.Format(SMEStrings.StringTable.GetString("SMUIBASELIB_ANERROR_4253"), server);

                SmResult r = new SmResult(e);
                r.Message = msg + r.Message;
            }

            return;
        }

        #region SDSnapmirrorCallback implementation

        /// <summary>
        /// Invoked by the runtime for each notification the service pushes. It forwards the request
        /// to all subscribers or drops it if there are none, and a handler's exception is swallowed
        /// so it does not disturb callback dispatch.
        /// </summary>
        public void SDSnapmirrorNotification(BralaDor.SDSnapRemote_10.SDSnapmirrorNotification request)
        {
            try
            {
                if (this.eventSnapMirrorNotification != null)
                {
                    this.eventSnapMirrorNotification(request);
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            try
            {
                // bDisposed is set in the finally block on every path, so a repeated Dispose
                // returns without closing again.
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
