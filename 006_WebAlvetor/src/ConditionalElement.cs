/*
 * Wraps a dictionary-backed document element that exposes four keys: two whose names are resolved
 * through ManifestStrings, "ElseIf", and a boolean key. An element can be built from an atom or
 * indirect object, which throws ArgumentException unless the atom is a DictAtom, or it can be
 * attached to another element's document. Accept announces the keys to a ContentVisitor in a fixed
 * order between BeginElement and EndElement. Any exception raised during the walk goes to the
 * visitor's ReportError and is not rethrown.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class ConditionalElement : Element
{
	/// <summary>
	/// Cached child element; ResetElements sets it back to null.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected Element child;

	public ConditionalElement()
	{
	}

	public ConditionalElement(Atom a, IndirectObject b)
		: this()
	{
		// Initialize requires both the base initialization and a DictAtom, so a non-dictionary
		// atom ends here with ArgumentException.
		if (!Initialize(a, b))
			throw new ArgumentException("Invalid element");
	}

	public ConditionalElement(IndirectObject a)
		: this()
	{
		if (!Initialize(a))
			throw new ArgumentException("Invalid element");
	}

	public ConditionalElement(Element a, CreateMode b = CreateMode.Default)
		: this()
	{
		// DeepAndDurable makes the element own its atom and DeepNotDurable clears ownership;
		// Default keeps whatever the parameterless constructor left.
		if (b == CreateMode.DeepAndDurable)
			SetOwnsAtom(true);
		if (b == CreateMode.DeepNotDurable)
			SetOwnsAtom(false);
		// Only the source element's document is taken; none of its keys are copied here.
		AttachDocument(a.GetDocument());
	}

	public override bool Initialize(Atom a, IndirectObject b)
	{
		return base.Initialize(a, b) && GetAtom() is DictAtom;
	}

	internal override void CollectKeys(List<string> a)
	{
		base.CollectKeys(a);
		a.AddRange(new string[] {
			ManifestStrings.ResolveString(-42059125),
			ManifestStrings.ResolveString(-42073366)
		});
	}

	public override ElementFlags GetKeyKind(string a)
	{
		ElementFlags d = base.GetKeyKind(a);
		// A kind the base class already reports wins; only keys the base reports as None are
		// matched against this element's four names.
		if (d != ElementFlags.None)
			return d;
		if (a == ManifestStrings.ResolveString(-42059125) || a == ManifestStrings.ResolveString(-42073366)
			|| a == "ElseIf" || a == ManifestStrings.ResolveString(-42072751))
			d = ElementFlags.Known;
		return d;
	}

	public override void Accept(ContentVisitor a)
	{
		try
		{
			// When BeginElement declines, the early return still runs the finally block, so
			// SetVisitor(null) and EndElement happen in every case.
			if (!a.BeginElement(this))
				return;
			base.Accept(a);
			SetVisitor(a);
			a.BeginKey(ManifestStrings.ResolveString(-42059125));
			// A missing start value makes the visitor open a block for that key.
			if (GetStartValue() == null)
			{
				a.BeginBlock();
			}
			a.BeginKey(ManifestStrings.ResolveString(-42073366));
			Element element = GetChild();
			if (element == null)
			{
				a.BeginBlock();
			}
			// The child's reference goes to ProcessResource only when both the child and the
			// stored visitor are present.
			if (element != null && GetVisitor() != null)
			{
				GetVisitor().ProcessResource(element.GetReference());
			}
			a.BeginKey("ElseIf");
			GetEndValue();
			a.BeginKey(ManifestStrings.ResolveString(-42072751));
			GetIsEnabled();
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

	public string GetStartValue()
	{
		return GetNameValue(ManifestStrings.ResolveString(-42059125));
	}

	public void SetStartValue(string a)
	{
		SetNameValue(ManifestStrings.ResolveString(-42059125), a);
	}

	public string GetEndValue()
	{
		return GetNameValue("ElseIf");
	}

	public void SetEndValue(string a)
	{
		SetNameValue("ElseIf", a);
	}

	public bool? GetIsEnabled()
	{
		return GetBoolValue(ManifestStrings.ResolveString(-42072751));
	}

	public void SetIsEnabled(bool? a)
	{
		SetBoolValue(ManifestStrings.ResolveString(-42072751), a);
	}

	public override void ResetElements()
	{
		base.ResetElements();
		// The base reset runs first, and then the cached child is dropped.
		child = null;
	}
}
