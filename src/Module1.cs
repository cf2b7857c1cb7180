/*
 * Gathers native helpers for a plug-in that draws thick polylines with OpenGL and works on image
 * buffers and textures. It also holds the module's load and unload plumbing. Points, strokes,
 * vectors, image buffers and host descriptors are all reached through raw pointers at fixed byte
 * offsets, so every method depends on those layouts matching the structures passed in. Geometry
 * helpers compute intersections and arc angles and append triangles to a vertex holder, which
 * render_vert_array later hands to OpenGL in one draw call. LanguageSupport_Initialize increments
 * domainCount before initialising and calls Cleanup if initialisation fails; DomainUnload undoes
 * one domain at a time, and the last domain also tears down process state. A reference-counted
 * lock guards _atexit_helper, which grows the encoded exit-callback arrays that the _initatexit
 * methods create.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using CrtImplementationDetails;

internal partial class Module1
{
	/// <summary>
	/// Set to 1 by the first DomainUnload through Interlocked.Exchange, so later unload events for
	/// the same domain do nothing; ResetUninitialized clears it.
	/// </summary>
	[FixedAddressValueType]
	internal static int uninitialized;
	[FixedAddressValueType]
	internal static Progress.State progressVtables;
	[FixedAddressValueType]
	internal static bool isDefaultDomain;
	[FixedAddressValueType]
	internal static Progress.State progressNative;
	/// <summary>
	/// DomainUnload does no teardown while this is zero; ResetInitialized sets it back to zero.
	/// </summary>
	[FixedAddressValueType]
	internal static int initialized;
	[FixedAddressValueType]
	internal static Progress.State progressPerProcess;
	[FixedAddressValueType]
	internal static Progress.State progressPerAppDomain;
	/// <summary>
	/// Capacity of the app-domain exit list counted in four-byte entries, not bytes;
	/// _initatexit_app_domain starts it at 32 to match its 128-byte block.
	/// </summary>
	[FixedAddressValueType]
	internal static uint __exit_list_size_app_domain;
	/// <summary>
	/// Begin and end of the app-domain exit list are stored only in encoded form, so they must go
	/// through DecodePointer before any arithmetic and through EncodePointer before being stored
	/// back.
	/// </summary>
	[FixedAddressValueType]
	internal static unsafe void** __onexitbegin_app_domain;
	[FixedAddressValueType]
	internal static unsafe void** __onexitend_app_domain;
	/// <summary>
	/// Raw form of the GCHandle that holds the module lock object; null means no lock exists, and
	/// ResetLock clears it before SetLock installs a new one.
	/// </summary>
	[FixedAddressValueType]
	internal static unsafe void* lockHandle;
	/// <summary>
	/// Counts InitializeLock calls not yet matched by TerminateLock; RemoveLockRef releases the
	/// lock when the count returns to zero.
	/// </summary>
	[FixedAddressValueType]
	internal static int lockRefCount;

	/// <summary>
	/// Exit-list pointers pass through this and EncodePointer in matched pairs, as _atexit_helper
	/// does when it reads and then rewrites the list bounds.
	/// </summary>
	[DllImport("KERNEL32.dll", EntryPoint = "DecodePointer")]
	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* DecodePointer(void* Ptr);
	[DllImport("KERNEL32.dll", EntryPoint = "EncodePointer")]
	[SuppressUnmanagedCodeSecurity]
	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	public static extern unsafe void* EncodePointer(void* Ptr);
	/// <summary>
	/// The clear and tidy helpers call this on a vector before they reset or free its storage.
	/// </summary>
	[DllImport("msvcp100.dll")]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void Orphan_all(std._Container_base0* container);
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.locale.id* locale_id_construct(std.locale.id* id, uint value);
	[DllImport("opengl32.dll")]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void glLoadIdentity();
	[DllImport("msvcrt.dll", EntryPoint = "malloc")]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* @new(uint size);
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int __CxxQueryExceptionSize();
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int __CxxDetectRethrow(void* exception);
	[DllImport("opengl32.dll")]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void glEnable(uint cap);
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void _CxxThrowException(void* exceptionObject, _s__ThrowInfo* throwInfo);
	[DllImport("opengl32.dll")]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void glVertexPointer(int size, uint type, int stride, void* pointer);
	[DllImport("opengl32.dll")]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void glMatrixMode(uint mode);
	[DllImport("opengl32.dll")]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void glScalef(float x, float y, float z);
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void __CxxUnregisterExceptionObject(void* exceptionObject, int result);
	[DllImport("msvcrt.dll", EntryPoint = "free")]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void delete(void* block);
	[DllImport("opengl32.dll")]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void glTexCoord2d(double s, double t);
	[DllImport("opengl32.dll")]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void glPushMatrix();
	[DllImport("opengl32.dll")]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void glDisableClientState(uint array);
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int __CxxExceptionFilter(void* exception, void* type, int adjectives, void* buildObject);
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void ReleaseNativeBlock(void* block);
	[DllImport("opengl32.dll")]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void glPopMatrix();
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe sbyte* strncpy(sbyte* destination, sbyte* source, uint count);
	[DllImport("opengl32.dll")]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void glColor4f(float red, float green, float blue, float alpha);
	[DllImport("opengl32.dll")]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void glDrawArrays(uint mode, int first, int count);
	[DllImport("opengl32.dll")]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void glColorPointer(int size, uint type, int stride, void* pointer);
	[DllImport("opengl32.dll")]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void glBegin(uint mode);
	[DllImport("opengl32.dll")]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void glDisable(uint cap);
	[DllImport("opengl32.dll")]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void glBindTexture(uint target, uint texture);
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int __CxxRegisterExceptionObject(void* exceptionPointers, void* storage);
	[DllImport("opengl32.dll")]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void glEnd();
	[DllImport("msvcrt.dll")]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* malloc(uint size);
	[DllImport("opengl32.dll")]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void glOrtho(double left, double right, double bottom, double top, double zNear, double zFar);
	[DllImport("msvcrt.dll")]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* memmove(void* destination, void* source, uint count);
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void Xlength_error(sbyte* message);
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void Xout_of_range(sbyte* message);
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void Xbad_alloc();
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe sbyte* Syserror_map(int errorCode);
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe sbyte* Winerror_map(int errorCode);
	[DllImport("opengl32.dll")]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void glVertex2f(float x, float y);
	[DllImport("opengl32.dll")]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void glEnableClientState(uint array);
	[DllImport("msvcrt.dll")]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void free(void* block);
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* new_array(uint size);
	[DllImport("opengl32.dll")]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void glDeleteTextures(int count, uint* textures);
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern double round(double value);
	/// <summary>
	/// Forwards to VidColorFill_C and reports 1, so both branches in VidColorFillColorRef fill the
	/// buffer the same way.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	internal static unsafe byte VidColorFill_MMX(ImageBuffer* img, uint color)
	{
		VidColorFill_C(img, color);
		return 1;
	}
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* _getFiberPtrId();
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void _amsg_exit(int code);
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void __security_init_cookie();
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void Sleep(uint milliseconds);
	[DllImport("msvcrt.dll")]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void _cexit();
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* exceptionPointers);
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void terminate();

	/// <summary>
	/// The body is empty, so calling this two-pointer form releases no memory.
	/// </summary>
	internal static unsafe void delete(void* _Ptr, void* _Where)
	{
	}
	/// <summary>
	/// Point is laid out as x at offset 0 and y at offset 8, the layout every Point helper below
	/// assumes. The copy returns the destination so calls can be chained.
	/// </summary>
	[SpecialName]
	internal static unsafe VASEr.VASErin.Point* Point_CopyConstruct(VASEr.VASErin.Point* _this, VASEr.VASErin.Point* other)
	{
		*(double *)_this = *(double *) other;
		*(double *)((IntPtr)_this + 8) = *(double *)((IntPtr)other + 8);
		return _this;
	}
	internal static unsafe void Point_Zero(VASEr.VASErin.Point* _this)
	{
		*(double *)_this = 0.0;
		*(double *)((IntPtr)_this + 8) = 0.0;
	}
	internal static unsafe void Point_Set(VASEr.VASErin.Point* _this, double X, double Y)
	{
		*(double *)_this = X;
		*(double *)((IntPtr)_this + 8) = Y;
	}
	/// <summary>
	/// Euclidean length: for (3, 4) it returns 5.
	/// </summary>
	internal static unsafe double Point_Magnitude(VASEr.VASErin.Point* _this)
	{
		double num = *(double *)((IntPtr)_this + 8);
		double num2 = *(double *)_this;
		return Math.Sqrt(num2 * num2 + num * num);
	}
	/// <summary>
	/// Writes L + V into R and returns R. Each component reads both inputs before it writes R, so R
	/// may be the same Point as L or V.
	/// </summary>
	internal static unsafe VASEr.VASErin.Point* operator_add(VASEr.VASErin.Point* V, VASEr.VASErin.Point* R, VASEr.VASErin.Point* L)
	{
		*(double *)R = *(double *)L + *(double *)V;
		*(double *)((IntPtr)R + 8) = *(double *)((IntPtr)L + 8) + *(double *)((IntPtr)V + 8);
		return R;
	}
	internal static unsafe VASEr.VASErin.Point* operator_negate(VASEr.VASErin.Point* V, VASEr.VASErin.Point* R)
	{
		*(double *)R = -*(double *)V;
		*(double *)((IntPtr)R + 8) = -*(double *)((IntPtr)V + 8);
		return R;
	}
	/// <summary>
	/// Writes V − L into R, with V as the left operand: V = (5, 2) and L = (1, 1) give R = (4, 1).
	/// </summary>
	internal static unsafe VASEr.VASErin.Point* operator_sub(VASEr.VASErin.Point* V, VASEr.VASErin.Point* R, VASEr.VASErin.Point* L)
	{
		*(double *)R = *(double *)V - *(double *)L;
		*(double *)((IntPtr)R + 8) = *(double *)((IntPtr)V + 8) - *(double *)((IntPtr)L + 8);
		return R;
	}
	/// <summary>
	/// Scales V by r into R, leaving V unchanged unless R points at V.
	/// </summary>
	internal static unsafe VASEr.VASErin.Point* operator_mul(VASEr.VASErin.Point* V, VASEr.VASErin.Point* R, double r)
	{
		*(double *)R = *(double *)V * r;
		*(double *)((IntPtr)R + 8) = *(double *)((IntPtr)V + 8) * r;
		return R;
	}
	/// <summary>
	/// The roles are reversed compared with the other operators: V is the destination and R is the
	/// source that gets copied.
	/// </summary>
	internal static unsafe VASEr.VASErin.Point* operator_assign(VASEr.VASErin.Point* V, VASEr.VASErin.Point* R)
	{
		*(double *)V = *(double *)R;
		*(double *)((IntPtr)V + 8) = *(double *)((IntPtr)R + 8);
		return V;
	}
	internal static unsafe VASEr.VASErin.Point* operator_add_assign(VASEr.VASErin.Point* V, VASEr.VASErin.Point* _Right)
	{
		*(double *)V = *(double *)_Right + *(double *)V;
		*(double *)((IntPtr)V + 8) = *(double *)((IntPtr)_Right + 8) + *(double *)((IntPtr)V + 8);
		return V;
	}
	internal static unsafe VASEr.VASErin.Point* operator_sub_assign(VASEr.VASErin.Point* V, VASEr.VASErin.Point* _Right)
	{
		*(double *)V = *(double *)V - *(double *)_Right;
		*(double *)((IntPtr)V + 8) = *(double *)((IntPtr)V + 8) - *(double *)((IntPtr)_Right + 8);
		return V;
	}
	internal static unsafe VASEr.VASErin.Point* operator_mul_assign(VASEr.VASErin.Point* V, double r)
	{
		*(double *)V = *(double *)V * r;
		*(double *)((IntPtr)V + 8) = *(double *)((IntPtr)V + 8) * r;
		return V;
	}
	/// <summary>
	/// Componentwise product written to R: (2, 3) and (4, 5) give (8, 15).
	/// </summary>
	internal static unsafe void multiply_componentwise(VASEr.VASErin.Point* V, VASEr.VASErin.Point* _Right, VASEr.VASErin.Point* R)
	{
		*(double *)R = *(double *)V * *(double *)_Right;
		*(double *)((IntPtr)R + 8) = *(double *)((IntPtr)V + 8) * *(double *)((IntPtr)_Right + 8);
	}
	internal static unsafe void negate(VASEr.VASErin.Point* V)
	{
		*(double *)V = -*(double *)V;
		*(double *)((IntPtr)V + 8) = -*(double *)((IntPtr)V + 8);
	}
	/// <summary>
	/// Scales V to unit length and returns its length before scaling; (3, 4) becomes (0.6, 0.8) and
	/// 5 is returned. A vector no longer than 1e-11 is left as it is, which avoids dividing by a
	/// near-zero length.
	/// </summary>
	internal static unsafe double normalize(VASEr.VASErin.Point* V)
	{
		double num = *(double *)((IntPtr)V + 8);
		double num2 = *(double *)V;
		double num3 = Math.Sqrt(num2 * num2 + num * num);
		if (num3 > 1E-11)
		{
			double num4 = num3;
			*(double *)V = *(double *)V / num4;
			*(double *)((IntPtr)V + 8) = *(double *)((IntPtr)V + 8) / num4;
		}
		return num3;
	}
	/// <summary>
	/// Rotates V a quarter turn counterclockwise, (x, y) becoming (−y, x), so (1, 0) becomes (0,
	/// 1). The old y is saved first because the y slot is overwritten before x is set.
	/// </summary>
	internal static unsafe void counterclockwise(VASEr.VASErin.Point* V)
	{
		double num = *(double *)((IntPtr)V + 8);
		*(double *)((IntPtr)V + 8) = *(double *)V;
		*(double *)V = -num;
	}
	/// <summary>
	/// Each component of V is flipped so that its sign matches the same component of A. Zero
	/// counts as non-positive on both sides, so a zero component in A forces V's component to be
	/// ≤ 0.
	/// </summary>
	internal static unsafe void sameSign(VASEr.VASErin.Point* V, VASEr.VASErin.Point* A)
	{
		if ((*(double *)V > 0.0) != (*(double *)A > 0.0))
		{
			*(double *)V = -*(double *)V;
		}
		double num2 = *(double *)((IntPtr)V + 8);
		if ((num2 > 0.0) != (*(double *)((IntPtr)A + 8) > 0.0))
		{
			*(double *)((IntPtr)V + 8) = -num2;
		}
	}
	/// <summary>
	/// Exact comparison: a component of 1e-300 is not treated as zero.
	/// </summary>
	internal static unsafe bool isZero(VASEr.VASErin.Point* V)
	{
		return *(double *)V == 0.0 && *(double *)((IntPtr)V + 8) == 0.0;
	}
	/// <summary>
	/// Reports whether C and D lie on opposite sides of the line through A and B. Each side comes
	/// from the sign of the cross product (B − A) × (P − A), and a point exactly on the line counts
	/// with the non-positive side. For A = (0, 0), B = (1, 0), C = (0, 1) and D = (0, −1), the
	/// products are 1 and −1, so the result is true.
	/// </summary>
	internal static unsafe bool boundry(VASEr.VASErin.Point* A, VASEr.VASErin.Point* B, VASEr.VASErin.Point* C, VASEr.VASErin.Point* D)
	{
		double num = *(double *)A;
		double num2 = *(double *)((IntPtr)A + 8);
		double num3 = *(double *)B - num;
		double num4 = *(double *)((IntPtr)B + 8) - num2;
		byte b;
		if ((*(double *)((IntPtr)C + 8) - num2) * num3 - num4 * (*(double *)C - num) > 0.0)
		{
			b = 1;
		}
		else
		{
			b = 0;
		}
		int num5;
		if ((*(double *)((IntPtr)D + 8) - num2) * num3 - num4 * (*(double *)D - num) > 0.0)
		{
			num5 = 1;
		}
		else
		{
			num5 = 0;
		}
		int result;
		if (b == (byte)num5)
		{
			result = 0;
		}
		else
		{
			result = 1;
		}
		return (byte)result != 0;
	}
	/// <summary>
	/// Returns whether the dot product of V with A − B is positive, that is, whether V leans toward
	/// A rather than B. For V = (1, 0), A = (1, 0) and B = (0, 0) the product is 1, so the result
	/// is true.
	/// </summary>
	internal static unsafe bool ccw(VASEr.VASErin.Point* V, VASEr.VASErin.Point* A, VASEr.VASErin.Point* B)
	{
		double num = *(double *)V;
		double num2 = *(double *)((IntPtr)V + 8);
		return *(double *)A * num - num * *(double *)B + *(double *)((IntPtr)A + 8) * num2 - *(double *)((IntPtr)B + 8) * num2 > 0.0;
	}
	/// <summary>
	/// Uses the same dot-product sign as ccw. When that sign differs from reverse, V is left alone
	/// and false is returned; otherwise V is negated in place and true is returned. With reverse
	/// false, V = (−1, 0), A = (1, 0) and B = (0, 0), the product is −1, so V becomes (1, 0).
	/// </summary>
	internal static unsafe bool clip(VASEr.VASErin.Point* V, VASEr.VASErin.Point* A, VASEr.VASErin.Point* B, bool reverse)
	{
		double num = *(double *)V;
		double num2 = *(double *)((IntPtr)V + 8);
		bool positive = *(double *)A * num - *(double *)B * num + *(double *)((IntPtr)A + 8) * num2 - *(double *)((IntPtr)B + 8) * num2 > 0.0;
		if (positive != reverse)
		{
			return false;
		}
		*(double *)V = -num;
		*(double *)((IntPtr)V + 8) = -num2;
		return true;
	}
	/// <summary>
	/// Intersects line P1P2 with line P3P4 using ua = num13/num10 and ub = num14/num10, where num10
	/// is the shared denominator. Return codes are 2 for coincident lines (Pout is set to the
	/// midpoint of P1P2), 0 for parallel lines (Pout is zeroed), 1 when the crossing lies on both
	/// segments, 3 when it lies off P1P2 only, 4 when it lies off P3P4 only, and 5 when it lies off
	/// both. For P1 = (0, 0), P2 = (2, 0), P3 = (1, −1) and P4 = (1, 1), the denominator is 4 and
	/// ua = ub = 0.5, so Pout = (1, 0) and the result is 1.
	/// </summary>
	internal static unsafe sbyte trLineIntersect(VASEr.VASErin.Point* P1, VASEr.VASErin.Point* P2, VASEr.VASErin.Point* P3, VASEr.VASErin.Point* P4, VASEr.VASErin.Point* Pout, double* ua_out, double* ub_out)
	{
		double num = *(double *)((IntPtr)P3 + 8);
		double num2 = *(double *)((IntPtr)P4 + 8) - num;
		double num3 = *(double *)P2;
		double num4 = *(double *)P1;
		double num5 = num3 - num4;
		double num6 = *(double *)((IntPtr)P1 + 8);
		double num7 = *(double *)((IntPtr)P2 + 8) - num6;
		double num8 = *(double *)P3;
		double num9 = *(double *)P4 - num8;
		double num10 = num5 * num2 - num9 * num7;
		double num11 = num6 - num;
		double num12 = num4 - num8;
		double num13 = num11 * num9 - num12 * num2;
		double num14 = num11 * num5 - num12 * num7;
		// The coincident case needs both numerators and the denominator within ±1e-11, so it is
		// tested before the parallel case, which checks the denominator alone.
		if (-1E-11 < num13 && 1E-11 > num13)
		{
			if (-1E-11 < num14 && 1E-11 > num14)
			{
				if (-1E-11 < num10 && 1E-11 > num10)
				{
					*(double *)Pout = (num4 + num3) * 0.5;
					*(double *)((IntPtr)Pout + 8) = (*(double *)((IntPtr)P2 + 8) + *(double *)((IntPtr)P1 + 8)) * 0.5;
					return 2;
				}
			}
		}
		// Lines that are parallel but not coincident return before any division, and ua_out and
		// ub_out are left unwritten, just as they are in the coincident case.
		if (-1E-11 < num10 && 1E-11 > num10)
		{
			*(double *)Pout = 0.0;
			*(double *)((IntPtr)Pout + 8) = 0.0;
			return 0;
		}
		double num22 = num13 / num10;
		double num23 = num14 / num10;
		// Either output pointer may be null, and the matching parameter is then skipped.
		if (ua_out != null)
		{
			*ua_out = num22;
		}
		if (ub_out != null)
		{
			*ub_out = num23;
		}
		// Pout is built from P1 along P1→P2 scaled by ua, so a ua outside 0..1 still gives a point
		// on the extended line.
		num4 = *(double *)P1;
		*(double *)Pout = (*(double *)P2 - num4) * num22 + num4;
		num6 = *(double *)((IntPtr)P1 + 8);
		*(double *)((IntPtr)Pout + 8) = (*(double *)((IntPtr)P2 + 8) - num6) * num22 + num6;
		// A parameter of exactly 0 or 1 counts as inside, so a crossing at a segment endpoint
		// still yields 1.
		bool flag2 = 0.0 > num22 || 1.0 < num22;
		bool flag4 = 0.0 > num23 || 1.0 < num23;
		if (flag4 && flag2)
		{
			return 5;
		}
		if (flag2)
		{
			return 3;
		}
		return (sbyte)(flag4 ? 4 : 1);
	}
	/// <summary>
	/// Appends three vertices in order, P1 then P2 then P3, each with its own colour and flag,
	/// which form one triangle when the holder draws triangles.
	/// </summary>
	internal static unsafe void addVertex(VASEr.VASErin.vertex_array_holder* _toAdd, VASEr.VASErin.Point* P1, VASEr.VASErin.Point* P2, VASEr.VASErin.Point* P3, VASEr.Color* C1, VASEr.Color* C2, VASEr.Color* C3, bool trans1, bool trans2, bool trans3)
	{
		vah_add_vertex(_toAdd, P1, C1, trans1);
		vah_add_vertex(_toAdd, P2, C2, trans2);
		vah_add_vertex(_toAdd, P3, C3, trans3);
	}
	/// <summary>
	/// The holder keeps its vertex count at offset 0, the OpenGL primitive mode at 4, the position
	/// array pointer at 12 and the colour array pointer at 24. Positions have two float components
	/// and colours four. When the count is zero or negative, no OpenGL call is made.
	/// </summary>
	internal static unsafe void render_vert_array(VASEr.VASErin.vertex_array_holder* vah)
	{
		if (*(int*)vah > 0)
		{
			glVertexPointer(2, 5126u, 0, (void*)*(int*)((IntPtr)vah + 12));
			glColorPointer(4, 5126u, 0, (void*)*(int*)((IntPtr)vah + 24));
			glDrawArrays((uint)*(int*)((IntPtr)vah + 4), 0, *(int*)vah);
		}
	}
	/// <summary>
	/// Maps a width w to the pair (t, R) along piecewise-linear bands keyed on the whole part of w,
	/// with num as the fractional part. The bands meet at their ends; for example, both sides of w
	/// = 2 give t = 0.38 and R = 1.08. For w = 1.5, t = 0.5·0.33 + 0.05 = 0.215 and R = 0.5·0.312 +
	/// 0.768 = 0.924. Negative or NaN w matches no band, so *t and *R keep the caller's values.
	/// </summary>
	internal static unsafe void find_color(double w, double* t, double* R)
	{
		double num = w - (int)w;
		if (w >= 0.0 && w < 1.0)
		{
			*t = 0.05;
			*R = 0.768;
		}
		else if (w >= 1.0 && w < 2.0)
		{
			*t = num * 0.33 + 0.05;
			*R = num * 0.312 + 0.768;
		}
		else if (w >= 2.0 && w < 3.0)
		{
			*t = num * 0.58 + 0.38;
			*R = 1.08;
		}
		else if (w >= 3.0 && w < 4.0)
		{
			*t = num * 0.48 + 0.96;
			*R = 1.08;
		}
		else if (w >= 4.0 && w < 5.0)
		{
			*t = num * 0.46 + 1.44;
			*R = 1.08;
		}
		else if (w >= 5.0 && w < 6.0)
		{
			*t = num * 0.6 + 1.9;
			*R = 1.08;
		}
		else if (w >= 6.0)
		{
			*t = (w - 6.0) * 0.5 + 2.5;
			*R = 1.08;
		}
	}
	/// <summary>
	/// Divides one of three constants by t + r, choosing 0.6, 2.8 or 4.2 according to whether the
	/// sum is at most 2.52, at most 4.33, or larger. The threshold test uses the float sum, while
	/// the division uses the double sum. For t = 1 and r = 1 the sum is 2, so the result is 0.3.
	/// </summary>
	internal static float partial_inv(float t, float r)
	{
		double num = (double)t + (double)r;
		float result;
		float num2 = (float)num;
		if (num2 <= 2.52f)
		{
			result = (float)(0.6f / num);
		}
		else if (num2 <= 4.33f)
		{
			result = (float)(2.8f / num);
		}
		else
		{
			result = (float)(4.2f / num);
		}
		return result;
	}
	/// <summary>
	/// A and B are offsets from the centre P with length r. Both are divided by r in place, so
	/// callers see them scaled afterwards. Each x is clamped just inside ±1 so that rounding cannot
	/// push Acos out of its domain. Each offset becomes an angle in [0, 2π), with a positive y
	/// mapped to 2π − acos(x). For A = (0, r), acos(0) = π/2 and y &gt; 0, so the angle is 3π/2.
	/// The two angles then go to do_ArcAroundPointColored.
	/// </summary>
	internal static unsafe void ArcAroundPointColored(VASEr.VASErin.vertex_array_holder* hold, VASEr.VASErin.Point* P, VASEr.Color* C, VASEr.Color* C2, VASEr.VASErin.Point* A, VASEr.VASErin.Point* B, float dangle, float r, float r2, bool ignor_ends, VASEr.VASErin.Point* apparent_P)
	{
		double inverse = 1.0 / r;
		*(double *)A = *(double *)A * inverse;
		*(double *)((IntPtr)A + 8) = *(double *)((IntPtr)A + 8) * inverse;
		*(double *)B = *(double *)B * inverse;
		*(double *)((IntPtr)B + 8) = inverse * *(double *)((IntPtr)B + 8);
		double ax = *(double *)A;
		if (ax > 0.99999999999)
		{
			*(double *)A = 0.99999999999;
		}
		else if (ax < -0.99999999999)
		{
			*(double *)A = -0.99999999999;
		}
		double bx = *(double *)B;
		if (bx > 0.99999999999)
		{
			*(double *)B = 0.99999999999;
		}
		else if (bx < -0.99999999999)
		{
			*(double *)B = -0.99999999999;
		}
		float num5 = (float)Math.Acos(*(double *)A);
		float num6 = (float)Math.Acos(*(double *)B);
		if (*(double *)((IntPtr)A + 8) > 0.0)
		{
			num5 = (float)(6.283185307179586 - num5);
		}
		if (*(double *)((IntPtr)B + 8) > 0.0)
		{
			num6 = (float)(6.283185307179586 - num6);
		}
		do_ArcAroundPointColored(hold, P, C, C2, dangle, num5, num6, r, r2, ignor_ends, apparent_P);
	}
	/// <summary>
	/// Emits two triangles, P0-P1-P2 and P1-P2-P3, which share the edge P1–P2, so the four corners
	/// must be given in strip order for the quad to close.
	/// </summary>
	internal static unsafe void thickQuad(short line, VASEr.VASErin.vertex_array_holder* core, VASEr.VASErin.Point* P0, VASEr.VASErin.Point* P1, VASEr.VASErin.Point* P2, VASEr.VASErin.Point* P3, VASEr.Color* c0, VASEr.Color* c1, VASEr.Color* c2, VASEr.Color* c3)
	{
		vah_add_vertex(core, P0, c0, false);
		vah_add_vertex(core, P1, c1, false);
		vah_add_vertex(core, P2, c2, false);
		vah_add_vertex(core, P1, c1, false);
		vah_add_vertex(core, P2, c2, false);
		vah_add_vertex(core, P3, c3, false);
	}
	/// <summary>
	/// Same two-triangle split as thickQuad, but each corner keeps its own flag every time it is
	/// emitted.
	/// </summary>
	internal static unsafe void thickQuadTrans(short line, VASEr.VASErin.vertex_array_holder* core, VASEr.VASErin.Point* P0, VASEr.VASErin.Point* P1, VASEr.VASErin.Point* P2, VASEr.VASErin.Point* P3, VASEr.Color* c0, VASEr.Color* c1, VASEr.Color* c2, VASEr.Color* c3, bool trans0, bool trans1, bool trans2, bool trans3)
	{
		vah_add_vertex(core, P0, c0, trans0);
		vah_add_vertex(core, P1, c1, trans1);
		vah_add_vertex(core, P2, c2, trans2);
		vah_add_vertex(core, P1, c1, trans1);
		vah_add_vertex(core, P2, c2, trans2);
		vah_add_vertex(core, P3, c3, trans3);
	}
	/// <summary>
	/// Zeroes the eight doubles at offsets 0–56 and the eight at 128–184; bytes 64–127 keep
	/// whatever they held.
	/// </summary>
	internal static unsafe VASEr.VASErin.st_knife_cut* st_knife_cut_Construct(VASEr.VASErin.st_knife_cut* _this)
	{
		*(double *)_this = 0.0;
		*(double *)((IntPtr)_this + 8) = 0.0;
		*(double *)((IntPtr)_this + 16) = 0.0;
		*(double *)((IntPtr)_this + 24) = 0.0;
		*(double *)((IntPtr)_this + 32) = 0.0;
		*(double *)((IntPtr)_this + 40) = 0.0;
		*(double *)((IntPtr)_this + 48) = 0.0;
		*(double *)((IntPtr)_this + 56) = 0.0;
		*(double *)((IntPtr)_this + 128) = 0.0;
		*(double *)((IntPtr)_this + 128 + 8) = 0.0;
		*(double *)((IntPtr)_this + 128 + 16) = 0.0;
		*(double *)((IntPtr)_this + 128 + 24) = 0.0;
		*(double *)((IntPtr)_this + 128 + 32) = 0.0;
		*(double *)((IntPtr)_this + 128 + 40) = 0.0;
		*(double *)((IntPtr)_this + 128 + 48) = 0.0;
		*(double *)((IntPtr)_this + 128 + 56) = 0.0;
		return _this;
	}
	/// <summary>
	/// Zeroes the seven coordinate pairs at offsets 0–111 and the two at 128–159. The floats and
	/// bytes at 112–122 and 160–165 are not set here; st_polyline_CopyConstruct does copy them.
	/// </summary>
	internal static unsafe VASEr.VASErin.st_polyline* st_polyline_Construct(VASEr.VASErin.st_polyline* _this)
	{
		*(double *)_this = 0.0;
		*(double *)((IntPtr)_this + 8) = 0.0;
		*(double *)((IntPtr)_this + 16) = 0.0;
		*(double *)((IntPtr)_this + 16 + 8) = 0.0;
		*(double *)((IntPtr)_this + 32) = 0.0;
		*(double *)((IntPtr)_this + 32 + 8) = 0.0;
		*(double *)((IntPtr)_this + 48) = 0.0;
		*(double *)((IntPtr)_this + 48 + 8) = 0.0;
		*(double *)((IntPtr)_this + 64) = 0.0;
		*(double *)((IntPtr)_this + 64 + 8) = 0.0;
		*(double *)((IntPtr)_this + 80) = 0.0;
		*(double *)((IntPtr)_this + 80 + 8) = 0.0;
		*(double *)((IntPtr)_this + 96) = 0.0;
		*(double *)((IntPtr)_this + 96 + 8) = 0.0;
		*(double *)((IntPtr)_this + 128) = 0.0;
		*(double *)((IntPtr)_this + 128 + 8) = 0.0;
		*(double *)((IntPtr)_this + 144) = 0.0;
		*(double *)((IntPtr)_this + 144 + 8) = 0.0;
		return _this;
	}
	/// <summary>
	/// Copies st_polyline field by field: doubles at 0–111 and 128–159, floats at 112, 116 and 160,
	/// and bytes at 120–122, 164 and 165. Padding bytes between fields are not copied.
	/// </summary>
	internal static unsafe VASEr.VASErin.st_polyline* st_polyline_CopyConstruct(VASEr.VASErin.st_polyline* _this, VASEr.VASErin.st_polyline* _Right)
	{
		*(double *)_this = *(double *)_Right;
		*(double *)((IntPtr)_this + 8) = *(double *)((IntPtr)_Right + 8);
		*(double *)((IntPtr)_this + 16) = *(double *)((IntPtr)_Right + 16);
		*(double *)((IntPtr)_this + 16 + 8) = *(double *)((IntPtr)_Right + 16 + 8);
		*(double *)((IntPtr)_this + 32) = *(double *)((IntPtr)_Right + 32);
		*(double *)((IntPtr)_this + 32 + 8) = *(double *)((IntPtr)_Right + 32 + 8);
		*(double *)((IntPtr)_this + 48) = *(double *)((IntPtr)_Right + 48);
		*(double *)((IntPtr)_this + 48 + 8) = *(double *)((IntPtr)_Right + 48 + 8);
		*(double *)((IntPtr)_this + 64) = *(double *)((IntPtr)_Right + 64);
		*(double *)((IntPtr)_this + 64 + 8) = *(double *)((IntPtr)_Right + 64 + 8);
		*(double *)((IntPtr)_this + 80) = *(double *)((IntPtr)_Right + 80);
		*(double *)((IntPtr)_this + 80 + 8) = *(double *)((IntPtr)_Right + 80 + 8);
		*(double *)((IntPtr)_this + 96) = *(double *)((IntPtr)_Right + 96);
		*(double *)((IntPtr)_this + 96 + 8) = *(double *)((IntPtr)_Right + 96 + 8);
		*(float *)((IntPtr)_this + 112) = *(float *)((IntPtr)_Right + 112);
		*(float *)((IntPtr)_this + 116) = *(float *)((IntPtr)_Right + 116);
		*(byte *)((IntPtr)_this + 120) = *(byte*)((IntPtr)_Right + 120);
		*(byte *)((IntPtr)_this + 121) = *(byte*)((IntPtr)_Right + 121);
		*(byte *)((IntPtr)_this + 122) = *(byte*)((IntPtr)_Right + 122);
		*(double *)((IntPtr)_this + 128) = *(double *)((IntPtr)_Right + 128);
		*(double *)((IntPtr)_this + 128 + 8) = *(double *)((IntPtr)_Right + 128 + 8);
		*(double *)((IntPtr)_this + 144) = *(double *)((IntPtr)_Right + 144);
		*(double *)((IntPtr)_this + 144 + 8) = *(double *)((IntPtr)_Right + 144 + 8);
		*(float *)((IntPtr)_this + 160) = *(float *)((IntPtr)_Right + 160);
		*(byte *)((IntPtr)_this + 164) = *(byte*)((IntPtr)_Right + 164);
		*(sbyte *)((IntPtr)_this + 165) = *(sbyte*)((IntPtr)_Right + 165);
		return _this;
	}
	/// <summary>
	/// Zeroes the leading doubles and two coordinate pairs, constructs three st_polyline blocks of
	/// 168 bytes each starting at offset 152, then initialises the vertex holder at offset 656.
	/// </summary>
	internal static unsafe VASEr.VASErin.st_anchor* st_anchor_Construct(VASEr.VASErin.st_anchor* _this)
	{
		*(double *)_this = 0.0;
		*(double *)((IntPtr)_this + 8) = 0.0;
		*(double *)((IntPtr)_this + 16) = 0.0;
		*(double *)((IntPtr)_this + 24) = 0.0;
		*(double *)((IntPtr)_this + 32) = 0.0;
		*(double *)((IntPtr)_this + 40) = 0.0;
		int num2 = 2;
		void* ptr = (void*)((IntPtr)_this + 152);
		*(double *)((IntPtr)_this + 120) = 0.0;
		*(double *)((IntPtr)_this + 120 + 8) = 0.0;
		*(double *)((IntPtr)_this + 136) = 0.0;
		*(double *)((IntPtr)_this + 136 + 8) = 0.0;
		// The counter runs 2, 1, 0, so exactly three polylines are built, and 152 + 3 × 168 = 656
		// is where the vertex holder begins.
		do
		{
			st_polyline_Construct((VASEr.VASErin.st_polyline*)ptr);
			ptr = (void*)((IntPtr)ptr + 168);
			num2--;
		}
		while (num2 >= 0);
		vah_init_vertex_array_holder((VASEr.VASErin.vertex_array_holder*)((IntPtr)_this + 656));
		return _this;
	}
	/// <summary>
	/// Two conditions are equal only when both the category pointer at offset 4 and the value at
	/// offset 0 match.
	/// </summary>
	internal static unsafe bool operator_eq(std.error_condition* _Left, std.error_condition* _Right)
	{
		return *(int*)((IntPtr)_Left + 4) == *(int*)((IntPtr)_Right + 4) && *(int*)_Left == *(int*)_Right;
	}
	/// <summary>
	/// Stores the value at offset 0 and the category pointer, as a 32-bit int, at offset 4, the
	/// same layout operator_eq compares.
	/// </summary>
	internal static unsafe std.error_condition* error_condition_construct(std.error_category* cat, std.error_condition* _this, int _Errval)
	{
		*(int*)_this = _Errval;
		*(int*)((IntPtr)_this + 4) = (int)cat;
		return _this;
	}
	/// <summary>
	/// Matches by category identity, comparing the pointer itself, and by exact value.
	/// </summary>
	internal static unsafe bool error_category_equivalent(std.error_category* cat, std.error_code* _Code, int _Errval)
	{
		return (int)cat == *(int*)((IntPtr)_Code + 4) && *(int*)_Code == _Errval;
	}
	/// <summary>
	/// Empties the three vectors held at offsets 8, 20 and 32, each 12 bytes of first, last and end
	/// pointers. Their capacity is kept.
	/// </summary>
	internal static unsafe void CStroke_ClearPoints(CStroke* toClear)
	{
		vector_vec2_clear((std.vector_vec2*)((IntPtr)toClear + 8));
		vector_color_clear((std.vector_color*)((IntPtr)toClear + 20));
		vector_double_clear((std.vector_double*)((IntPtr)toClear + 32));
	}
	/// <summary>
	/// The plug-in state is found through the pointer at offset 304 of the actor info. It owns a
	/// stroke list at offset 208 and a single stroke at 212. Each one that is present is torn down
	/// and then freed with delete, and its slot is zeroed, so a second call finds nothing to
	/// release.
	/// </summary>
	internal static unsafe void DeleteStrokes(IsadoraParameters* ip, ActorInfo* inActorInfo)
	{
		PluginInfo* ptr = (PluginInfo*)(*(int*)((IntPtr)inActorInfo + 304));
		uint num = (uint)(*(int*)((IntPtr)ptr + 208));
		CStrokeList* ptr2;
		if (num != 0u)
		{
			ptr2 = (CStrokeList*)num;
			vector_stroke_tidy((std.vector_stroke*)ptr2);
			delete((void*)ptr2);
			*(int*)((IntPtr)ptr + 208) = 0;
		}
		uint num3 = (uint)(*(int*)((IntPtr)ptr + 212));
		CStroke* ptr3;
		if (num3 != 0u)
		{
			ptr3 = (CStroke*)num3;
			CStroke_Destroy(ptr3);
			delete((void*)ptr3);
			*(int*)((IntPtr)ptr + 212) = 0;
		}
	}
	/// <summary>
	/// Returns the shared runtime_error text whatever arguments are passed.
	/// </summary>
	internal static unsafe sbyte* TranslatePlugInRuntimeError(IsadoraParameters* ip, ActorInfo* inActorInfo)
	{
		return runtime_error;
	}
	/// <summary>
	/// Fills the host's descriptor: the version at offset 24, fixed integer codes at 0, 8 and 12,
	/// and the entry callbacks as 32-bit values from 320 to 372. The slots at 352 and 376 are set
	/// to zero, so no callback is installed there.
	/// </summary>
	internal static unsafe void GetActorInfo(void* ip, ActorInfo* outActorParams)
	{
		*(int*)((IntPtr)outActorParams + 24) = version_num;
		*(int*)(outActorParams) = 1986618469;
		*(int*)((IntPtr)outActorParams + 8) = 1598846532;
		*(int*)((IntPtr)outActorParams + 12) = 256;
		*(int*)((IntPtr)outActorParams + 320) = release_resources_func;
		*(int*)((IntPtr)outActorParams + 324) = new_instance_func;
		*(int*)((IntPtr)outActorParams + 328) = get_num_unique_inlets_func;
		*(int*)((IntPtr)outActorParams + 332) = get_num_unique_outlets_func;
		*(int*)((IntPtr)outActorParams + 336) = get_pin_description_func;
		*(int*)((IntPtr)outActorParams + 344) = get_init_data_size_func;
		*(int*)((IntPtr)outActorParams + 348) = get_init_data_func;
		*(int*)((IntPtr)outActorParams + 352) = 0;
		*(int*)((IntPtr)outActorParams + 356) = get_main_pin_routing_func;
		*(int*)((IntPtr)outActorParams + 360) = give_group_routing_data_func;
		*(int*)((IntPtr)outActorParams + 368) = update_group_router_order_func;
		*(int*)((IntPtr)outActorParams + 372) = execute_group_router_func;
		*(int*)((IntPtr)outActorParams + 376) = 0;
	}
	/// <summary>
	/// Draws a four-corner primitive centred on the origin, spanning ±h horizontally and ±v
	/// vertically. Corners go bottom-left, top-left, top-right, bottom-right, with texture
	/// coordinates from 0 up to coordS and coordT, so passing values below 1 samples only part of
	/// the texture.
	/// </summary>
	internal static void RenderFullTextureImage(float h, float v, float coordS, float coordT)
	{
		glBegin(7u);
		glTexCoord2d(0.0, 0.0);
		float num2;
		float num =  - v;
		num2 =  - h;
		glVertex2f(num2, num);
		glTexCoord2d(0.0, (double)coordT);
		glVertex2f(num2, v);
		glTexCoord2d((double)coordS, (double)coordT);
		glVertex2f(h, v);
		glTexCoord2d((double)coordS, 0.0);
		glVertex2f(h, num);
		glEnd();
	}
	/// <summary>
	/// Size at offset 16 and capacity at 20 are zeroed before basic_string_Tidy, so Tidy sees an
	/// empty string and frees nothing. The length is found by scanning to the terminating zero:
	/// "abc" leaves ptr on the terminator and gives 3, while an empty source skips the scan.
	/// basic_string_assign then copies that many characters.
	/// </summary>
	internal static unsafe std.basic_string* basic_string_construct(std.basic_string* _this, sbyte* _Ptr)
	{
		*(int*)((IntPtr)_this + 16) = 0;
		*(int*)((IntPtr)_this + 20) = 0;
		basic_string_Tidy(_this, false, 0u);
		sbyte* ptr;
		uint num;
		if (*(sbyte*)_Ptr != 0)
		{
			ptr = (sbyte*)_Ptr;
			ptr++;
			while (*(sbyte*)ptr != 0)
			{
				ptr++;
			}
			num = (uint)(ptr - _Ptr);
		}
		else
		{
			num = 0u;
		}
		basic_string_assign(_this, _Ptr, num);
		return _this;
	}
	internal static unsafe void basic_string_destroy(std.basic_string* _this)
	{
		basic_string_Tidy(_this, true, 0u);
	}
	/// <summary>
	/// The vector stores first, last and end pointers at offsets 0, 4 and 8. If _Val points inside
	/// the current elements, its index is saved before growing, because growing can move the
	/// buffer. The element is then found again from the new first pointer. For example, pushing
	/// element 1 of a full vector saves index 1, grows, and copies from the new first + 4.
	/// </summary>
	internal static unsafe void vector_float_push_back(std.vector_float* _this, float* _Val)
	{
		uint last = (uint)(*(int*)((IntPtr)_this + 4));
		// True exactly when first ≤ _Val < last, that is, when _Val is one of the vector's own
		// elements.
		if (!((uint)_Val >= last) && !((uint)(*(int*)_this) > (uint)_Val))
		{
			int index = ((int)_Val - *(int*)_this) >> 2;
			if ((int)last == *(int*)((IntPtr)_this + 8))
			{
				vector_float_grow(_this, 1u);
			}
			float* element = (float*)(*(int*)_this + index * 4);
			float* dest = (float*)(*(int*)((IntPtr)_this + 4));
			if (dest != null)
			{
				*dest = *element;
			}
			*(int*)((IntPtr)_this + 4) = *(int*)((IntPtr)_this + 4) + 4;
		}
		else
		{
			if ((int)last == *(int*)((IntPtr)_this + 8))
			{
				vector_float_grow(_this, 1u);
			}
			float* dest = (float*)(*(int*)((IntPtr)_this + 4));
			if (dest != null)
			{
				*dest = *_Val;
			}
			*(int*)((IntPtr)_this + 4) = *(int*)((IntPtr)_this + 4) + 4;
		}
	}
	internal static unsafe void vector_float_destroy(std.vector_float* _this)
	{
		vector_float_tidy(_this);
	}
	/// <summary>
	/// Follows the same steps as vector_float_push_back, including saving the index before a grow.
	/// </summary>
	internal static unsafe void vector_float_emplace_back(std.vector_float* _this, float* _Val)
	{
		uint last = (uint)(*(int*)((IntPtr)_this + 4));
		if (!((uint)_Val >= last) && !((uint)(*(int*)_this) > (uint)_Val))
		{
			int index = ((int)_Val - *(int*)_this) >> 2;
			if ((int)last == *(int*)((IntPtr)_this + 8))
			{
				vector_float_grow(_this, 1u);
			}
			float* element = (float*)(*(int*)_this + index * 4);
			float* dest = (float*)(*(int*)((IntPtr)_this + 4));
			if (dest != null)
			{
				*dest = *element;
			}
			*(int*)((IntPtr)_this + 4) = *(int*)((IntPtr)_this + 4) + 4;
		}
		else
		{
			if ((int)last == *(int*)((IntPtr)_this + 8))
			{
				vector_float_grow(_this, 1u);
			}
			float* dest = (float*)(*(int*)((IntPtr)_this + 4));
			if (dest != null)
			{
				*dest = *_Val;
			}
			*(int*)((IntPtr)_this + 4) = *(int*)((IntPtr)_this + 4) + 4;
		}
	}
	internal static unsafe void vector_vec2_destroy(std.vector_vec2* _this)
	{
		vector_vec2_tidy(_this);
	}
	/// <summary>
	/// Clearing only moves last back to first, so the buffer and its capacity stay allocated for
	/// reuse.
	/// </summary>
	internal static unsafe void vector_vec2_clear(std.vector_vec2* _this)
	{
		Orphan_all((std._Container_base0*)_this);
		*(int*)((IntPtr)_this + 4) = *(int*)_this;
	}
	internal static unsafe void vector_color_destroy(std.vector_color* _this)
	{
		vector_color_tidy(_this);
	}
	internal static unsafe void vector_color_clear(std.vector_color* _this)
	{
		Orphan_all((std._Container_base0*)_this);
		*(int*)((IntPtr)_this + 4) = *(int*)_this;
	}
	internal static unsafe void vector_double_destroy(std.vector_double* _this)
	{
		vector_double_tidy(_this);
	}
	/// <summary>
	/// Same scheme as vector_float_push_back with an 8-byte element, so the index uses a shift by 3
	/// and last advances by 8.
	/// </summary>
	internal static unsafe void vector_double_push_back(std.vector_double* _this, double* _Val)
	{
		uint last = (uint)(*(int*)((IntPtr)_this + 4));
		if (!((uint)_Val >= last) && !((uint)(*(int*)_this) > (uint)_Val))
		{
			int index = ((int)_Val - *(int*)_this) >> 3;
			if ((int)last == *(int*)((IntPtr)_this + 8))
			{
				vector_double_grow(_this, 1u);
			}
			double* element = (double*)(*(int*)_this + index * 8);
			double* dest = (double*)(*(int*)((IntPtr)_this + 4));
			if (dest != null)
			{
				*dest = *element;
			}
			*(int*)((IntPtr)_this + 4) = *(int*)((IntPtr)_this + 4) + 8;
		}
		else
		{
			if ((int)last == *(int*)((IntPtr)_this + 8))
			{
				vector_double_grow(_this, 1u);
			}
			double* dest = (double*)(*(int*)((IntPtr)_this + 4));
			if (dest != null)
			{
				*dest = *_Val;
			}
			*(int*)((IntPtr)_this + 4) = *(int*)((IntPtr)_this + 4) + 8;
		}
	}
	internal static unsafe void vector_double_clear(std.vector_double* _this)
	{
		Orphan_all((std._Container_base0*)_this);
		*(int*)((IntPtr)_this + 4) = *(int*)_this;
	}
	/// <summary>
	/// Strokes are 68 bytes, so the index of an inner element is found by dividing by 68 rather
	/// than shifting. New slots are filled with CStroke_CopyConstruct instead of a plain store.
	/// </summary>
	internal static unsafe void vector_stroke_push_back(std.vector_stroke* _this, CStroke* _Val)
	{
		uint last = (uint)(*(int*)((IntPtr)_this + 4));
		if (!((uint)_Val >= last) && !((uint)(*(int*)_this) > (uint)_Val))
		{
			int index = ((int)_Val - *(int*)_this) / 68;
			if ((int)last == *(int*)((IntPtr)_this + 8))
			{
				vector_stroke_grow(_this, 1u);
			}
			CStroke* element = (CStroke*)(*(int*)_this + index * 68);
			CStroke* dest = (CStroke*)(*(int*)((IntPtr)_this + 4));
			if (dest != null)
			{
				CStroke_CopyConstruct(dest, element);
			}
			*(int*)((IntPtr)_this + 4) = *(int*)((IntPtr)_this + 4) + 68;
		}
		else
		{
			if ((int)last == *(int*)((IntPtr)_this + 8))
			{
				vector_stroke_grow(_this, 1u);
			}
			CStroke* dest = (CStroke*)(*(int*)((IntPtr)_this + 4));
			if (dest != null)
			{
				CStroke_CopyConstruct(dest, _Val);
			}
			*(int*)((IntPtr)_this + 4) = *(int*)((IntPtr)_this + 4) + 68;
		}
	}
	/// <summary>
	/// When first is null there is no buffer and nothing happens. Otherwise the buffer is freed and
	/// all three pointers are zeroed, so a later push_back starts from an empty vector. Floats need
	/// no per-element teardown.
	/// </summary>
	internal static unsafe void vector_float_tidy(std.vector_float* _this)
	{
		if (*(int*)_this != 0)
		{
			Orphan_all((std._Container_base0*)_this);
			delete((void*)*(int*)_this);
			*(int*)_this = 0;
			*(int*)((IntPtr)_this + 4) = 0;
			*(int*)((IntPtr)_this + 8) = 0;
		}
	}
	/// <summary>
	/// Stores the element pointer as the iterator's single field.
	/// </summary>
	internal static unsafe std.vector_float_iterator* vector_float_iterator_construct(std.vector_float_iterator* _this, float* _Parg, std._Container_base0* _Pvector)
	{
		*(int*)_this = (int)_Parg;
		return _this;
	}
	internal static unsafe void vector_vec2_tidy(std.vector_vec2* _this)
	{
		if (*(int*)_this != 0)
		{
			Orphan_all((std._Container_base0*)_this);
			delete((void*)*(int*)_this);
			*(int*)_this = 0;
			*(int*)((IntPtr)_this + 4) = 0;
			*(int*)((IntPtr)_this + 8) = 0;
		}
	}
	internal static unsafe void vector_color_tidy(std.vector_color* _this)
	{
		if (*(int*)_this != 0)
		{
			Orphan_all((std._Container_base0*)_this);
			delete((void*)*(int*)_this);
			*(int*)_this = 0;
			*(int*)((IntPtr)_this + 4) = 0;
			*(int*)((IntPtr)_this + 8) = 0;
		}
	}
	internal static unsafe void vector_double_tidy(std.vector_double* _this)
	{
		if (*(int*)_this != 0)
		{
			Orphan_all((std._Container_base0*)_this);
			delete((void*)*(int*)_this);
			*(int*)_this = 0;
			*(int*)((IntPtr)_this + 4) = 0;
			*(int*)((IntPtr)_this + 8) = 0;
		}
	}
	/// <summary>
	/// Runs CStroke_Destroy on each 68-byte element in the range [_First, _Last). An empty range
	/// does nothing, and the block itself is not freed here.
	/// </summary>
	internal static unsafe void destroy_strokes(std.vector_stroke* _this, CStroke* _First, CStroke* _Last)
	{
		CStroke* ptr = _First;
		if (_First != _Last)
		{
			do
			{
				CStroke_Destroy(ptr);
				ptr = (CStroke*)((IntPtr)ptr + 68);
			}
			while (ptr != _Last);
		}
	}
	/// <summary>
	/// Elements are destroyed before their buffer is freed, because each stroke owns vectors of its
	/// own that must be released first.
	/// </summary>
	internal static unsafe void vector_stroke_tidy(std.vector_stroke* _this)
	{
		if (*(int*)_this != 0)
		{
			Orphan_all((std._Container_base0*)_this);
			destroy_strokes(_this, (CStroke*)(*(int*)_this), (CStroke*)(*(int*)((IntPtr)_this + 4)));
			delete((void*)*(int*)_this);
			*(int*)_this = 0;
			*(int*)((IntPtr)_this + 4) = 0;
			*(int*)((IntPtr)_this + 8) = 0;
		}
	}
	/// <summary>
	/// Doubles need no teardown, so the body is empty.
	/// </summary>
	internal static unsafe void _Destroy_double_range(double* _First, double* _Last, std.allocator_double* _Al)
	{
	}
	/// <summary>
	/// Moves the count of doubles times 8 bytes with memmove, which copes with overlapping ranges.
	/// It returns the pointer just past the last element written; three doubles move 24 bytes and
	/// return _Dest + 3.
	/// </summary>
	internal static unsafe double* _Umove_double(double* _First, double* _Last, double* _Dest, std.allocator_double* _Al)
	{
		uint num = (uint)((_Last - _First) * 8);
		return (double*)((byte*)memmove((void*)_Dest, (void*)_First, num) + num);
	}
	/// <summary>
	/// Rotates the range so that _Mid becomes the first element, and returns where the old first
	/// element ends up. For [a, b, c, d, e] with _Mid at c, the range becomes [c, d, e, a, b] and
	/// _First + 3, now holding a, is returned. When either part is empty, nothing moves.
	/// </summary>
	internal static unsafe float* _Rotate(float* _First, float* _Mid, float* _Last)
	{
		if (_First != _Mid && _Mid != _Last)
		{
			do_Rotate(_First, _Mid, _Last, null, null);
		}
		return _First + (_Last - _Mid);
	}
	/// <summary>
	/// Sends Vec2 elements to _Copy_opt with the non-scalar tag, which selects its
	/// element-by-element path.
	/// </summary>
	internal static unsafe VASEr.Vec2* _Copy(VASEr.Vec2* _First, VASEr.Vec2* _Last, VASEr.Vec2* _Dest, std.allocator_vec2* _Al)
	{
		std._Nonscalar_ptr_iterator_tag tag = default(std._Nonscalar_ptr_iterator_tag);
		return _Copy_opt(_First, _Last, _Dest, _Al, tag);
	}
	/// <summary>
	/// The _Copy_* and _Uninit_copy_* helpers for plain scalars all copy with one memmove of count
	/// × element size and return _Dest advanced by the count.
	/// </summary>
	internal static unsafe double* _Copy_double(double* _First, double* _Last, double* _Dest, std.allocator_double* _Al)
	{
		uint num = (uint)((_Last - _First) * 8);
		return (double*)((byte*)memmove((void*)_Dest, (void*)_First, num) + num);
	}
	internal static unsafe float* _Copy_float(float* _First, float* _Last, float* _Dest, std.allocator_float* _Al)
	{
		uint num = (uint)((_Last - _First) * 4);
		return (float*)((byte*)memmove((void*)_Dest, (void*)_First, num) + num);
	}
	internal static unsafe float* _Uninit_copy_float(float* _First, float* _Last, float* _Dest, std.allocator_float* _Al, float* _ValueTag, std._Scalar_ptr_iterator_tag _IteratorTag)
	{
		uint num = (uint)((_Last - _First) * 4);
		return (float*)((byte*)memmove((void*)_Dest, (void*)_First, num) + num);
	}
	internal static unsafe double* _Uninit_copy_double(double* _First, double* _Last, double* _Dest, std.allocator_double* _Al, double* _ValueTag, std._Scalar_ptr_iterator_tag _IteratorTag)
	{
		uint num = (uint)((_Last - _First) * 8);
		return (double*)((byte*)memmove((void*)_Dest, (void*)_First, num) + num);
	}
	/// <summary>
	/// Rotates in place by cycles. The number of independent cycles is gcd(count, shift), found by
	/// Euclid's loop below. For count 5 and shift 2, the remainders are 1 then 0, so the gcd is 1
	/// and a single cycle visits every element.
	/// </summary>
	internal static unsafe void do_Rotate(float* _First, float* _Mid, float* _Last, int* _DistanceTag, float* _ValueTag)
	{
		int shift = (int)(_Mid - _First);
		int count = (int)(_Last - _First);
		int num = count;
		int divisor = shift;
		if (shift != 0)
		{
			int remainder;
			do
			{
				remainder = num % divisor;
				num = divisor;
				divisor = remainder;
			}
			while (remainder != 0);
		}
		// A gcd equal to count means the shift is 0 or the whole range, so there is nothing to
		// rotate.
		if (num < count && 0 < num)
		{
			float* start = _First + num;
			do
			{
				float* hole = start;
				float* next = start + shift;
				float* ptr = next != _Last ? next : _First;
				float* following;
				// Each step swaps the value in the hole with the one shift places ahead and moves
				// the hole there, until the walk returns to the cycle's start.
				do
				{
					float value = *hole;
					*hole = *ptr;
					*ptr = value;
					hole = ptr;
					int remaining = (int)(_Last - ptr);
					if (shift < remaining)
					{
						following = ptr + shift;
					}
					else
					{
						// Past _Last the walk wraps to the front: with shift 2 and one element
						// remaining, it continues at _First + 1.
						following = _First + (shift - remaining);
					}
					ptr = following;
				}
				while (following != start);
				num--;
				start = start - 1;
			}
			while (num > 0);
		}
	}
	internal static unsafe float* _Copy_float_scalar(float* _First, float* _Last, float* _Dest, std.allocator_float* _Al, std._Scalar_ptr_iterator_tag _IteratorTag)
	{
		uint num = (uint)((_Last - _First) * 4);
		return (float*)((byte*)memmove((void*)_Dest, (void*)_First, num) + num);
	}
	/// <summary>
	/// Releases every texture through DL_FreeAllTextures.
	/// </summary>
	internal static unsafe void VM_Destroy_GFPlugIn(CMultiVideoInOut* _this)
	{
		DL_FreeAllTextures(_this);
	}
	/// <summary>
	/// The test needs a nonzero field at offset 32, the first int of inData equal to the field at
	/// 36 plus one, and an output mode at 120 other than 1. Nothing is changed.
	/// </summary>
	internal static unsafe bool DB_IsValidPlugInstance(CMultiVideoInOut* _this, byte* inData)
	{
		return *(int*)((IntPtr)_this + 32) != 0 && *(int*)inData == *(int*)((IntPtr)_this + 36) + 1 && *(int*)((IntPtr)_this + 120) != 1;
	}
	/// <summary>
	/// Same test as DB_IsValidPlugInstance. On success it marks the instance valid, sets the same
	/// byte at 125 that DB_MarkValid sets, and frees all textures.
	/// </summary>
	internal static unsafe bool DB_IsValidPlugin(CMultiVideoInOut* _this, byte* inData)
	{
		if (*(int*)((IntPtr)_this + 32) != 0 && *(int*)inData == *(int*)((IntPtr)_this + 36) + 1 && *(int*)((IntPtr)_this + 120) != 1)
		{
			DB_SetIsValid(_this, true);
			*(sbyte*)((IntPtr)_this + 125) = 1;
			DB_FreeAllTextures(_this);
			return true;
		}
		return false;
	}
	/// <summary>
	/// Chooses a mode from the format bits in fixed priority: bit 2048 gives 1, then bit 2097152
	/// gives 3, then bit 8388608 gives 2, and no match gives 0. Flags 2048 | 8388608 therefore give
	/// 1. Only a change of mode invalidates the instance and frees its textures, and this happens
	/// before the new mode is stored.
	/// </summary>
	internal static unsafe void DL_PrepareForVideoOutputFormat(CMultiVideoInOut* _this, uint inCurrentDisplayFormat)
	{
		byte b = 0;
		if ((inCurrentDisplayFormat & 2048u) != 0u)
		{
			b = 1;
		}
		else if ((inCurrentDisplayFormat & 2097152u) != 0u)
		{
			b = 3;
		}
		else if ((inCurrentDisplayFormat & 8388608u) != 0u)
		{
			b = 2;
		}
		if (b != *(int*)((IntPtr)_this + 120))
		{
			DB_SetIsValid(_this, false);
			DB_FreeAllTextures(_this);
			*(int*)((IntPtr)_this + 120) = b;
		}
	}
	/// <summary>
	/// Four texture ids are kept at offsets 44–56. An index of 4 or more is ignored, and a zero id
	/// means the slot holds no texture.
	/// </summary>
	internal static unsafe void DL_FreeTexture(CMultiVideoInOut* _this, uint inIndex0)
	{
		if (inIndex0 < 4u)
		{
			uint num = (uint)(*(int*)((IntPtr)_this + 44 + (int)(inIndex0 * 4u)));
			if (num != 0u)
			{
				DeleteGLTexture(num);
			}
		}
	}
	/// <summary>
	/// The buffer at offset 64 is released with free only when the ownership byte at 84 is set;
	/// otherwise the pointer is just dropped. Both the pointer and the byte are reset either way.
	/// </summary>
	internal static unsafe void DL_FreeBuffer(CMultiVideoInOut* _this)
	{
		uint num = (uint)(*(int*)((IntPtr)_this + 64));
		if (num != 0u)
		{
			if (*(byte*)((IntPtr)_this + 84) != 0)
			{
				free((void*)num);
			}
			*(int*)((IntPtr)_this + 64) = 0;
			*(sbyte*)((IntPtr)_this + 84) = 0;
		}
	}
	internal static unsafe void DB_MarkValid(CMultiVideoInOut* _this)
	{
		*(sbyte*)((IntPtr)_this + 125) = 1;
	}
	internal static unsafe void DB_MarkInvalid(CMultiVideoInOut* _this)
	{
		*(sbyte*)((IntPtr)_this + 125) = 0;
	}
	/// <summary>
	/// Returns 1 when any of the buffer fields at 16, 20, 12 or 24 differs from the format fields
	/// at 4, 8, 0 or 12, and 0 otherwise. Flag bit 1 adds a comparison of 32 against 20, and flag
	/// bit 2 adds 44 against 16. The extra checks can only turn 0 into 1.
	/// </summary>
	internal static unsafe byte ImageBuffer_HasFormatChanged_WithFlags(ImageBuffer* inImageBuffer, IBFormatInfo* inFormatInfo, uint inIBMapFlags)
	{
		IntPtr value = (IntPtr)inImageBuffer;
		int num;
		if (*(int*)((IntPtr)value + 16) == *(int*)((IntPtr)inFormatInfo + 4) && *(int*)((IntPtr)value + 20) == *(int*)((IntPtr)inFormatInfo + 8) && *(int*)((IntPtr)value + 12) == *(int*)inFormatInfo && *(int*)((IntPtr)value + 24) == *(int*)((IntPtr)inFormatInfo + 12))
		{
			num = 0;
		}
		else
		{
			num = 1;
		}
		byte b = (byte)num;
		if ((inIBMapFlags & 1u) != 0u)
		{
			byte b2;
			if (*(int*)((IntPtr)value + 32) == *(int*)((IntPtr)inFormatInfo + 20))
			{
				b2 = b;
			}
			else
			{
				b2 = 1;
			}
			b = b2;
		}
		if ((inIBMapFlags & 2u) != 0u)
		{
			byte b3;
			if ((*(int*)((IntPtr)value + 44)) == *(int*)((IntPtr)inFormatInfo + 16))
			{
				b3 = b;
			}
			else
			{
				b3 = 1;
			}
			b = b3;
		}
		return b;
	}
	/// <summary>
	/// A nonzero forced format replaces the format info's values at 0 and 12 with inForceBitDepth
	/// and inForceFormat in the comparison. A zero forced format falls back to the comparison with
	/// no extra flags.
	/// </summary>
	internal static unsafe byte ImageBuffer_HasFormatChanged_ForceFormat(ImageBuffer* inImageBuffer, IBFormatInfo* inFormatInfo, uint inForceFormat, int inForceBitDepth)
	{
		byte result;
		if (inForceFormat != 0u)
		{
			if (*(int*)((IntPtr)inImageBuffer + 16) == *(int*)((IntPtr)inFormatInfo + 4) && *(int*)((IntPtr)inImageBuffer + 20) == *(int*)((IntPtr)inFormatInfo + 8) && *(int*)((IntPtr)inImageBuffer + 12) == inForceBitDepth && *(int*)((IntPtr)inImageBuffer + 24) == (int)inForceFormat)
			{
				result = 0;
			}
			else
			{
				result = 1;
			}
		}
		else
		{
			result = ImageBuffer_HasFormatChanged_WithFlags(inImageBuffer, inFormatInfo, 0u);
		}
		return result;
	}
	/// <summary>
	/// Calls the override routine with mode 3 and all three overrides zero; the callee writes
	/// *outRemapped.
	/// </summary>
	internal static unsafe byte UpdateImageBufferMapNotifyRemap(IsadoraParameters* ip, ImageBufferMap* inBufferMap, byte* outRemapped)
	{
		return UpdateImageBufferMapOverrideModeWithFlags(ip, inBufferMap, 3, 0u, 0u, 0u, outRemapped);
	}
	internal static unsafe void vector_uniform_param_destroy(std.vector_uniform_param* _this)
	{
		vector_uniform_param_tidy(_this);
	}
	/// <summary>
	/// Each uniform parameter is 32 bytes and begins with a string, which is tidied with its
	/// release flag set so the string's storage is given back.
	/// </summary>
	internal static unsafe void destroy_uniform_params(std.vector_uniform_param* _this, CGLUniformParam* _First, CGLUniformParam* _Last)
	{
		CGLUniformParam* ptr = (CGLUniformParam*)_First;
		if (_First != _Last)
		{
			do
			{
				basic_string_Tidy((std.basic_string*)ptr, true, 0u);
				ptr = (CGLUniformParam*)((IntPtr)ptr + 32);
			}
			while (ptr != _Last);
		}
	}
	internal static unsafe void vector_uniform_param_tidy(std.vector_uniform_param* _this)
	{
		if (*(int*)_this != 0)
		{
			Orphan_all((std._Container_base0*)_this);
			destroy_uniform_params(_this, (CGLUniformParam*)(*(int*)_this), (CGLUniformParam*)(*(int*)((IntPtr)_this + 4)));
			delete((void*)*(int*)_this);
			*(int*)_this = 0;
			*(int*)((IntPtr)_this + 4) = 0;
			*(int*)((IntPtr)_this + 8) = 0;
		}
	}
	/// <summary>
	/// Clears the two fields at offsets 4 and 8 without freeing anything.
	/// </summary>
	internal static unsafe void ReleaseMixin(CVideoInputMixin* _this)
	{
		*(int*)((IntPtr)_this + 4) = 0;
		*(int*)((IntPtr)_this + 8) = 0;
	}
	/// <summary>
	/// Clamps to 0..255 without a comparison chain. y is all ones when the value is at least 0, and
	/// z is all ones when it is at most 255. So 100 stays 100, −5 gives 0, and 300 gives 255
	/// through ~z &amp; 255.
	/// </summary>
	internal static int LimitToUInt8(int inValue)
	{
		int result;
		int num;
		if (inValue < 0)
		{
			num = 0;
		}
		else
		{
			num = 1;
		}
		int y = - num;
		int num2;
		if (inValue > 255)
		{
			num2 = 0;
		}
		else
		{
			num2 = 1;
		}
		int z = - num2;
		result = (z & y & inValue | ~z & 255);
		return result;
	}
	/// <summary>
	/// Fixed-point conversion scaled by 32768. The offsets 540672 and 4210688 equal 16.5 and 128.5
	/// times 32768, adding the base value plus a half for rounding. The result packs Y in bits
	/// 16–23, U in bits 8–15 and V in bits 0–7. White (255, 255, 255) gives Y = 235, U = 128 and V
	/// = 128, while black gives Y = 16.
	/// </summary>
	internal static uint rgb_to_yuv(byte r, byte g, byte b)
	{
		uint num = (byte)LimitToUInt8((b * 3208 + (g * 16519 + r * 8414) + 540672) / 32768);
		num = (byte)LimitToUInt8((b * 14392 - g * 9535 - r * 4856 + 4210688) / 32768) | num << 8;
		return (byte)LimitToUInt8((r * 14392 - g * 12051 - b * 2340 + 4210688) / 32768) | num << 8;
	}
	/// <summary>
	/// Reads red, green and blue from bits 16–23, 8–15 and 0–7, ignoring the top byte. It repacks
	/// Y, U and V into the byte order Y, V, Y, U from high to low, so white becomes 0xEB80EB80.
	/// </summary>
	internal static uint RGB_To_IzzyYUV(uint rgb)
	{
		uint num = rgb_to_yuv((byte)(rgb >> 16), (byte)(rgb >> 8), (byte)rgb);
		return ((num & 255u) << 8 | num & 4294901760u) << 8 | (num >> 8 & 65535u);
	}
	/// <summary>
	/// Fills only when the fields at offsets 28 and 32 are both nonzero; otherwise it returns 0 and
	/// leaves the buffer untouched. The byte at 48 is set to 0 only when the colour's top byte is
	/// 0xFF.
	/// </summary>
	internal static unsafe byte VidColorFillColorRef(byte inHasFastMath, ImageBuffer* img1, uint inColorRef)
	{
		IntPtr value = (IntPtr)img1;
		byte result;
		if (*(int*)((IntPtr)value + 28) != 0 && *(int*)((IntPtr)value + 32) != 0)
		{
			byte b;
			if (inHasFastMath != 0 && *(int*)((IntPtr)value + 16) % 16 == 0)
			{
				b = VidColorFill_MMX(img1, inColorRef);
			}
			else
			{
				VidColorFill_C(img1, inColorRef);
				b = 1;
			}
			*(byte*)((IntPtr)value + 48) = (byte)((inColorRef & 4278190080u) == 4278190080u ? 0 : 1);
			result = b;
		}
		else
		{
			result = 0;
		}
		return result;
	}
	/// <summary>
	/// Puts inAlpha in the top byte over the low 24 bits of the colour: alpha 0x80 with 0x123456
	/// gives 0x80123456, and any top byte in inRGBColor is discarded.
	/// </summary>
	internal static unsafe byte VidColorFillAlpha(byte inHasFastMath, ImageBuffer* img1, uint inRGBColor, byte inAlpha)
	{
		return VidColorFillColorRef(inHasFastMath, img1, (uint)inAlpha << 24 | inRGBColor & 16777215u);
	}
	/// <summary>
	/// True when the recorded reason is uint.MaxValue or is any value other than 0 and 1.
	/// </summary>
	internal static bool IsNativeEntryDll()
	{
		return __native_dllmain_reason == uint.MaxValue || __native_dllmain_reason != 1u && __native_dllmain_reason != 0u;
	}
	/// <summary>
	/// The three Throw helpers never return. This one keeps both the load failure and the later
	/// exception, so neither is lost.
	/// </summary>
	internal static void ThrowNestedModuleLoadException(Exception innerException, Exception nestedException)
	{
		throw new ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
	}
	internal static void ThrowModuleLoadException(string errorMessage)
	{
		throw new ModuleLoadException(errorMessage);
	}
	internal static void ThrowModuleLoadException(string errorMessage, Exception innerException)
	{
		throw new ModuleLoadException(errorMessage, innerException);
	}
	/// <summary>
	/// Adds the handler to the shared ModuleUninitializer list; InitializeUninitializer registers
	/// DomainUnload this way.
	/// </summary>
	internal static void RegisterModuleUninitializer(EventHandler handler)
	{
		ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
	}
	/// <summary>
	/// Reads the 16-byte structure as a 32-bit field at 0, two 16-bit fields at 4 and 6, and eight
	/// bytes at 8–15, in the order the Guid constructor takes them.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe Guid FromGUID(_GUID* guid)
	{
		Guid result = new Guid((uint)(*(int*)guid), *(UInt16*)((IntPtr)guid + 4), *(UInt16*)((IntPtr)guid + 6), *(Byte*)((IntPtr)guid + 8), *(Byte*)((IntPtr)guid + 9), *(Byte*)((IntPtr)guid + 10), *(Byte*)((IntPtr)guid + 11), *(Byte*)((IntPtr)guid + 12), *(Byte*)((IntPtr)guid + 13), *(Byte*)((IntPtr)guid + 14), *(Byte*)((IntPtr)guid + 15));
		return result;
	}
	/// <summary>
	/// Returns 0 and changes no state.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe int DoNothing(void* cookie)
	{
		GC.KeepAlive(int.MaxValue);
		return 0;
	}
	/// <summary>
	/// True when the per-process part exists and the default domain has not initialised it, or when
	/// the native part exists, has not been initialised, and native startup is still marked
	/// uninitialized.
	/// </summary>
	[SecuritySafeCritical]
	internal static bool NeedsInitialization()
	{
		return HasPerProcess() && !defaultInitializedPerProcess || HasNative() && !defaultInitializedNative && __native_startup_state == __enative_startup_state.__uninitialized;
	}
	internal static bool NeedsUninitialization()
	{
		return defaultDomainEntered;
	}
	/// <summary>
	/// Each Reset helper returns one piece of module state to its starting value.
	/// </summary>
	internal static void ResetInitialized()
	{
		initialized = 0;
	}
	internal static void ResetUninitialized()
	{
		uninitialized = 0;
	}
	internal static void ResetIsDefaultDomain()
	{
		isDefaultDomain = false;
	}
	internal static void ResetProgressPerProcess()
	{
		progressPerProcess = Progress.State.Uninitialized;
	}
	internal static void ResetProgressNative()
	{
		progressNative = Progress.State.Uninitialized;
	}
	internal static void ResetProgressPerAppDomain()
	{
		progressPerAppDomain = Progress.State.Uninitialized;
	}
	internal static void ResetProgressVtables()
	{
		progressVtables = Progress.State.Uninitialized;
	}
	/// <summary>
	/// The failure message is stored before the work starts, so if DefaultDomainInitialize throws,
	/// the catch in LanguageSupport_Initialize reads this more specific text from the same handle.
	/// </summary>
	[SecurityCritical]
	internal static unsafe void InitializeDefaultAppDomain(LanguageSupport* _this)
	{
		gcroot_Assign((gcroot_string*)_this, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
		DefaultDomainInitialize();
	}
	/// <summary>
	/// Same message-first pattern as above, then DomainUnload is registered for later unload
	/// events.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void InitializeUninitializer(LanguageSupport* _this)
	{
		gcroot_Assign((gcroot_string*)_this, "The C++ module failed to load during registration for the unload events.\n");
		RegisterModuleUninitializer(new EventHandler(DomainUnload));
	}
	[SecurityCritical]
	internal static void UninitializeAppDomain()
	{
		_app_exit_callback();
	}
	/// <summary>
	/// Runs the process exit callbacks and clears the per-process flag. _cexit runs, and native
	/// startup is marked uninitialized, only when the native part was started from the static
	/// constructor. The native flag is cleared in every case.
	/// </summary>
	[SecurityCritical]
	internal static unsafe int UninitializeDefaultDomainCore(void* cookie)
	{
		_exit_callback();
		defaultInitializedPerProcess = false;
		if (defaultInitializedNativeFromCctor)
		{
			_cexit();
			__native_startup_state = __enative_startup_state.__uninitialized;
			defaultInitializedNativeFromCctor = false;
		}
		defaultInitializedNative = false;
		return 0;
	}
	/// <summary>
	/// The first guard requires initialisation to have happened. Interlocked.Exchange lets only the
	/// first unload event proceed, even when events arrive more than once or at the same time. The
	/// domain's own exit callbacks run before the default-domain teardown that follows the last
	/// domain.
	/// </summary>
	[SecurityCritical]
	[PrePrepareMethod]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal static void DomainUnload(object source, EventArgs arguments)
	{
		if (initialized != 0 && Interlocked.Exchange(ref uninitialized, 1) == 0)
		{
			bool lastDomain = Interlocked.Decrement(ref domainCount) == 0;
			UninitializeAppDomain();
			if (lastDomain)
			{
				UninitializeDefaultDomain();
			}
		}
	}
	/// <summary>
	/// Undoes one domain exactly as DomainUnload does, but for a failed load. Any exception raised
	/// while cleaning up is wrapped together with the original failure.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal static unsafe void Cleanup(LanguageSupport* _this, Exception innerException)
	{
		try
		{
			bool lastDomain = Interlocked.Decrement(ref domainCount) == 0;
			UninitializeAppDomain();
			if (lastDomain)
			{
				UninitializeDefaultDomain();
			}
		}
		catch (Exception ex)
		{
			ThrowNestedModuleLoadException(innerException, ex);
		}
	}
	/// <summary>
	/// Allocates a GCHandle with a null target in the first slot of LanguageSupport;
	/// LanguageSupport_Destroy frees it.
	/// </summary>
	[SecurityCritical]
	internal static unsafe LanguageSupport* LanguageSupport_Construct(LanguageSupport* _this)
	{
		gcroot_Construct((gcroot_string*)_this);
		return _this;
	}
	[SecurityCritical]
	internal static unsafe void LanguageSupport_Destroy(LanguageSupport* _this)
	{
		gcroot_Destroy((gcroot_string*)_this);
	}
	/// <summary>
	/// The empty try and its finally make the increment and the setting of _flag run together
	/// inside a constrained region, so the catch calls Cleanup only when domainCount was really
	/// incremented. The exception that follows carries whichever failure message was stored last.
	/// </summary>
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void LanguageSupport_Initialize(LanguageSupport* _this)
	{
		bool _flag = false;
		RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			gcroot_Assign((gcroot_string*)_this, "The C++ module failed to load.\n");
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
			}
			finally
			{
				Interlocked.Increment(ref domainCount);
				_flag = true;
			}
			InitializeAppDomainCore(_this);
		}
		catch (Exception ex)
		{
			if (_flag)
			{
				Cleanup(_this, ex);
			}
			ThrowModuleLoadException(gcroot_ToString((gcroot_string*)_this), ex);
		}
	}
	/// <summary>
	/// Stores the new handle as a 32-bit value in the first slot, and the other gcroot helpers read
	/// it back from there.
	/// </summary>
	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal static unsafe gcroot_string* gcroot_Construct(gcroot_string* obj)
	{
		*(int*)obj = (int)GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToPointer();
		return obj;
	}
	/// <summary>
	/// Frees the handle and zeroes the slot.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void gcroot_Destroy(gcroot_string* obj)
	{
		GCHandle.FromIntPtr(new IntPtr(*(int*)obj)).Free();
		*(int*)obj = 0;
	}
	/// <summary>
	/// Replaces the target of the existing handle; no new handle is allocated.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe gcroot_string* gcroot_Assign(gcroot_string* obj, string text)
	{
		GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)obj));
		handle.Target = text;
		return obj;
	}
	/// <summary>
	/// Returns null when no text has been assigned since the handle was constructed.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe string gcroot_ToString(gcroot_string* obj)
	{
		return (string)GCHandle.FromIntPtr(new IntPtr(*(int*)obj)).Target;
	}
	/// <summary>
	/// Returns the boxed GCHandle, or null when no lock handle exists.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe ValueType LockHandleValue()
	{
		if (lockHandle != null)
		{
			return GCHandle.FromIntPtr(new IntPtr(lockHandle));
		}
		return null;
	}
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void ResetLock(object value)
	{
		lockHandle = null;
		SetLock(value);
	}
	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static bool IsLockInitialized()
	{
		return GetLock() != null;
	}
	/// <summary>
	/// The first reference creates a new lock object and resets the count to zero before
	/// incrementing, so the count starts at 1.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void AddLockRef()
	{
		if (!IsLockInitialized())
		{
			ResetLock(new object());
			lockRefCount = 0;
		}
		lockRefCount = lockRefCount + 1;
	}
	/// <summary>
	/// Paired with AddLockRef; when the count reaches zero, the lock is released.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void RemoveLockRef()
	{
		lockRefCount = lockRefCount - 1;
		if (lockRefCount == 0)
		{
			ReleaseLock();
		}
	}
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void EnterLock()
	{
		Monitor.Enter(GetLock());
	}
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void ExitLock()
	{
		Monitor.Exit(GetLock());
	}
	/// <summary>
	/// Returns false without blocking when no lock exists; otherwise Monitor.Enter waits until the
	/// lock is acquired.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static bool TryEnterLock()
	{
		bool result = false;
		if (IsLockInitialized())
		{
			EnterLock();
			result = true;
		}
		return result;
	}
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static bool TryExitLock()
	{
		bool result = false;
		if (IsLockInitialized())
		{
			ExitLock();
			result = true;
		}
		return result;
	}
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static bool InitializeLock()
	{
		AddLockRef();
		return IsLockInitialized();
	}
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void TerminateLock()
	{
		RemoveLockRef();
	}
	/// <summary>
	/// Appends func to an encoded array of four-byte callback pointers while holding the module
	/// lock. It returns 0 on success and −1 when func is null, no lock exists, or memory runs out.
	/// The list bounds are re-encoded only after the new entry is written, so a failure leaves the
	/// stored bounds unchanged.
	/// </summary>
	[SecurityCritical]
	internal static unsafe int _atexit_helper(void* func, uint* __pexit_list_size, void** ponexitend_e, void** ponexitbegin_e)
	{
		void* onexit_end;
		void* onexit_start;
		void* added = null;
		if (func == null)
		{
			return -1;
		}
		if (TryEnterLock())
		{
			try
			{
				try
				{
					onexit_start = DecodePointer(*ponexitbegin_e);
					onexit_end = DecodePointer(*ponexitend_e);
					int usedBytes = (int)((byte*)onexit_end - (byte*)onexit_start);
					// The list is full once the used entries reach the capacity. With capacity 32
					// and 128 bytes used, 31 < 32 holds, so the list grows.
					if (*__pexit_list_size - 1u < (uint)usedBytes >> 2)
					{
						try
						{
							// Growth adds min(bytes, 2048), so the capacity doubles up to 512
							// entries and then grows by 512 at a time; 32 entries become 64 in a
							// 256-byte block.
							uint list_size = *__pexit_list_size * 4u;
							uint increment = (list_size < 2048u) ? list_size : 2048u;
							IntPtr newBlock = Marshal.ReAllocHGlobal(new IntPtr(onexit_start), new IntPtr((int)(list_size + increment)));
							onexit_end = (byte*)newBlock.ToPointer() + usedBytes;
							onexit_start = newBlock.ToPointer();
							uint oldFuncCount = *__pexit_list_size;
							if (512u < oldFuncCount)
							{
								*__pexit_list_size = oldFuncCount + 512u;
							}
							else
							{
								*__pexit_list_size = oldFuncCount + oldFuncCount;
							}
						}
						catch (OutOfMemoryException)
						{
							long offset = (byte*)onexit_end - (byte*)onexit_start;
							// If that reallocation runs out of memory, a second attempt adds just
							// 16 bytes, room for four entries. A failure here too reaches the
							// outer catch and returns −1.
							IntPtr newBlock = Marshal.ReAllocHGlobal(new IntPtr(onexit_start), new IntPtr((int)(*__pexit_list_size * 4u + 16u)));
							onexit_end = (byte*)newBlock.ToPointer() + offset;
							onexit_start = newBlock.ToPointer();
							*__pexit_list_size = *__pexit_list_size + 4u;
						}
					}
					*(int*)onexit_end = (int)func;
					onexit_end = (byte*)onexit_end + 4;
					added = func;
					*ponexitbegin_e = EncodePointer(onexit_start);
					*ponexitend_e = EncodePointer(onexit_end);
				}
				catch (OutOfMemoryException)
				{
				}
			}
			finally
			{
				// The lock is released in the finally, so it is freed even when an out-of-memory
				// exception escapes the inner handlers.
				TryExitLock();
			}
			if (added != null)
			{
				return 0;
			}
		}
		return -1;
	}
	/// <summary>
	/// Allocates 128 bytes, room for 32 four-byte entries, with begin equal to end for an empty
	/// list. It returns 0 and allocates nothing when the lock cannot be set up. Each call adds a
	/// lock reference.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe int _initatexit_m()
	{
		int result = 0;
		if (InitializeLock())
		{
			__onexitbegin_m = (void**)EncodePointer(Marshal.AllocHGlobal(128).ToPointer());
			__onexitend_m = __onexitbegin_m;
			__exit_list_size_m = 32u;
			result = 1;
		}
		return result;
	}
	/// <summary>
	/// Same setup as _initatexit_m for the app-domain list, but it returns 1 whether or not the
	/// lock was set up.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe int _initatexit_app_domain()
	{
		if (InitializeLock())
		{
			__onexitbegin_app_domain = (void**)EncodePointer(Marshal.AllocHGlobal(128).ToPointer());
			__onexitend_app_domain = __onexitbegin_app_domain;
			__exit_list_size_app_domain = 32u;
		}
		return 1;
	}
	[DebuggerStepThrough]
	internal static ModuleHandle ThisModuleHandle()
	{
		return typeof(ThisModule).Module.ModuleHandle;
	}
	/// <summary>
	/// Treats the pointer's value as a method metadata token, resolves it in this module, and
	/// returns the method's native entry point.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void* ResolveFunctionPointer(void* methodToken)
	{
		ModuleHandle moduleHandle = ThisModuleHandle();
		RuntimeMethodHandle runtimeMethodHandle = moduleHandle.ResolveMethodHandle((int)methodToken);
		IntPtr functionPointer = runtimeMethodHandle.GetFunctionPointer();
		return functionPointer.ToPointer();
	}
}
