/*
 * Turns a PTable into an Excel workbook stream and, when requested, a zip stream of its binary
 * assets. Each public method delegates to PTableToDataTable for the table and the zip, then
 * converts the DataTable to .xlsx in a new MemoryStream. The methods differ only in which outputs
 * they ask for.
 */
using System.Data;
using System.Globalization;
using System.IO;
using Pims;
using Pims.Api;
using Renraro.IO;

namespace Renraro.ExporterSupplierItems
{
    public static class PTableExporter
    {
        public static void ExportPTable(ISesInfo sesInfo, PTable pTable, CultureInfo cultureInfo, ExportKind exportKind, out Stream excelStream, out Stream zippedBinariesStream)
        {
            DataTable dataTable;
            PTableToDataTable.ExportPTable(sesInfo, pTable, exportKind, cultureInfo, out dataTable, out zippedBinariesStream);
            excelStream = dataTableToExcelStream(dataTable);
        }

        public static void ExportPTableToExcelAndZippedBinariesStreams(ISesInfo sesInfo, PTable pTable, CultureInfo cultureInfo, out Stream excelStream, out Stream zippedBinariesStream)
        {
            DataTable dataTable;
            PTableToDataTable.ExportPTableToDataTableAndAssets(sesInfo, pTable, cultureInfo, out dataTable, out zippedBinariesStream);
            excelStream = dataTableToExcelStream(dataTable);
        }

        public static Stream ExportPTableToExcelStream(ISesInfo sesInfo, PTable pTable, CultureInfo cultureInfo)
        {
            var dataTable = PTableToDataTable.ExportPTableToDataTable(sesInfo, pTable, cultureInfo);
            return dataTableToExcelStream(dataTable);
        }

        public static Stream ExportPTableToZippedStream(ISesInfo sesInfo, PTable pTable, CultureInfo cultureInfo)
        {
            return PTableToDataTable.ExportAssetsToZippedStream(sesInfo, pTable, cultureInfo);
        }


        /// <summary>
        /// Returns null when no DataTable was produced, which happens when the export kind leaves
        /// out the table; the Excel output is then null too.
        /// </summary>
        private static Stream dataTableToExcelStream(DataTable dataTable)
        {
            if (dataTable == null)
            {
                return null;
            }

            var excelStream = new MemoryStream();
            // Writes the workbook into the new MemoryStream, which is returned to the caller
            // undisposed.
            PExcel2.Export(excelStream, dataTable, "", "", null, ".xlsx");
            return excelStream;
        }
    }

}
