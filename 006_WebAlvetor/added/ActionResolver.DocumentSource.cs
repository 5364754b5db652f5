internal sealed partial class ActionResolver
{
	private Document2 DocumentSource { get { return document; } }
}
