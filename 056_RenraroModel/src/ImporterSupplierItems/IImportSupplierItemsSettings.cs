/*
 * Supplier item import settings on top of the common ones: the status wanted for new items,
 * handling of mandatory values and locked items, and the culture used to read data.
 */
using Renraro.Model.ImporterCommon;
using Renraro.Model.SupplierPortal;
using System.Globalization;

namespace Renraro.Model.ImporterSupplierItems
{
    public interface IImportSupplierItemsSettings : ICommonImportSettings
    {
        SupplierItemStatus WantedNewItemStatus { get; }
        MandatoryValuesHandling MandatoryValuesHandling { get; }
        LockedItemHandling LockedItemHandling { get; }
        CultureInfo DataCulture { get; }
    }
}
