/*
 * Severity levels spaced by 10, so they order numerically from Debug to Error.
 */
namespace Renraro.ImporterCommon
{
    public enum LogLevel
    {
        Debug = 10,

        Info = 20,

        Warning = 30,

        Error = 40
    }
}
