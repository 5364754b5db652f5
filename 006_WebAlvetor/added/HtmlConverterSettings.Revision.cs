// RevisionEditor's settings calls (lead decision 4), written over the four bool options of the connection options
// that nothing else sets (SetOptionD/E/I/J), by what the worker does with each (HtmlToPdfConverter sends them as
// GENERATE_TAGGED, GENERATE_OUTLINE, EPUB_SPREAD_TYPE, EPUB_PAGE_SECTION) and what RevisionEditor does after the
// conversion: SetMarkRedacted = D (tagged output: with MarkRedacted on, EndAdd collects and merges the structure
// elements, PathCollector/MergeGroups), SetMarkOrphans = E (outline: with MarkOrphans on, EndAdd walks the
// bookmarks, LinkBookmarks). **Judgement** SetActive = J (EPUB_PAGE_SECTION: RevisionEditor switches it on and off
// together with the section bounds and the start/end anchors that delimit the section); alternative I.
// PageLimit (set to 800 by RevisionEditor, read by nobody; no setting, bag entry or worker field carries a page
// cap): kept as the value the caller sets.
internal partial class HtmlConverterSettings
{
    internal void SetMarkRedacted(bool a) { SetOptionD(a); }
    internal void SetMarkOrphans(bool a) { SetOptionE(a); }
    internal void SetActive(bool a) { SetOptionJ(a); }
    internal int PageLimit { get; set; }
}
