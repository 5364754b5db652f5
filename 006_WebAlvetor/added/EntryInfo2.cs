internal partial class EntryInfo2
{
	public string Name;
	public float FontSize;
	public string Value;
}
