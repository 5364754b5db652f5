/*
 * Exposes a dictionary-backed group element with five optional keys and walks them for a content
 * visitor. Accept lets the base class visit first. It then visits each key in a fixed order: a
 * label and a title, each forwarded as an operator unless null or equal to a resolved sentinel,
 * then head, body and footer children, each visited recursively when present. The visitor is
 * attached only for the walk and detached in the finally block, and exceptions are reported to the
 * visitor instead of escaping.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class HeaderFooterElement2 : GroupElement
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AttributedElement2 headElement;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected FormElement3 bodyElement;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected LinkElement footerElement;
	public HeaderFooterElement2() {
	}
	/// <summary>
	/// Both initializing constructors throw ArgumentException when Initialize returns false, so a
	/// constructed instance has initialized successfully.
	/// </summary>
	public HeaderFooterElement2(Atom atom, IndirectObject obj) : this() {
		if (!Initialize(atom, obj)) {
			throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}
	public HeaderFooterElement2(IndirectObject obj) : this() {
		if (!Initialize(obj)) {
			throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}
	/// <summary>
	/// Only Owned and Borrowed change atom ownership. The element argument must be non-null because
	/// its document is read.
	/// </summary>
	public HeaderFooterElement2(Element element, CreateMode mode = default) : this() {
		if (mode == CreateMode.Owned) {
			SetOwnsAtom(true);
		}
		if (mode == CreateMode.Borrowed) {
			SetOwnsAtom(false);
		}
		AttachDocument(element.GetDocument());
	}
	internal override void CollectKeys(List<string> keys) {
		base.CollectKeys(keys);
		keys.AddRange(new string[] { ManifestStrings.ResolveString(-42045496), ManifestStrings.ResolveString(-42071027) });
	}
	public override ElementFlags GetKeyKind(string key) {
		ElementFlags kind = base.GetKeyKind(key);
		// A non-zero classification from the base class takes precedence. Only keys it leaves at 0
		// are checked here, and unknown keys still return 0.
		if (kind != 0) {
			return kind;
		}
		if (key == ManifestStrings.ResolveString(-42045466)
			|| key == ManifestStrings.ResolveString(-42045496)
			|| key == ManifestStrings.ResolveString(-42070798)
			|| key == ManifestStrings.ResolveString(-42071027)
			|| key == ManifestStrings.ResolveString(-42017275)) {
			kind = ElementFlags.Optional;
		}
		return kind;
	}
	public override void Accept(ContentVisitor visitor) {
		try {
			// Returning here still runs the finally block, so EndElement is called even when
			// BeginElement declines the element.
			if (!visitor.BeginElement(this)) {
				return;
			}
			base.Accept(visitor);
			SetVisitor(visitor);
			visitor.BeginKey(ManifestStrings.ResolveString(-42045466));
			string label = GetLabel();
			if (!(label == ManifestStrings.ResolveString(-42070201)) && label != null) {
				visitor.ProcessOperator(label);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42045496));
			string title = GetTitle();
			if (title == null) {
				visitor.BeginBlock();
			}
			if (!(title == ManifestStrings.ResolveString(-42021036)) && title != null) {
				visitor.ProcessOperator(title);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42070798));
			AttributedElement2 head = GetHeadElement();
			if (head != null) {
				head.Accept(visitor);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42071027));
			FormElement3 body = GetBodyElement();
			if (body != null) {
				body.Accept(visitor);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42017275));
			LinkElement footer = GetFooterElement();
			if (footer != null) {
				footer.Accept(visitor);
			}
		} catch (Exception ex) {
			visitor.ReportError(this, ex);
		} finally {
			SetVisitor(null);
			visitor.EndElement(this);
		}
	}
	public override void ResetElements() {
		base.ResetElements();
		headElement = null;
		bodyElement = null;
		footerElement = null;
	}
	private static class DefaultsHolder {
		public static Element.ElementFactory defaultInstance;
	}
}
