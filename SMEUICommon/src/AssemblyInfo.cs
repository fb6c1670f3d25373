using System.Reflection;

// The company of this library: SMEKeyStrings.SetBranding reads it at start to choose the brand
// and its registry keys; this company keeps the default brand.
[assembly: AssemblyCompany("ObdaLin, Inc.")]
