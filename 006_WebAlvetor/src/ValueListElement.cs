/*
 * Array-backed element that exposes its atom as a list of doubles and converts it to and from a
 * PdfColor. The list wrapper is created on first use and limited to numeric atoms, and SetValues
 * replaces every entry.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed class ValueListElement : Element {
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private AtomicArrayElement<double> values = null;

	public ValueListElement() {
	}

	public ValueListElement(Atom a, IndirectObject b) : this() {
		if (!Initialize(a, b)) {
			throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}

	public ValueListElement(IndirectObject a) : this() {
		if (!Initialize(a)) {
			throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}

	/// <summary>
	/// AttachDocument is overridden below, so this constructor starts from a new empty array atom
	/// bound to the source element's document.
	/// </summary>
	public ValueListElement(Element a, CreateMode b = default(CreateMode)) : this() {
		if (b == CreateMode.Ref) {
			SetOwnsAtom(true);
		}
		if (b == CreateMode.Clone) {
			SetOwnsAtom(false);
		}
		this.AttachDocument(a.GetDocument());
	}

	protected override void AttachDocument(IndirectObject a) {
		Initialize(new ArrayAtom(), a);
	}

	public override bool Initialize(Atom a, IndirectObject b) {
		return base.Initialize(a, b) && GetAtom() is ArrayAtom;
	}

	public IList<double> GetValues() {
		if (values == null) {
			values = new AtomicArrayElement<double>(GetAtom(), GetDocument());
			if (values != null) {
				values.SetTypes(AtomicTypes.Numbers);
			}
		}
		return values;
	}

	public void SetValues(IList<double> a) {
		if (values == null) {
			GetValues();
		}
		if (values != null) {
			values.Clear();
			// A null list leaves the array empty after Clear.
			if (a != null) {
				foreach (double item in a) {
					values.Add(item);
				}
			}
		}
	}

	public PdfColor ToAtomData() {
		GetValues();
		PdfColor color = new PdfColor();
		// The color uses the Boxed space, with one component for each stored number, in order.
		color.ColorSpace = PdfColor.Space.Boxed;
		color.Components.Clear();
		foreach (double item in GetValues()) {
			color.Components.Add(item);
		}
		return color;
	}

	public PdfColor FromAtomData(PdfColor a) {
		// The same PdfColor is returned after its components have been copied into the array.
		SetValues(a.Components);
		return a;
	}
}
