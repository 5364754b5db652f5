/*
 * Value-type wrapper around a pointer to a native NExifInfo object in the ImageGlue9 library.
 * Every operation passes the pointer to a 32-bit or 64-bit DLL entry point, and Product.Uses32Bit
 * picks the one to use on each call. The constructor registers the pointer through
 * ComRuntime.aeje, and Release frees it natively before calling ComRuntime.aejf. The load and
 * embed methods call NativeStateGuard.amkb before reaching the library. Copies of the struct hold
 * the same pointer, and equality compares only that pointer, so releasing through one copy affects
 * the object every copy points to.
 */
using System;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using System.Security.Cryptography;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Internal;

    ///<summary>
    /// Private
    ///</summary>
    [System.Security.SecuritySafeCritical]
    //======================================================================================
    [StructLayout(LayoutKind.Auto)]
    internal struct NativeExifHandle : ISyncTarget, IHandleReleaser {
        //----------------------------------------------------------------------------------

        //----------------------------------------------------------------------------------
        
        private IntPtr handle;
        
        /// <summary>
        /// Private, so outside this struct the only way to get a value is
        /// default(NativeExifHandle), whose handle is IntPtr.Zero and never passed through aeje.
        /// </summary>
        private NativeExifHandle(IntPtr a) {
            handle = a;
            ComRuntime.aeje(handle);
        }
        //++
        
        public bool IsNull() {
            // True for a default value. It says nothing about whether Release has already run,
            // since Release leaves the field unchanged.
            return handle==IntPtr.Zero;
        }
        //++
        
        public override bool Equals(Object a) {
            // Only a boxed NativeExifHandle can be equal; any other object, including null, gives
            // false.
            return a is NativeExifHandle && this==((NativeExifHandle)a);
        }

		//++
		public override int GetHashCode() {
			// Hashes the pointer alone, which matches ==, so equal handles hash alike.
			return handle.GetHashCode();
		}

		//++
        public static bool operator ==(NativeExifHandle a, NativeExifHandle b) {
            // Compares pointers only, so two copies of one wrapper are equal, and so are two
            // wrappers holding the same pointer.
            return a.handle == b.handle;
        }

        public static bool operator !=(NativeExifHandle a, NativeExifHandle b) {
            // Built on == so the two operators cannot disagree.
            return !(a == b);
        }
        //++
        
        void ISyncTarget.Synchronize() {
            // Synchronizing through ISyncTarget means releasing the native object.
            Release();
        }
        //++
        
        public void Release() {
            // The native release runs first, and aejf then gets the same pointer, mirroring the
            // aeje call in the constructor.
            if (Product.Uses32Bit == true) {
                NativeMethods.NExifInfoRelease(handle);
            } else {
                NativeMethods.NExifInfoRelease64(handle);
            }
            ComRuntime.aejf(handle);
        }
        
        public void LoadInfo (
            PatternSpec i,     
            out string a
        ) {
            // amkb runs before the native call. The value from i.stt() is passed as the source
            // pointer, and the message comes back as a BSTR that the marshaler turns into a
            // managed string.
            NativeStateGuard.amkb();
            if (Product.Uses32Bit == true) {
                NativeMethods.NExifInfoLoadInfo(handle, i.stt(), out a);
            } else {
                NativeMethods.NExifInfoLoadInfo64(handle, i.stt(), out a);
            }
        }

		public int GetPropInt(int a) 
		{
			if (Product.Uses32Bit == true) {
				// The property number goes through unchanged and the native int is returned as is.
				return NativeMethods.NExifInfoGetPropInt(handle, a);
			} else {
				return NativeMethods.NExifInfoGetPropInt64(handle, a);
			}
		}
        
        public void SetIter(int a) {
            if (Product.Uses32Bit == true) {
                // Passes a straight to the native setIter entry with no amkb call before it,
                // unlike the load and embed methods.
                NativeMethods.NExifInfoSetIter(handle, a);
            } else {
                NativeMethods.NExifInfoSetIter64(handle, a);
            }
        }
        
        public biz GetRecord() {
            // The raw pointer from GetRec is wrapped in a new biz without any check, so a zero
            // pointer is wrapped as well.
            return new biz((Product.Uses32Bit == true) ? NativeMethods.NExifInfoGetRec(handle) : NativeMethods.NExifInfoGetRec64(handle));
        }
        
        public void GetData (
            int    a,
            out IntPtr b,
            out int c
        ) {
            // Hands back the native pointer and size for index a through the out parameters;
            // nothing here copies the bytes.
            if (Product.Uses32Bit == true) {
                NativeMethods.NExifInfoGetData(handle, a, out b, out c);
            } else {
                NativeMethods.NExifInfoGetData64(handle, a, out b, out c);
            }
        }
        
        public void EmbedString (
            string a,
            out string b
        ) {
            // The demand for read and write access to path a comes first, so a caller without that
            // permission gets a SecurityException before amkb or the library runs.
            new FileIOPermission(FileIOPermissionAccess.Read | FileIOPermissionAccess.Write, a).Demand();
            NativeStateGuard.amkb();
            if (Product.Uses32Bit == true) {
                NativeMethods.NExifEmbedString(handle, a, out b);
            } else {
                NativeMethods.NExifEmbedString64(handle, a, out b);
            }
        }
        
        public void EmbedData (
            byte[] a,
            int    b,
            out IntPtr e,
            out int g,
            out string i
        ) {
            // The array and the length b go to the library as separate arguments, and the out
            // values are a native pointer, a size and a message.
            NativeStateGuard.amkb();
            if (Product.Uses32Bit == true) {
                NativeMethods.NExifEmbedData(handle, a, b, out e, out g, out i);
            } else {
                NativeMethods.NExifEmbedData64(handle, a, b, out e, out g, out i);
            }
        }
        /// <summary>
        /// SuppressUnmanagedCodeSecurity skips the runtime's stack walk for unmanaged-code
        /// permission on each call into these entry points. Every 32-bit import has a 64-bit twin
        /// with the same EntryPoint, calling convention and Unicode marshaling, and all of them set
        /// the last Win32 error.
        /// </summary>
        [SuppressUnmanagedCodeSecurity()]
        private static class NativeMethods
        {
            //--
            [DllImport("ImageGlue9-32.dll", EntryPoint = "NExifInfo_create", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
            public static extern IntPtr NExifInfoCreate(IntPtr owner);
            //--
            [DllImport("ImageGlue9-64.dll", EntryPoint = "NExifInfo_create", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
            public static extern IntPtr NExifInfoCreate64(IntPtr owner);
            //--
            [DllImport("ImageGlue9-32.dll", EntryPoint = "NExifInfo_release", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
            public static extern void NExifInfoRelease(IntPtr info);
            //--
            [DllImport("ImageGlue9-64.dll", EntryPoint = "NExifInfo_release", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
            public static extern void NExifInfoRelease64(IntPtr info);
            //--
            [DllImport("ImageGlue9-32.dll", EntryPoint = "NExifInfo_loadInfo", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
            public static extern void NExifInfoLoadInfo(IntPtr info, IntPtr source, [MarshalAs(UnmanagedType.BStr)] out string message);
            //--
            [DllImport("ImageGlue9-64.dll", EntryPoint = "NExifInfo_loadInfo", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
            public static extern void NExifInfoLoadInfo64(IntPtr info, IntPtr source, [MarshalAs(UnmanagedType.BStr)] out string message);
            //--
            [DllImport("ImageGlue9-32.dll", EntryPoint = "NExifInfo_get_PropInt", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
            public static extern int NExifInfoGetPropInt(IntPtr info, int property);
            //--
            [DllImport("ImageGlue9-64.dll", EntryPoint = "NExifInfo_get_PropInt", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
            public static extern int NExifInfoGetPropInt64(IntPtr info, int property);
            //--
            [DllImport("ImageGlue9-32.dll", EntryPoint = "NExifInfo_setIter", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
            public static extern void NExifInfoSetIter(IntPtr info, int property);
            //--
            [DllImport("ImageGlue9-64.dll", EntryPoint = "NExifInfo_setIter", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
            public static extern void NExifInfoSetIter64(IntPtr info, int property);
            //--
            [DllImport("ImageGlue9-32.dll", EntryPoint = "NExifInfo_GetRec", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
            public static extern IntPtr NExifInfoGetRec(IntPtr info);
            //--
            [DllImport("ImageGlue9-64.dll", EntryPoint = "NExifInfo_GetRec", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
            public static extern IntPtr NExifInfoGetRec64(IntPtr info);
            //--
            [DllImport("ImageGlue9-32.dll", EntryPoint = "NExifInfo_GetData", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
            public static extern void NExifInfoGetData(IntPtr info, int index, out IntPtr data, out int size);
            //--
            [DllImport("ImageGlue9-64.dll", EntryPoint = "NExifInfo_GetData", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
            public static extern void NExifInfoGetData64(IntPtr info, int index, out IntPtr data, out int size);
            //--
            [DllImport("ImageGlue9-32.dll", EntryPoint = "NExifInfo_get_PropString", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
            [return: MarshalAs(UnmanagedType.BStr)]
            public static extern string NExifInfoGetPropString(IntPtr info, int property);
            //--
            [DllImport("ImageGlue9-64.dll", EntryPoint = "NExifInfo_get_PropString", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
            [return: MarshalAs(UnmanagedType.BStr)]
            public static extern string NExifInfoGetPropString64(IntPtr info, int property);
            //--
            [DllImport("ImageGlue9-32.dll", EntryPoint = "NExif_EmbedString", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
            public static extern void NExifEmbedString(IntPtr info, string path, [MarshalAs(UnmanagedType.BStr)] out string message);
            //--
            [DllImport("ImageGlue9-64.dll", EntryPoint = "NExif_EmbedString", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
            public static extern void NExifEmbedString64(IntPtr info, string path, [MarshalAs(UnmanagedType.BStr)] out string message);
            //--
            [DllImport("ImageGlue9-32.dll", EntryPoint = "NExif_EmbedData", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
            public static extern void NExifEmbedData(IntPtr info, byte[] bytes, int length, out IntPtr data, out int size, [MarshalAs(UnmanagedType.BStr)] out string message);
            //--
            [DllImport("ImageGlue9-64.dll", EntryPoint = "NExif_EmbedData", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
            public static extern void NExifEmbedData64(IntPtr info, byte[] bytes, int length, out IntPtr data, out int size, [MarshalAs(UnmanagedType.BStr)] out string message);
        }

	}
    //======================================================================================
