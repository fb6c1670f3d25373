/*
 * Client side of the duplex management service. It opens a net.tcp duplex channel whose callback
 * object is this proxy and relays each service callback to the eventSink that the factory
 * attaches. Each relay swallows exceptions thrown by the sink. The relays that report a finished
 * step pass the sink's bAbort answer back to the service, and that answer defaults to false.
 * Opening, closing and Dispose follow the configuration proxy, except that this one uses a duplex
 * factory and the mgmt endpoint.
 */
using System;
using System.Text;
using System.ServiceModel;
using SMBCInterfaces;
using System.Xml;
using System.Security.Principal;

namespace SMBCServiceProxy
{
    /// <summary>
    /// Multiple concurrency lets the service deliver callbacks on several threads at once, even
    /// while a call on channel is still waiting for its reply. With no synchronization context,
    /// they run on WCF I/O threads, so eventSink must cope with concurrent calls from non-UI
    /// threads.
    /// </summary>
    [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class SMBCMgmtSvcProxy : SMClientChannelBase, ISMBusinessContinuanceCallback, IDisposable
    {
        InstanceContext context = null;
        ChannelFactory<ISMBusinessContinuanceServiceChannel> channelFactory = null;
        public ISMBusinessContinuanceServiceChannel channel = null;
        /// <summary>
        /// Set by SMBCMgmtProxyFactory.GetInstance on every lookup; while it is null, callbacks are
        /// received and dropped.
        /// </summary>
        public ISMBusinessContinuanceCallback eventSink = null;
        #region IDisposable Members

         /// <summary>
         /// Set in Dispose's finally block, so the channel is closed at most once.
         /// </summary>
         protected bool bDisposed = false;

        #endregion

        public override void OpenServiceChannel()
        {
            try
            {
                // This InstanceContext makes this proxy the object that receives the service's
                // callbacks through the duplex factory below.
                context = new InstanceContext(this);
                // Create Management Client Service Proxy
                //
                string cp = string.Format("sme_bc_mgmt/{0}", server);
                EndpointAddress endpointAddress = new EndpointAddress(
                    new System.Uri(string.Format(SMEndPointHelpers._bc_wkflow, server, strPort)), 
                    EndpointIdentity.CreateSpnIdentity(cp));
                NetTcpBinding mgmtbinding = new NetTcpBinding();

                // As in the other proxies, all four timeouts are unbounded and a single call is
                // limited only by the 24-day OperationTimeout set below.
                mgmtbinding.ReceiveTimeout = System.TimeSpan.MaxValue;
                mgmtbinding.SendTimeout = System.TimeSpan.MaxValue;
                mgmtbinding.OpenTimeout = System.TimeSpan.MaxValue;
                mgmtbinding.CloseTimeout = System.TimeSpan.MaxValue;
                // Caps a received message, callbacks included, at 100,000,000 bytes.
                mgmtbinding.MaxReceivedMessageSize = 100000000;
                XmlDictionaryReaderQuotas xmlqtq = new XmlDictionaryReaderQuotas();
                // to avoid "the incoming message has an unexpected message format 'Raw'" Exception
                xmlqtq.MaxArrayLength = Int32.MaxValue;
                xmlqtq.MaxBytesPerRead = Int32.MaxValue;
                // to avoid "Maximum nametable character count quota (16384) exceeded." exception
                xmlqtq.MaxDepth = Int32.MaxValue;
                xmlqtq.MaxNameTableCharCount = Int32.MaxValue;
                xmlqtq.MaxStringContentLength = Int32.MaxValue;
                mgmtbinding.ReaderQuotas = xmlqtq;
                // Create Duplex Channel Factory for Duplex Communication
                // with Call Back Object
                this.channelFactory = new DuplexChannelFactory<ISMBusinessContinuanceServiceChannel>(context, 
                    mgmtbinding, endpointAddress);
                //FIX: need to set this behavior as sme 1.0 client doen not work if we do not do this.
                if (null != channelFactory &&
                    null != channelFactory.Endpoint &&
                    null != channelFactory.Endpoint.Contract)
                {
                    // Must run before channelFactory.Open, because operation behaviors are applied
                    // when the factory opens.
                    SetDataContractSerializerBehavior(channelFactory.Endpoint.Contract);
                }

                // The field is declared as ChannelFactory, but it holds the DuplexChannelFactory,
                // so CreateChannel below still returns a channel tied to the callback context.
                channelFactory.Open();

                // Create Client Channel 
                //
                this.channel = channelFactory.CreateChannel();
                this.channel.OperationTimeout = System.TimeSpan.FromDays(24);
                // Once this succeeds, the service can call back into this object.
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
                    SMEndPointHelpers._bc_mgmt_svc, 
                    server, 
                    ex.Message);
                smbce.Message = msg;
                throw smbce;
            }
        }

		/// <summary>
		/// Same teardown as the configuration proxy: fields are nulled so a repeat call does
		/// nothing, and exceptions are not rethrown.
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
                smbce.Message = string.Format(SMEStrings.StringTable.GetString("SMBCSERVICEPROXY_ANERROROCCURED_5"), ex.Message);
			}
		}

        /// <summary>
        /// Callbacks can arrive as soon as the channel opens here. eventSink is still null until
        /// the factory or caller sets it, so anything delivered in that gap is dropped.
        /// </summary>
        public SMBCMgmtSvcProxy(string machinename)
            :base(machinename)
        {
            this.OpenServiceChannel();
        }

        #region callbackfunctions for sme events (current relationship status)
        /// <summary>
        /// Forwards the validation result to the sink and returns the sink's bAbort to the service.
        /// With no sink, or when the sink throws before setting bAbort, the service receives false.
        /// </summary>
        public void BCSiteValidationCompleted(SMBCOperationStatus status,
                        SMBCSiteValidationResults resSiteValidation, out bool bAbort)
        {
            // by default, the operation should not be aborted.
            bAbort = false;
            try
            {
                if (null != eventSink)
                {
                    eventSink.BCSiteValidationCompleted(status, resSiteValidation, out bAbort);
                }
            }
            catch (System.Exception)
            { }
        }
        /// <summary>
        /// Same relay for cleanup results; the service receives false when no sink is set.
        /// </summary>
        public void BCSiteCleanupCompleted(SMBCOperationStatus status,
                SMBCCleanupResults    resSiteValidation, out bool bAbort)
        {
            // by default, cleanup should not be aborted.
            bAbort = false;
            try
            {
                if (null != eventSink)
                {
                    eventSink.BCSiteCleanupCompleted(status, resSiteValidation, out bAbort);
                }
            }
            catch (System.Exception)
            { }
        }
        /// <summary>
        /// Same relay and bAbort rule for the offline step.
        /// </summary>
        public void BCExOfflineCompleted(SMBCOperationStatus status,
                SMBCExOfflineResults resExOffline, out bool bAbort)
        {
            // by default, the operation should not be aborted.
            bAbort = false;
            try
            {
                if (null != eventSink)
                {
                    eventSink.BCExOfflineCompleted(status, resExOffline, out bAbort);
                }
            }
            catch (System.Exception)
            { }
        }
        /// <summary>
        /// Same relay and bAbort rule for the mirror-break step.
        /// </summary>
        public void BreakMirrorsCompleted(SMBCOperationStatus status,
                SMBCBreakMirrorResults resMirrorValidation, out bool bAbort)
        {
            // by default, the operation should not be aborted.
            bAbort = false;
            try
            {
                if (null != eventSink)
                {
                    eventSink.BreakMirrorsCompleted(status, resMirrorValidation, out bAbort);
                }
            }
            catch (System.Exception)
            { }
        }
        /// <summary>
        /// Same relay and bAbort rule for the LUN connection step.
        /// </summary>
        public void LunConnectionsCompleted(SMBCOperationStatus status,
                SMBCLunConnectionResults resLunConnections, out bool bAbort)
        {
            // by default, the operation should not be aborted.
            bAbort = false;
            try
            {
                if (null != eventSink)
                {
                    eventSink.LunConnectionsCompleted(status, resLunConnections, out bAbort);
                }
            }
            catch (System.Exception)
            { }
        }
        /// <summary>
        /// Same relay and bAbort rule for the reinstatement step.
        /// </summary>
        public void SMBCExReInstationCompleted(SMBCOperationStatus status,
                SMBCExReInstationResults resExReInstatation, out bool bAbort)
        {
            // by default, the operation should not be aborted.
            bAbort = false;
            try
            {
                if (null != eventSink)
                {
                    eventSink.SMBCExReInstationCompleted(status, resExReInstatation, out bAbort);
                }
            }
            catch (System.Exception)
            { }
        }
        /// <summary>
        /// Same relay and bAbort rule for restore results.
        /// </summary>
        public void RestoreCompleted(SMBCOperationStatus status, SMBCRestoreResults resRestoreResults,
            out bool bAbort)
        {
            // by default, the operation should not be aborted.
            bAbort = false;
            try
            {
                if (null != eventSink)
                {
                    eventSink.RestoreCompleted(status, resRestoreResults, out bAbort);
                }
            }
            catch (System.Exception)
            { }
        }
        /// <summary>
        /// A notification-only relay: nothing goes back to the service, and sink exceptions are
        /// swallowed so they never reach the callback dispatcher.
        /// </summary>
        public void BCActivityStarted(string strActivityName)
        {
            
            try
            {
                if (null != eventSink)
                {
                    eventSink.BCActivityStarted(strActivityName);
                }
            }
            catch (System.Exception)
            { }
        }

        /// <summary>
        /// Structured progress relay; sink exceptions are swallowed.
        /// </summary>
        public void BCProgressNotificationEx(SMBCProgressInfo infoBCProgress)
        {
            try
            {
                if (null != eventSink)
                {
                    eventSink.BCProgressNotificationEx(infoBCProgress);
                }
            }
            catch (System.Exception)
            { }
        }

        /// <summary>
        /// Text progress relay; sink exceptions are swallowed.
        /// </summary>
        public void BCProgressNotification(string strProgressInfo)
        {
         
            try
            {
                if (null != eventSink)
                {
                    eventSink.BCProgressNotification(strProgressInfo);
                }
            }
            catch (System.Exception)
            { }
        }

        /// <summary>
        /// LUN-connect progress relay; sink exceptions are swallowed.
        /// </summary>
        public void BCLunConnectProgressNotification(SMBCLunConnectProgressInfo infoBCProgress)
        {
            
            try
            {
                if (null != eventSink)
                {
                    eventSink.BCLunConnectProgressNotification(infoBCProgress);
                }
            }
            catch (System.Exception)
            { }
        }
        #endregion


        #region IDisposable Members

        /// <summary>
        /// Only closes the channel; eventSink is left in place, and the factory removes its own
        /// cache entry separately during cleanup.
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
