/*
 * Element over a dictionary atom with one single-valued key that holds a CompositeElement5 child.
 * Constructors validate a root and parse context or take over a copy of another element. Write
 * lets the base write first, then opens that key and has the child write under it. ReleaseChildren
 * drops the cached child.
 */
using System;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
sealed partial class WrapperElement2 : Element {
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected CompositeElement5 innerElement;
	public WrapperElement2() {
	}
	public WrapperElement2(Atom root, ParseContext context) : this() {
		if (!CanAttach(root, context)) throw new ArgumentException(StringTable.Get(1990498551));
	}
	public WrapperElement2(ParseContext context) : this() {
		if (!CanAttach(context)) throw new ArgumentException(StringTable.Get(1990500139));
	}
	public WrapperElement2(Element copy, InitMode mode = InitMode.None) : this() {
		if (mode == InitMode.Before) SetSiblingOrder(true);
		if (mode == InitMode.After) SetSiblingOrder(false);
		Swap(copy.CopyMyself());
	}
	public override bool CanAttach(Atom root, ParseContext context) {
		return 
			base.CanAttach(root, context) && 
			GetRoot() is AtomDictionary;
	}
	public override ElementFlags GetKeyKind(string name) {
		ElementFlags kind = base.GetKeyKind(name);
		if (kind != ElementFlags.None) return kind;
		// Apart from the base kinds, this is the only recognised key.
		if (name == StringTable.Get(1990499804)) {
			kind = ElementFlags.Single;
		}
		return kind;
	}
	public override void Write(ElementWriter writer) {
		try {
			if (!writer.Open((Element)this)) {
				return;
			}
			base.Write(writer);
			SetWriter(writer);
			writer.Open(StringTable.Get(1990499804));
			CompositeElement5 inner = GetInnerElement();
			if (inner != null) {
				// The child writes through WriteTo rather than Write.
				inner.WriteTo(writer);
			}
			return;
		} catch (Exception __e) {
			// Errors go to HandleError and are not rethrown, and the finally block still clears
			// the writer and closes.
			writer.HandleError(this, __e);
			return;
		} finally {
			SetWriter(null);
			writer.Close(this);
		}
	}
	public override void ReleaseChildren() {
		base.ReleaseChildren();
		innerElement = null;
	}
}
