/*
 * Scanner node whose Holder reports the Literal element kind.
 */
using System.Runtime.CompilerServices;

internal sealed class NodeKindLiteral : ScannerBase {
	[SpecialName]
	public override ElementKind2 Holder() {
		return ElementKind2.Literal;
	}
}
