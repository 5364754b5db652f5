/*
 * Scans the XML fragment of each loaded page entry for elements with a non-empty source attribute
 * and reports them, grouped by a group attribute, to overridable hooks. Process creates the
 * per-group state once. For each page it sets the document's page number, reads the entries into
 * four parallel lists and processes them, so saved match counts and last indices carry across
 * pages.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using WebAlvetor.ImageGlue.Internal;

internal abstract class XmlEntryReader {

	public PageContents Source;
	public HashSet<string> Excluded, Included, Required;
	public int MatchCount;

	private XmlEntryReader() {}
	/// <summary>
	/// Throws a transcoded exception when the page contents are null; the second set becomes the
	/// exclusion filter.
	/// </summary>
	public XmlEntryReader(PageContents amapData, HashSet<string> amapUsedFonts) { Source = amapData; if(Source == null) throw IGException.Transcode(new NullReferenceException(ManifestStrings.ResolveString(-42381517)), true); Excluded = amapUsedFonts; }

	/// <summary>
	/// Holds the raw source values of the most recently read page only, and is null before Process
	/// runs.
	/// </summary>
	public List<string> GetNames() { return sources; }

	public void Process() {
		groupCounts = new Dictionary<string, int>();
		groupIndices = new Dictionary<string, int>();
		foreach(KeyValuePair<int, PageContents.CacheEntry> item in Source.GetLoadedEntries()) {
			Source.GetDocument().PageNumber = item.Key;
			ReadEntries(Source.GetDocument(), item.Value.Text);
			ProcessEntries(Source.GetDocument());
		}
	}
	private void ReadEntries(Document2 context, DeferredText Data) {
		sources = new List<string>();
		groups = new List<string>();
		ids = new List<string>();
		counts = new List<string>();
		System.IO.TextReader stream = null;
		XmlReader xml = null;
		try {
			stream = Data.OpenReader();
			XmlReaderSettings settings = new XmlReaderSettings(); settings.ConformanceLevel = ConformanceLevel.Fragment; settings.IgnoreWhitespace = true; settings.IgnoreComments = true;
			xml = XmlReader.Create(stream, settings);
			while(xml.Read()) {
				// Nodes with one resolved name are skipped whatever their type; other elements are
				// kept only with a non-empty source attribute, and a missing group, id or count is
				// stored as null.
				if(xml.Name.Equals(ManifestStrings.ResolveString(-42218218), StringComparison.InvariantCultureIgnoreCase)) {
					continue;
				} else if(xml.NodeType == XmlNodeType.Element) {
					string source = xml.GetAttribute(ManifestStrings.ResolveString(-42381546));
					if(source != null && source.Length > 0) {
						string group = xml.GetAttribute(ManifestStrings.ResolveString(-42381469));
						string cid = xml.GetAttribute(ManifestStrings.ResolveString(-42381450));
						string count = xml.GetAttribute(ManifestStrings.ResolveString(-42381479));
						sources.Add(source);
						groups.Add(group);
						ids.Add(cid);
						counts.Add(count);
					}
				}
			}
		} finally {
			if(xml != null) xml.Close();
			if(stream != null) stream.Dispose();
		}
	}
	private void ProcessEntries(Document2 context) {
		int count = sources.Count;
		for(int i = 0; i < count; i++) {
			string source = PageContents.GetTrailingToken(sources[i]);
			if(Excluded == null || Excluded.Contains(source) == false) {
				string group = groups[i];
				// On a group change, the outgoing group's MatchCount and lastIndex are saved and
				// the incoming group's are restored, or reset to 0 and -1 for a new or null group.
				if(group != currentGroup) {
					if(currentGroup != null) { groupCounts[currentGroup] = MatchCount; groupIndices[currentGroup] = lastIndex; }
					OnGroupChanged(currentGroup, group); currentGroup = group;
					if(currentGroup == null || groupCounts.TryGetValue(currentGroup, out MatchCount) == false) MatchCount = 0;
					if(currentGroup == null || groupIndices.TryGetValue(currentGroup, out lastIndex) == false) lastIndex = -1;
				}
				// Required sources lower MatchCount on every visit, while Included ones raise it
				// only when the entry is actually reported.
				if(Required != null && Required.Contains(source)) MatchCount--;
				// Entries are reported only past the group's lastIndex; e.g. a group saved with
				// lastIndex 5 skips its entries at indices 0 to 5 when it comes back.
				if(i > lastIndex) {
					lastIndex = i;
					OnEntry(context, source, sources[i], group, ids[i], counts[i]);
					if(Included != null && Included.Contains(source)) MatchCount++;
				}
			}
		}
		OnGroupChanged(currentGroup, null); currentGroup = null;	
	}
	private string currentGroup;
	private int lastIndex;
	private Dictionary<string, int> groupCounts, groupIndices;
	private List<string> sources, groups, ids, counts;

	/// <summary>
	/// A null or non-numeric group becomes 0.
	/// </summary>
	private void OnGroupChanged(string a, string b) {
		int old = 0, value = 0;
		if(a != null) int.TryParse(a, out old);
		if(b != null) int.TryParse(b, out value);
		OnGroupChanged(old, value);
	}

	public virtual void OnGroupChanged(int a, int b) { }
	/// <summary>
	/// Parses group, id and count, with non-numeric values becoming 0, and passes the untrimmed
	/// source second and the trailing token third.
	/// </summary>
	public virtual void OnEntry(Document2 a, string aSource, string aBytes, string b, string c, string d) {
		int _b = 0, _c = 0, _d = 0;
		int.TryParse(b, out _b);
		int.TryParse(c, out _c);
		int.TryParse(d, out _d);
		OnEntry(a, aBytes, aSource, _b, _c, _d);
	}
	public virtual void OnEntry(Document2 a, string aSource, string aBytes, int b, int c, int d) { }

}
