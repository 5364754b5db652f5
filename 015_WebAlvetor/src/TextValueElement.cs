/*
 * Element over a dictionary atom that carries one text member, read and written under a single
 * table key by GetText and SetText. GetFlagsForName marks that key Basic when the base class
 * assigns no flag. WriteTo calls the writer with the key, then with the text only when it is
 * non-null and differs from one particular table string. Writing errors are reported to the
 * writer, and the element is always detached and closed afterwards.
 */
using System;
using WebAlvetor.IG;

internal sealed class TextValueElement : WebAlvetor.IG.Elements.Element
{

	public TextValueElement() : base()
	{
		alge(true);
	}

	public TextValueElement(WebAlvetor.IG.Atoms.Atom atom, ParseContext context) : this()
	{
		if (!Validate(atom, context))
		{
			throw new System.ArgumentException(StringTable.adwg(1990498551));
		}
	}

	public TextValueElement(ParseContext context) : this()
	{
		if (!__nd9102399f31803ef01d79549(context))
		{
			throw new System.ArgumentException(StringTable.adwg(1990500139));
		}
	}

	/// <summary>
	/// Mode cs or ce overrides the default flag before the source's context is loaded.
	/// </summary>
	public TextValueElement(WebAlvetor.IG.Elements.Element source, InitMode mode = InitMode.kd) : this()
	{
		if (mode == InitMode.cs)
		{
			algc(true);
		}
		if (mode == InitMode.ce)
		{
			algc(false);
		}
		__ne206b58d82add01ce440cdd3(source.algm());
	}

	public override bool Validate(WebAlvetor.IG.Atoms.Atom atom, ParseContext context)
	{
		// Only dictionary atoms pass, and only once the base check succeeds.
		return base.Validate(atom, context) && algo() is AtomDictionary;
	}

	public override ElementFlags GetFlagsForName(string name)
	{
		ElementFlags flags = base.GetFlagsForName(name);
		if (flags != ElementFlags.None)
		{
			return flags;
		}
		if (name == StringTable.adwg(1990524616))
		{
			flags = ElementFlags.Basic;
		}
		return flags;
	}

	public override void WriteTo(ElementWriter writer)
	{
		try
		{
			if (!writer.__n44b977c5a62e178b77d1971d(this))
			{
				return;
			}
			base.WriteTo(writer);
			algk(writer);
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524616));
			string text = GetText();
			if (text != StringTable.adwg(1990497534) && !(text is null))
			{
				writer.__nb37deacc37298ade0c624e89(text);
			}
		}
		catch (System.Exception ex)
		{
			writer.__n5af374e949600c2c55db5594(this, ex);
		}
		finally
		{
			algk(null);
			writer.__nc727bfa483894b81e42e2a03(this);
		}
	}

	public string GetText()
	{
		return alhb(StringTable.adwg(1990524616));
	}

	public void SetText(string value)
	{
		alhc(StringTable.adwg(1990524616), value);
	}

	public override void ClearReferences()
	{
		base.ClearReferences();
	}
}
