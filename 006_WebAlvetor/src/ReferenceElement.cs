/*
 * Wraps a dictionary element with a string key "ArraySizeFeatureActive", an inner section under
 * "ElseIf" and a document-info element under "StartProc". Construction follows the same pattern as
 * the other element wrappers, except that the element owns its atom by default. Accept announces
 * each key in order: it passes the string to the visitor as an operator, then visits the inner and
 * outer elements when present. Errors are reported to the visitor and swallowed.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class ReferenceElement : Element
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected SectionElement2 innerElement;
	
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected DocumentInfoElement outerElement;

	public ReferenceElement()
	{
		// Ownership defaults to true here, so the Default and DeepAndDurable modes both give an
		// owning element.
		SetOwnsAtom(true);
	}

	public ReferenceElement(Atom a, IndirectObject b)
		: this()
	{
		if (!Initialize(a, b))
			throw new ArgumentException("Invalid element");
	}

	public ReferenceElement(IndirectObject a)
		: this()
	{
		if (!Initialize(a))
			throw new ArgumentException("Invalid element");
	}

	public ReferenceElement(Element a, CreateMode b = CreateMode.Default)
		: this()
	{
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
		a.AddRange(new string[] {
			"ElseIf"
		});
	}

	public override ElementFlags GetKeyKind(string a)
	{
		ElementFlags d = base.GetKeyKind(a);
		if (d != ElementFlags.None)
			return d;
		if (a == "ArraySizeFeatureActive" || a == "ElseIf" || a == "StartProc")
			d = ElementFlags.Known;
		return d;
	}

	public override void Accept(ContentVisitor a)
	{
		try
		{
			if (!a.BeginElement(this))
				return;
			base.Accept(a);
			SetVisitor(a);
			a.BeginKey("ArraySizeFeatureActive");
			string pat = GetReference2();
			// The string reaches ProcessOperator unless it is null or exactly "On".
			if (!(pat == "On") && pat != null)
			{
				a.ProcessOperator(pat);
			}
			a.BeginKey("ElseIf");
			SectionElement2 inner = GetInnerElement();
			if (inner == null)
			{
				a.BeginBlock();
			}
			if (inner != null)
			{
				// An inner section without its own reference is preceded by EndBlock on the stored
				// visitor before being visited in place.
				if (inner.GetReference() == null && GetVisitor() != null)
					GetVisitor().EndBlock();
				inner.Accept(a);
			}
			a.BeginKey("StartProc");
			DocumentInfoElement outer = GetOuterElement();
			if (outer != null)
			{
				outer.Accept(a);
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

	public string GetReference2()
	{
		return GetStringValue("ArraySizeFeatureActive");
	}

	public void SetReference(string a)
	{
		SetStringValue("ArraySizeFeatureActive", a);
	}

	public override void ResetElements()
	{
		base.ResetElements();
		// Both cached sub-elements are cleared after the base reset.
		innerElement = null;
		outerElement = null;
	}
}
