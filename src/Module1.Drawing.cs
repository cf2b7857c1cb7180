using System;

// The vertex array holder, the float arrays and arc sweeping.
internal partial class Module1
{
	internal static unsafe void vah_init_vertex_array_holder(VASEr.VASErin.vertex_array_holder* vah)
	{
		// Draw mode 4 is GL_TRIANGLES: thickQuad and addVertex emit a plain triangle list.
		*(int*)vah = 0;
		*(int*)((IntPtr)vah + 4) = 4;
		*(byte*)((IntPtr)vah + 8) = 0;
		*(std.vector_float*)((IntPtr)vah + 12) = default(std.vector_float);
		*(std.vector_float*)((IntPtr)vah + 24) = default(std.vector_float);
	}
	internal static unsafe void vah_add_vertex(VASEr.VASErin.vertex_array_holder* vah, VASEr.VASErin.Point* P, VASEr.Color* C, bool trans)
	{
		std.vector_float* vert = (std.vector_float*)((IntPtr)vah + 12);
		std.vector_float* color = (std.vector_float*)((IntPtr)vah + 24);
		float x = (float)*(double *)P;
		float y = (float)*(double *)((IntPtr)P + 8);
		vector_float_push_back(vert, &x);
		vector_float_push_back(vert, &y);
		vector_float_push_back(color, (float*)C);
		vector_float_push_back(color, (float*)((IntPtr)C + 4));
		vector_float_push_back(color, (float*)((IntPtr)C + 8));
		// A transparent vertex keeps its colour but gets alpha 0.
		float a = trans ? 0f : *(float*)((IntPtr)C + 12);
		vector_float_push_back(color, &a);
		*(int*)vah = *(int*)vah + 1;
	}
	/// <summary>
	/// The capacity a vector of elementSize-byte elements grows to for count more: its size plus
	/// count, or half as much again as its capacity, whichever is more.
	/// </summary>
	internal static unsafe uint vector_grown_capacity(void* _this, int elementSize, uint count)
	{
		int first = *(int*)_this;
		uint size = (uint)((*(int*)((IntPtr)_this + 4) - first) / elementSize);
		uint capacity = (uint)((*(int*)((IntPtr)_this + 8) - first) / elementSize);
		return Math.Max(size + count, capacity + capacity / 2u);
	}
	internal static unsafe void vector_float_grow(std.vector_float* _this, uint count)
	{
		uint capacity = vector_grown_capacity(_this, 4, count);
		float* first = (float*)(*(int*)_this);
		float* last = (float*)(*(int*)((IntPtr)_this + 4));
		float* block = (float*)@new(capacity * 4u);
		float* end = _Uninit_copy_float(first, last, block, null, null, default(std._Scalar_ptr_iterator_tag));
		if (first != null)
		{
			delete((void*)first);
		}
		*(int*)_this = (int)block;
		*(int*)((IntPtr)_this + 4) = (int)end;
		*(int*)((IntPtr)_this + 8) = (int)(block + capacity);
	}
	/// <summary>
	/// Angle t stands for the point P + (r·cos t, −r·sin t). The sweep runs from angle1 up to
	/// angle2 in equal steps of at most dangle; each step is a triangle from the centre to the rim
	/// and, when r2 is larger than r, a band out to r2 that fades to transparent. With ignor_ends
	/// the first and the last step are left to the caller's neighbouring geometry.
	/// </summary>
	internal static unsafe void do_ArcAroundPointColored(VASEr.VASErin.vertex_array_holder* hold, VASEr.VASErin.Point* P, VASEr.Color* C, VASEr.Color* C2, float dangle, float angle1, float angle2, float r, float r2, bool ignor_ends, VASEr.VASErin.Point* apparent_P)
	{
		double sweep = angle2 < angle1 ? angle2 + 6.283185307179586 - angle1 : angle2 - angle1;
		int n = (int)Math.Ceiling(sweep / dangle);
		double step = sweep / n;
		VASEr.VASErin.Point* centre = apparent_P != null ? apparent_P : P;
		VASEr.VASErin.Point rim1, rim2, band1, band2;
		double px = *(double *)P;
		double py = *(double *)((IntPtr)P + 8);
		for (int i = 0; i < n; i++)
		{
			if (ignor_ends && (i == 0 || i == n - 1))
			{
				continue;
			}
			double t1 = angle1 + step * i;
			double t2 = t1 + step;
			Point_Set(&rim1, px + r * Math.Cos(t1), py - r * Math.Sin(t1));
			Point_Set(&rim2, px + r * Math.Cos(t2), py - r * Math.Sin(t2));
			addVertex(hold, centre, &rim1, &rim2, C, C, C, false, false, false);
			if (r2 > r)
			{
				Point_Set(&band1, px + r2 * Math.Cos(t1), py - r2 * Math.Sin(t1));
				Point_Set(&band2, px + r2 * Math.Cos(t2), py - r2 * Math.Sin(t2));
				thickQuadTrans(0, hold, &rim1, &rim2, &band1, &band2, C, C, C2, C2, false, false, true, true);
			}
		}
	}
}
