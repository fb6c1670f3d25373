internal partial class Module1 {
	internal static unsafe void qaa(Sme.CVirtualLogicalDiskServices* self) {
		nnr((Sme.CSnapDriveBase*)self);
	}

	/// <summary>
	/// The result is marshalled as a single byte and comes from qaj, called on the same object
	/// viewed as its CSnapDriveBase part at offset zero.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool qab(Sme.CSnapDrive* self) {
		return qaj((Sme.CSnapDriveBase*)self);
	}

	internal static unsafe int qad(Sme.CSnapDrive* self) {
		return qai((Sme.CSnapDriveBase*)self);
	}

	internal static unsafe void qam(ATL.ww* self) {
		qat((ATL.wy*)self);
	}

	/// <summary>
	/// Returns self retyped as the address of an ISnapShot pointer. The object's first 8 bytes are
	/// that interface slot, and callers can write through the returned address.
	/// </summary>
	internal static unsafe ISnapShot** qao(ATL.lw* self) {
		return (ISnapShot**)self;
	}

	/// <summary>
	/// Reads the same first slot and returns its value typed as ATL.wx*.
	/// </summary>
	internal static unsafe ATL.wx* qap(ATL.lw* self) {
		return *(ATL.wx**)self;
	}

	/// <summary>
	/// Zeroes the first 8 bytes, which is the pointer slot, and returns self so the call can be
	/// chained. qam treats a ww as a wy, and qau and qav read this slot.
	/// </summary>
	internal static unsafe ATL.ww* qas(ATL.ww* self) {
		*(long*)self = 0L;
		return self;
	}

	internal static unsafe ISnapShot6** qau(ATL.wy* self) {
		return (ISnapShot6**)self;
	}

	internal static unsafe ATL.wz* qav(ATL.wy* self) {
		return *(ATL.wz**)self;
	}

	/// <summary>
	/// Does the same zeroing for wy, so qau and qav see a null pointer until something is stored
	/// there.
	/// </summary>
	internal static unsafe ATL.wy* qaw(ATL.wy* self) {
		*(long*)self = 0L;
		return self;
	}

	internal static unsafe void qbd(ATL.ll* self) {
		nqd((ATL.ma*)self);
	}

	internal static unsafe ATL.lk* nqa(ATL.lk* self) {
		*(long*)self = 0L;
		return self;
	}

	internal static unsafe ATL.xe* qbs(ATL.lz* self) {
		return *(ATL.xe**)self;
	}

	internal static unsafe ATL.ll* nqc(ATL.ll* self) {
		*(long*)self = 0L;
		return self;
	}

	internal static unsafe ATL.xf* qbt(ATL.ma* self) {
		return *(ATL.xf**)self;
	}

	/// <summary>
	/// Runs qcn with a zero argument before handing self back. qbv is the matching teardown,
	/// through qco.
	/// </summary>
	internal static unsafe std.ok* qbu(std.ok* self) {
		qcn(self, 0ul);
		return self;
	}

	internal static unsafe void qbv(std.ok* self) {
		qco(self);
	}

	internal static unsafe IUnknown** qch(ATL.fc* self) {
		return (IUnknown**)self;
	}

	internal static unsafe ATL.lz* nqq(ATL.lz* self) {
		*(long*)self = 0L;
		return self;
	}

	internal static unsafe ATL.ma* nqr(ATL.ma* self) {
		*(long*)self = 0L;
		return self;
	}

	/// <summary>
	/// Returns self unchanged and copies nothing from _Al.
	/// </summary>
	internal static unsafe std.xj* qcq(std.xj* self, std.xh* _Al) {
		return self;
	}

	internal static unsafe std.xh* qcr(std.xh* self) {
		return self;
	}

	/// <summary>
	/// This assignment form copies nothing from other and returns self.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe std.xh* qcr(std.xh* self, std.xh* other) {
		return self;
	}

	/// <summary>
	/// Returns a fixed upper bound. The object's contents are never read.
	/// </summary>
	internal static unsafe ulong qde(std.ok* self) {
		return 2305843009213693951ul;
	}

	/// <summary>
	/// Empty: pointer elements need no teardown, so nothing is done for the range.
	/// </summary>
	internal static unsafe void qdf(std.ok* self, _SNAPMIRROR_LIST** _First, _SNAPMIRROR_LIST** _Last) {
	}

	/// <summary>
	/// Releases the block with delete. The count is not used, so only the pointer that qdj returned
	/// matters.
	/// </summary>
	internal static unsafe void qdi(std.xh* self, _SNAPMIRROR_LIST** _Ptr, ulong count) {
		delete((void*)_Ptr);
	}

	/// <summary>
	/// Obtains storage for _Count elements through qeu, passing zero as the second argument.
	/// </summary>
	internal static unsafe _SNAPMIRROR_LIST** qdj(std.xh* self, ulong _Count) {
		return qeu(_Count, 0L);
	}

	internal static unsafe std.xb* qdm(std.xb* self, _SNAPMIRROR_LIST** _Ptr, std._Container_base* _Pvector) {
		qea((std.xk*)self, _Ptr, _Pvector);
		return self;
	}

	internal static unsafe long qdo(std.xb* self, std.xk* _Right) {
		return qeb((std.xk*)self, _Right);
	}

	/// <summary>
	/// Tests two iterators for inequality: true exactly when qec does not report them equal.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool qdp(std.xk* self, std.xk* _Right) {
		return (byte)(!qec(self, _Right) ? 1 : 0) != 0;
	}

	internal static unsafe std.xc* qdq(std.xc* self, Sme.xg* _Ptr, std._Container_base* _Pvector) {
		qee((std.xl*)self, _Ptr, _Pvector);
		return self;
	}

	internal static unsafe long qds(std.xc* self, std.xl* _Right) {
		return qef((std.xl*)self, _Right);
	}

	internal static unsafe ulong qdt(std.xh* self) {
		return 2305843009213693951ul;
	}

	internal static unsafe ulong qdu(std.xd* self) {
		return 768614336404564650ul;
	}

	/// <summary>
	/// Passes the range [_First, _Last) to qey, together with self viewed as std.xm.
	/// </summary>
	internal static unsafe void qdv(std.xd* self, Sme.xg* _First, Sme.xg* _Last) {
		qey(_First, _Last, (std.xm*)self);
	}

	/// <summary>
	/// Frees the block with delete, ignoring the count, as qdi does for the pointer-element
	/// storage.
	/// </summary>
	internal static unsafe void qdx(std.xm* self, Sme.xg* _Ptr, ulong count) {
		delete((void*)_Ptr);
	}

	internal static unsafe Sme.xg* qdy(std.xm* self, ulong _Count) {
		return qez(_Count, 0L);
	}

	/// <summary>
	/// Moves the iterator by _Off through qej and returns self, so the call chains like a compound
	/// assignment.
	/// </summary>
	internal static unsafe std.xb* qdz(std.xb* self, long _Off) {
		qej((std.xk*)self, _Off);
		return self;
	}

	internal static unsafe std.xc* qed(std.xc* self, long _Off) {
		qek((std.xl*)self, _Off);
		return self;
	}

	/// <summary>
	/// Zeroes the first 8 bytes and returns self, the same pattern used by the other single-pointer
	/// types in this class.
	/// </summary>
	internal static unsafe std.xo* qeg(std.xo* self) {
		*(long*)self = 0L;
		return self;
	}

	internal static unsafe std.xp* qeh(std.xp* self) {
		*(long*)self = 0L;
		return self;
	}

	internal static unsafe ulong qei(std.xm* self) {
		return 768614336404564650ul;
	}

	/// <summary>
	/// Delegates to qfy with the range start, the count and the value. _Al is not passed on.
	/// </summary>
	internal static unsafe void qeo(_SNAPMIRROR_LIST** _First, ulong _Count, _SNAPMIRROR_LIST** _Val, std.xh* _Al) {
		qfy(_First, _Count, _Val);
	}

	/// <summary>
	/// Empty: destroying a range of pointers requires no work.
	/// </summary>
	internal static unsafe void qeq(_SNAPMIRROR_LIST** _First, _SNAPMIRROR_LIST** _Last, std.xh* _Al) {
	}

	internal static unsafe _SNAPMIRROR_LIST** qer(std.ok* self, _SNAPMIRROR_LIST** _First, _SNAPMIRROR_LIST** _Last, _SNAPMIRROR_LIST** _Ptr) {
		return qgh(_First, _Last, _Ptr, (std.xh*)self);
	}

	internal static unsafe void qes(_SNAPMIRROR_LIST** _First, _SNAPMIRROR_LIST** _Last, _SNAPMIRROR_LIST** _Val) {
		qfm(_First, _Last, _Val);
	}

	internal static unsafe Sme.xg* qev(std.xd* self, Sme.xg* _First, Sme.xg* _Last, Sme.xg* _Ptr) {
		return qgi(_First, _Last, _Ptr, (std.xm*)self);
	}

	internal static unsafe void qew(Sme.xg* _First, Sme.xg* _Last, Sme.xg* _Val) {
		qfr(_First, _Last, _Val);
	}

	/// <summary>
	/// Re-dispatches to the four-argument qey. The default non-scalar tag selects the overload by
	/// its type.
	/// </summary>
	internal static unsafe void qey(Sme.xg* _First, Sme.xg* _Last, std.xm* _Al) {
		qey(_First, _Last, _Al, default(std._Nonscalar_ptr_iterator_tag));
	}

	/// <summary>
	/// Reads the ISnapShot7 pointer held in the first slot of the lz. qgx returns the address of
	/// that slot instead.
	/// </summary>
	internal static unsafe ISnapShot7* qfa(ATL.lz* self) {
		return *(ISnapShot7**)self;
	}

	internal static unsafe ISnapShot9* qfc(ATL.ma* self) {
		return *(ISnapShot9**)self;
	}

	/// <summary>
	/// Unwraps the iterator to the raw pointer it holds.
	/// </summary>
	internal static unsafe _SNAPMIRROR_LIST** qfe(_SNAPMIRROR_LIST*** _It) {
		return *_It;
	}

	internal static unsafe std.random_access_iterator_tag* qff(std.random_access_iterator_tag* tag, _SNAPMIRROR_LIST*** first, _SNAPMIRROR_LIST*** second) {
		return tag;
	}

	/// <summary>
	/// Tags pointer-to-pointer ranges as scalar. This routes them to the overloads that take
	/// _Scalar_ptr_iterator_tag, such as qfi and the tagged qeq.
	/// </summary>
	internal static unsafe std._Scalar_ptr_iterator_tag qfg(_SNAPMIRROR_LIST*** first, _SNAPMIRROR_LIST*** second) {
		return default(std._Scalar_ptr_iterator_tag);
	}

	internal static unsafe void qfi(_SNAPMIRROR_LIST** _First, ulong _Count, _SNAPMIRROR_LIST** _Val, std.xh* allocator, std._Scalar_ptr_iterator_tag scalarTag, std._Range_checked_iterator_tag checkedTag) {
		qfy(_First, _Count, _Val);
	}

	/// <summary>
	/// Sme.xg* ranges get the non-scalar tag instead, which matches the tag that qey passes.
	/// </summary>
	internal static unsafe std._Nonscalar_ptr_iterator_tag qfj(Sme.xg** first, Sme.xg** second) {
		return default(std._Nonscalar_ptr_iterator_tag);
	}

	internal static unsafe void qeq(_SNAPMIRROR_LIST** _First, _SNAPMIRROR_LIST** _Last, std.xh* _Al, std._Scalar_ptr_iterator_tag scalarTag) {
	}

	/// <summary>
	/// Copies end in qgh whichever entry point is used: qer, qfl and qfz all reach it, and the tag
	/// arguments are ignored.
	/// </summary>
	internal static unsafe _SNAPMIRROR_LIST** qfl(_SNAPMIRROR_LIST** _First, _SNAPMIRROR_LIST** _Last, _SNAPMIRROR_LIST** _Dest, std.xh* _Al) {
		return qgh(_First, _Last, _Dest, _Al);
	}

	internal static unsafe std._Undefined_move_tag qfn(_SNAPMIRROR_LIST*** iterator) {
		return default(std._Undefined_move_tag);
	}

	internal static unsafe Sme.xg* qfp(Sme.xg* _First, Sme.xg* _Last, Sme.xg* _Dest, std.xm* _Al) {
		return qgi(_First, _Last, _Dest, _Al);
	}

	internal static unsafe Sme.xg* qfq(Sme.xg** _It) {
		return *_It;
	}

	internal static unsafe std.random_access_iterator_tag* qfs(std.random_access_iterator_tag* tag, Sme.xg** first, Sme.xg** second) {
		return tag;
	}

	internal static unsafe std._Undefined_move_tag qft(Sme.xg** iterator) {
		return default(std._Undefined_move_tag);
	}

	/// <summary>
	/// Builds an element at _Ptr from _Val through qgd. qfw is the matching removal, through qge.
	/// </summary>
	internal static unsafe void qfv(std.xm* self, Sme.xg* _Ptr, Sme.xg* _Val) {
		qgd(_Ptr, _Val);
	}

	internal static unsafe void qfw(std.xm* self, Sme.xg* _Ptr) {
		qge(_Ptr);
	}

	internal static unsafe _SNAPMIRROR_LIST** qfe(_SNAPMIRROR_LIST*** _It, std._Unchanged_checked_iterator_base_type_tag tag) {
		return *_It;
	}

	internal static unsafe _SNAPMIRROR_LIST** qfz(_SNAPMIRROR_LIST** _First, _SNAPMIRROR_LIST** _Last, _SNAPMIRROR_LIST** _Dest, std.xh* _Al, std._Undefined_move_tag moveTag, std._Range_checked_iterator_tag checkedTag) {
		return qgh(_First, _Last, _Dest, _Al);
	}

	internal static unsafe Sme.xg* qgb(Sme.xg* _First, Sme.xg* _Last, Sme.xg* _Dest, std.xm* _Al, std._Undefined_move_tag moveTag, std._Range_checked_iterator_tag checkedTag) {
		return qgi(_First, _Last, _Dest, _Al);
	}

	internal static unsafe Sme.xg* qfq(Sme.xg** _It, std._Unchanged_checked_iterator_base_type_tag tag) {
		return *_It;
	}

	/// <summary>
	/// Constructs a copy of *_Val at _Ptr through qcd when _Ptr is non-null. A null target is
	/// skipped and still counts as success.
	/// </summary>
	internal static unsafe void qgd(Sme.xg* _Ptr, Sme.xg* _Val) {
		Sme.xg* placement = _Ptr;
		void* rawPlacement = (void*)_Ptr;
		bool constructed = false;
		try {
			if (_Ptr != null) {
				qcd(_Ptr, _Val);
			}
			// The flag is set only after qcd returns, so it stays false if qcd throws.
			constructed = true;
		}
		finally {
		  // If qcd threw, the placement form of delete runs with the same address for both
		  // arguments, matching the placement construction. On success nothing is released.
		  if (!constructed) {
			  delete((void*)placement, rawPlacement);
		  }
		}
	}

	internal static unsafe std.random_access_iterator_tag* qgf(std.random_access_iterator_tag* tag, _SNAPMIRROR_LIST*** iterator) {
		return tag;
	}

	internal static unsafe _ISnapShotEvents2* qgq(_ISnapShotEvents2* self) {
		return self;
	}

	/// <summary>
	/// Each of the three teardown calls reinterprets self as its wrapped type (xx, xz or yb) and
	/// forwards. Those types keep their interface pointer in their first slot.
	/// </summary>
	internal static unsafe void qgt(ATL.xu* self) {
		qhb((ATL.xx*)self);
	}

	internal static unsafe void qgu(ATL.xv* self) {
		qhg((ATL.xz*)self);
	}

	internal static unsafe void qgv(ATL.xw* self) {
		qhm((ATL.yb*)self);
	}

	internal static unsafe ISnapShot7** qgx(ATL.lz* self) {
		return (ISnapShot7**)self;
	}

	internal static unsafe ATL.xu* qgz(ATL.xu* self) {
		*(long*)self = 0L;
		return self;
	}

	/// <summary>
	/// Returns the address of the stored IConnectionPointContainer pointer, for use as an
	/// out-parameter. qhw reads the pointer value itself.
	/// </summary>
	internal static unsafe IConnectionPointContainer** qhc(ATL.xx* self) {
		return (IConnectionPointContainer**)self;
	}

	internal static unsafe ATL.xy* qhd(ATL.xx* self) {
		return *(ATL.xy**)self;
	}

	internal static unsafe ATL.xv* qhe(ATL.xv* self) {
		*(long*)self = 0L;
		return self;
	}

	internal static unsafe IConnectionPoint** qhh(ATL.xz* self) {
		return (IConnectionPoint**)self;
	}

	internal static unsafe ATL.ya* qhi(ATL.xz* self) {
		return *(ATL.ya**)self;
	}

	internal static unsafe ATL.xw* qhk(ATL.xw* self) {
		*(long*)self = 0L;
		return self;
	}

	internal static unsafe _ISnapShotEvents2* qhn(ATL.yb* self) {
		return *(_ISnapShotEvents2**)self;
	}

	internal static unsafe _ISnapShotEvents2** qho(ATL.yb* self) {
		return (_ISnapShotEvents2**)self;
	}

	internal static unsafe ATL.xx* qhv(ATL.xx* self) {
		*(long*)self = 0L;
		return self;
	}

	internal static unsafe IConnectionPointContainer* qhw(ATL.xx* self) {
		return *(IConnectionPointContainer**)self;
	}

	internal static unsafe ATL.xz* qhy(ATL.xz* self) {
		*(long*)self = 0L;
		return self;
	}

	internal static unsafe IConnectionPoint* qhz(ATL.xz* self) {
		return *(IConnectionPoint**)self;
	}

	internal static unsafe ATL.yb* qib(ATL.yb* self) {
		*(long*)self = 0L;
		return self;
	}

	/// <summary>
	/// Scans p1 one character at a time and, for each character, walks the zero-terminated set p2.
	/// On the first match it returns the position after the matched character, not the match
	/// itself. Example: with p1 = "ab;cd" and p2 = ";,", the ';' at index 2 matches and a pointer
	/// to 'c' is returned. A null p1 or no match yields null.
	/// </summary>
	internal static unsafe ushort* FindOneOf(ushort* p1, ushort* p2) {
		if (p1 != null) {
			while (*p1 != 0) {
				ushort* p = p2;
				// A null p2 makes this loop skip, so every character of p1 is passed over without
				// a match and the result is null.
				while (p != null) {
					ushort ch = *p;
					if (ch == 0) {
						break;
					}

					if (*p1 == ch) {
						return CharNextW(p1);
					}

					p = CharNextW(p);
				}

				// Advances with CharNextW. A null result from it ends the scan.
				p1 = CharNextW(p1);
				if (p1 == null) {
					break;
				}
			}
		}

		return (ushort*)0L;
	}

	/// <summary>
	/// Returns a null string pointer and reads nothing.
	/// </summary>
	internal static unsafe ushort* qjl() {
		return (ushort*)0L;
	}

	/// <summary>
	/// Has three outcomes. A null pv forwards to qkd with a null object. A null ppv returns a
	/// failure code without writing anything. Otherwise *ppv is cleared before a different failure
	/// code is returned, so the caller never sees a stale pointer.
	/// </summary>
	internal static unsafe int qjp(void* pv, _GUID* riid, void** ppv) {
		int hr;
		if (pv == (void*)0L) {
			hr = qkd((IUnknown*)0L, riid, ppv);
		}
		else if (ppv == (void*)0L) {
			hr = -2147467261;
		}
		else {
			*(long*)ppv = 0L;
			hr = -2147221232;
		}

		return hr;
	}

	/// <summary>
	/// Runs the qjz teardown first, then frees the memory only when bit 0 of flags is set. With
	/// flags 0 the storage stays with the caller. The original address is returned in both cases.
	/// </summary>
	internal static unsafe void* qjq(ATL.yh* self, uint flags) {
		qjz(self);
		if ((flags & 1U) != 0) {
			delete((void*)self);
		}

		return (void*)self;
	}

	/// <summary>
	/// Behaves like qjp without the pv branch: it always returns a failure, and clears *ppv
	/// whenever ppv can be written.
	/// </summary>
	internal static unsafe int qke(void* pv, _GUID* riid, void** ppv) {
		if (ppv == (void*)0L) {
			return -2147467261;
		}
		else {
			*(long*)ppv = 0L;
			return -2147221232;
		}
	}

	internal static unsafe void qkh(ATL.mf* self) {
		qkt((ATL.me*)self);
	}

	internal static unsafe IClassFactory* qkj(IClassFactory* self) {
		return self;
	}

	internal static unsafe IEnumConnectionPoints* qkq(IEnumConnectionPoints* self) {
		return self;
	}

	internal static unsafe void qkz(IConnectionPoint** self) {
	}

	/// <summary>
	/// Both qls overloads return the same fixed failure code without using their arguments.
	/// </summary>
	internal static unsafe int qls(ATL.CComModule* self, ushort* lpszRes, int bRegister, ATL._ATL_REGMAP_ENTRY* pMapEntries) {
		return -2147467259;
	}

	internal static unsafe int qls(ATL.CComModule* self, uint nResID, int bRegister, ATL._ATL_REGMAP_ENTRY* pMapEntries) {
		return -2147467259;
	}

	/// <summary>
	/// The string-resource form forwards to qlu on the CAtlModule view of self.
	/// </summary>
	internal static unsafe int qlt(ATL.CComModule* self, ushort* lpszRes, int bRegister, ATL._ATL_REGMAP_ENTRY* pMapEntries) {
		return qlu((ATL.CAtlModule*)self, lpszRes, bRegister, pMapEntries);
	}

	/// <summary>
	/// Returns lp unchanged. Input and output are both UTF-16 ushort strings, so no conversion or
	/// copy is made.
	/// </summary>
	internal static unsafe ushort* T2COLE_EX(ushort* lp, uint unused) {
		return lp;
	}

	internal static unsafe ATL.oc* qlw(ATL.oc* self) {
		*(long*)self = 0L;
		return self;
	}

	internal static unsafe ATL.od* qlx(ATL.od* self) {
		*(long*)self = 0L;
		return self;
	}

	internal static unsafe void qlz(ATL.oc* self) {
		qly((ATL.od*)self);
	}

	/// <summary>
	/// Returns the address of the IRegistrar slot. qmc returns the stored pointer instead.
	/// </summary>
	internal static unsafe IRegistrar** qma(ATL.od* self) {
		return (IRegistrar**)self;
	}

	internal static unsafe ATL.oe* qmb(ATL.od* self) {
		return *(ATL.oe**)self;
	}

	internal static unsafe IRegistrar* qmc(ATL.od* self) {
		return *(IRegistrar**)self;
	}

	/// <summary>
	/// Allocates through malloc. Blocks from here are released with free, as qoj does.
	/// </summary>
	internal static unsafe void* qmn(ulong nBytes) {
		return malloc(nBytes);
	}

	/// <summary>
	/// This, GetMessage and MessageBox forward straight to the wide-character Win32 functions.
	/// </summary>
	internal static unsafe long DispatchMessage(tagMSG* lpMsg) {
		return DispatchMessageW(lpMsg);
	}

	internal static unsafe int GetMessage(tagMSG* lpMsg, HWND__* hWnd, uint wMsgFilterMin, uint wMsgFilterMax) {
		return GetMessageW(lpMsg, hWnd, wMsgFilterMin, wMsgFilterMax);
	}

	internal static unsafe void* qmx(ATL.CSecurityDescriptor* self) {
		return *(void**)self;
	}

	/// <summary>
	/// Copies a SID into a new malloc buffer owned by the caller, who releases it with free.
	/// Preconditions: ppSIDDest must be non-null and *ppSIDDest must already be null; a filled
	/// destination is rejected, not overwritten.
	/// </summary>
	internal static unsafe int qnb(void** ppSIDDest, void* pSIDSrc) {
		int hr = 0;
		if (ppSIDDest == null) {
			return -2147467261;
		}

		if (*(long*)ppSIDDest != 0) {
			return -2147024809;
		}

		*(long*)ppSIDDest = 0L;
		// The source is validated before GetLengthSid sizes the allocation from it.
		if (IsValidSid(pSIDSrc) == 0) {
			return -2147024809;
		}

		uint len = GetLengthSid(pSIDSrc);
		void* pSID = malloc(len);
		*ppSIDDest = pSID;
		if (pSID == null) {
			return -2147024882;
		}

		if (CopySid(len, pSID, pSIDSrc) == 0) {
			// The error code is read before free runs, so the error from CopySid is what gets
			// reported. The destination is then freed and set to null, so no half-copied buffer is
			// left behind.
			hr = qnd();
			free(*ppSIDDest);
			*(long*)ppSIDDest = 0L;
		}

		return hr;
	}

	/// <summary>
	/// Turns an error number into an HRESULT-style int. Values that are zero or negative when read
	/// as int pass through unchanged. Others keep their low 16 bits, ORed with a fixed high
	/// pattern. Example: 5 becomes (5 &amp; 65535) | 2147942400 = 2147942405, which is negative as
	/// an int; 0 stays 0.
	/// </summary>
	internal static int qnc(uint nError) {
		uint hr;
		if ((int)nError <= 0) {
			hr = nError;
		}
		else {
			hr = (nError & 65535U) | 2147942400U;
		}

		return (int)hr;
	}

	/// <summary>
	/// Applies the same mapping as qnc to GetLastError, so a thread with no recorded error yields
	/// 0.
	/// </summary>
	internal static int qnd() {
		uint dwErr = GetLastError();
		uint hr;
		if ((int)dwErr <= 0) {
			hr = dwErr;
		}
		else {
			hr = (dwErr & 65535U) | 2147942400U;
		}

		return (int)hr;
	}

	/// <summary>
	/// Forwards to the ATL unregistration helper with self viewed as _ATL_COM_MODULE70. qnr does
	/// the same for registration.
	/// </summary>
	internal static unsafe int qno(ATL.CAtlComModule* self, int bRegTypeLib, _GUID* pCLSID) {
		return AtlComModuleUnregisterServer((ATL._ATL_COM_MODULE70*)self, bRegTypeLib, pCLSID);
	}

	internal static unsafe int qnr(ATL.CAtlComModule* self, int bRegTypeLib, _GUID* pCLSID) {
		return AtlComModuleRegisterServer((ATL._ATL_COM_MODULE70*)self, bRegTypeLib, pCLSID);
	}

	internal static unsafe int MessageBox(HWND__* hWnd, ushort* lpText, ushort* lpCaption, uint uType) {
		return MessageBoxW(hWnd, lpText, lpCaption, uType);
	}

	/// <summary>
	/// Deletes a named value under the key handle held in the CRegKey's first field. qnt returns
	/// that handle.
	/// </summary>
	internal static unsafe int qns(ATL.CRegKey* self, ushort* lpszValue) {
		return RegDeleteValueW(*(HKEY__**)self, lpszValue);
	}

	internal static unsafe HKEY__* qnt(ATL.CRegKey* self) {
		return *(HKEY__**)self;
	}

	/// <summary>
	/// Returns a null catalog-map pointer.
	/// </summary>
	internal static unsafe ATL._ATL_CATMAP_ENTRY* qnu() {
		return (ATL._ATL_CATMAP_ENTRY*)0L;
	}

	internal static unsafe void qnx(ATL.yp* self) {
		qoa((ATL.CAtlModule*)self);
	}

	internal static unsafe void qny(ATL.CAtlModule* self) {
		qoa(self);
	}

	internal static unsafe void qnz(ATL._ATL_MODULE70* self) {
	}

	/// <summary>
	/// Reason 1 returns 0 at once if jjh is set. Otherwise it calls qnl, and a negative result
	/// leads to qoc and a return of 0. Reason 0 only runs qoc. Every other reason, and a successful
	/// reason 1, returns 1.
	/// </summary>
	internal static unsafe int qob(ATL.CComModule* self, HINSTANCE__* hInstance, uint dwReason, void* reserved, ATL._ATL_OBJMAP_ENTRY30* pObjMap, _GUID* pLibID) {
		if (dwReason == 1) {
			if (jjh) {
				return 0;
			}

			if (qnl(self, pObjMap, hInstance, pLibID) < 0) {
				qoc(self);
				return 0;
			}
		}
		else if (dwReason == 0) {
			qoc(self);
		}

		return 1;
	}

	internal static unsafe ATL.yp* qoe(ATL.yp* self) {
		qof((ATL.CAtlModule*)self);
		return self;
	}

	internal static void qoh() {
	}

	internal static unsafe int qlt(ATL.CComModule* self, uint nResID, int bRegister, ATL._ATL_REGMAP_ENTRY* pMapEntries) {
		return qlu((ATL.CAtlModule*)self, nResID, bRegister, pMapEntries);
	}

	/// <summary>
	/// Only the low 16 bits of the resource ID survive. Example: 65637 &amp; 65535 = 101, so IDs
	/// 101 and 65637 reach qlv as the same resource.
	/// </summary>
	internal static unsafe int qlu(ATL.CAtlModule* self, uint nResID, int bRegister, ATL._ATL_REGMAP_ENTRY* pMapEntries) {
		return qlv(self, nResID & 65535U, bRegister, pMapEntries);
	}

	/// <summary>
	/// Releases memory from malloc-based allocations such as qmn and qnb.
	/// </summary>
	internal static unsafe void qoj(void* p) {
		free(p);
	}

	internal static unsafe ATL._ATL_SAFE_ALLOCA_IMPL.nv* qok(ATL._ATL_SAFE_ALLOCA_IMPL.nv* self) {
		*(long*)self = 0L;
		return self;
	}

	/// <summary>
	/// Overflow-checked addition. The test rearranges tLeft + tRight &gt; ulong.MaxValue so that
	/// the check itself cannot wrap. Example: tLeft = ulong.MaxValue - 1 and tRight = 2 give 1 &lt;
	/// 2, so a failure code is returned and *ptResult is left untouched.
	/// </summary>
	internal static unsafe int qol(ulong* ptResult, ulong tLeft, ulong tRight) {
		if (ulong.MaxValue - tLeft < tRight) {
			return -2147024809;
		}

		*(long*)ptResult = (long)(tLeft + tRight);
		return 0;
	}

	/// <summary>
	/// Case-insensitive whole-string equality. The lengths must match first, so "Abc" and "abcd"
	/// differ even though their first three characters compare equal. A null on either side,
	/// including both sides, gives false.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool qon(ushort* wszString1, ushort* wszString2) {
		if (wszString1 != null && wszString2 != null) {
			return wcslen(wszString1) == wcslen(wszString2) && _wcsnicmp(wszString1, wszString2, wcslen(wszString1)) == 0;
		}

		return false;
	}

	internal static unsafe long qrj(std.op* self, std.ow* _Right) {
		return qrl((std.ow*)self, _Right);
	}

	internal static unsafe std.op* qrk(std.op* self, long _Off) {
		qrm((std.ow*)self, _Off);
		return self;
	}

	/// <summary>
	/// The _SME_SRC_DEST_VOL* paths mirror the _SNAPMIRROR_LIST* ones above: fills go to qrw and
	/// copies to qsb, and the _Al and tag arguments are not passed on.
	/// </summary>
	internal static unsafe void qrn(_SME_SRC_DEST_VOL** _First, ulong _Count, _SME_SRC_DEST_VOL** _Val, std.ox* _Al) {
		qrw(_First, _Count, _Val);
	}

	internal static unsafe _SME_SRC_DEST_VOL** qro(std.ov* self, _SME_SRC_DEST_VOL** _First, _SME_SRC_DEST_VOL** _Last, _SME_SRC_DEST_VOL** _Ptr) {
		return qsb(_First, _Last, _Ptr, (std.ox*)self);
	}

	internal static unsafe void qrp(_SME_SRC_DEST_VOL** _First, _SME_SRC_DEST_VOL** _Last, _SME_SRC_DEST_VOL** _Val) {
		qrt(_First, _Last, _Val);
	}

	internal static unsafe void qrr(_SME_SRC_DEST_VOL** _First, ulong _Count, _SME_SRC_DEST_VOL** _Val, std.ox* allocator, std._Scalar_ptr_iterator_tag scalarTag, std._Range_checked_iterator_tag checkedTag) {
		qrw(_First, _Count, _Val);
	}

	internal static unsafe _SME_SRC_DEST_VOL** qrs(_SME_SRC_DEST_VOL** _First, _SME_SRC_DEST_VOL** _Last, _SME_SRC_DEST_VOL** _Dest, std.ox* _Al) {
		return qsb(_First, _Last, _Dest, _Al);
	}

	internal static unsafe std._Undefined_move_tag qru(_SME_SRC_DEST_VOL*** iterator) {
		return default(std._Undefined_move_tag);
	}

	internal static unsafe _SME_SRC_DEST_VOL** qrx(_SME_SRC_DEST_VOL** _First, _SME_SRC_DEST_VOL** _Last, _SME_SRC_DEST_VOL** _Dest, std.ox* _Al, std._Undefined_move_tag moveTag, std._Range_checked_iterator_tag checkedTag) {
		return qsb(_First, _Last, _Dest, _Al);
	}

	internal static unsafe std.random_access_iterator_tag* qrz(std.random_access_iterator_tag* tag, _SME_SRC_DEST_VOL*** iterator) {
		return tag;
	}

	internal static unsafe ushort* T2W(ushort* lp) {
		return lp;
	}

	internal static unsafe void qsi(std.ze* self) {
		qvk((std.yz*)self);
	}

	internal static unsafe void qsp(std.zg* self) {
		qwk((std.zb*)self);
	}

	internal static unsafe void qtc(std.yz* self) {
		qvk((std.yz*)self);
	}

	/// <summary>
	/// Dereferences through the const-iterator accessor qvn and returns the element pointer.
	/// </summary>
	internal static unsafe std.zi* qtg(std.yz.iterator* self) {
		return qvn((std.yz.const_iterator*)self);
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool qti(std.yz.const_iterator* self, std.yz.const_iterator* _Right) {
		return (byte)(!qvo(self, _Right) ? 1 : 0) != 0;
	}

	internal static unsafe std.zd* qtn(std.zd* self) {
		qvw(self, 0ul);
		return self;
	}

	internal static unsafe void qto(std.zd* self) {
		qvx(self);
	}

	internal static unsafe void qtz(std.zb* self) {
		qwk((std.zb*)self);
	}

	internal static unsafe std.zk* qug(std.zb.iterator* self) {
		return qwo((std.zb.const_iterator*)self);
	}

	internal static unsafe std.zk* quh(std.zb.iterator* self) {
		return qwo((std.zb.const_iterator*)self);
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool quk(std.zb.const_iterator* self, std.zb.const_iterator* _Right) {
		return (byte)(!quj(self, _Right) ? 1 : 0) != 0;
	}

	internal static unsafe std.tl* qul(std.tf.iterator* self) {
		return otr((std.tf.const_iterator*)self);
	}

	internal static unsafe std.zl* qum(std.zl* self) {
		qwu(self, 0ul);
		return self;
	}

	internal static unsafe void qun(std.zl* self) {
		qwv(self);
	}

	internal static unsafe std.xd* qut(std.xd* self) {
		qxa(self, 0ul);
		return self;
	}

	internal static unsafe void quu(std.xd* self) {
		qxb(self);
	}

	internal static unsafe Sme.xg* qux(std.xc* self) {
		return qxe((std.xl*)self);
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool quz(std.xl* self, std.xl* _Right) {
		return (byte)(!qxf(self, _Right) ? 1 : 0) != 0;
	}

	internal static unsafe std.yz* qvg(std.yz* self, std.ti* _Parg, std.zq* _Al) {
		std.ti comparer = *_Parg;
		qyg(self);
		return self;
	}

	/// <summary>
	/// Finds the node for _Keyval with qyi, then fills the caller-provided iterator with that node
	/// and with self as owner. The same buffer is returned.
	/// </summary>
	internal static unsafe std.yz.iterator* qvi(std.yz* self, std.yz.iterator* result, std.de* _Keyval) {
		std.zp._Node* node = qyi(self, _Keyval);
		qvm((std.yz.const_iterator*)result, node, self);
		return result;
	}

	internal static unsafe std.zq* qvl(std.zq* self) {
		return self;
	}

	internal static unsafe std.yz.iterator* qtf(std.yz.iterator* self, std.zp._Node* _Pnode, std.yz* _Plist) {
		qvm((std.yz.const_iterator*)self, _Pnode, _Plist);
		return self;
	}

	internal static unsafe std.yz.iterator* qth(std.yz.iterator* self) {
		rai((std.yz.const_iterator*)self);
		return self;
	}

	internal static unsafe std.zw* qvz(std.zw* self, std.zn* _Al) {
		return self;
	}

	internal static unsafe std.zn* qwa(std.zn* self) {
		return self;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe std.zn* qwa(std.zn* self, std.zn* other) {
		return self;
	}

	internal static unsafe std.zb* qwd(std.zb* self, std.zc* _Parg, std.zy* _Al) {
		std.zc comparer = *_Parg;
		qzc(self);
		return self;
	}

	/// <summary>
	/// Performs the int-keyed lookup the same way as qvi, using qze to find the node.
	/// </summary>
	internal static unsafe std.zb.iterator* qwf(std.zb* self, std.zb.iterator* result, int* _Keyval) {
		qwn((std.zb.const_iterator*)result, qze(self, _Keyval), self);
		return result;
	}

	internal static unsafe std.zy* qwl(std.zy* self) {
		return self;
	}

	/// <summary>
	/// Strict less-than on the pointed-to ints, the ordering that the zc comparator gives the zb
	/// container. Equal keys return false in both directions.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool qwm(std.zc* self, int* _Left, int* _Right) {
		return (byte)(*_Left < *_Right ? 1 : 0) != 0;
	}

	internal static unsafe std.zb.iterator* quf(std.zb.iterator* self, std.zx._Node* _Pnode, std.zb* _Plist) {
		qwn((std.zb.const_iterator*)self, _Pnode, _Plist);
		return self;
	}

	internal static unsafe std.zb.iterator* qui(std.zb.iterator* self) {
		rar((std.zb.const_iterator*)self);
		return self;
	}

	internal static unsafe std.aae* qwx(std.aae* self, std.kn* _Al) {
		return self;
	}

	internal static unsafe std.yw* qur(std.yw* self, int* _Ptr, std._Container_base* _Pvector) {
		qwy((std.zm*)self, _Ptr, _Pvector);
		return self;
	}

	internal static unsafe std.aaf* qxc(std.aaf* self, std.xm* _Al) {
		return self;
	}

	internal static unsafe std.xm* qxd(std.xm* self) {
		return self;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe std.xm* qxd(std.xm* self, std.xm* other) {
		return self;
	}

	internal static unsafe std.xc* quy(std.xc* self) {
		qzu((std.xl*)self);
		return self;
	}

	internal static unsafe std.aag* qxu(std.aag* self) {
		*(long*)self = 0L;
		return self;
	}

	internal static unsafe std.aah* qxv(std.aah* self) {
		*(long*)self = 0L;
		return self;
	}

	/// <summary>
	/// Assignment copies other into self through otj on their std.tf views, then returns self.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe std.tj* oso(std.tj* self, std.tj* other) {
		otj((std.tf*)self, (std.tf*)other);
		return self;
	}

	internal static unsafe std.aai* qxw(std.aai* self) {
		*(long*)self = 0L;
		return self;
	}

	/// <summary>
	/// Reinterprets a node as the address of its first field, which is the node-pointer link stored
	/// at the start of the node.
	/// </summary>
	internal static unsafe std.zp._Node** qya(std.zp._Node* _Pnode) {
		return (std.zp._Node**)_Pnode;
	}

	internal static unsafe std.aak* qyk(std.aak* self, std.ti* _Parg, std.zq* _Al) {
		std.ti comparer = *_Parg;
		return self;
	}

	internal static unsafe std.de* qyl(std.zi* _Val) {
		return (std.de*)_Val;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe std.zq* qvl(std.zq* self, std.zq* other) {
		return self;
	}

	/// <summary>
	/// Frees a node with delete. The count is not used.
	/// </summary>
	internal static unsafe void qym(std.aam* self, std.zp._Node* _Ptr, ulong count) {
		delete((void*)_Ptr);
	}

	internal static unsafe void qyn(std.aan* self, std.zp._Node** _Ptr) {
	}

	/// <summary>
	/// Steps the iterator in place with rbm and returns it. qth and qyp step with rai instead.
	/// </summary>
	internal static unsafe std.yz.iterator* qyo(std.yz.iterator* self) {
		rbm((std.yz.const_iterator*)self);
		return self;
	}

	internal static unsafe std.yz.const_iterator* qyp(std.yz.const_iterator* self) {
		rai((std.yz.const_iterator*)self);
		return self;
	}
}
