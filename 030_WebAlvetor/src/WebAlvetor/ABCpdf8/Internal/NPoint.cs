/*
 * Wraps a handle to a point object that lives in native code, and exposes its X and Y coordinates
 * and a string form through P/Invoke calls. Each managed member checks Product.Uses32Bit on every
 * call and forwards the handle to the matching export in either the 32-bit or the 64-bit build of
 * the native library. The export names are the same in both builds. A point's lifetime runs from
 * New, through any reads, writes or copies, to one Delete. Equality and hashing look only at the
 * handle, never at the coordinates.
 */
namespace WebAlvetor.ABCpdf8.Internal {
    using System;
    using System.Security;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The struct holds only the handle and is never passed to native code by value. Only _p
    /// crosses the boundary, so automatic layout is enough.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    internal struct NPoint {

        /// <summary>
        /// Adopts an existing handle without a native call. A default NPoint has a zero handle and
        /// reports IsNull.
        /// </summary>
        internal NPoint(IntPtr p) {
            _p = p;
        }

        /// <summary>
        /// True only for a zero handle, such as a default struct. Delete does not clear _p, so a
        /// deleted point still reports false here.
        /// </summary>
        public bool IsNull {
            get {
                return _p == IntPtr.Zero;
            }
        }
        
        /// <summary>
        /// Formats the raw handle through Utilities and does not read the native point.
        /// </summary>
        public string AddressString  {
            get {
                return Utilities.GetAddressString(_p);
            }
        }
        
        /// <summary>
        /// Two structs are equal only if they hold the same handle. Two separate native points with
        /// identical X and Y compare unequal.
        /// </summary>
        public override bool Equals(object obj) {
            return obj is NPoint && this == (NPoint)obj;
        }

        /// <summary>
        /// Hashes the handle, so the result agrees with the handle-based == operator.
        /// </summary>
        public override int GetHashCode() {
            return _p.GetHashCode();
        }

        public static bool operator ==(NPoint v0, NPoint v1) {
            return v0._p == v1._p;
        }

        public static bool operator !=(NPoint v0, NPoint v1) {
            return v0._p != v1._p;
        }

        /// <summary>
        /// Copying the struct copies this handle, so every copy refers to the same native point.
        /// After Delete, all copies are invalid.
        /// </summary>
        IntPtr _p;

        /// <summary>
        /// Skips the runtime's permission stack walk on each native call. Every accessor below goes
        /// through this class.
        /// </summary>
        [SuppressUnmanagedCodeSecurity]
        static class N 
        {
            
            /// <summary>
            /// Every import sets SetLastError, so the runtime keeps the native error code, which
            /// Marshal.GetLastWin32Error can read. A library is loaded on first call, so only the
            /// build that Product.Uses32Bit selects is loaded.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint="NPoint_New", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern IntPtr New_32(IntPtr invoke);
            
            [DllImport("ImageGlue7-64.dll", EntryPoint="NPoint_New", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern IntPtr New_64(IntPtr invoke);
            
            [DllImport("ImageGlue7-32.dll", EntryPoint="NPoint_Delete", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void Delete_32(IntPtr point);
            
            [DllImport("ImageGlue7-64.dll", EntryPoint="NPoint_Delete", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void Delete_64(IntPtr point);
            
            /// <summary>
            /// The returned string is marshaled as a BSTR, so the marshaler converts it to a
            /// managed string and frees the native buffer.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint="NPoint_get_String", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.BStr)]
            public static extern string get_String_32(IntPtr point);
            
            [DllImport("ImageGlue7-64.dll", EntryPoint="NPoint_get_String", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.BStr)]
            public static extern string get_String_64(IntPtr point);
            
            /// <summary>
            /// The value is passed as a UTF-16 string because CharSet is Unicode.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint="NPoint_put_String", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void put_String_32(IntPtr point, string val);
            
            [DllImport("ImageGlue7-64.dll", EntryPoint="NPoint_put_String", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void put_String_64(IntPtr point, string val);
            
            [DllImport("ImageGlue7-32.dll", EntryPoint="NPoint_get_X", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern double get_X_32(IntPtr point);
            
            [DllImport("ImageGlue7-64.dll", EntryPoint="NPoint_get_X", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern double get_X_64(IntPtr point);
            
            [DllImport("ImageGlue7-32.dll", EntryPoint="NPoint_put_X", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void put_X_32(IntPtr point, double val);
            
            [DllImport("ImageGlue7-64.dll", EntryPoint="NPoint_put_X", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void put_X_64(IntPtr point, double val);
            
            [DllImport("ImageGlue7-32.dll", EntryPoint="NPoint_get_Y", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern double get_Y_32(IntPtr point);
            
            [DllImport("ImageGlue7-64.dll", EntryPoint="NPoint_get_Y", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern double get_Y_64(IntPtr point);
            
            [DllImport("ImageGlue7-32.dll", EntryPoint="NPoint_put_Y", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void put_Y_32(IntPtr point, double val);
            
            [DllImport("ImageGlue7-64.dll", EntryPoint="NPoint_put_Y", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void put_Y_64(IntPtr point, double val);
            
            [DllImport("ImageGlue7-32.dll", EntryPoint="NPoint_CopyPoint", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void CopyPoint_32(IntPtr point, IntPtr otherPoint);
            
            [DllImport("ImageGlue7-64.dll", EntryPoint="NPoint_CopyPoint", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void CopyPoint_64(IntPtr point, IntPtr otherPoint);
        }

        /// <summary>
        /// Creates the native point, passing ManagedInvoke.Data to the native constructor. The
        /// caller owns the returned handle and must call Delete exactly once.
        /// </summary>
        public static NPoint New() {
            return new NPoint(Product.Uses32Bit
                ? N.New_32(ManagedInvoke.Data)
                : N.New_64(ManagedInvoke.Data));
        }
        
        /// <summary>
        /// Releases the native point but leaves _p unchanged. This copy and any others must not be
        /// used afterwards.
        /// </summary>
        public void Delete() {
            if (Product.Uses32Bit) {
                N.Delete_32(_p);
                return;
            }
            N.Delete_64(_p);
        }
        
        /// <summary>
        /// Reads and writes the point's string form in native code. Nothing is cached here, so each
        /// access is a native call.
        /// </summary>
        public string String {
            get {
                return Product.Uses32Bit
                    ? N.get_String_32(_p)
                    : N.get_String_64(_p);
            }
    
            set {
                if (Product.Uses32Bit) {
                    N.put_String_32(_p, value);
                    return;
                }
                N.put_String_64(_p, value);
            }
        }
        
        /// <summary>
        /// Reads and writes X in the native object on every access. Because NPoint is a struct,
        /// setting X on a copy changes the shared native point.
        /// </summary>
        public double X {
            get {
                return Product.Uses32Bit
                    ? N.get_X_32(_p)
                    : N.get_X_64(_p);
            }
    
            set {
                if (Product.Uses32Bit) {
                    N.put_X_32(_p, value);
                    return;
                }
                N.put_X_64(_p, value);
            }
        }
        
        public double Y {
            get {
                return Product.Uses32Bit
                    ? N.get_Y_32(_p)
                    : N.get_Y_64(_p);
            }
    
            set {
                if (Product.Uses32Bit) {
                    N.put_Y_32(_p, value);
                    return;
                }
                N.put_Y_64(_p, value);
            }
        }
        
        /// <summary>
        /// Passes both handles, in argument order, to the native CopyPoint. Neither struct's handle
        /// changes.
        /// </summary>
        public static void CopyPoint(NPoint point, NPoint otherPoint) {
            if (Product.Uses32Bit) {
                N.CopyPoint_32(point._p, otherPoint._p);
                return;
            }
            N.CopyPoint_64(point._p, otherPoint._p);
        }
    }
}
