/*
 * Declares a serializable exception type and a long run of empty value types that stand in for
 * native records in managed signatures. Each struct here declares no fields; StructLayout with an
 * explicit Size only fixes how many bytes the runtime reserves for an instance. Managed code can
 * therefore allocate, copy or point at these blocks but cannot read their contents by field.
 * NativeCppClass marks each one as a native C++ type. UnsafeValueType, where present, tells the
 * runtime that the block may be overrun, so the JIT can place stack overrun checks around locals
 * of that type.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Lifecycle
{
    /// <summary>
    /// Carries no data of its own. [Serializable] and the protected serialization constructor let
    /// an instance be serialized and rebuilt with its base Exception state.
    /// </summary>
    [Serializable]
    internal class OpenMPWithMultipleAppdomainsException : Exception
    {
        /// <summary>
        /// Used by the serialization machinery when it rebuilds an instance, handing the stored
        /// Exception state back to the base class. Without it, deserializing this type fails even
        /// though it is marked [Serializable].
        /// </summary>
        protected OpenMPWithMultipleAppdomainsException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
        /// <summary>
        /// Sets no message, so Exception supplies its default text for this type.
        /// </summary>
        public OpenMPWithMultipleAppdomainsException()
        {
        }
    }
}
/// <summary>
/// This is the first of 21 records in this run that combine a fixed Size with UnsafeValueType, and
/// their sizes all differ. Changing any Size changes sizeof for that type and shifts every
/// allocation or pointer offset computed from it.
/// </summary>
[UnsafeValueType, NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 118)]
internal struct OpaqueRecord01
{
}
[StructLayout(LayoutKind.Sequential, Size = 130), NativeCppClass, UnsafeValueType]
internal struct OpaqueRecord02
{
}
[UnsafeValueType, StructLayout(LayoutKind.Sequential, Size = 31), NativeCppClass]
internal struct OpaqueRecord03
{
}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 33), UnsafeValueType]
internal struct OpaqueRecord04
{
}
[UnsafeValueType, NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 35)]
internal struct OpaqueRecord05
{
}
[NativeCppClass, UnsafeValueType, StructLayout(LayoutKind.Sequential, Size = 36)]
internal struct OpaqueRecord06
{
}
[StructLayout(LayoutKind.Sequential, Size = 37), NativeCppClass, UnsafeValueType]
internal struct OpaqueRecord07
{
}
[StructLayout(LayoutKind.Sequential, Size = 38), NativeCppClass, UnsafeValueType]
internal struct OpaqueRecord08
{
}
[StructLayout(LayoutKind.Sequential, Size = 39), UnsafeValueType, NativeCppClass]
internal struct OpaqueRecord09
{
}
[StructLayout(LayoutKind.Sequential, Size = 40), NativeCppClass, UnsafeValueType]
internal struct OpaqueRecord10
{
}
[StructLayout(LayoutKind.Sequential, Size = 41), UnsafeValueType, NativeCppClass]
internal struct OpaqueRecord11
{
}
[StructLayout(LayoutKind.Sequential, Size = 42), UnsafeValueType, NativeCppClass]
internal struct OpaqueRecord12
{
}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 43), UnsafeValueType]
internal struct OpaqueRecord13
{
}
[UnsafeValueType, NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 45)]
internal struct OpaqueRecord14
{
}
[UnsafeValueType, NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 47)]
internal struct OpaqueRecord15
{
}
[StructLayout(LayoutKind.Sequential, Size = 49), UnsafeValueType, NativeCppClass]
internal struct OpaqueRecord16
{
}
[StructLayout(LayoutKind.Sequential, Size = 50), NativeCppClass, UnsafeValueType]
internal struct OpaqueRecord17
{
}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 51), UnsafeValueType]
internal struct OpaqueRecord18
{
}
[UnsafeValueType, StructLayout(LayoutKind.Sequential, Size = 53), NativeCppClass]
internal struct OpaqueRecord19
{
}
[NativeCppClass, UnsafeValueType, StructLayout(LayoutKind.Sequential, Size = 58)]
internal struct OpaqueRecord20
{
}
[UnsafeValueType, NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 73)]
internal struct OpaqueRecord21
{
}
/// <summary>
/// From here the records drop UnsafeValueType, so the runtime adds no overrun guard for them. The
/// sizes 12, 20 and 36 each appear twice, but every record stays a distinct type, and a pointer to
/// one cannot be passed where another is expected without a cast.
/// </summary>
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 20)]
internal struct OpaqueRecord22
{
}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 36)]
internal struct OpaqueRecord23
{
}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 12)]
internal struct OpaqueRecord24
{
}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 20)]
internal struct OpaqueRecord25
{
}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 28)]
internal struct OpaqueRecord26
{
}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 36)]
internal struct OpaqueRecord27
{
}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 44)]
internal struct OpaqueRecord28
{
}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 12)]
internal struct OpaqueRecord29
{
}
[StructLayout(LayoutKind.Sequential, Size = 80), NativeCppClass]
internal struct CSSPAuth
{
}
[StructLayout(LayoutKind.Sequential, Size = 64), NativeCppClass]
internal struct EHExceptionRecord
{
    /// <summary>
    /// Declaring this struct nested does not embed it in EHExceptionRecord. The outer type's 64
    /// bytes are set only by its own StructLayout, and it has no fields.
    /// </summary>
    [NativeCppClass, StructLayout(LayoutKind.Sequential, Size=32), CLSCompliant(false)]
    public struct EHParameters
    {
    }
}
/// <summary>
/// These 4-byte blocks are distinct types with identical layout, so HDC__* and HWND__* cannot be
/// mixed without an explicit cast even though their sizes match.
/// </summary>
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct HDC__
{
}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct HINSTANCE__
{
}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct HKEY__
{
}
[StructLayout(LayoutKind.Sequential, Size = 4), NativeCppClass]
internal struct HRSRC__
{
}
[StructLayout(LayoutKind.Sequential, Size = 4), NativeCppClass]
internal struct HWND__
{
}
/// <summary>
/// Each struct from here through SMNativeAdapter reserves 8 bytes and exposes no methods, so
/// managed code cannot call through it and can use it only as an opaque pointer target.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
internal struct ICLRRuntimeHost
{
}
[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
internal struct ICatRegister
{
}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct IConnectionPoint
{
}
[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
internal struct IConnectionPointContainer
{
}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct ICorRuntimeHost
{
}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct ICreateErrorInfo
{
}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct IDataObject
{
}
[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
internal struct IDispatch
{
}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct IDsObjectPicker
{
}
[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
internal struct IErrorInfo
{
}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct IErrorLog
{
}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct IGlobalInterfaceTable
{
}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct IMalloc
{
}
[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
internal struct IObjectWithSite
{
}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct IPersist
{
}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct IPersistStream
{
}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct IPropertyBag
{
}
[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
internal struct IProvideClassInfo2
{
}
[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
internal struct IRegistrar
{
}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct IRegistrarBase
{
}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct ISequentialStream
{
}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct IStream
{
}
[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
internal struct ITypeInfo
{
}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct ITypeInfo2
{
}
[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
internal struct ITypeLib
{
}
[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
internal struct IUnknown
{
}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct SMNativeAdapter
{
}
/// <summary>
/// At 408 bytes this is the largest block in the file. Because UnsafeValueType is set, a stack
/// local of this type gets overrun checking.
/// </summary>
[NativeCppClass, UnsafeValueType, StructLayout(LayoutKind.Sequential, Size = 408)]
internal struct WSAData
{
}
[NativeCppClass, UnsafeValueType, StructLayout(LayoutKind.Sequential, Size = 12)]
internal struct _ACCESS_ALLOWED_ACE
{
}
[NativeCppClass, UnsafeValueType, StructLayout(LayoutKind.Sequential, Size = 12)]
internal struct _ACCESS_DENIED_ACE
{
}
[StructLayout(LayoutKind.Sequential, Size = 4), NativeCppClass]
internal struct _ACE_HEADER
{
}
[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
internal struct _ACL
{
}
[UnsafeValueType, StructLayout(LayoutKind.Sequential, Size = 12), NativeCppClass]
internal struct _ACL_SIZE_INFORMATION
{
}
[UnsafeValueType, NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 48)]
internal struct _AUTH_SEQ
{
}
[StructLayout(LayoutKind.Sequential, Size = 16), NativeCppClass]
internal struct _CRYPTOAPI_BLOB
{
}
[StructLayout(LayoutKind.Sequential, Size = 24), NativeCppClass]
internal struct _CRYPTPROTECT_PROMPTSTRUCT
{
}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct _Collvec
{
}
[StructLayout(LayoutKind.Sequential, Size = 32), NativeCppClass]
internal struct _Ctypevec
{
}
[NativeCppClass, UnsafeValueType, StructLayout(LayoutKind.Sequential, Size = 44)]
internal struct _Cvtvec
{
}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 48)]
internal struct _DSOP_INIT_INFO
{
}
[StructLayout(LayoutKind.Sequential, Size = 56), UnsafeValueType, NativeCppClass]
internal struct _DSOP_SCOPE_INIT_INFO
{
}
[UnsafeValueType, NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 56)]
internal struct _DS_SELECTION_LIST
{
}
/// <summary>
/// This is the only Explicit layout here. With no fields it gives the same empty 16-byte block as
/// Sequential, but any field added to it must carry a FieldOffset or the type fails to load.
/// </summary>
[UnsafeValueType, StructLayout(LayoutKind.Explicit, Size = 16), NativeCppClass]
internal struct _Dconst
{
}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct _EXCEPTION_POINTERS
{
}
[StructLayout(LayoutKind.Sequential, Size = 48), NativeCppClass]
internal struct _EXPLICIT_ACCESS_W
{
}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct _FILETIME
{
}
