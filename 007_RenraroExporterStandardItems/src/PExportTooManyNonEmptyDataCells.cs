namespace Renraro.ExporterStandardItems
{
	/// <summary>
	/// Too many datacells with contents
	/// </summary>
	public class PExportTooManyNonEmptyDataCells : PExportBaseException
	{
		/// <summary>
		/// Thrown when the count of non-null cells exceeds the StandardItems import limit, so an
		/// export that could not be imported again is refused.
		/// </summary>
		public PExportTooManyNonEmptyDataCells(string message) : base(message)
		{
		}
	}
}
