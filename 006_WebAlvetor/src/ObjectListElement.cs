/*
 * Wraps a group element with a kind string, a header child, a list of child elements, a gap and a
 * footer. CollectKeys appends two keys to the base list. GetKeyKind marks four keys Required and
 * one Inheritable when the base returns no kind. Accept visits the keys in a fixed order,
 * signalling BeginBlock for a missing kind or header and passing each present child to the
 * visitor. ResetElements clears the cached header and child list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using WebAlvetor.IG;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

#nullable enable

internal sealed partial class ObjectListElement : GroupElement15 {
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected SimpleElement3? header;
	
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<CompositeElement5> children2;

	public ObjectListElement() { }
	/// <summary>
	/// These constructors throw ArgumentException when Initialize rejects the atom or object.
	/// </summary>
	public ObjectListElement(Atom atom, IndirectObject obj) : this() {
		if (!Initialize(atom, obj)) {
			throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}
	
	public ObjectListElement(IndirectObject obj) : this() {
		if (!Initialize(obj)) {
			throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}
	
	/// <summary>
	/// Owned and Borrowed set ownership; other modes keep the default, and only the parent's
	/// document is used.
	/// </summary>
	public ObjectListElement(Element parent, CreateMode mode = default) : this() {
		if (mode == CreateMode.Owned) {
			SetOwnsAtom(true);
		}
		if (mode == CreateMode.Borrowed) {
			SetOwnsAtom(false);
		}
		AttachDocument(parent.GetDocument());
	}

	/// <summary>
	/// The base keys come first; the two keys added here are not checked against them for
	/// duplicates.
	/// </summary>
	internal override void CollectKeys(List<string> keys) {
		base.CollectKeys(keys);
		keys.AddRange(new string[]{ ManifestStrings.ResolveString(-42045496), ManifestStrings.ResolveString(-42070790), });
	}

	/// <summary>
	/// A non-default base kind is returned as is. Otherwise four keys are Required, one is
	/// Inheritable, and every other key keeps the default.
	/// </summary>
	public override ElementFlags GetKeyKind(string key) {
		var kind = base.GetKeyKind(key);
		if (kind != default) {
			return kind;
		}
		if (key == ManifestStrings.ResolveString(-42045496)
			|| key == ManifestStrings.ResolveString(-42070790)
			|| key == ManifestStrings.ResolveString(-42024209)
			|| key == ManifestStrings.ResolveString(-42024802)) {
			kind = ElementFlags.Required;
		} else if (key == ManifestStrings.ResolveString(-42024565)) {
			kind = ElementFlags.Inheritable;
		}
		return kind;
	}
	/// <summary>
	/// A false BeginElement still runs the finally block, so EndElement always follows. Exceptions
	/// go to ReportError and are not rethrown.
	/// </summary>
	public override void Accept(ContentVisitor visitor) {
		try {
			if (!visitor.BeginElement(this)) {
				return;
			}
			base.Accept(visitor);
			SetVisitor(visitor);
			visitor.BeginKey(ManifestStrings.ResolveString(-42045496));
			string? kind;
			kind = GetKind();
			if (kind == null) {
				visitor.BeginBlock();
			}
			// A present kind is reported unless it equals one fixed string; a null kind has
			// already signalled BeginBlock.
			if (kind != null && kind != ManifestStrings.ResolveString(-42070221)) {
				visitor.ProcessOperator(kind);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42070790));
			SimpleElement3? headerElement;
			headerElement = GetHeader();
			// A missing header signals BeginBlock; a present one is visited in full.
			if (headerElement == null) {
				visitor.BeginBlock();
			}
			if (headerElement != null) {
				headerElement.Accept(visitor);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42024209));
			ArrayElement<CompositeElement5>? childList;
			childList = GetChildItems();
			if (childList != null) {
				var count = childList.Count;
				try {
					// The child array carries the visitor while its entries are visited and is
					// cleared in finally even when an entry throws. Null entries are skipped.
					children2.SetVisitor(GetVisitor());
					for (var i = 0; i < count; i++) {
						var child = childList[i];
						if (child != null) {
							child.Accept(visitor);
						}
					}
				} finally {
					children2.SetVisitor(null);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42024802));
			int? gap;
			gap = Gap();
			// The gap and footer are read under their keys without being reported.
			_ = gap;
			visitor.BeginKey(ManifestStrings.ResolveString(-42024565));
			string? footer;
			footer = Footer();
			_ = footer;
			return;
		} catch (Exception ex) {
			visitor.ReportError(this, ex);
			return;
		} finally {
			SetVisitor(null);
			visitor.EndElement(this);
		}
	}
	public int? Gap() {
		return GetIntValue(ManifestStrings.ResolveString(-42024802));
	}

	public void SetGap(int? value) {
		SetIntValue(ManifestStrings.ResolveString(-42024802), value);
	}

	public string? Footer() {
		return GetNameValue(ManifestStrings.ResolveString(-42024565));
	}

	public void SetFooter(string? value) {
		SetNameValue(ManifestStrings.ResolveString(-42024565), value);
	}

	/// <summary>
	/// Clears the cached header and child list after the base reset.
	/// </summary>
	public override void ResetElements() {
		base.ResetElements();
		header = null;
		children2 = null!;
	}

	private static class StyleCache {
		public static Element.ElementFactory? PrimaryStyle;
		public static Element.ElementFactory? SecondaryStyle;
	}
}
