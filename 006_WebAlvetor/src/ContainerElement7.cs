/*
 * Wraps a dictionary atom as an element with seven optional keys. The constructors either bind an
 * existing atom or attach a new element to a parent's document. Accept walks the keys in a fixed
 * order, reporting the two string values and handing each present child element to the visitor.
 * Exceptions raised during the walk go to the visitor instead of propagating. ResetElements clears
 * the cached child fields after the base reset.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using WebAlvetor.IG;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

#nullable enable

internal sealed partial class ContainerElement7 : Element {
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected CustomElement? titleBlock;
	
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected GraphicElement? borderBlock;
	
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ContainerElement6? markerBlock;
	
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ControlElement? frameBlock;
	
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<SimpleElement3> items;

	public ContainerElement7() { }
	/// <summary>
	/// The atom-binding constructors throw ArgumentException when Initialize returns false, so a
	/// constructed instance always wraps an accepted atom.
	/// </summary>
	public ContainerElement7(Atom atom, IndirectObject obj) : this() {
		if (!Initialize(atom, obj)) {
			throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}
	
	public ContainerElement7(IndirectObject obj) : this() {
		if (!Initialize(obj)) {
			throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}
	
	/// <summary>
	/// Owned and Borrowed set atom ownership explicitly; any other mode leaves it unchanged. Only
	/// the parent's document is kept, not the parent itself.
	/// </summary>
	public ContainerElement7(Element parent, CreateMode mode = default) : this() {
		if (mode == CreateMode.Owned) {
			SetOwnsAtom(true);
		}
		if (mode == CreateMode.Borrowed) {
			SetOwnsAtom(false);
		}
		AttachDocument(parent.GetDocument());
	}

	/// <summary>
	/// Initialization fails for any atom that is not a DictAtom, even when the base accepts it.
	/// </summary>
	public override bool Initialize(Atom atom, IndirectObject obj) {
		return base.Initialize(atom, obj) && GetAtom() is DictAtom;
	}

	/// <summary>
	/// A non-default kind from the base always wins; only when it has none are the seven listed
	/// keys marked Optional, and every other key keeps the default.
	/// </summary>
	public override ElementFlags GetKeyKind(string key) {
		var kind = base.GetKeyKind(key);
		if (kind != default) {
			return kind;
		}
		if (key == ManifestStrings.ResolveString(-42045466)
			|| key == ManifestStrings.ResolveString(-42072736)
			|| key == ManifestStrings.ResolveString(-42030441)
			|| key == ManifestStrings.ResolveString(-42030361)
			|| key == ManifestStrings.ResolveString(-42030345)
			|| key == ManifestStrings.ResolveString(-42030373)
			|| key == ManifestStrings.ResolveString(-42030290)) {
			kind = ElementFlags.Optional;
		}
		return kind;
	}
	/// <summary>
	/// BeginElement returning false skips the walk, but the finally block still clears the visitor
	/// and calls EndElement. Every BeginElement is therefore matched by EndElement, including after
	/// an exception has been passed to ReportError.
	/// </summary>
	public override void Accept(ContentVisitor visitor) {
		try {
			if (!visitor.BeginElement(this)) {
				return;
			}
			base.Accept(visitor);
			SetVisitor(visitor);
			visitor.BeginKey(ManifestStrings.ResolveString(-42045466));
			string? text;
			text = Text();
			// The text value is reported only when present and different from one fixed string.
			if (text != null && text != ManifestStrings.ResolveString(-42021901)) {
				visitor.ProcessOperator(text);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42030441));
			string? alignment;
			alignment = Alignment();
			// Three fixed alignment values are treated as not worth reporting; any other non-null
			// value goes to ProcessOperator.
			if (alignment != null && alignment != ManifestStrings.ResolveString(-42009489) && alignment != ManifestStrings.ResolveString(-42070068) && alignment != ManifestStrings.ResolveString(-42070062)) {
				visitor.ProcessOperator(alignment);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42030361));
			CustomElement? custom;
			custom = GetTitleBlock();
			if (custom != null) {
				custom.Accept(visitor);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42072736));
			GraphicElement? graphic;
			graphic = GetBorderBlock();
			if (graphic != null) {
				// When the border or marker child has no reference, the stored visitor's EndBlock
				// runs before the child is visited.
				if (graphic.GetReference() == null && GetVisitor() != null) {
					GetVisitor()!.EndBlock();
				}
				graphic.Accept(visitor);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42030345));
			ContainerElement6? marker;
			marker = GetSection();
			if (marker != null) {
				if (marker.GetReference() == null && GetVisitor() != null) {
					GetVisitor()!.EndBlock();
				}
				marker.Accept(visitor);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42030373));
			ControlElement? control;
			control = GetFrameBlock();
			if (control != null) {
				control.Accept(visitor);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42030290));
			ArrayElement<SimpleElement3>? itemList;
			itemList = GetItems();
			if (itemList != null) {
				var count = itemList.Count;
				try {
					// The item array carries this element's visitor only while its entries are
					// visited, and the finally block clears it even if an entry throws. Null
					// entries are skipped.
					items.SetVisitor(GetVisitor());
					for (var i = 0; i < count; i++) {
						var item = itemList[i];
						if (item != null) {
							item.Accept(visitor);
						}
					}
				} finally {
					items.SetVisitor(null);
				}
			}
			return;
		} catch (Exception ex) {
			visitor.ReportError(this, ex);
			return;
		} finally {
			SetVisitor(null);
			visitor.EndElement(this);
		}
	}
	public string? Text() {
		return GetStringValue(ManifestStrings.ResolveString(-42045466));
	}

	public void SetText(string? value) {
		SetStringValue(ManifestStrings.ResolveString(-42045466), value);
	}

	public string? Alignment() {
		return GetStringValue(ManifestStrings.ResolveString(-42030441));
	}

	public void SetAlignment(string? value) {
		SetStringValue(ManifestStrings.ResolveString(-42030441), value);
	}

	public override void ResetElements() {
		base.ResetElements();
		titleBlock = null;
		borderBlock = null;
		markerBlock = null;
		frameBlock = null;
		items = null!;
	}

	private static class DefaultStyleHolder {
		public static Element.ElementFactory? DefaultStyle;
	}
}
