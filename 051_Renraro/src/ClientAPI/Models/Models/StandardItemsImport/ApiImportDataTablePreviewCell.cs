namespace Renraro.ClientAPI.Models.Models.StandardItemsImport
{
	/// <summary>
	/// A cell from the Preview of the imported data table
	/// </summary>
	public class ApiImportDataTablePreviewCell
	{
		/// <summary>
		/// Construct a new ApiImportDataTablePreviewCell
		/// </summary>
		public ApiImportDataTablePreviewCell() { }

		/// <summary>
		/// The value
		/// </summary>
		public object Value { get; set; }

		/// <summary>
		/// The display value
		/// </summary>
		public string DisplayValue { get; set; }
	}
}
