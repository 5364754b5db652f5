// The localized messages of VisionClient (AppCommon.LOC).
internal static class AppCommon
{
    internal static string LOC(string key)
    {
        return "[" + key + "]";
    }
}
