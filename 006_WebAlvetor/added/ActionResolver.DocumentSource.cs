// Restored for the build: ActionResolver (parts 2, 5, 6) reads the document it resolves as DocumentSource; its base
// PdfLexerBase keeps that document, the one it was constructed with (ActionResolver(Document2, …) : base(document)),
// in the protected field `document` (GetContext() returns it).
internal sealed partial class ActionResolver
{
	private Document2 DocumentSource { get { return document; } }
}
