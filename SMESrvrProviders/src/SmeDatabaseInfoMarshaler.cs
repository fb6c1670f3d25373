/*
 * Keeps a single marshaler that GetInstance creates on first use and returns for every request;
 * both cleanup callbacks do nothing and the native size is given as -1.
 */
using System;

namespace SMESrvrProviders
{
    class SmeDatabaseInfoMarshaler : System.Runtime.InteropServices.ICustomMarshaler
    {
        /// <summary>
        /// Holds that one shared instance once created.
        /// </summary>
        static SmeDatabaseInfoMarshaler marshaler = null;

        public unsafe virtual void CleanUpNativeData(IntPtr pNativeData)
        {
        }

        public virtual void CleanUpManagedData(Object ManagedObj)
        {
        }

        public virtual int GetNativeDataSize()
        {
            return -1;
        }

        public static System.Runtime.InteropServices.ICustomMarshaler GetInstance(String cookie)
        {
            if (marshaler == null)
            {
                marshaler = new SmeDatabaseInfoMarshaler();
            }
            return marshaler;
        }
    } //SmeDatabaseInfoMarshaler
}
