// Stand-in for Windows PowerShell 1/2 (System.Management.Automation.Runspaces): which snap-ins a
// runspace has, and from them the cmdlets (verb-noun) it can run.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Microsoft.Win32;

namespace System.Management.Automation.Runspaces
{
    public class RunspaceConfiguration
    {
        private readonly List<PSSnapInInfo> snapIns = new List<PSSnapInInfo>();
        private readonly Dictionary<string, Type> cmdlets = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);

        protected RunspaceConfiguration()
        {
        }

        public static RunspaceConfiguration Create()
        {
            // Create here gives an empty configuration that knows only the cmdlets of snap-ins
            // added later, while Windows PowerShell's Create starts with its built-in snap-ins and
            // their cmdlets.
            return new RunspaceConfiguration();
        }

        /// <summary>
        /// Loads the snap-in of this name: a path to its .dll, a snap-in registered under
        /// HKLM\SOFTWARE\Microsoft\PowerShell\1\PowerShellSnapIns, or a snap-in .dll in the
        /// program's folder whose PSSnapIn class has this Name.
        /// </summary>
        public PSSnapInInfo AddPSSnapIn(string name, out PSSnapInException warning)
        {
            if (string.IsNullOrEmpty(name)) throw new PSArgumentException("The snap-in name is empty.");
            warning = null;
            foreach (PSSnapInInfo loaded in snapIns)
                if (string.Equals(loaded.Name, name, StringComparison.OrdinalIgnoreCase))
                    return loaded;

            // Windows PowerShell's AddPSSnapIn looks only among registered snap-ins, while Find
            // here also loads a .dll path and searches the program's folders.
            PSSnapInInfo info = SnapInLoader.Find(name);
            if (info == null)
                throw new PSArgumentException(string.Format("The Windows PowerShell snap-in '{0}' is not installed on this machine.", name));
            foreach (PSSnapInInfo loaded in snapIns)
                if (string.Equals(loaded.Name, info.Name, StringComparison.OrdinalIgnoreCase))
                    return loaded;

            Type[] types;
            try
            {
                types = info.Assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                types = Array.FindAll(e.Types, t => t != null);
                warning = new PSSnapInException(string.Format("Some types of snap-in '{0}' could not be loaded: {1}", info.Name,
                    e.LoaderExceptions.Length > 0 ? e.LoaderExceptions[0].Message : e.Message), e);
            }
            foreach (Type type in types)
            {
                if (type.IsAbstract || !type.IsPublic || !typeof(Cmdlet).IsAssignableFrom(type))
                    continue;
                CmdletAttribute attribute = (CmdletAttribute)Attribute.GetCustomAttribute(type, typeof(CmdletAttribute));
                if (attribute != null)
                    cmdlets[attribute.VerbName + "-" + attribute.NounName] = type;
            }
            snapIns.Add(info);
            return info;
        }

        internal Type FindCmdlet(string name)
        {
            Type type;
            return cmdlets.TryGetValue(name, out type) ? type : null;
        }

        internal IEnumerable<string> CmdletNames { get { return cmdlets.Keys; } }
    }

    internal static class SnapInLoader
    {
        internal static PSSnapInInfo Find(string name)
        {
            if (name.EndsWith(".dll", StringComparison.OrdinalIgnoreCase) && File.Exists(name))
                return FromAssembly(Assembly.LoadFrom(Path.GetFullPath(name)), null);

            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(PSInstaller.SnapInsKey + "\\" + name))
            {
                if (key != null)
                {
                    string module = key.GetValue("ModuleName") as string;
                    string assemblyName = key.GetValue("AssemblyName") as string;
                    Assembly assembly = null;
                    if (!string.IsNullOrEmpty(module) && File.Exists(module))
                        assembly = Assembly.LoadFrom(module);
                    else if (!string.IsNullOrEmpty(assemblyName))
                        assembly = Assembly.Load(assemblyName);
                    if (assembly != null)
                        return FromAssembly(assembly, name);
                }
            }

            List<string> folders = new List<string>();
            folders.Add(AppDomain.CurrentDomain.BaseDirectory);
            folders.Add(Path.GetDirectoryName(typeof(SnapInLoader).Assembly.Location));
            foreach (string folder in folders)
            {
                if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
                    continue;
                foreach (string file in Directory.GetFiles(folder, "*.dll"))
                {
                    Assembly assembly;
                    try
                    {
                        if (AssemblyName.GetAssemblyName(file).Name == AutomationName)
                            continue;
                        assembly = Assembly.LoadFrom(file);
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                    if (!Array.Exists(assembly.GetReferencedAssemblies(), a => a.Name == AutomationName))
                        continue;
                    PSSnapInInfo info = FromAssembly(assembly, name);
                    if (info != null)
                        return info;
                }
            }
            return null;
        }

        private const string AutomationName = "System.Management.Automation";

        /// <summary>The snap-in of this assembly; with a name, only if its PSSnapIn has that Name.</summary>
        private static PSSnapInInfo FromAssembly(Assembly assembly, string name)
        {
            Type[] types;
            try { types = assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { types = Array.FindAll(e.Types, t => t != null); }
            foreach (Type type in types)
            {
                if (type.IsAbstract || !typeof(PSSnapIn).IsAssignableFrom(type))
                    continue;
                PSSnapIn snapIn = (PSSnapIn)Activator.CreateInstance(type);
                if (name == null || string.Equals(snapIn.Name, name, StringComparison.OrdinalIgnoreCase))
                    return new PSSnapInInfo(snapIn.Name, assembly, snapIn.Vendor, snapIn.Description);
            }
            return null;
        }
    }
}
