using System;

namespace SMEUISnapin
{
    internal class SMEUIHelper
    {
        /// <summary>
        /// Dispose the object.
        /// </summary>
        /// <param name="objDispose">Object to dispose.</param>
        public static void Dispose(Object objDispose)
        {
            // Null, or an object that is not IDisposable, is ignored without error.
            IDisposable dispose = objDispose as IDisposable;
            if (dispose != null)
                dispose.Dispose();
        }
    }
}
