// Stand-in for the MMC 3.0 console: `MmcHost.exe <assembly.dll> <SnapIn class full name>` loads the snap-in
// class, creates it and shows it in a HostForm.
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.ManagementConsole;

namespace MmcHost
{
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                System.Console.Error.WriteLine("usage: MmcHost.exe <assembly.dll> <SnapIn class full name>");
                return 2;
            }
            Application.EnableVisualStyles();
            SnapIn snapIn;
            try
            {
                snapIn = CreateSnapIn(args[0], args[1]);
            }
            catch (Exception ex)
            {
                System.Console.Error.WriteLine("MmcHost: cannot create the snap-in: " + ex);
                return 1;
            }
            Application.Run(new HostForm(snapIn));
            return 0;
        }

        /// <summary>Loads the assembly (its folder also serves its dependencies) and creates the snap-in.</summary>
        public static SnapIn CreateSnapIn(string assemblyPath, string typeName)
        {
            string fullPath = Path.GetFullPath(assemblyPath);
            string folder = Path.GetDirectoryName(fullPath);
            AppDomain.CurrentDomain.AssemblyResolve += delegate(object sender, ResolveEventArgs e)
            {
                string candidate = Path.Combine(folder, new AssemblyName(e.Name).Name + ".dll");
                return File.Exists(candidate) ? Assembly.LoadFrom(candidate) : null;
            };
            Assembly assembly = Assembly.LoadFrom(fullPath);
            Type type = assembly.GetType(typeName, true);
            return (SnapIn)Activator.CreateInstance(type);
        }
    }
}
