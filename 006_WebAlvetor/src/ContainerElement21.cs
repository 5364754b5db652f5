/*
 * Wraps a stored element whose owning document must be a StreamObject, and exposes a title string,
 * optional integer width and height, a bound content node and a child of the same type. The atom
 * and indirect-object constructors throw ArgumentException when initialization fails. The
 * Element-based constructor instead builds a fresh StreamObject over the input's object soup.
 * CollectKeys reports the title, width and height keys, and GetKeyKind accepts those plus a fourth
 * key. Accept walks the content node, those keys and the child in a fixed order for a
 * ContentVisitor.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class ContainerElement21 : Element {
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ContainerElement21 parent;

	public ContainerElement21() {
		// Every constructor chains here, so an element owns its atom unless CreateMode.Remove
		// clears that afterwards.
		SetOwnsAtom(true);
	}

	public ContainerElement21(Atom atom, IndirectObject obj)
		: this() {
		if (!Initialize(atom, obj)) {
			throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}

	public ContainerElement21(IndirectObject obj)
		: this() {
		if (!Initialize(obj)) {
			throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}

	public ContainerElement21(Element input, CreateMode mode = CreateMode.None)
		: this() {
		if (mode == CreateMode.Add) {
			SetOwnsAtom(true);
		}
		if (mode == CreateMode.Remove) {
			SetOwnsAtom(false);
		}
		AttachDocument(input.GetDocument());
	}

	protected override void AttachDocument(IndirectObject input) {
		Initialize(new StreamObject(input.ObjectSoup));
	}

	/// <summary>
	/// Succeeds only when base initialization succeeds and the owning document is a StreamObject;
	/// with any other document kind this returns false and the constructors throw.
	/// </summary>
	public override bool Initialize(Atom atom, IndirectObject obj) {
		if (base.Initialize(atom, obj)) {
			return GetOwningDocument() is StreamObject;
		}
		return false;
	}

	internal override void CollectKeys(List<string> supportedAttrs) {
		base.CollectKeys(supportedAttrs);
		supportedAttrs.AddRange(new string[3]
		{
			ManifestStrings.ResolveString(-42045466),
			ManifestStrings.ResolveString(-42059125),
			ManifestStrings.ResolveString(-42019971)
		});
	}

	/// <summary>
	/// Base kinds take precedence, then those of the content node. Only when both give None does
	/// the element itself answer: Supported for its title, width, height and fourth key, and None
	/// for anything else.
	/// </summary>
	public override ElementFlags GetKeyKind(string attribute) {
		ElementFlags result = base.GetKeyKind(attribute);
		if (result != ElementFlags.None) {
			return result;
		}
		TypedArrayElement content = GetContentNode();
		if (content != null) {
			result = content.GetKeyKind(attribute);
			if (result != ElementFlags.None) {
				return result;
			}
		}
		if (!(attribute == ManifestStrings.ResolveString(-42045466))) {
			if (!(attribute == ManifestStrings.ResolveString(-42059125)) && !(attribute == ManifestStrings.ResolveString(-42019971))) {
				if (attribute != ManifestStrings.ResolveString(-42063657)) {
					return ElementFlags.None;
				}
				return ElementFlags.Supported;
			}
			return ElementFlags.Supported;
		}
		return ElementFlags.Supported;
	}

	public override void Accept(ContentVisitor context) {
		try {
			// When BeginElement returns false the body is skipped, but the finally block still
			// clears the visitor and calls EndElement, just as it does after an error passed to
			// ReportError.
			if (context.BeginElement(this)) {
				base.Accept(context);
				SetVisitor(context);
				TypedArrayElement content = GetContentNode();
				if (content != null) {
					content.Accept(context);
				}
				// A missing content node, title, width or height each gets a BeginBlock call in
				// place of its value, so the visitor sees the same key sequence either way.
				if (content == null) {
					context.BeginBlock();
				}
				context.BeginKey(ManifestStrings.ResolveString(-42045466));
				string text = GetTitle();
				if (text == null) {
					context.BeginBlock();
				}
				// A title equal to the reserved string is not passed to ProcessOperator, and it
				// does not trigger BeginBlock either.
				if (text != ManifestStrings.ResolveString(-42011175) && text != null) {
					context.ProcessOperator(text);
				}
				context.BeginKey(ManifestStrings.ResolveString(-42059125));
				if (!GetWidth().HasValue) {
					context.BeginBlock();
				}
				context.BeginKey(ManifestStrings.ResolveString(-42019971));
				if (!GetHeight().HasValue) {
					context.BeginBlock();
				}
				context.BeginKey(ManifestStrings.ResolveString(-42063657));
				ContainerElement21 child = GetChild();
				if (child != null) {
					// For a child without a reference, EndBlock goes to the visitor stored by
					// SetVisitor before the child is visited; here that is the same context.
					if (child.GetReference() == null && GetVisitor() != null) {
						GetVisitor().EndBlock();
					}
					child.Accept(context);
				}
			}
		}
		catch (Exception exception) {
			context.ReportError(this, exception);
		}
		finally {
			SetVisitor(null);
			context.EndElement(this);
		}
	}

	public TypedArrayElement GetContentNode() {
		return GetBindingElement();
	}

	public string GetTitle() {
		return GetStringValue(ManifestStrings.ResolveString(-42045466));
	}

	public void SetTitle(string value) {
		SetStringValue(ManifestStrings.ResolveString(-42045466), value);
	}

	public System.Nullable<int> GetWidth() {
		return GetIntValue(ManifestStrings.ResolveString(-42059125));
	}

	public void SetWidth(System.Nullable<int> value) {
		SetIntValue(ManifestStrings.ResolveString(-42059125), value);
	}

	public System.Nullable<int> GetHeight() {
		return GetIntValue(ManifestStrings.ResolveString(-42019971));
	}

	public void SetHeight(System.Nullable<int> value) {
		SetIntValue(ManifestStrings.ResolveString(-42019971), value);
	}

	/// <summary>
	/// Also drops the parent link on top of the base reset.
	/// </summary>
	public override void ResetElements() {
		base.ResetElements();
		parent = null;
	}
}
