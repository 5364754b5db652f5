internal partial struct ResourceEntry
{
	public int containerId { get { return this.firstChild; } }
	public FontResource contentType { get { return this.font; } }
}
