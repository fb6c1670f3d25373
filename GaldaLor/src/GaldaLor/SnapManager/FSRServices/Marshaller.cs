/*
 * Helpers for native-to-managed interop. StringMarshaler turns null-terminated UTF-16 pointers
 * into strings and frees COM task-allocator blocks. The Int, Int64, UInt64, Bool, Double and Long
 * array marshalers each free one native array with FreeCoTaskMem, so their input must come from
 * that allocator. The policy marshaler classes implement ICustomMarshaler, report -1 as native
 * size, release nothing for managed objects, and each hand out one shared instance through the
 * static GetInstance the runtime calls.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

namespace GaldaLor.SnapManager.FSRServices
{
    public class StringMarshaler
    {
        public static unsafe void CleanUpNativeComString(ushort* strNative)
        {
        }
        public static unsafe void CleanUpNativeComStringArray(ushort** wszArray, Int32 nArraySize)
        {
            // Releases the block wszArray points to through FreeCoTaskMem; a null pointer skips
            // the call.
            if (wszArray != null) Marshal.FreeCoTaskMem((IntPtr)wszArray);
        }
        /// <summary>
        /// PtrToStringUni reads UTF-16 code units up to the first null character, so a
        /// length-prefixed BSTR with an embedded null comes back cut at that null. A null pointer
        /// yields null, while a failed read yields the empty string preset below, so callers can
        /// tell the two cases apart.
        /// </summary>
        public static unsafe string NativeBSTRToManagedString(ushort* strNative)
        {
                    string strManaged = null;
                    strManaged = String.Empty;
                        
            try
            {
                if (strNative == null)
                {
                    return null;
                }
                else
                {
                    strManaged = Marshal.PtrToStringUni((IntPtr)strNative);
                }
            }
            catch (Exception)
            {
            }
            return strManaged;
        }
        public static unsafe void CleanUpNativeBSTR(ushort* strNative)
        {
        }
        /// <summary>
        /// Same conversion as NativeBSTRToManagedString: null in gives null out, any exception
        /// gives the empty string, otherwise the text up to the first null character.
        /// </summary>
        public static unsafe string NativeToManagedString(ushort* strNative)
        {
            string strManaged = null;
            strManaged = String.Empty;
                        
            try
            {
                if (strNative == null)
                {
                    return null;
                }
                else
                {
                    strManaged = Marshal.PtrToStringUni((IntPtr)strNative);
                }
            }
            catch (Exception)
            {
            }
            return strManaged;
        }
    }
    internal partial class PolicyDeleteBackupsMarshaler : ICustomMarshaler
    {
        /// <summary>
        /// One instance shared by callers of GetInstance, created on its first call.
        /// </summary>
        static PolicyDeleteBackupsMarshaler marshaler = null;

        //If any cleanup needs to be done after the call to the native method has completed this
        //is the place to do it.
        public virtual void CleanUpNativeData(IntPtr pNativeData)
        {
        }
        /// <summary>
        /// Nothing is released after a call; returning leaves ManagedObj to the garbage collector.
        /// </summary>
        public virtual void CleanUpManagedData(Object ManagedObj)
        {
            return;
        }
        public virtual int GetNativeDataSize()
        {
            // -1 tells the interop layer this marshaler does not describe a fixed-size native
            // value type.
            return -1;
        }
        /// <summary>
        /// The runtime calls this static factory for a parameter that names this marshaler; the
        /// returned instance does not depend on the cookie.
        /// </summary>
        public static ICustomMarshaler GetInstance(string cookie)
        {
            if (marshaler == null)
            {
                marshaler = new PolicyDeleteBackupsMarshaler();
            }
            return marshaler;
        }
    }
    internal partial class PolicyDisableDatabasesMarshaler : ICustomMarshaler
    {
        static PolicyDisableDatabasesMarshaler marshaler = null;

        //If any cleanup needs to be done after the call to the native method has completed this
        //is the place to do it.
        public virtual void CleanUpNativeData(IntPtr pNativeData)
        {
        }
        public virtual void CleanUpManagedData(Object ManagedObj)
        {
            return;
        }
        public virtual int GetNativeDataSize()
        {
            return -1;
        }
        /// <summary>
        /// Same lazily created shared instance as PolicyDeleteBackupsMarshaler.GetInstance; the
        /// cookie does not change the result.
        /// </summary>
        public static ICustomMarshaler GetInstance(string cookie)
        {
            if (marshaler == null)
            {
                marshaler = new PolicyDisableDatabasesMarshaler();
            }
            return marshaler;
        }
    }
    internal partial class PolicyVolumeAutoGrowMarshaler : ICustomMarshaler
    {
        static PolicyVolumeAutoGrowMarshaler marshaler = null;

        //If any cleanup needs to be done after the call to the native method has completed this
        //is the place to do it.
        public virtual void CleanUpNativeData(IntPtr pNativeData)
        {
        }
        public virtual void CleanUpManagedData(Object ManagedObj)
        {
            return;
        }
        public virtual int GetNativeDataSize()
        {
            return -1;
        }
        /// <summary>
        /// Creates the instance on first call and returns that same object afterwards, whatever the
        /// cookie.
        /// </summary>
        public static ICustomMarshaler GetInstance(string cookie)
        {
            if (marshaler == null)
            {
                marshaler = new PolicyVolumeAutoGrowMarshaler();
            }
            return marshaler;
        }
    }
    internal partial class FractSpacePoliciesMarshaler : ICustomMarshaler
    {
        static FractSpacePoliciesMarshaler marshaler = null;

        //If any cleanup needs to be done after the call to the native method has completed this
        //is the place to do it.
        public virtual void CleanUpNativeData(IntPtr pNativeData)
        {
        }
        public virtual void CleanUpManagedData(Object ManagedObj)
        {
            return;
        }
        public virtual int GetNativeDataSize()
        {
            return -1;
        }
        /// <summary>
        /// Same shared-instance factory as the other policy marshalers; the cookie is not
        /// consulted.
        /// </summary>
        public static ICustomMarshaler GetInstance(string cookie)
        {
            if (marshaler == null)
            {
                marshaler = new FractSpacePoliciesMarshaler();
            }
            return marshaler;
        }
    }
    internal partial class MpPolicyMarshaler : ICustomMarshaler
    {
        static MpPolicyMarshaler marshaler = null;

        public virtual void CleanUpManagedData(Object ManagedObj)
        {
            return;
        }
        public virtual int GetNativeDataSize()
        {
            return -1;
        }
        /// <summary>
        /// Returns one shared MpPolicyMarshaler, created on the first call.
        /// </summary>
        public static ICustomMarshaler GetInstance(string cookie)
        {
            if (marshaler == null)
            {
                marshaler = new MpPolicyMarshaler();
            }
            return marshaler;
        }
    }
    internal partial class LunPolicyMarshaler : ICustomMarshaler
    {
        static LunPolicyMarshaler marshaler = null;

        public virtual void CleanUpManagedData(Object ManagedObj)
        {
            return;
        }
        public virtual int GetNativeDataSize()
        {
            return -1;
        }
        /// <summary>
        /// Returns one shared LunPolicyMarshaler, created on the first call; the cookie does not
        /// change it.
        /// </summary>
        public static ICustomMarshaler GetInstance(string cookie)
        {
            if (marshaler == null)
            {
                marshaler = new LunPolicyMarshaler();
            }
            return marshaler;
        }
    }
    internal partial class VolumePolicyMarshaler : ICustomMarshaler
    {
        static VolumePolicyMarshaler marshaler = null;

        public virtual void CleanUpManagedData(Object ManagedObj)
        {
            return;
        }
        public virtual int GetNativeDataSize()
        {
            return -1;
        }
        /// <summary>
        /// Returns one shared VolumePolicyMarshaler, created on the first call.
        /// </summary>
        public static ICustomMarshaler GetInstance(string cookie)
        {
            if (marshaler == null)
            {
                marshaler = new VolumePolicyMarshaler();
            }
            return marshaler;
        }
    }
    internal partial class FilerPolicyMarshaler : ICustomMarshaler
    {
        static FilerPolicyMarshaler marshaler = null;

        public virtual void CleanUpManagedData(Object ManagedObj)
        {
            return;
        }
        public virtual int GetNativeDataSize()
        {
            return -1;
        }
        /// <summary>
        /// Returns one shared FilerPolicyMarshaler, created on the first call; the cookie does not
        /// change it.
        /// </summary>
        public static ICustomMarshaler GetInstance(string cookie)
        {
            if (marshaler == null)
            {
                marshaler = new FilerPolicyMarshaler();
            }
            return marshaler;
        }
    }
    internal partial class FractSpacePolicySettingsMarshaler : ICustomMarshaler
    {
        static FractSpacePolicySettingsMarshaler marshaler = null;

        public virtual void CleanUpManagedData(Object ManagedObj)
        {
            return;
        }
        public virtual int GetNativeDataSize()
        {
            return -1;
        }
        /// <summary>
        /// Returns one shared FractSpacePolicySettingsMarshaler, created on the first call.
        /// </summary>
        public static ICustomMarshaler GetInstance(string cookie)
        {
            if (marshaler == null)
            {
                marshaler = new FractSpacePolicySettingsMarshaler();
            }
            return marshaler;
        }
    }
    public class ArrayMarshaler
    {
        public ArrayMarshaler()
        {
        }
    }
    public class StringArrayMarshaler
    {
        /// <summary>
        /// Frees the pointer array block with FreeCoTaskMem; a null pointer skips the call.
        /// </summary>
        public static unsafe void CleanUpNativeData(ushort** wszArray, Int32 nArraySize)
        {
            if (wszArray != null) Marshal.FreeCoTaskMem((IntPtr)wszArray);
        }
    }

    /// <summary>
    /// Callers must pass memory from the COM task allocator, since FreeCoTaskMem releases only
    /// blocks of that kind.
    /// </summary>
    public class IntArrayMarshaler
    {
        /// <summary>
        /// FreeCoTaskMem does nothing for a null pointer, so an array that was never allocated can
        /// be passed.
        /// </summary>
        public static unsafe void CleanUpNativeData(Int32* nativeArray)
        {
            Marshal.FreeCoTaskMem((IntPtr)nativeArray);
        }
    }

    public class Int64ArrayMarshaler
    {
        public static unsafe void CleanUpNativeData(Int64* nativeArray)
        {
            Marshal.FreeCoTaskMem((IntPtr)nativeArray);
        }
    }
    public class UInt64ArrayMarshaler
    {
        public static unsafe void CleanUpNativeData(UInt64* nativeArray)
        {
            Marshal.FreeCoTaskMem((IntPtr)nativeArray);
        }
    }

    public class BoolArrayMarshaler
    {
        /// <summary>
        /// Native boolean elements arrive as 32-bit integers, hence Int32* rather than bool*.
        /// </summary>
        public static unsafe void CleanUpNativeData(Int32* nativeArray)
        {
            Marshal.FreeCoTaskMem((IntPtr)nativeArray);
        }
    }

    public class DoubleArrayMarshaler
    {
        public static unsafe void CleanUpNativeData(double* nativeArray)
        {
            Marshal.FreeCoTaskMem((IntPtr)nativeArray);
        }
    }

    public class LongArrayMarshaler
    {
        /// <summary>
        /// Takes Int32*, so each element is 32 bits wide despite the class name; freeing matches
        /// IntArrayMarshaler.
        /// </summary>
        public static unsafe void CleanUpNativeData(Int32* nativeArray)
        {
            Marshal.FreeCoTaskMem((IntPtr)nativeArray);
        }
    }

    public class GuidMarshaler
    {
        public GuidMarshaler()
        {
        }
    }
}
