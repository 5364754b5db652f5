/*
 * Dictionary-backed element holding a name and five numeric vectors, each expected to have three
 * components in the range 0 to 1. GetKeyKind types the name key as a name and the five vector keys
 * as arrays. Accept visits the name and then each vector in a fixed order. It reports a size
 * mismatch through SetSize and each out-of-range component through ProcessOperator. Errors go to
 * ReportError, and EndElement runs in every case. Name and SetName read and write the string
 * stored under the name key.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class ColorProfileElement : Element {
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> FirstVector = null;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> SecondVector = null;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> ThirdVector = null;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> FourthVector = null;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> FifthVector = null;

	public ColorProfileElement() {
	}

	/// <summary>
	/// Fails with ArgumentException unless the base accepts the atom and that atom is a DictAtom.
	/// </summary>
	public ColorProfileElement(Atom a, IndirectObject b) : this() {
		if (!Initialize(a, b)) {
			throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}

	public ColorProfileElement(IndirectObject a) : this() {
		if (!Initialize(a)) {
			throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}

	/// <summary>
	/// Ref sets atom ownership and Clone clears it, while other modes leave it unchanged; the new
	/// element then joins the source element's document.
	/// </summary>
	public ColorProfileElement(Element a, CreateMode b = default(CreateMode)) : this() {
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
		if (a == ManifestStrings.ResolveString(-42045466)) {
			return ElementFlags.Name;
		}
		// Four of the vector keys are matched here and the fifth just below; all five yield Array.
		if (!(a == ManifestStrings.ResolveString(-42072953) || a == ManifestStrings.ResolveString(-42072940) || a == ManifestStrings.ResolveString(-42072839) || a == ManifestStrings.ResolveString(-42072882))) {
			if (a == ManifestStrings.ResolveString(-42072868)) {
				return ElementFlags.Array;
			}
			return flags;
		}
		return ElementFlags.Array;
	}

	public override void Accept(ContentVisitor a) {
		try {
			if (!a.BeginElement(this)) {
				return;
			}
			base.Accept(a);
			SetVisitor(a);
			a.BeginKey(ManifestStrings.ResolveString(-42045466));
			string text = Name();
			// A null name, or one equal to the resolved comparison string, is not passed to the
			// visitor.
			if (text != null && text != ManifestStrings.ResolveString(-42072800)) {
				a.ProcessOperator(text);
			}
			a.BeginKey(ManifestStrings.ResolveString(-42072953));
			IList<double> list = GetFirstVector();
			if (list != null) {
				int num = list.Count;
				// The size is checked against three, but the loop still walks the actual count:
				// for a vector [0.5, 1.2], SetSize(3, 2) is reported and then
				// ProcessOperator("1.2").
				if (num != 3) {
					a.SetSize(3, num);
				}
				try {
					// The vector field holds the element's visitor only for the component loop;
					// the finally block detaches it even if the visitor throws.
					FirstVector.SetVisitor(GetVisitor());
					for (int i = 0; i < num; i++) {
						double num2 = list[i];
						// Only values strictly below 0.0 or above 1.0 are reported, so exactly 0.0
						// and 1.0 pass, and NaN fails both tests and passes too. The text is
						// formatted in the current culture's number style.
						if (num2 < 0.0) {
							a.ProcessOperator(num2.ToString());
						}
						if (num2 > 1.0) {
							a.ProcessOperator(num2.ToString());
						}
					}
				} finally {
					FirstVector.SetVisitor(null);
				}
			}
			// The remaining four vectors repeat the same size and range checks under their own
			// keys.
			a.BeginKey(ManifestStrings.ResolveString(-42072940));
			IList<double> list2 = GetSecondVector();
			if (list2 != null) {
				int num3 = list2.Count;
				if (num3 != 3) {
					a.SetSize(3, num3);
				}
				try {
					SecondVector.SetVisitor(GetVisitor());
					for (int j = 0; j < num3; j++) {
						double num4 = list2[j];
						if (num4 < 0.0) {
							a.ProcessOperator(num4.ToString());
						}
						if (num4 > 1.0) {
							a.ProcessOperator(num4.ToString());
						}
					}
				} finally {
					SecondVector.SetVisitor(null);
				}
			}
			a.BeginKey(ManifestStrings.ResolveString(-42072839));
			IList<double> list3 = GetThirdVector();
			if (list3 != null) {
				int num5 = list3.Count;
				if (num5 != 3) {
					a.SetSize(3, num5);
				}
				try {
					ThirdVector.SetVisitor(GetVisitor());
					for (int k = 0; k < num5; k++) {
						double num6 = list3[k];
						if (num6 < 0.0) {
							a.ProcessOperator(num6.ToString());
						}
						if (num6 > 1.0) {
							a.ProcessOperator(num6.ToString());
						}
					}
				} finally {
					ThirdVector.SetVisitor(null);
				}
			}
			a.BeginKey(ManifestStrings.ResolveString(-42072882));
			IList<double> list4 = GetFourthVector();
			if (list4 != null) {
				int num7 = list4.Count;
				if (num7 != 3) {
					a.SetSize(3, num7);
				}
				try {
					FourthVector.SetVisitor(GetVisitor());
					for (int l = 0; l < num7; l++) {
						double num8 = list4[l];
						if (num8 < 0.0) {
							a.ProcessOperator(num8.ToString());
						}
						if (num8 > 1.0) {
							a.ProcessOperator(num8.ToString());
						}
					}
				} finally {
					FourthVector.SetVisitor(null);
				}
			}
			a.BeginKey(ManifestStrings.ResolveString(-42072868));
			IList<double> list5 = GetFifthVector();
			if (list5 != null) {
				int num9 = list5.Count;
				if (num9 != 3) {
					a.SetSize(3, num9);
				}
				try {
					FifthVector.SetVisitor(GetVisitor());
					for (int m = 0; m < num9; m++) {
						double num10 = list5[m];
						if (num10 < 0.0) {
							a.ProcessOperator(num10.ToString());
						}
						if (num10 > 1.0) {
							a.ProcessOperator(num10.ToString());
						}
					}
				} finally {
					FifthVector.SetVisitor(null);
				}
			}
		} catch (Exception ce) {
			a.ReportError(this, ce);
		} finally {
			// Runs after an early return or a reported exception too, keeping BeginElement and
			// EndElement paired.
			SetVisitor(null);
			a.EndElement(this);
		}
	}

	public string Name() {
		return GetStringValue(ManifestStrings.ResolveString(-42045466));
	}

	public void SetName(string a) {
		SetStringValue(ManifestStrings.ResolveString(-42045466), a);
	}

	/// <summary>
	/// Clears the five vector fields after the base reset.
	/// </summary>
	public override void ResetElements() {
		base.ResetElements();
		FirstVector = null;
		SecondVector = null;
		ThirdVector = null;
		FourthVector = null;
		FifthVector = null;
	}
}
