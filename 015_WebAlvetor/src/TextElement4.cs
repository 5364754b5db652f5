/*
 * Element backed by a dictionary atom with "value" and "href" keys, both treated as link entries.
 * It adds "href" to the base link keys. Its writer emits both keys after the base entries and
 * skips default values.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal class TextElement4 : Element
{
	public TextElement4()
	{
	}

	public TextElement4(Atom a, ParseContext b)
		: this()
	{
		if (!Load(a, b))
		{
			throw new ArgumentException("Invalid text");
		}
	}

	public TextElement4(ParseContext a)
		: this()
	{
		if (!Load(a))
		{
			throw new ArgumentException("Invalid element");
		}
	}

	public TextElement4(Element a, InitMode b = InitMode.Default)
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
	/// Appends "href" after whatever keys the base class adds.
	/// </summary>
	internal override void AddLinkKeys(List<string> a)
	{
		base.AddLinkKeys(a);
		a.AddRange(new string[1] { "href" });
	}

	public override ElementFlags LookupLinkFlags(string a)
	{
		ElementFlags flags = base.LookupLinkFlags(a);
		if (flags != ElementFlags.None)
		{
			return flags;
		}
		string text = a;
		if (text == "value" || text == "href")
		{
			flags = ElementFlags.Link;
		}
		return flags;
	}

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
			string text = GetText();
			// A text of "true" or null is left unwritten after the key.
			if (!(text == "true") && text != null)
			{
				a.WriteValue(text);
			}
			a.Write("href");
			string text2 = GetKind();
			// A null kind writes an explicit null. The check below then skips it, so nothing more
			// is written.
			if (text2 == null)
			{
				a.WriteNull();
			}
			// "iglite", "hqtype5" and "htmlhigh" are treated as defaults and are not written.
			if (!(text2 == "iglite") && !(text2 == "hqtype5") && !(text2 == "htmlhigh") && text2 != null)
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

	public string GetText()
	{
		return GetString("value");
	}

	public void SetText(string a)
	{
		SetString("value", a);
	}

	public string GetKind()
	{
		return GetString("href");
	}

	public void SetKind(string a)
	{
		SetString("href", a);
	}

	public override void ClearState()
	{
		base.ClearState();
	}
}
