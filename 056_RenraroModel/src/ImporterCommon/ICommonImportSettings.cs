/*
 * Settings shared by importers: the command timeout and how to handle new items, empty cells,
 * unknown or ambiguous selectable values, multi-values, validation violations, binaries that
 * cannot be retrieved, binaries that already exist, and reading existing selectable values. Every
 * member is read-only. The handling types come from ImporterStandardItems through the using
 * directive above.
 */
using Renraro.Model.ImporterStandardItems;

namespace Renraro.Model.ImporterCommon
{
    public interface ICommonImportSettings
    {
        int CommandTimeout { get; }
        NewItemHandling NewItemHandling { get; }
        EmptyCellHandling EmptyCellHandling { get; }
        UnknownSelectableValueHandling UnknownSelectableValueHandling { get; }
        AmbiguousSelectableValueHandling AmbiguousSelectableValueHandling { get; }
        MultiValueHandling MultiValueHandling { get; }
        ValidationViolationHandling ValidationViolationHandling { get; }
        BinaryCantRetrieveHandling BinaryCantRetrieveHandling { get; }
        AlreadyExistingBinariesHandling AlreadyExistingBinariesHandling { get; }
        ReadExistingSelectableValuesHandling ReadExistingSelectableValuesHandling { get; }

        /// <summary>
        /// Only read by datatable streamer invoking replace base behaviour.
        /// </summary>
        string BaseFeatureName { get; }
    }
}
