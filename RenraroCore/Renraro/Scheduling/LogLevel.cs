namespace Renraro.Scheduling
{
    /// <summary>
    /// Level of a scheduler log entry; entries below the master level are not written to the
    /// database. The numbered and short names are the same levels.
    /// </summary>
    public enum LogLevel
    {
        Debug = 0,
        Verbose10 = 10,
        Verbose = 10,
        Info20 = 20,
        Info = 20,
        Information = 20,
        Warning30 = 30,
        Warning = 30,
        Warn = 30,
        Error40 = 40,
        Error = 40,
    }
}
