/*
 * Parses one MIME-style part from text into header properties and decoded body bytes, then exposes
 * those properties through typed getters and setters. The constructor either reads headers into a
 * case-insensitive list or reuses the extractor's list, and expands parameters of the content
 * type. It then either hands the remaining reader to the extractor's ParseMultipart or decodes the
 * body into Data according to its transfer format. FixFileExtension cleans the file name and picks
 * an extension from the leading bytes of Data, so its result depends on the body having been
 * decoded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

internal sealed class EmbeddedContent
{
  /// <summary>
  /// When parseHeaders is false, this is the extractor's own headers object, so the setters below
  /// change the extractor's headers as well.
  /// </summary>
  public SortedList<string, string> Properties;
  private string sourcePath;

  public EmbeddedContent(string text, MhtmlExtractor extractor)
    : this(text, extractor, true)
  {
  }

  public byte[] Data = new byte[0];
  public string Notes = string.Empty;

  public EmbeddedContent(string text, MhtmlExtractor extractor, bool parseHeaders)
  {
    // For empty text nothing is parsed: Properties stays null and Data stays empty.
    if (text != string.Empty)
    {
      StringReader reader = new StringReader(text);
      try
      {
        if (parseHeaders)
        {
          Properties = new SortedList<string, string>((IComparer<string>) StringComparer.OrdinalIgnoreCase);
          HeaderParser.ReadHeaders(reader, Properties);
        }
        else
          Properties = extractor.headers;
        HeaderParser.ParseParameters(Properties, this.GetMimeType());
        // When the content type contains the marker, Data stays empty and ParseMultipart consumes
        // the rest of the reader together with GetFallbackValue.
        if (this.GetMimeType().IndexOf(ManifestStrings.ResolveString(-42296959), StringComparison.OrdinalIgnoreCase) != -1)
        {
          extractor.ParseMultipart(reader, this.GetFallbackValue());
        }
        else
        {
          this.ReadData(reader);
        }
      }
      finally
      {
        ((IDisposable) reader).Dispose();
      }
    }
  }

  public Encoding GetEncoding()
  {
    string name;
    if (this.Properties.TryGetValue(ManifestStrings.ResolveString(-42296851), out name))
    {
      try
      {
        // A name known to neither the provider nor the platform throws and falls through below.
        return CodePagesEncodingProvider.Instance.GetEncoding(name) ?? Encoding.GetEncoding(name);
      }
      catch
      {
      }
    }
    // Reached when the header is missing or names an unknown encoding. During construction Data is
    // still empty, so ReadData then encodes with GetWindows1252Encoding.
    return !this.HasUtf8Bom() ? MhtmlExtractor.GetWindows1252Encoding() : Encoding.UTF8;
  }

  /// <summary>
  /// Collapses the header to one of two fixed tokens when it contains either, with the first
  /// checked winning; any other value is returned unchanged, and a missing header gives an empty
  /// string.
  /// </summary>
  public string GetDataFormat()
  {
    string value;
    if (this.Properties.TryGetValue(ManifestStrings.ResolveString(-42297081), out value))
    {
      if (value.IndexOf(ManifestStrings.ResolveString(-42296833), StringComparison.OrdinalIgnoreCase) != -1)
        return ManifestStrings.ResolveString(-42296833);
      return value.IndexOf(ManifestStrings.ResolveString(-42296890), StringComparison.OrdinalIgnoreCase) != -1 ? ManifestStrings.ResolveString(-42296890) : value;
    }
    return string.Empty;
  }

  public string GetMimeType()
  {
    string value;
    return !this.Properties.TryGetValue(ManifestStrings.ResolveString(-42296698), out value) ? string.Empty : value;
  }

  public string GetFallbackValue()
  {
    string value;
    return !this.Properties.TryGetValue(ManifestStrings.ResolveString(-42296683), out value) ? string.Empty : value;
  }

  public string GetFileName()
  {
    string value;
    return !this.Properties.TryGetValue(ManifestStrings.ResolveString(-42296985), out value) ? string.Empty : value;
  }

  /// <summary>
  /// Null or empty removes the header rather than storing an empty value; SetCaption and
  /// SetLocation do the same.
  /// </summary>
  public void SetFileName(string value)
  {
    if (string.IsNullOrEmpty(value))
      this.Properties.Remove(ManifestStrings.ResolveString(-42296985));
    else
      this.Properties[ManifestStrings.ResolveString(-42296985)] = value;
  }

  public string GetCaption()
  {
    string value;
    return !this.Properties.TryGetValue(ManifestStrings.ResolveString(-42297010), out value) ? string.Empty : value;
  }

  public void SetCaption(string value)
  {
    if (string.IsNullOrEmpty(value))
      this.Properties.Remove(ManifestStrings.ResolveString(-42297010));
    else
      this.Properties[ManifestStrings.ResolveString(-42297010)] = value;
  }

  public string GetLocation()
  {
    string value;
    return this.Properties.TryGetValue(ManifestStrings.ResolveString(-42055422), out value) ? value : string.Empty;
  }

  public void SetLocation(string value)
  {
    if (string.IsNullOrEmpty(value))
      this.Properties.Remove(ManifestStrings.ResolveString(-42055422));
    else
      this.Properties[ManifestStrings.ResolveString(-42055422)] = value;
  }

  /// <summary>
  /// The source path is kept only in this field, not in Properties.
  /// </summary>
  public string GetSourcePath() => this.sourcePath;

  public void SetSourcePath(string value) => this.sourcePath = value;

  /// <summary>
  /// Needs at least three bytes and compares them, read as ASCII, with a fixed string.
  /// </summary>
  private bool HasAsciiSignature()
  {
    return this.Data.Length > 2 && Encoding.ASCII.GetString(this.Data, 0, 3) == ManifestStrings.ResolveString(-42296877);
  }

  /// <summary>
  /// Checks two bytes at the start and two at the end, so data cut short at the end fails.
  /// </summary>
  private bool IsJpeg()
  {
    return this.Data.Length > 1 && this.Data[0] == byte.MaxValue && this.Data[1] == 216 && this.Data[this.Data.Length - 2] == byte.MaxValue && this.Data[this.Data.Length - 1] == 217;
  }

  private bool IsTiff()
  {
    // Only the first two bytes are examined, and either of two repeated pairs is accepted.
    return this.Data.Length > 1 && (this.Data[0] == 73 && this.Data[1] == 73 || this.Data[0] == 77 && this.Data[1] == 77);
  }

  private bool IsPng()
  {
    return this.Data.Length > 7 && this.Data[0] == 137 && this.Data[1] == 80 && this.Data[2] == 78 && this.Data[3] == 71 && this.Data[4] == 13 && this.Data[5] == 10 && this.Data[6] == 26 && this.Data[7] == 10;
  }

  private bool IsBmp()
  {
    return this.Data.Length > 1 && this.Data[0] == 66 && this.Data[1] == 77;
  }

  /// <summary>
  /// True when the content type contains a marker, or when the source path has one of three
  /// extensions and the content type equals a fixed string exactly; an unset source path fails the
  /// extension tests.
  /// </summary>
  public bool IsInlineContent()
  {
    string extension = Path.GetExtension(this.GetSourcePath());
    return this.GetMimeType().IndexOf(ManifestStrings.ResolveString(-42057207), StringComparison.OrdinalIgnoreCase) != -1 || (string.Compare(extension, ManifestStrings.ResolveString(-42071166), StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(extension, ManifestStrings.ResolveString(-42183834), StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(extension, ManifestStrings.ResolveString(-42194407), StringComparison.OrdinalIgnoreCase) == 0) && string.Compare(this.GetMimeType(), ManifestStrings.ResolveString(-42295767), StringComparison.OrdinalIgnoreCase) == 0;
  }

  public bool HasUtf8Bom()
  {
    return this.Data.Length >= 3 && this.Data[0] == 239 && this.Data[1] == 187 && this.Data[2] == 191;
  }

  private void ReadData(TextReader reader)
  {
    // Because GetDataFormat returns normalized tokens, these exact comparisons also match header
    // values that hold extra text around a token; any other format re-encodes the raw text with
    // GetEncoding.
    if (this.GetDataFormat() == ManifestStrings.ResolveString(-42296833))
    {
      this.Data = QuotedPrintable.DecodeQuotedPrintable(reader.ReadToEnd());
    }
    else
    {
      if (this.GetDataFormat() == ManifestStrings.ResolveString(-42296890))
      {
        string s = reader.ReadToEnd().Trim();
        this.Data = Convert.FromBase64String(s);
        return;
      }
      this.Data = this.GetEncoding().GetBytes(reader.ReadToEnd());
    }
  }

  public void FixFileExtension()
  {
    if (this.GetFileName() != string.Empty)
      this.SetFileName(EmbeddedContent.SanitizeFileName(this.GetFileName()));
    // The name is sanitized whenever one is set, but the extension changes only when the content
    // type contains one of two markers.
    if (this.GetMimeType().IndexOf(ManifestStrings.ResolveString(-42050199), StringComparison.OrdinalIgnoreCase) == -1 && this.GetMimeType().IndexOf(ManifestStrings.ResolveString(-42295800), StringComparison.OrdinalIgnoreCase) == -1)
      return;
    // The byte checks form an else-chain, so the first match decides. IsTiff and IsBmp, which test
    // only two leading bytes, never relabel data that passed an earlier, stricter check, and data
    // matching none keeps its name.
    if (this.IsPng())
    {
      this.SetFileName(Path.ChangeExtension(this.GetFileName(), ManifestStrings.ResolveString(-42287519)));
    }
    else
    {
      if (this.IsTiff())
      {
        this.SetFileName(Path.ChangeExtension(this.GetFileName(), ManifestStrings.ResolveString(-42287430)));
        return;
      }
      if (this.IsJpeg())
      {
        string extension = Path.GetExtension(this.GetFileName());
        // Data that passes IsJpeg keeps its name when it already has either accepted extension;
        // otherwise the second one is applied.
        if (string.Compare(extension, ManifestStrings.ResolveString(-42287510), StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(extension, ManifestStrings.ResolveString(-42287442), StringComparison.OrdinalIgnoreCase) == 0)
          return;
        this.SetFileName(Path.ChangeExtension(this.GetFileName(), ManifestStrings.ResolveString(-42287442)));
      }
      else
      {
        if (this.HasAsciiSignature())
        {
          this.SetFileName(Path.ChangeExtension(this.GetFileName(), ManifestStrings.ResolveString(-42287616)));
          return;
        }
        if (!this.IsBmp())
          return;
        this.SetFileName(Path.ChangeExtension(this.GetFileName(), ManifestStrings.ResolveString(-42287554)));
      }
    }
  }

  /// <summary>
  /// Drops everything from the first '?' on, along with any Unicode spaces before it, and puts a
  /// fixed string plus a new GUID between the name and its extension. Example: "a.jpg?x=1" becomes
  /// "a", the fixed string, the GUID and ".jpg", and each call yields a different name.
  /// </summary>
  private static string SanitizeFileName(string fileName)
  {
    char[] invalidPathChars = Path.GetInvalidPathChars();
    int queryIndex = fileName.IndexOf('?');
    if (queryIndex >= 0)
    {
      for (; queryIndex > 0 && Utilities.IsUnicodeSpace(fileName[queryIndex - 1]); --queryIndex)
      {
      }
      // The dot search runs backward from just before the cut, so a dot after the '?' is ignored;
      // a leading '?' leaves an empty prefix.
      int dotIndex = queryIndex <= 0 ? -1 : fileName.LastIndexOf('.', queryIndex - 1);
      fileName = dotIndex < 0 ? Utilities.SubstringReplaceChars(fileName, 0, queryIndex, invalidPathChars, '_') + ManifestStrings.ResolveString(-42295777) + Guid.NewGuid().ToString() : Utilities.SubstringReplaceChars(fileName, 0, dotIndex, invalidPathChars, '_') + ManifestStrings.ResolveString(-42295777) + Guid.NewGuid().ToString() + Utilities.SubstringReplaceChars(fileName, dotIndex, queryIndex - dotIndex, invalidPathChars, '_');
    }
    else
      fileName = Utilities.ReplaceChars(fileName, invalidPathChars, '_');
    return fileName;
  }
}
