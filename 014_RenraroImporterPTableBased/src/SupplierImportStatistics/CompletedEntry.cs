/*
 * Closes the statistics with the whole import's duration and any exception that ended it, under
 * the Completed phase. ToString builds its text from outputTimeSpan and the exception alone, not
 * from the base text, and every line ends in CRLF.
 */
using System;
using JetBrains.Annotations;
using Renraro.Model;

namespace Renraro.ImporterPTableBased.SupplierImportStatistics
{
    public class CompletedEntry : BaseStatEntry
    {
        public readonly TimeSpan EntireDuration;
        public readonly Exception ExceptionCaught;

        public CompletedEntry(DateTime started, TimeSpan timeSpan, TimeSpan entireDuration, Exception exceptionCaught) :
            base(ImportPhase.Completed, started, timeSpan)
        {
            EntireDuration = entireDuration;
            ExceptionCaught = exceptionCaught;
        }

        [StringFormatMethod("value")]
        public override string ToString()
        {
            // A non-null exception selects the failure report with its message and stack trace.
            // Otherwise only the completion time is written.
            if (ExceptionCaught != null)
            {
                return "Import ran for " + outputTimeSpan(EntireDuration) + " before ending with an exception:\r\n" +
                    ExceptionCaught.Message + "\r\n" +
                    ExceptionCaught.StackTrace + "\r\n";
            }
            return "Import completed in: " + outputTimeSpan(EntireDuration) + "\r\n";
        }
    }
}
