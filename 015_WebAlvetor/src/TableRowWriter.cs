/// <summary>
/// WriteRow claims a new row from the sink and writes the label, a fixed string-table text and the
/// number. If parsing the values string gives null, the same fixed text is written twice; otherwise
/// parsed[0] and parsed[3] are written, so a successful parse needs at least four entries. A
/// closing fixed entry follows, and the row index is returned.
/// </summary>
internal static class TableRowWriter
{
    public static int WriteRow(ReportSink sink, string values, string label, int number)
    {
        int row = sink.__nc898805dd721448bb9d483b7();
        double[] parsed = ValueParser.ahvb(values);
        sink.__n039cc3082ed3eba64d31e107(row, StringTable.adwg(1990466235), label);
        sink.__n039cc3082ed3eba64d31e107(row, StringTable.adwg(1990466261), StringTable.adwg(1990466265));
        sink.__n039cc3082ed3eba64d31e107(row, StringTable.adwg(1990466286), number);
        if (parsed == null)
        {
            sink.__n039cc3082ed3eba64d31e107(row, StringTable.adwg(1990466297), StringTable.adwg(1990516750));
            sink.__n039cc3082ed3eba64d31e107(row, StringTable.adwg(1990466297), StringTable.adwg(1990516750));
        }
        else
        {
            sink.__n039cc3082ed3eba64d31e107(row, StringTable.adwg(1990465807), parsed[0]);
            sink.__n039cc3082ed3eba64d31e107(row, StringTable.adwg(1990465807), parsed[3]);
        }
        sink.__n039cc3082ed3eba64d31e107(row, StringTable.adwg(1990465807), StringTable.adwg(1990523847));
        return row;
    }
}
