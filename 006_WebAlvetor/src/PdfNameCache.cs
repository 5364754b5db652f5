/*
 * Builds and caches key strings, and owns two lazily created readers that are passed to a
 * Document2 through SetInfo. Each Get*Key method builds its string on the first call and keeps it
 * in a field, so later calls return the same instance. The identity key embeds a callback pointer
 * from the buffer reader. The first, second and third keys each put a prefix before the shared
 * base key, which embeds a callback pointer from the string reader. WriteElements and WriteBytes
 * use the reader fields directly, so a key getter that creates the matching reader must run before
 * them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

#nullable disable

/// <summary>Not for end-user consumption.</summary>
internal sealed partial class PdfNameCache
{
  /// <summary>
  /// Created only by GetStringReader; stays null until GetFirstKey, GetSecondKey or GetThirdKey has
  /// run.
  /// </summary>
  private NativeStringReader stringReader;
  private PinnedBufferReader bufferReader;
  private string identityKey;
  private string baseKey;
  private string firstKey;
  private string secondKey;
  private string thirdKey;
  /// <summary>Not for end-user consumption.</summary>
  public PageRenderer2.ScratchHolder Scratch;
  /// <summary>Not for end-user consumption.</summary>
  public GraphicsCanvas.MetricsProviders Metrics;
  /// <summary>Not for end-user consumption.</summary>
  public StrokeStyle.DashPatternCache PatternFilter;

  /// <summary>Not for end-user consumption.</summary>
  public PdfNameCache()
  {
  }

  private NativeStringReader GetStringReader()
  {
    if (this.stringReader == null)
      this.stringReader = new NativeStringReader();
    return this.stringReader;
  }

  private PinnedBufferReader GetBufferReader()
  {
    if (this.bufferReader == null)
      this.bufferReader = new PinnedBufferReader();
    return this.bufferReader;
  }

  /// <summary>Not for end-user consumption.</summary>
  public string GetIdentityKey()
  {
    // Both pointer parts are formatted with the same format string, so the zero pointer and the
    // callback pointer follow one layout.
    if (this.identityKey == null)
      this.identityKey = string.Concat(new string[]
      {
        ManifestStrings.ResolveString(-42188449),
        IntPtr.Zero.ToString(ManifestStrings.ResolveString(-42041456)),
        ManifestStrings.ResolveString(-42047742),
        this.GetBufferReader().GetByteCallbackPointer().ToString(ManifestStrings.ResolveString(-42041456)),
        ManifestStrings.ResolveString(-42188375)
      });
    return this.identityKey;
  }

  private string GetBaseKey()
  {
    if (this.baseKey == null)
      this.baseKey = string.Concat(new string[]
      {
        ManifestStrings.ResolveString(-42188357),
        IntPtr.Zero.ToString(ManifestStrings.ResolveString(-42041456)),
        ManifestStrings.ResolveString(-42047742),
        this.GetStringReader().GetUtf8CallbackPointer().ToString(ManifestStrings.ResolveString(-42041456)),
        ManifestStrings.ResolveString(-42188361)
      });
    return this.baseKey;
  }

  /// <summary>Not for end-user consumption.</summary>
  public string GetFirstKey()
  {
    // All three prefixed keys go through GetBaseKey, so the string reader and the base key are
    // created once and shared.
    if (this.firstKey == null)
      this.firstKey = ManifestStrings.ResolveString(-42188398) + this.GetBaseKey();
    return this.firstKey;
  }

  /// <summary>Not for end-user consumption.</summary>
  public string GetSecondKey()
  {
    if (this.secondKey == null)
      this.secondKey = ManifestStrings.ResolveString(-42188292) + this.GetBaseKey();
    return this.secondKey;
  }

  /// <summary>Not for end-user consumption.</summary>
  public string GetThirdKey()
  {
    if (this.thirdKey == null)
      this.thirdKey = ManifestStrings.ResolveString(-42188324) + this.GetBaseKey();
    return this.thirdKey;
  }

  /// <summary>Not for end-user consumption.</summary>
  public void WriteElements(Document2 a, int j, string k, int l, IList<ArraySlice<byte>> slices)
  {
    try
    {
      // The slices are set before SetInfo, and the finally block releases the reader even if
      // SetInfo throws.
      this.bufferReader.buffers = slices;
      IFormatProvider invariantInfo = NumberFormatInfo.InvariantInfo;
      // Joins l and the slice count with a separator, using invariant digits; for example, l = 5
      // with 3 slices gives "5", the separator, then "3".
      a.SetInfo(j, k, l.ToString(invariantInfo) + ManifestStrings.ResolveString(-42047742) + slices.Count.ToString(invariantInfo));
    }
    finally
    {
      this.bufferReader.Release();
    }
  }

  /// <summary>Not for end-user consumption.</summary>
  public byte[] WriteBytes(Document2 a, int j, string k, int l, byte p_n)
  {
    this.stringReader.LeadingByte = p_n;
    a.SetInfo(j, k, l);
    this.stringReader.KeepCallbacksAlive();
    byte[] numArray = this.stringReader.Bytes;
    // Clearing the field after taking the bytes means the reader no longer holds this call's array
    // once it is returned.
    this.stringReader.Bytes = null;
    return numArray;
  }
}
