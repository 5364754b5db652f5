namespace Renraro.ClientAPI.Models.Models.StandardItemsImport
{
	/// <summary>
	/// Parameters for import step two.
	/// </summary>
	public class ApiStepTwoParameters : ApiStepOneParameters
	{
		/// <summary>
		/// Extends step one with the header row and first data row positions, both nullable, and
		/// the base feature name.
		/// </summary>
		public int? HeaderRow { get; set; }
		public int? FirstDataRow { get; set; }
		public string BaseFeatureName { get; set; }
	}
}
