using Renraro.Model.ImporterStandardItems;

namespace Renraro.ClientAPI.Models.StandardItemsImport
{
	/// <summary>
	/// Defines how an excel column should be imported
	/// </summary>
	public class ApiImportMapping
	{
		/// <summary>
		/// Header name of the excel column (_Excel.ColumnNameWithoutSheetPrefix)
		/// </summary>
		public string ExcelHeader { get; set; }

		/// <summary>
		/// May be prefixed with Workspace or Command, e.g. "Workspace.BuiltInFeature.Itemtype"
		/// </summary>
		public string FeatureNameOrId { get; set; }

		/// <summary>
		/// Language to import (null/"" or '.InAllLanguages' means no language (use _LanguageSafeAccess for language separated features)
		/// </summary>
		public string Language { get; set; }

		/// <summary>
		/// ByValue or ByItemId
		/// </summary>
		public ByValueOrItemId ByValueOrItemId { get; set; }

		/// <summary>
		/// If it should import (true/false allows for entering but not importing an excel column or feature)
		/// </summary>
		public bool DoImport { get; set; }

		/// <summary>
		/// Intended for deserialization 
		/// </summary>		
		public ApiImportMapping()
		{

		}

		/// <summary>
		/// Create an instance
		/// </summary>
		/// <param name="importMapping"></param>
		public ApiImportMapping( ImportMapping importMapping )
		{
			// All five fields are copied one to one. Language is kept as given, so null, empty and
			// '.InAllLanguages' all reach the client unchanged.
			ExcelHeader = importMapping.ExcelHeader;
			FeatureNameOrId = importMapping.FeatureNameOrId;
			Language = importMapping.Language;
			ByValueOrItemId = importMapping.ByValueOrItemId;
			DoImport = importMapping.DoImport;
		}

		/// <summary>
		/// Convert to model
		/// </summary>
		/// <returns>model</returns>
		public ImportMapping ToModel()
		{
			// DoImport false still yields a mapping, which keeps an entered but skipped column in
			// the set. Language is passed as is, with no normalisation of empty values.
			Renraro.Model.ImporterStandardItems.ImportMapping xlsIm = new Renraro.Model.ImporterStandardItems.ImportMapping( ExcelHeader,
																															FeatureNameOrId,
																															Language,
																															ByValueOrItemId,
																															DoImport );
			return xlsIm;
		}
	}
}
