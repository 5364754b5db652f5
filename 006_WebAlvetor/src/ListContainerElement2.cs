/*
 * Exposes a page element holding a source string, a text name and three arrays, and walks them for
 * a content visitor. Accept visits the base class first, then each key in order: the source is
 * forwarded unless null or a sentinel, the text is only read, children and items are visited one
 * by one, and names are only read. For each array, the array element's own visitor is set during
 * the loop and cleared in a finally block, even if an entry throws. GetKeyKind marks the text key
 * inheritable and four others optional.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class ListContainerElement2 : PageElement2
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<Element> childElements;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<string> nameList;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<CaptionElement3> itemElements;
	/// <summary>
	/// Atom ownership defaults to owned here. Only the Borrowed mode of the copying constructor
	/// turns it off.
	/// </summary>
	public ListContainerElement2() {
		SetOwnsAtom(true);
	}
	public ListContainerElement2(Atom atom, IndirectObject obj) : this() {
		if (!Initialize(atom, obj)) {
			throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}
	public ListContainerElement2(IndirectObject obj) : this() {
		if (!Initialize(obj)) {
			throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}
	public ListContainerElement2(Element element, CreateMode mode = default) : this() {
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
		keys.AddRange(new string[] { ManifestStrings.ResolveString(-42070989), ManifestStrings.ResolveString(-42023255), ManifestStrings.ResolveString(-42074043), ManifestStrings.ResolveString(-42031431) });
	}
	public override ElementFlags GetKeyKind(string key) {
		ElementFlags kind = base.GetKeyKind(key);
		if (kind != 0) {
			return kind;
		}
		if (key == ManifestStrings.ResolveString(-42023255)) {
			kind = ElementFlags.Inheritable;
		} else if (key == ManifestStrings.ResolveString(-42070989)
			|| key == ManifestStrings.ResolveString(-42074043)
			|| key == ManifestStrings.ResolveString(-42031431)
			|| key == ManifestStrings.ResolveString(-42031473)) {
			kind = ElementFlags.Optional;
		}
		return kind;
	}
	public override void Accept(ContentVisitor visitor) {
		try {
			if (!visitor.BeginElement(this)) {
				return;
			}
			base.Accept(visitor);
			SetVisitor(visitor);
			visitor.BeginKey(ManifestStrings.ResolveString(-42070989));
			string source = GetSource();
			// A missing source opens a block on the visitor before the value is compared. A null
			// source is never forwarded as an operator.
			if (source == null) {
				visitor.BeginBlock();
			}
			if (!(source == ManifestStrings.ResolveString(-42021325)) && source != null) {
				visitor.ProcessOperator(source);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42023255));
			GetText();
			visitor.BeginKey(ManifestStrings.ResolveString(-42074043));
			ArrayElement<Element> children = GetChildElements();
			if (children != null) {
				// The count is taken once before the loop, and null entries are skipped rather
				// than visited.
				int count = children.Count;
				try {
					childElements.SetVisitor(GetVisitor());
					for (int i = 0; i < count; i++) {
						Element child = children[i];
						if (child != null) {
							child.Accept(visitor);
						}
					}
				} finally {
					childElements.SetVisitor(null);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42031431));
			IList<string> names = GetNameList();
			if (names != null) {
				int count = names.Count;
				try {
					nameList.SetVisitor(GetVisitor());
					for (int i = 0; i < count; i++) {
						// Each name is read through the indexer, but nothing from this list
						// reaches the visitor.
						_ = names[i];
					}
				} finally {
					nameList.SetVisitor(null);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42031473));
			ArrayElement<CaptionElement3> items = GetItemElements();
			if (items != null) {
				int count = items.Count;
				try {
					itemElements.SetVisitor(GetVisitor());
					for (int i = 0; i < count; i++) {
						CaptionElement3 item = items[i];
						if (item != null) {
							item.Accept(visitor);
						}
					}
				} finally {
					itemElements.SetVisitor(null);
				}
			}
		} catch (Exception ex) {
			visitor.ReportError(this, ex);
		} finally {
			SetVisitor(null);
			visitor.EndElement(this);
		}
	}
	public string GetText() {
		// The text is stored and read as a name value, not a plain string value.
		return GetNameValue(ManifestStrings.ResolveString(-42023255));
	}
	public void SetText(string value) {
		SetNameValue(ManifestStrings.ResolveString(-42023255), value);
	}
	public override void ResetElements() {
		base.ResetElements();
		childElements = null;
		nameList = null;
		itemElements = null;
	}
	private static class ArrayDefaultsHolder {
		public static Element.ElementFactory defaultInstance;
	}
}
