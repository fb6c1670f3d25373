/*
 * Converts the fractional-space policy tree (settings, filers, volumes, LUNs, mount points and the
 * three reserve policies) to and from sequential native structs held in CoTaskMem memory. A
 * marshaler's MarshalManagedToNative calls ToNative to build the struct, which allocates strings
 * and child arrays recursively, and then ToBlock to copy that struct into its own block.
 * MarshalNativeToManaged reads a block with FromBlock and rebuilds managed objects with
 * FromNative, which copies and frees nothing. CleanUpNativeData walks the same tree through the
 * Free overloads, releasing nested strings and arrays before the top block.
 */
using System;
using System.Runtime.InteropServices;

namespace GaldaLor.SnapManager.FSRServices
{
    // Native layouts of the HSM_FS_* policy structures: BOOLs are 32-bit ints, strings are
    // CoTaskMem UTF-16 pointers, arrays are CoTaskMem blocks with their count beside them.
    [StructLayout(LayoutKind.Sequential)]
    internal struct NativePolicyDeleteBackups
    {
        /// <summary>
        /// Written as 1 or 0 by ToNative; on the way back FromNative treats any nonzero value as
        /// enabled.
        /// </summary>
        public int Enabled;
        public int TriggerAtPercentOfReserveFull;
        public int NumOfRecentBackupsToRetain;
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct NativePolicyDisableDatabases
    {
        public int Enabled;
        public int TriggerAtPercentOfReserveFull;
        public int Action;
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct NativePolicyVolumeAutoGrow
    {
        public int Enabled;
        public int IncrementSize;
        public int MaximumSize;
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct NativeFractSpacePolicies
    {
        /// <summary>
        /// Held by value rather than by pointer, so the three policies sit inline in any struct
        /// that contains them and never need freeing.
        /// </summary>
        public NativePolicyDeleteBackups PolicyDeleteBackups;
        public NativePolicyDisableDatabases PolicyDisableDatabases;
        public NativePolicyVolumeAutoGrow PolicyVolumeAutoGrow;
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct NativeMpPolicy
    {
        /// <summary>
        /// CoTaskMem UTF-16 string from ToString, or zero for a null name; Free(NativeMpPolicy)
        /// releases it.
        /// </summary>
        public IntPtr MpName;
        public int Status;
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct NativeLunPolicy
    {
        public IntPtr LunName;
        public IntPtr LunSerialNumber;
        public int Status;
        /// <summary>
        /// Element count for MountPoints; FromArray and FreeArray trust it to walk the block, so it
        /// must equal the number of structs written there.
        /// </summary>
        public int cMountPoints;
        public IntPtr MountPoints;
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct NativeVolumePolicy
    {
        public IntPtr VolumeName;
        public int Status;
        public int FractionalReserveEnabled;
        public int FractionalReservePercent;
        public int SnapShotAutoDeleteOn;
        /// <summary>
        /// Field order and widths here must match the native side exactly, since Marshal.SizeOf and
        /// the element offsets in ToArray are derived from this layout, padding included.
        /// </summary>
        public ulong ReserveUsedBytes;
        public ulong ReserveAvailableBytes;
        public int ReserveAvailablePercent;
        /// <summary>
        /// Inline copy of the three reserve policies; only VolumeName and the LUN array in this
        /// struct own memory.
        /// </summary>
        public NativeFractSpacePolicies Policies;
        public int cLuns;
        public IntPtr Luns;
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct NativeFilerPolicy
    {
        public IntPtr FilerName;
        public int Status;
        public int cVolumes;
        public IntPtr Volumes;
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct NativeFractSpacePolicySettings
    {
        /// <summary>
        /// Inline defaults that own nothing; only the filer array below them holds allocated
        /// memory.
        /// </summary>
        public NativeFractSpacePolicies DefaultPolicies;
        public int cFilers;
        public IntPtr Filers;
    }

    /// <summary>
    /// Conversions between the policy classes and their native layouts, shared by the marshalers.
    /// </summary>
    internal static class FsrNative
    {
        /// <summary>
        /// Per-element conversion passed to ToArray and FromArray; the explicit type arguments at
        /// each call choose which ToNative or FromNative overload the method group binds to.
        /// </summary>
        internal delegate TOut Converter<TIn, TOut>(TIn value);

        /// <summary>
        /// Copies a finished struct into a new block of exactly SizeOf bytes. The block shares the
        /// struct's pointers, so the strings and arrays it references are released through Free
        /// before the block itself is released by FreeCoTaskMem.
        /// </summary>
        internal static IntPtr ToBlock<T>(T value) where T : struct
        {
            IntPtr block = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(T)));
            // fDeleteOld is false because a freshly allocated block holds no earlier struct whose
            // pointers could be freed.
            Marshal.StructureToPtr(value, block, false);
            return block;
        }

        /// <summary>
        /// Copies the struct out by value; the block stays allocated and its pointers stay shared,
        /// so reading it does not transfer ownership of anything.
        /// </summary>
        internal static T FromBlock<T>(IntPtr block) where T : struct
        {
            return (T)Marshal.PtrToStructure(block, typeof(T));
        }

        /// <summary>
        /// Lays the converted items end to end in one block; a null or empty array becomes a zero
        /// pointer, and the caller keeps the count beside it.
        /// </summary>
        static IntPtr ToArray<TIn, TOut>(TIn[] items, Converter<TIn, TOut> convert) where TOut : struct
        {
            if (items == null || items.Length == 0)
                return IntPtr.Zero;
            int size = Marshal.SizeOf(typeof(TOut));
            IntPtr block = Marshal.AllocCoTaskMem(size * items.Length);
            for (int i = 0; i < items.Length; i++)
                Marshal.StructureToPtr(convert(items[i]), new IntPtr(block.ToInt64() + (long)i * size), false);
            return block;
        }

        /// <summary>
        /// Reads count structs from a block; a zero pointer or a count of zero or less yields an
        /// empty array, never null, so callers can read Length directly.
        /// </summary>
        static TOut[] FromArray<TIn, TOut>(IntPtr block, int count, Converter<TIn, TOut> convert) where TIn : struct
        {
            if (block == IntPtr.Zero || count <= 0)
                return new TOut[0];
            int size = Marshal.SizeOf(typeof(TIn));
            TOut[] items = new TOut[count];
            for (int i = 0; i < count; i++)
                items[i] = convert((TIn)Marshal.PtrToStructure(new IntPtr(block.ToInt64() + (long)i * size), typeof(TIn)));
            return items;
        }

        /// <summary>
        /// Releases what each element owns and then the block itself; a zero pointer is skipped,
        /// which covers arrays that ToArray produced from null or empty input.
        /// </summary>
        static void FreeArray<TIn>(IntPtr block, int count, Action<TIn> free) where TIn : struct
        {
            if (block == IntPtr.Zero)
                return;
            int size = Marshal.SizeOf(typeof(TIn));
            for (int i = 0; i < count; i++)
                free((TIn)Marshal.PtrToStructure(new IntPtr(block.ToInt64() + (long)i * size), typeof(TIn)));
            Marshal.FreeCoTaskMem(block);
        }

        static IntPtr ToString(string value)
        {
            // A null string maps to a zero pointer, and FromString maps zero back to null, so a
            // null name survives a round trip.
            return value == null ? IntPtr.Zero : Marshal.StringToCoTaskMemUni(value);
        }

        static string FromString(IntPtr value)
        {
            return value == IntPtr.Zero ? null : Marshal.PtrToStringUni(value);
        }

        static void FreeString(IntPtr value)
        {
            // Zero pointers are skipped, so a struct built from a null object can be freed without
            // any special case.
            if (value != IntPtr.Zero)
                Marshal.FreeCoTaskMem(value);
        }

        /// <summary>
        /// A null object yields an all-zero struct, which reads back as a disabled policy with zero
        /// values rather than as null; every ToNative overload here follows the same rule.
        /// </summary>
        internal static NativePolicyDeleteBackups ToNative(PolicyDeleteBackups value)
        {
            NativePolicyDeleteBackups native = new NativePolicyDeleteBackups();
            if (value != null)
            {
                native.Enabled = value.Enabled ? 1 : 0;
                native.TriggerAtPercentOfReserveFull = value.TriggerAtPercentOfReserveFull;
                native.NumOfRecentBackupsToRetain = value.NumOfRecentBackupsToRetain;
            }
            return native;
        }

        internal static PolicyDeleteBackups FromNative(NativePolicyDeleteBackups native)
        {
            // Always returns a new object, even for an all-zero struct, so a managed tree rebuilt
            // here never has null policy members.
            PolicyDeleteBackups value = new PolicyDeleteBackups();
            value.Enabled = native.Enabled != 0;
            value.TriggerAtPercentOfReserveFull = native.TriggerAtPercentOfReserveFull;
            value.NumOfRecentBackupsToRetain = native.NumOfRecentBackupsToRetain;
            return value;
        }

        internal static NativePolicyDisableDatabases ToNative(PolicyDisableDatabases value)
        {
            NativePolicyDisableDatabases native = new NativePolicyDisableDatabases();
            if (value != null)
            {
                native.Enabled = value.Enabled ? 1 : 0;
                native.TriggerAtPercentOfReserveFull = value.TriggerAtPercentOfReserveFull;
                native.Action = value.Action;
            }
            return native;
        }

        internal static PolicyDisableDatabases FromNative(NativePolicyDisableDatabases native)
        {
            PolicyDisableDatabases value = new PolicyDisableDatabases();
            value.Enabled = native.Enabled != 0;
            value.TriggerAtPercentOfReserveFull = native.TriggerAtPercentOfReserveFull;
            value.Action = native.Action;
            return value;
        }

        internal static NativePolicyVolumeAutoGrow ToNative(PolicyVolumeAutoGrow value)
        {
            NativePolicyVolumeAutoGrow native = new NativePolicyVolumeAutoGrow();
            if (value != null)
            {
                native.Enabled = value.Enabled ? 1 : 0;
                native.IncrementSize = value.IncrementSize;
                native.MaximumSize = value.MaximumSize;
            }
            return native;
        }

        internal static PolicyVolumeAutoGrow FromNative(NativePolicyVolumeAutoGrow native)
        {
            PolicyVolumeAutoGrow value = new PolicyVolumeAutoGrow();
            value.Enabled = native.Enabled != 0;
            value.IncrementSize = native.IncrementSize;
            value.MaximumSize = native.MaximumSize;
            return value;
        }

        /// <summary>
        /// The three sub-policies are plain value structs with no pointers, so they have no Free
        /// overload and need no cleanup.
        /// </summary>
        internal static NativeFractSpacePolicies ToNative(FractSpacePolicies value)
        {
            NativeFractSpacePolicies native = new NativeFractSpacePolicies();
            if (value != null)
            {
                native.PolicyDeleteBackups = ToNative(value.PolicyDeleteBackups);
                native.PolicyDisableDatabases = ToNative(value.PolicyDisableDatabases);
                native.PolicyVolumeAutoGrow = ToNative(value.PolicyVolumeAutoGrow);
            }
            return native;
        }

        internal static FractSpacePolicies FromNative(NativeFractSpacePolicies native)
        {
            FractSpacePolicies value = new FractSpacePolicies();
            value.PolicyDeleteBackups = FromNative(native.PolicyDeleteBackups);
            value.PolicyDisableDatabases = FromNative(native.PolicyDisableDatabases);
            value.PolicyVolumeAutoGrow = FromNative(native.PolicyVolumeAutoGrow);
            return value;
        }

        internal static NativeMpPolicy ToNative(MpPolicy value)
        {
            NativeMpPolicy native = new NativeMpPolicy();
            if (value != null)
            {
                // MpName gets a fresh block that Free(NativeMpPolicy) must later release.
                native.MpName = ToString(value.MpName);
                native.Status = value.Status;
            }
            return native;
        }

        internal static MpPolicy FromNative(NativeMpPolicy native)
        {
            MpPolicy value = new MpPolicy();
            value.MpName = FromString(native.MpName);
            value.Status = native.Status;
            return value;
        }

        internal static void Free(NativeMpPolicy native)
        {
            FreeString(native.MpName);
        }

        internal static NativeLunPolicy ToNative(LunPolicy value)
        {
            NativeLunPolicy native = new NativeLunPolicy();
            if (value != null)
            {
                native.LunName = ToString(value.LunName);
                native.LunSerialNumber = ToString(value.LunSerialNumber);
                native.Status = value.Status;
                // The count comes from the array length, so an empty MountPoints gives count 0
                // alongside the zero pointer that ToArray returns for it.
                native.cMountPoints = value.MountPoints == null ? 0 : value.MountPoints.Length;
                // The explicit type arguments bind ToNative(MpPolicy), and each mount point is
                // converted, with its own name block, as it is written into the array.
                native.MountPoints = ToArray<MpPolicy, NativeMpPolicy>(value.MountPoints, ToNative);
            }
            return native;
        }

        internal static LunPolicy FromNative(NativeLunPolicy native)
        {
            LunPolicy value = new LunPolicy();
            value.LunName = FromString(native.LunName);
            value.LunSerialNumber = FromString(native.LunSerialNumber);
            value.Status = native.Status;
            // If the pointer is zero while cMountPoints is, for example, 3, FromArray yields an
            // empty array and cMountPoints below becomes 0, so the managed count always matches
            // the array.
            value.MountPoints = FromArray<NativeMpPolicy, MpPolicy>(native.MountPoints, native.cMountPoints, FromNative);
            value.cMountPoints = value.MountPoints.Length;
            return value;
        }

        /// <summary>
        /// Frees depth-first: both strings, then each mount point's name through
        /// Free(NativeMpPolicy), and only then the mount point array block.
        /// </summary>
        internal static void Free(NativeLunPolicy native)
        {
            FreeString(native.LunName);
            FreeString(native.LunSerialNumber);
            FreeArray<NativeMpPolicy>(native.MountPoints, native.cMountPoints, Free);
        }

        internal static NativeVolumePolicy ToNative(VolumePolicy value)
        {
            NativeVolumePolicy native = new NativeVolumePolicy();
            if (value != null)
            {
                native.VolumeName = ToString(value.VolumeName);
                native.Status = value.Status;
                native.FractionalReserveEnabled = value.FractionalReserveEnabled ? 1 : 0;
                native.FractionalReservePercent = value.FractionalReservePercent;
                native.SnapShotAutoDeleteOn = value.SnapShotAutoDeleteOn ? 1 : 0;
                native.ReserveUsedBytes = value.ReserveUsedBytes;
                native.ReserveAvailableBytes = value.ReserveAvailableBytes;
                native.ReserveAvailablePercent = value.ReserveAvailablePercent;
                native.Policies = ToNative(value.Policies);
                native.cLuns = value.Luns == null ? 0 : value.Luns.Length;
                // Each LUN converted here allocates its own strings and mount point array, so one
                // volume can own many nested blocks.
                native.Luns = ToArray<LunPolicy, NativeLunPolicy>(value.Luns, ToNative);
            }
            return native;
        }

        internal static VolumePolicy FromNative(NativeVolumePolicy native)
        {
            VolumePolicy value = new VolumePolicy();
            value.VolumeName = FromString(native.VolumeName);
            value.Status = native.Status;
            value.FractionalReserveEnabled = native.FractionalReserveEnabled != 0;
            value.FractionalReservePercent = native.FractionalReservePercent;
            value.SnapShotAutoDeleteOn = native.SnapShotAutoDeleteOn != 0;
            value.ReserveUsedBytes = native.ReserveUsedBytes;
            value.ReserveAvailableBytes = native.ReserveAvailableBytes;
            value.ReserveAvailablePercent = native.ReserveAvailablePercent;
            value.Policies = FromNative(native.Policies);
            // Recurses through FromNative(NativeLunPolicy), which in turn reads each LUN's mount
            // points, so the whole subtree is copied into managed objects.
            value.Luns = FromArray<NativeLunPolicy, LunPolicy>(native.Luns, native.cLuns, FromNative);
            value.cLuns = value.Luns.Length;
            return value;
        }

        /// <summary>
        /// Releases the name and then, through FreeArray, each LUN's strings and mount point array
        /// before the LUN array block itself.
        /// </summary>
        internal static void Free(NativeVolumePolicy native)
        {
            FreeString(native.VolumeName);
            FreeArray<NativeLunPolicy>(native.Luns, native.cLuns, Free);
        }

        internal static NativeFilerPolicy ToNative(FilerPolicy value)
        {
            NativeFilerPolicy native = new NativeFilerPolicy();
            if (value != null)
            {
                native.FilerName = ToString(value.FilerName);
                native.Status = value.Status;
                native.cVolumes = value.Volumes == null ? 0 : value.Volumes.Length;
                // Converting the volumes allocates every LUN and mount point beneath them as well.
                native.Volumes = ToArray<VolumePolicy, NativeVolumePolicy>(value.Volumes, ToNative);
            }
            return native;
        }

        internal static FilerPolicy FromNative(NativeFilerPolicy native)
        {
            FilerPolicy value = new FilerPolicy();
            value.FilerName = FromString(native.FilerName);
            value.Status = native.Status;
            value.Volumes = FromArray<NativeVolumePolicy, VolumePolicy>(native.Volumes, native.cVolumes, FromNative);
            value.cVolumes = value.Volumes.Length;
            return value;
        }

        /// <summary>
        /// Frees the whole filer subtree: its name, then each volume, each LUN and each mount
        /// point, with the innermost blocks released first.
        /// </summary>
        internal static void Free(NativeFilerPolicy native)
        {
            FreeString(native.FilerName);
            FreeArray<NativeVolumePolicy>(native.Volumes, native.cVolumes, Free);
        }

        /// <summary>
        /// Top of the tree: one call here allocates every string and array below the settings, and
        /// one Free call on the result releases all of them.
        /// </summary>
        internal static NativeFractSpacePolicySettings ToNative(FractSpacePolicySettings value)
        {
            NativeFractSpacePolicySettings native = new NativeFractSpacePolicySettings();
            if (value != null)
            {
                native.DefaultPolicies = ToNative(value.DefaultPolicies);
                native.cFilers = value.Filers == null ? 0 : value.Filers.Length;
                native.Filers = ToArray<FilerPolicy, NativeFilerPolicy>(value.Filers, ToNative);
            }
            return native;
        }

        internal static FractSpacePolicySettings FromNative(NativeFractSpacePolicySettings native)
        {
            FractSpacePolicySettings value = new FractSpacePolicySettings();
            value.DefaultPolicies = FromNative(native.DefaultPolicies);
            value.Filers = FromArray<NativeFilerPolicy, FilerPolicy>(native.Filers, native.cFilers, FromNative);
            value.cFilers = value.Filers.Length;
            return value;
        }

        /// <summary>
        /// DefaultPolicies is inline and owns nothing, so only the filer array needs releasing.
        /// </summary>
        internal static void Free(NativeFractSpacePolicySettings native)
        {
            FreeArray<NativeFilerPolicy>(native.Filers, native.cFilers, Free);
        }
    }

    internal partial class PolicyDeleteBackupsMarshaler
    {
        public virtual IntPtr MarshalManagedToNative(Object ManagedObj)
        {
            // A null object becomes a zero pointer; otherwise the converted struct is copied into
            // a new block that the caller releases with FreeCoTaskMem.
            return ManagedObj == null ? IntPtr.Zero : FsrNative.ToBlock(FsrNative.ToNative((PolicyDeleteBackups)ManagedObj));
        }
        public virtual Object MarshalNativeToManaged(IntPtr pNativeData)
        {
            // A zero pointer maps back to null, so null survives a round trip through this
            // marshaler.
            return pNativeData == IntPtr.Zero ? null : FsrNative.FromNative(FsrNative.FromBlock<NativePolicyDeleteBackups>(pNativeData));
        }
    }

    internal partial class PolicyDisableDatabasesMarshaler
    {
        public virtual IntPtr MarshalManagedToNative(Object ManagedObj)
        {
            return ManagedObj == null ? IntPtr.Zero : FsrNative.ToBlock(FsrNative.ToNative((PolicyDisableDatabases)ManagedObj));
        }
        public virtual Object MarshalNativeToManaged(IntPtr pNativeData)
        {
            return pNativeData == IntPtr.Zero ? null : FsrNative.FromNative(FsrNative.FromBlock<NativePolicyDisableDatabases>(pNativeData));
        }
    }

    internal partial class PolicyVolumeAutoGrowMarshaler
    {
        public virtual IntPtr MarshalManagedToNative(Object ManagedObj)
        {
            return ManagedObj == null ? IntPtr.Zero : FsrNative.ToBlock(FsrNative.ToNative((PolicyVolumeAutoGrow)ManagedObj));
        }
        public virtual Object MarshalNativeToManaged(IntPtr pNativeData)
        {
            return pNativeData == IntPtr.Zero ? null : FsrNative.FromNative(FsrNative.FromBlock<NativePolicyVolumeAutoGrow>(pNativeData));
        }
    }

    internal partial class FractSpacePoliciesMarshaler
    {
        public virtual IntPtr MarshalManagedToNative(Object ManagedObj)
        {
            return ManagedObj == null ? IntPtr.Zero : FsrNative.ToBlock(FsrNative.ToNative((FractSpacePolicies)ManagedObj));
        }
        public virtual Object MarshalNativeToManaged(IntPtr pNativeData)
        {
            return pNativeData == IntPtr.Zero ? null : FsrNative.FromNative(FsrNative.FromBlock<NativeFractSpacePolicies>(pNativeData));
        }
    }

    internal partial class MpPolicyMarshaler
    {
        public virtual IntPtr MarshalManagedToNative(Object ManagedObj)
        {
            // The block returned here holds a pointer to a separately allocated name, so
            // CleanUpNativeData rather than a bare FreeCoTaskMem must release it.
            return ManagedObj == null ? IntPtr.Zero : FsrNative.ToBlock(FsrNative.ToNative((MpPolicy)ManagedObj));
        }
        public virtual Object MarshalNativeToManaged(IntPtr pNativeData)
        {
            return pNativeData == IntPtr.Zero ? null : FsrNative.FromNative(FsrNative.FromBlock<NativeMpPolicy>(pNativeData));
        }
        // Frees the strings the block points to, then the block.
        public virtual void CleanUpNativeData(IntPtr pNativeData)
        {
            // A zero pointer came from a null object and owns nothing.
            if (pNativeData == IntPtr.Zero)
                return;
            // The struct is read and its nested memory freed while the block is still valid; the
            // block is freed last.
            FsrNative.Free(FsrNative.FromBlock<NativeMpPolicy>(pNativeData));
            Marshal.FreeCoTaskMem(pNativeData);
        }
    }

    internal partial class LunPolicyMarshaler
    {
        public virtual IntPtr MarshalManagedToNative(Object ManagedObj)
        {
            return ManagedObj == null ? IntPtr.Zero : FsrNative.ToBlock(FsrNative.ToNative((LunPolicy)ManagedObj));
        }
        public virtual Object MarshalNativeToManaged(IntPtr pNativeData)
        {
            return pNativeData == IntPtr.Zero ? null : FsrNative.FromNative(FsrNative.FromBlock<NativeLunPolicy>(pNativeData));
        }
        // Frees the strings and mount point array the block points to, then the block.
        public virtual void CleanUpNativeData(IntPtr pNativeData)
        {
            if (pNativeData == IntPtr.Zero)
                return;
            // Releases both strings and every mount point name, then the mount point array, before
            // the LUN block below.
            FsrNative.Free(FsrNative.FromBlock<NativeLunPolicy>(pNativeData));
            Marshal.FreeCoTaskMem(pNativeData);
        }
    }

    internal partial class VolumePolicyMarshaler
    {
        public virtual IntPtr MarshalManagedToNative(Object ManagedObj)
        {
            return ManagedObj == null ? IntPtr.Zero : FsrNative.ToBlock(FsrNative.ToNative((VolumePolicy)ManagedObj));
        }
        public virtual Object MarshalNativeToManaged(IntPtr pNativeData)
        {
            return pNativeData == IntPtr.Zero ? null : FsrNative.FromNative(FsrNative.FromBlock<NativeVolumePolicy>(pNativeData));
        }
        // Frees the name and LUN array the block points to, then the block.
        public virtual void CleanUpNativeData(IntPtr pNativeData)
        {
            if (pNativeData == IntPtr.Zero)
                return;
            // Walks the LUNs and their mount points through the Free overloads before the volume
            // block is released.
            FsrNative.Free(FsrNative.FromBlock<NativeVolumePolicy>(pNativeData));
            Marshal.FreeCoTaskMem(pNativeData);
        }
    }

    internal partial class FilerPolicyMarshaler
    {
        public virtual IntPtr MarshalManagedToNative(Object ManagedObj)
        {
            return ManagedObj == null ? IntPtr.Zero : FsrNative.ToBlock(FsrNative.ToNative((FilerPolicy)ManagedObj));
        }
        public virtual Object MarshalNativeToManaged(IntPtr pNativeData)
        {
            return pNativeData == IntPtr.Zero ? null : FsrNative.FromNative(FsrNative.FromBlock<NativeFilerPolicy>(pNativeData));
        }
        // Frees the name and volume array the block points to, then the block.
        public virtual void CleanUpNativeData(IntPtr pNativeData)
        {
            if (pNativeData == IntPtr.Zero)
                return;
            // Frees the whole volume subtree under this filer before the filer block is released.
            FsrNative.Free(FsrNative.FromBlock<NativeFilerPolicy>(pNativeData));
            Marshal.FreeCoTaskMem(pNativeData);
        }
    }

    internal partial class FractSpacePolicySettingsMarshaler
    {
        public virtual IntPtr MarshalManagedToNative(Object ManagedObj)
        {
            return ManagedObj == null ? IntPtr.Zero : FsrNative.ToBlock(FsrNative.ToNative((FractSpacePolicySettings)ManagedObj));
        }
        public virtual Object MarshalNativeToManaged(IntPtr pNativeData)
        {
            return pNativeData == IntPtr.Zero ? null : FsrNative.FromNative(FsrNative.FromBlock<NativeFractSpacePolicySettings>(pNativeData));
        }
        // Frees the filer array the block points to, then the block.
        public virtual void CleanUpNativeData(IntPtr pNativeData)
        {
            if (pNativeData == IntPtr.Zero)
                return;
            // The settings block is read once, and every filer, volume, LUN and mount point
            // beneath it is freed before the top block.
            FsrNative.Free(FsrNative.FromBlock<NativeFractSpacePolicySettings>(pNativeData));
            Marshal.FreeCoTaskMem(pNativeData);
        }
    }
}
