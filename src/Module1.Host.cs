using System;
using System.Runtime.InteropServices;

// The host's entry: the version, the error text and the entries that GetActorInfo hands out.
internal partial class Module1
{
	/// <summary>
	/// The host's callback form, which every entry written into the ActorInfo has.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal unsafe delegate void ActorCallback(IsadoraParameters* ip, ActorInfo* inActorInfo);

	internal static int version_num = 1;
	internal static unsafe sbyte* runtime_error = NewRuntimeErrorText();

	internal static unsafe ActorCallback new_instance_delegate = NewInstance;
	internal static unsafe ActorCallback release_resources_delegate = ReleaseResources;
	internal static int new_instance_func = (int)Marshal.GetFunctionPointerForDelegate(new_instance_delegate);
	internal static int release_resources_func = (int)Marshal.GetFunctionPointerForDelegate(release_resources_delegate);
	// Nothing in the module provides these entries: 0 tells the host they are missing.
	internal static int get_num_unique_inlets_func;
	internal static int get_num_unique_outlets_func;
	internal static int get_pin_description_func;
	internal static int get_init_data_size_func;
	internal static int get_init_data_func;
	internal static int get_main_pin_routing_func;
	internal static int give_group_routing_data_func;
	internal static int update_group_router_order_func;
	internal static int execute_group_router_func;

	/// <summary>
	/// The module's own zero-terminated error text, empty until an error is written into it.
	/// </summary>
	internal static unsafe sbyte* NewRuntimeErrorText()
	{
		sbyte* text = (sbyte*)@new(256u);
		*text = 0;
		return text;
	}
	/// <summary>
	/// One instance: a zeroed PluginInfo with an empty stroke list at 208 and an empty current
	/// stroke at 212, kept at offset 304 of the actor info.
	/// </summary>
	internal static unsafe void NewInstance(IsadoraParameters* ip, ActorInfo* inActorInfo)
	{
		PluginInfo* info = (PluginInfo*)@new(216u);
		*info = default(PluginInfo);
		CStrokeList* strokes = (CStrokeList*)@new(12u);
		*strokes = default(CStrokeList);
		CStroke* current = (CStroke*)@new(68u);
		*current = default(CStroke);
		*(int*)((IntPtr)info + 208) = (int)strokes;
		*(int*)((IntPtr)info + 212) = (int)current;
		*(int*)((IntPtr)inActorInfo + 304) = (int)info;
	}
	/// <summary>
	/// Frees the instance that NewInstance made. An actor info with no instance is left alone.
	/// </summary>
	internal static unsafe void ReleaseResources(IsadoraParameters* ip, ActorInfo* inActorInfo)
	{
		int info = *(int*)((IntPtr)inActorInfo + 304);
		if (info != 0)
		{
			DeleteStrokes(ip, inActorInfo);
			delete((void*)info);
			*(int*)((IntPtr)inActorInfo + 304) = 0;
		}
	}
}
