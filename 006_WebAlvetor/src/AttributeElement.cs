/*
 * Reads and writes a dictionary atom through keys given by resolved strings: two string values, an
 * optional boolean and a numeric array. Two constructors initialize from existing objects and
 * throw ArgumentException when Initialize rejects them, while the third takes only another
 * element's document and an ownership mode. Accept visits the keys in a fixed order and reports
 * most string values and the array size to the visitor. It sends any exception to ReportError, and
 * always clears the visitor and calls EndElement.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class AttributeElement : Element
{
	/// <summary>
	/// Accept gives this the current visitor only while the values are indexed, and ResetElements
	/// drops it.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> ArrayValues;

	public AttributeElement() { }

	public AttributeElement(Atom a, IndirectObject b) : this()
	{
		if (!Initialize(a, b))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}

	public AttributeElement(IndirectObject a) : this()
	{
		if (!Initialize(a))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}

	/// <summary>
	/// Mode 1 marks the atom as owned and mode 2 as not owned; any other value, including the
	/// default 0, leaves ownership unchanged.
	/// </summary>
	public AttributeElement(Element a, CreateMode b = 0) : this()
	{
		if (b == (CreateMode)1)
		{
			SetOwnsAtom(true);
		}
		if (b == (CreateMode)2)
		{
			SetOwnsAtom(false);
		}
		AttachDocument(a.GetDocument());
	}

	/// <summary>
	/// Base initialization must succeed and must leave a DictAtom; otherwise the first two
	/// constructors throw.
	/// </summary>
	public override bool Initialize(Atom a, IndirectObject b)
	{
		return base.Initialize(a, b) && GetAtom() is DictAtom;
	}

	/// <summary>
	/// A nonzero base result wins; otherwise three keys map to flag 1, one key maps to flag 32, and
	/// any other key gives 0.
	/// </summary>
	public override ElementFlags GetKeyKind(String a)
	{
		ElementFlags result = base.GetKeyKind(a);
		if (result != 0)
		{
			return result;
		}
		if (a == ManifestStrings.ResolveString(-42023426) ||
			a == ManifestStrings.ResolveString(-42045496) ||
			a == ManifestStrings.ResolveString(-42067397))
		{
			result = (ElementFlags)1;
		}
		else if (a == ManifestStrings.ResolveString(-42023433))
		{
			result = (ElementFlags)32;
		}
		return result;
	}

	public override void Accept(ContentVisitor a)
	{
		try
		{
			// Returning here still runs the finally block, so EndElement is called even when the
			// visitor declines the element.
			if (!a.BeginElement(this))
			{
				return;
			}
			base.Accept(a);
			SetVisitor(a);
			a.BeginKey(ManifestStrings.ResolveString(-42023426));
			string kindName = GetKindName();
			if (!(kindName == ManifestStrings.ResolveString(-42067397)) && !(kindName == ManifestStrings.ResolveString(-42055011)) && !(kindName == ManifestStrings.ResolveString(-42045496)) && !(kindName == ManifestStrings.ResolveString(-42059125)) && kindName != null)
			{
				a.ProcessOperator(kindName);
			}
			a.BeginKey(ManifestStrings.ResolveString(-42045496));
			string secondName = GetSecondName();
			if (!(secondName == ManifestStrings.ResolveString(-42067397)) && !(secondName == ManifestStrings.ResolveString(-42071027)) && secondName != null)
			{
				a.ProcessOperator(secondName);
			}
			a.BeginKey(ManifestStrings.ResolveString(-42067397));
			IList<double> values = GetArrayValues();
			if (values != null)
			{
				int num = values.Count;
				// The array is expected to hold two values; with three, SetSize(2, 3) is reported
				// and all three are still read.
				if (num != 2)
				{
					a.SetSize(2, num);
				}
				try
				{
					ArrayValues.SetVisitor(GetVisitor());
					for (int i = 0; i < num; i++)
					{
						_ = values[i];
					}
				}
				finally
				{
					ArrayValues.SetVisitor(null);
				}
			}
			a.BeginKey(ManifestStrings.ResolveString(-42023433));
			// Read only for its side effect; the value is discarded.
			GetFlagValue();
		}
		catch (Exception ex)
		{
			a.ReportError(this, ex);
		}
		finally
		{
			SetVisitor(null);
			a.EndElement(this);
		}
	}
	public string GetKindName()
	{
		return GetStringValue(ManifestStrings.ResolveString(-42023426));
	}
	public void SetKindName(string a)
	{
		SetStringValue(ManifestStrings.ResolveString(-42023426), a);
	}
	public string GetSecondName()
	{
		return GetStringValue(ManifestStrings.ResolveString(-42045496));
	}
	public void SetSecondName(string a)
	{
		SetStringValue(ManifestStrings.ResolveString(-42045496), a);
	}
	public bool? GetFlagValue()
	{
		return GetBoolValue(ManifestStrings.ResolveString(-42023433));
	}
	public void SetFlagValue(bool? a)
	{
		SetBoolValue(ManifestStrings.ResolveString(-42023433), a);
	}
	public override void ResetElements()
	{
		base.ResetElements();
		ArrayValues = null;
	}
}
