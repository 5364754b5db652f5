/*
 * Writes a DataTable as an .xlsx workbook into a new in-memory stream; a null table gives null
 * rather than an empty stream.
 */
using System.Data;
using System.IO;

namespace Renraro.ExporterCommon
{
	public static class ExcelUtil
	{
		public static Stream DataTableToExcelStream(DataTable dataTable)
		{
			if (dataTable != null)
			{
				MemoryStream resultStream = new MemoryStream();
				Renraro.IO.PExcel2.Export(
					resultStream,
					dataTable,
					"",
					"",
					null,
					".xlsx");
				return resultStream;
			}
			else
			{
				return null;
			}
		}
	}
}
