using WebAlvetor.IG.Internal;

// The preference writer: NSettings_GetPrefString with a value given sets it.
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
