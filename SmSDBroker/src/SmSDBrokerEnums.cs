namespace SmSDBroker
{
    /// <summary>
    /// Mirroring state of a mirror destination as the broker reports it: transferring now, or idle.
    /// </summary>
    public enum EnumSnapMirrorState
    {
        SM_SNAPMIRROR_IDLE,
        SM_SNAPMIRRORING
    }

    /// <summary>
    /// Kind of storage system a path lives on: a cluster-mode virtual server or a single node.
    /// </summary>
    public enum FilerType
    {
        C_MODE,
        NODE
    }

    /// <summary>
    /// How a path is backed on the storage system: a LUN or an SMB share.
    /// </summary>
    public enum StorageType
    {
        eLUNType,
        eSMBType
    }
}
