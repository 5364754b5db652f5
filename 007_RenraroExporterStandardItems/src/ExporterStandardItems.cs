/*
 * Static entry points that turn a standard-items PTable into a DataTable, or into an Excel stream
 * built from that same DataTable.
 */
using System.Data;
using System.IO;
using Pims;
using Pims.Api;
using Renraro.ExporterCommon;

namespace Renraro.ExporterStandardItems
{
	public class ExporterStandardItems
	{
		public static Stream ExportPTableToExcelStream(ISesInfo sesInfo, PTable pTable, 
			IExportStandardItemsSettings settings)
		{
			return ExcelUtil.DataTableToExcelStream(ExportPTableToDataTable(sesInfo, pTable, settings));
		}
		
		public static DataTable ExportPTableToDataTable(ISesInfo sesInfo, PTable pTable, 
			IExportStandardItemsSettings settings)
		{
			// A new converter is created for each call because it keeps per-export state across
			// its steps.
			StandardItemsPTableToDataTable exporterStandardItems = 
				new StandardItemsPTableToDataTable(sesInfo, settings);
				
			return exporterStandardItems.ExportPTableToDataTable(pTable);
		}
	}
}
