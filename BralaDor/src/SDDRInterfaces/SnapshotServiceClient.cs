using System;
using System.ServiceModel;
using System.Net;
using System.Security.Principal;

namespace SDDRInterfaces
{    
/// <summary>
/// Callbacks run off the caller's synchronization context and may run concurrently.
/// </summary>
[CallbackBehavior(UseSynchronizationContext=false,ConcurrencyMode=ConcurrencyMode.Multiple)]
    public class SnapshotServiceClient : IDisposable
    {
        /// <summary>
        ///object that is used to for locking purpose
        /// </summary>
        private object m_lockObject = new object();
        /// <summary>
        /// snapshot service channel factory
        /// </summary>
        private ChannelFactory<SDSnapshot_Deprecated> m_snapshotChannelFactory;
        /// <summary>
        /// tracks whether this object is already disposed
        /// </summary>
        private bool m_isDisposed;
        /// <summary>
        /// tracks whether this object is connected to the server
        /// </summary>
        private bool m_isConnected;
        /// <summary>
        /// the server name to which connected
        /// </summary>
        private string m_snapDriveService = string.Empty;
        /// <summary>
        /// the snapshot service channel
        /// </summary>
        public SDSnapshot_Deprecated SnapshotService;

        /// <summary>
        /// default constructor
        /// </summary>
        public SnapshotServiceClient()
        {
        }

        /// <summary>
        /// connects to the web service on the SnapDrive host
        /// </summary>
        /// <param name="snapDriveHost">name of host server</param>
        public void Connect(string snapDriveHost)
        {
            // An empty host would later splice an empty name into the endpoint address, so it is
            // rejected before any factory is built.
            if ((snapDriveHost == null) || (snapDriveHost.Length == 0))
            {
                throw new ArgumentException("Invalid argument value", "snapDriveHost");
            }
            // The SPN sent as endpoint identity names the local machine, not the target host, for
            // example "SDSnapShotServiceClient/" followed by this machine's DNS name.
            string endpoingFormat = string.Format("SDSnapShotServiceClient/{0}", Dns.GetHostName());

            try
            {
                // Builds from the configured endpoint named "SDSnapShotService"; its address is
                // the template whose host part is rewritten below.
                m_snapshotChannelFactory = new ChannelFactory<SDSnapshot_Deprecated>("SDSnapShotService");
                string address = m_snapshotChannelFactory.Endpoint.Address.Uri.AbsoluteUri;

                // Only the first "localhost" is replaced, and the replacement is case-sensitive.
                // If the configured address has no "localhost", it is used unchanged.
                int pos = address.IndexOf("localhost");
                if (pos >= 0)
                {
                    address = address.Substring(0, pos) + snapDriveHost + address.Substring(pos + 9);
                }
                m_snapshotChannelFactory.Endpoint.Address = new EndpointAddress(new Uri(address),
                                                                            EndpointIdentity.CreateSpnIdentity(endpoingFormat));

                Console.WriteLine(string.Format("Connecting to {0}...", address));

                // State is recorded only after the channel is created, so a failure leaves
                // IsConnected false.
                SnapshotService = m_snapshotChannelFactory.CreateChannel();
                m_snapDriveService = snapDriveHost;
                m_isConnected = true;
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception: {0}", e.Message);
                // "throw e" resets the stack trace to this point; "throw;" would keep the original
                // one.
                throw e;
            }
        }

        /// <summary>
        /// releases the object resource
        /// </summary>
        public void Dispose()
        {
            try
            {
                // Close runs once; repeated Dispose calls do nothing.
                if (m_isDisposed == false)
                {
                    Close();
                    m_isDisposed = true;
                }
            }
            catch (Exception e)
            {
                string message = e.Message;
            }
        }

        /// <summary>
        /// Close the channel
        /// </summary>
        public void Close()
        {
            try
            {

                // Without a channel there is nothing to close, and the connected flag is left as
                // it is.
                if (SnapshotService != null)
                {
                    IClientChannel clientChannel = (SnapshotService as IClientChannel);
                    clientChannel.Close();
                    // The channel is closed before its factory. If either throws, the fields below
                    // are not cleared and the exception is swallowed.
                    m_snapshotChannelFactory.Close();
                    m_snapshotChannelFactory = null;
                    SnapshotService = null;
                    m_isConnected = false;
                }
             }
            catch (Exception e)
            {
                string message = e.Message;
            }
        }

        /// <summary>
        /// gets the connected status
        /// </summary>
        public bool IsConnected
        {
            get
            {
                return m_isConnected;
            }
        }
    }

}
