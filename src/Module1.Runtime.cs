/*
 * Starts and stops the module. The static constructor builds a LanguageSupport on the stack, runs
 * its Initialize and always destroys it. DefaultDomainInitialize and InitializeAppDomainCore run
 * the start-up stages, each guarded by a flag or a progress state so that a repeated call skips
 * what has already run. On shut-down, _run_exit_list calls an exit list from its last entry to its
 * first, then frees the list and ends the lock. The lock is kept as a raw GCHandle pointer, which
 * SetLock fills and ReleaseLock frees.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using CrtImplementationDetails;

// Start-up and shut-down of the module: its state, the exit lists and the lock.
internal partial class Module1
{
	/// <summary>
	/// The attribute keeps each of these static value fields at one fixed address for as long as it
	/// exists.
	/// </summary>
	[FixedAddressValueType]
	internal static int domainCount;
	[FixedAddressValueType]
	internal static bool defaultDomainEntered;
	[FixedAddressValueType]
	internal static bool defaultInitializedPerProcess;
	[FixedAddressValueType]
	internal static bool defaultInitializedNative;
	[FixedAddressValueType]
	internal static bool defaultInitializedNativeFromCctor;
	[FixedAddressValueType]
	internal static __enative_startup_state __native_startup_state;
	[FixedAddressValueType]
	internal static uint __native_dllmain_reason = uint.MaxValue;
	[FixedAddressValueType]
	internal static unsafe void** __onexitbegin_m;
	[FixedAddressValueType]
	internal static unsafe void** __onexitend_m;
	[FixedAddressValueType]
	internal static uint __exit_list_size_m;

	/// <summary>
	/// The module starts on its first use: the start-up stages run once per domain.
	/// </summary>
	static unsafe Module1()
	{
		LanguageSupport languageSupport;
		LanguageSupport_Construct(&languageSupport);
		// The finally destroys the stack LanguageSupport even when Initialize throws.
		try
		{
			LanguageSupport_Initialize(&languageSupport);
		}
		finally
		{
			LanguageSupport_Destroy(&languageSupport);
		}
	}
	/// <summary>
	/// Both HasPerProcess and HasNative return true, so only the flags guard the stages in
	/// DefaultDomainInitialize.
	/// </summary>
	internal static bool HasPerProcess()
	{
		return true;
	}
	internal static bool HasNative()
	{
		return true;
	}
	internal static void DefaultDomainInitialize()
	{
		defaultDomainEntered = true;
		// The flag makes a second call skip _initatexit_m.
		if (HasPerProcess() && !defaultInitializedPerProcess)
		{
			_initatexit_m();
			progressPerProcess = Progress.State.Completed;
			defaultInitializedPerProcess = true;
		}
		// The native stage moves straight from __uninitialized to __initialized and records that
		// the static constructor did it.
		if (HasNative() && !defaultInitializedNative && __native_startup_state == __enative_startup_state.__uninitialized)
		{
			__native_startup_state = __enative_startup_state.__initialized;
			progressNative = Progress.State.Completed;
			defaultInitializedNative = true;
			defaultInitializedNativeFromCctor = true;
		}
	}
	internal static unsafe void InitializeAppDomainCore(LanguageSupport* _this)
	{
		isDefaultDomain = AppDomain.CurrentDomain.IsDefaultAppDomain();
		if (isDefaultDomain)
		{
			InitializeDefaultAppDomain(_this);
		}
		// The message for the per-domain stage is stored before that stage starts.
		gcroot_Assign((gcroot_string*)_this, "The C++ module failed to load during appdomain initialization.\n");
		// If _initatexit_app_domain throws, progressPerAppDomain stays at Started rather than
		// Completed.
		progressPerAppDomain = Progress.State.Started;
		_initatexit_app_domain();
		progressPerAppDomain = Progress.State.Completed;
		InitializeUninitializer(_this);
		// initialized is set only after every earlier step has returned.
		initialized = 1;
	}
	internal static unsafe void _app_exit_callback()
	{
		_run_exit_list(ref __onexitbegin_app_domain, ref __onexitend_app_domain, ref __exit_list_size_app_domain);
	}
	internal static unsafe void _exit_callback()
	{
		_run_exit_list(ref __onexitbegin_m, ref __onexitend_m, ref __exit_list_size_m);
	}
	/// <summary>
	/// Calls each entry of an exit list, a method token of this module, from the last to the first,
	/// then frees the list and drops its reference on the lock. A list never set up is skipped.
	/// </summary>
	internal static unsafe void _run_exit_list(ref void** onexitbegin, ref void** onexitend, ref uint exit_list_size)
	{
		// A null begin means the list was never set up, so TerminateLock is not reached either.
		if (onexitbegin == null)
		{
			return;
		}
		void** begin = (void**)DecodePointer(onexitbegin);
		void** end = (void**)DecodePointer(onexitend);
		// end starts one past the last slot, so the pre-decrement visits, for example, slots 2, 1,
		// 0 of a three-slot list; null slots are skipped.
		while (--end >= begin)
		{
			if (*end != null)
			{
				((delegate*<void>)ResolveFunctionPointer(*end))();
			}
		}
		// The block is freed with FreeHGlobal, so the list must come from a matching allocation.
		Marshal.FreeHGlobal(new IntPtr(begin));
		// Nulling both ends makes any later run of the same list return at once.
		onexitbegin = null;
		onexitend = null;
		exit_list_size = 0u;
		TerminateLock();
	}
	internal static unsafe void UninitializeDefaultDomain()
	{
		// Clearing the flag afterwards makes repeated calls do nothing.
		if (defaultDomainEntered)
		{
			UninitializeDefaultDomainCore(null);
			defaultDomainEntered = false;
		}
	}
	internal static unsafe void SetLock(object value)
	{
		// A normal GCHandle keeps value alive until ReleaseLock frees the handle.
		lockHandle = GCHandle.ToIntPtr(GCHandle.Alloc(value)).ToPointer();
	}
	internal static object GetLock()
	{
		object handle = LockHandleValue();
		return handle == null ? null : ((GCHandle)handle).Target;
	}
	internal static unsafe void ReleaseLock()
	{
		if (lockHandle != null)
		{
			// The pointer is nulled so that a second ReleaseLock does nothing.
			GCHandle.FromIntPtr(new IntPtr(lockHandle)).Free();
			lockHandle = null;
		}
	}
}
