using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class ActionElement2 : Element {

	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element? Owner;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<MeasureElement2>? Items;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element? Fallback;

	public ActionElement2() {
	}

	public ActionElement2(Atom atom, IndirectObject document) : this() {
		if(!Initialize(atom, document)) { throw new ArgumentException(ManifestStrings.ResolveString(-42071591)); }
	}

	public ActionElement2(IndirectObject document) : this() {
		if(!Initialize(document)) { throw new ArgumentException(ManifestStrings.ResolveString(-42070523)); }
	}

	public ActionElement2(Element source, CreateMode mode = default) : this() {
		if(mode == CreateMode.ShallowCopy) { SetOwnsAtom(true); }
		if(mode == CreateMode.DeepCopy) { SetOwnsAtom(false); }
		AttachDocument(source.GetDocument());
	}

	/// <summary>
	/// Initialize fails unless the underlying atom is a dictionary.
	/// </summary>
	public override bool Initialize(Atom atom, IndirectObject document) { return base.Initialize(atom, document) && (GetAtom() is DictAtom); }

	internal override void CollectKeys(List<string> keys) {
		base.CollectKeys(keys);
		keys.AddRange([ManifestStrings.ResolveString(-42030160), ManifestStrings.ResolveString(-42030178)]);
	}

	public override ElementFlags GetKeyKind(string key) {
		ElementFlags kind = base.GetKeyKind(key);
		if(kind != ElementFlags.Invalid) { return kind; }
		if(key == ManifestStrings.ResolveString(-42045466)) { return ElementFlags.Typography; }
		if(key == ManifestStrings.ResolveString(-42030103)) { return ElementFlags.Typography; }
		if(key == ManifestStrings.ResolveString(-42030087)) { return ElementFlags.Typography; }
		if(key == ManifestStrings.ResolveString(-42030160)) { return ElementFlags.Typography; }
		if(key == ManifestStrings.ResolveString(-42030133)) { return ElementFlags.Typography; }
		if(key == ManifestStrings.ResolveString(-42030178)) { return ElementFlags.String; }
		return ElementFlags.Invalid;
	}

	public override void Accept(ContentVisitor visitor) {
		try {
			if(!visitor.BeginElement(this)) { return; }
			base.Accept(visitor);
			SetVisitor(visitor);
			visitor.BeginKey(ManifestStrings.ResolveString(-42045466));
			string? pageKind = GetPageKind();
			// Only page kinds outside the accepted value are reported as operators.
			if((!(pageKind == ManifestStrings.ResolveString(-42022728))) && (pageKind != null)) { visitor.ProcessOperator(pageKind); }
			visitor.BeginKey(ManifestStrings.ResolveString(-42030103));
			Element? owner = GetOwner();
			// Reading Text when the owner is a plain string lets the visitor check that value, and
			// Accept then walks it as an element.
			if(owner != null && owner.GetAtom() is StringAtom ownerAtom) { _ = ownerAtom.Text; }
			owner?.Accept(visitor);
			visitor.BeginKey(ManifestStrings.ResolveString(-42030087));
			string? linkType = GetLinkType();
			if((!(linkType == ManifestStrings.ResolveString(-42046147))) && (!(linkType == ManifestStrings.ResolveString(-42030117))) && (!(linkType == ManifestStrings.ResolveString(-42072953))) && (!(linkType == ManifestStrings.ResolveString(-42031064))) && (linkType != null)) { visitor.ProcessOperator(linkType); }
			visitor.BeginKey(ManifestStrings.ResolveString(-42030160));
			GetRole();
			visitor.BeginKey(ManifestStrings.ResolveString(-42030133));
			ArrayElement<MeasureElement2>? items = GetItems();
			if(items != null) {
				int count = items.Count;
				try {
					// Items is the cache that GetItems fills, and it is non-null whenever items
					// is.
					Items.SetVisitor(GetVisitor());
					for(int j = 0; j < count; j++) {
						MeasureElement2? item = items[j];
						// Null items are skipped and do not stop the walk.
						item?.Accept(visitor);
					}
				} finally {
					Items.SetVisitor(null);
				}
			}

			visitor.BeginKey(ManifestStrings.ResolveString(-42030178));
			Element? fallback = GetFallback();
			if(fallback != null && fallback.GetAtom() is StringAtom fallbackAtom) { _ = fallbackAtom.Text; }
			fallback?.Accept(visitor);
		} catch(Exception ex) {
			visitor.ReportError(this, ex);
		} finally {
			SetVisitor(null);
			visitor.EndElement(this);
		}
	}

	public string? GetPageKind() {
		return GetStringValue(ManifestStrings.ResolveString(-42045466));
	}

	public void SetPageKind(string? value) {
		SetStringValue(ManifestStrings.ResolveString(-42045466), value);
	}

	public string? GetLinkType() {
		return GetStringValue(ManifestStrings.ResolveString(-42030087));
	}

	public void SetLinkType(string? value) {
		SetStringValue(ManifestStrings.ResolveString(-42030087), value);
	}

	public string? GetRole() {
		return GetNameValue(ManifestStrings.ResolveString(-42030160));
	}

	public void SetRole(string? value) {
		SetNameValue(ManifestStrings.ResolveString(-42030160), value);
	}

	/// <summary>
	/// Clears all three cached children so they are rebuilt from the atom on the next access.
	/// </summary>
	public override void ResetElements() {
		base.ResetElements();
		Owner = null;
		Items = null;
		Fallback = null;
	}

	private static class DescriptorCache {
		public static Element.ElementFactory? Factory;
	}
}
