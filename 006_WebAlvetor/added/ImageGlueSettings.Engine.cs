using WebAlvetor.IG.Internal;

internal static partial class ImageGlueSettings
{
    public static void ShutdownEngine(nint settings, bool flag)
    {
        ErrorThrower.Default();
        // NSettings_AddRefCoreEngine is the 32-bit import, AddRefCoreEngine2 the 64-bit one.
        if (Product.Uses32Bit) NativeMethods.NSettings_AddRefCoreEngine(settings, flag);
        else NativeMethods.NSettings_AddRefCoreEngine2(settings, flag);
    }
}
