using Newtonsoft.Json;
using Renraro.ClientAPI.Models.Import;
using Renraro.ClientAPI.Models.StandardItemsImport;

namespace Renraro.ClientAPI.Models.Models.StandardItemsImport
{
	/// <summary>
	/// A full data model for the standard items import call, including file data, vs. a reference to a server-side file
	/// </summary>
	public class ApiImportParameters
	{
		/// <summary>
		/// Data for the imported file as a base 64 encoded string and the file name
		/// </summary>
		[JsonProperty("sourceFile")]
		public ApiBinaryFile SourceFile { get; set; }

		/// <summary>
		/// Data for the imported second file (assets etc) as a base 64 encoded string and the file name
		/// </summary>
		[JsonProperty("assetFile", NullValueHandling = NullValueHandling.Ignore)]
		public ApiBinaryFile AssetFile { get; set; }

		/// <summary>
		/// The specified ApiImportSettings for the import task
		/// </summary>
		public ApiImportSettings Settings { get; set; }
	}
}
