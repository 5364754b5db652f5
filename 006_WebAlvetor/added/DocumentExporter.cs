using System.IO;

// Restored for the build: the support file XmlExporter links from its document head and writes beside it
// (WriteDocumentReference: `linkDirectory + DocumentExporter.GetFileName()`, then ExportToFolder(outputDirectory)),
// declared in no copy. Written as its two siblings in that head, ReportFile (WriteReport(folder), GetFileName) and
// ConfigFileWriter (Save(directory, options), GetFileName): nothing written for a null or empty folder, else the file
// overwritten in the folder. Its name and content are texts the code hides and this copy shows no id for (ReportFile's
// are hidden strings): each is a placeholder naming itself, as StringDecoder answers one naming the id.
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
