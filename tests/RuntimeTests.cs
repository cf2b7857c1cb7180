/*
 * Checks the mixed-mode startup and shutdown state held in Module1's static fields, the growth and
 * running of encoded exit lists, the module-load exception helpers, and the lock, root-handle,
 * pointer-encoding and initialization helpers. Exit-list entries are metadata tokens of Module1's
 * own parameterless methods. Tests change shared static fields directly and then restore their
 * startup values, because later tests and the module's own shutdown read the same state. ShutDown
 * runs the module in a second AppDomain and reports its final state through a process-wide
 * environment variable.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using CrtImplementationDetails;
using Xunit;

public unsafe class RuntimeTests
{
	/// <summary>
	/// Returns a private static method's metadata token as a pointer, the form that exit-list
	/// entries and ResolveFunctionPointer take.
	/// </summary>
	static void* Token(string name) => (void*)typeof(Module1).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static, null, Type.EmptyTypes, null).MetadataToken;
	static void* Decoded(void* p) => Module1.DecodePointer(p);

	[Fact]
	public void StartUp()
	{
		Assert.Equal(1, Module1.initialized);
		Assert.True(Module1.isDefaultDomain && Module1.defaultDomainEntered);
		// Both exit lists start with room for 32 entries and are empty, since begin and end decode
		// to the same slot.
		Assert.Equal((32u, 32u), (Module1.__exit_list_size_m, Module1.__exit_list_size_app_domain));
		Assert.True(Module1.__onexitbegin_m != null && Decoded(Module1.__onexitbegin_m) == Decoded(Module1.__onexitend_m));
		Assert.True(Module1.__onexitbegin_app_domain != null && Decoded(Module1.__onexitbegin_app_domain) == Decoded(Module1.__onexitend_app_domain));
		Assert.Equal(2, Module1.lockRefCount);
		Assert.Equal(__enative_startup_state.__initialized, Module1.__native_startup_state);
		Assert.False(Module1.NeedsInitialization());
	}

	[Fact]
	public void ExitLists()
	{
		// 128 bytes give 32 four-byte slots; begin and end are kept encoded, as the module's own
		// lists are.
		void* begin = Module1.EncodePointer(Marshal.AllocHGlobal(128).ToPointer()), end = begin;
		uint size = 32;
		// A null entry is refused with -1.
		Assert.Equal(-1, Module1._atexit_helper(null, &size, &end, &begin));
		Assert.Equal(0, Module1._atexit_helper(Token("ExitLock"), &size, &end, &begin));
		Assert.Equal(0, Module1._atexit_helper(Token("EnterLock"), &size, &end, &begin));
		// 34 entries overflow the 32 slots, so the list grows to 64 and keeps the entries in
		// order, with ExitLock still first.
		for (int i = 0; i < 32; i++) Assert.Equal(0, Module1._atexit_helper(Token("ResetProgressVtables"), &size, &end, &begin));
		Assert.Equal(64u, size);
		Assert.Equal(34 * 4, (int)((byte*)Decoded(end) - (byte*)Decoded(begin)));
		Assert.True(Token("ExitLock") == *(void**)Decoded(begin));

		void** first = (void**)begin, last = (void**)end;
		// The lock must exist before the list runs its EnterLock and ExitLock entries. The lock is
		// free afterwards, so EnterLock ran before ExitLock, the reverse of the order they were
		// added; running the list also clears first, last and size.
		Module1.InitializeLock();
		Module1.progressVtables = Progress.State.Completed;
		Module1._run_exit_list(ref first, ref last, ref size);
		Assert.Equal(Progress.State.Uninitialized, Module1.progressVtables);
		Assert.False(Monitor.IsEntered(Module1.GetLock()));
		Assert.True(first == null && last == null);
		Assert.Equal((0u, 2), (size, Module1.lockRefCount));
	}

	[Fact]
	public void ShutDown()
	{
		var setup = new AppDomainSetup { ApplicationBase = Path.GetDirectoryName(typeof(RuntimeTests).Assembly.Location) };
		AppDomain domain = AppDomain.CreateDomain("second", null, setup);
		domain.DoCallBack(InSecondDomain);
		// Nothing is recorded until the second domain unloads.
		Assert.Null(Environment.GetEnvironmentVariable("MODULE1_SHUTDOWN"));
		AppDomain.Unload(domain);
		// After unload, both progress fields, the startup state and the two flags are back at
		// their initial values, the lock references and domain count are zero, and a further
		// DomainUnload leaves the count at 0.
		Assert.Equal("Uninitialized Uninitialized __uninitialized False False 0 0 0", Environment.GetEnvironmentVariable("MODULE1_SHUTDOWN"));
	}

	static void InSecondDomain()
	{
		// Added before the module starts, so it runs after the module's DomainUnload.
		ModuleUninitializer._ModuleUninitializer.AddHandler(AfterUnload);
		Assert.False(Module1.isDefaultDomain);
		// Sets the state a per-process initialization would leave, then adds reset entries to both
		// exit lists so the module's unload has work to undo.
		Assert.Equal(1, Module1._initatexit_m());
		Module1.defaultDomainEntered = Module1.defaultInitializedNativeFromCctor = true;
		Module1.__native_startup_state = __enative_startup_state.__initialized;
		Module1.progressPerProcess = Progress.State.Completed;
		// The end pointers are written back because the helper advances them through the addresses
		// it is given.
		void** begin = Module1.__onexitbegin_app_domain, end = Module1.__onexitend_app_domain;
		uint size = Module1.__exit_list_size_app_domain;
		Module1._atexit_helper(Token("ResetProgressPerAppDomain"), &size, (void**)&end, (void**)&begin);
		Module1.__onexitend_app_domain = end;
		begin = Module1.__onexitbegin_m; end = Module1.__onexitend_m; size = Module1.__exit_list_size_m;
		Module1._atexit_helper(Token("ResetProgressPerProcess"), &size, (void**)&end, (void**)&begin);
		Module1.__onexitend_m = end;
	}

	static void AfterUnload(object source, EventArgs arguments)
	{
		// The state is captured before the extra DomainUnload call, and the environment variable
		// carries it out of the domain being unloaded.
		string state = $"{Module1.progressPerAppDomain} {Module1.progressPerProcess} {Module1.__native_startup_state} {Module1.defaultDomainEntered} {Module1.defaultInitializedNativeFromCctor} {Module1.lockRefCount} {Module1.domainCount}";
		Module1.DomainUnload(null, null);
		Environment.SetEnvironmentVariable("MODULE1_SHUTDOWN", state + " " + Module1.domainCount);
	}

	[Fact]
	public void LoadFailures()
	{
		var inner = new InvalidOperationException("inner");
		var nested = new ArgumentException("nested");
		// Both overloads keep the stage text as the message; the nested form keeps both exceptions
		// and mentions the nested one in its message.
		Assert.Equal("stage", Assert.Throws<ModuleLoadException>(() => Module1.ThrowModuleLoadException("stage")).Message);
		var e = Assert.Throws<ModuleLoadException>(() => Module1.ThrowModuleLoadException("stage", inner));
		Assert.Same(inner, e.InnerException);
		var n = Assert.Throws<ModuleLoadExceptionHandlerException>(() => Module1.ThrowNestedModuleLoadException(inner, nested));
		Assert.Equal((inner, nested), (n.InnerException, n.NestedException));
		Assert.Contains("nested exception", n.Message);
	}

	[Fact]
	public void Helpers()
	{
		// One reference is added to the startup count of 2, then removed again.
		Module1.AddLockRef();
		Assert.Equal(3, Module1.lockRefCount);
		Assert.True(Module1.TryEnterLock());
		Assert.True(Monitor.IsEntered(Module1.GetLock()));
		Assert.True(Module1.TryExitLock());
		Module1.RemoveLockRef();
		Assert.True(Module1.lockRefCount == 2 && Module1.IsLockInitialized());
		void* held = Module1.lockHandle;
		// With no lock handle, every lock operation returns false rather than throwing.
		Module1.lockHandle = null;
		Assert.False(Module1.TryEnterLock() || Module1.TryExitLock() || Module1.IsLockInitialized());
		Module1.lockHandle = held;

		gcroot_string root;
		Module1.gcroot_Construct(&root);
		Assert.Null(Module1.gcroot_ToString(&root));
		Module1.gcroot_Assign(&root, "stage");
		Assert.Equal("stage", Module1.gcroot_ToString(&root));
		// Destroying the root zeroes its handle.
		Module1.gcroot_Destroy(&root);
		Assert.Equal(0, *(int*)&root);

		void* p = (void*)0x1234560;
		// Encoding changes the value, and decoding restores it.
		Assert.True(Module1.EncodePointer(p) != p && Module1.DecodePointer(Module1.EncodePointer(p)) == p);

		var guid = Guid.NewGuid();
		// FromGUID reads the same 16-byte layout that Guid.ToByteArray writes.
		fixed (byte* b = guid.ToByteArray()) Assert.Equal(guid, Module1.FromGUID((_GUID*)b));

		// Reasons 0 and 1 count as not native; the all-ones default and 2 count as native.
		foreach (var (reason, native) in new[] { (uint.MaxValue, true), (1u, false), (0u, false), (2u, true) })
		{
			Module1.__native_dllmain_reason = reason;
			Assert.Equal(native, Module1.IsNativeEntryDll());
		}
		Module1.__native_dllmain_reason = uint.MaxValue;

		// Initialization is needed when per-process initialization is missing or the native
		// startup state is uninitialized; a false defaultInitializedNative alone does not make it
		// needed.
		Module1.defaultInitializedPerProcess = false;
		Assert.True(Module1.NeedsInitialization());
		Module1.defaultInitializedPerProcess = true;
		Module1.defaultInitializedNative = false;
		Assert.False(Module1.NeedsInitialization());
		Module1.__native_startup_state = __enative_startup_state.__uninitialized;
		Assert.True(Module1.NeedsInitialization());
		Module1.__native_startup_state = __enative_startup_state.__initialized;
		Module1.defaultInitializedNative = true;

		Module1.uninitialized = 1;
		Module1.ResetInitialized(); Module1.ResetUninitialized(); Module1.ResetIsDefaultDomain(); Module1.ResetProgressNative();
		Assert.Equal((0, 0, false, Progress.State.Uninitialized), (Module1.initialized, Module1.uninitialized, Module1.isDefaultDomain, Module1.progressNative));
		Module1.initialized = 1;
		Module1.isDefaultDomain = true;
		Module1.progressNative = Progress.State.Completed;

		// The token resolves to a callable function pointer, and HasPerProcess returns true here.
		Assert.True(((delegate*<bool>)Module1.ResolveFunctionPointer(Token("HasPerProcess")))());
	}
}
