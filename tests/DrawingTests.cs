/*
 * Runs Module1's drawing code on raw buffers and checks the results. The holder checks count
 * vertices and read positions and colours through the offsets in Types.cs. The Gl tests draw into
 * a 1024-pixel target and count the coloured pixels. The record tests pre-fill buffers with
 * non-zero bytes to see which bytes each constructor writes.
 */
using System;
using VASEr.VASErin;
using Xunit;
using static Native;

public unsafe class DrawingTests
{
	/// <summary>
	/// Red has its red byte lowest and alpha highest, matching what gl.At returns for a drawn
	/// Rgba(1, 0, 0, 1).
	/// </summary>
	const uint Red = 0xFF0000FF, Green = 0xFF00FF00;

	static vertex_array_holder* Holder()
	{
		vertex_array_holder* h = (vertex_array_holder*)Zeroed(36);
		Module1.vah_init_vertex_array_holder(h);
		return h;
	}
	/// <summary>
	/// Each vertex has four colour floats, so index 4i + 3 is the alpha of vertex i.
	/// </summary>
	static float Alpha(vertex_array_holder* h, int i) => Floats(h, 24)[4 * i + 3];

	[Fact]
	public void BuildingTriangles()
	{
		vertex_array_holder* h = Holder();
		Assert.Equal((0, 4, 0), (Int(h, 0), Int(h, 4), (int)((byte*)h)[8]));
		Point* p0 = Pt(0, 0), p1 = Pt(1, 0), p2 = Pt(0, 1), p3 = Pt(1, 1);
		VASEr.Color* c0 = Rgba(1, 0, 0, 1), c1 = Rgba(0, 1, 0, 1), c2 = Rgba(0, 0, 1, 1), c3 = Rgba(1, 1, 1, 0.5f);
		// thickQuad gives two triangles, (p0, p1, p2) and (p1, p2, p3), which makes 6 vertices.
		Module1.thickQuad(0, h, p0, p1, p2, p3, c0, c1, c2, c3);
		Assert.Equal(6, Int(h, 0));
		Assert.Equal(new[] { 0f, 0, 1, 0, 0, 1, 1, 0, 0, 1, 1, 1 }, Part(Floats(h, 12), 0, 12));
		Assert.Equal(new[] { 1f, 0, 0, 1, 0, 1, 0, 1, 0, 0, 1, 1, 0, 1, 0, 1, 0, 0, 1, 1, 1, 1, 1, 0.5f }, Part(Floats(h, 24), 0, 24));
		// With p0 and p3 marked transparent, vertices 6 and 11 get alpha 0 and vertices 7 to 10
		// keep 1. Vertex 6 still keeps its red colour.
		Module1.thickQuadTrans(0, h, p0, p1, p2, p3, c0, c1, c2, c3, true, false, false, true);
		Assert.Equal(new[] { 0f, 1, 1, 1, 1, 0 }, new[] { Alpha(h, 6), Alpha(h, 7), Alpha(h, 8), Alpha(h, 9), Alpha(h, 10), Alpha(h, 11) });
		Assert.Equal(new[] { 1f, 0, 0 }, Part(Floats(h, 24), 24, 3));
		// Marking only the middle point transparent zeroes the alpha of vertex 13, which brings
		// the total to 15.
		Module1.addVertex(h, p3, p2, p1, c0, c1, c2, false, true, false);
		Assert.Equal(15, Int(h, 0));
		Assert.Equal(new[] { 1f, 1, 0, 1, 1, 0 }, Part(Floats(h, 12), 24, 6));
		Assert.Equal(new[] { 1f, 0, 0, 1, 0, 1, 0, 0, 0, 0, 1, 1 }, Part(Floats(h, 24), 48, 12));
		// 15 vertices take 2 position floats and 4 colour floats each.
		Assert.Equal((30, 60), (Count(h, 12, 4), Count(h, 24, 4)));
	}

	[Fact]
	public void FloatArrayGrowth()
	{
		std.vector_float* v = Make<std.vector_float>();
		for (float x = 0; x < 4; x++) Module1.vector_float_push_back(v, &x);
		// From empty, the capacity grows 1, 2, 3, 4, since max(size + 1, capacity × 1.5) gives
		// exactly that.
		Assert.Equal(4, Capacity(v, 0, 4));
		// This pushes element 1 of the vector itself, across a growth to max(5, 6) = 6. The
		// expected 1 at index 4 shows that the value survives the reallocation.
		Module1.vector_float_push_back(v, Floats(v, 0) + 1);
		Assert.Equal((5, 6), (Count(v, 0, 4), Capacity(v, 0, 4)));
		Assert.Equal(new[] { 0f, 1, 2, 3, 1 }, Part(Floats(v, 0), 0, 5));
	}

	static double Distance(float* xy, Point* p) => Math.Sqrt(Math.Pow(xy[0] - X(p), 2) + Math.Pow(xy[1] - Y(p), 2));

	[Fact]
	public void RoundArcs()
	{
		Point* p = Pt(10, 20), centre = Pt(11, 19);
		VASEr.Color* c = Rgba(1, 0, 0, 1), c2 = Rgba(0, 0, 1, 1);
		vertex_array_holder* h = Holder();
		// The quarter turn of about 1.571 in steps of at most 0.4 needs ceil(3.93) = 4 triangles,
		// so 12 vertices. Every third vertex is the centre, and the rim runs from (15, 20) to (10,
		// 15).
		Module1.ArcAroundPointColored(h, p, c, c2, Pt(5, 0), Pt(0, -5), 0.4f, 5, 5, false, null);
		Assert.Equal(12, Int(h, 0));
		for (int i = 0; i < 12; i++)
		{
			float* xy = Floats(h, 12) + 2 * i;
			if (i % 3 == 0) { Assert.Equal(0, Distance(xy, p), 5); continue; }
			Assert.Equal(5, Distance(xy, p), 5);
			Assert.True(xy[0] >= 10 - 1e-4 && xy[1] <= 20 + 1e-4);
		}
		Assert.True(Distance(Floats(h, 12) + 2, Pt(15, 20)) < 1e-3 && Distance(Floats(h, 12) + 22, Pt(10, 15)) < 1e-3);

		h = Holder();
		// With r2 = 7 each step adds a 6-vertex band, so 4 × 9 = 36 vertices. The centre vertex is
		// the apparent point (11, 19). Band vertex 5 lies at radius 7, in c2 with alpha 0.
		Module1.ArcAroundPointColored(h, p, c, c2, Pt(5, 0), Pt(0, -5), 0.4f, 5, 7, false, centre);
		Assert.Equal(36, Int(h, 0));
		Assert.Equal(new[] { 11f, 19 }, Part(Floats(h, 12), 0, 2));
		Assert.Equal(7, Distance(Floats(h, 12) + 2 * 5, p), 5);
		Assert.Equal((1f, 0f, 1f, 0f), (Floats(h, 24)[4 * 3], Alpha(h, 5), Alpha(h, 4), Floats(h, 24)[4 * 5]));

		h = Holder();
		// Skipping the first and last of the 4 steps leaves 2 triangles, and the first rim point
		// moves away from (15, 20).
		Module1.ArcAroundPointColored(h, p, c, c2, Pt(5, 0), Pt(0, -5), 0.4f, 5, 5, true, null);
		Assert.Equal(6, Int(h, 0));
		Assert.True(Distance(Floats(h, 12) + 2, Pt(15, 20)) > 1);
	}

	static vertex_array_holder* RedTriangle()
	{
		vertex_array_holder* h = Holder();
		VASEr.Color* red = Rgba(1, 0, 0, 1);
		Module1.addVertex(h, Pt(-1, -1), Pt(1, -1), Pt(-1, 1), red, red, red, false, false, false);
		return h;
	}

	[Fact]
	public void Drawing()
	{
		using (var gl = new Gl())
		{
			// 0x8074 and 0x8076 are GL_VERTEX_ARRAY and GL_COLOR_ARRAY.
			Module1.glEnableClientState(0x8074);
			Module1.glEnableClientState(0x8076);
			Module1.render_vert_array(Holder());
			Assert.Equal(1024, gl.CountOf(0));
			// The triangle covers half of the clip square, so between 496 and 528 pixels are red
			// and the rest stay 0.
			Module1.render_vert_array(RedTriangle());
			Assert.Equal((Red, Red, 0u, 0u), (gl.At(2, 2), gl.At(28, 2), gl.At(29, 29), gl.At(20, 20)));
			Assert.InRange(gl.CountOf(Red), 32 * 31 / 2, 32 * 33 / 2);
			Assert.Equal(1024, gl.CountOf(Red) + gl.CountOf(0));
		}
	}

	[Fact]
	public void TexturedQuad()
	{
		using (var gl = new Gl())
		{
			// 0x0DE1 is GL_TEXTURE_2D. With it disabled, the quad is drawn in the current colour.
			Module1.glDisable(0x0DE1);
			Module1.glColor4f(0, 1, 0, 1);
			// The quad should cover exactly a 16 × 8 block, from (8, 12) to (23, 19).
			Module1.RenderFullTextureImage(0.5f, 0.25f, 1, 1);
			Assert.Equal(16 * 8, gl.CountOf(Green));
			Assert.Equal((Green, Green, 0u, 0u), (gl.At(8, 12), gl.At(23, 19), gl.At(7, 12), gl.At(8, 20)));
		}
	}

	static bool Zero(byte* p, int from, int to)
	{
		for (int i = from; i < to; i++) if (p[i] != 0) return false;
		return true;
	}
	/// <summary>
	/// Bytes become 1, 2, 3 and so on, wrapping past 255, so a byte that a constructor leaves alone
	/// stays non-zero.
	/// </summary>
	static byte* Filled(int size)
	{
		byte* p = Zeroed(size);
		for (int i = 0; i < size; i++) p[i] = (byte)(i + 1);
		return p;
	}

	[Fact]
	public void PolylineRecords()
	{
		byte* cut = Filled(192);
		Module1.st_knife_cut_Construct((st_knife_cut*)cut);
		// Bytes 0 to 64 and 128 to 192 are zeroed, and byte 64 keeps its fill value 65.
		Assert.True(Zero(cut, 0, 64) && Zero(cut, 128, 192));
		Assert.Equal(65, cut[64]);

		byte* line = Filled(168);
		Module1.st_polyline_Construct((st_polyline*)line);
		Assert.True(Zero(line, 0, 112) && Zero(line, 128, 160));
		byte* source = Filled(168), copy = Zeroed(168);
		Module1.st_polyline_CopyConstruct((st_polyline*)copy, (st_polyline*)source);
		// Every byte is copied except 123 to 127, which come out zero; the last two bytes are not
		// checked.
		for (int i = 0; i < 166; i++) Assert.Equal((i >= 123 && i < 128) ? 0 : source[i], copy[i]);

		byte* anchor = Filled(696);
		Module1.st_anchor_Construct((st_anchor*)anchor);
		Assert.True(Zero(anchor, 0, 48) && Zero(anchor, 120, 152));
		// The anchor holds three 168-byte polylines from offset 152, each with its first 112 bytes
		// zeroed, and a vertex holder at 656.
		for (int k = 0; k < 3; k++) Assert.True(Zero(anchor, 152 + 168 * k, 152 + 168 * k + 112));
		vertex_array_holder* h = (vertex_array_holder*)(anchor + 656);
		Assert.Equal((0, 4, 0, 0), (Int(h, 0), Int(h, 4), Int(h, 12), Int(h, 24)));
		Module1.vah_add_vertex(h, Pt(1, 2), Rgba(1, 1, 1, 1), false);
		Assert.Equal((1, 1f), (Int(h, 0), Floats(h, 12)[0]));
	}
}
