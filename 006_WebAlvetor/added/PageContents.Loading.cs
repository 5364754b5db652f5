using System;
using System.Collections.Generic;

// Restored for the build: the page loading of the page-content session, after the other copy's PageContents (015
// PageContents.cs, another generation), mapped by the callers' roles:
// - LoadPages() / afqu() / Flatten() (all pages, before GetText or a font subset) = MarkAllDirty (pages 1..PageCount);
// - LoadPages(n) / afqu(n) / SetPage(n) (one page, "doc.PageNumber") = MarkPageDirty(n) (1-based, range-checked);
// - AttachLayers(page, layers) (TextLayer: one page with chosen layers) = AddPage(page, layers);
// - afqw(n) (DocumentOptimizer after each page's use) = ReleaseEntry(n): drops the loaded text of page n;
// - afpt (DocumentOptimizer's "prohibit" id set) = referencedIds, the one internal HashSet<int> of ids the loading records.
// 015's LoadPage/AddPage fill an entry from the page's content rendered as text in the SvgPlus2 format through a page
// operation whose method key this generation shows nowhere (PageRef.TextFormat has no such member, 015's ExportWriter and
// 012's TextExtractor are in no copy), so the loading step throws NotSupportedException naming it. 015's range messages are
// plain text shown nowhere in 006: the range errors carry the parameter name only.
internal partial class PageContents
{
	internal HashSet<int> afpt = new HashSet<int>();

	public void LoadPages()
	{
		int count = document.PageCount;
		if (count > 0) LoadRange(1, count);
	}

	public void afqu() { LoadPages(); }

	public void Flatten() { LoadPages(); }

	public void LoadPages(int page)
	{
		if (page < 1 || page > document.PageCount) throw new ArgumentOutOfRangeException(nameof(page));
		LoadRange(page, page);
	}

	public void afqu(int page) { LoadPages(page); }

	public void SetPage(int page) { LoadPages(page); }

	public void AttachLayers(PageRef page, LayerInfo2[] layers)
	{
		throw new NotSupportedException("PageContents.AttachLayers: the page's SvgPlus2 content text (015 PageContents.CreateStream) is missing in this generation");
	}

	public void afqw(int page)
	{
		CacheEntry entry;
		if (!loadedEntries.TryGetValue(page, out entry) || entry == null || entry.Text == null) return;
		entry.Text = null;
	}

	private void LoadRange(int first, int last)
	{
		for (int n = first; n <= last; n++)
		{
			if (loadedEntries.ContainsKey(n)) continue;
			throw new NotSupportedException("PageContents page loading: the page's SvgPlus2 content text (015 PageContents.LoadPage/CreateStream) is missing in this generation");
		}
	}
}
