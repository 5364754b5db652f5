/*
 * Wraps a dictionary atom as a page-like element with an identifier, label, order, item array,
 * resources, annotations and layout. Construction either initializes from an atom, and fails
 * unless the atom is a dictionary, or attaches to another element's document. Accept walks the
 * fields in a fixed key order for a ContentVisitor, and GetKeyKind marks which keys are required
 * or inheritable.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class PageElement4 : Element {
	private static class DelegateCache {
		public static Element.ElementFactory ReadHandler;
		public static Element.ElementFactory WriteHandler;
	}
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<ItemElement> Items;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Element Resources;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected StyledElement Annotations;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ColorSpaceElement Layout;
	public PageElement4()  {
	}

	/// <summary>
	/// Initialize fails, and this constructor throws ArgumentException, when the base rejects the
	/// atom or the atom is not a DictAtom.
	/// </summary>
	public PageElement4(Atom atom, IndirectObject owner): this() {
		if (!Initialize(atom, owner))
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
	}

	public PageElement4(IndirectObject owner): this() {
		if (!Initialize(owner))
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
	}

	public PageElement4(Element source, CreateMode mode = CreateMode.Default)
				: this() {
		// CreateMode.Default leaves atom ownership unchanged, and only Owned or NotOwned call
		// SetOwnsAtom. The new element joins the source's document without copying the source's
		// atom.
		if (mode == CreateMode.Owned)
			SetOwnsAtom(true);
		if (mode == CreateMode.NotOwned)
			SetOwnsAtom(false);
		AttachDocument(source.GetDocument());
	}

	public override bool Initialize(Atom atom, IndirectObject owner) {
		if (!base.Initialize(atom, owner))
			return false;
		// Accepts only dictionary atoms, because every field here is read by key.
		return GetAtom() is DictAtom;
	}

	internal override void CollectKeys(List<string> keys) {
		base.CollectKeys(keys);
		// Adds three keys of its own after the base keys.
		keys.AddRange(new string[] { ManifestStrings.ResolveString(-42045496), ManifestStrings.ResolveString(-42008847), ManifestStrings.ResolveString(-42030502) });
	}

	public override ElementFlags GetKeyKind(string key) {
		ElementFlags t = base.GetKeyKind(key);
		// A non-zero kind from the base takes precedence over the rules below.
		if (t != 0)
			return t;
		// "S" and two resolved keys are required, and "V" and one resolved key are inheritable.
		// Any key not matched falls through to the base result, which is zero here.
		if (key == ManifestStrings.ResolveString(-42045466) || key == ManifestStrings.ResolveString(-42030505) || key == "S")
			return ElementFlags.Required;
		if (key == "V" || key == ManifestStrings.ResolveString(-42030420))
			return ElementFlags.Inheritable;
		if (key == ManifestStrings.ResolveString(-42008847))
			return ElementFlags.Required;
		if (key == ManifestStrings.ResolveString(-42030502))
			return ElementFlags.Inheritable;
		return t;
	}

	/// <summary>
	/// Visits the fields in a fixed order, announcing each key before its value. If BeginElement(this)
	/// declines, only the finally block runs, so EndElement is still called.
	/// </summary>
	public override void Accept(ContentVisitor visitor) {
		try {
			if (!visitor.BeginElement(this))
				return;
			base.Accept(visitor);
			SetVisitor(visitor);
			visitor.BeginKey(ManifestStrings.ResolveString(-42045466));
			string identifier = GetIdentifier();
			// The identifier is passed on only when it is non-null and differs from one specific
			// resolved value.
			if (!(identifier == ManifestStrings.ResolveString(-42022275)) && identifier != null)
				visitor.ProcessOperator(identifier);
			visitor.BeginKey(ManifestStrings.ResolveString(-42045496));
			string label = GetLabel();
			// A missing label opens a block in place of an operator.
			if (label == null)
				visitor.BeginBlock();
			if (!(label == ManifestStrings.ResolveString(-42021044)) && label != null)
				visitor.ProcessOperator(label);
			visitor.BeginKey(ManifestStrings.ResolveString(-42030505));
			ArrayElement<ItemElement> items = GetItems();
			if (items != null) {
				int index;
				int count = items.Count;
				try {
					// The visitor set on the items array is cleared in the finally block, even
					// when a child's Accept throws.
					Items.SetVisitor(GetVisitor());
					for (index = 0; index < count; index++) {
						ItemElement item = items[index];
						if (item != null)
							item.Accept(visitor);
					}
				} finally {
					Items.SetVisitor(null);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42073366));
			Element resources = GetResources();
			if (resources != null && resources != null)
				resources.Accept(visitor);
			visitor.BeginKey(ManifestStrings.ResolveString(-42030420));
			// The order value is read, but only its key is announced to the visitor.
			GetOrder();
			visitor.BeginKey(ManifestStrings.ResolveString(-42008847));
			StyledElement annotations = GetAnnotations();
			if (annotations != null)
				annotations.Accept(visitor);
			visitor.BeginKey(ManifestStrings.ResolveString(-42030502));
			ColorSpaceElement layout = GetLayout();
			if (layout != null)
				layout.Accept(visitor);
		} catch (System.Exception ex) {
			// Exceptions are handed to ReportError and do not propagate, and the finally block
			// still clears the visitor.
			visitor.ReportError(this, ex);
		} finally {
			SetVisitor(null);
			visitor.EndElement(this);
		}
	}

	public string GetIdentifier() {
		// Stored in the underlying dictionary under a resolved key, and SetIdentifier writes the
		// same key.
		return GetStringValue(ManifestStrings.ResolveString(-42045466));
	}
	public void SetIdentifier(string value) {
		SetStringValue(ManifestStrings.ResolveString(-42045466), value);
	}
	public string GetLabel() {
		return GetStringValue(ManifestStrings.ResolveString(-42045496));
	}
	public void SetLabel(string value) {
		SetStringValue(ManifestStrings.ResolveString(-42045496), value);
	}
	public System.Nullable<int> GetOrder() {
		return GetIntValue(ManifestStrings.ResolveString(-42030420));
	}
	public void SetOrder(System.Nullable<int> value) {
		SetIntValue(ManifestStrings.ResolveString(-42030420), value);
	}
	public override void ResetElements() {
		// Clears the cached child element references after the base reset.
		base.ResetElements();
		Items = null;
		Resources = null;
		Annotations = null;
		Layout = null;
	}
}
