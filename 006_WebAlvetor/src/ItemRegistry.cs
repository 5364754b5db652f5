using System;
using System.Collections.Generic;

/// <summary>
/// Keeps a numbered list of items.
/// </summary>
sealed class ItemRegistry
{
	#region Variables

	private List<MeshDataBuilder> items;

	#endregion Variables

	#region Constructors

	/// <summary>
	/// Constructs an empty registry.
	/// </summary>
	public ItemRegistry()
	{
		this.items = new List<MeshDataBuilder>();
	}

	/// <summary>
	/// Adds an item to the registry.
	/// </summary>
	/// <param name="code">The item to add.</param>
	/// <returns>The index of the item.</returns>
	public int Register(MeshDataBuilder code)
	{
		// Null items are rejected, so GetItem never returns null.
		if(code == null) throw new CacheException(ManifestStrings.ResolveString(-42281911));
		// The index is the count before adding, so indices run from zero with no gaps.
		int result = this.items.Count;
		this.items.Add(code);
		return(result);
	}

	#endregion Constructors

	#region Methods

	/// <summary>
	/// Returns the number of items.
	/// </summary>
	/// <returns>The number of items.</returns>
	public int CountItems()
	{
		return(this.items.Count);
	}

	/// <summary>
	/// Returns the item at an index.
	/// </summary>
	/// <param name="index">The index of the item.</param>
	/// <returns>The item.</returns>
	public MeshDataBuilder GetItem(int index)
	{
		// Indices outside 0 to Count-1 raise CacheException instead of
		// ArgumentOutOfRangeException.
		if(index < 0 || index >= this.items.Count) throw new CacheException(ManifestStrings.ResolveString(-42281847));
		return(this.items[index]);
	}

	#endregion Methods
}
