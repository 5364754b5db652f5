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
    /// the settings' culture (its two-letter name as data language): see ExcelItemUpdater.
    /// </summary>
    public static class ImporterSupplierItems
    {
        public static Task ImportFromExcelFileWithBinaries(ISesInfo sesInfo, Stream excelStream, Stream assetStream, ImportSupplierItemsSettings settings, Invoker invoker)
        {
            var updater = new ExcelItemUpdater(sesInfo, settings.BaseFeatureName, settings.Culture?.TwoLetterISOLanguageName.ToUpperInvariant());
            updater.Import(excelStream, assetStream, null, 1, 2, CancellationToken.None);
            return Task.CompletedTask;
        }
    }
}
