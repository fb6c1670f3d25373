/*
 * Turns native string pointers into managed strings. NativeBSTRToManagedString reads a
 * null-terminated UTF-16 string at the pointer. It returns null for a null pointer and an empty
 * string if the conversion throws. Each NativeToManagedString overload first calls a Module1
 * check, returning null when that check is true. Otherwise it reads ANSI or UTF-16 text from the
 * pointer that a second Module1 call returns. The two cleanup methods have empty bodies, so they
 * release nothing.
 */
using System;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Management;
using SMBCCommonLib;
using SMBCInterfaces;
using System.Security.Principal;
using System.Runtime.InteropServices;
using std;


namespace SMExBcHelpers
{
	public class StringMarshaler
	{
		public static unsafe void CleanUpNativeBSTR(ushort* strNative)
		{
		}

		public static unsafe void CleanUpNativeComString(ushort* strNative)
		{
		}

		public static unsafe System.String NativeBSTRToManagedString(ushort* strNative)
		{
			string str = null;
			// Starting from the empty string means a conversion exception returns an empty string,
			// while only a null pointer returns null.
			str = string.Empty;
			try
			{
				if (strNative == null)
					return null;

				str = System.Runtime.InteropServices.Marshal.PtrToStringUni(new IntPtr((void*)strNative));
			}
			catch (Exception)
			{
				// Exception converting string from Unicode to System String
			}

			return str;
		}

		public static unsafe string NativeToManagedString(NativeAnsiString* strNative)
		{
			// When Module1.dpp returns true, the method returns null without reading any memory.
			if (!Module1.dpp(strNative))
			{
				string strRet = null;
				strRet = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(new IntPtr((void*)Module1.dpe(strNative)));

				return strRet;
			}
			else
			{
				return null;
			}
		}

		public static unsafe string NativeToManagedString(NativeBlock* strNative)
		{
			// This overload works like the ANSI one, using Module1.dpq and Module1.dpi, but reads
			// the text as UTF-16 with PtrToStringUni.
			if (!Module1.dpq(strNative))
			{
				string strRet = null;
				strRet = System.Runtime.InteropServices.Marshal.PtrToStringUni(new IntPtr((void*)Module1.dpi(strNative)));

				return strRet;
			}
			else
			{
				return null;
			}
		}
	}
}

/// <summary>
/// CopyFrom copies one native value into another through Module1.chy, as the C++ assignment
/// operator in the comment declares.
/// </summary>
internal unsafe struct NativeCppValue
{
	// NativeCppValue& operator=(const NativeCppValue&);
	[System.Runtime.CompilerServices.SpecialName]
	public static unsafe void CopyFrom(NativeCppValue* __this, /*NativeCppValue&*/ NativeCppValue* _0)
	{
		Module1.chy(__this, _0);
	}
}
