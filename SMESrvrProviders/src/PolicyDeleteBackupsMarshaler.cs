/*
 * Exposes one lazily built marshaler through GetInstance for the interop runtime; neither cleanup
 * method frees native or managed data, and no fixed native size is reported.
 */
using System;

namespace SMESrvrProviders
{
    // Custom marshaler for HSM_FS_POLICY_DELETE_BACKUPS
    class PolicyDeleteBackupsMarshaler : System.Runtime.InteropServices.ICustomMarshaler
    {

        /// <summary>
        /// Null until GetInstance first runs; afterwards it always holds that instance.
        /// </summary>
        static PolicyDeleteBackupsMarshaler marshaler = null;

        public unsafe virtual void CleanUpNativeData(IntPtr pNativeData)
        {
        }

        public virtual void CleanUpManagedData(object ManagedObj)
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
                marshaler = new PolicyDeleteBackupsMarshaler();
            }
            return marshaler;
        }
    }
}
