/*
 * Converts native string pointers into managed strings, with a helper that treats null and empty
 * strings alike as invalid.
 */
using System;
using System.Runtime.InteropServices;
using std;

namespace SMHelpers
{
	public class SMSTR
	{
		
		/// <summary>
		/// Returns false for both null and "", and true for anything else, including
		/// whitespace-only text.
		/// </summary>
		public static bool Valid(string str)
		{ 			
			if (str == null || str == string.Empty)
			{
				return false;
			}
			return true; 

		}

	  
	}


	public partial class StringMarshaler
	{
		 

		public static unsafe void  CleanUpNativeComString(ushort *strNative)
		{		
		 
		}

		public static unsafe string NativeBSTRToManagedString(ushort * strNative)
		{
		
			// Starts as empty so that a conversion exception, which the catch swallows, yields ""
			// while a null pointer yields null.
			String strTemp = null;
			strTemp = string.Empty;
			try
			{
				if (strNative == null)
				{
					return null;
				}
				strTemp = Marshal.PtrToStringUni((IntPtr)strNative);
			}

			catch (Exception)
			{
			 

			}

			return strTemp;
		}

		public static unsafe void CleanUpNativeBSTR(ushort * strNative)
		{
		 
		}
        public static unsafe String NativeToManagedString(NativeAnsiString* strNative)
        {


            if (IsNull(strNative))
                return null;
            // Reads the address as ANSI text up to the first null character.
            IntPtr tempPtr = (IntPtr)(void*)Value(strNative);
            String strTemp = null;
            strTemp = Marshal.PtrToStringAnsi(tempPtr);
            return strTemp; 
        }

        public static unsafe String NativeToManagedString(NativeWideString* strNative)
        {
            if (IsNull(strNative))
                return null;
            IntPtr tempPtr = (IntPtr)(void*)Value(strNative);


            string strTemp = null;
            // Reads UTF-16 text up to the first null character.
            strTemp = Marshal.PtrToStringUni(tempPtr);

            return strTemp;
        }
	}



}
