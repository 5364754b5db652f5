/// <summary>
/// CreateRuntime returns a new cmo instance, and LogMessage passes its argument to
/// TempFileCleaner.DeleteTempPath.
/// </summary>
internal static class RuntimeBootstrap
{
    public static cmo CreateRuntime()
    {
        return new dje_zLKZDVAQS7229ASC86LQLDSRARHR6XW8HTN25PFUL83X76H2_ejd();
    }
    public static void LogMessage(string stackFilter)
    {
        TempFileCleaner.DeleteTempPath(stackFilter);
    }
}
