namespace Renraro.Model.ImporterStandardItems
{
	/// <summary>
	/// A column of an import preview, named by its header.
	/// </summary>
	public class ImportDataTablePreviewColumn
	{
		public string Name { get; }
		public int ColumnNo { get; }

		public ImportDataTablePreviewColumn(string name, int columnNo)
		{
			Name = name;
			ColumnNo = columnNo;
		}
	}
}
