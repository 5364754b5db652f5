/*
 * Element backed by a dictionary atom that exposes two string keys, "value" and "location-id". The
 * loading constructors throw ArgumentException when the atom cannot be loaded or is not a
 * dictionary. WriteLinkDictionary writes both keys after the base entries and leaves out values
 * that match defaults.
 */
using System;
using WebAlvetor.IG;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed class ExtraElement : Element
{
	public ExtraElement()
	{
	}

	public ExtraElement(Atom a, ParseContext b)
		: this()
	{
		if (!Load(a, b))
		{
			throw new ArgumentException("Invalid text");
		}
	}

	public ExtraElement(ParseContext a)
		: this()
	{
		if (!Load(a))
		{
			throw new ArgumentException("Invalid element");
		}
	}

	/// <summary>
	/// Clone and Share set the clone mode before the other element's source is attached; Default
	/// leaves the mode unchanged.
	/// </summary>
	public ExtraElement(Element a, InitMode b = InitMode.Default)
		: this()
	{
		if (b == InitMode.Clone)
		{
			SetCloneMode(inPlaceMustBeClone: true);
		}
		if (b == InitMode.Share)
		{
			SetCloneMode(inPlaceMustBeClone: false);
		}
		Attach(a.GetSource());
	}

	public override bool Load(Atom a, ParseContext b)
	{
		return base.Load(a, b) && GetAtom() is AtomDictionary;
	}

	public override ElementFlags LookupLinkFlags(string a)
	{
		ElementFlags flags = base.LookupLinkFlags(a);
		if (flags != ElementFlags.None)
		{
			return flags;
		}
		string text = a;
		if (text == "value" || text == "location-id")
		{
			flags = ElementFlags.Name;
		}
		return flags;
	}

	/// <summary>
	/// The finally block runs even when a.Write(this) returns false, so SetWriter(null) and
	/// EndElement are always called. Exceptions are reported to the writer rather than rethrown.
	/// </summary>
	public override void WriteLinkDictionary(ElementWriter a)
	{
		try
		{
			if (!a.Write(this))
			{
				return;
			}
			base.WriteLinkDictionary(a);
			SetWriter(a);
			a.Write("value");
			string text = GetDescription();
			if (!(text == "default") && text != null)
			{
				a.WriteValue(text);
			}
			a.Write("location-id");
			string text2 = GetCategory();
			// Both keys are always written, but values of "left", "right", "center" or null are
			// skipped here, as is "default" for value above.
			if (!(text2 == "left") && !(text2 == "right") && !(text2 == "center") && text2 != null)
			{
				a.WriteValue(text2);
			}
		}
		catch (Exception ex)
		{
			a.ReportError(this, ex);
		}
		finally
		{
			SetWriter(null);
			a.EndElement(this);
		}
	}

	public string GetDescription()
	{
		return GetString("value");
	}

	public void SetDescription(string a)
	{
		SetString("value", a);
	}

	public string GetCategory()
	{
		return GetString("location-id");
	}

	public void SetCategory(string a)
	{
		SetString("location-id", a);
	}

	public override void ClearState()
	{
		base.ClearState();
	}
}
