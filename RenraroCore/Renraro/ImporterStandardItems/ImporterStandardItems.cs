using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Pims;
using Renraro.ImporterStandardItems.Statistics;
using Renraro.Model.ImporterStandardItems;

namespace Renraro.ImporterStandardItems
{
    /// <summary>Imports standard items from a workbook (and an assets zip): see ExcelItemUpdater.</summary>
    public static class ImporterStandardItems
    {
        public static Task<ImporterStandardItemsResult> ImportFromExcelFileWithBinaries(ISesInfo sesInfo, Stream excelStream, Stream assetStream,
            ImportStandardItemsSettings settings, Invoker invoker, CancellationToken token, string context = null, int? jobId = null)
        {
            var updater = new ExcelItemUpdater(sesInfo, settings.BaseFeatureName, sesInfo.CommonUserInfo?.DataLanguage)
            {
                NewItemHandling = settings.NewItemHandling,
                EmptyCellHandling = settings.EmptyCellHandling,
                MultiValueHandling = settings.MultiValueHandling,
                WriteChanges = settings.OperatingMode == OperatingMode.Normal
            };
            updater.Import(excelStream, assetStream, settings.KeyColumnName?.Name, settings.HeaderRow, settings.FirstDataRow, token);
            return Task.FromResult(new ImporterStandardItemsResult(updater.ItemsInserted, updater.ItemsUpdated, updater.BinariesUploaded, updater.Warnings.Count));
        }
    }
}
