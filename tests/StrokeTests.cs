/*
 * Checks that stroke records, vectors of doubles and of strokes, uniform-parameter lists, and
 * short and long strings are copied, grown, cleared and freed as the native code expects. A stroke
 * record is 68 bytes, with vectors at offsets 8, 20 and 32 that each hold first, last and end
 * pointers. The tests build these by hand and read them back through Native's offset helpers.
 */
using Xunit;
using static Native;

public unsafe class StrokeTests
{
	/// <summary>A stroke of three points, colours and widths, with plain data in bytes 0-7 and 44-67.</summary>
	static CStroke* Stroke()
	{
		byte* s = Zeroed(68);
		for (int i = 0; i < 8; i++) s[i] = (byte)(i + 1);
		for (int i = 44; i < 68; i++) s[i] = (byte)i;
		// 48 bytes hold three points of two doubles or three colours of four floats, 16 bytes per
		// item; widths go through push_back.
		double* points = (double*)Module1.@new(48);
		float* colors = (float*)Module1.@new(48);
		for (int i = 0; i < 6; i++) points[i] = i + 0.5;
		for (int i = 0; i < 12; i++) colors[i] = i / 12f;
		*(int*)(s + 8) = (int)points; *(int*)(s + 12) = *(int*)(s + 16) = (int)(points + 6);
		*(int*)(s + 20) = (int)colors; *(int*)(s + 24) = *(int*)(s + 28) = (int)(colors + 12);
		for (double w = 1; w <= 3; w++) Module1.vector_double_push_back((std.vector_double*)(s + 32), &w);
		return (CStroke*)s;
	}

	static void AssertDeepCopy(byte* copy, byte* source)
	{
		// A deep copy keeps the plain bytes but gives each vector its own buffer, sized exactly to
		// three items and holding the same contents.
		for (int i = 0; i < 68; i++) if (i < 8 || i >= 44) Assert.Equal(source[i], copy[i]);
		foreach (int at in new[] { 8, 20, 32 })
		{
			Assert.NotEqual(Int(source, at), Int(copy, at));
			Assert.Equal(3, Count(copy, at, at == 32 ? 8 : 16));
			Assert.Equal(3, Capacity(copy, at, at == 32 ? 8 : 16));
			byte* a = (byte*)Int(source, at), b = (byte*)Int(copy, at);
			for (int i = 0; i < Int(source, at + 4) - Int(source, at); i++) Assert.Equal(a[i], b[i]);
		}
	}

	[Fact]
	public void StrokeStorage()
	{
		byte* stroke = (byte*)Stroke();
		std.vector_stroke* list = Make<std.vector_stroke>();
		Module1.vector_stroke_push_back(list, (CStroke*)stroke);
		Module1.vector_stroke_push_back(list, (CStroke*)stroke);
		// The third push passes the list's own first element, which must still be copied in full
		// even if the push moves the buffer.
		Module1.vector_stroke_push_back(list, (CStroke*)Int(list, 0));
		Assert.Equal(3, Count(list, 0, 68));
		for (int k = 0; k < 3; k++) AssertDeepCopy((byte*)Int(list, 0) + 68 * k, stroke);

		byte* empty = Zeroed(68), copy = Zeroed(68);
		// Copying a record whose vectors are empty allocates nothing, so the pointers stay null.
		Module1.CStroke_CopyConstruct((CStroke*)copy, (CStroke*)empty);
		Assert.Equal((0, 0, 0, 0), (Int(copy, 8), Int(copy, 16), Int(copy, 20), Int(copy, 32)));

		// Clearing empties all three vectors but keeps the point and colour buffers at their
		// capacity of 3.
		Module1.CStroke_ClearPoints((CStroke*)stroke);
		Assert.Equal((0, 0, 0), (Count(stroke, 8, 16), Count(stroke, 20, 16), Count(stroke, 32, 8)));
		Assert.Equal((3, 3), (Capacity(stroke, 8, 16), Capacity(stroke, 20, 16)));
		Assert.True(Capacity(stroke, 32, 8) >= 3);
		Module1.vector_stroke_tidy(list);
		Assert.Equal((0, 0, 0), (Int(list, 0), Int(list, 4), Int(list, 8)));

		ActorInfo* info = Make<ActorInfo>();
		Module1.NewInstance(null, info);
		byte* instance = (byte*)Int(info, 304);
		Module1.vector_stroke_push_back((std.vector_stroke*)Int(instance, 208), Stroke());
		Module1.CStroke_CopyConstruct((CStroke*)Int(instance, 212), Stroke());
		// DeleteStrokes releases the instance's stroke list at 208 and its stroke at 212 and nulls
		// both pointers; a second call finds them null.
		Module1.DeleteStrokes(null, info);
		Assert.Equal((0, 0), (Int(instance, 208), Int(instance, 212)));
		Module1.DeleteStrokes(null, info);
	}

	[Fact]
	public void DoubleArrayGrowth()
	{
		std.vector_double* v = Make<std.vector_double>();
		for (double x = 0; x < 4; x++) Module1.vector_double_push_back(v, &x);
		// Pushing element 1 of the vector itself must still store 1.0 while this fifth push grows
		// the capacity to 6.
		Module1.vector_double_push_back(v, (double*)Int(v, 0) + 1);
		Assert.Equal((5, 6), (Count(v, 0, 8), Capacity(v, 0, 8)));
		double* d = (double*)Int(v, 0);
		Assert.Equal((0.0, 1.0, 2.0, 3.0, 1.0), (d[0], d[1], d[2], d[3], d[4]));
	}

	/// <summary>
	/// A string keeps its size at offset 16 and its capacity at 20. Below a capacity of 16 the text
	/// sits inline at offset 0; otherwise offset 0 holds a pointer to it.
	/// </summary>
	static string Text(std.basic_string* s) => new string(Int(s, 20) >= 16 ? (sbyte*)Int(s, 0) : (sbyte*)s);

	static sbyte* C(string text)
	{
		sbyte* c = (sbyte*)Zeroed(text.Length + 1);
		for (int i = 0; i < text.Length; i++) c[i] = (sbyte)text[i];
		return c;
	}

	[Fact]
	public void Strings()
	{
		std.basic_string* shortText = Make<std.basic_string>(), longText = Make<std.basic_string>(), empty = Make<std.basic_string>();
		string forty = new string('x', 39) + "!";
		Module1.basic_string_construct(shortText, C("hello"));
		Module1.basic_string_construct(longText, C(forty));
		Module1.basic_string_construct(empty, C(""));
		Assert.Equal(("hello", 5, 15), (Text(shortText), Int(shortText, 16), Int(shortText, 20)));
		// Short texts get the inline capacity 15, and a 40-character text gets a capacity of
		// exactly 40; destroying either leaves an empty inline string.
		Assert.Equal((forty, 40, 40), (Text(longText), Int(longText, 16), Int(longText, 20)));
		Assert.Equal(("", 0, 15), (Text(empty), Int(empty, 16), Int(empty, 20)));
		foreach (var s in new[] { (int)shortText, (int)longText })
		{
			Module1.basic_string_destroy((std.basic_string*)s);
			Assert.Equal(("", 0, 15), (Text((std.basic_string*)s), Int((void*)s, 16), Int((void*)s, 20)));
		}
	}

	[Fact]
	public void UniformParameterLists()
	{
		std.vector_uniform_param* v = Make<std.vector_uniform_param>();
		// Two 32-byte elements, holding a short and a long string, fill the block, with last and
		// end both at its end; tidy destroys them, frees the block and zeroes the pointers.
		byte* block = (byte*)Module1.@new(64);
		Module1.basic_string_construct((std.basic_string*)block, C("tint"));
		Module1.basic_string_construct((std.basic_string*)(block + 32), C("a uniform parameter name of 40 chars..."));
		*(int*)v = (int)block; *(int*)((byte*)v + 4) = *(int*)((byte*)v + 8) = (int)(block + 64);
		Module1.vector_uniform_param_tidy(v);
		Assert.Equal((0, 0, 0), (Int(v, 0), Int(v, 4), Int(v, 8)));
	}
}
