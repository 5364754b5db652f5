/*
 * Element over a dictionary atom with a label, a composite child, a count and a string list.
 * Initialize accepts only dictionary atoms, and GetKeyKind marks four keys as Extended. Accept
 * visits those keys in order, reports an unexpected label and recurses into the child element.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

sealed internal partial class StringListElement2 : WebAlvetor.IG.Elements.Element {
	/// <summary>
	/// Cached child elements, cleared by ResetElements.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected CompositeElement2 Child = null;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected WebAlvetor.IG.Elements.AtomicArrayElement<string> Items = null;

	public StringListElement2() { SetOwnsAtom(true); }
	public StringListElement2(WebAlvetor.IG.Atoms.Atom a, IndirectObject c) : this() { if(!Initialize(a, c)) throw new ArgumentException(ManifestStrings.ResolveString(-42071591)); }
	public StringListElement2(IndirectObject a) : this() { if(!Initialize(a)) throw new ArgumentException(ManifestStrings.ResolveString(-42070523)); }
	public StringListElement2(WebAlvetor.IG.Elements.Element a, CreateMode b = CreateMode.Full) : this() { if(b == CreateMode.ReferenceCopy) SetOwnsAtom(true); if(b == CreateMode.MissingCopy) SetOwnsAtom(false); AttachDocument(a.GetDocument());}

	/// <summary>
	/// Base initialization must succeed first; a non-dictionary atom makes the constructors that
	/// call this throw ArgumentException.
	/// </summary>
	public override bool Initialize(WebAlvetor.IG.Atoms.Atom a, IndirectObject c) { return base.Initialize(a, c) && GetAtom() is DictAtom; }

	/// <summary>
	/// Only one of the four keys that GetKeyKind recognizes is added here.
	/// </summary>
	internal override void CollectKeys(List<string> p) {
		base.CollectKeys(p);
		p.AddRange(new string[] { ManifestStrings.ResolveString(-42011598) });
	}

	public override ElementFlags GetKeyKind(string a) {
		ElementFlags ret = base.GetKeyKind(a); if(ret != 0) return ret;
		if(a == ManifestStrings.ResolveString(-42045466)
			|| a == ManifestStrings.ResolveString(-42011598)
			|| a == ManifestStrings.ResolveString(-42011642)
			|| a == ManifestStrings.ResolveString(-42011628))
			ret = ElementFlags.Extended;
		return ret;
	}

	/// <summary>
	/// EndElement runs in the finally block even when BeginElement refuses, and exceptions go to
	/// ReportError.
	/// </summary>
	public override void Accept(ContentVisitor ctx) {
		try {
			if(!ctx.BeginElement(this)) return;
			base.Accept(ctx);
			SetVisitor(ctx);
			ctx.BeginKey(ManifestStrings.ResolveString(-42045466));
			string label = GetLabel();
			// A missing label, or one equal to a single resolved value, is not reported.
			if(!(label == ManifestStrings.ResolveString(-42073659)) && label != null) ctx.ProcessOperator(label);
			ctx.BeginKey(ManifestStrings.ResolveString(-42011598));
			CompositeElement2 child = GetChild();
			if(child == null) ctx.BeginBlock();
			if(child != null) {
				// A child without a reference ends the visitor's current block before it is
				// visited; a missing child opens a block instead.
				if(child.GetReference() == null && GetVisitor() != null) GetVisitor().EndBlock();
				child.Accept(ctx);
			}
			ctx.BeginKey(ManifestStrings.ResolveString(-42011642));
			GetCount();
			ctx.BeginKey(ManifestStrings.ResolveString(-42011628));
			IList<string> items = GetItems();
			if(items != null) {
				int itemCount = items.Count;
				try {
					Items.SetVisitor(GetVisitor());
					// The visitor is attached to the item list only while the items are read, and
					// the finally block detaches it even if reading throws.
					for(int v = 0; v < itemCount; v++) { string item = items[v]; }
				} finally { Items.SetVisitor(null); }
			}
		} catch(Exception ex) { ctx.ReportError(this, ex); } finally {
			SetVisitor(null);
			ctx.EndElement(this);
		}
	}

	#region Api
	public string GetLabel() { return GetStringValue(ManifestStrings.ResolveString(-42045466)); }
	public void SetLabel(string a) { SetStringValue(ManifestStrings.ResolveString(-42045466), a); }
	public int? GetCount() { return GetIntValue(ManifestStrings.ResolveString(-42011642)); }
	public void SetCount(int? a) { SetIntValue(ManifestStrings.ResolveString(-42011642), a); }
	#endregion

	public override void ResetElements() {
		base.ResetElements();
		Child = null;
		Items = null;
	}
}
