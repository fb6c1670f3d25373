/*
 * Opens a duplex net.tcp channel to the SME service on a named server and passes server
 * notifications on to local subscribers. The constructor builds the binding and endpoint, creates
 * one proxy that is stored as service, backup, notify and smeServiceChannel, and then calls
 * Subscribe. This instance is the duplex callback object, and NotifyClient wraps each message in
 * an SmeNotifyMessage and raises OnNotifyEvent. Dispose reverses the setup: it calls Unsubscribe,
 * closes the channel, then drops the proxy references and sets bDisposed.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Xml;
using System.Net.Sockets;


namespace GaldaLor.SnapManager.SMEServices
{
    public class SMEEventsProvider : ISMENotifyCallback, IDisposable
    {
        public ISMENotify notify;
        public ISMEService service;
        public ISMEBackup backup;
        public IChannel smeServiceChannel;
        /// <summary>
        /// Backing delegate for OnNotifyEvent; it is null while no handler is subscribed, and
        /// NotifyClient checks for that before invoking it.
        /// </summary>
        private NotifyEventHandler m_eventChangeHandler;
        public event NotifyEventHandler OnNotifyEvent
        {
            // Lock-free add: the loop reads the current delegate, builds a combined copy and
            // stores it only if the field still holds what was read. If another thread changed the
            // field in between, CompareExchange returns the newer value and the loop retries on
            // it, so no concurrent subscription is lost.
            add
            {
                NotifyEventHandler notifyEventHandler;
                NotifyEventHandler eventHandler = m_eventChangeHandler;
                do
                {
                    notifyEventHandler = eventHandler;
                    NotifyEventHandler eventChangeHandler =
                        (NotifyEventHandler)Delegate.Combine(notifyEventHandler, value);
                    eventHandler = Interlocked.CompareExchange(ref m_eventChangeHandler, eventChangeHandler, notifyEventHandler);
                } while (eventHandler != notifyEventHandler);

            }
            // Uses the same retry loop as add, with Delegate.Remove; removing a handler that was
            // never added leaves the delegate unchanged.
            remove
            {
                NotifyEventHandler notifyEventHandler;
                NotifyEventHandler eventHandler = m_eventChangeHandler;
                do
                {
                    notifyEventHandler = eventHandler;
                    NotifyEventHandler eventChangeHandler =
                        (NotifyEventHandler)Delegate.Remove(notifyEventHandler, value);
                    eventHandler = Interlocked.CompareExchange(ref m_eventChangeHandler, eventChangeHandler, notifyEventHandler);
                } while (eventHandler != notifyEventHandler);

            }
        }
        public bool bDisposed = false;
        /// <summary>
        /// The field initializer runs before the constructor body, so the channel address built
        /// there always uses 808.
        /// </summary>
        public String servicePort = "808";
        /// <summary>
        /// Any failure while building the channel or subscribing is caught and printed, so a
        /// constructed instance may hold null proxy fields.
        /// </summary>
        public SMEEventsProvider(String serverName)
        {
            try
            {
                NetTcpBinding netTcpBinding = new NetTcpBinding();

                // The expected service identity is an SPN built from the local machine name, e.g.
                // sme_config/HOST1, not from serverName.
                string clientMachineSpn = string.Format("sme_config/{0}", System.Environment.MachineName);

                string serviceURL = "net.tcp://" + serverName + ":" + servicePort;

                serviceURL = serviceURL + "/GaldaLorServices/SMEServices/";

                // Accepts messages up to 100,000,000 bytes, never times out an idle receive,
                // allows sends of up to 18 hours and gives opening 30 minutes.
                netTcpBinding.MaxReceivedMessageSize = 100000000;
                netTcpBinding.ReceiveTimeout = TimeSpan.MaxValue;
                netTcpBinding.SendTimeout = new TimeSpan(18, 0, 0);
                netTcpBinding.OpenTimeout = new TimeSpan(0, 30, 0);  //30 min incase only opening connection
                netTcpBinding.CloseTimeout = new TimeSpan(0, 2, 0);
                // Every XML reader quota is raised to int.MaxValue, so large payloads are not
                // rejected by the default limits.
                XmlDictionaryReaderQuotas xdq = new XmlDictionaryReaderQuotas();
                xdq.MaxArrayLength = int.MaxValue;
                xdq.MaxBytesPerRead = int.MaxValue;
                xdq.MaxDepth = int.MaxValue;
                xdq.MaxNameTableCharCount = int.MaxValue;
                xdq.MaxStringContentLength = int.MaxValue;
                netTcpBinding.ReaderQuotas = xdq;

                EndpointAddress endpointAddress1 = new EndpointAddress(new Uri(serviceURL + "Service"), EndpointIdentity.CreateSpnIdentity(clientMachineSpn));
                // InstanceContext(this) makes this object the target of server-to-client callback
                // calls.
                DuplexChannelFactory<ISMEService> DuplexChannelFactory1 = new DuplexChannelFactory<ISMEService>(new InstanceContext(this), netTcpBinding, endpointAddress1);
                if (DuplexChannelFactory1 != null && DuplexChannelFactory1.Endpoint != null && DuplexChannelFactory1.Endpoint.Contract != null)
                {
                    // The contract behavior is adjusted before CreateChannel, while the factory
                    // description can still be changed.
                    SMEServiceProvider.SetDataContractSerializerBehavior(DuplexChannelFactory1.Endpoint.Contract);
                }
                service = DuplexChannelFactory1.CreateChannel();
                smeServiceChannel = (IChannel)service;
                // backup and notify are the same proxy object as service, seen through other
                // interfaces.
                backup = service;

                notify = service;

                if (null != notify)
                {
                    // Registers for notifications; Dispose calls Unsubscribe to undo this.
                    notify.Subscribe();
                }

            }
            catch (Exception ex)
            {
                System.Console.WriteLine(String.Format(SMEStrings.StringTable.GetString("CON_SMESERVICEPROXY_EX0_9"), ex.Message));
            }

        }

        /// <summary>
        /// Runs its body once: bDisposed is set in finally even when closing fails, so later calls
        /// skip the work.
        /// </summary>
        public void Dispose()
        {
            IClientChannel p = null;
            try
            {
                if (!bDisposed)
                {
                    if (null != notify)
                    {
                        notify.Unsubscribe();
                    }


                    if (null != service)
                    {
                        // p is reset to null after a successful Close, so the catch aborts only a
                        // channel whose Close threw. An exception from Unsubscribe leaves p null,
                        // and nothing is aborted.
                        p = service as IClientChannel;
                        if (p != null)
                        {
                            // Waits at most five seconds for a graceful close.
                            p.Close(TimeSpan.FromSeconds(5));
                            p = null;
                        }
                    }
                }
            }
            catch (Exception e1)
            {
                if (p != null) p.Abort();
            }
            finally
            {
                // The references are dropped whether or not closing succeeded; smeServiceChannel
                // is not cleared.
                notify = null;
                service = null;
                backup = null;
                bDisposed = true;
            }
        }

        ~SMEEventsProvider()
        {
        }

        /// <summary>
        /// Turns a server notification into an SmeNotifyMessage for subscribers. hr is cast to
        /// uint, which keeps its bits, e.g. -2147467259 becomes 0x80004005. An exception from a
        /// handler is swallowed, which also skips any handlers after it in the invocation list.
        /// </summary>
        public void NotifyClient(String msg, int hr, int type)
        {
            try
            {
                SmeNotifyMessage SnapManageNotifyMessage = new SmeNotifyMessage();
                SnapManageNotifyMessage.strText = msg;
                SnapManageNotifyMessage.hrResult = (uint)hr;
                if (null != m_eventChangeHandler)
                {
                    m_eventChangeHandler(type, SnapManageNotifyMessage);
                }
            }
            catch (Exception e)
            {
            }
        }
    }
}
