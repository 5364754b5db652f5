using System;

// Restored for the build: the styled-text calls after the older Doc (030 ABCpdf3 Doc.cs): AddHtml(text) =
// mDoc.AddHtml(text, -1) ("Add a block of HTML styled text - return the text ID"), AddHtml(dummy, id) =
// mDoc.AddHtml(null, id) ("Chain a block of HTML styled text": the text continues into the current rectangle).
// 006's Document2.AddHtml(url) renders web pages, so the callers name them otherwise:
// - __n728b…(markup): OcrTextImporter adds the HTML-encoded word inside markup "otherwise it is drawn as plain text"
//   through AddText (__n8b4a…): the styled-text add.
// - ChainText(text, id): ReadOptions' `while (HasResource(id)) { CurrentPage = AddPage(); id = ChainText(text, id); … }`
//   is the older XReadOptions' `while (doc.Chainable(id)) { doc.Page = doc.AddPage(); id = doc.AddHtml(text, id); … }`;
//   the text argument is unused there, as in the older chain call.
// Other names here: __n531f…(pages) = SetUnicodeMap(int[]) (the document's one (int[]) member: the page remap over
// NDoc_RemapPagesIntArray, as the older RemapPages(doc, pages); PageRenderer passes 1..PageCount-1 to drop the last page);
// __nc41…(document, page, rect) = AddImage(Document2, int, XRect2) (ExportWriter sets DrawRectangle to the source page
// just before, the target AddImage draws into; judgement: alternative ImportPage, which ends in the same native Process);
// __n0c0bf…(path) = Read(path) (PageRenderer.LoadWithRetry loads the file, retrying while it fails; the one (string) ->
// void reader beside Save).
internal partial class Document2
{
    public int __n728b37ac2fcedfaaeb34b7da(string text)
    {
        int id = nativeDocument.AddStyledText(text, -1);
        GC.KeepAlive(this);
        return id;
    }

    public int ChainText(string text, int id)
    {
        int next = nativeDocument.AddStyledText(null, id);
        GC.KeepAlive(this);
        return next;
    }

    public void __n531f74154a55e618d876a07a(int[] pages) { SetUnicodeMap(pages); }

    public int __nc41462153ecefebd93cbcd24(Document2 source, int page, XRect2 rect) { return AddImage(source, page, rect); }

    public void __n0c0bf198d8847582535716d9(string path) { Read(path); }
}
