// The server process ("SnapManagerService", a Windows service in the product): the program's own start.
// It creates the SMFW.ISMService plug-ins, calls OnStart on each, runs until stdin closes or Ctrl+C
// (with --wait: until Ctrl+C only), then calls OnStop on each in reverse order.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace SnapManagerService
{
    public static class Program
    {
        /// <summary>
        /// Under Mono the services listen on this machine at InternalPortBase+1 (SMEService), +2 (queue),
        /// +3 (FSR), +4..+6 (BC config, replication, mgmt); app setting "InternalPortBase", default 18100.
        /// </summary>
        static int InternalPortBase
        {
            get
            {
                int value;
                string text = System.Configuration.ConfigurationManager.AppSettings["InternalPortBase"];
                return Int32.TryParse(text, out value) ? value : 18100;
            }
        }

        /// <summary>
        /// Creates the plug-ins and the router that owns the service port, and starts them; what failed
        /// to start is written to the error output and left out of the returned list.
        /// </summary>
        public static List<SMFW.ISMService> Start(out NetTcpRouter router)
        {
            // FsrTrace writes its journal to FractSpaceData\Journal beside the assembly.
            Directory.CreateDirectory(Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FractSpaceData"), "Journal"));

            string port = GaldaLor.SnapManager.SMEServices.SMEService.ReadPortValueFromRegistry();
            // The services cannot share the port under Mono: a router owns it and passes each
            // connection to its service's own port (see NetTcpRouter).
            router = new NetTcpRouter();
            router.AddRoute("/GaldaLorServices/SMEServices/", InternalPortBase + 1);
            router.AddRoute("/GaldaLorServices/SMEQueueService/", InternalPortBase + 2);
            router.AddRoute("/GaldaLorServices/FSRServices/", InternalPortBase + 3);
            router.AddRoute(SMBCService.SMBCService.BasePath + "config", InternalPortBase + 4);
            router.AddRoute(SMBCService.SMBCService.BasePath + "replication", InternalPortBase + 5);
            router.AddRoute(SMBCService.SMBCService.BasePath + "mgmt", InternalPortBase + 6);
            router.Start(Int32.Parse(port));

            GaldaLor.SnapManager.SMEServices.SMEService smeService = new GaldaLor.SnapManager.SMEServices.SMEService();
            smeService.ListenUri = Local(1, "/GaldaLorServices/SMEServices/Service");
            SME.SmeQueueService queueService = new SME.SmeQueueService();
            queueService.ListenUri = Local(2, SME.SmeQueueService.ServicePath);
            SMBCService.SMBCService bcService = new SMBCService.SMBCService();
            bcService.ConfigListenUri = Local(4, SMBCService.SMBCService.BasePath + "config");
            bcService.ReplicationListenUri = Local(5, SMBCService.SMBCService.BasePath + "replication");
            bcService.MgmtListenUri = Local(6, SMBCService.SMBCService.BasePath + "mgmt");

            List<SMFW.ISMService> services = new List<SMFW.ISMService>();
            services.Add(smeService);
            services.Add(queueService);
            services.Add(new RoutedFSRService(Local(3, "/GaldaLorServices/FSRServices/FSR_Service")));
            services.Add(bcService);

            List<SMFW.ISMService> started = new List<SMFW.ISMService>();
            foreach (SMFW.ISMService service in services)
            {
                try
                {
                    service.OnStart();
                    started.Add(service);
                    Console.WriteLine("Started " + service.GetType().FullName);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine("Failed to start " + service.GetType().FullName + ": " + ex);
                }
            }
            return started;
        }

        static Uri Local(int offset, string path)
        {
            return new Uri("net.tcp://localhost:" + (InternalPortBase + offset) + path);
        }

        /// <summary>Stops the started plug-ins in reverse order, then the router.</summary>
        public static void Stop(List<SMFW.ISMService> started, NetTcpRouter router)
        {
            started.Reverse();
            foreach (SMFW.ISMService service in started)
            {
                try
                {
                    service.OnStop();
                    Console.WriteLine("Stopped " + service.GetType().FullName);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine("Failed to stop " + service.GetType().FullName + ": " + ex.Message);
                }
            }
            router.Stop();
        }

        static int Main(string[] args)
        {
            NetTcpRouter router;
            List<SMFW.ISMService> started = Start(out router);
            string port = GaldaLor.SnapManager.SMEServices.SMEService.ReadPortValueFromRegistry();
            Console.WriteLine("SnapManagerService running on port " + port +
                              (Array.IndexOf(args, "--wait") >= 0 ? "; Ctrl+C stops it." : "; Ctrl+C or end of input stops it."));

            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += delegate(object sender, ConsoleCancelEventArgs e)
            {
                e.Cancel = true;
                stop.Set();
            };
            if (Array.IndexOf(args, "--wait") < 0)
            {
                Thread reader = new Thread(delegate()
                {
                    while (Console.In.ReadLine() != null)
                    {
                    }
                    stop.Set();
                });
                reader.IsBackground = true;
                reader.Start();
            }
            stop.WaitOne();

            Stop(started, router);
            return started.Count == 4 ? 0 : 1;
        }
    }
}
