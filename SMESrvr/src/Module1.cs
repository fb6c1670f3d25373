/*
 * Static helpers that act on raw pointers to native structures. They format and copy wide strings,
 * find string resources, set up critical sections, hold COM interface pointers, build BSTR and
 * VARIANT wrappers, step reference counters, launch a verification job, compute times, and forward
 * list and vector operations to other members. The class keeps no state of its own: every helper
 * works only on the memory it is given. Most helpers take the target object as `e` and forward to
 * another member, sometimes after casting it. Errors are turned into result codes, or passed to
 * nij or _com_issue_error.
 */
using System.Runtime.InteropServices;
using ATL;
using std;

internal partial class Module1
{
	/// <summary>
	/// Formats a printf-style wide string with its argument list into `e`. A null format is passed
	/// to nij before any formatting.
	/// </summary>
	internal unsafe static void ocs(li* e, ushort* pszFormat, sbyte* args)
	{
		if (pszFormat == null)
		{
			nij(-2147024809);
		}
		// Measures the formatted length in characters, without the terminator, so the buffer can
		// be asked for at that size before writing.
		int num = _vscwprintf(pszFormat, args);
		// The capacity passed is num + 1 so the terminator fits; a 5-character result writes 6
		// units. obd then receives the length without the terminator.
		vswprintf_s(obc((lv*)e, num), (ulong)(num + 1), pszFormat, args);
		obd((lv*)e, num);
	}

	internal unsafe static _Nonscalar_ptr_iterator_tag oct(de** e, de** f)
	{
		_Nonscalar_ptr_iterator_tag result = default(_Nonscalar_ptr_iterator_tag);
		return result;
	}

	internal unsafe static de* ocw(de** _It)
	{
		return *_It;
	}

	internal unsafe static random_access_iterator_tag* ocy(random_access_iterator_tag* e, de** f, de** h)
	{
		return e;
	}

	internal unsafe static _Swap_move_tag ocz(de** e)
	{
		_Swap_move_tag result = default(_Swap_move_tag);
		return result;
	}

	internal unsafe static void odb(ey* e, de* _Ptr)
	{
		// Passes flag 0 to odf, so the node runs through saq but its memory is not freed here.
		odf(_Ptr, 0u);
	}

	internal unsafe static de* ocw(de** _It, _Unchanged_checked_iterator_base_type_tag __unnamed001)
	{
		return *_It;
	}

	internal unsafe static void ode(de* _Ptr)
	{
		odf(_Ptr, 0u);
	}

	/// <summary>
	/// Runs saq on `e`, then frees the memory only when bit 0 of `f` is set. For example, f = 1 or
	/// 3 frees it, and f = 0 or 2 keeps it. The same pointer is returned either way.
	/// </summary>
	internal unsafe static void* odf(de* e, uint f)
	{
		saq(e);
		if ((f & 1) != 0)
		{
			delete(e);
		}
		return e;
	}

	internal unsafe static void odg(de* _Left, de* _Right)
	{
		saz(_Left, _Right);
	}

	/// <summary>
	/// Counts are in 16-bit characters and are doubled into bytes for memcpy_s; 10 characters
	/// become 20 bytes.
	/// </summary>
	internal unsafe static int wmemcpy_s(ushort* _S1, ulong _N1, ushort* _S2, ulong _N)
	{
		return memcpy_s(_S1, _N1 * 2, _S2, _N * 2);
	}

	/// <summary>
	/// Looks up the resource block that holds string `id` for one language. The block name is id
	/// shifted right by four plus one, truncated to 16 bits. For example, id 35 gives 35 &gt;&gt; 4
	/// = 2, plus 1 = block 3.
	/// </summary>
	internal unsafe static ATLSTRINGRESOURCEIMAGE* odj(HINSTANCE__* hInstance, uint id, ushort wLanguage)
	{
		HRSRC__* hResInfo = FindResourceExW(hInstance, 6L, (ulong)(ushort)((id >> 4) + 1u), wLanguage);
		// When no block is found, the result is null and odk is never called.
		if (hResInfo == null)
		{
			return null;
		}
		return odk(hInstance, hResInfo, id);
	}

	/// <summary>
	/// Same block lookup as the overload above, but without a language, through FindResourceW.
	/// </summary>
	internal unsafe static ATLSTRINGRESOURCEIMAGE* odj(HINSTANCE__* hInstance, uint id)
	{
		HRSRC__* hResInfo;
		if ((hResInfo = FindResourceW(hInstance, (ulong)(ushort)((id >> 4) + 1u), 6L)) == null)
		{
			return null;
		}
		return odk(hInstance, hResInfo, id);
	}

	/// <summary>
	/// Checks a C runtime result code. Codes 0 and 80 return unchanged without calling nij. 12, 22
	/// and 34 are passed to nij as distinct failure codes. Any other value goes to nij as a general
	/// failure code.
	/// </summary>
	internal static int odm(int nError)
	{
		switch (nError)
		{
		default:
			nij(-2147467259);
			break;
		case 12:
			nij(-2147024882);
			break;
		case 22:
		case 34:
			nij(-2147024809);
			break;
		case 0:
		case 80:
			break;
		}
		return nError;
	}

	/// <summary>
	/// Copies wide characters through wmemcpy_s and routes its result code through odm.
	/// </summary>
	internal unsafe static void odn(ushort* _S1, ulong _N1, ushort* _S2, ulong _N)
	{
		odm(wmemcpy_s(_S1, _N1, _S2, _N));
	}

	/// <summary>
	/// Runs oei and then oej, with no short-circuit between them. The result is the last nonzero
	/// code. If oei returns X and oej returns 0, the result is X; if both fail, oej's code wins.
	/// </summary>
	internal unsafe static int oef(CSmeBackupBase* e, kk* pDiskList, ushort* wszInfoFilePath, kk* pNewUniqueDisks, _SME_SG_INFO* pSGInfo, _SME_VLD_LIST* pVldList)
	{
		// A null pSGInfo returns a failure code before either step runs.
		if (pSGInfo == null)
		{
			return -2147467261;
		}
		int num = 0;
		int num2 = oei(e, pDiskList, wszInfoFilePath, pVldList, 1);
		num = ((num2 != 0) ? num2 : num);
		num2 = oej(e, wszInfoFilePath, pSGInfo, pNewUniqueDisks, pVldList);
		num = ((num2 != 0) ? num2 : num);
		return num;
	}

	internal unsafe static int oeq(CSmeBackupBase* e, _SME_EXCHANGE_INFO* pExInfo)
	{
		return 1;
	}

	internal unsafe static int MoveFile(ushort* lpExistingFileName, ushort* lpNewFileName)
	{
		return MoveFileW(lpExistingFileName, lpNewFileName);
	}

	internal unsafe static ushort* wcsstr(ushort* _Str, ushort* _SubStr)
	{
		return tlw(_Str, _SubStr);
	}

	/// <summary>
	/// Releases the critical section that oga set up; it must only run after a successful oga.
	/// </summary>
	internal unsafe static void ofz(CComAutoCriticalSection* e)
	{
		DeleteCriticalSection((_RTL_CRITICAL_SECTION*)e);
	}

	/// <summary>
	/// Runs nua first, then initializes the critical section through ogb. Any negative result is
	/// passed to nij.
	/// </summary>
	internal unsafe static CComAutoCriticalSection* oga(CComAutoCriticalSection* e)
	{
		nua((CComCriticalSection*)e);
		int num;
		if ((num = ogb((CComCriticalSection*)e)) < 0)
		{
			nij(num);
		}
		return e;
	}

	/// <summary>
	/// The lock starts as a generic failure code. The SEH filter catches only the one exception
	/// code tested below and turns it into a distinct result; any other exception propagates.
	/// </summary>
	internal unsafe static int ogb(CComCriticalSection* e)
	{
		int num = -2147467259;
		try
		{
			InitializeCriticalSection((_RTL_CRITICAL_SECTION*)e);
			num = 0;
		}
		catch when (Marshal.GetExceptionCode() == -1073741801)
		{
			num = -2147024882;
		}
		return num;
	}

	/// <summary>
	/// Stores the Field interface pointer in the holder's first slot, and calls ojr only when
	/// fAddRef is true. With false, the holder takes over a reference the caller already owns.
	/// </summary>
	internal unsafe static io* ois(io* e, Field* pInterface, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
	{
		*(Field**)e = pInterface;
		if (fAddRef)
		{
			ojr(e);
		}
		return e;
	}

	internal unsafe static void oit(io* e)
	{
		ojq(e);
	}

	/// <summary>
	/// Raises a COM error through _com_issue_error when the stored pointer is zero; otherwise it
	/// returns the raw interface.
	/// </summary>
	internal unsafe static Field* oiu(io* e)
	{
		if (*(long*)e == 0L)
		{
			_com_issue_error(-2147467261);
		}
		return *(Field**)e;
	}

	/// <summary>
	/// Same holder pattern as ois, for the Fields interface, with ojt as the reference step.
	/// </summary>
	internal unsafe static iv* oiv(iv* e, Fields* pInterface, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
	{
		*(Fields**)e = pInterface;
		if (fAddRef)
		{
			ojt(e);
		}
		return e;
	}

	internal unsafe static void oiw(iv* e)
	{
		ojs(e);
	}

	internal unsafe static Fields* oix(iv* e)
	{
		if (*(long*)e == 0L)
		{
			_com_issue_error(-2147467261);
		}
		return *(Fields**)e;
	}

	/// <summary>
	/// Makes an empty holder by zeroing the pointer slot.
	/// </summary>
	internal unsafe static js* oiy(js* e)
	{
		*(long*)e = 0L;
		return e;
	}

	internal unsafe static js* oiy(js* e, IDataSource2* pInterface, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
	{
		*(IDataSource2**)e = pInterface;
		if (fAddRef)
		{
			ojw(e);
		}
		return e;
	}

	/// <summary>
	/// Copy-assignment: hands the other holder's raw pointer to oju.
	/// </summary>
	internal unsafe static js* oiz(js* e, js* cp)
	{
		return oju(e, *(IDataSource2**)cp);
	}

	internal unsafe static void oja(js* e)
	{
		ojv(e);
	}

	/// <summary>
	/// Calls ojv on the current pointer before zeroing the slot, then returns the slot address. A
	/// callee can then write a new interface into it without overwriting one that ojv has not yet
	/// handled.
	/// </summary>
	internal unsafe static IDataSource2** ojb(js* e)
	{
		ojv(e);
		*(long*)e = 0L;
		return (IDataSource2**)e;
	}

	internal unsafe static IDataSource2* ojc(js* e)
	{
		if (*(long*)e == 0L)
		{
			_com_issue_error(-2147467261);
		}
		return *(IDataSource2**)e;
	}

	/// <summary>
	/// The slot is zeroed before creation, so a failed creation leaves an empty holder. Negative
	/// results raise a COM error, except the one code in the condition, which leaves the holder
	/// empty without raising. ojg and ojk below follow the same rule.
	/// </summary>
	internal unsafe static rp* ojd(rp* e, _GUID* clsid, IUnknown* pOuter, uint dwClsContext)
	{
		*(long*)e = 0L;
		int num = ojx(e, clsid, pOuter, dwClsContext);
		if (num < 0 && num != -2147467262)
		{
			_com_issue_error(num);
		}
		return e;
	}

	internal unsafe static void oje(rp* e)
	{
		ojy(e);
	}

	/// <summary>
	/// Returns the stored interface, raising a COM error first if the slot is zero.
	/// </summary>
	internal unsafe static IExchangeServer* ojf(rp* e)
	{
		if (*(long*)e == 0L)
		{
			_com_issue_error(-2147467261);
		}
		return *(IExchangeServer**)e;
	}

	/// <summary>
	/// Copies the other holder's pointer, then calls okb so both holders share the same interface.
	/// </summary>
	internal unsafe static rm* ojg(rm* e, rm* cp)
	{
		*(long*)e = *(long*)cp;
		okb(e);
		return e;
	}

	internal unsafe static rm* ojg(rm* e, _GUID* clsid, IUnknown* pOuter, uint dwClsContext)
	{
		*(long*)e = 0L;
		int num = ojz(e, clsid, pOuter, dwClsContext);
		if (num < 0 && num != -2147467262)
		{
			_com_issue_error(num);
		}
		return e;
	}

	internal unsafe static void ojh(rm* e)
	{
		oka(e);
	}

	internal unsafe static IStorageGroup* oji(rm* e)
	{
		if (*(long*)e == 0L)
		{
			_com_issue_error(-2147467261);
		}
		return *(IStorageGroup**)e;
	}

	internal unsafe static rn* ojk(rn* e, _GUID* clsid, IUnknown* pOuter, uint dwClsContext)
	{
		*(long*)e = 0L;
		int num = okc(e, clsid, pOuter, dwClsContext);
		if (num < 0 && num != -2147467262)
		{
			_com_issue_error(num);
		}
		return e;
	}

	internal unsafe static void ojl(rn* e)
	{
		okd(e);
	}

	internal unsafe static IMailboxStoreDB* ojm(rn* e)
	{
		if (*(long*)e == 0L)
		{
			_com_issue_error(-2147467261);
		}
		return *(IMailboxStoreDB**)e;
	}

	/// <summary>
	/// Same create-or-stay-empty pattern as ojd, for the public store interface through oke.
	/// </summary>
	internal unsafe static ro* ojn(ro* e, _GUID* clsid, IUnknown* pOuter, uint dwClsContext)
	{
		*(long*)e = 0L;
		int num = oke(e, clsid, pOuter, dwClsContext);
		if (num < 0 && num != -2147467262)
		{
			_com_issue_error(num);
		}
		return e;
	}

	internal unsafe static void ojo(ro* e)
	{
		okf(e);
	}

	internal unsafe static IPublicStoreDB* ojp(ro* e)
	{
		if (*(long*)e == 0L)
		{
			_com_issue_error(-2147467261);
		}
		return *(IPublicStoreDB**)e;
	}

	internal unsafe static ushort* W2T(ushort* lp)
	{
		return lp;
	}

	/// <summary>
	/// Shares the same data block as `s` by copying its pointer, then calls oks on the shared
	/// block.
	/// </summary>
	internal unsafe static _bstr_t* nxq(_bstr_t* e, _bstr_t* s)
	{
		*(long*)e = *(long*)s;
		oks(e);
		return e;
	}

	/// <summary>
	/// Allocates a 24-byte data block and constructs it from the narrow string through nxs. The
	/// flag stays false only if nxs throws, and then the finally block frees the raw allocation. A
	/// null block after construction raises a COM error.
	/// </summary>
	internal unsafe static _bstr_t* nxq(_bstr_t* e, sbyte* s)
	{
		_bstr_t.Data_t* data;
		_bstr_t.Data_t* ptr = (_bstr_t.Data_t*)@new(24uL);
		bool constructed = false;
		try
		{
			if (ptr != null)
			{
				data = nxs(ptr, s);
			}
			else
			{
				data = null;
			}
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				delete(ptr);
			}
		}
		*(_bstr_t.Data_t**)e = data;
		if (data == null)
		{
			_com_issue_error(-2147024882);
		}
		return e;
	}

	internal unsafe static void oku(_variant_t* e)
	{
		VariantClear((tagVARIANT*)e);
	}

	/// <summary>
	/// With fCopy true, the target is initialized before VariantCopy so the copy never reads
	/// uninitialized memory; a negative result raises a COM error. With fCopy false, the 24 bytes
	/// are moved as-is and the source's leading 16-bit type field is zeroed, so only the target
	/// still carries the value.
	/// </summary>
	internal unsafe static _variant_t* okq(_variant_t* e, tagVARIANT* varSrc, [MarshalAs(UnmanagedType.U1)] bool fCopy)
	{
		if (fCopy)
		{
			VariantInit((tagVARIANT*)e);
			int num = VariantCopy((tagVARIANT*)e, varSrc);
			if (num < 0)
			{
				_com_issue_error(num);
			}
		}
		else
		{
			memcpy_s(e, 24uL, varSrc, 24uL);
			*(short*)varSrc = 0;
		}
		return e;
	}

	/// <summary>
	/// Raises a COM error for any negative result; zero and positive values return silently.
	/// </summary>
	internal static void okv(int hr)
	{
		if (hr < 0)
		{
			_com_issue_error(hr);
		}
	}

	internal unsafe static void okx(CSnapMgrEvent* e)
	{
	}

	internal unsafe static _IElsatraSnapMgrEvents* olb(_IElsatraSnapMgrEvents* e)
	{
		return e;
	}

	internal unsafe static ushort* olc(ushort* pszBlock, ushort* pszMatch)
	{
		return tlw(pszBlock, pszMatch);
	}

	internal unsafe static ushort* tly(ushort* pszBlock, ushort* pszMatch)
	{
		return tlw(pszBlock, pszMatch);
	}

	/// <summary>
	/// Returns 0 for a null string instead of calling wcslen.
	/// </summary>
	internal unsafe static int old(ushort* psz)
	{
		if (psz == null)
		{
			return 0;
		}
		return (int)wcslen(psz);
	}

	/// <summary>
	/// Overlap-tolerant memmove_s, with its result checked through odm; oms does the same with
	/// memcpy_s.
	/// </summary>
	internal unsafe static void omr(void* _S1, ulong _S1max, void* _S2, ulong _N)
	{
		odm(memmove_s(_S1, _S1max, _S2, _N));
	}

	internal unsafe static void oms(void* _S1, ulong _S1max, void* _S2, ulong _N)
	{
		odm(memcpy_s(_S1, _S1max, _S2, _N));
	}

	/// <summary>
	/// Decrements the count at the start of `e` and returns the new value as unsigned. A count of 1
	/// gives 0; a count of 0 gives 4294967295.
	/// </summary>
	internal unsafe static uint omt(mg* e)
	{
		(*(int*)e)--;
		return (uint)(*(int*)e);
	}

	internal unsafe static uint omu(int* p)
	{
		(*p)--;
		return (uint)(*p);
	}

	/// <summary>
	/// Increments the leading count and returns the new value; omw does the same through a plain
	/// int pointer.
	/// </summary>
	internal unsafe static uint omv(mg* e)
	{
		(*(int*)e)++;
		return (uint)(*(int*)e);
	}

	internal unsafe static uint omw(int* p)
	{
		(*p)++;
		return (uint)(*p);
	}

	internal unsafe static CCheckSGFiles* omy(CCheckSGFiles* e, CCheckSGFiles* f)
	{
		return e;
	}

	/// <summary>
	/// Destroys the object through sbk, and frees its memory only when bit 0 of `f` is set.
	/// </summary>
	internal unsafe static void* omz(CCheckSGFiles* e, uint f)
	{
		sbk(e);
		if ((f & 1) != 0)
		{
			delete(e);
		}
		return e;
	}

	/// <summary>
	/// Allocates a 131288-byte job and constructs it with the notify pointer kept in the first slot
	/// of `e`, which orj sets. The job is freed only if construction throws. It is then configured
	/// with the database list, log location and throttle values through ond, and one gives the
	/// result.
	/// </summary>
	internal unsafe static uint onc(CSmeCheckSgVerify* e, ushort** rgwszDb, uint cDb, ushort* wszLogPath, ushort* wszLogBaseName, uint ulThrottleInterval, uint ulThrottleDurationInMsec)
	{
		CSmeCheckSgVerifyJob* job;
		CSmeCheckSgVerifyJob* ptr = (CSmeCheckSgVerifyJob*)@new(131288uL);
		bool constructed = false;
		try
		{
			if (ptr != null)
			{
				job = onb(ptr, *(CSmeNotify**)e);
			}
			else
			{
				job = null;
			}
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				delete(ptr);
			}
		}
		ond(job, rgwszDb, cDb, wszLogPath, wszLogBaseName, ulThrottleInterval, ulThrottleDurationInMsec);
		return one(job);
	}

	/// <summary>
	/// Thread entry point: treats lpParam as the job created by onc and runs oni on it.
	/// </summary>
	internal unsafe static uint onh(void* lpParam)
	{
		return oni((CSmeCheckSgVerifyJob*)lpParam);
	}

	internal unsafe static void ont(CSmeCheckSgVerifyJob* e)
	{
		ons(e, 100);
	}

	/// <summary>
	/// Unsigned subtraction keeps the elapsed time correct across a tick counter wraparound. For
	/// example, a start of 4294967000 and a current tick of 704 give 1000 ms, which is split into 1
	/// s and 0 ms.
	/// </summary>
	internal unsafe static void GetTimeDifference(uint timerStart, int* pcsec, int* pcmsec)
	{
		uint num = GetTickCount() - timerStart;
		*pcsec = (int)(num / 1000u);
		*pcmsec = (int)(num % 1000u);
	}

	/// <summary>
	/// Clears bit 28 and keeps every other bit; 0x90000001 becomes 0x80000001.
	/// </summary>
	internal static uint NTSTATUS_FROM_HRESULT(int errorCode)
	{
		return (uint)(errorCode & -268435457);
	}

	/// <summary>
	/// Treats any nonzero value as failure, including positive ones: hr = 1 gives true, and only 0
	/// gives false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool failed(int hr)
	{
		byte result;
		if (((hr != 0) ? 1 : 0) == 0)
		{
			result = 0;
		}
		else
		{
			result = 1;
		}
		return (byte)result != 0;
	}

	internal unsafe static void ooo(sm* e)
	{
		oos((sp*)e);
	}

	internal unsafe static void oop(sn* e)
	{
		oow((sr*)e);
	}

	internal unsafe static void ooq(so* e)
	{
		ooo((sm*)e);
	}

	internal unsafe static sm* oor(sm* e)
	{
		*(long*)e = 0L;
		return e;
	}

	internal unsafe static ICreateErrorInfo** oot(sp* e)
	{
		return (ICreateErrorInfo**)e;
	}

	internal unsafe static sq* oou(sp* e)
	{
		return *(sq**)e;
	}

	internal unsafe static sn* oov(sn* e)
	{
		*(long*)e = 0L;
		return e;
	}

	internal unsafe static IErrorInfo* oox(sr* e)
	{
		return *(IErrorInfo**)e;
	}

	internal unsafe static IErrorInfo** ooy(sr* e)
	{
		return (IErrorInfo**)e;
	}

	internal unsafe static ss* ooz(sr* e)
	{
		return *(ss**)e;
	}

	internal unsafe static sp* opc(sp* e)
	{
		*(long*)e = 0L;
		return e;
	}

	internal unsafe static sr* opd(sr* e)
	{
		*(long*)e = 0L;
		return e;
	}

	internal unsafe static int ope(_GUID* guidOne, _GUID* guidOther)
	{
		return IsEqualGUID(guidOne, guidOther);
	}

	/// <summary>
	/// Compares all 16 bytes of the two GUIDs and returns 1 when they are equal, 0 otherwise.
	/// </summary>
	internal unsafe static int IsEqualGUID(_GUID* rguid1, _GUID* rguid2)
	{
		return (memcmp(rguid1, rguid2, 16uL) == 0) ? 1 : 0;
	}

	internal unsafe static ushort* OLE2CT(ushort* lp)
	{
		return lp;
	}

	internal unsafe static ushort** opg(CComBSTR* e)
	{
		return (ushort**)e;
	}

	internal unsafe static CComBSTR* nim(CComBSTR* e)
	{
		*(long*)e = 0L;
		return e;
	}

	internal unsafe static ushort* T2OLE(ushort* lp)
	{
		return lp;
	}

	internal unsafe static long oph(long* _Time)
	{
		return _time64(_Time);
	}

	internal unsafe static CSmeVldHelper* opi(CSmeVldHelper* e, CSmeVldHelper* f)
	{
		return e;
	}

	/// <summary>
	/// Runs oqa only when opv returns 0, so the first failure code from opv is returned unchanged.
	/// </summary>
	internal unsafe static int opz(CSmeEseUtil* e, ushort* wszCheckingLogPath, SME_ESELOG_HEADER* pLastHdr, SME_ESELOG_HEADER* pReturnHdr, int bFastCheck, int bDown)
	{
		int num = 0;
		num = opv(e, wszCheckingLogPath, pReturnHdr, bFastCheck);
		if (num == 0)
		{
			num = oqa(e, wszCheckingLogPath, pLastHdr, pReturnHdr, bDown, bFastCheck, 0);
		}
		return num;
	}

	internal unsafe static int oqr(CSmeEseUtil* e, ushort* wszSnapInfoPath, ushort* wszInfoFilePath)
	{
		return -2147467259;
	}

	internal unsafe static int oqu(CSmeEseUtil* e, _TRUNCATED_LOG_INFO* pTruncateLogInfo, ushort* wszMounted)
	{
		return 0;
	}

	internal unsafe static long ori(long* _Time)
	{
		return _time64(_Time);
	}

	internal unsafe static CSmeCheckSgVerify* orj(CSmeCheckSgVerify* e, CSmeNotify* notifyObj)
	{
		*(CSmeNotify**)e = notifyObj;
		return e;
	}

	internal unsafe static void osl(tj* e)
	{
		otn((tf*)e);
	}

	internal unsafe static void osm(tk* e)
	{
		ouc((th*)e);
	}

	internal unsafe static void osq(tf* e)
	{
		otn(e);
	}

	internal unsafe static tl* osu(tf.iterator* e)
	{
		return otr((tf.const_iterator*)e);
	}

	/// <summary>
	/// True when ots reports the two iterators as not matching, so this is the negation of that
	/// comparison.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool osw(tf.const_iterator* e, tf.const_iterator* _Right)
	{
		byte result;
		if ((!ots(e, _Right)) ? true : false)
		{
			result = 1;
		}
		else
		{
			result = 0;
		}
		return (byte)result != 0;
	}

	internal unsafe static void osy(th* e)
	{
		ouc(e);
	}

	internal unsafe static de* otd(th.iterator* e)
	{
		return oug((th.const_iterator*)e);
	}

	/// <summary>
	/// Same negated comparison as osw, built on ouh for the other list type.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool otf(th.const_iterator* e, th.const_iterator* _Right)
	{
		byte result;
		if ((!ouh(e, _Right)) ? true : false)
		{
			result = 1;
		}
		else
		{
			result = 0;
		}
		return (byte)result != 0;
	}

	internal unsafe static tf* otj(tf* e, ti* _Parg, tp* _Al)
	{
		ti ti = *_Parg;
		ouv(e);
		return e;
	}

	/// <summary>
	/// Builds a node for _Keyval through oux, then points iterator `f` at it within list `e`.
	/// </summary>
	internal unsafe static tf.iterator* otl(tf* e, tf.iterator* f, de* _Keyval)
	{
		to._Node* pnode = oux(e, _Keyval);
		otq((tf.const_iterator*)f, pnode, e);
		return f;
	}

	internal unsafe static tp* oto(tp* e)
	{
		return e;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool otp(ti* e, de* _Left, de* _Right)
	{
		return sbm(_Left, _Right);
	}

	internal unsafe static tf.iterator* ost(tf.iterator* e, to._Node* _Pnode, tf* _Plist)
	{
		otq((tf.const_iterator*)e, _Pnode, _Plist);
		return e;
	}

	internal unsafe static tf.iterator* osv(tf.iterator* e)
	{
		owd((tf.const_iterator*)e);
		return e;
	}

	internal unsafe static ty._Node** otw(ty._Node* _Pnode)
	{
		return (ty._Node**)_Pnode;
	}

	internal unsafe static th* oty(th* e, ti* _Parg, ey* _Al)
	{
		ti ti = *_Parg;
		ovk(e);
		return e;
	}

	internal unsafe static de* oud(de* _Val)
	{
		return _Val;
	}

	internal unsafe static th.iterator* otc(th.iterator* e, ty._Node* _Pnode, th* _Plist)
	{
		ouf((th.const_iterator*)e, _Pnode, _Plist);
		return e;
	}

	internal unsafe static th.iterator* ote(th.iterator* e)
	{
		owi((th.const_iterator*)e);
		return e;
	}

	internal unsafe static th.iterator* oue(th.iterator* e)
	{
		owh((th.const_iterator*)e);
		return e;
	}

	internal unsafe static ua* oum(ua* e)
	{
		*(long*)e = 0L;
		return e;
	}

	internal unsafe static to._Node** ouo(to._Node* _Pnode)
	{
		return (to._Node**)_Pnode;
	}

	internal unsafe static uc* ouz(uc* e, ti* _Parg, tp* _Al)
	{
		ti ti = *_Parg;
		return e;
	}

	internal unsafe static de* ova(tl* _Val)
	{
		return (de*)_Val;
	}

	internal unsafe static tp* oto(tp* e, tp* f)
	{
		return e;
	}

	/// <summary>
	/// Frees a node's memory without running any teardown; owr runs oxs first but passes flag 0, so
	/// nothing is freed there.
	/// </summary>
	internal unsafe static void ovb(ue* e, to._Node* _Ptr, ulong __unnamed001)
	{
		delete(_Ptr);
	}

	internal unsafe static void ovc(uf* e, to._Node** _Ptr)
	{
	}

	internal unsafe static tf.iterator* ovd(tf.iterator* e)
	{
		owt((tf.const_iterator*)e);
		return e;
	}

	internal unsafe static tf.const_iterator* ove(tf.const_iterator* e)
	{
		owd(e);
		return e;
	}

	internal unsafe static ulong ovi(th* e)
	{
		return 461168601842738790uL;
	}

	internal unsafe static ug* ovp(ug* e, ti* _Parg, ey* _Al)
	{
		ti ti = *_Parg;
		return e;
	}

	internal unsafe static void ovq(uh* e, ty._Node* _Ptr, ulong __unnamed001)
	{
		delete(_Ptr);
	}

	internal unsafe static void ovr(ui* e, ty._Node** _Ptr)
	{
	}

	internal unsafe static th.const_iterator* ovs(th.const_iterator* e)
	{
		owi(e);
		return e;
	}

	internal unsafe static th.const_iterator* ovt(th.const_iterator* e)
	{
		owh(e);
		return e;
	}

	internal unsafe static ulong ovv(tf* e)
	{
		return 230584300921369395uL;
	}

	internal unsafe static uj* owb(uj* e, ti* _Parg, tp* _Al)
	{
		ti ti = *_Parg;
		return e;
	}

	internal unsafe static tf.const_iterator* owc(tf.const_iterator* e)
	{
		owt(e);
		return e;
	}

	internal unsafe static uk* owf(uk* e, ti* _Parg, ey* _Al)
	{
		ti ti = *_Parg;
		return e;
	}

	internal unsafe static ty._Node* owg(uh* e, ulong _Count)
	{
		return oxk(_Count, 0L);
	}

	internal unsafe static to* owo(to* e, ti* _Parg, tp* _Al)
	{
		ti ti = *_Parg;
		return e;
	}

	internal unsafe static ulong owp(tp* e)
	{
		return 230584300921369395uL;
	}

	internal unsafe static to._Node* owq(ue* e, ulong _Count)
	{
		return oxm(_Count, 0L);
	}

	internal unsafe static void owr(ue* e, to._Node* _Ptr)
	{
		oxs(_Ptr, 0u);
	}

	/// <summary>
	/// Stores the value into the slot only when the slot pointer is not null. oxo, owz and oxr
	/// follow the same rule.
	/// </summary>
	internal unsafe static void ows(uf* e, to._Node** _Ptr, to._Node** _Val)
	{
		if (_Ptr != null)
		{
			*(long*)_Ptr = *(long*)_Val;
		}
	}

	internal unsafe static ty* owx(ty* e, ti* _Parg, ey* _Al)
	{
		ti ti = *_Parg;
		return e;
	}

	internal unsafe static void owy(uh* e, ty._Node* _Ptr)
	{
		oxt(_Ptr, 0u);
	}

	internal unsafe static void owz(ui* e, ty._Node** _Ptr, ty._Node** _Val)
	{
		if (_Ptr != null)
		{
			*(long*)_Ptr = *(long*)_Val;
		}
	}

	internal unsafe static ud* oxb(ud* e, ti _Parg)
	{
		return e;
	}

	internal unsafe static tz* oxc(tz* e, ti _Parg)
	{
		return e;
	}

	internal unsafe static void oxf(to._Node** _Ptr)
	{
	}

	internal unsafe static void oxg(ty._Node** _Ptr)
	{
	}

	/// <summary>
	/// Swaps two single bytes through a temporary.
	/// </summary>
	internal unsafe static void oxh(sbyte* _Left, sbyte* _Right)
	{
		sbyte b = *_Left;
		*_Left = *_Right;
		*_Right = b;
	}

	internal unsafe static uf* oxi(uf* e, tp* f)
	{
		return e;
	}

	internal unsafe static ui* oxj(ui* e, ey* f)
	{
		return e;
	}

	internal unsafe static ue* oxl(ue* e, tp* f)
	{
		return e;
	}

	internal unsafe static void oxn(to._Node* _Ptr)
	{
		oxs(_Ptr, 0u);
	}

	internal unsafe static void oxo(to._Node** _Ptr, to._Node** _Val)
	{
		if (_Ptr != null)
		{
			*(long*)_Ptr = *(long*)_Val;
		}
	}

	internal unsafe static uh* oxp(uh* e, ey* f)
	{
		return e;
	}

	internal unsafe static void oxq(ty._Node* _Ptr)
	{
		oxt(_Ptr, 0u);
	}

	internal unsafe static void oxr(ty._Node** _Ptr, ty._Node** _Val)
	{
		if (_Ptr != null)
		{
			*(long*)_Ptr = *(long*)_Val;
		}
	}

	/// <summary>
	/// Tears down the node with oxu, and frees it only when bit 0 of `f` is set. oxt below does the
	/// same with oxv for the other node type.
	/// </summary>
	internal unsafe static void* oxs(to._Node* e, uint f)
	{
		oxu(e);
		if ((f & 1) != 0)
		{
			delete(e);
		}
		return e;
	}

	internal unsafe static void* oxt(ty._Node* e, uint f)
	{
		oxv(e);
		if ((f & 1) != 0)
		{
			delete(e);
		}
		return e;
	}

	internal unsafe static random_access_iterator_tag* oxx(random_access_iterator_tag* e, py* f)
	{
		return e;
	}

	internal unsafe static int oym(CSmeExchInfo* e, ushort* bstrServer, _SME_EXCHANGE_INFO** pExInfo, int bConfig)
	{
		return 0;
	}

	internal static double oyn(long _Time1, long _Time2)
	{
		return _difftime64(_Time1, _Time2);
	}

	internal unsafe static long oyo(tm* _Tm)
	{
		return _mktime64(_Tm);
	}

	/// <summary>
	/// Calls ozq with 0 to set up the container; ozf later calls ozr on the same object.
	/// </summary>
	internal unsafe static uo* oze(uo* e)
	{
		ozq(e, 0uL);
		return e;
	}

	internal unsafe static void ozf(uo* e)
	{
		ozr(e);
	}

	internal unsafe static up* ozj(up* e)
	{
		ozz(e, 0uL);
		return e;
	}

	internal unsafe static void ozk(up* e)
	{
		paa(e);
	}

	internal unsafe static uu* ozt(uu* e, uq* _Al)
	{
		return e;
	}

	internal unsafe static uq* ozu(uq* e)
	{
		return e;
	}

	internal unsafe static uq* ozu(uq* e, uq* f)
	{
		return e;
	}

	internal unsafe static uv* pac(uv* e, us* _Al)
	{
		return e;
	}

	internal unsafe static us* pad(us* e)
	{
		return e;
	}

	internal unsafe static us* pad(us* e, us* f)
	{
		return e;
	}

	/// <summary>
	/// Returns a fixed constant, whatever the container holds; pam, pay and paz likewise return
	/// fixed values.
	/// </summary>
	internal unsafe static ulong paf(uo* e)
	{
		return 2305843009213693951uL;
	}

	internal unsafe static void pag(uo* e, _Snapsvc_stats2** _First, _Snapsvc_stats2** _Last)
	{
	}

	internal unsafe static void paj(uq* e, _Snapsvc_stats2** _Ptr, ulong __unnamed001)
	{
		delete(_Ptr);
	}

	/// <summary>
	/// Asks pbr for storage for _Count pointer elements; par does the same for 32-bit elements
	/// through pbw.
	/// </summary>
	internal unsafe static _Snapsvc_stats2** pak(uq* e, ulong _Count)
	{
		return pbr(_Count, 0L);
	}

	internal unsafe static ulong pam(up* e)
	{
		return 4611686018427387903uL;
	}

	internal unsafe static void pan(up* e, uint* _First, uint* _Last)
	{
	}

	internal unsafe static void paq(us* e, uint* _Ptr, ulong __unnamed001)
	{
		delete(_Ptr);
	}

	internal unsafe static uint* par(us* e, ulong _Count)
	{
		return pbw(_Count, 0L);
	}

	/// <summary>
	/// Forwards the iterator's setup to pbb, with `e` reinterpreted as its base type; pav does the
	/// same through pbe.
	/// </summary>
	internal unsafe static um* pas(um* e, _Snapsvc_stats2** _Ptr, _Container_base* _Pvector)
	{
		pbb((uw*)e, _Ptr, _Pvector);
		return e;
	}

	/// <summary>
	/// The distance between two iterators comes from pbc; pax uses pbf.
	/// </summary>
	internal unsafe static long pau(um* e, uw* _Right)
	{
		return pbc((uw*)e, _Right);
	}

	internal unsafe static un* pav(un* e, uint* _Ptr, _Container_base* _Pvector)
	{
		pbe((ux*)e, _Ptr, _Pvector);
		return e;
	}

	internal unsafe static long pax(un* e, ux* _Right)
	{
		return pbf((ux*)e, _Right);
	}

	internal unsafe static ulong pay(uq* e)
	{
		return 2305843009213693951uL;
	}

	internal unsafe static ulong paz(us* e)
	{
		return 4611686018427387903uL;
	}

	/// <summary>
	/// Moves the iterator by _Off through pbi and returns the same iterator; pbd does this through
	/// pbj.
	/// </summary>
	internal unsafe static um* pba(um* e, long _Off)
	{
		pbi((uw*)e, _Off);
		return e;
	}

	internal unsafe static un* pbd(un* e, long _Off)
	{
		pbj((ux*)e, _Off);
		return e;
	}

	internal unsafe static uy* pbg(uy* e)
	{
		*(long*)e = 0L;
		return e;
	}

	internal unsafe static uz* pbh(uz* e)
	{
		*(long*)e = 0L;
		return e;
	}

	/// <summary>
	/// Writes _Count copies of *_Val starting at _First through pcy; pbm does the same for 32-bit
	/// values through pcz.
	/// </summary>
	internal unsafe static void pbl(_Snapsvc_stats2** _First, ulong _Count, _Snapsvc_stats2** _Val, uq* _Al)
	{
		pcy(_First, _Count, _Val);
	}

	internal unsafe static void pbm(uint* _First, ulong _Count, uint* _Val, us* _Al)
	{
		pcz(_First, _Count, _Val);
	}

	internal unsafe static void pbn(_Snapsvc_stats2** _First, _Snapsvc_stats2** _Last, uq* _Al)
	{
	}

	/// <summary>
	/// Forwards the range and target to pdn, with the container itself passed as its allocator.
	/// </summary>
	internal unsafe static _Snapsvc_stats2** pbo(uo* e, _Snapsvc_stats2** _First, _Snapsvc_stats2** _Last, _Snapsvc_stats2** _Ptr)
	{
		return pdn(_First, _Last, _Ptr, (uq*)e);
	}

	/// <summary>
	/// Hands the whole range and the value to pcj.
	/// </summary>
	internal unsafe static void pbp(_Snapsvc_stats2** _First, _Snapsvc_stats2** _Last, _Snapsvc_stats2** _Val)
	{
		pcj(_First, _Last, _Val);
	}
}
