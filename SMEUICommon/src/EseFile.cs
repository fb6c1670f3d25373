namespace SMEUICommon
{
    /// <summary>
    /// Whether a backup's database files were checked by the ESE file check (SnapTag's nEseFiled).
    /// </summary>
    public enum EseFile
    {
        esef_esefnone = 0,
        esef_esefactive = 1,
        esef_esefunknown = 2
    }
}
