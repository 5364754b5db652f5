using Renraro.ClientAPI.Models.PQuery;

namespace Renraro.ClientAPI.Models.Models.Items
{
	/// <summary>
	/// Class represents the request for saving a RQ query
	/// </summary>
	public class SaveQueryRequest
	{
		/// <summary>
		/// Saves a query as either a simple model or raw text.
		/// </summary>
		public ApiPQuery SimpleModel { get; set; }
		public string RawQuery { get; set; }
	}
}
