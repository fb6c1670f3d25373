/*
 * Pairs a label with a snapshot retention count.
 */
namespace SmSDBroker
{
    public class OneRetentionRule
    {
        public string Label;
        public int nSnapshotRetention;
    }
}
