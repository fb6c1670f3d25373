/*
 * A 32-byte sequential value matching a native layout and starting with one 64-bit field;
 * InitializeBlock sets it up by passing it to Module1.hmt with true and zero.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

namespace std
{
    [StructLayout(LayoutKind.Sequential, Size = 32)]
    [UnsafeValueType]
    [NativeCppClass]
    public struct NativeValueBlock
    {
        private long handle;

        [SpecialName]
        public unsafe static void InitializeBlock(NativeValueBlock* A_0)
        {
            Module1.hmt(A_0, true, 0uL);
        }
    }
}
