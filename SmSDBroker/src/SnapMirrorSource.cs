/*
 * Describes a mirror source volume and server with its list of destinations.
 */
using System.Collections.Generic;

namespace SmSDBroker
{
    public class SnapMirrorSource
    {
        public string SourceVolume;
        public string SourceServer;
        public List<SnapMirrorDestination> pDestinations;
    }
}
