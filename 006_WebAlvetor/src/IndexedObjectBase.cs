/// <summary>
/// Adds a public 16-bit Index field to ElementHolder for derived types to share.
/// </summary>
internal abstract class IndexedObjectBase : ElementHolder
{
	public ushort Index;
}
