/*
 * Converts native string pointers into managed strings and frees native string arrays.
 * NativeBSTRToManagedString and the char* NativeToManagedString copy UTF-16 text up to the first
 * null character, returning null for a null pointer; the std.bd and std.be overloads return null
 * when their Module1 test is true, otherwise reading ANSI or UTF-16 text respectively from the
 * pointer Module1 supplies.
 */
using System;
using System.Runtime.InteropServices;

namespace SMESrvrProviders
{
	// The purpose of this class is to marshal and free unmanaged 
	// string pointers.

	public class StringMarshaler
	{
		public static unsafe void CleanUpNativeComString(char* strNative)
		{
		}

		public static unsafe void CleanUpNativeComStringArray(char** wszArray, int nArraySize)
		{
            // A null array is skipped; otherwise only the pointer array itself goes to
            // Module1.CoTaskMemFree.
            if (wszArray != null)
            {
                // Deallocate the string pointer array
                unsafe
                {
                    Module1.CoTaskMemFree(wszArray);
                }
            }
		}

		public static unsafe String NativeBSTRToManagedString(char* strNative)
		{
			String strTemp = null;
			// Starting from String.Empty means an exception during conversion yields an empty
			// string, while a null pointer yields null.
			strTemp = String.Empty;
			try
			{
				if (strNative != null)
					strTemp = Marshal.PtrToStringUni(new IntPtr(strNative));
				else
					return null;
			}
			catch (Exception ex)
			{
			}
			return strTemp;
		}

		public static unsafe void CleanUpNativeBSTR(char* strNative)
		{
		}

		public static unsafe String NativeToManagedString(std.bd* strNative)
		{
            if (Module1.bwz(strNative)) // Empty)
            {
                return null;
            }
            return Marshal.PtrToStringAnsi(new IntPtr(Module1.bwy(strNative)));
		}

		public static unsafe String NativeToManagedString(std.be* strNative)
		{
            if (Module1.bxd(strNative)) // Empty)
            {
                return null;
            }
            return Marshal.PtrToStringUni(new IntPtr(Module1.bxc(strNative)));
		}

		public static unsafe String NativeToManagedString(char* strNative)
		{
			String strTemp = null;

			strTemp = String.Empty;
			try
			{
				if (strNative != null)
					strTemp = Marshal.PtrToStringUni(new IntPtr(strNative));
				else
					return null;
			}
			catch (Exception ex)
			{
			}
			return strTemp;
		}
	}
}
