// Stand-in for the native server engine: assembly identity.
using System.Reflection;

[assembly: AssemblyTitle("SMEEngine (stand-in for the native server engine)")]
[assembly: AssemblyVersion("1.0.0.0")]
