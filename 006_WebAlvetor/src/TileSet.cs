/*
 * Collects the RenderTiles for one page of a document, keeps them in the order added, and reports
 * the largest scale among them.
 */
using System.Collections.Generic;

internal sealed class TileSet
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private Document2 document;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private int pageId;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private List<RenderTile> tiles = new List<RenderTile>();

	internal TileSet(Document2 owner, int id)
	{
		document = owner;
		pageId = id;
	}

	internal RenderTile AddTile(int column, int row, int left, int top, AffineTransform transform)
	{
		RenderTile tile = new RenderTile(this, column, row, left, top, transform);
		tiles.Add(tile);
		return tile;
	}

	internal Document2 GetDocument()
	{
		return document;
	}

	public PixMap GetPage()
	{
		// pageId indexes the indirect object store, and an entry that is not a PixMap gives null.
		return document.IndirectObjectStore[pageId] as PixMap;
	}

	public System.Collections.Generic.IList<RenderTile> GetTiles()
	{
		// Returns the live list, so any change a caller makes alters the set.
		return tiles;
	}

	public double GetMaxScale()
	{
		// Because max starts at zero, an empty set gives 0; the ScaleX and ScaleY versions below
		// work the same way.
		double max = 0d;
		foreach (RenderTile tile in tiles)
		{
			if (tile.Scale() > max)
			{
				max = tile.Scale();
			}
		}
		return max;
	}

	public double GetMaxScaleX()
	{
		double max = 0d;
		foreach (RenderTile tile in tiles)
		{
			if (tile.ScaleX() > max)
			{
				max = tile.ScaleX();
			}
		}
		return max;
	}

	public double GetMaxScaleY()
	{
		double max = 0d;
		foreach (RenderTile tile in tiles)
		{
			if (tile.ScaleY() > max)
			{
				max = tile.ScaleY();
			}
		}
		return max;
	}
}
