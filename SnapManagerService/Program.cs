// The server process ("SnapManagerService", a Windows service in the product): the program's own start.
// It creates the SMFW.ISMService plug-ins, calls OnStart on each, runs until stdin closes or Ctrl+C
// (with --wait: until Ctrl+C only), then calls OnStop on each in reverse order.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace SnapManagerService
{
    static class Program
    {
        /// <summary>
        /// Under Mono the services listen on this machine at InternalPortBase+1 (SMEService), +2 (queue),
        /// +3 (FSR); app setting "InternalPortBase", default 18100.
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

        static int Main(string[] args)
        {
            // FsrTrace writes its journal to FractSpaceData\Journal beside the assembly.
            Directory.CreateDirectory(Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FractSpaceData"), "Journal"));

            string port = GaldaLor.SnapManager.SMEServices.SMEService.ReadPortValueFromRegistry();
            // The services cannot share the port under Mono: a router owns it and passes each
            // connection to its service's own port (see NetTcpRouter).
            NetTcpRouter router = new NetTcpRouter();
            router.AddRoute("/GaldaLorServices/SMEServices/", InternalPortBase + 1);
            router.AddRoute("/GaldaLorServices/SMEQueueService/", InternalPortBase + 2);
            router.AddRoute("/GaldaLorServices/FSRServices/", InternalPortBase + 3);
            router.Start(Int32.Parse(port));

            GaldaLor.SnapManager.SMEServices.SMEService smeService = new GaldaLor.SnapManager.SMEServices.SMEService();
            smeService.ListenUri = new Uri("net.tcp://localhost:" + (InternalPortBase + 1) + "/GaldaLorServices/SMEServices/Service");

            List<SMFW.ISMService> services = new List<SMFW.ISMService>();
            services.Add(smeService);
            services.Add(new RoutedQueueService(new Uri("net.tcp://localhost:" + (InternalPortBase + 2) + SME.SmeQueueService.ServicePath)));
            services.Add(new RoutedFSRService(new Uri("net.tcp://localhost:" + (InternalPortBase + 3) + "/GaldaLorServices/FSRServices/FSR_Service")));
            // BC service (016), once it builds: services.Add(new SMBCService.SMBCService());

            int failed = 0;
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
                    failed++;
                    Console.Error.WriteLine("Failed to start " + service.GetType().FullName + ": " + ex);
                }
            }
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
            return failed == 0 ? 0 : 1;
        }
    }
}
