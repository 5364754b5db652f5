/*
 * Wraps a group element that adds two known keys and one indirect key to its base keys. It caches
 * the element and state values read from them in two fields, and ResetElements clears both fields.
 * Accept walks these keys in a fixed order after the base keys, with the visitor attached only
 * while the walk runs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class ElementWithFlags : GroupElement15
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Element CachedElement;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ExplicitDestination CachedState;

	public ElementWithFlags()
	{
	}

	public ElementWithFlags(Atom atom, IndirectObject owner) : this()
	{
		if (!Initialize(atom, owner))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}

	public ElementWithFlags(IndirectObject owner) : this()
	{
		if (!Initialize(owner))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}

	/// <summary>
	/// Default mode leaves the ownership set by the base unchanged. Owned and Shared set it
	/// explicitly before the element attaches to the source's document.
	/// </summary>
	public ElementWithFlags(Element source, CreateMode mode = CreateMode.Default) : this()
	{
		if (mode == CreateMode.Owned)
		{
			SetOwnsAtom(true);
		}
		if (mode == CreateMode.Shared)
		{
			SetOwnsAtom(false);
		}
		AttachDocument(source.GetDocument());
	}

	internal override void CollectKeys(List<string> keys)
	{
		base.CollectKeys(keys);
		keys.AddRange(new string[]
		{
			ManifestStrings.ResolveString(-42045496), ManifestStrings.ResolveString(-42071005)
		});
	}

	/// <summary>
	/// A non-None kind from the base always wins, so these keys are classified only when the base
	/// does not know them.
	/// </summary>
	public override ElementFlags GetKeyKind(string key)
	{
		ElementFlags kind = base.GetKeyKind(key);
		if (kind != ElementFlags.None)
		{
			return kind;
		}
		if (key == ManifestStrings.ResolveString(-42045496) || key == ManifestStrings.ResolveString(-42071005))
		{
			kind = ElementFlags.Known;
		}
		else if (key == ManifestStrings.ResolveString(-42023758))
		{
			kind = ElementFlags.Indirect;
		}
		return kind;
	}

	/// <summary>
	/// EndElement runs from the finally block even when BeginElement returns false. A failure in
	/// any step is passed to ReportError rather than rethrown. A null kind opens an empty block.
	/// One fixed value and null are never sent to ProcessOperator.
	/// </summary>
	public override void Accept(ContentVisitor visitor)
	{
		try
		{
			if (!visitor.BeginElement(this))
			{
				return;
			}
			base.Accept(visitor);
			SetVisitor(visitor);
			visitor.BeginKey(ManifestStrings.ResolveString(-42045496));
			string kind = GetKind();
			if (kind == null)
			{
				visitor.BeginBlock();
			}
			if (kind != ManifestStrings.ResolveString(-42070368) && kind != null)
			{
				visitor.ProcessOperator(kind);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42071005));
			Element element = GetCachedElement();
			if (element != null)
			{
				element.Accept(visitor);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42023758));
			ExplicitDestination state = GetCachedState();
			if (state != null)
			{
				state.Accept(visitor);
			}
		}
		catch (Exception exception)
		{
			visitor.ReportError(this, exception);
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
		CachedElement = null;
		CachedState = null;
	}

	private static class ElementDefaults
	{
		public static Element.ElementFactory Factory;
	}
}
