// Restored for the build: AppendContent(text) / InsertContent(text), called only by RevisionEditor.AppendAfter /
// InsertBefore ("Adds web content to the current document"), between BeginAdd (which sets the HTML options' bounds
// and engine) and EndAdd. Their argument is a plain string that can be a URL or markup, so the argument's type does not
// decide between AddUrl and AddHtml; both are written from their callers with the document's own rule for such a
// string, AddImage(string, int): markup (first char '<') goes to AddHtml, anything else to AddUrl, each through its
// one-argument form, which applies the HTML options BeginAdd configured. No copy shows a position difference between
// appending and inserting (no twin of RevisionEditor in any copy), so none is written: both add at the current page.
partial class Document2
{
    internal int AppendContent(string text)
    {
        return AddWebContent(text);
    }

    internal int InsertContent(string text)
    {
        return AddWebContent(text);
    }

    private int AddWebContent(string text)
    {
        if (!string.IsNullOrEmpty(text) && text[0] == '<') return AddHtml(text);
        return AddUrl(text);
    }
}
