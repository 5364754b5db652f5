#if NONWINDOWS

using System;
using System.Runtime.InteropServices;
using System.Security;

[StructLayout(LayoutKind.Auto), SecuritySafeCritical]
internal struct NativeBitmap : INativeResource, INativeHandle
{
	private IntPtr handle;

	private NativeBitmap ( IntPtr bitmapHandle )
	{
		handle = bitmapHandle;
		AtomLifetime.Register ( handle );
	}
	public bool IsNull ( )		// intercept _=null comparison
	{
		return handle == IntPtr.Zero;
	}

	public IntPtr GetHandle ( )		// monitor pointer access
	{
		return handle;
	}
	public void SetHandle ( IntPtr bitmapHandle )	// monitor GDI+ pointer
	{
		if ( bitmapHandle != handle )
		{
			if ( bitmapHandle == IntPtr.Zero ) AtomLifetime.Unregister ( handle );
			else if ( handle == IntPtr.Zero ) AtomLifetime.Register ( bitmapHandle );
		}
		handle = bitmapHandle;
	}
	public override bool Equals ( object other )
	{
		return other is NativeBitmap && this == (NativeBitmap) other;
	}
	public override int GetHashCode ( )
	{
		return handle.GetHashCode ( );
	}
	public static bool operator == ( NativeBitmap left, NativeBitmap right )
	{
		return left.handle == right.handle;
	}
	public static bool operator != ( NativeBitmap left, NativeBitmap right )
	{
		return left.handle != right.handle;
	}
	public void DeleteBitmap ( )		// Dispose
	{
		if ( WebAlvetor.IG.Internal.Product.Uses32Bit )
			NativeImaging.NGdiplus_Bitmap_Delete ( handle );
		else
			NativeImaging.NGdiplus_Bitmap_Delete64 ( handle );
		AtomLifetime.Unregister ( handle );
	}

	public NativeBitmapBuffer.BitmapBufferInfo LockBits ( ref IntRect rect, LockMode mode, ImageFormat format, out string error )		// Lock
	{
		ErrorTrap trap = ErrorTrap.Begin();
		NativeBitmapBuffer.BitmapBufferInfo result = WebAlvetor.IG.Internal.Product.Uses32Bit ? NativeImaging.NGdiplus_Bitmap_LockBits ( handle, ref rect, mode, format, out error ) :
												NativeImaging.NGdiplus_Bitmap_LockBits64 ( handle, ref rect, mode, format, out error );
		trap.End ( ErrorTrap.CallOutcome.Success );
		return result;
	}
	public void UnlockBits ( BitmapDataHandle data )		// UnlockBits
	{
		if ( WebAlvetor.IG.Internal.Product.Uses32Bit )
			NativeImaging.NGdiplus_Bitmap_UnlockBits ( handle, data.GetHandle ( ) );
		else
			NativeImaging.NGdiplus_Bitmap_UnlockBits64 ( handle, data.GetHandle ( ) );
	}

	public void SaveFile ( string fileName, IntPtr encoder, ref EncoderTypes.EncoderParameters parameters, out string error )		// SaveFile
	{
		ErrorTrap trap = ErrorTrap.Begin();
		if ( WebAlvetor.IG.Internal.Product.Uses32Bit )
			NativeImaging.NGdiplus_Bitmap_SaveFile ( handle, fileName, encoder, ref parameters, out error );
		else
			NativeImaging.NGdiplus_Bitmap_SaveFile64 ( handle, fileName, encoder, ref parameters, out error );
		trap.End ( ErrorTrap.CallOutcome.Success );
	}

	public void SaveStream ( StreamCallback callback, ref LockedBitmapData streamData, IntPtr encoder, ref EncoderTypes.EncoderParameters parameters, out string error )		// SaveStream
	{
		ErrorTrap trap = ErrorTrap.Begin();
		if ( WebAlvetor.IG.Internal.Product.Uses32Bit )
			NativeImaging.NGdiplus_Bitmap_SaveStream ( handle, callback, ref streamData, encoder, ref parameters, out error );
		else
			NativeImaging.NGdiplus_Bitmap_SaveStream64 ( handle, callback, ref streamData, encoder, ref parameters, out error );
		trap.End ( ErrorTrap.CallOutcome.Success );
	}

	public static IntPtr GetEncoder ( ref ImageCodecInfo codecInfo )		// GetImageEncoder
	{
		return WebAlvetor.IG.Internal.Product.Uses32Bit ?
				NativeImaging.NGdiplus_ImageCodecInfo_GetImageEncoder ( AtomLifetime.GetContext ( ), ref codecInfo ) :
				NativeImaging.NGdiplus_ImageCodecInfo_GetImageEncoder64 ( AtomLifetime.GetContext ( ), ref codecInfo );
	}

	[SuppressUnmanagedCodeSecurity]
	private static class NativeImaging		// wrap native GDI+ calls
	{
		[DllImport ( "libImageGlue9-32.so", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, EntryPoint = "NGdiplus_Bitmap_New" )]
		public static extern IntPtr NGdiplus_Bitmap_New ( IntPtr context, int width, int height, ImageFormat format, [MarshalAs ( UnmanagedType.LPWStr )] out string error );
		[DllImport ( "libImageGlue9-64.so", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, EntryPoint = "NGdiplus_Bitmap_New" )]
		public static extern IntPtr NGdiplus_Bitmap_New64 ( IntPtr context, int width, int height, ImageFormat format, [MarshalAs ( UnmanagedType.LPWStr )] out string error );
		[DllImport ( "libImageGlue9-32.so", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, EntryPoint = "NGdiplus_Bitmap_Delete" )]
		public static extern void NGdiplus_Bitmap_Delete ( IntPtr bitmap );
		[DllImport ( "libImageGlue9-64.so", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, EntryPoint = "NGdiplus_Bitmap_Delete" )]
		public static extern void NGdiplus_Bitmap_Delete64 ( IntPtr bitmap );
		[DllImport ( "libImageGlue9-32.so", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, EntryPoint = "NGdiplus_Bitmap_LockBits" )]
		public static extern NativeBitmapBuffer.BitmapBufferInfo NGdiplus_Bitmap_LockBits ( IntPtr bitmap, ref IntRect rect, LockMode mode, ImageFormat format, [MarshalAs ( UnmanagedType.LPWStr )] out string error );
		[DllImport ( "libImageGlue9-64.so", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, EntryPoint = "NGdiplus_Bitmap_LockBits" )]
		public static extern NativeBitmapBuffer.BitmapBufferInfo NGdiplus_Bitmap_LockBits64 ( IntPtr bitmap, ref IntRect rect, LockMode mode, ImageFormat format, [MarshalAs ( UnmanagedType.LPWStr )] out string error );
		[DllImport ( "libImageGlue9-32.so", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, EntryPoint = "NGdiplus_Bitmap_UnlockBits" )]
		public static extern void NGdiplus_Bitmap_UnlockBits ( IntPtr bitmap, IntPtr data );
		[DllImport ( "libImageGlue9-64.so", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, EntryPoint = "NGdiplus_Bitmap_UnlockBits" )]
		public static extern void NGdiplus_Bitmap_UnlockBits64 ( IntPtr bitmap, IntPtr data );
		[DllImport ( "libImageGlue9-32.so", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, EntryPoint = "NGdiplus_Bitmap_SaveFile" )]
		public static extern void NGdiplus_Bitmap_SaveFile ( IntPtr bitmap, string fileName, IntPtr encoder, ref EncoderTypes.EncoderParameters parameters, [MarshalAs ( UnmanagedType.LPWStr )] out string error );
		[DllImport ( "libImageGlue9-64.so", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, EntryPoint = "NGdiplus_Bitmap_SaveFile" )]
		public static extern void NGdiplus_Bitmap_SaveFile64 ( IntPtr bitmap, string fileName, IntPtr encoder, ref EncoderTypes.EncoderParameters parameters, [MarshalAs ( UnmanagedType.LPWStr )] out string error );
		[DllImport ( "libImageGlue9-32.so", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, EntryPoint = "NGdiplus_Bitmap_SaveStream" )]
		public static extern void NGdiplus_Bitmap_SaveStream ( IntPtr bitmap, StreamCallback callback, ref LockedBitmapData streamData, IntPtr encoder, ref EncoderTypes.EncoderParameters parameters, [MarshalAs ( UnmanagedType.LPWStr )] out string error );
		[DllImport ( "libImageGlue9-64.so", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, EntryPoint = "NGdiplus_Bitmap_SaveStream" )]
		public static extern void NGdiplus_Bitmap_SaveStream64 ( IntPtr bitmap, StreamCallback callback, ref LockedBitmapData streamData, IntPtr encoder, ref EncoderTypes.EncoderParameters parameters, [MarshalAs ( UnmanagedType.LPWStr )] out string error );
		[DllImport ( "libImageGlue9-32.so", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, EntryPoint = "NGdiplus_ImageCodecInfo_GetImageEncoder" )]
		public static extern IntPtr NGdiplus_ImageCodecInfo_GetImageEncoder ( IntPtr context, ref ImageCodecInfo codecInfo );
		[DllImport ( "libImageGlue9-64.so", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, EntryPoint = "NGdiplus_ImageCodecInfo_GetImageEncoder" )]
		public static extern IntPtr NGdiplus_ImageCodecInfo_GetImageEncoder64 ( IntPtr context, ref ImageCodecInfo codecInfo );
	}

	internal delegate int StreamCallback ( IntPtr buffer, long position, int count, ref LockedBitmapData streamData );

	internal struct LockedBitmapData
	{
		public IntPtr Scan0;
		public int Stride;
		public int Flags;
	}
}

#endif
