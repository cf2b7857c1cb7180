// A stand-in for the native video host: it does the host's part of loading the module and no more.
using System;
using System.Runtime.InteropServices;

internal static unsafe class Host
{
	/// <summary>
	/// Byte 3 comes first, so 0x41424344 prints as "ABCD".
	/// </summary>
	private static string FourChars(int code)
	{
		return new string(new[] { (char)((code >> 24) & 255), (char)((code >> 16) & 255), (char)((code >> 8) & 255), (char)(code & 255) });
	}

	private static void Main()
	{
		IsadoraParameters* ip = (IsadoraParameters*)Marshal.AllocHGlobal(sizeof(IsadoraParameters));
		ActorInfo* info = (ActorInfo*)Marshal.AllocHGlobal(sizeof(ActorInfo));
		*info = default(ActorInfo);
		Module1.GetActorInfo(null, info);
		// field[k] is the int at byte offset 4·k: field[76] is offset 304, and field[80 + i] is
		// offset 320 + 4·i.
		int* field = (int*)info;
		Console.WriteLine($"class: '{FourChars(field[0])}' ({field[0]})");
		Console.WriteLine($"id: '{FourChars(field[2])}' ({field[2]})");
		Console.WriteLine($"flags: {field[3]}");
		Console.WriteLine($"version: {field[6]}");
		// Each slot is 4 bytes from offset 320. A null entry is a slot that is not printed. A
		// parenthesised entry has only its offset as a name.
		string[] names = { "release_resources", "new_instance", "get_num_unique_inlets", "get_num_unique_outlets", "get_pin_description", null, "get_init_data_size", "get_init_data", "(352)", "get_main_pin_routing", "give_group_routing_data", null, "update_group_router_order", "execute_group_router", "(376)" };
		for (int i = 0; i < names.Length; i++)
		{
			if (names[i] != null)
			{
				Console.WriteLine($"entry {names[i]} at {320 + 4 * i}: {(field[80 + i] != 0 ? "set" : "not provided")}");
			}
		}

		// The module stores entries as 32-bit ints, so these pointers hold only in a 32-bit
		// process.
		var newInstance = Marshal.GetDelegateForFunctionPointer<Module1.ActorCallback>(new IntPtr(field[81]));
		var release = Marshal.GetDelegateForFunctionPointer<Module1.ActorCallback>(new IntPtr(field[80]));
		newInstance(ip, info);
		// This is the PluginInfo that NewInstance stores at +304. instance[52] is offset 208 and
		// instance[53] is offset 212.
		int* instance = (int*)field[76];
		int* strokes = (int*)instance[52];
		int* stroke = (int*)instance[53];
		Console.WriteLine($"instance at +304: {(instance != null ? "made" : "missing")}");
		// A stroke takes 68 bytes and a point 16, so last minus first, divided by that size, is
		// the count.
		Console.WriteLine($"stroke list: {(strokes != null ? "made" : "missing")}, {(strokes[1] - strokes[0]) / 68} strokes");
		Console.WriteLine($"current stroke: {(stroke != null ? "made" : "missing")}, {(stroke[3] - stroke[2]) / 16} points");
		release(ip, info);
		Console.WriteLine($"after release, +304: {(field[76] == 0 ? "gone" : "still there")}");
		Console.WriteLine($"runtime error: \"{new string(Module1.TranslatePlugInRuntimeError(ip, info))}\"");
		Marshal.FreeHGlobal((IntPtr)info);
		Marshal.FreeHGlobal((IntPtr)ip);
	}
}
