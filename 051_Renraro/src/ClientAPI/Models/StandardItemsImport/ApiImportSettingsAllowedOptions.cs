using System.Collections.Generic;

using Renraro.Model.ImporterStandardItems;

namespace Renraro.ClientAPI.Models.StandardItemsImport
{
	/// <summary>
	/// Allowed options for import settings
	/// </summary>
	public class ApiImportSettingsAllowedOptions
	{
		/// <summary>
		/// Intended for deserialization
		/// </summary>		
		public ApiImportSettingsAllowedOptions()
		{
		}

		/// <summary>
		/// Validation violation handling options
		/// </summary>
		public List<ValidationViolationHandling> FeatureValidations { get; set; }

		/// <summary>
		/// Unkown selectable value handling options
		/// </summary>
		public List<UnknownSelectableValueHandling> UnknownSelectableValueHandlings { get; set; }

		/// <summary>
		/// Multi value handling options
		/// </summary>
		public List<MultiValueHandling> MultiValueHandlings { get; set; }

		/// <summary>
		/// Empty cell handling options
		/// </summary>
		public List<EmptyCellHandling> EmptyCellHandlings { get; set; }

		/// <summary>
		/// New item handling options
		/// </summary>
		public List<NewItemHandling> NewItemHandlings { get; set; }
	}
}
