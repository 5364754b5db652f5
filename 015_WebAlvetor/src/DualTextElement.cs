/*
 * An element over a dictionary atom carrying a primary text, a secondary text and a nullable
 * weight, each stored under its own key through the inherited keyed accessors. Construction and
 * the CanAdopt check follow the other element types and throw ArgumentException when the atom or
 * parse context is rejected. WriteTo walks the three keys in order, writing only text values and
 * reporting absent ones to the writer.
 */
using System; 

using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed class DualTextElement : Element
{
	public DualTextElement()
	{
	}

	public DualTextElement(Atom a, ParseContext b)
		: this()
	{
		if (!CanAdopt(a, b))
		{
			throw new ArgumentException(StringTable.adwg(1990498551));
		}
	}

	public DualTextElement(ParseContext a)
		: this()
	{
		if (!__nd9102399f31803ef01d79549(a))
		{
			throw new ArgumentException(StringTable.adwg(1990500139));
		}
	}

	public DualTextElement(Element a, InitMode b = InitMode.Default)
		: this()
	{
		if (b == InitMode.Enabled)
		{
			algc(true);
		}
		if (b == InitMode.Disabled)
		{
			algc(false);
		}
		__ne206b58d82add01ce440cdd3(a.algm());
	}

	public override bool CanAdopt(Atom a, ParseContext b)
	{
		if (base.CanAdopt(a, b))
		{
			return algo() is AtomDictionary;
		}
		return false;
	}

	/// <summary>
	/// Only the secondary and weight keys are added here; the primary key is not added, although
	/// LookupAttribute recognizes it.
	/// </summary>
	internal override void CollectNames(System.Collections.Generic.List<string> a)
	{
		base.CollectNames(a);
		a.AddRange(new string[2]
		{
			StringTable.adwg(1990524646),
			StringTable.adwg(1990497220)
		});
	}

	public override ElementFlags LookupAttribute(string a)
	{
		ElementFlags flags = base.LookupAttribute(a);
		if (flags != 0)
		{
			return flags;
		}
		if (a == StringTable.adwg(1990524616))
		{
			flags = ElementFlags.Simple;
		}
		else if (a == StringTable.adwg(1990524646))
		{
			flags = ElementFlags.Simple;
		}
		else if (a == StringTable.adwg(1990497220))
		{
			flags = ElementFlags.Simple;
		}
		return flags;
	}

	/// <summary>
	/// Cleanup in finally runs even when the writer's check on this element returns false.
	/// </summary>
	public override void WriteTo(ElementWriter a)
	{
		try
		{
			if (a.__n44b977c5a62e178b77d1971d(this))
			{
				base.WriteTo(a);
				algk(a);
				a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524616));
				string text = GetPrimaryText();
				if (text != StringTable.adwg(1990482940) && text != null)
				{
					a.__nb37deacc37298ade0c624e89(text);
				}
				a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524646));
				string text2 = GetSecondaryText();
				// A null secondary text triggers __n939bf9a9f8b22deef6899a7c, and a value equal to
				// its own key string is also not written.
				if (text2 == null)
				{
					a.__n939bf9a9f8b22deef6899a7c();
				}
				if (text2 != StringTable.adwg(1990524646) && text2 != null)
				{
					a.__nb37deacc37298ade0c624e89(text2);
				}
				a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990497220));
				// The weight is never written as text; only its absence is reported.
				if (!GetWeight().HasValue)
				{
					a.__n939bf9a9f8b22deef6899a7c();
				}
			}
		}
		catch (Exception exception)
		{
			a.__n5af374e949600c2c55db5594(this, exception);
		}
		finally
		{
			algk(null);
			a.__nc727bfa483894b81e42e2a03(this);
		}
	}

	public string GetPrimaryText()
	{
		return alhb(StringTable.adwg(1990524616));
	}

	public void SetPrimaryText(string a)
	{
		alhc(StringTable.adwg(1990524616), a);
	}

	public string GetSecondaryText()
	{
		return alhb(StringTable.adwg(1990524646));
	}

	public void SetSecondaryText(string a)
	{
		alhc(StringTable.adwg(1990524646), a);
	}

	public double? GetWeight()
	{
		return alhf(StringTable.adwg(1990497220));
	}

	public void SetWeight(double? a)
	{
		alhg(StringTable.adwg(1990497220), a);
	}

	public override void Reset()
	{
		base.Reset();
	}
}
