/*
 * An element with a single target entry that forwards a ContentVisitor walk to that target. When
 * Initialize fails, the constructors throw ArgumentException. The element-based constructor
 * chooses atom ownership and attaches the source element's document.
 */
using System;
using System.Diagnostics;

internal sealed partial class ObjectReference : ElementNode4
{

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected TypedArrayElement target;

	public ObjectReference()
	{
	}

	public ObjectReference(WebAlvetor.IG.Atoms.Atom atom, IndirectObject indirectObject) : this()
	{
		if (!this.Initialize(atom, indirectObject))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}

	public ObjectReference(IndirectObject indirectObject) : this()
	{
		if (!this.Initialize(indirectObject))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}

	public ObjectReference(WebAlvetor.IG.Elements.Element element, CreateMode mode = CreateMode.Default) : this()
	{
		if (mode == CreateMode.True)
		{
			this.SetOwnsAtom(true);
		}
		if (mode == CreateMode.False)
		{
			this.SetOwnsAtom(false);
		}
		this.AttachDocument(element.GetDocument());
	}

	/// <summary>
	/// Only one key is added as Property on top of the base kinds.
	/// </summary>
	public override ElementFlags GetKeyKind(string key)
	{
		ElementFlags result = base.GetKeyKind(key);
		if (result != ElementFlags.None)
		{
			return result;
		}
		if (key == ManifestStrings.ResolveString(-42018054))
		{
			result = ElementFlags.Property;
		}
		return result;
	}

	public override void Accept(ContentVisitor visitor)
	{
		try
		{
			if (!visitor.BeginElement(this))
			{
				return;
			}
			base.Accept(visitor);
			this.SetVisitor(visitor);
			visitor.BeginKey(ManifestStrings.ResolveString(-42018054));
			TypedArrayElement targetElement = this.GetTarget();
			if (targetElement != null)
			{
				// When the target has no reference and a visitor is attached, EndBlock is called
				// before the target is visited.
				if (targetElement.GetReference() == null && base.GetVisitor() != null)
				{
					base.GetVisitor().EndBlock();
				}
				targetElement.Accept(visitor);
			}
		}
		catch (Exception ex)
		{
			// Failures during the visit go to ReportError. The finally block clears the visitor
			// and calls EndElement on every path, including the early return.
			visitor.ReportError(this, ex);
		}
		finally
		{
			this.SetVisitor(null);
			visitor.EndElement(this);
		}
	}

	public override void ResetElements()
	{
		base.ResetElements();
		this.target = null;
	}
}
