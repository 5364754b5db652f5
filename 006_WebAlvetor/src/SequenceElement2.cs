/*
 * Wraps a dictionary element with three optional child slots, each under a key whose name is
 * resolved through ManifestStrings. Construction validates that the atom is a DictAtom or attaches
 * to another element's document, as in the other element wrappers. Accept announces the three keys
 * in order and visits each child that is present, so absent children leave only their key
 * announcement. Exceptions go to the visitor's ReportError, and the finally block always clears
 * the visitor and ends the element.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class SequenceElement2 : Element
{
	/// <summary>
	/// Cached children for the three keys; ResetElements clears all of them.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected Element firstChild;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected Element secondChild;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected Element thirdChild;

	public SequenceElement2()
	{
	}

	public SequenceElement2(Atom a, IndirectObject b)
		: this()
	{
		if (!Initialize(a, b))
			throw new ArgumentException("Invalid element");
	}

	public SequenceElement2(IndirectObject a)
		: this()
	{
		if (!Initialize(a))
			throw new ArgumentException("Invalid element");
	}

	public SequenceElement2(Element a, CreateMode b = CreateMode.Default)
		: this()
	{
		// Ownership changes only for the two Deep modes, because the parameterless constructor
		// leaves the default.
		if (b == CreateMode.DeepAndDurable)
			SetOwnsAtom(true);
		if (b == CreateMode.DeepNotDurable)
			SetOwnsAtom(false);
		AttachDocument(a.GetDocument());
	}

	public override bool Initialize(Atom a, IndirectObject b)
	{
		return base.Initialize(a, b) && GetAtom() is DictAtom;
	}

	internal override void CollectKeys(List<string> a)
	{
		base.CollectKeys(a);
		// Only the first key is added to the collected list, while GetKeyKind recognizes all
		// three.
		a.AddRange(new string[] {
			ManifestStrings.ResolveString(-42059125)
		});
	}

	public override ElementFlags GetKeyKind(string a)
	{
		ElementFlags d = base.GetKeyKind(a);
		if (d != ElementFlags.None)
			return d;
		if (a == ManifestStrings.ResolveString(-42059125) || a == ManifestStrings.ResolveString(-42055027)
			|| a == ManifestStrings.ResolveString(-42071005))
			d = ElementFlags.Known;
		return d;
	}

	public override void Accept(ContentVisitor a)
	{
		try
		{
			// A declined element still passes through the finally block, so EndElement is called.
			if (!a.BeginElement(this))
				return;
			base.Accept(a);
			SetVisitor(a);
			// The key is announced before its child is visited, which keeps the visitor's key
			// context aligned with the child.
			a.BeginKey(ManifestStrings.ResolveString(-42059125));
			Element first = GetFirstChild();
			if (first != null)
			{
				first.Accept(a);
			}
			a.BeginKey(ManifestStrings.ResolveString(-42055027));
			Element second = GetSecondChild();
			if (second != null)
			{
				second.Accept(a);
			}
			a.BeginKey(ManifestStrings.ResolveString(-42071005));
			Element third = GetThirdChild();
			if (third != null)
			{
				third.Accept(a);
			}
			return;
		}
		catch (Exception ex)
		{
			a.ReportError(this, ex);
			return;
		}
		finally
		{
			SetVisitor(null);
			a.EndElement(this);
		}
	}

	public override void ResetElements()
	{
		base.ResetElements();
		// All three cached children are dropped after the base reset.
		firstChild = null;
		secondChild = null;
		thirdChild = null;
	}

	private static class ElementCache
	{
		public static Element.ElementFactory SharedValue;
	}
}
