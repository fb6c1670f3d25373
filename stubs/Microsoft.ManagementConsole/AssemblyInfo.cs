// Stand-in for MMC 3.0 (Microsoft.ManagementConsole): the host program MmcHost drives the snap-in through internals.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("MmcHost")]

namespace Microsoft.ManagementConsole.Internal
{
    /// <summary>MMC 3.0 has this namespace; snap-in files name it in a using line, nothing in it is called.</summary>
    internal static class NamespaceMarker
    {
    }
}
