/*
 * Final statistics entry of an import run, always tagged Completed. It keeps the operating mode,
 * the whole run's duration, the importer result, any caught exception and the phase that failed.
 * Its log text chooses between a failure and a success message depending on whether an exception
 * is present, then words that message by operating mode.
 */
using System;
using Renraro.Model.ImporterStandardItems;

namespace Renraro.ImporterCommon.Statistics
{
    public class CompletedEntry : BaseStatEntry
    {
        public readonly OperatingMode OperatingMode;
        /// <summary>
        /// Duration of the whole run; it is separate from the timeSpan handed to the base entry.
        /// </summary>
        public readonly TimeSpan EntireDuration;
        public readonly ICommonImporterResult ImporterResult;
        public readonly Exception ExceptionCaught;
        /// <summary>
        /// Nullable; when it is null, string.Format prints it as empty text inside the failure
        /// message.
        /// </summary>
        public readonly ImportPhase? FailedImportPhase;
        
        public CompletedEntry(DateTime started, TimeSpan timeSpan, TimeSpan entireDuration, OperatingMode operatingMode, ICommonImporterResult importerResult, Exception exceptionCaught, ImportPhase? failedImportPhase)
            : base(ImportPhase.Completed, started, timeSpan)
        {
            OperatingMode = operatingMode;
            EntireDuration = entireDuration;
            ImporterResult = importerResult;
            FailedImportPhase = failedImportPhase;
            ExceptionCaught = exceptionCaught;
        }

        public override string ToLogInfoString()
        {
            // The branch depends only on the exception: a run that has both a result and an
            // exception still reports failure.
            if (ExceptionCaught != null)
            {
                return getImportFailedMessage();
            }
            else
            {
                return getImportCompletedSuccesfullyMessage();
            }
        }

        private string getImportFailedMessage()
        {
            string retval;
            // ExceptionCaught is non-null here, because ToLogInfoString calls this method only in
            // that case.
            switch (OperatingMode)
            {
                case OperatingMode.ImportData:
                    retval = string.Format("Import failed after {0} in phase '{1}' with an exception: '{2}'", outputTimeSpan(EntireDuration), FailedImportPhase, ExceptionCaught.Message);
                    break;
                case OperatingMode.QuickValidation:
                    retval = string.Format("Quick validate failed after {0} in phase '{1}' with an exception: '{2}'", outputTimeSpan(EntireDuration), FailedImportPhase, ExceptionCaught.Message);
                    break;
                case OperatingMode.FullValidation:
                // InitialImportFullValidation uses the same wording as FullValidation.
                case OperatingMode.InitialImportFullValidation:
                    retval = string.Format("Full validate failed after {0} in phase '{1}' with an exception: '{2}'", outputTimeSpan(EntireDuration), FailedImportPhase, ExceptionCaught.Message);
                    break;
                default:
                    // Any other mode makes ToLogInfoString throw instead of returning text.
                    throw new Exception(string.Format("Unknown {0} '{1}'", nameof(OperatingMode), OperatingMode));
            }
            return retval;
        }

        private string getImportCompletedSuccesfullyMessage()
        {
            string retval;
            // In ImportData and the full-validation modes, ToDisplayString is called on
            // ImporterResult, so a success entry in those modes needs a non-null result.
            switch (OperatingMode)
            {
                case OperatingMode.ImportData:
                    retval = "Import successfully completed in: " + outputTimeSpan(EntireDuration) + " - " + ImporterResult.ToDisplayString();
                    break;
                case OperatingMode.QuickValidation:
                    // Quick validation never reads ImporterResult, so the result may be null here.
                    retval = "Quick validate successfully completed in: " + outputTimeSpan(EntireDuration);
                    break;
                case OperatingMode.FullValidation:
                case OperatingMode.InitialImportFullValidation:
                    retval = "Full validate successfully completed in: " + outputTimeSpan(EntireDuration) + " - " + ImporterResult.ToDisplayString();
                    break;
                default:
                    throw new Exception(string.Format("Unknown {0} '{1}'", nameof(OperatingMode), OperatingMode));
            }
            return retval;
        }
    }
}
