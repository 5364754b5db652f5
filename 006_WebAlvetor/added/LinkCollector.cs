using System;
using System.Collections.Generic;

internal partial class LinkCollector
{
	private PageContents operation;
	private bool includeObjects;

	public LinkCollector(Document2 document)
	{
		operation = new PageContents(document);
	}

	public bool GetIncludeLinks() { return includeObjects; }
	public void SetIncludeLinks(bool value) { includeObjects = value; }

	public PageContents GetPageContents() { return operation; }
	public void SetDocument(PageContents value) { operation = value; }

	public IList<TileSet> CollectLinks()
	{
		if (operation == null) throw new NullReferenceException(nameof(operation));
		throw new NotSupportedException("LinkCollector.CollectLinks: the page/cache scanners (015 ImageOperation.PageScanner/CacheScanner) are missing in this generation");
	}
}
