/*
 * Groups text segments into a chain whose first segment's run node supplies the values returned by
 * the CodeResolver overrides. Segments join only through TryAppend, which keeps the segments'
 * weights consecutive. CollectIsolatedNodes then compares the chain with the head node's children,
 * using a set shared across chains.
 */
using System.Collections.Generic;

internal sealed partial class ChainTracker : CodeResolver
{
	public TextOperation Formatter;

	public bool IsPartial;

	public List<TextSegment> Segments = new List<TextSegment>();

	private ChainTracker()
	{
	}

	public ChainTracker(TextOperation formatter)
	{
		Formatter = formatter;
	}

	public string FormatChain()
	{
		return Formatter.RenderRuns(Segments);
	}

	public RunInfo GetHeadNode()
	{
		if (Segments.Count <= 0)
		{
			return null;
		}
		return Segments[0].GetTextStore();
	}

	public int GetHeadDepth()
	{
		if (Segments.Count <= 0)
		{
			return 0;
		}
		return Segments[0].GetWeight();
	}

	public List<RunInfo> GetHeadChildren()
	{
		if (Segments.Count <= 0)
		{
			return null;
		}
		return Segments[0].GetTextStore().Children;
	}

	public override int GetDefaultCode()
	{
		RunInfo runInfo = GetHeadNode();
		if (runInfo == null)
		{
			return 0;
		}
		return runInfo.Order;
	}

	public override int GetAltCode()
	{
		RunInfo runInfo = GetHeadNode();
		int result = 0;
		if (runInfo != null)
		{
			// A key that does not parse as an integer gives 0.
			int.TryParse(runInfo.Key, out result);
		}
		return result;
	}

	public override int GetCode()
	{
		RunInfo runInfo = GetHeadNode();
		if (runInfo == null)
		{
			return 0;
		}
		// The parsed key is returned only when ListMarkers.IsBulletAt accepts it for the head's
		// document; otherwise the result is 0.
		if (!ListMarkers.IsBulletAt(runInfo.Format.GetDocument(), GetAltCode()))
		{
			return 0;
		}
		return GetAltCode();
	}

	/// <summary>
	/// Example: the last segment has weight 2 and insets 4/0. A segment with weight 3 and insets
	/// 4/0 is added. Weight 4 or different insets returns false and leaves the chain unchanged.
	/// </summary>
	public bool TryAppend(TextSegment segment)
	{
		if (Segments.Count == 0)
		{
			Segments.Add(segment);
			return true;
		}
		TextSegment item = Segments[Segments.Count - 1];
		bool sameInsets = segment.GetLeftInset() == item.GetLeftInset() && segment.GetRightInset() == item.GetRightInset();
		bool isNext = sameInsets && segment.GetWeight() == item.GetWeight() + 1;
		if (sameInsets & isNext)
		{
			Segments.Add(segment);
			return true;
		}
		return false;
	}

	public void CollectIsolatedNodes(HashSet<RunInfo> nodes)
	{
		IsPartial = false;
		if (Segments.Count <= 0)
		{
			return;
		}
		TextSegment first = Segments[0];
		RunInfo runInfo = first.GetTextStore();
		// With no children nothing lies outside the chain, so the chain is complete.
		IsPartial = runInfo.Children != null && Segments.Count != runInfo.Children.Count;
		if (!IsPartial)
		{
			return;
		}
		TextSegment last = Segments[Segments.Count - 1];
		runInfo = first.GetTextStore();
		// Weights act as child indices, so children before the first weight and after the last
		// weight lie outside the chain.
		for (int i = 0; i < first.GetWeight(); i++)
		{
			RunInfo child = runInfo.Children[i];
			if (nodes.Contains(child))
			{
				// If any outside child is already in the set, IsPartial stays true and nothing is
				// added.
				return;
			}
		}
		for (int j = last.GetWeight() + 1; j < runInfo.Children.Count; j++)
		{
			RunInfo child = runInfo.Children[j];
			if (nodes.Contains(child))
			{
				return;
			}
		}
		// No outside child was in the set, so this chain adds them all and counts as complete.
		// Example: with five children and weights 1 to 3, indices 0 and 4 are added.
		IsPartial = false;
		for (int k = 0; k < first.GetWeight(); k++)
		{
			RunInfo child = runInfo.Children[k];
			nodes.Add(child);
		}
		for (int l = last.GetWeight() + 1; l < runInfo.Children.Count; l++)
		{
			RunInfo child = runInfo.Children[l];
			nodes.Add(child);
		}
	}
}
