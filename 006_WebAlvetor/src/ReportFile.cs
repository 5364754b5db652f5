/*
 * Writes a fixed text report into a folder, under a file name built from a prefix, GetFileStem and
 * a suffix.
 */
using System.IO;

internal static class ReportFile
{
	public static bool WriteReport(string folder)
	{
		// A null or empty folder returns false without writing anything; otherwise any existing
		// file with that name is overwritten.
		if (folder == null || folder.Length == 0)
		{
			return false;
		}
		File.WriteAllText(Path.Combine(folder, GetFileName()), GetFileContent());
		return true;
	}

	public static string GetFileStem()
	{
		return ManifestStrings.ResolveString(-42222683);
	}

	public static string GetFileName()
	{
		return ManifestStrings.ResolveString(-42222671) + GetFileStem() + ManifestStrings.ResolveString(-42222714);
	}

	private static string GetFileContent()
	{
		return ManifestStrings.ResolveString(-42222704);
	}
}
