/*
 * Writes rows into an IFieldValueStore. Each helper creates a row with GetKeyIndex, sets named
 * fields on it and returns the row index, so callers can link rows together. WriteSeriesHeader
 * takes a RowPair, which creates its two shared rows on first use and returns the same indices
 * after that. WriteLinkedRows and RowPair store one row's index as a field of another row, while
 * ClampAxisBounds edits an existing row given by its index.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>Вспомогательный класс для создания словаря параметров.</summary>
internal static partial class ReportWriter
{
    /// <summary>
    /// Calling FirstRow and SecondRow here creates the pair for the first header written with a
    /// given RowPair; later headers point to the same two rows. The enabled flag picks one of two
    /// strings and writes it to two separate fields.
    /// </summary>
    public static int WriteSeriesHeader(
        IFieldValueStore store, string format, int index, string source, bool enabled, RowPair rows)
    {
        int row = store.GetKeyIndex(ManifestStrings.ResolveString(-42028870));

        store.SetValue(row, ManifestStrings.ResolveString(-42028820), format);
        store.SetValue(row, ManifestStrings.ResolveString(-42028803), rows.FirstRow());
        store.SetValue(row, ManifestStrings.ResolveString(-42028863), rows.SecondRow());
        store.SetValue(row, ManifestStrings.ResolveString(-42028843), index);
        store.SetValue(row, ManifestStrings.ResolveString(-42028762), enabled ? ManifestStrings.ResolveString(-42028786) : ManifestStrings.ResolveString(-42028752));
        store.SetValue(row, ManifestStrings.ResolveString(-42028796), enabled ? ManifestStrings.ResolveString(-42028786) : ManifestStrings.ResolveString(-42028752));
        store.SetValue(row, ManifestStrings.ResolveString(-42028777), source);

        return row;
    }

    /// <summary>
    /// The step is formatted with the invariant culture, so the decimal separator is a period
    /// whatever the current culture is.
    /// </summary>
    public static int WriteRangeRow(IFieldValueStore store, int index, string format, double step, string source, string descriptor)
    {
        int row = store.GetKeyIndex(ManifestStrings.ResolveString(-42028703));

        store.SetValue(row, ManifestStrings.ResolveString(-42028625), string.Format(NumberFormatInfo.InvariantInfo, ManifestStrings.ResolveString(-42028610), step));
        store.SetValue(row, ManifestStrings.ResolveString(-42028777), source);
        store.SetValue(row, ManifestStrings.ResolveString(-42028649), descriptor);
        store.SetValue(row, ManifestStrings.ResolveString(-42028820), format);
        store.SetValue(row, ManifestStrings.ResolveString(-42028843), index);

        return row;
    }

    /// <summary>
    /// Parses four numbers; if parsing gives null or fewer than four values, the row is left
    /// untouched. Values 0 and 1 act as upper limits on two stored numbers, and values 2 and 3 as
    /// lower limits. A stored number outside its limit is replaced, and a paired field is cleared
    /// to an empty string.
    /// </summary>
    public static void ClampAxisBounds(IFieldValueStore store, int row, string bounds)
    {
        double[] values = NumberListParser.ParseFourNumbers(bounds);

        if(values == null || values.Length < 4)
        {
            return;
        }

        if(store.ReadNumber(row, ManifestStrings.ResolveString(-42027392)) > values[0])
        {
            store.SetValue(row, ManifestStrings.ResolveString(-42027369), string.Empty);
            store.SetValue(row, ManifestStrings.ResolveString(-42027392), values[0]);
        }

        if(store.ReadNumber(row, ManifestStrings.ResolveString(-42027270)) > values[1])
        {
            store.SetValue(row, ManifestStrings.ResolveString(-42027319), string.Empty);
            store.SetValue(row, ManifestStrings.ResolveString(-42027270), values[1]);
        }

        if(store.ReadNumber(row, ManifestStrings.ResolveString(-42027300)) < values[2])
        {
            store.SetValue(row, ManifestStrings.ResolveString(-42027229), string.Empty);
            store.SetValue(row, ManifestStrings.ResolveString(-42027300), values[2]);
        }

        if(store.ReadNumber(row, ManifestStrings.ResolveString(-42027210)) < values[3])
        {
            store.SetValue(row, ManifestStrings.ResolveString(-42027259), string.Empty);
            store.SetValue(row, ManifestStrings.ResolveString(-42027210), values[3]);
        }

        // The corners are rebuilt with min and max, so their order does not depend on the input
        // order. For example, 10, 5, 2, 8 give x1 2, x2 10, y1 8, y2 5, written as (2,8), (10,8),
        // (2,5), (10,5).
        double x1 = Math.Min(values[0], values[2]);
        double x2 = Math.Max(values[0], values[2]);
        double y1 = Math.Max(values[1], values[3]);
        double y2 = Math.Min(values[1], values[3]);

        // All eight numbers go to the same field key, one SetValue per coordinate, with x before y
        // for each corner.
        store.SetValue(row, ManifestStrings.ResolveString(-42027160), x1);
        store.SetValue(row, ManifestStrings.ResolveString(-42027160), y1);
        store.SetValue(row, ManifestStrings.ResolveString(-42027160), x2);
        store.SetValue(row, ManifestStrings.ResolveString(-42027160), y1);
        store.SetValue(row, ManifestStrings.ResolveString(-42027160), x1);
        store.SetValue(row, ManifestStrings.ResolveString(-42027160), y2);
        store.SetValue(row, ManifestStrings.ResolveString(-42027160), x2);
        store.SetValue(row, ManifestStrings.ResolveString(-42027160), y2);
    }

    public static int WriteTitleRow(IFieldValueStore store, string format, string descriptor)
    {
        int row = store.GetKeyIndex(ManifestStrings.ResolveString(-42027152));

        store.SetValue(row, ManifestStrings.ResolveString(-42027118), descriptor);
        store.SetValue(row, ManifestStrings.ResolveString(-42028820), format);

        return row;
    }

    /// <summary>
    /// The step uses a different format string from WriteRangeRow but the same invariant culture.
    /// Each pair writes a fixed marker value, then its key, then its value, all to the same field
    /// keys. An empty sequence therefore leaves only the four header fields.
    /// </summary>
    public static int WriteKeyValueRows(
        IFieldValueStore store,
        string format,
        double step,
        int index,
        string source,
        IEnumerable<KeyValuePair<string, string>> points)
    {
        int row = store.GetKeyIndex(ManifestStrings.ResolveString(-42027040));

        store.SetValue(row, ManifestStrings.ResolveString(-42028625), string.Format(NumberFormatInfo.InvariantInfo, ManifestStrings.ResolveString(-42028020), step));
        store.SetValue(row, ManifestStrings.ResolveString(-42028843), index);
        store.SetValue(row, ManifestStrings.ResolveString(-42028777), source);
        store.SetValue(row, ManifestStrings.ResolveString(-42028820), format);

        foreach(KeyValuePair<string, string> pair in points)
        {
            store.SetValue(row, ManifestStrings.ResolveString(-42027936), ManifestStrings.ResolveString(-42027907));
            store.SetValue(row, ManifestStrings.ResolveString(-42027958), pair.Key);
            store.SetValue(row, ManifestStrings.ResolveString(-42027958), pair.Value);
        }

        return row;
    }

    /// <summary>
    /// The value row is created first because the second row stores its index; the index returned
    /// is that of the second row.
    /// </summary>
    public static int WriteLinkedRows(IFieldValueStore store, string format, string value)
    {
        int linked = store.GetKeyIndex(ManifestStrings.ResolveString(-42027940));

        store.SetValue(linked, ManifestStrings.ResolveString(-42027846), value);

        int row = store.GetKeyIndex(ManifestStrings.ResolveString(-42027852));

        store.SetValue(row, ManifestStrings.ResolveString(-42028820), format);
        store.SetValue(row, ManifestStrings.ResolveString(-42027713), linked);

        return row;
    }

    /// <summary>
    /// Creates its two rows at most once per instance. Until FirstRow or SecondRow is called, both
    /// indices stay -1 and the store is not touched.
    /// </summary>
    internal sealed class RowPair(IFieldValueStore store)
    {
        private bool initialized;
        private int firstRow = -1;
        private int secondRow = -1;
        private readonly IFieldValueStore fieldStore = store;

        private void EnsureRows()
        {
            if (initialized)
            {
                return;
            }

            // A nonzero setting chooses the first row kind, otherwise the second. Both rows use
            // the same kind and the same looked-up key id, and differ only in the argument
            // formatted into one field.
            string kind =
                ImageGlueSettings.GetInteger(ManifestStrings.ResolveString(-42065660)) != 0
                ? ManifestStrings.ResolveString(-42028117)
                : ManifestStrings.ResolveString(-42028276);

            int keyId = fieldStore.FindKey(ManifestStrings.ResolveString(-42028069));

            firstRow = fieldStore.GetKeyIndex(kind);
            fieldStore.SetValue(firstRow, ManifestStrings.ResolveString(-42029010), keyId);
            fieldStore.SetValue(firstRow, ManifestStrings.ResolveString(-42029047), string.Format(ManifestStrings.ResolveString(-42029030), ManifestStrings.ResolveString(-42028894)));

            secondRow = fieldStore.GetKeyIndex(kind);
            fieldStore.SetValue(secondRow, ManifestStrings.ResolveString(-42029010), keyId);
            fieldStore.SetValue(secondRow, ManifestStrings.ResolveString(-42029047), string.Format(ManifestStrings.ResolveString(-42029030), ManifestStrings.ResolveString(-42056028)));

            initialized = true;
        }

        public int FirstRow()
        {
            EnsureRows();
            return firstRow;
        }

        public int SecondRow()
        {
            EnsureRows();
            return secondRow;
        }
    }
}
