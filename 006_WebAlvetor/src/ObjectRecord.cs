/*
 * A BaseOperand that carries a name, an array of document holders, a parent and a byte of flags,
 * and reports its kind as ObjectRecord.
 */
using System.Runtime.CompilerServices;

internal sealed class ObjectRecord : BaseOperand
{
	public string Name;

	public IDocumentHolder[] Items;

	public FilterMode Parent;

	public byte Flags;

	public ObjectRecord()
	{
	}

	public ObjectRecord(AtomBase atom)
		: base(atom)
	{
	}

	public ObjectRecord(BaseOperand operand)
		: base(operand)
	{
	}

	public ObjectRecord(ObjectRecord other)
		: base(other)
	{
		Name = other.Name;
		// The copy shares the same Items array, so Copy gives a shallow copy.
		Items = other.Items;
		Parent = other.Parent;
		Flags = other.Flags;
	}

	[SpecialName]
	public override ElementKind2 Holder()
	{
		return ElementKind2.ObjectRecord;
	}

	public override BaseOperand Copy()
	{
		return new ObjectRecord(this);
	}
}
