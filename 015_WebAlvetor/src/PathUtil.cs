using System;
using System.IO;

static class PathUtil
{
  /// <summary>
  /// Convert a path into a fully qualified path. Catch potential <see cref="System.IO.PathTooLongException"/>
  /// and <see cref="System.Security.SecurityException"/> exceptions to make the function safe.
  /// </summary>
  /// <param name="path">Original path.</param>
  /// <returns>If successful, the full path otherwise the original path.</returns>
  public static string ResolvePath(string path)
  {
    // Only SecurityException and PathTooLongException are caught. Other exceptions from
    // GetFullPath, such as one for invalid characters, still reach the caller.
    try
    {
      return Path.GetFullPath(path);
    }
    catch (System.Security.SecurityException) { }
    catch (PathTooLongException) { }
    return path;
  }

  /// <summary>
  /// In-place version of <see cref="ResolvePath(string)"/>
  /// </summary>
  /// <param name="path">Original and resulting path.</param>
  public static void NormalizeInPlace(ref string path) { path = ResolvePath(path); }

  /// <summary>
  /// In-place version of <see cref="ResolvePath(string)"/>
  /// </summary>
  /// <param name="path">Original and resulting path.</param>
  public static void NormalizeInPlaceCopy(ref string path) { path = ResolvePath(path); }

  /// <summary>
  /// In-place version of <see cref="ResolvePath(string)"/>, with
  /// special handling to avoid canonicalizing ADSs.
  /// </summary>
  /// <param name="path">Original and resulting path.</param>
  public static bool TryResolveDrive(ref string path)
  {
    // Finds the last ':' or '\\'. A colon after the drive position marks a stream suffix, as in
    // "c:\\a.txt:s".
    int alt = path.LastIndexOfAny(new char[] { ':', '\\' });
    // Positions 2 or below belong to a drive prefix such as "c:\\". Those paths are resolved
    // whole.
    if (alt >= 0 && path[alt] == ':' && alt > 2) // 2 for "c:\"
    {
      // Only the part before the stream colon is resolved, and the suffix is reattached unchanged.
      // The path is rebuilt only if resolution changed that part.
      var left = ResolvePath(path.Substring(0, alt));
      if (string.CompareOrdinal(left, 0, path, 0, alt) != 0)
        path = left + path.Substring(alt);
      // Returns true only when a stream suffix was kept apart from the resolved path.
      return true;
    }
    path = ResolvePath(path);
    return false;
  }
}
