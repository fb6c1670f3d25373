/*
 * Describes one mirror destination: its volume and server, its mirror state and its list of
 * retention rules.
 */
namespace SmSDBroker
{
    using System.Collections.Generic;

    public class SnapMirrorDestination
    {
        public string DestinationVolume;
        public string DestinationServer;
        public EnumSnapMirrorState SnapMirrorState;
        public List<OneRetentionRule> RetentionRuleList;
    }
}
