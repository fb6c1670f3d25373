using System;
using System.Runtime.InteropServices;

namespace SMHelper
{
	/// <summary>
	/// Marshaler class that simplifies String marshaling
	/// </summary>
	internal class StringMarshaler
	{
		/// <summary>
		/// Clean up the native COM BSTR that is used by the given native HRESULT.
		/// </summary>
		public static unsafe void CleanUpNativeComString(ushort * strNative)
		{
			// The pointer must come from the COM task allocator. A null pointer is accepted.
			Marshal.FreeCoTaskMem((IntPtr)strNative); 
		}

		/// <summary>
		/// Marshal the managed array of strings to a native array
		/// </summary>
		public static unsafe ushort * * ManagedToNativeComStringArray(string[] strClrArray)
		{
			ushort* * strNativeArray = null;

			if (strClrArray == null)
				return null;

			// Reserves 8 bytes per slot, so 3 strings give 24 bytes. The slots themselves are left
			// unset here. An empty array requests 0 bytes.
			strNativeArray = (ushort**)Marshal.AllocCoTaskMem(8 * strClrArray.Length);
			return strNativeArray;
		}

		public static unsafe void CleanUpNativeComStringArray(ushort** strArray)
		{
			// Frees only the array block, not any strings its slots point to.
			Marshal.FreeCoTaskMem((IntPtr)strArray);
		}

		/// <summary>
		/// Converts Native UNICODE string to managed string
		/// </summary>
		/// <returns>MANAGED STRING OR NULL IF FAILURE</returns>
		public static unsafe string ToManagedString(ushort* strNative)
		{
			if (strNative == null)
				return null;

			// Reads up to the first null character.
			return Marshal.PtrToStringUni((IntPtr)strNative);
		}

		/// <summary>
		/// Converts Native BSTR to managed string
		/// </summary>
		/// <param name="strNative"></param>
		/// <returns></returns>
		public static unsafe string NativeBSTRToManagedString(ushort* strNative)
		{
			string strManaged = null; 
			// A null pointer or a read failure yields an empty string, never null. This differs
			// from ToManagedString.
			strManaged = String.Empty;

			if (strNative != null)
			{
				try
				{  
					strManaged = Marshal.PtrToStringUni((IntPtr)strNative); 
				}
				catch (Exception e)
				{
				}
			}
			return strManaged;
		}

		/// <summary>
		/// Clean up the native COM BSTR that is used by the given native HRESULT.
		/// </summary>
		/// Native BSTR and managed strings are two different formats
		/// native BSTR are used to return custom error objects and their lifetime is controlled
		/// explicity by the owner of the custom error object
		public static unsafe void CleanUpNativeBSTR(ushort * strNative)
		{
		}
		
		/// <summary>
		/// Converts Native UNICODE string to managed string
		/// </summary>
		public static unsafe string NativeToManagedString(ushort* strNative)
		{
			string strManaged = null; 
			// Same rule: a null pointer or a failure returns String.Empty.
			strManaged = String.Empty; 
			if (strNative != null)
			{
				try
				{
					strManaged = Marshal.PtrToStringUni((IntPtr)strNative); 
				}
				catch (Exception e)
				{
				}
			}
			return strManaged;
		}
	}
}
