/*
 * Operand node that reports the Record element kind; Copy returns a new instance built from this
 * one through the copy constructor.
 */
using System.Runtime.CompilerServices;

internal sealed class NodeKindRecord : BaseOperand {
	public NodeKindRecord() {
	}

	public NodeKindRecord(AtomBase a) : base(a) {
	}

	public NodeKindRecord(BaseOperand a) : base(a) {
	}

	public NodeKindRecord(NodeKindRecord a) : base(a) {
	}

	[SpecialName]
	public override ElementKind2 Holder() {
		return ElementKind2.Record;
	}

	public override BaseOperand Copy() {
		return new NodeKindRecord(this);
	}
}
