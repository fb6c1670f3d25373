// Stands in for the native runtime glue the string helpers were compiled against: the wide string
// block (std::wstring) and the module functions that test, read and copy the native values.
using std;

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
public unsafe struct NativeBlock
{
	public char* _Ptr;
}

internal static unsafe class Module1
{
	// true when the ANSI string is null (no data).
	public static bool dpp(NativeAnsiString* str)
	{
		return str == null || str->_Ptr == null;
	}

	// the characters of the ANSI string.
	public static sbyte* dpe(NativeAnsiString* str)
	{
		return str->_Ptr;
	}

	// true when the wide string is null (no data).
	public static bool dpq(NativeBlock* str)
	{
		return str == null || str->_Ptr == null;
	}

	// the characters of the wide string.
	public static char* dpi(NativeBlock* str)
	{
		return str->_Ptr;
	}

	// copy assignment of a native value.
	public static void chy(NativeCppValue* dest, NativeCppValue* src)
	{
		*dest = *src;
	}
}
