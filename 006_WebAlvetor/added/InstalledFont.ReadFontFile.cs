// InstalledFont.ReadFontFile, LoadFromFile's direct read.
internal sealed partial class InstalledFont
{
    private static InstalledFont[] ReadFontFile(string path)
    {
        System.Collections.Generic.List<global::FontHandle.FontRecord> records = new System.Collections.Generic.List<global::FontHandle.FontRecord>();
        default(NativeFontStore).LoadFile(path, records);
        return FromRecords(records.ToArray());
    }
}
