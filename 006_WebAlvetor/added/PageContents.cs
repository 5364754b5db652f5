using System.Collections.Generic;

// Restored for the build: missing from every copy; written from its callers. The page-content session that
// TextOperation, TextLayoutBuilder, ReduceSizeOperation and DocumentOptimizer build over a document
// (`new PageContents(doc)`, then settings, then LoadPages). The older copy's TextOperation (030 ABCpdf11
// Operations/TextOperation.cs) builds the same object as its `Doc` and sets four tracking flags in the same order
// (links off, regions off, text on, marked content on); 006 sets AllowNesting(false), OptionTwo(false),
// OptionFour(true), OptionFive(true) there.
// Written here: the document it works on (GetPageSource; DocumentOptimizer reads it as afpw and TextSegment as
// GetDocument: `afpx().Keys` then `afpw().PageNumber = id` is TextLayoutBuilder's `GetLoadedEntries().Keys` then
// `GetPageSource().PageNumber = pageId`), the loaded pages by page id (GetLoadedEntries / afpx) and the settings the
// callers set and read. Not written (the loading itself is shown nowhere): LoadPages / afqu / afqw, Flatten,
// FindResource / FindAtom, AttachLayers, GetTrailingToken, afpt.
internal partial class PageContents
{
	private readonly Document2 document;
	private readonly Dictionary<int, CacheEntry> loadedEntries = new Dictionary<int, CacheEntry>();
	private bool allowNesting;
	private bool optionOne;
	private bool optionTwo;
	private bool optionThree;
	private bool optionFour;
	private bool optionFive;
	private bool isCompressed;
	private bool isLocked;
	private bool useAlternate;

	internal PageContents(Document2 document)
	{
		this.document = document;
	}

	public Document2 GetPageSource() { return document; }
	public Document2 afpw() { return document; }
	public Document2 GetDocument() { return document; }

	public Dictionary<int, CacheEntry> GetLoadedEntries() { return loadedEntries; }
	public Dictionary<int, CacheEntry> afpx() { return loadedEntries; }

	public void SetAllowNesting(bool value) { allowNesting = value; }
	public bool GetOptionOne() { return optionOne; }
	public void SetOptionOne(bool value) { optionOne = value; }
	public void SetOptionTwo(bool value) { optionTwo = value; }
	public void SetOptionThree(bool value) { optionThree = value; }
	public void SetOptionFour(bool value) { optionFour = value; }
	public void SetOptionFive(bool value) { optionFive = value; }
	public void SetIsCompressed(bool value) { isCompressed = value; }
	public bool GetIsLocked() { return isLocked; }
	public void SetIsLocked(bool value) { isLocked = value; }
	public void SetUseAlternate(bool value) { useAlternate = value; }
}
