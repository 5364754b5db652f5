internal partial class Annotation2
{
	[System.Flags]
	internal enum FormFieldFlags
	{
		Hidden = 2,
	}
}

// TypeName = the annotation's subtype name as the document reads it: ExportSettings4 compares an annotation's TypeName
// with the name id -42070748 (and -42021142), the value ImageLoader's annotation walk compares
// `ReadName(annotationId, <key -42180899>)` with; that read (ReadOptions.DocumentAdapter.ReadName = Document2.GetInfo) is written here for the
// annotation's own object number. (Annotation2.Subtype is a bare `{ get; }` that nothing sets.)
internal partial class Annotation2
{
    internal string TypeName
    {
        get
        {
            Document2 document = Document;
            return document == null ? null : document.GetInfo(ObjectId, ManifestStrings.ResolveString(-42180899));
        }
    }
}
