using WebAlvetor.IG.Internal;

// Restored for the build: ShutdownEngine(settings, flag), which NativeHandleHolder.ReleaseCore calls on the engine
// handle when the last reference goes, right before FinalizeEngine(mode, settings) on the same handle. Judgement:
// NSettings_AddRefCoreEngine(settings, flag), because it is the one engine-lifecycle entry point this class declares
// and nothing wraps, and the one unwrapped entry of that parameter list (handle, bool) (the other, put_LogErrors, is
// SetLogErrors); the 030 copy (LicenseBridge.cs) declares it beside Initialize/FinalizeCoreEngine, unwrapped too, so
// no copy shows the call. Its second parameter is named addRef in both copies while the caller passes true at
// shutdown: the flag is passed through as given. The result is not read (the caller has no use for it).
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
