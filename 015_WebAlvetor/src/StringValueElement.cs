/*
 * A dictionary-backed element with a single string entry whose value must be one of two allowed
 * strings or null. ResolveKind maps that entry's name to Value after consulting the base class.
 * WriteTo enters the entry and reports any other non-null value as invalid, catching exceptions
 * and leaving the element in its finally block.
 */
using System;
using WebAlvetor.IG;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed class StringValueElement : Element
{
	public StringValueElement()
	{
	}

	public StringValueElement(Atom atomParent, ParseContext idr)
		: this()
	{
		if (!CanAttachTo(atomParent, idr))
		{
			throw new ArgumentException(StringTable.Get(1990498551));
		}
	}

	public StringValueElement(ParseContext idr)
		: this()
	{
		if (!CanAttachTo(idr))
		{
			throw new ArgumentException(StringTable.Get(1990500139));
		}
	}

	public StringValueElement(Element eSource, InitMode mode = InitMode.Default)
		: this()
	{
		if (mode == InitMode.AssignOnCopy)
		{
			SetAssignOnCopy(lassignOnCopy: true);
		}
		if (mode == InitMode.NoAssignOnCopy)
		{
			SetAssignOnCopy(lassignOnCopy: false);
		}
		InitializeFrom(eSource.GetContext());
	}

	public override bool CanAttachTo(Atom atomParent, ParseContext idr)
	{
		// Requires the atom to be an AtomDictionary once the base check passes.
		if (base.CanAttachTo(atomParent, idr) && GetAtom() is AtomDictionary)
		{
			return true;
		}
		return false;
	}

	public override ElementFlags ResolveKind(string name)
	{
		ElementFlags result = base.ResolveKind(name);
		if (result != 0)
		{
			return result;
		}
		if (name == StringTable.Get(1990476186))
		{
			return ElementFlags.Value;
		}
		// result is zero at this point, so unknown names return the zero flag value.
		return result;
	}

	public override void WriteTo(ElementWriter writer)
	{
		try
		{
			if (!writer.Enter(this))
			{
				return;
			}
			base.WriteTo(writer);
			SetWriter(writer);
			writer.Enter(StringTable.Get(1990476186));
			string text = GetValue();
			// A null value passes silently, while any string other than the two allowed ones is
			// reported with its text.
			if (text != StringTable.Get(1990481062) && text != StringTable.Get(1990481071) && text != null)
			{
				writer.ReportInvalidValue(text);
			}
		}
		catch (Exception exception)
		{
			writer.ReportError(this, exception);
		}
		finally
		{
			SetWriter(null);
			writer.Leave(this);
		}
	}

	public string GetValue()
	{
		return GetStringValue(StringTable.Get(1990476186));
	}

	public void SetValue(string value)
	{
		// Writes under the same key that ResolveKind and WriteTo use.
		SetStringValue(StringTable.Get(1990476186), value);
	}

	public override void ResetState()
	{
		base.ResetState();
	}
}
