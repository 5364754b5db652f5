using System.Collections.Generic;

namespace Renraro.ClientAPI.Models.StandardItemsImport
{
	/// <summary>
	/// Result from Apply Import Mapping Set
	/// </summary>
	public class ApiApplyImportMappingSetResult
	{
		/// <summary>
		/// Results of applying stored mappings to the potential mappings to get a resulting set of mappings
		/// </summary>
		public List<ApiImportMapping> ImportMappings { get; set; }

		/// <summary>
		/// Warnings from applying the mappings
		/// </summary>
		public List<ApiApplyImportMappingWarning> Warnings { get; set; }

		/// <summary>
		/// Settings from stored mapping set. To be used when RUNNING an import.
		/// </summary>
		public ApiImportMappingSetSettings Settings { get; set; }

		/// <summary>
		/// Intended for deserialization
		/// </summary>
		public ApiApplyImportMappingSetResult() { }

		/// <summary>
		/// Creates an instance
		/// </summary>
		/// <param name="apiImportMappings"></param>
		/// <param name="warnings"></param>
		/// <param name="settings"></param>
		public ApiApplyImportMappingSetResult( List<ApiImportMapping> apiImportMappings,
												   List<ApiApplyImportMappingWarning> warnings,
												   ApiImportMappingSetSettings settings )
			:base()
		{
			// The lists and the settings are stored as given, without copying. A null argument
			// stays null and is not replaced by an empty list.
			ImportMappings = apiImportMappings;
			Warnings = warnings;
			Settings = settings;
		}
	}
}
