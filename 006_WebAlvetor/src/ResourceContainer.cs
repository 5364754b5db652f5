/// <summary>
/// Derives from Annotation2 and, in both constructors, creates an AttributedElement bound to
/// itself, exposed through GetResourceContext and set nowhere else.
/// </summary>
internal class ResourceContainer : Annotation2
{
	private AttributedElement _resourceContext;

	public ResourceContainer(Document2 a) : base(a, ManifestStrings.ResolveString(-42370715))
	{
		SetResourceContext(new AttributedElement(this));
	}

	internal ResourceContainer(NativeThingHandle a, ObjectCollection b) : base(a, b)
	{
		SetResourceContext(new AttributedElement(this));
	}

	public AttributedElement GetResourceContext()
	{
		return _resourceContext;
	}

	private void SetResourceContext(AttributedElement a)
	{
		_resourceContext = a;
	}
}
