/*
 * Exposes process-wide settings of the native ImageGlueCE7.dll engine: license, logging,
 * color-profile directory, version, key and temp directory. Each public method asserts the
 * unmanaged-code permission and forwards to a private Cdecl P/Invoke entry point; strings come
 * back as BSTRs that the marshaler converts and frees. There are no handles here, unlike
 * per-object wrappers such as NEncryption, so these calls act on global engine state. The public
 * static InitCoreEngine field runs engine startup during type initialization, and other classes
 * read it to force that startup.
 */
using System;
using System.Security.Permissions;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf7.Internal
{
    /// <summary>
    /// The only managed state is InitCoreEngine; every other value is read from or written to the
    /// native library on each call.
    /// </summary>
    internal static class NSettings
    {
        /// <summary>
        /// The Assert lets callers that lack UnmanagedCode permission still reach the native call;
        /// every wrapper in this class uses the same attribute.
        /// </summary>
        [SecurityPermission (SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public static String get_License ()
        {
            return _get_License ();
        }

        /// <summary>
        /// Uses plain Unicode string marshaling (an LPWStr for the length of the call), unlike
        /// put_ColorProfileDirectory, which sends a BSTR.
        /// </summary>
        [SecurityPermission (SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public static void put_License (String val)
        {
            _put_License (val);
        }

        [SecurityPermission (SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public static int get_LicenseType ()
        {
            return _get_LicenseType ();
        }

        [SecurityPermission ( SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public static bool get_LogErrors ()
        {
            return _get_LogErrors ();
        }

        [SecurityPermission (SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public static void put_LogErrors (bool val)
        {
            _put_LogErrors (val);
        }

        /// <summary>
        /// The message is copied into a newly allocated BSTR for the call, and the marshaler frees
        /// that copy after the native function returns.
        /// </summary>
        [SecurityPermission (SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public static void LogEvent (String message)
        {
            _LogEvent (message);
        }

        /// <summary>
        /// Returns a BSTR converted to a managed String; the BSTR is freed by the marshaler.
        /// </summary>
        [SecurityPermission (SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public static String QuickTimeVersion ()
        {
            return _QuickTimeVersion();
        }

        [SecurityPermission (SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public static String get_ColorProfileDirectory ()
        {
            return _get_ColorProfileDirectory ();
        }

        /// <summary>
        /// Like LogEvent, the value is passed as a temporary BSTR copy, not as a raw wide-character
        /// pointer.
        /// </summary>
        [SecurityPermission (SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public static void put_ColorProfileDirectory (String val)
        {
            _put_ColorProfileDirectory (val);
        }

        /// <summary>
        /// The initializer runs Utilities.InitializeCoreEngine during NSettings' type
        /// initialization, at most once per AppDomain. If it throws, later access to NSettings
        /// fails with a TypeInitializationException. Being public lets NEncryption read it to
        /// trigger that startup.
        /// </summary>
        public static readonly bool InitCoreEngine = Utilities.InitializeCoreEngine ();

        /// <summary>
        /// Both structs are passed by reference with [In] marshaling, so any changes the native
        /// side makes to them are not copied back. The native bool result is discarded by this
        /// wrapper.
        /// </summary>
        [SecurityPermission (SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public static void InitializeCoreEngine (ref ManagedMethodList methodList, ref StructSizeList structSizeList)
        {
            _InitializeCoreEngine (ref methodList, ref structSizeList);
        }

        [SecurityPermission (SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public static int get_Version ()
        {
            return _get_Version ();
        }

        /// <summary>
        /// The native int result is returned unchanged; its meaning is defined on the native side.
        /// </summary>
        [SecurityPermission (SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public static int Register ()
        {
            return _Register ();
        }

        [SecurityPermission (SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public static String get_Key ()
        {
            return _get_Key ();
        }

        [SecurityPermission (SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public static String get_TempDir ()
        {
            return _get_TempDir ();
        }

        /// <summary>
        /// permanent is sent as a 4-byte BOOL; the native bool result is returned as the method's
        /// result.
        /// </summary>
        [SecurityPermission (SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public static bool InstallLicense (String license, bool permanent)
        {
            return _InstallLicense (license, permanent);
        }

        [SecurityPermission (SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public static bool InstallTrialLicense (String license)
        {
            return _InstallTrialLicense (license);
        }

		#region NSettings Private

        /// <summary>
        /// The BStr return attribute makes the marshaler convert and free the native string; each
        /// getter below that carries it follows the same rule.
        /// </summary>
        [DllImport ("ImageGlueCE7.dll", CharSet = CharSet.Unicode, EntryPoint = "NSettings_get_License", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs (UnmanagedType.BStr)]
        private static extern String _get_License ();

		[DllImport("ImageGlueCE7.dll", CharSet = CharSet.Unicode, EntryPoint = "NSettings_put_License", ExactSpelling=true, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
        private static extern void _put_License(String val);

        [DllImport("ImageGlueCE7.dll", CharSet = CharSet.Unicode, EntryPoint = "NSettings_get_LicenseType", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern int _get_LicenseType();

        [DllImport("ImageGlueCE7.dll", CharSet = CharSet.Unicode, EntryPoint = "NSettings_get_LogErrors", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern bool _get_LogErrors();

        [DllImport("ImageGlueCE7.dll", CharSet = CharSet.Unicode, EntryPoint = "NSettings_put_LogErrors", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern void _put_LogErrors(bool val);

        /// <summary>
        /// This explicit BStr parameter attribute overrides the CharSet.Unicode default of LPWStr
        /// for this one argument.
        /// </summary>
        [DllImport("ImageGlueCE7.dll", CharSet = CharSet.Unicode, EntryPoint = "NSettings_LogEvent", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern void _LogEvent([MarshalAs(UnmanagedType.BStr)] String message);

        [DllImport("ImageGlueCE7.dll", CharSet = CharSet.Unicode, EntryPoint = "NSettings_QuickTimeVersion", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.BStr)]
        private static extern String _QuickTimeVersion();

        [DllImport("ImageGlueCE7.dll", CharSet = CharSet.Unicode, EntryPoint = "NSettings_get_ColorProfileDirectory", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.BStr)]
        private static extern String _get_ColorProfileDirectory();

        [DllImport("ImageGlueCE7.dll", CharSet = CharSet.Unicode, EntryPoint = "NSettings_put_ColorProfileDirectory", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern void _put_ColorProfileDirectory([MarshalAs(UnmanagedType.BStr)] String val);

        /// <summary>
        /// [In] ref passes each struct's address but marshals data only toward native code,
        /// matching the by-ref wrapper above.
        /// </summary>
        [DllImport("ImageGlueCE7.dll", CharSet = CharSet.Unicode, EntryPoint = "NSettings_InitializeCoreEngine", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern bool _InitializeCoreEngine([In] ref ManagedMethodList methodList, [In] ref StructSizeList structSizeList);


        [DllImport("ImageGlueCE7.dll", CharSet = CharSet.Unicode, EntryPoint = "NSettings_get_Version", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern int _get_Version();

        [DllImport("ImageGlueCE7.dll", CharSet = CharSet.Unicode, EntryPoint = "NSettings_Register", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern int _Register();

        [DllImport("ImageGlueCE7.dll", CharSet = CharSet.Unicode, EntryPoint = "NSettings_get_Key", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.BStr)]
        private static extern String _get_Key ();

        [DllImport("ImageGlueCE7.dll", CharSet = CharSet.Unicode, EntryPoint = "NSettings_get_TempDir", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.BStr)]
        private static extern String _get_TempDir ();

        /// <summary>
        /// With no MarshalAs, license is sent as an LPWStr and permanent as a 4-byte BOOL.
        /// </summary>
        [DllImport("ImageGlueCE7.dll", CharSet = CharSet.Unicode, EntryPoint = "NSettings_InstallLicense", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern bool _InstallLicense (String license, bool permanent);

        [DllImport("ImageGlueCE7.dll", CharSet = CharSet.Unicode, EntryPoint = "NSettings_InstallTrialLicense", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern bool _InstallTrialLicense (String license);

		#endregion // NSettings Private
    }
}
