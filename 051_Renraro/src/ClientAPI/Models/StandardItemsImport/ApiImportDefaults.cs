using System.Collections.Generic;

namespace Renraro.ClientAPI.Models.StandardItemsImport
{
	/// <summary>
	/// Default settings for a standard items import
	/// </summary>
	public class ApiImportDefaults
	{
		/// <summary>
		/// List of potential column names to us as key column
		/// </summary>
		public List<string> KeyColumnNames { get; set; }


		/// <summary>
		/// Default import settings
		/// </summary>
		public ApiImportSettings Settings { get; set; }

		/// <summary>
		/// Intended for deserialization
		/// </summary>		
		public ApiImportDefaults()
		{
		}
	}
}
