using System;
using WebAlvetor.IG.Internal;

// Restored for the build: wrappers of entry points this class declares and nothing wrapped, under the names
// its callers use, in the style of the wrappers beside them (the engine's handle from NativeHandleHolder;
// each branch on the entry whose DllImport names its library). The older copy's NSettings
// (030 ABCpdf8/Internal/NSettings.cs) wraps get_License, get_Licensee, LicenseType, LogErrors get/put,
// get_Key, get_TempDir and get_LicenseValid the same way: GetLicense, GetLicensee, GetLicenseType,
// GetLogErrors/SetLogErrors, GetTrialKey (the one key getter), GetTempDirectory, IsProcessLicensed ("whether
// the current license is valid in this particular process"). The preference store: GetPrefString/GetPrefInt
// (this class's own calls) = NSettings_GetPrefString/GetPrefInt with no default value (the nint overload,
// "which lets a caller pass nint.Zero"); the callers read it as GetString/GetValue/GetStringSetting and
// GetInt/GetInt32/GetInteger/GetOption/GetSetting (one hidden key is read as GetInt and GetInt32: one slot),
// achg (a pref name from the string table -> a configured file path); RemoveValue = NSettings_DeletePref.
// ReadResource(container, name, buffer, length) = NSettings_GetEmbeddedFile (length query with no buffer
// first, then the read, as LicenseSettings.ReadLicenseBlob does). achl(path, ref reason) =
// NSettings_FileSignatureOK (the one (path, out text) -> bool entry; FileValidator then checks the
// certificate), achp(mode, out error) = NSettings_ConfigureMSHtml (the one (int, out error) entry),
// achs(configured directory) = NSettings_ExpandEnvironmentString. The licence installers of the public API
// (ImageGlue7 XSettings) reach this class through AppEnvironment and LicenseSettings: InstallLicense ->
// RequireFeatureStrict -> CheckFeature(key, false), InstallSystemLicense -> RequireFeatureChecked ->
// CheckFeature(key, true), InstallTrialLicense -> RequireFeatureByName -> CheckFeatureByName(key), Register ->
// ResetLicense -> Reset(): NSettings_InstallLicense(license, allUsers) (the system licence is the all-users
// one), NSettings_InstallTrialLicense(license) and NSettings_Register, as the older NSettings wraps them. The
// engine decides; nothing here accepts a key by itself.
internal static partial class ImageGlueSettings
{
    public static string GetLicense()
    {
        if (Product.Uses32Bit) return NativeMethods.NSettings_get_License2(NativeHandleHolder.GetHandle());
        else return NativeMethods.NSettings_get_License(NativeHandleHolder.GetHandle());
    }

    public static string GetLicensee()
    {
        if (Product.Uses32Bit) return NativeMethods.NSettings_get_Licensee2(NativeHandleHolder.GetHandle());
        else return NativeMethods.NSettings_get_Licensee(NativeHandleHolder.GetHandle());
    }

    public static int GetLicenseType()
    {
        if (Product.Uses32Bit) return NativeMethods.NSettings_get_LicenseType(NativeHandleHolder.GetHandle());
        else return NativeMethods.NSettings_get_LicenseType2(NativeHandleHolder.GetHandle());
    }

    public static bool GetLogErrors()
    {
        if (Product.Uses32Bit) return NativeMethods.NSettings_get_LogErrors2(NativeHandleHolder.GetHandle());
        else return NativeMethods.NSettings_get_LogErrors(NativeHandleHolder.GetHandle());
    }

    public static void SetLogErrors(bool value)
    {
        ErrorThrower.Default();
        if (Product.Uses32Bit) NativeMethods.NSettings_put_LogErrors2(NativeHandleHolder.GetHandle(), value);
        else NativeMethods.NSettings_put_LogErrors(NativeHandleHolder.GetHandle(), value);
    }

    public static string GetTrialKey()
    {
        if (Product.Uses32Bit) return NativeMethods.NSettings_get_Key2(NativeHandleHolder.GetHandle());
        else return NativeMethods.NSettings_get_Key(NativeHandleHolder.GetHandle());
    }

    public static string GetTempDirectory()
    {
        if (Product.Uses32Bit) return NativeMethods.NSettings_get_TempDir2(NativeHandleHolder.GetHandle());
        else return NativeMethods.NSettings_get_TempDir(NativeHandleHolder.GetHandle());
    }

    public static bool IsProcessLicensed()
    {
        if (Product.Uses32Bit) return NativeMethods.NSettings_get_LicenseValid2(NativeHandleHolder.GetHandle());
        else return NativeMethods.NSettings_get_LicenseValid(NativeHandleHolder.GetHandle());
    }

    public static string GetPrefString(string name)
    {
        if (Product.Uses32Bit) return NativeMethods.NSettings_GetPrefString(NativeHandleHolder.GetHandle(), name, (nint)0);
        else return NativeMethods.NSettings_GetPrefString2(NativeHandleHolder.GetHandle(), name, (nint)0);
    }

    public static int GetPrefInt(string name)
    {
        if (Product.Uses32Bit) return NativeMethods.NSettings_GetPrefInt(NativeHandleHolder.GetHandle(), name, (nint)0);
        else return NativeMethods.NSettings_GetPrefInt2(NativeHandleHolder.GetHandle(), name, (nint)0);
    }

    public static string RemoveValue(string name)
    {
        ErrorThrower.Default();
        if (Product.Uses32Bit) return NativeMethods.NSettings_DeletePref(NativeHandleHolder.GetHandle(), name);
        else return NativeMethods.NSettings_DeletePref2(NativeHandleHolder.GetHandle(), name);
    }

    public static int ReadResource(string container, string name, byte[] buffer, int length)
    {
        if (Product.Uses32Bit) return NativeMethods.NSettings_GetEmbeddedFile2(NativeHandleHolder.GetHandle(), container, name, buffer, length);
        else return NativeMethods.NSettings_GetEmbeddedFile(NativeHandleHolder.GetHandle(), container, name, buffer, length);
    }

    public static bool achl(string path, ref string reason)
    {
        if (Product.Uses32Bit) return NativeMethods.NSettings_FileSignatureOK2(NativeHandleHolder.GetHandle(), path, out reason);
        else return NativeMethods.NSettings_FileSignatureOK(NativeHandleHolder.GetHandle(), path, out reason);
    }

    public static int achp(int mode, out string error)
    {
        if (Product.Uses32Bit) return NativeMethods.NSettings_ConfigureMSHtml(NativeHandleHolder.GetHandle(), mode, out error);
        else return NativeMethods.NSettings_ConfigureMSHtml2(NativeHandleHolder.GetHandle(), mode, out error);
    }

    public static string achs(string value)
    {
        if (Product.Uses32Bit) return NativeMethods.NSettings_ExpandEnvironmentString(NativeHandleHolder.GetHandle(), value);
        else return NativeMethods.NSettings_ExpandEnvironmentString2(NativeHandleHolder.GetHandle(), value);
    }

    public static bool CheckFeature(string license, bool allUsers)
    {
        if (Product.Uses32Bit) return NativeMethods.NSettings_InstallLicense(NativeHandleHolder.GetHandle(), license, allUsers);
        else return NativeMethods.NSettings_InstallLicense2(NativeHandleHolder.GetHandle(), license, allUsers);
    }

    public static bool CheckFeatureByName(string license)
    {
        if (Product.Uses32Bit) return NativeMethods.NSettings_InstallTrialLicense(NativeHandleHolder.GetHandle(), license);
        else return NativeMethods.NSettings_InstallTrialLicense2(NativeHandleHolder.GetHandle(), license);
    }

    public static int Reset()
    {
        if (Product.Uses32Bit) return NativeMethods.NSettings_Register2(NativeHandleHolder.GetHandle());
        else return NativeMethods.NSettings_Register(NativeHandleHolder.GetHandle());
    }

    public static string achg(string name) { return GetPrefString(name); }
    public static string GetString(string name) { return GetPrefString(name); }
    public static string GetValue(string name) { return GetPrefString(name); }
    public static string GetStringSetting(string name) { return GetPrefString(name); }
    public static int GetInt(string name) { return GetPrefInt(name); }
    public static int GetInt32(string name) { return GetPrefInt(name); }
    public static int GetInteger(string name) { return GetPrefInt(name); }
    public static int GetOption(string name) { return GetPrefInt(name); }
    public static int GetSetting(string name) { return GetPrefInt(name); }
}
