using System;

// Restored for the build: missing from every copy; its members follow from the callers.
// The XPS import operation ReadOptions/Document2 run (its ObjectProcessing/ObjectProcessed events
// are OperationBase's). The importer engine itself exists in no copy and no declared native
// entry point does the import: the import members refuse with NotSupportedException.
internal partial class DocumentImporter : OperationBase
{
	// Which annotations the import keeps (ReadOptions: live links or none).
	internal enum AnnotationKind
	{
		None,
		Links
	}

	public AnnotationKind Annotations { get; set; }

	public string Password { get; set; }

	public void ImportToFile(Document2 document, string path)
	{
		throw new NotSupportedException("DocumentImporter.ImportToFile: no XPS import engine is available.");
	}

	public void ImportDocument(Document2 document, string path, int timeoutMs)
	{
		throw new NotSupportedException("DocumentImporter.ImportDocument: no XPS import engine is available.");
	}
}
