using Renraro.Model;
using Renraro.Model.ImporterStandardItems;

namespace Renraro.ClientAPI.Models.StandardItemsImport
{
	/// <summary>
	/// Settings to use when a schema mapping set is applied
	/// </summary>
	public class ApiImportMappingSetSettings
	{
		/// <summary>
		/// Column to use as key column during import
		/// </summary>
		public string KeyColumnName { get; set; }

		/// <summary>
		/// What to do if a column has a feature validation violation
		/// </summary>
		public ValidationViolationHandling? ValidationViolationHandling { get; set; }

		/// <summary>
		/// What to do if a value does not exist in a selection group
		/// </summary>
		public UnknownSelectableValueHandling? UnknownSelectableValueHandling { get; set; }

		/// <summary>
		/// How to handle multi value cell content
		/// </summary>
		public MultiValueHandling? MultiValueHandling { get; set; }

		/// <summary>
		/// How to handle an empty cell
		/// </summary>
		public EmptyCellHandling? EmptyCellHandling { get; set; }

		/// <summary>
		/// How to handle a new item
		/// </summary>
		public NewItemHandling? NewItemHandling { get; set; }

		/// <summary>
		/// Date format to use to interpret a date value
		/// </summary>
		public ImportDateFormat? DateFormat { get; set; }

		/// <summary>
		/// Number format to use to interpret a number value
		/// </summary>
		public NumberFormatParams NumberFormat { get; set; }

		/// <summary>
		/// Intended for deserialization 
		/// </summary>
		public ApiImportMappingSetSettings() { }


		/// <summary>
		/// Creates an instance
		/// </summary>
		/// <param name="settings"></param>
		public ApiImportMappingSetSettings( ImportMappingSetSettings settings )
		{
			// All handling options stay nullable here, so a null in the model passes through
			// unchanged instead of becoming the first enum value.
			KeyColumnName = settings.KeyColumnName;
			ValidationViolationHandling = settings.ValidationViolationHandling;
			UnknownSelectableValueHandling = settings.UnknownSelectableValueHandling;
			MultiValueHandling = settings.MultiValueHandling;
			EmptyCellHandling = settings.EmptyCellHandling;
			NewItemHandling = settings.NewItemHandling;
			DateFormat = settings.DateFormat;
			// The number format is cloned rather than shared, so edits made through this object
			// never reach the model's settings. A null format stays null.
			NumberFormat = (NumberFormatParams)settings.NumberFormat?.CloneAsNumberFormatParams();
		}

		/// <summary>
		/// Converts to a model
		/// </summary>
		/// <returns>model</returns>
		public ImportMappingSetSettings ToModel()
		{
			// The number format goes back by reference, so the model and this object share one
			// instance after conversion.
			return new ImportMappingSetSettings( KeyColumnName,
												 ValidationViolationHandling,
												 UnknownSelectableValueHandling,
												 MultiValueHandling,
												 EmptyCellHandling,
												 NewItemHandling,
												 DateFormat,
												 NumberFormat );
		}
	}
}
