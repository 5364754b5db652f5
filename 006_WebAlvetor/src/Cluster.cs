/*
 * Builds and queries a tree of layout groups over TextLine items: a leaf wraps one line and its
 * bounds, while an inner node is a column or a row whose Box is the union of its children's boxes.
 * Callers wrap lines with WrapItems or FromItem, then grow containers through TryAddChecked,
 * TryJoinRow, TryJoinColumn or TryAppend. Each of these accepts a candidate only if its alignment,
 * overlap or index tests pass, and leaves the container as it was when they fail. Every attach
 * also sets the child's parent link. Sorting, flattening, text dumps and Distribute later walk the
 * finished tree depth-first, visiting children before the node's own item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

internal sealed partial class Cluster
{
	public int cellSize;
	public TextLine item;
	public Cluster parent;
	public BoundsRect2 Box;
	public BoundsRect2[] childBoxes;
	public int preferredSize;
	public string subtypeIdentifier;
	public bool IsColumn = true;
	public List<Cluster> children = new List<Cluster>();
	/// <summary>
	/// These six flags record which edge or center alignments still hold against every candidate
	/// tested so far. They start true, only the Update methods clear them, and TryAddChecked
	/// restores them when an add is rejected.
	/// </summary>
	public bool checkXOverlapAgainstMin = true;
	public bool checkXOverlapAgainstMax = true;
	public bool checkXOverlapAgainstCenter = true;
	public bool checkYOverlapAgainstMax = true;
	public bool checkYOverlapAgainstMin = true;
	public bool checkYOverlapAgainstCenter = true;
	private Cluster()
	{
	}
	public Cluster(bool isColumn)
	{
		IsColumn = isColumn;
	}
	/// <summary>
	/// Attaches each given child and grows Box, starting from its default value, by the union of
	/// every child's box; the list passed in becomes this cluster's own list.
	/// </summary>
	public Cluster(List<Cluster> children, bool isColumn)
	{
		this.children = children;
		IsColumn = isColumn;
		foreach (Cluster child in this.children)
		{
			child.parent = this;
			Box.Union(child.Box);
		}
	}
	/// <summary>
	/// Wraps items[offset] through items[offset + count - 1] as leaves; a range past the end of the
	/// list throws from the indexer.
	/// </summary>
	public static List<Cluster> WrapItems(List<TextLine> items, int offset, int count)
	{
		List<Cluster> list = new List<Cluster>();
		for (int i = 0; i < count; i++)
		{
			Cluster cluster = FromItem(items[i + offset]);
			list.Add(cluster);
		}
		return list;
	}
	/// <summary>
	/// A null children list is what marks a leaf: the recursive walkers test for it, while the join
	/// methods expect a container and read children.Count directly.
	/// </summary>
	public static Cluster FromItem(TextLine line)
	{
		Cluster cluster = new Cluster();
		cluster.item = line;
		cluster.Box = new BoundsRect2(line.GetBounds());
		cluster.children = null;
		return cluster;
	}
	/// <summary>
	/// A leaf reports its line's font size; a container reports its first child's value, found
	/// recursively; an empty container reports 0.
	/// </summary>
	public int GetItemIndex()
	{
		if (item != null)
		{
			return item.GetFontSize();
		}
		if (children.Count > 0)
		{
			return children[0].GetItemIndex();
		}
		return 0;
	}
	public int GetItemKey()
	{
		if (item == null)
		{
			return 0;
		}
		return item.GetRepeatCount();
	}
	public string Dump()
	{
		return AppendTree(new StringBuilder()).ToString();
	}
	public ListMarkers.ListMarker GetItemKind()
	{
		if (item != null)
		{
			return item.GetStyle();
		}
		if (children.Count > 0)
		{
			return children[0].GetItemKind();
		}
		return ListMarkers.ListMarker.None;
	}
	/// <summary>
	/// A column measures its height and a row measures its width.
	/// </summary>
	public double GetExtent()
	{
		if (!IsColumn)
		{
			return Box.Width();
		}
		return Box.Height();
	}
	/// <summary>
	/// For example, a column 120 tall with 4 children gives 30; a leaf or an empty container gives
	/// double.MaxValue.
	/// </summary>
	public double GetMeanExtent()
	{
		if (children == null || children.Count == 0)
		{
			return double.MaxValue;
		}
		return GetExtent() / children.Count;
	}
	/// <summary>
	/// The tolerance is SpacingStep times this box's width. A flag that fails stays false, so
	/// alignment must hold against every earlier candidate. With a tolerance of 5, left edges at 10
	/// and 13 differ by 3 and keep the min flag true. The result is true while either edge still
	/// aligns, and otherwise falls back to the center test.
	/// </summary>
	public bool UpdateHorizontalAlignment(Cluster other)
	{
		double num = ListMarkers.SpacingStep * Box.Width();
		if (checkXOverlapAgainstMin)
		{
			double num2 = Math.Abs(other.Box.MinX() - Box.MinX());
			checkXOverlapAgainstMin = (num2 < num);
		}
		if (checkXOverlapAgainstMax)
		{
			double num3 = Math.Abs(other.Box.MaxX() - Box.MaxX());
			checkXOverlapAgainstMax = (num3 < num);
		}
		if (checkXOverlapAgainstCenter)
		{
			double num4 = other.Box.MinX() + other.Box.Width() / 2.0;
			double num5 = Box.MinX() + Box.Width() / 2.0;
			double num6 = Math.Abs(num4 - num5);
			checkXOverlapAgainstCenter = (num6 < num);
		}
		if (!checkXOverlapAgainstMin && !checkXOverlapAgainstMax)
		{
			return checkXOverlapAgainstCenter;
		}
		return true;
	}
	/// <summary>
	/// Applies the same test on the y axis, with the tolerance scaled by this box's height.
	/// </summary>
	public bool UpdateVerticalAlignment(Cluster other)
	{
		double num = ListMarkers.SpacingStep * Box.Height();
		if (checkYOverlapAgainstMax)
		{
			double num2 = Math.Abs(other.Box.MaxY() - Box.MaxY());
			checkYOverlapAgainstMax = (num2 < num);
		}
		if (checkYOverlapAgainstMin)
		{
			double num3 = Math.Abs(other.Box.MinY() - Box.MinY());
			checkYOverlapAgainstMin = (num3 < num);
		}
		if (checkYOverlapAgainstCenter)
		{
			double num4 = other.Box.MinY() + other.Box.Height() / 2.0;
			double num5 = Box.MinY() + Box.Height() / 2.0;
			double num6 = Math.Abs(num4 - num5);
			checkYOverlapAgainstCenter = (num6 < num);
		}
		if (!checkYOverlapAgainstMax && !checkYOverlapAgainstMin)
		{
			return checkYOverlapAgainstCenter;
		}
		return true;
	}
	/// <summary>
	/// The first member is accepted without an alignment test. Later members must pass it, and the
	/// grown box must then clear every other cluster in the list.
	/// </summary>
	public bool TryAddChecked(Cluster other, List<Cluster> clusters)
	{
		bool flag = true;
		bool num = checkXOverlapAgainstMin;
		bool flag2 = checkXOverlapAgainstMax;
		bool flag3 = checkXOverlapAgainstCenter;
		bool flag4 = checkYOverlapAgainstMax;
		bool flag5 = checkYOverlapAgainstMin;
		bool flag6 = checkYOverlapAgainstCenter;
		if (flag && children.Count > 0)
		{
			bool flag7 = UpdateHorizontalAlignment(other);
			bool flag8 = UpdateVerticalAlignment(other);
			// A column keeps members whose x edges or centers line up; a row keeps members whose y
			// edges or centers line up.
			flag = (IsColumn ? flag7 : flag8);
		}
		if (flag)
		{
			BoundsRect2 previousBox = Box;
			Box.Union(other.Box);
			// The overlap test runs against the already enlarged box, so a candidate that would
			// stretch the group over an unrelated cluster is refused.
			if (children.Count > 0 && clusters != null)
			{
				flag = (FindOverlap(clusters, other) == null);
			}
			if (flag)
			{
				children.Add(other);
				other.parent = this;
			}
			else
			{
				Box = previousBox;
			}
		}
		if (!flag)
		{
			checkXOverlapAgainstMin = num;
			checkXOverlapAgainstMax = flag2;
			checkXOverlapAgainstCenter = flag3;
			checkYOverlapAgainstMax = flag4;
			checkYOverlapAgainstMin = flag5;
			checkYOverlapAgainstCenter = flag6;
		}
		return flag;
	}
	/// <summary>
	/// Returns the first cluster in enumeration order whose box intersects Box, skipping this
	/// cluster, its direct children and the excluded one; returns null if there is none.
	/// </summary>
	public Cluster FindOverlap(IEnumerable<Cluster> clusters, Cluster except)
	{
		foreach (Cluster cluster in clusters)
		{
			if (cluster != this && cluster.parent != this && cluster != except && Box.Intersects(cluster.Box))
			{
				return cluster;
			}
		}
		return null;
	}
	public bool TryJoinRow(Cluster other, List<Cluster> clusters)
	{
		bool flag = true;
		if (flag && children.Count > 0)
		{
			// Rejects a candidate whose x range lies wholly left or right of the row; touching
			// edges still count as overlapping.
			flag = (!(Box.MinX() > other.Box.MaxX()) && !(Box.MaxX() < other.Box.MinX()));
		}
		if (flag)
		{
			BoundsRect2 joinedBox = Box;
			joinedBox.Union(other.Box);
			HashSet<Cluster> absorbed = null;
			if (children.Count > 0 && clusters != null)
			{
				for (int i = 0; i < clusters.Count; i++)
				{
					Cluster cluster = clusters[i];
					if (cluster != this && cluster != other && (absorbed == null || !absorbed.Contains(cluster)))
					{
						// Overlapping clusters with fewer item leaves than DefaultCellPadding are
						// absorbed into the row rather than blocking it; the scan restarts because
						// the joined box just grew and earlier clusters may now intersect it.
						if (joinedBox.Intersects(cluster.Box))
						{
							if (cluster.GetItemNodeCount() < ListMarkers.DefaultCellPadding)
							{
								if (absorbed == null)
								{
									absorbed = new HashSet<Cluster>();
								}
								absorbed.Add(cluster);
								joinedBox.Union(cluster.Box);
								i = 0;
							}
							else
							{
								flag = false;
								break;
							}
						}
					}
				}
			}
			if (flag)
			{
				children.Add(other);
				other.parent = this;
				if (absorbed != null)
				{
					foreach (Cluster cluster2 in absorbed)
					{
						children.Add(cluster2);
						cluster2.parent = this;
						// Absorbed clusters are removed from the caller's list, so a caller
						// indexing into that list must expect it to shrink.
						clusters.Remove(cluster2);
					}
				}
				// Box is replaced only once the join succeeds, so a rejected candidate leaves the
				// row untouched.
				Box = joinedBox;
			}
		}
		return flag;
	}
	public bool TryJoinColumn(Cluster other, List<Cluster> clusters, Dictionary<Cluster, HashSet<int>> repeatedSets)
	{
		bool flag = true;
		if (flag && children.Count > 0)
		{
			// The candidate's y range must meet the column's; touching edges pass.
			flag = (!(Box.MaxY() < other.Box.MinY()) && !(Box.MinY() > other.Box.MaxY()));
		}
		if (flag)
		{
			BoundsRect2 joinedBox = Box;
			joinedBox.Union(other.Box);
			if (children.Count > 0 && clusters != null)
			{
				for (int i = 0; i < clusters.Count; i++)
				{
					Cluster cluster = clusters[i];
					if (cluster.parent != this && cluster != other)
					{
						// Unlike rows, a column absorbs nothing: any intersecting cluster that is
						// not already a child blocks the join.
						flag = !joinedBox.Intersects(cluster.Box);
						if (!flag)
						{
							break;
						}
					}
				}
			}
			HashSet<int> hashSet = null;
			HashSet<int> hashSet2 = null;
			if (flag)
			{
				hashSet2 = new HashSet<int>();
				// The other cluster must be a container here; its leaf children with a
				// non-negative repeated index are gathered.
				foreach (Cluster child in other.children)
				{
					int num = (child.item != null) ? child.item.GetRepeatedIndex() : -1;
					if (num >= 0)
					{
						hashSet2.Add(num);
					}
				}
				repeatedSets.TryGetValue(this, out hashSet);
				// The first member joins freely. Later ones need this column to own a set already,
				// and must share more than other.children.Count times ItalicSkew of its indices.
				if (children.Count > 0)
				{
					flag = (hashSet != null);
					if (flag)
					{
						hashSet2.IntersectWith(hashSet);
						flag = (hashSet2.Count > other.children.Count * ListMarkers.ItalicSkew);
					}
				}
			}
			if (flag)
			{
				children.Add(other);
				other.parent = this;
				Box = joinedBox;
				// IntersectWith has already cut hashSet2 down to the shared indices, so only those
				// are merged; the first join stores its full set.
				if (hashSet == null)
				{
					repeatedSets[this] = hashSet2;
				}
				else
				{
					hashSet.UnionWith(hashSet2);
				}
			}
		}
		return flag;
	}
	/// <summary>
	/// If the first child's index is 12, a child with index 10 is refused, while one with index 0
	/// is always taken.
	/// </summary>
	public bool TryAppend(Cluster child)
	{
		if (child.GetItemIndex() != 0 && children.Count > 0 && children[0].GetItemIndex() != child.GetItemIndex())
		{
			return false;
		}
		BoundsRect2 joinedBox = Box;
		joinedBox.Union(child.Box);
		Box = joinedBox;
		children.Add(child);
		child.parent = this;
		return true;
	}
	public Cluster AddWrapper()
	{
		// The new row has no children and so reports index 0, which TryAppend always accepts.
		Cluster cluster = new Cluster(false);
		TryAppend(cluster);
		return cluster;
	}
	public void ClearChildren()
	{
		// Removed children keep their parent reference to this cluster.
		Box = default(BoundsRect2);
		children.Clear();
	}
	public void RecalculateBounds()
	{
		// Rebuilds Box from the current children; a container with no children ends with the
		// default box.
		Box = default(BoundsRect2);
		foreach (Cluster child in children)
		{
			Box.Union(child.Box);
		}
	}
	public void SortChildren(bool leftToRight, bool topToBottom)
	{
		SortChildrenRecursive(leftToRight, topToBottom, true);
	}
	/// <summary>
	/// Leaves return at once. When recursive is true, the whole subtree is sorted, because
	/// SortChildren always recurses. Columns are ordered by descending MaxY and rows by ascending
	/// MinX, and each order is reversed when its flag is false.
	/// </summary>
	public void SortChildrenRecursive(bool leftToRight, bool topToBottom, bool recursive)
	{
		if (children == null)
		{
			return;
		}
		if (recursive)
		{
			foreach (Cluster child in children)
			{
				child.SortChildren(leftToRight, topToBottom);
			}
		}
		if (IsColumn)
		{
			children.Sort(delegate(Cluster a, Cluster b)
			{
				double d = b.Box.MaxY() - a.Box.MaxY();
				if (d < 0.0)
				{
					return -1;
				}
				return (d > 0.0) ? 1 : 0;
			});
			if (!topToBottom)
			{
				children.Reverse();
			}
		}
		else
		{
			children.Sort(delegate(Cluster a, Cluster b)
			{
				double d = a.Box.MinX() - b.Box.MinX();
				if (d < 0.0)
				{
					return -1;
				}
				return (d > 0.0) ? 1 : 0;
			});
			if (!leftToRight)
			{
				children.Reverse();
			}
		}
	}
	/// <summary>
	/// Orders clusters by descending MaxY and treats differences within the tolerance as ties,
	/// which then fall to x order. With a tolerance of 2, MaxY values of 100 and 99 tie on y and
	/// are compared by MinX, or by descending MaxX for right-to-left.
	/// </summary>
	public static void SortByTolerance(List<Cluster> clusters, double tolerance, bool rightToLeft)
	{
		clusters.Sort(delegate(Cluster a, Cluster b)
		{
			double dy = b.Box.MaxY() - a.Box.MaxY();
			if (dy < -tolerance)
			{
				return -1;
			}
			if (dy > tolerance)
			{
				return 1;
			}
			double dx = rightToLeft ? (b.Box.MaxX() - a.Box.MaxX()) : (a.Box.MinX() - b.Box.MinX());
			if (dx < -tolerance)
			{
				return -1;
			}
			if (dx > tolerance)
			{
				return 1;
			}
			return 0;
		});
	}
	public StringBuilder AppendTree(StringBuilder sb)
	{
		return AppendTreeDepth(sb, 1000);
	}
	/// <summary>
	/// Emits each leaf's text on its own line in post-order, and throws once the walk goes deeper
	/// than the starting limit.
	/// </summary>
	public StringBuilder AppendTreeDepth(StringBuilder sb, int depth)
	{
		if (depth-- <= 0)
		{
			throw new StackOverflowException();
		}
		if (children != null)
		{
			foreach (Cluster child in children)
			{
				child.AppendTreeDepth(sb, depth);
			}
		}
		if (item != null)
		{
			sb.AppendLine(item.GetText());
		}
		return sb;
	}
	/// <summary>
	/// Searches depth-first and returns the first leaf item in child order, or null when the
	/// subtree holds none.
	/// </summary>
	public TextLine FindFirstItem()
	{
		if (item != null)
		{
			return item;
		}
		for (int i = 0; i < children.Count; i++)
		{
			TextLine line = children[i].FindFirstItem();
			if (line != null)
			{
				return line;
			}
		}
		return null;
	}
	public List<TextLine> CollectItems(List<TextLine> items)
	{
		CollectItemsAndLeaves(items, null);
		return items;
	}
	/// <summary>
	/// Flattens the subtree: children becomes the leaf clusters in depth-first order, the inner
	/// clusters are dropped and Box is left as it was.
	/// </summary>
	public void ReparentLeaves()
	{
		List<Cluster> list = new List<Cluster>();
		CollectItemsAndLeaves(null, list);
		children = list;
		for (int i = 0; i < children.Count; i++)
		{
			children[i].parent = this;
		}
	}
	public void CollectItemsAndLeaves(List<TextLine> items, List<Cluster> leaves)
	{
		// Pass null for either list to skip it; only nodes that carry an item are collected.
		if (children != null)
		{
			foreach (Cluster child in children)
			{
				child.CollectItemsAndLeaves(items, leaves);
			}
		}
		if (item == null)
		{
			return;
		}
		if (items != null)
		{
			items.Add(item);
		}
		if (leaves != null)
		{
			leaves.Add(this);
		}
	}
	public void Distribute(Dictionary<int, List<Cluster>> groups, Dictionary<int, List<Cluster>> singles)
	{
		bool flag = false;
		DistributeTracked(groups, singles, ref flag);
	}
	/// <summary>
	/// Leaves are bucketed by GetItemIndex. A consecutive run of leaves with a repeated word shares
	/// one cluster in groups, and every other leaf goes to singles. For example, leaves A, B and D
	/// with repeated words and C without, all under one key, give groups [{A,B},{D}] and singles
	/// [C]. The lastWasRepeated flag carries across keys in walk order.
	/// </summary>
	public void DistributeTracked(Dictionary<int, List<Cluster>> groups, Dictionary<int, List<Cluster>> singles, ref bool lastWasRepeated)
	{
		List<Cluster> value;
		bool flag;
		bool flag2;
		if (children != null)
		{
			foreach (Cluster child in children)
			{
				child.DistributeTracked(groups, singles, ref lastWasRepeated);
			}
		}
		if (item == null)
		{
			return;
		}
		value = null;
		groups.TryGetValue(GetItemIndex(), out value);
		if (value == null)
		{
			value = new List<Cluster>();
			groups[GetItemIndex()] = value;
			// A key seen for the first time always starts a fresh run, even when the previous leaf
			// under another key was repeated.
			lastWasRepeated = false;
		}
		flag = false;
		flag2 = item.HasRepeatedWord();
		if (!lastWasRepeated && flag2)
		{
			value.Add(new Cluster());
			lastWasRepeated = true;
			flag = true;
		}
		if (lastWasRepeated && flag2)
		{
			// TryAppend refuses only when the leaf's index differs from the run's first member; in
			// that case a new run is started for the leaf.
			if (!value[value.Count - 1].TryAppend(this))
			{
				value.Add(new Cluster());
				value[value.Count - 1].TryAppend(this);
			}
			flag = true;
		}
		lastWasRepeated = flag2;
		if (!flag)
		{
			List<Cluster> value2 = null;
			singles.TryGetValue(GetItemIndex(), out value2);
			if (value2 == null)
			{
				value2 = new List<Cluster>();
				singles[GetItemIndex()] = value2;
			}
			value2.Add(this);
		}
	}
	/// <summary>
	/// GetMaxDepth, GetItemNodeCount and IsShallow run the same walk capped at 1000 levels. They
	/// return, in turn, the deepest level reached, the number of item-bearing children found, and
	/// whether the cap was never reached.
	/// </summary>
	public int GetMaxDepth()
	{
		int depth = 0;
		int count = 0;
		GetChildDepth(this, 0, ref depth, ref count, 1000);
		return depth;
	}
	public int GetItemNodeCount()
	{
		int depth = 0;
		int count = 0;
		GetChildDepth(this, 0, ref depth, ref count, 1000);
		return count;
	}
	public bool IsShallow()
	{
		int depth = 0;
		int count = 0;
		GetChildDepth(this, 0, ref depth, ref count, 1000);
		return depth < 1000;
	}
	/// <summary>
	/// The root sits at level 0. For a column holding two rows of three leaves each, maxDepth ends
	/// at 2 and count ends at 6.
	/// </summary>
	private static void GetChildDepth(Cluster cluster, int depth, ref int maxDepth, ref int count, int maxDepthThreshold)
	{
		if (depth > maxDepth)
		{
			maxDepth = depth;
		}
		// A node at the cap is not descended, so its item children and any deeper levels go
		// uncounted.
		if (depth >= maxDepthThreshold)
		{
			return;
		}
		if (cluster.children != null)
		{
			foreach (Cluster child in cluster.children)
			{
				GetChildDepth(child, depth + 1, ref maxDepth, ref count, maxDepthThreshold);
				if (child.item != null)
				{
					count++;
				}
			}
		}
	}
}
