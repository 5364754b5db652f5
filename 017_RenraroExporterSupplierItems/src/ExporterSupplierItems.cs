/*
 * Entry points that turn a PTable into an Excel stream, a zipped stream of binaries, or both. Each
 * hands the table and asset building to SupplierItemsPTableToDataTable and the workbook writing to
 * ExcelUtil. Two methods fill both out streams from one call, and the others return a single
 * stream.
 */
using System.IO;
using System.Globalization;
using Pims.Api;
using Renraro.ExporterCommon;
using Renraro.PTableImporterExporterCommon;
using Renraro.Lib.Utility;
using Pims;

namespace Renraro.ExporterSupplierItems
{
    /* Export SupplierItems repository */
    public static class ExporterSupplierItems
    {
        /// <summary>
        /// The only entry taking the IPTable interface and an ExportKind; note the callee takes
        /// exportKind before cultureInfo, the reverse of this signature.
        /// </summary>
        public static void ExportPTable(ISesInfo sesInfo, IPTable pTable, CultureInfo cultureInfo, ExportKind exportKind,
            out Stream excelStream, out Stream zippedBinariesStream)
        {
            SupplierItemsPTableToDataTable.ExportPTable(sesInfo, pTable, exportKind, cultureInfo, out var dataTable, 
                out zippedBinariesStream);
            excelStream = ExcelUtil.DataTableToExcelStream(dataTable);
        }

        public static void ExportPTableToExcelAndZippedBinariesStreams(ISesInfo sesInfo, PTable pTable, CultureInfo cultureInfo,
            out Stream excelStream, out Stream zippedBinariesStream)
        {
            SupplierItemsPTableToDataTable.ExportPTableToDataTableAndAssets(sesInfo, pTable, cultureInfo, 
                out var dataTable, out zippedBinariesStream);
            excelStream = ExcelUtil.DataTableToExcelStream(dataTable);
        }

        /// <summary>
        /// Excel only; needing the zip as well through ExportPTableToZippedStream makes a second,
        /// separate call, whereas ExportPTableToExcelAndZippedBinariesStreams gets both from one.
        /// </summary>
        public static Stream ExportPTableToExcelStream(ISesInfo sesInfo, PTable pTable, CultureInfo cultureInfo)
        {
            return ExcelUtil.DataTableToExcelStream(
                    SupplierItemsPTableToDataTable.ExportPTableToDataTable(sesInfo, pTable, cultureInfo));
        }

        public static Stream ExportPTableToZippedStream(ISesInfo sesInfo, PTable pTable, CultureInfo cultureInfo)
        {
            return SupplierItemsPTableToDataTable.ExportAssetsToZippedStream(sesInfo, pTable, cultureInfo);
        }
    }
}
