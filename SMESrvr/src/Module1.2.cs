/*
 * Thin static helpers that wrap a raw 64-bit pointer stored at the start of each wrapper struct,
 * mostly for COM cluster interfaces. The constructors store the pointer and may call a per-type
 * helper. The accessors raise a COM error through _com_issue_error when the stored pointer is
 * zero. Other helpers manage raw element ranges for container types, convert times and date spans,
 * and write a wide-string registry value. Many methods only choose an iterator tag and forward to
 * a worker, so the tag type decides which overload runs.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ATL;
using Microsoft.VisualC;
using GalviVio;

internal partial class Module1
{
	internal static unsafe void pbs(uint* _First, uint* _Last, std.us* _Al)
	{
	}

	/// <summary>
	/// Reinterprets _this as the std.us allocator expected by pdo and returns pdo's result
	/// unchanged, so the caller gets back whatever end position pdo reports.
	/// </summary>
	internal static unsafe uint* pbt(std.up* _this, uint* _First, uint* _Last, uint* _Ptr)
	{
		return Module1.pdo(_First, _Last, _Ptr, (std.us*)_this);
	}

	/// <summary>
	/// Forwards the range and the value pointer to pcp; nothing is checked here, so an empty or
	/// reversed range is left to pcp.
	/// </summary>
	internal static unsafe void pbu(uint* _First, uint* _Last, uint* _Val)
	{
		Module1.pcp(_First, _Last, _Val);
	}

	/// <summary>
	/// Returns an empty tag value; only its type matters, because callers use it to pick the
	/// scalar-pointer overloads such as pcd and pcf.
	/// </summary>
	internal static unsafe std._Scalar_ptr_iterator_tag pcc(_Snapsvc_stats2*** _It1, _Snapsvc_stats2*** _It2)
	{
		return default(std._Scalar_ptr_iterator_tag);
	}

	/// <summary>
	/// Fills _Count elements starting at _First through pcy; the allocator and the two tag
	/// arguments only steer overload choice and are never read.
	/// </summary>
	internal static unsafe void pcd(_Snapsvc_stats2** _First, ulong _Count, _Snapsvc_stats2** _Val, std.uq* __unnamed003, std._Scalar_ptr_iterator_tag __unnamed004, std._Range_checked_iterator_tag __unnamed005)
	{
		Module1.pcy(_First, _Count, _Val);
	}

	internal static unsafe std._Scalar_ptr_iterator_tag pce(uint** _It1, uint** _It2)
	{
		return default(std._Scalar_ptr_iterator_tag);
	}

	/// <summary>
	/// Same as pcd but for uint elements, forwarding to pcz.
	/// </summary>
	internal static unsafe void pcf(uint* _First, ulong _Count, uint* _Val, std.us* __unnamed003, std._Scalar_ptr_iterator_tag __unnamed004, std._Range_checked_iterator_tag __unnamed005)
	{
		Module1.pcz(_First, _Count, _Val);
	}

	internal static unsafe void pbn(_Snapsvc_stats2** _First, _Snapsvc_stats2** _Last, std.uq* _Al, std._Scalar_ptr_iterator_tag __unnamed003)
	{
	}

	/// <summary>
	/// Copies the range [_First, _Last) to _Dest through pdn and returns pdn's result, typically
	/// the position just past the last element written.
	/// </summary>
	internal static unsafe _Snapsvc_stats2** pcg(_Snapsvc_stats2** _First, _Snapsvc_stats2** _Last, _Snapsvc_stats2** _Dest, std.uq* _Al)
	{
		return Module1.pdn(_First, _Last, _Dest, _Al);
	}

	/// <summary>
	/// Unwraps the iterator by reading the 64-bit value stored at _It and returning it as the
	/// element pointer.
	/// </summary>
	internal static unsafe _Snapsvc_stats2** pci(_Snapsvc_stats2*** _It)
	{
		return (_Snapsvc_stats2**)(*(long*)_It);
	}

	/// <summary>
	/// Returns the caller's tag pointer unchanged; the two iterator arguments exist only so the
	/// overload matches pointer iterators.
	/// </summary>
	internal static unsafe std.random_access_iterator_tag* pck(std.random_access_iterator_tag* _Tag, _Snapsvc_stats2*** _It1, _Snapsvc_stats2*** _It2)
	{
		return _Tag;
	}

	/// <summary>
	/// The returned tag tells callers to copy rather than move elements for this pointer type.
	/// </summary>
	internal static unsafe std._Undefined_move_tag pcl(_Snapsvc_stats2*** _It)
	{
		return default(std._Undefined_move_tag);
	}

	internal static unsafe void pbs(uint* _First, uint* _Last, std.us* _Al, std._Scalar_ptr_iterator_tag __unnamed003)
	{
	}

	/// <summary>
	/// Same forwarding as pbt, but the allocator pointer is already typed, so no cast is needed.
	/// </summary>
	internal static unsafe uint* pcn(uint* _First, uint* _Last, uint* _Dest, std.us* _Al)
	{
		return Module1.pdo(_First, _Last, _Dest, _Al);
	}

	/// <summary>
	/// Reads the 64-bit value at _It as a uint pointer; no validation is done, so _It must point at
	/// readable memory.
	/// </summary>
	internal static unsafe uint* pco(uint** _It)
	{
		return (uint*)(*(long*)_It);
	}

	internal static unsafe std.random_access_iterator_tag* pcq(std.random_access_iterator_tag* _Tag, uint** _It1, uint** _It2)
	{
		return _Tag;
	}

	internal static unsafe std._Undefined_move_tag pcr(uint** _It)
	{
		return default(std._Undefined_move_tag);
	}

	/// <summary>
	/// Returns true whatever the two arguments hold, so any two std.ey values compare as equal.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool pct(std.ey* _Left, std.ey* _Right)
	{
		return true;
	}

	/// <summary>
	/// Swaps the two node pointers through a temporary copy of the left value; the swap is needed
	/// in this order because the left value is overwritten before it is stored on the right.
	/// </summary>
	internal static unsafe void pcu(std.fd._Node** _Left, std.fd._Node** _Right)
	{
		std.fd._Node* node = (std.fd._Node*)(*(long*)_Left);
		*(long*)_Left = *(long*)_Right;
		*(long*)_Right = (long)node;
	}

	/// <summary>
	/// Swaps two 64-bit unsigned values the same way as pcu: keep the left value, copy the right
	/// into the left, then store the kept value on the right.
	/// </summary>
	internal static unsafe void pcv(ulong* _Left, ulong* _Right)
	{
		ulong value = (ulong)(*(long*)_Left);
		*(long*)_Left = *(long*)_Right;
		*(long*)_Right = (long)value;
	}

	/// <summary>
	/// Builds a forward_iterator_tag so the insert of [_First, _Last) at _Where resolves to pdf's
	/// forward-iterator version.
	/// </summary>
	internal static unsafe void pcw(std.cx* _this, std.cx.cz _Where, std.cx.cz _First, std.cx.cz _Last)
	{
		std.forward_iterator_tag tag = default(std.forward_iterator_tag);
		Module1.pdf(_this, _Where, _First, _Last, tag);
	}

	/// <summary>
	/// Dispatches to pdg with a bidirectional tag; the tag value itself is empty.
	/// </summary>
	internal static unsafe void pcx(std.cx.cz _First, std.cx.cz _Last, ulong* _Off)
	{
		std.bidirectional_iterator_tag tag = default(std.bidirectional_iterator_tag);
		Module1.pdg(_First, _Last, _Off, tag);
	}

	/// <summary>
	/// Ignores the move and range-check tags and copies through pdn, so with an undefined move tag
	/// elements are copied exactly as pcg does.
	/// </summary>
	internal static unsafe _Snapsvc_stats2** pda(_Snapsvc_stats2** _First, _Snapsvc_stats2** _Last, _Snapsvc_stats2** _Dest, std.uq* _Al, std._Undefined_move_tag __unnamed004, std._Range_checked_iterator_tag __unnamed005)
	{
		return Module1.pdn(_First, _Last, _Dest, _Al);
	}

	/// <summary>
	/// Same unwrap as the one-argument pci; the extra tag only selects this overload.
	/// </summary>
	internal static unsafe _Snapsvc_stats2** pci(_Snapsvc_stats2*** _It, std._Unchanged_checked_iterator_base_type_tag __unnamed001)
	{
		return (_Snapsvc_stats2**)(*(long*)_It);
	}

	/// <summary>
	/// Tagged form of pcn; both tags are ignored and pdo does the work.
	/// </summary>
	internal static unsafe uint* pdc(uint* _First, uint* _Last, uint* _Dest, std.us* _Al, std._Undefined_move_tag __unnamed004, std._Range_checked_iterator_tag __unnamed005)
	{
		return Module1.pdo(_First, _Last, _Dest, _Al);
	}

	internal static unsafe uint* pco(uint** _It, std._Unchanged_checked_iterator_base_type_tag __unnamed001)
	{
		return (uint*)(*(long*)_It);
	}

	/// <summary>
	/// Returns the supplied tag pointer; with pde the list iterator type is reported as
	/// bidirectional.
	/// </summary>
	internal static unsafe std.bidirectional_iterator_tag* pde(std.bidirectional_iterator_tag* _Tag, std.cx.cz* _It)
	{
		return _Tag;
	}

	/// <summary>
	/// Reinterprets the cz iterator as its cy base, lets pdi update it in place, then returns the
	/// same pointer so calls can be chained.
	/// </summary>
	internal static unsafe std.cx.cz* pdh(std.cx.cz* _this)
	{
		Module1.pdi((std.cx.cy*)_this);
		return _this;
	}

	internal static unsafe std.random_access_iterator_tag* pdj(std.random_access_iterator_tag* _Tag, _Snapsvc_stats2*** _It)
	{
		return _Tag;
	}

	internal static unsafe std.random_access_iterator_tag* pdl(std.random_access_iterator_tag* _Tag, uint** _It)
	{
		return _Tag;
	}

	/// <summary>
	/// Always reports success (0) without touching the object.
	/// </summary>
	internal static unsafe int pea(CSmeInitial* _this)
	{
		return 0;
	}

	/// <summary>
	/// Float overload that delegates to modff: the return value is the fractional part of _X and
	/// the integral part is written to *_Y, both keeping the sign of _X.
	/// </summary>
	internal static unsafe float modf(float _X, float* _Y)
	{
		return Module1.modff(_X, _Y);
	}

	/// <summary>
	/// Clears the stored pointer before calling pgb, so a failed creation leaves it zero. Any
	/// negative HRESULT other than -2147467262 is raised through _com_issue_error. That one code is
	/// let through silently, leaving a null wrapper the caller must check.
	/// </summary>
	internal unsafe static vq* pfy(vq* _this, _GUID* clsid, IUnknown* pOuter, uint dwClsContext)
	{
		*(long*)_this = 0L;
		int hr = Module1.pgb(_this, clsid, pOuter, dwClsContext);
		if (hr < 0 && hr != -2147467262)
		{
			Module1._com_issue_error(hr);
		}
		return _this;
	}

	internal static unsafe void pfz(vq* _this)
	{
		Module1.pgc(_this);
	}

	/// <summary>
	/// Guarded access: a zero pointer raises -2147467261 instead of returning null, so callers
	/// never get a null interface from here.
	/// </summary>
	internal static unsafe IElsatraSmtpClient* pga(vq* _this)
	{
		if (*(long*)_this == 0L)
		{
			Module1._com_issue_error(-2147467261);
		}
		return (IElsatraSmtpClient*)(*(long*)_this);
	}

	/// <summary>
	/// Throws through nij when pszValue is null, since lstrlenW needs a string. The byte count
	/// covers the terminator: for "abc", (3 + 1) * 2 = 8 bytes. The first 8 bytes of the CRegKey
	/// are passed as the key handle, so the key must already be open.
	/// </summary>
	internal unsafe static int pgf(CRegKey* _this, ushort* pszValueName, ushort* pszValue, uint dwType)
	{
		if (pszValue == null)
		{
			Module1.nij(-2147467259);
		}
		return Module1.RegSetValueExW(*(long*)_this, pszValueName, 0U, dwType, (byte*)pszValue, (uint)((Module1.lstrlenW(pszValue) + 1) * 2L));
	}

	/// <summary>
	/// Wraps _time64: it returns the current time in seconds and also stores it in *_Time when
	/// _Time is non-null.
	/// </summary>
	internal static unsafe long pgj(long* _Time)
	{
		return Module1._time64(_Time);
	}

	/// <summary>
	/// Returns whatever nng produces for the iterator; phw reuses this through a cast.
	/// </summary>
	internal static unsafe std.de* phc(std.cx.cy* _this)
	{
		return Module1.nng(_this);
	}

	/// <summary>
	/// A cz iterator is treated as a cy iterator here, which relies on cy being laid out at the
	/// start of cz.
	/// </summary>
	internal static unsafe std.de* phw(std.cx.cz* _this)
	{
		return Module1.nng((std.cx.cy*)_this);
	}

	/// <summary>
	/// Always calls the wide-character Win32 function, so lpPathName must be a UTF-16 string.
	/// </summary>
	internal unsafe static int CreateDirectory(ushort* lpPathName, _SECURITY_ATTRIBUTES* lpSecurityAttributes)
	{
		return Module1.CreateDirectoryW(lpPathName, lpSecurityAttributes);
	}

	internal static unsafe long phz(long* _Time)
	{
		return Module1._time64(_Time);
	}

	/// <summary>
	/// Returns the fixed failure code -2147467259 without using any argument, so every call through
	/// this path fails.
	/// </summary>
	internal unsafe static int piq(CSmeRestoreBase* _this, ushort* wszServer, ushort* wszSGName, ushort* wszInfoFilePath)
	{
		return unchecked(-2147467259);
	}

	/// <summary>
	/// Constructor for a null literal: the pointer is cleared first, and any non-zero argument
	/// raises -2147467261, so only 0 is accepted.
	/// </summary>
	internal static unsafe el* pit(el* _this, int @null)
	{
		*(long*)_this = 0L;
		if (@null != 0)
		{
			Module1._com_issue_error(-2147467261);
		}
		return _this;
	}

	internal static unsafe void piu(el* _this)
	{
		Module1.piw(_this);
	}

	/// <summary>
	/// Guarded access like pga, for the resource group interface.
	/// </summary>
	internal static unsafe ISClusResGroup* piv(el* _this)
	{
		if (*(long*)_this == 0L)
		{
			Module1._com_issue_error(-2147467261);
		}
		return (ISClusResGroup*)(*(long*)_this);
	}

	/// <summary>
	/// Returns _Time1 minus _Time2 in seconds as a double; for example 100 and 40 give 60.0.
	/// </summary>
	internal static double pix(long _Time1, long _Time2)
	{
		return Module1._difftime64(_Time1, _Time2);
	}

	/// <summary>
	/// _mktime64 normalises out-of-range fields in *_Tm in place and returns -1 when the time
	/// cannot be represented.
	/// </summary>
	internal static unsafe long piy(tm* _Tm)
	{
		return Module1._mktime64(_Tm);
	}

	/// <summary>
	/// Passes 0 to pkn before handing the object back.
	/// </summary>
	internal static unsafe std.wa* pkc(std.wa* _this)
	{
		Module1.pkn(_this, 0UL);
		return _this;
	}

	internal static unsafe void pkd(std.wa* _this)
	{
		Module1.pko(_this);
	}

	internal static unsafe std.wd* pkr(std.wd* _this, std.wb* _Al)
	{
		return _this;
	}

	internal static unsafe std.wb* pks(std.wb* _this)
	{
		return _this;
	}

	[SpecialName]
	internal static unsafe std.wb* pks(std.wb* _this, std.wb* _Right)
	{
		return _this;
	}

	internal static unsafe ushort** pku(std.vz* _this)
	{
		return Module1.plf((std.we*)_this);
	}

	/// <summary>
	/// Returns a fixed cap of ulong.MaxValue / 8, that is 2^61 - 1; any larger count of 8-byte
	/// pointers would overflow a 64-bit byte size.
	/// </summary>
	internal static unsafe ulong pkw(std.wa* _this)
	{
		return 2305843009213693951UL;
	}

	internal static unsafe void pkx(std.wa* _this, ushort** _First, ushort** _Last)
	{
	}

	/// <summary>
	/// Frees the block with delete; the element count is accepted but not used.
	/// </summary>
	internal static unsafe void pla(std.wb* _this, ushort** _Ptr, ulong __unnamed001)
	{
		Module1.delete((void*)_Ptr);
	}

	/// <summary>
	/// Requests _Count elements from plq, passing 0 as its second argument.
	/// </summary>
	internal static unsafe ushort** plb(std.wb* _this, ulong _Count)
	{
		return Module1.plq(_Count, 0L);
	}

	/// <summary>
	/// Runs plh on the object viewed as std.we, then returns the original pointer so it can be used
	/// as a constructed iterator.
	/// </summary>
	internal static unsafe std.vz* plc(std.vz* _this, ushort** _Ptr, std._Container_base* _Pvector)
	{
		Module1.plh((std.we*)_this, _Ptr, _Pvector);
		return _this;
	}

	/// <summary>
	/// Moves the iterator by _Off through pli; a negative _Off moves it backwards.
	/// </summary>
	internal static unsafe std.vz* pld(std.vz* _this, long _Off)
	{
		Module1.pli((std.we*)_this, _Off);
		return _this;
	}

	/// <summary>
	/// Iterator difference: plj computes the distance from _Right to this iterator.
	/// </summary>
	internal static unsafe long ple(std.vz* _this, std.we* _Right)
	{
		return Module1.plj((std.we*)_this, _Right);
	}

	internal static unsafe ulong plg(std.wb* _this)
	{
		return 2305843009213693951UL;
	}

	/// <summary>
	/// Zeroes the first 8 bytes, the stored pointer, and returns the object.
	/// </summary>
	internal static unsafe std.wf* plk(std.wf* _this)
	{
		*(long*)_this = 0L;
		return _this;
	}

	/// <summary>
	/// Fills _Count slots with *_Val through plz; the allocator is not used.
	/// </summary>
	internal static unsafe void pll(ushort** _First, ulong _Count, ushort** _Val, std.wb* _Al)
	{
		Module1.plz(_First, _Count, _Val);
	}

	internal static unsafe void plm(ushort** _First, ushort** _Last, std.wb* _Al)
	{
	}

	/// <summary>
	/// Same pattern as pbt for wide-string pointer elements, using pme with _this cast to std.wb.
	/// </summary>
	internal static unsafe ushort** pln(std.wa* _this, ushort** _First, ushort** _Last, ushort** _Ptr)
	{
		return Module1.pme(_First, _Last, _Ptr, (std.wb*)_this);
	}

	internal static unsafe void plo(ushort** _First, ushort** _Last, ushort** _Val)
	{
		Module1.plv(_First, _Last, _Val);
	}

	internal static unsafe std._Scalar_ptr_iterator_tag plr(ushort*** _It1, ushort*** _It2)
	{
		return default(std._Scalar_ptr_iterator_tag);
	}

	/// <summary>
	/// Tagged form of pll; only plz runs.
	/// </summary>
	internal static unsafe void pls(ushort** _First, ulong _Count, ushort** _Val, std.wb* __unnamed003, std._Scalar_ptr_iterator_tag __unnamed004, std._Range_checked_iterator_tag __unnamed005)
	{
		Module1.plz(_First, _Count, _Val);
	}

	internal static unsafe void plm(ushort** _First, ushort** _Last, std.wb* _Al, std._Scalar_ptr_iterator_tag __unnamed003)
	{
	}

	internal static unsafe ushort** plt(ushort** _First, ushort** _Last, ushort** _Dest, std.wb* _Al)
	{
		return Module1.pme(_First, _Last, _Dest, _Al);
	}

	/// <summary>
	/// Reads the stored 64-bit value at _It and returns it as a ushort** element pointer.
	/// </summary>
	internal static unsafe ushort** plu(ushort*** _It)
	{
		return (ushort**)(*(long*)_It);
	}

	internal static unsafe std.random_access_iterator_tag* plw(std.random_access_iterator_tag* _Tag, ushort*** _It1, ushort*** _It2)
	{
		return _Tag;
	}

	/// <summary>
	/// Selects copy semantics for ushort* elements.
	/// </summary>
	internal static unsafe std._Undefined_move_tag plx(ushort*** _It)
	{
		return default(std._Undefined_move_tag);
	}

	/// <summary>
	/// Tagged copy; both tags are ignored and pme performs the copy.
	/// </summary>
	internal static unsafe ushort** pma(ushort** _First, ushort** _Last, ushort** _Dest, std.wb* _Al, std._Undefined_move_tag __unnamed004, std._Range_checked_iterator_tag __unnamed005)
	{
		return Module1.pme(_First, _Last, _Dest, _Al);
	}

	internal static unsafe ushort** plu(ushort*** _It, std._Unchanged_checked_iterator_base_type_tag __unnamed001)
	{
		return (ushort**)(*(long*)_It);
	}

	internal static unsafe std.random_access_iterator_tag* pmc(std.random_access_iterator_tag* _Tag, ushort*** _It)
	{
		return _Tag;
	}

	/// <summary>
	/// Returns the constant 120 regardless of state.
	/// </summary>
	internal static uint pmg()
	{
		return 120U;
	}

	/// <summary>
	/// Rounds cbDataLength up to a multiple of 4 and adds 8: 5 gives 8 + 8 = 16, 8 stays 8 + 8 =
	/// 16, and 0 gives 8.
	/// </summary>
	internal unsafe static uint pqs(CSmeServerCluster* _this, uint cbDataLength)
	{
		return (cbDataLength + 3U & 4294967292U) + 8U;
	}

	/// <summary>
	/// Stores pInterface without a null check, then calls ptc only when fAddRef is true; with
	/// fAddRef false the wrapper takes over the caller's reference as is.
	/// </summary>
	internal static unsafe dn* pqx(dn* _this, ISClusProperty* pInterface, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
	{
		*(long*)_this = (long)pInterface;
		if (fAddRef)
		{
			Module1.ptc(_this);
		}
		return _this;
	}

	internal static unsafe void pqy(dn* _this)
	{
		Module1.ptb(_this);
	}

	/// <summary>
	/// Zero pointer raises -2147467261; otherwise the stored interface is returned.
	/// </summary>
	internal static unsafe ISClusProperty* pqz(dn* _this)
	{
		if (*(long*)_this == 0L)
		{
			Module1._com_issue_error(-2147467261);
		}
		return (ISClusProperty*)(*(long*)_this);
	}

	/// <summary>
	/// Same store-then-optional-ptc pattern as pqx, with pte as the helper.
	/// </summary>
	internal static unsafe dp* pra(dp* _this, ISClusPartition* pInterface, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
	{
		*(long*)_this = (long)pInterface;
		if (fAddRef)
		{
			Module1.pte(_this);
		}
		return _this;
	}

	internal static unsafe void prb(dp* _this)
	{
		Module1.ptd(_this);
	}

	internal static unsafe ISClusPartition* prc(dp* _this)
	{
		if (*(long*)_this == 0L)
		{
			Module1._com_issue_error(-2147467261);
		}
		return (ISClusPartition*)(*(long*)_this);
	}

	/// <summary>
	/// Same store-and-optional-helper pattern; ptg runs only when fAddRef is true.
	/// </summary>
	internal static unsafe dr* prd(dr* _this, ISClusPartitions* pInterface, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
	{
		*(long*)_this = (long)pInterface;
		if (fAddRef)
		{
			Module1.ptg(_this);
		}
		return _this;
	}

	internal static unsafe void pre(dr* _this)
	{
		Module1.ptf(_this);
	}

	internal static unsafe ISClusPartitions* prf(dr* _this)
	{
		if (*(long*)_this == 0L)
		{
			Module1._com_issue_error(-2147467261);
		}
		return (ISClusPartitions*)(*(long*)_this);
	}

	/// <summary>
	/// Same pattern with ptj as the helper.
	/// </summary>
	internal static unsafe ds* prg(ds* _this, ISClusDisk* pInterface, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
	{
		*(long*)_this = (long)pInterface;
		if (fAddRef)
		{
			Module1.ptj(_this);
		}
		return _this;
	}

	internal static unsafe void prh(ds* _this)
	{
		Module1.pti(_this);
	}

	internal static unsafe ISClusDisk* pri(ds* _this)
	{
		if (*(long*)_this == 0L)
		{
			Module1._com_issue_error(-2147467261);
		}
		return (ISClusDisk*)(*(long*)_this);
	}

	/// <summary>
	/// Inverse of pth: returns true when the stored pointer is non-zero. Any non-zero argument
	/// still raises -2147467261 inside pth before the result is negated.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool prj(ds* _this, int @null)
	{
		return !Module1.pth(_this, @null);
	}

	/// <summary>
	/// Same creation flow as pfy: cleared first, and every failure except -2147467262 is raised.
	/// </summary>
	internal unsafe static dv* prk(dv* _this, _GUID* clsid, IUnknown* pOuter, uint dwClsContext)
	{
		*(long*)_this = 0L;
		int hr = Module1.ptk(_this, clsid, pOuter, dwClsContext);
		if (hr < 0 && hr != -2147467262)
		{
			Module1._com_issue_error(hr);
		}
		return _this;
	}

	internal static unsafe void prl(dv* _this)
	{
		Module1.ptl(_this);
	}

	internal static unsafe ISCluster* prm(dv* _this)
	{
		if (*(long*)_this == 0L)
		{
			Module1._com_issue_error(-2147467261);
		}
		return (ISCluster*)(*(long*)_this);
	}

	/// <summary>
	/// Same store-and-optional-helper pattern with pto.
	/// </summary>
	internal static unsafe dw* prn(dw* _this, ISClusProperties* pInterface, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
	{
		*(long*)_this = (long)pInterface;
		if (fAddRef)
		{
			Module1.pto(_this);
		}
		return _this;
	}

	internal static unsafe void pro(dw* _this)
	{
		Module1.ptn(_this);
	}

	internal static unsafe ISClusProperties* prp(dw* _this)
	{
		if (*(long*)_this == 0L)
		{
			Module1._com_issue_error(-2147467261);
		}
		return (ISClusProperties*)(*(long*)_this);
	}

	/// <summary>
	/// Null-literal constructor: clears the pointer and rejects any non-zero argument with
	/// -2147467261.
	/// </summary>
	internal static unsafe dy* prq(dy* _this, int @null)
	{
		*(long*)_this = 0L;
		if (@null != 0)
		{
			Module1._com_issue_error(-2147467261);
		}
		return _this;
	}

	/// <summary>
	/// Copy constructor: copies the raw pointer and always calls pts, the same helper the fAddRef
	/// overload calls only on request, so both wrappers share one interface.
	/// </summary>
	[SpecialName]
	internal static unsafe dy* prq(dy* _this, dy* cp)
	{
		*(long*)_this = *(long*)cp;
		Module1.pts(_this);
		return _this;
	}

	internal static unsafe dy* prq(dy* _this, ISClusResource* pInterface, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
	{
		*(long*)_this = (long)pInterface;
		if (fAddRef)
		{
			Module1.pts(_this);
		}
		return _this;
	}

	/// <summary>
	/// Assignment passes cp's raw pointer to ptp and returns ptp's result.
	/// </summary>
	internal static unsafe dy* prr(dy* _this, dy* cp)
	{
		return Module1.ptp(_this, *(long*)cp);
	}

	internal static unsafe void prs(dy* _this)
	{
		Module1.ptq(_this);
	}

	/// <summary>
	/// Unchecked access: returns the stored pointer even when zero, unlike pru, which raises an
	/// error.
	/// </summary>
	internal static unsafe ISClusResource* prt(dy* _this)
	{
		return (ISClusResource*)(*(long*)_this);
	}

	internal static unsafe ISClusResource* pru(dy* _this)
	{
		if (*(long*)_this == 0L)
		{
			Module1._com_issue_error(-2147467261);
		}
		return (ISClusResource*)(*(long*)_this);
	}

	/// <summary>
	/// Returns true only when a non-zero pointer is stored.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool prv(dy* _this)
	{
		bool result;
		if (*(long*)_this == 0L)
		{
			result = false;
		}
		else
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Same store-and-optional-helper pattern with ptu.
	/// </summary>
	internal static unsafe dz* prw(dz* _this, ISClusNodes* pInterface, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
	{
		*(long*)_this = (long)pInterface;
		if (fAddRef)
		{
			Module1.ptu(_this);
		}
		return _this;
	}

	internal static unsafe void prx(dz* _this)
	{
		Module1.ptt(_this);
	}

	internal static unsafe ISClusNodes* pry(dz* _this)
	{
		if (*(long*)_this == 0L)
		{
			Module1._com_issue_error(-2147467261);
		}
		return (ISClusNodes*)(*(long*)_this);
	}

	/// <summary>
	/// Non-null test, identical in logic to prv.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool prz(dz* _this)
	{
		bool result;
		if (*(long*)_this == 0L)
		{
			result = false;
		}
		else
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Same store-and-optional-helper pattern with ptw.
	/// </summary>
	internal static unsafe ec* psa(ec* _this, ISClusResTypes* pInterface, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
	{
		*(long*)_this = (long)pInterface;
		if (fAddRef)
		{
			Module1.ptw(_this);
		}
		return _this;
	}

	internal static unsafe void psb(ec* _this)
	{
		Module1.ptv(_this);
	}

	internal static unsafe ISClusResTypes* psc(ec* _this)
	{
		if (*(long*)_this == 0L)
		{
			Module1._com_issue_error(-2147467261);
		}
		return (ISClusResTypes*)(*(long*)_this);
	}

	/// <summary>
	/// Comparison with a null literal: a non-zero argument raises -2147467261; otherwise the result
	/// is true when the wrapper holds zero.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool psd(ec* _this, int @null)
	{
		if (@null != 0)
		{
			Module1._com_issue_error(-2147467261);
		}
		return *(long*)_this == 0L;
	}

	/// <summary>
	/// Copy constructor that always calls pty after copying the pointer.
	/// </summary>
	[SpecialName]
	internal static unsafe ej* pse(ej* _this, ej* cp)
	{
		*(long*)_this = *(long*)cp;
		Module1.pty(_this);
		return _this;
	}

	internal static unsafe ej* pse(ej* _this, ISClusResDependencies* pInterface, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
	{
		*(long*)_this = (long)pInterface;
		if (fAddRef)
		{
			Module1.pty(_this);
		}
		return _this;
	}

	internal static unsafe void psf(ej* _this)
	{
		Module1.ptx(_this);
	}

	internal static unsafe ISClusResDependencies* psg(ej* _this)
	{
		if (*(long*)_this == 0L)
		{
			Module1._com_issue_error(-2147467261);
		}
		return (ISClusResDependencies*)(*(long*)_this);
	}

	/// <summary>
	/// Copy constructor for el; pua runs after the copy, matching the fAddRef path below it.
	/// </summary>
	[SpecialName]
	internal static unsafe el* pit(el* _this, el* cp)
	{
		*(long*)_this = *(long*)cp;
		Module1.pua(_this);
		return _this;
	}

	internal static unsafe el* pit(el* _this, ISClusResGroup* pInterface, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
	{
		*(long*)_this = (long)pInterface;
		if (fAddRef)
		{
			Module1.pua(_this);
		}
		return _this;
	}

	/// <summary>
	/// Assigns from another wrapper by passing its raw 64-bit value to ptz.
	/// </summary>
	internal static unsafe el* psh(el* _this, el* cp)
	{
		return Module1.ptz(_this, *(long*)cp);
	}

	/// <summary>
	/// Assigning the null literal: a non-zero argument raises an error first, then ptz is called
	/// with 0.
	/// </summary>
	internal static unsafe el* psh(el* _this, int @null)
	{
		if (@null != 0)
		{
			Module1._com_issue_error(-2147467261);
		}
		return Module1.ptz(_this, 0L);
	}

	/// <summary>
	/// Same null comparison as psd, for el.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool psi(el* _this, int @null)
	{
		if (@null != 0)
		{
			Module1._com_issue_error(-2147467261);
		}
		return *(long*)_this == 0L;
	}

	/// <summary>
	/// Same store-and-optional-helper pattern with puc.
	/// </summary>
	internal static unsafe em* psj(em* _this, ISClusNode* pInterface, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
	{
		*(long*)_this = (long)pInterface;
		if (fAddRef)
		{
			Module1.puc(_this);
		}
		return _this;
	}

	internal static unsafe void psk(em* _this)
	{
		Module1.pub(_this);
	}

	internal static unsafe ISClusNode* psl(em* _this)
	{
		if (*(long*)_this == 0L)
		{
			Module1._com_issue_error(-2147467261);
		}
		return (ISClusNode*)(*(long*)_this);
	}

	/// <summary>
	/// Non-null test, identical in logic to prv.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool psm(em* _this)
	{
		bool result;
		if (*(long*)_this == 0L)
		{
			result = false;
		}
		else
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Same store-and-optional-helper pattern with pue.
	/// </summary>
	internal static unsafe en* psn(en* _this, ISClusRegistryKeys* pInterface, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
	{
		*(long*)_this = (long)pInterface;
		if (fAddRef)
		{
			Module1.pue(_this);
		}
		return _this;
	}

	internal static unsafe void pso(en* _this)
	{
		Module1.pud(_this);
	}

	internal static unsafe ISClusRegistryKeys* psp(en* _this)
	{
		if (*(long*)_this == 0L)
		{
			Module1._com_issue_error(-2147467261);
		}
		return (ISClusRegistryKeys*)(*(long*)_this);
	}

	/// <summary>
	/// Same store-and-optional-helper pattern with pug.
	/// </summary>
	internal static unsafe ep* psq(ep* _this, ISClusResType* pInterface, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
	{
		*(long*)_this = (long)pInterface;
		if (fAddRef)
		{
			Module1.pug(_this);
		}
		return _this;
	}

	internal static unsafe void psr(ep* _this)
	{
		Module1.puf(_this);
	}

	internal static unsafe ISClusResType* pss(ep* _this)
	{
		if (*(long*)_this == 0L)
		{
			Module1._com_issue_error(-2147467261);
		}
		return (ISClusResType*)(*(long*)_this);
	}

	/// <summary>
	/// Same null comparison as psd, for ep.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool pst(ep* _this, int @null)
	{
		if (@null != 0)
		{
			Module1._com_issue_error(-2147467261);
		}
		return *(long*)_this == 0L;
	}

	/// <summary>
	/// Same store-and-optional-helper pattern with pui.
	/// </summary>
	internal static unsafe eq* psu(eq* _this, ISClusResGroupResources* pInterface, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
	{
		*(long*)_this = (long)pInterface;
		if (fAddRef)
		{
			Module1.pui(_this);
		}
		return _this;
	}

	internal static unsafe void psv(eq* _this)
	{
		Module1.puh(_this);
	}

	internal static unsafe ISClusResGroupResources* psw(eq* _this)
	{
		if (*(long*)_this == 0L)
		{
			Module1._com_issue_error(-2147467261);
		}
		return (ISClusResGroupResources*)(*(long*)_this);
	}

	/// <summary>
	/// Same store-and-optional-helper pattern with puk.
	/// </summary>
	internal static unsafe et* psx(et* _this, ISClusResTypeResources* pInterface, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
	{
		*(long*)_this = (long)pInterface;
		if (fAddRef)
		{
			Module1.puk(_this);
		}
		return _this;
	}

	internal static unsafe void psy(et* _this)
	{
		Module1.puj(_this);
	}

	internal static unsafe ISClusResTypeResources* pta(et* _this)
	{
		if (*(long*)_this == 0L)
		{
			Module1._com_issue_error(-2147467261);
		}
		return (ISClusResTypeResources*)(*(long*)_this);
	}

	/// <summary>
	/// Null-literal comparison used by prj; it raises on any non-zero argument and returns true
	/// when the stored pointer is zero.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool pth(ds* _this, int @null)
	{
		if (@null != 0)
		{
			Module1._com_issue_error(-2147467261);
		}
		return *(long*)_this == 0L;
	}

	/// <summary>
	/// VariantInit marks the variant as empty without freeing anything, so it is only correct on
	/// fresh memory.
	/// </summary>
	internal unsafe static _variant_t* okq(_variant_t* _this)
	{
		Module1.VariantInit((tagVARIANT*)_this);
		return _this;
	}

	internal static double pup(long _Time1, long _Time2)
	{
		return Module1._difftime64(_Time1, _Time2);
	}

	internal static unsafe long puq(tm* _Tm)
	{
		return Module1._mktime64(_Tm);
	}

	/// <summary>
	/// Span is stored as days; the offset is half a second in days (offset × 86400 = 0.5), so
	/// truncation to int gives the nearest second. For 0.25 days: (0.25 + 0.0000058) × 86400 =
	/// 21600.5, which gives 21600. Negative spans get a negative offset so they round
	/// symmetrically.
	/// </summary>
	internal static unsafe double pus(COleDateTimeSpan* _this)
	{
		double span = *(double*)_this;
		double rounding;
		if (span < 0.0)
		{
			rounding = -5.787037037037037E-06;
		}
		else
		{
			rounding = 5.787037037037037E-06;
		}
		return (double)((int)((span + rounding) * 86400.0));
	}

	/// <summary>
	/// Converts the SYSTEMTIME through pyd, writing the resulting date double straight into the
	/// object, and returns pyd's status.
	/// </summary>
	internal static unsafe int puw(COleDateTime* _this, _SYSTEMTIME* systimeSrc)
	{
		return Module1.pyd(systimeSrc, (double*)_this);
	}

	/// <summary>
	/// Both dates are first turned into continuous values by puz, so the difference is correct
	/// across zero; the difference is passed to pur to build the result span.
	/// </summary>
	internal static unsafe COleDateTimeSpan* pux(COleDateTime* _this, COleDateTimeSpan* _Result, COleDateTime* date)
	{
		Module1.pur(_Result, Module1.puz(*(double*)_this) - Module1.puz(*(double*)date));
		return _Result;
	}

	/// <summary>
	/// For negative dates the whole-day part counts backwards but the time fraction counts
	/// forwards. For -1.25: ceiling -1, minus (-1.25 - -1 = -0.25), gives -0.75, a value that
	/// subtracts correctly.
	/// </summary>
	internal static double puz(double date)
	{
		if (date >= 0.0)
		{
			return date;
		}
		return Math.Ceiling(date) - (date - Math.Ceiling(date));
	}

	/// <summary>
	/// Passes 0 to pwg before returning the object.
	/// </summary>
	internal static unsafe std.wo* pvy(std.wo* _this)
	{
		Module1.pwg(_this, 0UL);
		return _this;
	}

	internal static unsafe void pvz(std.wo* _this)
	{
		Module1.pwh(_this);
	}

	internal static unsafe std.wr* pwj(std.wr* _this, std.wp* _Al)
	{
		return _this;
	}

	internal static unsafe std.wp* pwk(std.wp* _this)
	{
		return _this;
	}

	[SpecialName]
	internal static unsafe std.wp* pwk(std.wp* _this, std.wp* _Right)
	{
		return _this;
	}

	/// <summary>
	/// Returns the fixed cap ulong.MaxValue / 24, rounded down.
	/// </summary>
	internal static unsafe ulong pwm(std.wo* _this)
	{
		return 768614336404564650UL;
	}

	/// <summary>
	/// Hands the element range to pxc with _this as the allocator.
	/// </summary>
	internal static unsafe void pwn(std.wo* _this, std.cx* _First, std.cx* _Last)
	{
		Module1.pxc(_First, _Last, (std.wp*)_this);
	}

	internal static unsafe void pwq(std.wp* _this, std.cx* _Ptr, ulong __unnamed001)
	{
		Module1.delete((void*)_Ptr);
	}

	/// <summary>
	/// Requests _Count elements from pxg, passing 0 as its second argument.
	/// </summary>
	internal static unsafe std.cx* pwr(std.wp* _this, ulong _Count)
	{
		return Module1.pxg(_Count, 0L);
	}

	internal static unsafe std.wn* pws(std.wn* _this, std.cx* _Ptr, std._Container_base* _Pvector)
	{
		Module1.pwx((std.ws*)_this, _Ptr, _Pvector);
		return _this;
	}

	internal static unsafe long pwu(std.wn* _this, std.ws* _Right)
	{
		return Module1.pwy((std.ws*)_this, _Right);
	}

	internal static unsafe ulong pwv(std.wp* _this)
	{
		return 768614336404564650UL;
	}

	/// <summary>
	/// Advances the iterator by _Off through pxa and returns it for chaining.
	/// </summary>
	internal static unsafe std.wn* pww(std.wn* _this, long _Off)
	{
		Module1.pxa((std.ws*)_this, _Off);
		return _this;
	}

	internal static unsafe std.wt* pwz(std.wt* _this)
	{
		*(long*)_this = 0L;
		return _this;
	}

	/// <summary>
	/// Adds a _Nonscalar_ptr_iterator_tag so the four-argument pxc overload is chosen for std.cx
	/// elements.
	/// </summary>
	internal static unsafe void pxc(std.cx* _First, std.cx* _Last, std.wp* _Al)
	{
		std._Nonscalar_ptr_iterator_tag tag = default(std._Nonscalar_ptr_iterator_tag);
		Module1.pxc(_First, _Last, _Al, tag);
	}

	internal static unsafe std.cx* pxd(std.wo* _this, std.cx* _First, std.cx* _Last, std.cx* _Ptr)
	{
		return Module1.pxk(_First, _Last, _Ptr, (std.wp*)_this);
	}

	internal static unsafe void pxe(std.cx* _First, std.cx* _Last, std.cx* _Val)
	{
		Module1.pxm(_First, _Last, _Val);
	}

	/// <summary>
	/// Forward-tag dispatch to pxr for inserting [_First, _Last) at _Where.
	/// </summary>
	internal static unsafe void pxh(std.cx* _this, std.cx.cz _Where, std.cx.cy _First, std.cx.cy _Last)
	{
		std.forward_iterator_tag tag = default(std.forward_iterator_tag);
		Module1.pxr(_this, _Where, _First, _Last, tag);
	}

	internal static unsafe std._Nonscalar_ptr_iterator_tag pxi(std.cx** _It1, std.cx** _It2)
	{
		return default(std._Nonscalar_ptr_iterator_tag);
	}

	internal static unsafe std.cx* pxl(std.cx** _It)
	{
		return (std.cx*)(*(long*)_It);
	}

	internal static unsafe std.random_access_iterator_tag* pxn(std.random_access_iterator_tag* _Tag, std.cx** _It1, std.cx** _It2)
	{
		return _Tag;
	}

	/// <summary>
	/// Unlike the scalar element helpers, std.cx elements report a swap-move tag.
	/// </summary>
	internal static unsafe std._Swap_move_tag pxo(std.cx** _It)
	{
		return default(std._Swap_move_tag);
	}

	internal static unsafe std.bidirectional_iterator_tag* pxq(std.bidirectional_iterator_tag* _Tag, std.cx.cy* _It)
	{
		return _Tag;
	}

	/// <summary>
	/// Constructs a copy of *_Val at _Ptr through pxy; the allocator itself is unused.
	/// </summary>
	internal static unsafe void pxt(std.wp* _this, std.cx* _Ptr, std.cx* _Val)
	{
		Module1.pxy(_Ptr, _Val);
	}

	/// <summary>
	/// Destroys the element in place by passing flag 0 to pya, so the memory itself is not freed.
	/// </summary>
	internal static unsafe void pxu(std.wp* _this, std.cx* _Ptr)
	{
		Module1.pya(_Ptr, 0U);
	}

	internal static unsafe std.cx* pxl(std.cx** _It, std._Unchanged_checked_iterator_base_type_tag __unnamed001)
	{
		return (std.cx*)(*(long*)_It);
	}

	/// <summary>
	/// Input-tag dispatch to pyc for assigning the range.
	/// </summary>
	internal static unsafe void pxx(std.cx* _this, std.cx.cy _First, std.cx.cy _Last)
	{
		std.input_iterator_tag tag = default(std.input_iterator_tag);
		Module1.pyc(_this, _First, _Last, tag);
	}

	/// <summary>
	/// Placement construction: when nfu throws, constructed stays false and the finally block calls
	/// the matching placement delete. A null _Ptr skips construction but still counts as done.
	/// </summary>
	internal static unsafe void pxy(std.cx* _Ptr, std.cx* _Val)
	{
		void* place = (void*)_Ptr;
		bool constructed = false;
		try
		{
			if (_Ptr != null)
			{
				Module1.nfu((void*)_Ptr, (void*)_Val);
			}
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				Module1.delete((void*)_Ptr, place);
			}
		}
	}

	internal static unsafe void pxz(std.cx* _Ptr)
	{
		Module1.pya(_Ptr, 0U);
	}

	/// <summary>
	/// Calls nge on the object, then frees its memory only when bit 0 of _Flags is set; flag 0
	/// gives destruction in place.
	/// </summary>
	internal unsafe static void* pya(std.cx* _this, uint _Flags)
	{
		Module1.nge((void*)_this);
		if ((_Flags & 1U) != 0U)
		{
			Module1.delete((void*)_this);
		}
		return (void*)_this;
	}

	internal static unsafe void pyb(std.cx* _Left, std.cx* _Right)
	{
		Module1.pbx(_Left, _Right);
	}

	/// <summary>
	/// Stores the raw seconds value directly in the CTime without validation.
	/// </summary>
	internal unsafe static CTime* pye(CTime* _this, long time)
	{
		*(long*)_this = time;
		return _this;
	}

	/// <summary>
	/// Same half-second rounding as pus, but scaled to minutes: a span of 0.5 days gives (0.5 +
	/// 0.0000058) × 1440 ≈ 720.008, which gives 720.
	/// </summary>
	internal static unsafe double pyi(COleDateTimeSpan* _this)
	{
		double span = *(double*)_this;
		double rounding;
		if (span < 0.0)
		{
			rounding = -5.787037037037037E-06;
		}
		else
		{
			rounding = 5.787037037037037E-06;
		}
		return (double)((int)((span + rounding) * 1440.0));
	}

	internal static unsafe double pyj(COleDateTimeSpan* _this)
	{
		return *(double*)_this;
	}

	/// <summary>
	/// Reads the current time with _time64(null) and lets puu set the date from it.
	/// </summary>
	internal static unsafe COleDateTime* pyl(COleDateTime* _this)
	{
		Module1.puu(_this, Module1._time64(null));
		return _this;
	}

	/// <summary>
	/// Inverse of puz: for -0.75, floor -1 gives -1 - (-0.75) + (-1) = -1.25, restoring the
	/// signed-day form.
	/// </summary>
	internal static double pyo(double value)
	{
		if (value >= 0.0)
		{
			return value;
		}
		double floor = Math.Floor(value);
		return floor - value + floor;
	}

	/// <summary>
	/// Always returns 0 without touching the object.
	/// </summary>
	internal unsafe static int pzg(CSmeServerDelete2* _this)
	{
		return 0;
	}

	/// <summary>
	/// Treats the snapshot services object as its CSnapDriveBase part and passes it to nnr.
	/// </summary>
	internal static unsafe void pzx(Sme.CSnapShotServices* _this)
	{
		Module1.nnr((Sme.CSnapDriveBase*)_this);
	}
}
