/*
 * Represents a dictionary-backed element with a name entry, a required dictionary of
 * ColorSpaceElement2 children and two optional sub-elements. Building it from an atom fails unless
 * the atom is a DictAtom, and GetKeyKind tells callers which of its four keys are required. Accept
 * walks the element for a ContentVisitor in a fixed key order, passing the name, each non-null
 * child, and the style and format elements when present to the same visitor. The three protected
 * fields hold the children and the two sub-elements, and ResetElements drops them together.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class ContainerElement22 : Element
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected DictElement<ColorSpaceElement2> childElements;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ItemListElement contentStyle;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ListElement2 contentFormat;
	public ContainerElement22 ()
	{
	}
	public ContainerElement22 (Atom atom, IndirectObject owner) : this ()
	{
		if (!Initialize (atom, owner))
			throw new ArgumentException (ManifestStrings.ResolveString (-42071591));
	}
	public ContainerElement22 (IndirectObject owner) : this ()
	{
		if (!Initialize (owner))
			throw new ArgumentException (ManifestStrings.ResolveString (-42070523));
	}
	/// <summary>
	/// Default leaves ownership as the base sets it; only the source's document is used here.
	/// </summary>
	public ContainerElement22 (Element source, CreateMode mode = CreateMode.Default) : this ()
	{
		if (mode == CreateMode.Owned)
			SetOwnsAtom (true);
		if (mode == CreateMode.Shared)
			SetOwnsAtom (false);
		AttachDocument (source.GetDocument ());
	}
	public override bool Initialize (Atom atom, IndirectObject owner)
	{
		return base.Initialize (atom, owner) && GetAtom() is DictAtom;
	}
	internal override void CollectKeys (List<string> keys)
	{
		base.CollectKeys (keys);
		keys.AddRange (new string[] { ManifestStrings.ResolveString (-42012446), ManifestStrings.ResolveString (-42012430) });
	}
	public override ElementFlags GetKeyKind (string key)
	{
		ElementFlags kind = base.GetKeyKind (key);
		// A kind the base class already assigned wins; keys unknown to both yield 0.
		if (kind != 0)
			return kind;
		if (key == ManifestStrings.ResolveString (-42070989))
			kind = ElementFlags.Optional;
		else if (key == ManifestStrings.ResolveString (-42012446))
			kind = ElementFlags.Required;
		else if (key == ManifestStrings.ResolveString (-42012430))
			kind = ElementFlags.Optional;
		else if (key == ManifestStrings.ResolveString (-42012468))
			kind = ElementFlags.Optional;
		return kind;
	}
	public override void Accept (ContentVisitor visitor)
	{
		try {
			// Returning here still runs the finally block, so EndElement is called even when
			// BeginElement declines.
			if (!visitor.BeginElement (this))
				return;
			base.Accept (visitor);
			SetVisitor (visitor);
			visitor.BeginKey (ManifestStrings.ResolveString (-42070989));
			string name = Name ();
			// The name is emitted only when it is non-null and differs from both excluded values.
			if (!(name == ManifestStrings.ResolveString (-42067309)) && !(name == ManifestStrings.ResolveString (-42012462)) && name != null)
				visitor.ProcessOperator (name);
			visitor.BeginKey (ManifestStrings.ResolveString (-42012446));
			DictElement<ColorSpaceElement2> children = GetChildElements ();
			if (children != null) {
				using (DictElement<ColorSpaceElement2>.DictionaryEnumerator enumerator = children.GetDictEnumerator ()) {
					while (enumerator.MoveNext ()) {
						KeyValuePair<string, ColorSpaceElement2> pair = enumerator.Current;
						if (pair.Value != null)
							pair.Value.Accept (visitor);
					}
				}
			}
			visitor.BeginKey (ManifestStrings.ResolveString (-42012430));
			ItemListElement style = GetContentStyle ();
			if (style != null)
				style.Accept (visitor);
			visitor.BeginKey (ManifestStrings.ResolveString (-42012468));
			ListElement2 format = GetContentFormat ();
			if (format != null)
				format.Accept (visitor);
		}
		catch (Exception ex) {
			// Errors are reported to the visitor instead of thrown, and the finally block still
			// clears the visitor and ends the element.
			visitor.ReportError (this, ex);
		}
		finally {
			SetVisitor (null);
			visitor.EndElement (this);
		}
	}
	public string Name ()
	{
		return GetStringValue (ManifestStrings.ResolveString (-42070989));
	}
	public void SetName (string value)
	{
		SetStringValue (ManifestStrings.ResolveString (-42070989), value);
	}
	public override void ResetElements ()
	{
		base.ResetElements ();
		childElements = null;
		contentStyle = null;
		contentFormat = null;
	}
}
