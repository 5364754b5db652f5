using System;
using System.Collections.Generic;

internal partial class PageContents
{
	internal HashSet<int> prohibitedObjects = new HashSet<int>();

	public void LoadPages()
	{
		int count = document.PageCount;
		if (count > 0) LoadRange(1, count);
	}

	public void LoadPages(int page)
	{
		if (page < 1 || page > document.PageCount) throw new ArgumentOutOfRangeException(nameof(page));
		LoadRange(page, page);
	}

	public void AttachLayers(PageRef page, LayerInfo2[] layers)
	{
		throw new NotSupportedException("PageContents.AttachLayers: the page's SvgPlus2 content text (015 PageContents.CreateStream) is missing in this generation");
	}

	public void ClearPageText(int page)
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
