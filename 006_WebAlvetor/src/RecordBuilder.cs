internal static class RecordBuilder
{
    /// <summary>
    /// The record is created before parsing, so a null parse result still yields a record; in that
    /// case the fields get fixed text values instead of the parsed numbers.
    /// </summary>
    public static int BuildRecord(IFieldValueStore store, string numbers, string name, int number)
    {
        int record = store.ReadLength();
        double[] values = NumberListParser.ParseFourNumbers(numbers);
        store.SetValue(record, ManifestStrings.ResolveString(-42038379), name);
        store.SetValue(record, ManifestStrings.ResolveString(-42038277), ManifestStrings.ResolveString(-42038281));
        store.SetValue(record, ManifestStrings.ResolveString(-42038336), number);
        if (values == null)
        {
            store.SetValue(record, ManifestStrings.ResolveString(-42038313), ManifestStrings.ResolveString(-42045152));
            store.SetValue(record, ManifestStrings.ResolveString(-42038313), ManifestStrings.ResolveString(-42045152));
        }
        else
        {
            // Only the first and fourth parsed numbers are stored here.
            store.SetValue(record, ManifestStrings.ResolveString(-42039263), values[0]);
            store.SetValue(record, ManifestStrings.ResolveString(-42039263), values[3]);
        }
        store.SetValue(record, ManifestStrings.ResolveString(-42039263), ManifestStrings.ResolveString(-42046743));
        return record;
    }
}
