/*
 * Native structs that have no fields, only a fixed size. The sizes make sizeof, @new and pointer
 * steps match the native memory, and Module1 reads the fields by byte offset. The structs without
 * a size attribute carry no data and are passed only as default values.
 */
using System;
using System.Runtime.InteropServices;

// The native structs that Module1 reads by byte offset. Each is only a block of the native size.
namespace VASEr
{
	/// <summary>
	/// Two doubles, x and y, as _Copy_opt copies them.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 16)]
	internal struct Vec2 { }
	/// <summary>
	/// Four floats at offsets 0, 4, 8 and 12, which vah_add_vertex reads as red, green, blue and
	/// alpha.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 16)]
	internal struct Color { }

	namespace VASErin
	{
		/// <summary>
		/// Holds x as a double at offset 0 and y as a double at offset 8.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Size = 16)]
		internal struct Point { }
		/// <summary>
		/// Holds the vertex count at 0, the draw mode at 4, a byte flag at 8, the position floats
		/// at 12 and the colour floats at 24.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Size = 36)]
		internal struct vertex_array_holder { }
		[StructLayout(LayoutKind.Sequential, Size = 192)]
		internal struct st_knife_cut { }
		[StructLayout(LayoutKind.Sequential, Size = 168)]
		internal struct st_polyline { }
		[StructLayout(LayoutKind.Sequential, Size = 696)]
		internal struct st_anchor { }
	}
}

namespace std
{
	/// <summary>
	/// Each array is first, last and end of storage, as 4-byte pointers.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 12)]
	internal struct vector_float { }
	[StructLayout(LayoutKind.Sequential, Size = 12)]
	internal struct vector_double { }
	[StructLayout(LayoutKind.Sequential, Size = 12)]
	internal struct vector_vec2 { }
	[StructLayout(LayoutKind.Sequential, Size = 12)]
	internal struct vector_color { }
	[StructLayout(LayoutKind.Sequential, Size = 12)]
	internal struct vector_stroke { }
	[StructLayout(LayoutKind.Sequential, Size = 12)]
	internal struct vector_uniform_param { }
	[StructLayout(LayoutKind.Sequential, Size = 4)]
	internal struct vector_float_iterator { }
	/// <summary>
	/// Holds the inline buffer or heap pointer at 0, the size at 16 and the capacity at 20.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 24)]
	internal struct basic_string { }
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct error_code { }
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct error_condition { }
	[StructLayout(LayoutKind.Sequential, Size = 4)]
	internal struct error_category { }
	internal struct locale
	{
		[StructLayout(LayoutKind.Sequential, Size = 4)]
		internal struct id { }
	}
	internal struct _Container_base0 { }
	internal struct allocator_float { }
	internal struct allocator_double { }
	internal struct allocator_vec2 { }
	internal struct _Scalar_ptr_iterator_tag { }
	internal struct _Nonscalar_ptr_iterator_tag { }
}

/// <summary>
/// Holds points at 8, colours at 20 and widths at 32, with plain data before and after them.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 68)]
internal struct CStroke { }
[StructLayout(LayoutKind.Sequential, Size = 12)]
internal struct CStrokeList { }
/// <summary>
/// Holds the stroke list pointer at 208 and the current stroke pointer at 212.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 216)]
internal struct PluginInfo { }
/// <summary>
/// Holds the instance pointer at 304 and the host entries from 320 on.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 380)]
internal struct ActorInfo { }
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct IsadoraParameters { }
[StructLayout(LayoutKind.Sequential, Size = 128)]
internal struct CMultiVideoInOut { }
[StructLayout(LayoutKind.Sequential, Size = 12)]
internal struct CVideoInputMixin { }
[StructLayout(LayoutKind.Sequential, Size = 32)]
internal struct CGLUniformParam { }
/// <summary>
/// Holds the bit depth at 12, width at 16, height at 20, format at 24, pixels at 28 and row bytes
/// at 32.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 52)]
internal struct ImageBuffer { }
[StructLayout(LayoutKind.Sequential, Size = 24)]
internal struct IBFormatInfo { }
[StructLayout(LayoutKind.Sequential, Size = 28)]
internal struct ImageBufferMap { }
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct _GUID { }
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct gcroot_string { }
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct _s__ThrowInfo { }
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct _EXCEPTION_POINTERS { }
/// <summary>
/// DefaultDomainInitialize moves the state from __uninitialized straight to __initialized.
/// </summary>
internal enum __enative_startup_state { __uninitialized, __initializing, __initialized }
