/*
 * Provides zeroed unmanaged memory and typed reads at byte offsets, matching native records whose
 * pointers are 32-bit ints. A vector is read as three such pointers (first, last, end of storage),
 * and Count and Capacity divide their differences by the element size. Gl gives tests a current
 * OSMesa context drawing into unmanaged pixel memory.
 */
using System;
using System.Runtime.InteropServices;
using VASEr.VASErin;

/// <summary>Native memory and an OSMesa GL context, as the host would give them.</summary>
internal static unsafe class Native
{
	internal static byte* Zeroed(int size)
	{
		// AllocHGlobal leaves memory uncleared, so each byte is zeroed; native code then sees null
		// pointers and zero sizes.
		byte* p = (byte*)Marshal.AllocHGlobal(size);
		for (int i = 0; i < size; i++) p[i] = 0;
		return p;
	}
	internal static T* Make<T>() where T : unmanaged => (T*)Zeroed(sizeof(T));
	internal static Point* Pt(double x, double y)
	{
		Point* p = Make<Point>();
		Module1.Point_Set(p, x, y);
		return p;
	}
	internal static double X(void* p) => *(double*)p;
	internal static double Y(void* p) => *(double*)((byte*)p + 8);
	internal static int Int(void* p, int offset) => *(int*)((byte*)p + offset);
	internal static VASEr.Color* Rgba(float r, float g, float b, float a)
	{
		float* c = (float*)Zeroed(16);
		c[0] = r; c[1] = g; c[2] = b; c[3] = a;
		return (VASEr.Color*)c;
	}
	/// <summary>
	/// For a vector at offset 8 holding three 16-byte items, last minus first is 48 bytes, so Count
	/// is 3.
	/// </summary>
	internal static int Count(void* p, int offset, int size) => (Int(p, offset + 4) - Int(p, offset)) / size;
	internal static int Capacity(void* p, int offset, int size) => (Int(p, offset + 8) - Int(p, offset)) / size;
	internal static float* Floats(void* p, int offset) => (float*)Int(p, offset);
	internal static float[] Part(float* f, int start, int count)
	{
		var part = new float[count];
		for (int i = 0; i < count; i++) part[i] = f[start + i];
		return part;
	}

	[DllImport("libOSMesa.so.8")] static extern IntPtr OSMesaCreateContext(uint format, IntPtr share);
	[DllImport("libOSMesa.so.8")] static extern byte OSMesaMakeCurrent(IntPtr ctx, void* buffer, uint type, int width, int height);
	[DllImport("libOSMesa.so.8")] static extern void OSMesaDestroyContext(IntPtr ctx);
	[DllImport("libOSMesa.so.8")] static extern void glFinish();

	/// <summary>A current GL context drawing into a cleared 32 × 32 RGBA buffer, bottom row first.</summary>
	internal sealed class Gl : IDisposable
	{
		/// <summary>
		/// Both fields are set before the constructor body runs, so MakeCurrent has a buffer and a
		/// context; At and CountOf call glFinish so that drawing has landed before pixels are read.
		/// </summary>
		readonly uint* pixels = (uint*)Zeroed(32 * 32 * 4);
		readonly IntPtr context = OSMesaCreateContext(0x1908, IntPtr.Zero);
		internal Gl()
		{
			if (OSMesaMakeCurrent(context, pixels, 0x1401, 32, 32) == 0) throw new InvalidOperationException("no GL context");
		}
		internal uint At(int x, int y)
		{
			glFinish();
			return pixels[y * 32 + x];
		}
		internal int CountOf(uint rgba)
		{
			glFinish();
			int n = 0;
			for (int i = 0; i < 32 * 32; i++) if (pixels[i] == rgba) n++;
			return n;
		}
		public void Dispose() => OSMesaDestroyContext(context);
	}
}
