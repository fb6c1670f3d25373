// Stand-in for the storage agent's web services (Windows service SWSvc): serves the SnapMirror,
// provision, DR snapshot and discovery services at net.tcp://localhost:<sd_tcp_port, default 808>/SnapDrive/...,
// the addresses 003's clients open, over the state read from the data file given as the first
// argument (default StorageAgentData.xml next to this program).
using System;
using System.IO;
using System.ServiceModel;
using System.Threading;
using BralaDor;

namespace StorageAgent
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string dataFile = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StorageAgentData.xml");
            ServiceHost host = Open(dataFile);
            foreach (System.ServiceModel.Description.ServiceEndpoint endpoint in host.Description.Endpoints)
                Console.WriteLine("Listening on " + endpoint.Address.Uri);
            Console.WriteLine("Storage agent stand-in ready (data: " + Path.GetFullPath(dataFile) + ").");
            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += delegate (object sender, ConsoleCancelEventArgs e) { e.Cancel = true; stop.Set(); };
            stop.WaitOne();
            host.Close();
            return 0;
        }

        /// <summary>
        /// Opens the services over the data file's state on this machine, at the port the clients
        /// read (appSetting sd_tcp_port, default 808). The service object is host.SingletonInstance.
        /// </summary>
        public static ServiceHost Open(string dataFile)
        {
            return Open(StorageAgentData.Load(dataFile), URIConstant.portno());
        }

        /// <summary>
        /// The endpoints are named with localhost; on that name Mono listens on every address of the
        /// machine, so clients that name the machine (Environment.MachineName) reach them too.
        /// </summary>
        public static ServiceHost Open(StorageAgentData data, string port)
        {
            ServiceHost host = new ServiceHost(new StorageAgentService(data));
            NetTcpBinding binding = new NetTcpBinding();
            binding.MaxReceivedMessageSize = int.MaxValue;
            string baseAddress = string.Format(URIConstant.ServiceBaseAddress, "localhost", port);
            host.AddServiceEndpoint(typeof(BralaDor.SDSnapRemote_10.SDSnapRemote_v10), binding, baseAddress + "SDSnapRemote/v_10");
            host.AddServiceEndpoint(typeof(SDDRInterfaces.SDProvision_Deprecated), binding, baseAddress + "SDProvision_DR");
            host.AddServiceEndpoint(typeof(SDDRInterfaces.SDSnapshot_Deprecated), binding, baseAddress + "SDSnapshot_DR");
            host.AddServiceEndpoint(typeof(BralaDor.SDDiscovery_10.SDDiscovery_v10), binding, baseAddress + "SDDiscovery/v_10");
            host.Open();
            return host;
        }
    }
}
