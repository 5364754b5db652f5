/// <summary>
/// Named resource whose name comes from the shared string table.
/// </summary>
internal sealed class DefaultNamedItem : ResourceBase
{
	public DefaultNamedItem()
	  : base(StringTable.anny(1402628335))
	{
	}
}
