/*
 * Holds the date and number formats the export uses, and replaces any omitted constructor argument
 * with the shared defaults.
 */
using Renraro.Model;

namespace Renraro.ExporterStandardItems
{
	public class ExportStandardItemsSettings : IExportStandardItemsSettings
	{
		public ImportDateFormat DateFormat { get; }
		
		public NumberFormatParams NumberFormat { get; }

		public ExportStandardItemsSettings(ImportDateFormat? dateFormat = null, NumberFormatParams numberFormat = null)
		{
			// Null means not given, and the default is read when the object is constructed.
			DateFormat = dateFormat ?? StandardItemsExportDefaults.DateFormat;
			NumberFormat = numberFormat ?? StandardItemsExportDefaults.NumberFormat;
		}
	}
}
