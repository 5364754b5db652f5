using System.Data;
using System.IO;

namespace Renraro.ExporterCommon
{
	public static class ExcelUtil
	{
		/// <summary>
		/// Returns null for a null table; otherwise the caller owns the returned stream.
		/// </summary>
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
				// The stream is returned as written, so callers may need to reset Position before
				// reading.
				return resultStream;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// The worksheet column name of a 1-based column number: 1 gives A, 27 gives AA.
		/// </summary>
		public static string GetExcelColumnName(int columnNo)
		{
			string name = "";
			while (columnNo > 0)
			{
				int rest = (columnNo - 1) % 26;
				name = (char)('A' + rest) + name;
				columnNo = (columnNo - 1) / 26;
			}
			return name;
		}
	}
}
