/*
 * Grows the double and stroke arrays, deep-copies and destroys strokes, and assigns and tidies
 * strings. Each array is three 4-byte pointers at offsets 0, 4 and 8: first, last and end of
 * storage. Growth asks vector_grown_capacity for the new size, moves the elements into a new
 * block, then frees the old one. A string keeps up to 15 chars inline at offset 0, or a heap
 * pointer there when its capacity at offset 20 is 16 or more; its size is at offset 16.
 */
using System;

// Stroke storage, double arrays and strings.
internal partial class Module1
{
	internal static unsafe void vector_double_grow(std.vector_double* _this, uint count)
	{
		// Example: with 4 doubles held in a capacity of 4, adding 1 gives max(5, 6) = 6.
		uint capacity = vector_grown_capacity(_this, 8, count);
		double* first = (double*)(*(int*)_this);
		double* last = (double*)(*(int*)((IntPtr)_this + 4));
		double* block = (double*)@new(capacity * 8u);
		double* end = _Umove_double(first, last, block, null);
		// A null first means the array never had storage, so there is nothing to delete.
		if (first != null)
		{
			delete((void*)first);
		}
		*(int*)_this = (int)block;
		*(int*)((IntPtr)_this + 4) = (int)end;
		*(int*)((IntPtr)_this + 8) = (int)(block + capacity);
	}
	internal static unsafe void vector_stroke_grow(std.vector_stroke* _this, uint count)
	{
		uint capacity = vector_grown_capacity(_this, 68, count);
		CStroke* first = (CStroke*)(*(int*)_this);
		CStroke* last = (CStroke*)(*(int*)((IntPtr)_this + 4));
		byte* block = (byte*)@new(capacity * 68u);
		byte* end = block;
		// Each stroke is copied before the old ones are destroyed, so the new block owns its own
		// point, colour and width arrays and the sources stay valid while they are read.
		for (CStroke* ptr = first; ptr != last; ptr = (CStroke*)((IntPtr)ptr + 68))
		{
			CStroke_CopyConstruct((CStroke*)end, ptr);
			end += 68;
		}
		if (first != null)
		{
			destroy_strokes(_this, first, last);
			delete((void*)first);
		}
		*(int*)_this = (int)block;
		*(int*)((IntPtr)_this + 4) = (int)end;
		*(int*)((IntPtr)_this + 8) = (int)(block + capacity * 68u);
	}
	/// <summary>
	/// Gives dest a block of exactly as many elementSize-byte elements as src holds and sets its
	/// first, last and end to it; an empty src gives three nulls. Returns the block.
	/// </summary>
	internal static unsafe void* vector_copy_storage(void* dest, void* src, int elementSize)
	{
		// The size is taken in bytes, and last and end are both set to block + bytes, so the new
		// capacity equals the size.
		uint bytes = (uint)(*(int*)((IntPtr)src + 4) - *(int*)src);
		void* block = bytes != 0u ? @new(bytes) : null;
		*(int*)dest = (int)block;
		*(int*)((IntPtr)dest + 4) = (int)block + (int)bytes;
		*(int*)((IntPtr)dest + 8) = (int)block + (int)bytes;
		return block;
	}
	internal static unsafe void CStroke_CopyConstruct(CStroke* dest, CStroke* src)
	{
		*(long*)dest = *(long*)src;
		memmove((void*)((IntPtr)dest + 44), (void*)((IntPtr)src + 44), 24u);
		VASEr.Vec2* points = (VASEr.Vec2*)vector_copy_storage((void*)((IntPtr)dest + 8), (void*)((IntPtr)src + 8), 16);
		// A null block means the source array is empty, so there is nothing to copy.
		if (points != null)
		{
			_Copy((VASEr.Vec2*)(*(int*)((IntPtr)src + 8)), (VASEr.Vec2*)(*(int*)((IntPtr)src + 12)), points, null);
		}
		void* colors = vector_copy_storage((void*)((IntPtr)dest + 20), (void*)((IntPtr)src + 20), 16);
		if (colors != null)
		{
			memmove(colors, (void*)(*(int*)((IntPtr)src + 20)), (uint)(*(int*)((IntPtr)src + 24) - *(int*)((IntPtr)src + 20)));
		}
		double* widths = (double*)vector_copy_storage((void*)((IntPtr)dest + 32), (void*)((IntPtr)src + 32), 8);
		if (widths != null)
		{
			_Uninit_copy_double((double*)(*(int*)((IntPtr)src + 32)), (double*)(*(int*)((IntPtr)src + 36)), widths, null, null, default(std._Scalar_ptr_iterator_tag));
		}
	}
	internal static unsafe void CStroke_Destroy(CStroke* _this)
	{
		// Only the three arrays own memory; the plain bytes need no clean-up.
		vector_vec2_destroy((std.vector_vec2*)((IntPtr)_this + 8));
		vector_color_destroy((std.vector_color*)((IntPtr)_this + 20));
		vector_double_destroy((std.vector_double*)((IntPtr)_this + 32));
	}
	internal static unsafe VASEr.Vec2* _Copy_opt(VASEr.Vec2* _First, VASEr.Vec2* _Last, VASEr.Vec2* _Dest, std.allocator_vec2* _Al, std._Nonscalar_ptr_iterator_tag _IteratorTag)
	{
		// Each 16-byte Vec2 is copied as its two doubles. The return value points one past the
		// last element written.
		for (; _First != _Last; _First++, _Dest++)
		{
			*(double *)_Dest = *(double *)_First;
			*(double *)((IntPtr)_Dest + 8) = *(double *)((IntPtr)_First + 8);
		}
		return _Dest;
	}
	/// <summary>
	/// A string of capacity 16 or more keeps its text on the heap; when built, its first newSize
	/// chars go back into the inline buffer and the heap block is deleted. The string is left
	/// inline with capacity 15 and size newSize.
	/// </summary>
	internal static unsafe void basic_string_Tidy(std.basic_string* _this, bool _Built, uint _Newsize)
	{
		if (_Built && *(uint*)((IntPtr)_this + 20) >= 16u)
		{
			void* heap = (void*)*(int*)_this;
			if (_Newsize != 0u)
			{
				// The heap pointer was read into heap before this memmove overwrites offset 0 with
				// text.
				memmove((void*)_this, heap, _Newsize);
			}
			delete(heap);
		}
		*(int*)((IntPtr)_this + 20) = 15;
		*(int*)((IntPtr)_this + 16) = (int)_Newsize;
		*(sbyte*)((IntPtr)_this + (int)_Newsize) = 0;
	}
	internal static unsafe std.basic_string* basic_string_assign(std.basic_string* _this, sbyte* _Ptr, uint _Count)
	{
		uint capacity = *(uint*)((IntPtr)_this + 20);
		// A longer string gets a block of exactly _Count + 1 bytes, the extra byte holding the
		// terminator. The old text is not kept, since it is about to be overwritten.
		if (_Count > capacity)
		{
			void* block = @new(_Count + 1u);
			// Only a heap block is deleted; the inline buffer is part of the string itself.
			if (capacity >= 16u)
			{
				delete((void*)*(int*)_this);
			}
			*(int*)_this = (int)block;
			*(int*)((IntPtr)_this + 20) = (int)_Count;
			capacity = _Count;
		}
		// Example: assigning 20 chars to an inline string of capacity 15 makes a 21-byte block,
		// sets capacity to 20 and writes into the block.
		sbyte* data = capacity >= 16u ? (sbyte*)*(int*)_this : (sbyte*)_this;
		memmove((void*)data, (void*)_Ptr, _Count);
		data[_Count] = 0;
		*(int*)((IntPtr)_this + 16) = (int)_Count;
		return _this;
	}
}
