/*
 * Callback for logging a message at a level, optionally tagged with an import key and a cell.
 */
using Renraro.Model.ImporterCommon;

namespace Renraro.ImporterCommon
{
    public delegate void AddToLogMessageDelegate(LogLevel logLevel, string message, CommonImportKey key = null, Cell cell = null);
}
