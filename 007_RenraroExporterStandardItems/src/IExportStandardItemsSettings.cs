/*
 * Date and number formats the export uses for textual values.
 */
using Renraro.Model;

namespace Renraro.ExporterStandardItems
{
	public interface IExportStandardItemsSettings
	{
		ImportDateFormat DateFormat { get; }
		
		#region "NumberFormat"
		
		NumberFormatParams NumberFormat { get; }
		
		#endregion
	}
}
