/*
 * Gives managed code access to native encryption-settings objects in ImageGlueCE7.dll. New returns
 * an IntPtr handle, and every other method takes that handle as inTS to read or change one value
 * on the native object, with Delete as the call that takes it last. Each public method asserts the
 * unmanaged-code permission and forwards its arguments unchanged to a private P/Invoke entry
 * point. Nothing here tracks handles, so creating, passing and retiring each one is the caller's
 * job. The class's one static field ties its initialization to NSettings, whose initializer starts
 * the core engine.
 */
using System;
using System.Security.Permissions;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf7.Internal
{
    /// <summary>
    /// No settings are held in managed memory: every value lives on the native object behind inTS,
    /// and the only field here is the initialization flag at the bottom.
    /// </summary>
    internal static class NEncryption
    {
        /// <summary>
        /// Asserting UnmanagedCode stops the permission stack walk at this frame, so callers that
        /// lack that permission can still reach the native call; each wrapper below carries the
        /// same attribute for the same reason.
        /// </summary>
        [SecurityPermission (SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public static IntPtr New ()
        {
            // The native pointer is returned as is; an IntPtr.Zero result is not checked here, so
            // a caller should test the handle before passing it to any other method.
            return _New ();
        }

        /// <summary>
        /// inTS is neither checked nor cleared here, so the caller's copy of the handle still holds
        /// the same value after this call.
        /// </summary>
        [SecurityPermission (SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public static IntPtr Delete (IntPtr inTS)
        {
            // Whatever pointer the native side returns is handed back untouched.
            return _Delete (inTS);
        }

        /// <summary>
        /// The type travels as a plain int in both directions; no range check is made here, so any
        /// value given to put_Type reaches the native object.
        /// </summary>
        [SecurityPermission (SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public static int get_Type (IntPtr inTS)
        {
            return _get_Type (inTS);
        }

        [SecurityPermission (SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public static void put_Type (IntPtr inTS, int val)
        {
            _put_Type (inTS, val);
        }

        /// <summary>
        /// The native getter returns a BSTR; the marshaler copies it into a managed String and
        /// frees the BSTR, so the caller gets an ordinary string with nothing left to release.
        /// </summary>
        [SecurityPermission (SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public static String get_Password (IntPtr inTS)
        {
            return _get_Password (inTS);
        }

        /// <summary>
        /// With CharSet.Unicode and no MarshalAs, the string is passed as a UTF-16 pointer that is
        /// valid only while the call runs; a null String becomes a null pointer.
        /// </summary>
        [SecurityPermission (SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public static void put_Password (IntPtr inTS, String val)
        {
            _put_Password (inTS, val);
        }

        /// <summary>
        /// Same pattern as get_Password: a BSTR return that the marshaler converts to a String and
        /// frees.
        /// </summary>
        [SecurityPermission (SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public static String get_OwnerPassword (IntPtr inTS)
        {
            return _get_OwnerPassword (inTS);
        }

        /// <summary>
        /// Same marshaling as put_Password: a UTF-16 pointer that is valid only for the duration of
        /// the call.
        /// </summary>
        [SecurityPermission (SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public static void put_OwnerPassword (IntPtr inTS, String val)
        {
            _put_OwnerPassword (inTS, val);
        }

        /// <summary>
        /// index is forwarded without any range check in managed code.
        /// </summary>
        [SecurityPermission (SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public static int GetCryptMethod (IntPtr inTS, int index)
        {
            return _GetCryptMethod (inTS, index);
        }

        /// <summary>
        /// methodCount must not exceed methodList.Length, because the native side receives only a
        /// pointer to the first element and cannot see the array's length. For example, an array of
        /// 3 entries with methodCount 2 passes just the first two.
        /// </summary>
        [SecurityPermission (SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public static void SetCryptMethods (IntPtr inTS, Int32[] methodList, int methodCount)
        {
            // Int32 is blittable, so the array is pinned and passed in place for the duration of
            // the call rather than copied.
            _SetCryptMethods (inTS, methodList, methodCount);
        }

        /// <summary>
        /// bool crosses the boundary as a 4-byte Win32 BOOL by default, so any nonzero native value
        /// reads back as true, and true is written as 1.
        /// </summary>
        [SecurityPermission (SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public static bool get_EncryptMetadata (IntPtr inTS)
        {
            return _get_EncryptMetadata (inTS);
        }

        [SecurityPermission (SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public static void put_EncryptMetadata (IntPtr inTS, bool val)
        {
            _put_EncryptMetadata (inTS, val);
        }

        /// <summary>
        /// From here to the end of the public methods, each pair gets or sets one boolean
        /// permission flag on the native object, with the same BOOL marshaling as EncryptMetadata.
        /// </summary>
        [SecurityPermission (SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public static bool get_CanPrint (IntPtr inTS)
        {
            return _get_CanPrint (inTS);
        }

        [SecurityPermission (SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public static void put_CanPrint (IntPtr inTS, bool val)
        {
            _put_CanPrint (inTS, val);
        }

        [SecurityPermission (SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public static bool get_CanChange (IntPtr inTS)
        {
            return _get_CanChange (inTS);
        }

        [SecurityPermission (SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public static void put_CanChange (IntPtr inTS, bool val)
        {
            _put_CanChange (inTS, val);
        }

        [SecurityPermission (SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public static bool get_CanCopy (IntPtr inTS)
        {
            return _get_CanCopy (inTS);
        }

        [SecurityPermission (SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public static void put_CanCopy (IntPtr inTS, bool val)
        {
            _put_CanCopy (inTS, val);
        }

        [SecurityPermission (SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public static bool get_CanEdit (IntPtr inTS)
        {
            return _get_CanEdit (inTS);
        }

        [SecurityPermission (SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public static void put_CanEdit (IntPtr inTS, bool val)
        {
            _put_CanEdit (inTS, val);
        }

        [SecurityPermission (SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public static bool get_CanFillForms (IntPtr inTS)
        {
            return _get_CanFillForms (inTS);
        }

        [SecurityPermission (SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public static void put_CanFillForms (IntPtr inTS, bool val)
        {
            _put_CanFillForms (inTS, val);
        }

        [SecurityPermission (SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public static bool get_CanExtract (IntPtr inTS)
        {
            return _get_CanExtract (inTS);
        }

        [SecurityPermission (SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public static void put_CanExtract (IntPtr inTS, bool val)
        {
            _put_CanExtract (inTS, val);
        }

        [SecurityPermission (SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public static bool get_CanAssemble (IntPtr inTS)
        {
            return _get_CanAssemble (inTS);
        }

        [SecurityPermission (SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public static void put_CanAssemble (IntPtr inTS, bool val)
        {
            _put_CanAssemble (inTS, val);
        }

        /// <summary>
        /// Last of the flag pairs; it follows the same getter-and-setter pattern as the ones above.
        /// </summary>
        [SecurityPermission (SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public static bool get_CanPrintHi (IntPtr inTS)
        {
            return _get_CanPrintHi (inTS);
        }

        [SecurityPermission (SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public static void put_CanPrintHi (IntPtr inTS, bool val)
        {
            _put_CanPrintHi (inTS, val);
        }

		#region NEncryption Private

        /// <summary>
        /// Every entry point uses Cdecl, so the caller pops the arguments. ExactSpelling makes the
        /// runtime bind to exactly the EntryPoint name without probing for A or W suffixed
        /// variants. SetLastError lets Marshal.GetLastWin32Error report the native error code
        /// captured right after the call.
        /// </summary>
        [DllImport("ImageGlueCE7.dll", CharSet = CharSet.Unicode, EntryPoint = "NEncryption_New", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr _New ();

        [DllImport("ImageGlueCE7.dll", CharSet = CharSet.Unicode, EntryPoint = "NEncryption_Delete", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr _Delete (IntPtr inTS);

        [DllImport("ImageGlueCE7.dll", CharSet = CharSet.Unicode, EntryPoint = "NEncryption_get_Type", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern int _get_Type (IntPtr inTS);

        [DllImport("ImageGlueCE7.dll", CharSet = CharSet.Unicode, EntryPoint = "NEncryption_put_Type", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern void _put_Type (IntPtr inTS, int val);

        /// <summary>
        /// The BStr return attribute is what makes the marshaler treat the native result as a BSTR
        /// to convert and free; without it, a string return would be handled as a plain
        /// wide-character pointer.
        /// </summary>
        [DllImport("ImageGlueCE7.dll", CharSet = CharSet.Unicode, EntryPoint = "NEncryption_get_Password", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs (UnmanagedType.BStr)]
        private static extern String _get_Password (IntPtr inTS);

        /// <summary>
        /// The parameter has no MarshalAs, so CharSet.Unicode makes it an LPWStr rather than a
        /// BSTR.
        /// </summary>
        [DllImport("ImageGlueCE7.dll", CharSet = CharSet.Unicode, EntryPoint = "NEncryption_put_Password", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern void _put_Password (IntPtr inTS, String val);

        [DllImport("ImageGlueCE7.dll", CharSet = CharSet.Unicode, EntryPoint = "NEncryption_get_OwnerPassword", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs (UnmanagedType.BStr)]
        private static extern String _get_OwnerPassword (IntPtr inTS);

        [DllImport("ImageGlueCE7.dll", CharSet = CharSet.Unicode, EntryPoint = "NEncryption_put_OwnerPassword", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern void _put_OwnerPassword (IntPtr inTS, String val);

        [DllImport("ImageGlueCE7.dll", CharSet = CharSet.Unicode, EntryPoint = "NEncryption_GetCryptMethod", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern int _GetCryptMethod (IntPtr inTS, int index);

        /// <summary>
        /// The native side sees the array only as a raw Int32 pointer, which is why the separate
        /// count argument is needed.
        /// </summary>
        [DllImport("ImageGlueCE7.dll", CharSet = CharSet.Unicode, EntryPoint = "NEncryption_SetCryptMethods", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern void _SetCryptMethods (IntPtr inTS, Int32[] methodList, int methodCount);

        /// <summary>
        /// No MarshalAs on the return, so the default 4-byte BOOL marshaling applies to this and to
        /// each bool entry point below.
        /// </summary>
        [DllImport("ImageGlueCE7.dll", CharSet = CharSet.Unicode, EntryPoint = "NEncryption_get_EncryptMetadata", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern bool _get_EncryptMetadata (IntPtr inTS);

        [DllImport("ImageGlueCE7.dll", CharSet = CharSet.Unicode, EntryPoint = "NEncryption_put_EncryptMetadata", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern void _put_EncryptMetadata (IntPtr inTS, bool val);

        [DllImport("ImageGlueCE7.dll", CharSet = CharSet.Unicode, EntryPoint = "NEncryption_get_CanPrint", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern bool _get_CanPrint (IntPtr inTS);

        [DllImport("ImageGlueCE7.dll", CharSet = CharSet.Unicode, EntryPoint = "NEncryption_put_CanPrint", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern void _put_CanPrint (IntPtr inTS, bool val);

        [DllImport("ImageGlueCE7.dll", CharSet = CharSet.Unicode, EntryPoint = "NEncryption_get_CanChange", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern bool _get_CanChange (IntPtr inTS);

        [DllImport("ImageGlueCE7.dll", CharSet = CharSet.Unicode, EntryPoint = "NEncryption_put_CanChange", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern void _put_CanChange (IntPtr inTS, bool val);

        [DllImport("ImageGlueCE7.dll", CharSet = CharSet.Unicode, EntryPoint = "NEncryption_get_CanCopy", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern bool _get_CanCopy (IntPtr inTS);

        [DllImport("ImageGlueCE7.dll", CharSet = CharSet.Unicode, EntryPoint = "NEncryption_put_CanCopy", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern void _put_CanCopy (IntPtr inTS, bool val);

        [DllImport("ImageGlueCE7.dll", CharSet = CharSet.Unicode, EntryPoint = "NEncryption_get_CanEdit", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern bool _get_CanEdit (IntPtr inTS);

        [DllImport("ImageGlueCE7.dll", CharSet = CharSet.Unicode, EntryPoint = "NEncryption_put_CanEdit", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern void _put_CanEdit (IntPtr inTS, bool val);

        [DllImport("ImageGlueCE7.dll", CharSet = CharSet.Unicode, EntryPoint = "NEncryption_get_CanFillForms", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern bool _get_CanFillForms (IntPtr inTS);

        [DllImport("ImageGlueCE7.dll", CharSet = CharSet.Unicode, EntryPoint = "NEncryption_put_CanFillForms", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern void _put_CanFillForms (IntPtr inTS, bool val);

        [DllImport("ImageGlueCE7.dll", CharSet = CharSet.Unicode, EntryPoint = "NEncryption_get_CanExtract", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern bool _get_CanExtract (IntPtr inTS);

        [DllImport("ImageGlueCE7.dll", CharSet = CharSet.Unicode, EntryPoint = "NEncryption_put_CanExtract", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern void _put_CanExtract (IntPtr inTS, bool val);

        [DllImport("ImageGlueCE7.dll", CharSet = CharSet.Unicode, EntryPoint = "NEncryption_get_CanAssemble", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern bool _get_CanAssemble (IntPtr inTS);

        [DllImport("ImageGlueCE7.dll", CharSet = CharSet.Unicode, EntryPoint = "NEncryption_put_CanAssemble", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern void _put_CanAssemble (IntPtr inTS, bool val);

        [DllImport("ImageGlueCE7.dll", CharSet = CharSet.Unicode, EntryPoint = "NEncryption_get_CanPrintHi", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern bool _get_CanPrintHi (IntPtr inTS);

        [DllImport("ImageGlueCE7.dll", CharSet = CharSet.Unicode, EntryPoint = "NEncryption_put_CanPrintHi", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern void _put_CanPrintHi (IntPtr inTS, bool val);

		#endregion // NEncryption Private

        /// <summary>
        /// Reading NSettings.InitCoreEngine in this initializer runs NSettings' type initializer,
        /// which calls Utilities.InitializeCoreEngine at most once per AppDomain; the value itself
        /// is never used.
        /// </summary>
        private static readonly bool _dummyInitCoreEngine = NSettings.InitCoreEngine; // core engine is required before NEncryption may be used at all
    }
}
