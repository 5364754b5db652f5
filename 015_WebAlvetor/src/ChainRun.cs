/*
 * Collects a run of character ranges that continue one another, then reports the joined text and
 * facts about the first range's node. TryAppend grows Parts only while each new range follows the
 * last one. BuildText hands the whole list to Source to assemble the text. ClaimSiblings works
 * against a set shared across runs: a run that covers only part of its node's siblings takes the
 * rest into the set, unless another run has already claimed one of them.
 */
using System.Collections.Generic;

internal sealed class ChainRun : PageItem
{

	private ChainRun()
	{
		Source = null;
		Parts = new System.Collections.Generic.List<CharRange>();
		IsIncomplete = false;
	}

	public ChainRun(ExportWriter source)
	{
		Source = source;
		Parts = new System.Collections.Generic.List<CharRange>();
		IsIncomplete = false;
	}



	public ExportWriter Source;
	public System.Collections.Generic.List<CharRange> Parts;
	/// <summary>
	/// Set by ClaimSiblings: it stays true only when the run misses some siblings and could not
	/// claim them.
	/// </summary>
	public bool IsIncomplete;


	public string BuildText()
	{
		return Source.aexh(Parts);
	}

	public SeriesData GetFirstNode()
	{
		// An empty run gives null here; the other first-range accessors fall back to 0 or null in
		// the same way.
		if (Parts.Count > 0)
		{
			return Parts[0].aelh();
		}
		return null;
	}

	public int GetFirstIndex()
	{
		if (Parts.Count > 0)
		{
			return Parts[0].aelb();
		}
		return 0;
	}

	public System.Collections.Generic.List<SeriesData> GetSiblings()
	{
		if (Parts.Count > 0)
		{
			return Parts[0].aelh().aain;
		}
		return null;
	}

	public override int Ordinal()
	{
		SeriesData node = GetFirstNode();
		if (node is null)
		{
			return 0;
		}
		return node.Index;
	}

	public override int NumericValue()
	{
		SeriesData node = GetFirstNode();
		int value = 0;
		if (!(node is null))
		{
			// TryParse leaves value at 0 when Title is not a whole number, so "12a" gives 0.
			int.TryParse(node.Title, out value);
		}
		return value;
	}

	public override int ValidatedValue()
	{
		SeriesData node = GetFirstNode();
		if (node is null)
		{
			return 0;
		}
		// The parsed number is returned only when StyleHelpers accepts it for the node's source;
		// otherwise the result is 0.
		if (!StyleHelpers.IsImageAt(node.Source.olx(), NumericValue()))
		{
			return 0;
		}
		return NumericValue();
	}

	public bool TryAppend(CharRange range)
	{
		if (Parts.Count == 0)
		{
			Parts.Add(range);
			return true;
		}
		CharRange last = Parts[Parts.Count - 1];
		// A range continues the run only if both owner keys match and its index is exactly one
		// higher. Index 4 after 3 is appended, but 5 after 3 returns false.
		bool sameOwner = range.aeky() == last.aeky() && range.aekz() == last.aekz();
		bool isNext = sameOwner && range.aelb() == last.aelb() + 1;
		if (sameOwner & isNext)
		{
			Parts.Add(range);
			return true;
		}
		return false;
	}

	public void ClaimSiblings(System.Collections.Generic.HashSet<SeriesData> claimed)
	{
		IsIncomplete = false;
		if (Parts.Count <= 0)
		{
			return;
		}
		CharRange first = Parts[0];
		SeriesData node = first.aelh();
		// A node with no sibling list counts as a group of one, so a single range is already
		// complete.
		int total = first.aelh().aain is null ? 1 : first.aelh().aain.Count;
		IsIncomplete = !(Parts.Count == total);
		if (!(IsIncomplete))
		{
			return;
		}
		CharRange last = Parts[Parts.Count - 1];

		// If any sibling outside the run is already in the set, stop here and leave IsIncomplete
		// true.
		for (int index = 0; index < first.aelb(); index++)
		{
			SeriesData sibling = node.aain[index];
			if (claimed.Contains(sibling))
			{
				return;
			}
		}
		for (int index = last.aelb() + 1; index < node.aain.Count; index++)
		{
			SeriesData sibling = node.aain[index];
			if (claimed.Contains(sibling))
			{
				return;
			}
		}

		// With 5 siblings and a run covering indexes 1 to 2, indexes 0, 3 and 4 are claimed and
		// the run counts as complete.
		IsIncomplete = false;
		for (int index = 0; index < first.aelb(); index++)
		{
			SeriesData sibling = node.aain[index];
			claimed.Add(sibling);
		}
		for (int index = last.aelb() + 1; index < node.aain.Count; index++)
		{
			SeriesData sibling = node.aain[index];
			claimed.Add(sibling);
		}
	}
}
