/*
 * Dictionary-backed element with four child slots, each stored under its own key. It is built
 * either from an atom, which must be a DictAtom or the constructor throws ArgumentException, or by
 * attaching to another element's document. Accept walks the four keys in a fixed order and visits
 * each child that exists. ResetElements clears the four slots so they start empty again.
 */
using System;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class ChildGroupElement2 : Element {
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ContentElement4 FirstChild = null;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ContentElement4 SecondChild = null;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ContentElement4 ThirdChild = null;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ContentElement4 FourthChild = null;

	public ChildGroupElement2() {
	}

	/// <summary>
	/// Throws when the base initialization fails or when the atom is not a dictionary.
	/// </summary>
	public ChildGroupElement2(Atom a, IndirectObject b) : this() {
		if (!Initialize(a, b)) {
			throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}

	public ChildGroupElement2(IndirectObject a) : this() {
		if (!Initialize(a)) {
			throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}

	/// <summary>
	/// Ref marks the atom as owned and Clone as not owned; any other mode leaves ownership as it
	/// was.
	/// </summary>
	public ChildGroupElement2(Element a, CreateMode b = default(CreateMode)) : this() {
		if (b == CreateMode.Ref) {
			SetOwnsAtom(true);
		}
		if (b == CreateMode.Clone) {
			SetOwnsAtom(false);
		}
		this.AttachDocument(a.GetDocument());
	}

	public override bool Initialize(Atom a, IndirectObject b) {
		return base.Initialize(a, b) && GetAtom() is DictAtom;
	}

	public override ElementFlags GetKeyKind(string a) {
		ElementFlags flags = base.GetKeyKind(a);
		if (flags != 0) {
			return flags;
		}
		// The four child keys are classed as elements only when the base class gave them no kind.
		if (a == ManifestStrings.ResolveString(-42072283) || a == ManifestStrings.ResolveString(-42070790) || a == ManifestStrings.ResolveString(-42073366) || a == ManifestStrings.ResolveString(-42070798)) {
			return ElementFlags.Element;
		}
		return flags;
	}

	public override void Accept(ContentVisitor a) {
		try {
			if (!a.BeginElement(this)) {
				return;
			}
			base.Accept(a);
			SetVisitor(a);
			a.BeginKey(ManifestStrings.ResolveString(-42072283));
			ContentElement4 child = GetFirstChild();
			if (child != null) {
				child.Accept(a);
			}
			a.BeginKey(ManifestStrings.ResolveString(-42070790));
			ContentElement4 child2 = GetSecondChild();
			if (child2 != null) {
				child2.Accept(a);
			}
			a.BeginKey(ManifestStrings.ResolveString(-42073366));
			ContentElement4 child3 = GetThirdChild();
			if (child3 != null) {
				child3.Accept(a);
			}
			a.BeginKey(ManifestStrings.ResolveString(-42070798));
			ContentElement4 child4 = GetFourthChild();
			if (child4 != null) {
				child4.Accept(a);
			}
		} catch (Exception ce) {
			a.ReportError(this, ce);
		} finally {
			SetVisitor(null);
			a.EndElement(this);
		}
	}

	public override void ResetElements() {
		base.ResetElements();
		FirstChild = null;
		SecondChild = null;
		ThirdChild = null;
		FourthChild = null;
	}
}
