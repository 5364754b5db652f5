namespace Renraro.ExporterStandardItems
{
	/// <summary>
	/// Export only works on standard-items
	/// </summary>
	public class PExportCanOnlyExportFromStandardItemsRepository : PExportBaseException
	{
		/// <summary>
		/// Thrown when the table being exported comes from any repository other than StandardItems.
		/// </summary>
		public PExportCanOnlyExportFromStandardItemsRepository(string message) : base(message)
		{
		}
	}
}
