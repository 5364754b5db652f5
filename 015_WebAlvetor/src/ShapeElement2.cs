/*
 * Element backed by a dictionary atom with the keys "value", "property-id", "font-id" and "scale",
 * each reported as a name link. Its constructors throw ArgumentException when loading fails.
 * WriteLinkDictionary writes each key after the base entries and writes a value only when it
 * differs from the skipped defaults.
 */
using System;
using WebAlvetor.IG;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed class ShapeElement2 : Element
{
	public ShapeElement2()
	{
	}

	public ShapeElement2(Atom a, ParseContext b)
		: this()
	{
		if (!Load(a, b))
		{
			throw new ArgumentException("Invalid text");
		}
	}

	public ShapeElement2(ParseContext a)
		: this()
	{
		if (!Load(a))
		{
			throw new ArgumentException("Invalid element");
		}
	}

	public ShapeElement2(Element a, InitMode b = InitMode.Default)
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

	/// <summary>
	/// Flags from the base class take priority. Otherwise the four keys of this type map to
	/// ElementFlags.Name, and any other key stays None.
	/// </summary>
	public override ElementFlags LookupLinkFlags(string a)
	{
		ElementFlags flags = base.LookupLinkFlags(a);
		if (flags != ElementFlags.None)
		{
			return flags;
		}
		string text = a;
		if (text == "value" || text == "property-id" || text == "font-id" || text == "scale")
		{
			flags = ElementFlags.Name;
		}
		return flags;
	}

	/// <summary>
	/// SetWriter(null) and EndElement run in the finally block, even after the early return. Errors
	/// go to ReportError.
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
			string text = GetName();
			if (!(text == "default") && text != null)
			{
				a.WriteValue(text);
			}
			a.Write("property-id");
			string text2 = GetTitle();
			// Values of "title", "fullsizeimage", "thumbnail" or null are not written.
			if (!(text2 == "title") && !(text2 == "fullsizeimage") && !(text2 == "thumbnail") && text2 != null)
			{
				a.WriteValue(text2);
			}
			a.Write("font-id");
			GetWidth();
			a.Write("scale");
			double? num = GetHeight();
			double? num2 = num;
			// The scale is written only when it is present and at most zero: -1.5 is written, but
			// 2.0 and null are not.
			if (num2.GetValueOrDefault() <= 0.0 && num2.HasValue)
			{
				a.WriteValue(num.ToString());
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

	public string GetName()
	{
		return GetString("value");
	}

	public void SetName(string a)
	{
		SetString("value", a);
	}

	public string GetTitle()
	{
		return GetString("property-id");
	}

	public void SetTitle(string a)
	{
		SetString("property-id", a);
	}

	public int? GetWidth()
	{
		return GetInt("font-id");
	}

	public void SetWidth(int? a)
	{
		SetInt("font-id", a);
	}

	public double? GetHeight()
	{
		return GetDouble("scale");
	}

	public void SetHeight(double? a)
	{
		SetDouble("scale", a);
	}

	public override void ClearState()
	{
		base.ClearState();
	}
}
