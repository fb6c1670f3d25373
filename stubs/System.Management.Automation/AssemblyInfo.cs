// Stand-in for Windows PowerShell 1/2 (System.Management.Automation): assembly identity.
using System.Reflection;

[assembly: AssemblyTitle("System.Management.Automation (stand-in for Windows PowerShell)")]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
