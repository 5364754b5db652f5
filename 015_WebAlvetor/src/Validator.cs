/*
 * Supplies two fixed-answer types: IndexedFlag, a FlagBase with AttributeKind.None that adds a
 * flagged bit and an index and is always Ready, and ElementGroup5, an ExpressionBuilder that only
 * returns what its constructor received.
 */
using WebAlvetor.IG.Atoms;

using System.Collections.Generic;

#pragma warning disable CS1591 // ignore missing XML comments on public types
#pragma warning disable IDE0059 // ignore unnecessary assignments

internal sealed class IndexedFlag : FlagBase
{
	public readonly bool IsFlagged;
	public readonly int Index;
	internal IndexedFlag(int value,bool isFlagged,int index) : base(AttributeKind.None,value) { IsFlagged = isFlagged; Index = index; }
	public override ItemState GetState() => ItemState.Ready;
}
internal sealed class ElementGroup5 : ExpressionBuilder
{
	private readonly ObjectReference reference;
	private readonly KnownNames names;
	public ElementGroup5(ObjectReference reference,KnownNames names,Options2 options,FlagBase[] flags,ContentBase[] contents) : base(options,flags,contents) { this.reference = reference; this.names = names; }
	public override ObjectReference GetReference() => reference;
	public override KnownNames GetKnownNames() => names;
	public override BoundValue GetBoundValue() => null;
	public override Mode GetMode() => Mode.None;
	/// <summary>
	/// Ignores the table, context, atoms and builder list, leaves pair unchanged and returns this
	/// instance, so resolving it never yields a different builder.
	/// </summary>
	public override ExpressionBuilder Resolve(IAtomTable table,ParseContext context,Atom first,Atom second,List<ExpressionBuilder> builders,ref ExpressionBuilder.ReferencePair pair) => this;
}
