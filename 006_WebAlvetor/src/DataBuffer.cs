/// <summary>
/// Holds a byte array with an offset and size, reported as ElementKind2.DataBuffer.
/// </summary>
internal sealed class DataBuffer : ElementHolder
{
	public byte[] vec;
	public int offset;
	public int size;
	public DataBuffer()
	{
	}
	public override ElementKind2 Holder()
	{
		return ElementKind2.DataBuffer;
	}
}
