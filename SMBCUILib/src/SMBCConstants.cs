namespace SMBCUILib
{
    /// <summary>
    /// Values the hosting snap-in hands to this library; the snap-in sets _title to its own
    /// message box title when it starts.
    /// </summary>
    public class SMBCConstants
    {
        public static string _title = string.Empty;
    }
}
