/*
 * Wraps pointers to native objects so that managed code can create one of them, load it from an
 * image, read, add and delete its entries, and embed it into a file or a byte buffer. Each wrapper
 * method checks Product.Uses32Bit and calls the matching import from either the 32-bit or the
 * 64-bit DLL; the two imports of a pair differ only in the DLL name. NIPTCInfo holds the pointer
 * returned by create and passes it as the first argument of every call, until release. NIPTCItem
 * pointers come from NIPTCInfo.get_IPTCItem(int) and Add, and their calls pass ManagedInvoke.Data
 * ahead of the item pointer. Buffers returned through an out IntPtr are handed back to the
 * FreeData of the same wrapper type.
 */
using System;
using System.Security.Permissions;
namespace WebAlvetor.ABCpdf8.Internal
{
	/// <summary>
	/// Auto layout is allowed because the struct itself is never marshaled: only its _p field
	/// crosses into native code. Every copy of the struct carries the same pointer, and nothing
	/// here tracks ownership, so callers decide which single copy calls release.
	/// </summary>
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
	internal struct NIPTCInfo
	{
		/// <summary>
		/// The pointer returned by native create is wrapped unchecked; a zero result gives an
		/// instance whose IsNull is true, which callers can test before use.
		/// </summary>
		public static NIPTCInfo create() { return new NIPTCInfo((Product.Uses32Bit?N.create_32(ManagedInvoke.Data):N.create_64(ManagedInvoke.Data))); }
		/// <summary>
		/// Frees the native object but leaves _p unchanged, so IsNull stays false afterwards and
		/// this instance or any copy must not be passed to native code again.
		/// </summary>
		public void release() { if (Product.Uses32Bit) { N.release_32(_p); } else { N.release_64(_p); } }
		/// <summary>
		/// Reads from the native pointer held in img.P; any error comes back as text in outErr,
		/// which this method neither inspects nor turns into an exception.
		/// </summary>
		public void loadInfo(NImage img,out string outErr) { if (Product.Uses32Bit) { N.loadInfo_32(_p,img.P,out outErr); } else { N.loadInfo_64(_p,img.P,out outErr); } }
		/// <summary>
		/// Returns an integer property chosen by a numeric id that is passed straight through; the
		/// meaning of each id lives on the native side.
		/// </summary>
		public int get_PropInt(int prop) { return (Product.Uses32Bit?N.get_PropInt_32(_p,prop):N.get_PropInt_64(_p,prop)); }
		/// <summary>
		/// The index overload calls the NIptc_get_IPTCItemInt entry point and wraps the returned
		/// pointer as an NIPTCItem without checking it, so a zero pointer yields an item whose
		/// IsNull is true.
		/// </summary>
		public NIPTCItem get_IPTCItem(int index) { return new NIPTCItem((Product.Uses32Bit?N.get_IPTCItem_32(_p,index):N.get_IPTCItem_64(_p,index))); }
		/// <summary>
		/// Despite sharing its name with the index overload, this calls NIptc_get_IPTCItemString
		/// and returns a plain int rather than an item handle.
		/// </summary>
		public int get_IPTCItem(string name) { return (Product.Uses32Bit?N.get_IPTCItem_32(_p,name):N.get_IPTCItem_64(_p,name)); }
		/// <summary>
		/// Passes the field and the replace flag to native Add and wraps whatever item pointer
		/// comes back, so the result should be checked with IsNull.
		/// </summary>
		public NIPTCItem Add(string field,bool replace) { return new NIPTCItem((Product.Uses32Bit?N.Add_32(_p,field,replace):N.Add_64(_p,field,replace))); }
		/// <summary>
		/// Removes entries for the field on the native side; the call returns nothing, so its
		/// outcome is not visible here.
		/// </summary>
		public void Delete(string field) { if (Product.Uses32Bit) { N.Delete_32(_p,field); } else { N.Delete_64(_p,field); } }
		/// <summary>
		/// The BSTR returned by native code is copied into a managed string and freed by the
		/// marshaler, so the caller owns no native memory here.
		/// </summary>
		public string Value(string field) { return (Product.Uses32Bit?N.Value_32(_p,field):N.Value_64(_p,field)); }
		/// <summary>
		/// Like Value, but passes a caller-chosen delimiter so that several values for one field
		/// can come back joined in a single string.
		/// </summary>
		public string Values(string field,string delimiter) { return (Product.Uses32Bit?N.Values_32(_p,field,delimiter):N.Values_64(_p,field,delimiter)); }
		/// <summary>
		/// The demand for read and write access to imagePath runs before any native call, and it
		/// throws if a caller lacks that access. This check matters because the suppressed security
		/// check on the imports skips the usual stack walk for native calls.
		/// </summary>
		public void Embed(string imagePath,out string outErr) { new FileIOPermission(FileIOPermissionAccess.Read|FileIOPermissionAccess.Write,imagePath).Demand(); if (Product.Uses32Bit) { N.Embed_32(_p,imagePath,out outErr); } else { N.Embed_64(_p,imagePath,out outErr); } }
		/// <summary>
		/// len is passed separately from data, so it may be smaller than data.Length. The result
		/// buffer arrives as outData and outLen in native memory and must be passed to this
		/// instance's FreeData once it has been copied.
		/// </summary>
		public void Embed(byte[] data,int len,out IntPtr outData,out int outLen,out string outErr) { if (Product.Uses32Bit) { N.Embed_32(_p,data,len,out outData,out outLen,out outErr); } else { N.Embed_64(_p,data,len,out outData,out outLen,out outErr); } }
		/// <summary>
		/// Frees a buffer that was returned by this object's byte-array Embed; buffers from
		/// NIPTCItem.GetData go to NIPTCItem.FreeData, which calls a different entry point.
		/// </summary>
		public void FreeData(IntPtr dataToFree) { if (Product.Uses32Bit) { N.FreeData_32(_p,dataToFree); } else { N.FreeData_64(_p,dataToFree); } }
		/// <summary>
		/// Native object pointer; zero for default(NIPTCInfo) and after a failed create.
		/// </summary>
		IntPtr _p;
		/// <summary>
		/// Private, so outside this struct an instance comes only from create or from default,
		/// which holds a zero pointer.
		/// </summary>
		NIPTCInfo(IntPtr p) { _p=p; }
		public Boolean IsNull { get { return(IntPtr)_p==IntPtr.Zero; } }
		/// <summary>
		/// Boxed comparisons fall through to the == operator, so two wrappers are equal exactly
		/// when they hold the same pointer, whatever state the native object is in.
		/// </summary>
		public override Boolean Equals(Object obj) { return obj is NIPTCInfo && this==(NIPTCInfo)obj; }
		/// <summary>
		/// Hashes the pointer alone so that it agrees with the pointer-based equality.
		/// </summary>
		public override Int32 GetHashCode() { return ((IntPtr)_p).GetHashCode(); }
		public static Boolean operator ==(NIPTCInfo v0,NIPTCInfo v1) { return (IntPtr)v0._p==(IntPtr)v1._p; }
		public static Boolean operator !=(NIPTCInfo v0,NIPTCInfo v1) { return (IntPtr)v0._p!=(IntPtr)v1._p; }
		/// <summary>
		/// Skips the runtime's stack walk for unmanaged-code permission on every call to these
		/// imports, leaving the explicit FileIOPermission demand in Embed as the managed-side check
		/// on file access.
		/// </summary>
		[System.Security.SuppressUnmanagedCodeSecurity]
		static class N
		{
			/// <summary>
			/// Every import uses Cdecl, passes strings as UTF-16 because of CharSet.Unicode, binds
			/// to the exact EntryPoint name and keeps the native last error for
			/// Marshal.GetLastWin32Error.
			/// </summary>
			[System.Runtime.InteropServices.DllImport("ImageGlue7-32.dll",CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl,EntryPoint="NIptc_create",CharSet=System.Runtime.InteropServices.CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
			public static extern IntPtr create_32(IntPtr invoke);
			[System.Runtime.InteropServices.DllImport("ImageGlue7-64.dll",CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl,EntryPoint="NIptc_create",CharSet=System.Runtime.InteropServices.CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
			public static extern IntPtr create_64(IntPtr invoke);
			[System.Runtime.InteropServices.DllImport("ImageGlue7-32.dll",CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl,EntryPoint="NIptc_release",CharSet=System.Runtime.InteropServices.CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
			public static extern void release_32(IntPtr iptc);
			[System.Runtime.InteropServices.DllImport("ImageGlue7-64.dll",CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl,EntryPoint="NIptc_release",CharSet=System.Runtime.InteropServices.CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
			public static extern void release_64(IntPtr iptc);
			[System.Runtime.InteropServices.DllImport("ImageGlue7-32.dll",CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl,EntryPoint="NIptc_loadInfo",CharSet=System.Runtime.InteropServices.CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
			public static extern void loadInfo_32(IntPtr iptc,IntPtr img,[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out String outErr);
			[System.Runtime.InteropServices.DllImport("ImageGlue7-64.dll",CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl,EntryPoint="NIptc_loadInfo",CharSet=System.Runtime.InteropServices.CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
			public static extern void loadInfo_64(IntPtr iptc,IntPtr img,[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out String outErr);
			[System.Runtime.InteropServices.DllImport("ImageGlue7-32.dll",CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl,EntryPoint="NIptc_get_PropInt",CharSet=System.Runtime.InteropServices.CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
			public static extern Int32 get_PropInt_32(IntPtr iptc,Int32 prop);
			[System.Runtime.InteropServices.DllImport("ImageGlue7-64.dll",CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl,EntryPoint="NIptc_get_PropInt",CharSet=System.Runtime.InteropServices.CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
			public static extern Int32 get_PropInt_64(IntPtr iptc,Int32 prop);
			/// <summary>
			/// The two get_IPTCItem pairs share a C# name but bind different entry points,
			/// NIptc_get_IPTCItemInt and NIptc_get_IPTCItemString, which are told apart by the
			/// Int32 or String parameter.
			/// </summary>
			[System.Runtime.InteropServices.DllImport("ImageGlue7-32.dll",CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl,EntryPoint="NIptc_get_IPTCItemInt",CharSet=System.Runtime.InteropServices.CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
			public static extern IntPtr get_IPTCItem_32(IntPtr iptc,Int32 index);
			[System.Runtime.InteropServices.DllImport("ImageGlue7-64.dll",CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl,EntryPoint="NIptc_get_IPTCItemInt",CharSet=System.Runtime.InteropServices.CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
			public static extern IntPtr get_IPTCItem_64(IntPtr iptc,Int32 index);
			[System.Runtime.InteropServices.DllImport("ImageGlue7-32.dll",CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl,EntryPoint="NIptc_get_IPTCItemString",CharSet=System.Runtime.InteropServices.CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
			public static extern Int32 get_IPTCItem_32(IntPtr iptc,String name);
			[System.Runtime.InteropServices.DllImport("ImageGlue7-64.dll",CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl,EntryPoint="NIptc_get_IPTCItemString",CharSet=System.Runtime.InteropServices.CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
			public static extern Int32 get_IPTCItem_64(IntPtr iptc,String name);
			/// <summary>
			/// With default marshaling, the Boolean replace flag is passed as a 4-byte Win32 BOOL,
			/// 0 or 1.
			/// </summary>
			[System.Runtime.InteropServices.DllImport("ImageGlue7-32.dll",CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl,EntryPoint="NIptc_Add",CharSet=System.Runtime.InteropServices.CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
			public static extern IntPtr Add_32(IntPtr iptc,String field,Boolean replace);
			[System.Runtime.InteropServices.DllImport("ImageGlue7-64.dll",CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl,EntryPoint="NIptc_Add",CharSet=System.Runtime.InteropServices.CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
			public static extern IntPtr Add_64(IntPtr iptc,String field,Boolean replace);
			[System.Runtime.InteropServices.DllImport("ImageGlue7-32.dll",CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl,EntryPoint="NIptc_Delete",CharSet=System.Runtime.InteropServices.CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
			public static extern void Delete_32(IntPtr iptc,String field);
			[System.Runtime.InteropServices.DllImport("ImageGlue7-64.dll",CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl,EntryPoint="NIptc_Delete",CharSet=System.Runtime.InteropServices.CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
			public static extern void Delete_64(IntPtr iptc,String field);
			/// <summary>
			/// The return value is marshaled as a BSTR, so the runtime frees the native string
			/// after copying it.
			/// </summary>
			[System.Runtime.InteropServices.DllImport("ImageGlue7-32.dll",CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl,EntryPoint="NIptc_Value",CharSet=System.Runtime.InteropServices.CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
			[return:System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
			public static extern String Value_32(IntPtr iptc,String field);
			[System.Runtime.InteropServices.DllImport("ImageGlue7-64.dll",CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl,EntryPoint="NIptc_Value",CharSet=System.Runtime.InteropServices.CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
			[return:System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
			public static extern String Value_64(IntPtr iptc,String field);
			[System.Runtime.InteropServices.DllImport("ImageGlue7-32.dll",CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl,EntryPoint="NIptc_Values",CharSet=System.Runtime.InteropServices.CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
			[return:System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
			public static extern String Values_32(IntPtr iptc,String field,String delimiter);
			[System.Runtime.InteropServices.DllImport("ImageGlue7-64.dll",CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl,EntryPoint="NIptc_Values",CharSet=System.Runtime.InteropServices.CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
			[return:System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
			public static extern String Values_64(IntPtr iptc,String field,String delimiter);
			/// <summary>
			/// EmbedString receives the file path and writes to that file itself; the buffer
			/// overload below uses a separate entry point.
			/// </summary>
			[System.Runtime.InteropServices.DllImport("ImageGlue7-32.dll",CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl,EntryPoint="NIptc_EmbedString",CharSet=System.Runtime.InteropServices.CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
			public static extern void Embed_32(IntPtr iptc,String imagePath,[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out String outErr);
			[System.Runtime.InteropServices.DllImport("ImageGlue7-64.dll",CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl,EntryPoint="NIptc_EmbedString",CharSet=System.Runtime.InteropServices.CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
			public static extern void Embed_64(IntPtr iptc,String imagePath,[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out String outErr);
			/// <summary>
			/// The byte array is passed as a pointer to its elements for the duration of the call,
			/// and the result buffer's ownership stays native until FreeData.
			/// </summary>
			[System.Runtime.InteropServices.DllImport("ImageGlue7-32.dll",CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl,EntryPoint="NIptc_EmbedData",CharSet=System.Runtime.InteropServices.CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
			public static extern void Embed_32(IntPtr iptc,Byte[] data,Int32 len,out IntPtr outData,out Int32 outLen,[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out String outErr);
			[System.Runtime.InteropServices.DllImport("ImageGlue7-64.dll",CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl,EntryPoint="NIptc_EmbedData",CharSet=System.Runtime.InteropServices.CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
			public static extern void Embed_64(IntPtr iptc,Byte[] data,Int32 len,out IntPtr outData,out Int32 outLen,[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out String outErr);
			/// <summary>
			/// Takes the info pointer as well as the buffer, so the buffer has to be freed through
			/// the object that produced it.
			/// </summary>
			[System.Runtime.InteropServices.DllImport("ImageGlue7-32.dll",CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl,EntryPoint="NIptc_FreeData",CharSet=System.Runtime.InteropServices.CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
			public static extern void FreeData_32(IntPtr iptc,IntPtr dataToFree);
			[System.Runtime.InteropServices.DllImport("ImageGlue7-64.dll",CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl,EntryPoint="NIptc_FreeData",CharSet=System.Runtime.InteropServices.CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
			public static extern void FreeData_64(IntPtr iptc,IntPtr dataToFree);
		}
	}
	/// <summary>
	/// Item wrapper with no create or release of its own; its pointer comes from an NIPTCInfo,
	/// which presumably still needs to be alive while items are used, because nothing here frees
	/// item pointers.
	/// </summary>
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
	internal struct NIPTCItem
	{
		/// <summary>
		/// Integer property of the item by numeric id; unlike NIPTCInfo calls, ManagedInvoke.Data
		/// is passed first on every call.
		/// </summary>
		public int get_PropInt(int prop) { return (Product.Uses32Bit?N.get_PropInt_32(ManagedInvoke.Data,_p,prop):N.get_PropInt_64(ManagedInvoke.Data,_p,prop)); }
		/// <summary>
		/// The BSTR result is copied into a managed string and freed by the marshaler.
		/// </summary>
		public String get_PropString(int prop) { return (Product.Uses32Bit?N.get_PropString_32(ManagedInvoke.Data,_p,prop):N.get_PropString_64(ManagedInvoke.Data,_p,prop)); }
		/// <summary>
		/// val is passed as a UTF-16 string and only needs to stay valid for the duration of the
		/// call.
		/// </summary>
		public void set_PropString(int prop,String val) { if (Product.Uses32Bit) { N.set_PropString_32(ManagedInvoke.Data,_p,prop,val); } else { N.set_PropString_64(ManagedInvoke.Data,_p,prop,val); } }
		/// <summary>
		/// Hands back a native buffer in outData with its length in outLen; copy it, then return
		/// outData to this item's FreeData.
		/// </summary>
		public void GetData(out IntPtr outData,out Int32 outLen) { if (Product.Uses32Bit) { N.GetData_32(ManagedInvoke.Data,_p,out outData,out outLen); } else { N.GetData_64(ManagedInvoke.Data,_p,out outData,out outLen); } }
		/// <summary>
		/// Pairs only with GetData on this item, because it calls NIptcItem_FreeData with this
		/// item's pointer.
		/// </summary>
		public void FreeData(IntPtr dataToFree) { if (Product.Uses32Bit) { N.FreeData_32(ManagedInvoke.Data,_p,dataToFree); } else { N.FreeData_64(ManagedInvoke.Data,_p,dataToFree); } }
		/// <summary>
		/// Item pointer; zero for default(NIPTCItem) or when the native lookup or Add returned
		/// nothing.
		/// </summary>
		IntPtr _p;
		/// <summary>
		/// Internal rather than private so that NIPTCInfo can wrap the pointers that its native
		/// calls return.
		/// </summary>
		internal NIPTCItem(IntPtr p) { _p=p; }
		public Boolean IsNull { get { return(IntPtr)_p==IntPtr.Zero; } }
		/// <summary>
		/// Equality, like NIPTCInfo's, is pointer identity: two items are equal only when they wrap
		/// the same native address.
		/// </summary>
		public override Boolean Equals(Object obj) { return obj is NIPTCItem && this==(NIPTCItem)obj; }
		public override Int32 GetHashCode() { return ((IntPtr)_p).GetHashCode(); }
		public static Boolean operator ==(NIPTCItem v0,NIPTCItem v1) { return (IntPtr)v0._p==(IntPtr)v1._p; }
		public static Boolean operator !=(NIPTCItem v0,NIPTCItem v1) { return (IntPtr)v0._p!=(IntPtr)v1._p; }
		/// <summary>
		/// Suppresses the per-call unmanaged-code stack walk, as the NIPTCInfo imports do.
		/// </summary>
		[System.Security.SuppressUnmanagedCodeSecurity]
		static class N
		{
			/// <summary>
			/// Every item import takes the invoke pointer first and the item pointer second,
			/// matching the order the wrapper methods pass them.
			/// </summary>
			[System.Runtime.InteropServices.DllImport("ImageGlue7-32.dll",CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl,EntryPoint="NIptcItem_get_PropInt",CharSet=System.Runtime.InteropServices.CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
			public static extern Int32 get_PropInt_32(IntPtr invoke,IntPtr ipti,Int32 prop);
			[System.Runtime.InteropServices.DllImport("ImageGlue7-64.dll",CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl,EntryPoint="NIptcItem_get_PropInt",CharSet=System.Runtime.InteropServices.CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
			public static extern Int32 get_PropInt_64(IntPtr invoke,IntPtr ipti,Int32 prop);
			/// <summary>
			/// The string result is marshaled from a BSTR and freed by the runtime after copying.
			/// </summary>
			[System.Runtime.InteropServices.DllImport("ImageGlue7-32.dll",CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl,EntryPoint="NIptcItem_get_PropString",CharSet=System.Runtime.InteropServices.CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
			[return:System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
			public static extern String get_PropString_32(IntPtr invoke,IntPtr ipti,Int32 prop);
			[System.Runtime.InteropServices.DllImport("ImageGlue7-64.dll",CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl,EntryPoint="NIptcItem_get_PropString",CharSet=System.Runtime.InteropServices.CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
			[return:System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
			public static extern String get_PropString_64(IntPtr invoke,IntPtr ipti,Int32 prop);
			/// <summary>
			/// No return value, so a failed set is not visible to the caller through this call.
			/// </summary>
			[System.Runtime.InteropServices.DllImport("ImageGlue7-32.dll",CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl,EntryPoint="NIptcItem_set_PropString",CharSet=System.Runtime.InteropServices.CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
			public static extern void set_PropString_32(IntPtr invoke,IntPtr ipti,Int32 prop,String val);
			[System.Runtime.InteropServices.DllImport("ImageGlue7-64.dll",CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl,EntryPoint="NIptcItem_set_PropString",CharSet=System.Runtime.InteropServices.CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
			public static extern void set_PropString_64(IntPtr invoke,IntPtr ipti,Int32 prop,String val);
			/// <summary>
			/// Both outputs are written by native code; outData stays native-owned until it is
			/// passed to FreeData.
			/// </summary>
			[System.Runtime.InteropServices.DllImport("ImageGlue7-32.dll",CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl,EntryPoint="NIptcItem_GetData",CharSet=System.Runtime.InteropServices.CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
			public static extern void GetData_32(IntPtr invoke,IntPtr ipti,out IntPtr outData,out Int32 outLen);
			[System.Runtime.InteropServices.DllImport("ImageGlue7-64.dll",CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl,EntryPoint="NIptcItem_GetData",CharSet=System.Runtime.InteropServices.CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
			public static extern void GetData_64(IntPtr invoke,IntPtr ipti,out IntPtr outData,out Int32 outLen);
			/// <summary>
			/// Takes the invoke and item pointers as well as the buffer, so it must be called on
			/// the same item that produced the buffer.
			/// </summary>
			[System.Runtime.InteropServices.DllImport("ImageGlue7-32.dll",CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl,EntryPoint="NIptcItem_FreeData",CharSet=System.Runtime.InteropServices.CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
			public static extern void FreeData_32(IntPtr invoke,IntPtr ipti,IntPtr dataToFree);
			[System.Runtime.InteropServices.DllImport("ImageGlue7-64.dll",CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl,EntryPoint="NIptcItem_FreeData",CharSet=System.Runtime.InteropServices.CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
			public static extern void FreeData_64(IntPtr invoke,IntPtr ipti,IntPtr dataToFree);
		}
	}
}
