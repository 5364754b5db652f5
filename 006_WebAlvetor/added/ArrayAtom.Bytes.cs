// Restored for the build: StructureTree serialises a page's content array with `content.GetContent().alcc()` and writes
// the bytes back without the first and last byte (the brackets); ExportSettings4 does the same with `tokens.GetBytes()`
// (Atom.Bytes.cs, the atom's own native serialiser) and stream.SetData(data, 1, data.Length - 2): alcc is that member.
internal sealed partial class ArrayAtom
{
	public byte[] alcc() => GetBytes();
}
