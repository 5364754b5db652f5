/*
 * Collects names grouped by page index and writes them as a text report to a TextWriter. Callers
 * write the fixed headers with WriteHeaders, add entries with AddEntry, and then call Close. Close
 * writes the grouped entries and closes the writer, while Dispose disposes the writer without
 * writing entries. Either call leaves the writer field null, so the second call does nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

internal sealed class
    ReportWriter2 : IDisposable
{
    string
        title;

    string
        contentName;

    string
        stateName;

    TextWriter
        writer;

    /// <summary>
    /// Sorted by page index, so WriteEntries emits pages in ascending order whatever order the
    /// entries were added in.
    /// </summary>
    SortedDictionary<uint, List<string>>
        entries = new SortedDictionary<uint, List<string>>();

    public
        ReportWriter2(TextWriter stream)
    {
        writer = stream;
        title = ManifestStrings.ResolveString(-42295120);
        contentName = ManifestStrings.ResolveString(-42295153);
        stateName = ManifestStrings.ResolveString(-42295139);
    }

    /// <summary>
    /// WriteHeaders has to run before this, since the writer is null afterwards. Entries are
    /// written only once for the same reason.
    /// </summary>
    public void Close()
    {
        if (writer != null)
        {
            WriteEntries();
            writer.Close();
            writer = null;
        }
    }

    public void Dispose()
    {
        if (writer != null)
        {
            writer.Dispose();
            writer = null;
        }
    }

    void WriteContentHeader()
    {
        writer.WriteLine(ManifestStrings.ResolveString(-42295058), contentName);
        writer.WriteLine(ManifestStrings.ResolveString(-42295055));
        writer.WriteLine(ManifestStrings.ResolveString(-42294969));
        writer.WriteLine(ManifestStrings.ResolveString(-42294872));
        writer.WriteLine(ManifestStrings.ResolveString(-42294876));
        writer.WriteLine(ManifestStrings.ResolveString(-42294898));
    }

    void WriteStateHeader()
    {
        writer.WriteLine(ManifestStrings.ResolveString(-42294905), stateName);
        writer.WriteLine(ManifestStrings.ResolveString(-42294788));
        writer.WriteLine(ManifestStrings.ResolveString(-42293754));
        writer.WriteLine(ManifestStrings.ResolveString(-42293664));
        writer.WriteLine(ManifestStrings.ResolveString(-42293683));
        writer.WriteLine(ManifestStrings.ResolveString(-42293596));
        writer.WriteLine(ManifestStrings.ResolveString(-42293620));
        writer.WriteLine(ManifestStrings.ResolveString(-42293604));
        writer.WriteLine(ManifestStrings.ResolveString(-42293508));
        writer.WriteLine(ManifestStrings.ResolveString(-42294898));
    }

    public void WriteHeaders()
    {
        WriteContentHeader();
        WriteStateHeader();
    }

    /// <summary>
    /// Each page is written as a key line, then one line per name in insertion order, then a
    /// closing line.
    /// </summary>
    void WriteEntries()
    {
        foreach (var entry in entries)
        {
            writer.WriteLine(ManifestStrings.ResolveString(-42295058), FormatKey(entry.Key));
            var names = entry.Value;
            for (int index = 0; index < names.Count; index++)
            {
                writer.WriteLine(ManifestStrings.ResolveString(-42293515), names[index]);
            }
            writer.WriteLine(ManifestStrings.ResolveString(-42011302));
        }
    }

    /// <summary>
    /// Duplicate names on the same page are kept. Example: AddEntry("a", 3), AddEntry("b", 1) and
    /// AddEntry("c", 3) write page 1 with b, then page 3 with a and c.
    /// </summary>
    public void AddEntry(string name, uint pageIndex)
    {
        List<string> names;
        if (!entries.TryGetValue(pageIndex, out names))
        {
            entries.Add(pageIndex, names = new List<string>());
        }
        names.Add(name);
    }

    public string FormatKey(uint pageIndex)
    {
        return
            String.Format(ManifestStrings.ResolveString(-42293561), pageIndex);
    }

    public string GetTitle()
    {
        return
            title;
    }

    /// <summary>
    /// Returns the live dictionary, so changes made through it show up in the written report.
    /// </summary>
    public IDictionary<uint, List<string>> GetEntries()
    {
        return
            entries;
    }

    /// <summary>
    /// Null once Close or Dispose has run.
    /// </summary>
    public TextWriter GetWriter()
    {
        return
            writer;
    }
}
