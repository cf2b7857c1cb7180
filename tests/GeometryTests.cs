/*
 * Exercises Module1's geometry, colour, error-code, range-copy and image-format routines on zeroed
 * unmanaged memory from Native. Each test builds inputs with Pt or Make, calls a routine and
 * checks the result by reading fields at fixed offsets, so the assertions fix argument order and
 * memory layout as well as values. Results come back through pointer arguments, and one result
 * point r is reused across many calls, so each assertion depends on the calls before it.
 */
using VASEr.VASErin;
using Xunit;
using static Native;

public unsafe class GeometryTests
{
	[Fact]
	public void PointArithmetic()
	{
		Point* a = Pt(3, 4), b = Pt(1, -2), r = Make<Point>();
		// a = (3,4) forms a 3-4-5 triangle, so its magnitude is exactly 5.
		Assert.Equal(5, Module1.Point_Magnitude(a));
		Module1.Point_CopyConstruct(r, a);
		Assert.Equal((3.0, 4.0), (X(r), Y(r)));
		// Binary operators take (left, result, right): with a = (3,4) and b = (1,-2), operator_add
		// writes (4,2) into r, the middle argument.
		Module1.operator_add(a, r, b);
		Assert.Equal((4.0, 2.0), (X(r), Y(r)));
		Module1.operator_sub(a, r, b);
		Assert.Equal((2.0, 6.0), (X(r), Y(r)));
		// Scaling a by 2 gives (6,8); only Y is checked.
		Module1.operator_mul(a, r, 2);
		Assert.Equal(8.0, Y(r));
		Module1.operator_negate(a, r);
		Assert.Equal((-3.0, -4.0), (X(r), Y(r)));
		// r becomes (1,-2), and adding a gives (4,2); subtracting b and halving then give (3,4)
		// and (1.5,2).
		Module1.operator_assign(r, b);
		Module1.operator_add_assign(r, a);
		Assert.Equal((4.0, 2.0), (X(r), Y(r)));
		Module1.operator_sub_assign(r, b);
		Module1.operator_mul_assign(r, 0.5);
		Assert.Equal((1.5, 2.0), (X(r), Y(r)));
		// Here the result is the third argument: (3·1, 4·-2) = (3,-8).
		Module1.multiply_componentwise(a, b, r);
		Assert.Equal((3.0, -8.0), (X(r), Y(r)));
		Module1.negate(r);
		Assert.Equal((-3.0, 8.0), (X(r), Y(r)));
		// normalize returns the old length and scales a in place to (0.6,0.8).
		Assert.Equal(5, Module1.normalize(a));
		Assert.Equal(0.8, Y(a), 12);
		// A vector this short has its length returned but is left unscaled, so X stays 1e-12.
		Module1.Point_Set(r, 1e-12, 0);
		Assert.Equal(1e-12, Module1.normalize(r));
		Assert.Equal(1e-12, X(r));
		Module1.Point_Set(r, 1, 0);
		// A quarter turn: (1,0) becomes (0,1).
		Module1.counterclockwise(r);
		Assert.Equal((0.0, 1.0), (X(r), Y(r)));
		Module1.Point_Set(r, 2, -3);
		// sameSign leaves (2,-3) as it is against b = (1,-2) and negates it against (0,5).
		Module1.sameSign(r, b);
		Assert.Equal((2.0, -3.0), (X(r), Y(r)));
		Module1.sameSign(r, Pt(0, 5));
		Assert.Equal((-2.0, 3.0), (X(r), Y(r)));
		Assert.False(Module1.isZero(r));
		Module1.Point_Zero(r);
		Assert.True(Module1.isZero(r));
	}

	[Fact]
	public void SidesAndIntersections()
	{
		Point* o = Pt(0, 0), e = Pt(1, 0), up = Pt(0, 1), down = Pt(0, -1), on = Pt(2, 0);
		// True because up and down straddle the x-axis through o and e; false for up and (5,1),
		// which are on the same side, and for on, which lies on the line.
		Assert.True(Module1.boundry(o, e, up, down));
		Assert.False(Module1.boundry(o, e, up, Pt(5, 1)));
		Assert.False(Module1.boundry(o, e, on, down));
		// With three collinear points the answer still depends on argument order.
		Assert.True(Module1.ccw(e, on, o));
		Assert.False(Module1.ccw(e, o, on));
		Point* v = Pt(1, 0);
		// clip returns true when it negates v, and the flag picks which way v must end up relative
		// to on and o: true turns (1,0) into (-1,0), and false turns it back.
		Assert.False(Module1.clip(v, on, o, false));
		Assert.True(Module1.clip(v, on, o, true));
		Assert.Equal(-1.0, X(v));
		Assert.True(Module1.clip(v, on, o, false));
		Assert.Equal(1.0, X(v));

		Point* p = Make<Point>();
		double ua = 0, ub = 0;
		// Codes follow where the crossing falls along the two segments: 1 when it is inside both,
		// as here at the centre with ua = ub = 0.5.
		Assert.Equal(1, Module1.trLineIntersect(Pt(-1, 0), Pt(1, 0), Pt(0, -1), Pt(0, 1), p, &ua, &ub));
		Assert.Equal((0.0, 0.0, 0.5, 0.5), (X(p), Y(p), ua, ub));
		// Parallel segments return 0; the point and ua checked are the values the previous call
		// left.
		Assert.Equal(0, Module1.trLineIntersect(o, e, up, Pt(1, 1), p, &ua, &ub));
		Assert.Equal((0.0, 0.0, 0.5), (X(p), Y(p), ua));
		// Segments on one line return 2 with p at (0.5,0); null ua and ub pointers are accepted.
		Assert.Equal(2, Module1.trLineIntersect(o, e, Pt(2, 0), Pt(3, 0), p, null, null));
		Assert.Equal((0.5, 0.0), (X(p), Y(p)));
		// The lines meet at x = 0, twice the first segment's length from its start, so ua = 2 and
		// the code is 3.
		Assert.Equal(3, Module1.trLineIntersect(Pt(-1, 0), Pt(-0.5, 0), Pt(0, -1), Pt(0, 1), p, &ua, null));
		Assert.Equal((0.0, 2.0), (X(p), ua));
		// Here the crossing lies before the second segment (ub = -1), giving 4; outside both
		// segments gives 5.
		Assert.Equal(4, Module1.trLineIntersect(Pt(-1, 0), Pt(1, 0), Pt(0, 1), Pt(0, 2), p, null, &ub));
		Assert.Equal(-1.0, ub);
		Assert.Equal(5, Module1.trLineIntersect(Pt(-1, 0), Pt(-0.5, 0), Pt(0, 1), Pt(0, 2), p, null, null));
	}

	[Fact]
	public void WidthToFade()
	{
		double t = 0, r = 0;
		(double w, double t, double r)[] pieces = { (0.5, 0.05, 0.768), (1.5, 0.215, 0.924), (2.5, 0.67, 1.08), (3.5, 1.2, 1.08), (4.5, 1.67, 1.08), (5.5, 2.2, 1.08), (7, 3, 1.08) };
		// Each row pairs a width with the t and r that find_color must write through its two
		// pointers, compared to nine places.
		foreach (var piece in pieces)
		{
			Module1.find_color(piece.w, &t, &r);
			Assert.Equal(piece.t, t, 9);
			Assert.Equal(piece.r, r, 9);
		}
		// A negative width gives the same pair as the widest row.
		Module1.find_color(-1, &t, &r);
		Assert.Equal((3.0, 1.08), (t, r));
		Assert.Equal(0.3f, Module1.partial_inv(1.5f, 0.5f), 5);
		Assert.Equal(2.8f / 3, Module1.partial_inv(2, 1), 5);
		Assert.Equal(0.84f, Module1.partial_inv(4, 1), 5);
	}

	[Fact]
	public void ErrorCodes()
	{
		std.error_category* cat = Make<std.error_category>(), other = Make<std.error_category>();
		std.error_condition* a = Make<std.error_condition>(), b = Make<std.error_condition>();
		// error_condition_construct returns its target, which holds the value at offset 0 and the
		// category pointer at offset 4.
		Assert.Equal((5, (int)cat), (Int(Module1.error_condition_construct(cat, a, 5), 0), Int(a, 4)));
		Module1.error_condition_construct(cat, b, 5);
		// Equality needs both the same category and the same value; changing either makes it
		// false.
		Assert.True(Module1.operator_eq(a, b));
		Module1.error_condition_construct(other, b, 5);
		Assert.False(Module1.operator_eq(a, b));
		Module1.error_condition_construct(cat, b, 6);
		Assert.False(Module1.operator_eq(a, b));
		// The condition is read as an error_code through the same value-then-category layout;
		// equivalence holds for the matching category and value 5, and fails when either differs.
		std.error_code* code = (std.error_code*)a;
		Assert.True(Module1.error_category_equivalent(cat, code, 5));
		Assert.False(Module1.error_category_equivalent(cat, code, 6));
		Assert.False(Module1.error_category_equivalent(other, code, 5));
	}

	/// <summary>
	/// Rotates 0..count-1 so that element shift comes first, and checks that the returned pointer
	/// marks where the old first element landed: count 6 with shift 2 gives 2,3,4,5,0,1 and f + 4.
	/// </summary>
	static float[] Rotated(int count, int shift)
	{
		float* f = stackalloc float[count];
		for (int i = 0; i < count; i++) f[i] = i;
		Assert.True(Module1._Rotate(f, f + shift, f + count) == f + (count - shift));
		return Part(f, 0, count);
	}

	[Fact]
	public void RangeAlgorithms()
	{
		Assert.Equal(new float[] { 2, 3, 4, 5, 0, 1 }, Rotated(6, 2));
		Assert.Equal(new float[] { 1, 2, 3, 4, 0 }, Rotated(5, 1));
		// Shifts of 0 and of count leave the range unchanged.
		Assert.Equal(new float[] { 0, 1, 2 }, Rotated(3, 0));
		Assert.Equal(new float[] { 0, 1, 2 }, Rotated(3, 3));

		float* f = stackalloc float[] { 1, 2, 3, 4, 5 };
		// The destination overlaps the source from behind, yet the result is 1,1,2,3 rather than
		// repeated 1s, so the copy acts as a memory move; each call returns the end of the written
		// range.
		Assert.True(Module1._Copy_float(f, f + 3, f + 1, null) == f + 4);
		Assert.Equal((1f, 1f, 2f, 3f, 5f), (f[0], f[1], f[2], f[3], f[4]));
		Assert.True(Module1._Copy_float_scalar(f + 1, f + 4, f, null, default) == f + 3);
		Assert.Equal((1f, 2f, 3f, 3f), (f[0], f[1], f[2], f[3]));
		// Copies 3,3,5 down to the start.
		Assert.True(Module1._Uninit_copy_float(f + 2, f + 5, f, null, null, default) == f + 3);
		Assert.Equal((3f, 3f, 5f), (f[0], f[1], f[2]));
		double* d = stackalloc double[] { 1, 2, 3, 4 };
		Assert.True(Module1._Copy_double(d, d + 2, d + 1, null) == d + 3);
		Assert.Equal((1.0, 1.0, 2.0, 4.0), (d[0], d[1], d[2], d[3]));
		// d holds 1,1,2,4; copying 2,4 to the front returns d + 2.
		Assert.True(Module1._Uninit_copy_double(d + 2, d + 4, d, null, null, default) == d + 2);
		Assert.Equal((2.0, 4.0), (d[0], d[1]));
		// d is 2,4,2,4; moving the first three values one slot right gives 2,2,4,2 and returns d +
		// 4.
		Assert.True(Module1._Umove_double(d, d + 3, d + 1, null) == d + 4);
		Assert.Equal((2.0, 2.0, 4.0, 2.0), (d[0], d[1], d[2], d[3]));
	}

	[Fact]
	public void ColourConversion()
	{
		// LimitToUInt8 clamps to 0..255.
		Assert.Equal((0, 255, 100), (Module1.LimitToUInt8(-5), Module1.LimitToUInt8(300), Module1.LimitToUInt8(100)));
		Assert.Equal(0x515AF0u, Module1.rgb_to_yuv(255, 0, 0));
		// The packed word reuses the bytes 0x51, 0x5A and 0xF0 of the rgb_to_yuv result, with 0x51
		// twice; VideoTests fills 16-bit images with this same word.
		Assert.Equal(0x51F0515Au, Module1.RGB_To_IzzyYUV(0xFFFF0000));
	}

	[Fact]
	public void ImageFormatChecks()
	{
		ImageBuffer* img = Make<ImageBuffer>();
		IBFormatInfo* info = Make<IBFormatInfo>();
		int* i = (int*)img, f = (int*)info;
		// Image ints 3 to 6 mirror info ints 0 to 3, while the pairs (image int 8, info int 5) and
		// (image int 11, info int 4) start out different.
		i[3] = f[0] = 32; i[4] = f[1] = 64; i[5] = f[2] = 48; i[6] = f[3] = 7; i[8] = 256; f[5] = 512; i[11] = 1; f[4] = 2;
		// With no flags only the mirrored fields count; flag 1 and flag 2 each bring in a
		// differing pair, and once both pairs match, flags 3 report no change.
		Assert.Equal(0, Module1.ImageBuffer_HasFormatChanged_WithFlags(img, info, 0));
		Assert.Equal(1, Module1.ImageBuffer_HasFormatChanged_WithFlags(img, info, 1));
		Assert.Equal(1, Module1.ImageBuffer_HasFormatChanged_WithFlags(img, info, 2));
		f[5] = 256; f[4] = 1;
		Assert.Equal(0, Module1.ImageBuffer_HasFormatChanged_WithFlags(img, info, 3));
		f[2] = 49;
		// A differing mirrored field is reported even with no flags.
		Assert.Equal(1, Module1.ImageBuffer_HasFormatChanged_WithFlags(img, info, 0));
		f[2] = 48;
		// The last two arguments stand in for info ints 3 and 0, and a pair of zeros falls back on
		// info's own values: 9 and 32 report a change, and after info is altered, 7 and 32 match
		// the image again.
		Assert.Equal(0, Module1.ImageBuffer_HasFormatChanged_ForceFormat(img, info, 0, 0));
		Assert.Equal(1, Module1.ImageBuffer_HasFormatChanged_ForceFormat(img, info, 9, 32));
		f[0] = 16; f[3] = 1;
		Assert.Equal(1, Module1.ImageBuffer_HasFormatChanged_ForceFormat(img, info, 0, 0));
		Assert.Equal(0, Module1.ImageBuffer_HasFormatChanged_ForceFormat(img, info, 7, 32));
	}
}
