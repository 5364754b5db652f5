using System;
using WebAlvetor.IG.Internal;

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
        if (Product.Uses32Bit) return NativeMethods.NSettings_GetPrefString(NativeHandleHolder.GetHandle(), name, 0);
        else return NativeMethods.NSettings_GetPrefString2(NativeHandleHolder.GetHandle(), name, 0);
    }

    public static int GetPrefInt(string name)
    {
        if (Product.Uses32Bit) return NativeMethods.NSettings_GetPrefInt(NativeHandleHolder.GetHandle(), name, 0);
        else return NativeMethods.NSettings_GetPrefInt2(NativeHandleHolder.GetHandle(), name, 0);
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

    public static int ConfigureMSHtml(int mode, out string error)
    {
        if (Product.Uses32Bit) return NativeMethods.NSettings_ConfigureMSHtml(NativeHandleHolder.GetHandle(), mode, out error);
        else return NativeMethods.NSettings_ConfigureMSHtml2(NativeHandleHolder.GetHandle(), mode, out error);
    }

    public static string ExpandEnvironmentString(string value)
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

    public static string GetString(string name) { return GetPrefString(name); }
    public static string GetValue(string name) { return GetPrefString(name); }
    public static string GetStringSetting(string name) { return GetPrefString(name); }
    public static int GetInt(string name) { return GetPrefInt(name); }
    public static int GetInt32(string name) { return GetPrefInt(name); }
    public static int GetInteger(string name) { return GetPrefInt(name); }
    public static int GetOption(string name) { return GetPrefInt(name); }
    public static int GetSetting(string name) { return GetPrefInt(name); }
}
