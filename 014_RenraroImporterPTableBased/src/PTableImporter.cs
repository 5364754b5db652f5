/*
 * Entry points for importing supplier items from an Excel stream or from an already built
 * DataTable, each optionally with a zip stream of binaries. Each public method creates a fresh
 * statistics object, returns it through its out parameter and passes it down the private path. The
 * Excel path converts the first sheet with ExcelToDataTable and records column and row counts
 * before joining the DataTable path. That path wraps the zip in a BinaryContainer and hands
 * everything to DataTableToPTable.ImportDataTable.
 */
using Renraro.Model.SupplierPortal;
using Pims;
using System;
using System.IO;
using Renraro.ImporterPTableBased.SupplierImportStatistics;

namespace Renraro.ImporterPTableBased
{
    public static class PTableImporter
    {
        public static ImportResult ImportFromExcelFileWithBinaries(ISesInfo sesInfo, Stream excelFileStream, Stream zippedBinariesFileStream, SupplierItemStatus wantedNewItemStatus, MandatoryValuesHandling mandatoryValuesHandling, System.Globalization.CultureInfo cultureInfo, out ImporterSupplierItemsStatistics statistics)
        {
            statistics = new ImporterSupplierItemsStatistics();
            return importFromExcelFileWithBinaries(sesInfo, excelFileStream, zippedBinariesFileStream, wantedNewItemStatus, mandatoryValuesHandling, cultureInfo, statistics);
        }

        private static ImportResult importFromExcelFileWithBinaries(ISesInfo sesInfo, Stream excelFileStream, Stream zippedBinariesFileStream, SupplierItemStatus wantedNewItemStatus, MandatoryValuesHandling mandatoryValuesHandling, System.Globalization.CultureInfo cultureInfo, ImporterSupplierItemsStatistics statistics)
        {
            System.Data.DataTable dataTable = ExcelToDataTable.LoadDataTableFromStream(excelFileStream);

            // Counts are taken after conversion, so the header row and any all-empty rows dropped
            // by ExcelToDataTable are not counted.
            statistics.CheckPoint_LoadAndConvertExcelToDataTable(dataTable.Columns.Count, dataTable.Rows.Count);
            return importDataTableWithBinaries(sesInfo, dataTable, zippedBinariesFileStream, wantedNewItemStatus, mandatoryValuesHandling, cultureInfo, statistics);
        }

        /// <summary>
        /// Skips Excel conversion, so the LoadAndConvert checkpoint is not recorded on this path.
        /// </summary>
        public static ImportResult ImportDataTableWithBinaries(ISesInfo sesInfo, System.Data.DataTable dataTable, Stream zippedBinariesFileStream, SupplierItemStatus wantedNewItemStatus, MandatoryValuesHandling mandatoryValuesHandling, System.Globalization.CultureInfo cultureInfo, out ImporterSupplierItemsStatistics statistics)
        {
            statistics = new ImporterSupplierItemsStatistics();
            return importDataTableWithBinaries(sesInfo, dataTable, zippedBinariesFileStream, wantedNewItemStatus, mandatoryValuesHandling, cultureInfo, statistics);
        }

        private static ImportResult importDataTableWithBinaries(ISesInfo sesInfo, System.Data.DataTable dataTable, Stream zippedBinariesFileStream, SupplierItemStatus wantedNewItemStatus, MandatoryValuesHandling mandatoryValuesHandling, System.Globalization.CultureInfo cultureInfo, ImporterSupplierItemsStatistics statistics)
        {
            // Without a zip stream no container is created, and null is passed on to
            // ImportDataTable.
            BinaryContainer binaryContainer = (zippedBinariesFileStream != null) ? BinaryContainer.CreateBinaryContainer(zippedBinariesFileStream, statistics) : null;
            return DataTableToPTable.ImportDataTable(sesInfo, dataTable, binaryContainer, wantedNewItemStatus, mandatoryValuesHandling, cultureInfo, statistics);
        }
    }
}
