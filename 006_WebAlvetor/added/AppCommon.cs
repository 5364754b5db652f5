// Restored for the build: VisionClient's localized messages come from AppCommon.LOC(key) ("DetectLabels.BadResult",
// "DetectLabels.ResultCount"); the localization resources are in no copy: each message answers a placeholder that
// names its key, as added/Strings.cs does.
internal static class AppCommon
{
    internal static string LOC(string key)
    {
        return "[" + key + "]";
    }
}
