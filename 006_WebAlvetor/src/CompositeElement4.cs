/*
 * Wraps a dictionary atom as an element with color space children and feeds it to a content
 * visitor. Constructors either bind to an existing atom or indirect object, throwing when
 * Initialize rejects it, or attach to another element's document with an ownership mode. Accept
 * walks the base content, then the primary and tertiary children, between BeginElement and
 * EndElement.
 */
using System;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class CompositeElement4 : Element
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ColorSpaceElement primaryChild;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ColorSpaceElement secondaryChild;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ColorSpaceElement tertiaryChild;

	public CompositeElement4()
	{
	}

	public CompositeElement4(Atom atom, IndirectObject indirectObject) : this()
	{
		if (!Initialize(atom, indirectObject))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}

	public CompositeElement4(IndirectObject indirectObject) : this()
	{
		if (!Initialize(indirectObject))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}

	public CompositeElement4(Element element, CreateMode mode = CreateMode.Default) : this()
	{
		// Default makes no SetOwnsAtom call, keeping whatever ownership is already in place.
		if (mode == CreateMode.Owned)
		{
			SetOwnsAtom(true);
		}
		if (mode == CreateMode.Shared)
		{
			SetOwnsAtom(false);
		}
		AttachDocument(element.GetDocument());
	}

	public override bool Initialize(Atom atom, IndirectObject indirectObject)
	{
		// Even when the base accepts the atom, anything but a DictAtom fails, which makes the
		// first constructor throw.
		return base.Initialize(atom, indirectObject) && GetAtom() is DictAtom;
	}

	public override ElementFlags GetKeyKind(string key)
	{
		ElementFlags flags = base.GetKeyKind(key);
		// Base rules win; of the three extra keys only the first is required, and any other key
		// yields None.
		if (flags != ElementFlags.None)
		{
			return flags;
		}
		if (key == ManifestStrings.ResolveString(-42018828))
		{
			flags = ElementFlags.Required;
		}
		else if (key == ManifestStrings.ResolveString(-42018879))
		{
			flags = ElementFlags.Optional | ElementFlags.Number;
		}
		else if (key == ManifestStrings.ResolveString(-42018850))
		{
			flags = ElementFlags.Optional | ElementFlags.Object;
		}
		return flags;
	}

	public override void Accept(ContentVisitor visitor)
	{
		try
		{
			// Returning here still runs the finally block, so EndElement is called and the visitor
			// cleared on every path; exceptions are reported to the visitor instead of thrown.
			if (!visitor.BeginElement(this))
			{
				return;
			}
			base.Accept(visitor);
			SetVisitor(visitor);
			visitor.BeginKey(ManifestStrings.ResolveString(-42018828));
			ColorSpaceElement primary = GetPrimaryChild();
			if (primary != null)
			{
				if (primary.GetReference() == null && GetVisitor() != null)
				{
					GetVisitor().EndBlock();
				}
				primary.Accept(visitor);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42018850));
			ColorSpaceElement tertiary = GetTertiaryChild();
			if (tertiary != null)
			{
				tertiary.Accept(visitor);
			}
		}
		catch (Exception ex)
		{
			visitor.ReportError(this, ex);
		}
		finally
		{
			SetVisitor(null);
			visitor.EndElement(this);
		}
	}

	public override void ResetElements()
	{
		base.ResetElements();
		primaryChild = null;
		tertiaryChild = null;
	}
}
