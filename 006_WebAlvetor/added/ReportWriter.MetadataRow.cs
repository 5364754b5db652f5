using System;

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
