using System.Collections.Generic;

namespace Renraro.ClientAPI.Models.Models.StandardItemsImport
{
	/// <summary>
	/// A row from the Preview of the imported data table
	/// </summary>
	public class ApiImportDataTablePreviewRow
	{
		/// <summary>
		/// Construct a new ApiImportDataTablePreviewRow
		/// </summary>
		public ApiImportDataTablePreviewRow() { }

		/// <summary>
		/// The cells of the row
		/// </summary>
		public IEnumerable<ApiImportDataTablePreviewCell> Cells { get; set; }
	}
}
