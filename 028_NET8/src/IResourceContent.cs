/*
 * A content node holding resources that also exposes page geometry and weighted segment items.
 */
using System.Collections.Generic;

internal interface IResourceContent : IContentNode, IResourceHolder
{
	IPageGeometry GetGeometry();

	ResourceCollection GetResources();

	IList<WeightedItem> GetWeightedItems();
}
