/*
 * Checks a dictionary that links a string name and a name-typed target to a child template
 * element, walking it with a content visitor. Accept reports the link name unless it is missing or
 * equals one resolved string. It opens a block for a missing name or target, then visits the child
 * with the same visitor.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

#nullable enable

#pragma warning disable CS1591
#pragma warning disable CS1711
#pragma warning disable CS9107

internal sealed partial class ResourceLinkElement : Element
{


	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<string> Names;


	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected TemplateElement2 Child;







	public ResourceLinkElement() : base()
	{
		// This element owns its atom unless the Element constructor is given ShareAtom.
		SetOwnsAtom(true);
	}

	public ResourceLinkElement(Atom atom, IndirectObject indirectObject) : this()
	{
		if (!Initialize(atom, indirectObject)) {
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}







	public ResourceLinkElement(IndirectObject indirectObject) : this()
	{
		if (!Initialize(indirectObject)) {
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}












	public ResourceLinkElement(Element element, CreateMode mode = CreateMode.Default) : this()
	{
		if (mode == CreateMode.OwnAtom) {
			SetOwnsAtom(true);
		}
		if (mode == CreateMode.ShareAtom) {
			SetOwnsAtom(false);
		}
		AttachDocument(element.GetDocument());
	}

	public override bool Initialize(Atom atom, IndirectObject indirectObject)
	{
		// The atom must be a DictAtom, so any other atom type makes the Atom constructor throw
		// ArgumentException.
		return base.Initialize(atom, indirectObject) && (GetAtom() is DictAtom);
	}

	internal override void CollectKeys(List<string> keys)
	{
		base.CollectKeys(keys);
		// Two of the four keys that GetKeyKind recognises are added here.
		keys.AddRange(new string[]
		{
			ManifestStrings.ResolveString(-42045466),
			ManifestStrings.ResolveString(-42008641)
		});
	}

	public override ElementFlags GetKeyKind(string key)
	{
		ElementFlags result = base.GetKeyKind(key);
		if (result != ElementFlags.None) {
			return result;
		}
		// Four keys count as Known here, but the base classification still wins whenever it is not
		// None.
		if (key == ManifestStrings.ResolveString(-42045466)) {
			result = ElementFlags.Known;
		} else if (key == ManifestStrings.ResolveString(-42008641)) {
			result = ElementFlags.Known;
		} else if (key == ManifestStrings.ResolveString(-42018258)) {
			result = ElementFlags.Known;
		} else if (key == ManifestStrings.ResolveString(-42019850)) {
			result = ElementFlags.Known;
		}
		return result;
	}

	public override void Accept(ContentVisitor visitor)
	{
		try {
			if (!visitor.BeginElement(this)) {
				return;
			}
			base.Accept(visitor);
			SetVisitor(visitor);
			visitor.BeginKey(ManifestStrings.ResolveString(-42045466));
			string text = GetLinkName();
			// A missing link name opens a block. The check below then skips reporting, since the
			// value is null.
			if (text == null) {
				visitor.BeginBlock();
			}
			if (!(text == ManifestStrings.ResolveString(-42070733)) && text != null) {
				visitor.ProcessOperator(text);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42008641));
			// The target name is read as a name value, unlike the link name's string value, and
			// only its absence is reported.
			if (GetTargetName() == null) {
				visitor.BeginBlock();
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42019850));
			TemplateElement2 child = GetChild();
			if (child != null) {
				// The child is visited with the same visitor, after this element's own keys and
				// before EndElement.
				child.Accept(visitor);
			}
		} catch (Exception ex) {
			visitor.ReportError(this, ex);
		} finally {
			SetVisitor(null);
			visitor.EndElement(this);
		}
	}

	public string GetLinkName()
	{
		return GetStringValue(ManifestStrings.ResolveString(-42045466));
	}

	public void SetLinkName(string value)
	{
		SetStringValue(ManifestStrings.ResolveString(-42045466), value);
	}

	public string GetTargetName()
	{
		return GetNameValue(ManifestStrings.ResolveString(-42008641));
	}

	public void SetTargetName(string value)
	{
		SetNameValue(ManifestStrings.ResolveString(-42008641), value);
	}

	public override void ResetElements()
	{
		base.ResetElements();
		// After the base reset, both cached child elements are dropped.
		Names = null;
		Child = null;
	}
}
