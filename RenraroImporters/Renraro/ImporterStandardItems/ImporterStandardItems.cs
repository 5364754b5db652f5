using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Pims;
using Pims.Api;
using Renraro.CommonImportExport;
using Renraro.ImporterCommon;
using Renraro.ImporterStandardItems.Statistics;
using Renraro.Model.ImporterStandardItems;

namespace Renraro.ImporterStandardItems
{
    /// <summary>Imports standard items from a workbook (and an assets zip) by the settings' key column: see StagedItemsImporter.</summary>
    public static class ImporterStandardItems
    {
        public static Task<ImporterStandardItemsResult> ImportFromExcelFileWithBinaries(ISesInfo sesInfo, Stream excelStream, Stream assetStream,
            ImportStandardItemsSettings settings, Invoker invoker, CancellationToken token, string context = null, int? jobId = null)
        {
            var importer = new StagedItemsImporter(ImportKind.Standard, sesInfo, settings, new StandardItemsTypesConverter(settings.DateFormat, settings.NumberFormat),
                Repository.StandardItems, settings.OperatingMode, sesInfo.CommonUserInfo?.DataLanguage, invoker, token);
            importer.Import(excelStream, assetStream, settings.KeyColumnName?.Name, settings.HeaderRow, settings.FirstDataRow, settings.Mappings);
            return Task.FromResult(new ImporterStandardItemsResult(importer.ItemsInserted, importer.ItemsUpdated, importer.BinariesUploaded, importer.Warnings));
        }
    }
}
