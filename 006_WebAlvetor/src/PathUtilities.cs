/*
 * Resolves paths with Path.GetFullPath and returns the input unchanged on SecurityException or
 * PathTooLongException. Both in-place helpers apply this same resolution.
 */
using System.IO;
using System.Security;

internal static class PathUtilities
{
	public static string GetFullPathSafe(string path)
	{
		try
		{
			return Path.GetFullPath(path);
		}
		catch (SecurityException)
		{
		}
		catch (PathTooLongException)
		{
		}
		return path;
	}

	public static void NormalizePath(ref string path)
	{
		path = GetFullPathSafe(path);
	}

	public static void CanonicalizePath(ref string path)
	{
		path = GetFullPathSafe(path);
	}

	public static bool TryNormalizeDrivePath(ref string path)
	{
		int index = path.LastIndexOfAny(new char[2] { ':', '\\' });
		// A colon after index 2 marks a suffix: only the text before it is resolved, then the
		// suffix is reattached, so C:\a\..\b:x becomes C:\b:x.
		if (index > 2 && path[index] == ':')
		{
			string text = GetFullPathSafe(path.Substring(0, index));
			if (string.CompareOrdinal(text, 0, path, 0, index) != 0)
			{
				path = text + path.Substring(index);
			}
			return true;
		}
		path = GetFullPathSafe(path);
		return false;
	}
}
