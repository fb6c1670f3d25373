/*
 * Support routines for a module that mixes native-layout structures with managed code. Some wrap
 * COM data: VARIANT copy or move, BSTR access, and interface-pointer slots whose zero values or
 * failing HRESULTs are raised through _com_issue_error. Others keep GCHandle values inside
 * native-layout boxes so those boxes can refer to managed objects; each box is allocated, then
 * given a target, and freed last. The rest track load and unload: LoadNativeModule increments hcn
 * before mai, OnProcessExit and ReleaseLoadReference decrement it and call mal at zero, and
 * BeginCacheScope gates setup of the exit-callback lists.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using App;
using ATL;
using ATL._ATL_SAFE_ALLOCA_IMPL;
using SmeExchangeAdministrator;
using std;

internal partial class Module1
{
	/// <summary>
	/// With fCopy, d is initialized and receives a deep copy through VariantCopy while varSrc keeps
	/// its value, and a failing HRESULT goes to _com_issue_error. Without fCopy the 24 raw bytes
	/// move into d and the source's type tag is zeroed (VT_EMPTY), so ownership passes to d and
	/// clearing varSrc later releases nothing a second time.
	/// </summary>
	internal unsafe static _variant_t* CopyVariant(_variant_t* d, tagVARIANT* varSrc, [MarshalAs(UnmanagedType.U1)] bool fCopy)
	{
		if (fCopy)
		{
			VariantInit((tagVARIANT*)d);
			int num = VariantCopy((tagVARIANT*)d, varSrc);
			if (num >= 0)
			{
				return d;
			}
			_com_issue_error(num);
		}
		memcpy_s((void*)d, 24uL, (void*)varSrc, 24uL);
		*(short*)varSrc = 0;
		return d;
	}

	internal unsafe static void ClearVariant(_variant_t* d)
	{
		VariantClear((tagVARIANT*)d);
	}

	internal unsafe static void FreeMemory(void* p)
	{
		free(p);
	}

	internal static uint GetRecordFormatId()
	{
		return 3u;
	}

	internal unsafe static ushort* OLE2T(ushort* lp)
	{
		return lp;
	}

	internal unsafe static ushort* GetBstrPointer(CComBSTR* d)
	{
		// Reads the first 8 bytes of the CComBSTR as the BSTR pointer it holds; the string is not
		// copied, so the result is valid only while d still owns it.
		return (ushort*)(*(long*)d);
	}

	internal unsafe static void FreeBstr(CComBSTR* d)
	{
		SysFreeString((ushort*)(*(long*)d));
	}

	internal unsafe static void RegisterProcessExitHandler()
	{
		_atexit_m((delegate*<void>)(&luc));
	}

	/// <summary>
	/// Returns the same fixed failure HRESULT whatever the arguments, as GetNotSupportedHResultAlt
	/// does.
	/// </summary>
	internal unsafe static int GetNotSupportedHResult(ExchgCDOExmAdmin* d, ExchgServerEntry* exchServerEntry)
	{
		return -2147467259;
	}

	internal unsafe static int GetNotSupportedHResultAlt(ExchgCDOExmAdmin* d, ExchgServerEntry* exchServerEntry)
	{
		return -2147467259;
	}

	/// <summary>
	/// Each Get...Handle reads the interface pointer stored in the first 8 bytes of its wrapper; a
	/// zero slot is reported through _com_issue_error with a fixed failure code and not returned.
	/// </summary>
	internal unsafe static Field* GetFieldHandle(FieldHandle* d)
	{
		ulong num = (ulong)(*(long*)d);
		if (num == 0)
		{
			_com_issue_error(-2147467261);
		}
		return (Field*)num;
	}

	internal unsafe static Fields* GetFieldsHandle(FieldsHandle* d)
	{
		ulong num = (ulong)(*(long*)d);
		if (num == 0)
		{
			_com_issue_error(-2147467261);
		}
		return (Fields*)num;
	}

	internal unsafe static DataSourceHandle* ResetDataSourceHandle(DataSourceHandle* d)
	{
		*(long*)d = 0L;
		return d;
	}

	internal unsafe static IDataSource2* GetDataSourceHandle(DataSourceHandle* d)
	{
		ulong num = (ulong)(*(long*)d);
		if (num == 0)
		{
			_com_issue_error(-2147467261);
		}
		return (IDataSource2*)num;
	}

	internal unsafe static SafeAllocaHandle* ResetSafeAllocaHandle(SafeAllocaHandle* d)
	{
		*(long*)d = 0L;
		return d;
	}

	internal unsafe static NativeHandleA* ResetNativeHandleA(NativeHandleA* d)
	{
		*(long*)d = 0L;
		return d;
	}

	/// <summary>
	/// The slot is zeroed before lvy runs, so if lvy returns the one tolerated failure code without
	/// setting it, a later GetExchangeServerHandle raises an error and does not use a stale
	/// pointer. Every other negative result is raised here. CreateStorageGroup,
	/// CreateMailboxStoreDb and CreatePublicStoreDb follow the same steps with lwa, lwd and lwf.
	/// </summary>
	internal unsafe static ExchangeServerHandle* CreateExchangeServer(ExchangeServerHandle* d, _GUID* clsid, IUnknown* pOuter, uint dwClsContext)
	{
		*(long*)d = 0L;
		int num = lvy(d, clsid, pOuter, dwClsContext);
		if (num < 0 && num != -2147467262)
		{
			_com_issue_error(num);
		}
		return d;
	}

	internal unsafe static IExchangeServer* GetExchangeServerHandle(ExchangeServerHandle* d)
	{
		ulong num = (ulong)(*(long*)d);
		if (num == 0)
		{
			_com_issue_error(-2147467261);
		}
		return (IExchangeServer*)num;
	}

	internal unsafe static StorageGroupHandle* CreateStorageGroup(StorageGroupHandle* d, _GUID* clsid, IUnknown* pOuter, uint dwClsContext)
	{
		*(long*)d = 0L;
		int num = lwa(d, clsid, pOuter, dwClsContext);
		if (num < 0 && num != -2147467262)
		{
			_com_issue_error(num);
		}
		return d;
	}

	internal unsafe static IStorageGroup* GetStorageGroupHandle(StorageGroupHandle* d)
	{
		ulong num = (ulong)(*(long*)d);
		if (num == 0)
		{
			_com_issue_error(-2147467261);
		}
		return (IStorageGroup*)num;
	}

	internal unsafe static MailboxStoreDbHandle* CreateMailboxStoreDb(MailboxStoreDbHandle* d, _GUID* clsid, IUnknown* pOuter, uint dwClsContext)
	{
		*(long*)d = 0L;
		int num = lwd(d, clsid, pOuter, dwClsContext);
		if (num < 0 && num != -2147467262)
		{
			_com_issue_error(num);
		}
		return d;
	}

	internal unsafe static IMailboxStoreDB* GetMailboxStoreDbHandle(MailboxStoreDbHandle* d)
	{
		ulong num = (ulong)(*(long*)d);
		if (num == 0)
		{
			_com_issue_error(-2147467261);
		}
		return (IMailboxStoreDB*)num;
	}

	internal unsafe static PublicStoreDbHandle* CreatePublicStoreDb(PublicStoreDbHandle* d, _GUID* clsid, IUnknown* pOuter, uint dwClsContext)
	{
		*(long*)d = 0L;
		int num = lwf(d, clsid, pOuter, dwClsContext);
		if (num < 0 && num != -2147467262)
		{
			_com_issue_error(num);
		}
		return d;
	}

	internal unsafe static IPublicStoreDB* GetPublicStoreDbHandle(PublicStoreDbHandle* d)
	{
		ulong num = (ulong)(*(long*)d);
		if (num == 0)
		{
			_com_issue_error(-2147467261);
		}
		return (IPublicStoreDB*)num;
	}

	internal unsafe static NativeHandleB* ResetNativeHandleB(NativeHandleB* d)
	{
		*(long*)d = 0L;
		return d;
	}

	internal unsafe static void RegisterDomainExitHandler()
	{
		_atexit_m((delegate*<void>)(&lyd));
	}

	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal unsafe static GcHandleBox* AllocateGcHandle(GcHandleBox* d)
	{
		// GCHandle.Alloc(null) makes a normal handle with no target; its IntPtr value is stored in
		// d so native-layout code can hold a managed reference. SetGcHandleTarget must run before
		// GetGcHandleTarget returns anything but null, and FreeGcHandle must run once at the end.
		IntPtr handle = (IntPtr)GCHandle.Alloc(null);
		*(long*)d = (long)handle.ToPointer();
		return d;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void FreeGcHandle(GcHandleBox* d)
	{
		GCHandle gCHandle = (GCHandle)new IntPtr(*(long*)d);
		gCHandle.Free();
		*(long*)d = 0L;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static GcHandleBox* SetGcHandleTarget(GcHandleBox* d, PowerExchangeAdministrator t)
	{
		GCHandle gCHandle = (GCHandle)new IntPtr(*(long*)d);
		gCHandle.Target = t;
		return d;
	}

	[SecuritySafeCritical]
	internal unsafe static PowerExchangeAdministrator GetGcHandleTarget(GcHandleBox* d)
	{
		GCHandle gCHandle = (GCHandle)new IntPtr(*(long*)d);
		return (PowerExchangeAdministrator)gCHandle.Target;
	}

	[SecuritySafeCritical]
	internal unsafe static PowerExchangeAdministrator ReadGcHandleTarget(GcHandleBox* d)
	{
		GCHandle gCHandle = (GCHandle)new IntPtr(*(long*)d);
		return (PowerExchangeAdministrator)gCHandle.Target;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsReasonNotMax()
	{
		return __native_dllmain_reason != uint.MaxValue;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsProcessAttach()
	{
		return __native_dllmain_reason == 1u;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsProcessDetach()
	{
		return __native_dllmain_reason == 0u;
	}

	/// <summary>
	/// Example: reason 1 or 0 gives false, while MaxValue or 2 gives true, so the result is true
	/// for any value other than the attach (1) and detach (0) codes.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsThreadReasonOnly()
	{
		if (__native_dllmain_reason == uint.MaxValue)
		{
			return true;
		}
		return __native_dllmain_reason != 1u && __native_dllmain_reason != 0u;
	}

	internal static void ThrowNestedModuleLoadException(Exception innerException, Exception nestedException)
	{
		throw new App.ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
	}

	internal static void ThrowModuleLoadException(string errorMessage)
	{
		throw new App.ModuleLoadException(errorMessage);
	}

	internal static void ThrowModuleLoadException(string errorMessage, Exception innerException)
	{
		throw new App.ModuleLoadException(errorMessage, innerException);
	}

	internal static void RegisterUninitializer(EventHandler handler)
	{
		App.ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
	}

	[SecuritySafeCritical]
	internal unsafe static int KeepAliveCookie(void* cookie)
	{
		GC.KeepAlive(int.MaxValue);
		return 0;
	}

	[SecuritySafeCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsStartupInProgress()
	{
		// True while either startup path is unfinished: lzq() with hcj still false, or lzr() with
		// hcm false and the native startup state still 0. ExecuteExitCallbacks clears hcj and hcm,
		// which changes this result.
		return (lzq() && !hcj) || (lzr() && !hcm && (int)__native_startup_state == 0);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsRuntimeInitialized()
	{
		return hcl;
	}

	internal static void ResetCallbackCounter()
	{
		// Zeroes ThreadIndex, whatever the method name suggests; OnProcessExit does nothing while
		// ThreadIndex is 0.
		ThreadIndex = 0;
	}

	internal static void ResetCallbackGuard()
	{
		ThreadCount = 0;
	}

	internal static void ClearProgressFlag()
	{
		Initialized = false;
	}

	internal static void ResetProgressStateBu()
	{
		InitState = Progress.State.NotInitialized;
	}

	internal static void ResetProgressStateCc()
	{
		ShutdownState = Progress.State.NotInitialized;
	}

	internal static void ResetProgressStateK()
	{
		ExitState = Progress.State.NotInitialized;
	}

	internal static void ResetProgressStateZ()
	{
		LockState = Progress.State.NotInitialized;
	}

	[SecurityCritical]
	internal unsafe static void ReportDefaultDomainLoadFailure(LanguageSupport* d)
	{
		// The message is put in the handle before lzu runs, so any error path that later reads
		// GetAunMessage reports this step.
		SetAunMessage((LanguageHandleBox*)d, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
		lzu();
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void ReportUnloadRegistrationFailure(LanguageSupport* d)
	{
		SetAunMessage((LanguageHandleBox*)d, "The C++ module failed to load during registration for the unload events.\n");
		RegisterUninitializer(new EventHandler(OnProcessExit));
	}

	[SecurityCritical]
	internal static void RunAppExitCallback()
	{
		_app_exit_callback();
	}

	[SecurityCritical]
	internal unsafe static int ExecuteExitCallbacks(void* cookie)
	{
		// Runs _exit_callback first. _cexit and the reset of the native startup state happen only
		// when hcv is set, and hcv is then cleared so they cannot run twice.
		_exit_callback();
		hcj = false;
		if (hcv)
		{
			_cexit();
			__native_startup_state = __enative_startup_state.__uninitialized;
			hcv = false;
		}
		hcm = false;
		return 0;
	}

	[PrePrepareMethod]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	internal static void OnProcessExit(object source, EventArgs arguments)
	{
		// Acts only when ThreadIndex is nonzero and this caller is the first to swap ThreadCount
		// from 0 to 1, so repeated exit events run the callbacks once. Example: hcn at 1 drops to
		// 0, the app exit callback runs, then mal; hcn at 2 drops to 1 and mal is skipped.
		if (ThreadIndex != 0 && Interlocked.Exchange(ref ThreadCount, 1) == 0)
		{
			bool flag = Interlocked.Decrement(ref hcn) == 0;
			RunAppExitCallback();
			if (flag)
			{
				mal();
			}
		}
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal unsafe static void ReleaseLoadReference(LanguageSupport* d, Exception innerException)
	{
		try
		{
			// Same release as OnProcessExit without the once-only guard; any exception is wrapped
			// with innerException as the primary failure, so the load error that led here is kept.
			bool flag = Interlocked.Decrement(ref hcn) == 0;
			RunAppExitCallback();
			if (flag)
			{
				mal();
			}
		}
		catch (Exception ex)
		{
			ThrowNestedModuleLoadException(innerException, ex);
		}
		catch
		{
			ThrowNestedModuleLoadException(innerException, null);
		}
	}

	[SecurityCritical]
	internal unsafe static LanguageSupport* PinLanguageSupport(LanguageSupport* d)
	{
		AllocateAunHandle((LanguageHandleBox*)d);
		return d;
	}

	[SecurityCritical]
	internal unsafe static void UnpinLanguageSupport(LanguageSupport* d)
	{
		FreeAunHandle((LanguageHandleBox*)d);
	}

	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[DebuggerStepThrough]
	internal unsafe static void LoadNativeModule(LanguageSupport* d)
	{
		bool flag = false;
		RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			// Set first so a failure anywhere below reports this message through GetAunMessage.
			SetAunMessage((LanguageHandleBox*)d, "The C++ module failed to load.\n");
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
			}
			finally
			{
				// Incrementing inside the finally of a constrained region keeps the increment and
				// flag = true together, so the catch blocks release the reference exactly when it
				// was taken.
				Interlocked.Increment(ref hcn);
				flag = true;
			}
			mai(d);
		}
		catch (Exception ex)
		{
			if (flag)
			{
				ReleaseLoadReference(d, ex);
			}
			ThrowModuleLoadException(GetAunMessage((LanguageHandleBox*)d), ex);
		}
		catch
		{
			if (flag)
			{
				ReleaseLoadReference(d, null);
			}
			ThrowModuleLoadException(GetAunMessage((LanguageHandleBox*)d), null);
		}
	}

	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal unsafe static LanguageHandleBox* AllocateAunHandle(LanguageHandleBox* d)
	{
		IntPtr handle = (IntPtr)GCHandle.Alloc(null);
		*(long*)d = (long)handle.ToPointer();
		return d;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void FreeAunHandle(LanguageHandleBox* d)
	{
		GCHandle gCHandle = (GCHandle)new IntPtr(*(long*)d);
		gCHandle.Free();
		*(long*)d = 0L;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static LanguageHandleBox* SetAunMessage(LanguageHandleBox* d, string t)
	{
		GCHandle gCHandle = (GCHandle)new IntPtr(*(long*)d);
		gCHandle.Target = t;
		return d;
	}

	[SecuritySafeCritical]
	internal unsafe static string GetAunMessage(LanguageHandleBox* d)
	{
		GCHandle gCHandle = (GCHandle)new IntPtr(*(long*)d);
		return (string)gCHandle.Target;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static ValueType GetCachedValueType()
	{
		if (hex != null)
		{
			return (ValueType)GCHandle.FromIntPtr(new IntPtr(hex));
		}
		return null;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void SetCachedValue(object value)
	{
		hex = 0L;
		may(value);
	}

	[SecuritySafeCritical]
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool HasCachedValue()
	{
		return maz() != null;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void IncrementCacheDepth()
	{
		// On first use the object is created and ProcessFlags reset, so the count is 1 after this
		// call. Example: two IncrementCacheDepth calls then one DecrementCacheDepth leave
		// ProcessFlags at 1 with mba not yet called.
		if (!HasCachedValue())
		{
			SetCachedValue(new object());
			ProcessFlags = 0;
		}
		ProcessFlags++;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void DecrementCacheDepth()
	{
		ProcessFlags--;
		if (ProcessFlags == 0)
		{
			mba();
		}
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void EnterCacheLock()
	{
		// If maz() returns null, Monitor.Enter throws ArgumentNullException; TryEnterCacheLock
		// checks HasCachedValue first to avoid that.
		Monitor.Enter(maz());
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void ExitCacheLock()
	{
		Monitor.Exit(maz());
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool TryEnterCacheLock()
	{
		bool result = false;
		if (HasCachedValue())
		{
			EnterCacheLock();
			result = true;
		}
		return result;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool TryExitCacheLock()
	{
		bool result = false;
		if (HasCachedValue())
		{
			ExitCacheLock();
			result = true;
		}
		return result;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool BeginCacheScope()
	{
		IncrementCacheDepth();
		return HasCachedValue();
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void EndCacheScope()
	{
		DecrementCacheDepth();
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static int _initatexit_m()
	{
		bool flag = true;
		int result = 0;
		if (BeginCacheScope() == flag)
		{
			// 256 bytes hold 32 eight-byte function pointers, hence het = 32; begin and end both
			// point at the start, so the list is empty. The stored pointer is encoded through
			// EncodePointer.
			heu = (delegate*<void>*)EncodePointer(Marshal.AllocHGlobal(256).ToPointer());
			hev = heu;
			het = 32uL;
			result = 1;
		}
		return result;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static int _initatexit_app_domain()
	{
		bool flag = true;
		if (BeginCacheScope() == flag)
		{
			__onexitbegin_app_domain = (delegate*<void>*)EncodePointer(Marshal.AllocHGlobal(256).ToPointer());
			__onexitend_app_domain = __onexitbegin_app_domain;
			__exit_list_size_app_domain = 32uL;
		}
		return 1;
	}

	internal unsafe static void TidyFacetRegistrations(_Fac_tidy_reg_t* d)
	{
		if (hfx != null)
		{
			// Nodes link through their first 8 bytes; each node is unlinked before mbl and delete
			// run on it, and hfx ends as null.
			do
			{
				_Fac_node* ptr = hfx;
				hfx = (_Fac_node*)(*(long*)hfx);
				mbl(ptr);
				delete((void*)ptr);
			}
			while (hfx != null);
		}
	}

	internal unsafe static void* ReleaseFacetNode(_Fac_node* d, uint A_0)
	{
		mbl(d);
		// Bit 0 of A_0 decides whether the node memory is also deleted: 1 deletes it after mbl, 0
		// only runs mbl. The pointer is returned either way.
		if ((A_0 & 1u) != 0)
		{
			delete((void*)d);
		}
		return d;
	}

	internal unsafe static void RegisterFacetTidyExit()
	{
		_atexit_m((delegate*<void>)(&mbp));
	}

	[DebuggerStepThrough]
	internal static ModuleHandle GetThisModuleHandle()
	{
		return typeof(ThisModule).Module.ModuleHandle;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken)
	{
		// Treats the pointer value as a metadata token of this module, keeping only its low 32
		// bits through the int cast, resolves it to a method handle and returns that method's
		// native entry point.
		return (delegate*<void*>)GetThisModuleHandle().ResolveMethodHandle((int)(nint)methodToken).GetFunctionPointer().ToPointer();
	}
}
