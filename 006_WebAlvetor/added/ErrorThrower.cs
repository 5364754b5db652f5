// Restored for the build: missing from every copy. Every native wrapper calls Default() before it enters the
// engine, to raise an error the engine left pending; the stand-in engine (stubs/ImageGlueNative) leaves none.
internal static class ErrorThrower
{
    public static void Default()
    {
    }
}
