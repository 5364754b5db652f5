/*
 * Wraps a pointer to a native image object and forwards each operation to one of two native
 * libraries, a 32-bit and a 64-bit build that export the same NImage_ entry names. New asks native
 * code for an object, passing ManagedInvoke.Data, and stores the pointer it returns. Every later
 * call passes that pointer back as its first argument, and Delete hands it to NImage_Delete. Each
 * wrapper reads Product.Uses32Bit at call time to pick the _32 or _64 import declared in the
 * nested N class. Most failures come back as a BSTR error string in an outErr parameter rather
 * than as an exception, so callers read outErr after each call that has one.
 */
namespace WebAlvetor.ABCpdf8.Internal {
	using System;
    using System.Security.Permissions;
	using System.Runtime.InteropServices;

	// NImage
	[StructLayout(LayoutKind.Auto)]
	internal struct NImage {

		/// <summary>
		/// Native object pointer; zero means no object. NImage is a struct, so every copy carries
		/// the same pointer. All copies therefore refer to one native object, and a Delete through
		/// any copy affects every other copy.
		/// </summary>
		nint _p;

		/// <summary>
		/// Adopts an existing pointer with no native call and no check. Passing zero gives a value
		/// whose IsNull is true. New uses this to wrap the pointer that native code returned.
		/// </summary>
		internal NImage(nint p) {
			_p = p;
		}

		/// <summary>
		/// Only tests the pointer for zero. It cannot tell whether the native object behind a
		/// nonzero pointer has already been passed to Delete.
		/// </summary>
		public bool IsNull {
			get { return _p == System.IntPtr.Zero; }
		}

		/// <summary>
		/// Raw pointer for code that must hand this image to another native call, the same way this
		/// struct passes msk._p in SetMask or otherImg._p in Diff.
		/// </summary>
		internal nint P {
			get { return _p; }
		}

		////

		public override bool Equals(object obj) { return (obj is NImage && this == (NImage)obj); }
		/// <summary>
		/// Hashes the pointer alone, which keeps it consistent with ==. Two wrappers around
		/// distinct native objects are unequal even when their pixels match. Equals above unboxes
		/// only when obj is an NImage, so null or any other type gives false.
		/// </summary>
		public override int GetHashCode() { return _p.GetHashCode(); }
		/// <summary>
		/// Identity comparison: true when both values hold the same pointer, including two zero
		/// pointers. The cast to System.IntPtr changes nothing, since nint and IntPtr are the same
		/// type.
		/// </summary>
		public static bool operator ==(NImage v0, NImage v1) { return (System.IntPtr)v0._p == v1._p; }
		/// <summary>
		/// Exact negation of ==; change both operators together so they stay consistent with Equals
		/// and GetHashCode.
		/// </summary>
		public static bool operator !=(NImage v0, NImage v1) { return (System.IntPtr)v0._p != v1._p; }

		////

		public static NImage New() {
			// Calls NImage_New from whichever library Uses32Bit selects, passing
			// ManagedInvoke.Data as the invoke argument. The test is written inverted (64-bit
			// branch first), but the selection matches every other member. The result is wrapped
			// without a zero check, so if native code returns zero the new value simply has IsNull
			// true.
			return new NImage(!Product.Uses32Bit ?
				N.New_64(ManagedInvoke.Data) :
				N.New_32(ManagedInvoke.Data));
		}
		/// <summary>
		/// Passes the pointer to NImage_Delete but leaves _p as it was. IsNull therefore stays
		/// false afterwards, and this value and every copy still hold the old pointer. Any later
		/// call through them passes that same pointer to native code again.
		/// </summary>
		public void Delete() { if (Product.Uses32Bit) N.Delete_32(_p); else N.Delete_64(_p); }
		
		/// <summary>
		/// Loads the image from a file path. The path first goes through XPath.DemandSpecial with
		/// read access, by ref. Native code receives whatever string that call leaves in path, and
		/// any exception it raises stops the load before native code runs.
		/// </summary>
		public void SetFile(string path, out string outErr) {
			XPath.DemandSpecial(FileIOPermissionAccess.Read, ref path);
			// Whatever error text native code produces comes back in outErr; this method does not
			// inspect it or throw.
			if (Product.Uses32Bit) N.SetFile_32(_p, path, out outErr); else N.SetFile_64(_p, path, out outErr);
		}
		/// <summary>
		/// Loads the image from bytes in memory. The interop marshaler pins the array only for the
		/// length of the call. len is forwarded as given and is not checked against data.Length
		/// here.
		/// </summary>
		public void SetData(byte[] data, int len, out string outErr) { if (Product.Uses32Bit) N.SetData_32(_p, data, len, out outErr); else N.SetData_64(_p, data, len, out outErr); }
		/// <summary>
		/// Passes the mask image by its raw pointer, with no IsNull check on msk first. invert is
		/// marshaled as a four-byte Win32 BOOL.
		/// </summary>
		public void SetMask(NImage msk, bool invert, out string outErr) { if (Product.Uses32Bit) N.SetMask_32(_p, msk._p, invert, out outErr); else N.SetMask_64(_p, msk._p, invert, out outErr); }
		/// <summary>
		/// bmp goes across by its pointer, as msk does in SetMask, and chanNo is forwarded
		/// unchanged with no range check in managed code.
		/// </summary>
		public void SetChannel(NImage bmp, int chanNo, out string outErr) { if (Product.Uses32Bit) N.SetChannel_32(_p, bmp._p, chanNo, out outErr); else N.SetChannel_64(_p, bmp._p, chanNo, out outErr); }
		/// <summary>
		/// matrix is passed by reference, so native code receives a pointer to the caller's struct
		/// rather than a copy of its fields. The [In] attribute on the import marks it as input for
		/// the marshaler.
		/// </summary>
		public void TransformColors(ref ColorMatrixStruct matrix, out string outErr) { if (Product.Uses32Bit) N.TransformColors_32(_p, ref matrix, out outErr); else N.TransformColors_64(_p, ref matrix, out outErr); }
		/// <summary>
		/// width and height go straight to native code with no managed range check. Zero, negative
		/// or huge values are left to native code, and any error it reports arrives only through
		/// outErr.
		/// </summary>
		public void Resize(int width, int height, out string outErr) { if (Product.Uses32Bit) N.Resize_32(_p, width, height, out outErr); else N.Resize_64(_p, width, height, out outErr); }
		/// <summary>
		/// Takes nothing but the image pointer; any error comes back in outErr.
		/// </summary>
		public void Invert(out string outErr) { if (Product.Uses32Bit) N.Invert_32(_p, out outErr); else N.Invert_64(_p, out outErr); }
		/// <summary>
		/// info, numColors and dither are all forwarded unchanged. How info is read is decided
		/// entirely by native code.
		/// </summary>
		public void ReduceColors(string info, int numColors, bool dither, out string outErr) { if (Product.Uses32Bit) N.ReduceColors_32(_p, info, numColors, dither, out outErr); else N.ReduceColors_64(_p, info, numColors, dither, out outErr); }
		/// <summary>
		/// Hands native code the handle of the caller's NColor together with x and y. No NColor is
		/// created here, so the caller supplies the color object the call works with. Coordinates
		/// are not checked against Width or Height in managed code.
		/// </summary>
		public void GetColor(NColor color, int x, int y, out string outErr) { if (Product.Uses32Bit) N.GetColor_32(_p, color.P, x, y, out outErr); else N.GetColor_64(_p, color.P, x, y, out outErr); }
		/// <summary>
		/// Both color and pinColor cross as handles, via their P properties, and type, tolerance
		/// and renderingMode are forwarded as given. The only managed result of the call is outErr.
		/// </summary>
		public void Select(int type, NColor color, double tolerance, string renderingMode, NColor pinColor, out string outErr) { if (Product.Uses32Bit) N.Select_32(_p, type, color.P, tolerance, renderingMode, pinColor.P, out outErr); else N.Select_64(_p, type, color.P, tolerance, renderingMode, pinColor.P, out outErr); }
		/// <summary>
		/// Returns a raw native address and a size in outData and outSize. This wrapper neither
		/// copies nor frees those bytes. Callers that need them as a managed array copy them out
		/// themselves, for example with Marshal.Copy.
		/// </summary>
		public void GetPaletteData(out nint outData, out int outSize, out string outErr) { if (Product.Uses32Bit) N.GetPaletteData_32(_p, out outData, out outSize, out outErr); else N.GetPaletteData_64(_p, out outData, out outSize, out outErr); }
		/// <summary>
		/// The NRect is taken by value, but only its P handle crosses to native code. Anything
		/// native code writes therefore goes into the caller's native rect object, not into a copy.
		/// </summary>
		public void GetVisibleRect(NRect outRect, out string outErr) { if (Product.Uses32Bit) N.GetVisibleRect_32(_p, outRect.P, out outErr); else N.GetVisibleRect_64(_p, outRect.P, out outErr); }
		/// <summary>
		/// Like every property in this struct, the value is fetched from native code on each access
		/// with no caching, so each read costs one native call.
		/// </summary>
		public int Depth { get { return Product.Uses32Bit ? N.GetDepth_32(_p) : N.GetDepth_64(_p); } }
		/// <summary>
		/// The native result is marshaled to bool using the default four-byte Win32 BOOL rule
		/// shared by all bool returns here.
		/// </summary>
		public bool HasTransparentColor { get { return Product.Uses32Bit ? N.HasTransparentColor_32(_p) : N.HasTransparentColor_64(_p); } }
		/// <summary>
		/// Returns a device context handle in outHdc. This struct keeps no record of it; ReleaseHDC
		/// takes it back as an explicit argument.
		/// </summary>
		public void GetHDC(out nint outHdc, out string outErr) { if (Product.Uses32Bit) N.GetHDC_32(_p, out outHdc, out outErr); else N.GetHDC_64(_p, out outHdc, out outErr); }
		/// <summary>
		/// No managed check links hdc to an earlier GetHDC on this same image; the pair of pointers
		/// is forwarded as given.
		/// </summary>
		public void ReleaseHDC(nint hdc, out string outErr) { if (Product.Uses32Bit) N.ReleaseHDC_32(_p, hdc, out outErr); else N.ReleaseHDC_64(_p, hdc, out outErr); }
		/// <summary>
		/// The single handle argument, named hdc, is forwarded unchanged along with the image
		/// pointer.
		/// </summary>
		public void SetBitmap(nint hdc, out string outErr) { if (Product.Uses32Bit) N.SetBitmap_32(_p, hdc, out outErr); else N.SetBitmap_64(_p, hdc, out outErr); }
		/// <summary>
		/// Yields a native address and a length in outPtr and outLen. Nothing here records that a
		/// lock is held. UnlockRawData is a separate call that takes only the image pointer.
		/// </summary>
		public void LockRawData(out nint outPtr, out int outLen, out string outErr) { if (Product.Uses32Bit) N.LockRawData_32(_p, out outPtr, out outLen, out outErr); else N.LockRawData_64(_p, out outPtr, out outLen, out outErr); }
		/// <summary>
		/// Has no error output, so an unlock without a matching lock cannot be reported back here.
		/// </summary>
		public void UnlockRawData() { if (Product.Uses32Bit) N.UnlockRawData_32(_p); else N.UnlockRawData_64(_p); }
		/// <summary>
		/// Maps to the export NImage_SetLoadFlag, without the trailing s. Renaming the managed
		/// method is harmless, but the EntryPoint string must match the export exactly because
		/// ExactSpelling is set.
		/// </summary>
		public void SetLoadFlags(int flags) { if (Product.Uses32Bit) N.SetLoadFlags_32(_p, flags); else N.SetLoadFlags_64(_p, flags); }
		/// <summary>
		/// Unlike SetFile, the extension string is not passed through XPath.DemandSpecial and has
		/// no error output.
		/// </summary>
		public void SetFileExtension(string extension) { if (Product.Uses32Bit) N.SetFileExtension_32(_p, extension); else N.SetFileExtension_64(_p, extension); }
		/// <summary>
		/// Passes both image pointers and returns the native BOOL as bool. What counts as a
		/// difference is decided by native code, not by the pointer comparison that == performs.
		/// </summary>
		public bool Diff(NImage otherImg) { return Product.Uses32Bit ? N.Diff_32(_p, otherImg._p) : N.Diff_64(_p, otherImg._p); }
		/// <summary>
		/// Read-only here. Duration and Time have no error channel on their getters.
		/// </summary>
		public double Duration { get { return Product.Uses32Bit ? N.get_Duration_32(_p) : N.get_Duration_64(_p); } }
		public double Time { get { return Product.Uses32Bit ? N.get_Time_32(_p) : N.get_Time_64(_p); } }
		/// <summary>
		/// A C# property setter cannot take an out parameter, so each writable value that reports
		/// errors is exposed as a set_ method beside a read-only getter.
		/// </summary>
		public void set_Time(double value, out string outErr) { if (Product.Uses32Bit) N.set_Time_32(_p, value, out outErr); else N.set_Time_64(_p, value, out outErr); }
		public bool AutoRotate { get { return Product.Uses32Bit ? N.get_AutoRotate_32(_p) : N.get_AutoRotate_64(_p); } }
		/// <summary>
		/// Writes the flag that the AutoRotate getter reads back; the value crosses as a Win32
		/// BOOL.
		/// </summary>
		public void set_AutoRotate(bool value, out string outErr) { if (Product.Uses32Bit) N.set_AutoRotate_32(_p, value, out outErr); else N.set_AutoRotate_64(_p, value, out outErr); }
		/// <summary>
		/// Read-only; this struct declares no setter for Rotation.
		/// </summary>
		public int Rotation { get { return Product.Uses32Bit ? N.get_Rotation_32(_p) : N.get_Rotation_64(_p); } }
		public int TiffAlphaChannel { get { return Product.Uses32Bit ? N.get_TiffAlphaChannel_32(_p) : N.get_TiffAlphaChannel_64(_p); } }
		/// <summary>
		/// value is forwarded as a plain int; no managed range check is made against what the
		/// TiffAlphaChannel getter returns.
		/// </summary>
		public void set_TiffAlphaChannel(int value, out string outErr) { if (Product.Uses32Bit) N.set_TiffAlphaChannel_32(_p, value, out outErr); else N.set_TiffAlphaChannel_64(_p, value, out outErr); }
		/// <summary>
		/// Unlike most getters, this one delivers its string through an out BSTR parameter rather
		/// than a return value. The marshaler converts that BSTR to a managed string and frees it.
		/// </summary>
		public void get_RenderingIntent(out string outIntent) { if (Product.Uses32Bit) N.get_RenderingIntent_32(_p, out outIntent); else N.get_RenderingIntent_64(_p, out outIntent); }
		/// <summary>
		/// intent crosses as a null-terminated UTF-16 string, following the CharSet.Unicode setting
		/// on the import.
		/// </summary>
		public void set_RenderingIntent(string intent, out string outErr) { if (Product.Uses32Bit) N.set_RenderingIntent_32(_p, intent, out outErr); else N.set_RenderingIntent_64(_p, intent, out outErr); }
		public int ColorSpace { get { return Product.Uses32Bit ? N.get_ColorSpace_32(_p) : N.get_ColorSpace_64(_p); } }
		/// <summary>
		/// value is an int code forwarded unchanged; the getter ColorSpace reads it back through a
		/// separate native call.
		/// </summary>
		public void set_ColorSpace(int value, out string outErr) { if (Product.Uses32Bit) N.set_ColorSpace_32(_p, value, out outErr); else N.set_ColorSpace_64(_p, value, out outErr); }
		/// <summary>
		/// A separate query from get_ColorProfile, which itself has no error output.
		/// </summary>
		public bool HasColorProfile { get { return Product.Uses32Bit ? N.get_HasColorProfile_32(_p) : N.get_HasColorProfile_64(_p); } }
		/// <summary>
		/// Returns a native address and a size with no outErr. The bytes are not copied or freed
		/// here; HasColorProfile is the separate query for whether a profile exists.
		/// </summary>
		public void get_ColorProfile(out nint outPtr, out int outSize) { if (Product.Uses32Bit) N.get_ColorProfile_32(_p, out outPtr, out outSize); else N.get_ColorProfile_64(_p, out outPtr, out outSize); }
		public bool IsRaster { get { return Product.Uses32Bit ? N.get_IsRaster_32(_p) : N.get_IsRaster_64(_p); } }
		/// <summary>
		/// Takes only the pointer and reports nothing back, not even through an error string.
		/// </summary>
		public void ReleaseCachedMemory() { if (Product.Uses32Bit) N.ReleaseCachedMemory_32(_p); else N.ReleaseCachedMemory_64(_p); }
		/// <summary>
		/// Describes a pixel buffer by width, height, pixelFormat, stride and the address scan0.
		/// Because scan0 is a raw address rather than a managed array, the marshaler pins nothing,
		/// and the caller keeps that memory valid for the call. Example: 100 pixels at 4 bytes each
		/// need a stride of at least 400 bytes per row.
		/// </summary>
		public void SetBitmapData(int width, int height, int pixelFormat, int stride, nint scan0, out string outErr) { if (Product.Uses32Bit) N.SetBitmapData_32(_p, width, height, pixelFormat, stride, scan0, out outErr); else N.SetBitmapData_64(_p, width, height, pixelFormat, stride, scan0, out outErr); }
		/// <summary>
		/// inType selects which metadata to fetch. The result is a raw address and length with no
		/// error output; nothing is copied or freed here.
		/// </summary>
		public void GetMetadata(int inType, out nint outData, out int outLen) { if (Product.Uses32Bit) N.GetMetadata_32(_p, inType, out outData, out outLen); else N.GetMetadata_64(_p, inType, out outData, out outLen); }
		/// <summary>
		/// The only property that returns a string. The import's return value is read as a BSTR,
		/// which the marshaler converts and then frees.
		/// </summary>
		public string Type { get { return Product.Uses32Bit ? N.get_Type_32(_p) : N.get_Type_64(_p); } }
		/// <summary>
		/// val is forwarded unchanged; there is no error output.
		/// </summary>
		public void SetModule(int val) { if (Product.Uses32Bit) N.SetModule_32(_p, val); else N.SetModule_64(_p, val); }
		/// <summary>
		/// errorHandling is a plain int handed to native code with no error output of its own.
		/// </summary>
		public void SetEPSDefaults(int errorHandling) { if (Product.Uses32Bit) N.SetEPSDefaults_32(_p, errorHandling); else N.SetEPSDefaults_64(_p, errorHandling); }
		public int FrameCount { get { return Product.Uses32Bit ? N.get_FrameCount_32(_p) : N.get_FrameCount_64(_p); } }
		/// <summary>
		/// A double read live from native code, like Duration and Time.
		/// </summary>
		public double FrameRate { get { return Product.Uses32Bit ? N.get_FrameRate_32(_p) : N.get_FrameRate_64(_p); } } 
		/// <summary>
		/// The getter reads NImage_get_Frame and the setter writes through NImage_put_Frame. The
		/// setter has no error output, and the value is not checked against FrameCount in managed
		/// code.
		/// </summary>
		public int Frame {
			get { return Product.Uses32Bit ? N.get_Frame_32(_p) : N.get_Frame_64(_p); }
			set { if (Product.Uses32Bit) N.put_Frame_32(_p, value); else N.put_Frame_64(_p, value); }
		}
		/// <summary>
		/// Width and Height are fetched separately, so a caller that reads both makes two native
		/// calls.
		/// </summary>
		public int Width { get { return Product.Uses32Bit ? N.get_Width_32(_p) : N.get_Width_64(_p); } }
		public int Height { get { return Product.Uses32Bit ? N.get_Height_32(_p) : N.get_Height_64(_p); } }
		/// <summary>
		/// A separate flag from HRes and VRes; those two getters are read from native code whatever
		/// this returns.
		/// </summary>
		public bool HasRealRes { get { return Product.Uses32Bit ? N.get_HasRealRes_32(_p) : N.get_HasRealRes_64(_p); } }
		public double HRes { get { return Product.Uses32Bit ? N.get_HRes_32(_p) : N.get_HRes_64(_p); } }
		public double VRes { get { return Product.Uses32Bit ? N.get_VRes_32(_p) : N.get_VRes_64(_p); } }
		/// <summary>
		/// Wraps the pointer native code returns in a new NRect on every call. Nothing here frees
		/// it or checks it for zero.
		/// </summary>
		public NRect get_Selection() { return new NRect(Product.Uses32Bit ? N.get_Selection_32(_p) : N.get_Selection_64(_p)); }
		/// <summary>
		/// Same pattern as get_Selection: a fresh NRect around whatever pointer
		/// NImage_get_BoundingBox returns.
		/// </summary>
		public NRect get_BoundingBox() { return new NRect(Product.Uses32Bit ? N.get_BoundingBox_32(_p) : N.get_BoundingBox_64(_p)); }
		/// <summary>
		/// A live BOOL read with no error channel.
		/// </summary>
		public bool Indirect { get { return Product.Uses32Bit ? N.get_Indirect_32(_p) : N.get_Indirect_64(_p); } }
		/// <summary>
		/// Takes only the pointer and reports nothing back. Unlike Delete's effect on the native
		/// object, _p is simply left unchanged, as it is after every call here.
		/// </summary>
		public void Clear() { if (Product.Uses32Bit) N.Clear_32(_p); else N.Clear_64(_p); }

		////

		[System.Security.SuppressUnmanagedCodeSecurity]
		static class N {
			/// <summary>
			/// Each export is declared twice, once per library file, with the same EntryPoint and
			/// signature. The runtime loads a DLL only when one of its imports is first called, so
			/// the build that Product.Uses32Bit never selects is never loaded.
			/// SuppressUnmanagedCodeSecurity on N skips the per-call unmanaged code permission
			/// stack walk.
			/// </summary>
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NImage_New", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern nint New_32(nint invoke);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NImage_New", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern nint New_64(nint invoke);
			/// <summary>
			/// Takes only the pointer and returns nothing; the managed Delete leaves _p set after
			/// this runs.
			/// </summary>
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NImage_Delete", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void Delete_32(nint img);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NImage_Delete", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void Delete_64(nint img);
			/// <summary>
			/// CharSet.Unicode marshals path as a null-terminated UTF-16 string. outErr arrives as
			/// a BSTR that the marshaler converts to a managed string and frees.
			/// </summary>
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NImage_SetFile", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void SetFile_32(nint img, string path, [MarshalAs(UnmanagedType.BStr)] out string outErr);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NImage_SetFile", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void SetFile_64(nint img, string path, [MarshalAs(UnmanagedType.BStr)] out string outErr);
			/// <summary>
			/// A byte array is blittable, so it is pinned and passed as a pointer to its first
			/// element. len is the only size information native code receives.
			/// </summary>
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NImage_SetData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void SetData_32(nint img, byte[] data, int len, [MarshalAs(UnmanagedType.BStr)] out string outErr);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NImage_SetData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void SetData_64(nint img, byte[] data, int len, [MarshalAs(UnmanagedType.BStr)] out string outErr);
			/// <summary>
			/// bool parameters without MarshalAs use the default four-byte Win32 BOOL marshaling.
			/// </summary>
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NImage_SetMask", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void SetMask_32(nint img, nint msk, bool invert, [MarshalAs(UnmanagedType.BStr)] out string outErr);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NImage_SetMask", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void SetMask_64(nint img, nint msk, bool invert, [MarshalAs(UnmanagedType.BStr)] out string outErr);
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NImage_SetChannel", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void SetChannel_32(nint img, nint bmp, int chanNo, [MarshalAs(UnmanagedType.BStr)] out string outErr);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NImage_SetChannel", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void SetChannel_64(nint img, nint bmp, int chanNo, [MarshalAs(UnmanagedType.BStr)] out string outErr);
			/// <summary>
			/// [In] ref passes a pointer to the caller's ColorMatrixStruct, and the marshaler
			/// treats it as input.
			/// </summary>
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NImage_TransformColors", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void TransformColors_32(nint img, [In] ref ColorMatrixStruct matrix, [MarshalAs(UnmanagedType.BStr)] out string outErr);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NImage_TransformColors", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void TransformColors_64(nint img, [In] ref ColorMatrixStruct matrix, [MarshalAs(UnmanagedType.BStr)] out string outErr);
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NImage_Resize", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void Resize_32(nint img, int width, int height, [MarshalAs(UnmanagedType.BStr)] out string outErr);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NImage_Resize", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void Resize_64(nint img, int width, int height, [MarshalAs(UnmanagedType.BStr)] out string outErr);
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NImage_Invert", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void Invert_32(nint img, [MarshalAs(UnmanagedType.BStr)] out string outErr);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NImage_Invert", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void Invert_64(nint img, [MarshalAs(UnmanagedType.BStr)] out string outErr);
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NImage_ReduceColors", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void ReduceColors_32(nint img, string info, int numColors, bool dither, [MarshalAs(UnmanagedType.BStr)] out string outErr);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NImage_ReduceColors", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void ReduceColors_64(nint img, string info, int numColors, bool dither, [MarshalAs(UnmanagedType.BStr)] out string outErr);
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NImage_GetColor", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void GetColor_32(nint img, nint color, int x, int y, [MarshalAs(UnmanagedType.BStr)] out string outErr);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NImage_GetColor", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void GetColor_64(nint img, nint color, int x, int y, [MarshalAs(UnmanagedType.BStr)] out string outErr);
			/// <summary>
			/// Two NColor handles travel here as plain nint values, alongside a double tolerance
			/// and a UTF-16 renderingMode string.
			/// </summary>
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NImage_Select", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void Select_32(nint img, int type, nint color, double tolerance, string renderingMode, nint pinColor, [MarshalAs(UnmanagedType.BStr)] out string outErr);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NImage_Select", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void Select_64(nint img, int type, nint color, double tolerance, string renderingMode, nint pinColor, [MarshalAs(UnmanagedType.BStr)] out string outErr);
			/// <summary>
			/// Both outData and outSize are written by native code through pointers to the caller's
			/// locals; only outErr is a BSTR.
			/// </summary>
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NImage_GetPaletteData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void GetPaletteData_32(nint img, out nint outData, out int outSize, [MarshalAs(UnmanagedType.BStr)] out string outErr);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NImage_GetPaletteData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void GetPaletteData_64(nint img, out nint outData, out int outSize, [MarshalAs(UnmanagedType.BStr)] out string outErr);
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NImage_GetVisibleRect", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void GetVisibleRect_32(nint img, nint outRect, [MarshalAs(UnmanagedType.BStr)] out string outErr);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NImage_GetVisibleRect", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void GetVisibleRect_64(nint img, nint outRect, [MarshalAs(UnmanagedType.BStr)] out string outErr);
			/// <summary>
			/// Getters of this shape take only the pointer and return a scalar directly, with no
			/// error channel.
			/// </summary>
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NImage_GetDepth", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern int GetDepth_32(nint img);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NImage_GetDepth", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern int GetDepth_64(nint img);
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NImage_HasTransparentColor", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern bool HasTransparentColor_32(nint img);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NImage_HasTransparentColor", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern bool HasTransparentColor_64(nint img);
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NImage_GetHDC", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void GetHDC_32(nint img, out nint outHdc, [MarshalAs(UnmanagedType.BStr)] out string outErr);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NImage_GetHDC", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void GetHDC_64(nint img, out nint outHdc, [MarshalAs(UnmanagedType.BStr)] out string outErr);
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NImage_ReleaseHDC", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void ReleaseHDC_32(nint img, nint hdc, [MarshalAs(UnmanagedType.BStr)] out string outErr);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NImage_ReleaseHDC", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void ReleaseHDC_64(nint img, nint hdc, [MarshalAs(UnmanagedType.BStr)] out string outErr);
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NImage_SetBitmap", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void SetBitmap_32(nint img, nint hdc, [MarshalAs(UnmanagedType.BStr)] out string outErr);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NImage_SetBitmap", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void SetBitmap_64(nint img, nint hdc, [MarshalAs(UnmanagedType.BStr)] out string outErr);
			/// <summary>
			/// outPtr and outLen are plain out values written through pointers; the address in
			/// outPtr is not wrapped or tracked by the marshaler.
			/// </summary>
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NImage_LockRawData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void LockRawData_32(nint img, out nint outPtr, out int outLen, [MarshalAs(UnmanagedType.BStr)] out string outErr);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NImage_LockRawData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void LockRawData_64(nint img, out nint outPtr, out int outLen, [MarshalAs(UnmanagedType.BStr)] out string outErr);
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NImage_UnlockRawData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void UnlockRawData_32(nint img);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NImage_UnlockRawData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void UnlockRawData_64(nint img);
			/// <summary>
			/// flags is a plain int with no error output; both imports bind to the same singular
			/// export name.
			/// </summary>
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NImage_SetLoadFlag", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void SetLoadFlags_32(nint img, int flags);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NImage_SetLoadFlag", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void SetLoadFlags_64(nint img, int flags);
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NImage_SetFileExtension", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void SetFileExtension_32(nint img, string extension);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NImage_SetFileExtension", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void SetFileExtension_64(nint img, string extension);
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NImage_Diff", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern bool Diff_32(nint img, nint otherImg);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NImage_Diff", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern bool Diff_64(nint img, nint otherImg);
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NImage_get_Duration", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern double get_Duration_32(nint img);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NImage_get_Duration", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern double get_Duration_64(nint img);
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NImage_get_Time", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern double get_Time_32(nint img);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NImage_get_Time", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern double get_Time_64(nint img);
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NImage_set_Time", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void set_Time_32(nint img, double value, [MarshalAs(UnmanagedType.BStr)] out string outErr);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NImage_set_Time", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void set_Time_64(nint img, double value, [MarshalAs(UnmanagedType.BStr)] out string outErr);
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NImage_get_AutoRotate", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern bool get_AutoRotate_32(nint img);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NImage_get_AutoRotate", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern bool get_AutoRotate_64(nint img);
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NImage_set_AutoRotate", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void set_AutoRotate_32(nint img, bool value, [MarshalAs(UnmanagedType.BStr)] out string outErr);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NImage_set_AutoRotate", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void set_AutoRotate_64(nint img, bool value, [MarshalAs(UnmanagedType.BStr)] out string outErr);
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NImage_get_Rotation", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern int get_Rotation_32(nint img);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NImage_get_Rotation", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern int get_Rotation_64(nint img);
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NImage_get_TiffAlphaChannel", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern int get_TiffAlphaChannel_32(nint img);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NImage_get_TiffAlphaChannel", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern int get_TiffAlphaChannel_64(nint img);
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NImage_set_TiffAlphaChannel", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void set_TiffAlphaChannel_32(nint img, int value, [MarshalAs(UnmanagedType.BStr)] out string outErr);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NImage_set_TiffAlphaChannel", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void set_TiffAlphaChannel_64(nint img, int value, [MarshalAs(UnmanagedType.BStr)] out string outErr);
			/// <summary>
			/// The single out BSTR carries the result itself rather than an error string, unlike
			/// the other out string parameters in this class.
			/// </summary>
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NImage_get_RenderingIntent", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void get_RenderingIntent_32(nint img, [MarshalAs(UnmanagedType.BStr)] out string outIntent);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NImage_get_RenderingIntent", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void get_RenderingIntent_64(nint img, [MarshalAs(UnmanagedType.BStr)] out string outIntent);
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NImage_set_RenderingIntent", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void set_RenderingIntent_32(nint img, string intent, [MarshalAs(UnmanagedType.BStr)] out string outErr);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NImage_set_RenderingIntent", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void set_RenderingIntent_64(nint img, string intent, [MarshalAs(UnmanagedType.BStr)] out string outErr);
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NImage_get_ColorSpace", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern int get_ColorSpace_32(nint img);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NImage_get_ColorSpace", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern int get_ColorSpace_64(nint img);
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NImage_set_ColorSpace", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void set_ColorSpace_32(nint img, int value, [MarshalAs(UnmanagedType.BStr)] out string outErr);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NImage_set_ColorSpace", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void set_ColorSpace_64(nint img, int value, [MarshalAs(UnmanagedType.BStr)] out string outErr);
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NImage_get_HasColorProfile", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern bool get_HasColorProfile_32(nint img);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NImage_get_HasColorProfile", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern bool get_HasColorProfile_64(nint img);
			/// <summary>
			/// No error parameter; the pointer and size are the whole result.
			/// </summary>
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NImage_get_ColorProfile", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void get_ColorProfile_32(nint img, out nint outPtr, out int outSize);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NImage_get_ColorProfile", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void get_ColorProfile_64(nint img, out nint outPtr, out int outSize);
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NImage_get_IsRaster", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern bool get_IsRaster_32(nint img);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NImage_get_IsRaster", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern bool get_IsRaster_64(nint img);
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NImage_ReleaseCachedMemory", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void ReleaseCachedMemory_32(nint img);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NImage_ReleaseCachedMemory", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void ReleaseCachedMemory_64(nint img);
			/// <summary>
			/// scan0 is declared as nint, so its address passes through unchanged with nothing
			/// pinned or copied.
			/// </summary>
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NImage_SetBitmapData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void SetBitmapData_32(nint img, int width, int height, int pixelFormat, int stride, nint scan0, [MarshalAs(UnmanagedType.BStr)] out string outErr);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NImage_SetBitmapData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void SetBitmapData_64(nint img, int width, int height, int pixelFormat, int stride, nint scan0, [MarshalAs(UnmanagedType.BStr)] out string outErr);
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NImage_GetMetadata", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void GetMetadata_32(nint img, int type, out nint outData, out int outLen);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NImage_GetMetadata", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void GetMetadata_64(nint img, int type, out nint outData, out int outLen);
			/// <summary>
			/// [return: MarshalAs(UnmanagedType.BStr)] makes the marshaler read the return value as
			/// a BSTR, copy it into a string and free it.
			/// </summary>
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NImage_get_Type", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] [return: MarshalAs(UnmanagedType.BStr)] public static extern string get_Type_32(nint img);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NImage_get_Type", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] [return: MarshalAs(UnmanagedType.BStr)] public static extern string get_Type_64(nint img);
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NImage_SetModule", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void SetModule_32(nint img, int val);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NImage_SetModule", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void SetModule_64(nint img, int val);
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NImage_SetEPSDefaults", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void SetEPSDefaults_32(nint img, int errorHandling);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NImage_SetEPSDefaults", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void SetEPSDefaults_64(nint img, int errorHandling);
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NImage_get_FrameCount", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern int get_FrameCount_32(nint img);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NImage_get_FrameCount", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern int get_FrameCount_64(nint img);
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NImage_get_FrameRate", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern double get_FrameRate_32(nint img);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NImage_get_FrameRate", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern double get_FrameRate_64(nint img);
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NImage_get_Frame", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern int get_Frame_32(nint img);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NImage_get_Frame", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern int get_Frame_64(nint img);
			/// <summary>
			/// Uses the put_ prefix rather than set_; the setter of the managed Frame property maps
			/// to this pair.
			/// </summary>
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NImage_put_Frame", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void put_Frame_32(nint img, int val);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NImage_put_Frame", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void put_Frame_64(nint img, int val);
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NImage_get_Width", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern int get_Width_32(nint img);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NImage_get_Width", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern int get_Width_64(nint img);
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NImage_get_Height", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern int get_Height_32(nint img);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NImage_get_Height", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern int get_Height_64(nint img);
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NImage_get_HasRealRes", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern bool get_HasRealRes_32(nint img);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NImage_get_HasRealRes", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern bool get_HasRealRes_64(nint img);
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NImage_get_HRes", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern double get_HRes_32(nint img);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NImage_get_HRes", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern double get_HRes_64(nint img);
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NImage_get_VRes", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern double get_VRes_32(nint img);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NImage_get_VRes", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern double get_VRes_64(nint img);
			/// <summary>
			/// Returns a raw pointer that the managed get_Selection wraps in NRect; no ownership
			/// handling happens at this level.
			/// </summary>
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NImage_get_Selection", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern nint get_Selection_32(nint img);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NImage_get_Selection", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern nint get_Selection_64(nint img);
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NImage_get_BoundingBox", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern nint get_BoundingBox_32(nint img);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NImage_get_BoundingBox", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern nint get_BoundingBox_64(nint img);
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NImage_get_Indirect", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern bool get_Indirect_32(nint img);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NImage_get_Indirect", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern bool get_Indirect_64(nint img);
			/// <summary>
			/// The last export pair. Like Delete it takes only the pointer and returns nothing.
			/// </summary>
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NImage_Clear", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void Clear_32(nint img);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NImage_Clear", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void Clear_64(nint img);
		}
	}

}
