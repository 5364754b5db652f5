internal abstract partial class ElementBase3 : PageElement2
{
	public virtual string Text
	{
		get { throw new NotSupportedException(); }
		set { throw new NotSupportedException(); }
	}
}
