/*
 * Group element with two required keys, a target string and an integer array. CollectKeys appends
 * both keys after the base keys, and GetKeyKind marks them Required when the base gives them no
 * kind. Accept visits the target and then the integer list, calling BeginBlock for whichever one
 * is missing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class IntegerListElement : GroupElement17 {
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<int> intValues = null;

	public IntegerListElement() {
	}

	/// <summary>
	/// Throws ArgumentException when Initialize rejects the atom.
	/// </summary>
	public IntegerListElement(Atom a, IndirectObject b) : this() {
		if (!Initialize(a, b)) {
			throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}

	public IntegerListElement(IndirectObject a) : this() {
		if (!Initialize(a)) {
			throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}

	/// <summary>
	/// Ref sets atom ownership and Clone clears it; the element then attaches to the source
	/// element's document.
	/// </summary>
	public IntegerListElement(Element a, CreateMode b = default(CreateMode)) : this() {
		if (b == CreateMode.Ref) {
			SetOwnsAtom(true);
		}
		if (b == CreateMode.Clone) {
			SetOwnsAtom(false);
		}
		this.AttachDocument(a.GetDocument());
	}

	internal override void CollectKeys(List<string> a) {
		base.CollectKeys(a);
		a.AddRange(new string[2]
		{
			ManifestStrings.ResolveString(-42045496),
			ManifestStrings.ResolveString(-42055027)
		});
	}

	public override ElementFlags GetKeyKind(string a) {
		ElementFlags flags = base.GetKeyKind(a);
		if (flags != 0) {
			return flags;
		}
		if (!(a == ManifestStrings.ResolveString(-42045496) || a == ManifestStrings.ResolveString(-42055027))) {
			return flags;
		}
		return ElementFlags.Required;
	}

	public override void Accept(ContentVisitor a) {
		try {
			if (!a.BeginElement(this)) {
				return;
			}
			base.Accept(a);
			SetVisitor(a);
			a.BeginKey(ManifestStrings.ResolveString(-42045496));
			string text = GetTarget();
			if (text == null) {
				a.BeginBlock();
			}
			// A target equal to the resolved comparison string is not passed to ProcessOperator.
			if (text != null && text != ManifestStrings.ResolveString(-42021098)) {
				a.ProcessOperator(text);
			}
			a.BeginKey(ManifestStrings.ResolveString(-42055027));
			IList<int> list = GetIntValues();
			if (list == null) {
				a.BeginBlock();
			}
			if (list != null) {
				int num = list.Count;
				try {
					// The list field holds the visitor while each entry is read, and the finally
					// block detaches it.
					intValues.SetVisitor(GetVisitor());
					for (int i = 0; i < num; i++) {
						_ = list[i];
					}
				} finally {
					intValues.SetVisitor(null);
				}
			}
		} catch (Exception ce) {
			a.ReportError(this, ce);
		} finally {
			// Runs after early returns and reported exceptions alike, so EndElement follows every
			// BeginElement call.
			SetVisitor(null);
			a.EndElement(this);
		}
	}

	public override void ResetElements() {
		base.ResetElements();
		intValues = null;
	}
}
