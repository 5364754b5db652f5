using System.Collections.Generic;

namespace Renraro.ClientAPI.Models.Models.StandardItemsImport
{
	/// <summary>
	/// A preview of the imported data table
	/// </summary>
	public class ApiImportDataTablePreview
	{
		/// <summary>
		/// Construct a new ApiImportDataTablePreview
		/// </summary>
		public ApiImportDataTablePreview() { }

		/// <summary>
		/// The number of rows included in the preview
		/// </summary>
		public int PreviewRowCount { get; set; }

		/// <summary>
		/// The total number of rows imported
		/// </summary>
		public int TotalRowCount { get; set; }

		/// <summary>
		/// The columns
		/// </summary>
		public IEnumerable<ApiImportDataTablePreviewColumn> Columns { get; set; }

		/// <summary>
		/// The rows
		/// </summary>
		public IEnumerable<ApiImportDataTablePreviewRow> Rows { get; set; }
	}
}
