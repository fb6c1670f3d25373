/*
 * Wraps a request-reply net.tcp channel to the configuration service on one machine. The base
 * constructor fills server and strPort, and then this constructor calls OpenServiceChannel. As a
 * result, a proxy that finishes construction already holds an open channel. CloseServiceChannel
 * releases the factory and the channel, and Dispose calls it at most once.
 */
using System;
using System.Text;
using System.ServiceModel;
using System.Xml;
using System.Security.Principal;
using SMBCInterfaces;
namespace SMBCServiceProxy
{
    public class SMBCConfigSvcProxy : SMClientChannelBase, IDisposable
    {


        InstanceContext context = null;
        ChannelFactory<ISMBCConfigurationServiceChannel> channelFactory = null;
        /// <summary>
        /// Public so the factory can check its State for Faulted; null after CloseServiceChannel.
        /// </summary>
        public ISMBCConfigurationServiceChannel channel = null;
        #region IDisposable Members

         /// <summary>
         /// Set in Dispose's finally block, so the close runs at most once even if it fails.
         /// </summary>
         protected bool bDisposed = false;

        #endregion

        public override void OpenServiceChannel()
        {
            try
            {
                context = new InstanceContext(this);
                // Create Configuration Client Service Proxy
                //
                string cp = string.Format("sme_bc_config/{0}", server);
                EndpointAddress endpointAddress = new EndpointAddress(new System.Uri(string.Format(SMEndPointHelpers._bc_config, server, strPort)), EndpointIdentity.CreateSpnIdentity(cp));
                NetTcpBinding configbinding = new NetTcpBinding();

                // All four binding timeouts are unbounded, so a single call is limited only by the
                // OperationTimeout set on the channel below.
                configbinding.ReceiveTimeout = System.TimeSpan.MaxValue;
                configbinding.SendTimeout = System.TimeSpan.MaxValue;
                configbinding.OpenTimeout = System.TimeSpan.MaxValue;
                configbinding.CloseTimeout = System.TimeSpan.MaxValue;
                // A single received message may be at most 100,000,000 bytes, about 95 MiB.
                configbinding.MaxReceivedMessageSize = 100000000;
                // Every reader quota is raised to Int32.MaxValue so large or deeply nested replies
                // are not rejected while the XML is read.
                XmlDictionaryReaderQuotas xmlqtq = new XmlDictionaryReaderQuotas();
                // to avoid "the incoming message has an unexpected message format 'Raw'" Exception
                xmlqtq.MaxArrayLength = Int32.MaxValue;
                xmlqtq.MaxBytesPerRead = Int32.MaxValue;
                // to avoid "Maximum nametable character count quota (16384) exceeded." exception
                xmlqtq.MaxDepth = Int32.MaxValue;
                xmlqtq.MaxNameTableCharCount = Int32.MaxValue;
                xmlqtq.MaxStringContentLength = Int32.MaxValue;
                configbinding.ReaderQuotas = xmlqtq;
                // Create Channel Factory
                //
                this.channelFactory = new ChannelFactory<ISMBCConfigurationServiceChannel>(configbinding, endpointAddress);
                //FIX: need to set this behavior as sme 1.0 client doen not work if we do not do this.
                if (null != channelFactory &&
                    null != channelFactory.Endpoint &&
                    null != channelFactory.Endpoint.Contract)
                {
                    // This must run before channelFactory.Open, because the operation behaviors in
                    // the endpoint description are applied when the factory opens.
                    SetDataContractSerializerBehavior(channelFactory.Endpoint.Contract);
                }
                channelFactory.Open();

                // Create Client Channel 
                //
                this.channel = channelFactory.CreateChannel();
                // Per-operation timeout: 24 days (Mono rejects TimeSpan.MaxValue).
                this.channel.OperationTimeout = System.TimeSpan.FromDays(24);
                // Opening here makes connection and security errors surface inside this try,
                // wrapped as SMException, instead of on the first service call.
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
                    SMEndPointHelpers._bc_config_svc, 
                    server, 
                    ex.Message);
                smbce.Message = msg;
                throw smbce;
            }
        }

		/// <summary>
		/// Each field is set to null after it is released, so a second call does nothing;
		/// exceptions are caught and not rethrown, which lets Dispose and the factory cleanup carry
		/// on.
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
                smbce.Message = SMEStrings.StringTable.GetString("SMBCSERVICEPROXY_ANERROROCCURED_3") + ex.Message;
			}
		}

 
        /// <summary>
        /// The base constructor runs first and sets server and strPort, which OpenServiceChannel
        /// needs; an exception from either escapes, so no partly built proxy is returned.
        /// </summary>
        public SMBCConfigSvcProxy(string machinename)
            :base(machinename)
        {
            this.OpenServiceChannel();
        }

        #region IDisposable Members

        /// <summary>
        /// Swallows every exception, so the factory's cleanup loop keeps going past a proxy whose
        /// close fails.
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
