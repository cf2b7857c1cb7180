/*
 * Drives the host entry points in order. GetActorInfo fills the info record, whose function
 * pointers create and release an actor instance, and a second release of an already-cleared
 * instance must be harmless.
 */
using System;
using System.Runtime.InteropServices;
using Xunit;
using static Native;

public unsafe class HostTests
{
	[Fact]
	public void HostMakesAndReleasesAnInstance()
	{
		IsadoraParameters* ip = Make<IsadoraParameters>();
		ActorInfo* info = Make<ActorInfo>();
		Module1.GetActorInfo(null, info);
		Assert.Equal((1986618469, 1598846532, 256, 1), (Int(info, 0), Int(info, 8), Int(info, 12), Int(info, 24)));
		Assert.Equal(0, Int(info, 328));
		// The create and release callbacks are stored as 32-bit addresses at offsets 324 and 320.
		var make = Marshal.GetDelegateForFunctionPointer<Module1.ActorCallback>((IntPtr)Int(info, 324));
		var release = Marshal.GetDelegateForFunctionPointer<Module1.ActorCallback>((IntPtr)Int(info, 320));
		make(ip, info);
		byte* instance = (byte*)Int(info, 304);
		Assert.True(instance != null);
		byte* list = (byte*)Int(instance, 208), stroke = (byte*)Int(instance, 212);
		Assert.Equal((0, 0, 0), (Int(list, 0), Int(list, 4), Int(list, 8)));
		Assert.Equal((0, 0, 0), (Int(stroke, 8), Int(stroke, 20), Int(stroke, 32)));
		release(ip, info);
		Assert.Equal(0, Int(info, 304));
		release(ip, info);
		Assert.Equal("", new string(Module1.TranslatePlugInRuntimeError(ip, info)));
	}
}
