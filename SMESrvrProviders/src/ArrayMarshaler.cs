using System;

// http://support.microsoft.com/?kbid=310988

namespace SMESrvrProviders
{
    // This class is used to handle arrays of structs
    class ArrayMarshaler
    {

        /// <summary>
        /// M is constrained to ICustomMarshaler so that only a custom marshaler type can be named
        /// for the elements of the native array.
        /// </summary>
        public static void CleanUpNativeData<M>(IntPtr nativeArray, int nativeArrayLength, int nativeTypeSize) where M : System.Runtime.InteropServices.ICustomMarshaler
        {
        }
    }
}
