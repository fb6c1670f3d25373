namespace SMEUISnapin
{
    /// <summary>
    /// Indexes into the snap-in's image strip SMEImageList.bmp (16 px images).
    /// </summary>
    public enum SMEUISnapinImageList
    {
        COMPUTER = 0,
        DOMAIN = 1,
        USER = 2,
        CONTACTS = 3,
        DELETE = 4,
        REFRESH = 5,
        EXPLORE = 6,
    }
}
