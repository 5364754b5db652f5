/*
 * Adds a label string and a target array to a form field and walks both with a content visitor.
 * The label is reported unless it is missing or equals one resolved string. The target element is
 * then visited with the same visitor, after a block is optionally closed.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

#nullable enable

#pragma warning disable CS1591
#pragma warning disable CS1711
#pragma warning disable CS9107

internal sealed partial class LabelledElement2 : FormField2
{


	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected TypedArrayElement Target;







	public LabelledElement2() : base()
	{
		// This element owns its atom unless the Element constructor is given ShareAtom.
		SetOwnsAtom(true);
	}

	public LabelledElement2(Atom atom, IndirectObject indirectObject) : this()
	{
		if (!Initialize(atom, indirectObject)) {
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}







	public LabelledElement2(IndirectObject indirectObject) : this()
	{
		if (!Initialize(indirectObject)) {
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}












	public LabelledElement2(Element element, CreateMode mode = CreateMode.Default) : this()
	{
		if (mode == CreateMode.OwnAtom) {
			SetOwnsAtom(true);
		}
		if (mode == CreateMode.ShareAtom) {
			SetOwnsAtom(false);
		}
		AttachDocument(element.GetDocument());
	}

	internal override void CollectKeys(List<string> keys)
	{
		base.CollectKeys(keys);
		keys.AddRange(new string[]
		{
			ManifestStrings.ResolveString(-42070989)
		});
	}

	public override ElementFlags GetKeyKind(string key)
	{
		ElementFlags result = base.GetKeyKind(key);
		if (result != ElementFlags.None) {
			return result;
		}
		if (key == ManifestStrings.ResolveString(-42070989)) {
			result = ElementFlags.Known;
		} else if (key == ManifestStrings.ResolveString(-42019758)) {
			result = ElementFlags.Known;
		}
		// A key that the base type already classifies is returned unchanged. Every other key,
		// recognised or not, gets Inheritable and Indirect added, so an unknown key yields those
		// two flags instead of None.
		return result | (ElementFlags.Inheritable | ElementFlags.Indirect);
	}

	public override void Accept(ContentVisitor visitor)
	{
		try {
			if (!visitor.BeginElement(this)) {
				return;
			}
			base.Accept(visitor);
			SetVisitor(visitor);
			visitor.BeginKey(ManifestStrings.ResolveString(-42070989));
			string text = GetLabel();
			if (text == null) {
				visitor.BeginBlock();
			}
			// A missing label opens a block and is not reported. A label equal to the resolved
			// string is also skipped.
			if (!(text == ManifestStrings.ResolveString(-42071824)) && text != null) {
				visitor.ProcessOperator(text);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42019758));
			TypedArrayElement target = GetTarget();
			if (target != null) {
				// A target with no reference closes the current block before it is visited, but
				// only while a visitor is set on this element.
				if ((target.GetReference() == null) && (GetVisitor() != null)) {
					GetVisitor().EndBlock();
				}
				target.Accept(visitor);
			}
		} catch (Exception ex) {
			visitor.ReportError(this, ex);
		} finally {
			SetVisitor(null);
			visitor.EndElement(this);
		}
	}

	public string GetLabel()
	{
		return GetStringValue(ManifestStrings.ResolveString(-42070989));
	}

	public void SetLabel(string value)
	{
		SetStringValue(ManifestStrings.ResolveString(-42070989), value);
	}

	public override void ResetElements()
	{
		// After the base reset, the cached Target element is dropped.
		base.ResetElements();
		Target = null;
	}
}
