/*
 * Declares a generic cleanup entry point for native arrays handled by an ICustomMarshaler type;
 * its body does nothing.
 */
namespace SMHelpers
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;

    internal class ArrayMarshaler
    {
        public static void CleanUpNativeData<M>(IntPtr nativeArray, int nativeArrayLength, int nativeTypeSize)
            where M: ICustomMarshaler
        {
        }
    }
}
