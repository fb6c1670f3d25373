namespace SMFW
{
    /// <summary>
    /// The framework's native SnapMirror manager. Callers hold only a pointer to it (an opaque
    /// handle); no member of it is called from managed code.
    /// </summary>
    public struct StorageSnapMirrorMgr
    {
    }
}
