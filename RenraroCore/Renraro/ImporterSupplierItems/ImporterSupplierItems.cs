using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Pims;
using Renraro.ImporterStandardItems;
using Invoker = Renraro.Import.Invoker;

namespace Renraro.ImporterSupplierItems
{
    /// <summary>
    /// Imports supplier items from a workbook (first column: the item key) and an assets zip, in
    /// the settings' culture (its two-letter name as data language), keyed by the supplier key
    /// feature; new items belong to the organization the supplier-identifier column names: see
    /// ExcelItemUpdater.
    /// </summary>
    public static class ImporterSupplierItems
    {
        public static Task ImportFromExcelFileWithBinaries(ISesInfo sesInfo, Stream excelStream, Stream assetStream, ImportSupplierItemsSettings settings, Invoker invoker)
        {
            var updater = new ExcelItemUpdater(sesInfo, settings.BaseFeatureName, settings.Culture?.TwoLetterISOLanguageName.ToUpperInvariant(), Pims.Api.Repository.SupplierItems);
            // The key is the supplier key feature of the base feature exposed to the supplier portal.
            Pims.Dal.ICFeature baseFeature = sesInfo.Cache.Features.GetCFeatureByNameOrId(settings.BaseFeatureName);
            int? keyFeatureId = baseFeature == null ? null : sesInfo.Cache.SupplierPortalExposedBaseFeatures?.GetByBaseFeatureId(baseFeature.ID)?.KeyFeatureId;
            string keyColumnName = keyFeatureId.HasValue ? sesInfo.Cache.Features.GetByID(keyFeatureId.Value)?.Name : null;
            updater.Import(excelStream, assetStream, keyColumnName, 1, 2, CancellationToken.None);
            return Task.CompletedTask;
        }
    }
}
