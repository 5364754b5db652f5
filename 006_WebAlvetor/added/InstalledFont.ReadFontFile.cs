// Restored for the build: InstalledFont.ReadFontFile(path), LoadFromFile's direct read (missing in every copy). The
// fonts of the file as the engine reads them: NFontStore_AddFont over the file with the system fonts' store
// (`default(NativeFontStore)`, as ListSegment.DeriveFace passes for them; NativeFontStore.LoadFile gathers the records),
// each record wrapped as the static lookups wrap theirs (FromRecords: FontLoader without a cache), an empty array when
// none (LoadFromFile then adds the file to a temporary document and reads again). Judgement: the store-less read;
// alternative: a new FontSession's FindAll(path, false), whose fonts would go with the session.
internal sealed partial class InstalledFont
{
    private static InstalledFont[] ReadFontFile(string path)
    {
        System.Collections.Generic.List<global::FontHandle.FontRecord> records = new System.Collections.Generic.List<global::FontHandle.FontRecord>();
        default(NativeFontStore).LoadFile(path, records);
        return FromRecords(records.ToArray());
    }
}
