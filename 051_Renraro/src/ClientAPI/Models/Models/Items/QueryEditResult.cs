using Renraro.ClientAPI.Models.PQuery;

namespace Renraro.ClientAPI.Models.Models.Items
{
	/// <summary>
	/// Class represents the response for a RQ query
	/// </summary>
	public class QueryEditResult
	{
		/// <summary>
		/// The raw query text, with flags for XML or JSON and an optional simple model. Both flags
		/// default to false.
		/// </summary>
		public string RawQuery { get; set; }
		public bool IsXml { get; set; } = false;
		public bool IsJson { get; set; } = false;
		public ApiPQuery SimpleModel { get; set; } = null;
	}
}
