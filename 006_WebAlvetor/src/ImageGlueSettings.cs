/*
 * Wraps the ImageGlue native settings API for managed callers. Each public method checks
 * Product.Uses32Bit, calls either the 32-bit or the 64-bit import of the same native entry point,
 * and forwards its arguments, usually together with the handle from
 * NativeHandleHolder.GetHandle(). Preference names are never written inline. They are resolved
 * from integer keys through ManifestStrings.ResolveString and then read or written through the
 * GetPrefInt, GetPrefString and SetPrefString helpers. The nested NativeMethods class declares the
 * imports in pairs, one against ImageGlue9-32.dll and one against ImageGlue9-64.dll. The suffix
 * "2" marks the 32-bit import in some pairs and the 64-bit import in others, so the DllImport
 * attribute, not the method name, tells which DLL a call reaches.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using WebAlvetor.IG.Internal;

[SecuritySafeCritical]
internal static partial class ImageGlueSettings
{
    /// <summary>
    /// Returns the engine version without passing any settings handle. When Uses32Bit is false the
    /// unsuffixed import is called, and that import is bound to ImageGlue9-64.dll.
    /// </summary>
    public static int GetVersion()
    {
        if (!Product.Uses32Bit) return NativeMethods.NSettings_get_Version();
        else return NativeMethods.NSettings_get_Version2();
    }

    /// <summary>
    /// Passes the caller's mode and settings pointer straight through, rather than the
    /// NativeHandleHolder handle, so the caller chooses which native settings object is finalized.
    /// ErrorThrower.Default() runs before the bitness branch. In this method the suffixed import is
    /// the 32-bit one.
    /// </summary>
    public static void FinalizeEngine(int mode, nint settings)
    {
        ErrorThrower.Default();
        if (Product.Uses32Bit) NativeMethods.NSettings_FinalizeCoreEngine2(mode, settings);
        else NativeMethods.NSettings_FinalizeCoreEngine(mode, settings);
    }

    /// <summary>
    /// Sends the license string with the current settings handle. CharSet.Unicode on the import
    /// marshals the string as a null-terminated UTF-16 buffer. The native setter returns nothing,
    /// so this method gives no sign of whether the license was accepted.
    /// </summary>
    public static void SetLicense(string license)
    {
        ErrorThrower.Default();
        if (Product.Uses32Bit) NativeMethods.NSettings_put_License2(NativeHandleHolder.GetHandle(), license);
        else NativeMethods.NSettings_put_License(NativeHandleHolder.GetHandle(), license);
    }

    /// <summary>
    /// Casts the raw integer from GetLicenseType to LicenseState and returns true only for Demo or
    /// Trial. Every other value gives false, including integers that match no named member, because
    /// the cast does not validate.
    /// </summary>
    public static bool IsLicensedState()
    {
        LicenseState state = (LicenseState)GetLicenseType();
        return state == LicenseState.Demo || state == LicenseState.Trial;
    }

    /// <summary>
    /// Picks a PlatformSupport level from an integer preference. An explicit 1 selects Event and an
    /// explicit 2 selects File. Any other stored value falls through to detection by operating
    /// system version.
    /// </summary>
    public static PlatformSupport GetWindowsSupportLevel()
    {
        int mode = GetPrefInt(ManifestStrings.ResolveString(-42297605));
        switch (mode)
        {
            case 1:
                return PlatformSupport.Event;
            case 2:
                return PlatformSupport.File;
            // For example, Win32NT with version 5.1 gives Event, while version 10.0 or any non-NT
            // platform keeps File.
            default:
                PlatformSupport support = PlatformSupport.File;
                // Any exception while reading Environment.OSVersion is swallowed, and the method
                // then returns the File default.
                try
                {
                    OperatingSystem os = Environment.OSVersion;
                    if (os.Platform == PlatformID.Win32NT && os.Version.Major < 6) support = PlatformSupport.Event;
                }
                catch { }
                return support;
        }
    }

    /// <summary>
    /// Forwards the message to the native event log with the current settings handle. The call
    /// returns nothing, so the caller cannot detect a failure from this method.
    /// ErrorThrower.Default() runs first, as in SetLicense.
    /// </summary>
    public static void WriteLogEvent(string message)
    {
        ErrorThrower.Default();
        if (Product.Uses32Bit) NativeMethods.NSettings_LogEvent2(NativeHandleHolder.GetHandle(), message);
        else NativeMethods.NSettings_LogEvent(NativeHandleHolder.GetHandle(), message);
    }

    /// <summary>
    /// Reads a string preference under one resolved key. This key differs from the one used by
    /// GetSettingValueAlt and SetSettingValue, so a value written by SetSettingValue is not read
    /// back here.
    /// </summary>
    public static string GetSettingValue()
    {
        return GetPrefString(ManifestStrings.ResolveString(-42297650));
    }

    /// <summary>
    /// Reads the same resolved key that SetSettingValue writes, which makes this the getter that
    /// matches it.
    /// </summary>
    public static string GetSettingValueAlt()
    {
        return GetPrefString(ManifestStrings.ResolveString(-42297647));
    }

    /// <summary>
    /// Writes the value under the key that GetSettingValueAlt reads, through the SetPrefString
    /// helper.
    /// </summary>
    public static void SetSettingValue(string value)
    {
        SetPrefString(ManifestStrings.ResolveString(-42297647), value);
    }

    /// <summary>
    /// Passes the four ref ints to native code as pointers to the caller's variables, so the native
    /// side writes the version parts directly into them. The native Win32 BOOL result is marshaled
    /// to bool. Here the suffixed import is the 64-bit one, selected when Uses32Bit is false.
    /// </summary>
    public static bool GetFileVersion(string path, ref int major, ref int minor, ref int build, ref int revision)
    {
        if (!Product.Uses32Bit) return NativeMethods.NSettings_GetFileVersion2(NativeHandleHolder.GetHandle(), path, ref major, ref minor, ref build, ref revision);
        else return NativeMethods.NSettings_GetFileVersion(NativeHandleHolder.GetHandle(), path, ref major, ref minor, ref build, ref revision);
    }

    /// <summary>
    /// Forwards the precision value with the current settings handle and returns the native BOOL as
    /// bool. As in GetFileVersion, the suffixed import targets ImageGlue9-64.dll.
    /// </summary>
    public static bool SetPrecision(int val)
    {
        if (!Product.Uses32Bit) return NativeMethods.NSettings_SetPrecision2(NativeHandleHolder.GetHandle(), val);
        else return NativeMethods.NSettings_SetPrecision(NativeHandleHolder.GetHandle(), val);
    }

    /// <summary>
    /// SuppressUnmanagedCodeSecurity skips the code-access-security stack walk on each call to
    /// these imports where that security model applies. Every import uses the Cdecl calling
    /// convention and Unicode string marshaling. All imports except the ConfigureMSHtml pair set
    /// SetLastError.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    private static class NativeMethods
    {
        /// <summary>
        /// EntryPoint lets two C# names bind to one exported symbol, one per DLL. ExactSpelling
        /// stops the runtime from also probing for A or W suffixed export names.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NSettings_get_Version", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int NSettings_get_Version2();

        [DllImport("ImageGlue9-64.dll", EntryPoint = "NSettings_get_Version", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int NSettings_get_Version();

        /// <summary>
        /// The hook table and environment structures are passed by reference but marshaled in only.
        /// The error text arrives as an out BSTR, which the marshaler turns into a string and
        /// frees. The returned value is a native-sized integer.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NSettings_InitializeCoreEngine", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern nint NSettings_InitializeCoreEngine2(int mode, [In] ref NativeHookTable hooks, [In] ref RuntimeEnvironmentInfo environment, [MarshalAs(UnmanagedType.BStr)] out string bstrError);

        [DllImport("ImageGlue9-64.dll", EntryPoint = "NSettings_InitializeCoreEngine", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern nint NSettings_InitializeCoreEngine(int mode, [In] ref NativeHookTable hooks, [In] ref RuntimeEnvironmentInfo environment, [MarshalAs(UnmanagedType.BStr)] out string bstrError);

        /// <summary>
        /// Returns nothing; the mode and the settings pointer come unchanged from FinalizeEngine.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NSettings_FinalizeCoreEngine", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void NSettings_FinalizeCoreEngine2(int mode, nint nsettings);

        [DllImport("ImageGlue9-64.dll", EntryPoint = "NSettings_FinalizeCoreEngine", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void NSettings_FinalizeCoreEngine(int mode, nint nsettings);

        /// <summary>
        /// In this pair the unsuffixed name is bound to the 32-bit DLL. By default the bool
        /// argument is marshaled as a 4-byte Win32 BOOL.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NSettings_AddRefCoreEngine", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int NSettings_AddRefCoreEngine(nint nsettings, bool addRef);

        [DllImport("ImageGlue9-64.dll", EntryPoint = "NSettings_AddRefCoreEngine", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int NSettings_AddRefCoreEngine2(nint nsettings, bool addRef);

        /// <summary>
        /// For a BStr return, the marshaler copies the returned BSTR into a managed string and then
        /// frees the native BSTR.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NSettings_get_License", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string NSettings_get_License2(nint nsettings);

        [DllImport("ImageGlue9-64.dll", EntryPoint = "NSettings_get_License", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string NSettings_get_License(nint nsettings);

        [DllImport("ImageGlue9-32.dll", EntryPoint = "NSettings_put_License", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void NSettings_put_License2(nint nsettings, string value);

        [DllImport("ImageGlue9-64.dll", EntryPoint = "NSettings_put_License", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void NSettings_put_License(nint nsettings, string value);

        [DllImport("ImageGlue9-32.dll", EntryPoint = "NSettings_get_Licensee", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string NSettings_get_Licensee2(nint nsettings);

        [DllImport("ImageGlue9-64.dll", EntryPoint = "NSettings_get_Licensee", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string NSettings_get_Licensee(nint nsettings);

        /// <summary>
        /// The unsuffixed name is again the 32-bit import. The integer it returns is what
        /// IsLicensedState casts to LicenseState.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NSettings_get_LicenseType", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int NSettings_get_LicenseType(nint nsettings);

        [DllImport("ImageGlue9-64.dll", EntryPoint = "NSettings_get_LicenseType", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int NSettings_get_LicenseType2(nint nsettings);

        /// <summary>
        /// The bool result is read from a 4-byte Win32 BOOL returned by native code.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NSettings_get_LogErrors", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool NSettings_get_LogErrors2(nint nsettings);

        [DllImport("ImageGlue9-64.dll", EntryPoint = "NSettings_get_LogErrors", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool NSettings_get_LogErrors(nint nsettings);

        /// <summary>
        /// The setter takes a bool, marshaled as BOOL, and returns a BSTR string instead of void.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NSettings_put_LogErrors", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string NSettings_put_LogErrors2(nint nsettings, bool value);

        [DllImport("ImageGlue9-64.dll", EntryPoint = "NSettings_put_LogErrors", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string NSettings_put_LogErrors(nint nsettings, bool value);

        [DllImport("ImageGlue9-32.dll", EntryPoint = "NSettings_LogEvent", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void NSettings_LogEvent2(nint nsettings, string bstrMessage);

        [DllImport("ImageGlue9-64.dll", EntryPoint = "NSettings_LogEvent", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void NSettings_LogEvent(nint nsettings, string bstrMessage);

        /// <summary>
        /// Returns a plain int. These declarations do not show what the value means.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NSettings_Register", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int NSettings_Register2(nint nsettings);

        [DllImport("ImageGlue9-64.dll", EntryPoint = "NSettings_Register", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int NSettings_Register(nint nsettings);

        [DllImport("ImageGlue9-32.dll", EntryPoint = "NSettings_get_Key", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string NSettings_get_Key2(nint nsettings);

        [DllImport("ImageGlue9-64.dll", EntryPoint = "NSettings_get_Key", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string NSettings_get_Key(nint nsettings);

        [DllImport("ImageGlue9-32.dll", EntryPoint = "NSettings_get_TempDir", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string NSettings_get_TempDir2(nint nsettings);

        [DllImport("ImageGlue9-64.dll", EntryPoint = "NSettings_get_TempDir", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string NSettings_get_TempDir(nint nsettings);

        /// <summary>
        /// In this pair the unsuffixed name is the 32-bit import, and the method returns a BSTR
        /// string.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NSettings_DeletePref", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string NSettings_DeletePref(nint nsettings, string name);

        [DllImport("ImageGlue9-64.dll", EntryPoint = "NSettings_DeletePref", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string NSettings_DeletePref2(nint nsettings, string name);

        /// <summary>
        /// Two overloads share the NSettings_GetPrefString entry point and differ only in the third
        /// parameter. This one passes a raw pointer value; the overloads at 204 and 208 pass a
        /// Unicode string. C# overload resolution chooses between them by the argument type at the
        /// call site.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NSettings_GetPrefString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string NSettings_GetPrefString(nint nsettings, string name, nint value);

        [DllImport("ImageGlue9-64.dll", EntryPoint = "NSettings_GetPrefString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string NSettings_GetPrefString2(nint nsettings, string name, nint value);

        /// <summary>
        /// This overload passes the third argument as a marshaled UTF-16 string, and otherwise
        /// matches the nint form at 196.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NSettings_GetPrefString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string NSettings_GetPrefString(nint nsettings, string name, string value);

        [DllImport("ImageGlue9-64.dll", EntryPoint = "NSettings_GetPrefString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string NSettings_GetPrefString2(nint nsettings, string name, string value);

        /// <summary>
        /// Like GetPrefString, GetPrefInt has two overloads on the same entry point. This one
        /// passes the third argument as a raw pointer value. The unsuffixed name is the 32-bit
        /// import.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NSettings_GetPrefInt", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int NSettings_GetPrefInt(nint nsettings, string name, nint value);

        [DllImport("ImageGlue9-64.dll", EntryPoint = "NSettings_GetPrefInt", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int NSettings_GetPrefInt2(nint nsettings, string name, nint value);

        /// <summary>
        /// The [In] ref int form passes the address of a caller-supplied int, marshaled in only, in
        /// place of a raw pointer.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NSettings_GetPrefInt", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int NSettings_GetPrefInt(nint nsettings, string name, [In] ref int value);

        [DllImport("ImageGlue9-64.dll", EntryPoint = "NSettings_GetPrefInt", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int NSettings_GetPrefInt2(nint nsettings, string name, [In] ref int value);

        /// <summary>
        /// The unsuffixed import is the 32-bit one, which GetFileVersion calls when Uses32Bit is
        /// true. The four version parts are written through the ref pointers.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NSettings_GetFileVersion", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool NSettings_GetFileVersion(nint nsettings, string bszFilepath, ref int piMajorVersion, ref int piMinorVersion, ref int piBuild, ref int piRevision);

        [DllImport("ImageGlue9-64.dll", EntryPoint = "NSettings_GetFileVersion", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool NSettings_GetFileVersion2(nint nsettings, string bszFilepath, ref int piMajorVersion, ref int piMinorVersion, ref int piBuild, ref int piRevision);

        /// <summary>
        /// Returns a BOOL for the check. The signer name comes back through an out BSTR, which the
        /// marshaler converts and frees.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NSettings_FileSignatureOK", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool NSettings_FileSignatureOK2(nint nsettings, string bszFilepath, [MarshalAs(UnmanagedType.BStr)] out string signer);

        [DllImport("ImageGlue9-64.dll", EntryPoint = "NSettings_FileSignatureOK", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool NSettings_FileSignatureOK(nint nsettings, string bszFilepath, [MarshalAs(UnmanagedType.BStr)] out string signer);

        /// <summary>
        /// Both the license string and the allUsers flag are marshaled on entry, the flag as a
        /// 4-byte BOOL.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NSettings_InstallLicense", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool NSettings_InstallLicense(nint nsettings, string license, bool allUsers);

        [DllImport("ImageGlue9-64.dll", EntryPoint = "NSettings_InstallLicense", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool NSettings_InstallLicense2(nint nsettings, string license, bool allUsers);

        [DllImport("ImageGlue9-32.dll", EntryPoint = "NSettings_InstallTrialLicense", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool NSettings_InstallTrialLicense(nint nsettings, string license);

        [DllImport("ImageGlue9-64.dll", EntryPoint = "NSettings_InstallTrialLicense", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool NSettings_InstallTrialLicense2(nint nsettings, string license);

        /// <summary>
        /// Returns a BOOL with no extra output; only the settings handle is passed in.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NSettings_get_LicenseValid", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool NSettings_get_LicenseValid2(nint nsettings);

        [DllImport("ImageGlue9-64.dll", EntryPoint = "NSettings_get_LicenseValid", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool NSettings_get_LicenseValid(nint nsettings);

        /// <summary>
        /// This pair omits SetLastError, so Marshal.GetLastWin32Error after this call does not
        /// reflect an error set by this call. The result is an int, and the error text comes back
        /// through an out BSTR.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NSettings_ConfigureMSHtml", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern int NSettings_ConfigureMSHtml(nint nsettings, int mode, [MarshalAs(UnmanagedType.BStr)] out string bstrError);

        [DllImport("ImageGlue9-64.dll", EntryPoint = "NSettings_ConfigureMSHtml", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern int NSettings_ConfigureMSHtml2(nint nsettings, int mode, [MarshalAs(UnmanagedType.BStr)] out string bstrError);

        /// <summary>
        /// The byte array is passed as a pointer to its first element. Native code receives no
        /// array length, so the length argument is the only size it sees. The int result is
        /// returned as it comes.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NSettings_GetEmbeddedFile", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int NSettings_GetEmbeddedFile2(nint nsettings, string container, string name, byte[] buffer, int length);

        [DllImport("ImageGlue9-64.dll", EntryPoint = "NSettings_GetEmbeddedFile", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int NSettings_GetEmbeddedFile(nint nsettings, string container, string name, byte[] buffer, int length);

        [DllImport("ImageGlue9-32.dll", EntryPoint = "NSettings_SetPrecision", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool NSettings_SetPrecision(nint nsettings, int precision);

        [DllImport("ImageGlue9-64.dll", EntryPoint = "NSettings_SetPrecision", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool NSettings_SetPrecision2(nint nsettings, int precision);

        /// <summary>
        /// Takes a Unicode string and returns a BSTR that the marshaler converts to a managed
        /// string and frees. The unsuffixed name is the 32-bit import.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NSettings_ExpandEnvironmentString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string NSettings_ExpandEnvironmentString(nint nsettings, string value);

        [DllImport("ImageGlue9-64.dll", EntryPoint = "NSettings_ExpandEnvironmentString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string NSettings_ExpandEnvironmentString2(nint nsettings, string value);
    }
}
