/*
 * Checks video-output state changes, plug-in validity checks, buffer release and colour fills on
 * hand-built records inside a current OSMesa context, so texture creation and deletion can be seen
 * through glIsTexture. Records are zeroed blocks read as int arrays: ints 11 to 14 hold four
 * texture names, int 30 a mode and byte 125 a flag. ImageBuffer records keep depth, width, height,
 * pixel pointer and row bytes at ints 3, 4, 5, 7 and 8, and their pixels are filled with 0xEE so
 * stray writes show.
 */
using System.Runtime.InteropServices;
using Xunit;
using static Native;

public unsafe class VideoTests
{
	[DllImport("libOSMesa.so.8")] static extern void glGenTextures(int n, uint* textures);
	[DllImport("libOSMesa.so.8")] static extern byte glIsTexture(uint texture);

	static uint[] MakeTextures(byte* video)
	{
		uint* names = (uint*)(video + 44);
		glGenTextures(4, names);
		// Binding each name makes it a texture, so glIsTexture reports it until it is deleted.
		for (int i = 0; i < 4; i++) Module1.glBindTexture(0x0DE1, names[i]);
		return new[] { names[0], names[1], names[2], names[3] };
	}
	static bool AnyTexture(uint[] names)
	{
		foreach (uint name in names) if (glIsTexture(name) != 0) return true;
		return false;
	}

	[Fact]
	public void VideoOutputState()
	{
		using (new Gl())
		{
			byte* v = Zeroed(128);
			CMultiVideoInOut* video = (CMultiVideoInOut*)v;
			int* f = (int*)v;
			uint[] names = MakeTextures(v);
			// A zero format keeps the textures.
			Module1.DL_PrepareForVideoOutputFormat(video, 0);
			Assert.True(glIsTexture(names[0]) != 0);
			v[125] = 1;
			// These flags select mode 1, clear byte 125, and delete and zero the textures;
			// dropping the first flag gives mode 3, and keeping only the last gives mode 2.
			Module1.DL_PrepareForVideoOutputFormat(video, 2048u | 2097152u | 8388608u);
			Assert.Equal((1, 0, 0), (f[30], (int)v[125], f[11] | f[14]));
			Assert.False(AnyTexture(names));
			Module1.DL_PrepareForVideoOutputFormat(video, 2097152u | 8388608u);
			Assert.Equal(3, f[30]);
			Module1.DL_PrepareForVideoOutputFormat(video, 8388608u);
			Assert.Equal(2, f[30]);

			int* data = stackalloc int[1];
			f[8] = 1; f[9] = 6; *data = 7;
			// Int 8 at 1, int 9 at 6, mode 2 and the data value 7 make the instance valid. A data
			// value of 8, mode 1 or int 8 at 0 each make both checks false, and the value 8 leaves
			// the textures in place.
			Assert.True(Module1.DB_IsValidPlugInstance(video, (byte*)data));
			names = MakeTextures(v);
			*data = 8;
			Assert.False(Module1.DB_IsValidPlugInstance(video, (byte*)data) || Module1.DB_IsValidPlugin(video, (byte*)data));
			Assert.True(AnyTexture(names));
			*data = 7;
			f[30] = 1;
			Assert.False(Module1.DB_IsValidPlugInstance(video, (byte*)data) || Module1.DB_IsValidPlugin(video, (byte*)data));
			f[30] = 2;
			f[8] = 0;
			Assert.False(Module1.DB_IsValidPlugInstance(video, (byte*)data) || Module1.DB_IsValidPlugin(video, (byte*)data));
			f[8] = 1;
			// After these calls, byte 125 reads 1 and the textures are gone.
			Assert.True(Module1.DB_IsValidPlugin(video, (byte*)data));
			Assert.Equal(1, v[125]);
			Assert.False(AnyTexture(names));

			names = MakeTextures(v);
			// Destroying the plug-in deletes the textures and zeroes all four slots.
			Module1.VM_Destroy_GFPlugIn(video);
			Assert.False(AnyTexture(names));
			Assert.Equal(0, f[11] | f[12] | f[13] | f[14]);

			f[16] = (int)Zeroed(16);
			// DL_FreeBuffer nulls the buffer pointer at int 16 and clears byte 84.
			Module1.DL_FreeBuffer(video);
			Assert.Equal(0, f[16]);
			f[16] = (int)Module1.malloc(16);
			v[84] = 1;
			Module1.DL_FreeBuffer(video);
			Assert.Equal((0, 0), (f[16], (int)v[84]));

			int* mixin = stackalloc[] { 5, 6, 7 };
			// Only the first int survives the release; the next two are zeroed.
			Module1.ReleaseMixin((CVideoInputMixin*)mixin);
			Assert.Equal((5, 0, 0), (mixin[0], mixin[1], mixin[2]));
		}
	}

	static ImageBuffer* Image(int depth, int width, int height, int rowBytes)
	{
		int* i = (int*)Zeroed(52);
		i[3] = depth; i[4] = width; i[5] = height; i[8] = rowBytes;
		byte* pixels = Zeroed(rowBytes * height);
		for (int k = 0; k < rowBytes * height; k++) pixels[k] = 0xEE;
		i[7] = (int)pixels;
		return (ImageBuffer*)i;
	}
	static uint Word(ImageBuffer* img, int y, int x) => *(uint*)(Int(img, 28) + y * Int(img, 32) + 4 * x);

	[Fact]
	public void ColourFills()
	{
		foreach (int width in new[] { 16, 5 })
		{
			// Each row gets two padding words after the pixels, which must stay 0xEE; a first
			// argument of 1 sets byte 48 of the image, and 0 clears it.
			ImageBuffer* img = Image(32, width, 3, width * 4 + 8);
			Assert.Equal(1, Module1.VidColorFillColorRef(1, img, 0x80123456));
			for (int y = 0; y < 3; y++)
			{
				for (int x = 0; x < width; x++) Assert.Equal(0x80123456u, Word(img, y, x));
				Assert.Equal((0xEEEEEEEEu, 0xEEEEEEEEu), (Word(img, y, width), Word(img, y, width + 1)));
			}
			Assert.Equal(1, ((byte*)img)[48]);
			Assert.Equal(1, Module1.VidColorFillColorRef(0, img, 0xFF000000));
			Assert.Equal((0xFF000000u, 0), (Word(img, 2, width - 1), (int)((byte*)img)[48]));
		}
		// A 16-bit image of width 4 has two words per row filled with the packed word from
		// RGB_To_IzzyYUV, leaving the third, padding word alone.
		ImageBuffer* yuv = Image(16, 4, 2, 12);
		Module1.VidColorFillColorRef(0, yuv, 0xFFFF0000);
		Assert.Equal((0x51F0515Au, 0x51F0515Au, 0xEEEEEEEEu), (Word(yuv, 1, 0), Word(yuv, 1, 1), Word(yuv, 1, 2)));

		int* n = (int*)Image(32, 2, 2, 8), pixels = (int*)n[7];
		// Zero row bytes or a null pixel pointer make the fill return 0, and the null-pointer case
		// leaves the pixels untouched.
		n[8] = 0;
		Assert.Equal(0, Module1.VidColorFillColorRef(0, (ImageBuffer*)n, 0));
		n[8] = 8; n[7] = 0;
		Assert.Equal(0, Module1.VidColorFillColorRef(0, (ImageBuffer*)n, 0));
		Assert.Equal(0xEEEEEEEEu, (uint)pixels[0]);
		n[7] = (int)pixels;
		// The alpha fill replaces the colour's top byte with its last argument.
		Assert.Equal(1, Module1.VidColorFillAlpha(0, (ImageBuffer*)n, 0xAA123456, 0x40));
		Assert.Equal(0x40123456, pixels[3]);
	}

	[Fact]
	public void ImageBufferMap()
	{
		ImageBuffer* output = Image(32, 4, 4, 16);
		int* map = (int*)Zeroed(28);
		map[0] = (int)output;
		// The map names the output image and gives depth 32, width 8, height 6, the value 2 and
		// row bytes 40.
		map[1] = 32; map[2] = 8; map[3] = 6; map[5] = 2; map[6] = 40;
		byte remapped = 9;
		// The first update copies these into the output, putting the 2 in int 11, and reports a
		// remap.
		Assert.Equal(1, Module1.UpdateImageBufferMapNotifyRemap(null, (ImageBufferMap*)map, &remapped));
		Assert.Equal(1, remapped);
		int* o = (int*)output;
		Assert.Equal((32, 8, 6, 0, 40, 2), (o[3], o[4], o[5], o[6], o[8], o[11]));
		byte* pixels = (byte*)o[7];
		pixels[40 * 6 - 1] = 1;
		// The same map again reports no remap and keeps the pixel pointer.
		Assert.Equal(1, Module1.UpdateImageBufferMapNotifyRemap(null, (ImageBufferMap*)map, &remapped));
		Assert.Equal(0, remapped);
		Assert.True(pixels == (byte*)o[7]);
	}
}
