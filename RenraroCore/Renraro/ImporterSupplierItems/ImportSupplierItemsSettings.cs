using System.Globalization;
using Renraro.Model.ImporterSupplierItems;
using Renraro.Model.SupplierPortal;

namespace Renraro.ImporterSupplierItems
{
    /// <summary>How supplier items are imported.</summary>
    public class ImportSupplierItemsSettings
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
    }
}
