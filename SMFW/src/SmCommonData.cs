namespace SmCommonData
{
    /// <summary>
    /// FlexClone status of a mounted backup's volume.
    /// </summary>
    public enum eStatusFlexClone
    {
        Noneclone = 0,
        Flexclone = 1,
        InvalidMountPoint = 2
    }
}

namespace SMFW
{
    /// <summary>
    /// Whether the volumes of a server have FlexClone enabled: on none, on all or on some.
    /// </summary>
    public enum EnumFlexCloneStatus
    {
        FlexCloneDisabled = 0,
        FlexCloneEnabled = 1,
        FlexClonePartial = 2
    }

    /// <summary>
    /// SnapMirror state of a destination volume.
    /// </summary>
    public enum EnumSnapMirrorState
    {
        SNAPMIRRORSTATE_UNKNOWN,
        SNAPMIRRORSTATE_UNINITIALIZED,
        SNAPMIRRORSTATE_SNAPMIRRORED,
        SNAPMIRRORSTATE_BROKEN_OFF,
        SNAPMIRRORSTATE_QUIESCED,
        SNAPMIRRORSTATE_SOURCE
    }

    /// <summary>
    /// Result of checking whether a destination volume can be FlexCloned.
    /// </summary>
    public enum EnumFlexCloneState
    {
        FLEXCLONESTATE_SUCCESS,
        FLEXCLONESTATE_NO_LICENSE,
        FLEXCLONESTATE_INVALID_ROOT_VOL,
        FLEXCLONESTATE_FILER_VERSION,
        FLEXCLONESTATE_AGGR_NO_SPACE
    }
}
