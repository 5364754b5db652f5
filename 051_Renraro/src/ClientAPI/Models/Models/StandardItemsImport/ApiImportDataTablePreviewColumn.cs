namespace Renraro.ClientAPI.Models.Models.StandardItemsImport
{
	/// <summary>
	/// A column from the Preview of the imported data table
	/// </summary>
	public class ApiImportDataTablePreviewColumn
	{
		/// <summary>
		/// Construct a new ApiImportDataTablePreviewColumn
		/// </summary>
		public ApiImportDataTablePreviewColumn() { }

		/// <summary>
		/// Column name
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Column display name
		/// </summary>
		public string DisplayName { get; set; }
	}
}
