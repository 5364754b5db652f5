using Renraro.ClientAPI.Models.Import;

namespace Renraro.ClientAPI.Models.Models.StandardItemsImport
{
	/// <summary>
	/// Parameters for import step one.
	/// </summary>
	public class ApiStepOneParameters
	{
		/// <summary>
		/// Import step one takes the source file plus an optional asset file.
		/// </summary>
		public ApiBinaryFile SourceFile { get; set; }
		public ApiBinaryFile AssetFile { get; set; }
	}
}
