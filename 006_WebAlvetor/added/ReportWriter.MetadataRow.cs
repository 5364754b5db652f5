using System;

// Restored for the build: the metadata row writer ImageGlue.2.cs calls (a Word comment's author, date and text, as
// GeneratedInternalAPI.next.cs fills FileEntryInfo), declared in no copy. Written as its sibling row writers: a new
// row of the given kind, the rectangle under the key every sibling stores it under (-42028820, also the key the
// caller reads the rectangle by), then the row's id. The keys of the name, date and text are hidden strings this
// copy shows no id for: each is a placeholder naming itself, as StringDecoder answers one naming the id.
internal static partial class ReportWriter
{
    public static int WriteMetadataRow(IFieldValueStore store, string format, string name, string kind, DateTime modified, string text)
    {
        int row = store.GetKeyIndex(kind);

        store.SetValue(row, ManifestStrings.ResolveString(-42028820), format);
        store.SetValue(row, "[key WriteMetadataRow.name]", name);
        store.SetValue(row, "[key WriteMetadataRow.modified]", modified);
        store.SetValue(row, "[key WriteMetadataRow.text]", text);

        return row;
    }
}
