/*
 * Fallback formats used by ExportStandardItemsSettings when a constructor argument is null.
 */
using Renraro.Model;

namespace Renraro.ExporterStandardItems
{
	public static class StandardItemsExportDefaults
	{
		public static ImportDateFormat DateFormat = ImportDateFormat.IsoUtcSpace;
		
		public static NumberFormatParams NumberFormat = new NumberFormatParams(".", ",");
	}
}
