using System.IO;

internal static class DocumentExporter
{
	public static bool ExportToFolder(string folder)
	{
		if (folder == null || folder.Length == 0)
		{
			return false;
		}
		File.WriteAllText(Path.Combine(folder, GetFileName()), GetFileContent());
		return true;
	}

	public static string GetFileName()
	{
		return "[DocumentExporter.FileName]";
	}

	private static string GetFileContent()
	{
		return "[DocumentExporter.FileContent]";
	}
}
