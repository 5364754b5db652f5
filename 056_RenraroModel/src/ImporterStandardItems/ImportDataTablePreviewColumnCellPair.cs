namespace Renraro.Model.ImporterStandardItems
{
	/// <summary>
	/// Simple container for a column and cell pair.
	/// </summary>
	public class ImportDataTablePreviewColumnCellPair
	{
		/// <summary>
		/// The column part of the pair.
		/// </summary>
		public ImportDataTablePreviewColumn Column { get; }
		/// <summary>
		/// The cell part of the pair.
		/// </summary>
		public ImportDataTablePreviewCell Cell { get; }

		/// <summary>
		/// Constructs a new column and cell pair.
		/// </summary>
		/// <param name="column">Column that the cell is in.</param>
		/// <param name="cell">Cell that is in the column provided as the first argument.</param>
		public ImportDataTablePreviewColumnCellPair(ImportDataTablePreviewColumn column, ImportDataTablePreviewCell cell)
		{
			// Both parts are stored as given, including null.
			Column = column;
			Cell = cell;
		}
	}
}
