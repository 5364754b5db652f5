/*
 * Computes bounding rectangles for candidate section elements from the glyphs of their page's
 * text. The visitor pass pushes one stack slot per entered element, records on the top slot the
 * page and index its content was seen under, and keeps only elements seen at exactly one page
 * position. CollectBounds then switches the document to each such page, extracts text runs, unions
 * the outlines of the glyphs that fall in each element's span, and stores that union on the
 * element when it has area. The document's page id is restored afterwards.
 */
using System;
using System.Collections.Generic;

internal sealed class BoundsCollector : SelectionRange.Visitor
{
	/// <summary>
	/// Tracks one candidate element. Index -1 means nothing has been seen yet, and IsUnique turns
	/// false once there is a second sighting or a page with several content streams.
	/// </summary>
	internal sealed class PendingEntry
	{
		public SectionElement Target;

		public Page2 Key;

		public int Index = -1;

		public bool IsUnique = true;

		public PendingEntry(SectionElement target)
		{
			Target = target;
		}
	}

	private SelectionRange range;

	private Stack<PendingEntry> pending = new Stack<PendingEntry>();

	private Dictionary<Page2, List<PendingEntry>> entries = new Dictionary<Page2, List<PendingEntry>>();

	public static void CollectBounds(Document3 document)
	{
		int pageId = document.PageId;
		// Any exception abandons the rest of the pass without being rethrown. Values already
		// stored stay in place, and finally restores the original page id.
		try
		{
			BoundsCollector collector = new BoundsCollector();
			collector.range = new SelectionRange(document);
			if (collector.range.GetRoot() != null)
			{
				collector.Visit(collector.range.GetRoot());
				Rectangle2 unit = Rectangle2.FromCoordinates(0.0, 0.0, 1.0, 1.0);
				foreach (Page2 page in collector.entries.Keys)
				{
					document.PageId = page.Id;
					SelectionRange.SelectionEntry selection = new SelectionRange.SelectionEntry(page, page);
					selection.Resolve();
					TextExtractor extractor = new TextExtractor(document);
					extractor.GetOperation().SetOptions(document.Options);
					IList<TextRun> runs = extractor.ComputeResults();
					foreach (PendingEntry item in collector.entries[page])
					{
						Rectangle2 bounds = new Rectangle2();
						// item.Index picks this element's span, and its start and end indices are
						// turned into positions before the glyph test.
						SelectionRange.SelectionEntry.Span span = selection.GetSpans()[item.Index];
						span.SetStart(selection.GetPositions()[span.GetStartIndex()]);
						span.SetEnd(selection.GetPositions()[span.GetEndIndex()]);
						foreach (TextRun run in runs)
						{
							foreach (Glyph glyph in run.GetGlyphs())
							{
								int position = glyph.GetPosition();
								if (span.Contains(position))
								{
									// Each glyph outline is mapped through the unit square's
									// transform before its bounds join the union.
									Rectangle2 glyphBounds = Rectangle2.FromBounds(glyph.GetOutline().Transform(unit.ToTransform()));
									bounds.Union(glyphBounds);
								}
							}
						}
						// A union that gained no area, for example because no glyph fell in the
						// span, leaves the element untouched.
						if (bounds.HasArea)
						{
							ElementExtensions.SetEntryValue(item.Target, bounds);
						}
					}
				}
			}
		}
		catch (Exception)
		{
		}
		finally
		{
			document.PageId = pageId;
		}
	}

	public override void EnterElement(SectionElement element, Page2 page)
	{
		// Pushes exactly once per element, pushing null for non-candidates, so the Pop in
		// LeaveElement stays matched to this push. A candidate needs the table caption and no
		// existing first value.
		pending.Push(element.GetCaption() == StringTable.Get(1990314123) && ElementExtensions.FindFirstValue(element) == null ? new PendingEntry(element) : null);
	}

	public override void VisitContent(ContentStream stream, ParseContext context, int index, Page2 page)
	{
		VisitPage(page, index);
	}

	public override void VisitPage(Page2 page, int index)
	{
		// Peek needs a pushed slot, so content must be visited between EnterElement and
		// LeaveElement; a null slot means the element is not a candidate. For example, a first
		// visit to page A at index 2 sets Key to A and Index to 2, and any later visit marks the
		// entry not unique.
		PendingEntry entry = pending.Peek();
		if (entry == null)
		{
			return;
		}
		if (entry.Index >= 0 || (entry.Key != null && !ReferenceEquals(entry.Key, page)) || page.GetContentStreams().Length > 1)
		{
			entry.IsUnique = false;
		}
		entry.Key = page;
		entry.Index = index;
	}

	public override void LeaveElement(SectionElement element, Page2 page)
	{
		PendingEntry entry = pending.Pop();
		// Entries never visited, or seen more than once, are dropped here; the rest are grouped
		// under their page.
		if (entry == null || !entry.IsUnique || entry.Key == null || entry.Index < 0)
		{
			return;
		}
		entries.TryGetValue(entry.Key, out List<PendingEntry> value);
		if (value == null)
		{
			value = new List<PendingEntry>();
			entries[entry.Key] = value;
		}
		value.Add(entry);
	}
}
