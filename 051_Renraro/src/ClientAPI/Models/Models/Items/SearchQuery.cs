namespace Renraro.ClientAPI.Models.Models.Items
{
	/// <summary>
	/// Class represents a RQ search query
	/// </summary>
	public class SearchQuery
	{
		/// <summary>
		/// Raw text of the search query.
		/// </summary>
		public string Query { get; set; }
	}
}
