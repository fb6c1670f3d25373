namespace SMBCCommonLib
{
    using System;
    using System.Threading;
    using Microsoft.Win32;
    using SMBCInterfaces;

    /// <summary>
    /// The host checks the library made through its native helpers: cluster membership and the
    /// operating system of this machine.
    /// </summary>
    public static class SMBCNative
    {
        /// <summary>
        /// 1 when this machine is a cluster node (the cluster hive HKLM\Cluster is present), else 0.
        /// </summary>
        public static int IsClusterMember(bool bRemote)
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey("Cluster"))
                {
                    return key != null ? 1 : 0;
                }
            }
            catch (Exception)
            {
                return 0;
            }
        }
    }

    /// <summary>
    /// The native helper module: cluster check and sleep.
    /// </summary>
    public static class Module1
    {
        public static int hdi(bool bLocal)
        {
            return SMBCNative.IsClusterMember(!bLocal);
        }

        public static void Sleep(uint nMilliseconds)
        {
            Thread.Sleep((int)Math.Min(nMilliseconds, (uint)int.MaxValue));
        }
    }

    public static class SMOSInfoHelper
    {
        /// <summary>
        /// The operating system of this machine.
        /// </summary>
        public static SMOSInfo GetSMOSInfo()
        {
            OperatingSystem os = Environment.OSVersion;
            SMOSInfo info = new SMOSInfo();
            info.nOSMajorVersion = os.Version.Major;
            info.nOSMinorVersion = os.Version.Minor;
            info.nOSBuildVersion = os.Version.Build;
            info.nOSRevisionVersion = os.Version.Revision;
            info.strOSType = os.Platform.ToString();
            info.strOSServicePack = os.ServicePack;
            info.strOSName = os.VersionString;
            info.strOSVersion = os.Version.ToString();
            return info;
        }
    }
}
