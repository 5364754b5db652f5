/*
 * A dictionary-backed element holding four name-valued text entries, of which only the first is
 * required. Constructors either validate attachment, throwing ArgumentException on failure, or
 * copy from another element's context. The parameterless constructor sets no flags, so the copy
 * mode Default changes nothing about assign-on-copy. WriteTo enters the four entries in order and
 * reports only the first one when it is null.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed class QuadTextElement : Element
{
	public QuadTextElement()
	{
	}

	public QuadTextElement(Atom atomParent, ParseContext idr)
		: this()
	{
		if (!CanAttachTo(atomParent, idr))
		{
			throw new ArgumentException(StringTable.Get(1990498551));
		}
	}

	public QuadTextElement(ParseContext idr)
		: this()
	{
		if (!CanAttachTo(idr))
		{
			throw new ArgumentException(StringTable.Get(1990500139));
		}
	}

	public QuadTextElement(Element eSource, InitMode mode = InitMode.Default)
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
		// Requires the element's atom to be an AtomDictionary once the base check passes.
		if (base.CanAttachTo(atomParent, idr) && GetAtom() is AtomDictionary)
		{
			return true;
		}
		return false;
	}

	internal override void AddChildNames(List<string> names)
	{
		base.AddChildNames(names);
		// Only the primary entry is added here; the other three are recognized by ResolveKind but
		// not listed.
		names.AddRange(new string[1] { StringTable.Get(1990499796) });
	}

	public override ElementFlags ResolveKind(string name)
	{
		ElementFlags copyOf = base.ResolveKind(name);
		if (copyOf != 0)
		{
			return copyOf;
		}
		// Once the base class returns zero, all four names map to Value and any other name returns
		// None.
		if (!(name == StringTable.Get(1990499796)))
		{
			if (!(name == StringTable.Get(1990499597)) && !(name == StringTable.Get(1990499519)) && !(name == StringTable.Get(1990499619)))
			{
				return ElementFlags.None;
			}
			return ElementFlags.Value;
		}
		return ElementFlags.Value;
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
			writer.Enter(StringTable.Get(1990499796));
			// Only the primary entry is required; the other three are entered and read, and a null
			// in any of them is not reported.
			if (GetPrimaryText() == null)
			{
				writer.ReportMissing();
			}
			writer.Enter(StringTable.Get(1990499597));
			GetSecondaryText();
			writer.Enter(StringTable.Get(1990499519));
			GetTertiaryText();
			writer.Enter(StringTable.Get(1990499619));
			GetQuaternaryText();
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

	public string GetPrimaryText()
	{
		// Each pair goes through GetNameValue and SetNameValue, so these are name-typed entries,
		// keyed by the same string as the matching ResolveKind branch.
		return GetNameValue(StringTable.Get(1990499796));
	}

	public void SetPrimaryText(string value)
	{
		SetNameValue(StringTable.Get(1990499796), value);
	}

	public string GetSecondaryText()
	{
		return GetNameValue(StringTable.Get(1990499597));
	}

	public void SetSecondaryText(string value)
	{
		SetNameValue(StringTable.Get(1990499597), value);
	}

	public string GetTertiaryText()
	{
		return GetNameValue(StringTable.Get(1990499519));
	}

	public void SetTertiaryText(string value)
	{
		SetNameValue(StringTable.Get(1990499519), value);
	}

	public string GetQuaternaryText()
	{
		return GetNameValue(StringTable.Get(1990499619));
	}

	public void SetQuaternaryText(string value)
	{
		SetNameValue(StringTable.Get(1990499619), value);
	}

	public override void ResetState()
	{
		base.ResetState();
	}
}
