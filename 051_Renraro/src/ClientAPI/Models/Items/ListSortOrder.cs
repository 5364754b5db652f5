namespace Renraro.ClientAPI.Models.Items
{
	/// <summary>
	/// Holding the sort order of an item
	/// </summary>
	public class ListSortOrder
	{
		/// <summary>
		/// The position (Order) of an item within a catalog feature's list view.
		/// </summary>
		public int CatalogFeatureId { get; set; }
		public int ItemId { get; set; }
		public int Order { get; set; }
		public int BaseFeatureId { get; set; }
	}
}
