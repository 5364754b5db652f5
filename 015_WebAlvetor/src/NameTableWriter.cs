/*
 * Collects pairs of a record locator and text, and writes them as one or more records of kind
 * ekag. Write splits the entries into groups of at most 65535 and returns the byte total that
 * WriteGroup reports for all groups. A group of one writes its length up front. A larger group
 * writes a placeholder length and patches it once the texts are written.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security.Cryptography;

internal sealed class NameTableWriter : ElementVisitor
{
  [StructLayout(LayoutKind.Auto)]
  private struct NameEntry
  {
    public RecordLocator Name;
    public string Text;

    public NameEntry(RecordLocator a, string b)
    {
      Name = a;
      Text = b;
    }
  }

  private List<NameEntry> entries;

  public NameTableWriter()
  {
    entries = new List<NameEntry>();
  }

  public void AddEntry(RecordLocator a, string b)
  {
    entries.Add(new NameEntry(a, b));
  }

  public override uint Write(ByteWriter a, SequenceCounter b)
  {
    if (entries.Count <= 0)
      return 0;
    uint e = 0;
    // Example: 70000 entries are written as groups of 65535 and 4465.
    var g = entries.Count > 0xffff ? (ushort)0xffff : (ushort)entries.Count;
    for (var i = 0; i < entries.Count; i += g)
      {
        if (g > entries.Count - i)
          g = (ushort)(entries.Count - i);
        e += WriteGroup(a, i, g);
      }
    return e;
  }

  private uint WriteGroup(ByteWriter a, int b, ushort e)
  {
    uint g;
    NameEntry i;
    if (e == 1)
      {
        i = entries[b];
        // The body is 2 bytes of count, 2 of kind and the text size from tqp. Below 63 the length
        // fits in the header and 2 header bytes are counted; otherwise the 0x3f header is followed
        // by a separate length and 6 are counted.
        g = 4 + ByteWriter.tqp(i.Text);
        if (g < 63)
          {
            a.tqe(g, AtomKind.ekag);
            g += 2;
          }
        else
          {
            a.tqe(0x3f, AtomKind.ekag);
            a.tpy(g);
            g += 6;
          }
        a.tpw(1);
        a.tpw(i.Name.GetKind());
        a.tqo(i.Text);
        return g;
      }
    a.tqe(0x3f, AtomKind.ekag);
    // The position is saved so tpp can write the real body length over the zero; the return value
    // adds 6 for the header and length.
    long m = a.tpj();
    a.tpy(0);
    a.tpw(e);
    g = 2;
    for (var p = b + e; b < p; b++)
      {
        i = entries[b];
        a.tpw(i.Name.GetKind());
        // The text size comes from the value tqo returns as it writes.
        g += 2 + a.tqo(i.Text);
      }
    a.tpp(m, g);
    return 6 + g;
  }
}
