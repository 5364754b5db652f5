using WebAlvetor.IG.Internal;

// Restored for the build: the preference writer this class calls as SetPrefString(name, value) (SetSettingValue, whose
// getter GetSettingValueAlt reads the same id back) and its callers as SetValue (ConfigurationStore remembers its file)
// and SetStringSetting (LicenseSettings.SetOwnerName/SetSupportEmail). No copy declares a setter entry point, and the
// older copy calls the same missing setter (030 LicenseBridge.SetRegisteredKey -> SetPrefString(name, key)). Judgement:
// the string-valued overload of NSettings_GetPrefString (the same export as the reader, "the string form passes text"),
// which no reader uses in either copy (every read passes no value, nint.Zero), so a given value is the write: the
// engine's get-or-set convention, as this library's XSettings.SetProperty writes a given value and only queries on null.
// Alternative: a read with a default value (no caller in either copy reads with a default). The returned text is not
// used. Nothing here checks or accepts a licence; the engine validates what is stored.
internal static partial class ImageGlueSettings
{
    public static void SetPrefString(string name, string value)
    {
        ErrorThrower.Default();
        if (Product.Uses32Bit) NativeMethods.NSettings_GetPrefString(NativeHandleHolder.GetHandle(), name, value);
        else NativeMethods.NSettings_GetPrefString2(NativeHandleHolder.GetHandle(), name, value);
    }

    public static void SetValue(string name, string value) { SetPrefString(name, value); }

    public static void SetStringSetting(string name, string value) { SetPrefString(name, value); }
}
