using System.Collections.Generic;
using System.Linq;

using Renraro.Model;
using Renraro.Model.ImporterCommon;
using Renraro.Model.ImporterStandardItems;

namespace Renraro.ClientAPI.Models.StandardItemsImport
{
	/// <summary>
	/// Import settings
	/// </summary>
	public class ApiImportSettings
	{
		/// <summary>
		/// Base feature name
		/// </summary>
		public string BaseFeatureName { get; set; }

		/// <summary>
		/// Key column
		/// </summary>
		public string KeyColumnName { get; set; }

		/// <summary>
		/// Header row
		/// </summary>
		public int? HeaderRow { get; set; }

		/// <summary>
		/// First data row
		/// </summary>
		public int? FirstDataRow { get; set; }

		/// <summary>
		/// Excel column to feature mappings
		/// </summary>
		public List<ApiImportMapping> Mappings { get; set; }

		/// <summary>
		/// What to do for unused columns
		/// </summary>
		public NewItemHandling? NewItemHandling { get; set; }

		/// <summary>
		/// What to do if empty cells appear
		/// </summary>
		public EmptyCellHandling? EmptyCellHandling { get; set; }

		/// <summary>
		/// What to do if value doesn't match a selectable value
		/// </summary>
		public UnknownSelectableValueHandling? UnknownSelectableValueHandling { get; set; }

		/// <summary>
		/// What to do if a value looks up to multiple current ids
		/// </summary>
		public AmbiguousSelectableValueHandling? AmbiguousSelectableValueHandling { get; set; }

		/// <summary>
		/// How to handle multi values
		/// </summary>
		public MultiValueHandling? MultiValueHandling { get; set; }

		/// <summary>
		/// What to do in case of a feature validation violation
		/// </summary>
		public ValidationViolationHandling? ValidationViolationHandling { get; set; }

		/// <summary>
		/// What do do in case a a feature needs to be downloaded but the ERP is unreachable (Needs ERP Data Handling)
		/// </summary>
		public BinaryCantRetrieveHandling? BinaryCantRetrieveHandling { get; set; }

		/// <summary>
		/// What to do in case a binary already has a file content
		/// </summary>
		public AlreadyExistingBinariesHandling? AlreadyExistingBinariesHandling { get; set; }

		/// <summary>
		/// How to handle a class where it cannot read existing items (typically because the class does not have any features or too many features)
		/// </summary>
		public ReadExistingSelectableValuesHandling? ReadExistingSelectableValuesHandling { get; set; }

		/// <summary>
		/// How to handle an empty data table
		/// </summary>
		public EmptyDataTableHandling? EmptyDataTableHandling { get; set; }

		/// <summary>
		/// What operating mode to use for import
		/// </summary>
		public OperatingMode? OperatingMode { get; set; }

		/// <summary>
		/// Date format to use to interpret date values
		/// </summary>
		public ImportDateFormat? DateFormat { get; set; }

		/// <summary>
		/// Number format to use to interpret number values
		/// </summary>
		public NumberFormatParams NumberFormat { get; set; }

		/// <summary>
		/// SQL command timeout (seconds)
		/// </summary>
		public int? CommandTimeout { get; set; }

		/// <summary>
		/// Intended for deserialization 
		/// </summary>		
		public ApiImportSettings()
		{
		}

		/// <summary>
		/// Creates an instance
		/// </summary>
		/// <param name="importStandardItemsSettings"></param>
		public ApiImportSettings( IImportStandardItemsSettings importStandardItemsSettings )
		{
			// This is a short alias only. The later null-conditional on it has no effect, because
			// the first dereference below already throws on a null argument.
			IImportStandardItemsSettings iisis = importStandardItemsSettings;

			BaseFeatureName = iisis.BaseFeatureName;
			// A missing key column is sent as an empty string, not null. The client therefore
			// cannot tell "no key column" apart from an empty name, and ToModel turns it back into
			// a KeyColumnName built from that empty string.
			KeyColumnName = iisis.KeyColumnName?.Name ?? string.Empty;
			HeaderRow = iisis.HeaderRow;
			FirstDataRow = iisis.FirstDataRow;
			// A missing mapping collection becomes an empty list, so clients always receive a
			// list.
			Mappings = new List<ApiImportMapping>( iisis?.Mappings?.Select( im => new ApiImportMapping( im ) ) ?? Enumerable.Empty<ApiImportMapping>() );
			CommandTimeout = iisis.CommandTimeout;
			NewItemHandling = iisis.NewItemHandling;
			EmptyCellHandling = iisis.EmptyCellHandling;
			UnknownSelectableValueHandling = iisis.UnknownSelectableValueHandling;
			AmbiguousSelectableValueHandling = iisis.AmbiguousSelectableValueHandling;
			MultiValueHandling = iisis.MultiValueHandling;
			ValidationViolationHandling = iisis.ValidationViolationHandling;
			BinaryCantRetrieveHandling = iisis.BinaryCantRetrieveHandling;
			AlreadyExistingBinariesHandling = iisis.AlreadyExistingBinariesHandling;
			ReadExistingSelectableValuesHandling = iisis.ReadExistingSelectableValuesHandling;
			EmptyDataTableHandling = iisis.EmptyDataTableHandling;
			OperatingMode = iisis.OperatingMode;
			DateFormat = iisis.DateFormat;
			// The number format is shared by reference here, while ApiImportMappingSetSettings
			// clones it.
			NumberFormat = iisis.NumberFormat;
		}	
		
		/// <summary>
		/// Convert to model
		/// </summary>
		/// <returns>model</returns>
		public IImportStandardItemsSettings ToModel()
		{
			// The argument order differs from the order of the properties. MultiValueHandling
			// comes before UnknownSelectableValueHandling, and EmptyDataTableHandling before
			// ReadExistingSelectableValuesHandling. Keep this order in line with the constructor
			// when adding settings.
			IImportStandardItemsSettings iis = new ImportStandardItemsSettings( BaseFeatureName,
																				new KeyColumnName( KeyColumnName ),
																				HeaderRow,
																				FirstDataRow,
																				new ImportMappings( Mappings?.Select( aim => aim.ToModel() ) ),
																				CommandTimeout,
																				NewItemHandling,
																				EmptyCellHandling,
																				MultiValueHandling,
																				UnknownSelectableValueHandling,
																				AmbiguousSelectableValueHandling,
																				ValidationViolationHandling,
																				BinaryCantRetrieveHandling,
																				AlreadyExistingBinariesHandling,
																				EmptyDataTableHandling,
																				ReadExistingSelectableValuesHandling,
																				OperatingMode,
																				DateFormat,
																				NumberFormat );
			return iis;
		}
	}
}
