using System;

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
