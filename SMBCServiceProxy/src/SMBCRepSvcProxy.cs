/*
 * Client side of the duplex replication service. The proxy opens a net.tcp duplex channel with
 * itself as the callback object and passes each ReplicationEvents callback, which carries a list
 * of mirror statuses, on to its public eventSink. The constructor opens the channel right after
 * the base class has set server and strPort, and Dispose closes it at most once.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ServiceModel;
using SMBCInterfaces;
using System.Xml;
using System.Security.Principal;

namespace SMBCServiceProxy
{
    /// <summary>
    /// Multiple concurrency with no synchronization context means ReplicationEvents can run on
    /// several WCF I/O threads at once, so the sink must handle concurrent calls.
    /// </summary>
    [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class SMBCRepSvcProxy : SMClientChannelBase, ISMReplicationEvents, IDisposable
    {
        InstanceContext context = null;
        ChannelFactory<ISMBCReplicationServiceChannel> channelFactory = null;
        /// <summary>
        /// Public so SMBCRepProxyFactory can check its State for Faulted; null after
        /// CloseServiceChannel.
        /// </summary>
        public ISMBCReplicationServiceChannel channel = null;
        /// <summary>
        /// SMBCRepProxyFactory does not set this; callers assign it to receive replication events,
        /// and events are dropped while it is null.
        /// </summary>
        public ISMReplicationEvents eventSink = null;
        #region IDisposable Members

         protected bool bDisposed = false;

        #endregion

        public override void OpenServiceChannel()
        {
            try
            {
                // Makes this proxy the receiver of callbacks for the duplex factory below.
                context = new InstanceContext(this);
                // Create Replication Client Service Proxy
                //
                string cp = string.Format(SMEStrings.StringTable.GetString("SMBCSERVICEPROXY_SMEBCREPLICATI_10"), server);
                EndpointAddress endpointAddress = new EndpointAddress(new System.Uri(string.Format(SMEndPointHelpers._bc_rep, server, strPort)), EndpointIdentity.CreateSpnIdentity(cp));
                NetTcpBinding replicationbinding = new NetTcpBinding();

                // Unbounded binding timeouts, as in the other proxies; a single call is limited by
                // the 24-day OperationTimeout below.
                replicationbinding.ReceiveTimeout = System.TimeSpan.MaxValue;
                replicationbinding.SendTimeout = System.TimeSpan.MaxValue;
                replicationbinding.OpenTimeout = System.TimeSpan.MaxValue;
                replicationbinding.CloseTimeout = System.TimeSpan.MaxValue;
                // Caps a received message, including a callback carrying a large mirror list, at
                // 100,000,000 bytes.
                replicationbinding.MaxReceivedMessageSize = 100000000;
                XmlDictionaryReaderQuotas xmlqtq = new XmlDictionaryReaderQuotas();
                // to avoid "the incoming message has an unexpected message format 'Raw'" Exception
                xmlqtq.MaxArrayLength = Int32.MaxValue;
                xmlqtq.MaxBytesPerRead = Int32.MaxValue;
                // to avoid "Maximum nametable character count quota (16384) exceeded." exception
                xmlqtq.MaxDepth = Int32.MaxValue;
                xmlqtq.MaxNameTableCharCount = Int32.MaxValue;
                xmlqtq.MaxStringContentLength = Int32.MaxValue;
                replicationbinding.ReaderQuotas = xmlqtq;
                // Create Duplex Channel Factory for Duplex Communication
                // with Call Back Object
                //
                this.channelFactory = new DuplexChannelFactory<ISMBCReplicationServiceChannel>(context, replicationbinding, endpointAddress);
                //FIX: need to set this behavior as sme 1.0 client doen not work if we do not do this.
                if (null != channelFactory &&
                    null != channelFactory.Endpoint &&
                    null != channelFactory.Endpoint.Contract)
                {
                    // Must run before channelFactory.Open, because behaviors are applied when the
                    // factory opens.
                    SetDataContractSerializerBehavior(channelFactory.Endpoint.Contract);
                }
                channelFactory.Open();

                // Create Client Channel 
                //
                this.channel = channelFactory.CreateChannel();
                // Per-call timeout: 24 days (Mono rejects TimeSpan.MaxValue).
                this.channel.OperationTimeout = System.TimeSpan.FromDays(24);
                // Connection and security failures surface here and are wrapped below as
                // SMException that names the replication service and server.
                this.channel.Open();
            }
            catch (Exception ex)
            {
                if (ex is SMBCInterfaces.SMException)
                {
                    throw ex;
                }
                SMBCInterfaces.SMException smbce = new SMBCInterfaces.SMException(ex);
                string msg = string.Format(SMEStrings.StringTable.GetString("SMBCSERVICEPROXY_CHANNELERROROC_2"), 
                    SMEndPointHelpers._bc_rep_svc, 
                    server, 
                    ex.Message);
                smbce.Message = msg;
                throw smbce;
            }
        }

		/// <summary>
		/// Fields are nulled so a repeat call does nothing; exceptions are caught and not rethrown,
		/// so Dispose always completes.
		/// </summary>
		public override void CloseServiceChannel()
		{
			try
			{
				if (null != this.channelFactory)
				{
					this.channelFactory.Close();
					this.channelFactory = null;
				}
				if (null != this.channel)
				{
					((System.ServiceModel.ICommunicationObject)this.channel).Abort(); // the proxy is discarded; under Mono a duplex channel's Close() waits out its CloseTimeout (unbounded here)
					this.channel = null;
				}
			}
			catch (System.Exception ex)
			{
				SMException smbce = new SMException(ex);
                smbce.Message = string.Format(SMEStrings.StringTable.GetString("SMBCSERVICEPROXY_ANERROROCCURED_11"), ex.Message);
			}
		}

        /// <summary>
        /// The base constructor sets server and strPort before OpenServiceChannel uses them; a
        /// failure in either escapes the constructor.
        /// </summary>
        public SMBCRepSvcProxy(string machinename)
            :base(machinename)
        {
            this.OpenServiceChannel();
        }

        #region callbackfunctions for sme events (current relationship status)
        /// <summary>
        /// Passes the list on unchanged. Unlike the management proxy's relays, there is no
        /// try/catch here, so an exception from the sink propagates out of this callback.
        /// </summary>
        public void ReplicationEvents(List<SMSnapMirror> lstMirrorStatus)
        {
            if (null != eventSink)
            {
                eventSink.ReplicationEvents(lstMirrorStatus);
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// The close runs at most once; bDisposed is set in finally even when it fails.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (bDisposed)
                {
                    return;
                }
                this.CloseServiceChannel();
            }
            catch (System.Exception)
            { }
            finally 
            {
                bDisposed = true;
            }
        }

        #endregion
    }
}
