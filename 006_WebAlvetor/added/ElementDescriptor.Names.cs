internal sealed partial class ElementDescriptor
{
	public string Text { get { return Name; } }
}
