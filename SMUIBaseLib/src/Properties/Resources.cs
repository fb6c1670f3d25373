/*
 * Lazily loads the library's embedded resources: one ResourceManager is created on first use and
 * shared, and SMWzHeader reads its bitmap through it.
 */
namespace SMUIBaseLib.Properties
{
    using System;
    using System.Drawing;
    using System.Resources;

    /// <summary>
    /// The library's own resources (Properties/Resources.resx).
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                // The base name must match the embedded resource's full name, or lookups through
                // this manager fail.
                if (resourceMan == null)
                    resourceMan = new ResourceManager("SMUIBaseLib.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        /// <summary>Background of the wizard's header panel.</summary>
        internal static Bitmap SMWzHeader
        {
            get { return (Bitmap)ResourceManager.GetObject("SMWzHeader"); }
        }
    }
}
