using SmCommonData;

namespace SMFW
{
    /// <summary>
    /// FlexClone status for one mount point, with the filer and volume that back it.
    /// </summary>
    public class MountFlexCloneInfoResponse
    {
        public string MountPoint;
        public string FilerName;
        public string VolumeName;
        public eStatusFlexClone FlexCloneStatus;
    }

    public class SnapDriveProvisionClient
    {
        /// <param name="mountPoints">List of mount points</param>
        /// <returns>Mount FlexClone info response</returns>
        public MountFlexCloneInfoResponse[] GetMultiVolumesFlexCloneStatus(string[] mountPoints)
        {
            // No storage agent answers here: an empty list, not null, since callers iterate it.
            MountFlexCloneInfoResponse[] response = new MountFlexCloneInfoResponse[0];

            return response;
        }
    }
}
