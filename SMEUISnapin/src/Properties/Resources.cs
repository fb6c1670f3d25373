using System.Drawing;

namespace SMEUISnapin.Properties
{
    /// <summary>
    /// Images the forms show.
    /// </summary>
    internal static class Resources
    {
        private static Bitmap m_bmpWarning;

        /// <summary>
        /// The warning sign shown next to a warning text.
        /// </summary>
        internal static Bitmap MsgBoxAlert_Warning
        {
            get
            {
                if (m_bmpWarning == null)
                {
                    m_bmpWarning = SystemIcons.Warning.ToBitmap();
                }
                return m_bmpWarning;
            }
        }
    }
}
