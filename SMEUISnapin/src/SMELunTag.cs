namespace SMEUISnapin
{
    /// <summary>
    /// Kept in the Tag of a disk row: the disk's index in the server's LUN list.
    /// </summary>
    public class SMELunTag
    {
        public int Index;

        public SMELunTag(int nIndex)
        {
            Index = nIndex;
        }
    }
}
