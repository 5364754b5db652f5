using System.Collections.Generic;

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

	public Document2 GetDocument() { return document; }

	public Dictionary<int, CacheEntry> GetLoadedEntries() { return loadedEntries; }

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
