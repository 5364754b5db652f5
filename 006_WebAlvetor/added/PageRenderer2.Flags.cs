partial class PageRenderer2
{
	public bool NeedsRender { get; set; }

	public bool NeedsFlush
	{
		get { return NeedsRender; }
		set { NeedsRender = value; }
	}
}
