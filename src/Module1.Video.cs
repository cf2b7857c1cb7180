using System;

// Video output state, image buffers and colour fills.
internal partial class Module1
{
	internal static unsafe void DB_SetIsValid(CMultiVideoInOut* _this, bool isValid)
	{
		if (isValid)
		{
			DB_MarkValid(_this);
		}
		else
		{
			DB_MarkInvalid(_this);
		}
	}
	internal static unsafe void DL_FreeAllTextures(CMultiVideoInOut* _this)
	{
		for (uint i = 0u; i < 4u; i++)
		{
			DL_FreeTexture(_this, i);
			*(int*)((IntPtr)_this + 44 + (int)(i * 4u)) = 0;
		}
	}
	internal static unsafe void DB_FreeAllTextures(CMultiVideoInOut* _this)
	{
		DL_FreeAllTextures(_this);
	}
	internal static unsafe void DeleteGLTexture(uint name)
	{
		glDeleteTextures(1, &name);
	}
	/// <summary>
	/// Fills width × height pixels row by row at the row-bytes stride: a 32-bit pixel takes
	/// colorRef (0xAARRGGBB), a pair of 16-bit 4:2:2 pixels takes its YUV form. Bytes past a row's
	/// pixels are left alone.
	/// </summary>
	internal static unsafe void VidColorFill_C(ImageBuffer* img, uint colorRef)
	{
		int depth = *(int*)((IntPtr)img + 12);
		int width = *(int*)((IntPtr)img + 16);
		int height = *(int*)((IntPtr)img + 20);
		byte* row = (byte*)*(int*)((IntPtr)img + 28);
		int rowBytes = *(int*)((IntPtr)img + 32);
		uint value = colorRef;
		int count = width;
		if (depth == 16)
		{
			value = RGB_To_IzzyYUV(colorRef);
			count = width / 2;
		}
		else if (depth != 32)
		{
			return;
		}
		for (int y = 0; y < height; y++, row += rowBytes)
		{
			for (int x = 0; x < count; x++)
			{
				((uint*)row)[x] = value;
			}
		}
	}
	/// <summary>
	/// When the output's format differs from the wanted one, the output is re-described and gets
	/// a new pixel block, and *outRemapped is 1. Returns 0 only when the block cannot be had.
	/// </summary>
	internal static unsafe byte UpdateImageBufferMapOverrideModeWithFlags(IsadoraParameters* ip, ImageBufferMap* inBufferMap, int inMode, uint inIBMapFlags, uint inForceFormat, uint inForceBitDepth, byte* outRemapped)
	{
		ImageBuffer* output = (ImageBuffer*)(*(int*)inBufferMap);
		IBFormatInfo* wanted = (IBFormatInfo*)((IntPtr)inBufferMap + 4);
		*outRemapped = 0;
		if (ImageBuffer_HasFormatChanged_ForceFormat(output, wanted, inForceFormat, (int)inForceBitDepth) == 0 && (inIBMapFlags == 0u || ImageBuffer_HasFormatChanged_WithFlags(output, wanted, inIBMapFlags) == 0))
		{
			return 1;
		}
		int rowBytes = *(int*)((IntPtr)wanted + 20);
		int height = *(int*)((IntPtr)wanted + 8);
		void* block = malloc((uint)(rowBytes * height));
		if (block == null)
		{
			return 0;
		}
		void* old = (void*)*(int*)((IntPtr)output + 28);
		if (old != null)
		{
			free(old);
		}
		*(int*)((IntPtr)output + 28) = (int)block;
		*(int*)((IntPtr)output + 16) = *(int*)((IntPtr)wanted + 4);
		*(int*)((IntPtr)output + 20) = height;
		*(int*)((IntPtr)output + 32) = rowBytes;
		*(int*)((IntPtr)output + 44) = *(int*)((IntPtr)wanted + 16);
		*(int*)((IntPtr)output + 24) = inForceFormat != 0u ? (int)inForceFormat : *(int*)((IntPtr)wanted + 12);
		*(int*)((IntPtr)output + 12) = inForceFormat != 0u ? (int)inForceBitDepth : *(int*)wanted;
		*outRemapped = 1;
		return 1;
	}
}
