using System;
using System.Text;

/// <summary>
/// Supplies only code page 1252; every other request returns null so that other providers can
/// answer it.
/// </summary>
internal sealed class LegacyEncodingProvider : EncodingProvider
{
  public LegacyEncodingProvider()
  {
  }

  public static readonly LegacyEncodingProvider Instance = new LegacyEncodingProvider();

  /// Returns the Windows-1252 encoding for code page 1252, null otherwise
  public override Encoding GetEncoding(int a)
  {
    if(a != 1252)
    {
      return null;
    }
    // A new encoding instance is made on each call.
    return new Windows1252Encoding();
  }

  /// Returns the Windows-1252 encoding for its known names, null otherwise
  public override Encoding GetEncoding(string a)
  {
    // Names are matched ignoring case under the invariant culture, so the result does not depend
    // on the current culture.
    if(a == null)
    {
      return null;
    }
    if(a.Equals(ManifestStrings.ResolveString(-42186961),StringComparison.InvariantCultureIgnoreCase) || a.Equals(ManifestStrings.ResolveString(-42186950),StringComparison.InvariantCultureIgnoreCase) || a.Equals(ManifestStrings.ResolveString(-42186999),StringComparison.InvariantCultureIgnoreCase))
    {
      return new Windows1252Encoding();
    }
    return null;
  }
}
