using System;
using System.Collections.Generic;

// Restored for the build: the other copy's ImageOperation (015 PatternFillContainer.cs) by twin statements: constructor
// over a document making a new, uninitialised PageContents (TextLayoutBuilder / DocumentOptimizer / PathCollector pass the
// document), Get/SetDocument = Get/SetOperation (the PageContents evaluated; TextLayoutBuilder hands its own session in),
// Get/SetIncludeLinks = Get/SetIncludeObjects (false by default: every image object of the document gets an entry first),
// CollectLinks = ComputeResults (a list, one TileSet per image object, ordered by object id; 015's bzc is TileSet(Document2, id)).
// The whole of it (the includeObjects pre-fill and the scan (015 PageScanner / CacheScanner over PageContents' loaded pages) rests on the page
// loading this generation lacks (PageContents.Loading.cs) and on scanner classes in no copy), so CollectLinks throws NotSupportedException naming the scanners after the null check.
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

	public PageContents GetDocument() { return operation; }
	public void SetDocument(PageContents value) { operation = value; }

	public IList<TileSet> CollectLinks()
	{
		if (operation == null) throw new NullReferenceException(nameof(operation));
		throw new NotSupportedException("LinkCollector.CollectLinks: the page/cache scanners (015 ImageOperation.PageScanner/CacheScanner) are missing in this generation");
	}
}
