using System.Runtime.InteropServices;
using System.Security;
using System.Runtime.InteropServices.ComTypes;
using System.Runtime.CompilerServices;
using System.Reflection.Emit;
using System.Security.Permissions;

#pragma warning disable 1591					// Disables the missing xml documentation warning
#pragma warning disable 616, 618				// Disables the obsolete warning
#pragma warning disable 169						// Disables the never used field warning
#pragma warning disable 108, 114				// Disables the new keyword need warning while inheriting from a base clase
#pragma warning disable 659						// Disables the object.Equals not overridden warning
#pragma warning disable 629						// Disables the conversion from enumerated type to underlying type is unsafe warning

namespace std
{
	[StructLayout(LayoutKind.Sequential, Size = 32), NativeCppClass, UnsafeValueType]
	unsafe internal struct NativeBlock32
	{
		[SpecialName]
		public static void Reset(NativeBlock32* _MLDataPtr)
		{
			// Passes the caller's pointer straight through with the fixed arguments true and 0, so
			// Reset adds no checks of its own, not even for a null pointer.
			Module1.bef(_MLDataPtr, true, 0ul);
		}
	}
}
