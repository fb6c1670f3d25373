// Stand-in for Windows PowerShell 1/2 (System.Management.Automation): the snap-in base classes.
// Installing a snap-in (installutil) registers it under the registry key PowerShell reads,
// HKLM\SOFTWARE\Microsoft\PowerShell\1\PowerShellSnapIns\<Name>; RunspaceConfiguration.AddPSSnapIn
// looks there and in the program's folder.
using System;
using System.Collections;
using System.Configuration.Install;
using System.Reflection;
using Microsoft.Win32;

namespace System.Management.Automation
{
    public abstract class PSInstaller : Installer
    {
        internal const string SnapInsKey = @"SOFTWARE\Microsoft\PowerShell\1\PowerShellSnapIns";

        internal abstract string RegKey { get; }
        internal abstract void WriteValues(RegistryKey key);

        public sealed override void Install(IDictionary stateSaver)
        {
            base.Install(stateSaver);
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(SnapInsKey + "\\" + RegKey))
                WriteValues(key);
        }

        public sealed override void Uninstall(IDictionary savedState)
        {
            base.Uninstall(savedState);
            Registry.LocalMachine.DeleteSubKeyTree(SnapInsKey + "\\" + RegKey, false);
        }
    }

    public abstract class PSSnapInInstaller : PSInstaller
    {
        public abstract string Name { get; }
        public abstract string Vendor { get; }
        public virtual string VendorResource { get { return null; } }
        public abstract string Description { get; }
        public virtual string DescriptionResource { get { return null; } }

        internal override string RegKey { get { return Name; } }

        internal override void WriteValues(RegistryKey key)
        {
            Assembly assembly = GetType().Assembly;
            key.SetValue("ApplicationBase", System.IO.Path.GetDirectoryName(assembly.Location));
            key.SetValue("AssemblyName", assembly.FullName);
            key.SetValue("ModuleName", assembly.Location);
            key.SetValue("PowerShellVersion", "1.0");
            key.SetValue("Vendor", Vendor ?? string.Empty);
            key.SetValue("Description", Description ?? string.Empty);
            key.SetValue("Version", assembly.GetName().Version.ToString());
        }
    }

    public abstract class PSSnapIn : PSSnapInInstaller
    {
        protected PSSnapIn()
        {
        }
    }

    /// <summary>What AddPSSnapIn loaded.</summary>
    public class PSSnapInInfo
    {
        internal PSSnapInInfo(string name, Assembly assembly, string vendor, string description)
        {
            Name = name;
            AssemblyName = assembly.FullName;
            ModuleName = assembly.Location;
            Vendor = vendor;
            Description = description;
            Assembly = assembly;
        }

        public string Name { get; private set; }
        public string AssemblyName { get; private set; }
        public string ModuleName { get; private set; }
        public string Vendor { get; private set; }
        public string Description { get; private set; }
        internal Assembly Assembly { get; private set; }

        public override string ToString() { return Name; }
    }

    /// <summary>A user name and password (remote connections only; never used by the stand-in engine).</summary>
    public sealed class PSCredential
    {
        /// <summary>
        /// This stub stores the arguments without checking them, unlike PowerShell's PSCredential,
        /// which throws when the user name is null or empty or the password is null.
        /// </summary>
        public PSCredential(string userName, System.Security.SecureString password)
        {
            UserName = userName;
            Password = password;
        }

        public string UserName { get; private set; }
        public System.Security.SecureString Password { get; private set; }
    }

    /// <summary>
    /// The PowerShell API object of PowerShell 2 (used by the code only as a field type; remote
    /// sessions are not available in the stand-in).
    /// </summary>
    public sealed class PowerShell : IDisposable
    {
        /// <summary>
        /// This stub has only a private constructor and an empty Dispose, unlike PowerShell's
        /// class, which is created by PowerShell.Create and runs commands.
        /// </summary>
        private PowerShell()
        {
        }

        public void Dispose()
        {
        }
    }
}
