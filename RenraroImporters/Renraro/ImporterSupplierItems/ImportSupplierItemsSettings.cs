using System.Globalization;
using Renraro.Model.ImporterCommon;
using Renraro.Model.ImporterStandardItems;
using Renraro.Model.ImporterSupplierItems;
using Renraro.Model.SupplierPortal;

namespace Renraro.ImporterSupplierItems
{
    /// <summary>
    /// The settings of a supplier-items import; as common import settings, what the supplier
    /// import does: rows with new keys make new items, a cell replaces the values (an empty cell
    /// keeps them), values must validate, selectable values must exist (a supplier makes none)
    /// and the files a cell names must be in the assets. CommandTimeout, MandatoryValuesHandling and
    /// LockedItemHandling are kept as the job gives them but not applied: the store knows no mandatory
    /// features, no locked items and no command timeout.
    /// </summary>
    public class ImportSupplierItemsSettings : ICommonImportSettings
    {
        public ImportSupplierItemsSettings(string baseFeatureName, int commandTimeout, SupplierItemStatus wantedNewItemStatus,
            MandatoryValuesHandling mandatoryValuesHandling, LockedItemHandling lockedItemHandling, CultureInfo culture)
        {
            BaseFeatureName = baseFeatureName;
            CommandTimeout = commandTimeout;
            WantedNewItemStatus = wantedNewItemStatus;
            MandatoryValuesHandling = mandatoryValuesHandling;
            LockedItemHandling = lockedItemHandling;
            Culture = culture;
        }

        public string BaseFeatureName { get; }
        public int CommandTimeout { get; }
        public SupplierItemStatus WantedNewItemStatus { get; }
        public MandatoryValuesHandling MandatoryValuesHandling { get; }
        public LockedItemHandling LockedItemHandling { get; }
        public CultureInfo Culture { get; }

        public NewItemHandling NewItemHandling => NewItemHandling.Create;
        public EmptyCellHandling EmptyCellHandling => EmptyCellHandling.Ignore;
        public UnknownSelectableValueHandling UnknownSelectableValueHandling => UnknownSelectableValueHandling.Fail;
        public AmbiguousSelectableValueHandling AmbiguousSelectableValueHandling => AmbiguousSelectableValueHandling.FailImport;
        public MultiValueHandling MultiValueHandling => MultiValueHandling.Overwrite;
        public ValidationViolationHandling ValidationViolationHandling => ValidationViolationHandling.FailWithError;
        public BinaryCantRetrieveHandling BinaryCantRetrieveHandling => BinaryCantRetrieveHandling.ThrowException;
        public AlreadyExistingBinariesHandling AlreadyExistingBinariesHandling => AlreadyExistingBinariesHandling.DoNotUseExistingBinaries;
        public ReadExistingSelectableValuesHandling ReadExistingSelectableValuesHandling => ReadExistingSelectableValuesHandling.ReadAllExistingSelectableValues;
    }
}
