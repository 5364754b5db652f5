using System.Collections.Generic;

using Renraro.Model.ImporterStandardItems;

namespace Renraro.ClientAPI.Models.StandardItemsImport
{
	/// <summary>
	/// Input paramters for applying an import mapping set 
	/// </summary>
	public class ApiApplyImportMappingSetParameters
	{
		/// <summary>
		/// ID of stored import mapping set to apply
		/// </summary>
		public int ImportMappingSetId { get; set; }

		/// <summary>
		/// mappings to apply
		/// </summary>
		public List<ApiImportMapping> Mappings { get; set; }

		/// <summary>
		/// Settings to apply
		/// </summary>
		public ApiImportMappingSetSettings Settings { get; set; }

		/// <summary>
		/// Intended for deserialization
		/// </summary>		 
		public ApiApplyImportMappingSetParameters()
		{
		}
	}
}
